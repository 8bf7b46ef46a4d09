using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The terms of service in a web view; accept and decline show once the terms are on screen.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsAndConditionsPage : CustomContentPage
    {
        public TermsAndConditionsPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Links open outside the app.
            webViewTerms.Navigating += OnNavigating;
            webViewTerms.Navigated += (sender, e) => ShowButtons();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The HTML is set before the page appears, so the terms are on screen now.
            ShowButtons();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Once the page is popped its BindingContext is cleared, and with it the subscriber.
            if (BindingContext != null)
                MessagingCenter.Unsubscribe<DisplayButtonsMessage>(BindingContext, "DisplayButtonsOnTermsAndConditionsPAGE");
        }

        protected override bool OnBackButtonPressed()
        {
            // Only decline or close leave the terms.
            return true;
        }

        private static void ShowButtons()
        {
            MessagingCenter.Send(new DisplayButtonsMessage(), "DisplayButtonsOnTermsAndConditionsPAGE");
        }

        private void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.StartsWith("mailto") || e.Url.StartsWith("http"))
            {
                Launcher.OpenAsync(new Uri(e.Url));
                e.Cancel = true;
            }
        }
    }
}
