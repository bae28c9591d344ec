using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    /// <summary>
    /// Class containing all the cryptography settings.
    /// </summary>
    public class Crypto_logic
    {
        /// <summary>
        /// Key used in encrypting and decrypting data.
        /// </summary>
        private byte[] Key { get; set; }
        
        /// <summary>
        /// Initialization vector used in encrypting and decrypting data.
        /// </summary>
        private byte[] Iv { get; set; }

        /// <summary>
        /// Object containing Cryptography logic.
        /// </summary>
        public Crypto_logic(byte[] _key, byte[] _iv)
        {
            // The arrays are kept by reference, not copied, and are not checked here. Null or
            // empty values are only rejected when Encrypt, EncryptNoPadding or Decrypt run.
            Key = _key;
            Iv = _iv;
        }

        /// <summary>
        /// Encrypts data using AES algorithm.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public byte[] Encrypt(byte[] _data)
        {
            // Ensure we have consistent inputs
            if (_data == null || _data.Length == 0)
            {
                // An empty array also throws ArgumentNullException, not ArgumentException.
                throw new ArgumentNullException("data");
            }
            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (Iv == null || Iv.Length == 0)
            {
                throw new ArgumentNullException("Iv");
            }
            // Configure AES encryption
            using Aes aes = Aes.Create();
            // Aes.Create defaults to CBC with PKCS7 padding. The Key setter throws
            // CryptographicException unless the key is 16, 24 or 32 bytes long, and the IV setter
            // throws unless the IV is 16 bytes.
            aes.Key = Key;
            aes.IV = Iv;
            // Encrypt
            using ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
            MemoryStream msEncrypt = new MemoryStream();
            CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
            csEncrypt.Write(_data, 0, _data.Length);
            // Disposing the writer closes the CryptoStream, which writes the final padded block
            // and closes msEncrypt. MemoryStream.ToArray still works after close. Read msEncrypt
            // before this point and the last block is missing. With PKCS7, 20 input bytes give 32
            // output bytes, and 16 input bytes also give 32.
            using (StreamWriter sw = new StreamWriter(csEncrypt)) { }
            //Return
            byte[] sec = new byte[msEncrypt.ToArray().Length];
            Array.Copy(msEncrypt.ToArray(), 0, sec, 0, sec.Length);
            return sec;
        }

        /// <summary>
        /// Encrypts data using AES algorithm without proper padding, so the size of _data has to be a multiply of 16 bytes.
        /// </summary>
        /// <param name="_data">Data to be encrypted.</param>
        /// <returns>Encrypted data.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public byte[] EncryptNoPadding(byte[] _data)
        {
            // Ensure we have consistent inputs
            if (_data == null || _data.Length == 0)
            {
                throw new ArgumentNullException("data");
            }
            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (Iv == null || Iv.Length == 0)
            {
                throw new ArgumentNullException("Iv");
            }
            // Configure AES encryption
            using Aes aes = Aes.Create();
            aes.Key = Key;
            aes.IV = Iv;
            // With no padding the output has the same length as the input, e.g. 16 bytes in and 16
            // out. In CBC the last output block depends on every input block.
            aes.Padding = PaddingMode.None;
            // Encrypt
            using ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);
            MemoryStream msEncrypt = new MemoryStream();
            CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
            csEncrypt.Write(_data, 0, _data.Length);
            // If the data length is not a multiple of 16, writing the final block here throws
            // CryptographicException.
            using (StreamWriter sw = new StreamWriter(csEncrypt)) { }
            //Return
            byte[] sec = new byte[msEncrypt.ToArray().Length];
            Array.Copy(msEncrypt.ToArray(), 0, sec, 0, sec.Length);
            return sec;
        }

        /// <summary>
        /// Decrypts data using AES algorithm.
        /// </summary>
        /// <param name="_cipherData">Encrypted data.</param>
        /// <returns>Decrypted data.</returns>
        public byte[] Decrypt(byte[] _cipherData)
        {
            byte[] _basicData = null;
            // Ensure we have consistent inputs
            if (_cipherData == null || _cipherData.Length == 0)
            {
                throw new ArgumentNullException("cipherText");
            }
            if (Key == null || Key.Length == 0)
            {
                throw new ArgumentNullException("Key");
            }
            if (Iv == null || Iv.Length == 0)
            {
                throw new ArgumentNullException("IV");
            }
            // Configure AES decryption
            using Aes aes = Aes.Create();
            aes.Key = Key;
            aes.IV = Iv;
            // Decrypt
            using ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);
            // The cipher text must be a multiple of 16 bytes and carry valid PKCS7 padding for
            // this key and IV. Otherwise reading the final block throws CryptographicException.
            // Padding is stripped, so the result is shorter than the input.
            MemoryStream msDecrypt = new MemoryStream(_cipherData);
            using CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);
            MemoryStream msRead = new MemoryStream();
            csDecrypt.CopyTo(msRead);
            //Return
            _basicData = new byte[msRead.ToArray().Length];
            Array.Copy(msRead.ToArray(), 0, _basicData, 0, _basicData.Length);
            return _basicData;
        }

        /// <summary>
        /// Generates initialization vector used in encrypting and decrypting data, based on current local time.
        /// The vector changes every 15 minutes.
        /// </summary>
        /// <returns>Initialization vector.</returns>
        public static byte[] GenerateIvFromTime()
        {
            byte[] vec = new byte[16];
            DateTime date1 = DateTime.Now;
            DateTime date2 = new DateTime(2024, 1, 1, 0, 0, 0);
            // Whole 15-minute periods since 1 Jan 2024 in local time, e.g. 4 at 1 Jan 2024 01:00.
            // Before that date the count is zero or negative, and the low bytes of the
            // two's-complement value are used.
            long minutesDifference = (long)(( date1 - date2 ).TotalMinutes / 15);
            byte[] seed = new byte[3];
            // The low three bytes are stored least significant first, so the count wraps after
            // 2^24 periods.
            seed[0] = (byte)minutesDifference;
            seed[1] = (byte)( minutesDifference >> 8 );
            seed[2] = (byte)( minutesDifference >> 16 );
            for (byte i = 0; i < 16; i++)
                vec[i] = seed[i % 3];
            return vec;
        }

        /// <summary>
        /// Generates initialization vector used in encrypting and decrypting data, based on synchronization seed stored in tag.
        /// </summary>
        /// <param name="_seed">Synchronization seed taken from tag.</param>
        /// <param name="len">Authentication length which is either 1 or 3.</param>
        /// <returns>Initialization vector.</returns>
        public static byte[] GenerateIvFromSeed(byte[] _seed, byte len)
        {
            byte[] vec = new byte[16];
            for (byte i = 0; i < 16; i++)
                vec[i] = _seed[i % len];
            return vec;
        }

        /// <summary>
        /// Return authentication bytes based on current local time. Suitable for authentication type ONE and THREE BYTES ONLY.
        /// </summary>
        /// <returns>List of 3 byte values containing time from year 2024 to current time in a 15 minute intervals.</returns>
        public static byte[] GetIvTimeSeed()
        {
            DateTime date1 = DateTime.Now;
            DateTime date2 = new DateTime(2024, 1, 1, 0, 0, 0);
            // This is the same encoding as GenerateIvFromTime and
            // RFID_tagToBurn_image.SetExpiryDate, so change all three together to keep them equal.
            long minutesDifference = (long)(( date1 - date2 ).TotalMinutes / 15);
            byte[] seed = new byte[3];
            seed[0] = (byte)minutesDifference;
            seed[1] = (byte)( minutesDifference >> 8 );
            seed[2] = (byte)( minutesDifference >> 16 );
            return seed;
        }

        /// <summary>
        /// Sets symmetric encryption and decryption key.
        /// </summary>
        /// <param name="_key">Key value.</param>
        public void SetKey(byte[] _key)
        {
            Key = _key;
        }

        /// <summary>
        /// Sets vector of initialization for encrypting and decrypting data.
        /// </summary>
        /// <param name="_iv">Vector value.</param>
        public void SetIv(byte[] _iv)
        {
            Iv = _iv;
        }
    }
}
