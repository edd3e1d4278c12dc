/*
 * Form model for the scenario comparison user options dialog: it exposes the editor model it
 * receives unchanged and returns a fixed help ID.
 */
namespace Syrofen.ScenarioComparison.Application
{
	using Syrofen.ScenarioComparison.EditorModel;

	public class ScenarioComparisonUserOptionsFormModel : Syrofen.Framework.Application.SyrofenFormModel
	{
		ScenarioComparisonUserOptionsEditorModel scenarioComparisonUserOptionsEditorModel;

		#region Constructors

		public ScenarioComparisonUserOptionsFormModel(ScenarioComparisonUserOptionsEditorModel scenarioComparisonUserOptionsEditorModel, Syrofen.Framework.Application.IApplicationModel applicationModel)
			:base("ScenarioComparisonUserOptionsFormModel", applicationModel)
		{
			this.scenarioComparisonUserOptionsEditorModel = scenarioComparisonUserOptionsEditorModel;
		}

		#endregion

		#region Properties
		public ScenarioComparisonUserOptionsEditorModel ScenarioComparisonUserOptionsEditorModel
		{
			get
			{
				return this.scenarioComparisonUserOptionsEditorModel;
			}
		}

		/// <summary>
		/// Returns the same constant string on every read.
		/// </summary>
		public override string HelpId
		{
			get
			{
				return "9801";
			}
		}
		#endregion
	}
}
