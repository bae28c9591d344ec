/*
 * Code-behind for a window that shows details about one selected object. The constructor forwards
 * the XML document, the name, the number, the date text and the date value, together with the
 * window itself, to its view model. It then binds that view model as the data context. Date_string
 * and Date are public properties of the window, but the constructor only passes those values on
 * and never assigns them here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;


namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy Window_selected_object_more_info.xaml
    /// </summary>
    public partial class Window_selected_object_more_info : Window, IWindowC
    {
        public string MessageToDisplay
        {
            get;
            set;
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

        public Window_selected_object_more_infoViewModel ViewModel { get; set; }
        public string Date_string { get; set; }
        public DateTime Date { get; set; }
        private bool _isWhite = false;
        public Window_selected_object_more_info(XDocument _xmlFile, bool isWhite, string _name, string _number, string _date_string, DateTime _date)
        {
            InitializeComponent();
            // The flag is stored before the view model is created, so its constructor sees the
            // final value.
            IsWhite = isWhite;
            ViewModel = new Window_selected_object_more_infoViewModel(this, _xmlFile, _name, _number, _date_string, _date);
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
            // Show is modeless, so the caller continues at once while this window stays open.
            this.Show();
        }
    }
}
