/*
 * Reads, once per type T, the names that XmlRoot, XmlAttribute and XmlElement attributes give to T
 * and its public properties, and keeps them in a static cache. GetAttributeName builds that cache
 * on first use, turns a lambda such as x => x.Prop into its Xml name and reports which attribute
 * kind supplied it. Write uses the same cache to put T's attribute-marked properties, then its
 * element-marked simple properties, onto the current element of an XmlWriter. ClearCache makes the
 * reflection pass run again on the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace QuavaVex.Xml {
    /// <summary>
    /// Holds one type's mapping. XmlNames goes from a property name, or the class name for XmlRoot,
    /// to its Xml name; XmlTypes goes from the same key to the attribute type that supplied it.
    /// </summary>
    internal sealed class ClassInfo {
        public Type ClassType { set; get; }
        public Dictionary<string, string> XmlNames { get; set; }
        public Dictionary<string, Type> XmlTypes { get; set; }
        public Dictionary<string, int> XmlOrder { get; set; }
        public ClassInfo(Type o_type) {
            ClassType = o_type;
            XmlNames = new Dictionary<string, string>();
            XmlTypes = new Dictionary<string, Type>();
        }
    }

    // XmlNames.Keys - имя свойства класса 
    // в XmlNames значения - имена Xml атрибута/Элемента 
    public static class Metadata<T> {
        // кэш данных атрибутов свойств класса T
        static Dictionary<string, object> values_cache = new Dictionary<string, object>();
        /// <summary>
        /// Static fields of a generic class exist once per T, and only a ClassInfo for T is ever
        /// added, so this list holds at most one entry.
        /// </summary>
        static List<ClassInfo> classes_cache = new List<ClassInfo>();

        public static void ClearCache() {
            classes_cache.Clear();
        }

        static bool GatherData<V>(Expression<Func<T, V>> member, out Type attr_type) {
            bool ret_value = false;
            attr_type = null;
            return ret_value;
        }

        // Возвращает имя XmlAttribute или XmlElement класса T
        public static string GetAttributeName<V>(Expression<Func<T, V>> member, out Type attr_type) {
            // Stays empty when the member has no Xml attribute or is not a property.
            string ret_value = "";
            attr_type = null;
            Type member_type;
            Type ot, vt;
            string member_name = "";
            
            ot = typeof(T);
            vt = typeof(V);            

            ClassInfo ci = classes_cache.Where(c => {
                return c.ClassType == ot;
            }).FirstOrDefault();
            // Built only on first use for T. Dictionary.Add throws on a duplicate key, so each
            // property may carry only one of XmlRoot, XmlAttribute or XmlElement. An attribute
            // that gives no name stands for the member's own name, as in XmlSerializer.
            if (ci == null) {
                ci = new ClassInfo(ot);
                string xml_name = "";                

                // свойства самого класса
                member_type = typeof(XmlRootAttribute);
                // C# forbids a member named like its class, so the class-name key cannot collide
                // with a property key.
                List<Attribute> attrs = ot.GetCustomAttributes(false).Select(a => a as Attribute).ToList();
                if (attrs.Count > 0) {
                    Attribute attr = attrs.Where(a => a.GetType() == member_type).FirstOrDefault();
                    if (attr != null) {
                        xml_name = (attr as XmlRootAttribute).ElementName;
                        ci.XmlNames.Add(ot.Name, xml_name.Length > 0 ? xml_name : ot.Name);
                        ci.XmlTypes.Add(ot.Name, member_type);                        
                    }
                }
                
                // Only public properties are read; fields never get an entry.
                foreach (var p in ot.GetProperties()) {
                    member_type = typeof(XmlRootAttribute);
                    if (Attribute.IsDefined(p, member_type)) {
                        XmlRootAttribute func_attr = Attribute.GetCustomAttribute(p, member_type) as XmlRootAttribute;
                        if (func_attr != null) {
                            xml_name = func_attr.ElementName;
                            ci.XmlNames.Add(p.Name, xml_name.Length > 0 ? xml_name : p.Name);
                            ci.XmlTypes.Add(p.Name, member_type);
                        }
                    }

                    member_type = typeof(XmlAttributeAttribute);
                    if (Attribute.IsDefined(p, member_type)) {
                        XmlAttributeAttribute func_attr = Attribute.GetCustomAttribute(p, member_type) as XmlAttributeAttribute;
                        if (func_attr != null) {
                            xml_name = func_attr.AttributeName;
                            ci.XmlNames.Add(p.Name, xml_name.Length > 0 ? xml_name : p.Name);
                            ci.XmlTypes.Add(p.Name, member_type);
                        }
                    }

                    member_type = typeof(XmlElementAttribute);
                    if (Attribute.IsDefined(p, member_type)) {
                        XmlElementAttribute func_attr = Attribute.GetCustomAttribute(p, member_type) as XmlElementAttribute;
                        if (func_attr != null) {
                            xml_name = func_attr.ElementName;
                            ci.XmlNames.Add(p.Name, xml_name.Length > 0 ? xml_name : p.Name);
                            ci.XmlTypes.Add(p.Name, member_type);
                        }
                    }
                }

                classes_cache.Add(ci);
            }

            // An identity lambda such as x => x asks for the class itself. Example: for
            // [XmlRoot("foo")] class Foo, the key Foo maps to "foo", which is returned with
            // XmlRootAttribute; without XmlRoot the result is "Foo" and attr_type stays null.
            if (vt == ot) {
                member_name = ot.Name;
                ret_value = member_name;
            } else if (member != null) {
                // Only member-access bodies such as x => x.Prop are resolved to a name; a field has
                // no Xml name here. A bare parameter body leaves member_name empty.
                if (member.Body.NodeType == ExpressionType.MemberAccess) {
                    MemberExpression me = member.Body as MemberExpression;
                    MemberInfo pi = me.Member;
                    member_name = pi.Name;
                } else if (member.Body.NodeType == ExpressionType.Parameter) {
                    ParameterExpression pp = member.Body as ParameterExpression;
                }
            }

            // A member with an entry gets its Xml name and attribute kind; otherwise the earlier
            // result stands.
            if (ci != null && member_name.Length > 0) {
                if (ci.XmlNames.ContainsKey(member_name)) {
                    ret_value = ci.XmlNames[member_name];
                    attr_type = ci.XmlTypes[member_name];
                }
            }

            return ret_value;
        }
        
        /// <summary>
        /// Writes onto the element the writer is currently positioned in. It writes only the
        /// attributes and simple child elements, not the start or end tag. Values are formatted
        /// as XmlSerializer reads them, and a null value is written as an empty string.
        /// </summary>
        public static bool Write(ref XmlWriter writer, T object_value) {
            bool res = false;
            Type t = typeof(T);
            Type atype;

            ClassInfo ci = classes_cache.Where(c => {
                return c.ClassType == t;
            }).FirstOrDefault();
            // The identity call forces the reflection pass, after which the cache is searched
            // again.
            if (ci == null) {
                GetAttributeName<T>(x => x, out atype);
                ci = classes_cache.Where(c => c.ClassType == t).FirstOrDefault();
            }

            // ci is non-null after the rebuild, so this returns true for any T. For a T with no
            // Xml attributes it writes nothing.
            if (ci != null) {
                res = true;
                var properties = typeof(T).GetProperties().ToList();
                // Attributes are written before any element because XmlWriter throws if an
                // attribute follows child content on the same element.
                foreach (var xkv in ci.XmlTypes.Where(kv => kv.Value == typeof(XmlAttributeAttribute)).ToList()) {
                    if (ci.XmlNames.ContainsKey(xkv.Key)) {
                        string name = ci.XmlNames[xkv.Key];
                        var pi = properties.Where(oi => oi.Name == xkv.Key).FirstOrDefault();
                        if (pi != null) {
                            object val = pi.GetValue(object_value, null);
                            string cc = ToXmlString(val);

                            writer.WriteAttributeString(name, cc);
                        }
                    }
                }

                foreach (var xkv in ci.XmlTypes.Where(kv => kv.Value == typeof(XmlElementAttribute)).ToList()) {
                    if (ci.XmlNames.ContainsKey(xkv.Key)) {
                        string name = ci.XmlNames[xkv.Key];
                        var pi = properties.Where(oi => oi.Name == xkv.Key).FirstOrDefault();

                        // List and array properties are skipped because one text element cannot
                        // hold them; other class-typed values are written as their ToString text.
                        if (pi != null && !pi.PropertyType.IsGenericType && !pi.PropertyType.IsArray) {
                            object val = pi.GetValue(object_value, null);
                            string cc = ToXmlString(val);
                            writer.WriteElementString(name, cc);
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Lower-case booleans, ISO 8601 dates and invariant-culture numbers, whatever the current
        /// culture.
        /// </summary>
        static string ToXmlString(object val) {
            // Example: true gives "true" and 1.5 gives "1.5" even where the culture uses a comma.
            // A UTC DateTime ends in Z, while a local one carries its offset.
            if (val is bool) return XmlConvert.ToString((bool)val);
            if (val is DateTime) return XmlConvert.ToString((DateTime)val, XmlDateTimeSerializationMode.RoundtripKind);
            // Enum values come out as their member names.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}", val);
        }
    }
}
