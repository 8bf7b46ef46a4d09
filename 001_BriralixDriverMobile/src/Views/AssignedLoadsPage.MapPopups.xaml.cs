/*
 * Code-behind for the assigned-loads page. It connects a settings popup and a filter popup, hands
 * the map control to the view model, and sends map taps and header taps to whichever history view
 * model is active: load details or driver details. It also fades a popup grid in and out with a
 * toggle, and copies lock flags onto four swipe buttons by matching status names. The settings
 * subscription is added in InitPopups and removed in OnPageDisappear, so those calls must stay
 * paired.
 */
using System.Collections.ObjectModel;
using Prism.Navigation;
using Briralix.DriverMobile.Common.Helpers;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views.CustomPages;
using Xamarin.CommunityToolkit.Extensions;
using static Briralix.DriverMobile.Common.Helpers.Settings;
using Briralix.DriverMobile.Models;
using System.Collections.Generic;
using Xamarin.CommunityToolkit.UI.Views;

namespace Briralix.DriverMobile.Views
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;


    [XamlFilePath("Views/AssignedLoadsPage.xaml")]
    public partial class AssignedLoadsPage : NavigableContentPage 
    {
        /// <summary>
        /// True means the next toggle click fades the popup grid in; false means it fades it out.
        /// </summary>
        private bool animationFlag = true;
        private bool animationFlag2 = true;

        public AssignedLoadsPage()
        {
            InitializeComponent();

            // Created in the constructor so the popup exists before InitPopups subscribes to it
            // and pushes it.
            settingsPopup = new SettingsPopup();

            ViewModel = new AssignedLoadsPageViewModel();
        }

        protected override void InitPopups(INavigationParameters parameters)
        {
            base.InitPopups(parameters);

            // Each InitPopups call adds one handler. OnPageDisappear removes one, so unpaired
            // calls would make a single settings update trigger several refreshes.
            settingsPopup.SettingsUpdateCompleted += SettingsPopup_SettingsUpdateCompleted;
            
            filterPopup = new FilterPopup();

            Navigation.PushPopupAsync(settingsPopup);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is AssignedLoadsPageViewModel viewModel)
            {
                // Any other binding context type is ignored, and the view model then gets no map
                // control.
                viewModel.MapControl = MainMap;
            }
        }

        protected override void OnPageDisappear()
        {

            base.OnPageDisappear();

            HideFilter();
            HideSearch();

            settingsPopup.SettingsUpdateCompleted -= SettingsPopup_SettingsUpdateCompleted;
        }

        private void Map_Tap(object sender, GoogleMapsCanvas.ObjectTappedEventArgs e)
        {
            // The detail update is queued onto the main thread. Taps whose MapTag is not an
            // ITripLegStop are ignored, as are taps when the history view model is neither of the
            // two handled types.
            Dispatcher.BeginInvokeOnMainThread(() =>
            {
                if ((ViewModel as AssignedLoadsPageViewModel).HistoryPageViewModel is DriverLoadDetailsPageViewModel dvpvm)
                {
                    if (e.Object.MapTag is ITripLegStop tripLegStop)
                    {
                        dvpvm.RefreshPagesDetails(tripLegStop);

                        // Turns the stop's Index into a zero-based position, clamped at zero. Stop
                        // 3 gives 2, while stop 1 or 0 gives 0.
                        dvpvm.Index = (tripLegStop.Index - 1 > 0)
                            ? tripLegStop.Index - 1
                            : 0;
                    }
                }
                else if ((ViewModel as AssignedLoadsPageViewModel).HistoryPageViewModel is DriverDetailsPageViewModel ddpvm)
                {
                    if (e.Object.MapTag is ITripLegStop tripLegStop)
                    {
                        ddpvm.RefreshPagesDetails(tripLegStop);

                        ddpvm.Index = (tripLegStop.Index - 1 > 0)
                            ? tripLegStop.Index - 1
                            : 0;
                    }
                }
            });
        }

        private void SettingsPopup_SettingsUpdateCompleted(object sender, EventArgs e)
        {
            // A refresh runs only when ShouldRefresh is true. The null checks make it a no-op if
            // the binding context is not this view model or has no RefreshCommand.
            if (ShouldRefresh)
            {
                Dispatcher.BeginInvokeOnMainThread(() =>
                {
                    (BindingContext as AssignedLoadsPageViewModel)?.RefreshCommand?.Execute(null);
                });
            }
        }

        private void Toggle_PopupItems_Clicked(object sender, EventArgs e)
        {
            
            // Fade-in takes 2000 ms and shows the up arrow; fade-out takes 1000 ms and shows the
            // down arrow. FadeTo is not awaited, so a quick second click reverses the grid
            // mid-fade.
            if (animationFlag)
            {
                (PopupGrid as VisualElement).FadeTo(1, 2000);
                (BindingContext as AssignedLoadsPageViewModel).RightButtonSourse = "ic_arrow_top_2.png";
            }
            else
            {
                (PopupGrid as VisualElement).FadeTo(0, 1000);
                (BindingContext as AssignedLoadsPageViewModel).RightButtonSourse = "ic_arrow_bot.png";
            }

            animationFlag = !animationFlag;

        }

        private void HeaderGlobalGrid_PseudoTap(object sender, Common.EventDrivers.PseudoListeners.PseudoTapEventArgs e)
        {
            // A header tap opens more details on whichever history view model is active; any other
            // type does nothing.
            if ((ViewModel as AssignedLoadsPageViewModel).HistoryPageViewModel is DriverLoadDetailsPageViewModel dvpvm)
            {
                dvpvm.OpenMoreDetails.Execute(null);
            }
            else if ((ViewModel as AssignedLoadsPageViewModel).HistoryPageViewModel is DriverDetailsPageViewModel ddpvm)
            {
                ddpvm.OpenMoreDetails.Execute(null);
            }
        }

        private void SetSwipeButton(Dictionary<Briralix.DriverMobile.Data.Filter.DataSource.NavigationFilterItem, ObservableCollection<FilterItems>> dict)
        {
            ObservableCollection<FilterItems> statuses;

            // Uses the Dispatch statuses when that list has items, and otherwise falls back to
            // DriverLog. Both keys must exist in the dictionary, or the indexer throws.
            if (dict[NavigationFilterItem.Dispatch].Count > 0)
            {
                statuses = dict[NavigationFilterItem.Dispatch];
            }
            else
            {
                statuses = dict[NavigationFilterItem.DriverLog];
            }

            foreach (var item in statuses)
            {
                // Names must match exactly, including case. Unknown names are skipped, and buttons
                // whose name is not in the list keep their current lock state.
                switch (item.Name)
                {
                    case "Shipper at":
                        ShipperAtButton.IsLocked = item.IsLocked;
                        break;
                    case "Shipper out":
                        ShipperOutButton.IsLocked = item.IsLocked;
                        break;
                    case "Consignee at":
                        ConsigneeAtButton.IsLocked = item.IsLocked;
                        break;
                    case "Consignee out":
                        ConsigneeOutButton.IsLocked = item.IsLocked;
                        break;
                }
            }
        }

        private void ButtonSwipeItemView_Invoked(Briralix.DriverMobile.Common.Controls.ButtonSwipeItemView sender, object args)
        {
            // The swipe item's binding context carries the target state as a string; anything else
            // is ignored.
            if (!(sender.BindingContext is string state))
            {
                return;
            }

            var vm = BindingContext as AssignedLoadsPageViewModel;

            vm.UpdateState(state);
        }

        private void ButtonSwipe_ButtonCommandParameterChanged(object sender, EventArgs e)
        {
            if (!(sender is Briralix.DriverMobile.Common.Controls.ButtonSwipe buttonSwipe))
            {
                return;
            }

            if (BindingContext is AssignedLoadsPageViewModel vm)
            {
                // Applies the same name-to-button lock mapping as SetSwipeButton, but takes the
                // statuses from the view model's current trip leg and runs whenever a swipe
                // button's command parameter changes.
                var statuses = vm.GetStatusTripLeg();

                foreach (var item in statuses)
                {
                    switch (item.Name)
                    {
                        case "Shipper at":
                            ShipperAtButton.IsLocked = item.IsLocked;
                            break;
                        case "Shipper out":
                            ShipperOutButton.IsLocked = item.IsLocked;
                            break;
                        case "Consignee at":
                            ConsigneeAtButton.IsLocked = item.IsLocked;
                            break;
                        case "Consignee out":
                            ConsigneeOutButton.IsLocked = item.IsLocked;
                            break;
                    }
                }
            }
        }
    }
}
