/*
 * Code-behind for a PIN prompt window. The constructor stores the colour flag and the message text
 * on the window, builds its view model from the window itself and the step action byte, and sets
 * that view model as the data context for bindings. ShowWindow opens it modally, unlike the other
 * windows here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;


namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_Pin_Demand.xaml
    /// </summary>
    public partial class Window_Pin_Demand : Window, IWindowC
    {
        public string MessageToDisplay
        {
            get; set;
        }
        public bool IsWhite { 
            get { 
                return _isWhite; 
            } 
            set { 
                _isWhite = value; 
            } 
        }

        private bool _isWhite = false;

        public Window_Pin_DemandViewModel ViewModel { get; private set; }
        public Window_Pin_Demand(bool isWhite, string _text_to_display, byte second_step_action)
        {
            InitializeComponent();
            // Both values are set before the view model is created, so they are already in place
            // when its constructor receives the window.
            IsWhite = isWhite;
            MessageToDisplay = _text_to_display;
            this.ViewModel = new Window_Pin_DemandViewModel(this, second_step_action);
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
            // ShowDialog blocks the calling code until this window closes.
            this.ShowDialog();
        }
    }
}
