using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace RFID_Aplikacja_Klienta_ElviDex.Tests
{
    /// <summary>
    /// A pseudo-terminal pair made by socat: the app's driver opens AppPort, a device stand-in
    /// opens DevicePort.
    /// </summary>
    public sealed class PtyPair : IDisposable
    {
        private readonly Process _socat;

        public string AppPort { get; }

        public string DevicePort { get; }

        public PtyPair()
        {
            string folder = Path.Combine(Path.GetTempPath(), "rfid-pty-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            AppPort = Path.Combine(folder, "app");
            DevicePort = Path.Combine(folder, "device");
            _socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={AppPort} pty,raw,echo=0,link={DevicePort}") { UseShellExecute = false });
            for (int i = 0; i < 200 && !(File.Exists(AppPort) && File.Exists(DevicePort)); i++)
            {
                Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            try { _socat.Kill(); _socat.WaitForExit(); } catch { }
        }
    }

    /// <summary>
    /// The drivers read the port list from the process's environment, so their tests run one at a time.
    /// </summary>
    [CollectionDefinition("SerialPorts", DisableParallelization = true)]
    public class SerialPortsCollection { }
}
