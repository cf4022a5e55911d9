/*
 * Reads every line of a text file into an array, opening it read-only with FileShare.ReadWrite so
 * it can be read while another process still holds the file open for writing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Dalrilin.Extensions
{
    public static class FileExtension
    {
        public static string[] WriteSafeReadAllLines(this string path, Encoding encoding)
        {
            using (var csv = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var sr = new StreamReader(csv, encoding))
            {
                var file = new List<string>();
                while (!sr.EndOfStream)
                {
                    file.Add(sr.ReadLine());
                }

                return file.ToArray();
            }
        }
    }
}
