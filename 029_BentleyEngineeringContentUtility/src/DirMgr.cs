namespace Bentley.EngineeringContent.Utility
{
    using System;

    /// <summary>
    /// Builds directory and file names relative to a base directory.
    /// </summary>
    public class DirMgr
    {
        private string m_baseDir;

        /// <summary>
        /// Constructor sets base dir.
        /// </summary>
        public DirMgr ( string baseDir )
        {
            if ( null==baseDir )
            {
                throw new ArgumentNullException("baseDir");
            }

            // Forward slashes become backslashes so later joins and the double-backslash cleanup
            // see one separator style, e.g. "C:/out" gives "C:\out\".
            m_baseDir = baseDir.Replace ( "/", "\\" );

            // Check to see if last char is a backslash, append if it isn't.
            if ( '\\' != m_baseDir[m_baseDir.Length-1] )
            {
               // The base always ends in a backslash, so CreateDirName can append a subdirectory
               // with no separator of its own.
               m_baseDir += '\\';
            }
        }

        #region Methods (2)

        // Public Methods (2)

        /// <summary>
        /// Return Base Dir
        /// </summary>
        public string BaseDir 
        {
            get { return m_baseDir; }
        }

        /// <summary>
        /// Appends passed dir to Base Dir
        /// </summary>
        public string CreateDirName ( string subdir )
        {
            // No separator is added: subdir must not start with a backslash, and the result has no
            // trailing backslash unless subdir has one.
            return BaseDir + subdir;
        }

        /// <summary>
        /// create file name with path from Base Dir
        /// </summary>
        /// <param name="subdir">name of dir under Base Dir where file is to be created</param>
        /// <param name="fileName">name of file to create</param>
        public string CreateFileName ( string subdir, string fileName )
        {
            string filePath = BaseDir + subdir + "\\" + fileName;
            // Collapses the doubled separator made when subdir is empty or ends in a backslash,
            // e.g. "C:\out\" + "" + "\" + "a.txt" gives "C:\out\a.txt".
            filePath = filePath.Replace( "\\\\", "\\" );
            if ( BaseDir.StartsWith( "\\\\" ) )
            {
                filePath = "\\" + filePath;
            }
            return filePath;
        }
        #endregion Methods
    }
}
