/*
 * Lets a view model close, hide, show, minimize or maximize its window.
 */
namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces
{
    public interface IWindowCmM
    {
        void CloseWindow();
        void HideWindow();
        void ShowWindow();
        void MinimizeWindow();
        void MaximizeWindow();
    }
}
