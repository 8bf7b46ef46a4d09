using System;
using Xamarin.Forms;
using Briralix.DriverMobile.PresentationModels;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.Views
{
    /// <summary>
    /// The page's handlers no piece holds: the search bar narrows the stations, the lightning
    /// icon opens the filter, the fuel card bar opens the program (its cross hides the bar), a
    /// row opens the station.
    /// </summary>
    public partial class FuelStationsPage
    {
        private FuelStationsPageViewModel ViewModel => BindingContext as FuelStationsPageViewModel;

        private void SearchBarTextChanged_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ViewModel?.Search(e.NewTextValue);
        }

        private void FilterTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            ViewModel?.OpenFilter();
        }

        private void CancelAddressSuggestionTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            FuelSnackBar.IsVisible = false;
        }

        private void FuelBarWithSubsidizedProgram_OnTapped()
        {
            ViewModel?.OpenFuelCardProgram();
        }

        private void SearchResultsListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is AmenitiesPresentationModel station)
                ViewModel?.OpenStation(station);
            SearchResultsListView.SelectedItem = null;
        }
    }
}
