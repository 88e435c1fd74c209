using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Состояние объекта
    /// </summary>
    public enum ItemState
    {
        /// <summary>
        /// Неизвестный
        /// </summary>
        [DefaultValue("Неизвестное состояние")]
        Unknown = -1,

        /// <summary>
        /// Обычный
        /// </summary>
        [DefaultValue("Оригинальный объект")]
        Normal = 0,

        /// <summary>
        /// Новый 
        /// </summary>
        [DefaultValue("Новый объект")]
        New = 1,

        /// <summary>
        /// Обновлённый
        /// </summary>
        [DefaultValue("Изменённый объект")]
        Updated = 2,

        /// <summary>
        /// Удалённый
        /// </summary>
        [DefaultValue("Удалённый объект")]
        Deleted = 3,

        /// <summary>
        /// Клонированный объект
        /// </summary>
        [DefaultValue("Клонированный объект")]
        Cloned = 4
    }
}
