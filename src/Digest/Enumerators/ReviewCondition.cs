/*
 * Lists the stages of a review with the same numbers as AppealCondition, so a value converts
 * between the two by casting, for example Processing 20 to Processing 20.
 */
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Состояния работы с пересмотром работ
    /// Пока всё одинаково с Апелляциями
    /// </summary>
    public enum ReviewCondition
    {
        /// <summary>
        /// The captions match AppealCondition except for the grammatical gender of Preliminary,
        /// Created, Satisfied, Declined and Blocked; the other captions are identical.
        /// </summary>
        [DefaultValue("предварительный")]
        Preliminary = 0,
        [DefaultValue("создан")]
        Created = 10,
        [DefaultValue("распечатаны бланки")]
        BlanksPrinted = 11,
        [DefaultValue("введены данные")]
        DataEntered = 12,
        [DefaultValue("на обработке")]
        Processing = 20,
        [DefaultValue("ожидание подтверждения")]
        SubmitWait = 30,
        [DefaultValue("введено подтверждение")]
        Submited = 32,
        [DefaultValue("подтверждение на обработке")]
        SubmitProcessing = 40,
        [DefaultValue("создано блокирование")]
        BlockEntered = 52,
        [DefaultValue("блокирование на обработке")]
        BlockProcessing = 60,
        [DefaultValue("удовлетворен")]
        Satisfied = 100,
        [DefaultValue("отклонен")]
        Declined = 101,
        [DefaultValue("заблокирован")]
        Blocked = 103,
        [DefaultValue("на перепроверке ФКК")]
        Detained = 1000,
    }
}
