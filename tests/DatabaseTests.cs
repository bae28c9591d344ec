/*
 * Exercises the database class against XML files in the test run's own application data folder.
 * Each case starts from New_database, which removes any backup file and creates a fresh working
 * file, so no state carries over between cases. Own keys come from Generate_SingleKey with MKey,
 * and Foreign is a fixed key that the tests treat as not own.
 */
using System.IO;
using System.Linq;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using Xunit;

namespace RFID_Aplikacja_Klienta_ElviDex.Tests
{
    [Collection("AppData")]
    public class DatabaseTests
    {
        static readonly byte[] MKey = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
        const string Foreign = "0700AABBCCDDEEFF0011223344556677";

        static database New_database()
        {
            File.Delete(AppDataFolder.File("Backup_DataBase.xml"));
            database db = new database();
            db.Create_database(AppDataFolder.File("Working_DataBase.xml"));
            return db;
        }

        /// <summary>
        /// Hex text of the 16-byte own key for a site number, in the form the database stores.
        /// </summary>
        static string Own(ushort number)
        {
            byte[] key = Rfid_tag.Generate_SingleKey(MKey, number);
            return Common_functions.ByteArrayToHexString(key, 16);
        }

        [Fact]
        public void SitesAndGates_AddedEditedRemoved_ComeBackFromTheSavedFile()
        {
            database db = New_database();
            db.Add_object("3", Own(3), "Brama");
            db.Add_object("7", Foreign, "Obcy");
            Object_item site = db.Load_objects_from_database_file(MKey, true).First(x => x.Number == 3);
            db.Add_entry(site, 0, "Wjazd A");
            db.Add_Entry_Description(site, 0, "Opis A");
            db.Add_entry(site, 5, "Wjazd B");
            // As Object_edit does it: number, name, then the own key for the new number.
            db.Edit_object_Number(site, 4);
            db.Edit_object_Name(site, "Brama 2");
            db.Edit_object_Key(4, Own(4));
            db.Remove_object(new Object_item() { Number = 7, ObjectKey = Foreign });

            // A second instance loaded from the saved file, so the asserts check what was written
            // and not what is in memory.
            database again = new database();
            again.Load_database(db.g_database_file_name);
            Object_item back = Assert.Single(again.Load_objects_from_database_file(MKey, true));
            Assert.Equal((4, "Brama 2", Own(4)), (back.Number, back.Name, back.ObjectKey));
            var gates = again.Get_Entry_List_For_Object(back).Select(x => (x.Number, x.Name, x.Description));
            // Gates come back in the order they were added, and a gate without a description reads
            // as an empty string.
            Assert.Equal(new[] { ((ushort)0, "Wjazd A", "Opis A"), ((ushort)5, "Wjazd B", "") }, gates);
        }

        [Fact]
        public void Objects_ColouredByOwnKeyAndTheme_FoundByKey()
        {
            database db = New_database();
            db.Add_object("3", Own(3), "Nasz");
            db.Add_object("7", Foreign, "Obcy");
            // The own key gives 2 with the theme flag true and 1 with it false; the foreign key
            // gives 0 either way.
            Assert.Equal(new[] { 2, 0 }, db.Load_objects_from_database_file(MKey, true).Select(x => x.ColorSubtitle));
            Assert.Equal(new[] { 1, 0 }, db.Load_objects_from_database_file(MKey, false).Select(x => x.ColorSubtitle));

            // Hex case does not matter, and an own key is found even for a site number the
            // database lacks; a key that differs from Foreign only in its first two bytes is not
            // found.
            Assert.True(db.Find_object(Common_functions.HexStringToBytes(Foreign.ToLower()), MKey));
            Assert.True(db.Find_object(Rfid_tag.Generate_SingleKey(MKey, 9), MKey)); // own key, not in the database
            Assert.False(db.Find_object(Common_functions.HexStringToBytes("0800AABBCCDDEEFF0011223344556677"), MKey));
        }

        [Fact]
        public void Entries_OfUnknownOrNoSite_AreEmpty()
        {
            database db = New_database();
            db.Add_object("7", Foreign, "Obcy");
            Assert.Empty(db.Get_Entry_List_For_Object(null));
            // Site 7 exists but under the foreign key, so the same number with another key yields
            // no gates.
            Assert.Empty(db.Get_Entry_List_For_Object(new Object_item() { Number = 7, ObjectKey = Own(7) }));
        }

        [Fact]
        public void Backup_MadeOnceThenRefreshed_NothingWithoutADatabase()
        {
            database none = new database();
            File.Delete(AppDataFolder.File("Backup_DataBase.xml"));
            // Without a loaded database neither call writes a backup file.
            none.Make_Backup_File();
            none.Save_Backup_Base();
            Assert.False(none.Check_Backup_Exists());

            database db = New_database();
            db.Add_object("7", Foreign, "Obcy");
            Assert.False(db.Check_Backup_Exists());
            db.Make_Backup_File();
            Assert.True(db.Check_Backup_Exists());
            db.Add_object("3", Own(3), "Nasz");
            // Refreshes the backup with site 3, added after the backup was made, keeping the order
            // 7 then 3.
            db.Save_Backup_Base();

            database backup = new database();
            backup.Load_database(AppDataFolder.File("Backup_DataBase.xml"));
            Assert.Equal(new ushort[] { 7, 3 }, backup.Load_objects_from_database_file(MKey, true).Select(x => x.Number));
        }
    }
}
