/*
 * Joins a directory with a file name and swaps file extensions, adding a trailing separator to a
 * root-only directory before joining.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.Library
{
using System;
using System.IO;
using Syrofen.Framework;

    public static class PathLibrary
    {
        public static string CombinePaths(string rootedPath, string file)
        {
            if (rootedPath == null)
            {
                throw new ArgumentNullException("rootedPath");
            }
            // On Windows, Path.Combine("C:", "a.txt") gives the drive-relative "C:a.txt";
            // appending the separator gives "C:\a.txt". An empty path skips this, and Combine
            // returns the file name alone.
            if (rootedPath.Length > 0 && Path.GetPathRoot(rootedPath).Equals(rootedPath))
            {
                if (!rootedPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    rootedPath += Path.DirectorySeparatorChar;
                }
            }
            return Path.Combine(rootedPath, file);
        }

        public static string ChangeFileExtension(string file, string extension)
        {
            // Example: "C:\data\map.xml" with ".imodel" gives "C:\data\map.imodel". The extension
            // is appended as given, so it must include its dot.
            return CombinePaths(Path.GetDirectoryName(file), string.Format("{0}{1}", Path.GetFileNameWithoutExtension(file), extension));
        }
    }
}
