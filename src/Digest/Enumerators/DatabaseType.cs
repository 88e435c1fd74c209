using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Тип хранилища
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>
        /// Неизвестное хранилище (ошибка)
        /// </summary>
        [DefaultValue("Неизвестно")]
        None = 0,

        /// <summary>
        /// The DefaultValue text is the display label; None = 0 marks an unknown store.
        /// </summary>
        [DefaultValue("Проект IXORA TestReader")]
        AbbyyProject = 1,

        [DefaultValue("ЕРБД")]
        ERBD = 2,
    }

}
