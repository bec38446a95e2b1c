/*
 * Static path and file utilities: swapping slash and backslash separators while keeping a UNC
 * prefix, testing whether a file can be opened exclusively, and finding a free file name by
 * numbering.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Telvinex.UtilsManaged
{
    public class FileSystemHelper
    {
        public static string FilePathToUnixStyle(string filePath)
        {
            string unixPath = filePath;
            // The UNC prefix is set aside so that collapsing doubled separators cannot merge it.
            // For example, \\server\share\a.txt becomes \\server/share/a.txt.
            bool isNetPath = IsNetworkPath(unixPath);
            if (isNetPath)
            {
                unixPath = unixPath.Substring(2);
            }
            unixPath = unixPath.Replace("\\", "/");
            // This is a single pass, since Replace does not rescan its own output, so "a///b"
            // becomes "a//b".
            unixPath = unixPath.Replace("//", "/");
            if (isNetPath)
            {
                unixPath = @"\\" + unixPath;
            }
            return unixPath;
        }
        public static bool IsNetworkPath(string path)
        {
            // A null path throws, and a one-character path is never treated as a network path.
            return path.Length > 1 && path.Substring(0, 2) == @"\\";
        }
        public static string FilePathToDOSStyle(string filePath)
        {
            string dosPath = filePath;
            bool isNetPath = IsNetworkPath(dosPath);
            if (isNetPath)
            {
                dosPath = dosPath.Substring(2);
            }
            dosPath = dosPath.Replace("/", @"\");
            // This mirrors the Unix conversion, including the single collapse pass and the
            // restored UNC prefix.
            dosPath = dosPath.Replace(@"\\", @"\");
            if (isNetPath)
            {
                dosPath = @"\\" + dosPath;
            }
            return dosPath;
        }

        /// <summary>
        /// Returns locked when the file exists but opening it with FileShare.None raises any
        /// IOException. A file missing at the Exists check returns false, and other exceptions such
        /// as UnauthorizedAccessException are not caught.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;

            try
            {
                if (file.Exists)
                {
                    stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
                }
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }
        public static bool IsFileLocked(string filePath)
        {
            return IsFileLocked(new FileInfo(filePath));
        }

        public static string GetNonExistingFileName(string desiredFileName)
        {
            return GetNonExistingFileName(desiredFileName, false);
        }

        /// <summary>
        /// Numbers from 1 until no file exists. For C:\d\report.txt it tries report (1).txt, then
        /// report (2).txt, and so on. With appendToEnd the number follows the extension, giving
        /// report.txt1. Only files are checked, so a directory with the candidate name does not
        /// count as taken.
        /// </summary>
        public static string GetNonExistingFileName(string desiredFileName, bool appendToEnd)
        {
            string parentDir = Directory.GetParent(desiredFileName).FullName;
            string desiredFileNameWithoutExtension = Path.GetFileNameWithoutExtension(desiredFileName);
            string extension = Path.GetExtension(desiredFileName);

            string tryFileName = desiredFileName;
            int i = 1;
            while (new FileInfo(tryFileName).Exists)
            {
                StringBuilder newName = new StringBuilder();
                newName.Append(Path.Combine(parentDir, desiredFileNameWithoutExtension));
                if (!appendToEnd)
                {
                    newName.AppendFormat(" ({0})", i);
                }
                if (!String.IsNullOrEmpty(extension))
                {
                    newName.Append(extension);
                }
                if (appendToEnd)
                {
                    newName.Append(i);
                }
                tryFileName = newName.ToString();
                i++;
            }
            return tryFileName;
        }
    }
}
