/*
 * Bit flags for work modes, one bit per member from Read (1) to Admin (256), so modes combine:
 * Read | Write is 3 and prints as "Read, Write".
 */
using System;
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators {
    [Flags]
    public enum WorkMode {
        /// <summary>
        /// Because None is 0, HasFlag(WorkMode.None) is true for every value, so test for no mode
        /// with == WorkMode.None.
        /// </summary>
        [DefaultValue("Не установлено")] None = 0b_0000_0000_0000,
        [DefaultValue("Для чтения")] Read = 0b_0000_0000_0001,
        [DefaultValue("Для записи")] Write = 0b_0000_0000_0010,
        [DefaultValue("Для импорта файлов")] FileImport = 0b_0000_0000_0100,
        [DefaultValue("Для экспорта файлов")] FileExport = 0b_0000_0000_1000,
        [DefaultValue("Для импорта в БД")] DbImport = 0b_0000_0001_0000,
        [DefaultValue("Для экспорта из БД")] DbExport = 0b_0000_0010_0000,
        [DefaultValue("Для пользователя")] User = 0b_0000_0100_0000,
        [DefaultValue("Для оператора")] Operator = 0b_0000_1000_0000,
        [DefaultValue("Для администрирования")] Admin = 0b_0001_0000_0000
    }
}
