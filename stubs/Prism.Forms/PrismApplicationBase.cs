// Stand-in for Prism's PrismApplicationBase (Prism): the Xamarin.Forms Application that, when
// constructed, makes the container, registers Prism's services, lets the platform initializer and
// the app register theirs, builds the container and calls OnInitialized, where the app navigates to
// its first page. Current is the running one; NavigationService navigates from the page on top.
using System.Linq;
using Prism.AppModel;
using Prism.Common;
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        protected PrismApplicationBase() : this(null)
        {
        }

        protected PrismApplicationBase(IPlatformInitializer platformInitializer)
        {
            ModalPopped += (sender, e) => PageNavigationService.OnSystemGoBack(e.Modal, PageUtilities.GetTopRoot());

            var extension = CreateContainerExtension();
            RegisterRequiredTypes(extension);
            platformInitializer?.RegisterTypes(extension);
            RegisterTypes(extension);
            extension.FinalizeExtension();
            Container = extension;
            NavigationService = Container.Resolve<INavigationService>();
            OnInitialized();
        }

        public static new PrismApplicationBase Current => Application.Current as PrismApplicationBase;

        public IContainerProvider Container { get; }

        /// <summary>Navigates from the page on top (popup, modal page, navigation stack, selected tab).</summary>
        public INavigationService NavigationService { get; protected set; }

        protected abstract IContainerExtension CreateContainerExtension();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();

        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<INavigationService, PageNavigationService>();
            containerRegistry.RegisterSingleton<IEventAggregator, EventAggregator>();
            containerRegistry.RegisterSingleton<IPageDialogService, PageDialogService>();
            containerRegistry.RegisterSingleton<IDeviceService, DeviceService>();
            containerRegistry.RegisterForNavigation<NavigationPage>();
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            InvokeOnTopPages<IApplicationLifecycleAware>(aware => aware.OnSleep());
        }

        protected override void OnResume()
        {
            base.OnResume();
            InvokeOnTopPages<IApplicationLifecycleAware>(aware => aware.OnResume());
        }

        /// <summary>The view model for a view: the page's own navigation service goes to its constructor.</summary>
        internal object ResolveViewModel(object view, System.Type viewModelType)
        {
            if (view is Page page)
            {
                var navigationService = Prism.Navigation.Xaml.Navigation.GetNavigationService(page);
                return Container.Resolve(viewModelType, (typeof(INavigationService), (object)navigationService));
            }
            return Container.Resolve(viewModelType);
        }

        private static void InvokeOnTopPages<T>(System.Action<T> action) where T : class
        {
            foreach (var page in PageUtilities.GetChain(PageUtilities.GetTopRoot()).ToList())
            {
                PageUtilities.InvokeViewAndViewModelAction(page, action);
            }
        }
    }
}
