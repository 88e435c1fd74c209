using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using QuavaVex.Helpers;
using QuavaVex.Xml;
using Calculate = QuavaVex.Files.Calculate;
using ObjectConverter = QuavaVex.Convert.ObjectConverter;
using Person = QuavaVex.Tests.ObjectConverterTests.Person;
using Trace = QuavaVex.Console.Trace;
using Xunit;

namespace QuavaVex.Tests
{
    public class RegressionTests
    {
        [Fact]
        public void CArchive_StringsRoundTripInBothEncodings()
        {
            // Length prefixes: byte, FF + ushort (255, 300, 65533), FF FFFF + uint (65534, 65535, 70000).
            var texts = new[] { "Привет", "", new string('a', 10) }
                .Concat(new[] { 255, 300, 65533, 65534, 65535, 70000 }.Select(n => new string('ж', n))).ToArray();
            foreach (var enc in new[] { Encoding.GetEncoding(1251), Encoding.UTF8 })
            {
                var ms = new MemoryStream();
                var writer = new CArchive.Writer(ms, enc);
                foreach (var text in texts) writer.Write(text);
                writer.Write((char?) 'ж');
                writer.Write((char?) null);
                ms.Position = 0;
                var reader = new CArchive.Reader(ms, enc);
                foreach (var text in texts) Assert.Equal(text, reader.ReadString());
                Assert.Equal('ж', reader.ReadChar());
                Assert.Equal('\0', reader.ReadChar());
                Assert.Equal(ms.Length, ms.Position);
            }
            // UTF-8: FF, the marker FFFE, then the byte count.
            var utf = new MemoryStream();
            new CArchive.Writer(utf, Encoding.UTF8).Write("Привет");
            Assert.Equal(new byte[] { 0xFF, 0xFE, 0xFF, 12 }, utf.ToArray().Take(4));
            // A string cut short by the end of the stream is still refused.
            var cut = new CArchive.Reader(new MemoryStream(new byte[] { 5, 65, 66 }), Encoding.UTF8);
            Assert.Throws<ArgumentOutOfRangeException>(() => cut.ReadString());
        }

        [Fact]
        public void WmiDate_OffsetIsTakenOffToGiveUtc()
        {
            var east = DateTimeConverter.FromSWbemDateTime("20231015120000.000000+180", out var minutes);
            Assert.Equal(new DateTime(2023, 10, 15, 9, 0, 0), east);
            Assert.Equal(DateTimeKind.Utc, east.Kind);
            Assert.Equal(180, minutes);
            Assert.Equal(new DateTime(2023, 10, 15, 17, 0, 0),
                DateTimeConverter.FromSWbemDateTime("20231015120000.000000-300", out minutes));
            Assert.Equal(-300, minutes);
        }

        [Fact]
        public void ObjectConverter_ToCollectionOfFillsPropertiesFromTypeDotNameColumns()
        {
            var table = new DataTable();
            table.Columns.Add("Person.Name", typeof(string));
            table.Columns.Add("Person.Age", typeof(int));
            table.Rows.Add("Ann", 30);
            table.Rows.Add("Bob", 41);

            var persons = ObjectConverter.ToCollectionOf<Person>(table);
            Assert.Equal(new[] { "Ann", "Bob" }, persons.Select(p => p.Name));
            Assert.Equal(new[] { 30, 41 }, persons.Select(p => p.Age));
        }

        [Fact]
        public void Md5_AsGuidGroupsTheHexDigits()
        {
            var abc = new MemoryStream(Encoding.ASCII.GetBytes("abc"));
            Assert.Equal("90015098-3cd2-4fb0-d696-3f7d28e17f72", Calculate.MD5(abc, Calculate.StringStyle.AsGuid, true));
        }

        [Fact]
        public void SchemeHeader_WrittenHeaderReadsBackVersionAndTime()
        {
            var header = new SchemeHeader { Version = new Version(1, 2, 3), Date = new DateTime(2023, 10, 15, 15, 30, 0) };
            var ms = new MemoryStream();
            header.WriteToStream(new BinaryWriter(ms), null, null);
            ms.Position = 0;

            var read = new SchemeHeader(new BinaryReader(ms));
            Assert.True(read.IsValid, read.Error);
            Assert.Equal(new Version(1, 2, 3), read.Version);
            Assert.Equal(new DateTime(2023, 10, 15, 15, 30, 0), read.Date);
        }

        [Fact]
        public void QuickSerializer_BuilderTaskAndResultRoundTrip()
        {
            var task = new BuilderTask(BuilderTask.TaskType.BuildSolution, "Core", "Main", "Main.sln", "", "1.2");
            var enc = new UTF8Encoding(false);
            string error = "";
            foreach (var name in new[] { "", "Task" })
            {
                var xml = QuickSerializer<BuilderTask>.Serialize(task, enc, ref error, name);
                var back = QuickSerializer<BuilderTask>.Deserialize(xml, enc, ref error, name);
                Assert.True(back != null, error);
                Assert.Equal(task.TaskID, back.TaskID);
                Assert.Equal(task.SolutionFile, back.SolutionFile);
            }
            Assert.Contains("http://www.buildtasks.example", QuickSerializer<BuilderTask>.Serialize(task, enc, ref error));

            var ms = new MemoryStream();
            Assert.True(QuickSerializer<BuilderTask>.Serialize(task, ms, enc, ref error, autoclose: false), error);
            ms.Position = 0;
            Assert.Equal(BuilderTask.TaskType.BuildSolution, QuickSerializer<BuilderTask>.Deserialize(ms, enc, ref error)?.BuilderTaskType);

            var result = new BuildResult { TaskID = task.TaskID, Succeeded = false, ErrorCode = 3 };
            result.Errors.Add("CS0001");
            var resultBack = QuickSerializer<BuildResult>.Deserialize(QuickSerializer<BuildResult>.Serialize(result, enc, ref error), enc, ref error);
            Assert.True(resultBack != null, error);
            Assert.Equal(new object[] { task.TaskID, false, 3, "CS0001" },
                new object[] { resultBack.TaskID, resultBack.Succeeded, resultBack.ErrorCode, resultBack.Errors.Single() });
        }

        [Fact]
        public void Trace_StringDumpsTheTextBytes()
        {
            var output = new StringWriter();
            var old = System.Console.Out;
            System.Console.SetOut(output);
            try
            {
                Trace.String("Привет", Encoding.GetEncoding(1251));
                Trace.String("ab", Encoding.UTF8);
            }
            finally
            {
                System.Console.SetOut(old);
            }
            Assert.Contains("0x00000000 CF F0 E8 E2 E5 F2", output.ToString());
            Assert.Contains("0x00000000 61 62", output.ToString());
        }
    }
}
