/*
 * Backs a three-button request dialog. It copies the text from the window's MessageToDisplay into
 * MSG_content, and Yes, No or Cancel stores 1, 0 or 2 in Answer and then closes the window through
 * IWindowC. Answer starts at 0, so until a button is pressed it reads the same as No. The logo and
 * styles start from resource keys, and the constructor replaces most of them with light variants
 * when IsWhite is set. Every setter raises PropertyChanged even when the value is unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using System.Windows.Media.Imaging;
using System.Windows;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    public class Window_requestsViewModel : INotifyPropertyChanged
    {

        /// <summary>
        /// Read in the constructor for the message and theme flag, and used by each command to
        /// close the window; it must be non-null when the constructor runs.
        /// </summary>
        private IWindowC _window;

        public event PropertyChangedEventHandler PropertyChanged;

        /* Observable properties */

        private BitmapImage _logo = (BitmapImage)System.Windows.Application.Current.Resources["LogoTopper"];

        /// <summary>
        /// Starting values here and in the style fields below come from application resources in
        /// field initializers, so Application.Current must exist before construction.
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

        private System.Windows.Style _textBoxesStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["TextBoxStyle_MsgBox"];

        /// <summary>
        /// Defaults to the message-box text box style, but light mode replaces it with the ordinary
        /// light text box style.
        /// </summary>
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

        private System.Windows.Style _statusLabelsStyle = (System.Windows.Style)System.Windows.Application.Current.Resources["LabelStyle_Red"];

        /// <summary>
        /// This style is left unchanged in light mode.
        /// </summary>
        public System.Windows.Style StatusLabelsStyle
        {
            get { return _statusLabelsStyle; }
            set { _statusLabelsStyle = value;
                OnPropertyChanged("StatusLabelsStyle");
            }
        }



        /* Command Property */

        public ICommand YesCommand { get; set; }

        public ICommand NoCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        /// <summary>
        /// Stores the pressed button's code; the value set last before closing is the one that
        /// remains.
        /// </summary>
        public byte Answer
        {
            get { return _answer; }
            set
            {
                _answer = value;
                OnPropertyChanged("Answer"); // This notifies WPF that the value was changed

            }
        }

        public string MSG_content
        {
            get { return _mSG_content; }
            set
            {
                _mSG_content = value;
                OnPropertyChanged("MSG_content"); // This notifies WPF that the value was changed

            }
        }

        private byte _answer = 0; //Oznaczenie przycisku: 0, 1, ...
        private string _mSG_content = String.Empty;

        /* Constructor */

        public Window_requestsViewModel(IWindowC window)
        {
            _window = window;
            // The message is copied once at construction, so later changes to MessageToDisplay do
            // not reach MSG_content.
            MSG_content = _window.MessageToDisplay;
            YesCommand = new RelayCommand(Yes, CanYes);
            NoCommand = new RelayCommand(No, CanNo);
            CancelCommand = new RelayCommand(Cancel, CanCancel);
            // Each assignment here raises PropertyChanged, so bound controls switch to the light
            // resources; StatusLabelsStyle keeps its default.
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

        private void Yes(object obj)
        {
            // Answer is set before CloseWindow so the choice is already stored when the window
            // closes.
            Answer = 1;
            _window.CloseWindow();
        }

        /// <summary>
        /// Like the other can-execute checks, this depends only on having a window reference.
        /// </summary>
        private bool CanYes(object obj)
        {
            return (_window != null);
        }

        private void No(object obj)
        {
            Answer = 0;
            _window.CloseWindow();
        }

        private bool CanNo(object obj)
        {
            return (_window != null);
        }

        private void Cancel(object obj)
        {
            // Cancel stores 2, a value distinct from Yes (1) and No (0).
            Answer = 2;
            _window.CloseWindow();
        }

        private bool CanCancel(object obj)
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
