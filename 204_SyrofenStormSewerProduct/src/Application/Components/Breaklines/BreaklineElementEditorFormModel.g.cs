namespace Syrofen.StormSewerProduct.Application.Components.Breaklines {
    using Syrofen.Domain;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Support;
    using Syrofen.Mapping.Support;
    using Syrofen.StormSewerProduct.EditorModel.Components;
    using Syrofen.StormSewerProduct.EditorModel.Components.Breaklines;
    using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;
    /// <remarks>
    /// This class code has been auto-generated, any changes will be lost upon regeneration.
    /// </remarks>
    public class BreaklineElementEditorFormModel : SyrofenFormModel {
        private BreaklinePolyline3DElement m_currentElement;
        private IFeatureManager m_featureManager;
        private BreaklineSingleElementEditorModel m_editorModelBreakline;
        private BreaklineDockingListViewEditorModel m_listViewEditorModel;
        private BreaklinePointsTableEditorModel m_BreaklinePointsTableModel;
        
        public BreaklineElementEditorFormModel(IApplicationModel applicationModel, BreaklinePolyline3DElement currentElement, BreaklineDockingListViewEditorModel listViewEditorModel, IFeatureManager featureManager) : 
                base("BreaklineSingleElementEditorFormModel", applicationModel) {
            m_currentElement = currentElement;
            m_listViewEditorModel = listViewEditorModel;
            m_featureManager = featureManager;
        }
        
        public BreaklinePolyline3DElement CurrentElement {
            get {
                return m_currentElement;
            }
        }
        
        public IFeatureManager FeatureManager {
            get {
                return m_featureManager;
            }
        }
        
        public IDomainDataSet DomainDataSet {
            get {
                return ((IDomainProject)(this.DomainApplicationModel.ProjectManager.CurrentProject)).DomainDataSet;
            }
        }
        
        public object OwnerWindow {
            get {
                return this.ApplicationModel.UserInterface.OwnerWindow;
            }
        }
        
        public BreaklineSingleElementEditorModel BreaklineEditorModel {
            get {
                if ((m_editorModelBreakline == null)) {
                    m_editorModelBreakline = new BreaklineSingleElementEditorModel(this.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager, this.CurrentElement, ((IDomainProject)(this.DomainApplicationModel.ProjectManager.CurrentProject)).DomainDataSet, this.DomainApplicationModel.ProjectManager.CurrentProject, this.FeatureManager, this.ApplicationModel);
                }
                return m_editorModelBreakline;
            }
        }
        
        public BreaklinePointsTableEditorModel BreaklinePointsTableModel {
            get {
                if ((m_BreaklinePointsTableModel == null)) {
                    m_BreaklinePointsTableModel = new BreaklinePointsTableEditorModel(BreaklineEditorModel.BreaklineElement.PointsManager, this.DomainApplicationModel.ProjectManager.CurrentProject.NumericPresentationManager);
                }
                return m_BreaklinePointsTableModel;
            }
        }
        
        public IApplicationModel IApplicationModel {
            get {
                return this.ProjectApplicationModel;
            }
        }
        
        public override void Begin() {
            base.Begin();
        }
        
        public override void Ok() {
            base.Ok();
        }
        
        public override void Cancel() {
            base.Cancel();
        }
        
        public override void Dispose() {
            if ((m_editorModelBreakline != null)) {
                m_editorModelBreakline.Dispose();
            }
            base.Dispose();
        }
    }
}
