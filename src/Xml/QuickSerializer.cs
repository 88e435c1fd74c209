using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace QuavaVex.Xml {
    /// <summary>
    /// Static wrappers around XmlSerializer. Failures are reported through the error string and
    /// LastException instead of being thrown.
    /// </summary>
    public class QuickSerializer<T> {
        /// <summary>
        /// Shared by every caller using the same T. It keeps the most recent failure and is not
        /// reset on success.
        /// </summary>
        public static Exception LastException;

        /// <summary>
        /// XmlSerializer builds a new assembly, never unloaded, each time it is made with a root
        /// attribute, so one serializer per root name is kept and reused.
        /// </summary>
        static readonly ConcurrentDictionary<string, XmlSerializer> rooted = new ConcurrentDictionary<string, XmlSerializer>();

        static XmlSerializer SerializerFor(string root_element_name) {
            return root_element_name.Length > 0
                ? rooted.GetOrAdd(root_element_name, name => new XmlSerializer(typeof(T), new XmlRootAttribute(name)))
                : new XmlSerializer(typeof(T));
        }

        // Десирализация строки, содержащей XML, в объект
        // root_element_name - по умолчанию считывается корневой элемент, иначе - в случае его задания
        public static T Deserialize(string xml, Encoding encoding, ref string error, string root_element_name = "") {
            // Returns default(T) on any failure. error then holds the stack trace, the message and
            // the first inner message.
            T ret_value = default(T);
            error = "";
            try {
                MemoryStream ms = new MemoryStream();
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);

                byte[] bytes = encoding.GetBytes(xml);
                ms.Write(bytes, 0, bytes.Length);
                ms.Seek(0, SeekOrigin.Begin);
                XmlReaderSettings xrs = new XmlReaderSettings() { ValidationType = ValidationType.None };
                XmlReader xr = XmlReader.Create(ms, xrs);
                // An empty name uses T's own root mapping. Otherwise the document's root element
                // must carry exactly this name.
                XmlSerializer s = SerializerFor(root_element_name);
                
                ret_value = (T)s.Deserialize(xr);
                xr.Close();
                ms.Close();
            } catch (Exception e) {
                error = e.StackTrace;
                error += "\r\n" + e.Message;
                if (e.InnerException != null) {
                    error += "\r\n" + e.InnerException.Message;
                }
                ret_value = default(T);
                LastException = e;
            }
            return ret_value;
        }

        // Десирализация потока, содержащего XML, в объект
        // root_element_name - по умолчанию считывается корневой элемент, иначе - в случае его задания
        public static T Deserialize(Stream stream, Encoding encoding, ref string error, string root_element_name = "") {
            // The stream is closed on success only. After a failure the caller still owns it.
            T ret_value = default(T);
            error = "";
            try {
                XmlReaderSettings xrs = new XmlReaderSettings() { ValidationType = ValidationType.None };
                XmlReader xr = XmlReader.Create(stream, xrs);
                XmlSerializer s = SerializerFor(root_element_name);
                ret_value = (T)s.Deserialize(xr);
                xr.Close();
                stream.Close();
            } catch (Exception e) {
                error = e.Message;
                LastException = e;
                // Inner exceptions from XmlSerializer usually carry the real cause, so the whole
                // chain is appended.
                while (e.InnerException != null) {
                    e = e.InnerException;
                    error += "\r\n" + e.Message;
                }
                ret_value = default(T);
            }
            return ret_value;
        }

        // Сериализация объекта в XML строку
        // root_element_name - по умолчанию записывается корневой элемент, иначе - в случае его задания
        public static string Serialize(T t, Encoding encoding, ref string error, string root_element_name = "") {
            string ret_value = null;
            error = "";            
            try {
                MemoryStream ms = new MemoryStream();
                XmlWriterSettings xws = new XmlWriterSettings() { Indent = true, OmitXmlDeclaration = false, Encoding = encoding };
                XmlWriter xw = XmlWriter.Create(ms, xws);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace keeps the xsi and xsd
                // declarations off the root element.
                ns.Add(string.Empty, string.Empty);

                // An empty name keeps T's own root mapping, as Deserialize does.
                XmlSerializer s = SerializerFor(root_element_name);
                s.Serialize(xw, t, ns);
                xw.Close();
                ms.Position = 0;
                byte[] buffer = ms.ToArray();
                // A preamble the encoding writes is left out of the returned string, which XML
                // parsers would otherwise reject.
                ret_value = encoding.GetString(buffer).TrimStart('\uFEFF');
            } catch (Exception e) {
                error = e.Message;
                ret_value = null;
                LastException = e;
            }

            return ret_value;
        }
        
        public static string Serialize(T t, XmlWriterSettings xws, ref string error, string root_element_name = "") {
            string ret_value = null;
            error = "";
            try {
                MemoryStream ms = new MemoryStream();                
                XmlWriter xw = XmlWriter.Create(ms, xws);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);

                XmlSerializer s = SerializerFor(root_element_name);
                s.Serialize(xw, t, ns);
                xw.Close();
                ms.Position = 0;
                byte[] buffer = ms.ToArray();
                // Decodes with the settings' own encoding, so the bytes and the string agree on
                // the encoding; its preamble is left out, as above.
                ret_value = xws.Encoding.GetString(buffer).TrimStart('\uFEFF');
            } catch (Exception e) {
                error = e.Message;
                ret_value = null;
                LastException = e;
            }

            return ret_value;
        }

        /// <summary>
        /// error is not cleared on entry. Flush rather than Close leaves the stream open when
        /// autoclose is false.
        /// </summary>
        public static bool Serialize(T t, Stream stream, Encoding encoding, ref string error, string root_element_name = "", bool autoclose = true) {
            bool ret_value = false;
            try {
                XmlWriterSettings xws = new XmlWriterSettings() { Indent = true, OmitXmlDeclaration = false, Encoding = encoding };
                XmlWriter xw = XmlWriter.Create(stream, xws);
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);
                
                XmlSerializer s = SerializerFor(root_element_name);
                s.Serialize(xw, t, ns);
                xw.Flush();
                if (autoclose) { 
                    stream.Close();
                }
                ret_value = true;
            } catch (Exception e) {
                error = e.Message;
                LastException = e;
            }

            return ret_value;
        }
    }
}
