using System.IO;
using System.Text;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Building file paths in a StringBuilder.
    /// </summary>
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Ends a directory path that is not empty with a directory separator, unless it ends with
        /// one already.
        /// </summary>
        public static StringBuilder AppendPathSeparatorIfNeeded(this StringBuilder astringBuilder)
        {
            if (astringBuilder.Length > 0)
            {
                char last = astringBuilder[astringBuilder.Length - 1];
                if (last != Path.DirectorySeparatorChar && last != Path.AltDirectorySeparatorChar)
                {
                    astringBuilder.Append(Path.DirectorySeparatorChar);
                }
            }
            return astringBuilder;
        }
    }
}
