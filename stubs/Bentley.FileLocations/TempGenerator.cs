// Stand-in for the maker's temporary-file namer: a new empty file with a unique name, made in the
// folder given (the temporary folder when none is given), its name starting with the prefix.
using System;
using System.IO;

namespace Bentley.FileLocations
{
    public static class TempGenerator
    {
        public static string GetUniqueFileName(string partialPathName, string threeCharPrefixString)
        {
            string folder = string.IsNullOrEmpty(partialPathName) ? Path.GetTempPath() : Path.GetFullPath(partialPathName);
            Directory.CreateDirectory(folder);
            string prefix = (threeCharPrefixString ?? string.Empty).Length > 3 ? threeCharPrefixString.Substring(0, 3) : threeCharPrefixString;
            for (;;)
            {
                string path = Path.Combine(folder, prefix + Guid.NewGuid().ToString("N").Substring(0, 8) + ".tmp");
                try
                {
                    using (new FileStream(path, FileMode.CreateNew))
                        return path;
                }
                catch (IOException)
                {
                    if (File.Exists(path))
                        continue;
                    throw;
                }
            }
        }
    }
}
