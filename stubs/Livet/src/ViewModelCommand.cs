// Stands in for Livet's ViewModelCommand (Livet is not served by any registry here): a small replacement.
using System;
using System.Windows.Input;

namespace Livet.Commands
{
    /// <summary>
    /// Command over an Action and an optional Func&lt;bool&gt;.
    /// </summary>
    public class ViewModelCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public ViewModelCommand(Action execute)
            : this(execute, null)
        {
        }

        public ViewModelCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public void Execute()
        {
            _execute();
        }

        void ICommand.Execute(object parameter)
        {
            Execute();
        }

        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
