/*
 * Numbers each test type from 1 to 9 with a Russian label in DefaultValue; 0 and 2 have no member,
 * so default(TestTypeNS) is an unnamed value.
 */
using System.ComponentModel;
namespace QuavaVex.Digest.Enumerators {
    public enum TestTypeNS {
        [DefaultValue("Тренировочное тестирование 11")] TUSE = 1,
        [DefaultValue("Сочинение(изложение)")] COMPOSITION = 3,
        [DefaultValue("Единый Государственный Экзамен")] USE = 4,
        [DefaultValue("Государственные Выпускные Экзамены 11")] SFE11 = 5,
        [DefaultValue("Основной Государственный Экзамен")] BSE = 6,
        [DefaultValue("Государственные Выпускные Экзамены 9")] SFE9 = 7,
        [DefaultValue("Национальные Экзамены")] NE9 = 8,
        [DefaultValue("Итоговое собеседование")] SS9 = 9
    }
}
