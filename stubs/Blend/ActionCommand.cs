// Stand-in for Blend's Microsoft.Expression.Interactivity.Core.ActionCommand (Microsoft.Expression.Interactions,
// not served by any registry): an ICommand that runs the action it is given.
using System;
using System.Windows.Input;

namespace Microsoft.Expression.Interactivity.Core
{
    public sealed class ActionCommand : ICommand
    {
        private readonly Action<object> action;

        public ActionCommand(Action<object> action)
        {
            this.action = action;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            action?.Invoke(parameter);
        }
    }
}
