/*
 * Provides the ribbon backstage export page model by inheriting the storm sewer export model. It
 * adds only its own choice of export commands. The constructor passes its dependencies straight to
 * the base, and the override appends commands to the list it is given, so the order of the Add
 * calls sets their order in that list.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.UI.Integration.Application;

namespace Syrofen.Melrevik.Starter.Application
{
	public class StormCADExportRibbonBackstageUserControlModel : StormSewerExportRibbonBackstageUserControlModel
	{
		/// <summary>
		/// All five dependencies pass unchanged to the base constructor, and this class keeps no
		/// fields of its own.
		/// </summary>
		public StormCADExportRibbonBackstageUserControlModel(	IApplicationModel applicationModel,
																IParentFormUIModel parentFormUIModel,
																IParentFormEx parentForm,
																IRibbonServices ribbonServices,
																IRibbonUICommandFactory ribbonUICommandFactory)
				: base(applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
		{
		}

		/// <summary>
		/// Appends this product's export commands after what the base supplies, in this order:
		/// LandXML, InRoads, FenleLix.
		/// </summary>
		protected override void AddProductBackstageCommands(IList<IRibbonUICommand> associatedCommands)
		{
			// An as cast gives null instead of throwing when a command does not implement
			// IRibbonUICommand, and the list takes that value as it is.
			associatedCommands.Add(ExportLandXMLCommand as IRibbonUICommand);
			associatedCommands.Add(ExportInRoadsCommand as IRibbonUICommand);
			associatedCommands.Add(ExportFenleLixCommand as IRibbonUICommand);
		}
	}
}
