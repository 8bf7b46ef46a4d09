using System;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common.Constants;
using Prism.Common;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;
using ProgressRingControl.Forms.Plugin;
using Briralix.DriverMobile.Services.Kuiper;
using Briralix.DriverMobile.Services;
using Prism.Navigation;
using Briralix.DriverMobile.ViewModels.Settings;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Services.Kuiper.Dto;
using Prism.Ioc;

namespace Briralix.DriverMobile.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : CustomContentPage {
        public SettingsPage() {
            InitializeComponent();
            // btnLogOut exists only after InitializeComponent runs, so subscribing any earlier
            // would throw.
            btnLogOut.Clicked += OnLogOutClicked;
        }


        /// <summary>
        /// Relies on BindingContext being a SettingsPageViewModel when the button is clicked;
        /// anything else fails the cast and throws.
        /// </summary>
        async void OnLogOutClicked(object sender, EventArgs args)
        {
                    ((SettingsPageViewModel)this.BindingContext).LogoutCommand.Execute(false);
        }
    }
}
