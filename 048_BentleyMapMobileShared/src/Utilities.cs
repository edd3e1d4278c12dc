using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;

namespace Bentley.Map.Mobile.Shared
{
    public class Utilities
    {
        /// <summary>
        /// Combines a well formed path and a file name
        /// </summary>
        /// <param name="rootedPath">A path that begins with a root and contains no invalid characters</param>
        /// <param name="file">The file name</param>
        public static string CombinePaths(string rootedPath, string file)
        {
            if (rootedPath == null)
                throw new ArgumentNullException("rootedPath");

            // A bare root such as "C:" gets a separator appended, giving "C:\file" instead of the
            // drive-relative "C:file".
            if (rootedPath.Length > 0 && Path.GetPathRoot(rootedPath).Equals(rootedPath))
            {
                if (!rootedPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    rootedPath += Path.DirectorySeparatorChar;
                }
            }
            return Path.Combine(rootedPath, file);
        }

        public static void AddStringUnique(ref List<string> list, string item)
        {
            // A null list is ignored silently.
            if (list == null)
                return;

            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Sorts, logs every entry at Info level, then empties the caller's list; it throws if the
        /// list is null.
        /// </summary>
        public static void LogStringList(ref List<string> list, ILog log)
        {
            list.Sort();
            foreach (string text in list)
            {
                log.Info(text);
            }
            list.Clear();
        }
    }
}
