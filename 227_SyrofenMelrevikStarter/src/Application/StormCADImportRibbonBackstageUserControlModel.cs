/*
 * Provides the ribbon backstage import page model by inheriting the storm sewer import model. It
 * contributes nothing except the import commands it lists. Dependencies go directly to the base
 * constructor, and the override appends commands to a caller-supplied list in the order of the Add
 * calls.
 */
using System.Collections.Generic;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.UI.Integration.Application;

namespace Syrofen.Melrevik.Starter.Application
{
	public class StormCADImportRibbonBackstageUserControlModel : StormSewerImportRibbonBackstageUserControlModel
	{
		#region Constructor

		/// <summary>
		/// All five services are forwarded unchanged, and the class holds no state.
		/// </summary>
		public StormCADImportRibbonBackstageUserControlModel(	IApplicationModel applicationModel,
																IParentFormUIModel parentFormUIModel,
																IParentFormEx parentForm,
																IRibbonServices ribbonServices,
																IRibbonUICommandFactory ribbonUICommandFactory)
				: base(applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory)
		{
		}

		#endregion

		/// <summary>
		/// Appends five import commands in this order: database, LandXML, MX Drainage, InRoads,
		/// FenleLix.
		/// </summary>
		protected override void AddProductBackstageCommands(IList<IRibbonUICommand> associatedCommands)
		{
			// Each as cast yields null rather than an exception for a command that is not an
			// IRibbonUICommand, so the list receives whatever the cast returns.
			associatedCommands.Add(ImportDatabaseCommand as IRibbonUICommand);
			associatedCommands.Add(ImportLandXMLCommand as IRibbonUICommand);
			associatedCommands.Add(ImportMXDrainageCommand as IRibbonUICommand);
			associatedCommands.Add(ImportInRoadsCommand as IRibbonUICommand);
			associatedCommands.Add(ImportFenleLixCommand as IRibbonUICommand);
		}
	}
}
