/*
 * Builds the wizard page for calculation options. It creates a
 * ScenarioWizardCalculationOptionsPageControlModel on the shared editor model and forwards that
 * control model's title and description. The fixed flags mark the page as dynamic and always
 * visited, with Finish never enabled here.
 */
namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	#region Using Directives


	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Application;
	using Syrofen.Support.Support;

	using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;

	#endregion

	public class ScenarioWizardCalculationOptionsPageModel : ScenarioWizardPageModelBase
	{
		#region Constructors

		public ScenarioWizardCalculationOptionsPageModel(IApplicationModel applicationModel,
			ScenarioWizardEditorModel scenarioWizardEditorModel)
			: base(applicationModel, scenarioWizardEditorModel)
		{ }

		#endregion

		#region Public Properties

		/// <summary>
		/// Title and Description both read from WizardPageControlModel instead of looking up text
		/// themselves, so the wording comes from the control model.
		/// </summary>
		public override string Description
		{
			get { return WizardPageControlModel.Description; }
		}

		public override bool IsDynamic
		{
			get { return true; }
		}

		public override bool IsFinishEnabled
		{
			get { return false; }
		}

		public override bool ShouldBeVisited
		{
			get { return true; }
		}

		public override string Title
		{
			get { return WizardPageControlModel.Title; }
		}

		#endregion

		#region Protected Members

		/// <summary>
		/// aparameters is ignored, and each call builds a new control model on the same application
		/// and scenario wizard editor models.
		/// </summary>
		protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
		{
			return new ScenarioWizardCalculationOptionsPageControlModel(ApplicationModel, ScenarioWizardEditorModel);
		}

		#endregion
	}
}
