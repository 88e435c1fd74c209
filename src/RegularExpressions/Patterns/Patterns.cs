/*
 * Holds regular-expression pattern strings for use with Regex. Common covers general text: GUIDs,
 * dates, number lists, Latin or Cyrillic words, SQL sub-queries, script variable and SQL parameter
 * assignments, and printf format specifiers. Specific covers fixed naming formats for packages,
 * tasks, sheet values, progress lines, scripted paths and containers. The fields are static but
 * not readonly, so any code can replace a pattern at run time.
 */
namespace QuavaVex.RegularExpressions.Patterns {
    public struct Common {
        /// <summary>
        /// Hex digits match in upper case only unless the regex is built with
        /// RegexOptions.IgnoreCase.
        /// </summary>
        public static string GuidPattern = @"\b[A-F0-9]{8}(?:-[A-F0-9]{4}){3}-[A-F0-9]{12}\b";
        public static string DatePattern = @"\b(\d+(.|-)\d+(.|-)\d+)\b";
        public static string IntegerEnumPattren = @"^(\d+\x20*?\,+?\x20*?)+(\d+)+?";
        public static string StringPattern = @"\b([0-9A-Za-zА-Яа-я\%]+)\b";
        public static string AggregatedSubQueries = @"\((?i)(select)(.|\n)+?(group by)(.|\n)+?\)\s+(as)?\s*(\w|\d)+";
        public static string NonDigitPattern = @"[\D+]";
        /// <summary>
        /// Matches a non-negative integer without leading zeros: "0" and "42" match, "042" does
        /// not.
        /// </summary>
        public static string Numeric = @"^(0|[1-9][0-9]*)$";
        public static string WhiteSpacesPattern = @"^(\s*)+$";

        /// <summary>
        /// Matches lines such as $a[1] = (int) 5; and captures variable, index, type and value,
        /// with replace holding the whole assignment; lines beginning with // are excluded.
        /// </summary>
        public static string SetVariablePattern = @"^\s*?(?!\/\/)(?<replace>(?<variable>\${1}[\w]+)(\[(?<index>(\d+(.\d+)?)|""(\w*?\W*?\s*?)+""|'(\w*?\W*?\s*?)+')\])?\s*?=\s*?(?<type>\(\w+\))?\s*?(?<value>(""(\w*?\W*?\s*?)+"")|(\$\w+\W*?)|(\@\w+\W*?)|('(\w*?\W*?\s*?)+')|(\d+(.\d+)?));?)";
        public static string GetVariablePattern = @"\b(?<vartype>\w+\s*?)?((?<variable>[\w]+)\s*?)=\s*?(?<valtype>\(\w+\)\s*?)?(?<value>\${1}[\w]+)(\[(?<index>\d+)\])?;";

        /// <summary>
        /// The set or declare keyword matches in any case, followed by @ or @@ and the parameter
        /// name with an optional type and size.
        /// </summary>
        public static string SetParameterPattern = @"^\s*?(?<!-{2})(?i)(set|declare)(?-i)\s+(@{1,2})(?<parameter>\w+(\s*?\w+(\s*?\(\d+\))?)?)\s*?=\s*?(?<replace>((?<value>('(\w?.\s?\d)+')|(\d+(.\d+)?))|((\${1}\w+))(\[(?<index>\d+)\]?)?));?";
        public static string GetParameterPattern = @"^\s*?(?!-{2})((?<parameter>@{1}[\w]+)\s*?)=\s*?(?<value>('\w+')|(\d+(.\d+)?));?";

        /// <summary>
        /// Groups 1 to 5 are flags, width, precision, the h or l length and the conversion letter:
        /// "%-5.2lf" gives "-", "5", "2", "l" and "f".
        /// </summary>
        public static string PrintFPattern = @"\%([\'\#\-\+ ]*)(\d*)(?:\.(\d+))?([hl])?([dioxXucsfeEgGpn%])";
    }

    public static class Specific {
        public static string PackageNamePattern = @"^(?<department>\d{4}?)(?<subject>\d{2}?)(?<test_type>\d{1}?)(?<wave>\d{1}?)-(?<pack_type>(\d{2}|\w{2})?)-?(?<station>(\d+)?)?-?(?<auditory>(\d+)?)?(--)?(?<examdate>(\d+)?)?\.?(xml)?\b";
        /// <summary>
        /// Example: "B12" gives task_type B and task_number 12.
        /// </summary>
        public static string TaskNamePattern = @"\b(i?)(?<task_type>\w)(?<task_number>[0-9]+)\b";
        public static string SheetValuePattern = @"SheetValue\s*\(\s*\'(?<sheet_value>\w+)\'\s*\,\s*[a-zA-Z+0-1]+\s*\)\s*;?";
        /// <summary>
        /// Example: "[3/10] done" gives position 3 and total 10.
        /// </summary>
        public static string ProgressInfoPattern = @"^(\[?(?<position>\d+)/(?<total>\d+))\]s*(?<message>([0-9A-Za-zА-ЯЁа-яё\%\!@\#\$\^&\*\(\).,|\?'""\:\;\\\{\}\-\[\]\<\>=~`№\s]+)*)$";        

        public static string ScriptedPathPattern = @"(?<folders>((\$[A-Za-z]*)\\?\\?)*)(?<files>((\$[A-Za-z]*)_?)+)";
        /// <summary>
        /// Captures a letter prefix, a four-digit station, an exam date in two, two and four
        /// digits, a two-digit subject, an eight-digit save date and a save time in three two-digit
        /// parts, all joined by underscores.
        /// </summary>
        public static string KegeContainerPattern = @"(?<prefix>([A-Za-z]*))_(?<station>\d{4}?)_(?<examdate>(\d{2}.\d{2}.\d{4}))_(?<subject>\d{2})_(?<savedate>\d{8})_(?<savetime>(\d{2}.\d{2}.\d{2}))";
    }
}
