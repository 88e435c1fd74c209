using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Тип сканируемого (проверяемого) проекта
    /// </summary>
    public enum ProjectType
    {
        /// <summary>
        /// Неизвестное тестирование
        /// </summary>
        [Description("Неизвестное тестирование")]
        [DefaultValue("Неизвестное тестирование")]
        Unknown = -1,

        /// <summary>
        /// Единое Государственное Тестирование
        /// </summary>
        [Description("Единый Государственный Экзамен")]
        [DefaultValue("Единый Государственный Экзамен")]
        USE = 1,

        /// <summary>
        /// Основное Государственное Тестирование
        /// </summary>
        [Description("Основной Государственный Экзамен")]
        [DefaultValue("Основной Государственный Экзамен")]
        BSE = 2,

        /// <summary>
        /// Тренировочное тестирование (Одиннадцатых классов)
        /// </summary>
        [Description("Тренировочное тестирование одиннадцатых классов")]
        [DefaultValue("Тренировочное тестирование одиннадцатых классов")]
        TUSE = 3,

        /// <summary>
        /// Тренировочное тестирование (Девятых классов)
        /// </summary>
        [Description("Тренировочное тестирование девятых классов")]
        [DefaultValue("Тренировочное тестирование девятых классов")]
        TBSE = 4,

        /// <summary>
        /// Апробация Единого Государственного Тестирования
        /// </summary>
        [Description("Апробация Единого Государственного Экзамена")]
        [DefaultValue("Апробация Единого Государственного Экзамена")]
        AUSE = 5,

        /// <summary>
        /// Апробация Основного Государственного Тестирования
        /// </summary>
        [Description("Апробация Основного Государственного Экзамена")]
        [DefaultValue("Апробация Основного Государственного Экзамена")]
        ABSE = 6,

        /// <summary>
        /// Диагностика десятых классов
        /// </summary>
        [Description("Диагностика десятых классов")]
        [DefaultValue("Диагностика десятых классов")]
        TCD = 7,

        /// <summary>
        /// Description and DefaultValue carry the same label, so either attribute can be read.
        /// </summary>
        [Description("Диктант Победы")]
        [DefaultValue("Диктант Победы")]
        VD = 8,

        /// <summary>
        /// Всероссийские проверочные работы
        /// </summary>
        [Description("Всероссийские проверочные работы (ВПР)")]
        [DefaultValue("Всероссийские проверочные работы (ВПР)")]
        ARW = 9,

        /// <summary>
        /// Диагностическое сочинение
        /// </summary>
        [Description("Эссе")]
        [DefaultValue("Эссе")]
        ESY = 10,

        /// <summary>
        /// Все проекты
        /// </summary>
        [Description("Все проекты")]
        [DefaultValue("Все проекты")]
        ALL = 0xFF

    }
}
