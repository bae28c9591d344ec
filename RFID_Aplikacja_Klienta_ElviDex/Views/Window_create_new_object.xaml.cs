using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using RFID_Aplikacja_Klienta_ElviDex.Models;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;

namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_create_new_object.xaml
    /// </summary>
    public partial class Window_create_new_object : Window, IWindowC
    {
        public string MessageToDisplay
        {
            get; set;
        }
        public bool IsWhite
        {
            get; set;
        }

        public Window_create_new_objectViewModel ViewModel { get; private set; }

        /// <summary>
        /// IsWhite is set before the view model is built. The keyboard focus follows the view
        /// model's CurrentFocusKey, the name of TextBox_Name or TextBox_Object_code.
        /// </summary>
        public Window_create_new_object(bool isWhite, database _data_base, byte[] _masterKey)
        {
            InitializeComponent();
            IsWhite = isWhite;
            this.ViewModel = new Window_create_new_objectViewModel(this, _data_base, _masterKey);
            this.DataContext = ViewModel;
            ViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(ViewModel.CurrentFocusKey)) Focus_current_key();
            };
            this.Loaded += (sender, e) => Focus_current_key();
        }

        /// <summary>
        /// Deferred until the bindings have settled, so a box that a checkbox has just enabled can
        /// take the focus.
        /// </summary>
        private void Focus_current_key()
        {
            Dispatcher.BeginInvoke(new Action(() => (FindName(ViewModel.CurrentFocusKey) as IInputElement)?.Focus()), DispatcherPriority.Input);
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
