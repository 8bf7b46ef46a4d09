// Stand-in for Prism's DelegateCommand and DelegateCommand<T> (Prism.Commands): an ICommand over
// an execute delegate and an optional can-execute delegate. RaiseCanExecuteChanged tells bound
// controls to ask again; ObservesProperty(() => Prop) does so whenever Prop's owner raises
// PropertyChanged for it; ObservesCanExecute(() => BoolProp) makes BoolProp the can-execute and
// observes it.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public abstract class DelegateCommandBase : ICommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// This raises the event at once on the calling thread, whereas Prism posts it to the
        /// synchronization context captured when the command was created.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        bool ICommand.CanExecute(object parameter) => CanExecute(parameter);

        void ICommand.Execute(object parameter) => Execute(parameter);

        protected abstract bool CanExecute(object parameter);

        protected abstract void Execute(object parameter);

        /// <summary>Raises CanExecuteChanged when the property the expression ends in changes on its owner.</summary>
        protected void ObservesPropertyInternal(LambdaExpression propertyExpression)
        {
            var body = propertyExpression.Body is UnaryExpression unary ? unary.Operand : propertyExpression.Body;
            if (!(body is MemberExpression member) || member.Expression == null)
            {
                throw new ArgumentException("The expression must name a property, as in () => Property.", nameof(propertyExpression));
            }
            // The owner is evaluated once, at this call, so with () => A.B only the object A held
            // then is observed, and a later A is not followed, whereas Prism observes each link of
            // the chain. A second observation of the same property is also accepted here, while
            // Prism throws ArgumentException.
            var owner = Expression.Lambda<Func<object>>(Expression.Convert(member.Expression, typeof(object))).Compile()();
            if (owner is INotifyPropertyChanged notifying)
            {
                var name = member.Member.Name;
                notifying.PropertyChanged += (sender, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    {
                        RaiseCanExecuteChanged();
                    }
                };
            }
        }
    }

    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _execute;
        private Func<bool> _canExecute;

        public DelegateCommand(Action execute) : this(execute, () => true)
        {
        }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public void Execute() => _execute();

        public bool CanExecute() => _canExecute();

        public DelegateCommand ObservesProperty<TType>(Expression<Func<TType>> propertyExpression)
        {
            ObservesPropertyInternal(propertyExpression);
            return this;
        }

        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            _canExecute = canExecuteExpression.Compile();
            ObservesPropertyInternal(canExecuteExpression);
            return this;
        }

        protected override bool CanExecute(object parameter) => CanExecute();

        protected override void Execute(object parameter) => Execute();
    }

    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _execute;
        private Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute) : this(execute, _ => true)
        {
        }

        /// <summary>
        /// Any T is accepted here, value types included, whereas Prism's constructor throws
        /// InvalidCastException for a value type that is not Nullable.
        /// </summary>
        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute));
        }

        public void Execute(T parameter) => _execute(parameter);

        public bool CanExecute(T parameter) => _canExecute(parameter);

        public DelegateCommand<T> ObservesProperty<TType>(Expression<Func<TType>> propertyExpression)
        {
            ObservesPropertyInternal(propertyExpression);
            return this;
        }

        public DelegateCommand<T> ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            var canExecute = canExecuteExpression.Compile();
            _canExecute = _ => canExecute();
            ObservesPropertyInternal(canExecuteExpression);
            return this;
        }

        protected override bool CanExecute(object parameter) => CanExecute(Cast(parameter));

        protected override void Execute(object parameter) => Execute(Cast(parameter));

        /// <summary>A null parameter is default(T), so value-type commands accept a missing parameter.</summary>
        private static T Cast(object parameter) => parameter == null ? default(T) : (T)parameter;
    }
}
