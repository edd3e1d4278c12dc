/*
 * Builds the report for a logical-control report form from one editor model and one project, both
 * fixed at construction. ReportEditorModelFor returns that same editor model for every element.
 * ReportFor passes it, with the project, to the water editor-model factory to create the report
 * model.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Water.Forms.Application;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.EditorModel;
using Syrofen.Framework.Windows.Forms.Reporting.Application;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class LogicalControlReportFormModel:ReportFormModelBase
	{
        private IReportEditorModelEx m_editorModel;
        private IDomainProject m_assignedProject;

        public LogicalControlReportFormModel(IApplicationModel aapplicationModel, string astringTitle,
            IReportEditorModelEx aeditorModel, IDomainProject assignedProject)
            : base("LogicalControlReportFormModel", aapplicationModel, -1, -1, astringTitle)
        {
            m_editorModel = aeditorModel;
            m_assignedProject = assignedProject;
        }

        public override string HelpKeyword
        {
            get
            {
                return "35078";
            }
        }

        /// <summary>
        /// Both arguments are ignored, so every element type and id gets the editor model given to
        /// the constructor.
        /// </summary>
        protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId) {
            return m_editorModel;
        }
        protected override IReportModel ReportFor(int elementTypeId)
        {
            // The two casts throw InvalidCastException unless the application model is a
            // DomainApplicationModel whose EditorModelFactory is a WaterEditorModelFactory.
            return ((WaterEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewLogicalControlReportModel(
				ReportEditorModelFor(-1,-1), AssignedProject);
		}
        private IDomainProject AssignedProject
        {
            get
            {
                return m_assignedProject;
            }
        }
	}
}
