using System.Threading.Tasks;
using Prism.Navigation;
using Briralix.DriverMobile.Services.Dto.Loads;

namespace Briralix.DriverMobile.ViewModels
{
    public partial class MoveDetailsPageViewModel : BindableBase, INavigationAware
    {
        private async Task HandleLoadDetailResponseAsync(MoveDetail load)
        {
            // Null means no details arrived, so alert the user and return before
            // HandleZenteVexDetail can receive null.
            if (load == null)
            {
                await _pageDialogService.DisplayAlertAsync(Translate("error"), string.Concat(Translate("Server_Error_Description_Text"), " support@carrier.example"), "OK");
                return;
            }

            HandleZenteVexDetail(load);
        }
    }
}
