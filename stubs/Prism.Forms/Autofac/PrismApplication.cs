// Stand-in for Prism.Autofac's PrismApplication (Prism.Autofac): a PrismApplicationBase whose
// container is Autofac.
using Prism.Ioc;

namespace Prism.Autofac
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication()
        {
        }

        protected PrismApplication(IPlatformInitializer initializer) : base(initializer)
        {
        }

        protected override IContainerExtension CreateContainerExtension() => new AutofacContainerExtension();
    }
}
