/*
 * Backs the evaporation editor form, creating an editor model and a time-evaporation curve
 * collection form model on first access and releasing both in Dispose. OpenReport builds a
 * separate report form model over a new editor model for the same element, shows it and then
 * disposes it.
 */
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Application;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewerProduct.EditorModel.Alternatives;
using Form = System.Windows.Forms.Form;

namespace Syrofen.StormSewerProduct.Application.Alternatives
{
    public class EvaporationRainfallRunoffSystemAlternativeEditorFormModel : SyrofenFormModel
    {
        #region Private Members

        private EvaporationRainfallRunoffSystemAlternativeEditorModel m_editormodelEvaporation;
        private GenericCollectionEditorFormModel m_collectionformmodel;

        #endregion

        #region Constructor

        public EvaporationRainfallRunoffSystemAlternativeEditorFormModel(IApplicationModel aapplicationmodel)
            : base("EvaporationRainfallRunoffSystemAlternativeEditorFormModel", aapplicationmodel )
        {
        }

		#endregion

		#region Public Methods

		public override void Dispose()
		{
			// Children created on demand are disposed only if present and then cleared, before
			// base.Dispose runs.
			if (m_editormodelEvaporation != null) m_editormodelEvaporation.Dispose();
			m_editormodelEvaporation = null;

			if (m_collectionformmodel != null) m_collectionformmodel.Dispose();
			m_collectionformmodel = null;

			base.Dispose();
		}

		public void OpenReport(Form aform, MeasureStringDelegate measureStringDelegate)
        {
            // The cast holds because NewReportFormModel always returns an
            // XtraGenericReportFormModel.
            var formmodelReport = (XtraGenericReportFormModel)NewReportFormModel();
            formmodelReport.MeasureStringDelegate = measureStringDelegate;
            formmodelReport.ShowReport();
            // The report form model is disposed as soon as ShowReport returns.
            formmodelReport.Dispose();
        }

        #endregion

        #region Public Properties

        public EvaporationRainfallRunoffSystemAlternativeEditorModel EvaporationEditorModel
        {
            get {
                // Created without an element ID. The application model and its factory must be the
                // storm sewer product types, or the casts throw.
                if (m_editormodelEvaporation == null)
                    m_editormodelEvaporation = ((StormSewerProductEditorModelFactory)((StormSewerProductApplicationModel)DomainApplicationModel).EditorModelFactory).NewEvaporationRainfallRunoffSystemAlternativeEditorModel();
                return m_editormodelEvaporation;
            }
        }

        public GenericCollectionEditorFormModel CollectionFormModel
        {
            get
            {
                // Built from the editor model's TimeEvaporationCurve and TimeEvaporationCurve2
                // definitions; an as cast yields null for a definition of another type.
                if ( null == m_collectionformmodel )
                    m_collectionformmodel = new GenericCollectionEditorFormModel(
                        "TimeEvaporationCurve", EvaporationEditorModel,
                        EvaporationEditorModel.FieldDefinitionNamed("TimeEvaporationCurve") as CollectionDomainFieldDefinition,
                        EvaporationEditorModel.FieldDefinitionNamed("TimeEvaporationCurve2") as CollectionDomainFieldDefinition );
                return m_collectionformmodel;
            }
        }

        #endregion

        #region Private Methods

        private SyrofenFormModel NewReportFormModel()
        {
            // Creates a second editor model for the current ElementId, so the report reads its own
            // model rather than the one the form edits.
            var editormodel = ((StormSewerProductEditorModelFactory)((StormSewerProductApplicationModel)DomainApplicationModel).EditorModelFactory).NewEvaporationRainfallRunoffSystemAlternativeEditorModel(EvaporationEditorModel.ElementId);
            return new XtraGenericReportFormModel("EvaporationReportFormModel", DomainApplicationModel, editormodel, EvaporationEditorModel.ElementId);
        }

		#endregion
	}
}
