using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Тип лицензии ПО
    /// </summary>
    public enum LicenseType
    {
        /// <summary>
        /// Не известен
        /// </summary>
        [DefaultValue("Неизвестная")]
        Unknown = -1,
        /// <summary>
        /// Свободно распространяемая демо-версия
        /// </summary>
        [DefaultValue("Свободно распространяемая демо-версия")]
        Demo = 1,
        /// <summary>
        /// Свободно распространяемая версия
        /// </summary>
        [DefaultValue("Свободно распространяемая версия")]
        Free = 2,
        /// <summary>
        /// Платная, ограниченная версия
        /// </summary>
        [DefaultValue("Платная ограниченная версия")]
        Limited = 3,
        /// <summary>
        /// Платная версия
        /// </summary>
        [DefaultValue("Платная неограниченная версия")]
        Unlimited = 4
    }
}
