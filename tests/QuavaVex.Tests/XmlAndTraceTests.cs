using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using QuavaVex.Xml;
using ConsoleOptions = QuavaVex.Digest.Enumerators.ConsoleOptions;
using Trace = QuavaVex.Console.Trace;
using Xunit;

namespace QuavaVex.Tests
{
    public class XmlAndTraceTests
    {
        [XmlRoot("order")]
        public class Invoice
        {
            [XmlElement("item")] public string Item { get; set; }
            [XmlAttribute("id")] public int Id { get; set; }
            [XmlElement("line")] public List<string> Lines { get; set; }
            public string Note { get; set; }
        }

        public class Reading
        {
            [XmlAttribute] public bool On { get; set; }
            [XmlElement] public double Rate { get; set; }
            [XmlElement] public DateTime When { get; set; }
            public int Field;
        }

        public class TwoNames
        {
            [XmlAttribute("a"), XmlElement("b")] public int Value { get; set; }
        }

        static XDocument Serialize(Invoice invoice, bool autoclose, bool standalone, out MemoryStream stream)
        {
            stream = new MemoryStream();
            string error = null;
            Assert.True(ExactSerializer<Invoice>.Serialize(invoice, stream, new UTF8Encoding(false), ref error,
                autoclose: autoclose, standalone: standalone), error);
            return XDocument.Parse(Encoding.UTF8.GetString(stream.ToArray()));
        }

        [Fact]
        public void ExactSerializer_WritesRootAttributesAndSimpleElementsOnly()
        {
            // Item is declared before the attribute Id: the attribute must still go into the start tag.
            var invoice = new Invoice { Item = "pen", Id = 7, Lines = new List<string> { "x" }, Note = "n" };
            var document = Serialize(invoice, true, true, out var stream);

            Assert.Equal("order", document.Root.Name.LocalName);
            Assert.Equal("7", (string) document.Root.Attribute("id"));
            Assert.Equal(new[] { "item" }, document.Root.Elements().Select(e => e.Name.LocalName));
            Assert.Equal("pen", (string) document.Root.Element("item"));
            Assert.Equal("yes", document.Declaration.Standalone);
            Assert.False(stream.CanWrite);
        }

        [Fact]
        public void ExactSerializer_HonoursFlagsAndReportsFailure()
        {
            var document = Serialize(new Invoice { Id = 1 }, false, false, out var stream);
            Assert.Equal("no", document.Declaration.Standalone);
            Assert.True(stream.CanWrite);

            string error = null;
            Assert.False(ExactSerializer<TwoNames>.Serialize(new TwoNames(), new MemoryStream(), Encoding.UTF8, ref error));
            Assert.False(string.IsNullOrEmpty(error));
            Assert.IsType<ArgumentException>(ExactSerializer<TwoNames>.LastException);

            stream = new MemoryStream();
            Assert.True(ExactSerializer<Invoice>.Serialize(new Invoice(), stream, Encoding.UTF8, ref error, "bill"));
            Assert.Equal("bill", XDocument.Parse(Encoding.UTF8.GetString(stream.ToArray()).Trim('\uFEFF')).Root.Name.LocalName);
        }

        [Fact]
        public void Metadata_NamesMembersAndClassAndWritesIntoOpenElement()
        {
            Assert.Equal("id", Metadata<Invoice>.GetAttributeName(x => x.Id, out var kind));
            Assert.Equal(typeof(XmlAttributeAttribute), kind);
            Assert.Equal("order", Metadata<Invoice>.GetAttributeName(x => x, out kind));
            Assert.Equal(typeof(XmlRootAttribute), kind);
            Assert.Equal("", Metadata<Invoice>.GetAttributeName(x => x.Note, out kind));

            var text = new StringBuilder();
            var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true });
            writer.WriteStartElement("r");
            Assert.True(Metadata<Invoice>.Write(ref writer, new Invoice { Id = 3 }));
            writer.WriteEndElement();
            writer.Flush();
            // A null Item is written as an empty element; the list is left out.
            Assert.Equal("<r id=\"3\"><item /></r>", text.ToString());
        }

        [Fact]
        public void Metadata_UnnamedMembersAndValuesWrittenAsXmlReadsThem()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ru-RU");
            try
            {
                var text = new StringBuilder();
                var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true });
                writer.WriteStartElement("Reading");
                Assert.True(Metadata<Reading>.Write(ref writer, new Reading { On = true, Rate = 1.5, When = new DateTime(2024, 5, 27, 15, 30, 0) }));
                writer.WriteEndElement();
                writer.Flush();
                Assert.Equal("<Reading On=\"true\"><Rate>1.5</Rate><When>2024-05-27T15:30:00</When></Reading>", text.ToString());
                var back = (Reading) new XmlSerializer(typeof(Reading)).Deserialize(new StringReader(text.ToString()));
                Assert.Equal((true, 1.5), (back.On, back.Rate));
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal("On", Metadata<Reading>.GetAttributeName(x => x.On, out _));
            Assert.Equal("", Metadata<Reading>.GetAttributeName(x => x.Field, out var kind));
            Assert.Null(kind);
        }

        [Fact]
        public void QuickSerializer_StringHasNoByteOrderMark()
        {
            string error = null;
            var xml = QuickSerializer<Invoice>.Serialize(new Invoice { Id = 2 }, Encoding.UTF8, ref error);
            Assert.Equal("order", XDocument.Parse(xml).Root.Name.LocalName);
            Assert.Equal(2, QuickSerializer<Invoice>.Deserialize(xml, Encoding.UTF8, ref error).Id);
            Assert.StartsWith("<?xml", QuickSerializer<Invoice>.Serialize(new Invoice(), new XmlWriterSettings(), ref error));
        }

        static MemoryStream Bytes() => new MemoryStream(new byte[] { 0x00, 0x1F, 0x20, 0xA5, 0xFF, 0x07 }) { Position = 2 };

        [Fact]
        public void DisplayHexBytes_SplitsRowsWithOffsetsFromStart()
        {
            var stream = Bytes();
            Assert.Equal("0x00000000 1F 20 A5\r\n0x00000003 FF 07 ",
                Trace.DisplayHexBytes(stream, 5, 1, 3, ConsoleOptions.Split));
            Assert.Equal(2, stream.Position);
        }

        [Fact]
        public void DisplayHexBytes_OneLineUnsplitAndEmptyPastTheEnd()
        {
            var stream = Bytes();
            Assert.Equal("00 1F 20 ", Trace.DisplayHexBytes(stream, 3, 0, 32, ConsoleOptions.Inline));
            Assert.Equal("00 ", Trace.DisplayHexBytes(stream, 1, -4, 32, ConsoleOptions.Inline));
            Assert.Equal("", Trace.DisplayHexBytes(stream, 1, 8, 32, ConsoleOptions.Split));
            Assert.Equal("", Trace.DisplayHexBytes(stream, 0, 0, 32, ConsoleOptions.Split));
            Assert.Equal(2, stream.Position);
        }
    }
}
