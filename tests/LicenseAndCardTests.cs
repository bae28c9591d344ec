/*
 * Covers licence-key checks and card handling. LicenseTests pass bad keys both through the
 * activation steps and through a Lic.xml written by hand, and they join the AppData collection
 * because of that file. CardTests work in memory only: Burn writes an image with a fixed TID,
 * expiry and description onto a tag, and Database builds the XML tree without a file. Analyse_card
 * and the card checks can then be traced against chosen sites.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RFID_Aplikacja_Klienta_ElviDex.Models;
using Xunit;

namespace RFID_Aplikacja_Klienta_ElviDex.Tests
{
    [Collection("AppData")]
    public class LicenseTests
    {
        /// <summary>The steps of Window_license_activationViewModel.Ok; any exception refuses.</summary>
        static bool Activation_accepts(string nip)
        {
            try
            {
                // Trailing whitespace is trimmed before the hex check and again before decoding.
                if (!Common_functions.IsHexadecimal(nip.TrimEnd())) throw new Exception();
                return ManufacturerKeyGenerator.IsMasterKeyCorrect(ManufacturerKeyGenerator.DecryptMasterKey(Common_functions.HexStringToBytes(nip.TrimEnd())));
            }
            catch (Exception) { return false; }
        }

        [Theory]
        [InlineData("12345XYZ")]                          // not hex
        [InlineData("0123456789ABCDEF")]                  // hex, wrong length
        [InlineData("00112233445566778899AABBCCDDEEFF")]  // one block, wrong key
        public void BadKey_RefusedByActivationAndByTheLicenceFile(string key)
        {
            Assert.False(Activation_accepts(key));
            string lic = AppDataFolder.File("Lic.xml");
            // A licence file holding a bad key still counts as present but not as correct.
            new XDocument(new XElement("Record", new XElement("MasterKey", key), new XElement("Theme", "Dark"))).Save(lic);
            Assert.True(License.License_is_exists());
            Assert.False(License.License_is_correct());
            File.Delete(lic);
            Assert.False(License.License_is_exists());
        }

        [Fact]
        public void MasterKey_NeedsTenDigitsAndTheirChecksum()
        {
            Assert.False(ManufacturerKeyGenerator.IsMasterKeyCorrect(new byte[14]));
            Assert.False(ManufacturerKeyGenerator.IsMasterKeyCorrect(new byte[10]));
        }
    }

    public class CardTests
    {
        static readonly byte[] MKey = { 9, 8, 7, 6, 5, 4, 3, 2, 1 };
        const string Foreign = "2A01AABBCCDDEEFF0011223344556677";

        [Fact]
        public void SingleKey_OwnRecognised_ForeignNot_NumberInTheFirstTwoBytes()
        {
            // Site number 0x012A lands in the first two bytes low byte first, 2A then 01, and the
            // key's hex reads back as "012A".
            byte[] own = Rfid_tag.Generate_SingleKey(MKey, 0x012A);
            Assert.Equal(new byte[] { 0x2A, 0x01 }, own.Take(2));
            Assert.Equal(16, own.Length);
            Assert.Equal("012A", Rfid_tag.Rfid_get_object_number_from_object_key(Common_functions.ByteArrayToHexString(own, 16)));
            Assert.True(Rfid_tag.Is_My_SingleKey(MKey, own));
            // A key counts as own only against the master key it was made from; a foreign key or
            // an empty one does not.
            Assert.False(Rfid_tag.Is_My_SingleKey(new byte[] { 1, 2, 3 }, own));
            Assert.False(Rfid_tag.Is_My_SingleKey(MKey, Common_functions.HexStringToBytes(Foreign)));
            Assert.False(Rfid_tag.Is_My_SingleKey(MKey, new byte[0]));
            // Keys of neighbouring numbers differ beyond the number bytes as well.
            Assert.NotEqual(own.Skip(2), Rfid_tag.Generate_SingleKey(MKey, 0x012B).Skip(2));
        }

        static Rfid_tag Burn(params (Object_item site, string gate)[] codes)
        {
            RFID_tagToBurn_image image = new RFID_tagToBurn_image();
            // TID bytes 40 to 51, fixed so that changing one of them breaks the backup check.
            Rfid_tag tag = new Rfid_tag() { Tid = Enumerable.Range(40, 12).Select(x => (byte)x).ToArray() };
            image.SetExpiryDate(new DateTime(2026, 3, 1, 12, 45, 0));
            image.SetObjectEntryCodes(new ObservableCollection<Selected_object_entry_item>(codes.Select(c => new Selected_object_entry_item() { Object_item = c.site, Entry_number = c.gate })), tag.Tid);
            image.SetDescription("Jan Kowalski");
            tag.Set_image(image);
            return tag;
        }

        static database Database(params Object_item[] sites)
        {
            // Sites are written as Obiekt elements with Numer, Klucz, Nazwa and an empty Wjazdy,
            // with no file behind the database.
            database db = new database() { g_database = new XDocument(new XElement("BazaDanych", new XElement("Obiekty"))) };
            foreach (Object_item o in sites)
                db.g_database.Root.Element("Obiekty").Add(new XElement("Obiekt", new XElement("Numer", o.Number), new XElement("Klucz", o.ObjectKey), new XElement("Nazwa", o.Name), new XElement("Wjazdy")));
            return db;
        }

        [Fact]
        public void BurntImage_AnalysedBack_KnownOnlyAgainstItsSites()
        {
            Object_item own = new Object_item() { Number = 5, Name = "Nasz", ObjectKey = Common_functions.ByteArrayToHexString(Rfid_tag.Generate_SingleKey(MKey, 5), 16) };
            Object_item foreign = new Object_item() { Number = 0x012A, Name = "Obcy", ObjectKey = Foreign };
            Rfid_tag tag = Burn((own, "3"), (foreign, "200"));

            var (numbers, entries, keys, epc) = Rfid_tag.Analyse_card(tag, MKey, Database(foreign, own));
            // Eight slots; unused ones hold 65535 as the number and null as the key.
            Assert.Equal(new ushort[] { 5, 0x012A, 65535, 65535, 65535, 65535, 65535, 65535 }, numbers);
            Assert.Equal(new byte[] { 3, 200 }, entries.Take(2));
            Assert.Equal(new[] { own.ObjectKey, Foreign, null, null, null, null, null, null }, keys);
            // The first three EPC bytes, low byte first, count quarter hours from the base date:
            // to the expiry that is 790 days and 12:45, so 790 × 96 + 51 = 75891 = 0x012873,
            // stored as 0x73, 0x28, 0x01.
            DateTime expiry = new DateTime(2024, 1, 1).AddMinutes((epc[0] | epc[1] << 8 | epc[2] << 16) * 15);
            Assert.Equal(new DateTime(2026, 3, 1, 12, 45, 0), expiry);

            // Known when a site on the card is in the database with the same key; a site 5 under
            // another key does not make it known.
            Assert.True(Rfid_tag.IsTheCardKnown(tag, Database(foreign)));
            Assert.False(Rfid_tag.IsTheCardKnown(tag, Database(new Object_item() { Number = 5, Name = "Inny", ObjectKey = Foreign.Replace("2A01", "0500") })));

            // Own site gone from the database: still verified with the own key; the foreign one is not.
            (_, entries, keys, _) = Rfid_tag.Analyse_card(tag, MKey, Database());
            // The own site's key is rebuilt from MKey, so it still verifies; the foreign one has
            // only the database to go by, so its key is null and its entry 255.
            Assert.Equal(new[] { own.ObjectKey, null }, keys.Take(2));
            Assert.Equal(new byte[] { 3, 255 }, entries.Take(2));
        }

        [Fact]
        public void MakersCheck_BackupCheck_EmptyCard()
        {
            Rfid_tag tag = Burn((new Object_item() { Number = 1, ObjectKey = Foreign.Replace("2A01", "0100") }, "0"));
            Assert.True(Rfid_tag.Rfid_tag_is_created_by_brirazo(tag));
            Assert.False(Rfid_tag.Rfid_tag_is_empty(tag));

            // Flipping one bit of the authorisation byte fails the main check, while the backup
            // check still accepts the card.
            tag.Epc[Rfid_tag.Epc_brirazo_autorization] ^= 1;
            Assert.False(Rfid_tag.Rfid_tag_is_created_by_brirazo(tag));
            Assert.True(Rfid_tag.Rfid_tag_is_created_by_brirazo_backup_check(tag));
            tag.Tid[5] ^= 1; // copied onto another tag
            Assert.False(Rfid_tag.Rfid_tag_is_created_by_brirazo_backup_check(tag));

            // A card burnt with no sites still passes the maker's check and reads as empty.
            Rfid_tag empty = Burn();
            Assert.True(Rfid_tag.Rfid_tag_is_created_by_brirazo(empty));
            Assert.True(Rfid_tag.Rfid_tag_is_empty(empty));
        }
    }
}
