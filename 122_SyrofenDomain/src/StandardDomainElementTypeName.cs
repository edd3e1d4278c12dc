/*
 * Holds the shared element type name strings and converts a numeric domain element type ID into
 * one of them. GetStandardDomainElementTypeName switches on the raw int, with each
 * DomainElementType member cast to int as a case label, so any int can be passed and nothing is
 * checked first. The constants carry no state. Callers compare names against them, so the string
 * value, not the constant's identifier, is what has to stay stable. An ID without a case comes
 * back as an empty string rather than raising an error.
 */
using System;

namespace Syrofen.Domain
{
	/// <summary>
	/// Standard domain element type strings that are used across many different products
	/// </summary>
	public struct StandardDomainElementTypeName
	{
		/// <summary>
		/// Each value is the text that callers see and compare. Several values differ from their
		/// identifiers, so code that matches names should use the constant rather than retype the
		/// identifier.
		/// </summary>
		public const string Manhole                   = "Manhole";
		/// <summary>
		/// The value is "CatchBasin" with a capital B, while the identifier spells Catchbasin.
		/// String comparison is case-sensitive, so the two spellings are not interchangeable.
		/// </summary>
		public const string Catchbasin                = "CatchBasin";
		public const string Conduit                   = "Conduit";
		public const string Channel                   = "Channel";
		public const string Outfall                   = "Outfall";
		public const string Catchment                 = "Catchment";
		/// <summary>
		/// The value is "Grid2D", not "Grid". The lookup returns it for DomainElementType.Grid.
		/// </summary>
		public const string Grid                      = "Grid2D";
		public const string SurfacePolygon            = "SurfacePolygon";
		/// <summary>
		/// The value is "SurfaceLine", which differs from SurfaceProfilePolyline's value below.
		/// </summary>
		public const string SurfacePolyline           = "SurfaceLine";
		public const string SurfaceProfilePolyline    = "SurfaceProfilePolyline";
		public const string BoundaryLine2D            = "BoundaryLine2D";
		public const string BoundaryPoint2D           = "BoundaryPoint2D";
		public const string SurfacePoint              = "SurfacePoint";
		public const string Pond                      = "Pond";
		public const string PondOutletStructure       = "PondOutletStructure";
		public const string CrossSectionNode          = "CrossSectionNode";
		public const string GutterLink                = "GutterLink";
		public const string Pump                      = "Pump";
		public const string WetWell                   = "WetWell";
		public const string PressureJunction          = "PressureJunction";
		public const string PressurePipe              = "PressurePipe";
		public const string JunctionChamber           = "JunctionChamber";
		/// <summary>
		/// The lookup returns Node for two IDs, BaseNodeElementManager and GenericNode, so a "Node"
		/// result cannot be mapped back to a single ID.
		/// </summary>
		public const string Node                      = "Node";
		public const string Link                      = "Link";
		public const string Headwall                  = "Headwall";
		public const string LID                       = "LID";
		public const string ScadaElement              = "ScadaElement";
		public const string LateralLink               = "LateralLink";
        public const string TapNode                   = "TapNode";
        public const string PropertyConnection        = "PropertyConnection";

		#region Skelebrated hydraulic element type strings
		/// <summary>
		/// The lookup returns this constant for BaseIdahoNodeElementManager. BaseIdahoNode further
		/// down holds the separate string "BaseIdahoNode", so comparing the two gives false.
		/// </summary>
		public const string IdahoBaseNode              = "IdahoBaseNode";
		public const string IdahoTank                  = "IdahoTank";
		/// <summary>
		/// The value ends in "Manager", unlike the identifier, and matches the name of the enum
		/// member it is returned for.
		/// </summary>
		public const string IdahoFireFlowNode          = "IdahoFireFlowNodeManager";
		public const string IdahoHydrant               = "IdahoHydrant";
		public const string IdahoJunction              = "IdahoJunction";
		public const string IdahoReservoir             = "IdahoReservoir";
		public const string BaseValve                  = "BaseValve";
		public const string BasePump                   = "BasePump";
		public const string FCV                        = "FCV";
		public const string TCV                        = "TCV";
		public const string GPV                        = "GPV";
		public const string PRV                        = "PRV";
		public const string PSV                        = "PSV";
		public const string PBV                        = "PBV";
		/// <summary>
		/// The string "PumpStation" is also the value of
		/// StandardSupportElementTypeName.PumpStation, so a bare name cannot tell a domain element
		/// type from a support element type.
		/// </summary>
		public const string PumpStation                = "PumpStation";
		public const string StandardPump               = "StandardPump";
		public const string IdahoPipe                  = "IdahoPipe";
		public const string BaseIdahoNode              = "BaseIdahoNode";
		public const string IdahoDemandNode            = "IdahoDemandNode";
		public const string IdahoSpotElevation         = "IdahoSpotElevation";
		public const string PressureIsolationValve     = "PressureIsolationValve";
		public const string VariableSpeedPumpBattery   = "VariableSpeedPumpBattery";
		public const string IdahoPumpStation           = "IdahoPumpStation";
		#endregion

