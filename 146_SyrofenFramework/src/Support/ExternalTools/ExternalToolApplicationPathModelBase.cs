/*
 * Template for the path model. File-name getters are left abstract. Each of the three directory
 * getters calls its protected Core method and then makes sure the result ends with the platform
 * directory separator, so a file name can be appended directly.
 */
#region Imports

using System;
using System.IO;
using Syrofen.Framework.Application;

#endregion

namespace Syrofen.Framework.Support.ExternalTools
{
	public abstract class ExternalToolApplicationPathModelBase : IExternalToolApplicationPathModel
	{


        #region IExternalToolApplicationPathModel public methods

        public abstract string GetProjectFileName();
        public abstract string GetProjectStoreFileName();

        /// <summary>
        /// Public entry point. Subclasses implement GetProjectDirectoryCore, and this wrapper adds
        /// the separator rule.
        /// </summary>
        public string GetProjectDirectory()
        {
            string folder = GetProjectDirectoryCore();
            EnsureTrailingDirectorySeparator(ref folder);
            return folder;
        }

        public string GetProjectWorkDir()
        {
            string folder = GetProjectWorkDirCore();
            EnsureTrailingDirectorySeparator(ref folder);
            return folder;
        }

        public string GetProjectWorkingDir()
        {
            string folder = GetProjectWorkingDirCore();
            EnsureTrailingDirectorySeparator(ref folder);
            return folder;
        }

       	public abstract string GetProjectWorkingFilename();
		public abstract string GetProjectWorkingStoreFilename();

        #endregion

		#region Abstract protected methods

		protected abstract string GetProjectWorkDirCore();
        protected abstract string GetProjectDirectoryCore();
        protected abstract string GetProjectWorkingDirCore();

        #endregion

        #region Private methods

        /// <summary>
        /// Example: "C:\Temp" becomes "C:\Temp\", while "C:\Temp\" is left unchanged. A null result
        /// from a Core method throws NullReferenceException here.
        /// </summary>
        private void EnsureTrailingDirectorySeparator(ref string folder)
        {
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                folder += Path.DirectorySeparatorChar;
        }

        #endregion

    }
}
