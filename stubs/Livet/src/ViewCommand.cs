// Stands in for Livet's ViewModelCommand (Livet is not served by any registry here): a small replacement.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Threading;

namespace Livet
{
    /// <summary>
    /// Command over an Action and an optional Func&lt;bool&gt;. RaiseCanExecuteChanged reaches each
    /// listener on the thread (dispatcher) it subscribed from.
    /// </summary>
    public class ViewCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;
        private readonly List<KeyValuePair<EventHandler, Dispatcher>> _handlers = new List<KeyValuePair<EventHandler, Dispatcher>>();

        public ViewCommand(Action execute)
            : this(execute, null)
        {
        }

        public ViewCommand(Action execute, Func<bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add
            {
                lock (_handlers)
                {
                    _handlers.Add(new KeyValuePair<EventHandler, Dispatcher>(value, Dispatcher.CurrentDispatcher));
                }
            }
            remove
            {
                lock (_handlers)
                {
                    int index = _handlers.FindIndex(h => h.Key == value);
                    if (index >= 0)
                    {
                        _handlers.RemoveAt(index);
                    }
                }
            }
        }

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
            KeyValuePair<EventHandler, Dispatcher>[] handlers;
            lock (_handlers)
            {
                handlers = _handlers.ToArray();
            }

            foreach (KeyValuePair<EventHandler, Dispatcher> h in handlers)
            {
                if (h.Value.CheckAccess())
                {
                    h.Key(this, EventArgs.Empty);
                }
                else
                {
                    h.Value.BeginInvoke(h.Key, this, EventArgs.Empty);
                }
            }
        }
    }
}
