using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Варианты удаления апелляции или перепроверки
    /// </summary>
    public enum DeleteAppeal
    {
        /// <summary>
        /// Не удалять
        /// </summary>
        [DefaultValue("не удалять")]
        DontDelete = 0,
        /// <summary>
        /// Удалить
        /// </summary>
        [DefaultValue("удалить")]
        Delete = 1
    }
}
