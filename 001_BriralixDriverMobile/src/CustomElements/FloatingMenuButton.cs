/*
 * A floating menu frame whose action list is built from the bound view model and whose taps drive
 * navigation. When the binding context changes, a DriverViewModel gets items chosen from app
 * preferences, a stored movement and the truck's holding state, and a DriverLocatorViewModel gets
 * only a back item; nothing is added when the current app is DriverV2. Tapping an item either
 * switches the tab of a TabbedPage main page or navigates through Prism, and then asks a parent
 * SlideMenu to run its command. Services are resolved from CustomContainer on each access.
 */
using System;
using System.Runtime.CompilerServices;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Dto;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Kinds of menu item. The tap handler reads an item's ActionType to decide where to go.
    /// </summary>
    public enum FloatingMenuButtonAction { BackToMainPage, DriverLocation, Reloads, FacilitiesList, ReloadDetails, HoldingTab }
    public partial class FloatingMenuButton : Frame
    {
        /// <summary>
        /// Each of these properties resolves from CustomContainer on every read. The ?? fallback
        /// resolves the same service a second time only when the first resolve returns null.
        /// </summary>
        private ILocationService _LocationService => this.CustomContainer.Resolve<ILocationService>();

        public ILocationService LocationService => _LocationService ?? (this.CustomContainer.Resolve<ILocationService>());

        private IDataService _apiService => this.CustomContainer.Resolve<IDataService>();

        public IDataService ApiService => _apiService ?? (this.CustomContainer.Resolve<IDataService>());

        private INavigationService _NavigationService => this.CustomContainer.Resolve<INavigationService>();

        public INavigationService NavigationService => _NavigationService ?? (this.CustomContainer.Resolve<INavigationService>());

        public FloatingMenuButton()
        {
            InitializeComponent();
           

            // Margin is fixed in code: 10 on the left, top and bottom, and 30 on the right.
            this.Margin = new Thickness(10, 10, 30, 10);
            // The tapped item is cast to Action, so an item of any other type throws here.
            this.Actions.ItemTapped += async (sender, e) => 
            {
                // DriverLocation and Reloads switch tabs when the main page is a TabbedPage.
                // FacilitiesList pushes FacilitiesListPage. Every other action, including
                // HoldingTab, ReloadDetails and BackToMainPage, opens TabbedPage2 modally.
                switch (((Action)e.Item).ActionType)
                {
                    case FloatingMenuButtonAction.DriverLocation:
                        // Child index 2 is treated as the driver location tab, and index 1 below
                        // as the reloads tab. Reordering the tabs changes where these items lead.
                        if (App.Current.MainPage is TabbedPage)
                        {
                            (App.Current.MainPage as TabbedPage).CurrentPage = (App.Current.MainPage as TabbedPage).Children[2] as DriverLocationDetailsPage;
                            // The early return skips the SlideMenu call at the end of the handler,
                            // so that call is made here instead.
                            DuplicateBtnActionTap(sender, e);
                            return;
                        }
                        await NavigationService.NavigateAsync("TabbedPage2", useModalNavigation: true);
                        break;
                    case FloatingMenuButtonAction.Reloads:
                        if(App.Current.MainPage is TabbedPage)
                        {
                            (App.Current.MainPage as TabbedPage).CurrentPage = (App.Current.MainPage as TabbedPage).Children[1] as ReloadsMainPage;
                            DuplicateBtnActionTap(sender, e);
                            return;
                        }
                        await NavigationService.NavigateAsync("TabbedPage2", useModalNavigation: true);
                        break;
                    case FloatingMenuButtonAction.FacilitiesList:
                        await NavigationService.NavigateAsync("FacilitiesListPage");
                        break;
                    default:
                        await NavigationService.NavigateAsync("TabbedPage2", useModalNavigation: true);
                        break;
                }
                // Runs only when the direct parent is a SlideMenu. Otherwise the tap ends after
                // navigation.
                if (Parent is SlideMenu slideMenu)
                {
                    slideMenu.ExecuteCommand();
                }
            };
        }

        /// <summary>
        /// Same SlideMenu call as the end of the tap handler, used on the tab-switch paths that
        /// return early.
        /// </summary>
        private void DuplicateBtnActionTap(object sender, EventArgs e)
        {
            if (Parent is SlideMenu slideMenu)
            {
                slideMenu.ExecuteCommand();
            }
        }

        /// <summary>
        /// This is async void, so the caller does not wait for it. When the vehicle check below is
        /// awaited, the items after it are added once that check completes. Items are appended to
        /// whatever ActionList already holds.
        /// </summary>
        protected override async void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Both separators are shown on every binding context change, before any check of the
            // app or the view model.
            this.SapratorH.IsVisible = true;
            this.SapratorH1.IsVisible = true;
            // The list is built only when the current app is not DriverV2. Otherwise only the
            // separators change.
            if (DependencyService.Get<IApplicationService>().CurrentApp != AppInstances.DriverV2)
            {
                if (this.BindingContext is DriverViewModel DriverVM)
                {
                    // Scans the stored road-request rows and keeps the MoveID of the last one
                    // whose id also resolves to a RoadRequestData item. MoveID stays 0 if none
                    // does, or if Read returns null.
                    int MoveID = 0;
                    var Find_RQ = DependencyService.Get<Data.IDatabaseService>().Read<DAL.DAL_RoadRequestData>("");
                    if(Find_RQ!=null)
                        foreach (var fdata in Find_RQ)
                        {
                            var MID = Convert.ToInt32(fdata.MoveID);
                            var Ddata = DependencyService.Get<IDatabaseService>().GetItem<RoadRequestData>(MID);
                            if (Ddata != null)
                            {
                                MoveID = MID;
                            }
                        }


                    // The list is ordered as follows: optional Drivers Location, Reloads, optional
                    // Directions, Facilities, an optional holding item, and Back to main page
                    // last.
                    if (DriverVM.AppPreferences.EnableShareLocation)
                    {
                        this.ActionList.Add(new Action
                        {
                            Name = "Drivers Location",
                            ActionType = FloatingMenuButtonAction.DriverLocation,
                            Image = ImageSource.FromResource("Briralix.DriverMobile.Resources.Images.ic_locationone.png"),
                            Id = Guid.NewGuid().ToString()
                        });
                    }
                    this.ActionList.Add(new Action
                    {
                        Name = "Reloads",
                        ActionType = FloatingMenuButtonAction.Reloads,
                        Image = ImageSource.FromResource("Briralix.DriverMobile.Resources.Images.ic_reloadone.png"),
                        Id = Guid.NewGuid().ToString()
                    });
                    // Directions appears only when the scan above found a movement, that is, when
                    // MoveID is greater than 0.
                    if (MoveID > 0)
                    {
                        this.ActionList.Add(new Action
                        {
                            Name = "Directions",
                            ActionType = FloatingMenuButtonAction.ReloadDetails,
                            Image = ImageSource.FromResource("Briralix.DriverMobile.Resources.Images.ic_directionson.png"),
                            Id = Guid.NewGuid().ToString()
                        });
                    }
                    this.ActionList.Add(new Action
                    {
                        Name = "Facilities",
                        ActionType = FloatingMenuButtonAction.FacilitiesList,
                        Image = ImageSource.FromResource("Briralix.DriverMobile.Resources.Images.ic_facility.png"),
                        Id = Guid.NewGuid().ToString()
                    });
                                        
                        

                    // Status AVAILABLE with NO_HOLDING may offer Hold Truck after the vehicle
                    // check. Any holding type other than NO_HOLDING gives a route-specific item or
                    // a generic one, whatever the status. NO_HOLDING with any other status gives
                    // no holding item.
                    if (DriverVM.AppPreferences.TruckStatus == "AVAILABLE" && DriverVM.AppPreferences.TruckHoldingType=="NO_HOLDING")
                    {
                        bool VehicleIsASmallTruckNonCommercialVehicleType = await LocationService.VehicleIsASmallTruckNonCommercialVehicleType();

                        // Hold Truck is left out for small non-commercial vehicles and also while
                        // the system theme is dark.
                        if(!VehicleIsASmallTruckNonCommercialVehicleType && Application.Current.RequestedTheme != OSAppTheme.Dark)
                        {
                            // This offer uses a different icon from the holding-state items below.
                            this.ActionList.Add(new Action
                            {
                                Name = "Hold Truck",
                                ActionType = FloatingMenuButtonAction.HoldingTab,
                                Image = ImageSource.FromResource("Briralix.DriverMobile.Resources.Images.ic_holdingthicketyo.png"),
                                Id = Guid.NewGuid().ToString()
                            });
                        }                        
                    }
                    else if (DriverVM.AppPreferences.TruckHoldingType != "NO_HOLDING")
                    {                      
                            
                        // The three holding-state items share the HoldingTab action and the same
                        // icon; they differ only in label.
                        if(DriverVM.AppPreferences.TruckHoldingType == "HOLDING_LOCAL_ROUTE")
                        {
                            this.ActionList.Add(new Action
                            {
                                Name = "Local Route Truck Holding",
                                ActionType = FloatingMenuButtonAction.HoldingTab,
                                Image = ImageSource.FromResource("Briralix.DriverMobile.Resources.Images.ic_holdingone.png"),
                                Id = Guid.NewGuid().ToString()
                            });
                        }
                        else if (DriverVM.AppPreferences.TruckHoldingType == "HOLDING_REGIONAL_ROUTE")
                        {
                            this.ActionList.Add(new Action
                            {
                                Name = "Regional Route Truck Holding",
                                ActionType = FloatingMenuButtonAction.HoldingTab,
                                Image = ImageSource.FromResource("Briralix.DriverMobile.Resources.Images.ic_holdingone.png"),
                                Id = Guid.NewGuid().ToString()
                            });
                        }
                        else
                        {
                            this.ActionList.Add(new Action
                            {
                                Name = "Hold Truck",
                                ActionType = FloatingMenuButtonAction.HoldingTab,
                                Image = ImageSource.FromResource("Briralix.DriverMobile.Resources.Images.ic_holdingone.png"),
                                Id = Guid.NewGuid().ToString()
                            });
                        }
                       
                    }
                    
                    
                    
                   
                    this.ActionList.Add(new Action
                    {
                        Name = "Back to main page",
                        ActionType = FloatingMenuButtonAction.BackToMainPage,
                        Image = ImageSource.FromResource("Briralix.DriverMobile.Resources.Images.ic_hometwo.png"),
                        Id = Guid.NewGuid().ToString()
                    });
                }
                else if (this.BindingContext is DriverLocatorViewModel)
                {
                    // A DriverLocatorViewModel gets only the back item. Any other binding context
                    // gets nothing.
                    this.ActionList.Add(new Action
                    {
                        Name = "Back to main page",
                        ActionType = FloatingMenuButtonAction.BackToMainPage,
                        Image = ImageSource.FromResource("Briralix.DriverMobile.Resources.Images.ic_hometwo.png"),
                        Id = Guid.NewGuid().ToString()
                    });
                    
                }
            }
        }

        /// <summary>
        /// The string form is the Label member, not the type name.
        /// </summary>
        public override string ToString()
        {
            return this.Label;
        }
    }
}
