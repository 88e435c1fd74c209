using System;
using System.Collections.Generic;
using System.Text;

namespace QuavaVex.Convert
{
    /// <summary>
    /// Класс для конвертирования между строками и бинарными данными в формат Base32
    /// </summary>
    public class Base32
    {
        // alphabet is the base 32 alphanumeric alphabet [A-Z2-7] as per RFC 4648.
        private const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

        /// <summary>
        /// Кодирует бинарные данные в Base32 строку
        /// </summary>
        /// <param name="data">array of bytes to encode in a base32 string</param>
        /// <returns>Строка в формате Base32</returns>
        public static string To(byte[] data)
        {
            string output = "";
            // Null or empty input gives an empty string.
            if (data != null && data.Length > 0)
            {
                //fill(at least)16 bits with the first 8
                int buffer = data[0] << 8;
                int bitsLeft = 8;
                int count = 1;
                while (bitsLeft > 0)
                {
                    int index = (buffer & 0xF800) >> 11;
                    // The output has no '=' padding, and the last partial group is zero-filled: 1
                    // byte gives 2 characters, 5 bytes give 8.
                    output += alphabet[index].ToString();
                    buffer <<= 5;
                    bitsLeft -= 5;
                    //add 8 more bits if there is room and more bits to encode
                    if (bitsLeft < 5 && count < data.Length)
                    {
                        // The new byte is shifted so that it sits right below the bits still
                        // pending.
                        buffer |= data[count++] << (8 - bitsLeft);
                        bitsLeft += 8;
                    }
                }
            }

            return output;
        }

        static public string ToString(string text, Encoding enc = null)
        {
            if (enc == null)
            {
                // The default is code page 1251, so characters outside it are replaced before
                // encoding. FromString must use the same encoding to round-trip.
                enc = Encoding.GetEncoding(1251);
            }

            return To(enc.GetBytes(text));            
        }

        /// <summary>
        /// Конвертировать Base32 в массив бинарных данных
        /// </summary>
        /// <param name="data">Строка содержащая данные в формате Base32</param>
        /// <returns>Массив байт с данными</returns>
        public static byte[] From(string data)
        {
            List<byte> list = new List<byte>();

            int buffer = 0;
            int bitsLeft = 0;
            // Trailing '=' padding carries no bits, and lower-case letters stand for upper-case.
            data = data.TrimEnd('=');
            for (int i = 0; i < data.Length; i++)
            {
                // Each character adds five bits; a byte is taken out as soon as eight are pending.
                buffer = buffer << 5 | alphabet.IndexOf(char.ToUpperInvariant(data[i]));
                bitsLeft += 5;
                if (bitsLeft >= 8)
                {
                    bitsLeft -= 8;
                    list.Add((byte)((buffer >> bitsLeft) & 0xFF));
                }
            }
            if (bitsLeft >= 8)
            {
                bitsLeft -= 8;
                list.Add((byte)((buffer >> bitsLeft) & 0xFF));
            }

            // Fewer than eight leftover bits are dropped, which discards the zero fill that To
            // adds.
            return list.ToArray();
        }

        public static string FromString(string data, Encoding enc = null)
        {
            if (enc == null)
            {
                enc = System.Text.Encoding.GetEncoding(1251);
            }

            return enc.GetString(From(data));
        }

    }
}
