using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.LoadBuilder.Forms;

namespace Syrofen.LoadBuilder.StormSewer.Forms
{
	/// <summary>
	/// The complete page of the sewer wizard, over the sewer complete page model.
	/// </summary>
	public class LoadBuilderSewerCompleteWizardPage : LoadBuilderCompleteWizardPage
	{
		public LoadBuilderSewerCompleteWizardPage(WizardPageModel amodel) : base(amodel) { }
	}
}
