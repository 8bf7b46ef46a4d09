// Stand-in for Prism.Autofac's container extension (Prism.Autofac): Prism's container contracts
// over an Autofac ContainerBuilder, built into an Autofac container by FinalizeExtension. Concrete
// types that were not registered (view models, pages) are resolved too.
using System;
using System.Linq;
using Autofac;
using Autofac.Features.ResolveAnything;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Autofac
{
    internal class AutofacContainerExtension : IContainerExtension
    {
        private readonly ContainerBuilder _builder = new ContainerBuilder();
        private IContainer _container;

        public AutofacContainerExtension()
        {
            _builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
            _builder.RegisterInstance(this).As<IContainerProvider>().ExternallyOwned();
        }

        public void Register<TFrom, TTo>() where TTo : TFrom
        {
            _builder.RegisterType<TTo>().As<TFrom>();
        }

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
        {
            _builder.RegisterType<TTo>().As<TFrom>().SingleInstance();
        }

        public void RegisterSingleton<T>()
        {
            _builder.RegisterType<T>().AsSelf().SingleInstance();
        }

        public void RegisterInstance<T>(T instance)
        {
            _builder.Register(c => instance).As<T>().ExternallyOwned();
        }

        /// <summary>A page with a parameterless constructor is made with it (NavigationPage would otherwise get a made-up root page).</summary>
        public void RegisterForNavigation<TView>(string name = null) where TView : Page
        {
            var registration = _builder.RegisterType<TView>().Named<object>(name ?? typeof(TView).Name);
            if (typeof(TView).GetConstructor(Type.EmptyTypes) != null)
            {
                registration.UsingConstructor(Type.EmptyTypes);
            }
        }

        public void RegisterForNavigation<TView, TViewModel>(string name = null) where TView : Page
        {
            RegisterForNavigation<TView>(name);
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
        }

        public void FinalizeExtension()
        {
            _container = _builder.Build();
        }

        public object Resolve(Type type) => _container.Resolve(type);

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters) =>
            _container.Resolve(type, parameters.Select(p => new TypedParameter(p.Type, p.Instance)));

        public object Resolve(Type type, string name) => _container.ResolveNamed(name, type);

        public T Resolve<T>() => (T)Resolve(typeof(T));
    }
}
