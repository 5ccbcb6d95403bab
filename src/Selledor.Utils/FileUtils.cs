/*
 * Small static helpers for file names: one replaces unwanted characters and one adds a prefix to
 * the name part of a path.
 */
using System.Text.RegularExpressions;

namespace Selledor.Utils
{
    public class FileUtils
    {
        public static string ConvertToValidFileName(string strFileName)
        {
            // Each character matched by the negated class becomes a single underscore, so the
            // result keeps the input's length.
            return Regex.Replace(strFileName, @"[^a-zA-Z0-9_\s-\.]", "_");
        }

        public static string AppendPrefixToFileName(string filename, string prefixToAppend)
        {
            // Only the file name part gets the prefix. "C:\data\report.txt" with "old_" becomes
            // "C:\data\old_report.txt".
            string fname = prefixToAppend + System.IO.Path.GetFileName(filename);

            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(filename), fname);
        }
    }
}
