using System;
using System.IO;
using System.Xml.Linq;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// The licence file Lic.xml (Record/MasterKey: the key as typed, in hex; Record/Theme).
    /// </summary>
    public class License
    {
        private static string License_file_name => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"BRIRAZO\Smart_UHF_ID\Lic.xml");

        public static bool License_is_exists()
        {
            return File.Exists(License_file_name);
        }

        /// <summary>
        /// True when the stored key passes the activation window's check; false for an unreadable
        /// file or key.
        /// </summary>
        public static bool License_is_correct()
        {
            try
            {
                string key = XDocument.Load(License_file_name).Element("Record").Element("MasterKey").Value;
                return Common_functions.IsHexadecimal(key) && ManufacturerKeyGenerator.IsMasterKeyCorrect(ManufacturerKeyGenerator.DecryptMasterKey(Common_functions.HexStringToBytes(key)));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
