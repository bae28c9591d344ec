using System.Windows;

namespace RFID_Aplikacja_Klienta_ElviDex
{
    /// <summary>
    /// The start: opens MainWindow, whose constructor builds its MainViewModel. The view model
    /// shows the window itself, or hides it and shows the licence activation window instead, so
    /// nothing here calls Show.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MainWindow = new Views.MainWindow();
        }
    }
}
