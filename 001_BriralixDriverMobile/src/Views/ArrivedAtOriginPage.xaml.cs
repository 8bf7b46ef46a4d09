/*
 * Code-behind for the arrival page, where the driver picks an arrival date and time. The
 * constructor sets the date picker's format and range and subscribes both pickers to property
 * changes. A change to either the date or the time calls the view model's TimeValidation. Taps on
 * a disabled picker call DisplayModifyTimeAlert; taps on an enabled one give it focus. Back
 * presses go to the view model's go-back command, and each appearance calls CheckGPSTracking.
 */
using System;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using System.ComponentModel;
using TimePicker = Xamarin.Forms.TimePicker;
using Briralix.DriverMobile.Views.CustomPages;



namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArrivedAtOriginPage : CustomContentPage
    {
        public ArrivedAtOriginPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            DatePickerName.Format = "dd/MM/yy";
            DatePickerName.MinimumDate = new DateTime(2000, 1, 1);
            // The upper limit is set only once, when the page is built, and is not refreshed
            // afterwards.
            DatePickerName.MaximumDate = DateTime.Now;//Current date is a maximum date for the arrived at origin date picker
            TimePickerName.PropertyChanged += TimePickerName_PropertyChanged;
            DatePickerName.PropertyChanged += DatePickerName_PropertyChanged;
        }

        protected override bool OnBackButtonPressed()
        {
            if (this.BindingContext is ArrivedAtOriginPageViewModel)
            {
                ((ArrivedAtOriginPageViewModel)this.BindingContext).OnGoBackCommand();
            }
            // Returning true marks the press as handled, so the platform never pops the page
            // itself; this holds even when the binding context is another type.
            return true;
        }

        void Handle_DatePickerTapped(object sender, EventArgs e)
        {

            // A disabled picker does not open; the alert is shown instead.
            if (!DatePickerName.IsEnabled)
            {
                DisplayModifyTimeAlert();
                return;
            }
            // Focus is posted to the main thread, and it is skipped when the picker is already
            // focused.
            if (!DatePickerName.IsFocused)
                Device.BeginInvokeOnMainThread(() => DatePickerName.Focus());
        }

        void Handle_TimePickerTapped(object sender, EventArgs e)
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
            // This runs on every appearance, including a return from another page, but only when
            // the context derives from BindableBase.
            if (this.BindingContext is BindableBase)
            {
                ((BindableBase)this.BindingContext).CheckGPSTracking();
            }
        }

        private void TimePickerName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TimePicker.TimeProperty.PropertyName)//TO Ensure future time is not selected
            {
                if (this.BindingContext is ArrivedAtOriginPageViewModel)
                {
                    ((ArrivedAtOriginPageViewModel)this.BindingContext).TimeValidation();
                }
            }
        }
        private void DatePickerName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both pickers call the same validation, so changing either the date or the time
            // re-checks the combined value.
            if (e.PropertyName == DatePicker.DateProperty.PropertyName)//TO Ensure future date is not selected
            {
                if (this.BindingContext is ArrivedAtOriginPageViewModel)
                {
                    ((ArrivedAtOriginPageViewModel)this.BindingContext).TimeValidation();
                }
            }
        }
    }
}
