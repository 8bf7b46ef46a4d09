/*
 * Fills the pop-up's language list from its view model and forwards a picked language to
 * SelectLanguageCommand.
 */
using Briralix.DriverMobile.Data.DataModels;
using Briralix.DriverMobile.ViewModels;
using Xamarin.Forms;

namespace Briralix.DriverMobile.Views
{
    /// <summary>The language list of the pop-up: its languages, and the one picked.</summary>
    public partial class LanguagePopupPage
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // This runs again on every binding-context change. A context that is not a
            // LanguagePopupPageViewModel leaves the list with no source.
            languageList.ItemsSource = (BindingContext as LanguagePopupPageViewModel)?.DisplayedLanguagesListResults;
        }

        private void OnListItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Selections that are not a LanguagePresentationModel, including a cleared selection,
            // are ignored.
            if (e.SelectedItem is LanguagePresentationModel language)
                (BindingContext as LanguagePopupPageViewModel)?.SelectLanguageCommand.Execute(language);
        }
    }
}
