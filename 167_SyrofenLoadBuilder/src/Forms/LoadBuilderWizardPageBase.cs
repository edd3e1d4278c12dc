using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.LoadBuilder.Forms
{
	/// <summary>
	/// Base of the load builder's wizard pages: a wizard page on its page model, whose control
	/// each page makes.
	/// </summary>
	public abstract class LoadBuilderWizardPageBase : WizardPage
	{
		protected LoadBuilderWizardPageBase(WizardPageModel amodel) : base(amodel) { }
	}
}
