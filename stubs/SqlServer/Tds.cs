// Stand-in for SQL Server: encoding of TDS response tokens and decoding of request payloads.
using System.Globalization;
using System.Text;

namespace SqlServerStub;

/// <summary>
/// Writes a TDS response as a token stream in a memory buffer and reads RPC parameter values out of
/// a request payload, answering clients in place of SQL Server. TdsWriter's token methods append in
/// call order, and Send cuts the buffer into packets and then empties it. ColMetadata and Row must
/// be given the same Kind array, because Row encodes each value by the kind its column was
/// announced with. TdsReader moves one shared position P forward as each value is read.
/// </summary>
enum Kind { Int, BigInt, Float, Bit, NVarChar, VarBinary }

/// <summary>Builds one TDS response (a token stream) and sends it as packets.</summary>
sealed class TdsWriter
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // SQL_Latin1_General_CP1_CI_AS
    readonly MemoryStream ms = new();
    public bool HadError;

    public void B(int v) => ms.WriteByte((byte)v);
    public void Bytes(byte[] b) => ms.Write(b, 0, b.Length);
    public void U16(int v) { B(v); B(v >> 8); }
    public void I32(int v) => Bytes(BitConverter.GetBytes(v));
    public void I64(long v) => Bytes(BitConverter.GetBytes(v));
    void BVar(string s) { B(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    public void EnvChange(int type, string now, string old)
    {
        B(0xE3); U16(3 + 2 * (now.Length + old.Length)); B(type); BVar(now); BVar(old);
    }

    public void EnvCollation() { B(0xE3); U16(8); B(7); B(5); Bytes(Collation); B(0); }

    public void LoginAck()
    {
        const string name = "Microsoft SQL Server";
        B(0xAD); U16(10 + 2 * name.Length); B(1);
        Bytes(new byte[] { 0x74, 0, 0, 4 }); // TDS 7.4
        BVar(name);
        Bytes(new byte[] { 16, 0, 0x03, 0xE8 }); // 16.0.1000
    }

    /// <summary>ERROR (0xAA) or INFO (0xAB) token.</summary>
    public void Message(bool error, int number, int cls, string msg, string proc, int line)
    {
        const string server = "SQLSTUB";
        msg ??= ""; proc ??= "";
        if (msg.Length > 4000) msg = msg[..4000];
        if (error && cls > 10) HadError = true;
        B(error ? 0xAA : 0xAB);
        U16(4 + 1 + 1 + 2 + 2 * msg.Length + 1 + 2 * server.Length + 1 + 2 * proc.Length + 4);
        I32(number); B(1); B(cls);
        U16(msg.Length); Bytes(Encoding.Unicode.GetBytes(msg));
        BVar(server); BVar(proc); I32(line);
    }

    /// <summary>DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).</summary>
    public void Done(int token, int status, long count) { B(token); U16(status); U16(0); I64(count); }

    public void ReturnStatus(int v) { B(0x79); I32(v); }

    public void ColMetadata(string[] names, Kind[] kinds)
    {
        B(0x81); U16(names.Length);
        for (int i = 0; i < names.Length; i++)
        {
            // Every column is announced as nullable whatever its values, whereas SQL Server
            // reports each column's real nullability.
            I32(0); U16(1); // user type, flags: nullable
            switch (kinds[i])
            {
                case Kind.Int: B(0x26); B(4); break;
                case Kind.BigInt: B(0x26); B(8); break;
                case Kind.Float: B(0x6D); B(8); break;
                case Kind.Bit: B(0x68); B(1); break;
                case Kind.NVarChar: B(0xE7); U16(0xFFFF); Bytes(Collation); break; // nvarchar(max)
                case Kind.VarBinary: B(0xA5); U16(0xFFFF); break; // varbinary(max)
            }
            var n = names[i] ?? "";
            BVar(n.Length > 128 ? n[..128] : n);
        }
    }

    public void Row(object[] values, Kind[] kinds)
    {
        B(0xD1);
        for (int i = 0; i < values.Length; i++)
        {
            var v = values[i];
            bool isNull = v is null or DBNull;
            switch (kinds[i])
            {
                case Kind.Int: if (isNull) B(0); else { B(4); I32((int)Convert.ToInt64(v)); } break;
                case Kind.BigInt: if (isNull) B(0); else { B(8); I64(Convert.ToInt64(v)); } break;
                case Kind.Float: if (isNull) B(0); else { B(8); Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); } break;
                case Kind.Bit: if (isNull) B(0); else { B(1); B(Convert.ToInt64(v) != 0 ? 1 : 0); } break;
                case Kind.NVarChar: Plp(isNull ? null : Encoding.Unicode.GetBytes(ToText(v))); break;
                case Kind.VarBinary: Plp(isNull ? null : (byte[])v); break;
            }
        }
    }

    public static string ToText(object v) => v switch
    {
        string s => s,
        byte[] b => "0x" + Convert.ToHexString(b),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => v.ToString(),
    };

    void Plp(byte[] d)
    {
        if (d == null) { I64(-1); return; }
        I64(d.Length);
        if (d.Length > 0) { I32(d.Length); Bytes(d); }
        I32(0);
    }

    /// <summary>Sends what was written as tabular-result packets and clears the buffer.</summary>
    public void Send(Stream net, int packetSize)
    {
        if (ms.Length == 0) return;
        var data = ms.ToArray();
        ms.SetLength(0);
        int off = 0, id = 1;
        while (off < data.Length)
        {
            int n = Math.Min(packetSize - 8, data.Length - off);
            bool last = off + n == data.Length;
            net.Write(new byte[] { 4, (byte)(last ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 51, (byte)id++, 0 });
            net.Write(data, off, n);
            off += n;
        }
        net.Flush();
    }
}

/// <summary>Reads little-endian TDS values from a request payload.</summary>
sealed class TdsReader(byte[] d)
{
    public int P;
    public bool End => P >= d.Length;
    public int Peek => d[P];
    public int B() => d[P++];
    public int U16() { P += 2; return d[P - 2] | d[P - 1] << 8; }
    public int I32() { P += 4; return BitConverter.ToInt32(d, P - 4); }
    public long I64() { P += 8; return BitConverter.ToInt64(d, P - 8); }
    public byte[] Bytes(int n) { P += n; return d[(P - n)..P]; }
    public string Ucs(int chars) => Encoding.Unicode.GetString(Bytes(2 * chars));
    long UInt(int n) { long v = 0; var b = Bytes(n); for (int i = n - 1; i >= 0; i--) v = v << 8 | b[i]; return v; }

    /// <summary>Reads TYPE_INFO and a value of an RPC parameter; null stands for SQL NULL.</summary>
    public object Value()
    {
        int t = B(), n;
        switch (t)
        {
            case 0x30: return (long)B();
            case 0x34: return (long)(short)U16();
            case 0x38: return (long)I32();
            case 0x7F: return I64();
            case 0x32: return B() != 0;
            case 0x3E: return BitConverter.ToDouble(Bytes(8));
            case 0x3B: return (double)BitConverter.ToSingle(Bytes(4));
            case 0x26: // INTN
                B(); n = B();
                return n switch { 0 => null, 1 => (long)B(), 2 => (long)(short)U16(), 4 => (long)I32(), _ => I64() };
            case 0x68: B(); return B() == 0 ? null : B() != 0; // BITN
            case 0x6D: // FLTN
                B(); n = B();
                return n == 0 ? null : n == 4 ? (double)BitConverter.ToSingle(Bytes(4)) : BitConverter.ToDouble(Bytes(8));
            case 0x6A or 0x6C: // DECIMALN, NUMERICN
            {
                B(); B(); int scale = B(); n = B();
                if (n == 0) return null;
                bool positive = B() == 1;
                var m = new byte[16]; Array.Copy(Bytes(n - 1), m, n - 1);
                var dec = new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), !positive, (byte)scale);
                // DECIMAL, NUMERIC and the MONEY case below come back as double, so digits beyond
                // double precision are lost, whereas SQL Server keeps these values exact.
                return (double)dec;
            }
            case 0x6E: // MONEYN
                B(); n = B();
                return n == 0 ? null : n == 4 ? I32() / 10000.0 : ((long)I32() << 32 | (uint)I32()) / 10000.0;
            case 0x6F: // DATETIMN
                B(); n = B();
                if (n == 0) return null;
                if (n == 4) return new DateTime(1900, 1, 1).AddDays(U16()).AddMinutes(U16());
                return new DateTime(1900, 1, 1).AddDays(I32()).AddMilliseconds((uint)I32() * 10 / 3.0);
            case 0x24: B(); n = B(); return n == 0 ? null : new Guid(Bytes(16)).ToString(); // GUID
            case 0x28: n = B(); return n == 0 ? null : DateTime.MinValue.AddDays(UInt(3)); // DATEN
            case 0x29 or 0x2A: // TIMEN, DATETIME2N
            {
                int scale = B(); n = B();
                if (n == 0) return null;
                long ticks = UInt(scale <= 2 ? 3 : scale <= 4 ? 4 : 5);
                for (int i = scale; i < 7; i++) ticks *= 10;
                return t == 0x29 ? new TimeSpan(ticks) : DateTime.MinValue.AddDays(UInt(3)).AddTicks(ticks);
            }
            case 0xE7 or 0xEF or 0xA7 or 0xAF or 0xA5 or 0xAD: // n/var/char, var/binary
            {
                int max = U16();
                if (t is not (0xA5 or 0xAD)) Bytes(5); // collation
                byte[] data;
                if (max == 0xFFFF) data = Plp();
                else data = (n = U16()) == 0xFFFF ? null : Bytes(n);
                if (data == null) return null;
                return t switch { 0xE7 or 0xEF => Encoding.Unicode.GetString(data), 0xA7 or 0xAF => Encoding.Latin1.GetString(data), _ => data };
            }
            // Types with no case here, such as datetimeoffset, throw, while SQL Server accepts
            // them as parameters.
            default: throw new NotSupportedException($"Parameter type 0x{t:X2} is not supported by the SQL Server stand-in.");
        }
    }

    byte[] Plp()
    {
        if (I64() == -1) return null;
        var ms = new MemoryStream();
        for (int c; (c = I32()) != 0;) ms.Write(Bytes(c));
        return ms.ToArray();
    }
}
