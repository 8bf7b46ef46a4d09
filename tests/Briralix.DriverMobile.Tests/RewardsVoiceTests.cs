/*
 * Covers carrier rewards and voice commands. The rewards test signs in as a carrier, checks the
 * tier fields and the UI callback, and expects the upgrade page to open only the first time. The
 * voice tests feed a phrase through the speech recognizer dependency or VoiceAssistant's intent
 * and expect the matching page. View models built directly record through RecordingNavigation; the
 * tab test uses the launched App instead. Three tests sign in through TestSignIn.AsCarrier, and
 * each test that signs in logs out at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.APIAIVoiceAssistant.Entities;
using Briralix.DriverMobile.APIAIVoiceAssistant.Implementation;
using Briralix.DriverMobile.Common;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Services;
using Briralix.DriverMobile.Services.Contracts;
using Briralix.DriverMobile.Services.Implementation;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>
    /// The carrier rewards against the stand-in server, and a voice command from the device's
    /// speech recognizer to the page it names, once switched on in settings.
    /// </summary>
    public class RewardsVoiceTests : IClassFixture<BrokerageServerFixture>
    {
        [Fact]
        public void The_rewards_show_the_tier_of_the_carriers_status_and_tell_of_an_upgrade_once() => TestDevice.OnUiLoop(async () =>
        {
            var credentials = DependencyService.Get<ICredentialsService>();
            var service = new BrokerageService();
            Assert.Equal(LoginProvider.Success, (await new LoginProvider(service, credentials).Login("towner", "Owner#2026", null)).Status);
            (AppConfiguration.CarrierCode, AppConfiguration.CarrierName) = ("2-2-C200", "Blue Mesa Transport Inc");

            var navigation = new RecordingNavigation();
            var rewards = new CarrierRewardsPageViewModel(navigation, service);
            string drawn = null;
            // Captures CurrentStatus at the moment LoadRewards calls back to update the UI, so the
            // test checks what would be drawn.
            rewards.ActionToUpdateUI = () => drawn = rewards.CurrentStatus;
            await rewards.LoadRewards();

            // 2-2-C200 is a Gold carrier, moved up from Silver: the gold section is its own, Platinum is next.
            Assert.Equal("GOLD", drawn);
            Assert.True(rewards.IsGoldCurrent);
            Assert.False(rewards.IsSilverCurrent);
            // The next tier is PLATINUM, with the remaining loads given as the string "8".
            Assert.Equal("PLATINUM", rewards.NextLoyaltyStatus);
            Assert.Equal("8", rewards.LoadsReqforNextLevel);
            // The first load for this carrier opens CongratulationsPage, with the upgrade response
            // under "LoyaltyTierUpgrade".
            Assert.Equal(new[] { "CongratulationsPage" }, navigation.Names);
            Assert.Equal("Gold", ((Services.Models.LoyaltyTierUpgradeResponse)navigation.Pages.Last().Parameters["LoyaltyTierUpgrade"]).CurrentLoyaltyLevelName);

            var again = new RecordingNavigation();
            // A second view model for the same carrier and service opens nothing, so the upgrade
            // page is shown only once.
            await new CarrierRewardsPageViewModel(again, service).LoadRewards();
            Assert.Empty(again.Names);
            credentials.Logout();
        });

        [Fact]
        public void A_spoken_phrase_goes_back_from_the_listening_page_and_opens_its_page() => TestDevice.OnUiLoop(async () =>
        {
            var listening = new RecordingNavigation();
            var listener = new ListeningToVoicePageViewModel(listening, null);
            // The "VoiceCommand" parameter set to true starts listening on the speech recognizer.
            listener.OnNavigatedTo(new NavigationParameters { { "VoiceCommand", true } });
            var speech = (SpeechToText)DependencyService.Get<ISpeechToText>();
            // Hear returns true while the listener takes the phrase. A second Hear of the same
            // phrase is expected to return false once the page has gone back.
            Assert.True(speech.Hear("find fuel"));
            await TestDevice.Until(() => listening.Names.Count > 0);
            Assert.Equal(new[] { "back" }, listening.Names);
            // The heard phrase goes back to the previous page as "VoiceComments".
            var spoken = (string)listening.Pages.Last().Parameters["VoiceComments"];
            Assert.Equal("find fuel", spoken);
            Assert.False(speech.Hear("find fuel"));

            var navigation = new RecordingNavigation();
            var home = new ProfileMainPageViewModel(navigation);
            // The phrase's intent, cast to NavigableIntent, makes the view model open
            // FuelStationsPage. The page name is also passed as a parameter under its own key.
            home.ProcessVoiceCommand((NavigableIntent)new VoiceAssistant().GetIntent(spoken));
            await TestDevice.Until(() => navigation.Names.Count > 0);
            Assert.Equal(new[] { "FuelStationsPage" }, navigation.Names);
            Assert.Equal("FuelStationsPage", navigation.Pages.Last().Parameters["FuelStationsPage"]);
        });

        [Fact]
        public void Voice_commands_switched_on_in_settings_show_the_microphone_on_My_Offers() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            // Set before the settings view model is built, so settings exposes the voice option.
            App.VoiceCommandOptionInSettings = true;
            var settings = new SettingsPageViewModel(new RecordingNavigation(), service, DependencyService.Get<ICredentialsService>());
            Assert.True(settings.VoiceCommandOptionInSettings);
            settings.VoiceCommandEnabled = true;

            var offers = new MyOffersPageViewModel(new RecordingNavigation(), service, null);
            // Up to 40 tries 50 ms apart, about 2 seconds, reactivating the page each time until
            // the microphone becomes visible.
            for (int i = 0; i < 40 && !offers.IsVoiceCommandVisible; i++)
            {
                offers.IsActive = true;
                await Task.Delay(50);
            }
            Assert.True(offers.IsVoiceCommandVisible);
            // Switched off again so later tests start with voice commands disabled.
            settings.VoiceCommandEnabled = false;
            DependencyService.Get<ICredentialsService>().Logout();
        });

        [Fact]
        public void My_Bids_microphone_listens_and_the_words_heard_open_their_page() => TestDevice.OnUiLoop(async () =>
        {
            var service = await TestSignIn.AsCarrier();
            var navigation = new RecordingNavigation();
            var bids = new CounterOfferPageViewModel(navigation, service, null);
            // Executing the microphone command opens ListeningToVoicePage with "VoiceCommand" set
            // to true.
            bids.VoiceCommand.Execute();
            // Simulates returning from the listening page with the heard words, which should open
            // FuelStationsPage next.
            bids.OnNavigatedTo(new NavigationParameters { { "ListeningToVoice", "ListeningToVoice" }, { "VoiceComments", "find fuel" } });
            await TestDevice.Until(() => navigation.Names.Count > 1);
            Assert.Equal(new[] { "ListeningToVoicePage", "FuelStationsPage" }, navigation.Names);
            Assert.True((bool)navigation.Pages[0].Parameters["VoiceCommand"]);
            DependencyService.Get<ICredentialsService>().Logout();
        });

        [Fact]
        public void A_voice_command_for_a_home_tab_switches_to_that_tab() => TestDevice.OnUiLoop(async () =>
        {
            new MainActivity().Launch();
            MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage, TimeSpan.FromSeconds(20));
            await TestSignIn.AsCarrier();
            var app = (App)Application.Current;
            // The absolute URI puts the tabbed page directly under a NavigationPage.
            Assert.True((await app.NavigationService.NavigateAsync("/NavigationPage/BrokerageTabbedPage")).Success);
            var tabs = Assert.IsType<BrokerageTabbedPage>(((NavigationPage)app.MainPage).CurrentPage);

            ((BindableBase)tabs.CurrentPage.BindingContext).ProcessVoiceCommand((NavigableIntent)new VoiceAssistant().GetIntent("my bids"));
            // The current tab's view model handles the "my bids" intent by selecting the
            // CounterOfferPage tab. The tabbed page stays current, so no new page is pushed.
            await TestDevice.Until(() => tabs.CurrentPage is CounterOfferPage);
            Assert.IsType<CounterOfferPage>(tabs.CurrentPage);
            Assert.Same(tabs, ((NavigationPage)app.MainPage).CurrentPage);
            DependencyService.Get<ICredentialsService>().Logout();
        });
    }
}
