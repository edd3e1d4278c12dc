/*
 * Supplies the help backstage page model by reusing the shared help model base. It changes only
 * two string properties, HelpAboutProductKey and HelpProductHelpKey, and both return fixed
 * literals.
 */
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Melrevik.Starter.Application
{
	/// <summary>
	/// The model has no fields or logic beyond the two key overrides, and its construction is left
	/// entirely to the base.
	/// </summary>
	public class StormCADHelpRibbonBackstageUserControlModel : HelpRibbonBackstageUserControlModelBase
	{
		/////-----------------------------------------------------------
		///// Public Construction
		/////-----------------------------------------------------------

		public StormCADHelpRibbonBackstageUserControlModel(	IApplicationModel applicationModel,
															IParentFormUIModel parentFormUIModel,
															IParentFormEx parentForm,
															IRibbonServices ribbonServices,
															IRibbonUICommandFactory ribbonUICommandFactory)
					: base(applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
		{
		}

		/////-----------------------------------------------------------
		///// Public properties
		/////-----------------------------------------------------------

		public override string HelpAboutProductKey
		{
			// A constant literal is returned on every read, so the key never depends on instance
			// state or constructor arguments.
			get { return "HelpAboutProduct"; }
		}

		/// <summary>
		/// This key is also a constant, and because it is an override, code that reads it through
		/// the base type gets this value.
		/// </summary>
		public override string HelpProductHelpKey
		{
			get { return "HelpProductHelp"; }
		}
	}
}
