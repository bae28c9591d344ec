/*
 * Each command property here is registered through Register, which hooks a Relay object onto the
 * element's event of the same name, found by reflection. From then on, every time the event fires,
 * the Relay reads the element's current command and its Parameter value and runs the command. The
 * element itself holds all the state, as attached property values. The event stays hooked even
 * after the command is set back to null. Parameter and CaretIndex are plain value properties that
 * hook no event.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace RFID_Aplikacja_Klienta_ElviDex.Controlls
{
    /// <summary>
    /// Attached properties that run a view model's command when a control raises an event, e.g.
    /// c:EventCommands.KeyDown="{Binding EnterKeyCommand}". The command gets Parameter where one is
    /// set, else the event's arguments (the KeyEventArgs for the key commands). CaretIndex moves a
    /// TextBox's caret to the bound value.
    /// </summary>
    public static class EventCommands
    {
        /// <summary>
        /// Relay checks this with ReadLocalValue, so only a value set on the element itself counts.
        /// A Parameter bound to a null value still counts as set, and the command then gets null
        /// instead of the event's arguments.
        /// </summary>
        public static readonly DependencyProperty ParameterProperty =
            DependencyProperty.RegisterAttached("Parameter", typeof(object), typeof(EventCommands));
        public static object GetParameter(DependencyObject d) => d.GetValue(ParameterProperty);
        public static void SetParameter(DependencyObject d, object value) => d.SetValue(ParameterProperty, value);

        public static readonly DependencyProperty CaretIndexProperty =
            DependencyProperty.RegisterAttached("CaretIndex", typeof(int), typeof(EventCommands),
                new PropertyMetadata(0, (d, e) => { if (d is TextBox box) box.CaretIndex = (int)e.NewValue; }));
        public static int GetCaretIndex(DependencyObject d) => (int)d.GetValue(CaretIndexProperty);
        public static void SetCaretIndex(DependencyObject d, int value) => d.SetValue(CaretIndexProperty, value);

        /// <summary>
        /// The element's type must declare a CLR event with exactly this name (Checked on a
        /// CheckBox, for example). Otherwise GetEvent in Register finds nothing and no handler can
        /// be attached.
        /// </summary>
        public static readonly DependencyProperty CheckedProperty = Register("Checked");
        public static ICommand GetChecked(DependencyObject d) => (ICommand)d.GetValue(CheckedProperty);
        public static void SetChecked(DependencyObject d, ICommand value) => d.SetValue(CheckedProperty, value);

        public static readonly DependencyProperty UncheckedProperty = Register("Unchecked");
        public static ICommand GetUnchecked(DependencyObject d) => (ICommand)d.GetValue(UncheckedProperty);
        public static void SetUnchecked(DependencyObject d, ICommand value) => d.SetValue(UncheckedProperty, value);

        public static readonly DependencyProperty TextChangedProperty = Register("TextChanged");
        public static ICommand GetTextChanged(DependencyObject d) => (ICommand)d.GetValue(TextChangedProperty);
        public static void SetTextChanged(DependencyObject d, ICommand value) => d.SetValue(TextChangedProperty, value);

        public static readonly DependencyProperty SelectionChangedProperty = Register("SelectionChanged");
        public static ICommand GetSelectionChanged(DependencyObject d) => (ICommand)d.GetValue(SelectionChangedProperty);
        public static void SetSelectionChanged(DependencyObject d, ICommand value) => d.SetValue(SelectionChangedProperty, value);

        public static readonly DependencyProperty SelectedCellsChangedProperty = Register("SelectedCellsChanged");
        public static ICommand GetSelectedCellsChanged(DependencyObject d) => (ICommand)d.GetValue(SelectedCellsChangedProperty);
        public static void SetSelectedCellsChanged(DependencyObject d, ICommand value) => d.SetValue(SelectedCellsChangedProperty, value);

        public static readonly DependencyProperty SelectedDateChangedProperty = Register("SelectedDateChanged");
        public static ICommand GetSelectedDateChanged(DependencyObject d) => (ICommand)d.GetValue(SelectedDateChangedProperty);
        public static void SetSelectedDateChanged(DependencyObject d, ICommand value) => d.SetValue(SelectedDateChangedProperty, value);

        public static readonly DependencyProperty PreviewKeyDownProperty = Register("PreviewKeyDown");
        public static ICommand GetPreviewKeyDown(DependencyObject d) => (ICommand)d.GetValue(PreviewKeyDownProperty);
        public static void SetPreviewKeyDown(DependencyObject d, ICommand value) => d.SetValue(PreviewKeyDownProperty, value);

        public static readonly DependencyProperty KeyDownProperty = Register("KeyDown");
        public static ICommand GetKeyDown(DependencyObject d) => (ICommand)d.GetValue(KeyDownProperty);
        public static void SetKeyDown(DependencyObject d, ICommand value) => d.SetValue(KeyDownProperty, value);

        public static readonly DependencyProperty MouseDoubleClickProperty = Register("MouseDoubleClick");
        public static ICommand GetMouseDoubleClick(DependencyObject d) => (ICommand)d.GetValue(MouseDoubleClickProperty);
        public static void SetMouseDoubleClick(DependencyObject d, ICommand value) => d.SetValue(MouseDoubleClickProperty, value);

        /// <summary>
        /// The property's name is the event's; the handler is attached once, when a command is
        /// first set, and reads the command at each event, so a rebound command is the one run.
        /// </summary>
        private static DependencyProperty Register(string eventName)
        {
            // The property is declared before it is assigned so that the callback can capture it.
            // The callback runs only after RegisterAttached has returned, so by then the variable
            // holds the registered property.
            DependencyProperty property = null;
            property = DependencyProperty.RegisterAttached(eventName, typeof(ICommand), typeof(EventCommands),
                new PropertyMetadata(null, (d, e) =>
                {
                    // A handler is attached only when a command is first set. Swapping one command
                    // for another keeps the single handler already attached, and that handler
                    // picks up the new command.
                    if (e.OldValue == null && e.NewValue != null)
                    {
                        // The event is looked up on the element's runtime type, so events declared
                        // on a subclass are found too.
                        EventInfo info = d.GetType().GetEvent(eventName);
                        Relay relay = new Relay(d, property);
                        // Raise takes (object, EventArgs). Delegate contravariance lets it bind to
                        // a more specific handler type, such as KeyEventHandler, so one method
                        // serves every event listed here.
                        info.AddEventHandler(d, Delegate.CreateDelegate(info.EventHandlerType, relay, typeof(Relay).GetMethod(nameof(Relay.Raise))));
                    }
                }));
            return property;
        }

        /// <summary>
        /// The element's event holds the Relay, so the Relay lives as long as the element does.
        /// </summary>
        private class Relay
        {
            private readonly DependencyObject _target;
            private readonly DependencyProperty _property;

            public Relay(DependencyObject target, DependencyProperty property)
            {
                _target = target;
                _property = property;
            }

            public void Raise(object sender, EventArgs e)
            {
                ICommand command = (ICommand)_target.GetValue(_property);
                // For example, a KeyDown with no Parameter set passes the KeyEventArgs to the
                // command. With Parameter="{Binding X}", the command gets X instead.
                object parameter = _target.ReadLocalValue(ParameterProperty) == DependencyProperty.UnsetValue ? e : _target.GetValue(ParameterProperty);
                // When CanExecute returns false, the event is dropped without any feedback.
                if (command != null && command.CanExecute(parameter))
                {
                    command.Execute(parameter);
                }
            }
        }
    }
}
