using Autofac;
using Plugin.FirebasePushNotification;
using Prism;
using Prism.Autofac;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using static Briralix.DriverMobile.App;

namespace Briralix.DriverMobile;

[XamlFilePath("App.xaml")]
public partial class App : Prism.Autofac.PrismApplication
{
}
