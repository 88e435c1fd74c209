/*
 * Reads strings in a length-prefixed layout. A length below 255 is one byte. Otherwise the byte
 * 255 is followed by a little-endian 16-bit length, where 65535 means a 32-bit length follows and
 * 65534 switches decoding to UTF-8 and starts a new prefix. With IsCArchive false, ReadString
 * falls back to BinaryReader's own 7-bit length format; every other read is BinaryReader's
 * unchanged. Writer produces the same layout.
 */
using System;
using System.Text;
using System.IO;
using NLog;

namespace QuavaVex.CArchive {
    public class Reader : BinaryReader {
        private Encoding encoding;
        /// <summary>
        /// When true, ReadString expects the prefixed layout; both constructors start it true, and
        /// callers switch it through IsCArchive.
        /// </summary>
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
                // The field itself is passed by ref, so a UTF-8 marker replaces the reader's
                // encoding and later strings on this reader are decoded as UTF-8 as well.
                uint length = ReadStringLength(ref encoding);
                // A zero length returns the empty string without reading any more bytes.
                if (length != 0) {
                    byte[] bytes = base.ReadBytes((int)length);
                    s = encoding.GetString(bytes);
                    // Throws when the stream ends before the prefixed number of bytes is read.
                    if (bytes.Length != length) {
                        throw new ArgumentOutOfRangeException(string.Format("Позиция в файле{0}: строка короче ({1}), чем запрошено ({2})!", pos, bytes.Length, length));
                    }
                }
            } else {
                s = base.ReadString();
            }

            return s;
        }

        /// <summary>
        /// Example: the byte 2C gives 44; FF 2C 01 gives 300; FF FE FF 05 switches to UTF-8 and
        /// gives 5; FF FF FF followed by four bytes gives that 32-bit value.
        /// </summary>
        private uint ReadStringLength(ref Encoding encoding) {
            uint length = 0;
            byte prefix = base.ReadByte();
            if (prefix < 255) {
                length = prefix;
            } else {
                ushort short_length = base.ReadUInt16();
                if (short_length == 65534) {
                    encoding = Encoding.UTF8;
                    length = ReadStringLength(ref encoding);
                } else if (short_length == 65535) {
                    length = base.ReadUInt32();
                } else {
                    length = short_length;
                }
            }

            return length;
        }
    }
}
