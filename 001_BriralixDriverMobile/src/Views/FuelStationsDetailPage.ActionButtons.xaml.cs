/*
 * Builds a fuel-station detail page that hides the Shell navigation and tab bars, sets shared blue
 * and gray colour resources and styles two buttons. The directions button replaces this page with
 * a route page for the stored coordinates, and the call button asks for confirmation before
 * dialling the stored number.
 */
using Autofac;
using Prism;
using Prism.Ioc;
using Prism.Logging;
using Prism.Navigation;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.CustomElements;
using System.Net.Http;
using Rg.Plugins.Popup.Services;
using Briralix.DriverMobile.Views.CustomPages;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Common.Helpers;
using Newtonsoft.Json;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelStationsDetailPage : CustomContentPage
    {
        /// <summary>
        /// Read by the click handlers: the call button dials phoneNumber and shows completeAddress
        /// in its prompt, and the directions button passes Latitude and Longtitude.
        /// </summary>
        string phoneNumber = "";
        string completeAddress = "";
        double Latitude = 0;
        double Longtitude = 0;
        public FuelStationsDetailPage()
        {
            InitializeComponent();
            Shell.SetNavBarIsVisible(this, false);
            Shell.SetTabBarIsVisible(this, false);
            // Device.OnPlatform picks one of three spans by platform, and all three here are the
            // same small area, so every platform gets an equal span.
            new Map3(Device.OnPlatform<MapSpan>(
           MapSpan.FromCenterAndRadius(new Position(41.015137, 28.979530), Distance.FromMiles(0.03)),
           MapSpan.FromCenterAndRadius(new Position(41.015137, 28.979530), Distance.FromMiles(0.03)),
           MapSpan.FromCenterAndRadius(new Position(41.015137, 28.979530), Distance.FromMiles(0.03))));
            Application.Current.Resources["UnicornBlueColor"] = Color.FromHex("#3352E1");
            Application.Current.Resources["UnicornLightBlueColor"] = Color.FromHex("#3352E1");
            Application.Current.Resources["UnicornDarkGrayColor"] = Color.FromHex("#D9D9D9");
            // These read back the colour keys set just above, so they must run after those
            // assignments.
            Application.Current.Resources["UnicornBlue"] = (Color)Application.Current.Resources["UnicornBlueColor"];
            Application.Current.Resources["UnicornLightBlue"] = (Color)Application.Current.Resources["UnicornLightBlueColor"];


            var PType = (Color.FromHex("#3352E1"));

            btnDirections.TextColor = Color.White;
            btnDirections.BackgroundColor = PType;

            btnCall.TextColor = Color.White;
            btnCall.BackgroundColor = PType;


            btnDirections.Clicked += BtnDirections_Clicked;
            btnCall.Clicked += BtnCall_Clicked;

        }

        private void BtnDirections_Clicked(object sender, EventArgs e)
        {
            // Popping before the push means the route page takes this page's place on the stack
            // instead of stacking above it.
            Navigation.PopAsync(true);

            Navigation.PushAsync(new DriverRoadMapPage(Latitude, Longtitude));
        }

        
        private async void BtnCall_Clicked(object sender, EventArgs e)
        {
            // The prompt shows the address, while phoneNumber is the number that gets dialled.
            var result = await
                DisplayAlert("Telefon ile Ara ", $"'{completeAddress}' Telefon numarasını çağırmak istediğinize emin misiniz?", "Çağır", "İptal");

            // Only a confirmed alert opens the dialer.
            if (result)
                PhoneDialer.Open(phoneNumber);
        }
    }
}
