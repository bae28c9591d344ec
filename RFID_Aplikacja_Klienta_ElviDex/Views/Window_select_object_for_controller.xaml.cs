/*
 * Code-behind for a window that selects objects for a controller. It hands the XML document, the
 * key bytes, a flag and the caller's collection of chosen entries to its view model, then binds
 * that view model as the data context. The collection is passed by ref through both constructors,
 * so if the view model constructor assigns that parameter, the caller's variable is replaced.
 */
using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Collections.ObjectModel;
using System.Windows.Controls;


namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_select_object_for_controller.xaml
    /// </summary>
    public partial class Window_select_object_for_controller : Window, IWindowC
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
        public Window_select_object_for_controllerViewModel ViewModel { get; set; }
        private bool _isWhite = false;

        public Window_select_object_for_controller(XDocument file, ref ObservableCollection<Selected_object_entry_item> choosen_objects, bool isWhite, byte[] _masterKey, bool aorb)
        {
            InitializeComponent();
            IsWhite = isWhite;
            
            // The view model takes the key before the document, which is the reverse of this
            // constructor's parameter order.
            ViewModel = new Window_select_object_for_controllerViewModel(this, _masterKey, file, ref choosen_objects, aorb);
            this.DataContext = ViewModel;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException when the left button is not pressed; the
            // empty catch discards that and any other exception, so this handler never throws.
            try
            {
                this.DragMove();
            }
            catch
            {
            }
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
