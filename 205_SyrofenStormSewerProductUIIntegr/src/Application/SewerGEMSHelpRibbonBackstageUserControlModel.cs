/*
 * Supplies the fixed help keys for this product's help backstage page and passes all constructor
 * arguments straight to HelpRibbonBackstageUserControlModelBase, which holds the remaining
 * behaviour.
 */
#region Using Directives

using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

#endregion //Using Directives

namespace Syrofen.StormSewerProduct.UI.Integration.Application
{
	public class SewerGEMSHelpRibbonBackstageUserControlModel : HelpRibbonBackstageUserControlModelBase
	{
		public SewerGEMSHelpRibbonBackstageUserControlModel(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, 
			IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory)
			: base(applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
		{
		}

		/// <summary>
		/// Both key overrides return constant strings, so they never vary with the open project or
		/// state.
		/// </summary>
		public override string HelpAboutProductKey
		{
			get
			{
				return "HelpAboutSewerGEMS";
			}
		}

		public override string HelpProductHelpKey
		{
			get
			{
				return "SewerGEMSHelp";
			}
		}
	}
}
