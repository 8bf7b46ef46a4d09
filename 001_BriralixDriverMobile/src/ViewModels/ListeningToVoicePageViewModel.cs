/*
 * Runs a voice listening screen. It starts the platform speech-to-text service, waits for
 * MessagingCenter messages, and goes back to the previous page with what was heard. Three
 * subscriptions are kept: Final from ISpeechToText, which resolves the text to an intent first,
 * and Final and Exit from NavigationMessage, which go back directly. Each subscribe is preceded by
 * an unsubscribe, so the constructor and OnNavigatedTo can both subscribe without a handler
 * running twice, and OnNavigatedFrom removes all three while the page is away.
 */
using Prism.Commands;
using Prism.Navigation;
using System.Windows.Input;
using Briralix.DriverMobile.Services.Contracts;
using Xamarin.Forms;
using System;
using Briralix.DriverMobile.Utilities;
using Briralix.DriverMobile.APIAIVoiceAssistant.Entities;
using Briralix.DriverMobile.APIAIVoiceAssistant.Interface;
using Briralix.DriverMobile.APIAIVoiceAssistant.Implementation;
using Briralix.DriverMobile.Data;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.Common.Models;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Models;
using Briralix.DriverMobile.ViewModels;

namespace Briralix.DriverMobile.ViewModels
{
    public class ListeningToVoicePageViewModel : BindableBase, INavigatedAware
    {
        INavigationService _navigationService;
        IBrokerageService _brokerageService;
        #region ICommand
        public ICommand GoBackCommand { set; get; }

        public ICommand GoToSuggestionKeywords { set; get; }

        public ICommand TryAgainCommand { get; set; }
        #endregion

        #region page variables port
        public string TextDisplayed
        {
            get
            {
                return _textDisplayed;
            }
            set
            {
                _textDisplayed = value;
                OnPropertyChanged("TextDisplayed");
            }
        }
        public bool IsListening
        {
            get
            {
                return _isListening;
            }
            set
            {
                _isListening = value;
                OnPropertyChanged("IsListening");
            }
        }

        public bool IsSpeakNow
        {
            get
            {
                return _isSpeakNow;
            }
            set
            {
                _isSpeakNow = value;
                OnPropertyChanged("IsSpeakNow");
            }
        }

        public string MicIcon
        {
            get
            {
                return _micIcon;
            }
            set
            {
                _micIcon = value;
                OnPropertyChanged("MicIcon");
            }
        }

        public bool NoVoiceCommand
        {
            get
            {
                return _noVoiceCommand;
            }
            set
            {
                _noVoiceCommand = value;
                OnPropertyChanged("NoVoiceCommand");
            }
        }

        string _textDisplayed = "Listening...";

        /// <summary>
        /// The speak-now hint starts hidden on Android and shown on other platforms.
        /// </summary>
        bool _isSpeakNow = Device.RuntimePlatform == Device.Android ? false : true;

        bool _isListening;

        string _micIcon = "resource://Briralix.DriverMobile.Resources.voice_listening.svg";

        bool _noVoiceCommand = false;
        #endregion

        public ListeningToVoicePageViewModel(INavigationService navigationService, IBrokerageService brokerageService)
        {
            _navigationService = navigationService;
            _brokerageService = brokerageService;
            GoBackCommand = new Command(OnGoBackCommand);
            GoToSuggestionKeywords = new Command(OnGoToSuggestionKeywords);
            TryAgainCommand = new Command(OnTryAgain);
            SubscribeToMessages();
        }

