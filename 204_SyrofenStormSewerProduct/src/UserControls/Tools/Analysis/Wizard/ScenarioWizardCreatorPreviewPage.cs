/*
 * Wizard page for the scenario creator preview step: when the framework asks for a control, it
 * builds a ScenarioWizardCreatorPreviewPageControl and loads it from the page model's control
 * model.
 */
namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
	public class ScenarioWizardCreatorPreviewPage : Syrofen.Framework.Windows.Forms.Forms.WizardPage
	{
		public ScenarioWizardCreatorPreviewPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel pagemodel) : base(pagemodel)
		{
		}

		protected override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl NewWizardPageControl()
		{
			var pagecontrol = new ScenarioWizardCreatorPreviewPageControl();
			pagecontrol.LoadWizardPageControl(WizardPageModel.WizardPageControlModel);
			return pagecontrol;
		}
	}
}
