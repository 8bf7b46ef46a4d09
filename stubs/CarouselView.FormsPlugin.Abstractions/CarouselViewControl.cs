// Stand-in for CarouselView.FormsPlugin.Abstractions: CarouselViewControl, a carousel showing one
// item of ItemsSource at a time, built from ItemTemplate with the item as its binding context.
// CurrentItem is the item shown, at index Position (a swipe moves Position): it starts at the first
// item and moves to the first again when its item leaves the source. The indicator, arrow and
// transition settings are kept as plain values: the stand-in platform draws no indicators.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    /// <summary>
    /// Only Circle is defined here, unlike the plugin's IndicatorsShape, which also has Square.
    /// </summary>
    public enum IndicatorsShape
    {
        Circle
    }

    /// <summary>
    /// Only Horizontal is defined here, unlike the plugin's CarouselViewOrientation, which also has
    /// Vertical.
    /// </summary>
    public enum CarouselViewOrientation
    {
        Horizontal
    }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl),
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnItemsSourceChanged((IEnumerable)o, (IEnumerable)n));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl),
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnItemTemplateChanged());

        public static readonly BindableProperty CurrentItemProperty =
            BindableProperty.Create(nameof(CurrentItem), typeof(object), typeof(CarouselViewControl), defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).ShowCurrentItem());

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((CarouselViewControl)b).OnPositionChanged((int)n));

        public static readonly BindableProperty ShowIndicatorsProperty =
            BindableProperty.Create(nameof(ShowIndicators), typeof(bool), typeof(CarouselViewControl), false);

        public static readonly BindableProperty IndicatorsShapeProperty =
            BindableProperty.Create(nameof(IndicatorsShape), typeof(IndicatorsShape), typeof(CarouselViewControl), IndicatorsShape.Circle);

        public static readonly BindableProperty IndicatorsTintColorProperty =
            BindableProperty.Create(nameof(IndicatorsTintColor), typeof(Color), typeof(CarouselViewControl), Color.Default);

        public static readonly BindableProperty CurrentPageIndicatorTintColorProperty =
            BindableProperty.Create(nameof(CurrentPageIndicatorTintColor), typeof(Color), typeof(CarouselViewControl), Color.Default);

        public static readonly BindableProperty ShowArrowsProperty =
            BindableProperty.Create(nameof(ShowArrows), typeof(bool), typeof(CarouselViewControl), false);

        public static readonly BindableProperty AnimateTransitionProperty =
            BindableProperty.Create(nameof(AnimateTransition), typeof(bool), typeof(CarouselViewControl), true);

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(CarouselViewOrientation), typeof(CarouselViewControl), CarouselViewOrientation.Horizontal);

        private object _shownItem;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public object CurrentItem
        {
            get => GetValue(CurrentItemProperty);
            set => SetValue(CurrentItemProperty, value);
        }

        /// <summary>The index of the item shown.</summary>
        public int Position
        {
            get => (int)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }

        public IndicatorsShape IndicatorsShape
        {
            get => (IndicatorsShape)GetValue(IndicatorsShapeProperty);
            set => SetValue(IndicatorsShapeProperty, value);
        }

        public Color IndicatorsTintColor
        {
            get => (Color)GetValue(IndicatorsTintColorProperty);
            set => SetValue(IndicatorsTintColorProperty, value);
        }

        public Color CurrentPageIndicatorTintColor
        {
            get => (Color)GetValue(CurrentPageIndicatorTintColorProperty);
            set => SetValue(CurrentPageIndicatorTintColorProperty, value);
        }

        public bool ShowArrows
        {
            get => (bool)GetValue(ShowArrowsProperty);
            set => SetValue(ShowArrowsProperty, value);
        }

        public bool AnimateTransition
        {
            get => (bool)GetValue(AnimateTransitionProperty);
            set => SetValue(AnimateTransitionProperty, value);
        }

        public CarouselViewOrientation Orientation
        {
            get => (CarouselViewOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        private void OnItemsSourceChanged(IEnumerable oldSource, IEnumerable newSource)
        {
            if (oldSource is INotifyCollectionChanged oldObservable)
                oldObservable.CollectionChanged -= OnItemsChanged;
            if (newSource is INotifyCollectionChanged newObservable)
                newObservable.CollectionChanged += OnItemsChanged;
            KeepCurrentItemInSource();
        }

        private void OnItemTemplateChanged()
        {
            // The shown view came from the old template: build it again.
            Content = null;
            ShowCurrentItem();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => KeepCurrentItemInSource();

        /// <summary>The current item stays while the source holds it; otherwise the first item (or none) is current.</summary>
        private void KeepCurrentItemInSource()
        {
            var items = ItemsSource?.Cast<object>().ToList();
            if (items == null || items.Count == 0)
                CurrentItem = null;
            else if (!items.Contains(CurrentItem))
                CurrentItem = items[0];
            ShowCurrentItem();
        }

        /// <summary>The item at the new position becomes current (a position outside the source changes nothing).</summary>
        private void OnPositionChanged(int position)
        {
            var items = ItemsSource?.Cast<object>().ToList();
            if (items != null && position >= 0 && position < items.Count)
                CurrentItem = items[position];
        }

        /// <summary>Builds the view of the current item when the item or the template has changed, and keeps Position at its index.</summary>
        private void ShowCurrentItem()
        {
            var item = CurrentItem;
            var index = ItemsSource?.Cast<object>().ToList().IndexOf(item) ?? -1;
            if (index >= 0)
                Position = index;
            if (item == null || ItemTemplate == null)
            {
                _shownItem = null;
                Content = null;
                return;
            }
            if (Content != null && Equals(item, _shownItem))
                return;

            var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
            var view = template.CreateContent() as View;
            if (view != null)
                view.BindingContext = item;
            _shownItem = item;
            Content = view;
        }
    }
}
