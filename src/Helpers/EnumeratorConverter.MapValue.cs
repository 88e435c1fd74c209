/*
 * Translates an integer into a fixed negative code through a stateless static lookup, mapping nine
 * listed inputs to their own results and every other input to -1.
 */
namespace QuavaVex.Helpers
{
    using System.ComponentModel;

    public partial class EnumeratorConverter : EnumConverter
    {
        internal static int MapValue(int value)
        {
            switch (value)
            {
                case 16:
                    return -56;
                case 21:
                    return -25;
                case 22:
                    return -64;
                case 24:
                    return -5;
                case 26:
                    return -59;
                case 29:
                    return -13;
                case 33:
                    return -4;
                case 39:
                    return -15;
                case 40:
                    return -14;
                // No listed case returns -1, so -1 marks only inputs outside the table, such as
                // zero or negatives.
                default:
                    return -1;
            }
        }
    }
}
