/*
 * TypeConverter that shows enum members as their DefaultValue attribute text and parses that text
 * back, falling back to member names where there is no attribute. GetValues and GetDefaultValues
 * expose the members and their texts for list builders such as EnumToList, which relies on both
 * lists lining up.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Globalization;

namespace QuavaVex.Helpers
{
    public partial class EnumeratorConverter : EnumConverter
    {
        private Type enum_type;

        public EnumeratorConverter(Type type) : base(type)
        {
            this.enum_type = type;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, System.Type dest_type)
        {
            return dest_type == typeof(string);
        }

        /// <summary>
        /// Finds the member by name, so value must be a defined member; a value with no name, such
        /// as combined flags, passes a null name to GetField, which throws. destType is not
        /// examined, and the result is always a string.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            var da = (DefaultValueAttribute) Attribute.GetCustomAttribute(
                enum_type.GetField(System.Enum.GetName(enum_type, value)),
                typeof(DefaultValueAttribute));

            if (da == null)
            {
                return value.ToString();
            }

            return da.Value.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type source_type)
        {
            return source_type == typeof(string);
        }

        /// <summary>
        /// Attribute text is tried before member names. With Red marked DefaultValue("red"), "red"
        /// matches in the loop, while "Red" reaches Enum.Parse. Enum.Parse is case-sensitive and
        /// throws ArgumentException for unknown text. The fallback casts value to string.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            object result = null;

            foreach (var field in enum_type.GetFields())
            {
                DefaultValueAttribute attrib =
                    (DefaultValueAttribute) Attribute.GetCustomAttribute(field, typeof(DefaultValueAttribute));

                if (attrib != null && value.ToString() == attrib.Value.ToString())
                {
                    result = System.Enum.Parse(enum_type, field.Name);
                    break;
                }
            }

            if (result == null)
            {
                result = System.Enum.Parse(enum_type, (string) value);
            }

            return result;
        }

        public List<object> GetValues()
        {
            return enum_type.GetEnumValues().Cast<object>().ToList();
        }

        /// <summary>
        /// Members without the attribute are skipped, so this list can be shorter than GetValues
        /// and then its indexes no longer match.
        /// </summary>
        public List<string> GetDefaultValues()
        {
            var defaults = new List<string>();
            var values = enum_type.GetEnumValues().Cast<object>().ToList();

            foreach (var item in values)
            {
                DefaultValueAttribute da =
                    (DefaultValueAttribute) Attribute.GetCustomAttribute(enum_type.GetField(item.ToString()),
                        typeof(DefaultValueAttribute));

                if (da != null) defaults.Add(da.Value.ToString());
            }

            return defaults;
        }

        /// <summary>
        /// Returns the member's DescriptionAttribute text, or an empty string when there is none.
        /// The DeclaringType filter picks the enum's own member among members of that name.
        /// </summary>
        public static string GetDescription<T>(T enumMember) where T: struct, Enum
        {
            string result = string.Empty;
            Type enumType = typeof (T);

            string name = Enum.GetName(enumType, enumMember);
            object[] attrs =
                    enumType.GetMember(name).FirstOrDefault(m => m.DeclaringType == enumType)
                            .GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attrs != null && attrs.Count() > 0)
            {
                result = ((DescriptionAttribute)attrs[0]).Description;
            }

            return result;
        }
    }
}
