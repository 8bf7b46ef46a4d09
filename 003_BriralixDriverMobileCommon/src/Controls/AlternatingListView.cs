/*
 * A ListView that styles each row's view by whether its zero-based row index is even or odd,
 * taking the two styles from bindable properties and applying them as the base list sets up each
 * cell.
 */
using Xamarin.Forms;

namespace Briralix.DriverMobile.Common.Controls
{
    public class AlternatingListView : ListView
    {
        public static readonly BindableProperty EvenRowStyleProperty =
            BindableProperty.Create(
                propertyName: "EvenRowStyle",
                returnType: typeof(Style),
                declaringType: typeof(RepeaterView),
                defaultValue: default(Style),
                defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty OddRowStyleProperty =
            BindableProperty.Create(
                propertyName: "OddRowStyle",
                returnType: typeof(Style),
                declaringType: typeof(RepeaterView),
                defaultValue: default(Style),
                defaultBindingMode: BindingMode.OneWay);

        public AlternatingListView()
        {
        }

        public AlternatingListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }

        public Style EvenRowStyle
        {
            get => (Style)GetValue(EvenRowStyleProperty);
            set => SetValue(EvenRowStyleProperty, value);
        }

        public Style OddRowStyle
        {
            get => (Style)GetValue(OddRowStyleProperty);
            set => SetValue(OddRowStyleProperty, value);
        }

        protected override void SetupContent(Cell content, int index)
        {
            // The base setup runs first. The style then goes on the cell's root view, so every
            // row's cell is expected to be a ViewCell.
            base.SetupContent(content, index);

            var viewCell = content as ViewCell;
            var view = viewCell.View;
            // Row 0 gets EvenRowStyle, row 1 gets OddRowStyle, row 2 gets EvenRowStyle again, and
            // so on.
            view.Style = (index % 2 == 0) ? EvenRowStyle : OddRowStyle;
        }
    }
}
