// Stand-in for Prism's ViewModelLocator (Prism.Mvvm): the AutowireViewModel attached property;
// set to true on a view, it makes the view's view model and sets it as BindingContext. The view
// model type is the one registered for the view (RegisterForNavigation<TView, TViewModel>), else
// found by name in the view's assembly: X.Views.LoginPage -> X.ViewModels.LoginPageViewModel,
// X.Views.LoginView -> X.ViewModels.LoginViewModel. The running PrismApplicationBase's container
// makes it, handing a page's own navigation service to its constructor.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        private static readonly Dictionary<Type, Type> RegisteredViewModels = new Dictionary<Type, Type>();

        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        internal static void Register(Type viewType, Type viewModelType)
        {
            lock (RegisteredViewModels)
            {
                RegisteredViewModels[viewType] = viewModelType;
            }
        }

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(newValue is bool autowire) || !autowire)
            {
                return;
            }
            var viewModelType = GetViewModelType(bindable.GetType());
            if (viewModelType == null)
            {
                return;
            }
            var application = PrismApplicationBase.Current;
            bindable.BindingContext = application != null
                ? application.ResolveViewModel(bindable, viewModelType)
                : Activator.CreateInstance(viewModelType);
        }

        private static Type GetViewModelType(Type viewType)
        {
            lock (RegisteredViewModels)
            {
                if (RegisteredViewModels.TryGetValue(viewType, out var registered))
                {
                    return registered;
                }
            }
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            return viewType.Assembly.GetType(name + (name.EndsWith("View") ? "Model" : "ViewModel"));
        }
    }
}
