/*
 * Gives names to the ninth-grade subject codes, each with a Russian caption in a Description
 * attribute. Codes 1 to 13, 18, 20 to 22, 29, 30, 31 and 33 match SubjectsEnumGIA11 member for
 * member.
 */
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators
{
    /// <summary>
    /// Перечисление кодов предметов (девятитклассных) из таблицы SubjectsDict
    /// </summary>
    public enum SubjectsEnumGIA9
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

        /// <summary>
        /// Code 14 has no member here, unlike ChineseLanguageWritten in SubjectsEnumGIA11.
        /// </summary>
        [Description("Литература")]
        Literature = 18,
        [Description("Сочинение")]
        Composition = 20,
        [Description("Изложение")]
        Exposition = 21,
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

        /// <summary>
        /// Code 34 means ChechenLanguageOral here but ChineseLanguageOral in SubjectsEnumGIA11, so
        /// casting a value from one enum to the other by number turns one subject into the other.
        /// </summary>
        [Description("Чеченский устный")]
        ChechenLanguageOral = 34
    }
}
