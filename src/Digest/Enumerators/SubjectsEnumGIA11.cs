/*
 * Gives names to the eleventh-grade subject codes, each with a Russian caption in a Description
 * attribute rather than DefaultValue.
 */
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Перечисление кодов предметов (одиннадцатиклассных) из таблицы SubjectsDict
    /// </summary>
    public enum SubjectsEnumGIA11
    {
        [Description("Русский язык")]
        RussianLanguage = 1,
        [Description("Математика профильная")]
        AdvancedMaths = 2,
        [Description("Физика")]
        Physics = 3,
        [Description("Химия")]
        Chemistry = 4,           
        [Description("Информатика и ИКТ")]
        Informatics = 5,                 
        [Description("Биология")]
        Biology = 6,                    
        [Description("История")]
        History = 7,                    
        [Description("География")]
        Geography = 8,                   
        /// <summary>
        /// Each written foreign language has an oral counterpart 20 higher: English 9 and 29,
        /// German 10 and 30, French 11 and 31, Spanish 13 and 33, Chinese 14 and 34.
        /// </summary>
        [Description("Английский язык")]
        EnglishLanguageWritten = 9,    
        [Description("Немецкий язык")]
        GermanLanguageWritten = 10,       
        [Description("Французcкий язык")]
        FrenchLanguageWritten = 11,     
        [Description("Обществознание")]
        SocialStudies = 12,                   
        [Description("Испанский язык")]
        SpanishLanguageWritten = 13,
        [Description("Китайский язык")]
        ChineseLanguageWritten = 14,

        /// <summary>
        /// Codes 15 to 17, 19, 23 to 28 and 32 have no member here, so casting them gives unnamed
        /// values.
        /// </summary>
        [Description("Литература")]
        Literature = 18,
        [Description("Сочинение")]
        Composition = 20,
        [Description("Изложение")]
        Exposition = 21,
        /// <summary>
        /// BaseMaths 22 and AdvancedMaths 2 are separate codes for the two levels of mathematics.
        /// </summary>
        [Description("Математика базовая")]
        BaseMaths = 22,
        [Description("Английский устный")]
        EnglishLanguageOral = 29,      
        [Description("Немецкий устный")]
        GermanLanguageOral = 30,          
        [Description("Французcкий устный")]
        FrenchLanguageOral = 31,        
        [Description("Испанский устный")]
        SpanishLanguageOral = 33,
        [Description("Китайский устный")]
        ChineseLanguageOral = 34
    }
}
