// Stand-in for SQL Server: listens on 127.0.0.1:<port> and serves the TDS 7.4 subset used by
// System.Data.SqlClient (prelogin without encryption, SQL login, SQL batches, RPC, attention).
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStub;

static class Program
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Connection(client).Run()) { IsBackground = true }.Start();
        }
    }
}

sealed class Connection(TcpClient client)
{
    readonly NetworkStream net = client.GetStream();
    readonly TdsWriter w = new();
    readonly Session s = new();
    int packetSize = 4096;

    public void Run()
    {
        try
        {
            using (client)
                while (Read(out int type, out int status, out byte[] data))
                {
                    w.HadError = false;
                    if ((status & 0x08) != 0) { s.Database = s.LoginDatabase; s.ParseOnly = false; } // pooled reset
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login(data)) { w.Send(net, packetSize); return; } break;
                        case 0x01: lock (Engine.Lock) Batch(data); break;
                        case 0x03: lock (Engine.Lock) Rpc(data); break;
                        // Each batch runs to completion before the next packet is read, so nothing
                        // is cancelled here, whereas SQL Server would stop the running request.
                        case 0x06: w.Done(0xFD, 0x20, 0); break; // attention acknowledged
                        default:
                            w.Message(true, 50000, 16, $"TDS message type {type} is not supported by the SQL Server stand-in.", "", 1);
                            w.Done(0xFD, 2, 0);
                            break;
                    }
                    w.Send(net, packetSize);
                }
        }
        catch (Exception e) when (e is IOException or SocketException or EndOfStreamException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
    }

    bool Read(out int type, out int status, out byte[] data)
    {
        var body = new MemoryStream();
        var h = new byte[8];
        type = status = -1;
        data = null;
        do
        {
            if (net.ReadAtLeast(h, 8, false) < 8) return false;
            if (type < 0) { type = h[0]; status = h[1]; }
            var p = new byte[(h[2] << 8 | h[3]) - 8];
            net.ReadExactly(p);
            body.Write(p);
        } while ((h[1] & 1) == 0);
        data = body.ToArray();
        return true;
    }

    void PreLogin()
    {
        var options = new (int Token, byte[] Data)[]
        {
            (0, new byte[] { 16, 0, 0x03, 0xE8, 0, 0 }), // version
            (1, new byte[] { 2 }),                        // encryption: ENCRYPT_NOT_SUP
            (2, new byte[] { 0 }),                        // instance
            (3, Array.Empty<byte>()),                      // thread id
            (4, new byte[] { 0 }),                        // MARS off
        };
        int off = options.Length * 5 + 1;
        foreach (var (token, d) in options) { w.B(token); w.B(off >> 8); w.B(off); w.B(d.Length >> 8); w.B(d.Length); off += d.Length; }
        w.B(0xFF);
        foreach (var (_, d) in options) w.Bytes(d);
    }

    bool Login(byte[] d)
    {
        string Field(int at) => Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), 2 * BitConverter.ToUInt16(d, at + 2));
        int requested = BitConverter.ToInt32(d, 8);
        // Only the database is read from the login; the user name and password are never checked,
        // unlike SQL Server, which rejects a bad login.
        var db = Field(68);
        if (db == "") db = "master";
        if (!Engine.DatabaseExists(db))
        {
            w.Message(true, 4060, 11, $"Cannot open database \"{db}\" requested by the login. The login failed.", "", 1);
            w.Done(0xFD, 2, 0);
            return false;
        }
        s.Database = s.LoginDatabase = db;
        int size = Math.Clamp(requested == 0 ? 4096 : requested, 512, 32767);
        w.EnvChange(1, db, "master");
        w.EnvCollation();
        w.EnvChange(2, "us_english", "");
        w.LoginAck();
        w.EnvChange(4, size.ToString(), packetSize.ToString());
        w.Done(0xFD, 0, 0);
        w.Send(net, packetSize);
        packetSize = size;
        return true;
    }

    // SQL batch and RPC payloads start with ALL_HEADERS (TDS 7.2+): a total length, then headers.
    static int SkipHeaders(byte[] d) => d.Length >= 4 && BitConverter.ToInt32(d, 0) is int n && n >= 4 && n <= d.Length ? n : 0;

    void Batch(byte[] d)
    {
        int p = SkipHeaders(d);
        Engine.RunBatch(s, Encoding.Unicode.GetString(d, p, d.Length - p), new(), w, 0xFD, null);
        w.Done(0xFD, w.HadError ? 2 : 0, 0);
    }

    void Rpc(byte[] d)
    {
        var r = new TdsReader(d) { P = SkipHeaders(d) };
        while (!r.End)
        {
            int n = r.U16();
            string name = n != 0xFFFF ? r.Ucs(n) : r.U16() == 10 ? "sp_executesql" : "(unsupported procedure id)";
            r.U16(); // option flags
            var prms = new List<(string Name, object Value)>();
            string error = null;
            while (!r.End && r.Peek is not (0x80 or 0xFE or 0xFF))
            {
                var pname = r.Ucs(r.B());
                r.B(); // status flags (output parameters are not returned)
                try { prms.Add((pname, r.Value())); }
                catch (NotSupportedException e) { error = e.Message; r.P = d.Length; }
            }
            if (!r.End) r.B(); // batch separator
            w.HadError = false;
            if (error != null) w.Message(true, 50000, 16, error, name, 1);
            else Engine.RunRpc(s, name, prms, w);
            // The return status is only ever 0 or -6, never a value set by a RETURN statement as
            // it would be in SQL Server.
            w.ReturnStatus(w.HadError ? -6 : 0);
            w.Done(0xFE, (w.HadError ? 2 : 0) | (r.End ? 0 : 1), 0);
        }
    }
}
