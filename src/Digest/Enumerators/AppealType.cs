/*
 * Names the kinds of appeal and recheck, each with a Russian caption in DefaultValue.
 */
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
     /// <summary>
     /// Перечисление типов апелляций и перепроверок
     /// </summary>
    public enum AppealType
    {
        [DefaultValue("Апелляция на результат")]
        Result = 1,
        [DefaultValue("Апелляция по процедуре")]
        Procedure = 2,
        [DefaultValue("Федеральная перепроверка")]
        FederalRecheck = 3,
        [DefaultValue("Региональная перепроверка")]
        RegionalRecheck = 4,
        [DefaultValue("Пересмотр сочинений/изложений")]
        Review = 5,
        /// <summary>
        /// None is declared last but holds 0, so default(AppealType) gives None.
        /// </summary>
        [DefaultValue("Не указан")]
        None = 0
    }
}
