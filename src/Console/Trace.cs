/*
 * Dumps bytes as hexadecimal text. String encodes text and hands the bytes to DisplayHexBytes in a
 * MemoryStream. DisplayHexBytes reads them from a seekable stream, builds the dump row by row,
 * optionally prints it to the console and puts the stream back at the position it found.
 */
using QuavaVex.Digest.Enumerators;
using System;
using System.IO;
using System.Text;

namespace QuavaVex.Console
{
    public static class Trace
    {
        public static void Bytes()
        {

        }

        public static void String(string text, Encoding enc = null)
        {
            if (enc == null)
            {
                enc = Encoding.Default;
            }
            // The returned dump is discarded, but with the default options it is still printed,
            // because Display is set.
            byte[] bytes = enc.GetBytes(text);
            DisplayHexBytes(new MemoryStream(bytes), bytes.Length);
        }

        public static string DisplayHexBytes(Stream stream, long length, long start_pos = 0, int bytes_in_row = 32, ConsoleOptions options = ConsoleOptions.Display | ConsoleOptions.UseTable | ConsoleOptions.Split)
        {
            string result = "";
            bool display = false;
            bool use_table = false;
            bool split = false;

            // Each known flag is tested and then subtracted, which clears exactly that bit because
            // the test showed it was set.
            ConsoleOptions cnsl_opts = ConsoleOptions.Display;
            if ((options & cnsl_opts) == cnsl_opts)
            {
                options -= cnsl_opts;
                display = true;
            }

            cnsl_opts = ConsoleOptions.UseTable;
            if ((options & cnsl_opts) == cnsl_opts)
            {
                options -= cnsl_opts;
                use_table = true;
            }

            cnsl_opts = ConsoleOptions.Inline;
            if ((options & cnsl_opts) == cnsl_opts)
            {
                options -= cnsl_opts;
            }

            cnsl_opts = ConsoleOptions.Split;
            if ((options & cnsl_opts) == cnsl_opts)
            {
                options -= cnsl_opts;
                split = true;
            }

            long old_pos = stream.Position;
            int counter = 0;

            // A negative start is clamped to the beginning of the stream.
            if (start_pos < 0)
            {
                start_pos = 0;
            }

            stream.Position = start_pos;

            // If length is not positive or start_pos + length goes past the end of the stream,
            // nothing is dumped and only an empty string is returned.
            bool cond = length > 0 && start_pos + length <= stream.Length;
            while (cond)
            {
                // With Split, each row starts with its offset from start_pos as eight hex digits.
                // With bytes_in_row 4 and the six bytes AB CD EF 01 23 45, the result is
                // "0x00000000 AB CD EF 01\r\n0x00000004 23 45 ".
                if (split && counter % bytes_in_row == 0)
                {
                    result += string.Format("0x{0:X8} ", counter);
                }
                int data = stream.ReadByte();
                cond = data >= 0;
                if (cond)
                {
                    result += string.Format("{0:X2}", data);
                    if (split && (counter + 1) % bytes_in_row == 0)
                    {
                        result += "\r\n";                        
                    }
                    else
                    {
                        result += " ";
                    }
                }
                ++counter;

                if (cond)
                {
                    // Stops after length bytes, or earlier if ReadByte returns -1 at the end of
                    // the stream.
                    cond = counter < length;                    
                }
            }

            if (display)
            {
                System.Console.WriteLine(result);
            }

            stream.Position = old_pos;
            return result;
        }

    }
}
