/*
 * Like EnumToList, but also passes each member's numeric value as a third argument, so C needs a
 * constructor taking the enum value, a string and an int. Cast<int> requires an int-based enum.
 * The indexes line up because Enum.GetValues and GetEnumValues return members in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuavaVex.Helpers
{
    public class EnumToListWithValues<E, C>
    {
        public static List<C> GetList()
        {
            var result = new List<C>();
            var converter = new EnumeratorConverter(typeof(E));
            var defaults = converter.GetDefaultValues();
            var values = converter.GetValues();
            var numbers = Enum.GetValues(typeof(E)).Cast<int>().ToList();

            if (defaults.Count == values.Count && defaults.Count > 0)
            {
                var index = 0;

                foreach (var def in defaults)
                {
                    var args = new object[]
                    {
                        values[index],
                        def,
                        numbers[index]
                    };

                    var e = (C) Activator.CreateInstance(typeof(C), args);
                    result.Add(e);
                    index++;
                }
            }

            return result;
        }
    }
}
