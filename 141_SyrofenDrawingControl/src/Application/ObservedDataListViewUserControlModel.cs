/*
 * Presentation model for an observed-data list view. It keeps the element manager it was given and
 * builds the list editor model the first time that model is requested. It passes the editor's
 * current position to each new time-format form model it creates. It owns the editor model and
 * disposes it together with itself.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Drawing.Control.Application
{
	public class ObservedDataListViewUserControlModel : SyrofenUserControlModel
	{
        /// <summary>
        /// Created lazily by the ObservedDataListViewEditorModel property; null until then and
        /// again after Dispose.
        /// </summary>
        private ObservedDataListViewEditorModel m_ObservedDataListViewEditorModel;

        ObservedDataElementManager m_manager = null;

        public ObservedDataListViewUserControlModel(string name, IDomainApplicationModel domainApplicationModel, 
            ObservedDataElementManager manager)
            : base(name, domainApplicationModel)
        {
            m_manager = manager;            
        }

        public override void Dispose()
        {
            if (m_ObservedDataListViewEditorModel != null)
            {
                m_ObservedDataListViewEditorModel.Dispose();
                m_ObservedDataListViewEditorModel = null;
            }
            base.Dispose();
        }

        public IDomainApplicationModel AppModel
        {
            get { return DomainApplicationModel; }
        }

        public ObservedDataTimeFormatFormModel NewObservedDataTimeFormatFormModel()
        {
            // Reading Position goes through the lazy property, so this call creates the list
            // editor model if none exists yet.
            return new ObservedDataTimeFormatFormModel(ApplicationModel, ObservedDataListViewEditorModel.Position, m_manager);
        }

        public ObservedDataListViewEditorModel ObservedDataListViewEditorModel
        {
                get
                {
                    if ((m_ObservedDataListViewEditorModel == null))
                    {
                        m_ObservedDataListViewEditorModel = NewListViewEditorModel();
                    }
                    return m_ObservedDataListViewEditorModel;
                }
        }

        private ObservedDataListViewEditorModel NewListViewEditorModel()
        {
            ObservedDataListViewEditorModel editorModel =
                new ObservedDataListViewEditorModel(m_manager, CurrentNumericPresentationManager);
            // A current project must exist when the editor is first built, because the editor is
            // given that project's undo manager.
            editorModel.UndoManager = DomainApplicationModel.ProjectManager.CurrentProject.UndoManager;
            return editorModel;
        }
	}
}
