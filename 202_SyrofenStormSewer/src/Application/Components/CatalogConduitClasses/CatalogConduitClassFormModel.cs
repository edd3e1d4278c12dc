/*
 * Form model for the catalog conduit screen that owns one lazily built
 * CatalogConduitClassListViewControlModel and passes its editor model on to other control models.
 * The list view control model is created on the first read of its property, using the element id
 * given at construction. NewCatalogConduitClassUserControlModel and the
 * CatalogConduitClassEditorModel property both go through that property, so either call creates
 * it. Dispose releases it only if it was built.
 */
#region

using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses;


#endregion

namespace Syrofen.StormSewer.Application.Components.CatalogConduitClasses {

    public class CatalogConduitClassFormModel : SyrofenFormModel {

        #region Fields

        private CatalogConduitClassListViewControlModel m_listViewControlModel;
        private readonly int m_elementId;

        #endregion

        #region  ctors 

        public CatalogConduitClassFormModel(IApplicationModel aapplicationModel, int elementID) : base("CatalogConduit", aapplicationModel) {
            // Ids of zero or below become 0: an id of -5 is stored as 0, while 12 is kept as 12.
            m_elementId = elementID > 0 ? elementID : 0;
        }

        #endregion

        #region Overrides

        public override void Begin() {
            base.Begin();
        }

        public override void Dispose() {

            if (m_listViewControlModel != null) {
                CatalogConduitClassListViewControlModel.Dispose();
            }
            // Clearing the field means a later read of the property would build a fresh list view
            // control model.
            m_listViewControlModel = null;

            base.Dispose();
        }

        #endregion

        internal SyrofenUserControlModel NewCatalogConduitClassUserControlModel(CatalogConduitClassEditorType studyEditorType) {
            // Reading the list view property here creates that model if needed, so the new editor
            // control model shares its editor model.
            return new CatalogConduitClassEditorControlModel(DomainApplicationModel, CatalogConduitClassListViewControlModel.CatalogConduitClassEditorModel);
        }

        public CatalogConduitClassListViewControlModel CatalogConduitClassListViewControlModel {
            get {
                return m_listViewControlModel ?? (m_listViewControlModel =
                    new CatalogConduitClassListViewControlModel(DomainApplicationModel, m_elementId));

            }
        }

        public CatalogConduitClassListViewEditorModel CatalogConduitClassEditorModel {
            get { return CatalogConduitClassListViewControlModel.CatalogConduitClassEditorModel; }
        }

        private IDomainProject DomainProject {
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }
    }
}
