/*
 * Control model for editing one catalog conduit class. It keeps the list view editor model it was
 * given and, on first request, builds a ConduitCatalogIrregularChannelEditorUserControlModel that
 * shares that same editor model. The irregular channel model is cached in a field, so every later
 * read of the property returns the same instance.
 */
#region

using Syrofen.Framework.Application;
using Syrofen.StormSewer.Application.Editors.IrregularChannelEditorUserControlModel;
using Syrofen.StormSewer.EditorModel.Components.CatalogConduitClasses;

#endregion

namespace Syrofen.StormSewer.Application.Components.CatalogConduitClasses {
    public class CatalogConduitClassEditorControlModel : SyrofenUserControlModel {

        #region fields

        private readonly CatalogConduitClassListViewEditorModel m_editorModel;
        private ConduitCatalogIrregularChannelEditorUserControlModel m_irregularChannelControlModel;

        #endregion

        #region  ctors 
        public CatalogConduitClassEditorControlModel(IApplicationModel aapplicationModel, CatalogConduitClassListViewEditorModel catalogConduitClassEditorModel)
            : base("CatalogConduitClassEditorControlModel", aapplicationModel) {

            // The editor model is stored as given; the irregular channel model built later
            // receives this same instance rather than a copy.
            m_editorModel = catalogConduitClassEditorModel;
        }
        #endregion

        public CatalogConduitClassListViewEditorModel CatalogConduitClassEditorModel {
            get { return m_editorModel; }
        }

        /// <summary>
        /// This gets the user control model that manages the irregular channel.
        /// </summary>
        public ConduitCatalogIrregularChannelEditorUserControlModel ConduitCatalogIrregularChannelEditorUserControlModel
        {
            get
            {
                // Built only on the first read. It needs the application model to be an
                // IProjectApplicationModel whose current project is an IDomainProject, because
                // both are cast directly and the project's DomainDataSet is passed in. If either
                // cast does not hold, the read throws instead of returning a model.
                if( m_irregularChannelControlModel == null) {

                    IDomainProject domainProject = (IDomainProject)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject;

                    m_irregularChannelControlModel = new ConduitCatalogIrregularChannelEditorUserControlModel(
                        CatalogConduitClassEditorModel, 
                        ApplicationModel,
                        domainProject.DomainDataSet,
                        "ConduitCatalogIrregularChannelEditorUserControlModel", 
                        "ConduitCatalogIrregularChannelEditorUserControlModel" );
                }
                return m_irregularChannelControlModel;
            }
        }
    }
}
