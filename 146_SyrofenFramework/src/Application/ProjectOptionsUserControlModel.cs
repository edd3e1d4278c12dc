/*
 * Backs the project options tab. It lazily builds an editor model over the current domain
 * project's options and routes that model's edits into one composite undoable action. Ok commits
 * the edits and hands the composite to the project's undo manager as a single step, and Cancel
 * rolls the composite back.
 */
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application 
{
    public class ProjectOptionsUserControlModel : SyrofenUserControlModel 
    {
        /// <summary>
        /// Convenience constructor: amodel must be an IProjectApplicationModel with a current
        /// project, and that project's undo manager receives the committed edits.
        /// </summary>
        public ProjectOptionsUserControlModel(IApplicationModel amodel):this(amodel, ((IProjectApplicationModel)amodel).ProjectManager.CurrentProject.UndoManager) {
        }

        public ProjectOptionsUserControlModel(IApplicationModel aapplicationModel, IUndoableActionManager aundomanager) : base("ProjectOptionsUserControlModel", aapplicationModel) {
            m_undomanager = aundomanager;
        }
    
        public override void Dispose() {
            if (m_editorModelProjectOptions != null)
                m_editorModelProjectOptions.Dispose();
    
            m_editorModelProjectOptions = null;
            base.Dispose();
        }

        public string DomainDataSetTypeName {
            get {
                return ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainDataSetType().Name;
            }
        }

        public ProjectOptionsEditorModel ProjectOptionsEditorModel {
            get {
                // The editor is created once, and only when the domain data set type id is above
                // zero; otherwise this returns null, and Ok and Cancel skip the editor.
                if ((m_editorModelProjectOptions == null) && (((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet.DomainDataSetType().Id > 0)) {
                    m_editorModelProjectOptions = new ProjectOptionsEditorModel("ProjectOptionsEditorModel", DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, ((IDomainProject)DomainApplicationModel.ProjectManager.CurrentProject).DomainDataSet, DomainApplicationModel.ProjectManager.CurrentProject.Options);
                    m_compositeundoableaction = new CompositeUndoableAction(Syrofen.Support.Support.TextManager.Current["hfa.ProjectOptionsTabEdit"]);
                    m_editorModelProjectOptions.UndoManager = m_compositeundoableaction;
                }
                return m_editorModelProjectOptions;
            }
        }

        /// <summary>
        /// False for the HmiProduct values 16 and 18, and true for any other value.
        /// </summary>
        public bool SupportsSpatialReference => ApplicationDescription.HmiProduct != 16 &&
	                    ApplicationDescription.HmiProduct != 18;

        private IUndoableActionManager UndoManager {
            get {
                return m_undomanager;
            }
        }

        public override void Cancel() {
            if (m_editorModelProjectOptions != null) {
                ProjectOptionsEditorModel.CancelEdit();
                // Reverses every edit recorded in the composite since the editor was created.
                m_compositeundoableaction.UndoAction();
            }
        }

        public override void Ok() {
            if (m_editorModelProjectOptions != null) {
                ProjectOptionsEditorModel.Commit();
                // An empty composite is not registered, so an Ok with no changes adds no undo
                // step.
                if (!m_compositeundoableaction.IsEmpty)
                    UndoManager.AddAction(m_compositeundoableaction);
            }
            base.Ok();
        }
    
        private Syrofen.Framework.EditorModel.ProjectOptionsEditorModel m_editorModelProjectOptions;
        private CompositeUndoableAction m_compositeundoableaction;
        private IUndoableActionManager m_undomanager;
    }
}
