/*
 * Rebuilds this StackLayout's children each time ItemsSource is assigned: every item gets a view
 * created from ItemTemplate, bound to that item, wrapped in a Frame and styled alternately.
 * ItemTemplate and the row styles are read only during that rebuild, so they should be set before
 * ItemsSource; changing them afterwards leaves existing rows as they are.
 */
using System;
using System.Collections;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Common.Controls
{
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(RepeaterView));

        /// <summary>
        /// Only assigning a new value runs the rebuild; nothing here listens for changes inside the
        /// collection, so adding items to it in place adds no rows.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(RepeaterView),
            propertyChanged: (bindable, oldvalue, newvalue) => ItemsChanged(bindable, (IEnumerable)oldvalue, (IEnumerable)newvalue));

        /// <summary>
        /// Applied to each row's wrapping Frame, not to the templated view inside it.
        /// </summary>
        public static readonly BindableProperty EvenRowStyleProperty = BindableProperty.Create("EvenRowStyle", typeof(Style), typeof(RepeaterView));
        public static readonly BindableProperty OddRowStyleProperty = BindableProperty.Create("OddRowStyle", typeof(Style), typeof(RepeaterView));

        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        public DataTemplate ItemTemplate
        {
            get
            {
                return (DataTemplate)GetValue(ItemTemplateProperty);
            }
            set
            {
                SetValue(ItemTemplateProperty, value);
            }
        }

        public Style EvenRowStyle
        {
            get { return (Style)GetValue(EvenRowStyleProperty); }
            set { SetValue(EvenRowStyleProperty, value); }
        }

        public Style OddRowStyle
        {
            get { return (Style)GetValue(OddRowStyleProperty); }
            set { SetValue(OddRowStyleProperty, value); }
        }

        static void ItemsChanged(BindableObject bindable, IEnumerable oldvalue, IEnumerable newvalue)
        {
            var control = (RepeaterView)bindable;

            // Clearing first makes each assignment replace all earlier rows instead of appending
            // to them.
            control.Children.Clear();

            var template = control.ItemTemplate;
            int rowIndex = 0;

            foreach (var item in newvalue)
            {
                var frame = new Frame();

                var content = template.CreateContent();
                // ViewCell templates are accepted too and unwrapped to their View below; any other
                // content type stops the rebuild with an exception.
                if (!(content is View || content is ViewCell))
                {
                    throw new InvalidOperationException(string.Format("Invalid visual object {0}, {1}", "content", content.GetType()));
                }

                var child = content is View ? content as View : ((ViewCell)content).View;

                child.BindingContext = item;
                frame.Content = child;
                // Index zero counts as even, so items A, B, C get even, odd, even styles.
                frame.Style = rowIndex % 2 == 0 ? control.EvenRowStyle : control.OddRowStyle;
                rowIndex++;
                control.Children.Add(frame);
            }
        }
    }
}
