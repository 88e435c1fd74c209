using System;
using System.Text;
using System.IO;
using NLog;

namespace QuavaVex.CArchive {
    /// <summary>
    /// Length prefixes: a byte below 255 is the length itself. A 255 byte is followed by a ushort
    /// length, where 65535 means a uint length follows. 65534 switches to UTF-8 and reads the
    /// prefix again. Example: length 300 is stored as FF 2C 01.
    /// </summary>
    public class Reader : BinaryReader {
        private Encoding encoding;
        private bool is_carchive;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        public Encoding Encoding { set { encoding = value; } get { return encoding; } }
        public bool IsCArchive { set { is_carchive = value; } get { return is_carchive; } }

        public Reader(Stream stream) : base(stream) {
            encoding = Encoding.Default;
            is_carchive = true;
        }

        public Reader(Stream stream, Encoding encoding) : base(stream, encoding) {
            this.encoding = encoding;
            is_carchive = true;
        }

        public override string ReadString() {
            string s = "";
            if (is_carchive) {
                Int64 pos = this.BaseStream.Position;
                // Passed by ref, so a UTF-8 marker also changes the encoding field for every later
                // string.
                uint ss = ReadStringLength(ref encoding);
                if (ss != 0) {
                    byte[] rr = base.ReadBytes((int)ss);
                    s = encoding.GetString(rr);
                    // Throws when the stream ends before the prefixed number of bytes is read.
                    if (rr.Length != ss) {
                        throw new ArgumentOutOfRangeException(string.Format("Позиция в файле{0}: строка короче ({1}), чем запрошено ({2})!", pos, rr.Length, ss));
                    }
                }
            } else {
                s = base.ReadString();
            }

            return s;
        }

        private uint ReadStringLength(ref Encoding encoding) {
            uint ss = 0;
            byte b1 = base.ReadByte();
            if (b1 < 255) {
                ss = b1;
            } else {
                ushort u0 = base.ReadUInt16();
                if (u0 == 65534) {
                    encoding = Encoding.UTF8;
                    ss = ReadStringLength(ref encoding);
                } else if (u0 == 65535) {
                    ss = base.ReadUInt32();
                } else {
                    ss = u0;
                }
            }

            return ss;
        }
    }
}
