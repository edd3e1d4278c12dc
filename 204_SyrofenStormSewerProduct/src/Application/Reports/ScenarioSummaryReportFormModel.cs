/*
 * Report form model for one scenario summary. The base class asks it for a report editor model and
 * a report. It answers by casting the domain application model to the storm sewer product
 * application model and using that model's editor model factory and report form model factory.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.StormSewerProduct.Support.Application;

namespace Syrofen.StormSewerProduct.Application.Reports
{
	public class ScenarioSummaryReportFormModel : ReportFormModelBase
	{
		//**************************************************************
		public ScenarioSummaryReportFormModel(string aname, IApplicationModel applicationmodel, int scenarioId, string title)
			: base(aname, applicationmodel, -1, scenarioId, title) { }

		/// <summary>
		/// The cast throws InvalidCastException unless the running domain application model is a
		/// StormSewerProductApplicationModel.
		/// </summary>
		private StormSewerProductApplicationModel StormSewerProductApplicationModel
		{
			get
			{ return (StormSewerProductApplicationModel)DomainApplicationModel; }
		}

		//**************************************************************
		protected override IReportEditorModelEx ReportEditorModelFor(int elementTypeId, int elementId)
		{
			// Only the element id reaches the factory. The cast requires the factory to be a
			// StormSewerProductEditorModelFactory.
			return ((StormSewerProductEditorModelFactory)StormSewerProductApplicationModel.EditorModelFactory).NewScenarioReportEditorModel(elementId);
		}
		protected override IReportModel ReportFor(int elementTypeId)
		{
			// The detailed report is built from the ReportEditorModel the base holds and the title
			// given to the constructor; 0 and null are passed as given.
			return StormSewerProductApplicationModel.ReportFormModelFactory.
				GenericDetailedReportFor(ReportEditorModel, Title, 0, null);
		}

		//**************************************************************
		public override string HelpKeyword
		{
			// Returns a fixed help keyword string.
			get { return "35078"; }
		}
	}

}
