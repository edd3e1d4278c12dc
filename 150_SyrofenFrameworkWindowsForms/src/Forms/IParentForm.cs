using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Adapting;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// The file commands of the main window that other windows (the welcome page, the ribbon's
	/// backstage) start.
	/// </summary>
	public interface IParentForm
	{
		void FileNew();

		void FileOpen(string astringOpenFileName);

		bool IsProjectWiseAvailable();

		FilePromptResult ProjectWiseOpen(string fileFilterString);

		OpenFileDialog NewOpenFileDialog();
	}

	/// <summary>
	/// The main window as the ribbon's backstage pages receive it.
	/// </summary>
	public interface IParentFormEx : IParentForm
	{
		void OpenModel();

		void CloseModel();

		void CloseAllModels();

		void SaveModel();

		void SaveModelAs();

		void SaveAllModels();

		void CloseApplication();
	}
}
