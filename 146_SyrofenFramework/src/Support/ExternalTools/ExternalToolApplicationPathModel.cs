/*
 * Supplies one project's file names and folders for expanding external-tool arguments. The names
 * come from the project's full path, its lead project file's transaction path, or its data
 * source's file-name connection property. Folder values go back through the base class, which adds
 * a trailing separator.
 */
#region Imports

using System.IO;
using Syrofen.Framework.Application;

#endregion

namespace Syrofen.Framework.Support.ExternalTools
{
	public class ExternalToolApplicationPathModel : ExternalToolApplicationPathModelBase
	{
		public ExternalToolApplicationPathModel(IProject project)
        {
            m_project = project;
        }
		public override string GetProjectFileName()
		{
			return Path.GetFileName(Project.FullPath);
		}
		public override string GetProjectStoreFileName()
		{
            // Example: a full path of C:\Work\Model.prj with an extension of "ext" gives
            // "Model.prj.ext".
            return Path.GetFileName(Project.FullPath) + "." + (DomainApplicationModel.GetCurrentDatabaseFileExtension());
		}

		public override string GetProjectWorkingFilename()
		{
			return GetWorkingProjectFilename(Project);
		}

		public override string GetProjectWorkingStoreFilename()
		{
			return GetWorkingProjectStoreFilename(Project);
		}

        #region ExternalToolApplicationPathModelBase implementation

        protected override string GetProjectDirectoryCore()
		{
			return Path.GetDirectoryName(Project.FullPath);
		}

		/// <summary>
		/// The system temp folder, independent of the project.
		/// </summary>
		protected override string GetProjectWorkDirCore()
		{
			return Path.GetTempPath();
		}

		/// <summary>
		/// Reached through the project's manager and application model, so it is the user's
		/// temporary directory rather than a per-project one.
		/// </summary>
		protected override string GetProjectWorkingDirCore()
		{
			return Project.ProjectManager.ApplicationModel.Description.LocalUserTemporaryDirectory;
		}

        #endregion

        #region Private instance methods

        /// <summary>
        /// Casts to ProjectBase, so a project of any other type throws InvalidCastException.
        /// </summary>
        private string GetWorkingProjectFilename(IProject aProject)
		{
			return Path.GetFileName(((ProjectBase)aProject).LeadProjectFile.TransactionPath);
		}
		/// <summary>
		/// For an IDomainProject, the name is the file part of the data source's FileName
		/// connection property. Any other project falls back to the full-path-plus-extension rule
		/// of GetProjectStoreFileName.
		/// </summary>
		private string GetWorkingProjectStoreFilename(IProject aProject)
		{
			if (aProject is IDomainProject)
			{
				IDomainProject domainProject = (IDomainProject)aProject;
				var dataset = domainProject.DomainDataSet;
				// Throws InvalidCastException if the data set's data source is not a
				// DataSourceBase.
				var dataSource = (Syrofen.Domain.ModelingObjects.DataSourceBase)dataset.DomainDataSetManager.DataSource;
				return Path.GetFileName((string)dataSource.GetConnectionProperty(Syrofen.Domain.ConnectionProperty.FileName));
			}
            return Path.GetFileName(aProject.FullPath) + "." + (DomainApplicationModel.GetCurrentDatabaseFileExtension());

		}

        #endregion

        #region Private properties

        private IProject Project { get { return m_project; } }

        #endregion

        #region Private fields

        private IProject m_project;

        #endregion
    }
}
