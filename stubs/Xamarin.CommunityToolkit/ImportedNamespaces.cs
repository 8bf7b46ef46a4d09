// Stand-in for Xamarin.CommunityToolkit: namespaces the app imports with `using` but calls
// nothing from (Effects: ActionSheetPage.OrderCell, ArrivedAtOriginPage; Extensions: MoveDetailsPageViewModel,
// AssignedLoadsPage.MapPopups, CarrierRewardsPage, LoadSearchResultsPage.RecentSearches/.HelperTypes, ActionSheetPage.SortingCell;
// ObjectModel: CounterOfferConfirmationPageViewModel; UI.Views.Options: LoadSearchResultsPageViewModel.Refresh,
// MoveDetailsPage.References). A namespace exists only through a type in it, so each gets one internal,
// empty class and no public members.

namespace Xamarin.CommunityToolkit.Effects
{
    internal static class ImportedNamespace
    {
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    internal static class ImportedNamespace
    {
    }
}

namespace Xamarin.CommunityToolkit.ObjectModel
{
    internal static class ImportedNamespace
    {
    }
}

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    internal static class ImportedNamespace
    {
    }
}
