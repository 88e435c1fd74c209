using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using QuavaVex.Digest.Enumerators;
using QuavaVex.Helpers;
using QuavaVex.Options.TestReader;
using Xunit;

namespace QuavaVex.Tests
{
    // Runs against the SQL Server stand-in (stubs/SqlServer) that test.sh starts; QUAVAVEX_SQL
    // holds its connection string. TransactSqlParser's state is static, so its calls share one test.
    public class SqlServerTests
    {
        private static readonly string ConnectionString = System.Environment.GetEnvironmentVariable("QUAVAVEX_SQL")
            ?? throw new InvalidOperationException("QUAVAVEX_SQL is not set: run the tests through test.sh");

        private static void Run(string sql, params SqlParameter[] parameters)
        {
            using (var connection = new SqlConnection(ConnectionString))
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        private static byte[] Header(string version, params int[] libraries)
        {
            var header = new SchemeHeader
            {
                Generation = SchemeGeneration.G2016, ProjectType = ProjectType.USE,
                SupportedLibraries = new List<int>(libraries), Version = new Version(version),
                Date = new DateTime(2024, 5, 27, 15, 30, 0), CRC = "abc",
            };
            var stream = new MemoryStream();
            header.WriteToStream(new BinaryWriter(stream), null, null);
            return stream.ToArray();
        }

        [Fact]
        public void SchemeHeaderLoader_ReadsTheNewestStoredHeader()
        {
            Run("CREATE TABLE dbo.dat_SchemeVersions (SchemeVersionID int, SchemeData varbinary(max))");
            using (var connection = new SqlConnection(ConnectionString))
            {
                Assert.Null(SchemeHeaderLoader.GetHeader(connection));
                Assert.Equal(2, SchemeHeaderLoader.CheckSchemeVersion(connection, 100));
                Assert.Equal(2, SchemeHeaderLoader.CheckSchemeProjectType(connection, ProjectType.USE));

                var insert = "INSERT INTO dbo.dat_SchemeVersions (SchemeVersionID, SchemeData) VALUES (@id, @data)";
                Run(insert, new SqlParameter("@id", 1), new SqlParameter("@data", Header("1.0", 90)));
                Run(insert, new SqlParameter("@id", 2), new SqlParameter("@data", Header("1.2.3", 100, 101)));

                var header = SchemeHeaderLoader.GetHeader(connection, out var error);
                Assert.Equal("", error);
                Assert.True(header.IsValid, header.Error);
                Assert.Equal(new Version(1, 2, 3), header.Version);
                Assert.Equal(new[] { 100, 101 }, header.SupportedLibraries);
                Assert.Equal(new DateTime(2024, 5, 27, 15, 30, 0), header.Date);
                Assert.Equal(0, SchemeHeaderLoader.CheckSchemeVersion(connection, 101));
                Assert.Equal(1, SchemeHeaderLoader.CheckSchemeVersion(connection, 90));
                Assert.Equal(0, SchemeHeaderLoader.CheckSchemeProjectType(connection, ProjectType.USE));
                Assert.Equal(1, SchemeHeaderLoader.CheckSchemeProjectType(connection, ProjectType.BSE));
            }
        }

        [Fact]
        public void TransactSqlParser_ParsesThenRunsScripts()
        {
            Assert.Equal("Connection Error: Connection doesn't exist. Create it.",
                Assert.Single(TransactSqlParser.Parse("SELECT 1")));

            Assert.Equal("", TransactSqlParser.NewConnection(ConnectionString));
            TransactSqlParser.ExecuteNonParse("CREATE TABLE parser_items (n int, name nvarchar(20))");
            Assert.Empty(TransactSqlParser.Parse("SELECT n FROM parser_items"));
            Assert.Contains("Msg: 102", Assert.Single(TransactSqlParser.Parse("SELEC * FROM parser_items")));

            // A script with a syntax error returns it and runs nothing.
            Assert.Single(TransactSqlParser.Execute("INSERT INTO parser_items VALUES (9, 'x') SELEC 1 FROM parser_items"));
            Assert.Empty(TransactSqlParser.Execute("INSERT INTO parser_items VALUES (1, 'one'), (2, 'two')"));
            var table = new DataTable();
            Assert.Empty(TransactSqlParser.Execute("SELECT n, name FROM parser_items ORDER BY n", table));
            Assert.Equal(new object[] { 2, "two" }, table.Rows[1].ItemArray);
            Assert.Equal(2, table.Rows.Count);

            var messages = new List<string>();
            TransactSqlParser.OnlineExecuteNonParse("PRINT 'half way'", (message, error) => messages.Add(message));
            Assert.Contains("half way", Assert.Single(messages));

            TransactSqlParser.ExecuteNonParse("CREATE PROCEDURE item_by_number @n int AS SELECT name FROM parser_items WHERE n = @n");
            var result = TransactSqlParser.OnlineExecuteStoredProcedure("item_by_number", (message, error) => messages.Add(message),
                new List<SqlParameter> { new SqlParameter("@n", 2) });
            Assert.Equal("two", Assert.Single(result.Tables[0].Rows.Cast<DataRow>())[0]);
        }

        [Fact]
        public void TryOpenConnection_OpensOnlyWhereAServerListens()
        {
            Assert.True(DataBase.TryOpenConnection(new SqlConnection(ConnectionString), out var error), error);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var free_port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            var nowhere = new SqlConnection($"Data Source=127.0.0.1,{free_port};User ID=sa;Password=x;Connect Timeout=2");
            Assert.False(DataBase.TryOpenConnection(nowhere, out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void CommonParams_ReadsProjectSettingsFromItsDatabase()
        {
            Run("CREATE DATABASE TR55DB2Exam");
            Run("CREATE TABLE TR55DB2Exam.dbo.CommonParams (Name nvarchar(50), Value nvarchar(50))");
            var settings = new Dictionary<string, string>
            {
                ["RegionCode"] = "77", ["CenterCode"] = "C-1", ["CriteriaVersion"] = "2.1",
                ["ERBDName"] = "erbd", ["TestType"] = "not a number",
            };
            foreach (var pair in settings)
                Run("INSERT INTO TR55DB2Exam.dbo.CommonParams (Name, Value) VALUES (@name, @value)",
                    new SqlParameter("@name", pair.Key), new SqlParameter("@value", pair.Value));

            var options = new CommonParams("Exam");
            Assert.True(options.Read(ConnectionString, out var error), error);
            Assert.Equal(77, options.RegionCode);
            Assert.Equal("C-1", options.CenterCode);
            Assert.Equal("2.1", options.CriteriaVersion);
            Assert.Equal("erbd", options.ERBDName);
            Assert.Equal(-1, options.TestType);
            Assert.Equal("", options.FSTVersion);

            Assert.False(new CommonParams("Missing").Read(ConnectionString, out error));
            Assert.NotEmpty(error);

            // Each Read gives its connection back: a pool of one serves reads one after another.
            var pooled = ConnectionString.Replace("Pooling=false", "Pooling=true;Max Pool Size=1;Connect Timeout=3");
            Assert.True(options.Read(pooled, out error), error);
            Assert.True(options.Read(pooled, out error), error);
        }
    }
}
