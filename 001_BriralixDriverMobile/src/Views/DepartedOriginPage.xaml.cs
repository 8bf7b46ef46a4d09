/*
 * Sets up the departed-origin check call's date and time pickers and passes taps, back presses and
 * appearance to the view model. The constructor caps the date and subscribes both pickers to one
 * handler, so every change of Date or Time runs TimeValidation at once. A tap on a disabled picker
 * shows DisplayModifyTimeAlert instead of opening it. An enabled picker that is not yet focused
 * gets Focus on the main thread.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The departed-origin check call, laid out as the arrived-at-origin page: a date and a time
    /// (neither in the future) and the confirm button.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepartedOriginPage : CustomContentPage
    {
        public DepartedOriginPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            DatePickerName.Format = "dd/MM/yy";
            DatePickerName.MinimumDate = new DateTime(2000, 1, 1);
            // The cap is read once, at construction: it is the moment the page was built, not the
            // moment of each tap.
            DatePickerName.MaximumDate = DateTime.Now;
            TimePickerName.PropertyChanged += Picker_PropertyChanged;
            DatePickerName.PropertyChanged += Picker_PropertyChanged;
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as DepartedOriginPageViewModel)?.OnGoBackCommand();
            // Returning true consumes the back press, so only OnGoBackCommand decides whether the
            // page is left.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as BindableBase)?.CheckGPSTracking();
        }

        void Handle_DatePickerTapped(object sender, EventArgs e)
        {
            if (!DatePickerName.IsEnabled)
            {
                DisplayModifyTimeAlert();
                return;
            }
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

        /// <summary>
        /// Other property changes, such as focus or enabled state, are ignored here.
        /// </summary>
        private void Picker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A future date or time shows the red message at once.
            if (e.PropertyName == TimePicker.TimeProperty.PropertyName || e.PropertyName == DatePicker.DateProperty.PropertyName)
            {
                (BindingContext as DepartedOriginPageViewModel)?.TimeValidation();
            }
        }
    }
}
