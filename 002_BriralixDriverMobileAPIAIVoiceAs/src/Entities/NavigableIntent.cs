/*
 * Plain data holders: VoiceAssistant returns a NavigableIntent with the target page name and its
 * navigation parameters.
 */
namespace Briralix.DriverMobile.APIAIVoiceAssistant.Entities
{
    using Prism.Navigation;

    public class BaseIntent
    {
    }

    public class NavigableIntent : BaseIntent
    {
        public string PageName { get; set; }

        public NavigationParameters parameters { get; set; }
    }

}
