/*
 * Drives the language sheet's view model through a pick of French, then relaunches the app to show
 * that the choice was stored and read back by the launch screen. The culture in force before the
 * test is captured first. The finally block restores it and saves it to the sign-up database, so
 * later tests start from the earlier language whatever fails.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Droid;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.Services.BackgroundServices;
using Briralix.DriverMobile.ViewModels;
using Briralix.DriverMobile.Views;
using Prism.Navigation;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>The language sheet the launch screen opens.</summary>
    public class LanguageTests
    {
        [Fact]
        public void Picking_a_language_sets_the_culture_of_the_texts_hands_Lang_back_and_is_shown_at_the_next_start() => TestDevice.OnUiLoop(async () =>
        {
            var before = TranslateExtension.CultureInfo;
            try
            {
                var navigation = new RecordingNavigation();
                var viewModel = new ActionSheetPageViewModel(navigation);
                // The "PageName" parameter selects which sheet the view model shows;
                // "LanguageSelectionPage" makes the language list visible.
                viewModel.OnNavigatedTo(new NavigationParameters { { "PageName", "LanguageSelectionPage" } });
                Assert.True(viewModel.IsLanguageViewVisible);

                var french = viewModel.DisplayedLanguagesListResults.Single(l => l.cultureInfo.Name == "fr");
                viewModel.SelectLanguageCommand.Execute(french);
                await TestDevice.Until(() => navigation.Pages.Count > 0);

                Assert.Equal("fr", TranslateExtension.CultureInfo.Name);
                Assert.Equal("Français", navigation.Pages.Single(p => p.Name == "back").Parameters["Lang"]);

                // The next start: the launch screen reads the language back.
                TranslateExtension.CultureInfo = before;
                // The culture was reset just above, so a French culture after this launch can only
                // come from the stored choice.
                new MainActivity().Launch();
                // Pumps the main loop until the launch screen's view model shows "Français", for
                // at most 20 seconds; the asserts below check the outcome either way.
                MainLoop.RunUntil(() => Screen.TopPage is LaunchingPage page && ((LaunchingPageViewModel)page.BindingContext).LanuageText == "Français", TimeSpan.FromSeconds(20));
                Assert.Equal("Français", ((LaunchingPageViewModel)Screen.TopPage.BindingContext).LanuageText);
                Assert.Equal("fr", TranslateExtension.CultureInfo.Name);
            }
            finally
            {
                TranslateExtension.CultureInfo = before;
                await DatabaseInstance.SignUpDatabase.SaveEULanguage(before.Name, before.NativeName);
            }
        });
    }
}
