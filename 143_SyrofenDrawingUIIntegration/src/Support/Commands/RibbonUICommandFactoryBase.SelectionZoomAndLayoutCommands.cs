/*
 * Builds the ribbon commands for selection, zooming and panning, delete and find, and the layout
 * palette tools. Each factory method wraps an inner command in a ribbon wrapper, together with
 * string keys for its label, tooltip and images. The inner command is one of four kinds: a
 * dedicated command class, a generic RibbonCommand keyed by a CommandType, a NullCommand, or a
 * DrawingToolCommand. Interactive tools use DrawingToolToggleButtonRibbonUICommand, which also
 * receives the layout controller's DrawingToolManager and the shared LayoutCommands. For those
 * tools ParentFormUIModel must be a GraphicalParentFormUIModelBase when the method runs, or the
 * cast throws InvalidCastException. Two tools pick their label key from the host product id.
 */
using System;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.UI.Integration.Support.Commands.Drawing;
using Syrofen.Drawing.UI.Integration.Support.Commands.View;
using Syrofen.Framework.Application;
using Syrofen.Framework.UI.Integration;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
	public abstract partial class RibbonUICommandFactoryBase : IRibbonUICommandFactory
	{
		/// <summary>
		/// Wraps the dedicated SelectAllCommand, which is given the drawing control delegate. It is
		/// also the one command in this file bound to Ctrl+A.
		/// </summary>
		private IRibbonUICommand CreateSelectAllCommand()
		{
			return new RibbonUICommand(new SelectAllCommand(ParentFormUIModel, DrawingControlDelegate), "EditSelectAll", "EditSelectAll", "EditSelectAll", "Edit_SelectAllExtTooltip", "selectall", string.Empty, RibbonHotKey.CtrlA);
		}

		/// <summary>
		/// Unlike select-all and clear-selection, invert selection has no command class of its own
		/// here. It uses the generic RibbonCommand with CommandType.InvertSelection, and its first
		/// argument repeats the ribbon key.
		/// </summary>
		private IRibbonUICommand CreateInvertSelectionCommand()
		{
			return new RibbonUICommand(new RibbonCommand("EditSelectionInvert", ParentFormUIModel, CommandType.InvertSelection, true), "EditSelectionInvert", "EditSelectionInvert", "EditSelectionInvert", "Edit_InvertSelectionExtTooltip", "invertselection", string.Empty);
		}

		/// <summary>
		/// Clear selection uses its own command class with the drawing control delegate, rather
		/// than a RibbonCommand with a CommandType.
		/// </summary>
		private IRibbonUICommand CreateClearSelectionCommand()
		{
			return new RibbonUICommand(new ClearSelectionCommand(ParentFormUIModel, DrawingControlDelegate), "EditClearSelection", "EditClearSelection", "EditClearSelection", "Edit_ClearSelectionExtTooltip", "clearselection", string.Empty);
		}

		private IRibbonUICommand CreateClearHighlightCommand()
		{
			// The "clear highlight" command maps to CommandType.ClearHighlight; the
			// resource keys and the command type use different names for the same action.
			return new RibbonUICommand(new RibbonCommand("EditClearHighlight", ParentFormUIModel, CommandType.ClearHighlight, true), "EditClearHighlight", "EditClearHighlight", "EditClearHighlight", "Edit_ClearHighlightExtTooltip", "clearhighlight", string.Empty);
		}

		/// <summary>
		/// This is one of the few plain buttons that also passes a second, 32-suffixed image key,
		/// where most buttons here pass string.Empty.
		/// </summary>
		private IRibbonUICommand CreateZoomExtentsCommand()
		{
			return new RibbonUICommand(new ZoomExtentsCommand(ParentFormUIModel, DrawingControlDelegate), "ViewZoomExtents", "ViewZoomExtents", "ViewZoomExtents", "Zoom_ExtentsExtTooltip", "zoomextents", "zoomextents32");
		}

		/// <summary>
		/// Window zoom is a drawing tool, not a one-shot action. The toggle wrapper takes the
		/// DrawingToolManager and LayoutCommands so the button can reflect the active tool, and the
		/// DrawingToolCommand carries the feature tracking id FeatureTrackingGUIDs.ViewZoomWindow.
		/// </summary>
		private IRibbonUICommand CreateZoomWindowCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "ViewZoomWindow", FeatureTrackingGUIDs.ViewZoomWindow, DrawingControlDelegate), "ViewZoomWindow", "ViewZoomWindow", "ViewZoomWindow", "Zoom_WindowExtTooltip", "zoomwindow", "ZoomWindow32");
		}

		/// <summary>
		/// Public, unlike most factories here, so code outside this class can create it directly.
		/// It uses the checked-menu wrapper, and its inner command gets neither the drawing control
		/// delegate nor an image key.
		/// </summary>
		public IRibbonUICommand CreateShowZoomToolbarCommand()
		{
			return new CheckedMenuRibbonUICommand(new ShowZoomToolbarCommand(ParentFormUIModel), "ViewShowZoomToolbar", "ViewShowZoomToolbar", "ViewShowZoomToolbar", "View_ShowZoomToolbarExtTooltip", string.Empty);
		}

		/// <summary>
		/// Public like the zoom-toolbar factory. The inner command is a NullCommand built only from
		/// the model and the key, and just one image key, "settings", is passed.
		/// </summary>
		public IRibbonUICommand CreateZoomSettingsCommand()
		{
			return new RibbonUICommand(new NullCommand(ParentFormUIModel, "ViewZoomSettings"), "ViewZoomSettings", "ViewZoomSettings", "ViewZoomSettings", "View_ZoomSettingsExtTooltip", "settings");
		}

		/// <summary>
		/// Zoom in, zoom out and realtime zoom are all tool toggles that follow the same pattern as
		/// window zoom. Only the key, the tracking id and the image key differ.
		/// </summary>
		private IRibbonUICommand CreateZoomInCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "ViewZoomIn", FeatureTrackingGUIDs.ViewZoomIn, DrawingControlDelegate), "ViewZoomIn", "ViewZoomIn", "ViewZoomIn", "Zoom_InExtTooltip", "zoomin", string.Empty);
		}

		private IRibbonUICommand CreateZoomOutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "ViewZoomOut", FeatureTrackingGUIDs.ViewZoomOut, DrawingControlDelegate), "ViewZoomOut", "ViewZoomOut", "ViewZoomOut", "Zoom_OutExtTooltip", "zoomout", string.Empty);
		}

		private IRibbonUICommand CreateZoomRealTimeCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "ViewZoomRealtime", FeatureTrackingGUIDs.ViewZoomRealtime, DrawingControlDelegate), "ViewZoomRealtime", "ViewZoomRealtime", "ViewZoomRealtime", "Zoom_RealtimeExtTooltip", "zoomrealtime", string.Empty);
		}

		/// <summary>
		/// Zoom center is a one-shot button with a dedicated command class. It is not a tool
		/// toggle, so it does not use the DrawingToolManager.
		/// </summary>
		private IRibbonUICommand CreateZoomCenterCommand()
		{
			return new RibbonUICommand(new ZoomCenterCommand(ParentFormUIModel, DrawingControlDelegate), "ViewZoomCenter", "ViewZoomCenter", "ViewZoomCenter", "Zoom_CenterExtTooltip", "zoomcenter", string.Empty);
		}

		/// <summary>
		/// The tooltip key reads Zoom_ToSelection while the three ribbon keys read
		/// ViewZoomSelection. The two sets of keys do not follow one naming pattern.
		/// </summary>
		private IRibbonUICommand CreateZoomSelectionCommand()
		{
			return new RibbonUICommand(new ZoomToSelectionCommand(ParentFormUIModel, DrawingControlDelegate), "ViewZoomSelection", "ViewZoomSelection", "ViewZoomSelection", "Zoom_ToSelectionExtTooltip", "zoomtoselection", string.Empty);
		}

		/// <summary>
		/// One ZoomPreviousNextCommand class serves both directions. Here isZoomPrevious is true
		/// and the key is "ViewZoomPrevious"; the next factory passes false with "ViewZoomNext".
		/// </summary>
		private IRibbonUICommand CreateZoomPreviousCommand()
		{
			return new RibbonUICommand(new ZoomPreviousNextCommand("ViewZoomPrevious", ParentFormUIModel, isZoomPrevious: true, DrawingControlDelegate), "ViewZoomPrevious", "ViewZoomPrevious", "ViewZoomPrevious", "Zoom_PreviousExtTooltip", "zoomprevious", string.Empty);
		}

		private IRibbonUICommand CreateZoomNextCommand()
		{
			return new RibbonUICommand(new ZoomPreviousNextCommand("ViewZoomNext", ParentFormUIModel, isZoomPrevious: false, DrawingControlDelegate), "ViewZoomNext", "ViewZoomNext", "ViewZoomNext", "Zoom_NextExtTooltip", "zoomnext", string.Empty);
		}

		/// <summary>
		/// Pan is a tool toggle. It passes both a small image key and the large "pan32" key.
		/// </summary>
		private IRibbonUICommand CreatePanCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "ViewPan", FeatureTrackingGUIDs.ViewPan, DrawingControlDelegate), "ViewPan", "ViewPan", "ViewPan", "Zoom_PanExtTooltip", "pan", "pan32");
		}

		/// <summary>
		/// Delete gets the drawing control delegate and both image keys, but no hotkey argument.
		/// </summary>
		private IRibbonUICommand CreateDeleteCommand()
		{
			return new RibbonUICommand(new DeleteElementCommand(ParentFormUIModel, DrawingControlDelegate), "EditDelete", "EditDelete", "EditDelete", "Edit_DeleteExtTooltip", "delete", "delete32");
		}

		/// <summary>
		/// Find is the one edit command here whose inner command is built from the model alone,
		/// without the drawing control delegate. It is bound to Ctrl+F.
		/// </summary>
		private IRibbonUICommand CreateFindElementCommand()
		{
			return new RibbonUICommand(new FindElementCommand(ParentFormUIModel), "EditFindElement", "EditFindElement", "EditFindElement", "Edit_FindElementExtTooltip", "find", "find32", RibbonHotKey.CtrlF);
		}

		/// <summary>
		/// The select tool is a toggle in the same DrawingToolManager as the zoom and pan tools.
		/// Its tracking id comes from the ToolsLayout group, not the View group.
		/// </summary>
		private IRibbonUICommand CreatePaletteSelectCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteSelect", FeatureTrackingGUIDs.ToolsLayoutSelect, DrawingControlDelegate), "PaletteSelect", "PaletteSelect", "PaletteSelect", "Layout_SelectExtTooltip", "select", "select32");
		}

		/// <summary>
		/// The links, nodes and polygons tools share the tooltip key
		/// Layout_LayoutElementExtTooltip. They pass string.Empty for both image keys and
		/// Guid.Empty where the other tools pass a FeatureTrackingGUIDs member.
		/// </summary>
		private IRibbonUICommand CreateLayoutLinksCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteLayoutLinks", Guid.Empty, DrawingControlDelegate), "PaletteLayoutLinks", "PaletteLayoutLinks", "PaletteLayoutLinks", "Layout_LayoutElementExtTooltip", string.Empty, string.Empty);
		}

		private IRibbonUICommand CreateLayoutNodesCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteLayoutNodes", Guid.Empty, DrawingControlDelegate), "PaletteLayoutNodes", "PaletteLayoutNodes", "PaletteLayoutNodes", "Layout_LayoutElementExtTooltip", string.Empty, string.Empty);
		}

		private IRibbonUICommand CreateLayoutPolygonsCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteLayoutPolygons", Guid.Empty, DrawingControlDelegate), "PaletteLayoutPolygons", "PaletteLayoutPolygons", "PaletteLayoutPolygons", "Layout_LayoutElementExtTooltip", string.Empty, string.Empty);
		}

		/// <summary>
		/// The border, text and line tools use PaletteNonDomainElements keys. Their tooltip keys
		/// end in ExtTooltip with no underscore, unlike the View and Edit tooltips.
		/// </summary>
		private IRibbonUICommand CreateBorderLayoutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteNonDomainElementsBorder", FeatureTrackingGUIDs.ToolsLayoutBorder, DrawingControlDelegate), "PaletteNonDomainElementsBorder", "PaletteNonDomainElementsBorder", "PaletteNonDomainElementsBorder", "PaletteNonDomainElementsBorderExtTooltip", "border", string.Empty);
		}

		/// <summary>
		/// The image key is "annotation", which does not match the tool's Text key.
		/// </summary>
		private IRibbonUICommand CreateTextLayoutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteNonDomainElementsText", FeatureTrackingGUIDs.ToolsLayoutText, DrawingControlDelegate), "PaletteNonDomainElementsText", "PaletteNonDomainElementsText", "PaletteNonDomainElementsText", "PaletteNonDomainElementsTextExtTooltip", "annotation", string.Empty);
		}

		/// <summary>
		/// Same pattern as the border and text tools, with the image key "line" and the tracking id
		/// ToolsLayoutLine.
		/// </summary>
		private IRibbonUICommand CreateLinLayoutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteNonDomainElementsLine", FeatureTrackingGUIDs.ToolsLayoutLine, DrawingControlDelegate), "PaletteNonDomainElementsLine", "PaletteNonDomainElementsLine", "PaletteNonDomainElementsLine", "PaletteNonDomainElementsLineExtTooltip", "line", string.Empty);
		}

		/// <summary>
		/// From here on, the "Palette"-prefixed key goes only to the DrawingToolCommand and the
		/// first key argument. The bare element name (here "Conduit") fills the next three string
		/// slots, including the one that earlier factories gave an ExtTooltip key.
		/// </summary>
		private IRibbonUICommand CreateConduitLayoutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteConduit", FeatureTrackingGUIDs.ToolsLayoutConduit, DrawingControlDelegate), "PaletteConduit", "Conduit", "Conduit", "Conduit", "conduit", "conduit32");
		}

		/// <summary>
		/// Same split as conduit: "PaletteChannel" for the tool and the first key, "Channel" for
		/// the three slots after it.
		/// </summary>
		private IRibbonUICommand CreateChannelLayoutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteChannel", FeatureTrackingGUIDs.ToolsLayoutChannel, DrawingControlDelegate), "PaletteChannel", "Channel", "Channel", "Channel", "channel", "channel32");
		}

		/// <summary>
		/// The element-name slots carry "GutterLink", not "Gutter", while the palette key and the
		/// image keys use "gutter".
		/// </summary>
		private IRibbonUICommand CreateGutterLayoutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteGutter", FeatureTrackingGUIDs.ToolsLayoutGutter, DrawingControlDelegate), "PaletteGutter", "GutterLink", "GutterLink", "GutterLink", "gutter", "gutter32");
		}

		private IRibbonUICommand CreatePressurePipeLayoutCommand()
		{
			// The product id is read from the application description on every call, so the label
			// key follows the host product in which the factory runs.
			int hmiProduct = ParentFormUIModel.ApplicationModel.Description.HmiProduct;
			// Every switch branch assigns name, so this empty initial value is never the one used.
			string name = string.Empty;
			switch (hmiProduct)
			{
			// The three listed products share one branch. For example, a WaterCAD host gets name
			// "IdahoPipe", and any value not listed falls to default and gets "PressurePipe".
			case HmiProduct.SewerGEMS:
			case HmiProduct.WaterGEMS:
			case HmiProduct.WaterCAD:
				name = "IdahoPipe";
				break;
			default:
				name = "PressurePipe";
				break;
			}
			// Only the element-name slots take the product-dependent name. The tool key
			// "PalettePressurePipe", the tracking id and the image keys are the same for every
			// product.
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PalettePressurePipe", FeatureTrackingGUIDs.ToolsLayoutPressurePipe, DrawingControlDelegate), "PalettePressurePipe", name, name, name, "pressurepipe", "pressurepipe32");
		}

		private IRibbonUICommand CreateManholeLayoutCommand()
		{
			// A standard element tool with both image keys. The element-name slots hold "Manhole".
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteManhole", FeatureTrackingGUIDs.ToolsLayoutManhole, DrawingControlDelegate), "PaletteManhole", "Manhole", "Manhole", "Manhole", "manhole", "manhole32");
		}

		private IRibbonUICommand CreateCatchBasinLayoutCommand()
		{
			// Like the manhole tool, this passes both the small and the 32 image keys.
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteCatchBasin", FeatureTrackingGUIDs.ToolsLayoutCatchBasin, DrawingControlDelegate), "PaletteCatchBasin", "CatchBasin", "CatchBasin", "CatchBasin", "catchbasin", "catchbasin32");
		}

		/// <summary>
		/// The factory name and the tracking id say Transition, while every key says
		/// JunctionChamber. Keep the keys in step with the resource names, not with the method
		/// name.
		/// </summary>
		private IRibbonUICommand CreateTransitionLayoutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteJunctionChamber", FeatureTrackingGUIDs.ToolsLayoutTransition, DrawingControlDelegate), "PaletteJunctionChamber", "JunctionChamber", "JunctionChamber", "JunctionChamber", "junctionchamber", string.Empty);
		}

		/// <summary>
		/// The tool key and the element name are CrossSectionNode. The image key is the shorter
		/// "crosssection", and no large image is passed.
		/// </summary>
		private IRibbonUICommand CreateCrossSectionLayoutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteCrossSectionNode", FeatureTrackingGUIDs.ToolsLayoutCrossSection, DrawingControlDelegate), "PaletteCrossSectionNode", "CrossSectionNode", "CrossSectionNode", "CrossSectionNode", "crosssection", string.Empty);
		}

		private IRibbonUICommand CreateHeadwallLayoutCommand()
		{
			// Headwall and outfall pass only a small image key. Their large image slot is
			// string.Empty.
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteHeadwall", FeatureTrackingGUIDs.ToolsLayoutHeadwall, DrawingControlDelegate), "PaletteHeadwall", "Headwall", "Headwall", "Headwall", "headwall", string.Empty);
		}

		private IRibbonUICommand CreateOutfallLayoutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteOutfall", FeatureTrackingGUIDs.ToolsLayoutOutfall, DrawingControlDelegate), "PaletteOutfall", "Outfall", "Outfall", "Outfall", "outfall", string.Empty);
		}

		private IRibbonUICommand CreatePropertyConnectionLayoutCommand()
		{
			// The image key is "customer", not derived from PropertyConnection. The tracking id is
			// the abbreviated ToolsLayoutPC.
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PalettePropertyConnection", FeatureTrackingGUIDs.ToolsLayoutPC, DrawingControlDelegate), "PalettePropertyConnection", "PropertyConnection", "PropertyConnection", "PropertyConnection", "customer", string.Empty);
		}

		private IRibbonUICommand CreateCatchmentLayoutCommand()
		{
			// The catchment tool passes both image keys, "catchment" and "catchment32".
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteCatchment", FeatureTrackingGUIDs.ToolsLayoutCatchment, DrawingControlDelegate), "PaletteCatchment", "Catchment", "Catchment", "Catchment", "catchment", "catchment32");
		}

		private IRibbonUICommand CreateLIDLayoutCommand()
		{
			// The tracking id is ToolsLayoutLIDControl, while the keys use plain "LID" and the
			// image key is "lid".
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteLID", FeatureTrackingGUIDs.ToolsLayoutLIDControl, DrawingControlDelegate), "PaletteLID", "LID", "LID", "LID", "lid", string.Empty);
		}

		private IRibbonUICommand CreatePondLayoutCommand()
		{
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PalettePond", FeatureTrackingGUIDs.ToolsLayoutPond, DrawingControlDelegate), "PalettePond", "Pond", "Pond", "Pond", "pond", string.Empty);
		}

		private IRibbonUICommand CreatePondOutletLayoutCommand()
		{
			// The image key is "pondoutletlink", while the element-name slots use
			// "PondOutletStructure".
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PalettePondOutletStructure", FeatureTrackingGUIDs.ToolsLayoutPondOutletStructure, DrawingControlDelegate), "PalettePondOutletStructure", "PondOutletStructure", "PondOutletStructure", "PondOutletStructure", "pondoutletlink", string.Empty);
		}

		private IRibbonUICommand CreatePressureJunctionLayoutCommand()
		{
			// This mirrors the pressure pipe factory: the product id is read on each call and
			// mapped by the same three-product switch.
			int hmiProduct = ParentFormUIModel.ApplicationModel.Description.HmiProduct;
			string name = string.Empty;
			switch (hmiProduct)
			{
			case HmiProduct.SewerGEMS:
			case HmiProduct.WaterGEMS:
			case HmiProduct.WaterCAD:
				// SewerGEMS, WaterGEMS and WaterCAD get "IdahoJunction". Every other product id
				// gets "PressureJunction" through the default branch.
				name = "IdahoJunction";
				break;
			default:
				name = "PressureJunction";
				break;
			}
			// Only the label slots vary by product. The tool key, the tracking id and the
			// "pressurejunction" image keys stay fixed.
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PalettePressureJunction", FeatureTrackingGUIDs.ToolsLayoutPressureJunction, DrawingControlDelegate), "PalettePressureJunction", name, name, name, "pressurejunction", "pressurejunction32");
		}

		private IRibbonUICommand CreateWetWellLayoutCommand()
		{
			// The wet well tool has a small image key only, and its element-name slots hold
			// "WetWell".
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteWetWell", FeatureTrackingGUIDs.ToolsLayoutWetWell, DrawingControlDelegate), "PaletteWetWell", "WetWell", "WetWell", "WetWell", "wetwell", string.Empty);
		}

		private IRibbonUICommand CreateLateralLayoutCommand()
		{
			// The element-name slots use "LateralLink", while both image keys use "lateralpipe".
			return new DrawingToolToggleButtonRibbonUICommand(((GraphicalParentFormUIModelBase)ParentFormUIModel).LayoutController.DrawingToolManager, LayoutCommands, new DrawingToolCommand(ParentFormUIModel, "PaletteLateralLink", FeatureTrackingGUIDs.ToolsLayoutLateral, DrawingControlDelegate), "PaletteLateralLink", "LateralLink", "LateralLink", "LateralLink", "lateralpipe", "lateralpipe32");
		}
	}
}
