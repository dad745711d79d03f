using System;
using System.Windows.Input;

namespace DataViewModel
{
    /// <summary>
    /// Relay Command supports updating command's status and will be used for implying RTE commands on the editor.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Members

        /// <summary>
        /// Relay command's action.
        /// </summary>
        private readonly Action m_action;

        /// <summary>
        /// Predicate deciding whether the relay command can execute.
        /// </summary>
        private readonly Func<bool> m_canExecutePredicate;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a RelayCommand with the provided action and predicate.
        /// </summary>
        /// <param name="action">Action to relay command.</param>
        /// <param name="canExecutePredicate">Predicate for when the relay command can be executed.</param>
        public RelayCommand(Action action, Func<bool> canExecutePredicate)
        {
            // Both arguments may be null. A null predicate means the command can always execute,
            // and a null action makes Execute do nothing.
            m_action = action;
            m_canExecutePredicate = canExecutePredicate;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether this RelayCommand can be executed in its current state.
        /// </summary>
        /// <param name="parameter">An interface to a parameter used by the command.  This parameter can be set to null for commands that do not use a parameter</param>
        /// <returns>True, if this command can be executed; otherwise, false.</returns>
        public bool CanExecute(object parameter)
        {
            // With a predicate, the result is recomputed on every query, so it reflects current
            // state.
            return m_canExecutePredicate == null || m_canExecutePredicate();
        }
        /// <summary>
        /// Executes the RelayCommand on the current command target.
        /// </summary>
        /// <param name="parameter">An interface to a parameter used by the command.  This paramerter can be set to null for commands that do not use a parameter.</param>
        public void Execute(object parameter)
        {
            if (m_action != null)
            {
                m_action();
            }
        }

        #endregion

        ///<summary>
        ///Occurs when changes occur that affect whether or not the command should execute.
        ///</summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raises the CanExecuteChanged Event
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // WPF only requeries CanExecute when this event fires. Call this after anything the
            // predicate reads changes, or bound controls keep a stale enabled state. It does
            // nothing when there are no subscribers.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
