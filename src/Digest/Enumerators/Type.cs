/*
 * Orders scheme kinds from None (0) to Scale (4); from Simple on, each label lists one more kind
 * of content than the one before.
 */
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators {
    public enum Type {
        [DefaultValue("Неизвестно")] None = 0,
        [DefaultValue("Пустая схема")] Empty = 1,
        [DefaultValue("Схема с предметами и регионами")] Simple = 2,
        [DefaultValue("Схема с предметами, регионами и бланками")] Image = 3,
        [DefaultValue("Схема с предметами, регионами, бланками и ключами")] Scale = 4
    }
}
