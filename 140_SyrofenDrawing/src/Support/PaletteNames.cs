/*
 * String constants for palette entries, their menu items and their prefix entries, grouped by
 * element kind, plus a handful of view commands. Every value except PaletteSelectByPolygon's
 * repeats its constant's name exactly. Because constant names must be unique, no two values are
 * equal, so lookups keyed on these strings cannot collide. As const fields, the strings are copied
 * into each referencing assembly at compile time, so a changed value reaches other assemblies only
 * after they are rebuilt. The SPECIAL_DRAWING symbol defined on this first line is visible only
 * within this file.
 */
#define SPECIAL_DRAWING

using System.Drawing.Drawing2D;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Support
{
	/// <summary>
	/// A struct with only constant members has no state to construct or copy. Members are reached
	/// through the type name, as in PaletteNames.PaletteTank.
	/// </summary>
	public struct PaletteNames
	{
		/// <summary>
		/// This entry stands apart from the element groups below and has no menu-item or prefix
		/// partner.
		/// </summary>
		public const string PaletteSelect = "PaletteSelect";
		
		/// <summary>
		/// These three layout entries for links, nodes and polygons have neither a menu-item nor a
		/// prefix partner.
		/// </summary>
		public const string PaletteLayoutLinks = "PaletteLayoutLinks";
		public const string PaletteLayoutNodes = "PaletteLayoutNodes";
		public const string PaletteLayoutPolygons = "PaletteLayoutPolygons";
        /// <summary>
        /// This is the one constant whose value differs from its name, because the string lacks the
        /// leading Palette. Code matching on the text must use SelectByPolygon, and renaming the
        /// constant leaves the string unchanged.
        /// </summary>
        public const string PaletteSelectByPolygon = "SelectByPolygon";
	
		/// <summary>
		/// Border, text and line match the first three members of NonDomainElementTypes. Contour
		/// and ResultPolygon there have no palette constant here.
		/// </summary>
		public const string PaletteNonDomainElementsBorder = "PaletteNonDomainElementsBorder";
		public const string PaletteNonDomainElementsText = "PaletteNonDomainElementsText";
		public const string PaletteNonDomainElementsLine = "PaletteNonDomainElementsLine";
		
		/// <summary>
		/// From here, most elements pair a palette entry with a MenuItem entry whose name and value
		/// are the palette name prefixed by MenuItem. Their Prefix entries are mostly gathered in
		/// the block starting at PalettePressurePipePrefix.
		/// </summary>
		public const string PalettePressurePipe = "PalettePressurePipe";
		public const string MenuItemPalettePressurePipe = "MenuItemPalettePressurePipe";
		public const string PalettePressureJunction = "PalettePressureJunction";
		public const string MenuItemPalettePressureJunction = "MenuItemPalettePressureJunction";
		public const string PaletteCustomerNode = "PaletteCustomerNode";
		public const string MenuItemPaletteCustomerNode = "MenuItemPaletteCustomerNode";
        public const string PaletteScadaElement = "PaletteScadaElement";
        public const string MenuItemPaletteScadaElement = "MenuItemPaletteScadaElement";
		public const string PaletteTapNode = "PaletteTapNode";
		public const string MenuItemPaletteTapNode = "MenuItemPaletteTapNode";
	    /// <summary>
	    /// The tap node prefix sits beside its pair instead of in the later prefix block.
	    /// </summary>
	    public const string PaletteTapNodePrefix = "PaletteTapNodePrefix";
		/// <summary>
		/// PropertyConnection keeps its palette, menu-item and prefix entries together, with the
		/// prefix last.
		/// </summary>
		public const string PalettePropertyConnection = "PalettePropertyConnection";
		public const string MenuItemPalettePropertyConnection = "MenuItemPalettePropertyConnection";
        public const string PalettePropertyConnectionPrefix = "PalettePropertyConnectionPrefix";
		public const string PalettePump = "PalettePump";
		public const string MenuItemPalettePump = "MenuItemPalettePump";
		/// <summary>
		/// LID keeps all three forms together, with the prefix listed before the menu item.
		/// </summary>
		public const string PaletteLID = "PaletteLID";
		public const string PaletteLIDPrefix = "PaletteLIDPrefix";
		public const string MenuItemPaletteLID = "MenuItemPaletteLID";
        /// <summary>
        /// FireFlowNode and Flushing have no menu-item or prefix entry in this struct.
        /// </summary>
        public const string PaletteFireFlowNode = "PaletteFireFlowNode";
        public const string PaletteFlushing = "PaletteFlushing";
    	/// <summary>
    	/// Reservoir and Headwall interleave: both palette entries come first, then both menu
    	/// items.
    	/// </summary>
    	public const string PaletteReservoir = "PaletteReservoir";
		public const string PaletteHeadwall = "PaletteHeadwall";
		public const string MenuItemPaletteReservoir = "MenuItemPaletteReservoir";
		public const string MenuItemPaletteHeadwall = "MenuItemPaletteHeadwall";
		public const string PaletteTank = "PaletteTank";
		public const string MenuItemPaletteTank = "MenuItemPaletteTank";
		/// <summary>
		/// The full and Short forms each have their own menu item. Only the full form has a prefix
		/// entry, PaletteVariableSpeedPumpBatteryPrefix.
		/// </summary>
		public const string PaletteVariableSpeedPumpBattery = "PaletteVariableSpeedPumpBattery";
		public const string PaletteVariableSpeedPumpBatteryShort = "PaletteVariableSpeedPumpBatteryShort";
		public const string MenuItemPaletteVariableSpeedPumpBattery = "MenuItemPaletteVariableSpeedPumpBattery";
		public const string MenuItemPaletteVariableSpeedPumpBatteryShort = "MenuItemPaletteVariableSpeedPumpBatteryShort";
		public const string PaletteHydrant = "PaletteHydrant";
		public const string MenuItemPaletteHydrant = "MenuItemPaletteHydrant";
		/// <summary>
		/// PaletteHydraulicControlValves has no menu item or prefix of its own.
		/// MenuItemPaletteValve below has no PaletteValve constant to pair with.
		/// </summary>
		public const string PaletteHydraulicControlValves = "PaletteHydraulicControlValves";
		public const string PalettePressureReducingValve = "PalettePressureReducingValve";
		public const string MenuItemPaletteValve = "MenuItemPaletteValve";
		public const string MenuItemPalettePressureReducingValve = "MenuItemPalettePressureReducingValve";
		public const string PalettePressureSustainingValve = "PalettePressureSustainingValve";
		public const string MenuItemPalettePressureSustainingValve = "MenuItemPalettePressureSustainingValve";
		public const string PalettePressureBreakerValve = "PalettePressureBreakerValve";
		public const string MenuItemPalettePressureBreakerValve = "MenuItemPalettePressureBreakerValve";	
		public const string PaletteGeneralPurposeValve = "PaletteGeneralPurposeValve";
		public const string MenuItemPaletteGeneralPurposeValve = "MenuItemPaletteGeneralPurposeValve";	
		public const string PaletteThrottleControlValve = "PaletteThrottleControlValve";
		public const string MenuItemPaletteThrottleControlValve = "MenuItemPaletteThrottleControlValve";	
		public const string PaletteFlowControlValve = "PaletteFlowControlValve";
		public const string MenuItemPaletteFlowControlValve = "MenuItemPaletteFlowControlValve";	
		public const string PaletteIsolationValve = "PaletteIsolationValve";
		public const string MenuItemPaletteIsolationValve = "MenuItemPaletteIsolationValve";	
		public const string PalettePumpStation = "PalettePumpStation";
		public const string MenuItemPalettePumpStation = "MenuItemPalettePumpStation";	
		public const string PaletteSpotElevation = "PaletteSpotElevation";
		public const string MenuItemPaletteSpotElevation = "MenuItemPaletteSpotElevation";	
		/// <summary>
		/// These are prefix entries for the pressure elements above, each being the palette name
		/// with Prefix appended, in roughly the order the palette entries appear. TapNode,
		/// PropertyConnection and LID keep theirs beside their pairs. HydraulicControlValves,
		/// FireFlowNode, Flushing and VariableSpeedPumpBatteryShort have none.
		/// </summary>
		public const string PalettePressurePipePrefix = "PalettePressurePipePrefix";
		public const string PalettePressureJunctionPrefix = "PalettePressureJunctionPrefix";
		public const string PaletteCustomerNodePrefix = "PaletteCustomerNodePrefix";
        public const string PaletteScadaElementPrefix = "PaletteScadaElementPrefix";
		public const string PaletteReservoirPrefix = "PaletteReservoirPrefix";
		public const string PaletteHeadwallPrefix = "PaletteHeadwallPrefix";
		public const string PaletteTankPrefix = "PaletteTankPrefix";
		public const string PalettePumpPrefix = "PalettePumpPrefix";
		public const string PaletteVariableSpeedPumpBatteryPrefix = "PaletteVariableSpeedPumpBatteryPrefix";
		public const string PaletteHydrantPrefix = "PaletteHydrantPrefix";
		public const string PaletteSpotElevationPrefix = "PaletteSpotElevationPrefix";
		public const string PalettePressureReducingValvePrefix = "PalettePressureReducingValvePrefix";
		public const string PalettePressureSustainingValvePrefix = "PalettePressureSustainingValvePrefix";
		public const string PalettePressureBreakerValvePrefix = "PalettePressureBreakerValvePrefix";
		public const string PaletteGeneralPurposeValvePrefix = "PaletteGeneralPurposeValvePrefix";
		public const string PaletteThrottleControlValvePrefix = "PaletteThrottleControlValvePrefix";
		public const string PaletteFlowControlValvePrefix = "PaletteFlowControlValvePrefix";
		public const string PaletteIsolationValvePrefix = "PaletteIsolationValvePrefix";
		public const string PalettePumpStationPrefix = "PalettePumpStationPrefix";
		
		/// <summary>
		/// Turbine through SurgeTank come as eleven palette and menu-item pairs, one per
		/// blank-line-separated group. Their prefix entries are collected after the last pair.
		/// </summary>
		public const string PaletteTurbine = "PaletteTurbine";
		public const string MenuItemPaletteTurbine = "MenuItemPaletteTurbine";
		
		public const string PalettePeriodic = "PalettePeriodic";
		public const string MenuItemPalettePeriodic = "MenuItemPalettePeriodic";
		
		public const string PaletteAirValve = "PaletteAirValve";
		public const string MenuItemPaletteAirValve = "MenuItemPaletteAirValve";
		
		public const string PaletteHydropneumaticTank = "PaletteHydropneumaticTank";
		public const string MenuItemPaletteHydropneumaticTank = "MenuItemPaletteHydropneumaticTank";
		
		public const string  PaletteSavSrv = "PaletteSavSrv";
		public const string MenuItemPaletteSavSrv = "MenuItemPaletteSavSrv";
		
		public const string PaletteHammerCheckValve = "PaletteHammerCheckValve";
		public const string MenuItemPaletteHammerCheckValve = "MenuItemPaletteHammerCheckValve";
		
		public const string PaletteRuptureDisk = "PaletteRuptureDisk";
		public const string MenuItemPaletteRuptureDisk = "MenuItemPaletteRuptureDisk";
		
		public const string PaletteDischargeToAtmosphere = "PaletteDischargeToAtmosphere";
		public const string MenuItemPaletteDischargeToAtmosphere = "MenuItemPaletteDischargeToAtmosphere";
		
		public const string PaletteOrificeBetweenPipes = "PaletteOrificeBetweenPipes";
		public const string MenuItemPaletteOrificeBetweenPipes = "MenuItemPaletteOrificeBetweenPipes";
		
		public const string PaletteValveWithLinearAreaChange = "PaletteValveWithLinearAreaChange";
		public const string MenuItemPaletteValveWithLinearAreaChange = "MenuItemPaletteValveWithLinearAreaChange";
		
		public const string PaletteSurgeTank = "PaletteSurgeTank";
		public const string MenuItemPaletteSurgeTank = "MenuItemPaletteSurgeTank";
		
		/// <summary>
		/// There is one prefix for each of the eleven pairs above, in the same order, from Turbine
		/// to SurgeTank.
		/// </summary>
		public const string PaletteTurbinePrefix = "PaletteTurbinePrefix";
		public const string PalettePeriodicPrefix ="PalettePeriodicPrefix";
		public const string PaletteAirValvePrefix = "PaletteAirValvePrefix";
		public const string PaletteHydropneumaticTankPrefix = "PaletteHydropneumaticTankPrefix";
		public const string PaletteSavSrvPrefix = "PaletteSavSrvPrefix";
		public const string PaletteHammerCheckValvePrefix = "PaletteHammerCheckValvePrefix";
		public const string PaletteRuptureDiskPrefix = "PaletteRuptureDiskPrefix";
		public const string PaletteDischargeToAtmospherePrefix = "PaletteDischargeToAtmospherePrefix";
		public const string PaletteOrificeBetweenPipesPrefix = "PaletteOrificeBetweenPipesPrefix";
		public const string PaletteValveWithLinearAreaChangePrefix = "PaletteValveWithLinearAreaChangePrefix";
		public const string PaletteSurgeTankPrefix = "PaletteSurgeTankPrefix";

        /// <summary>
        /// This general layout entry is separate from the three per-family layout entries near the
        /// top of the struct.
        /// </summary>
        public const string PaletteLayout = "PaletteLayout";

        /// <summary>
        /// From Conduit to JunctionChamber, each of the thirteen elements has a triplet ordered
        /// palette, prefix, menu item. New entries in this run should keep that order.
        /// </summary>
        public const string PaletteConduit = "PaletteConduit";
        public const string PaletteConduitPrefix = "PaletteConduitPrefix";
        public const string MenuItemPaletteConduit = "MenuItemPaletteConduit";

        public const string PaletteChannel = "PaletteChannel";
        public const string PaletteChannelPrefix = "PaletteChannelPrefix";
        public const string MenuItemPaletteChannel = "MenuItemPaletteChannel";

        public const string PaletteGutter = "PaletteGutter";
        public const string PaletteGutterPrefix = "PaletteGutterPrefix";
        public const string MenuItemPaletteGutter = "MenuItemPaletteGutter";

        public const string PaletteLateralLink = "PaletteLateralLink";
        public const string PaletteLateralLinkPrefix = "PaletteLateralLinkPrefix";
        public const string MenuItemPaletteLateralLink = "MenuItemPaletteLateralLink";

        public const string PaletteCatchBasin = "PaletteCatchBasin";
        public const string PaletteCatchBasinPrefix = "PaletteCatchBasinPrefix";
        public const string MenuItemPaletteCatchBasin = "MenuItemPaletteCatchBasin";

        public const string PaletteManhole = "PaletteManhole";
        public const string PaletteManholePrefix = "PaletteManholePrefix";
        public const string MenuItemPaletteManhole = "MenuItemPaletteManhole";

        public const string PaletteCrossSectionNode = "PaletteCrossSectionNode";
        public const string PaletteCrossSectionNodePrefix = "PaletteCrossSectionNodePrefix";
        public const string MenuItemPaletteCrossSectionNode = "MenuItemPaletteCrossSectionNode";

        public const string PalettePondOutletStructure = "PalettePondOutletStructure";
        public const string PalettePondOutletStructurePrefix = "PalettePondOutletStructurePrefix";
        public const string MenuItemPalettePondOutletStructure = "MenuItemPalettePondOutletStructure";

        public const string PaletteOutfall = "PaletteOutfall";
        public const string PaletteOutfallPrefix = "PaletteOutfallPrefix";
        public const string MenuItemPaletteOutfall = "MenuItemPaletteOutfall";

        public const string PaletteWetWell = "PaletteWetWell";
        public const string PaletteWetWellPrefix = "PaletteWetWellPrefix";
        public const string MenuItemPaletteWetWell = "MenuItemPaletteWetWell";

        public const string PaletteCatchment = "PaletteCatchment";
        public const string PaletteCatchmentPrefix = "PaletteCatchmentPrefix";
        public const string MenuItemPaletteCatchment = "MenuItemPaletteCatchment";

        public const string PalettePond = "PalettePond";
        public const string PalettePondPrefix = "PalettePondPrefix";
        public const string MenuItemPalettePond = "MenuItemPalettePond";

        public const string PaletteJunctionChamber = "PaletteJunctionChamber";
        public const string PaletteJunctionChamberPrefix = "PaletteJunctionChamberPrefix";
        public const string MenuItemPaletteJunctionChamber = "MenuItemPaletteJunctionChamber";

        /// <summary>
        /// These view commands for zooming and panning carry no Palette or MenuItem part in either
        /// name or value, unlike the rest of the struct.
        /// </summary>
        public const string ViewZoomExtents = "ViewZoomExtents";
        public const string ViewZoomIn = "ViewZoomIn";
        public const string ViewZoomOut = "ViewZoomOut";
        public const string ViewZoomRealtime = "ViewZoomRealtime";
        public const string ViewZoomWindow = "ViewZoomWindow";
        public const string ViewPan = "ViewPan";

        /// <summary>
        /// The two pond-route palette entries share one prefix entry and have no menu item.
        /// </summary>
        public const string PalettePondRoute = "PalettePondRoute";
        public const string PalettePondRoute2 = "PalettePondRoute2";
        public const string PalettePondRoutePrefix = "PalettePondRoutePrefix";

        /// <summary>
        /// The gas regulation valve triplet is ordered palette, menu item, prefix, as in the
        /// utility triplets below.
        /// </summary>
        public const string PaletteGasRegulationValve = "PaletteGasRegulationValve";
		public const string MenuItemPaletteGasRegulationValve = "MenuItemPaletteGasRegulationValve";	
		public const string PaletteGasRegulationValvePrefix = "PaletteGasRegulationValvePrefix";

        /// <summary>
        /// Compressor has a palette and a prefix entry but no menu item.
        /// </summary>
        public const string PaletteCompressor = "PaletteCompressor";
        public const string PaletteCompressorPrefix = "PaletteCompressorPrefix";

        /// <summary>
        /// There are eight utility segment triplets, ordered palette, menu item, prefix. Their
        /// menu-item names and values drop the Palette part, as MenuItemGasSegment does rather than
        /// MenuItemPaletteGasSegment.
        /// </summary>
        public const string PaletteCommunicationSegment = "PaletteCommunicationSegment";
        public const string MenuItemCommunicationSegment = "MenuItemCommunicationSegment";
        public const string PaletteCommunicationSegmentPrefix = "PaletteCommunicationSegmentPrefix";

        public const string PaletteGasSegment = "PaletteGasSegment";
        public const string MenuItemGasSegment = "MenuItemGasSegment";
        public const string PaletteGasSegmentPrefix = "PaletteGasSegmentPrefix";

        public const string PaletteElectricalSegment = "PaletteElectricalSegment";
        public const string MenuItemElectricalSegment = "MenuItemElectricalSegment";
        public const string PaletteElectricalSegmentPrefix = "PaletteElectricalSegmentPrefix";

        public const string PaletteThermalSegment = "PaletteThermalSegment";
        public const string MenuItemThermalSegment = "MenuItemThermalSegment";
        public const string PaletteThermalSegmentPrefix = "PaletteThermalSegmentPrefix";

        public const string PaletteGenericUtilitySegment = "PaletteGenericUtilitySegment";
        public const string MenuItemGenericUtilitySegment = "MenuItemGenericUtilitySegment";
        public const string PaletteGenericUtilitySegmentPrefix = "PaletteGenericUtilitySegmentPrefix";

		public const string PalettePOLSegment = "PalettePOLSegment";
		public const string MenuItemPOLSegment = "MenuItemPOLSegment";
		public const string PalettePOLSegmentPrefix = "PalettePOLSegmentPrefix";

        public const string PaletteWaterSegment = "PaletteWaterSegment";
        public const string MenuItemWaterSegment = "MenuItemWaterSegment";
        public const string PaletteWaterSegmentPrefix = "PaletteWaterSegmentPrefix";

        public const string PaletteWasteWaterSegment = "PaletteWasteWaterSegment";
        public const string MenuItemWasteWaterSegment = "MenuItemWasteWaterSegment";
        public const string PaletteWasteWaterSegmentPrefix = "PaletteWasteWaterSegmentPrefix";

		/// <summary>
		/// The node triplets mirror the segment ones, with the same eight kinds in the same order
		/// and the same shortened menu-item form.
		/// </summary>
		public const string PaletteCommunicationNode = "PaletteCommunicationNode";
		public const string MenuItemCommunicationNode = "MenuItemCommunicationNode";
		public const string PaletteCommunicationNodePrefix = "PaletteCommunicationNodePrefix";

		public const string PaletteGasNode = "PaletteGasNode";
		public const string MenuItemGasNode = "MenuItemGasNode";
		public const string PaletteGasNodePrefix = "PaletteGasNodePrefix";

		public const string PaletteElectricalNode = "PaletteElectricalNode";
		public const string MenuItemElectricalNode = "MenuItemElectricalNode";
		public const string PaletteElectricalNodePrefix = "PaletteElectricalNodePrefix";

		public const string PaletteThermalNode = "PaletteThermalNode";
		public const string MenuItemThermalNode = "MenuItemThermalNode";
		public const string PaletteThermalNodePrefix = "PaletteThermalNodePrefix";

		public const string PaletteGenericUtilityNode = "PaletteGenericUtilityNode";
		public const string MenuItemGenericUtilityNode = "MenuItemGenericUtilityNode";
		public const string PaletteGenericUtilityNodePrefix = "PaletteGenericUtilityNodePrefix";

		public const string PalettePOLNode = "PalettePOLNode";
		public const string MenuItemPOLNode = "MenuItemPOLNode";
		public const string PalettePOLNodePrefix = "PalettePOLNodePrefix";

		public const string PaletteWaterNode = "PaletteWaterNode";
		public const string MenuItemWaterNode = "MenuItemWaterNode";
		public const string PaletteWaterNodePrefix = "PaletteWaterNodePrefix";

		public const string PaletteWasteWaterNode = "PaletteWasteWaterNode";
		public const string MenuItemWasteWaterNode = "MenuItemWasteWaterNode";
		public const string PaletteWasteWaterNodePrefix = "PaletteWasteWaterNodePrefix";

		/// <summary>
		/// ConflictNode has a node triplet with no segment counterpart.
		/// </summary>
		public const string PaletteConflictNode = "PaletteConflictNode";
		public const string MenuItemConflictNode = "MenuItemConflictNode";
		public const string PaletteConflictNodePrefix = "PaletteConflictNodePrefix";

        /// <summary>
        /// The storm water node and segment triplets list the prefix first, then the palette entry
        /// and the menu item.
        /// </summary>
        public const string PaletteStormWaterNodePrefix = "PaletteStormWaterNodePrefix";
        public const string PaletteStormWaterNode = "PaletteStormWaterNode";
        public const string MenuItemStormWaterNode = "MenuItemStormWaterNode";

        public const string PaletteStormWaterSegmentPrefix = "PaletteStormWaterSegmentPrefix";
        public const string PaletteStormWaterSegment = "PaletteStormWaterSegment";
        public const string MenuItemStormWaterSegment = "MenuItemStormWaterSegment";

        /// <summary>
        /// The reference domain element has a prefix and a palette entry, with the prefix first,
        /// and no menu item.
        /// </summary>
        public const string PaletteReferenceDomainElementPrefix = "PaletteReferenceDomainElementPrefix";
        public const string PaletteReferenceDomainElement = "PaletteReferenceDomainElement";
    }
}
