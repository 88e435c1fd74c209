/*
 * Tests turning enum members into display captions and back. EnumeratorConverter shows a member's
 * caption, accepts either the caption or the member name when parsing, and lists members together
 * with their captions. EnumToList and EnumToListWithValues build caption objects for the members
 * that have captions, and the string extensions read a member's Description or DefaultValue,
 * giving null when it is missing. Utilities.SubjectName formats a subject name from its number.
 */
using System;
using System.Linq;
using QuavaVex.Digest.Enumerators;
using QuavaVex.Helpers;
using Xunit;

namespace QuavaVex.Tests
{
    public class EnumCaptionTests
    {
        /// <summary>
        /// Item type the list builders construct; EnumToListWithValues also fills Number with the
        /// member's integer value, as the ItemState check shows.
        /// </summary>
        public class Caption
        {
            public readonly object Value;
            public readonly string Text;
            public readonly int Number;
            public Caption(object value, string text) { Value = value; Text = text; }
            public Caption(object value, string text, int number) : this(value, text) { Number = number; }
        }

        [Fact]
        public void EnumeratorConverter_ShowsCaptionAndParsesItBack()
        {
            var converter = new EnumeratorConverter(typeof(AppealType));
            Assert.Equal("Апелляция по процедуре", converter.ConvertTo(AppealType.Procedure, typeof(string)));
            Assert.Equal(AppealType.Procedure, converter.ConvertFrom("Апелляция по процедуре"));
            // When the text matches no caption, ConvertFrom falls back to the member name, and
            // text matching neither throws an ArgumentException or a subclass.
            Assert.Equal(AppealType.Review, converter.ConvertFrom("Review"));
            Assert.ThrowsAny<ArgumentException>(() => converter.ConvertFrom("Нет такой"));
        }

        [Fact]
        public void EnumeratorConverter_ListsValuesCaptionsAndDescriptions()
        {
            var converter = new EnumeratorConverter(typeof(ConflictComission));
            // The captions come back in the same order as the values they belong to.
            Assert.Equal(new object[] { ConflictComission.Accepted, ConflictComission.Declined }, converter.GetValues());
            Assert.Equal(new[] { "принято", "отклонено КК" }, converter.GetDefaultValues());

            // Members without [DefaultValue] are shown by name and have no caption.
            var plain = new EnumeratorConverter(typeof(SubjectsEnumGIA9));
            Assert.Equal("Physics", plain.ConvertTo(SubjectsEnumGIA9.Physics, typeof(string)));
            // A type with no captions gives an empty caption list, not a list of member names.
            Assert.Empty(plain.GetDefaultValues());

            // The static GetDescription gives an empty string for a member without a Description,
            // while the extension at the Result check gives null.
            Assert.Equal("Физика", EnumeratorConverter.GetDescription(SubjectsEnumGIA9.Physics));
            Assert.Equal("", EnumeratorConverter.GetDescription(AppealType.Result));
        }

        [Fact]
        public void EnumToList_PairsMembersWithCaptionsAndNumbers()
        {
            var list = EnumToList<DeleteAppeal, Caption>.GetList();
            Assert.Equal(new object[] { DeleteAppeal.DontDelete, DeleteAppeal.Delete }, list.Select(c => c.Value));
            Assert.Equal(new[] { "не удалять", "удалить" }, list.Select(c => c.Text));

            // GetValues orders by unsigned value, so Unknown = -1 comes last, with its own caption and number.
            var last = EnumToListWithValues<ItemState, Caption>.GetList().Last();
            Assert.Equal((ItemState.Unknown, "Неизвестное состояние", -1), ((ItemState) last.Value, last.Text, last.Number));

            // Members without a caption are skipped, so an enum that has none yields an empty
            // list.
            Assert.Empty(EnumToList<SubjectsEnumGIA9, Caption>.GetList());
        }

        [Fact]
        public void StringEnumExtension_ReadsDescriptionAndDefaultValue()
        {
            Assert.Equal("Основной Государственный Экзамен", ProjectType.BSE.GetDescription());
            Assert.Equal("Все проекты", ProjectType.ALL.GetDefaultValueAttribute());
            Assert.Null(AppealType.Result.GetDescription());
            Assert.Null(SubjectsEnumGIA9.Physics.GetDefaultValueAttribute());
            // Both an undefined enum value and a plain int give null rather than throwing.
            Assert.Null(((ProjectType) 77).GetDescription());
            Assert.Null(5.GetDescription());
        }

        [Fact]
        public void SubjectName_WithAndWithoutCode()
        {
            // With the flag set, the number is padded to two digits and followed by " - " before
            // the name; an unknown number gives the fallback text with the number in parentheses.
            Assert.Equal("05 - Информатика и ИКТ", Utilities.SubjectName(5, true));
            Assert.Equal("Чеченский устный", Utilities.SubjectName(34, false));
            Assert.Equal("Неизвестный предмет (99)", Utilities.SubjectName(99, true));
        }
    }
}
