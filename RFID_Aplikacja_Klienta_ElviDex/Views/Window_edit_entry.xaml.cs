using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;

namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_edit_entry.xaml
    /// </summary>
    public partial class Window_edit_entry : Window, IWindowC
    {
        public string MessageToDisplay
        {
            get; set;
        }
        public bool IsWhite
        {
            get; set;
        }

        public Window_edit_entryViewModel ViewModel { get; private set; }

        /// <summary>
        /// IsWhite is set before the view model is built; entries are the gate numbers offered in the
        /// combo box (none for the window made at the start).
        /// </summary>
        public Window_edit_entry(bool isWhite, ObservableCollection<int> entries)
        {
            InitializeComponent();
            IsWhite = isWhite;
            this.ViewModel = new Window_edit_entryViewModel(this, entries);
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
