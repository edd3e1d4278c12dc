using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Application
{
	/// <summary>
	/// The project commands of the main window that the project explorer starts.
	/// </summary>
	public interface IProjectManagementUI
	{
		bool NewUntitledProject(ProjectProperties app);

		bool NewProject(string filename);

		bool SaveAsProject(string filename);

		bool SaveAllProjects();

		bool CloseCurrentProject();
	}
}
