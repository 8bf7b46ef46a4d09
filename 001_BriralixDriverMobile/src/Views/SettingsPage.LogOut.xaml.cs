/*
 * Settings page code-behind that forwards the log-out button's click to the bound view model's
 * LogoutCommand.
 */
using System;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Common;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;
using Briralix.DriverMobile.Services;
using Prism.Navigation;
using Briralix.DriverMobile.CustomElements;
using Prism.Ioc;

namespace Briralix.DriverMobile.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : CustomContentPage {
        public SettingsPage() {
            InitializeComponent();
            // btnLogOut exists only after InitializeComponent loads the XAML, so the handler is
            // attached here.
            btnLogOut.Clicked += OnLogOutClicked;
        }


        /// <summary>
        /// Requires BindingContext to be a SettingsPageViewModel, or the cast throws; the command
        /// receives false as its parameter.
        /// </summary>
        async void OnLogOutClicked(object sender, EventArgs args)
        {
                    ((SettingsPageViewModel)this.BindingContext).LogoutCommand.Execute(false);
        }
    }
}
