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
    public class RelayTypeCommand<T> : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            // As in RelayCommand, subscriptions go to CommandManager.RequerySuggested, so
            // CanExecute is re-evaluated on WPF's requery cycle.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// Creates a new relay command with the specified execute action.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public RelayTypeCommand(Action<T> execute) : this(execute, null) { }

        private readonly Action<T> mExecute;
        private readonly Predicate<T> mCanExecute;

        /// <summary>
        /// Creates a new relay command with the specified execute and can execute actions.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The can execute logic.</param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="execute"/> is <c>null</c>.
        /// </exception>
        public RelayTypeCommand(Action<T> execute, Predicate<T> canExecute)
        {
            // A null execute delegate is rejected at construction, so Execute can call it without
            // a check.
            if (execute == null) throw new ArgumentNullException("execute");

            this.mExecute = execute;
            this.mCanExecute = canExecute;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // The parameter is cast to T on every requery. A parameter of another type throws
            // InvalidCastException, and so does a null parameter when T is a value type.
            return this.mCanExecute == null || this.mCanExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            // The same cast applies here. For the KeyEventArgs commands, the binding must pass the
            // event args as the parameter.
            this.mExecute((T)parameter);
        }
    }
}