        private void SubscribeToMessages()
        {
            MessagingCenter.Unsubscribe<ISpeechToText, string>(this, "Final");
            // The heard text is logged, turned into an intent by VoiceAssistant and read for a
            // page name. A non-empty name sends the raw text back under VoiceComments with the
            // ListeningToVoice marker; the intent itself is not passed on. Any exception,
            // including a failed cast to NavigableIntent, is caught and leaves the page unchanged.
            MessagingCenter.Subscribe<ISpeechToText, string>(this, "Final", async (sender, args) =>
            {
                try
                {
                    AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Voice Command", args, "speak");
                    NavigableIntent navigabelIntent = (NavigableIntent)new VoiceAssistant().GetIntent(args);
                    // The lookup key is the intent's PageName value, not a fixed name.
                    var pageName = navigabelIntent.parameters.GetValue<string>(navigabelIntent.PageName);
                    if (!string.IsNullOrEmpty(pageName))
                    {
                        await _navigationService.GoBackAsync(new NavigationParameters { { "ListeningToVoice", "ListeningToVoice" }, { "VoiceComments", args } });
                    }
                    else
                    {
                        // An unmatched phrase switches to the try-again icon and message only on
                        // iOS. On other platforms the screen stays as it was.
                        if (Device.RuntimePlatform == "iOS")
                        {
                            MicIcon = "resource://Briralix.DriverMobile.Resources.mic_tryagain.svg";
                            TextDisplayed = "Sorry, I missed that. Would you mind trying again?";
                            NoVoiceCommand = true;
                        }
                    }
                }
                catch (Exception)
                {

                }
            });
            MessagingCenter.Unsubscribe<NavigationMessage, string>(this, "Final");
            // Unlike the speech Final, this one goes back without resolving an intent.
            MessagingCenter.Subscribe<NavigationMessage, string>(this, "Final", async (sender, args) =>
            {
                await _navigationService.GoBackAsync(new NavigationParameters { { "ListeningToVoice", "ListeningToVoice" }, { "VoiceComments", args } });

            });

            MessagingCenter.Unsubscribe<NavigationMessage, string>(this, "Exit");
            // Exit hides the loading page first and goes back with a Cancel parameter instead of
            // any heard text.
            MessagingCenter.Subscribe<NavigationMessage, string>(this, "Exit", async (sender, args) =>
            {
                DependencyService.Get<ILoadingPageService>().HideLoadingPage();
                await _navigationService.GoBackAsync(new NavigationParameters { { "ListeningToVoice", "ListeningToVoice" }, { "Cancel", "Cancel" } });

            });
        }
        public async void OnGoToSuggestionKeywords()
        {
            AnalyticsHelper.KeystoneSessionEvent(_brokerageService, "Under Voice Listener page", "Suggested Keywords event", "View");
            await _navigationService.NavigateAsync("KeywordsPage");
        }
        public async void OnGoBackCommand()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Restores the starting icon and text, sets IsListening as on first show, clears the
        /// try-again state, and restarts recognition.
        /// </summary>
        public void OnTryAgain()
        {
            MicIcon = "resource://Briralix.DriverMobile.Resources.voice_listening.svg";
            IsListening = Device.RuntimePlatform == Device.Android ? false : true;
            IsSpeakNow = false;
            NoVoiceCommand = false;
            TextDisplayed = "Listening...";
            DependencyService.Get<ISpeechToText>().StartSpeechToText();
        }

        /// <summary>
        /// Removes all three handlers, so messages that arrive while another page is shown do not
        /// trigger a GoBackAsync from here.
        /// </summary>
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            MessagingCenter.Unsubscribe<ISpeechToText, string>(this, "Final");
            MessagingCenter.Unsubscribe<NavigationMessage, string>(this, "Final");
            MessagingCenter.Unsubscribe<NavigationMessage, string>(this, "Exit");
        }

        /// <summary>
        /// Subscriptions are restored before recognition starts, so results from the service
        /// started here reach the handlers. Recognition starts only when the VoiceCommand parameter
        /// is true.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            SubscribeToMessages();
            if (parameters.GetValue<bool>("VoiceCommand"))
            {
                IsListening = Device.RuntimePlatform == Device.Android ? false : true;
                IsSpeakNow = false;
                DependencyService.Get<ISpeechToText>().StartSpeechToText();
            }
        }

        public class VoiceMessage
        {
            public VoiceMessage()
            {
            }
        }
    }
}
