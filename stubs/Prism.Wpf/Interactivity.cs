// Stands in for Prism 6 Prism.Interactivity.CommandBehaviorBase<T>: runs Command with a parameter when the behaviour asks.
using System.Windows.Input;

namespace Prism.Interactivity
{
    public class CommandBehaviorBase<T> where T : class
    {
        public CommandBehaviorBase(T targetObject)
        {
        }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        protected virtual void ExecuteCommand(object parameter)
        {
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
