using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Forms;
using Syrofen.LoadBuilder.StormSewer.UserControls;

namespace Syrofen.LoadBuilder.StormSewer.Forms
{
	/// <summary>
	/// The methods page of the sewer wizard: the sewer methods control on the page's model.
	/// </summary>
	public class LoadBuilderSewerMethodsWizardPage : LoadBuilderMethodsWizardPage
	{
		public LoadBuilderSewerMethodsWizardPage(WizardPageModel amodel) : base(amodel) { }

		protected override IWizardPageControl NewWizardPageControl()
		{
			LoadBuilderSewerMethodsPageControl control = new LoadBuilderSewerMethodsPageControl();
			control.LoadWizardPageControl(WizardPageModel.WizardPageControlModel);
			return control;
		}
	}
}
