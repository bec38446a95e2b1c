/*
 * Tests FileSystemHelper's path-style conversion, network-path detection, file-lock detection and
 * free-file-name numbering, using temporary files that each test removes.
 */
using System;
using System.IO;
using Xunit;

namespace Telvinex.UtilsManaged.Tests
{
    public class FileSystemHelperTests
    {
        [Fact]
        public void PathStylesKeepNetworkPrefix()
        {
            // Mixed separators are normalised and doubled ones collapse to one, both for forward
            // and for back slashes.
            Assert.Equal("C:/a/b/c.txt", FileSystemHelper.FilePathToUnixStyle(@"C:\a\\b/c.txt"));
            Assert.Equal(@"C:\a\b\c.txt", FileSystemHelper.FilePathToDOSStyle(@"C:/a//b\c.txt"));
            // The leading double backslash of a network path is kept even in Unix style, while
            // later separators are converted.
            Assert.Equal(@"\\srv/share/a.txt", FileSystemHelper.FilePathToUnixStyle(@"\\srv\share\a.txt"));
            Assert.Equal(@"\\srv\share\a.txt", FileSystemHelper.FilePathToDOSStyle(@"\\srv/share//a.txt"));
            Assert.True(FileSystemHelper.IsNetworkPath(@"\\srv"));
            // A single backslash is not a network path. Two backslashes are enough to count as
            // one.
            Assert.False(FileSystemHelper.IsNetworkPath(@"\"));
        }

        [Fact]
        public void FileIsLockedWhileHeldExclusively()
        {
            string path = Path.GetTempFileName();
            using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                // Both the string and the FileInfo overload must report the file as locked while
                // the exclusive handle is open.
                Assert.True(FileSystemHelper.IsFileLocked(path));
                Assert.True(FileSystemHelper.IsFileLocked(new FileInfo(path)));
            }
            Assert.False(FileSystemHelper.IsFileLocked(path));
            File.Delete(path);
            // A file that no longer exists counts as not locked rather than throwing.
            Assert.False(FileSystemHelper.IsFileLocked(path));
        }

        [Fact]
        public void NonExistingFileNameIsNumbered()
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            string report = Path.Combine(dir, "report.txt");
            Assert.Equal(report, FileSystemHelper.GetNonExistingFileName(report));
            File.WriteAllText(report, "");
            File.WriteAllText(Path.Combine(dir, "report (1).txt"), "");
            // Numbering skips names already taken: "report (1)" exists, so the result is "report
            // (2)".
            Assert.Equal(Path.Combine(dir, "report (2).txt"), FileSystemHelper.GetNonExistingFileName(report));
            // With true, the number is appended straight after the whole name, extension included,
            // giving "report.txt1".
            Assert.Equal(report + "1", FileSystemHelper.GetNonExistingFileName(report, true));
            Directory.Delete(dir, true);
        }
    }
}
