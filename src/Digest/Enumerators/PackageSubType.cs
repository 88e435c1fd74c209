using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Тип пакета
    /// </summary>
    public enum PackageSubType
    {
        /// <summary>
        /// Если пакет другого типа - это неизвестный тип пакета
        /// </summary>
        [DefaultValue("Неизсветная разновидность пакета")]
        Unknown = 0,

        /// <summary>
        /// Пакет по Станции
        /// </summary>
        [DefaultValue("Пакет по ППЭ/школе")]
        Station = 1,

        /// <summary>
        /// Пакет по аудитории 2
        /// </summary>
        [DefaultValue("Пакет по аудитории")]
        Auditorium = 2,

        /// <summary>
        /// Пакет по классу
        /// </summary>
        [DefaultValue("Пакет для класса")]
        Class = 3

    }
}
