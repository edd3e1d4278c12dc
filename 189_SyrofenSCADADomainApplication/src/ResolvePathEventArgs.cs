using System;

namespace Syrofen.SCADA.Domain.Application
{
    /// <summary>
    /// Event that allows the path of elements and channels to be changed
    /// when the original path in the database is not found.
    /// </summary>
    public class ResolvePathEventArgs : EventArgs
    {
        /// <summary>
        /// Fixed at construction; only ResolvedPath can be changed by a handler.
        /// </summary>
        readonly string m_missingPath;
        string m_resolvedPath;
        /// <summary>
        /// Passed in when the property is initialized.
        /// </summary>
        /// <param name="missingPath"></param>
        public ResolvePathEventArgs(string missingPath)
        {
            m_missingPath = missingPath;
        }

        /// <summary>
        /// The path that is not found.
        /// </summary>
        public string MissingPath
        {
            get { return m_missingPath; }
        }

        /// <summary>
        /// The path that is to be used instead of the missing path.
        /// </summary>
        public string ResolvedPath
        {
            // Null until a handler sets it.
            get { return m_resolvedPath; }
            set { m_resolvedPath = value; }
        }
    }
}
