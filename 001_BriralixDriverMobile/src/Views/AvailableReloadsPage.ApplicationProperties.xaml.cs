/*
 * Adds to the page class a nested delegate type for methods that take no arguments and return a
 * string-keyed dictionary of objects.
 */
using Prism.Events;
using Prism.Ioc;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class AvailableReloadsPage : CustomContentPage
    {
        public delegate IDictionary<string, object> ApplicationProperties();
    }
}
