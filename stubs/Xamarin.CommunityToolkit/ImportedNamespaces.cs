// Stand-in for Xamarin.CommunityToolkit: namespaces the app imports with `using` but calls
// nothing from (Effects: ActionSheetPage.5, ArrivedAtOriginPage; Extensions: MoveDetailsPageViewModel,
// AssignedLoadsPage.4, CarrierRewardsPage, LoadSearchResultsPage.3/.6, ActionSheetPage.4;
// ObjectModel: CounterOfferConfirmationPageViewModel; UI.Views.Options: LoadSearchResultsPageViewModel.3,
// MoveDetailsPage.8). A namespace exists only through a type in it, so each gets one internal,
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
