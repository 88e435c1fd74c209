/*
 * Moves objects between lists and DataTables by reflection on their public properties. ToTable
 * runs IterateThroughProperties twice on the same table: first a prepare pass that adds one column
 * per property name, then a fill pass that adds one row per item, so the columns exist before any
 * row is written. ToCollectionOf goes the other way, creating one object per row and setting
 * writable properties from matching columns. ToSimpleType stands apart: it parses a string into
 * the type of a sample value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Reflection;
using System.ComponentModel;

using System.Globalization;

namespace QuavaVex.Convert
{
    public class ObjectConverter
    {

        /// <summary>
        /// In the prepare pass count is 1 only so that the property loop runs once. The collection
        /// is not read in that pass, so an empty collection still yields all the columns and, after
        /// the fill pass, no rows.
        /// </summary>
        protected static void IterateThroughProperties<T>(ICollection<T> obj, ref DataTable table, bool prepare)
        {
                int count = prepare ? 1 : obj.Count;
                PropertyInfo[] info = typeof(T).GetProperties();

                for (int i = 0; i < count; i++)
                {
                    DataRow row = null;

                    if (!prepare)
                    {
                        row = table.NewRow();
                    }

                    foreach (PropertyInfo property in info)
                    {
                        string column_name = "";

                        if (property != null)
                        {
                            column_name = property.Name;

                            if (prepare)
                            {
                                // Skipping names already present avoids the DuplicateNameException
                                // that Columns.Add throws for a repeated column name. Columns
                                // added by name alone get the string data type.
                                if (!table.Columns.Contains(column_name))
                                {
                                    table.Columns.Add(column_name);
                                }
                            }
                            else
                            {
                                // ElementAt indexes directly when the collection is an IList<T>;
                                // otherwise it enumerates from the start for each property of each
                                // item.
                                T item = obj.ElementAt<T>(i);
                                Object value = property.GetValue(item, null);
                                row[column_name] = value;
                            }
                        }
                    }

                    if (!prepare)
                    {
                        table.Rows.Add(row);
                    }
                }

        }


        public static DataTable ToTable<T>(CollectionBase obj)
        {
            // The table is named after T, for example "Person" for List<Person>.
            DataTable table = new DataTable(typeof(T).Name);
            List<T> list = new List<T>();
            // Each element is cast to T while copying, so a CollectionBase holding any other type
            // throws InvalidCastException.
            foreach (T item in obj)
            {
                list.Add(item);
            }

            ObjectConverter.IterateThroughProperties<T>(list, ref table, true);
            ObjectConverter.IterateThroughProperties<T>(list, ref table, false);

            return table;
        }

        public static DataTable ToTable<T>(ICollection<T> obj)
        {
            DataTable table = new DataTable(typeof(T).Name);
            ObjectConverter.IterateThroughProperties<T>(obj, ref table, true);
            ObjectConverter.IterateThroughProperties<T>(obj, ref table, false);

            return table;
        }

        /// <summary>
        /// Builds one T per row, so T needs a public parameterless constructor for
        /// Activator.CreateInstance. Each property is read from a column named
        /// "TypeName.PropertyName" when ReflectedType is set, for example "Person.Age", or else from
        /// a column with the bare property name, as ToTable makes them. Indexing a row by a column
        /// name that does not exist throws ArgumentException.
        /// </summary>
        public static List<T> ToCollectionOf<T>(DataTable table)
        {
            List<T> collection = new List<T>();
            Type class_type = typeof(T);

            PropertyInfo[] class_properties = typeof(T).GetProperties();

            foreach(DataRow row in table.Rows)
            {
                // Activator.CreateInstance builds a fresh object for every row, so no two rows
                // share an instance.
                object obj = Activator.CreateInstance(class_type);
                foreach(PropertyInfo column in class_properties)
                {
                    string name = "";
                    // For properties taken from typeof(T).GetProperties(), ReflectedType is T, so
                    // the qualified name is tried first.
                    if (column.ReflectedType != null)
                    {
                        name = string.Format("{0}.{1}", column.ReflectedType.Name, column.Name);
                    }
                    else
                    {
                        name = column.Name;
                    }

                    object value = row.Table.Columns.Contains(name) ? row[name] : row[column.Name];

                    // The Instance flag leaves static properties out, so a public static property
                    // that GetProperties returned comes back null here and is skipped.
                    PropertyInfo p = class_type.GetProperty(column.Name, BindingFlags.Public | BindingFlags.Instance);

                    // Only a public instance property found under its own name, and writable,
                    // receives the value; anything else is skipped without an error.
                    if (p != null)
                    {
                        if (p.CanWrite)
                        {
                            // ToTable's columns hold text and an empty cell holds DBNull, so the
                            // value is turned back into the property's type.
                            if (value == DBNull.Value) value = null;
                            else if (!p.PropertyType.IsInstanceOfType(value)) value = TypeDescriptor.GetConverter(p.PropertyType).ConvertFrom(null, table.Locale, value);
                            p.SetValue(obj, value, null);
                        }
                    }
                }
                collection.Add((T)obj);

            }

            return collection;
        }

        /// <summary>
        /// Пытается преобразовать строковое значение в любой простой тип
        /// </summary>
        /// <param name="source">Строка содержащая значение</param>
        /// <param name="value">Переменная соответствующего типа, в кооторый должное быть преобразовано (только тип переменной, но не её значение)</param>
        /// <param name="format">Формат, для даты</param>
        /// <returns>Удалось ли конвертировать</returns>
        public static bool ToSimpleType(string source, ref Object value, string format = "")
        {
            bool converted = false;
            // value must be a non-null boxed sample of the target type, for example (object)0 for
            // Int32. Only its type is read, and GetType on null throws NullReferenceException.
            Type type = value.GetType();

            if (type == typeof(Boolean)) {
                // Matching is by lowercase prefix, and the true words are checked first. "Yes
                // please" gives true, "nope" gives false because it starts with "no", and "n"
                // matches neither and leaves converted false.
                string text = source.ToLower();
                if (text.StartsWith("true") || text.StartsWith("yes") || text.StartsWith("on")) {
                    value = true;
                    converted = true;
                } else if (text.StartsWith("false") || text.StartsWith("no") || text.StartsWith("off")) {
                    value = false;
                    converted = true;
                }
            } else if (type == typeof(Int64)) {
                Int64 res = -1;
                converted = Int64.TryParse(source, out res);
                if (converted) {
                    value = res;
                }
            } else if (type == typeof(UInt64)) {
                UInt64 ures = 0;
                converted = UInt64.TryParse(source, out ures);
                if (converted) {
                    value = ures;
                }
            } else if (type == typeof(Int32)) {
                Int32 ires = -1;
                // A failed parse returns false and leaves value as the sample. For example,
                // "3000000000" against an Int32 sample overflows and fails this way.
                converted = Int32.TryParse(source, out ires);
                if (converted) {
                    value = ires;
                }
            } else if (type == typeof(UInt32)) {
                UInt32 uires = 0;
                converted = UInt32.TryParse(source, out uires);
                if (converted) {
                    value = uires;
                }
            } else if (type == typeof(Int16)) {
                Int16 ides = 0;
                converted = Int16.TryParse(source, out ides);
                if (converted) {
                    value = ides;
                }
            } else if (type == typeof(UInt16)) {
                UInt16 udes = 0;
                converted = UInt16.TryParse(source, out udes);
                if (converted) {
                    value = udes;
                }
            } else if (type == typeof(Double)) {
                Double dres = 0;
                // Double, Single and Decimal parsing follow the current culture, so whether "1,5"
                // or "1.5" is read as one and a half depends on its decimal separator.
                converted = Double.TryParse(source, out dres);
                if (converted) {
                    value = dres;
                }
            } else if (type == typeof(Single)) {
                Single fres = 0;
                converted = Single.TryParse(source, out fres);
                if (converted) {
                    value = fres;
                }
            } else if (type == typeof(Decimal)) {
                Decimal decres = 0;
                converted = Decimal.TryParse(source, out decres);
                if (converted) {
                    value = decres;
                }
            } else if (type == typeof(Byte)) {
                Byte bs = 0;
                converted = Byte.TryParse(source, out bs);
                if (converted) {
                    value = bs;
                }
            } else if (type == typeof(SByte)) {
                SByte ib = 0;
                converted = SByte.TryParse(source, out ib);
                if (converted) {
                    value = ib;
                }
            } else if (type == typeof(Char)) {
                // Only the first character is taken and the rest is not checked; an empty source
                // throws IndexOutOfRangeException.
                value = source[0];
                converted = true;
            } else if (type == typeof(DateTime)) {
                DateTime dte = new DateTime();
                // A non-empty format such as "dd.MM.yyyy" requires an exact match under the
                // invariant culture. With no format, DateTime.TryParse uses the current culture.
                if (format.Length > 0) {
                    converted = DateTime.TryParseExact(source, format, CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dte);
                } else {
                    converted = DateTime.TryParse(source, out dte);
                }
                if (converted) {
                    value = dte;
                }
            }

            // Any other sample type, such as String, falls through every branch, so the method
            // returns false and value is left untouched.
            return converted;
        }
        
    }
}
