using System.Windows;
using System.Windows.Input;

using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;

namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_edit_object.xaml
    /// </summary>
    public partial class Window_edit_object : Window, IWindowC
    {
        public string MessageToDisplay
        {
            get; set;
        }
        public bool IsWhite
        {
            get; set;
        }

        public Window_edit_objectViewModel ViewModel { get; private set; }

        /// <summary>
        /// IsWhite is set before the view model is built; the caller fills the name, number and
        /// ObjectIsMy through ViewModel before showing the window.
        /// </summary>
        public Window_edit_object(bool isWhite)
        {
            InitializeComponent();
            IsWhite = isWhite;
            this.ViewModel = new Window_edit_objectViewModel(this);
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
