/*
 * Produces the control condition report for one project from an editor model supplied by the
 * caller. Both element-based hooks of the report base ignore their arguments: every request gets
 * the same editor model, and the report model is built from it by the water editor model factory.
 */
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Water.Forms.Application;


namespace Syrofen.Water.Forms.Application.Components.LogicalControls {
    /// <summary>
    /// This class cantains all the code necessary to produce the control condition report
    /// </summary>
	public class ControlConditionReportFormModel : ReportFormModelBase {

		#region Fields

        /// <summary>
        /// Supplied by the caller and returned for every report request; this class never creates
        /// or disposes it.
        /// </summary>
        IReportEditorModelEx m_editorModel;
	    IDomainProject m_assignedProject;

		#endregion
		#region Constructors
		public ControlConditionReportFormModel(IApplicationModel aapplicationModel, string astringTitle, 
                                    IReportEditorModelEx aeditorModel,IDomainProject assignedProject)
            : base("ControlConditionReportFormModel", aapplicationModel, -1, -1, astringTitle) 
        {
            m_assignedProject = assignedProject;
            m_editorModel = aeditorModel;
        }
		#endregion

		#region Public methods

        /// <summary>
        /// Returns a fixed help keyword regardless of report content.
        /// </summary>
        public override string HelpKeyword
        {
            get
            {
                return "35078";
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Element type and ID are ignored, so all report pages draw from the single editor model
        /// given to the constructor.
        /// </summary>
        protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
        {
		    return m_editorModel;
        }

		protected override IReportModel ReportFor(int elementTypeId) {

            // Requires the application model to be a DomainApplicationModel with a
            // WaterEditorModelFactory, or the casts throw.
            WaterEditorModelFactory factory = (WaterEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory;
            return factory.NewControlConditionReportModel( ReportEditorModelFor(-1,-1), AssignedProject);
        }
		#endregion

		#region Properties
	    /// <summary>
	    /// Private and distinct from any base member, it holds the domain project passed in, which
	    /// may be null.
	    /// </summary>
	    private IDomainProject AssignedProject {
            get { return m_assignedProject; }
        }

	    #endregion
	}
}
