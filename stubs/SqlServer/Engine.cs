// Stand-in for SQL Server: splits T-SQL batches with ScriptDom, maps the few T-SQL forms SQLite
// lacks, and executes them on one in-memory SQLite database shared by all connections.
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStub;

sealed class Session
{
    public string Database = "master", LoginDatabase = "master";
    public bool ParseOnly;
}

sealed class Proc
{
    public string Name;
    public List<string> Params;
    public IList<TSqlParserToken> Tokens;
    public IList<TSqlStatement> Body;
}

sealed class SqlError(int number, string message) : Exception(message)
{
    public int Number => number;
}

static class Engine
{
    public static readonly object Lock = new();
    static readonly SqliteConnection Db = OpenDb();
    /// <summary>
    /// Only master and tempdb exist at start, unlike SQL Server, which also has model and msdb;
    /// CREATE DATABASE adds names here.
    /// </summary>
    static readonly HashSet<string> Databases = new(StringComparer.OrdinalIgnoreCase) { "master", "tempdb" };
    /// <summary>
    /// Procedures are kept by bare name across all databases and schemas, unlike SQL Server, where
    /// each database and schema has its own.
    /// </summary>
    static readonly Dictionary<string, Proc> Procs = new(StringComparer.OrdinalIgnoreCase);
    const int Done = 0xFD, DoneInProc = 0xFF;

    static SqliteConnection OpenDb()
    {
        var db = new SqliteConnection("Data Source=:memory:");
        db.Open();
        db.CreateFunction<object, object, object, object, string>("fn_varbintohexsubstring", VarBinToHexSubstring, true);
        return db;
    }

    // master.dbo.fn_varbintohexsubstring(prefix, data, start, length): lowercase hex of length bytes
    // (all when 0) from the 1-based start; NULL for NULL data, a start out of range, or over 4000 chars.
    static string VarBinToHexSubstring(object prefix, object data, object start, object length)
    {
        if (data is not byte[] b) return null;
        long from = start is long s ? s : 1, count = length is long l && l > 0 ? l : b.Length;
        if (from < 1 || from > b.Length) return null;
        count = Math.Min(count, b.Length - from + 1);
        if (count * 2 + 2 > 4000) return null;
        return (prefix is long p && p == 1 ? "0x" : "") + Convert.ToHexString(b, (int)from - 1, (int)count).ToLowerInvariant();
    }

    public static bool DatabaseExists(string name) { lock (Lock) return Databases.Contains(name); }

