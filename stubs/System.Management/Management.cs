// Stand-in for Windows' WMI (System.Management). Mono's System.Management throws
// NotImplementedException, so this assembly answers "SELECT * FROM <Class>" from a plain
// text repository named by the WMI_REPOSITORY environment variable (read on each Get()).
//
// Repository format:
//   [Win32_X]                 starts an instance of class Win32_X
//   Name type = value         type: string boolean uint8 sint8 uint16 sint16 uint32 sint32
//                             uint64 sint64 real32 real64 datetime; "type[]" for an array of
//                             comma-separated values
//   blank lines and lines starting with # or ; are ignored
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    /// <summary>
    /// Answers WMI-style queries by reading instances of one class from a text file and returning
    /// each one as a case-insensitive property bag. Get checks the query, then walks the file line
    /// by line, so the outcome depends on line order. A matching class header opens a new object
    /// and any other header closes it. Each property line under an open object is typed by
    /// ParseValue and ParseScalar. Repository errors surface as ManagementException with status
    /// Failed and carry the file and line.
    /// </summary>
    public enum ManagementStatus
    {
        Failed = unchecked((int)0x80041001),
        NotFound = unchecked((int)0x80041002),
        InvalidQuery = unchecked((int)0x80041017),
    }

    public class ManagementException : Exception
    {
        public ManagementException(ManagementStatus errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public ManagementStatus ErrorCode { get; }
    }

    // Disposable as in WMI, where each of these holds handles; here they hold only memory.
    public class ManagementObject : IDisposable
    {
        private readonly Dictionary<string, object> properties =
            new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ManagementObject()
        {
        }

        internal void Set(string name, object value) => properties[name] = value;

        public void Dispose()
        {
        }

        public object GetPropertyValue(string propertyName)
        {
            if (propertyName == null)
                throw new ArgumentNullException(nameof(propertyName));
            if (!properties.TryGetValue(propertyName, out object value))
                throw new ManagementException(ManagementStatus.NotFound, "Not found");
            return value;
        }
    }

    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(List<ManagementObject> items) => this.items = items;

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        /// <summary>
        /// Only the form SELECT * FROM Class is accepted, so WHERE clauses or property lists, which
        /// WQL allows, make Get throw InvalidQuery.
        /// </summary>
        private static readonly Regex SelectAll = new Regex(
            @"^\s*SELECT\s+\*\s+FROM\s+(\w+)\s*$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private readonly string query;

        public ManagementObjectSearcher(string scope, string query)
        {
            // Scope is only stored, and Get never reads it, so every namespace is answered from
            // the same repository, unlike WMI, which queries the named namespace.
            Scope = scope;
            this.query = query ?? throw new ArgumentNullException(nameof(query));
        }

        public string Scope { get; }

        public void Dispose()
        {
        }

        public ManagementObjectCollection Get()
        {
            Match m = SelectAll.Match(query);
            if (!m.Success)
                throw new ManagementException(ManagementStatus.InvalidQuery, "Invalid query: " + query);
            string className = m.Groups[1].Value;

            var result = new List<ManagementObject>();
            string path = Environment.GetEnvironmentVariable("WMI_REPOSITORY");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return new ManagementObjectCollection(result);

            ManagementObject current = null;
            int lineNo = 0;
            foreach (string raw in File.ReadAllLines(path))
            {
                lineNo++;
                string line = raw.Trim();
                if (line.Length == 0 || line[0] == '#' || line[0] == ';')
                    continue;
                if (line[0] == '[' && line[line.Length - 1] == ']')
                {
                    string cls = line.Substring(1, line.Length - 2).Trim();
                    current = string.Equals(cls, className, StringComparison.OrdinalIgnoreCase)
                        ? new ManagementObject() : null;
                    if (current != null)
                        result.Add(current);
                    continue;
                }
                if (current == null)
                    continue; // property of another class (or before any class header)

                int eq = line.IndexOf('=');
                string[] decl = eq < 0 ? new string[0]
                    : line.Substring(0, eq).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (decl.Length != 2)
                    throw new ManagementException(ManagementStatus.Failed,
                        $"{path}({lineNo}): expected 'Name type = value'");
                current.Set(decl[0], ParseValue(decl[1], line.Substring(eq + 1).Trim(), path, lineNo));
            }
            return new ManagementObjectCollection(result);
        }

        private static object ParseValue(string type, string text, string path, int lineNo)
        {
            try
            {
                type = type.ToLowerInvariant();
                if (!type.EndsWith("[]"))
                    return ParseScalar(type, text);
                type = type.Substring(0, type.Length - 2);
                string[] parts = text.Length == 0 ? new string[0] : text.Split(',');
                Array array = Array.CreateInstance(ParseScalar(type, null).GetType(), parts.Length);
                for (int i = 0; i < parts.Length; i++)
                    array.SetValue(ParseScalar(type, parts[i].Trim()), i);
                return array;
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                throw new ManagementException(ManagementStatus.Failed, $"{path}({lineNo}): {ex.Message}");
            }
        }

        // With text == null returns a sample value of the CLR type for the WMI type.
        private static object ParseScalar(string type, string text)
        {
            CultureInfo ic = CultureInfo.InvariantCulture;
            bool sample = text == null;
            switch (type)
            {
                case "string":
                case "datetime": return sample ? "" : text;
                case "boolean": return sample ? false : bool.Parse(text);
                case "uint8": return sample ? (byte)0 : byte.Parse(text, ic);
                case "sint8": return sample ? (sbyte)0 : sbyte.Parse(text, ic);
                case "uint16": return sample ? (ushort)0 : ushort.Parse(text, ic);
                case "sint16": return sample ? (short)0 : short.Parse(text, ic);
                case "uint32": return sample ? 0u : uint.Parse(text, ic);
                case "sint32": return sample ? 0 : int.Parse(text, ic);
                case "uint64": return sample ? 0ul : ulong.Parse(text, ic);
                case "sint64": return sample ? 0L : long.Parse(text, ic);
                case "real32": return sample ? 0f : float.Parse(text, NumberStyles.Float, ic);
                case "real64": return sample ? 0d : double.Parse(text, NumberStyles.Float, ic);
                default: throw new ArgumentException("unknown type '" + type + "'");
            }
        }
    }
}
