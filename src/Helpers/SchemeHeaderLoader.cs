/*
 * Reads the newest row of dat_SchemeVersions, turns the start of its SchemeData into bytes and
 * builds a SchemeHeader from them. The version and project-type checks compare the caller's values
 * with that header. The last parsed header is also kept in the static Header property, which all
 * callers share.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using QuavaVex.Digest.Enumerators;

namespace QuavaVex.Helpers
{
    public static class SchemeHeaderLoader
    {
        public static SchemeHeader Header { get; set; }

        public static SchemeHeader GetHeader(SqlConnection connection)
        {
            var error = "";
            return GetHeader(connection, out error);
        }

        /// <summary>
        /// The query returns the leading bytes as hex text, and each two-digit pair becomes one
        /// byte, so "0A1F" gives bytes 10 and 31. A failed query returns null with its message in
        /// error. No rows or a NULL value returns null with error empty. Fill opens and closes the
        /// connection itself when it is closed.
        /// </summary>
        public static SchemeHeader GetHeader(SqlConnection connection, out string error)
        {
            error = "";

            var sql =
                @"
SELECT TOP 1 master.dbo.fn_varbintohexsubstring(0, [SchemeData], 1, 120)
FROM [dbo].[dat_SchemeVersions]
ORDER BY SchemeVersionID DESC
            ";

            var adapter = new SqlDataAdapter(sql, connection);
            var table = new DataTable();

            try
            {
                adapter.Fill(table);
            }
            catch (Exception e)
            {
                error = e.Message;
                return null;
            }

            if (table.Rows.Count == 0)
            {
                return null;
            }

            if (!(table.Rows[0][0] is DBNull))
            {
                var hex = (string) table.Rows[0][0];
                Header = new SchemeHeader(new BinaryReader(new MemoryStream(Enumerable.Range(0, hex.Length)
                    .Where(x => x % 2 == 0)
                    .Select(x => System.Convert.ToByte(hex.Substring(x, 2), 16))
                    .ToArray())));
                return Header;
            }

            return null;
        }

        /// <summary>
        /// Returns 0 when yourVersion is among the header's supported versions, 1 when it is not,
        /// and 2 when no header could be read. Each call queries the database again.
        /// </summary>
        public static int CheckSchemeVersion(SqlConnection connection, int yourVersion)
        {
            var result = 1;
            var header = GetHeader(connection);

            if (header == null)
            {
                return result = 2;
            }

            if (header.SupportedLibraries.Contains(yourVersion))
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Uses the same codes as CheckSchemeVersion, comparing project types instead.
        /// </summary>
        public static int CheckSchemeProjectType(SqlConnection connection, ProjectType yourProjectType)
        {
            var result = 1;
            var header = GetHeader(connection);

            if (header == null)
            {
                return result = 2;
            }

            ProjectType srv = header.ProjectType;
            if (yourProjectType == srv)
            {
                result = 0;
            }

            return result;
        }
    }
}
