/*
 * Collects comments and sends them with the carrier name and the user's name as the e-mail, under
 * a subject built from the load's display number. Submit and cancel both end in GoBackAsync. That
 * method clears the configuration flag and returns a parameter that is true only when the service
 * reported the mail as sent.
 */
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Models;

namespace Briralix.DriverMobile.ViewModels
{
    /// <summary>
    /// Asks the carrier for comments on the experience of a load they booked and e-mails them to
    /// the brokerage; either way it goes back with "RateYourExperiencePage", so the page below
    /// stops offering it.
    /// </summary>
    public class RateYourExperiencePageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IBrokerageService _brokerageService;
        /// <summary>
        /// Backing field for Comments; its setter keeps the placeholder in step.
        /// </summary>
        private string comments;
        /// <summary>
        /// Read from "DisplayNumber" after navigation and used only in the mail subject.
        /// </summary>
        private string displayNumber;

        public string TitleRateText { get; } = "Rate your";
        public string TitleDriveBRIRALIXText { get; } = "experience";
        public string ContentText { get; } = "How was your experience with this load?";
        public string CommentsText { get; } = "Comments";
        public string SubmitText => Translate("Submit_Caps_text").ToUpper();
        public string CancelText => Translate("btnCancel");
        public bool IsCommentsVisible { get; } = true;
        /// <summary>
        /// True for null or empty comments, so the placeholder shows until the first character is
        /// typed.
        /// </summary>
        public bool IsCommentsPlaceholderVisible => string.IsNullOrEmpty(Comments);

        public string Comments
        {
            get { return comments; }
            // The placeholder depends on Comments, so its change is raised here as well.
            set { SetProperty(ref comments, value); OnPropertyChanged(nameof(IsCommentsPlaceholderVisible)); }
        }

        public ICommand RateExperienceSubmitCommand { get; }
        public ICommand RateExperienceCancelCommand { get; }
        public ICommand CloseButtonCommand { get; }

        public RateYourExperiencePageViewModel(INavigationService navigationService, IBrokerageService brokerageService) : base(navigationService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            RateExperienceSubmitCommand = new Command(async () => await SubmitAsync());
            RateExperienceCancelCommand = new Command(async () => await GoBackAsync(false));
            // The same command instance, so the close button behaves exactly like cancel.
            CloseButtonCommand = RateExperienceCancelCommand;
        }

        public async System.Threading.Tasks.Task SubmitAsync()
        {
            // DisplayNumber "58213" gives the subject "Rate your experience, Load #58213"; with no
            // number the subject ends at "#".
            var sent = await _brokerageService.RateYourExperienceEmail(new RateYourExperienceRequest
            {
                carrierName = AppConfiguration.CarrierName,
                emailId = AppConfiguration.User?.name,
                subject = "Rate your experience, Load #" + displayNumber,
                comments = Comments
            });
            // Goes back whether or not the mail was sent; the result rides along as the
            // parameter's value.
            await GoBackAsync(sent);
        }

        private async System.Threading.Tasks.Task GoBackAsync(bool submitted)
        {
            // Cleared for every outcome (sent, failed or cancelled), so the prompt is not offered
            // again.
            AppConfiguration.ShowRateYourExperience = false;
            await _navigationService.GoBackAsync(new NavigationParameters { { "RateYourExperiencePage", submitted } });
        }

        public void OnNavigatedFrom(NavigationParameters parameters) { }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // Read when the page is shown, before any button can be pressed.
            displayNumber = parameters.GetValue<string>("DisplayNumber");
        }

        public void OnNavigatingTo(NavigationParameters parameters) { }
    }
}
