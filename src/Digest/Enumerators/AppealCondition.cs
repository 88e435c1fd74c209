/*
 * Lists the stages of an appeal as numbers, each with a Russian caption held in a DefaultValue
 * attribute.
 */
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    //Состояния работы с апелляциями
    public enum AppealCondition
    {
        /// <summary>
        /// The values are spread out rather than consecutive, so an int with no named member, such
        /// as 13 or 50, still casts to AppealCondition without error and prints as the bare number.
        /// </summary>
        [DefaultValue("предварительная")]
        Preliminary = 0,
        [DefaultValue("создана")]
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
        [DefaultValue("удовлетворена")]
        Satisfied = 100,
        [DefaultValue("отклонена")]
        Declined = 101,
        [DefaultValue("заблокирована")]
        Blocked = 103,
        [DefaultValue("на перепроверке ФКК")]
        Detained = 1000,
    }
}
