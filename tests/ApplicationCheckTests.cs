/*
 * Checks that ApplicationCheck.Main deletes the licence file and the working database, and that
 * running it again with both gone does not throw.
 */
using System.IO;
using Xunit;

namespace RFID_Aplikacja_Klienta_ElviDex.Tests
{
    [Collection("AppData")]
    public class ApplicationCheckTests
    {
        [Fact]
        public void Main_RemovesLicenceAndDatabase_WhenCompanionIsNotInstalled()
        {
            string lic = AppDataFolder.File("Lic.xml");
            string db = AppDataFolder.File("Working_DataBase.xml");
            // Init creates only the root folder, so the subfolder in the file path is made here.
            Directory.CreateDirectory(Path.GetDirectoryName(lic));
            File.WriteAllText(lic, "<Record/>");
            File.WriteAllText(db, "<BazaDanych/>");

            ApplicationCheck.Main();

            Assert.False(File.Exists(lic));
            Assert.False(File.Exists(db));
            ApplicationCheck.Main(); // neither file present: no error
        }
    }
}
