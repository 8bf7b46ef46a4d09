// Stand-in for Prism's container contracts (Prism.Ioc): IContainerRegistry to register types,
// pages and view models; IContainerProvider to resolve them; IContainerExtension, both at once,
// built once all registrations are made.
using System;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        /// <summary>A new TTo each time TFrom is resolved.</summary>
        void Register<TFrom, TTo>() where TTo : TFrom;

        /// <summary>One TTo for every resolution of TFrom.</summary>
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingleton<T>();

        void RegisterInstance<T>(T instance);

        /// <summary>TView navigable by name (its class name by default); its view model found by the Views/ViewModels naming.</summary>
        void RegisterForNavigation<TView>(string name = null) where TView : Page;

        /// <summary>TView navigable by name (its class name by default), with TViewModel as its view model.</summary>
        void RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page;
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);

        /// <summary>Resolves type, handing the given instances to constructor parameters of their types.</summary>
        object Resolve(Type type, params (Type Type, object Instance)[] parameters);

        /// <summary>The component registered under name (a page registered for navigation).</summary>
        object Resolve(Type type, string name);

        T Resolve<T>();
    }

    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
        /// <summary>Builds the container; registrations end and resolutions begin.</summary>
        void FinalizeExtension();
    }
}
