/*
 * Holds a fixed catalogue of public string constants whose values are exactly their own
 * identifiers, so other code can name fields through checked member names instead of typed
 * literals. Most keys join segments with underscores: a group prefix such as Physical or
 * CnAreaList, then a member name. Bare group keys and keys ending in Count sit beside many of the
 * list groups. The struct has no instance fields, methods or shared state, so nothing here depends
 * on call order. Because every member is const, its text is copied into calling code at compile
 * time, and callers built earlier keep the old text until they are rebuilt.
 */
#region Using Directives


#endregion

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	///<summary>
	/// This struct lists all field names available for the Standard Field Name data dictionaries. 
	///</summary>
	public struct GarvivikStandardFieldName
	{
        /// <summary>
        /// Every value matches its identifier character for character. Since the compiler keeps
        /// identifiers unique, the values are also unique under ordinal comparison. A new constant
        /// with a different identifier but the same text as an existing value would still compile,
        /// and code telling keys apart by value could then no longer separate them. Const members
        /// such as FixedLoadType_FixedLoad can also serve as switch case labels or attribute
        /// arguments, which plain static fields cannot.
        /// </summary>
        public const string FixedLoadType_FixedLoad = "FixedLoadType_FixedLoad"; 
        /// <summary>
        /// HydrographLoadListCount ends in Count like the list counts further down, yet no
        /// HydrographLoadList key exists in this struct. The list it counts is named only by
        /// whatever code reads this key.
        /// </summary>
        public const string HydrographLoadListCount = "HydrographLoadListCount"; 
        /// <summary>
        /// InflowType and InflowList have no matching InflowListCount key, unlike most list groups
        /// here. Any pairing of these two keys with others lives in the code that reads them, not
        /// in the strings.
        /// </summary>
        public const string InflowType = "InflowType"; 
        public const string InflowList = "InflowList"; 
        /// <summary>
        /// Many element kinds share the Physical_ prefix. Node elevations here sit beside link,
        /// outfall, wet well and gutter keys later in the struct. A prefix search on Physical_
        /// therefore returns keys from all of those groups: Physical_GroundElevation,
        /// Physical_LinkUpstreamInvert and Physical_WetWellInvertElevation all match.
        /// </summary>
        public const string Physical_GroundElevation = "Physical_GroundElevation"; 
        public const string Physical_IsBolted = "Physical_IsBolted"; 
        /// <summary>
        /// BoxStructureType_Width, BoxStructureType_Length and CircularStructureType_Diameter are
        /// the only keys under their prefixes. StructureShapeType is separate text, and no string
        /// links it to either group. Any rule that reads one group or the other depending on
        /// StructureShapeType belongs to the code that uses these keys.
        /// </summary>
        public const string BoxStructureType_Width = "BoxStructureType_Width"; 
        public const string BoxStructureType_Length = "BoxStructureType_Length"; 
        public const string CircularStructureType_Diameter = "CircularStructureType_Diameter"; 
        public const string StructureShapeType = "StructureShapeType"; 
        /// <summary>
        /// SurfaceConstantAreaType_SurfaceConstantArea stands alone under its prefix. The bare
        /// SurfaceStorageType key comes five lines later and shares no text with it beyond the word
        /// Surface.
        /// </summary>
        public const string SurfaceConstantAreaType_SurfaceConstantArea = "SurfaceConstantAreaType_SurfaceConstantArea"; 
        /// <summary>
        /// Shows the full list layout used by many groups below. There is a bare list key,
        /// SurfaceDepthAreaList, and member keys made of the list key plus an underscore and a
        /// member name. The count key is the list key plus Count. Splitting
        /// SurfaceDepthAreaList_Area at its last underscore gives back SurfaceDepthAreaList and
        /// Area.
        /// </summary>
        public const string SurfaceDepthAreaListCount = "SurfaceDepthAreaListCount"; 
        public const string SurfaceDepthAreaList_Depth = "SurfaceDepthAreaList_Depth"; 
        public const string SurfaceDepthAreaList_Area = "SurfaceDepthAreaList_Area"; 
        public const string SurfaceDepthAreaList = "SurfaceDepthAreaList"; 
        public const string SurfaceStorageType = "SurfaceStorageType"; 
        /// <summary>
        /// Physical_RimElevation, Physical_SetRimToGroundElevation and Physical_InvertElevation are
        /// separate strings from Physical_OutfallInvertElevation and
        /// Physical_WetWellInvertElevation further down. An exact lookup on one never returns
        /// another. A Contains test on InvertElevation would return all three.
        /// </summary>
        public const string Physical_RimElevation = "Physical_RimElevation"; 
        public const string Physical_SetRimToGroundElevation = "Physical_SetRimToGroundElevation"; 
        public const string Physical_InvertElevation = "Physical_InvertElevation"; 
        /// <summary>
        /// Three coefficient groups follow, each with its own prefix, then the bare
        /// HeadlossMethodType key. Two of the prefixes end in TypeType, and the values repeat that
        /// text exactly. Code matching on a prefix must use GenericHeadlossTypeType_ and
        /// AbsoluteHeadlossTypeType_ as written, or it finds nothing.
        /// </summary>
        public const string StandardHeadlossType_HeadlossCoefficient = "StandardHeadlossType_HeadlossCoefficient"; 
        public const string GenericHeadlossTypeType_UpstreamCoefficient = "GenericHeadlossTypeType_UpstreamCoefficient"; 
        public const string GenericHeadlossTypeType_DownstreamCoefficient = "GenericHeadlossTypeType_DownstreamCoefficient"; 
        public const string AbsoluteHeadlossTypeType_AbsoluteHeadloss = "AbsoluteHeadlossTypeType_AbsoluteHeadloss"; 
        public const string HeadlossMethodType = "HeadlossMethodType"; 
        /// <summary>
        /// The HMI keys contain no underscore, so splitting one on underscore yields a single
        /// segment. A prefix test on HMIGeometry matches three keys: HMIGeometry,
        /// HMIGeometryScaledLength and HMIGeometryScaledArea. A prefix test on HMITopology matches
        /// the start node, stop node and downstream link keys. HMIActiveTopologyIsActive matches
        /// neither test.
        /// </summary>
        public const string HMIActiveTopologyIsActive = "HMIActiveTopologyIsActive"; 
        public const string HMIGeometry = "HMIGeometry"; 
        /// <summary>
        /// WaterQuality_Treatment and WaterQuality_ApplyTreatment share their prefix with
        /// WaterQuality_CurbLength, which sits much further down. Group membership here rests on
        /// prefix text, never on position in the struct.
        /// </summary>
        public const string WaterQuality_Treatment = "WaterQuality_Treatment"; 
        public const string WaterQuality_ApplyTreatment = "WaterQuality_ApplyTreatment"; 
        /// <summary>
        /// This rating curve list uses ListItem where other groups use List.
        /// HydologicRatingCurveListItemCount is the bare key HydologicRatingCurveListItem plus
        /// Count, and the two member keys add _TotalInletInflow and _InletCapture. The prefix reads
        /// Hydologic, so a prefix test on Hydrologic used for the catchment keys below does not
        /// match these four keys.
        /// </summary>
        public const string HydologicRatingCurveListItemCount = "HydologicRatingCurveListItemCount"; 
        public const string HydologicRatingCurveListItem_TotalInletInflow = "HydologicRatingCurveListItem_TotalInletInflow"; 
        public const string HydologicRatingCurveListItem_InletCapture = "HydologicRatingCurveListItem_InletCapture"; 
        public const string HydologicRatingCurveListItem = "HydologicRatingCurveListItem"; 
        /// <summary>
        /// MaximumCapacityType_MaximumInflow is the only key in this run with a group prefix.
        /// InletType, OutputOptionsType and InletDescription are single-segment keys.
        /// </summary>
        public const string MaximumCapacityType_MaximumInflow = "MaximumCapacityType_MaximumInflow"; 
        public const string InletType = "InletType"; 
        public const string OutputOptionsType = "OutputOptionsType"; 
        /// <summary>
        /// The culvert keys have no underscore and differ only in their last letters. A prefix test
        /// on CulvertK matches CulvertK, CulvertKe and CulvertKr. Only exact comparison tells them
        /// apart. CulvertEquationForm and CulvertKr are listed lower down, away from this run.
        /// </summary>
        public const string CulvertKe = "CulvertKe"; 
        public const string CulvertSlopeCorrection = "CulvertSlopeCorrection"; 
        public const string CulvertY = "CulvertY"; 
        public const string CulvertM = "CulvertM"; 
        public const string CulvertC = "CulvertC"; 
        public const string CulvertK = "CulvertK"; 
        public const string InletDescription = "InletDescription"; 
        /// <summary>
        /// isCulvert begins with a lower-case letter. Under ordinal comparison the text IsCulvert
        /// would not match it, while a case-insensitive comparer would. The same holds for other
        /// lower-case keys and members such as fLossType_fLoss and
        /// Tr55ShallowConcentratedFlowType_isPaved.
        /// </summary>
        public const string isCulvert = "isCulvert"; 
        /// <summary>
        /// ConduitNumberOfBarrels, ConduitSpan and ConduitRise carry no group prefix. The
        /// shape-specific conduit keys that follow are each prefixed by their shape's type name.
        /// </summary>
        public const string ConduitNumberOfBarrels = "ConduitNumberOfBarrels"; 
        public const string ConduitSpan = "ConduitSpan"; 
        public const string ConduitRise = "ConduitRise"; 
        /// <summary>
        /// The generic conduit keys use two prefixes. GenericConduitType_ covers the bank stations
        /// and modifiers. GenericConduitCurve_ covers the three per-row members, with
        /// GenericConduitCurve and GenericConduitCurveCount as the bare and count keys. A prefix
        /// test on GenericConduit returns all nine.
        /// </summary>
        public const string GenericConduitType_LeftBankStation = "GenericConduitType_LeftBankStation"; 
        public const string GenericConduitType_RightBankStation = "GenericConduitType_RightBankStation"; 
        public const string GenericConduitType_StationsModifier = "GenericConduitType_StationsModifier"; 
        public const string GenericConduitType_ElevationsModifier = "GenericConduitType_ElevationsModifier"; 
        public const string GenericConduitCurve_ConduitCurveStation = "GenericConduitCurve_ConduitCurveStation"; 
        public const string GenericConduitCurve_ConduitCurveElevation = "GenericConduitCurve_ConduitCurveElevation"; 
        public const string GenericConduitCurve_ConduitCurveManningsN = "GenericConduitCurve_ConduitCurveManningsN"; 
        public const string GenericConduitCurve = "GenericConduitCurve"; 
        public const string GenericConduitCurveCount = "GenericConduitCurveCount"; 
        /// <summary>
        /// The four TrapezoidalConduitType_ keys use the Trap spelling. TrapizoidalCxType_ keys
        /// further down are different text, so a prefix search for one group never returns the
        /// other.
        /// </summary>
        public const string TrapezoidalConduitType_TrapBaseWidth = "TrapezoidalConduitType_TrapBaseWidth"; 
        public const string TrapezoidalConduitType_TrapDepth = "TrapezoidalConduitType_TrapDepth"; 
        public const string TrapezoidalConduitType_TrapLeftSideSlope = "TrapezoidalConduitType_TrapLeftSideSlope"; 
        public const string TrapezoidalConduitType_TrapRightSideSlope = "TrapezoidalConduitType_TrapRightSideSlope"; 
        /// <summary>
        /// Each shape group here has one or two members. PipeCatalogConduitType_CatalogPipe is not
        /// found by a prefix test on CatalogPipe, because its CatalogPipe text comes after the
        /// underscore. The CatalogPipe_ keys near the outlet structures begin with it instead.
        /// </summary>
        public const string CircularConduitType_CircularDiameter = "CircularConduitType_CircularDiameter"; 
        public const string CircularConduitType_CircularFillDepth = "CircularConduitType_CircularFillDepth"; 
        public const string PipeCatalogConduitType_CatalogPipe = "PipeCatalogConduitType_CatalogPipe"; 
        public const string RectRoundChannelType_RectBottomRadius = "RectRoundChannelType_RectBottomRadius"; 
        public const string RectTriangleChannelType_RectTriangleTriangleHeight = "RectTriangleChannelType_RectTriangleTriangleHeight"; 
        public const string PowerChannelType_PowerExponenet = "PowerChannelType_PowerExponenet"; 
        /// <summary>
        /// ElevationWidthCurve follows the list layout. It has two member keys, ElevationWidthCurve
        /// plus _IrregClosedElevation and _IrregClosedWidth, plus the bare key and
        /// ElevationWidthCurveCount.
        /// </summary>
        public const string ElevationWidthCurve_IrregClosedElevation = "ElevationWidthCurve_IrregClosedElevation"; 
        public const string ElevationWidthCurve_IrregClosedWidth = "ElevationWidthCurve_IrregClosedWidth"; 
        public const string ElevationWidthCurve = "ElevationWidthCurve"; 
        public const string ElevationWidthCurveCount = "ElevationWidthCurveCount"; 
        /// <summary>
        /// ConduitShape is a bare key. No string ties it to the shape groups above; only code
        /// reading the keys can relate them.
        /// </summary>
        public const string ConduitShape = "ConduitShape"; 
        public const string Physical_PercentConduitCapacity = "Physical_PercentConduitCapacity"; 
        /// <summary>
        /// These keys repeat a segment: ConduitPhysical_BankChannelType_ConduitPhysical_ChanMannsN
        /// contains ConduitPhysical twice. Splitting at the first underscore gives ConduitPhysical
        /// and a remainder. Splitting at the last gives
        /// ConduitPhysical_BankChannelType_ConduitPhysical and ChanMannsN. All thirteen keys
        /// starting ConduitPhysical_ are split between here and the block below, and the same
        /// thirteen-key layout recurs under CxPhys_ and CatalogPipe_.
        /// </summary>
        public const string ConduitPhysical_BankChannelType_ConduitPhysical_ChanMannsN = "ConduitPhysical_BankChannelType_ConduitPhysical_ChanMannsN"; 
        public const string ConduitPhysical_BankChannelType_ConduitPhysical_RightMannN = "ConduitPhysical_BankChannelType_ConduitPhysical_RightMannN"; 
        /// <summary>
        /// StartControlStructureType lacks the Physical_ prefix that Physical_StopControlStructure
        /// and both Physical_Has...ControlStructure keys carry. A Physical_ prefix search therefore
        /// leaves it out, while Physical_StartControlStructureID further down is included.
        /// </summary>
        public const string StartControlStructureType = "StartControlStructureType"; 
        public const string Physical_StopControlStructure = "Physical_StopControlStructure"; 
        public const string Physical_HasStopControlStructure = "Physical_HasStopControlStructure"; 
        public const string Physical_HasStartControlStructure = "Physical_HasStartControlStructure"; 
        public const string Physical_HasFlapGate = "Physical_HasFlapGate"; 
        /// <summary>
        /// Physical_UserDefinedLength and Physical_IsUserDefinedLength are separate strings.
        /// Nothing in the struct pairs them beyond their shared wording.
        /// </summary>
        public const string Physical_UserDefinedLength = "Physical_UserDefinedLength"; 
        public const string Physical_IsUserDefinedLength = "Physical_IsUserDefinedLength"; 
        public const string Physical_Material = "Physical_Material"; 
        /// <summary>
        /// Each link invert key has a Set...To... key beside it. Physical_LinkDownstreamInvert
        /// pairs with Physical_SetInvertToDownstream, and Physical_LinkUpstreamInvert with
        /// Physical_SetInvertToUpstream. The pairing lies only in the wording, not in any shared
        /// text segment.
        /// </summary>
        public const string Physical_LinkDownstreamInvert = "Physical_LinkDownstreamInvert"; 
        public const string Physical_SetInvertToDownstream = "Physical_SetInvertToDownstream"; 
        public const string Physical_LinkUpstreamInvert = "Physical_LinkUpstreamInvert"; 
        public const string Physical_SetInvertToUpstream = "Physical_SetInvertToUpstream"; 
        public const string Physical_StartControlStructureID = "Physical_StartControlStructureID"; 
        /// <summary>
        /// The four loss coefficient keys share the Physical_ prefix and the LossCoefficient
        /// ending. A Contains test on LossCoefficient finds exactly these four.
        /// </summary>
        public const string Physical_ExitLossCoefficient = "Physical_ExitLossCoefficient"; 
        public const string Physical_EntranceLossCoefficient = "Physical_EntranceLossCoefficient"; 
        public const string Physical_ContractionLossCoefficient = "Physical_ContractionLossCoefficient"; 
        public const string Physical_ExpansionLossCoefficient = "Physical_ExpansionLossCoefficient"; 
        /// <summary>
        /// This key completes the BankChannelType trio begun by the ChanMannsN and RightMannN keys
        /// above. The trio is split by the control structure, invert and loss keys in between.
        /// </summary>
        public const string ConduitPhysical_BankChannelType_ConduitPhysical_LeftMannN = "ConduitPhysical_BankChannelType_ConduitPhysical_LeftMannN"; 
        /// <summary>
        /// Both roughness lists below follow the list layout, with ConduitPhysical_ repeated inside
        /// each member. ConduitPhysical_ManningsNFlowList_ConduitPhysical_Discharge is the list
        /// key, an underscore, then ConduitPhysical_Discharge. A parser that splits on the first
        /// underscore alone gets ConduitPhysical and a remainder that still holds two underscores.
        /// </summary>
        public const string ConduitPhysical_ManningsNFlowListCount = "ConduitPhysical_ManningsNFlowListCount"; 
        public const string ConduitPhysical_ManningsNFlowList_ConduitPhysical_ManningsN = "ConduitPhysical_ManningsNFlowList_ConduitPhysical_ManningsN"; 
        public const string ConduitPhysical_ManningsNFlowList_ConduitPhysical_Discharge = "ConduitPhysical_ManningsNFlowList_ConduitPhysical_Discharge"; 
        public const string ConduitPhysical_ManningsNFlowList = "ConduitPhysical_ManningsNFlowList"; 
        public const string ConduitPhysical_ManningsNDepthListCount = "ConduitPhysical_ManningsNDepthListCount"; 
        public const string ConduitPhysical_ManningsNDepthList_ConduitPhysical_Depth = "ConduitPhysical_ManningsNDepthList_ConduitPhysical_Depth"; 
        public const string ConduitPhysical_ManningsNDepthList_ConduitPhysical_ManningsN = "ConduitPhysical_ManningsNDepthList_ConduitPhysical_ManningsN"; 
        public const string ConduitPhysical_ManningsNDepthList = "ConduitPhysical_ManningsNDepthList"; 
        /// <summary>
        /// The single-value roughness key and ConduitPhysical_RoughnessType close the
        /// ConduitPhysical_ set. The RoughnessType key shares no segment with the bank, flow or
        /// depth keys it sits beside.
        /// </summary>
        public const string ConduitPhysical_SingleNType_ConduitPhysical_ManningsN = "ConduitPhysical_SingleNType_ConduitPhysical_ManningsN"; 
        public const string ConduitPhysical_RoughnessType = "ConduitPhysical_RoughnessType"; 
        /// <summary>
        /// CulvertEquationForm and CulvertKr belong with the culvert keys above by prefix, not by
        /// position. A prefix test on Culvert now returns eight keys.
        /// </summary>
        public const string CulvertEquationForm = "CulvertEquationForm"; 
        public const string CulvertKr = "CulvertKr"; 
        /// <summary>
        /// HMITopologyStopNodeID and HMITopologyStartNodeID differ only in Stop against Start.
        /// HMIGeometryScaledLength pairs by prefix with HMIGeometry and with HMIGeometryScaledArea
        /// further down.
        /// </summary>
        public const string HMITopologyStopNodeID = "HMITopologyStopNodeID"; 
        public const string HMITopologyStartNodeID = "HMITopologyStartNodeID"; 
        public const string HMIGeometryScaledLength = "HMIGeometryScaledLength"; 
        /// <summary>
        /// The tide curve follows the list layout: a count, TideTime and TideElevation members, and
        /// the bare key. A prefix test on TimeElevationCurve matches these four keys only. The
        /// cyclic curve keys below begin with Cyclic.
        /// </summary>
        public const string TimeElevationCurveCount = "TimeElevationCurveCount"; 
        public const string TimeElevationCurve_TideTime = "TimeElevationCurve_TideTime"; 
        public const string TimeElevationCurve_TideElevation = "TimeElevationCurve_TideElevation"; 
        public const string TimeElevationCurve = "TimeElevationCurve"; 
        /// <summary>
        /// UserDefinedTwType_UserDefinedTailwater is the only key under its prefix.
        /// </summary>
        public const string UserDefinedTwType_UserDefinedTailwater = "UserDefinedTwType_UserDefinedTailwater"; 
        /// <summary>
        /// ElevationFlowCurveList, with OutletElevation and OutletFlow members, is distinct text
        /// from ElevationFlowCurve, with OutletElevation and OutletDischarge, near the end of the
        /// struct. A prefix test on ElevationFlowCurve matches keys of both groups, because
        /// ElevationFlowCurveList begins with that text.
        /// </summary>
        public const string ElevationFlowCurveList_OutletElevation = "ElevationFlowCurveList_OutletElevation"; 
        public const string ElevationFlowCurveList_OutletFlow = "ElevationFlowCurveList_OutletFlow"; 
        public const string ElevationFlowCurveList = "ElevationFlowCurveList"; 
        public const string ElevationFlowCurveListCount = "ElevationFlowCurveListCount"; 
        /// <summary>
        /// BoundaryElementType_ElementID stands alone under its prefix.
        /// </summary>
        public const string BoundaryElementType_ElementID = "BoundaryElementType_ElementID"; 
        /// <summary>
        /// The cyclic curve keys follow the list layout, with the count key placed last here rather
        /// than first. Order in this struct has no effect on lookups, since every key is a separate
        /// constant.
        /// </summary>
        public const string CyclicTimeElevationCurve_CyclicTime = "CyclicTimeElevationCurve_CyclicTime"; 
        public const string CyclicTimeElevationCurve_CyclicElevation = "CyclicTimeElevationCurve_CyclicElevation"; 
        public const string CyclicTimeElevationCurve = "CyclicTimeElevationCurve"; 
        public const string CyclicTimeElevationCurveCount = "CyclicTimeElevationCurveCount"; 
        /// <summary>
        /// BoundaryConditionType, BoundaryCondition_HasTidalGate,
        /// Physical_SetInvertToGroundElevation and Physical_OutfallInvertElevation are four
        /// unrelated strings. Only the second shares a prefix with the first, and even that prefix
        /// differs, as BoundaryCondition against BoundaryConditionType.
        /// </summary>
        public const string BoundaryConditionType = "BoundaryConditionType"; 
        public const string BoundaryCondition_HasTidalGate = "BoundaryCondition_HasTidalGate"; 
        public const string Physical_SetInvertToGroundElevation = "Physical_SetInvertToGroundElevation"; 
        public const string Physical_OutfallInvertElevation = "Physical_OutfallInvertElevation"; 
        /// <summary>
        /// RainfallHydrograph has member keys and a bare key but no RainfallHydrographCount. Any
        /// count for this list is not kept under a key here.
        /// </summary>
        public const string RainfallHydrograph_Time = "RainfallHydrograph_Time"; 
        public const string RainfallHydrograph_Flow = "RainfallHydrograph_Flow"; 
        public const string RainfallHydrograph = "RainfallHydrograph"; 
        /// <summary>
        /// Three RainfallRunoff_ keys sit here, and a fourth, RainfallRunoff_EvapFactor, sits after
        /// the land use keys. A prefix test on RainfallRunoff_ returns all four.
        /// </summary>
        public const string RainfallRunoff_StormEventID = "RainfallRunoff_StormEventID"; 
        public const string RainfallRunoff_UseLocalRainfall = "RainfallRunoff_UseLocalRainfall"; 
        public const string RainfallRunoff_SystemStormEventID = "RainfallRunoff_SystemStormEventID"; 
        /// <summary>
        /// SystemIDFDuration contains IDF but does not start with IDFCurve, so it stays out of the
        /// IDF curve keys near the end.
        /// </summary>
        public const string SystemIDFDuration = "SystemIDFDuration"; 
        /// <summary>
        /// The evaporation keys fall into ConstantEvaporationType_, twelve MonthlyEvaporationType_
        /// keys and the TimeEvaporationCurve list, with the bare EvaporationType key after them.
        /// </summary>
        public const string ConstantEvaporationType_ConstantEvaporation = "ConstantEvaporationType_ConstantEvaporation"; 
        /// <summary>
        /// The twelve MonthlyEvaporationType_ keys run in calendar order, from January to December.
        /// Code that builds or matches month keys from text must reproduce each member exactly as
        /// the value holds it.
        /// </summary>
        public const string MonthlyEvaporationType_January = "MonthlyEvaporationType_January"; 
        public const string MonthlyEvaporationType_Feburary = "MonthlyEvaporationType_Feburary"; 
        public const string MonthlyEvaporationType_March = "MonthlyEvaporationType_March"; 
        public const string MonthlyEvaporationType_April = "MonthlyEvaporationType_April"; 
        public const string MonthlyEvaporationType_May = "MonthlyEvaporationType_May"; 
        public const string MonthlyEvaporationType_June = "MonthlyEvaporationType_June"; 
        public const string MonthlyEvaporationType_July = "MonthlyEvaporationType_July"; 
        public const string MonthlyEvaporationType_August = "MonthlyEvaporationType_August"; 
        public const string MonthlyEvaporationType_September = "MonthlyEvaporationType_September"; 
        public const string MonthlyEvaporationType_October = "MonthlyEvaporationType_October"; 
        public const string MonthlyEvaporationType_November = "MonthlyEvaporationType_November"; 
        public const string MonthlyEvaporationType_December = "MonthlyEvaporationType_December"; 
        /// <summary>
        /// TimeEvaporationCurve follows the list layout with two members. Its count key comes last.
        /// </summary>
        public const string TimeEvaporationCurve_EvaporationTime = "TimeEvaporationCurve_EvaporationTime"; 
        public const string TimeEvaporationCurve_TimeSeriesEvaporationRate = "TimeEvaporationCurve_TimeSeriesEvaporationRate"; 
        public const string TimeEvaporationCurve = "TimeEvaporationCurve"; 
        public const string TimeEvaporationCurveCount = "TimeEvaporationCurveCount"; 
        public const string EvaporationType = "EvaporationType"; 
        /// <summary>
        /// TcDataListCount and TcDataList, further down, bracket the Tc method groups. No key
        /// begins with TcDataList_, so unlike SurfaceDepthAreaList the row members are not named by
        /// the list key. They carry their own method prefixes instead.
        /// </summary>
        public const string TcDataListCount = "TcDataListCount"; 
        /// <summary>
        /// Thirteen prefixes follow, from UserDefinedTcType to KirpichPAType. HydraulicLength is a
        /// member under eleven of them. FAAType uses OverlandQLength and UserDefinedTcType has only
        /// TcValue. Because member text repeats, only the full key, prefix included, tells one
        /// group's value from another's.
        /// </summary>
        public const string UserDefinedTcType_TcValue = "UserDefinedTcType_TcValue"; 
        public const string CarterType_HydraulicLength = "CarterType_HydraulicLength"; 
        public const string CarterType_Slope = "CarterType_Slope"; 
        /// <summary>
        /// EaglesonType_ has four members, and KerbyHathawayType_ below shares two of them,
        /// HydraulicLength and ManningsN, under its own prefix.
        /// </summary>
        public const string EaglesonType_HydraulicLength = "EaglesonType_HydraulicLength"; 
        public const string EaglesonType_ManningsN = "EaglesonType_ManningsN"; 
        public const string EaglesonType_HydraulicRadius = "EaglesonType_HydraulicRadius"; 
        public const string EaglesonType_Slope = "EaglesonType_Slope"; 
        public const string FAAType_OverlandQLength = "FAAType_OverlandQLength"; 
        public const string FAAType_RationalMethodC = "FAAType_RationalMethodC"; 
        public const string FAAType_Slope = "FAAType_Slope"; 
        public const string KerbyHathawayType_HydraulicLength = "KerbyHathawayType_HydraulicLength"; 
        public const string KerbyHathawayType_ManningsN = "KerbyHathawayType_ManningsN"; 
        public const string KerbyHathawayType_Slope = "KerbyHathawayType_Slope"; 
        /// <summary>
        /// KirpichTNType_ and KirpichPAType_ hold the same three members, HydraulicLength, Slope
        /// and TcMultiplier. They differ only in the two letters before Type.
        /// </summary>
        public const string KirpichTNType_HydraulicLength = "KirpichTNType_HydraulicLength"; 
        public const string KirpichTNType_Slope = "KirpichTNType_Slope"; 
        public const string KirpichTNType_TcMultiplier = "KirpichTNType_TcMultiplier"; 
        public const string LengthAndVelocityType_HydraulicLength = "LengthAndVelocityType_HydraulicLength"; 
        public const string LengthAndVelocityType_Velocity = "LengthAndVelocityType_Velocity"; 
        public const string ScsLagType_HydraulicLength = "ScsLagType_HydraulicLength"; 
        public const string ScsLagType_ScsCN = "ScsLagType_ScsCN"; 
        public const string ScsLagType_Slope = "ScsLagType_Slope"; 
        /// <summary>
        /// Three prefixes start with Tr55. A prefix test on Tr55 matches all twelve keys of
        /// Tr55SheetFlowType_, Tr55ShallowConcentratedFlowType_ and Tr55ChannelFlowType_, while a
        /// test on the full type names keeps the groups apart.
        /// </summary>
        public const string Tr55SheetFlowType_ManningsN = "Tr55SheetFlowType_ManningsN"; 
        public const string Tr55SheetFlowType_TwoYearTwentyFourHourPrecip = "Tr55SheetFlowType_TwoYearTwentyFourHourPrecip"; 
        public const string Tr55SheetFlowType_HydraulicLength = "Tr55SheetFlowType_HydraulicLength"; 
        public const string Tr55SheetFlowType_Slope = "Tr55SheetFlowType_Slope"; 
        public const string Tr55ShallowConcentratedFlowType_HydraulicLength = "Tr55ShallowConcentratedFlowType_HydraulicLength"; 
        public const string Tr55ShallowConcentratedFlowType_Slope = "Tr55ShallowConcentratedFlowType_Slope"; 
        public const string Tr55ShallowConcentratedFlowType_isPaved = "Tr55ShallowConcentratedFlowType_isPaved"; 
        public const string Tr55ChannelFlowType_FlowArea = "Tr55ChannelFlowType_FlowArea"; 
        public const string Tr55ChannelFlowType_WettedPerimeter = "Tr55ChannelFlowType_WettedPerimeter"; 
        public const string Tr55ChannelFlowType_Slope = "Tr55ChannelFlowType_Slope"; 
        public const string Tr55ChannelFlowType_ManningsN = "Tr55ChannelFlowType_ManningsN"; 
        public const string Tr55ChannelFlowType_HydraulicLength = "Tr55ChannelFlowType_HydraulicLength"; 
        /// <summary>
        /// EspeyWinslowType_ has four members, including ChannelFactor and Impervious, which no
        /// other Tc prefix uses.
        /// </summary>
        public const string EspeyWinslowType_ChannelFactor = "EspeyWinslowType_ChannelFactor"; 
        public const string EspeyWinslowType_HydraulicLength = "EspeyWinslowType_HydraulicLength"; 
        public const string EspeyWinslowType_Slope = "EspeyWinslowType_Slope"; 
        public const string EspeyWinslowType_Impervious = "EspeyWinslowType_Impervious"; 
        public const string KirpichPAType_HydraulicLength = "KirpichPAType_HydraulicLength"; 
        public const string KirpichPAType_Slope = "KirpichPAType_Slope"; 
        public const string KirpichPAType_TcMultiplier = "KirpichPAType_TcMultiplier"; 
        /// <summary>
        /// TcMethodType and TcDataList are bare keys. No string links either one to the thirteen
        /// method prefixes above.
        /// </summary>
        public const string TcMethodType = "TcMethodType"; 
        public const string TcDataList = "TcDataList"; 
        /// <summary>
        /// GenericUnitHydrographType_ and GenericUnitHydrographCurve_ share GenericUnitHydrograph
        /// but differ after it. A prefix test on GenericUnitHydrograph returns five keys: the
        /// count, two members, the bare curve key and ConvolutionTimeStep.
        /// </summary>
        public const string ScsUnitHydrographType_Tc = "ScsUnitHydrographType_Tc"; 
        public const string GenericUnitHydrographCurveCount = "GenericUnitHydrographCurveCount"; 
        public const string GenericUnitHydrographCurve_UnitHydrographTime = "GenericUnitHydrographCurve_UnitHydrographTime"; 
        public const string GenericUnitHydrographCurve_UnitHydrographFlow = "GenericUnitHydrographCurve_UnitHydrographFlow"; 
        public const string GenericUnitHydrographCurve = "GenericUnitHydrographCurve"; 
        public const string GenericUnitHydrographType_ConvolutionTimeStep = "GenericUnitHydrographType_ConvolutionTimeStep"; 
        public const string UnitHydrographMethodType = "UnitHydrographMethodType"; 
        /// <summary>
        /// The nine EpaSwmmRunoffMethodType_ keys include Impervious and Pervious variants of
        /// ManningsN and DepressionStorage. ZeroPercentImpervious and PercentImpervious both
        /// contain PercentImpervious, so a Contains test on that text returns both.
        /// </summary>
        public const string EpaSwmmRunoffMethodType_CharacteristicWidth = "EpaSwmmRunoffMethodType_CharacteristicWidth"; 
        public const string EpaSwmmRunoffMethodType_Slope = "EpaSwmmRunoffMethodType_Slope"; 
        public const string EpaSwmmRunoffMethodType_PercentImpervious = "EpaSwmmRunoffMethodType_PercentImpervious"; 
        public const string EpaSwmmRunoffMethodType_ManningsNImpervious = "EpaSwmmRunoffMethodType_ManningsNImpervious"; 
        public const string EpaSwmmRunoffMethodType_ManningsNPervious = "EpaSwmmRunoffMethodType_ManningsNPervious"; 
        public const string EpaSwmmRunoffMethodType_DepressionStorageImpervious = "EpaSwmmRunoffMethodType_DepressionStorageImpervious"; 
        public const string EpaSwmmRunoffMethodType_DepressionStoragePervious = "EpaSwmmRunoffMethodType_DepressionStoragePervious"; 
        public const string EpaSwmmRunoffMethodType_ZeroPercentImpervious = "EpaSwmmRunoffMethodType_ZeroPercentImpervious"; 
        public const string EpaSwmmRunoffMethodType_PercentRouted = "EpaSwmmRunoffMethodType_PercentRouted"; 
        /// <summary>
        /// SubareaRouting and RunoffMethodType are bare keys.
        /// RationalMethodType_RationalCCoefficient is the only key under its prefix.
        /// </summary>
        public const string SubareaRouting = "SubareaRouting"; 
        public const string RationalMethodType_RationalCCoefficient = "RationalMethodType_RationalCCoefficient"; 
        public const string RunoffMethodType = "RunoffMethodType"; 
        /// <summary>
        /// Twelve Hydrologic_ keys follow. Hydrologic_AquiferName is separate text from every
        /// Aquifers_ key later on, so a prefix test on Aquifer does not catch it.
        /// </summary>
        public const string Hydrologic_OutflowNode = "Hydrologic_OutflowNode"; 
        public const string Hydrologic_Area = "Hydrologic_Area"; 
        public const string Hydrologic_ApplyGroundWater = "Hydrologic_ApplyGroundWater"; 
        public const string Hydrologic_FixedSurfWaterDepth = "Hydrologic_FixedSurfWaterDepth"; 
        public const string Hydrologic_SurfGwInteractionCoeff = "Hydrologic_SurfGwInteractionCoeff"; 
        public const string Hydrologic_SurfWaterFlowExponent = "Hydrologic_SurfWaterFlowExponent"; 
        public const string Hydrologic_SurfWaterFlowCoefficient = "Hydrologic_SurfWaterFlowCoefficient"; 
        public const string Hydrologic_GroundwaterFlowExponent = "Hydrologic_GroundwaterFlowExponent"; 
        public const string Hydrologic_GroundwaterFlowCoefficient = "Hydrologic_GroundwaterFlowCoefficient"; 
        public const string Hydrologic_SurfaceElevation = "Hydrologic_SurfaceElevation"; 
        public const string Hydrologic_ReceivingNode = "Hydrologic_ReceivingNode"; 
        public const string Hydrologic_AquiferName = "Hydrologic_AquiferName"; 
        /// <summary>
        /// Six GenericHortonType_ keys. The members fo and fc begin in lower case, and K is a
        /// single capital letter, so case-sensitive matching must reproduce them exactly.
        /// </summary>
        public const string GenericHortonType_RecoveryConstant = "GenericHortonType_RecoveryConstant"; 
        public const string GenericHortonType_MaxVolume = "GenericHortonType_MaxVolume"; 
        public const string GenericHortonType_InitialAbstraction = "GenericHortonType_InitialAbstraction"; 
        public const string GenericHortonType_K = "GenericHortonType_K"; 
        public const string GenericHortonType_fo = "GenericHortonType_fo"; 
        public const string GenericHortonType_fc = "GenericHortonType_fc"; 
        /// <summary>
        /// CnAreaList follows the list layout with five members. CnAreaList_CN and ScsCnType_CN
        /// share the member CN, and only the prefix separates them.
        /// </summary>
        public const string CnAreaListCount = "CnAreaListCount"; 
        public const string CnAreaList_CN = "CnAreaList_CN"; 
        public const string CnAreaList_Area = "CnAreaList_Area"; 
        public const string CnAreaList_PercentConnectedImperviousArea = "CnAreaList_PercentConnectedImperviousArea"; 
        public const string CnAreaList_PercentUnconnectedImperviousArea = "CnAreaList_PercentUnconnectedImperviousArea"; 
        public const string CnAreaList_CnDescription = "CnAreaList_CnDescription"; 
        public const string CnAreaList = "CnAreaList"; 
        public const string ScsCnType_CN = "ScsCnType_CN"; 
        /// <summary>
        /// Three GreenAndAmptType_ keys, fLossType_fLoss and the bare LossMethodType. The bare key
        /// shares no text segment with the loss groups.
        /// </summary>
        public const string GreenAndAmptType_Ks = "GreenAndAmptType_Ks"; 
        public const string GreenAndAmptType_CapillarySuction = "GreenAndAmptType_CapillarySuction"; 
        public const string GreenAndAmptType_MoistureDeficit = "GreenAndAmptType_MoistureDeficit"; 
        public const string fLossType_fLoss = "fLossType_fLoss"; 
        public const string LossMethodType = "LossMethodType"; 
        public const string HMIGeometryScaledArea = "HMIGeometryScaledArea"; 
        /// <summary>
        /// LandUsesCollection has two members and a bare key, with no count key. LandUse_ further
        /// down is not a prefix of these keys, because the character after LandUse is s here and an
        /// underscore there.
        /// </summary>
        public const string LandUsesCollection_CatchmentLandUse = "LandUsesCollection_CatchmentLandUse"; 
        public const string LandUsesCollection_PercentLandUseArea = "LandUsesCollection_PercentLandUseArea"; 
        public const string LandUsesCollection = "LandUsesCollection"; 
        /// <summary>
        /// WaterQuality_CurbLength and RainfallRunoff_EvapFactor join groups begun much earlier in
        /// the struct.
        /// </summary>
        public const string WaterQuality_CurbLength = "WaterQuality_CurbLength"; 
        public const string RainfallRunoff_EvapFactor = "RainfallRunoff_EvapFactor"; 
        /// <summary>
        /// UserDefinedWSElevationType_InitialElevation is the only key under its prefix.
        /// StartingWSType is the bare key beside it.
        /// </summary>
        public const string UserDefinedWSElevationType_InitialElevation = "UserDefinedWSElevationType_InitialElevation"; 
        public const string StartingWSType = "StartingWSType"; 
        /// <summary>
        /// ElevationAreaListItem and ElevationVolumeListItem each hold PondElevation and VoidSpace
        /// members. The full keys differ only in Area against Volume, as in
        /// ElevationAreaListItem_VoidSpace and ElevationVolumeListItem_VoidSpace. The count key
        /// comes first in one group and last in the other.
        /// </summary>
        public const string ElevationAreaListItemCount = "ElevationAreaListItemCount"; 
        public const string ElevationAreaListItem_PondElevation = "ElevationAreaListItem_PondElevation"; 
        public const string ElevationAreaListItem_PondArea = "ElevationAreaListItem_PondArea"; 
        public const string ElevationAreaListItem_VoidSpace = "ElevationAreaListItem_VoidSpace"; 
        public const string ElevationAreaListItem = "ElevationAreaListItem"; 
        public const string ElevationVolumeListItem_PondElevation = "ElevationVolumeListItem_PondElevation"; 
        public const string ElevationVolumeListItem_PondVolume = "ElevationVolumeListItem_PondVolume"; 
        public const string ElevationVolumeListItem_VoidSpace = "ElevationVolumeListItem_VoidSpace"; 
        public const string ElevationVolumeListItem = "ElevationVolumeListItem"; 
        public const string ElevationVolumeListItemCount = "ElevationVolumeListItemCount"; 
        /// <summary>
        /// PipeVolumeType_ and VolumeFunctionType_ hold five members each. VolumeType is the bare
        /// key after them, and it is not a prefix of either group.
        /// </summary>
        public const string PipeVolumeType_UpstreamInvert = "PipeVolumeType_UpstreamInvert"; 
        public const string PipeVolumeType_DownstreamInvert = "PipeVolumeType_DownstreamInvert"; 
        public const string PipeVolumeType_PipeDiameter = "PipeVolumeType_PipeDiameter"; 
        public const string PipeVolumeType_Length = "PipeVolumeType_Length"; 
        public const string PipeVolumeType_NumberOfBarrels = "PipeVolumeType_NumberOfBarrels"; 
        public const string VolumeFunctionType_PondInvertElevation = "VolumeFunctionType_PondInvertElevation"; 
        public const string VolumeFunctionType_PondMaxDepth = "VolumeFunctionType_PondMaxDepth"; 
        public const string VolumeFunctionType_PondCoeff = "VolumeFunctionType_PondCoeff"; 
        public const string VolumeFunctionType_PondExponent = "VolumeFunctionType_PondExponent"; 
        public const string VolumeFunctionType_PondConstant = "VolumeFunctionType_PondConstant"; 
        public const string VolumeType = "VolumeType"; 
        /// <summary>
        /// The member part of this key is reproduced letter for letter in its value. Code matching
        /// it must use this exact text rather than the spelling used elsewhere for composite outlet
        /// structure keys.
        /// </summary>
        public const string PondCompositeOutletType_CompositeOutletStrucuteID = "PondCompositeOutletType_CompositeOutletStrucuteID"; 
        public const string PondOutletDataType = "PondOutletDataType"; 
        public const string Physical_UpstreamPondID = "Physical_UpstreamPondID"; 
        /// <summary>
        /// The five TrapizoidalCxType_ keys all carry a Cx-prefixed member name, such as
        /// CxBottomWidth.
        /// </summary>
        public const string TrapizoidalCxType_CxLeftSideSlope = "TrapizoidalCxType_CxLeftSideSlope"; 
        public const string TrapizoidalCxType_CxRightSideSlope = "TrapizoidalCxType_CxRightSideSlope"; 
        public const string TrapizoidalCxType_CxChannelDepth = "TrapizoidalCxType_CxChannelDepth"; 
        public const string TrapizoidalCxType_CxInvertElevation = "TrapizoidalCxType_CxInvertElevation"; 
        public const string TrapizoidalCxType_CxBottomWidth = "TrapizoidalCxType_CxBottomWidth"; 
        /// <summary>
        /// GenericCxType_ holds four keys for stations and modifiers. GenericCxList holds three
        /// members, a bare key and a count. A prefix test on GenericCx returns all nine.
        /// </summary>
        public const string GenericCxType_CxLeftBankStation = "GenericCxType_CxLeftBankStation"; 
        public const string GenericCxType_CxRightBankStation = "GenericCxType_CxRightBankStation"; 
        public const string GenericCxType_CxStationsModifier = "GenericCxType_CxStationsModifier"; 
        public const string GenericCxType_CxElevationsModifier = "GenericCxType_CxElevationsModifier"; 
        public const string GenericCxList_Station = "GenericCxList_Station"; 
        public const string GenericCxList_Elevation = "GenericCxList_Elevation"; 
        public const string GenericCxList_ManningsN = "GenericCxList_ManningsN"; 
        public const string GenericCxList = "GenericCxList"; 
        public const string GenericCxListCount = "GenericCxListCount"; 
        /// <summary>
        /// CxDataType and Physical_CxMaterial are single keys. Physical_CxMaterial sits apart from
        /// Physical_Material and Physical_GutterMaterial and differs from both in text.
        /// </summary>
        public const string CxDataType = "CxDataType"; 
        public const string Physical_CxMaterial = "Physical_CxMaterial"; 
        /// <summary>
        /// The thirteen CxPhys_ roughness keys repeat the ConduitPhysical_ layout with CxPhys in
        /// place of ConduitPhysical, including the repeated segment inside each member. Here all
        /// thirteen are contiguous: bank channel, flow list, depth list, single value, then
        /// roughness type.
        /// </summary>
        public const string CxPhys_BankChannelType_CxPhys_ChanMannsN = "CxPhys_BankChannelType_CxPhys_ChanMannsN"; 
        public const string CxPhys_BankChannelType_CxPhys_RightMannN = "CxPhys_BankChannelType_CxPhys_RightMannN"; 
        public const string CxPhys_BankChannelType_CxPhys_LeftMannN = "CxPhys_BankChannelType_CxPhys_LeftMannN"; 
        public const string CxPhys_ManningsNFlowListCount = "CxPhys_ManningsNFlowListCount"; 
        public const string CxPhys_ManningsNFlowList_CxPhys_ManningsN = "CxPhys_ManningsNFlowList_CxPhys_ManningsN"; 
        public const string CxPhys_ManningsNFlowList_CxPhys_Discharge = "CxPhys_ManningsNFlowList_CxPhys_Discharge"; 
        public const string CxPhys_ManningsNFlowList = "CxPhys_ManningsNFlowList"; 
        public const string CxPhys_ManningsNDepthListCount = "CxPhys_ManningsNDepthListCount"; 
        public const string CxPhys_ManningsNDepthList_CxPhys_Depth = "CxPhys_ManningsNDepthList_CxPhys_Depth"; 
        public const string CxPhys_ManningsNDepthList_CxPhys_ManningsN = "CxPhys_ManningsNDepthList_CxPhys_ManningsN"; 
        public const string CxPhys_ManningsNDepthList = "CxPhys_ManningsNDepthList"; 
        public const string CxPhys_SingleNType_CxPhys_ManningsN = "CxPhys_SingleNType_CxPhys_ManningsN"; 
        public const string CxPhys_RoughnessType = "CxPhys_RoughnessType"; 
        /// <summary>
        /// AbruptType_TransitionLength is the only key under its prefix. TransitionType is the bare
        /// key beside it.
        /// </summary>
        public const string AbruptType_TransitionLength = "AbruptType_TransitionLength"; 
        public const string TransitionType = "TransitionType"; 
        /// <summary>
        /// GutterPhysical_GenericChannelList repeats GutterPhysical inside each member, as the
        /// ConduitPhysical_ lists do. It has a count, three members and the bare list key.
        /// </summary>
        public const string GutterPhysical_GenericChannelListCount = "GutterPhysical_GenericChannelListCount"; 
        public const string GutterPhysical_GenericChannelList_GutterPhysical_Station = "GutterPhysical_GenericChannelList_GutterPhysical_Station"; 
        public const string GutterPhysical_GenericChannelList_GutterPhysical_Elevation = "GutterPhysical_GenericChannelList_GutterPhysical_Elevation"; 
        public const string GutterPhysical_GenericChannelList_GutterPhysical_ManningsN = "GutterPhysical_GenericChannelList_GutterPhysical_ManningsN"; 
        public const string GutterPhysical_GenericChannelList = "GutterPhysical_GenericChannelList"; 
        /// <summary>
        /// Four GutterPhysical_TrapezoidType_ keys follow, plus
        /// GutterPhysical_OpenCrossSectionType. A prefix test on GutterPhysical_ returns ten keys,
        /// and the two Physical_Gutter keys below are not among them.
        /// </summary>
        public const string GutterPhysical_TrapezoidType_GutterPhysical_Depth = "GutterPhysical_TrapezoidType_GutterPhysical_Depth"; 
        public const string GutterPhysical_TrapezoidType_GutterPhysical_RightSideSlope = "GutterPhysical_TrapezoidType_GutterPhysical_RightSideSlope"; 
        public const string GutterPhysical_TrapezoidType_GutterPhysical_LeftSideSlope = "GutterPhysical_TrapezoidType_GutterPhysical_LeftSideSlope"; 
        public const string GutterPhysical_TrapezoidType_GutterPhysical_BottomWidth = "GutterPhysical_TrapezoidType_GutterPhysical_BottomWidth"; 
        public const string GutterPhysical_OpenCrossSectionType = "GutterPhysical_OpenCrossSectionType"; 
        public const string Physical_GutterMaterial = "Physical_GutterMaterial"; 
        public const string Physical_GutterManningsN = "Physical_GutterManningsN"; 
        /// <summary>
        /// PumpCollection has three members, a bare key and no count key. PumpInitialSetting starts
        /// with Pump but not with PumpCollection.
        /// </summary>
        public const string PumpCollection_PumpDefinition = "PumpCollection_PumpDefinition"; 
        public const string PumpCollection_PumpOnElevation = "PumpCollection_PumpOnElevation"; 
        public const string PumpCollection_PumpOffElevation = "PumpCollection_PumpOffElevation"; 
        public const string PumpInitialSetting = "PumpInitialSetting"; 
        public const string PumpCollection = "PumpCollection"; 
        /// <summary>
        /// Physical_SuctionElementID and Physical_PumpElevation share the Physical_ prefix.
        /// HMITopologyDownstreamLinkID joins the HMITopology keys listed earlier.
        /// </summary>
        public const string Physical_SuctionElementID = "Physical_SuctionElementID"; 
        public const string Physical_PumpElevation = "Physical_PumpElevation"; 
        public const string HMITopologyDownstreamLinkID = "HMITopologyDownstreamLinkID"; 
        /// <summary>
        /// The wet well keys span WetWellVolumeFunctionType_, WetWellConstantAreaType_, the
        /// WetWellDepthAreaCurve list, the bare WetWellVolume key and three Physical_WetWell keys.
        /// WetWellConstantAreaType_WetWellArea and WetWellDepthAreaCurve_WetWellArea share the
        /// member WetWellArea.
        /// </summary>
        public const string WetWellVolumeFunctionType_WetWellConstant = "WetWellVolumeFunctionType_WetWellConstant"; 
        public const string WetWellVolumeFunctionType_WetWellExponent = "WetWellVolumeFunctionType_WetWellExponent"; 
        public const string WetWellVolumeFunctionType_WetWellCoefficient = "WetWellVolumeFunctionType_WetWellCoefficient"; 
        public const string WetWellConstantAreaType_WetWellArea = "WetWellConstantAreaType_WetWellArea"; 
        public const string WetWellDepthAreaCurveCount = "WetWellDepthAreaCurveCount"; 
        public const string WetWellDepthAreaCurve_WetWellDepth = "WetWellDepthAreaCurve_WetWellDepth"; 
        public const string WetWellDepthAreaCurve_WetWellArea = "WetWellDepthAreaCurve_WetWellArea"; 
        public const string WetWellDepthAreaCurve = "WetWellDepthAreaCurve"; 
        public const string WetWellVolume = "WetWellVolume"; 
        public const string Physical_WetWellPondedArea = "Physical_WetWellPondedArea"; 
        public const string Physical_WetWellMaxDepth = "Physical_WetWellMaxDepth"; 
        public const string Physical_WetWellInvertElevation = "Physical_WetWellInvertElevation"; 
        /// <summary>
        /// CatalogPipe_Manufacturer and CatalogPipe_Material begin the CatalogPipe_ prefix. It is
        /// used again for the roughness keys after the cross-section shapes.
        /// </summary>
        public const string CatalogPipe_Manufacturer = "CatalogPipe_Manufacturer"; 
        public const string CatalogPipe_Material = "CatalogPipe_Material"; 
        /// <summary>
        /// The arch, ellipse and box groups each carry a rise and a span key. Basket handle,
        /// horseshoe, egg and semi-ellipse carry a rise key only, and circular carries a diameter.
        /// CrossSectionType is the bare key beside them.
        /// </summary>
        public const string CircularCxType_Diameter = "CircularCxType_Diameter"; 
        public const string ArchCxType_ArchRise = "ArchCxType_ArchRise"; 
        public const string ArchCxType_ArchSpan = "ArchCxType_ArchSpan"; 
        public const string EllipseCxType_EllipseRise = "EllipseCxType_EllipseRise"; 
        public const string EllipseCxType_EllipseSpan = "EllipseCxType_EllipseSpan"; 
        public const string BoxCxType_BoxRise = "BoxCxType_BoxRise"; 
        public const string BoxCxType_BoxSpan = "BoxCxType_BoxSpan"; 
        public const string BasketHandleCxType_BasketRise = "BasketHandleCxType_BasketRise"; 
        public const string HorseshoeCxType_HorseshoeRise = "HorseshoeCxType_HorseshoeRise"; 
        public const string EggCxType_EggRise = "EggCxType_EggRise"; 
        public const string SemiEllipseCxType_SemiEllipseRise = "SemiEllipseCxType_SemiEllipseRise"; 
        public const string CrossSectionType = "CrossSectionType"; 
        /// <summary>
        /// The CatalogPipe_ roughness keys repeat the thirteen-key layout in a different order:
        /// single value, depth list, flow list, bank channel, then roughness type. Counts come
        /// after their list keys here.
        /// </summary>
        public const string CatalogPipe_SingleNType_CatalogPipe_ManningsN = "CatalogPipe_SingleNType_CatalogPipe_ManningsN"; 
        public const string CatalogPipe_ManningsNDepthList_CatalogPipe_Depth = "CatalogPipe_ManningsNDepthList_CatalogPipe_Depth"; 
        public const string CatalogPipe_ManningsNDepthList_CatalogPipe_ManningsN = "CatalogPipe_ManningsNDepthList_CatalogPipe_ManningsN"; 
        public const string CatalogPipe_ManningsNDepthList = "CatalogPipe_ManningsNDepthList"; 
        public const string CatalogPipe_ManningsNDepthListCount = "CatalogPipe_ManningsNDepthListCount"; 
        public const string CatalogPipe_ManningsNFlowList_CatalogPipe_ManningsN = "CatalogPipe_ManningsNFlowList_CatalogPipe_ManningsN"; 
        public const string CatalogPipe_ManningsNFlowList_CatalogPipe_Discharge = "CatalogPipe_ManningsNFlowList_CatalogPipe_Discharge"; 
        public const string CatalogPipe_ManningsNFlowList = "CatalogPipe_ManningsNFlowList"; 
        public const string CatalogPipe_ManningsNFlowListCount = "CatalogPipe_ManningsNFlowListCount"; 
        public const string CatalogPipe_BankChannelType_CatalogPipe_LeftMannN = "CatalogPipe_BankChannelType_CatalogPipe_LeftMannN"; 
        public const string CatalogPipe_BankChannelType_CatalogPipe_RightMannN = "CatalogPipe_BankChannelType_CatalogPipe_RightMannN"; 
        public const string CatalogPipe_BankChannelType_CatalogPipe_ChanMannsN = "CatalogPipe_BankChannelType_CatalogPipe_ChanMannsN"; 
        public const string CatalogPipe_RoughnessType = "CatalogPipe_RoughnessType"; 
        /// <summary>
        /// Fifteen CompositeOutletStructure_ keys follow. There are min, max and step keys for
        /// headwater and tailwater, an iteration limit, min and max tolerance pairs for Tw, Hw and
        /// Q, and two Override keys. Min and Max keys differ only in the member's opening letters,
        /// as in MinQTol against MaxQTol.
        /// </summary>
        public const string CompositeOutletStructure_MinHeadwaterElevation = "CompositeOutletStructure_MinHeadwaterElevation"; 
        public const string CompositeOutletStructure_MaxHeadwaterElevation = "CompositeOutletStructure_MaxHeadwaterElevation"; 
        public const string CompositeOutletStructure_HeadwaterStep = "CompositeOutletStructure_HeadwaterStep"; 
        public const string CompositeOutletStructure_MinTailwaterElevation = "CompositeOutletStructure_MinTailwaterElevation"; 
        public const string CompositeOutletStructure_MaxTailwaterElevation = "CompositeOutletStructure_MaxTailwaterElevation"; 
        public const string CompositeOutletStructure_TailwaterStep = "CompositeOutletStructure_TailwaterStep"; 
        public const string CompositeOutletStructure_MaxIterations = "CompositeOutletStructure_MaxIterations"; 
        public const string CompositeOutletStructure_MinTwTol = "CompositeOutletStructure_MinTwTol"; 
        public const string CompositeOutletStructure_MaxTwTol = "CompositeOutletStructure_MaxTwTol"; 
        public const string CompositeOutletStructure_MinHwTol = "CompositeOutletStructure_MinHwTol"; 
        public const string CompositeOutletStructure_MaxHwTol = "CompositeOutletStructure_MaxHwTol"; 
        public const string CompositeOutletStructure_MinQTol = "CompositeOutletStructure_MinQTol"; 
        public const string CompositeOutletStructure_MaxQTol = "CompositeOutletStructure_MaxQTol"; 
        public const string CompositeOutletStructure_OverrideHwRange = "CompositeOutletStructure_OverrideHwRange"; 
        public const string CompositeOutletStructure_OverrideTwRange = "CompositeOutletStructure_OverrideTwRange"; 
        /// <summary>
        /// The outlet structure list holds rows picked by OutletStructureType. Orifice, riser, weir
        /// and elevation-flow groups supply each row's inputs, and LandaVioion applies per row.
        /// </summary>
        public const string OutletStructureList_Elevation = "OutletStructureList_Elevation"; 
        public const string LandaVioion = "LandaVioion"; 
        /// <summary>
        /// OrificeType is both a bare key and the prefix of OrificeType_OrificeCoefficient and
        /// OrificeType_NumberOfOpenings, so a prefix test on OrificeType returns three keys.
        /// CircularOrificeType_, AreaOrificeType_ and PerpendicularOrificeType_ do not start with
        /// OrificeType and are left out, as is OrificeOrientation.
        /// </summary>
        public const string OrificeType_OrificeCoefficient = "OrificeType_OrificeCoefficient"; 
        public const string OrificeType_NumberOfOpenings = "OrificeType_NumberOfOpenings"; 
        public const string CircularOrificeType_OrificeDiameter = "CircularOrificeType_OrificeDiameter"; 
        public const string AreaOrificeType_OrificeArea = "AreaOrificeType_OrificeArea"; 
        public const string PerpendicularOrificeType_TopElevation = "PerpendicularOrificeType_TopElevation"; 
        public const string PerpendicularOrificeType_DatumElevation = "PerpendicularOrificeType_DatumElevation"; 
        public const string OrificeOrientation = "OrificeOrientation"; 
        public const string OrificeType = "OrificeType"; 
        /// <summary>
        /// RiserType is the prefix of five keys and also a bare key. StandPipeType_Diameter and the
        /// two InletBoxType_ keys sit between those five and the bare key, so a prefix test on
        /// RiserType returns six keys.
        /// </summary>
        public const string RiserType_OrificeCoefficient = "RiserType_OrificeCoefficient"; 
        public const string RiserType_WeirCoefficient = "RiserType_WeirCoefficient"; 
        public const string RiserType_TransitionElevation = "RiserType_TransitionElevation"; 
        public const string RiserType_TransitionHeight = "RiserType_TransitionHeight"; 
        public const string RiserType_Kreverse = "RiserType_Kreverse"; 
        public const string StandPipeType_Diameter = "StandPipeType_Diameter"; 
        public const string InletBoxType_OrificeArea = "InletBoxType_OrificeArea"; 
        public const string InletBoxType_WeirLength = "InletBoxType_WeirLength"; 
        public const string RiserType = "RiserType"; 
        /// <summary>
        /// A prefix test on WeirType returns only WeirType_WeirCoefficient and WeirType.
        /// RectangularWeirType is both a bare key and the prefix of RectangularWeirType_WeirLength.
        /// VNotchWeirType_VNotchAngle stands alone under its prefix.
        /// </summary>
        public const string WeirType_WeirCoefficient = "WeirType_WeirCoefficient"; 
        public const string VNotchWeirType_VNotchAngle = "VNotchWeirType_VNotchAngle"; 
        /// <summary>
        /// IrregularWeirList follows the list layout with WeirX and WeirY members.
        /// </summary>
        public const string IrregularWeirList_WeirX = "IrregularWeirList_WeirX"; 
        public const string IrregularWeirList_WeirY = "IrregularWeirList_WeirY"; 
        public const string IrregularWeirList = "IrregularWeirList"; 
        public const string IrregularWeirListCount = "IrregularWeirListCount"; 
        public const string RectangularWeirType_WeirLength = "RectangularWeirType_WeirLength"; 
        public const string RectangularWeirType = "RectangularWeirType"; 
        public const string WeirType = "WeirType"; 
        /// <summary>
        /// These ElevationFlowCurve keys use OutletDischarge where the earlier
        /// ElevationFlowCurveList keys use OutletFlow. The OutletElevation members of the two
        /// groups are told apart only by the List segment in the prefix.
        /// </summary>
        public const string ElevationFlowCurve_OutletElevation = "ElevationFlowCurve_OutletElevation"; 
        public const string ElevationFlowCurve_OutletDischarge = "ElevationFlowCurve_OutletDischarge"; 
        public const string ElevationFlowCurve = "ElevationFlowCurve"; 
        public const string ElevationFlowCurveCount = "ElevationFlowCurveCount"; 
        /// <summary>
        /// OutletStructureListCount is OutletStructureList plus Count. The member key
        /// OutletStructureList_Elevation sits above the orifice group, apart from these two.
        /// </summary>
        public const string OutletStructureType = "OutletStructureType"; 
        public const string OutletStructureList = "OutletStructureList"; 
        public const string OutletStructureListCount = "OutletStructureListCount"; 
        /// <summary>
        /// ProfileElements follows the list layout with a single member, DomainElementID.
        /// </summary>
        public const string ProfileElements_DomainElementID = "ProfileElements_DomainElementID"; 
        public const string ProfileElements = "ProfileElements"; 
        public const string ProfileElementsCount = "ProfileElementsCount"; 
        /// <summary>
        /// The five Pollutant_ keys include Pollutant_CoPollutant and Pollutant_CoFraction, which
        /// share the Co opening.
        /// </summary>
        public const string Pollutant_RainConcentration = "Pollutant_RainConcentration"; 
        public const string Pollutant_GroundWaterConcentration = "Pollutant_GroundWaterConcentration"; 
        public const string Pollutant_PollutantDecayCoefficient = "Pollutant_PollutantDecayCoefficient"; 
        public const string Pollutant_CoPollutant = "Pollutant_CoPollutant"; 
        public const string Pollutant_CoFraction = "Pollutant_CoFraction"; 
        /// <summary>
        /// Twelve Aquifers_ keys. A prefix test on Aquifer matches all twelve but not
        /// Hydrologic_AquiferName.
        /// </summary>
        public const string Aquifers_Porosity = "Aquifers_Porosity"; 
        public const string Aquifers_WiltingPoint = "Aquifers_WiltingPoint"; 
        public const string Aquifers_FieldCapacity = "Aquifers_FieldCapacity"; 
        public const string Aquifers_AquiferConductivity = "Aquifers_AquiferConductivity"; 
        public const string Aquifers_ConductivitySlope = "Aquifers_ConductivitySlope"; 
        public const string Aquifers_TensionSlope = "Aquifers_TensionSlope"; 
        public const string Aquifers_UpperEvaporationFraction = "Aquifers_UpperEvaporationFraction"; 
        public const string Aquifers_LowerEvaporationDepth = "Aquifers_LowerEvaporationDepth"; 
        public const string Aquifers_LowerGroundwaterLossRate = "Aquifers_LowerGroundwaterLossRate"; 
        public const string Aquifers_BottomElevation = "Aquifers_BottomElevation"; 
        public const string Aquifers_WaterTableElevation = "Aquifers_WaterTableElevation"; 
        public const string Aquifers_UnsaturatedZoneMoisture = "Aquifers_UnsaturatedZoneMoisture"; 
        /// <summary>
        /// ControlSet_ControlsText is the only key under its prefix.
        /// </summary>
        public const string ControlSet_ControlsText = "ControlSet_ControlsText"; 
        /// <summary>
        /// Four pump curve lists share one layout of two members, a bare key and a count:
        /// VolumeFlowCurve, DepthFlowCurve, HeadFlowCurve and VSDDepthFlowCurve. VSDDepthFlowCurve
        /// ends with DepthFlowCurve, so an EndsWith test on DepthFlowCurve matches both bare keys,
        /// while StartsWith keeps them apart.
        /// </summary>
        public const string VolumeFlowCurve_PumpVolume = "VolumeFlowCurve_PumpVolume"; 
        public const string VolumeFlowCurve_PumpVolumeFlow = "VolumeFlowCurve_PumpVolumeFlow"; 
        public const string VolumeFlowCurve = "VolumeFlowCurve"; 
        public const string VolumeFlowCurveCount = "VolumeFlowCurveCount"; 
        public const string DepthFlowCurve_PumpDepth = "DepthFlowCurve_PumpDepth"; 
        public const string DepthFlowCurve_PumpDepthFlow = "DepthFlowCurve_PumpDepthFlow"; 
        public const string DepthFlowCurve = "DepthFlowCurve"; 
        public const string DepthFlowCurveCount = "DepthFlowCurveCount"; 
        public const string HeadFlowCurve_PumpHead = "HeadFlowCurve_PumpHead"; 
        public const string HeadFlowCurve_PumpHeadFlow = "HeadFlowCurve_PumpHeadFlow"; 
        public const string HeadFlowCurve = "HeadFlowCurve"; 
        public const string HeadFlowCurveCount = "HeadFlowCurveCount"; 
        public const string VSDDepthFlowCurve_VsdDepth = "VSDDepthFlowCurve_VsdDepth"; 
        public const string VSDDepthFlowCurve_VsdFlow = "VSDDepthFlowCurve_VsdFlow"; 
        public const string VSDDepthFlowCurve = "VSDDepthFlowCurve"; 
        public const string VSDDepthFlowCurveCount = "VSDDepthFlowCurveCount"; 
        /// <summary>
        /// PumpCurveType is a bare key. No text ties it to the four curve groups above.
        /// </summary>
        public const string PumpCurveType = "PumpCurveType"; 
        /// <summary>
        /// The three LandUse_ keys are not matched by a prefix test on LandUsesCollection_, and the
        /// reverse holds too.
        /// </summary>
        public const string LandUse_StreetCleaningInterval = "LandUse_StreetCleaningInterval"; 
        public const string LandUse_PollutantAvailability = "LandUse_PollutantAvailability"; 
        public const string LandUse_LastCleaned = "LandUse_LastCleaned"; 
        /// <summary>
        /// BuildupCollection has three members, a bare key and a count. PowerBuildupFunctType_,
        /// SaturationBuildupFunctType_, BuildupFunct and BldupNormalizer sit among them.
        /// BldupNormalizer begins Bld, so a prefix test on Buildup misses it, as it misses the two
        /// function-type keys.
        /// </summary>
        public const string BuildupCollection_BuildupPollutant = "BuildupCollection_BuildupPollutant"; 
        public const string BuildupCollection_MaximumBuildup = "BuildupCollection_MaximumBuildup"; 
        public const string BuildupCollection_BuildupRateConst = "BuildupCollection_BuildupRateConst"; 
        public const string PowerBuildupFunctType_PowerConst = "PowerBuildupFunctType_PowerConst"; 
        public const string SaturationBuildupFunctType_HalfSaturationConst = "SaturationBuildupFunctType_HalfSaturationConst"; 
        public const string BuildupFunct = "BuildupFunct"; 
        public const string BldupNormalizer = "BldupNormalizer"; 
        public const string BuildupCollection = "BuildupCollection"; 
        public const string BuildupCollectionCount = "BuildupCollectionCount"; 
        /// <summary>
        /// WashoffCollection has five members, a bare key and a count. WashoffFunct is a separate
        /// bare key that also starts with Washoff.
        /// </summary>
        public const string WashoffCollection_WashoffCoeff = "WashoffCollection_WashoffCoeff"; 
        public const string WashoffCollection_WashoffExp = "WashoffCollection_WashoffExp"; 
        public const string WashoffCollection_WashoffCleaningEff = "WashoffCollection_WashoffCleaningEff"; 
        public const string WashoffCollection_WashoffRemovalEff = "WashoffCollection_WashoffRemovalEff"; 
        public const string WashoffCollection_WashoffPollutant = "WashoffCollection_WashoffPollutant"; 
        public const string WashoffFunct = "WashoffFunct"; 
        public const string WashoffCollection = "WashoffCollection"; 
        public const string WashoffCollectionCount = "WashoffCollectionCount"; 
        /// <summary>
        /// ConduitControlStructureList_ holds only two members directly. The orifice, weir, rating
        /// table and function keys below use Cs-prefixed groups of their own, and
        /// ConduitControlStructureList with its Count key closes the block.
        /// </summary>
        public const string ConduitControlStructureList_CsCrestElevation = "ConduitControlStructureList_CsCrestElevation"; 
        public const string ConduitControlStructureList_CsHasFlapGate = "ConduitControlStructureList_CsHasFlapGate"; 
        /// <summary>
        /// The Cs orifice keys split into a coefficient group, circle and rectangle shape groups,
        /// the bare CsOrificeShape key and the bare CsStructureOrificeType key.
        /// </summary>
        public const string CsOrificeStructureType_CsOrificeCoefficient = "CsOrificeStructureType_CsOrificeCoefficient"; 
        public const string CsCircleOrificeType_CsOrificeDiameter = "CsCircleOrificeType_CsOrificeDiameter"; 
        public const string CsRectangleOrificeType_CsOrificeWidth = "CsRectangleOrificeType_CsOrificeWidth"; 
        public const string CsRectangleOrificeType_CsOrificeHeight = "CsRectangleOrificeType_CsOrificeHeight"; 
        public const string CsOrificeShape = "CsOrificeShape"; 
        public const string CsStructureOrificeType = "CsStructureOrificeType"; 
        /// <summary>
        /// The Cs weir keys split into CsWeirStructureType_, for coefficient and top elevation, and
        /// four shape groups. The transverse and trapezoidal groups both carry a contractions count
        /// under different text, CsTransNumberOfContractions and TrapNumberOfContractions.
        /// </summary>
        public const string CsWeirStructureType_CsWeirCoefficient = "CsWeirStructureType_CsWeirCoefficient"; 
        public const string CsWeirStructureType_CsTopElevation = "CsWeirStructureType_CsTopElevation"; 
        public const string CsTransverseWeirType_CsTransNumberOfContractions = "CsTransverseWeirType_CsTransNumberOfContractions"; 
        public const string CsTransverseWeirType_CsTransLength = "CsTransverseWeirType_CsTransLength"; 
        public const string CsSideFlowWeirType_SideFlowWeirLength = "CsSideFlowWeirType_SideFlowWeirLength"; 
        public const string CsVNotchWeirType_WeirAngle = "CsVNotchWeirType_WeirAngle"; 
        public const string CsTrapezoidalWeirType_WeirEndCoefficient = "CsTrapezoidalWeirType_WeirEndCoefficient"; 
        public const string CsTrapezoidalWeirType_TrapNumberOfContractions = "CsTrapezoidalWeirType_TrapNumberOfContractions"; 
        public const string CsTrapezoidalWeirType_TrapWeirLength = "CsTrapezoidalWeirType_TrapWeirLength"; 
        public const string CsTrapezoidalWeirType_TrapSideSlope = "CsTrapezoidalWeirType_TrapSideSlope"; 
        public const string CsStructureWeirType = "CsStructureWeirType"; 
        /// <summary>
        /// CsOutletRatingTableList follows the list layout with CsDepth and CsDischarge members.
        /// </summary>
        public const string CsOutletRatingTableList_CsDepth = "CsOutletRatingTableList_CsDepth"; 
        public const string CsOutletRatingTableList_CsDischarge = "CsOutletRatingTableList_CsDischarge"; 
        public const string CsOutletRatingTableList = "CsOutletRatingTableList"; 
        public const string CsOutletRatingTableListCount = "CsOutletRatingTableListCount"; 
        /// <summary>
        /// The two CsConduitControlFunctionType_ keys and the bare CsControlStructure key come
        /// before the list and count keys that close the block.
        /// </summary>
        public const string CsConduitControlFunctionType_CsConduitControlCoefficient = "CsConduitControlFunctionType_CsConduitControlCoefficient"; 
        public const string CsConduitControlFunctionType_CsConduitControlExponent = "CsConduitControlFunctionType_CsConduitControlExponent"; 
        public const string CsControlStructure = "CsControlStructure"; 
        public const string ConduitControlStructureList = "ConduitControlStructureList"; 
        public const string ConduitControlStructureListCount = "ConduitControlStructureListCount"; 
        /// <summary>
        /// Eight StormEvent_ keys follow. StormEvent_StormEventDepth and
        /// StormEventDepths_StormEventDepth share their member text and differ only in the prefix,
        /// StormEvent against StormEventDepths.
        /// </summary>
        public const string StormEvent_ReturnEvent = "StormEvent_ReturnEvent"; 
        public const string StormEvent_StartTime = "StormEvent_StartTime"; 
        public const string StormEvent_EndTime = "StormEvent_EndTime"; 
        public const string StormEvent_Increment = "StormEvent_Increment"; 
        public const string StormEvent_Source = "StormEvent_Source"; 
        public const string StormEvent_StormEventDepth = "StormEvent_StormEventDepth"; 
        public const string StormEvent_StormEventDuration = "StormEvent_StormEventDuration"; 
        public const string StormEvent_WasConstructed = "StormEvent_WasConstructed"; 
        /// <summary>
        /// StormEventIntensities and StormEventDepths each have one member, a bare key and a count.
        /// StormEventDepthType sits between them and starts with StormEventDepth, so a prefix test
        /// on StormEventDepth returns it along with the StormEventDepths keys.
        /// </summary>
        public const string StormEventIntensities_StormEventIntensity = "StormEventIntensities_StormEventIntensity"; 
        public const string StormEventIntensities = "StormEventIntensities"; 
        public const string StormEventIntensitiesCount = "StormEventIntensitiesCount"; 
        public const string StormEventDepthType = "StormEventDepthType"; 
        public const string StormEventDepths_StormEventDepth = "StormEventDepths_StormEventDepth"; 
        public const string StormEventDepths = "StormEventDepths"; 
        public const string StormEventDepthsCount = "StormEventDepthsCount"; 
        /// <summary>
        /// IDFCurve follows the list layout with IDFTime and IDFIntensity members.
        /// </summary>
        public const string IDFCurve_IDFTime = "IDFCurve_IDFTime"; 
        public const string IDFCurve_IDFIntensity = "IDFCurve_IDFIntensity"; 
        public const string IDFCurve = "IDFCurve"; 
        public const string IDFCurveCount = "IDFCurveCount"; 
        /// <summary>
        /// StormEventDataType is a bare key placed after the storm event lists.
        /// </summary>
        public const string StormEventDataType = "StormEventDataType"; 
        /// <summary>
        /// Nine RTKSet_ keys: R, T and K for each of the RapidInflow, ModInfiltration and
        /// SlowInfiltration stems. Each key is the prefix, a stem and one final letter, so
        /// RTKSet_SlowInfiltrationK is the SlowInfiltration stem with K.
        /// </summary>
        public const string RTKSet_RapidInflowR = "RTKSet_RapidInflowR"; 
        public const string RTKSet_RapidInflowT = "RTKSet_RapidInflowT"; 
        public const string RTKSet_RapidInflowK = "RTKSet_RapidInflowK"; 
        public const string RTKSet_ModInfiltrationR = "RTKSet_ModInfiltrationR"; 
        public const string RTKSet_ModInfiltrationT = "RTKSet_ModInfiltrationT"; 
        public const string RTKSet_ModInfiltrationK = "RTKSet_ModInfiltrationK"; 
        public const string RTKSet_SlowInfiltrationR = "RTKSet_SlowInfiltrationR"; 
        public const string RTKSet_SlowInfiltrationT = "RTKSet_SlowInfiltrationT"; 
        public const string RTKSet_SlowInfiltrationK = "RTKSet_SlowInfiltrationK"; 
        /// <summary>
        /// RTKUnitHydrographType_RTKSetID ends the list. Its member text RTKSetID contains RTKSet,
        /// but the key starts with RTKUnitHydrographType_, so a prefix test on RTKSet_ matches only
        /// the nine keys above.
        /// </summary>
        public const string RTKUnitHydrographType_RTKSetID = "RTKUnitHydrographType_RTKSetID"; 
	}
}
