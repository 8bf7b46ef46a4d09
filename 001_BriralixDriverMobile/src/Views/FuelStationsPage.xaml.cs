/*
 * Declares, inside the partial fuel stations page class, an event-argument type whose only payload
 * is a list of fuel pins.
 */
using Prism;
using Prism.Autofac;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Data;
using Newtonsoft.Json;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using FFImageLoading.Forms;

namespace Briralix.DriverMobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelStationsPage : CustomPages.CustomContentPage
    {
        public class CustomFuelPinEventArgs : EventArgs
        {
            /// <summary>
            /// This is a plain public field with no initializer, so it stays null unless the code
            /// raising the event assigns a list.
            /// </summary>
            public List<CustomFuelPin> Pins;
        }
    }
}