		#region Water Surge Protection Hydraulic Element Type Strings
		public const string AirValve                   = "AirValve";
		public const string HydropneumaticTank         = "HydropneumaticTank";
		public const string SavSrv                     = "SavSrv";
		public const string Turbine                    = "Turbine";
		public const string BaseOrifice                = "BaseOrifice";
		public const string DischargeToAtmosphere      = "DischargeToAtmosphere";
		public const string RuptureDisk                = "RuptureDisk";
		public const string ValveWithLinearAreaChange  = "ValveWithLinearAreaChange";
		public const string OrificeBetweenTwoPipes     = "OrificeBetweenTwoPipes";
		public const string CheckValve                 = "CheckValve";
		public const string SurgeTank                  = "SurgeTank";
		#endregion

		#region Stormwater Element Type Strings
		public const string PeriodicHeadFlow           = "PeriodicHeadFlow";
		
		#endregion
	
		#region PondPack Element Type Strings
		public const string PondRoute                  = "PondRoute";
		
		#endregion

		#region Gas elements and relevant nodes
		public const string CustomerNode               = "CustomerNode";
		public const string GasDemandNode              = "GasDemandNode";
		public const string GasNode                    = "GasNode";
		public const string GasPipe                    = "GasPipe";
		public const string GasIsolationValve          = "GasIsolationValve";
		public const string Compressor                 = "Compressor";
		public const string GasRegulatingValve         = "GasRegulatingValve";
		#endregion
		
		#region Utility Nodes and Segments
        public const string ConflictNode               = "ConflictNode";
        public const string CommunicationNode          = "CommunicationNode";
        public const string ElectricalNode             = "ElectricalNode";
        public const string POLNode                    = "POLNode";
        public const string ThermalNode                = "ThermalNode";
        public const string WasteWaterNode             = "WasteWaterNode";
        public const string WaterNode                  = "WaterNode";
        /// <summary>
        /// The two generic utility constants hold "GenericNodeAsset" and "GenericSegmentAsset", not
        /// their identifiers.
        /// </summary>
        public const string GenericUtilityNode         = "GenericNodeAsset";

        public const string CommunicationSegment       = "CommunicationSegment";
        public const string ElectricalSegment          = "ElectricalSegment";
        public const string POLSegment                 = "POLSegment";
        public const string ThermalSegment             = "ThermalSegment";
        public const string WasteWaterSegment          = "WasteWaterSegment";
        public const string WaterSegment               = "WaterSegment";
        public const string GasSegment                 = "GasSegment";
        public const string GenericUtilitySegment      = "GenericSegmentAsset";

		public const string StormWaterNode             = "StormWaterNode";
		public const string StormWaterSegment          = "StormWaterSegment";
		#endregion
		 
		public const string ReferenceElement           = "ReferenceElement";

