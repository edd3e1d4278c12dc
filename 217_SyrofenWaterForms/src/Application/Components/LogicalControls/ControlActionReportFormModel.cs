/*
 * Supplies a report form with a control-action report built over one editor model and one project,
 * both fixed at construction. The base is given a fixed name, -1 for both ids and the caller's
 * title. The report editor lookup ignores the element type and id it is asked for. The report
 * itself comes from the water editor-model factory.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class ControlActionReportFormModel : ReportFormModelBase
    {
        private IReportEditorModelEx m_editorModel;
        private IDomainProject m_assignedProject;

        public ControlActionReportFormModel(IApplicationModel aapplicationModel,
                                    string astringTitle,
                                    IReportEditorModelEx aeditorModel,
                                    IDomainProject assignedProject)
            : base("ControlActionReportFormModel", aapplicationModel, -1, -1, astringTitle) 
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
        /// Always returns the editor model passed to the constructor, whatever element type or id
        /// is requested.
        /// </summary>
        protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
        {
            return m_editorModel;
        }

        /// <summary>
        /// Ignores elementTypeId and builds the report through ReportEditorModelFor with -1 ids.
        /// The application model and its factory must be the domain and water types, or the casts
        /// throw.
        /// </summary>
        protected override IReportModel ReportFor(int elementTypeId)
        {
            return ((WaterEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewControlActionReportModel(
                ReportEditorModelFor(-1, -1), AssignedProject);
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
