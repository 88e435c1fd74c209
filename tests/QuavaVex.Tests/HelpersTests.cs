/*
 * Tests progress event stamping, the parsing, cloning and sizing of SchemeHeader in its old and
 * signed binary layouts, the AutoMapperManager mapping modes, and the regex patterns for package
 * names, GUIDs and parameters. The Read helper writes raw header fields with a BinaryWriter and
 * parses them back through SchemeHeader's reader constructor, so each test controls the exact
 * bytes. The header tests show how the first int selects a generation, which fallbacks apply to
 * text that does not parse, and that a cut-off stream gives an invalid header with error text
 * rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using QuavaVex.Digest.Enumerators;
using QuavaVex.Helpers;
using QuavaVex.Mapping;
using QuavaVex.RegularExpressions.Patterns;
using Xunit;
using SchemeType = QuavaVex.Digest.Enumerators.Type;

namespace QuavaVex.Tests
{
    public class HelpersTests
    {
        [Fact]
        public void ProgressEventArgs_OnProgressStampsLastChangedBeforeLaterHandlers()
        {
            var progress = new ProgressEventArgs();
            // A fresh instance has never reported, so LastChanged is still the default DateTime.
            Assert.Equal(default(DateTime), progress.LastChanged);
            DateTime seen = default;
            progress.OnProgress += (s, e) => seen = e.LastChanged;

            var before = DateTime.Now;
            progress.OverallPosition = 3;
            // OnProgress is invoked directly as a delegate; the handler added above already sees
            // LastChanged within the before–now window, so the stamp happens before the added
            // handler runs.
            progress.OnProgress(this, progress);

            Assert.InRange(seen, before, DateTime.Now);
            Assert.Equal(seen, progress.LastChanged);
            Assert.True(progress.Elapsed >= TimeSpan.Zero);
        }

        /// <summary>
        /// Flush pushes the buffered bytes into the stream before it is rewound to 0 for reading.
        /// </summary>
        private static SchemeHeader Read(Action<BinaryWriter> write)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            write(writer);
            writer.Flush();
            stream.Position = 0;
            return new SchemeHeader(new BinaryReader(stream));
        }

        [Fact]
        public void SchemeHeader_ReadsOldFourByteLayoutWithItsGeneration()
        {
            // Old layout with no signature: library int, scheme type int, version string and date
            // string; a first int of 20103 yields G2010 and leaves ProjectType Unknown.
            var header = Read(w =>
            {
                w.Write(20103);
                w.Write((int) SchemeType.Image);
                w.Write("1.2.3");
                w.Write("15.03.2012 10:30:00");
            });
            Assert.True(header.IsValid, header.Error);
            Assert.Equal("", header.Error);
            Assert.Equal(new[] { 20103 }, header.SupportedLibraries);
            Assert.Equal(SchemeGeneration.G2010, header.Generation);
            Assert.Equal(SchemeType.Image, header.SchemeType);
            Assert.Equal(new Version(1, 2, 3), header.Version);
            Assert.Equal(new DateTime(2012, 3, 15, 10, 30, 0), header.Date);
            Assert.Equal(ProjectType.Unknown, header.ProjectType);
        }

        [Fact]
        public void SchemeHeader_OldLayoutGenerationsDefaultsAndTruncatedStreams()
        {
            // A first int of 201205 gives G2012, and both 201305 and 201401 give G2013; a
            // date-only string also parses.
            var mid = Read(w => { w.Write(201205); w.Write(0); w.Write("1.5"); w.Write("15.03.2012"); });
            Assert.Equal(SchemeGeneration.G2012, mid.Generation);
            Assert.Equal(new DateTime(2012, 3, 15), mid.Date);
            Assert.Equal(SchemeGeneration.G2013, Read(w => { w.Write(201305); w.Write(0); w.Write("1.5"); w.Write(""); }).Generation);
            var late = Read(w => { w.Write(201401); w.Write(0); w.Write("?"); w.Write("never"); });
            Assert.Equal(SchemeGeneration.G2013, late.Generation);
            Assert.True(late.IsValid);
            // Text that does not parse falls back rather than failing: version "?" becomes 1.0 and
            // date "never" becomes 1 January 1900, and the header stays valid.
            Assert.Equal(new Version(1, 0), late.Version);
            Assert.Equal(new DateTime(1900, 1, 1), late.Date);

            // A stream that ends after the first int, or after the signature, count and one
            // library, gives an invalid header with error text instead of throwing.
            var cut = Read(w => w.Write(20103));
            Assert.False(cut.IsValid);
            Assert.NotEmpty(cut.Error);

            var cutSigned = Read(w => { w.Write(SchemeHeader.Signature); w.Write(2); w.Write(20103); });
            Assert.False(cutSigned.IsValid);
            Assert.NotEmpty(cutSigned.Error);
        }

        [Fact]
        public void SchemeHeader_CloneIsIndependentAndGetSizeMeasuresWrittenHeader()
        {
            var original = new SchemeHeader { Generation = SchemeGeneration.G2016, CRC = "abc", DataSize = 10 };
            original.SupportedLibraries.Add(1);
            // Clone copies SupportedLibraries into a new list, so adding to the clone leaves the
            // original with only 1.
            var clone = (SchemeHeader) original.Clone();
            clone.SupportedLibraries.Add(2);
            clone.CRC = "changed";
            Assert.Equal(new[] { 1 }, original.SupportedLibraries);
            Assert.Equal("abc", original.CRC);
            Assert.Equal(SchemeGeneration.G2016, clone.Generation);
            Assert.Equal(10, clone.DataSize);

            // Cloning an invalid header keeps both IsValid false and its error text.
            var invalid = (SchemeHeader) Read(w => w.Write(1)).Clone();
            Assert.False(invalid.IsValid);
            Assert.NotEmpty(invalid.Error);

            // Same header in both layouts: the signed one adds signature, count, one more library,
            // generation, project type, two sizes and the CRC string ("changed", 1 + 7 bytes).
            var old = (SchemeHeader) clone.Clone();
            old.Generation = SchemeGeneration.G2011;
            // 4 × 5 int fields plus 3 × 8 bytes makes a 44-byte difference between the two
            // layouts.
            Assert.Equal(4 + 4 + 4 + 4 + 4 + 8 + 8 + 8, clone.GetSize() - old.GetSize());
            var stream = new MemoryStream();
            clone.WriteToStream(new BinaryWriter(stream, Encoding.GetEncoding(1251)), null, null);
            // GetSize equals the stream length after WriteToStream, so it predicts the exact
            // number of bytes written.
            Assert.Equal(stream.Length, clone.GetSize());
        }

        public class Source
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        public class Target
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        [Fact]
        public void AutoMapperManager_MapsObjectsDynamicsAndCollections()
        {
            var manager = new AutoMapperManager<Source, Target>();
            // The default mode copies properties with matching names, here Id and Name.
            var target = manager.GetMappedObject(new Source { Id = 1, Name = "one" });
            Assert.Equal((1, "one"), (target.Id, target.Name));

            var list = manager.GetMappedCollection(new[] { new Source { Id = 2 }, new Source { Id = 3 } });
            Assert.Equal(new[] { 2, 3 }, list.Select(t => t.Id));
            // An empty input array maps to an empty collection.
            Assert.Empty(manager.GetMappedCollection(new Source[0]));

            dynamic expando = new ExpandoObject();
            expando.Id = 4;
            expando.Name = "four";
            // DynamicToObject reads the ExpandoObject's members by name into Target's properties.
            var fromDynamic = new AutoMapperManager<ExpandoObject, Target>(MapperType.DynamicToObject)
                .GetMappedObject(expando);
            Assert.Equal((4, "four"), (fromDynamic.Id, fromDynamic.Name));

            // The default MapperType is rejected when the manager is constructed.
            Assert.ThrowsAny<Exception>(() => new AutoMapperManager<Source, Target>(default(MapperType)));
        }

        [Fact]
        public void Patterns_PackageNameGroupsAndUpperCaseGuid()
        {
            var match = Regex.Match("77010312-01-0042-0105--20240527.xml", Specific.PackageNamePattern);
            Assert.True(match.Success);
            var groups = new[] { "department", "subject", "test_type", "wave", "pack_type", "station", "auditory", "examdate" };
            // The expected values show the split: four digits for department, two for subject, one
            // each for test_type and wave, then pack_type, station and auditory between hyphens,
            // and examdate after a double hyphen.
            Assert.Equal(new[] { "7701", "03", "1", "2", "01", "0042", "0105", "20240527" },
                groups.Select(g => match.Groups[g].Value));

            // The groups after pack_type are optional, and pack_type accepts letters; seven digits
            // before the hyphen do not match.
            var shortName = Regex.Match("77010312-AB", Specific.PackageNamePattern);
            Assert.Equal(("AB", ""), (shortName.Groups["pack_type"].Value, shortName.Groups["station"].Value));
            Assert.DoesNotMatch(Specific.PackageNamePattern, "7701031-01");

            const string guid = "3F2504E0-4F89-11D3-9A0C-0305E82C3301";
            Assert.Equal(guid, Regex.Match("id " + guid + ".", Common.GuidPattern).Value);
            // GuidPattern matches upper-case hex only, unless IgnoreCase is passed.
            Assert.DoesNotMatch(Common.GuidPattern, guid.ToLowerInvariant());
            Assert.True(Regex.IsMatch(guid.ToLowerInvariant(), Common.GuidPattern, RegexOptions.IgnoreCase));

            var parameter = Regex.Match("  @count = 5;", Common.GetParameterPattern);
            // GetParameterPattern allows leading spaces and spaces around "=", and the value stops
            // before the semicolon.
            Assert.Equal(("@count", "5"), (parameter.Groups["parameter"].Value, parameter.Groups["value"].Value));
        }
    }
}
