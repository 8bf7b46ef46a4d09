// Stand-in for Prism's DialogParameters (Prism.Services.Dialogs): the key/value parameters handed
// to a dialog, kept as NavigationParameters keeps them. The parts import the namespace; no caller
// opens a dialog through it yet.
using Prism.Navigation;

namespace Prism.Services.Dialogs
{
    public class DialogParameters : NavigationParameters
    {
        public DialogParameters()
        {
        }

        public DialogParameters(string query) : base(query)
        {
        }
    }
}
