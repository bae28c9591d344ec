using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

namespace RFID_Aplikacja_Klienta_ElviDex.Tests
{
    /// <summary>
    /// Points the application data folder at a folder of the test run's own, before any test runs.
    /// Tests that use its files share the collection below, so they do not run at the same time.
    /// </summary>
    public static class AppDataFolder
    {
        public static string Path { get; private set; }

        [ModuleInitializer]
        internal static void Init()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rfid-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path);
            Environment.SetEnvironmentVariable("APPDATA", Path);
        }

        public static string File(string name) =>
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"BRIRAZO\Smart_UHF_ID\" + name);
    }

    [CollectionDefinition("AppData", DisableParallelization = true)]
    public class AppDataCollection { }
}
