using System;
using QPath = QuavaVex.Convert.Path;
using Xunit;

namespace QuavaVex.Tests
{
    // Convert.Path works on Windows path text (backslashes, drive letters) whatever the platform.
    public class PathTests
    {
        [Fact]
        public void ToFullPath_ResolvesAgainstTheBaseFileFolder()
        {
            Assert.Equal(@"C:\a\c\g.txt", QPath.ToFullPath(@"C:\a\b\f.txt", @"..\c\g.txt"));
            Assert.Equal(@"C:\a\c\g.txt", QPath.ToFullPath(@"C:\a\f.txt", @"c\g.txt"));
            Assert.Equal(@"C:\a\g.txt", QPath.ToFullPath(@"C:\a\f.txt", "g.txt"));
            Assert.Equal(@"C:\a\x\g.txt", QPath.ToFullPath(@"C:\a\b\c\f.txt", @"..\..\x\g.txt"));
            Assert.Equal(@"D:\x\y.txt", QPath.ToFullPath(@"C:\a\f.txt", @"D:\x\y.txt"));
            Assert.Equal(@"\\srv\share\y.txt", QPath.ToFullPath(@"C:\a\f.txt", @"\\srv\share\y.txt"));
        }

        [Fact]
        public void ToRelativePath_GivesWhatToFullPathResolvesBack()
        {
            var relative = QPath.ToRelativePath(@"C:\a\b\f.txt", @"C:\a\c\g.txt");
            Assert.Equal(@"..\c\g.txt", relative);
            Assert.Equal(@"C:\a\c\g.txt", QPath.ToFullPath(@"C:\a\b\f.txt", relative));
            Assert.Equal(@"..\d\h.txt", QPath.ToRelativePath(@"C:\a\b\f.txt", @"..\d\h.txt"));
            // A target below the base file's folder, and folder names that repeat or occur in the base.
            Assert.Equal(@"b\g.txt", QPath.ToRelativePath(@"C:\a\f.txt", @"C:\a\b\g.txt"));
            Assert.Equal(@"..\c\a\g.txt", QPath.ToRelativePath(@"C:\a\b\f.txt", @"C:\a\c\a\g.txt"));
            Assert.Equal(@"..\..\y\b\g.txt", QPath.ToRelativePath(@"C:\x\b\f.txt", @"C:\y\b\g.txt"));
            Assert.Equal(@"C:\y\b\g.txt", QPath.ToFullPath(@"C:\x\b\f.txt", @"..\..\y\b\g.txt"));
        }

        [Fact]
        public void GenerateNextFileName_IncrementsOrStartsNumberBeforeExtension()
        {
            Assert.Equal("Report6.txt", QPath.GenerateNextFileName("Report5.txt"));
            Assert.Equal("Report0.txt", QPath.GenerateNextFileName("Report.txt"));
            Assert.Equal("Новый файл_0.ftmp", QPath.GenerateNextFileName("5.txt"));
        }

        [Fact]
        public void GenerateNextName_IncrementsOrStartsNumber()
        {
            Assert.Equal("Item 4", QPath.GenerateNextName("Item 3"));
            Assert.Equal("Item0", QPath.GenerateNextName("Item"));
            Assert.Throws<NotSupportedException>(() => QPath.GenerateNextName("3 items"));
        }
    }
}
