/*
 * Names the states of a package, each with a Russian caption in a DefaultValue attribute.
 */
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Состояние (Condition) пакета
    /// </summary>
    public enum PackageCondition
    {
        /// <summary>
        /// Unknown is -1 rather than 0, and no member holds 0, so default(PackageCondition) is 0,
        /// which has no name.
        /// </summary>
        [DefaultValue("Неизвестный/не установленный статус")]
        Unknown = -1,
        [DefaultValue("Зарегистрирован")]
        Registered = 10,
        [DefaultValue("Импортирован/выгружен повторно")]
        Imported = 11,
        [DefaultValue("Сохранён без проверки")]
        SavedNoCheck = 12,
        [DefaultValue("Сохранён с ошибками после проверки")]
        SavedWithErrors = 13,
        [DefaultValue("Правила проверки отключены")]
        AllRulesAreOff = 14,
        [DefaultValue("Сохранён после проверки (без ошибок)")]
        CheckedAndSaved = 19,
        [DefaultValue("Загружены бланки (без ошибок)")]
        Uploaded = 20,
        [DefaultValue("Блокирован (ошибка обработки бланков)")]
        Blocked = 123
    }
}
