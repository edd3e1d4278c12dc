// The GIS host's edit state as the core's actions reach it (ISyrofenArcGisHelper, which 141's customer
// table and 177's model builder take) and as the plug-in's commands that need or refuse an edit session
// read it (namespace Syrofen.ArcGIS). The host's editor edits the open project's workspace: while it
// does, the core's changes go into one of its edit operations, which the host undoes as one step.
using ESRI.ArcGIS.Geodatabase;
using Syrofen.Framework.Support;

namespace Syrofen.ArcGIS
{
	public class SyrofenArcGisHelper : ISyrofenArcGisHelper
	{
		/// <summary>The workspace of the project open in the host; null while none is.</summary>
		private static IWorkspaceEdit ProjectWorkspace
		{
			get
			{
				ApplicationManagerBase manager = ApplicationManagerBase.GetInstance();
				IArcGISProject project = manager == null ? null : manager.CurrentProject;
				return project == null ? null : project.Workspace as IWorkspaceEdit;
			}
		}

		/// <summary>Whether the host is editing the open project's workspace.</summary>
		public bool IsEditting
		{
			get
			{
				IWorkspaceEdit workspace = ProjectWorkspace;
				return workspace != null && workspace.IsBeingEdited();
			}
		}

		public void StartUndoableAction()
		{
			ProjectWorkspace.StartEditOperation();
		}

		/// <summary>The workspace's operations carry no name, so the host lists the step without the text.</summary>
		public void StopUndoableAction(string undoOperationText)
		{
			ProjectWorkspace.StopEditOperation();
		}
	}
}
