using System;
using System.Linq;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// The licence key check. The key is typed as hex; its bytes, AES-decrypted with the fixed key
    /// below, give the master key: the ten digits of the NIP (values 0-9) followed by their CRC-32,
    /// low byte first.
    /// </summary>
    public class ManufacturerKeyGenerator
    {
        private static readonly byte[] Key = { 0x5E, 0x21, 0x9C, 0x07, 0xD4, 0x6B, 0x38, 0xA1, 0xF2, 0x4D, 0x90, 0x1C, 0x77, 0xE8, 0x03, 0xB6 };

        private static readonly byte[] Iv = { 0x2F, 0xC5, 0x61, 0x9A, 0x0E, 0x84, 0xDB, 0x37, 0x52, 0xA9, 0x16, 0xF0, 0x6D, 0x48, 0xBE, 0x23 };

        private const int Nip_length = 10;

        /// <summary>
        /// The master key held in the typed key's bytes. Throws when they do not decrypt (wrong
        /// length or padding).
        /// </summary>
        public static byte[] DecryptMasterKey(byte[] _typed_key)
        {
            return new Crypto_logic(Key, Iv).Decrypt(_typed_key);
        }

        /// <summary>
        /// True for ten digits followed by their CRC-32.
        /// </summary>
        public static bool IsMasterKeyCorrect(byte[] _master_key)
        {
            if (_master_key.Length != Nip_length + 4 || _master_key.Take(Nip_length).Any(x => x > 9))
            {
                return false;
            }
            uint crc = Common_functions.crc32(_master_key.Take(Nip_length).Select(x => (char)x).ToArray(), Nip_length);
            return BitConverter.ToUInt32(_master_key, Nip_length) == crc;
        }

        /// <summary>
        /// The NIP's ten digits from the typed key's bytes (g_MKey), from which the controller's
        /// password is packed.
        /// </summary>
        public static byte[] GetCodeForKeyGeneration(byte[] _typed_key)
        {
            return DecryptMasterKey(_typed_key).Take(Nip_length).ToArray();
        }
    }
}
