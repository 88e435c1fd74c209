/*
 * Writes strings in the length-prefixed layout that Reader.ReadString reads, encoding them with
 * the chosen encoding and prefixing the byte count. UTF-8 strings get the marker that makes the
 * reader switch to UTF-8, and with IsCArchive false the base BinaryWriter format is used instead.
 */
using System.Text;
using System.IO;

namespace QuavaVex.CArchive {
    public class Writer : BinaryWriter {
        private Encoding encoding;
        private bool is_carchive;

        public Encoding Encoding { get { return encoding; } }
        public bool IsCArchive { set { is_carchive = value; } get { return is_carchive; } }
                
        public Writer(Stream stream) : base(stream) {
            encoding = Encoding.Default;
            is_carchive = true;
        }

        public Writer(Stream stream, Encoding encoding) : base(stream, encoding) { 
            this.encoding = encoding;
            is_carchive = true;
        }

        /// <summary>
        /// A null char is written as one zero byte; any other char is written by the base writer
        /// with the encoding it was constructed with.
        /// </summary>
        public void Write(char? data) {
            if (!data.HasValue) {
                base.Write((byte)0);
                return;
            }
            base.Write(data.Value);
        }

        /// <summary>
        /// The prefix holds the byte count in the writer's encoding, in the form Reader.ReadString
        /// expects.
        /// </summary>
        public override void Write(string data) {
            if (is_carchive) {
                // The prefix counts encoded bytes, not characters: a Cyrillic letter in UTF-8 is
                // one character but adds 2 to the length.
                byte[] bytes = encoding.GetBytes(data);
                int dataLength = bytes.Length;
                // Encoding defines no == operator, so only the shared Encoding.UTF8 instance gets
                // the marker; another UTF8Encoding object is written without it.
                if (encoding == Encoding.UTF8) {
                    // The UTF-8 marker FF FE FF comes first, then the usual length prefix.
                    ushort utf8Code = 65534;
                    base.Write((byte)255);
                    base.Write(utf8Code);
                }
                if (dataLength < 255) {
                    base.Write((byte)dataLength);
                } else if (dataLength == 255) {
                    base.Write((byte)255);
                    base.Write((byte)255);
                    base.Write((byte)0);
                } else if (dataLength > 255 && dataLength < 65534) {
                    base.Write((byte)255);
                    base.Write((ushort)dataLength);
                } else if (dataLength >= 65534) {
                    base.Write((byte)255);
                    base.Write((ushort)65535);
                    base.Write((uint)dataLength);
                }
                base.Write(bytes);
            } else {
                base.Write(data);
            }            
        }
    }
}
