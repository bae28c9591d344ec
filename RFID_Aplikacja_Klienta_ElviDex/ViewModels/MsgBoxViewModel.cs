/*
 * Fills a themed message box from an IWindowC. The constructor reads the window's message text and
 * theme flag once, sizes the text area and the window from the text length, and swaps in light
 * images and styles when needed. Each property raises PropertyChanged so bound controls pick up
 * new values. Both commands end in the window's CloseWindow, so the window object must stay valid
 * while the box is open.
 */
using RFID_Aplikacja_Klienta_ElviDex.Commands;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels
{
    /// <summary>
    /// View model for the themed message box. It takes the message text and the light or dark theme
    /// from the owning window.
    /// </summary>
    public class MsgBoxViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set only by the constructor and never checked for null, so a null Window throws when
        /// MessageToDisplay is read.
        /// </summary>
        private IWindowC _window;

        #region Zmienne (private)
        //////////////////////////////////////////////////////////////////////////////////////////////////
        // private                                                                                     ///
        //////////////////////////////////////////////////////////////////////////////////////////////////
        private string _mSG_content = string.Empty;
        /// <summary>
        /// Holds whole numbers only, because the constructor assigns it through an int cast.
        /// </summary>
        private double _mSG_width = 0;
        private double _mSG_window_width = 0;
        /// <summary>
        /// These fields start with the default theme resources. The constructor swaps them for the
        /// light set when the window is white.
        /// </summary>
        private BitmapImage _logo = (BitmapImage)Application.Current.Resources["LogoTopper"];
        /// <summary>
        /// Field initialisers run before the constructor body, so Application.Current must already
        /// exist when this class is built.
        /// </summary>
        private Style _buttonsStyle = (Style)Application.Current.Resources["MenuButtonStyle"];
        private Style _labelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_2"];
        private Style _gridsStyle = (Style)Application.Current.Resources["GridStyle"];
        private Style _gridsStyle_2 = (Style)Application.Current.Resources["GridStyle_2"];
        private Style _bordersStyle = (Style)Application.Current.Resources["BorderStyle_Light_3"];
        private Style _textBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle_MsgBox"];
        #endregion Zmienne (private)
        #region Zmienne (public)
        //////////////////////////////////////////////////////////////////////////////////////////////////
        // public                                                                                      ///
        //////////////////////////////////////////////////////////////////////////////////////////////////
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// No setter compares old and new values, so every assignment raises PropertyChanged,
        /// including the light-theme swaps in the constructor.
        /// </summary>
        public BitmapImage Logo { get => _logo; set { _logo = value; OnPropertyChanged("Logo"); } }
        public Style ButtonsStyle { get => _buttonsStyle; set { _buttonsStyle = value; OnPropertyChanged("ButtonsStyle"); } }
        public Style LabelsStyle_2 { get => _labelsStyle_2; set { _labelsStyle_2 = value; OnPropertyChanged("LabelsStyle_2"); } }
        public Style GridsStyle { get => _gridsStyle; set { _gridsStyle = value; OnPropertyChanged("GridsStyle"); } }
        public Style GridsStyle_2 { get => _gridsStyle_2; set { _gridsStyle_2 = value; OnPropertyChanged("GridsStyle_2"); } }
        public Style BordersStyle { get => _bordersStyle; set { _bordersStyle = value; OnPropertyChanged("BordersStyle"); } }
        public Style TextBoxesStyle { get => _textBoxesStyle; set { _textBoxesStyle = value; OnPropertyChanged("TextBoxesStyle"); } }
        /// <summary>
        /// Both commands are created once in the constructor; the public setters let a caller
        /// replace them afterwards.
        /// </summary>
        public ICommand CloseThisWindowCommand { get; set; }
        public ICommand OkCommand { get; set; }
        public string MSG_content
        {
            get { return _mSG_content; }
            set
            {
                _mSG_content = value;
                // The name passed must match the property name exactly, or bindings to it will not
                // refresh.
                OnPropertyChanged("MSG_content");
            }
        }

        public double MSG_width
        {
            get { return _mSG_width; }
            set
            {
                _mSG_width = value;
                OnPropertyChanged("MSG_width");
            }
        }

        public double MSG_window_width
        {
            get { return _mSG_window_width; }
            set
            {
                _mSG_window_width = value;
                OnPropertyChanged("MSG_window_width");
            }
        }
        #endregion Zmienne (public)

        #region Constructor
        //////////////////////////////////////////////////////////////////////////////////////////////////
        // Constructor                                                                                 ///
        //////////////////////////////////////////////////////////////////////////////////////////////////
        public MsgBoxViewModel(IWindowC Window)
        {
            _window = Window;

            // Each can-execute delegate returns true, so both buttons stay enabled for the whole
            // life of the box.
            CloseThisWindowCommand = new RelayCommand(CloseThisWindow, CanCloseThisWindow);
            OkCommand = new RelayCommand(Ok, CanOk);

            // The message must not be null, because its Length feeds the width below. The int cast
            // truncates: 7 characters give 45.5, which is stored as 45, so the window is 65.
            MSG_content = _window.MessageToDisplay;
            // Width is estimated at 6.5 units per character, with no wrapping. For example, 40
            // characters give 260, and the window is 280 with the 20 margin.
            MSG_width = (int)(MSG_content.Length * 6.5);
            // 20 is the margin around the text inside the window.
            MSG_window_width = MSG_width + 20;

            // Only the light theme is swapped in. Otherwise the defaults set in the field
            // initialisers stay.
            if (_window.IsWhite)
            {
                // The resource lookups use the same keys each time, so every light-theme box gets
                // identical shared Style objects.
                Logo = (BitmapImage)Application.Current.Resources["LogoTransparent"];
                ButtonsStyle = (Style)Application.Current.Resources["MenuButtonStyle_Light"];
                LabelsStyle_2 = (Style)Application.Current.Resources["LabelStyle_Light"];
                GridsStyle = (Style)Application.Current.Resources["GridStyle_Light"];
                GridsStyle_2 = (Style)Application.Current.Resources["GridStyle_Light_2"];
                BordersStyle = (Style)Application.Current.Resources["BorderStyle_Light"];
                TextBoxesStyle = (Style)Application.Current.Resources["TextBoxStyle_Light_MsgBox"];
            }
        }
        #endregion Constructor

        #region Task_to_do
        /// <summary>
        /// The parameter is ignored. Closing depends only on the window passed to the constructor.
        /// </summary>
        private void CloseThisWindow(object obj)
        {
            _window.CloseWindow();
        }

        private bool CanCloseThisWindow(object obj)
        {
            return true;
        }

        /// <summary>
        /// The null-conditional call makes a change with no subscribers a no-op instead of
        /// throwing.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// OK and Close both just close the window. The message box returns no result.
        /// </summary>
        private void Ok(object obj)
        {
            // Ok does the same as CloseThisWindow, so callers cannot tell which button was used.
            _window.CloseWindow();
        }

        private bool CanOk(object obj)
        {
            return true;
        }
        #endregion Task_to_do
    }
}
