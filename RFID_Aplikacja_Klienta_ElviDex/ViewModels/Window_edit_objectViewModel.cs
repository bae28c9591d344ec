/*
 * Backs a WPF dialog for editing an object's name and number. Text fields bind to ObjectName and
 * ObjectNumer, and the logo and styles come from application resources. NumberTextChangedCommand
 * cleans the number as it is typed, keeping only ASCII digits and capping the value.
 * EditObjectCommand copies the entered values into public fields, strips leading zeros and sets
 * Edit_object_flag when both fields are filled and the number is in range. Every property setter
 * raises PropertyChanged unconditionally, and the IWindowC passed in supplies the theme choice and
 * closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows.Input;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using System.Windows.Media.Imaging;
using System.Windows;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{

    public class Window_edit_objectViewModel : INotifyPropertyChanged
    {

        /// <summary>
        /// Supplies the IsWhite theme choice, which the constructor reads once, and the CloseWindow
        /// call; every can-execute check here only tests that this reference is not null.
        /// </summary>
        private IWindowC _window;

        public event PropertyChangedEventHandler PropertyChanged;

        /* Observable properties */

        private BitmapImage _logo = (BitmapImage)System.Windows.Application.Current.Resources["LogoTopper"];

        /// <summary>
        /// This and the style fields below get their starting values in field initializers, which
        /// run before the constructor body, so Application.Current must already exist when the view
        /// model is created; the constructor may then replace them with light variants.
        /// </summary>
        public BitmapImage Logo
        {
            get { return _logo; }
            set { _logo = value;
                OnPropertyChanged("Logo");
            }
        }

        private System.Windows.Style _buttonsStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["MenuButtonStyle"];

        public System.Windows.Style ButtonsStyle
        {
            get { return _buttonsStyle; }
            set { _buttonsStyle = value;
                OnPropertyChanged("ButtonsStyle");
            }
        }

        private System.Windows.Style _rs_buttonsStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["rs_MenuButtonStyle"];

        public System.Windows.Style RS_ButtonsStyle
        {
            get { return _rs_buttonsStyle; }
            set { _rs_buttonsStyle = value;
                OnPropertyChanged("RS_ButtonsStyle");
            }
        }

        private System.Windows.Style _labelsStyle_2 = (System.Windows.Style)System.Windows.Application.Current.Resources["LabelStyle_2"];

        public System.Windows.Style LabelsStyle_2
        {
            get { return _labelsStyle_2; }
            set { _labelsStyle_2 = value;
                OnPropertyChanged("LabelsStyle_2");
            }
        }

        private System.Windows.Style _gridsStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["GridStyle"];

        public System.Windows.Style GridsStyle
        {
            get { return _gridsStyle; }
            set { _gridsStyle = value;
                OnPropertyChanged("GridsStyle");
            }
        }

        private System.Windows.Style _gridsStyle_2 = (System.Windows.Style)System.Windows.Application.Current.Resources["GridStyle_2"];

        public System.Windows.Style GridsStyle_2
        {
            get { return _gridsStyle_2; }
            set { _gridsStyle_2 = value;
                OnPropertyChanged("GridsStyle_2");
            }
        }

        private System.Windows.Style _bordersStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["BorderStyle_Light_3"];

        public System.Windows.Style BordersStyle
        {
            get { return _bordersStyle; }
            set { _bordersStyle = value;
                OnPropertyChanged("BordersStyle");
            }
        }

        private System.Windows.Style _textBoxesStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["TextBoxStyle"];

        public System.Windows.Style TextBoxesStyle
        {
            get { return _textBoxesStyle; }
            set { _textBoxesStyle = value;
                OnPropertyChanged("TextBoxesStyle");
            }
        }

        private System.Windows.Style _comboBoxesStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["rs_ComboBoxStyle"];

        public System.Windows.Style ComboBoxesStyle
        {
            get { return _comboBoxesStyle; }
            set { _comboBoxesStyle = value;
                OnPropertyChanged("ComboBoxesStyle");
            }
        }

        /// <summary>
        /// The constructor does not swap this style, so status text keeps it in both themes.
        /// </summary>
        private System.Windows.Style _statusLabelsStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["LabelStyle_Red"];

        public System.Windows.Style StatusLabelsStyle
        {
            get { return _statusLabelsStyle; }
            set { _statusLabelsStyle = value;
                OnPropertyChanged("StatusLabelsStyle");
            }
        }

        /* Command Property */

        public ICommand CloseThisWindowCommand { get; set; }

        public ICommand EditObjectCommand { get; set; }

        /// <summary>
        /// Runs on each change of the number text; see NumberTextChanged for how the text is
        /// cleaned and capped.
        /// </summary>
        public ICommand NumberTextChangedCommand { get; set; }

        public string ObjectName
        {
            get { return _objectName; }
            set
            {
                _objectName = value;

                OnPropertyChanged("ObjectName"); // This notifies WPF that the value was changed

            }
        }

        /// <summary>
        /// Holds the raw number text as typed; NumberTextChanged may rewrite it, which raises
        /// PropertyChanged again from inside that command.
        /// </summary>
        public string ObjectNumer
        {
            get { return _objectNumer; }
            set
            {
                _objectNumer = value;
                OnPropertyChanged("ObjectNumer"); // This notifies WPF that the value was changed

            }
        }

        public bool ObjectIsMy
        {
            get { return _objectIsMy; }
            set
            {
                _objectIsMy = value;
                OnPropertyChanged("ObjectIsMy"); // This notifies WPF that the value was changed

            }
        }

        public string LabelStatus
        {
            get { return _labelStatus; }
            set
            {
                _labelStatus = value;
                OnPropertyChanged("LabelStatus"); // This notifies WPF that the value was changed

            }
        }

        /// <summary>
        /// Carries the caret position back to the view after NumberTextChanged rewrites the number
        /// text.
        /// </summary>
        private int _caretIdx = 0;

        public int CaretIdx
        {
            get { return _caretIdx; }
            set
            {
                _caretIdx = value;
                OnPropertyChanged("CaretIdx"); // This notifies WPF that the value was changed

            }
        }

        private string _objectName = "";
        private string _objectNumer = "";
        private bool _objectIsMy = false;
        private string _labelStatus = "";
        /// <summary>
        /// Accepted_ObjectName, Accepted_ObjectNumer and Edit_object_flag are written only by
        /// EditObject and are plain fields, so setting them raises no PropertyChanged.
        /// </summary>
        public string Accepted_ObjectName;
        public string Accepted_ObjectNumer;
        public bool Edit_object_flag = false;
        /// <summary>
        /// Holds the count of digits kept by the last NumberTextChanged pass; each pass resets it
        /// to zero before copying it into CaretIdx.
        /// </summary>
        int idx = 0;

        /* Constructor */

        public Window_edit_objectViewModel(IWindowC Window)
        {
            _window = Window;
            CloseThisWindowCommand = new RelayCommand(CloseThisWindow, CanCloseThisWindow);
            EditObjectCommand = new RelayCommand(EditObject, CanEditObject);
            NumberTextChangedCommand = new RelayCommand(NumberTextChanged, CanNumberTextChanged);
            // In light mode each setter raises PropertyChanged, so bound controls switch to the
            // light resources; StatusLabelsStyle is not among them.
            if(_window.IsWhite)
            {
                Logo = (BitmapImage)System.Windows.Application.Current.Resources["LogoTransparent"];
                ButtonsStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["MenuButtonStyle_Light"];
                RS_ButtonsStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["rs_MenuButtonStyleLight"];
                LabelsStyle_2 = (System.Windows.Style)System.Windows.Application.Current.Resources["LabelStyle_Light"];
                GridsStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["GridStyle_Light"];
                GridsStyle_2 = (System.Windows.Style)System.Windows.Application.Current.Resources["GridStyle_Light_2"];
                BordersStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["BorderStyle_Light"];
                ComboBoxesStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["rs_ComboBoxStyle_Light"];
                TextBoxesStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["TextBoxStyle_Light"];
            }
        }

        /* Command functions */

        private void CloseThisWindow(object obj)
        {
            _window.CloseWindow();
        }

        private bool CanCloseThisWindow(object obj)
        {
            return (_window != null);
        }

        private void EditObject (object obj)
        {
            // The raw values are copied first, so when either field is empty the accepted fields
            // still hold exactly what was entered.
            Accepted_ObjectName = ObjectName;
            Accepted_ObjectNumer = ObjectNumer;

            String number;

            if (ObjectNumer != "" && ObjectName != "")
            {
                number = ObjectNumer;
                // Strips leading zeros but keeps the last character, so "00042" becomes "42" and
                // "000" becomes "0"; the length test stops the loop before the string is emptied.
                while (number[0] == '0' && number.Length != 1)
                {
                    number = number.Remove(0, 1);
                }

                Accepted_ObjectNumer = number;

                if (Accepted_ObjectNumer != "")
                {
                    // The upper bound here is 65535: "65535" sets the flag, while "65536" only
                    // sets the status text.
                    if (int.Parse(Accepted_ObjectNumer) <= 65535)
                    { 
                        Edit_object_flag = true;
                    }
                    else
                    {
                        LabelStatus = "Numer obiektu większy niż 65535";
                    }
                }
                else
                {
                    LabelStatus = "Brak danych obiektu";
                    Edit_object_flag = false;
                }
            }
            else
            {
                LabelStatus = "Brak danych obiektu";
                Edit_object_flag = false;
            }

        }

        private bool CanEditObject(object obj)
        {
            return (_window != null);
        }

        /// <summary>
        /// Rebuilds the text from ASCII digits only, because char.IsAsciiDigit rejects other
        /// Unicode digits. It then caps the value and moves the caret.
        /// </summary>
        private void NumberTextChanged(object obj)
        {
            idx = 0;
            bool had_forbidden_characters = false;
            StringBuilder sb = new StringBuilder();

            // Example: "1a2" keeps "12", idx becomes 2 and had_forbidden_characters becomes true, so
            // the property is rewritten.
            foreach (char c in ObjectNumer)
            {
                if (char.IsAsciiDigit(c))
                {
                    sb.Append(c);
                    idx++;
                }
                else
                    had_forbidden_characters = true;
            }

            // The text is written back only when a character was dropped, so text that was already
            // clean raises no extra notification.
            if (had_forbidden_characters)
            {
                ObjectNumer = sb.ToString();
            }

            // An empty result skips the range check and leaves the status text as it was.
            if(ObjectNumer.Length != 0)
            { 
                // UInt32 is wide enough for several typed digits; a longer run fails the parse and
                // is trimmed too. Only one digit is removed per pass, so "70000" is trimmed to
                // "7000".
                if(!UInt32.TryParse(ObjectNumer, out uint entered_number) || entered_number > 0xfffe)
                { 
                    LabelStatus = "Numer obiektu nie może być większy niż 65534";
                    ObjectNumer = ObjectNumer.Remove(ObjectNumer.Length-1, 1);
                }
                else
                { 
                    // Clearing the status here removes an earlier range message once the value is
                    // back in range.
                    LabelStatus = "";
                }
            }

            // The setter raises PropertyChanged on every assignment, so this pair sends two
            // notifications, and the last one carries idx.
            CaretIdx = 0;
            CaretIdx = idx;

        }

        private bool CanNumberTextChanged(object obj)
        {
            return (_window != null);
        }

        /// <summary>
        /// Called by every setter even when the value is unchanged; the null-conditional call does
        /// nothing when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); // conditional call |   
        }

    }
}
