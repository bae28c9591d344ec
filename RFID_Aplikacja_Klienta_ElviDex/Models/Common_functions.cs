/*
 * Static helpers for turning bytes into hexadecimal text and back, summing bytes with wraparound,
 * computing a CRC-32, checking hex characters, and polling a byte count with short sleeps. The
 * methods share no state and can be called in any order; each one depends only on its arguments.
 */
using System;
using System.Linq;

namespace RFID_Aplikacja_Klienta_ElviDex.Models
{
    public class Common_functions
    {
        /// <summary>
        /// Writes two uppercase digits per byte for the first len bytes only, high nibble first, so
        /// {0x1F, 0xA0} with len 2 gives "1F A0" without the space; a len larger than the array
        /// throws.
        /// </summary>
        public static string ByteArrayToHexString(byte[] bytes, ushort len)
        {
            char[] chars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
            char[] charsArray = new char[len * 2];
            int b;
            for (int i = 0; i < len; i++)
            {
                b = bytes[i] & 0xFF;
                charsArray[i * 2] = chars[b >> 4];
                charsArray[i * 2 + 1] = chars[b & 0xF];
            }
            return new string(charsArray);
        }

        public static byte[] StringToByteArray(string hex)
        {
            // Parses the pair of characters starting at each even index; an odd-length string
            // throws because the final Substring runs past the end.
            return Enumerable.Range(0, hex.Length)
                     .Where(x => x % 2 == 0)
                     .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                     .ToArray();
        }

        /// <summary>
        /// Adds bytes from _start_index through _last_index inclusive; the sum wraps modulo 256,
        /// so start 1, last index 3 over {9, 200, 100, 10} gives 54.
        /// </summary>
        public static byte crc_sum(byte[] _bytes, byte _start_index, byte _last_index)
        {
            byte sum = 0;
            for (byte i = _start_index; i <= _last_index; i++)
            {
                sum += _bytes[i];
            }
            return sum;
        }

        /// <summary>
        /// Reflected CRC-32 with polynomial 0xEDB88320, all-ones start and final inversion, feeding
        /// bits least significant first; only the low 8 bits of each char count and n caps the
        /// input at 255 chars.
        /// </summary>
        public static uint crc32(char[] s, byte n)
        {
            uint crc = 0xffffffff;
            byte i;

            for (byte a = 0; a < n; a++)
            {
                char x = s[a];
                for (i = 0; i < 8; i++)
                {
                    char b = (char)((x ^ crc) & 1);
                    crc >>= 1;
                    if (b != 0)
                        crc = crc ^ 0xedb88320;

                    x >>= 1;
                }
            }
            return ~crc;
        }

        public static uint Convert_string_to_value(string _s)
        {
            return Convert.ToUInt32(_s, 16);
        }

        public static byte[] HexStringToBytes(string hex)
        {
            int numberOfChars = hex.Length;
            // An odd length rounds the array up, but the loop stops before the lone last
            // character, so "ABC" gives {0xAB, 0x00}.
            byte[] bytes = new byte[numberOfChars / 2 + numberOfChars % 2];
            for (int i = 0; i < numberOfChars - 1; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return bytes;
        }

        public static bool IsHexadecimal(string input)
        {
            // An empty string passes, since All is true when there are no characters.
            return input.All(c => "0123456789ABCDEFabcdef".Contains(c));
        }

        public static bool IsHexadecimal(char input)
        {
            return "0123456789ABCDEFabcdef".Contains(input);
        }

        public static void Wait_for_transmission(byte _tries, Func<int> _bytes_to_read)
        {
            byte tries = _tries;
            // Returns as soon as the delegate reports data or the tries run out (about 5 ms each,
            // so 20 tries is roughly 100 ms); the caller is not told which happened, and 0 tries
            // returns without calling the delegate.
            while (tries > 0 && _bytes_to_read() == 0)
            {
                System.Threading.Thread.Sleep(5);
                tries--;
            }
        }
    }
}
