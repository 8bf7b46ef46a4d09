/*
 * Android entry activity. It initializes the popup, image, Essentials and Forms libraries before
 * loading the App, and hands launch and new intents to Firebase push handling. It requests
 * location permission when neither fine nor coarse is granted and starts location tracking. A
 * permission result either starts tracking again or warns the user and, when logged in, opens the
 * profile page. OnNewIntent sends two notification sources to the main page.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

using FFImageLoading.Forms.Platform;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Plugin.FirebasePushNotification;

namespace Briralix.DriverMobile.Droid
{
	[Activity(
		LaunchMode = LaunchMode.SingleTop, 
		Label="BriralixLogistics-Driver", 
		Icon="@mipmap/icon", 
		Theme="@style/MainTheme", 
		MainLauncher=true,
		ConfigurationChanges=ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize )]
	[IntentFilter(
	actions: new string[] {Intent.ActionView},
	Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable  },
	DataSchemes = new[] { "https", "http", "@string/text_deep_linking_host" },
	DataHosts = new[] { "@string/text_deep_linking_host", },
	AutoVerify = true
	)]
	public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
	{
		// Static reference to the most recently created activity, assigned first in OnCreate.
		public static MainActivity Instance { get; set; }
		// Request code checked in OnRequestPermissionsResult to recognise the location request.
		const int RequestLocationId = 0;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			Instance = this;
			// Tab and toolbar layouts are set before base.OnCreate, as FormsAppCompatActivity
			// requires.
			TabLayoutResource = Resource.Layout.Tabbar;
			ToolbarResource = Resource.Layout.Toolbar;

			base.OnCreate(savedInstanceState);

			Rg.Plugins.Popup.Popup.Init(this);


			CachedImageRenderer.Init(enableFastRenderer: true);
			CachedImageRenderer.InitImageViewHandler();
			Xamarin.Essentials.Platform.Init(this, savedInstanceState);
			// Experimental flags must be set before Forms.Init reads them.
			global::Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental", "Expander_Experimental", "RadioButton_Experimental");
			global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
			LoadApplication(new App());
			FirebasePushNotificationManager.ProcessIntent(this, Intent);
			// Runtime permissions exist from API 23 on; below that the request is skipped.
			if ((int)Build.VERSION.SdkInt >= 23)
			{
				// Permission is requested only when both fine and coarse are missing; having
				// either one skips the prompt.
				if (CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) != Android.Content.PM.Permission.Granted &&
					CheckSelfPermission(Android.Manifest.Permission.AccessCoarseLocation) != Android.Content.PM.Permission.Granted)
				{
					RequestPermissions(PermissionsHelper.PermissionsManually(), RequestLocationId);
				}
			}
			// Tracking is started here whether or not permission was granted.
			ServicesHelper.StartLocationTrackingService(this);
		}

		protected override void OnResume()
		{
			base.OnResume();
			// The reminder check runs while the app is open, to prompt when a break or delay ends.
			DependencyService.Get<Briralix.DriverMobile.Services.Contracts.ITrackingReminderService>()?.Start();
		}

		public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
		{
			if (requestCode == RequestLocationId)
			{
				// Only the first result is checked for a grant. With exactly three results, the
				// third decides: denied shows the background-location message, granted starts
				// tracking. Any other length does nothing more.
				if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
				{
					if (grantResults.Length == 3)
					{
						if (grantResults[2] != Permission.Granted)
						{
							await DependencyService.Get<IAlertService>().ShowErrorAsync("Location permission for background denied. So you can track your location only when app is in foreground.");
						}
						else
						{
							ServicesHelper.StartLocationTrackingService(this);
						}
					}

				}
				else
				{
					await DependencyService.Get<IAlertService>().ShowErrorAsync("Location permission denied.");
					// Broadcasts false on the location-status channel so subscribers learn that
					// permission was refused.
					MessagingCenter.Send<object, bool>(this, AppConstant.LocationStatusMsg, false);
					if (App.IsUserLoggedIn)
					{
						await Prism.PrismApplicationBase.Current.NavigationService.NavigateAsync("ProfileMainPage");
						await DependencyService.Get<IAlertService>().ShowSuccessAsync("You can change this setting later in access settings in your phone");
					}

				}
			}

		}

		protected override void OnNewIntent(Intent intent)
		{
			// Two source extras lead to MainNavigationPage, and those navigation calls are not
			// awaited. Firebase processing runs for every intent, with or without extras.
			if (intent.Extras != null)
			{
				if (intent.Extras.ContainsKey("source"))
				{
					var value = intent.Extras.GetString("source");
					switch (value)
					{
						case "SolidRockButtonLocication":
							Prism.PrismApplicationBase.Current.NavigationService.NavigateAsync("MainNavigationPage");
							break;
						case "InstructionLocication":
							Prism.PrismApplicationBase.Current.NavigationService.NavigateAsync("MainNavigationPage");
							break;

						default:
							break;
					}
				}

			}

			FirebasePushNotificationManager.ProcessIntent(this, intent);
		}
	}
}
