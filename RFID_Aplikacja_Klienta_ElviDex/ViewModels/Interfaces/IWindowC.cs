/*
 * Lets a view model close, hide or show a window and hold message text.
 */
namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces
{
    public interface IWindowC
    {
        string MessageToDisplay { get; set; }
        void CloseWindow();
        void HideWindow();
        void ShowWindow();
        bool IsWhite { get; set; }
    }
}
