/*
 * Wraps a view model's action as a WPF ICommand that is always enabled and casts its parameter to
 * T before running it.
 */
using System;
using System.Windows.Input;

namespace Bentley.Collaboration.UI.Common
{
    /// <summary>
    /// A command that runs the action its view model hands in.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> m_execute;

        public RelayCommand(Action<T> execute)
        {
            m_execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            // A parameter that is not a T makes the cast throw, and a null parameter also fails
            // when T is a non-nullable value type.
            m_execute((T)parameter);
        }
    }
}
