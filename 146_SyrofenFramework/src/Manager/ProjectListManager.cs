/*
 * Presents the project manager as a list that can only be read, with three project-explorer
 * fields: label, full path and connected project name. Add returns -1, Delete does nothing, and
 * Count comes from the project manager.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
	public class ProjectListManager : IListManager
	{
		private IProjectManager m_managerProject;		

		public ProjectListManager(IProjectManager amanagerProject)
		{
			m_managerProject = amanagerProject;
		}

		public void Delete(int id) { }

		/// <summary>
		/// A new collection is built on each call, with the fields in the order label, full path,
		/// project name.
		/// </summary>
		public virtual FieldCollection SupportedFields()
		{
			FieldCollection fc = new FieldCollection();

			IField fieldLabel = new ProjectExplorerLabelField(ProjectManager);
			fc.Add(fieldLabel);

			IField fieldFullPath = new ProjectExplorerFullPathField(ProjectManager);
			fc.Add(fieldFullPath);

			IField fieldProjectName = new ProjectExplorerCONNECTEDProjectNameField(ProjectManager);
			fc.Add(fieldProjectName);

			return fc;
		}

		public int Add()
		{
			return -1;
		}

		public IProjectManager ProjectManager
		{
			get
			{
				return m_managerProject;
			}
		}

		public int Count
		{
			get
			{
				return ProjectManager.Count;
			}
		}
	}
}
