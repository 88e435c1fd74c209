/*
 * Builds one C per member of enum E, passing the member value and its DefaultValue text to C's
 * constructor in EnumeratorConverter's order. If any member lacks the attribute, the two lists
 * differ in length and an empty list is returned.
 */
using System;
using System.Collections.Generic;

namespace QuavaVex.Helpers
{
    public class EnumToList<E, C>
    {
        public static List<C> GetList()
        {
            var result = new List<C>();
            var converter = new EnumeratorConverter(typeof(E));
            var defaults = converter.GetDefaultValues();
            var values = converter.GetValues();

            if (defaults.Count == values.Count && defaults.Count > 0)
            {
                var index = 0;

                foreach (var def in defaults)
                {
                    var args = new object[]
                    {
                        values[index],
                        def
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
