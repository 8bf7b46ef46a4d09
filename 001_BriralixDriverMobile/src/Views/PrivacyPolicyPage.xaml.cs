/*
 * Shows the privacy policy in a web view and hands mailto and http(s) links to the system launcher
 * instead of loading them inline. The back button steps the web view back, then resets its HTML
 * from the view model's stored policy text. On disappearing, it unsubscribes the binding context
 * from DisplayButtonsMessage.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicyPage : CustomContentPage
    {
        public PrivacyPolicyPage()
        {
            InitializeComponent();

            //to open external links, like mail...
            webViewPolicy.Navigating += OnNavigating;
        }

        /// <summary>
        /// Returning true in every case marks the press as handled, so the back button never pops
        /// this page; with no web history it does nothing.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (webViewPolicy.CanGoBack)
            {
                webViewPolicy.GoBack();
                ((PrivacyPolicyPageViewModel)BindingContext).PrivacyPolicyHTML.Html = ((PrivacyPolicyPageViewModel)BindingContext).PrivacyPolicy.TextHtml;
                OnPropertyChanged(nameof(PrivacyPolicyPageViewModel.PrivacyPolicyHTML));
            }
                
            return true;
        }

        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            // The "http" prefix also matches "https" links.
            if (e.Url.StartsWith("mailto") || e.Url.StartsWith("http"))
            {
                Launcher.OpenAsync(new Uri(e.Url));
                // Cancelling stops the web view from also loading the link it just handed off.
                e.Cancel = true;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // The binding context is the unsubscribing object, so a null context is skipped.
            if (BindingContext != null)
                MessagingCenter.Unsubscribe<DisplayButtonsMessage>(BindingContext, "DisplayButtonsOnPrivacyPolicyPAGE");
        }
    }
}
