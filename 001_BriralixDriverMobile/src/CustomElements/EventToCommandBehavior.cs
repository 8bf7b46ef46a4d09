/*
 * Bridges an element's event to a bindable ICommand. It finds the event by name through reflection
 * and hooks onto it a delegate that calls OnEvent. Attaching copies the element's binding context,
 * follows its changes and then registers the event; changing EventName while attached swaps the
 * hook, and detaching removes it before the element reference is dropped. At most one event is
 * hooked at a time, held in eventInfo and handler.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Briralix.DriverMobile.CustomElements
{
    /// <summary>
    /// Runs Command when the element it is attached to raises the event named by EventName
    /// (TextChanged, Focused, Toggled, ItemSelected ...). The command gets CommandParameter when
    /// one is set, else the event's arguments passed through EventArgsConverter, else the
    /// arguments themselves. It takes the element's binding context, so its bindings reach the
    /// page's view model.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterProperty =
            BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        /// <summary>
        /// These stay null while detached; handler is kept so that the very delegate that was added
        /// can be removed later.
        /// </summary>
        private View associatedObject;
        private EventInfo eventInfo;
        private Delegate handler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IValueConverter EventArgsConverter
        {
            get { return (IValueConverter)GetValue(EventArgsConverterProperty); }
            set { SetValue(EventArgsConverterProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnElementBindingContextChanged;
            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Unhooking has to come before associatedObject is cleared, because DeregisterEvent
            // removes the handler from that element.
            DeregisterEvent();
            bindable.BindingContextChanged -= OnElementBindingContextChanged;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnElementBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = associatedObject.BindingContext;
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            // Before attachment there is no element to hook, so the name is only stored;
            // OnAttachedTo registers whatever name is set by then.
            if (behavior.associatedObject == null)
                return;

            behavior.DeregisterEvent();
            behavior.RegisterEvent((string)newValue);
        }

        private void RegisterEvent(string name)
        {
            if (string.IsNullOrEmpty(name))
                return;

            // A name the element's type does not have, such as a misspelt event, throws
            // ArgumentException naming the type and the event, instead of never firing.
            eventInfo = associatedObject.GetType().GetRuntimeEvent(name)
                ?? throw new ArgumentException($"{associatedObject.GetType().Name} has no event named {name}.", nameof(EventName));
            var method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // OnEvent takes (object, object), so this one method can back any handler type whose
            // arguments are reference types, e.g. EventHandler<TextChangedEventArgs>; the delegate
            // is bound to this behavior instance.
            handler = method.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(associatedObject, handler);
        }

        private void DeregisterEvent()
        {
            if (eventInfo == null)
                return;

            eventInfo.RemoveEventHandler(associatedObject, handler);
            eventInfo = null;
            handler = null;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            var command = Command;
            if (command == null)
                return;

            // A null CommandParameter counts as unset. For example, EventName TextChanged on an
            // Entry with no parameter and no converter hands the command the TextChangedEventArgs;
            // ItemSelected with SelectedItemEventArgsToSelectedItemConverter hands it the selected
            // row.
            var parameter = CommandParameter
                ?? (EventArgsConverter != null
                    ? EventArgsConverter.Convert(eventArgs, typeof(object), null, CultureInfo.CurrentUICulture)
                    : eventArgs);

            // CanExecute is asked with the same parameter that Execute gets, so a command disabled
            // for this value is not run.
            if (command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
