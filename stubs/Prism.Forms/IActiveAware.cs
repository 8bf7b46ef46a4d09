// Stand-in for Prism's IActiveAware (Prism): a view or view model told whether it is the active
// one; Prism.Behaviors.TabbedPageActiveAwareBehavior sets it on the tabs of a TabbedPage.
using System;

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
