/*
 * Extension methods that read the Description or DefaultValue attribute of a value of any type T.
 * They return null when T is not an enum, the value matches no member, or the member lacks the
 * attribute.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace QuavaVex.Helpers
{
    public static class StringEnumExtension
    {
        /// <summary>
        /// Finds the member by number: for a value of 2 the loop stops at the member whose value is
        /// 2 and reads its attribute. foreach (int val ...) unboxes each value, so a non-int enum
        /// throws InvalidCastException. Unlike EnumeratorConverter.GetDescription, a missing
        /// attribute gives null, not an empty string.
        /// </summary>
        public static string GetDescription<T>(this T e)
        {
            string description = null;

            if (e is Enum)
            {
                Type type = e.GetType();
                Array values = System.Enum.GetValues(type);

                foreach (int val in values)
                {
                    if (val == System.Convert.ToInt32(e, CultureInfo.InvariantCulture))
                    {
                        var memInfo = type.GetMember(type.GetEnumName(val));
                        var descriptionAttributes = memInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                        if (descriptionAttributes.Length > 0)
                        {
                            description = ((DescriptionAttribute) descriptionAttributes[0]).Description;
                        }

                        break;
                    }
                }
            }

            return description;
        }

        /// <summary>
        /// Uses the same lookup as GetDescription and returns the attribute's value as text.
        /// </summary>
        public static string GetDefaultValueAttribute<T>(this T e)
        {
            string value = null;

            if (e is Enum)
            {
                Type type = e.GetType();
                Array values = System.Enum.GetValues(type);

                foreach (int val in values)
                {
                    if (val == System.Convert.ToInt32(e, CultureInfo.InvariantCulture))
                    {
                        var memInfo = type.GetMember(type.GetEnumName(val));
                        var defaultValueAttributes =
                            memInfo[0].GetCustomAttributes(typeof(DefaultValueAttribute), false);
                        if (defaultValueAttributes.Length > 0)
                        {
                            var att = (DefaultValueAttribute) defaultValueAttributes[0];
                            value = att.Value.ToString();
                        }

                        break;
                    }
                }
            }

            return value;
        }
    }
}
