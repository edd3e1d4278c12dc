/*
 * Picks the control for the sewer wizard's input page. Every method except flow monitoring
 * distribution gets the base page control; that one gets its own control, loaded with the page
 * model's control model.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Forms;
using Syrofen.LoadBuilder.StormSewer.UserControls;

namespace Syrofen.LoadBuilder.StormSewer.Forms
{
	/// <summary>
	/// The input page of the sewer wizard: flow monitoring distribution gets its own control, the
	/// other methods the load builder's.
	/// </summary>
	public class LoadBuilderSewerMethodInputDataWizardPage : LoadBuilderMethodInputDataWizardPage
	{
		public LoadBuilderSewerMethodInputDataWizardPage(WizardPageModel amodel) : base(amodel) { }

		protected override IWizardPageControl NewWizardPageControl()
		{
			if (LoadBuilderMethodInputDataWizardPageModel.LoadBuilderMethodType != LoadBuilderMethods.FlowMonitoringDistribution)
				return base.NewWizardPageControl();

			LoadBuilderMethod = LoadBuilderMethods.FlowMonitoringDistribution;
			FlowMonitoringDistributionWizardPageControl control = new FlowMonitoringDistributionWizardPageControl();
			// The new control is unloaded and the page model disposed before the control model is
			// loaded into the control. The control model is read from the page model after its
			// Dispose call.
			control.UnloadWizardPageControl();
			LoadBuilderMethodInputDataWizardPageModel.Dispose();
			control.LoadWizardPageControl(LoadBuilderMethodInputDataWizardPageModel.WizardPageControlModel);
			return control;
		}
	}
}
