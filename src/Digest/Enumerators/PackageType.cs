using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Тип пакета
    /// </summary>
    public enum PackageType
    {
        /// <summary>
        /// Если пакет другого типа - это неизвестный тип пакета
        /// </summary>
        [DefaultValue("Неизвестный пакет")]
        None = 0,

        /// <summary>
        /// Пакет бланков с кратким ответом
        /// </summary>
        [DefaultValue("Пакет бланков с кратким ответом (№1)")]
        AB = 1,

        /// <summary>
        /// Пакет бланков с развёрнутым ответом
        /// </summary>
        [DefaultValue("Пакет бланков с развёрнутым ответом (№2)")]
        C = 2,

        /// <summary>
        /// Пакет бланков регистрации
        /// </summary>
        [DefaultValue("Пакет бланков регистрации")]
        R = 3,

        /// <summary>
        /// Пакет протоколов проверки экзаменационной работы
        /// </summary>
        [DefaultValue("Пакет протоколов проверки письменной части")]
        Pro = 4,

        /// <summary>
        /// Пакет копий устных ответов или документы дополнений
        /// </summary>
        [DefaultValue("Пакет ответов устной части или дополнений")]
        D = 5,

        /// <summary>
        /// Протоколы, ведомости и т.п.
        /// </summary>
        [DefaultValue("Протоколы, ведомости и т.п.")]
        E = 6,

        /// <summary>
        /// Бланки регистрации на устный экзамен
        /// </summary>
        [DefaultValue("Бланк регистрации (устный)")]
        RO = 9,

        /// <summary>
        /// Ведомости ППЭ 13
        /// </summary>
        [DefaultValue("Ведомость ППЭ №13")]
        Vd13 = 10,

        /// <summary>
        /// Форма 18 Маш
        /// </summary>
        [DefaultValue("Форма 18 МАШ")]
        Act = 12,

        /// <summary>
        /// Форма 12 ППЭ
        /// </summary>
        [DefaultValue("Ведомость ППЭ №12")]
        Vd12 = 13,

        /// <summary>
        /// Пакет протоколов проверки работ №2
        /// </summary>
        [DefaultValue("Пакет протоколов проверки (№2)")]
        P2 = 20

    }
}
