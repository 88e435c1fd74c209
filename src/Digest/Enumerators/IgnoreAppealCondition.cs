using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Перечисление, для указания условия принятия объекта из пакета: учитывать или не учитывать статус при принятии
    /// </summary>
    public enum IgnoreAppealCondition
    {
        /// <summary>
        /// Учитывать статус апелляции
        /// </summary>
        [DefaultValue("учитывать статус апелляции")]
        DontIgnore = 0,
        /// <summary>
        /// Игнорировать статус апелляции
        /// </summary>
        [DefaultValue("игнорировать статус апелляции")]
        Ignore = 1,
        /// <summary>
        /// Не указано
        /// </summary>
        [DefaultValue("не указано")]
        Unknown = 2
    }
}
