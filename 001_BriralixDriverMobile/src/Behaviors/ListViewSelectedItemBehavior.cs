using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Behaviors
{
    /// <summary>
    /// Runs Command when a row of the list is selected, with the event's arguments passed
    /// through Converter (the selected row, with SelectedItemEventArgsToSelectedItemConverter).
    /// A selection cleared to no row runs nothing. It takes the list's binding context, so
    /// Command binds to the page's view model.
    /// </summary>
    public class ListViewSelectedItemBehavior : Behavior<ListView>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ListViewSelectedItemBehavior));

        private ListView associatedObject;

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public IValueConverter Converter { get; set; }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListBindingContextChanged;
            bindable.ItemSelected += OnItemSelected;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.ItemSelected -= OnItemSelected;
            bindable.BindingContextChanged -= OnListBindingContextChanged;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnListBindingContextChanged(object sender, System.EventArgs e)
        {
            BindingContext = associatedObject.BindingContext;
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null || Command == null)
                return;

            var parameter = Converter != null
                ? Converter.Convert(e, typeof(object), null, CultureInfo.CurrentUICulture)
                : e;

            if (Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
