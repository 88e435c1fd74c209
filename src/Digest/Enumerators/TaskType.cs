/*
 * Numbers the four exam parts A to D as 0 to 3, each with a Russian label in DefaultValue.
 */
using System.ComponentModel;

namespace QuavaVex.Digest.Enumerators {
    public enum TaskType {
        [DefaultValue(@"часть А (в основном сочинение/изложение)")] Part_A = 0,
        [DefaultValue(@"часть В (краткие ответы)")] Part_B = 1,
        [DefaultValue(@"часть С (развернутые ответы)")] Part_C = 2,
        [DefaultValue(@"часть D (устная часть)")] Part_D = 3
    }
}
