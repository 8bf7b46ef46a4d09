/*
 * Turns a bound collection into the children of a wrap layout. Setting ItemsSource, setting
 * ItemTemplate, or any change notification from an observable ItemsSource all end in MakeChildren,
 * which clears the children and builds one view per item from scratch. The layout stays subscribed
 * only to the current collection, moving the subscription across when ItemsSource is replaced.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// A WrapLayout that makes its children from ItemsSource with ItemTemplate (or a template
    /// selector), one per item with the item as its binding context, and makes them again when
    /// the items change. A template whose content is a ViewCell gives the cell's view.
    /// </summary>
    public class CustomListLayout : WrapLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CustomListLayout), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CustomListLayout), null, propertyChanged: (bindable, oldValue, newValue) => ((CustomListLayout)bindable).MakeChildren());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (CustomListLayout)bindable;
            // Unhooking the old collection keeps its later changes from rebuilding this layout
            // after it has been replaced.
            if (oldValue is INotifyCollectionChanged oldItems)
                oldItems.CollectionChanged -= layout.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems)
                newItems.CollectionChanged += layout.OnItemsChanged;
            layout.MakeChildren();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            MakeChildren();
        }

        private void MakeChildren()
        {
            // Every rebuild starts from no children, so adding a single item still recreates all
            // the views; with no source or no template the layout stays empty.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (var item in ItemsSource)
            {
                // A selector picks a template per item, so different items can get different
                // cards; if it picks null, that item is skipped.
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template?.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View;
                // Items whose template gives neither a View nor a ViewCell are left out rather
                // than added empty.
                if (view == null)
                    continue;

                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
