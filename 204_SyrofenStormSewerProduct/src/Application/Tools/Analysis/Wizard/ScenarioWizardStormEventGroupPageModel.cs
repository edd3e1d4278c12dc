/*
 * Page model for the storm event group step. It creates
 * ScenarioWizardStormEventGroupPageControlModel over the shared editor model and reads title and
 * description from that control model. The page is always visited and not dynamic, and it never
 * enables Finish.
 */
namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	#region Using Directives

	using Syrofen.Framework.Application;
	using Syrofen.Framework.Windows.Forms.Application;

	using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;

	#endregion

	public class ScenarioWizardStormEventGroupPageModel : ScenarioWizardPageModelBase
	{
		#region Constructors

		public ScenarioWizardStormEventGroupPageModel(IApplicationModel applicationModel,
			ScenarioWizardEditorModel scenarioWizardEditorModel)
			: base(applicationModel, scenarioWizardEditorModel)
		{ }
		#endregion

		#region Public Properties
		
		public override string Title
		{
			get { return WizardPageControlModel.Title; }
		}

		public override string Description
		{
			get { return WizardPageControlModel.Description; }
		}

		public override bool ShouldBeVisited
		{
			get { return true; }
		}

		public override bool IsFinishEnabled
		{
			get { return false; }
		}

		public override bool IsDynamic
		{
			get { return false; }
		}
		#endregion

		#region Protected Methods

		#region WizardWindowModel Overrides

		/// <summary>
		/// aparameters is not used, and a new control model is built on every call.
		/// </summary>
		protected override IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
		{
			return new ScenarioWizardStormEventGroupPageControlModel(ApplicationModel, ScenarioWizardEditorModel);
		}

		#endregion

		#endregion
	}
}
