/*
 * Code-behind for a form page whose labels open the matching picker or entry when tapped, and
 * which copies the chosen pickup date and start time into text labels. The start-time flag ties
 * the handlers together. Focus events set it, the clear button resets it, and the property-changed
 * handler updates the start time label only while it is set. Each time the page appears, it hands
 * control to its view model's OpenRequestLoadsPage.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadAvailabilityRequestDetailsPage
    {
        /// <summary>
        /// Until the start time picker gains or loses focus, Time changes such as an initial
        /// binding leave the start time label untouched.
        /// </summary>
        bool StartTimePickerSelected = false;
        bool EndTimePickerSelected = false;

        public LoadAvailabilityRequestDetailsPage()
        {
            // On Android the back button is hidden too, and after InitializeComponent the whole
            // navigation bar is hidden.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            if (Device.RuntimePlatform == "Android")
            {
                NavigationPage.SetHasBackButton(this, false);
            }
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Subscriptions must follow InitializeComponent, because the picker field is null
            // before it runs.
            TimePickerStartTime.PropertyChanged += StartTimePicker_PropertyChanged;
            TimePickerStartTime.Focused += StartTimePicker_Focused;
            TimePickerStartTime.Unfocused += StartTimePicker_UnFocused;
        }


        private void StartTimePicker_Focused(object sender, FocusEventArgs e)
        {
            StartTimePickerSelected = true;
        }
        private void EndTimePicker_Focused(object sender, FocusEventArgs e)
        {
            EndTimePickerSelected = true;
        }
        private void EndTimePicker_UnFocused(object sender, FocusEventArgs e)
        {
            EndTimePickerSelected = true;
        }
        private void StartTimePicker_UnFocused(object sender, FocusEventArgs e)
        {
            StartTimePickerSelected = true;
        }
        void StartTimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // PropertyChanged fires for every property, so only changes to Time are copied to the
            // label.
            if (e.PropertyName == TimePicker.TimeProperty.PropertyName)
            {
                if (StartTimePickerSelected == true)
                {
                    // TimeSpan custom formats need escaped literals, so "hh:mm" would throw a
                    // FormatException; the two parts are joined instead. A Time of 14:05 gives
                    // "14:05".
                    PickUpStartTimeLabel.Text = TimePickerStartTime.Time.ToString("hh") + ":" + TimePickerStartTime.Time.ToString("mm");
                }
            }
        }
        private void ClearButton_Clicked(object sender, EventArgs e)
        {
            // After a reset, Time changes are ignored again until the picker next gets or loses
            // focus.
            StartTimePickerSelected = false;
            EndTimePickerSelected = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((LoadAvailabilityRequestDetailsPageViewModel)BindingContext).OpenRequestLoadsPage();
        }
        private void TapGestureRecognizer_Tapped_EquipmentPicker(object sender, EventArgs e)
        {
            // Focus is queued on the main thread, so it runs after the tap handler has returned.
            Device.BeginInvokeOnMainThread(() =>
            {
                EquipmentPicker.Focus();
            });
        }
        private void TapGestureRecognizer_Tapped_PickUpDate(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The label gets the current date before the picker opens, so it shows a value
                // even if the picker is dismissed.
                PickUpDateLabel.Text = PickUpDate.Date.ToString("MM/dd/yy");
                PickUpDate.Focus();
            });
        }
        private void TapGestureRecognizer_Tapped_PickUpStartTime(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // As with the date, the label is filled before focusing, using the same
                // concatenated format.
                PickUpStartTimeLabel.Text = TimePickerStartTime.Time.ToString("hh") + ":" + TimePickerStartTime.Time.ToString("mm");
                TimePickerStartTime.Focus();
            });
        }
        private void PickerDate_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Uses the same "MM/dd/yy" format as the tap handler, so both paths show identical
            // text.
            PickUpDateLabel.Text = PickUpDate.Date.ToString("MM/dd/yy");
        }
        private void TapGestureRecognizer_Tapped_PickupCity(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PickupCityName.Focus();
            });
        }
        private void TapGestureRecognizer_Tapped_DropCity(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DropCityName.Focus();
            });
        }
        private void TapGestureRecognizer_Tapped_PickupRadius(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PickupRadiusName.Focus();
            });
        }
        private void TapGestureRecognizer_Tapped_DropRadius(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DropRadiusName.Focus();
            });
        }
        private void TapGestureRecognizer_Tapped_NotificationPicker(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                NotificationPicker.Focus();
            });
        }
    }
}
