using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Water.Forms.Library.SCADA
{
	/// <summary>
	/// Written for this build (the first commit calls it but declares it nowhere): the water SCADA
	/// tools' "fake modal" windows. The window is shown modeless, owned by the project's main
	/// window, which is disabled meanwhile; the caller's closing handler calls ReEnableParentForm.
	/// </summary>
	public static class SCADAFormsLibrary
	{
		public static void ShowFakeModalForm(Form form, IProject project, bool showInTaskbar)
		{
			ShowFakeModalForm(form, project, showInTaskbar, FormStartPosition.CenterParent);
		}

		public static void ShowFakeModalForm(Form form, IProject project, bool showInTaskbar, FormStartPosition startPosition)
		{
			object ownerWindow = OwnerWindowOf(project);
			FormLibrary.DisableOwnerWindow(ownerWindow);
			form.ShowInTaskbar = showInTaskbar;
			FormLibrary.Show(form, ownerWindow, startPosition);
		}

		public static void ReEnableParentForm(IProject project)
		{
			FormLibrary.EnableOwnerWindow(OwnerWindowOf(project));
		}

		private static object OwnerWindowOf(IProject project)
		{
			return project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow;
		}
	}
}
