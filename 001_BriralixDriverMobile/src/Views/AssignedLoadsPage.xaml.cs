/*
 * Sets up the driver's assigned-loads screen: three lists for upcoming, active and completed
 * loads, a hidden navigation bar and a disabled back button. Each time the page appears it
 * refreshes the offline banner and gives the view model a callback that scrolls the right tab's
 * list to the item the view model picks.
 */
using Briralix.DriverMobile.ViewModels;
using Xamarin.Forms;
using Briralix.DriverMobile.CustomElements;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Services.Dto.Loads;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Views.CustomPages;

namespace Briralix.DriverMobile.Views
{
    public partial class AssignedLoadsPage : NavigableContentPage
    {
        AssignedLoadsMessage message;

        public AssignedLoadsPage()
        {
            // The stop rows of a card (LoadDataTemplate) are built in code (the nested StopRows.StopRowTemplate
            // piece); the card's XAML finds them as a static resource.
            Resources = new ResourceDictionary
            {
                { "LoadDataTemplate", new DataTemplate(() => new StopRows.StopRowTemplate().LoadDataTemplate()) }
            };
            // Resources must be assigned before this call, or the XAML cannot resolve
            // LoadDataTemplate while it loads.
            InitializeComponent();
            // Upcoming and active loads share the card written in the XAML; completed loads get
            // the completed card built in code.
            ActiveMovesListView.ItemTemplate = AssignedMovesListView.ItemTemplate;
            CompletedMovesListView.ItemTemplate = new DataTemplate(LoadAssignedMoveTemplate);
            message = new AssignedLoadsMessage();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, "");
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page cannot be popped this
            // way.
            return true;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The banner shows only when offline mode is enabled and there is no connection; with
            // offline mode off it stays hidden even without internet.
            offlinebanner.IsVisible = AppConfiguration.OfflineModeEnabled && !App.IsInternetOn();

            if (BindingContext is AssignedLoadsPageViewModel _viewModel)
            {
                // This is reassigned on every appearance and captures the current view model; the
                // view model calls it with the tab to scroll.
                _viewModel.ScrollToLastEnteredLoad = myLoadsStatusTab =>
                {
                    // ScrollTo touches views, so the work is queued onto the UI thread in case the
                    // caller is on another thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var presentationModel = _viewModel.GetScrollToItem(myLoadsStatusTab);

                        // A null item means there is nothing to scroll to in that tab.
                        if (presentationModel == null)
                        {
                            return;
                        }

                        switch (myLoadsStatusTab)
                        {
                            case MyLoadsStatusTab.Upcoming:
                                // The item is placed at the top with no animation.
                                AssignedMovesListView.ScrollTo(presentationModel, ScrollToPosition.Start, false);
                                break;
                            case MyLoadsStatusTab.Active:
                                ActiveMovesListView.ScrollTo(presentationModel, ScrollToPosition.Start, false);
                                break;
                            case MyLoadsStatusTab.Completed:
                                CompletedMovesListView.ScrollTo(presentationModel, ScrollToPosition.Start, false);
                                break;
                            default:
                                break;
                        }
                    });
                };
            }
        }
    }
}
