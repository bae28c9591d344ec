using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using RFID_Aplikacja_Klienta_ElviDex.ViewModels;
using RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces;

namespace RFID_Aplikacja_Klienta_ElviDex.Views
{
    /// <summary>
    /// Logika interakcji dla klasy MsgBox.xaml
    /// </summary>
    public partial class MsgBox : Window, IWindowC
    {
        public string MessageToDisplay
        {
            get; set;
        }
        public bool IsWhite
        {
            get; set;
        }

        public MsgBoxViewModel ViewModel { get; private set; }

        /// <summary>
        /// A message in the dark theme.
        /// </summary>
        public MsgBox(string _text_to_display) : this(_text_to_display, false)
        {
        }

        /// <summary>
        /// IsWhite and the text are stored before the view model is built, so its constructor can
        /// already read them.
        /// </summary>
        public MsgBox(string _text_to_display, bool isWhite)
        {
            InitializeComponent();
            IsWhite = isWhite;
            MessageToDisplay = _text_to_display;
            this.ViewModel = new MsgBoxViewModel(this);
            this.DataContext = ViewModel;
        }

        /// <summary>
        /// A message that closes itself after the given number of seconds, so a short notice does
        /// not wait for the user (e.g. 2 for a card read, 1 for a channel activation).
        /// </summary>
        public MsgBox(string _text_to_display, bool isWhite, int seconds) : this(_text_to_display, isWhite)
        {
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(seconds) };
            timer.Tick += (sender, e) => { timer.Stop(); this.Close(); };
            this.Closed += (sender, e) => timer.Stop();
            timer.Start();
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
