namespace RFID_Aplikacja_Klienta_ElviDex.Commands
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// A command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            // CanExecuteChanged is forwarded to CommandManager.RequerySuggested, so WPF re-queries
            // CanExecute on its own after input and focus changes. Nothing here raises the event
            // by hand. To force a refresh, call CommandManager.InvalidateRequerySuggested.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Creates a new relay command with the specified execute action.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public RelayCommand(Action<object> execute) : this(execute, null) { }

        private readonly Action<object> mExecute;
        private readonly Predicate<object> mCanExecute;

        /// <summary>
        /// Creates a new relay command with the specified execute and can execute actions.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The can execute logic.</param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="execute"/> is <c>null</c>.
        /// </exception>
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // A null execute delegate is rejected here, so Execute never has to check for it.
            if (execute == null) throw new ArgumentNullException("execute");

            this.mExecute = execute;
            this.mCanExecute = canExecute;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled. Otherwise the predicate decides,
            // and it gets the parameter unchanged.
            return this.mCanExecute == null || this.mCanExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // The binding's CommandParameter is passed through as-is, and it may be null.
            this.mExecute(parameter);
        }
    }
}
