/*
 * Declares a nested parameterless delegate on the page that returns a string-keyed object
 * dictionary, plus an event-args type carrying one animation flag.
 */
using Autofac;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Briralix.DriverMobile.Views
{
    public partial class LoadSearchResultsPage : CustomContentPage
    {
        public delegate IDictionary<string, object> ApplicationProperties();
    }

    public class CustomEventArgs : EventArgs
    {
        /// <summary>
        /// A plain public field that defaults to false unless the code raising the event sets it.
        /// </summary>
        public bool IsAnimated;
    }
}
