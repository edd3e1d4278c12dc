/*
 * Exposes the storm sewer import commands on the ribbon backstage Import page as bindable ICommand
 * properties. Each property gets its command from the inherited ribbon command factory by a
 * button-name key, and each has a label property that reads from the same command. The
 * AssociatedCommands override takes the base class list and appends the seven import commands
 * through AddProductBackstageCommands, so the page's command set is the base commands followed by
 * the product ones.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Syrofen.Drawing.UI.Integration.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.StormSewerProduct.UI.Integration.Application
{
	/// <summary>
	/// Declares no fields of its own; RibbonUICommandFactory and the other dependencies come from
	/// the base class.
	/// </summary>
	public class StormSewerImportRibbonBackstageUserControlModel : ImportRibbonBackstageUserControlModelBase
	{
		/// <summary>
		/// Passes the fixed key "ImportLabel" as the base class's first argument and hands the
		/// other dependencies through unchanged.
		/// </summary>
		public StormSewerImportRibbonBackstageUserControlModel( IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel, IParentFormEx parentForm, IRibbonServices ribbonServices, IRibbonUICommandFactory ribbonUICommandFactory )
			: base( "ImportLabel", applicationModel, parentFormUIModel, parentForm, ribbonServices, ribbonUICommandFactory )
		{
		}

		/// <summary>
		/// Asks the factory for the FileImportSWMM5 key on every read rather than storing the
		/// result. The other import properties follow the same pattern with their own keys.
		/// </summary>
		public ICommand ImportSWMM5Command
		{
			get { return RibbonUICommandFactory.GetUICommand( StormSewerRibbonButtonNames.FileImportSWMM5 ); }
		}

		public string ImportSWMM5CommandLabel
		{
			// The direct cast throws InvalidCastException if the returned command does not
			// implement IRibbonUICommand, unlike the as casts in AddProductBackstageCommands.
			get { return ( ( IRibbonUICommand )ImportSWMM5Command ).GetCleanLabel(); }
		}

		public ICommand ImportLandXMLCommand
		{
			get { return RibbonUICommandFactory.GetUICommand( StormSewerRibbonButtonNames.FileImportLandXML ); }
		}

		public string ImportLandXMLCommandLabel
		{
			get { return ( ( IRibbonUICommand )ImportLandXMLCommand ).GetCleanLabel(); }
		}

		public ICommand ImportMXDrainageCommand
		{
			get { return RibbonUICommandFactory.GetUICommand( StormSewerRibbonButtonNames.FileImportMXDrainage ); }
		}

		public string ImportMXDrainageCommandLabel
		{
			get { return ( ( IRibbonUICommand )ImportMXDrainageCommand ).GetCleanLabel(); }
		}

		public ICommand ImportFenleLixCommand
		{
			get { return RibbonUICommandFactory.GetUICommand( StormSewerRibbonButtonNames.FileImportFenleLix ); }
		}

		public string ImportFenleLixCommandLabel
		{
			get { return ( ( IRibbonUICommand )ImportFenleLixCommand ).GetCleanLabel(); }
		}

		public ICommand ImportDatabaseCommand
		{
			get { return RibbonUICommandFactory.GetUICommand( StormSewerRibbonButtonNames.FileImportDatabase ); }
		}

		public string ImportDatabaseCommandLabel
		{
			get { return ( ( IRibbonUICommand )ImportDatabaseCommand ).GetCleanLabel(); }
		}

		public ICommand ImportBentleyWasteWaterCommand
		{
			get { return RibbonUICommandFactory.GetUICommand( StormSewerRibbonButtonNames.FileImportBentleyWasteWater ); }
		}

		public string ImportBentleyWasteWaterCommandLabel
		{
			get { return ( ( IRibbonUICommand )ImportBentleyWasteWaterCommand ).GetCleanLabel(); }
		}

		public ICommand ImportInRoadsCommand
		{
			get { return RibbonUICommandFactory.GetUICommand( StormSewerRibbonButtonNames.FileImportInRoads ); }
		}

		public string ImportInRoadsCommandLabel
		{
			get { return ( ( IRibbonUICommand )ImportInRoadsCommand ).GetCleanLabel(); }
		}

		public override IList<IRibbonUICommand> AssociatedCommands
		{
			get
			{
				// The base commands come first, so the seven import commands always follow them in
				// the returned list.
				var retval = base.AssociatedCommands;

				AddProductBackstageCommands( retval );

				return retval;
			}
		}

		/// <summary>
		/// An override that skips this base method drops all seven import commands. Each as cast
		/// yields null rather than throwing when a command is not an IRibbonUICommand, so a null
		/// entry can be added to the list.
		/// </summary>
		protected virtual void AddProductBackstageCommands( IList<IRibbonUICommand> associatedCommands )
		{
			associatedCommands.Add( ImportSWMM5Command as IRibbonUICommand );
			associatedCommands.Add( ImportLandXMLCommand as IRibbonUICommand );
			associatedCommands.Add( ImportMXDrainageCommand as IRibbonUICommand );
			associatedCommands.Add( ImportFenleLixCommand as IRibbonUICommand );
			associatedCommands.Add( ImportDatabaseCommand as IRibbonUICommand );
			associatedCommands.Add( ImportBentleyWasteWaterCommand as IRibbonUICommand );
			associatedCommands.Add( ImportInRoadsCommand as IRibbonUICommand );
		}
	}
}
