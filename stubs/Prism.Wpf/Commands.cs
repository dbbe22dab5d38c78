// Stands in for Prism 6 Prism.Commands: DelegateCommand, DelegateCommand<T> and CompositeCommand.
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> executeMethod) : this(executeMethod, o => true)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            // Prism also refuses a T that is a non-nullable value type; this stub accepts any T.
            if (executeMethod == null || canExecuteMethod == null) throw new ArgumentNullException("executeMethod");
            _execute = executeMethod;
            _canExecute = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(T parameter) { _execute(parameter); }

        public bool CanExecute(T parameter) { return _canExecute(parameter); }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        void ICommand.Execute(object parameter) { Execute((T)parameter); }

        bool ICommand.CanExecute(object parameter) { return CanExecute((T)parameter); }
    }

    public class DelegateCommand : DelegateCommand<object>
    {
        public DelegateCommand(Action executeMethod) : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
            : base(o => executeMethod(), o => canExecuteMethod())
        {
            if (executeMethod == null || canExecuteMethod == null) throw new ArgumentNullException("executeMethod");
        }
    }

    /// <summary>Runs every registered command; it can execute when at least one is registered and all can.</summary>
    public class CompositeCommand : ICommand
    {
        private readonly List<ICommand> _commands = new List<ICommand>();

        public event EventHandler CanExecuteChanged;

        public void RegisterCommand(ICommand command)
        {
            // A command registered twice is added twice here; Prism refuses a duplicate command or
            // the composite itself.
            _commands.Add(command);
            command.CanExecuteChanged += (s, e) => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(object parameter)
        {
            return _commands.Count > 0 && _commands.TrueForAll(c => c.CanExecute(parameter));
        }

        public void Execute(object parameter)
        {
            foreach (ICommand c in _commands.ToArray())
                c.Execute(parameter);
        }
    }
}
