/*
 * Builds the ribbon commands for the View and Reports areas as one part of the partial
 * RibbonUICommandFactoryBase. Each private factory method creates an inner command over the shared
 * ParentFormUIModel and wraps it in a ribbon wrapper, together with label, tooltip and image key
 * strings. View methods mostly open docking panes through OpenDockingViewCommand, report methods
 * go through RibbonCommand with a CommandType, and element table methods pair an
 * ElementTableCommand for one DomainElementType with palette and image keys. The methods only read
 * inherited members and assign no state, and each call constructs new objects, so repeated calls
 * yield distinct instances.
 */
using System.Windows;
using System.Windows.Input;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.UI.Integration.Support.Commands.Analysis;
using Syrofen.Drawing.UI.Integration.Support.Commands.Edit;
using Syrofen.Drawing.UI.Integration.Support.Commands.File;
using Syrofen.Drawing.UI.Integration.Support.Commands.Reports;
using Syrofen.Drawing.UI.Integration.Support.Commands.View;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.UI.Integration;
using Syrofen.Framework.Windows.Forms.Resources;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.UI.Integration.Support.Commands
{
	///<summary>
	/// Creates UI commands.
	///</summary>
	public abstract partial class RibbonUICommandFactoryBase : IRibbonUICommandFactory
	{
		#region Private View
		/// <summary>
		/// Opens the docking pane registered under DockingManagerType.DTM. Every
		/// OpenDockingViewCommand here receives the parent form model, the pane type to show and a
		/// FeatureTrackingGUIDs value, and the wrapper receives the same key three times, then a
		/// tooltip key and a small image name.
		/// </summary>
		IRibbonUICommand CreateTerrainModelsCommand()
		{
			return new RibbonUICommand( new OpenDockingViewCommand( ParentFormUIModel, DockingManagerType.DTM, FeatureTrackingGUIDs.AnalysisDTM ), "ViewDTM", "ViewDTM", "ViewDTM", "View_ElementSymbologyExtTooltip", "dtm" );
		}

		/// <summary>
		/// Same docking pattern for DockingManagerType.NamedViews. The key string appears three
		/// times, followed by its tooltip key and the "namedview" image name.
		/// </summary>
		IRibbonUICommand CreateNamedViewsCommand()
		{
			return new RibbonUICommand( new OpenDockingViewCommand( ParentFormUIModel, DockingManagerType.NamedViews, FeatureTrackingGUIDs.ViewNamedViews ), "ViewNamedViews", "ViewNamedViews", "ViewNamedViews", "View_NamedViewsExtTooltip", "namedview" );
		}

		/// <summary>
		/// Same docking pattern, here for the AerialView pane with its own tracking GUID and image.
		/// </summary>
		IRibbonUICommand CreateAerialViewCommand()
		{
			return new RibbonUICommand( new OpenDockingViewCommand( ParentFormUIModel, DockingManagerType.AerialView, FeatureTrackingGUIDs.ViewAerialView ), "ViewAerialView", "ViewAerialView", "ViewAerialView", "View_AerialViewExtTooltip", "aerialview" );
		}

		/// <summary>
		/// Unlike the other docking commands, this one also passes a large image name
		/// ("properties32") and RibbonHotKey.F4. Together with the refresh command's F5, these are
		/// the only hot keys assigned in this part of the factory.
		/// </summary>
		IRibbonUICommand CreatePropertiesCommand()
		{
			return new RibbonUICommand( new OpenDockingViewCommand( ParentFormUIModel, DockingManagerType.Properties, FeatureTrackingGUIDs.ViewProperties ), "ViewProperties", "ViewProperties", "ViewProperties", "View_PropertiesExtTooltip", "properties", "properties32", RibbonHotKey.F4 );
		}

		/// <summary>
		/// The pane type is ToolTipCustomization while the tracking GUID and tooltip key refer to
		/// property grid customizations. The wrapper gets the "ViewCustomizations" key three times.
		/// </summary>
		IRibbonUICommand CreatePropertyGridCustomizationsCommand()
		{
			return new RibbonUICommand( new OpenDockingViewCommand( ParentFormUIModel, DockingManagerType.ToolTipCustomization, FeatureTrackingGUIDs.ViewPropertyGridCustomizations ), "ViewCustomizations", "ViewCustomizations", "ViewCustomizations", "View_PropertyGridCustomizationsExtTooltip", "customizations" );
		}

		/// <summary>
		/// The caller's RoutedEventHandler is not used here. It is handed straight to the inner
		/// ResetWorkspaceCommand, so whatever the caller wires in is what the reset runs against.
		/// The wrapper is a ResetWorkspaceUICommand, which additionally receives RibbonServices as
		/// its first argument.
		/// </summary>
		IRibbonUICommand CreateResetWorkspaceCommand( RoutedEventHandler eventHandler )
		{
			// The namespace-qualified name makes the compiler bind to the ResetWorkspaceCommand in
			// the View commands namespace, whatever other imported namespaces contain.
			return new ResetWorkspaceUICommand( RibbonServices,
																					new Support.Commands.View.ResetWorkspaceCommand( ParentFormUIModel, eventHandler ),
																					"ToolsResetDocking",
																					"ToolsResetDocking",
																					"ToolsResetDocking",
																					"View_ResetWorkspaceExtTooltip",
																					"resetworkspace");
		}

		/// <summary>
		/// Auto refresh is a checked menu item rather than a plain button. Only the first two key
		/// strings are given, and the remaining four arguments are string.Empty, so no tooltip key
		/// or image name is supplied.
		/// </summary>
		IRibbonUICommand CreateAutoRefreshCommand()
		{
			// The inner AutoRefreshCommand needs only the parent form model.
			return new CheckedMenuRibbonUICommand( new AutoRefreshCommand( ParentFormUIModel ), "ViewAutoRefresh", "ViewAutoRefresh", string.Empty, string.Empty, string.Empty, string.Empty );
		}

		/// <summary>
		/// Refresh also needs the inherited DrawingControlDelegate, passed through to
		/// RefreshDrawingCommand next to the form model.
		/// </summary>
		IRibbonUICommand CreateRefreshDrawingCommand()
		{
			// string.Empty fills the large image slot so that RibbonHotKey.F5 can follow
			// positionally.
			return new RibbonUICommand( new RefreshDrawingCommand( ParentFormUIModel, DrawingControlDelegate ), "ViewRefreshDrawing", "ViewRefreshDrawing", "ViewRefreshDrawing", "View_RefreshExtTooltip", "refresh", string.Empty, RibbonHotKey.F5 );
		}
		#endregion

		#region Private Reports

		/// <summary>
		/// The custom report uses the "ReportXMLGenerated" key for all three label arguments and
		/// supplies both a small and a large ("customreport32") image.
		/// </summary>
		IRibbonUICommand CreateCustomReportCommand()
		{
			return new RibbonUICommand( new CustomReportCommand( ParentFormUIModel ), "ReportXMLGenerated", "ReportXMLGenerated", "ReportXMLGenerated", "Report_CustomReportExtTooltip", "customreport", "customreport32" );
		}

		/// <summary>
		/// Convenience overload that uses the element type itself as the context. Boxed into
		/// object, it passes the `is DomainElementType` test in the two-argument overload, so the
		/// table is opened by element type.
		/// </summary>
		IRibbonUICommand CreateElementTableCommand( DomainElementType domainElementType )
		{
			return CreateElementTableCommand( domainElementType, domainElementType );
		}

		/// <summary>
		/// The context decides how the table is opened, while domainElementType alone decides the
		/// labels and image. For example, passing an element type X with a FlexTableIDType context
		/// opens the table by that flex table id but still shows X's standard name and graphic.
		/// </summary>
		IRibbonUICommand CreateElementTableCommand( DomainElementType domainElementType, object context )
		{
			// Declared as ICommand so that either ElementTableCommand constructor overload can be
			// assigned in the branches below.
			ICommand command = null;
			// Type test on the boxed context. Any value that is not a DomainElementType falls
			// through to the FlexTableIDType cast.
			if ( context is DomainElementType )
			{
				command = new ElementTableCommand( ParentFormUIModel, (DomainElementType)context );
			}
			else
			{
				// A non-null context of any other type is not a FlexTableIDType, so this cast
				// throws InvalidCastException.
				command = new ElementTableCommand( ParentFormUIModel, (FlexTableIDType)context );
			}

			// The label and tooltip text come from the standard element type name lookup, keyed by
			// the enum's integer value. The tooltip key and large image are left empty.
			return new RibbonUICommand( command,
																	StandardDomainElementTypeName.GetStandardDomainElementTypeName( (int)domainElementType ),
																	StandardDomainElementTypeName.GetStandardDomainElementTypeName( (int)domainElementType ),
																	string.Empty,
																	string.Empty,
																	StandardGraphicResourceNames.DomainElementTypeIDToGraphicResourceName( (int)domainElementType ),
																	string.Empty );
		}

		/// <summary>
		/// Every report command here is a RibbonCommand built from a key string, the form model, a
		/// CommandType selecting the report and the flag true. The first argument repeats the
		/// wrapper's label key.
		/// </summary>
		IRibbonUICommand CreateScenarioSummaryCommand()
		{
			return new RibbonUICommand( new RibbonCommand( "ReportScenarioSummary", ParentFormUIModel, CommandType.ScenarioSummary, true ), "ReportScenarioSummary", "ReportScenarioSummary", "ReportScenarioSummary", "Report_ScenarioSummaryExtTooltip", "summary" );
		}

		/// <summary>
		/// Project inventory runs CommandType.ProjectInventory under its own key, tooltip key and
		/// image.
		/// </summary>
		IRibbonUICommand CreateProjectInventoryCommand()
		{
			return new RibbonUICommand( new RibbonCommand( "ReportProjectInventory", ParentFormUIModel, CommandType.ProjectInventory, true ), "ReportProjectInventory", "ReportProjectInventory", "ReportProjectInventory", "ReportProjectInventoryExtTooltip", "projectinventory" );
		}

		IRibbonUICommand CreatePressurePipeInventoryCommand()
		{
			// Uses the same CommandType.PressurePipeInventory as the conduit variant below. Only
			// the labels and tooltip tell the two buttons apart.
			return new RibbonUICommand( new RibbonCommand( "ReportPressurePipeInventory", ParentFormUIModel, CommandType.PressurePipeInventory, true ), "ReportPressurePipeInventory", "ReportPressurePipeInventory", "ReportPressurePipeInventory", "Report_PressurePipeInventoryExtTooltip", "pressurepipeinventory" );
		}

		/// <summary>
		/// Report options travel through the same RibbonCommand path as the reports, with
		/// CommandType.ReportOptions.
		/// </summary>
		IRibbonUICommand CreateReportOptionsCommand()
		{
			return new RibbonUICommand( new RibbonCommand( "ReportOptions", ParentFormUIModel, CommandType.ReportOptions, true ), "ReportOptions", "ReportOptions", "ReportOptions", "Reports_OptionsExtTooltip", "reportoptions" );
		}

		/// <summary>
		/// Besides the CommandType, this button also reuses the "pressurepipeinventory" image name
		/// from the pressure pipe variant above.
		/// </summary>
		IRibbonUICommand CreateConduitPressurePipeInventoryCommand()
		{
			return new RibbonUICommand( new RibbonCommand( "ReportConduitPressurePipeInventory", ParentFormUIModel, CommandType.PressurePipeInventory, true ), "ReportConduitPressurePipeInventory", "ReportConduitPressurePipeInventory", "ReportConduitPressurePipeInventory", "Report_ConduitPressurePipeInventoryExtTooltip", "pressurepipeinventory" );
		}

		/// <summary>
		/// Each element table factory wraps an ElementTableCommand for one fixed DomainElementType
		/// in an ElementTableRibbonUICommand. The arguments are a palette menu key, then the
		/// element name three times, then a small image name and, for some types, a large "…32"
		/// image. Types without a large image simply omit that last argument.
		/// </summary>
		IRibbonUICommand CreateConduitElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.ConduitElementManager ),
																							"MenuItemPaletteConduit",
																							"Conduit",
																							"Conduit",
																							"Conduit",
																							"conduit",
																							"conduittable32" );
		}

		/// <summary>
		/// Channel table, with both "channel" and "channel32" images.
		/// </summary>
		IRibbonUICommand CreateChannelElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.ChannelElementManager ),
																							"MenuItemPaletteChannel",
																							"Channel",
																							"Channel",
																							"Channel",
																							"channel",
																							"channel32" );
		}

		/// <summary>
		/// The gutter table uses DomainElementType.GutterLinkElementManager and the "GutterLink"
		/// name, while its palette key and images say "Gutter".
		/// </summary>
		IRibbonUICommand CreateGutterElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.GutterLinkElementManager ),
																							"MenuItemPaletteGutter",
																							"GutterLink",
																							"GutterLink",
																							"GutterLink",
																							"gutter",
																							"gutter32" );
		}

		/// <summary>
		/// Catch basin table, with a dedicated large table image ("catchbasintable32").
		/// </summary>
		IRibbonUICommand CreateCatchbasinElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.CatchBasinElementManager ),
																							"MenuItemPaletteCatchBasin",
																							"CatchBasin",
																							"CatchBasin",
																							"CatchBasin",
																							"catchbasin",
																							"catchbasintable32" );
		}

		/// <summary>
		/// Manhole table, with a dedicated large table image ("manholetable32").
		/// </summary>
		IRibbonUICommand CreateManholeElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.ManholeElementManager ),
																							"MenuItemPaletteManhole",
																							"Manhole",
																							"Manhole",
																							"Manhole",
																							"manhole",
																							"manholetable32" );
		}

		/// <summary>
		/// The domain type is Transition, but the palette key, names and image all use
		/// JunctionChamber.
		/// </summary>
		IRibbonUICommand CreateTransitionElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.Transition ),
																							"MenuItemPaletteJunctionChamber",
																							"JunctionChamber",
																							"JunctionChamber",
																							"JunctionChamber",
																							"junctionchamber" );
		}

		/// <summary>
		/// Cross section table for CrossSectionNodeElementManager. Its small image is
		/// "crosssection", without a large image.
		/// </summary>
		IRibbonUICommand CreateCrossSectionElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.CrossSectionNodeElementManager ),
																							"MenuItemPaletteCrossSectionNode",
																							"CrossSectionNode",
																							"CrossSectionNode",
																							"CrossSectionNode",
																							"crosssection" );
		}

		/// <summary>
		/// Headwall table, with only a small image.
		/// </summary>
		IRibbonUICommand CreateHeadwallElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.Headwall ),
																							"MenuItemPaletteHeadwall",
																							"Headwall",
																							"Headwall",
																							"Headwall",
																							"headwall");
		}

		/// <summary>
		/// Outfall table for OutfallElementManager, with only a small image.
		/// </summary>
		IRibbonUICommand CreateOutfallElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.OutfallElementManager ),
																							"MenuItemPaletteOutfall",
																							"Outfall",
																							"Outfall",
																							"Outfall",
																							"outfall" );
		}

		/// <summary>
		/// The property connection table reuses the "customer" image, the same one the customer
		/// node table uses below.
		/// </summary>
		IRibbonUICommand CreatePropertyConnectionElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.PropertyConnectionElementManager ),
																							"MenuItemPalettePropertyConnection",
																							"PropertyConnection",
																							"PropertyConnection",
																							"PropertyConnection",
																							"customer" );
		}

		/// <summary>
		/// Wet well table for WetWellElementManager, with only a small image.
		/// </summary>
		IRibbonUICommand CreateWetWellElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.WetWellElementManager ),
																							"MenuItemPaletteWetWell",
																							"WetWell",
																							"WetWell",
																							"WetWell",
																							"wetwell" );
		}

		/// <summary>
		/// Pond outlet structure table. Its image name is "pondoutletlink".
		/// </summary>
		IRibbonUICommand CreatePondOutletElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.PondOutletStructureElementManager ),
																							"MenuItemPalettePondOutletStructure",
																							"PondOutletStructure",
																							"PondOutletStructure",
																							"PondOutletStructure",
																							"pondoutletlink" );
		}

		/// <summary>
		/// Catchment table, with a dedicated large table image.
		/// </summary>
		IRibbonUICommand CreateCatchmentElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.CatchmentElementManager ),
																							"MenuItemPaletteCatchment",
																							"Catchment",
																							"Catchment",
																							"Catchment",
																							"catchment",
																							"catchmenttable32" );
		}

		/// <summary>
		/// LID table for LIDElementManager, with only a small image.
		/// </summary>
		IRibbonUICommand CreateLIDElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.LIDElementManager ),
																							"MenuItemPaletteLID",
																							"LID",
																							"LID",
																							"LID",
																							"lid" );
		}

		/// <summary>
		/// Pond table for PondElementManager, with only a small image.
		/// </summary>
		IRibbonUICommand CreatePondElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.PondElementManager ),
																							"MenuItemPalettePond",
																							"Pond",
																							"Pond",
																							"Pond",
																							"pond" );
		}

		/// <summary>
		/// Customer node table. It shares the "customer" image with the property connection table
		/// above.
		/// </summary>
		IRibbonUICommand CreateCustomerElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.CustomerNodeElementManager ),
																							"MenuItemPaletteCustomerNode",
																							"CustomerNode",
																							"CustomerNode",
																							"CustomerNode",
																							"customer" );
		}

		/// <summary>
		/// Discharge to atmosphere table, keyed by DomainElementType.DischargeToAtmosphere.
		/// </summary>
		IRibbonUICommand CreateDischargeToAtmosphereElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.DischargeToAtmosphere ),
																							"MenuItemPaletteDischargeToAtmosphere",
																							"DischargeToAtmosphere",
																							"DischargeToAtmosphere",
																							"DischargeToAtmosphere",
																							"dischargetoatomsphere" );
		}

		/// <summary>
		/// Flow control valve table. The palette key is spelled out, and the names use "FCV".
		/// </summary>
		IRibbonUICommand CreateFCVElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.FCVElementManager ),
																							"MenuItemPaletteFlowControlValve",
																							"FCV",
																							"FCV",
																							"FCV",
																							"fcv" );
		}

		/// <summary>
		/// General purpose valve table. Same pattern, with the short name "GPV".
		/// </summary>
		IRibbonUICommand CreateGPVElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.GPVElementManager ),
																							"MenuItemPaletteGeneralPurposeValve",
																							"GPV",
																							"GPV",
																							"GPV",
																							"gpv" );
		}

		/// <summary>
		/// The check valve table uses the "MenuItemPaletteHammerCheckValve" palette key.
		/// </summary>
		IRibbonUICommand CreateCheckValveElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.CheckValve ),
																							"MenuItemPaletteHammerCheckValve",
																							"CheckValve",
																							"CheckValve",
																							"CheckValve",
																							"checkvalve" );
		}

		/// <summary>
		/// The hydrant table's domain type and names use the IdahoHydrant form, while its palette
		/// key and image use "Hydrant".
		/// </summary>
		IRibbonUICommand CreateHydrantElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.IdahoHydrantElementManager ),
																							"MenuItemPaletteHydrant",
																							"IdahoHydrant",
																							"IdahoHydrant",
																							"IdahoHydrant",
																							"hydrant" );
		}

		/// <summary>
		/// Hydropneumatic tank table, with a small "hydrotank" image and a large "hydrotank32"
		/// image.
		/// </summary>
		IRibbonUICommand CreateHydroTankElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.HydropneumaticTankElementManager ),
																							"MenuItemPaletteHydropneumaticTank",
																							"HydropneumaticTank",
																							"HydropneumaticTank",
																							"HydropneumaticTank",
																							"hydrotank",
																							"hydrotank32" );
		}

		/// <summary>
		/// Orifice between two pipes table, keyed by DomainElementType.OrificeBetweenTwoPipes.
		/// </summary>
		IRibbonUICommand CreateOrificeBetweenPipesElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.OrificeBetweenTwoPipes ),
																							"MenuItemPaletteOrificeBetweenPipes",
																							"OrificeBetweenTwoPipes",
																							"OrificeBetweenTwoPipes",
																							"OrificeBetweenTwoPipes",
																							"orificebetweenpipes" );
		}

		/// <summary>
		/// Periodic head flow table. Its palette key is the shorter "MenuItemPalettePeriodic".
		/// </summary>
		IRibbonUICommand CreatePeriodiHeadFlowElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.PeriodicHeadFlow ),
																							"MenuItemPalettePeriodic",
																							"PeriodicHeadFlow",
																							"PeriodicHeadFlow",
																							"PeriodicHeadFlow",
																							"periodicheadflow" );
		}

		/// <summary>
		/// Pressure breaker valve table, named "PBV".
		/// </summary>
		IRibbonUICommand CreatePBVElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.PBVElementManager ),
																							"MenuItemPalettePressureBreakerValve",
																							"PBV",
																							"PBV",
																							"PBV",
																							"pbv" );
		}

		/// <summary>
		/// The PRV table's large image is the generic "valvetable32" rather than a PRV-specific
		/// name.
		/// </summary>
		IRibbonUICommand CreatePRVElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.PRVElementManager ),
																							"MenuItemPalettePressureReducingValve",
																							"PRV",
																							"PRV",
																							"PRV",
																							"prv",
																							"valvetable32" );
		}

		/// <summary>
		/// Pressure sustaining valve table, named "PSV", with only a small image.
		/// </summary>
		IRibbonUICommand CreatePSVElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.PSVElementManager ),
																							"MenuItemPalettePressureSustainingValve",
																							"PSV",
																							"PSV",
																							"PSV",
																							"psv" );
		}

		/// <summary>
		/// The reservoir table uses the IdahoReservoir type and names, with the "reservoir" image.
		/// </summary>
		IRibbonUICommand CreateReservoirElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.IdahoReservoirElementManager ),
																							"MenuItemPaletteReservoir",
																							"IdahoReservoir",
																							"IdahoReservoir",
																							"IdahoReservoir",
																							"reservoir" );
		}

		/// <summary>
		/// Rupture disk table, keyed by DomainElementType.RuptureDisk.
		/// </summary>
		IRibbonUICommand CreateRuptureDiskElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.RuptureDisk ),
																							"MenuItemPaletteRuptureDisk",
																							"RuptureDisk",
																							"RuptureDisk",
																							"RuptureDisk",
																							"rupturedisk");
		}

		/// <summary>
		/// The surge valve table's type and names use "SavSrv", while its image is "surgevalve".
		/// </summary>
		IRibbonUICommand CreateSurgeValveElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.SavSrvElementManager ),
																							"MenuItemPaletteSavSrv",
																							"SavSrv",
																							"SavSrv",
																							"SavSrv",
																							"surgevalve" );
		}

		/// <summary>
		/// Spot elevation table for IdahoSpotElevationElementManager.
		/// </summary>
		IRibbonUICommand CreateSpotElevationElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.IdahoSpotElevationElementManager ),
																							"MenuItemPaletteSpotElevation",
																							"IdahoSpotElevation",
																							"IdahoSpotElevation",
																							"IdahoSpotElevation",
																							"spotelevation" );
		}

		/// <summary>
		/// Surge tank table, with both small and large images.
		/// </summary>
		IRibbonUICommand CreateSurgeTankElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.SurgeTank ),
																							"MenuItemPaletteSurgeTank",
																							"SurgeTank",
																							"SurgeTank",
																							"SurgeTank",
																							"surgetank",
																							"surgetank32" );
		}

		/// <summary>
		/// The tank table uses the IdahoTank type and names, with the "tank" image.
		/// </summary>
		IRibbonUICommand CreateTankElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.IdahoTankElementManager ),
																							"MenuItemPaletteTank",
																							"IdahoTank",
																							"IdahoTank",
																							"IdahoTank",
																							"tank" );
		}

		/// <summary>
		/// Throttle control valve table, named "TCV".
		/// </summary>
		IRibbonUICommand CreateTCVElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.TCVElementManager ),
																							"MenuItemPaletteThrottleControlValve",
																							"TCV",
																							"TCV",
																							"TCV",
																							"tcv" );
		}

		/// <summary>
		/// Turbine table for TurbineElementManager, with only a small image.
		/// </summary>
		IRibbonUICommand CreateTurbineElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.TurbineElementManager ),
																							"MenuItemPaletteTurbine",
																							"Turbine",
																							"Turbine",
																							"Turbine",
																							"turbine" );
		}

		/// <summary>
		/// Valve with linear area change table. Its image is "linearareavalve".
		/// </summary>
		IRibbonUICommand CreateValveWithLinearAreaChangeElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.ValveWithLinearAreaChange ),
																							"MenuItemPaletteValveWithLinearAreaChange",
																							"ValveWithLinearAreaChange",
																							"ValveWithLinearAreaChange",
																							"ValveWithLinearAreaChange",
																							"linearareavalve" );
		}

		/// <summary>
		/// Pump table, labelled "StandardPump", with a dedicated large table image.
		/// </summary>
		IRibbonUICommand CreatePumpElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.PumpElementManager ),
																							"MenuItemPalettePump",
																							"StandardPump",
																							"StandardPump",
																							"StandardPump",
																							"pump",
																							"pumptable32" );
		}

		/// <summary>
		/// Air valve table, with both "airvalve" and "airvalve32" images.
		/// </summary>
		IRibbonUICommand CreateAirValveElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.AirValveElementManager ),
																							"MenuItemPaletteAirValve",
																							"AirValve",
																							"AirValve",
																							"AirValve",
																							"airvalve",
																							"airvalve32" );
		}

		/// <summary>
		/// Isolation valve table for PressureIsolationValveElementManager, with the
		/// "PressureIsolationValve" names.
		/// </summary>
		IRibbonUICommand CreateIsolationValveElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.PressureIsolationValveElementManager ),
																							"MenuItemPaletteIsolationValve",
																							"PressureIsolationValve",
																							"PressureIsolationValve",
																							"PressureIsolationValve",
																							"isolationvalve" );
		}

		/// <summary>
		/// Lateral link table. Its images are named "lateralpipe" and "lateralpipe32".
		/// </summary>
		IRibbonUICommand CreateLateralElementTableCommand()
		{
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, DomainElementType.LateralLinkElementManager ),
																							"MenuItemPaletteLateralLink",
																							"LateralLink",
																							"LateralLink",
																							"LateralLink",
																							"lateralpipe",
																							"lateralpipe32" );
		}

		/// <summary>
		/// Unlike the other element table factories, this one derives its display name from the
		/// standard name lookup instead of using literal strings. It also consults the running
		/// product first.
		/// </summary>
		IRibbonUICommand CreatePressureJunctionElementTableCommand()
		{
			// The product identifier is read from the application model's description and cast to
			// HmiProductBeta. A value with no named member lands in the default branch.
			HmiProductBeta hmiProductId = (HmiProductBeta)ParentFormUIModel.ApplicationModel.Description.HmiProduct;
			DomainElementType domainElementType = DomainElementType.AirValveElementManager;
			string name = string.Empty;
			// Every branch, listed product or default, sets PressureJunctionElementManager and
			// that type's standard name. The wrapper below therefore always targets the pressure
			// junction table.
			switch (hmiProductId)
			{
				case HmiProductBeta.WaterGEMS:
				case HmiProductBeta.WaterCAD:
				case HmiProductBeta.Hammer:
				{
					domainElementType = DomainElementType.PressureJunctionElementManager;
					name = StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)domainElementType);
				} break;
				default:
				{
					domainElementType = DomainElementType.PressureJunctionElementManager;
					name = StandardDomainElementTypeName.GetStandardDomainElementTypeName((int)domainElementType);
				} break;
			}

			// The looked-up name fills all three label arguments, and the palette key and the
			// "pressurejunction" images are fixed literals.
			return new ElementTableRibbonUICommand( new ElementTableCommand( ParentFormUIModel, domainElementType ),
																							"MenuItemPalettePressureJunction",
																							name,
																							name,
																							name,
																							"pressurejunction",
																							"pressurejunctiontable32" );
		}
		#endregion
	}
}
