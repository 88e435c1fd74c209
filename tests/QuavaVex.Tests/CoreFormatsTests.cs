/*
 * Checks QuavaVex's format helpers against fixed inputs: the build-log parser on temporary log
 * files, the EAN-13 check digit, Base32, the Converter's sequential binary record, bit arrays and
 * hash-to-GUID conversion. Each test builds its own input and asserts only results, so the tests
 * share no state and may run in any order.
 */
using System;
using System.IO;
using System.Text;
using QuavaVex;
using Base32 = QuavaVex.Convert.Base32;
using Xunit;

namespace QuavaVex.Tests
{
    public class CoreFormatsTests
    {
        [Fact]
        public void BuildLogParser_ReadsProjectsAndSummary()
        {
            var path = Path.GetTempFileName();
            File.WriteAllLines(path, new[]
            {
                "------ Build started: Project: Core, Configuration: Debug Any CPU ------",
                "Core - 0 error(s), 2 warning(s)",
                "------ Build started: Project: Gui, Configuration: Debug Any CPU ------",
                "Gui - 3 error(s), 0 warning(s)",
                "========== Build: 1 succeeded, 1 failed, 0 skipped ==========",
            });
            var parser = new BuildLogParser(path);

            // The error text is passed as the assertion message, so a failed parse shows its
            // reason in the test output.
            Assert.True(parser.TryParse(out var error), error);
            var data = parser.ParseResult;
            // Projects are listed in the order of their 'Build started' lines, and their counts
            // come from the 'Name - n error(s), m warning(s)' line that follows each one.
            Assert.Equal(new[] { "Core", "Gui" }, data.ProjectNames);
            Assert.Equal(2, ((ProjectInfo) data.ProjectsInfo["Core"]).Warnings);
            Assert.Equal(3, ((ProjectInfo) data.ProjectsInfo["Gui"]).Errors);
            Assert.Equal(1, data.Succeded);
            Assert.Equal(1, data.Failed);
            Assert.Equal(0, data.Skipped);
            File.Delete(path);

            // A fresh GUID file name gives a path that does not exist, so TryParse has to fail and
            // still fill in an error text.
            var missing = new BuildLogParser(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log"));
            Assert.False(missing.TryParse(out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void BuildLogParser_SkipsOtherDashedLinesKeepsRepeatedProjectsAndReportsAStop()
        {
            var path = Path.GetTempFileName();
            File.WriteAllLines(path, new[]
            {
                "------ Build started: Project: Core, Configuration: Debug x86 ------",
                "Core - 0 error(s), 0 warning(s)",
                "------ Skipped Build: Project: Setup, Configuration: Debug ------",
                "------ Build started: Project: Core, Configuration: Debug x64 ------",
                "Core - 1 error(s), 0 warning(s)",
                "========== Build: 1 succeeded, 1 failed, 1 skipped ==========",
            });
            var parser = new BuildLogParser(path);
            Assert.True(parser.TryParse(out var error), error);
            // The same project built twice is listed twice, while the 'Skipped Build' dashed line
            // adds no project.
            Assert.Equal(new[] { "Core", "Core" }, parser.ParseResult.ProjectNames);
            // ProjectsInfo has one entry per name, and that entry holds the later build's counts:
            // the x64 run's single error, not the x86 run's zero.
            Assert.Equal(1, ((ProjectInfo) parser.ParseResult.ProjectsInfo["Core"]).Errors);
            Assert.Equal((1, 1, 1), (parser.ParseResult.Succeded, parser.ParseResult.Failed, parser.ParseResult.Skipped));

            // A line the parser cannot read stops it, and that is reported.
            File.WriteAllLines(path, new[] { "------ Build started: Project: Core, Configuration: Debug ------", "==========" });
            // The same parser object reads the rewritten file and now fails, so TryParse reads the
            // file again on each call rather than reusing its earlier result.
            Assert.False(parser.TryParse(out error));
            Assert.NotEmpty(error);
            File.Delete(path);
        }

        [Fact]
        public void Ean13_CheckDigitFromTwelveDigitsAndZerosForShortCodes()
        {
            // The expected last digit follows the EAN-13 rule: weighting the twelve digits
            // alternately by 1 and 3 gives 89, and (10 - 89 mod 10) mod 10 is 1.
            Assert.Equal("4006381333931", new QuavaVex.Barcodes.Ean13("400638133393").CorrectBarcode());
            // With fewer than twelve digits no check digit is computed, and the whole code comes
            // back as thirteen zeros.
            Assert.Equal("0000000000000", new QuavaVex.Barcodes.Ean13("4006").CorrectBarcode());
        }

        [Fact]
        public void Base32_FollowsRfc4648AndRoundTripsText()
        {
            // RFC 4648 Base32 of 'foobar' is MZXW6YTBOI followed by six '=', and To leaves that
            // padding off.
            Assert.Equal("MZXW6YTBOI", Base32.To(Encoding.ASCII.GetBytes("foobar")));
            Assert.Equal("foobar", Encoding.ASCII.GetString(Base32.From("MZXW6YTBOI")));
            Assert.Equal("", Base32.To(new byte[0]));
            // From accepts lower-case letters and trailing padding, and decodes them to the same
            // bytes as the bare upper-case form.
            Assert.Equal("foobar", Encoding.ASCII.GetString(Base32.From("mzxw6ytboi======")));

            // Without an encoding argument, ToString and FromString only need to agree with each
            // other for the Cyrillic text to survive the round trip.
            var encoded = Base32.ToString("Привет");
            Assert.Equal("Привет", Base32.FromString(encoded));
            Assert.Equal("Привет", Base32.FromString(Base32.ToString("Привет", Encoding.UTF8), Encoding.UTF8));
        }

        [Fact]
        public void Converter_WritesRecordAndReadsItBackInOrder()
        {
            var guid = Guid.NewGuid();
            // Each From* call grows the array passed by ref by appending one value after the
            // earlier ones, so the order of these calls is the record's layout.
            var binary = new byte[0];
            Converter.FromString("long text", ref binary);
            Converter.FromCompactString("abc", ref binary);
            Converter.FromShortString("code", ref binary);
            Converter.FromInt32(-42, ref binary);
            Converter.FromInt64(1L << 40, ref binary);
            Converter.FromDouble(2.5, ref binary);
            Converter.FromBool(true, ref binary);
            Converter.FromGuid(guid, ref binary);

            // Each Convert* call advances position past the value it read, so the reads must
            // follow the write order exactly.
            var position = 0;
            Assert.Equal("long text", Converter.ConvertString(binary, ref position));
            Assert.Equal("abc", Converter.ConvertCompactString(binary, ref position));
            Assert.Equal("code", Converter.ConvertShortString(binary, ref position));
            Assert.Equal(-42, Converter.ConvertInt32(binary, ref position));
            Assert.Equal(1L << 40, Converter.ConvertInt64(binary, ref position));
            Assert.Equal(2.5, Converter.ConvertDouble(binary, ref position));
            Assert.True(Converter.ConvertBool(binary, ref position));
            Assert.Equal(guid, Converter.ConvertGuid(binary, ref position));
            // Ending exactly at the array's length shows that each reader consumed as many bytes
            // as its writer appended.
            Assert.Equal(binary.Length, position);
        }

        [Fact]
        public void Converter_BitArraysAndHashes()
        {
            var bits = Converter.IntToBitArray(10);
            // 10 is binary 1010 and index 0 is the least significant bit, so the first four
            // entries are false, true, false, true.
            Assert.Equal(new[] { false, true, false, true }, new[] { bits[0], bits[1], bits[2], bits[3] });
            Assert.Equal(10, Converter.BitArrayToInt(bits));

            // The 32 hex digits fill the GUID's 8-4-4-4-12 groups in their written order.
            Assert.Equal(new Guid("01234567-89ab-cdef-0123-456789abcdef"),
                Converter.HashToGuid("0123456789abcdef0123456789abcdef"));
            // A hash shorter than 32 hex digits gives Guid.Empty rather than an exception.
            Assert.Equal(Guid.Empty, Converter.HashToGuid("0123"));
        }
    }
}
