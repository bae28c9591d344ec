/*
 * Backs a license activation dialog in which the user enters a hex code in NIP and a password in
 * Haslo. Ok trims trailing whitespace from the code and checks that it is hexadecimal. It turns
 * the code into bytes, decrypts a master key from them with ManufacturerKeyGenerator, and asks the
 * same class whether that key is correct. On success it sets License_correct_flag and keeps the
 * trimmed NIP; a rejection or any exception clears both inputs, shows a message box owned by this
 * window and clears the flag. The constructor has no light-theme switch.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using System.Windows.Media.Imaging;
using System.Windows;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.Views;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public class Window_license_activationViewModel : INotifyPropertyChanged
    {

        /// <summary>
        /// Used by CloseThisWindow to close the dialog, and cast to a WPF Window in Ok so it can
        /// own the error message box.
        /// </summary>
        private IWindowC _window;

        public event PropertyChangedEventHandler PropertyChanged;

        /* Observable properties */

        private BitmapImage _logo = (BitmapImage)System.Windows.Application.Current.Resources["LogoTopper"];

        /// <summary>
        /// The logo and styles keep their resource defaults for the lifetime of this view model,
        /// because the constructor never replaces them.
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

        /* Command Property */

        public ICommand CloseThisWindowCommand { get; set; }

        public ICommand OkCommand { get; set; }


        public String NIP
        {
            get { return _nip; }
            set
            {
                _nip = value;
                OnPropertyChanged("NIP"); // This notifies WPF that the value was changed

            }
        }

        public String Haslo
        {
            get { return _haslo; }
            set
            {
                _haslo = value;
                OnPropertyChanged("Haslo"); // This notifies WPF that the value was changed

            }
        }

        /// <summary>
        /// Raises PropertyChanged on every set, including the false that the constructor writes.
        /// </summary>
        public bool License_correct_flag
        {
            get { return _license_correct_flag; }
            set
            {
                _license_correct_flag = value;
                OnPropertyChanged("License_correct_flag"); // This notifies WPF that the value was changed

            }
        }

        private string _nip = "";
        private string _haslo = "";
        private bool _license_correct_flag = false;

        /* Constructor */

        public Window_license_activationViewModel(IWindowC Window)
        {
            _window = Window;
            CloseThisWindowCommand = new RelayCommand(CloseThisWindow, CanCloseThisWindow);
            OkCommand = new RelayCommand(Ok, CanOk);
            // Sets the flag through the property rather than the field, so a notification is
            // raised even though the field already starts false.
            License_correct_flag = false;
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

        private void Ok (object obj)
        {
            // Any failure in parsing, decryption or the key check ends in the catch block, which
            // gives the same result as a wrong key.
            try
            {
                if (!Common_functions.IsHexadecimal(NIP.TrimEnd()))
                {
                    // This exception only carries non-hex input into the catch block below.
                    throw new Exception();
                }

                byte[] zakodowany_NIP = Common_functions.HexStringToBytes(NIP.TrimEnd());
                byte[] glowny_klucz = ManufacturerKeyGenerator.DecryptMasterKey(zakodowany_NIP);

                // Haslo takes no part in this check; only the bytes decoded from NIP are decrypted
                // and tested.
                if (ManufacturerKeyGenerator.IsMasterKeyCorrect(glowny_klucz))
                {
                    // Storing the trimmed text means NIP has no trailing whitespace after a
                    // successful check.
                    NIP = NIP.TrimEnd();
                    License_correct_flag = true;
                }
                else
                {
                    NIP = "";
                    Haslo = "";
                    // ShowDialog blocks until the message box closes, and the flag is cleared only
                    // after that. The cast needs the IWindowC object to be a WPF Window.
                    MsgBox msg = new MsgBox("Błędne hasło lub NIP.");
                    msg.Owner = (Window)_window;
                    msg.ShowDialog();

                    License_correct_flag = false;
                }
            }
            catch (Exception)
            {
                // This is the same reset as the else branch above, so malformed input and a wrong
                // key look the same to the user.
                NIP = "";
                Haslo = "";
                MsgBox msg = new MsgBox("Błędne hasło lub NIP.");
                msg.Owner = (Window)_window;
                msg.ShowDialog();

                License_correct_flag = false;
            }
        }

        private bool CanOk(object obj)
        {
            return (_window != null);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call does nothing when no handler is attached.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); // conditional call |   
        }

    }
}
