// Stand-in for Prism's IPlatformInitializer (Prism): the platform project's registrations, made
// by PrismApplicationBase before the app's own RegisterTypes.
using Prism.Ioc;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
