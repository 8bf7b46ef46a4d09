// Stand-in for Xamarin.CommunityToolkit's Expander (built in code by NotificationSettingsPage):
// a vertical layout showing Header, then Content while IsExpanded is true. Tapping the header
// flips IsExpanded and runs Command.
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// Puts Header first and Content after it, and hides or shows Content through IsVisible; one
    /// tap recognizer moves from the old header to the new one. Unlike the toolkit's Expander, it
    /// has no animation, Direction or ContentTemplate, and Command always runs with a null
    /// parameter because there is no CommandParameter.
    /// </summary>
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            nameof(Header), typeof(View), typeof(Expander), null,
            propertyChanged: (bindable, oldValue, newValue) => ((Expander)bindable).OnHeaderChanged((View)oldValue, (View)newValue));

        public static readonly BindableProperty ContentProperty = BindableProperty.Create(
            nameof(Content), typeof(View), typeof(Expander), null,
            propertyChanged: (bindable, oldValue, newValue) => ((Expander)bindable).OnContentChanged((View)oldValue, (View)newValue));

        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(
            nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((Expander)bindable).UpdateContentVisibility());

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command), typeof(ICommand), typeof(Expander), null);

        private readonly TapGestureRecognizer headerTap = new TapGestureRecognizer();

        public Expander()
        {
            Orientation = StackOrientation.Vertical;
            Spacing = 0;
            headerTap.Tapped += (sender, e) => OnHeaderTapped();
        }

        public View Header
        {
            get { return (View)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        private void OnHeaderChanged(View oldHeader, View newHeader)
        {
            if (oldHeader != null)
            {
                oldHeader.GestureRecognizers.Remove(headerTap);
                Children.Remove(oldHeader);
            }

            if (newHeader != null)
            {
                newHeader.GestureRecognizers.Add(headerTap);
                Children.Insert(0, newHeader);
            }
        }

        private void OnContentChanged(View oldContent, View newContent)
        {
            if (oldContent != null)
            {
                Children.Remove(oldContent);
            }

            if (newContent != null)
            {
                Children.Add(newContent);
                UpdateContentVisibility();
            }
        }

        private void UpdateContentVisibility()
        {
            if (Content != null)
            {
                Content.IsVisible = IsExpanded;
            }
        }

        private void OnHeaderTapped()
        {
            IsExpanded = !IsExpanded;

            var command = Command;
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }
    }
}
