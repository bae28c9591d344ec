using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;

namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_add_new_entry.xaml
    /// </summary>
    public partial class Window_add_new_entry : Window, IWindowC
    {
        public string MessageToDisplay
        {
            get; set;
        }
        public bool IsWhite
        {
            get; set;
        }

        public Window_add_new_entryViewModel ViewModel { get; private set; }

        /// <summary>
        /// IsWhite is set before the view model is built; availible_entries are the free gate numbers
        /// offered in the combo box. Label_status is also written by the caller.
        /// </summary>
        public Window_add_new_entry(bool isWhite, ObservableCollection<int> availible_entries)
        {
            InitializeComponent();
            IsWhite = isWhite;
            this.ViewModel = new Window_add_new_entryViewModel(this, availible_entries);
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
