/*
 * Camera helpers for photo capture and barcode scanning. TakePhoto waits briefly and checks camera
 * permission through the data service. It then captures a photo on the main thread and copies it
 * to the cache directory. For truck-meter sign-in photos it may recompute and store location and
 * status times on the road-request record. Finally it passes the photo back, or on to the detail
 * page. BarCodeScanner only opens the scanner page modally with its parameters.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Prism.Navigation;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.Dto;

namespace Briralix.DriverMobile.Helper
{
    public class PhotoHelper
    {
        public static readonly string PhotoRowKeyLabelStyle = "PhotoRowKeyLabel";
        public static readonly string PhotoRowValueLabelStyle = "PhotoRowValueLabel";
        public static readonly string PagePhotoListCellTemplateKey = "PagePhotoListCellTemplate";

        /// <summary>
        /// Returns as soon as the capture work is queued on the main thread, so callers awaiting it
        /// do not wait for the photo, the copy or the navigation. id is the road-request record id
        /// used for the updates.
        /// </summary>
        public async static Task TakePhoto(INavigationService NavigationService, IDataService DataService,
           PhotoType type, bool fromHistory, int id = 0, bool MultiPoD = false)
        {
            await Task.Delay(300);
            var camera = await DataService.StartupTaskAsync(StartupTask.CheckCamera);
            // Only a PermissionCheckOK result leads to capture. Any other result returns to the
            // previous page when called from history, and does nothing otherwise.
            if (camera.Item1 == StartupTaskReturnCode.PermissionCheckOK)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A null result means no photo was taken, so the warning below is shown
                    // instead of navigating.
                    var photo = await MediaPicker.CapturePhotoAsync();
                    if (photo != null)
                    {
                        // The cached copy is named after the picked file, so a later photo with
                        // the same name overwrites it.
                        using (var stream = File.Create(Path.Combine(FileSystem.CacheDirectory, photo.FileName)))
                        using (var _stream = await photo.OpenReadAsync())
                        {                            
                            // The copy finishes before the success alert. The captured FileResult,
                            // not the cached path, is what gets passed on later.
                            await _stream.CopyToAsync(stream);
                            await DependencyService.Get<IAlertService>().ShowSuccessAsync("Photo taken successfully");
                            // Only the two truck-meter sign-in types update times; other photo
                            // types go straight to navigation.
                            if (type == PhotoType.SignInPhotoOfTruckMeter || type == PhotoType.ReturnOfAirRideSignInPhotoOfTruckMeter)
                            {
                                long Time = DependencyService.Get<IDataService>().GetTotalRecord<RoadRequestData>();
                                bool checkTime = DependencyService.Get<IDataService>().CheckDate(Convert.ToInt64(id), DateTime.Now.ToUnixTimeStamp(), Time, "OnTheWayTime");
                                if (!checkTime)
                                {
                                    // Time is used as minutes: when CheckDate returns false,
                                    // LocationDateTime becomes now plus Time. For example, Time 45
                                    // at 10:00 stores 10:45 as a Unix timestamp.
                                    DateTime dt = DateTime.Now.AddMinutes(Time);
                                    DateTime convert;
                                    var result = new
                                    {
                                        LocationDateTime = dt.ToUnixTimeStamp(),
                                    };
                                    DependencyService.Get<IDataService>().UpdateTache<RoadRequestData>(result, ro => ro.ID.Equals(id));
                                    // For a delivery, the new time is the actual ETD plus an hh:mm
                                    // offset derived from Time, counted from today's UTC midnight;
                                    // otherwise the offset is zero. For example, ETD 08:30 plus
                                    // 01:15 gives 09:45 UTC today, which is then passed through
                                    // ConvertToTimeZone.
                                    if (GetStatusAndType.DeliveryStatus())
                                    {
                                        var Actual_ETA = JetIntegration.GetDateTime(Time);
                                        TimeSpan ETD_Actual = await JetIntegration.GetTimeAsync(JetIntegration.GetETDRCT(Convert.ToInt32(id), "ETD", "Actual"));
                                        TimeSpan ETA = TimeSpan.ParseExact(Actual_ETA, "hh\\:mm", System.Globalization.CultureInfo.CurrentCulture);
                                        TimeSpan add = ETD_Actual.Add(ETA);
                                        DateTime d = DateTime.UtcNow.Date + add;
                                        convert = d.ConvertToTimeZone();
                                    }
                                    else
                                    {
                                        TimeSpan ETD_Actual = await JetIntegration.GetTimeAsync(JetIntegration.GetETDRCT(Convert.ToInt32(id), "ETD", "Actual"));
                                        TimeSpan ETA = TimeSpan.ParseExact("00:00", "hh\\:mm", System.Globalization.CultureInfo.CurrentCulture);
                                        TimeSpan add = ETD_Actual.Add(ETA);
                                        DateTime d = DateTime.UtcNow.Date + add;
                                        convert = d.ConvertToTimeZone();

                                    }
                                    // The computed time goes to StatusUpdateDateTime when OnTheWay
                                    // holds, or else to DeliveredDateTime when Delivered holds;
                                    // otherwise it is not stored.
                                    if (GetStatusAndType.OnTheWay())
                                    {
                                        var result1 = new
                                        {
                                            StatusUpdateDateTime = convert.ToUnixTimeStamp(),
                                        };
                                        DependencyService.Get<IDataService>().UpdateTache<RoadRequestData>(result1, ro => ro.ID.Equals(id));
                                    }
                                    else if (GetStatusAndType.Delivered())
                                    {
                                        var result1 = new
                                        {
                                            DeliveredDateTime = convert.ToUnixTimeStamp()

                                        };
                                        DependencyService.Get<IDataService>().UpdateTache<RoadRequestData>(result1, ro => ro.ID.Equals(id));
                                    }

                                }
                            }
                        }

                        // From history, the photo returns to the caller as a navigation parameter.
                        // Otherwise AttachedPhotoDetailPage opens modally with it.
                        if (fromHistory)
                        {
                            await NavigationService.GoBackAsync(new NavigationParameters { { AppConstant.CameraCapturingMsg, photo } });

                        }
                        else
                        {

                            await NavigationService.NavigateAsync("AttachedPhotoDetailPage",
                                new NavigationParameters { { AppConstant.CameraCapturingMsg, photo } },
                                useModalNavigation: true);
                        }
                    }
                    else
                    {
                        // Not awaited, so the alert does not hold up the handler.
                        DependencyService.Get<IAlertService>().ShowWarningAsync("Can't be empty");
                    }

                });
            }
            else if (fromHistory)
            {
                await NavigationService.GoBackAsync();
            }

        }

        /// <summary>
        /// Passes the photo type, history flag, MultiPoD flag and id to BarCodeScannerPage, which
        /// opens modally with animation; no scanning happens here.
        /// </summary>
        public async static Task BarCodeScanner(INavigationService navigationService, PhotoType _photoType, bool fromHistory, bool MultiPoD = false, int id = 0)
        {         
            await navigationService.NavigateAsync("BarCodeScannerPage", new NavigationParameters { { "PhotoType", _photoType }, { AppConstant.FromPhotoHistory, fromHistory }, { AppConstant.MultiPoD, MultiPoD }, { "Id", id } }, animated: true, useModalNavigation: true);
            
            return;
        }
    }
}
