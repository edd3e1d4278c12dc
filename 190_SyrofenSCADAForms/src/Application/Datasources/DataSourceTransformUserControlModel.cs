/*
 * Builds the editor model behind a user control that edits the transformer settings of one data
 * source. The constructor creates a transformer element from the current project's domain data set
 * and the given data source ID. It then wraps that element in an editor model that also uses the
 * project's numeric presentation manager. Commit forwards to that editor model, and Dispose
 * releases it before the base class. SupportsValveStatus checks the project's data set type for an
 * element type named "BaseValve".
 */
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.SCADA.Forms.Domain.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Datasources;

namespace Syrofen.SCADA.Forms.Application.Datasources
{
    public class DataSourceTransformUserControlModel : SyrofenUserControlModel
    {
        #region constructors

        public DataSourceTransformUserControlModel(IApplicationModel applicationModel, int dataSourceID)
            : base("DataSourceTransformUserControlModel", applicationModel)
        {
            // The element must exist before the editor model, which takes it as its subject. Both
            // read the current project through DomainProject, so a project must be open when the
            // control model is built.
            DataSourceTransformer = new DataSourceTransformerElement(DomainProject.DomainDataSet, dataSourceID);
            DataSourceTransformerEditorModel = new DataSourceTransformerEditorModel("DataSourceTransformer", DataSourceTransformer, DomainProject.NumericPresentationManager);
        }
        #endregion

        #region public methods

        public void Commit()
        {
            DataSourceTransformerEditorModel.Commit();
        }

        /// <summary>
        /// The null check lets Dispose run twice: the first call clears the property, so a second
        /// call goes straight to the base class.
        /// </summary>
        public override void Dispose()
        {
            if (DataSourceTransformerEditorModel != null)
            {
                DataSourceTransformerEditorModel.Dispose();
            }
            DataSourceTransformerEditorModel = null;

            base.Dispose();
        }

        #endregion public methods

        #region public properties

        public DataSourceTransformerEditorModel DataSourceTransformerEditorModel { get; private set; }

        public bool SupportsValveStatus
        {
            get { return DomainProject.DomainDataSet.DomainDataSetType().DomainElementTypeExists("BaseValve"); }
        }

        #endregion public properties

        #region Properties

        private DataSourceTransformerElement DataSourceTransformer { get; set; }

        private IDomainProject DomainProject
        {
            // The as-cast yields null when the current project is not an IDomainProject, and any
            // member access on the result then throws.
            get { return ((IDomainApplicationModel)ApplicationModel).ProjectManager.CurrentProject as IDomainProject; }
        }

        #endregion
    }
}
