/*
 * Wizard page for profile setup whose control depends on the storm event group type read from the
 * page model. The WizardPageControl getter compares that type with the one recorded at the last
 * build and reinitializes when they differ. NewWizardPageControl records the type, picks the
 * Aussie-specific or general control, unloads the previous control, calls Dispose on the model and
 * then loads the new control.
 */
namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
	public class ScenarioWizardProfileSetupPage : Syrofen.Framework.Windows.Forms.Forms.WizardPage
	{
		public ScenarioWizardProfileSetupPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel pagemodel) : base(pagemodel)
		{
		}

		#region Overridden WizardPage methods

		public override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl WizardPageControl
		{
			get 
			{ 
				// Rebuilds when no control exists yet, or when the group type chosen earlier in
				// the wizard no longer matches the one this control was built for.
				if (base.WizardPageControl == null || StormEventGroupType != ScenarioWizardProfileSetupPageModel.GetStormEventGroupType())
					InitializePageControl();

				return base.WizardPageControl;
			}
		}

		protected override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl NewWizardPageControl()
		{
            Syrofen.Framework.Windows.Forms.Components.WizardPageControlBase wizardPageControl = null;

		    StormEventGroupType = ScenarioWizardProfileSetupPageModel.GetStormEventGroupType();

		    if (StormEventGroupType == Domain.StormSewer.StormEventGroupTypeEnum.Aussie)
            {
                wizardPageControl = new ScenarioWizardAussiProfileSetupPageControl();
            }
            else
            {
                wizardPageControl = new ScenarioWizardProfileSetupPageControl();
            }

            (base.WizardPageControl as Syrofen.Framework.Windows.Forms.Components.WizardPageControlBase)?.UnloadWizardPageControl();
            ScenarioWizardProfileSetupPageModel.Dispose();

            wizardPageControl.LoadWizardPageControl(WizardPageModel.WizardPageControlModel);

            return wizardPageControl;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The page model seen as its profile-setup type; null if the model is of another type.
		/// </summary>
		Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard.ScenarioWizardProfileSetupPageModel ScenarioWizardProfileSetupPageModel => WizardPageModel as Syrofen.StormSewerProduct.Application.Tools.Analysis.Wizard.ScenarioWizardProfileSetupPageModel;

	    Domain.StormSewer.StormEventGroupTypeEnum StormEventGroupType { get; set; }
		#endregion
	}
}
