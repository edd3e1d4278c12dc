/*
 * Builds the ribbon commands for select-by-attribute: one drop-down entry, plus one button for
 * each element kind. Each button wraps a SelectByAttributeCommand bound to ParentFormUIModel,
 * DrawingControlDelegate and a DomainElementType. Every factory method puts its inner command
 * inside a RibbonUICommand, passing a resource key three times, a tooltip key and two image names.
 * Each call allocates new command objects. The methods share only the inherited ParentFormUIModel
 * and DrawingControlDelegate members.
 */
using Syrofen.Domain;
using Syrofen.Drawing.UI.Integration.Support.Commands.Drawing;
using Syrofen.Framework.UI.Integration;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
	partial class RibbonUICommandFactoryBase
	{
		#region SelectByAttribute Commands

		/// <summary>
		/// The drop-down entry wraps a RibbonDropDownOnlyCommand, which receives only the form
		/// model and the "EditSelectByAttribute" key; unlike the buttons below, it gets no element
		/// type and no DrawingControlDelegate.
		/// </summary>
		private IRibbonUICommand CreateSelectByAttributeCommand()
		{
			var command = new RibbonDropDownOnlyCommand(ParentFormUIModel, "EditSelectByAttribute");
			// The last argument is string.Empty, so this entry carries only the single image name
			// "selectbyattribute", while most buttons here also pass a "32" name.
			return new RibbonUICommand(command, "EditSelectByAttribute", "EditSelectByAttribute", "EditSelectByAttribute", "Edit_SelectByAttributeExtTooltip", "selectbyattribute", string.Empty);
		}

		private IRibbonUICommand CreateSBAAirValveCommand()
		{
			// The DomainElementType decides which element manager the resulting selection works
			// on; here it is AirValveElementManager, and the key, tooltip key and image names
			// "airvalve"/"airvalve32" only describe the button.
			var command = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.AirValveElementManager);
			return new RibbonUICommand(command, "SBAPaletteAirValve", "SBAPaletteAirValve", "SBAPaletteAirValve", "SBAPaletteAirValveExtTooltip", "airvalve", "airvalve32");
		}

		private IRibbonUICommand CreateSBACatchbasinCommand()
		{
			var command = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.CatchBasinElementManager);
			return new RibbonUICommand(command, "SBAPaletteCatchBasin", "SBAPaletteCatchBasin", "SBAPaletteCatchBasin", "SBAPaletteCatchBasinExtTooltip", "catchbasin", "catchbasin32");
		}

		private IRibbonUICommand CreateSBACatchmentCommand()
		{
			var command = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.CatchmentElementManager);
			return new RibbonUICommand(command, "SBAPaletteCatchment", "SBAPaletteCatchment", "SBAPaletteCatchment", "SBAPaletteCatchmentExtTooltip", "catchment", "catchment32");
		}

		private IRibbonUICommand CreateSBAChannelCommand()
		{
			var command = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.ChannelElementManager);
			return new RibbonUICommand(command, "SBAPaletteChannel", "SBAPaletteChannel", "SBAPaletteChannel", "SBAPaletteChannelExtTooltip", "channel", "channel32");
		}

		private IRibbonUICommand CreateSBAConduitCommand()
		{
			var command = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.ConduitElementManager);
			return new RibbonUICommand(command, "SBAPaletteConduit", "SBAPaletteConduit", "SBAPaletteConduit", "SBAPaletteConduitExtTooltip", "conduit", "conduit32");
		}

		private IRibbonUICommand CreateSBACrossSectionCommand()
		{
			// The cross section and customer buttons target the node managers
			// CrossSectionNodeElementManager and CustomerNodeElementManager, and pass string.Empty
			// where the other buttons pass a "32" image name.
			var command = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.CrossSectionNodeElementManager);
			return new RibbonUICommand(command, "SBAPaletteCrossSectionNode", "SBAPaletteCrossSectionNode", "SBAPaletteCrossSectionNode", "SBAPaletteCrossSectionNodeExtTooltip", "crosssection", string.Empty);
		}

		private IRibbonUICommand CreateSBACustomerCommand()
		{
			var command = new SelectByAttributeCommand(ParentFormUIModel, DrawingControlDelegate, DomainElementType.CustomerNodeElementManager);
			return new RibbonUICommand(command, "SBAPaletteCustomerNode", "SBAPaletteCustomerNode", "SBAPaletteCustomerNode", "SBAPaletteCustomerNodeExtTooltip", "customer", string.Empty);
		}

		#endregion SelectByAttribute Commands
	}
}
