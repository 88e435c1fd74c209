/*
 * Gives each kind of workstation a fixed number and a Russian display label through DefaultValue.
 * The numbers fall in three bands, below 24, 101 to 120, and 1102 to 1111, with gaps inside each.
 * They are not flags, so compare values for equality rather than combining them.
 */
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators {
    /// <summary>
    /// No member is 0, so default(WorkstationType) or an unset field holds an unnamed value. Its
    /// ToString yields "0", and Enum.IsDefined returns false for it.
    /// </summary>
    public enum WorkstationType {
        [DefaultValue("Станция распознавания")] Regnition = 3,
        [DefaultValue("Станция старшего верификатора")] SeniorVerification = 4,
        [DefaultValue("Станция администратора")] Admin = 7,
        [DefaultValue("Станция верификации")] Verification = 8,
        [DefaultValue("Станция сканирования")] Scan = 10,
        [DefaultValue("Станция экспертизы")] Expertise = 12,
        [DefaultValue("Станция экспорта")] Export = 14,
        [DefaultValue("Мониторинг обработки")] Monitoring = 15,
        [DefaultValue("Менеджер отчётов")] ReportManager = 16,
        [DefaultValue("Проверка Результатов")] ResultsProcessor = 17,
        /// <summary>
        /// Reserved01 and Reserved02 carry the same label, so the text alone cannot tell them
        /// apart; only the numbers 18 and 19 do.
        /// </summary>
        [DefaultValue("Дополнительная Станция")] Reserved01 = 18,
        [DefaultValue("Дополнительная Станция")] Reserved02 = 19,
        [DefaultValue("Станция приёмки")] Acceptance = 20,
        [DefaultValue("Станция контроля верификации")] VerificationControl = 21,
        [DefaultValue("Станция настройки")] SettingsStation = 22,
        [DefaultValue("Станция регистрации")] RegisterStation = 23,
        /// <summary>
        /// The second band starts here at 101; numbers 24 through 100 are unused, and 111 is
        /// skipped further down between Analysis and Scaling.
        /// </summary>
        [DefaultValue("Станция управления БД результатов")] DbManager = 101,
        [DefaultValue("Станция апелляций и коррекций")] ResultsStation = 102,
        [DefaultValue("Станция печати свидетельств")] CertificatesStation = 103,
        [DefaultValue("Станция координации печати")] PrintCoordinator = 104,
        [DefaultValue("Станция управления печатью")] PrintManager = 105,
        [DefaultValue("Регистрация номеров свидетельств")] CertNumberRerister = 106,
        [DefaultValue("Редактор схемы")] SchemeEditor = 107,
        [DefaultValue("Станция оперативной статистики")] OperativeStatistics = 108,
        [DefaultValue("Станция отчетной статистики")] StatisticsReporting = 109,
        [DefaultValue("Станция анализа")] Analysis = 110,
        [DefaultValue("Станция управления шкалированием")] Scaling = 112,
        [DefaultValue("Протоколы и отчеты")] ReportsStation = 113,
        [DefaultValue("Менеджер устной части")] AudioManager = 114,
        [DefaultValue("Управление ТОМ")] TomManager = 115,
        [DefaultValue("Редактор заявок")] QueryEditor = 116,
        [DefaultValue("Сбор РБД")] ErbdClient = 117,

        [DefaultValue("Станция печати")] Print = 118,
        [DefaultValue("Станция управления устным экзаменом")] AudioAdmin = 119,
        [DefaultValue("Станция прослушки")] Listen = 120,

        /// <summary>
        /// The third band starts at 1102; 1101 and 1103 have no member, so casting either one
        /// yields an unnamed value.
        /// </summary>
        [DefaultValue("Станция коррекций ПД")] PersonsCorrections = 1102,
        [DefaultValue("Обработчик вееров ответов")] FanComparator = 1104,
        [DefaultValue("Разблокировки")] Reactivator = 1105,
        [DefaultValue("Станция перепроверок")] ResultsProcessing = 1106,
        [DefaultValue("Редактор зон")] ZoneEditor = 1107,
        [DefaultValue("Редактор шкал")] ScalingEditor = 1108,
        [DefaultValue("Заказ ЭМ")] ExamMaterialsQueries = 1109,
        [DefaultValue("Импорт ГИА")] GiaImporter = 1110,
        [DefaultValue("Станция итогового собеседования")] FinalInterview = 1111
    }

}
