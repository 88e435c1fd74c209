using System;
using System.Xml.Serialization;
using QuavaVex.Digest.Enumerators;
using QuavaVex.Helpers;

namespace QuavaVex
{
	/// <summary>
	/// Сборные утилиты
	/// </summary>
    public class Utilities
    {
        /// <summary>
        /// Выдает имя предмета по его коду
        /// </summary>
        /// <param name="SubjectCode">Код предмета</param>
        /// <param name="with_code">Признак включения кода предмета в результат</param>
        /// <returns>Возвращается информация о предмете</returns>
        public static string SubjectName(int SubjectCode, bool with_code)
        {
            // возвращаемое значение
            string ret = "";
            // если нужно, включаем код
            if (with_code)
            {
                // "00" pads to at least two digits: 5 gives "05 - " and 123 gives "123 - ".
                ret += SubjectCode.ToString("00") + " - ";
            }
            // пытаемся перевести код в имя
            try
            {
                // Casting an int to the enum never throws; a code with no member has no
                // description, and that gives the fallback below.
                ret += ((SubjectsEnumGIA9)SubjectCode).GetDescription() ?? throw new ArgumentOutOfRangeException(nameof(SubjectCode));
            }
            catch (Exception)
            {
                // The fallback replaces ret, which drops any code prefix added above.
                ret = "Неизвестный предмет (" + SubjectCode.ToString() + ")";
            }
            return ret;
        }
    }
}
