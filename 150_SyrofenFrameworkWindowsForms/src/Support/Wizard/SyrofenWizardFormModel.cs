/*
 * Declares a form model subtype that adds no members and only passes construction arguments to its
 * base.
 */
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Support.Wizard
{
    /// <summary>
	/// Form model for wizard forms.
	/// </summary>
	public class SyrofenWizardFormModel : SyrofenFormModel
	{
		/// <summary>
		/// Name and application model go unchanged to the base constructor; nothing else is set up
		/// here.
		/// </summary>
		public SyrofenWizardFormModel(string astringName, IApplicationModel aapplicationmodel)
            : base(astringName, aapplicationmodel)
        {
		}
	}
}
