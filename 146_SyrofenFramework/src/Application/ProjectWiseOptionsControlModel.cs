/*
 * Backs the ProjectWise options page by lazily building an editor model over the application's
 * global user options. That model gets a private one-level undo manager, so Cancel can roll back
 * the page's edit. Ok and Cancel both broadcast display-related application changes when the
 * editor reports changes.
 */
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    public class ProjectWiseOptionsControlModel : SyrofenUserControlModel
    {
        private ProjectWiseOptionsEditorModel m_ProjectWiseOptionsEditorModel = null;
        private IUndoableActionManager m_undomanagerLocal = null;

        public ProjectWiseOptionsControlModel(IApplicationModel amodel) : base("ProjectWiseOptions", amodel)
        {
            m_undomanagerLocal = new UndoManager(1);        // one level of undo on cancel
        }

        public override void Cancel()
        {
            // Reading the property creates the editor model if the page never did, so Cancel
            // always has an editor to cancel.
            ProjectWiseOptionsEditorModel.CancelEdit();
            if (ProjectWiseOptionsEditorModel.IsDirty)
            {
                // The local manager keeps only one level, so a single Undo restores the values
                // from before the edit.
                LocalUndoManager.Undo();
                NotifyApplicationChanged();
            }
        }

        public override void Ok()
        {
            ProjectWiseOptionsEditorModel.Commit();
            if (ProjectWiseOptionsEditorModel.IsDirty)
            {
                // Notifications go out only when the editor reports a change, whether the edit is
                // kept here or rolled back in Cancel.
                NotifyApplicationChanged();
            }
        }

        public override void Dispose()
        {
            if (m_ProjectWiseOptionsEditorModel != null)
            {
                m_ProjectWiseOptionsEditorModel.Dispose();
            }
        }

        public ProjectWiseOptionsEditorModel ProjectWiseOptionsEditorModel
        {
            get
            {
                if (m_ProjectWiseOptionsEditorModel == null)
                {
                    // The application model must be a DomainApplicationModel whose UserOptions is
                    // a GlobalUserOptionsBase, or one of these casts throws.
                    m_ProjectWiseOptionsEditorModel = new ProjectWiseOptionsEditorModel((GlobalUserOptionsBase)((DomainApplicationModel)ApplicationModel).UserOptions, ApplicationModel);
                    m_ProjectWiseOptionsEditorModel.UndoManager = LocalUndoManager;
                }
                
                return m_ProjectWiseOptionsEditorModel;
            }
        }

        private IUndoableActionManager LocalUndoManager
        {
            get
            {
                return m_undomanagerLocal;
            }
        }

        /// <summary>
        /// The three change types are raised in turn, each with this model as sender, on the
        /// application event channel.
        /// </summary>
        private void NotifyApplicationChanged()
        {
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.DisplayInactiveTopology);
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ShowStatusPane);
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.WindowColor);
        }
    }
}
