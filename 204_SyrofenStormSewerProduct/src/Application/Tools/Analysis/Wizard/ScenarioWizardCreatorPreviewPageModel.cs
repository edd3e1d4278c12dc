/*
 * Page model for the scenario creator preview step. It creates a
 * ScenarioWizardCreatorPreviewPageControlModel on the shared editor model and takes its title and
 * description from WizardPageControlModel. The page is always visited, is not dynamic and does not
 * enable Finish.
 */
namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	#region Using Directives

	using Syrofen.Framework.Application;
	using Syrofen.Framework.Windows.Forms.Application;

    using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;

	#endregion

	public class ScenarioWizardCreatorPreviewPageModel : ScenarioWizardPageModelBase
	{
		#region Constructors

		public ScenarioWizardCreatorPreviewPageModel(IApplicationModel applicationModel,
			ScenarioWizardEditorModel scenarioWizardEditorModel)
			: base(applicationModel, scenarioWizardEditorModel)
		{ }

		#endregion

		#region Public Members

		#region Public properties

		/// <summary>
		/// Title and Description are forwarded from WizardPageControlModel, so the text keys stay
		/// in the control model.
		/// </summary>
		public override string Title
		{
			get { return WizardPageControlModel.Title; }
		}

		public override string Description
		{
			get { return WizardPageControlModel.Description; }
		}

		public override bool IsDynamic
		{
			get { return false; }
		}

		public override bool IsFinishEnabled
		{
			get { return false; }
		}


		public override bool ShouldBeVisited
		{
			get { return true; }
		}

		#endregion

		#endregion

		#region Protected Members

		/// <summary>
		/// aparameters is not used, and a new control model is returned on each call.
		/// </summary>
		protected override Framework.Windows.Forms.Application.IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
		{
			return new ScenarioWizardCreatorPreviewPageControlModel(ApplicationModel, ScenarioWizardEditorModel);
		}

		#endregion
	}
}
