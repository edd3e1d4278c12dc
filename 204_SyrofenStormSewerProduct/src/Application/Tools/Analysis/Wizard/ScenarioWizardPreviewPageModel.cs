/*
 * Page model for the final preview step of the scenario wizard. It creates a
 * ScenarioWizardPreviewPageControlModel and reads Title and Description back from that control
 * model. The page is always visited and not dynamic, and Finish stays disabled.
 */
namespace Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard
{
	#region Using Directives

	using Syrofen.Framework.Application;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Windows.Forms.Application;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	using Syrofen.Support.User;

	using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis.Wizard;

	#endregion

	public class ScenarioWizardPreviewPageModel : ScenarioWizardPageModelBase
	{
		#region Constructors
		
		public ScenarioWizardPreviewPageModel(IApplicationModel applicationModel,
			ScenarioWizardEditorModel scenarioWizardEditorModel)
			: base(applicationModel, scenarioWizardEditorModel)
		{ }
		
		#endregion

		#region Protected Methods

		#region ElementControlModelBase Overrides

		/// <summary>
		/// aparameters is ignored, and every call returns a new control model bound to the same
		/// editor model.
		/// </summary>
		protected override Framework.Windows.Forms.Application.IWizardPageControlModel NewWizardPageControlModel(params object[] aparameters)
		{
			return new ScenarioWizardPreviewPageControlModel(ApplicationModel, ScenarioWizardEditorModel);
		}

		#endregion

		#endregion

		#region Public Properties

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

		/// <summary>
		/// Delegating to the control model keeps the text-manager keys for this page in one class.
		/// </summary>
		public override string Title
		{
			get { return WizardPageControlModel.Title; }
	}

		public override string Description
		{
			get { return WizardPageControlModel.Description; }
		}
		#endregion
	}
}
