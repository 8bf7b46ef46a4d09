using System;
using System.Linq;
using System.Threading.Tasks;
using Briralix.DriverMobile.Extensions;
using Briralix.DriverMobile.ViewModels;
using Prism.Navigation;
using Xunit;

namespace Briralix.DriverMobile.Tests
{
    /// <summary>The language sheet the launch screen opens.</summary>
    public class LanguageTests
    {
        [Fact]
        public void Picking_a_language_sets_the_culture_of_the_texts_and_hands_Lang_back() => TestDevice.OnUiLoop(async () =>
        {
            var before = TranslateExtension.CultureInfo;
            try
            {
                var navigation = new RecordingNavigation();
                var viewModel = new ActionSheetPageViewModel(navigation);
                viewModel.OnNavigatedTo(new NavigationParameters { { "PageName", "LanguageSelectionPage" } });
                Assert.True(viewModel.IsLanguageViewVisible);

                var french = viewModel.DisplayedLanguagesListResults.Single(l => l.cultureInfo.Name == "fr");
                viewModel.SelectLanguageCommand.Execute(french);
                await Task.Delay(50);

                Assert.Equal("fr", TranslateExtension.CultureInfo.Name);
                Assert.Equal("Français", navigation.Pages.Single(p => p.Name == "back").Parameters["Lang"]);
            }
            finally
            {
                TranslateExtension.CultureInfo = before;
            }
        });
    }
}
