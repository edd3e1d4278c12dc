/*
 * Form model for the project properties dialog. It wraps a ProjectPropertiesEditorModel that
 * records edits on the given undo manager. Cancel undoes one step when the editor reports changes,
 * Ok marks the current project dirty, and the folder-opening requests go to actions from the
 * application's ActionFactory.
 */
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Framework.Application {
	public class ProjectPropertiesFormModel : SyrofenFormModel {
		public ProjectPropertiesFormModel(IProjectApplicationModel amodel, IProjectOptions aoptions, UndoManager aundomanager) : base("ProjectPropertiesFormModel", amodel) {
			m_projectpropertieseditormodel = new ProjectPropertiesEditorModel(aoptions);
			m_projectpropertieseditormodel.UndoManager = aundomanager;
			m_undomanager = aundomanager;
		}

		public override void Cancel() {
			ProjectPropertiesEditorModel.CancelEdit();
			// CancelEdit runs first; then, if edits were made, one Undo call reverses the last
			// action recorded on the shared undo manager.
			if (ProjectPropertiesEditorModel.IsDirty)
				UndoManager.Undo();
			
			base.Cancel();
		}
		
		public override void Ok() {
			((ProjectBase)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject).MakeDirty();
			ProjectPropertiesEditorModel.Commit();
			base.Ok();
		}
		
		public override void Dispose() {
			m_projectpropertieseditormodel.Dispose();
		}

		public void OpenFileLocation() {
			ApplicationModel.GetActionFactory<ActionFactory>().GetOpenFileLocationAction().Execute();
		}

		public void OpenWorkingFolder() {
			ApplicationModel.GetActionFactory<ActionFactory>().GetOpenWorkingFolderAction().Execute();
		}

		public void OpenProgramDataFolder() {
			ApplicationModel.GetActionFactory<ActionFactory>().GetOpenProgramDataFolderAction().Execute();
		}

		public void OpenUserSettingsFolder() {
			ApplicationModel.GetActionFactory<ActionFactory>().GetOpenUserSettingsFolderAction().Execute();
		}

		public ProjectPropertiesEditorModel ProjectPropertiesEditorModel {
			get {
				return m_projectpropertieseditormodel;
			}
		}

		private UndoManager UndoManager {
			get {
				return m_undomanager;
			}
		}

		private ProjectPropertiesEditorModel m_projectpropertieseditormodel;
		private UndoManager m_undomanager;
	}
}
