/*
 * Code-behind for an object selection window built from an XML document and a key byte array. It
 * passes both, together with the window itself, to its view model and binds that view model as the
 * data context. It takes no message text, so MessageToDisplay stays null unless something outside
 * sets it.
 */
using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;

namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_select_object.xaml
    /// </summary>
    public partial class Window_select_object : Window, IWindowC
    {
        public string MessageToDisplay
        {
            get; set;
        }

        public bool IsWhite
        {
            get
            {
                return _isWhite;
            }
            set
            {
                _isWhite = value;
            }
        }

        /// <summary>
        /// Assigning a new view model through this public setter does not change DataContext, which
        /// still holds the instance created in the constructor.
        /// </summary>
        public Window_select_objectViewModel ViewModel { get; set; }
        private bool _isWhite = false;

        public Window_select_object(XDocument file, bool isWhite, byte[] _masterKey)
        {
            InitializeComponent();
            IsWhite = isWhite;

            ViewModel = new Window_select_objectViewModel(this, file, _masterKey);
            this.DataContext = ViewModel;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        public void CloseWindow()
        {
            this.Close();
        }

        public void HideWindow()
        {
            this.Hide();
        }

        public void ShowWindow()
        {
            this.Show();
        }
    }
}
