/*
 * Tests MD5 hashing of files and streams into hex text, and a polling folder watcher.
 * Calculate.MD5 gives upper-case hex by default; StringStyle sets how the byte pairs are joined
 * (none, hyphens or spaces), and a bool argument switches to lower case. FolderWatcher scans its
 * folder every Interval milliseconds and raises OnNewFiles with the files that match its mask.
 * While Suspended it reports nothing, and a failed scan is kept in Exception instead of being
 * thrown to the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using QuavaVex.Files;
using Xunit;

namespace QuavaVex.Tests
{
    public class FilesTests
    {
        // RFC 1321 test suite: MD5("abc").
        private const string AbcMd5 = "900150983CD24FB0D6963F7D28E17F72";

        [Fact]
        public void Md5_OfFileIsSolidUpperCaseOrLowerCase()
        {
            var path = System.IO.Path.GetTempFileName();
            File.WriteAllText(path, "abc");
            try
            {
                // With no style given, a file hashes to the solid upper-case form.
                Assert.Equal(AbcMd5, Calculate.MD5(path));
                Assert.Equal(AbcMd5.ToLowerInvariant(), Calculate.MD5(path, Calculate.StringStyle.Solid, true));
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void Md5_StreamHashesFromItsPositionAndStylesKeepPairs()
        {
            // The stream is hashed from its current position, so only "abc" after the first three
            // bytes is read and the result equals MD5("abc").
            var stream = new MemoryStream(Encoding.ASCII.GetBytes("xyzabc")) { Position = 3 };
            Assert.Equal(AbcMd5.ToLowerInvariant(), Calculate.MD5(stream, Calculate.StringStyle.Solid, true));

            // Splits the 32-character hash into its 16 two-character bytes to build the expected
            // joined forms.
            var pairs = Enumerable.Range(0, 16).Select(i => AbcMd5.Substring(i * 2, 2)).ToArray();
            Assert.Equal(string.Join("-", pairs),
                Calculate.MD5(new MemoryStream(Encoding.ASCII.GetBytes("abc")), Calculate.StringStyle.AsIs));
            Assert.Equal(string.Join(" ", pairs),
                Calculate.MD5(new MemoryStream(Encoding.ASCII.GetBytes("abc")), Calculate.StringStyle.ReplaceWithSpaces));

            // A path to a file that does not exist throws FileNotFoundException rather than
            // returning a value.
            Assert.Throws<FileNotFoundException>(() =>
                Calculate.MD5(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".bin")));
        }

        [Fact]
        public void FolderWatcher_StartedReportsMatchingFiles()
        {
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllText(System.IO.Path.Combine(folder, "a.txt"), "a");
            File.WriteAllText(System.IO.Path.Combine(folder, "b.log"), "b");
            string[] reported = null;
            var signal = new ManualResetEvent(false);
            // A 20 ms interval makes scans frequent, so the 5 second wait can only fail if no
            // report comes at all.
            using (var watcher = new FolderWatcher(folder, "*.txt") { Interval = 20 })
            {
                watcher.OnNewFiles += (s, e) =>
                {
                    reported = e.Files.Select(f => f.Name).ToArray();
                    signal.Set();
                };
                watcher.Start();
                Assert.True(signal.WaitOne(5000), "OnNewFiles was not raised");
                watcher.Stop();
            }
            // Only a.txt matches the "*.txt" mask, so b.log never appears in the report.
            Assert.Equal(new[] { "a.txt" }, reported);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FolderWatcher_SuspendedReportsNoneAndMissingFolderKeepsError()
        {
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllText(System.IO.Path.Combine(folder, "a.txt"), "a");
            var signal = new ManualResetEvent(false);
            using (var watcher = new FolderWatcher(folder) { Interval = 20, Suspended = true })
            {
                watcher.OnNewFiles += (s, e) => signal.Set();
                watcher.Start();
                // 300 ms spans many 20 ms intervals, so silence here comes from Suspended and not
                // from timing; the folder exists, so no error is kept.
                Assert.False(signal.WaitOne(300), "a suspended watcher reported files");
                watcher.Stop();
                Assert.Null(watcher.Exception);
            }
            Directory.Delete(folder, true);

            // The folder was deleted above, so every scan fails; SpinUntil polls until the watcher
            // stores the error, which must be an IOException, and OnNewFiles stays silent.
            using (var watcher = new FolderWatcher(folder) { Interval = 20 })
            {
                watcher.OnNewFiles += (s, e) => signal.Set();
                watcher.Start();
                Assert.True(SpinWait.SpinUntil(() => watcher.Exception != null, 5000), "no error for a missing folder");
                watcher.Stop();
                Assert.IsAssignableFrom<IOException>(watcher.Exception);
                Assert.False(signal.WaitOne(0));
            }
        }
    }
}
