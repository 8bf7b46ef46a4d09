/*
 * Code-behind for a contact-support form page. The constructor hides the navigation bar, sets up
 * the bound view model when one is present, and makes the iOS support-type picker commit its
 * choice only when the user finishes. Each time the page appears it logs an analytics view event,
 * and it loads screen data when the configured phone number is empty. Tap handlers move focus to
 * the matching input, and picker changes either open sign-up or show or hide the order-number
 * field on the view model.
 */
using System;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Device = Xamarin.Forms.Device;

namespace Briralix.DriverMobile.Views
{
    public partial class ContactSupportPage : CustomContentPage
    {
        string TypeOfSupport = "Select";
        public ContactSupportPage()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");
            // Only Android hides the back button; other platforms keep their default.
            if (Device.RuntimePlatform == "Android")
            {
                Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
            }
            // The page can be built without a view model, so every BindingContext use first checks
            // for null.
            if (BindingContext != null)
            {
                ((BindableBase)BindingContext).CheckGPSTracking();
                ((BindableBase)BindingContext).BackButtonVisible = true;
                ((BindableBase)BindingContext).NavigationTitle = Translate("contac5237");
                ((BindableBase)BindingContext).Navigation_TitlteBar_FontAttributes = "Bold";
            }
            // With WhenFinished, the iOS picker reports a new selection only once the user
            // confirms it, so OnPickerSelectedIndexChanged does not fire for each item scrolled
            // past.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Picker.SetUpdateMode(SupportType.On<iOS>(), UpdateMode.WhenFinished);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This logs a "View" event on every appearance, including a return from another page.
            AnalyticsHelper.KeystoneSessionEvent(DependencyService.Get<Services.Contracts.IBrokerageService>(), "Customer Support", null, "View", null);
            // Loading runs only when TrackALoadPhoneNumber is null or empty. The returned task is
            // not awaited, so OnAppearing returns before the data arrives.
            if (BindingContext != null && string.IsNullOrEmpty(Common.AppConfiguration.TrackALoadPhoneNumber))
            {
                ((ContactSupportPageViewModel)BindingContext).LoadScreenDataAsync();
            }
        }

        /// <summary>
        /// Each tap handler lets a tap on the surrounding area focus its input. The Focus call is
        /// queued on the main thread rather than run inside the tap handler.
        /// </summary>
        void Handle_Tapped_First_Name(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                FirstName.Focus();
            });
        }

        void Handle_Tapped_Last_Name(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LastName.Focus();
            });
        }

        void Handle_Tapped_Phone_Number(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PhoneNumber.Focus();
            });
        }

        void Handle_Tapped_Phone_Number_EU(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PhoneNumberEU.Focus();
            });
        }

        void Handle_Tapped_Country_Code(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CountryCode.Focus();
            });
        }

        void Handle_Tapped_Email(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Email.Focus();
            });
        }

        void Handle_Tapped_Support_Type(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                SupportType.Focus();
            });
        }

        void Handle_Tapped_Order_Number(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                OrderNo.Focus();
            });
        }

        void Handle_Tapped_Briralix_Rep(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BriralixREP.Focus();
            });
        }

        void Handle_Tapped_Description(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Description.Focus();
            });
        }


        /// <summary>
        /// The two checks are independent. Choosing "New User Setup" opens sign-up and then also
        /// reaches the else branch, which sets IsOrderNumberText to false.
        /// </summary>
        void OnPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedValue = (sender as Xamarin.Forms.Picker).SelectedItem;
            if (selectedValue != null && selectedValue.Equals("New User Setup"))
            {
                if (((ContactSupportPageViewModel)BindingContext) != null)
                {
                    ((ContactSupportPageViewModel)BindingContext).OpenSignUpPage();
                }
            }
            // Only this exact string shows the order-number field. A null selection skips both
            // checks and falls to the else branch.
            if (selectedValue != null && selectedValue.ToString() == "Missing Orders/Loads")
            {
                // This is an exact type comparison, so a view model derived from
                // ContactSupportPageViewModel is never toggled here.
                if (BindingContext != null && BindingContext.GetType() == typeof(ContactSupportPageViewModel))
                {
                    ((ContactSupportPageViewModel)BindingContext).IsOrderNumberText = true;
                }
            }
            else
            {
                // Any other selection, including null, hides the order-number field again.
                if (BindingContext != null && BindingContext.GetType() == typeof(ContactSupportPageViewModel))
                {
                    ((ContactSupportPageViewModel)BindingContext).IsOrderNumberText = false;
                }
            }
        }
    }
}
