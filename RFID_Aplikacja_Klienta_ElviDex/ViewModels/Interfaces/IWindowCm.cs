/*
 * Minimal contract for a view model to close or minimize a window.
 */
namespace RFID_Aplikacja_Klienta_ElviDex.ViewModels.Interfaces
{
    public interface IWindowCm
    {
        void CloseWindow();
        void MinimizeWindow();
    }
}
