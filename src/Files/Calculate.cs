/*
 * Computes the MD5 digest of a file or a stream and returns it as hex text. The file overload
 * opens the file read-only and hands the stream to the stream overload. That overload hashes from
 * the stream's current position to its end, then reshapes the dash-separated hex according to the
 * chosen style.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using SIO = System.IO;

namespace QuavaVex.Files
{
   public static class Calculate
   {
      public enum StringStyle
      {
         AsIs = 0,
         ReplaceWithSpaces = 1,
         Solid = 2,
         AsGuid = 3,
      }

      public static string MD5(string file_path, StringStyle style = StringStyle.Solid, bool to_lower = false)
      {
         SIO.FileStream fs = new FileStream(file_path, SIO.FileMode.Open, SIO.FileAccess.Read);
         string value = Calculate.MD5(fs, style, to_lower);
         fs.Close();
         return value;
      }
      public static string MD5(SIO.Stream in_stream, StringStyle style = StringStyle.Solid, bool to_lower = false)
      {
         // BitConverter yields upper-case byte pairs joined by dashes, so the 16 digest bytes give
         // 47 characters such as "0A-1B-...".
         String result = BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(in_stream));
         switch (style)
         {
            case StringStyle.Solid:
               result = result.Replace("-", String.Empty);
               break;
            case StringStyle.ReplaceWithSpaces:
               result = result.Replace("-", " ");
               break;
            case StringStyle.AsGuid:
               result = result.Replace("-", String.Empty);
               // With the dashes removed, the 32 hex digits are regrouped as 8-4-4-4-12:
               // characters 0–7, 8–11, 12–15, 16–19 and 20–31 form the five groups.
               result = String.Format("{0}-{1}-{2}-{3}-{4}",
                  result.Substring(0, 8), result.Substring(8, 4), result.Substring(12, 4), result.Substring(16, 4), result.Substring(20));
               break;
            case StringStyle.AsIs:
            default:
               break;
         }
         // Lower-casing runs after styling, so it applies to every style; without it the digits
         // stay upper case.
         if (to_lower)
            result = result.ToLower();
         return result;
      }
   }
}
