/*
 * Code-behind for a license activation window. It creates its view model with a reference to the
 * window, binds that view model as the data context, and lets the user drag the window. Closing it
 * through CloseWindow ends the whole application, not just this window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels;


namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_license_activation.xaml
    /// </summary>
    public partial class Window_license_activation : Window, IWindowC
    {
        public string MessageToDisplay
        {
            get; set;
        }
        public bool IsWhite
        { 
            // Nothing in this class assigns it, so it stays false unless a caller sets it.
            get; set;
        }

        public Window_license_activationViewModel ViewModel { get; private set; }
        public Window_license_activation()
        {
            InitializeComponent();
            ViewModel = new Window_license_activationViewModel(this);
            this.DataContext = ViewModel;
        }


        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        public void CloseWindow()
        {
            // Shutdown stops the application, so every other open window closes as well.
            Application.Current.Shutdown();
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