		/// <summary>
		/// Given an integer representing a DomainElementTypeID in the DomainDataSet,
		/// returns the name representing the same element type.
		/// </summary>
		/// <param name="DomainElementTypeID">An int from the DomainDataSet indicating a 
		/// an element type, such as 1 for manhole, etc.
		/// </param>
		/// <returns>Type Name for the the element type, such as 
		/// StandardDomainElementTypeName.Manhole
		/// </returns>
		public static string GetStandardDomainElementTypeName( int DomainElementTypeID ) {
			// C# rejects two case labels with the same constant value, so a new enum member whose
			// underlying value equals an existing case cannot be added as a separate case.
			// Example: passing (int)DomainElementType.ManholeElementManager returns "Manhole".
			switch( DomainElementTypeID ) {
				case (int) DomainElementType.ManholeElementManager:
					return Manhole;
				case (int) DomainElementType.CatchBasinElementManager:
					return Catchbasin;
				case (int) DomainElementType.ConduitElementManager:
					return Conduit;
				case (int) DomainElementType.ChannelElementManager:
					return Channel;
				case (int) DomainElementType.OutfallElementManager:
					return Outfall;
                case (int) DomainElementType.CatchmentElementManager:
					return Catchment;
				case (int) DomainElementType.PondElementManager:
					return Pond;
				case (int) DomainElementType.PondOutletStructureElementManager:
					return PondOutletStructure;
				case (int) DomainElementType.CrossSectionNodeElementManager:
					return CrossSectionNode;
				case (int) DomainElementType.GutterLinkElementManager:
					return GutterLink;
				case (int) DomainElementType.PumpElementManager:
					return Pump;
				case (int) DomainElementType.WetWellElementManager:
					return WetWell;
				case (int) DomainElementType.PressureJunctionElementManager:
					return PressureJunction;
				case (int) DomainElementType.PressurePipeElementManager:
					return PressurePipe;
				case (int) DomainElementType.JunctionChamberElementManager:
					return JunctionChamber;
				// Stacked labels: both IDs fall through to the same return and give "Node".
				case (int) DomainElementType.BaseNodeElementManager:
				case (int) DomainElementType.GenericNode:
					return Node;
				case (int) DomainElementType.BaseLinkElementManager:
					return Link;
				case (int) DomainElementType.ScadaElementManager:
					return ScadaElement;
				case (int) DomainElementType.LateralLinkElementManager:
					return LateralLink;
                case (int) DomainElementType.TapNodeElementManager:
                    return TapNode;
                case (int) DomainElementType.PropertyConnectionElementManager:
                    return PropertyConnection;

				#region Skelebrated hydraulic element type strings
				// Returns IdahoBaseNode, not BaseIdahoNode, even though the enum member's name
				// reads like the latter.
				case (int) DomainElementType.BaseIdahoNodeElementManager:	
					return IdahoBaseNode;
				case (int) DomainElementType.IdahoTankElementManager:
					return IdahoTank;
				case (int) DomainElementType.IdahoFireFlowNodeManager:
					return IdahoFireFlowNode;
				case (int) DomainElementType.IdahoHydrantElementManager:
					return IdahoHydrant;
				case (int) DomainElementType.IdahoJunctionElementManager:
					return IdahoJunction;
				case (int) DomainElementType.IdahoReservoirElementManager:
					return IdahoReservoir;
				case (int) DomainElementType.BaseValveElementManager:
					return BaseValve;
				case (int) DomainElementType.BasePump:
					return BasePump;
				case (int) DomainElementType.FCVElementManager:
					return FCV;
				case (int) DomainElementType.TCVElementManager:
					return TCV;
				case (int) DomainElementType.GPVElementManager:
					return GPV;
				case (int) DomainElementType.PRVElementManager:
					return PRV;
				case (int) DomainElementType.PSVElementManager:
					return PSV;
				case (int) DomainElementType.PBVElementManager:
					return PBV;
				case (int) DomainElementType.PumpStationElementManager:
					return PumpStation;
				case (int) DomainElementType.StandardPumpElementManager:
					return StandardPump;
				case (int) DomainElementType.IdahoPipeElementManager:
					return IdahoPipe;
				case (int) DomainElementType.IdahoSpotElevationElementManager:
					return IdahoSpotElevation;
				case (int) DomainElementType.PressureIsolationValveElementManager:
					return PressureIsolationValve;
				case (int) DomainElementType.VariableSpeedPumpBatteryElementManager:
					return VariableSpeedPumpBattery;
				// CustomerNode is matched in this group although its constant is declared with the
				// gas elements. A case's position in the switch has no effect on which ID it
				// matches.
				case (int) DomainElementType.CustomerNodeElementManager:
					return CustomerNode;
				case (int) DomainElementType.IdahoPumpStation:
					return IdahoPumpStation;
				#endregion

				#region Stormwater hydraulic element type strings
				// This return and the next use the literals "SurfaceStructure" and "GravityNode",
				// which have no matching constant in this struct, so callers cannot compare the
				// result against a named field.
				case (int) DomainElementType.GravitySurfaceStructureElementManager:
					return "SurfaceStructure";		
				// ArchCulvert and PipeCulvert both fall through to "GravityNode", so the result
				// does not say which culvert kind was passed.
				case (int) DomainElementType.ArchCulvert:
				case (int) DomainElementType.PipeCulvert:
					return "GravityNode";

				#region Skelebrated Water Surge Protection element type strings
				case (int) DomainElementType.TurbineElementManager:
					return Turbine;
				case (int) DomainElementType.AirValveElementManager:
					return AirValve;
				case (int) DomainElementType.HydropneumaticTankElementManager:
					return HydropneumaticTank;
				case (int) DomainElementType.SavSrvElementManager:
					return SavSrv;
				case (int) DomainElementType.BaseOrifice:
					return BaseOrifice;
				case (int) DomainElementType.DischargeToAtmosphere:
					return DischargeToAtmosphere;
				case (int) DomainElementType.RuptureDisk:
					return RuptureDisk;
				case (int) DomainElementType.OrificeBetweenTwoPipes:
					return OrificeBetweenTwoPipes;
				case (int) DomainElementType.SurgeTank:
					return SurgeTank;
				case (int) DomainElementType.CheckValve:
					return CheckValve;
				case (int) DomainElementType.ValveWithLinearAreaChange:
					return ValveWithLinearAreaChange;
				#endregion
				case (int) DomainElementType.PeriodicHeadFlow:
					return PeriodicHeadFlow;
				#endregion

				#region PondPack Element Type Strings
				case (int) DomainElementType.PondRouteElementManager:
					return PondRoute;
				#endregion

				#region InfoWorks Element Type Strings
				case (int) DomainElementType.Headwall:
					return Headwall;
				// Grid returns the text "Grid2D". Below, BoundaryConditionLine2D returns
				// BoundaryLine2D, whose text drops the "Condition" part of the enum member's name.
				case (int) DomainElementType.Grid:
					return Grid;				
				case (int) DomainElementType.SurfacePoint:
					return SurfacePoint;
				case (int) DomainElementType.SurfacePolygon:
					return SurfacePolygon;
				case (int) DomainElementType.SurfacePolyline:
					return SurfacePolyline;
				case (int) DomainElementType.BoundaryConditionLine2D:
					return BoundaryLine2D;
				case (int) DomainElementType.BoundaryPoint2D:
					return BoundaryPoint2D;
				case (int) DomainElementType.SurfaceProfilePolyline:
					return SurfaceProfilePolyline;
				#endregion

				#region Natural Gas Element Type Strings
				case (int) DomainElementType.Compressor:
					return Compressor;
                // GasIsolationValve returns the GasIsolationValve constant rather than the PRV
                // name, so the two IDs yield different names.
                case (int) DomainElementType.GasIsolationValve:
					return GasIsolationValve;
				case (int) DomainElementType.GasRegulatingValve:
					return GasRegulatingValve;
				case (int) DomainElementType.GasPipe:
					return GasPipe;
				case (int) DomainElementType.GasDemandNode:
					return GasDemandNode;
				case (int) DomainElementType.GasNode:
					return GasNode;
                #endregion

				#region Low Impact Development Element Type Strings
				case (int) DomainElementType.LIDElementManager:
					return LID;
				#endregion

				#region Utility Element Type Strings
				// Qualifying with the struct name gives the same constant as the bare names used
				// in earlier cases, because the method is inside the struct.
				case (int) DomainElementType.ConflictNode:
                    return StandardDomainElementTypeName.ConflictNode;
                case (int) DomainElementType.CommunicationNode:
                    return StandardDomainElementTypeName.CommunicationNode;
                case (int) DomainElementType.ElectricalNode:
                    return StandardDomainElementTypeName.ElectricalNode;
                case (int) DomainElementType.POLNode:
                    return StandardDomainElementTypeName.POLNode;
                case (int) DomainElementType.ThermalNode:
                    return StandardDomainElementTypeName.ThermalNode;
                case (int) DomainElementType.WasteWaterNode:
                    return StandardDomainElementTypeName.WasteWaterNode;
                case (int) DomainElementType.WaterNode:
                    return StandardDomainElementTypeName.WaterNode;
                case (int) DomainElementType.GenericUtilityNode:
                    return StandardDomainElementTypeName.GenericUtilityNode;
                                                    
                case (int) DomainElementType.CommunicationSegment:
                    return StandardDomainElementTypeName.CommunicationSegment;
                case (int) DomainElementType.ElectricalSegment:
                    return StandardDomainElementTypeName.ElectricalSegment;
                case (int) DomainElementType.POLSegment:
                    return StandardDomainElementTypeName.POLSegment;
                case (int) DomainElementType.ThermalSegment:
                    return StandardDomainElementTypeName.ThermalSegment;
                case (int) DomainElementType.WasteWaterSegment:
                    return StandardDomainElementTypeName.WasteWaterSegment;
                case (int) DomainElementType.WaterSegment:
                    return StandardDomainElementTypeName.WaterSegment;
                case (int) DomainElementType.GasSegment:
                    return StandardDomainElementTypeName.GasSegment;
                case (int) DomainElementType.GenericUtilitySegment:
                    return StandardDomainElementTypeName.GenericUtilitySegment;

                case (int) DomainElementType.StormWaterNode:
					return StandardDomainElementTypeName.StormWaterNode;
				case (int) DomainElementType.StormWaterSegment:
					return StandardDomainElementTypeName.StormWaterSegment;
				#endregion

				case (int) DomainElementType.ReferenceElement:
					return StandardDomainElementTypeName.ReferenceElement;

				// Any unmatched ID returns an empty string. That includes negative numbers and
				// enum members that have no case. No exception is thrown and null is never
				// returned, so callers must test for "". StandardSupportElementTypeName returns
				// descriptive text on a miss instead, so the two lookups signal failure
				// differently.
				default:
                    return "";
			}  // switch
		}
	}
}
