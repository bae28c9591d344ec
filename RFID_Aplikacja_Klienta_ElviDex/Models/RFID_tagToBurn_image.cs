using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// A class, which has a data set to write on a provided tag.
    /// </summary>
    public class RFID_tagToBurn_image
    {
        private byte[] _timeToExpiry;

        private byte[] _brirazo_autorization;

        private byte[] _installer_autorization;

        private byte[] _objectEntryCode;

        private byte[] _description;

        public byte[] TimeToExpiry { get => _timeToExpiry; set => _timeToExpiry = value; }

        public byte[] Brirazo_autorization { get => _brirazo_autorization; set => _brirazo_autorization = value; }

        public byte[] Installer_autorization { get => _installer_autorization; set => _installer_autorization = value; }

        public byte[] ObjectEntryCode { get => _objectEntryCode; set => _objectEntryCode = value; }

        public byte[] Description { get => _description; set => _description = value; }

        /// <summary>
        /// The description's text encoding, for writing it and reading it back: code page 1250,
        /// one byte a character, Polish letters included.
        /// </summary>
        public static readonly System.Text.Encoding Description_encoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(1250);

        /// <summary>
        /// Constructor, initialises all the data fields
        /// </summary>
        public RFID_tagToBurn_image()
        {
            // Field sizes are three 3-byte values, 24 bytes of description and 40 bytes of codes,
            // which hold eight 5-byte slots.
            this.TimeToExpiry = new byte[3];
            this.Brirazo_autorization = new byte[3];
            this.Installer_autorization = new byte[3];
            this.Description = new byte[24];
            this.ObjectEntryCode = new byte[40];
        }

        /// <summary>
        /// Sets expiry date.
        /// </summary>
        /// <param name="DateToSet">
        /// Chosen date.
        /// </param>
        public void SetExpiryDate(DateTime DateToSet)
        {
            DateTime date2 = new DateTime(2024, 1, 1, 0, 0, 0);
            // Uses the same 15-minute count since 1 Jan 2024 as Crypto_logic.GetIvTimeSeed, stored
            // low byte first. For 2 Jan 2024 00:00 the count is 96, which gives {96, 0, 0}.
            long minutesDifference = (long)((DateToSet - date2).TotalMinutes / 15);
            TimeToExpiry[0] = (byte)minutesDifference;
            TimeToExpiry[1] = (byte)(minutesDifference >> 8);
            TimeToExpiry[2] = (byte)(minutesDifference >> 16);
        }

        /// <summary>
        /// Sets brirazo autorization.
        /// </summary>
        /// <param name="GivenAutorization">
        /// A 3-byte array to set.
        /// </param>
        /// <exception cref="ArgumentException">
        /// Thrown if array is less than 3 bytes long.
        /// </exception>
        public void SetBrirazoAutorization(byte[] GivenAutorization)
        {
            // Only the first three bytes are copied, so longer arrays are accepted and the rest is
            // ignored. A null array throws NullReferenceException here.
            if (GivenAutorization.Length < 3)
            {
                throw new ArgumentException("Array must contain 3 or more elements.");
            }
            this.Brirazo_autorization[0] = GivenAutorization[0];
            this.Brirazo_autorization[1] = GivenAutorization[1];
            this.Brirazo_autorization[2] = GivenAutorization[2];
        }

        /// <summary>
        /// Sets installer autorization.
        /// </summary>
        /// <param name="GivenAutorization">
        /// A 3-byte array to set.
        /// </param>
        /// <exception cref="ArgumentException">
        /// Thrown if array is less than 3 bytes long.
        /// </exception>
        public void SetInstallerAutorization(byte[] GivenAutorization)
        {
            // Same rules as SetBrirazoAutorization.
            if (GivenAutorization.Length < 3)
            {
                throw new ArgumentException("Array must contain 3 or more elements.");
            }
            this.Installer_autorization[0] = GivenAutorization[0];
            this.Installer_autorization[1] = GivenAutorization[1];
            this.Installer_autorization[2] = GivenAutorization[2];
        }

        /// <summary>
        /// Sets object entry codes.
        /// </summary>
        /// <param name="SourceOfCodes">
        /// A list of object-entry pairs from which codes will be generated.
        /// </param>
        /// <param name="Tid">
        /// A byte array with tags TID.
        /// </param>
        public void SetObjectEntryCodes(ObservableCollection<Selected_object_entry_item> SourceOfCodes, byte[] Tid)
        {
            byte[] temp = new byte[16];
            // Tid must hold at least 12 bytes. Its bytes 4 to 11 fill the first 8 bytes of the
            // 16-byte block, and one AES block needs no padding.
            Array.Copy(Tid, 4, temp, 0, 8);

            byte[] seeding = Crypto_logic.GenerateIvFromSeed(new byte[1], 1);
            // This array is the IV for every code. It is the key only until SetKey replaces it for
            // each item.
            Crypto_logic crypt_temp = new Crypto_logic(seeding, seeding);

            // Bytes 11 to 15 stay fixed and bytes 0 to 7 come from the TID, so only bytes 8 to 10
            // change per item.
            temp[11] = 0xAF;
            temp[12] = 0xBE;
            temp[13] = 0xCD;
            temp[14] = 0xDC;
            temp[15] = 0xEB;
            // n is the slot offset 0, 5, ..., 35. Items after the eighth are ignored, and a slot
            // with no item gets five 0xFF bytes.
            for (int i = 0, n = 0; n < 40; i++, n += 5)
            {
                if (i < SourceOfCodes.Count)
                {
                    // ObjectKey is a hex string that must decode to a 16, 24 or 32-byte AES key.
                    crypt_temp.SetKey(Common_functions.HexStringToBytes(SourceOfCodes[i].Object_item.ObjectKey));

                    // Object numbers are cut to their low 16 bits.
                    temp[8] = (byte)SourceOfCodes[i].Object_item.Number; //first byte of object number
                    temp[9] = (byte)(SourceOfCodes[i].Object_item.Number >> 8); //second byte of object number
                    // Entry_number must parse to 0 through 255, or byte.Parse throws
                    // FormatException or OverflowException.
                    temp[10] = byte.Parse(SourceOfCodes[i].Entry_number); // entry number

                    byte[] crypted = crypt_temp.EncryptNoPadding(temp);

                    ObjectEntryCode[0 + n] = (byte)SourceOfCodes[i].Object_item.Number;
                    ObjectEntryCode[1 + n] = (byte)(SourceOfCodes[i].Object_item.Number >> 8);

                    // Slot layout is the object number low byte, then its high byte, then the last
                    // 3 bytes of the cipher block.
                    Array.Copy(crypted, crypted.Length - 3, ObjectEntryCode, 2 + n, 3);
                }
                else
                {
                    ObjectEntryCode[0 + n] = 0xFF;
                    ObjectEntryCode[1 + n] = 0xFF;
                    Array.Copy(new byte[] { 0xFF, 0xFF, 0xFF }, 0, ObjectEntryCode, 2 + n, 3);
                }
            }
        }

        /// <summary>
        /// Sets description.
        /// </summary>
        /// <param name="GivenDescription">Text to store in Description_encoding, cut to the field's
        /// length.</param>
        public void SetDescription(String GivenDescription)
        {
            byte[] given = Description_encoding.GetBytes(GivenDescription);
            // Code page 1250 uses one byte per character, so at most 24 characters are kept. A
            // 30-character text loses its last 6.
            for (int i = 0; (i < Description.Length) && (i < given.Length); i++)
            {
                Description[i] = given[i];
            }
        }
    }
}
