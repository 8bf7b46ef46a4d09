using System.Windows.Input;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views.CustomLayouts
{
    /// <summary>
    /// The "view reloads" row of the load board pop-ups (LoadBoardPopUpsPage): its text, shown
    /// while IsViewReloadVisible, runs Command when tapped.
    /// </summary>
    public class ViewReloadsContentView : ContentView
    {
        public static readonly BindableProperty IsViewReloadVisibleProperty =
            BindableProperty.Create(nameof(IsViewReloadVisible), typeof(bool), typeof(ViewReloadsContentView), false,
                propertyChanged: (view, oldValue, newValue) => ((ViewReloadsContentView)view).IsVisible = (bool)newValue);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ViewReloadsContentView));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ViewReloadsContentView));

        public bool IsViewReloadVisible
        {
            get { return (bool)GetValue(IsViewReloadVisibleProperty); }
            set { SetValue(IsViewReloadVisibleProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public ViewReloadsContentView()
        {
            IsVisible = false;
            var label = new Label { Margin = new Thickness(15, 10), TextColor = Color.FromHex("#0091EA"), FontAttributes = FontAttributes.Bold };
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), source: this));
            label.GestureRecognizers.Add(tap);
            Content = label;
        }
    }
}