    /// <summary>Parses and runs a batch; a syntax error runs nothing. doneToken: DONE or DONEINPROC.</summary>
    public static void RunBatch(Session s, string sql, Dictionary<string, object> args, TdsWriter w, int doneToken, string proc)
    {
        var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(sql), out var errors);
        if (errors.Count > 0)
        {
            // Every parse error is reported as number 102 with the parser's own message, unlike
            // SQL Server, whose syntax errors also use other numbers such as 156.
            foreach (var e in errors) w.Message(true, 102, 15, e.Message, proc, e.Line);
            return;
        }
        RunStatements(s, script.ScriptTokenStream, script.Batches.SelectMany(b => b.Statements).ToList(), args, w, doneToken, proc);
    }

    public static void RunRpc(Session s, string name, List<(string Name, object Value)> prms, TdsWriter w)
    {
        if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            // @stmt, @params (the declarations), then the values by name.
            var args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            // The @params declarations are skipped, so values keep the types the client sent,
            // unlike SQL Server, which converts them to the declared types.
            foreach (var (n, v) in prms.Skip(2)) args[n.StartsWith('@') ? n : "@" + n] = v;
            RunBatch(s, prms.Count > 0 ? prms[0].Value as string ?? "" : "", args, w, DoneInProc, null);
            return;
        }
        try { Call(s, name, prms, w); }
        catch (SqlError e) { w.Message(true, e.Number, 16, e.Message, name, 1); }
    }

    static bool RunStatements(Session s, IList<TSqlParserToken> t, IList<TSqlStatement> stmts, Dictionary<string, object> args, TdsWriter w, int done, string proc)
    {
        foreach (var st in stmts)
            if (!Run(s, t, st, args, w, done, proc)) return false;
        return true;
    }

    static bool Run(Session s, IList<TSqlParserToken> t, TSqlStatement st, Dictionary<string, object> args, TdsWriter w, int done, string proc)
    {
        if (st is PredicateSetStatement set)
        {
            if (set.Options.HasFlag(SetOptions.ParseOnly)) s.ParseOnly = set.IsOn;
            return true; // other SET options are accepted and ignored
        }
        if (s.ParseOnly) return true;
        try
        {
            long count = -1;
            switch (st)
            {
                case CreateProcedureStatement cp:
                    var name = cp.ProcedureReference.Name.BaseIdentifier.Value;
                    if (Procs.ContainsKey(name))
                        throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
                    Procs[name] = new Proc
                    {
                        Name = name, Tokens = t, Body = cp.StatementList?.Statements ?? new List<TSqlStatement>(),
                        Params = cp.Parameters.Select(p => p.VariableName.Value).ToList(),
                    };
                    break;
                case ExecuteStatement ex:
                    if (ex.ExecuteSpecification.ExecutableEntity is not ExecutableProcedureReference { ProcedureReference.ProcedureReference: { } pr } epr)
                        throw new SqlError(50000, "Only EXEC of a procedure by name is supported by the SQL Server stand-in.");
                    var given = epr.Parameters.Select(p => (p.Variable?.Name, Eval(Rewrite(t, p.ParameterValue, s), args))).ToList();
                    if (!Call(s, pr.Name.BaseIdentifier.Value, given, w)) return false;
                    break;
                case PrintStatement print:
                    w.Message(false, 0, 0, TdsWriter.ToText(Eval(Rewrite(t, print.Expression, s), args) ?? ""), proc, st.StartLine);
                    break;
                case CreateDatabaseStatement cd:
                    if (Databases.Contains(cd.DatabaseName.Value))
                        throw new SqlError(1801, $"Database '{cd.DatabaseName.Value}' already exists. Choose a different database name.");
                    Execute($"ATTACH ':memory:' AS {Quote(cd.DatabaseName.Value)}");
                    Databases.Add(cd.DatabaseName.Value);
                    break;
                default:
                    count = Query(Rewrite(t, st, s), args, w, st is DataModificationStatement);
                    break;
            }
            // SET NOCOUNT ON is ignored, so the DONE_COUNT bit and the row count are still sent,
            // unlike SQL Server, which leaves them out.
            w.Done(done, count >= 0 ? 0x11 : 0x01, Math.Max(count, 0));
            return true;
        }
        catch (Exception e)
        {
            // Apart from a missing table, SQLite errors come back as number 50000 with SQLite's
            // text, unlike SQL Server, which uses its own numbers and messages.
            int number = e is SqlError se ? se.Number : e.Message.Contains("no such table") ? 208 : 50000;
            w.Message(true, number, 16, e.Message, proc, st.StartLine);
            w.Done(done, 0x03, 0);
            // Any failed statement ends the rest of the batch or procedure, whereas SQL Server
            // carries on after many statement errors, such as a constraint violation.
            return false;
        }
    }

    /// <summary>Runs a stored procedure with positional or named (@p) arguments.</summary>
    static bool Call(Session s, string name, List<(string Name, object Value)> given, TdsWriter w)
    {
        name = name.Split('.')[^1].Trim('[', ']');
        if (!Procs.TryGetValue(name, out var p)) throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
        var args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < given.Count; i++)
        {
            var n = given[i].Name;
            if (string.IsNullOrEmpty(n) && i < p.Params.Count) n = p.Params[i];
            // A named argument that the procedure does not declare is kept without error, unlike
            // SQL Server, which rejects it.
            if (!string.IsNullOrEmpty(n)) args[n.StartsWith('@') ? n : "@" + n] = given[i].Value;
        }
        // Parameter defaults are not kept, so every declared parameter must be passed, unlike SQL
        // Server, which uses the default when one is omitted.
        foreach (var n in p.Params.Where(n => !args.ContainsKey(n)))
            throw new SqlError(201, $"Procedure or function '{p.Name}' expects parameter '{n}', which was not supplied.");
        return RunStatements(s, p.Tokens, p.Body, args, w, DoneInProc, p.Name);
    }

    static SqliteCommand Command(string sql, Dictionary<string, object> args)
    {
        var cmd = Db.CreateCommand();
        cmd.CommandText = sql;
        if (args != null)
            foreach (var (k, v) in args) cmd.Parameters.AddWithValue(k, v ?? DBNull.Value);
        return cmd;
    }

    static void Execute(string sql) { using var cmd = Command(sql, null); cmd.ExecuteNonQuery(); }

    static object Eval(string expr, Dictionary<string, object> args)
    {
        using var cmd = Command("SELECT " + expr, args);
        var v = cmd.ExecuteScalar();
        return v is DBNull ? null : v;
    }

    /// <summary>Runs one SQLite statement; sends its rows, if any. Returns the row count or -1.</summary>
    static long Query(string sql, Dictionary<string, object> args, TdsWriter w, bool dml)
    {
        using var cmd = Command(sql, args);
        using var r = cmd.ExecuteReader();
        if (r.FieldCount == 0) return dml ? r.RecordsAffected : -1;
        var declared = new string[r.FieldCount];
        var names = new string[r.FieldCount];
        for (int i = 0; i < r.FieldCount; i++)
        {
            names[i] = r.GetName(i);
            try { declared[i] = r.GetDataTypeName(i).ToUpperInvariant(); } catch (InvalidOperationException) { declared[i] = ""; }
        }
        var rows = new List<object[]>();
        while (r.Read())
        {
            var row = new object[r.FieldCount];
            r.GetValues(row);
            rows.Add(row);
        }
        var kinds = Enumerable.Range(0, names.Length).Select(i => KindOf(declared[i], rows.Select(x => x[i]).Where(v => v is not DBNull).ToList())).ToArray();
        w.ColMetadata(names, kinds);
        foreach (var row in rows) w.Row(row, kinds);
        return rows.Count;
    }

    // SQLite values: integer -> int (bigint when declared so or too large; bit when declared BIT),
    // real -> float, text -> nvarchar, blob -> varbinary. A column of NULLs follows its declared type.
    static Kind KindOf(string decl, List<object> values)
    {
        if (values.Any(v => v is string) || (values.Any(v => v is byte[]) && !values.All(v => v is byte[]))) return Kind.NVarChar;
        if (values.Count > 0 && values.All(v => v is byte[])) return Kind.VarBinary;
        if (values.Any(v => v is double)) return Kind.Float;
        if (decl.Contains("BIT") || decl.Contains("BOOL")) return Kind.Bit;
        if (decl.Contains("BIGINT")) return Kind.BigInt;
        if (values.Count > 0) return values.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? Kind.Int : Kind.BigInt;
        if (decl.Contains("INT")) return Kind.Int;
        if (decl.Contains("FLOA") || decl.Contains("REAL") || decl.Contains("DOUB")) return Kind.Float;
        if (decl.Contains("BINARY")) return Kind.VarBinary; // an untyped NULL reads as BLOB: nvarchar
        return Kind.NVarChar;
    }

    static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

    static string Unquote(string x) =>
        x.StartsWith('[') ? x[1..^1].Replace("]]", "]") : x.StartsWith('"') ? x[1..^1].Replace("\"\"", "\"") : x;

    static bool IsName(TSqlParserToken k, string name) =>
        k.TokenType is TSqlTokenType.Identifier or TSqlTokenType.QuotedIdentifier && Unquote(k.Text).Equals(name, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// SQLite text of a fragment: [x] -> "x", dbo. and master.dbo. dropped, N'..' -> '..', 0x.. -> X'..',
    /// (max) dropped, TOP n -> LIMIT n, PIVOT -> MAX(CASE ...) over the derived table, and CREATE TABLE
    /// of an unqualified name placed in the current database.
    /// </summary>
    static string Rewrite(IList<TSqlParserToken> t, TSqlFragment f, Session s)
    {
        int a = f.FirstTokenIndex, b = f.LastTokenIndex;
        var repl = new string[t.Count];
        var pre = new string[t.Count];
        var post = new string[t.Count];
        var finder = new Finder();
        f.Accept(finder);
        foreach (var n in finder.Found)
            switch (n)
            {
                case QuerySpecification q:
                    var top = q.TopRowFilter;
                    var limit = Rewrite(t, top.Expression, s);
                    // The PERCENT option of TOP is dropped along with the rest of TOP, so TOP 10
                    // PERCENT returns 10 rows, unlike SQL Server.
                    for (int i = top.FirstTokenIndex; i <= top.LastTokenIndex; i++) repl[i] = "";
                    post[q.LastTokenIndex] += " LIMIT " + limit;
                    break;
                case PivotedTableReference p:
                    var agg = p.AggregateFunctionIdentifier.Identifiers[^1].Value;
                    var key = Quote(p.PivotColumn.MultiPartIdentifier.Identifiers[^1].Value);
                    var val = Quote(p.ValueColumns[0].MultiPartIdentifier.Identifiers[^1].Value);
                    var cols = p.InColumns.Select(c => $"{agg}(CASE WHEN {key} = '{c.Value.Replace("'", "''")}' THEN {val} END) AS {Quote(c.Value)}");
                    pre[p.TableReference.FirstTokenIndex] = $"(SELECT {string.Join(", ", cols)} FROM ";
                    for (int i = p.TableReference.LastTokenIndex + 1; i <= p.LastTokenIndex; i++) repl[i] = "";
                    post[p.LastTokenIndex] = ") AS " + Quote(p.Alias?.Value ?? "pvt");
                    break;
                case CreateTableStatement c when c.SchemaObjectName.DatabaseIdentifier == null && !s.Database.Equals("master", StringComparison.OrdinalIgnoreCase):
                    pre[c.SchemaObjectName.BaseIdentifier.FirstTokenIndex] = Quote(s.Database) + ".";
                    break;
            }
        for (int i = a; i <= b; i++)
        {
            if (repl[i] != null) continue;
            var k = t[i];
            if (IsName(k, "dbo") && i < b && t[i + 1].TokenType == TSqlTokenType.Dot)
            {
                repl[i] = repl[i + 1] = "";
                if (i - 2 >= a && t[i - 1].TokenType == TSqlTokenType.Dot && IsName(t[i - 2], "master")) repl[i - 1] = repl[i - 2] = "";
            }
            else if (k.TokenType == TSqlTokenType.LeftParenthesis && i + 2 <= b && IsName(t[i + 1], "max") && t[i + 2].TokenType == TSqlTokenType.RightParenthesis)
                repl[i] = repl[i + 1] = repl[i + 2] = "";
            else if (k.TokenType == TSqlTokenType.QuotedIdentifier) repl[i] = Quote(Unquote(k.Text));
            else if (k.TokenType == TSqlTokenType.UnicodeStringLiteral) repl[i] = k.Text[1..];
            else if (k.TokenType == TSqlTokenType.HexLiteral)
            {
                var hex = k.Text[2..];
                repl[i] = "X'" + (hex.Length % 2 == 1 ? "0" : "") + hex + "'";
            }
        }
        return string.Concat(Enumerable.Range(a, b - a + 1).Select(i => pre[i] + (repl[i] ?? t[i].Text) + post[i]));
    }

    sealed class Finder : TSqlFragmentVisitor
    {
        public readonly List<TSqlFragment> Found = new();
        public override void Visit(QuerySpecification node) { if (node.TopRowFilter != null) Found.Add(node); }
        public override void Visit(PivotedTableReference node) => Found.Add(node);
        public override void Visit(CreateTableStatement node) => Found.Add(node);
    }
}
