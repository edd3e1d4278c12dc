/*
 * Control model for the catalog conduit class size editor. It keeps the list view editor model
 * passed to it and exposes that model unchanged through a read-only property.
 */
#region

using Syrofen.Framework.Application;
using Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses;

#endregion

namespace Syrofen.StormSewer.Application.Components.CatalogConduitClasses {
    public class CatalogConduitClassSizeEditorControlModel : SyrofenUserControlModel {

        #region fields

        private readonly CatalogConduitClassListViewEditorModel m_editorModel;

        #endregion

        #region  ctors 
        public CatalogConduitClassSizeEditorControlModel(IApplicationModel aapplicationModel, CatalogConduitClassListViewEditorModel catalogConduitClassEditorModel)
            : base("CatalogConduitClassSizeEditorControlModel", aapplicationModel) {

            m_editorModel = catalogConduitClassEditorModel;

        }
        #endregion

        /// <summary>
        /// Commit does nothing; calling it has no effect on the shared editor model.
        /// </summary>
        public void Commit() {
            //nothing to do here
        }

        public CatalogConduitClassListViewEditorModel CatalogConduitClassEditorModel {
            get { return m_editorModel; }
        }
    }
}
