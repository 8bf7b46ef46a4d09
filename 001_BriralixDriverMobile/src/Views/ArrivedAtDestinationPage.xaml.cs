/*
 * Code-behind for a page with a date picker and a time picker that passes user actions to its
 * bound view model. The constructor hides the navigation bar, limits dates to between 1 January
 * 2000 and the moment the page is built, and subscribes to both pickers' property changes. Tapping
 * a disabled picker shows an alert instead of opening it. Date or time changes call the view
 * model's TimeValidation. Each appearance asks the binding context to check GPS tracking.
 */
using System;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views {
    
    public partial class ArrivedAtDestinationPage : Briralix.DriverMobile.Views.CustomPages.CustomContentPage {
        
        private bool isnotappearing = true;
        
        public ArrivedAtDestinationPage() {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            DatePickerName.Format = "dd/MM/yy";
            DatePickerName.MinimumDate = new DateTime(2000, 1, 1);
            // DateTime.Now is read once at construction, so the maximum date stays fixed while
            // this page instance lives.
            DatePickerName.MaximumDate = DateTime.Now;
            TimePickerName.PropertyChanged += TimePickerName_PropertyChanged;
            DatePickerName.PropertyChanged += DatePickerName_PropertyChanged;
        }

        protected override bool OnBackButtonPressed()
        {
            if ((this.BindingContext as Briralix.DriverMobile.ViewModels.ArrivedAtDestinationPageViewModel) != null)
            {
                (this.BindingContext as Briralix.DriverMobile.ViewModels.ArrivedAtDestinationPageViewModel).OnGoBackCommand();
            }
            // Returning true marks the press as handled, so the platform never pops the page
            // itself. Leaving the page is up to OnGoBackCommand. With any other binding context,
            // back does nothing.
            return true;
        }

        void Handle_DatePickerTapped(object sender, System.EventArgs e)
        {

            if (!DatePickerName.IsEnabled)
            {
                DisplayModifyTimeAlert();
                return;
            }

            // Focus is posted to the main thread only when the picker is not already focused, so
            // tapping an open picker does not refocus it.
            if (!DatePickerName.IsFocused)
                Device.BeginInvokeOnMainThread(() => DatePickerName.Focus());
        }

        void Handle_TimePickerTapped(object sender, System.EventArgs e)
        {

            if (!TimePickerName.IsEnabled)
            {
                DisplayModifyTimeAlert();
                return;
            }

            if (!TimePickerName.IsFocused)
                Device.BeginInvokeOnMainThread(() => TimePickerName.Focus());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, for any BindableBase context.
            if ((this.BindingContext as Briralix.DriverMobile.ViewModels.BindableBase) != null)
            {
                (this.BindingContext as Briralix.DriverMobile.ViewModels.BindableBase).CheckGPSTracking();
                isnotappearing = false;
            }
        }

        void TimePickerName_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Time changes are validated only while the view model's isLoading is true, but date
            // changes below are validated without that check.
            if (e.PropertyName == TimePicker.TimeProperty.PropertyName 
                && (this.BindingContext as Briralix.DriverMobile.ViewModels.ArrivedAtDestinationPageViewModel) != null
                && (this.BindingContext as Briralix.DriverMobile.ViewModels.ArrivedAtDestinationPageViewModel).isLoading)
            {
                (this.BindingContext as Briralix.DriverMobile.ViewModels.ArrivedAtDestinationPageViewModel).TimeValidation();
            }
        }

        void DatePickerName_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DatePicker.DateProperty.PropertyName
                && (this.BindingContext as Briralix.DriverMobile.ViewModels.ArrivedAtDestinationPageViewModel) != null)
            {
                (this.BindingContext as Briralix.DriverMobile.ViewModels.ArrivedAtDestinationPageViewModel).TimeValidation();
            }
        }
    }
}
