/*
 * Code-behind for a window that asks for a card to be read. The constructor stores the message and
 * the colour flag in backing fields, creates the view model with the window itself, and binds that
 * view model as the data context. ShowWindow opens the window modelessly, so the caller goes on at
 * once.
 */
using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using System.Windows;
using System.Windows.Input;

namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_request_reading_card.xaml
    /// </summary>
    public partial class Window_request_reading_card : Window, IWindowC
    {
        public string MessageToDisplay 
        { 
            get { 
                return _messageToDisplay; 
            } 
            set { 
                _messageToDisplay = value; 
            } 
        }
        public bool IsWhite { 
            get { 
                return _isWhite; 
            } 
            set { 
                _isWhite = value; 
            } 
        }
        public Window_request_reading_cardViewModel ViewModel { get; private set; }
        /// <summary>
        /// Starts as an empty string, so the message never reads as null unless a caller assigns
        /// null.
        /// </summary>
        private string _messageToDisplay = string.Empty;
        private bool _isWhite = false;

        public Window_request_reading_card(string value, bool isWhite)
        {
            InitializeComponent();
            // Both values are stored before the view model is built, so its constructor can
            // already read them from the window.
            IsWhite = isWhite;
            MessageToDisplay = value;
            this.ViewModel = new Window_request_reading_cardViewModel(this);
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
