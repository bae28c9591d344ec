/*
 * Code-behind for a requests window. The constructor copies the message and the colour flag into
 * backing fields and then creates its view model with a reference to the window. That view model
 * becomes the data context for the bindings, and the window can be dragged with the left mouse
 * button.
 */
using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using System.Windows;
using System.Windows.Input;

namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_requests.xaml
    /// </summary>
    public partial class Window_requests : Window, IWindowC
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
        /// The setter is public, but replacing the view model does not update DataContext, which
        /// keeps the instance set in the constructor.
        /// </summary>
        public Window_requestsViewModel ViewModel { get; set; }
        private string _messageToDisplay = string.Empty;
        private bool _isWhite = false;
        public Window_requests(string value, bool isWhite)
        {
            InitializeComponent();
            // Both values are set before the view model exists, so they are ready when it receives
            // the window.
            IsWhite = isWhite;
            MessageToDisplay = value;
            this.ViewModel = new Window_requestsViewModel(this);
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
