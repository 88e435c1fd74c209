using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;

namespace QuavaVex.Convert
{
    /// <summary>
    /// Within this namespace, this name hides System.IO.Path, so code here that means the framework
    /// class must name it in full.
    /// </summary>
    public class Path
    {
        /// <summary>
        /// Преобразует относительный путь в полный
        /// </summary>
        /// <param name="base_path_file">Полный путь, с которым склеивается путь</param>
        /// <param name="relative_path_file">Строка содержащая относительный путь (начало может содержать несколько разделителей ..\ последний разделитель \)</param>
        /// <returns>Полный путь (включая файл)</returns>
        static public string ToFullPath(string base_path_file, string relative_path_file)
        {
            string path = "";

            // The pattern is not anchored. Text containing a drive C: to Z: followed by a
            // backslash and a word character, or a double backslash followed by a word character,
            // is returned as is. Drive letters A and B do not match.
            Regex regex = new Regex(@"([C-Zc-z]?\:\\|(\\\\))\w+", RegexOptions.IgnorePatternWhitespace);

            if (regex.Match(relative_path_file).Success)
            {
                path = relative_path_file;
            }
            else
            {
                // Both separators are accepted on input, but the result is always joined with
                // backslashes.
                char[] delim = new char[] { '\\', '/' };

                string[] rel = relative_path_file.Split(delim);
                string[] full = base_path_file.Split(delim);

                // If the base path has only one segment, it is returned rejoined and unchanged.
                if (full.Length > 1)
                {
                    // The base file name is replaced by the relative path, and each leading ".."
                    // takes one more base folder off. For example, C:\a\b\f.txt with ..\c\g.txt
                    // gives C:\a\c\g.txt, and C:\a\f.txt with c\g.txt gives C:\a\c\g.txt.
                    int up = rel.TakeWhile(r => r == "..").Count();
                    full = full.Take(Math.Max(full.Length - 1 - up, 0)).Concat(rel.Skip(up)).ToArray();
                }

                path = string.Join(@"\", full);
            }

            return path;
        }

        /// <summary>
        /// Преобразует полный путь в относительный
        /// </summary>
        /// <param name="base_path_file">Полный путь, относительно которого будет обрезан файл</param>
        /// <param name="target_path_file">Полный путь, который будет сделан относительным</param>
        static public string ToRelativePath(string base_path_file, string target_path_file)
        {
            string path = "";

            // A path that already starts with ..\ is returned unchanged.
            if (target_path_file.StartsWith(@"..\"))
            {
                path = target_path_file;
            }
            else
            {
                char[] delim = new char[] { '\\' };

                string[] full_array = target_path_file.Split(delim);

                string[] base_array = base_path_file.Split(delim);

                // The leading folders both paths share are dropped, and each base folder left
                // (the base file name aside) takes one "..", so ToFullPath with the same base gives
                // the target back: C:\a\b\f.txt with C:\a\c\g.txt gives ..\c\g.txt, and
                // C:\a\f.txt with C:\a\b\g.txt gives b\g.txt.
                int common = 0;
                while (common < base_array.Length - 1 && common < full_array.Length - 1 && base_array[common] == full_array[common]) common++;
                List<string> res = Enumerable.Repeat("..", base_array.Length - 1 - common).Concat(full_array.Skip(common)).ToList<string>();

                path = string.Join(@"\", res.ToArray());
            }            

            return path;
        }

        /// <summary>
        /// Добавляет "+1" к имени файла (без расширения) или присоединяет "+1" в конец имени файла если оно его не содержит
        /// </summary>
        /// <param name="current_name">Имя файла, для которого будет сгенерировано следующее имя</param>
        /// <returns>Сгенерированное следующее имя файла</returns>
        static public string GenerateNextFileName(string current_name)
        {
            string result = "";
            // Letters with optional spaces form the name; [A-z] also admits [ \ ] ^ _ and the
            // backquote. Digits must sit right before the dot. Examples: "Report5.txt" gives
            // "Report6.txt" and "Report.txt" gives "Report0.txt".
            Regex regex = new Regex(@"^((?<name>([A-zА-яЁё]\s*?)+)(?<number>\d+(?=\.))?(?<ext>\.\w+))", RegexOptions.IgnorePatternWhitespace);
            bool match_status = false;

            Match matches = regex.Match(current_name);
            if (matches.Success)
            {
                match_status = true;
            }
            else
            {
                // A name that does not match is replaced by a fixed one that does, so the result
                // is "Новый файл_0.ftmp" and the throw below is not reached for that name.
                current_name = "Новый файл_.ftmp";
                matches = regex.Match(current_name);
                match_status = matches.Success;
            }
            if (match_status)
            {
                int number = -1;
                Group grp_name = matches.Groups["name"];
                Group grp_number = matches.Groups["number"];
                Group grp_ext = matches.Groups["ext"];

                if (int.TryParse(grp_number.Value, out number))
                {
                    result = string.Format("{0}{1}{2}", grp_name.Value, ++number, grp_ext.Value);
                }
                else
                {
                    if (grp_name.Value.Length > 0 && grp_ext.Value.Length > 0)
                    {
                        result = string.Format("{0}{1}{2}", grp_name.Value, 0, grp_ext.Value);
                    }
                    else if (grp_name.Value.Length > 0 && grp_ext.Value.Length == 0)
                    {
                        result = string.Format("{0}{1}", grp_name.Value, 0);
                    }
                    else
                    {
                        result = current_name;
                    }
                }    
            }
            else
            {
                throw new NotSupportedException("Имя не удовлетворяет шаблону для создания следующего значения!");
            }
           
            return result;
        }

        /// <summary>
        /// Добавляет "+1" к имени объекта или присоединяет "+1" в конец имени объекта если оно его не содержит
        /// </summary>
        /// <param name="current_name">Имя, для которого будет сгенерировано следующее имя</param>
        /// <returns>Сгенерированное следующее имя</returns>
        static public string GenerateNextName(string current_name)
        {
            string result = "";

            // Anchored at the start only, so text after the first digit run is dropped. "Item 3"
            // gives "Item 4", "Item3abc" gives "Item4" and "Item" gives "Item0". A name starting
            // with a digit or a symbol throws NotSupportedException.
            string pattern = @"^((?<name>([A-zА-яЁё](\s|_)*)+)(?<number>\d+)?)";
            Regex regex = new Regex(pattern, RegexOptions.IgnorePatternWhitespace);
            Match matches = regex.Match(current_name);
            if (matches.Success)
            {
                int number = -1;
                Group grp_name = matches.Groups["name"];                

                if (int.TryParse(matches.Groups["number"].Value, out number))
                {
                    result = string.Format("{0}{1}", grp_name.Value, ++number);
                }
                else
                {
                    if (grp_name.Value.Length > 0)
                    {
                        result = string.Format("{0}{1}", grp_name.Value, 0);
                    }
                    else
                    {
                        result = current_name;
                    }
                }
            }
            else
            {
                throw new NotSupportedException("Имя не удовлетворяет шаблону для создания следующего значения!");
            }

            return result;
        }


    }
}
