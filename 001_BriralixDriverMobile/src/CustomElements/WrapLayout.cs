/*
 * Measures and positions the children in one shared pass so both steps always agree on where rows
 * break. OnMeasure runs Arrange without placing anything and reports the size. LayoutChildren runs
 * Arrange again and places each child offset by the layout's origin. Changing Spacing or
 * UniformColumns invalidates the layout, which makes both run again.
 */
using System;
using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Lays its children out in rows, Spacing apart. With UniformColumns above 0 each row holds
    /// that many children of equal width; with 0 a row takes children at their own width until
    /// the next one no longer fits.
    /// </summary>
    public class WrapLayout : Layout<View>
    {
        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create(nameof(Spacing), typeof(double), typeof(WrapLayout), 5d, propertyChanged: OnLayoutPropertyChanged);

        public static readonly BindableProperty UniformColumnsProperty =
            BindableProperty.Create(nameof(UniformColumns), typeof(int), typeof(WrapLayout), 0, propertyChanged: OnLayoutPropertyChanged);

        public double Spacing
        {
            get { return (double)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        public int UniformColumns
        {
            get { return (int)GetValue(UniformColumnsProperty); }
            set { SetValue(UniformColumnsProperty, value); }
        }

        private static void OnLayoutPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((WrapLayout)bindable).InvalidateLayout();
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var size = Arrange(widthConstraint, false, 0, 0);
            return new SizeRequest(size);
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            Arrange(width, true, x, y);
        }

        /// <summary>
        /// Walks the children row by row within width, placing them when place is set, and
        /// returns the size they take.
        /// </summary>
        private Size Arrange(double width, bool place, double x, double y)
        {
            var columns = UniformColumns;
            // With width 320, Spacing 5 and 3 columns, each column is (320 - 10) / 3 = 103.33.
            // Infinite width or no uniform columns gives infinity, so children keep their own
            // width.
            var columnWidth = columns > 0 && !double.IsInfinity(width)
                ? Math.Max(0, (width - Spacing * (columns - 1)) / columns)
                : double.PositiveInfinity;
            double left = 0, top = 0, rowHeight = 0, usedWidth = 0;
            var inRow = 0;

            foreach (var child in Children)
            {
                // Hidden children take no slot and no space, so they also do not count toward a
                // uniform row.
                if (!child.IsVisible)
                    continue;

                // Height is unbounded, so a child asks for as much height as its content needs and
                // the row takes the tallest.
                var request = child.Measure(columns > 0 ? columnWidth : width, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request;
                var childWidth = columns > 0 && !double.IsInfinity(columnWidth) ? columnWidth : request.Width;
                // In free mode, with width 100 and Spacing 5, a child 60 wide leaves left at 65,
                // so a next child 50 wide (65 + 50 > 100) starts a new row. The first child of a
                // row is never moved on, so a child wider than the layout sits alone.
                var rowFull = columns > 0 ? inRow == columns : inRow > 0 && left + childWidth > width;
                if (rowFull)
                {
                    top += rowHeight + Spacing;
                    left = 0;
                    rowHeight = 0;
                    inRow = 0;
                }

                if (place)
                    LayoutChildIntoBoundingRegion(child, new Rectangle(x + left, y + top, childWidth, request.Height));

                left += childWidth + Spacing;
                // Drops the trailing Spacing so the reported width ends at the last child's right
                // edge.
                usedWidth = Math.Max(usedWidth, left - Spacing);
                rowHeight = Math.Max(rowHeight, request.Height);
                inRow++;
            }

            // Height is the last row's top plus its tallest child; with no visible children the
            // size is 0 by 0.
            return new Size(usedWidth, top + rowHeight);
        }
    }
}
