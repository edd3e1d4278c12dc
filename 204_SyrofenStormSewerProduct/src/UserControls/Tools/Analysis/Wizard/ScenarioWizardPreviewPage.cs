/*
 * Wizard page for the scenario preview step; its control factory creates a
 * ScenarioWizardPreviewPageControl and loads it with the control model held by the page model
 * given to the constructor.
 */
namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
	public class ScenarioWizardPreviewPage : Syrofen.Framework.Windows.Forms.Forms.WizardPage
	{
		public ScenarioWizardPreviewPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel pagemodel) : base(pagemodel)
		{
		}

		protected override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl NewWizardPageControl()
		{
			var pagecontrol = new ScenarioWizardPreviewPageControl();
			pagecontrol.LoadWizardPageControl(WizardPageModel.WizardPageControlModel);
			return pagecontrol;
		}
	}
}
