/*
 * Code-behind for the reloads page. It switches between map and list by opacity, slides the
 * employee panel on layout messages and relays map and pin taps. It also puts dragged pins back
 * until the hold-at-mile-marker section is complete. Its Android tap handlers resync the weight
 * filter switch from preferences.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Helper;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    public partial class ReloadsMainPage : ContentPage
    {
        public ReloadsMainPage()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<object, bool>(this, AppConstant.UpdateLayoutMsg, (s, e) =>
            {
                if (BindingContext is ReloadsMainPageViewModel context)
                {

                    // A true message slides the panel up by its own height (a 120-unit panel moves
                    // to -120); a false message brings it back to 0.
                    EmployeeInfoPanel.TranslateTo(0, e ? -EmployeeInfoPanel.Height : 0);
                }
            });

            LoadReloadMap.MapClicked += (sender, e) =>
            {
                if (BindingContext is ReloadsMainPageViewModel context)
                {
                    MessagingCenter.Instance.Send(this, AppConstant.MapClickedMsg, Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? ImageThumbB.ImageSource as FileImageSource : null);
                }
            };

            LoadReloadMap.PinClicked += (sender, e) =>
            {
                if (BindingContext is ReloadsMainPageViewModel context)
                {
                    MessagingCenter.Instance.Send(this, AppConstant.MapClickedMsg);
                    e.Pin.InfoWindowAnchor = new Point(0.5, 0);
                    e.Pin.IsInfoWindowShown = true;
                    
                }
            };

            LoadReloadMap.PinDragEnd += async (sender, e) => 
            {                
                // Until the HoldAtMileMarker section is completed, a dragged pin is put back at
                // its old position. After that the drop is kept and the selected pin's info window
                // opens.
                if (!DAL.DAL_MoveHoldingData.GetisSectionCompleted(AppConstant.HoldAtMileMarker))
                {
                    LocationConverter locationConverter = new LocationConverter();
                    e.Pin.Position = (Position)locationConverter.ConvertFrom(e.OldPosition);
                }
                else
                {
                    LoadReloadMap.SelectedPin.InfoWindowAnchor = new Point(0.5, 0);
                    LoadReloadMap.SelectedPin.IsInfoWindowShown = true;
                }
              
            };
        }

        private void SideSlide_Tapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                if (BindingContext is ReloadsMainPageViewModel context)
                {
                    // Checked only when the acceptable maximum weight reaches the payload minimum
                    // and the max-weight filter is on. For example, 20000 against 15000 with the
                    // filter on gives checked.
                    SideSlide.IsChecked = context.AppPreferences.MaximumWeightAcceptable >= context.AppPreferences.PayloadMinimum && context.AppPreferences.SearchFilterWithMaximumWeight;
                }
            }
        }

        private void HeavyHaul_Tapped(object sender, EventArgs e)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                if (BindingContext is ReloadsMainPageViewModel context)
                {
                    // The heavy-haul tap also shows or hides the switch according to
                    // AcceptMaximumWeight before resyncing its state.
                    SideSlide.IsVisible = context.AppPreferences.AcceptMaximumWeight;
                    SideSlide.IsChecked = context.AppPreferences.MaximumWeightAcceptable >= context.AppPreferences.PayloadMinimum && context.AppPreferences.SearchFilterWithMaximumWeight;
                }
            }
        }

        private void ShowListButton_Clicked(object sender, EventArgs e)
        {
            // Only opacity changes; both views stay in the layout, and IsVisible is left
            // untouched.
            LoadReloadMap.Opacity = 0;
            ListLoadReloadTable.Opacity = 1;
        }

        private void ShowMapButton_Clicked(object sender, EventArgs e)
        {
            ListLoadReloadTable.Opacity = 0;
            LoadReloadMap.Opacity = 1;
        }
    }

}
