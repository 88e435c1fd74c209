/*
 * Loads a project's common settings from a name/value table in that project's database and exposes
 * them as typed properties. The constructor sets -1 and empty strings as not-read markers, and
 * Read overwrites only the settings it finds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using QuavaVex.Helpers;

namespace QuavaVex.Options.TestReader
{
    public sealed class CommonParams
    {
        public string ProjectName { get; set; }
        public int RegionCode { get; set; }
        public string CenterCode { get; set; }
        public string CriteriaVersion { get; set; }
        public string ERBDName { get; set; }
        public int TestType { get; set; }
        public string FSTVersion { get; set; }

        public CommonParams(string project_name)
        {
            ProjectName = project_name;
            RegionCode = -1;
            CenterCode = "";
            CriteriaVersion = "";
            ERBDName = "";
            TestType = -1;
            FSTVersion = "";
        }

        /// <summary>
        /// The project name goes into a bracketed database name with ] doubled, so it stays inside
        /// the brackets. PIVOT turns rows such as (RegionCode, 77) into one row with a column per
        /// setting, and a setting that is absent is NULL and keeps its default. Returns false with
        /// error empty when ProjectName is empty or no row comes back. A null ProjectName throws
        /// inside try and ends as false with the message.
        /// </summary>
        public bool Read(string connection_string, out string error)
        {
            error = "";
            var result = false;

            try
            {
                if (ProjectName.Length > 0)
                {
                    var db_name = $"[TR55DB2{ProjectName.Replace("]", "]]")}]";
                    var table_name = "dbo.CommonParams";
                    // Disposed when the block ends, whether Read succeeds or throws.
                    using var connection = new SqlConnection(connection_string);
                    connection.Open();

                    var cmd = new SqlCommand();
                    var cmd_text = $@"SELECT RegionCode, CenterCode, CriteriaVersion, ERBDName, TestType, FSTVersion
  FROM (SELECT [Name], [Value] FROM {db_name}.{table_name}) AS s
 PIVOT (MAX (Value)
        FOR Name IN (RegionCode, CenterCode, CriteriaVersion, ERBDName, TestType, FSTVersion)) AS pvt";

                    cmd.CommandText = cmd_text;
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;

                    var adapter = new SqlDataAdapter(cmd);
                    var table = new DataTable(table_name);
                    adapter.Fill(table);

                    if (table.Rows.Count > 0)
                    {
                        var row = table.Rows[0];
                        int int_val = -1;
                        string val = "";

                        // Numeric settings are stored as text, and one that fails int.TryParse
                        // leaves its property at -1.
                        if (DataBase.GetColumnValue<string>(row, "RegionCode", ref val) && int.TryParse(val, out int_val))
                            RegionCode = int_val;
                        if (DataBase.GetColumnValue<string>(row, "CenterCode", ref val)) CenterCode = val;
                        if (DataBase.GetColumnValue<string>(row, "CriteriaVersion", ref val)) CriteriaVersion = val;
                        if (DataBase.GetColumnValue<string>(row, "ERBDName", ref val)) ERBDName = val;
                        if (DataBase.GetColumnValue<string>(row, "TestType", ref val) && int.TryParse(val, out int_val))
                            TestType = int_val;
                        if (DataBase.GetColumnValue<string>(row, "FSTVersion", ref val)) FSTVersion = val;
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                result = false;
            }

            return result;
        }
    }
}
