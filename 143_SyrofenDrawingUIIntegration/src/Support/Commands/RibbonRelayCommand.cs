/*
 * Adapts delegates to WPF's ICommand. Execute forwards to the stored action and CanExecute to the
 * optional predicate. CanExecuteChanged subscribes to CommandManager.RequerySuggested, so WPF
 * re-queries enablement on its own schedule.
 */
using System;
using System.Windows.Input;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
    public class RibbonRelayCommand : ICommand
    {
        #region Fields

        readonly Action<object> _execute;
        readonly Predicate<object> _canExecute;

        #endregion // Fields

        #region Constructors

        public RibbonRelayCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public RibbonRelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
			// With no predicate the command reports itself disabled, so the single-argument
			// constructor gives a command that never enables.
			if (null == _canExecute)
			{
				return false;
			}

            return this._canExecute.Invoke(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute.Invoke(parameter);
        }

        #endregion // ICommand Members
    }
}
