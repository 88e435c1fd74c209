using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Варианты решения Конфликтной комиссии
    /// </summary>
    public enum ConflictComission
    {
        /// <summary>
        /// Accepted is 0, so a default value means accepted.
        /// </summary>
        [DefaultValue("принято")]
        Accepted = 0,
        [DefaultValue("отклонено КК")]
        Declined = 1
    }
}
