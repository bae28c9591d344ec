using Microsoft.Win32;
using System;
using System.IO;
using System.Runtime.InteropServices;

public class ApplicationCheck
{
    // Method to check if the app was installed by its DisplayName
    public static bool IsAppInstalledByDisplayName(string displayName)
    {
        // Only the 32-bit view of the uninstall list is read, so a companion registered solely
        // under the 64-bit Uninstall key is not found here.
        string root = "SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

        // Check if the OS is Windows
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            using (RegistryKey uninstallKey = Registry.LocalMachine.OpenSubKey(root))
            {
                if (uninstallKey != null)
                {
                    // Iterate through all uninstall keys
                    foreach (string subKeyName in uninstallKey.GetSubKeyNames())
                    {
                        using (RegistryKey appKey = uninstallKey.OpenSubKey(subKeyName))
                        {
                            if (appKey != null)
                            {
                                // Check for DisplayName
                                string appDisplayName = appKey.GetValue("DisplayName") as string;
                                // Only an exact display name match counts, ignoring case; a
                                // missing or non-string DisplayName is skipped.
                                if (appDisplayName != null && appDisplayName.Equals(displayName, StringComparison.OrdinalIgnoreCase))
                                {
                                    return true; // Application matches the display name
                                }
                            }
                        }
                    }
                }
            }
        }

        // Also returned on non-Windows platforms or when the key cannot be opened, which leads to
        // the database being deleted.
        return false; // Application not found
    }

    // Deletes the file if it exists, ignoring any errors
    public static void RemoveFile(string theFile)
    {
        // Errors such as a locked file or denied access are swallowed so the uninstall never fails
        // on cleanup.
        try
        {
            if (File.Exists(theFile))
            {
                File.Delete(theFile);
            }
        }
        catch
        {
        }
    }

    public static void Main()
    {
        // The lookup runs before any deletion so the database is kept whenever the companion
        // application, which shares the working database, is still listed.
        bool secondAppInstalled = IsAppInstalledByDisplayName("UHF_TAG Administrator");

        string specialFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        // Use Path.Combine to safely combine paths
        string xmlLicFile = Path.Combine(specialFolderPath, @"BRIRAZO\Smart_UHF_ID\Lic.xml");
        string xmlDatabaseFile = Path.Combine(specialFolderPath, @"BRIRAZO\Smart_UHF_ID\Working_DataBase.xml");

        // Always remove the licence file
        RemoveFile(xmlLicFile);

        // If the second application is not installed, remove the database as well
        if (!secondAppInstalled)
        {
            RemoveFile(xmlDatabaseFile); // Remove the file when the second application is not installed
        }
    }
}
