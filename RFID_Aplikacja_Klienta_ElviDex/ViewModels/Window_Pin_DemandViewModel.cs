/*
 * Backs a PIN entry dialog: it takes dark or light styles from the application resources, reduces
 * typed text to at most four digits, and on confirmation parses the PIN and acts on the step code
 * passed to the constructor. FilterPinCommand rewrites Pin, EnterPinCommand reads it, and both
 * report problems through LabelStatus. With step code 1 the view model hides its own window and
 * opens a second dialog of the same kind with step code 0 to repeat the PIN, then compares the two
 * values. Results are left in the public Accepted_Pin and Change_Pin_Flag, which the repeat step
 * itself reads from the second dialog once it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Views;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public class Window_Pin_DemandViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Used to close, hide and show the dialog and to read its message text and theme flag;
        /// EnterPin also casts it to Window to own the repeat dialog. Every command's CanExecute
        /// depends on it being non-null.
        /// </summary>
        private IWindowC _window;

        #region Kolorki i style

        /// <summary>
        /// Each style field starts with the dark-theme resource; the constructor replaces most of
        /// them when the window is white.
        /// </summary>
        private BitmapImage _logo = (BitmapImage)Application.Current.Resources["LogoTopper"];
        public BitmapImage Logo
        {
            get { return _logo; }
            set
            {
                _logo = value;
                OnPropertyChanged("Logo");
            }
        }

        private Style _buttonsStyle = (Style)Application.Current.Resources["MenuButtonStyle"];
        public Style ButtonsStyle
        {
            get { return _buttonsStyle; }
            set
            {
                _buttonsStyle = value;
                OnPropertyChanged("ButtonsStyle");
            }
        }

        private Style _rs_buttonsStyle = (Style)Application.Current.Resources["rs_MenuButtonStyle"];
        public Style RS_ButtonsStyle
        {
            get { return _rs_buttonsStyle; }
            set
            {
                _rs_buttonsStyle = value;
                OnPropertyChanged("RS_ButtonsStyle");
            }
        }

        private Style _labelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_2"];
        public Style LabelsStyle_2
        {
            get { return _labelsStyle_2; }
            set
            {
                _labelsStyle_2 = value;
                OnPropertyChanged("LabelsStyle_2");
            }
        }

        private Style _gridsStyle = (Style)Application.Current.Resources["GridStyle"];
        public Style GridsStyle
        {
            get { return _gridsStyle; }
            set
            {
                _gridsStyle = value;
                OnPropertyChanged("GridsStyle");
            }
        }

        private Style _gridsStyle_2 = (Style)Application.Current.Resources["GridStyle_2"];
        public Style GridsStyle_2
        {
            get { return _gridsStyle_2; }
            set
            {
                _gridsStyle_2 = value;
                OnPropertyChanged("GridsStyle_2");
            }
        }

        private Style _bordersStyle = (Style)Application.Current.Resources["BorderStyle_Light_3"];
        public Style BordersStyle
        {
            get { return _bordersStyle; }
            set
            {
                _bordersStyle = value;
                OnPropertyChanged("BordersStyle");
            }
        }

        private Style _textBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle"];
        public Style TextBoxesStyle
        {
            get { return _textBoxesStyle; }
            set
            {
                _textBoxesStyle = value;
                OnPropertyChanged("TextBoxesStyle");
            }
        }

        private Style _comboBoxesStyle = (Style)Application.Current.Resources["rs_ComboBoxStyle"];
        public Style ComboBoxesStyle
        {
            get { return _comboBoxesStyle; }
            set
            {
                _comboBoxesStyle = value;
                OnPropertyChanged("ComboBoxesStyle");
            }
        }

        /// <summary>
        /// Not replaced in the light-theme branch of the constructor, so status text keeps this
        /// style in both themes.
        /// </summary>
        private Style _statusLabelsStyle = (Style)Application.Current.Resources["LabelStyle_Red"];
        public Style StatusLabelsStyle
        {
            get { return _statusLabelsStyle; }
            set
            {
                _statusLabelsStyle = value;
                OnPropertyChanged("StatusLabelsStyle");
            }
        }

        

        private Style _passwordBoxesStyle = (Style)Application.Current.Resources["PasswordBoxStyle"];
        public Style PasswordBoxesStyle
        {
            get { return _passwordBoxesStyle; }
            set
            {
                _passwordBoxesStyle = value;
                OnPropertyChanged("PasswordBoxesStyle");
            }
        }
        #endregion

        #region Komendy

        public ICommand CloseThisWindowCommand { get; set; }
        public ICommand FilterPinCommand { get; set; }
        public ICommand EnterPinCommand { get; set; }

        #endregion

        #region Zmienne

        /// <summary>
        /// Set by FilterPin and EnterPin to report a rejected value; FilterPin clears it once a
        /// non-empty value fits.
        /// </summary>
        private string _labelStatus = "";
        public string LabelStatus
        {
            get { return _labelStatus; }
            set
            {
                _labelStatus = value;
                OnPropertyChanged("LabelStatus");
            }
        }

        /// <summary>
        /// Raw text from the input box; FilterPin may rewrite it, dropping non-digits and trailing
        /// characters.
        /// </summary>
        private string _pin = "";
        public string Pin
        {
            get
            {
                return _pin;
            }
            set
            {
                _pin = value;
                OnPropertyChanged("Pin");
            }
        }

        /// <summary>
        /// Copied once from the window's MessageToDisplay in the constructor.
        /// </summary>
        private string _displayed_text = "";
        public string Displayed_text
        {
            get { return _displayed_text; }
            set
            {
                _displayed_text = value;
                OnPropertyChanged("Displayed_text");
            }
        }

        /// <summary>
        /// Set true only when step code 2 accepts or a step 1 repeat matches; step code 0 never
        /// sets it.
        /// </summary>
        public bool Change_Pin_Flag = false;

        /// <summary>
        /// Holds the parsed four-digit PIN, so after a successful EnterPin it lies between 0 and
        /// 9999.
        /// </summary>
        public ushort Accepted_Pin { get; set; }

        /// <summary>
        /// 0 closes after accepting, 1 asks for the PIN again before closing, 2 sets
        /// Change_Pin_Flag and closes. Any other value parses the PIN and leaves the window open.
        /// </summary>
        private byte second_step_action { get; set; }

        /// <summary>
        /// Number of digits kept by the last FilterPin, used to place the caret after the rewrite.
        /// </summary>
        private int idx = 0;
        private int _caretIdx = 0;
        public int CaretIdx
        {
            get
            {
                return _caretIdx;
            }
            set
            {
                _caretIdx = value;
                OnPropertyChanged("CaretIdx");
            }
        }
        #endregion

        /// <summary>
        /// Window must not be null: its MessageToDisplay and IsWhite are read here.
        /// </summary>
        public Window_Pin_DemandViewModel(IWindowC Window, byte _second_step_action)
        {
            _window = Window;
            second_step_action = _second_step_action;

            #region Komendy
            CloseThisWindowCommand = new RelayCommand(CloseThisWindow, CanCloseThisWindow);
            FilterPinCommand = new RelayCommand(FilterPin, CanFilterPin);
            EnterPinCommand = new RelayCommand(EnterPin, CanEnterPin);
            #endregion

            Displayed_text = _window.MessageToDisplay;

            #region Zmiana Stylów na jasne
            // Each setter raises its own change notification, so bindings pick up the light
            // resources.
            if (_window.IsWhite)
            {
                Logo = (BitmapImage)Application.Current.Resources["LogoTransparent"];

                ButtonsStyle = (Style)Application.Current.Resources["MenuButtonStyle_Light"];
                RS_ButtonsStyle = (Style)Application.Current.Resources["rs_MenuButtonStyleLight"];
                LabelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_Light"];
                GridsStyle = (Style)Application.Current.Resources["GridStyle_Light"];
                GridsStyle_2 = (Style)Application.Current.Resources["GridStyle_Light_2"];
                BordersStyle = (Style)Application.Current.Resources["BorderStyle_Light"];
                ComboBoxesStyle = (Style)Application.Current.Resources["rs_ComboBoxStyle_Light"];
                TextBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle_Light"];
                PasswordBoxesStyle = (Style)Application.Current.Resources["PasswordBoxStyle_Light"];
            }
            #endregion
        }

        void CloseThisWindow(object obj)
        {
            _window.CloseWindow();
        }
        void HideThisWindow(object obj)
        {
            _window.HideWindow();
        }
        void ShowThisWindow(object obj)
        {
            _window.ShowWindow();
        }
        /// <summary>
        /// The three CanExecute methods all reduce to this null check on _window.
        /// </summary>
        bool CanCloseThisWindow(object obj)
        {
            if (_window != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Keeps only ASCII digits from Pin, then trims the last character while the value is over
        /// 9999 or the text is longer than four characters, and finally moves the caret.
        /// </summary>
        void FilterPin(object obj)
        {
            idx = 0;
            bool changed_flag = false;
            StringBuilder sb = new StringBuilder();
            foreach (char c in Pin)
            {
                // Only '0' to '9' pass, so digits from other scripts are removed as well.
                if (Char.IsAsciiDigit(c))
                {
                    sb.Append(c);
                    ++idx;
                }
                else
                {
                    changed_flag = true;
                }
            }
            // Pin is reassigned only when something was removed, so clean input raises no extra
            // notification here.
            if (changed_flag)
            {
                Pin = sb.ToString();
            }
            if (Pin.Length != 0)
            {
                // A value over 9999 loses its last digit, so "12345" becomes "1234"; so does one
                // too long to parse. The status text is cleared once the value fits.
                if (!uint.TryParse(Pin, out uint value) || value > 9999)
                {
                    LabelStatus = "Pin nie może być większy niż 9999";
                    Pin = Pin.Remove(Pin.Length - 1, 1);
                }
                else
                {
                    LabelStatus = "";
                }
            }
            // Catches values that pass the range check but are still too long: "00001" parses as
            // 1, passes, and is cut to "0000".
            if (Pin.Length > 4)
            {
                Pin = Pin.Remove(Pin.Length - 1, 1);
            }

            // Both assignments raise a notification, because the setter does not compare values;
            // the caret ends at the count of digits kept.
            CaretIdx = 0;
            CaretIdx = idx;
        }
        bool CanFilterPin(object obj)
        {
            if (_window != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Requires exactly four characters, strips leading zeros, parses the rest into
        /// Accepted_Pin, and then runs the action chosen by the step code.
        /// </summary>
        void EnterPin(object obj)
        {
            StringBuilder sb = new StringBuilder();
            if (Pin.Length == 4)
            {
                sb.Append(Pin);
                // The --i keeps the index at 0 after a removal, so the new first character is
                // checked next. "0042" becomes "42", while "0000" becomes "0" because the last
                // character is never removed.
                for (int i = 0; i < sb.Length; ++i)
                {
                    if (sb[i] == '0' && i != (sb.Length - 1))
                    {
                        sb.Remove(i, 1);
                        --i;
                    }
                    else
                    {
                        break;
                    }
                }
                // At most four digits remain, so the value is at most 9999 and fits a ushort.
                Accepted_Pin = ushort.Parse(sb.ToString());
                switch (second_step_action)
                {
                    // Accepts the PIN and closes without setting Change_Pin_Flag.
                    case 0:
                        {
                            CloseThisWindow(obj);
                        }
                        break;
                    case 1:
                        {
                            HideThisWindow(obj);
                            // Step code 0 makes the repeat dialog simply close once four digits
                            // are entered, leaving its value in its own Accepted_Pin.
                            Window_Pin_Demand second_step = new Window_Pin_Demand(_window.IsWhite, "Powtórz pin", 0);
                            second_step.Owner = (Window)_window;
                            // ShowDialog blocks until the repeat dialog closes, so the comparison
                            // below sees its final Accepted_Pin. If that dialog was closed without
                            // entering four digits, its Accepted_Pin keeps this value, which no
                            // four-digit PIN gives, so it never matches.
                            second_step.ViewModel.Accepted_Pin = ushort.MaxValue;
                            second_step.ShowDialog();
                            // Both values are parsed the same way, so "0042" entered twice gives
                            // 42 on both sides and matches.
                            if (Accepted_Pin == second_step.ViewModel.Accepted_Pin)
                            {
                                Change_Pin_Flag = true;
                                CloseThisWindow(obj);
                            }
                            else
                            {
                                LabelStatus = "Błąd, powtórzony pin nieprawidłowy!";
                                Change_Pin_Flag = false;
                                // The same window returns with the typed Pin still in place and
                                // the error text shown, so the user can confirm again.
                                ShowThisWindow(obj);
                            }
                        }
                        break;
                    // Accepts the PIN and sets the flag without any repeat.
                    case 2:
                        {
                            Change_Pin_Flag = true;
                            CloseThisWindow(obj);
                        }
                        break;
                }
            }
            else
            {
                // Reached for any length other than four, including an empty Pin; Accepted_Pin
                // keeps its previous value.
                LabelStatus = "Wprowadzono niepoprawny/niepełny ciąg znaków";
            }
        }
        bool CanEnterPin(object obj)
        {
            if (_window != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region notify property changed
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised by every property setter with the property's name, so bound controls refresh
        /// after each assignment.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
