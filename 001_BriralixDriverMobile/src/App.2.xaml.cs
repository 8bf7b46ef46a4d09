using Prism.Autofac;

namespace Briralix.DriverMobile {
    public partial class App : PrismApplication {
    }
}
