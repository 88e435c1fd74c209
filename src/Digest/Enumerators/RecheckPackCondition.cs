using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Состояние пакета на перепроверку
    /// </summary>
    public enum RecheckPackCondition
    {
        /// <summary>
        /// Оценки для перепроверки введены
        /// </summary>
        [DefaultValue("создан")]
        Created = 0,
        /// <summary>
        /// Идёт обработка бланков перепроверки
        /// </summary>
        [DefaultValue("на обработке")]
        Processing = 1,
        /// <summary>
        /// Перепроверка завершена
        /// </summary>
        [DefaultValue("обработан")]
        Processed = 2,
        /// <summary>
        /// Перепроверка заблокирована
        /// </summary>
        [DefaultValue("заблокирован")]
        Blocked = 3
    }
}
