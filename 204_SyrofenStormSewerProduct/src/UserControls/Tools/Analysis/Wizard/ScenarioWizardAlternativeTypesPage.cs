using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Forms.Tools.Analysis.Wizard;
using Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard;

namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
	///<summary>
	///</summary>
	public class ScenarioWizardAlternativeTypesPage : WizardPage
	{
		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		/// <param name="apagemodel">The page model.</param>
		public ScenarioWizardAlternativeTypesPage( WizardPageModel apagemodel )
			: base( apagemodel )
		{
		}

		#endregion // Constructors

		#region Protected Members

		/// <summary>
		/// Creates the page control that will go in the page.
		/// </summary>
		/// <returns>Appropriate control for the page.</returns>
		protected override IWizardPageControl NewWizardPageControl()
		{
			// A new control is created on each call and loaded with the page's control model
			// before it is returned, so the wizard receives it ready to show.
			WizardPageControlBase apagecontROL = new ScenarioWizardAlternativeTypesPageControl();
			apagecontROL.LoadWizardPageControl( WizardPageModel.WizardPageControlModel );
			return apagecontROL;
		}

		#endregion // Protected Members
	}
}
