/*
 * Bit flags for console dumping. Each value is a separate bit, so Display | UseTable | Split
 * combine into 11.
 */
using System;
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Опции для вывода в консоль
    /// </summary>
    [Flags]
    public enum ConsoleOptions
    {
        [DefaultValue("Вывод в консоль")]
        Display = 1,
        [DefaultValue("Отображать в виде таблицы")]
        UseTable = 2,
        [DefaultValue("Вывод в строку")]
        Inline = 4,
        [DefaultValue("Использовать разбиение по строкам")]
        Split = 8
    }
}
