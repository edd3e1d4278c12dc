using System.IO;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Specifies the different modes a project can be in.
    /// </summary>
    public enum ProjectMode
    {
        /// <summary>
        /// Project is in Database mode.
        /// </summary>
        Database = 0,
        /// <summary>
        /// Project is in File mode.
        /// </summary>
        File = 1, Reported = 2,
        // Other names the drawing domain (142) uses; its drawing file's incremental save mode is a mode of its own.
        Normal = File, INCWIN = 3,
        Empty = 4,
    }
}
