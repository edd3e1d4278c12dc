/*
 * Holds string constants that name validation outcomes. Each value is spelled exactly like its
 * identifier. The keys are grouped mostly by a prefix for the kind of item being checked, such as
 * channels, outlet structures, catchments, networks, ponds and storm events, though some prefixes
 * appear again further down. Because the members are const, C# compiles their values into every
 * assembly that uses them, so changing a value means rebuilding all of those assemblies.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// The struct has only const members, so a default or new instance holds no data. Members are
	/// reached through the type name, and because they are compile-time constants they can also
	/// serve as case labels in a switch.
	/// </summary>
	public struct HHSolverValidationMessages
	{
		/// <summary>
		/// The keys are not sorted, and a prefix can appear in more than one place. Search the
		/// whole struct before adding a key, so the same outcome does not end up under two names.
		/// </summary>
		public const String UpstreamHeadwallDefinitionTypeInvalidNodeType = "UpstreamHeadwallDefinitionTypeInvalidNodeType";
		/// <summary>
		/// Both FirstFlush keys sit apart from any other group. Default string equality is
		/// case-sensitive and ordinal, so matching code must use this exact casing.
		/// </summary>
		public const String FirstFlushAreaInvalid = "FirstFlushAreaInvalid";
		public const String FirstFlushDepthInvalid = "FirstFlushDepthInvalid";
		/// <summary>
		/// These ScsCN keys cover missing storms or area data and invalid frequency, depth, area
		/// and CN values. Two more ScsCN keys follow the OutletStructure block further down.
		/// </summary>
		public const String ScsCNVolumeNoStorms = "ScsCNVolumeNoStorms";
		public const String ScsCNVolumeNoCNAreaData = "ScsCNVolumeNoCNAreaData";
		public const String ScsCNStormFrequencyInvalid = "ScsCNStormFrequencyInvalid";
		public const String ScsCNStormDepthInvalid = "ScsCNStormDepthInvalid";
		public const String ScsCNVolumeAreaInvalid = "ScsCNVolumeAreaInvalid";
		public const String ScsCNVolumeCNInvalid = "ScsCNVolumeCNInvalid";
		/// <summary>
		/// The Channel block runs through the side-slope and rating-table step keys. One more
		/// Channel key, for trapezoidal width and slopes, appears near the end of the struct.
		/// </summary>
		public const String ChannelSlopeInvalid = "ChannelSlopeInvalid";
		public const String ChannelManningsNInvalid = "ChannelManningsNInvalid";
		public const String ChannelDiameterInvalid = "ChannelDiameterInvalid";
		public const String ChannelRatingTableToleranceInvalid = "ChannelRatingTableToleranceInvalid";
		public const String ChannelRatingTableMinGreaterMax = "ChannelRatingTableMinGreaterMax";
		public const String ChannelTopChannelInvalid = "ChannelTopChannelInvalid";
		public const String ChannelWidthInvalid = "ChannelWidthInvalid";
		/// <summary>
		/// The irregular-channel keys separate a bad left or right X value, a bad main-channel X
		/// value, a main-channel X that is not found, and invalid points in the irregular table.
		/// </summary>
		public const String ChannelIrregularLefXInvalid = "ChannelIrregularLefXInvalid";
		public const String ChannelIrregularRightXInvalid = "ChannelIrregularRightXInvalid";
		public const String ChannelIrregularLeftXMainChannelInvalid = "ChannelIrregularLeftXMainChannelInvalid";
		public const String ChannelIrregularRightXMainChannelInvalid = "ChannelIrregularRightXMainChannelInvalid";
		public const String ChannelIrregularLeftXMainChannelNotFound = "ChannelIrregularLeftXMainChannelNotFound";
		public const String ChannelIrregularRightXMainChannelNotFound = "ChannelIrregularRightXMainChannelNotFound";
		public const String ChannelIrregularTableInvalidPoints = "ChannelIrregularTableInvalidPoints";
		/// <summary>
		/// These two ordering keys differ only in whether area is part of the elevation-flow order
		/// they describe.
		/// </summary>
		public const String ChannelElevFlowOrderInvalid = "ChannelElevFlowOrderInvalid";
		public const String ChannelElevFlowAreaOrderInvalid = "ChannelElevFlowAreaOrderInvalid";
		public const String ChannelSideSlopeInvalid = "ChannelSideSlopeInvalid";
		public const String ChannelRatingTableStepInvalid = "ChannelRatingTableStepInvalid";
		public const String ChannelRatingTableStepGreaterDifferenceMinMa = "ChannelRatingTableStepGreaterDifferenceMinMa";
		public const String ChannelRatingTableStepGreaterDifferenceMinMax = "ChannelRatingTableStepGreaterDifferenceMinMax";
		/// <summary>
		/// The OutletStructure block runs down to the IDs key. More OutletStructure keys appear
		/// later, for rating-table and vortex section order, rating-table limits against headwater
		/// limits, and culvert Ke and Kr coefficients.
		/// </summary>
		public const String OutletStructureEQTWTableNotSpecified = "OutletStructureEQTWTableNotSpecified";
		public const String OutletStructureHWStepInvalid = "OutletStructureHWStepInvalid";
		public const String OutletStructureTailwaterChannelNotSpecified = "OutletStructureTailwaterChannelNotSpecified";
		/// <summary>
		/// These orifice keys cover opening count, coefficient, area, datum, top elevation and
		/// circular diameter. The invert and ID keys are mixed in among them rather than grouped
		/// separately.
		/// </summary>
		public const String OutletStructureOrificeNumberOpeningsInvalid = "OutletStructureOrificeNumberOpeningsInvalid";
		public const String OutletStructureOrificeCoefficientInvalid = "OutletStructureOrificeCoefficientInvalid";
		public const String OutletStructureInvertLowerHeadwaterMinimum = "OutletStructureInvertLowerHeadwaterMinimum";
		public const String OutletStructureOrificeAreaInvalid = "OutletStructureOrificeAreaInvalid";
		public const String OutletStructureOrificeAreaDatumLowerInvert = "OutletStructureOrificeAreaDatumLowerInvert";
		public const String OutletStructureOrificeAreaTopElevationBelowEqualInvert = "OutletStructureOrificeAreaTopElevationBelowEqualInvert";
		public const String OutletStructureIDInvalid = "OutletStructureIDInvalid";
		public const String OutletStructureDownstreamIDInvalid = "OutletStructureDownstreamIDInvalid";
		public const String OutletStructureOrificeCircularDiameterInvalid = "OutletStructureOrificeCircularDiameterInvalid";
		/// <summary>
		/// The culvert keys cover barrel count, dimensions, length, the Manning's N value, the K,
		/// M, C and Y coefficients, tolerance and cross-section count. The downstream-invert
		/// culvert key appears later, among the tailwater keys.
		/// </summary>
		public const String OutletStructureCulvertNumberBarrelsInvalid = "OutletStructureCulvertNumberBarrelsInvalid";
		public const String OutletStructureCulvertWidthInvalid = "OutletStructureCulvertWidthInvalid";
		public const String OutletStructureCulvertHeightInvalid = "OutletStructureCulvertHeightInvalid";
		public const String OutletStructureCulvertLengthInvalid = "OutletStructureCulvertLengthInvalid";
		public const String OutletStructureCulvertManningsNInvalid = "OutletStructureCulvertManningsNInvalid";
		public const String OutletStructureCulvertKCoefficientInvalid = "OutletStructureCulvertKCoefficientInvalid";
		public const String OutletStructureCulvertMCoefficientInvalid = "OutletStructureCulvertMCoefficientInvalid";
		public const String OutletStructureCulvertCCoefficientInvalid = "OutletStructureCulvertCCoefficientInvalid";
		public const String OutletStructureCulvertYCoefficientInvalid = "OutletStructureCulvertYCoefficientInvalid";
		public const String OutletStructureCulvertToleranceInvalid = "OutletStructureCulvertToleranceInvalid";
		public const String OutletStructureCulvertNumberCrossSectionsInvalid = "OutletStructureCulvertNumberCrossSectionsInvalid";
		public const String OutletStructureCulvertDiameterInvalid = "OutletStructureCulvertDiameterInvalid";
		/// <summary>
		/// The weir, discharge-coefficient, stand pipe, riser, V-notch and cross-section weir keys
		/// follow here. The cross-section weir max-elevation check has two separate keys, one plain
		/// and one ending in Lower.
		/// </summary>
		public const String OutletStructureWeirLengthInvalid = "OutletStructureWeirLengthInvalid";
		public const String OutletStructureWeirCoefficientInvalid = "OutletStructureWeirCoefficientInvalid";
		public const String OutletStructureDischargeCoefficientInvalid = "OutletStructureDischargeCoefficientInvalid";
		public const String OutletStructureStandPipeDiameterInvalid = "OutletStructureStandPipeDiameterInvalid";
		public const String OutletStructureRiserTransitionElevationInvalid = "OutletStructureRiserTransitionElevationInvalid";
		public const String OutletStructureWeirDepthCoefficientIDInvalid = "OutletStructureWeirDepthCoefficientIDInvalid";
		public const String OutletStructureWeirSubmergenceIDInvalid = "OutletStructureWeirSubmergenceIDInvalid";
		public const String OutletStructureVNotchAngleInvalid = "OutletStructureVNotchAngleInvalid";
		public const String OutletStructureWeirCrosSectionOrderInvalid = "OutletStructureWeirCrosSectionOrderInvalid";
		public const String OutletStructureCrossSectionWeirMaxElevationInvalid = "OutletStructureCrossSectionWeirMaxElevationInvalid";
		public const String OutletStructureCrossSectionWeirMaxElevationInvalidLower = "OutletStructureCrossSectionWeirMaxElevationInvalidLower";
		/// <summary>
		/// HW and TW keys come in matching pairs, such as the PondNotSpecified, PondHasNoVolume and
		/// CountExceeded pairs. Keep the pairing in mind when adding a key for one side.
		/// </summary>
		public const String OutletStructureHWPondNotSpecified = "OutletStructureHWPondNotSpecified";
		public const String OutletStructureTWMinQTolInvalid = "OutletStructureTWMinQTolInvalid";
		public const String OutletStructureTWMinHWTolInvalid = "OutletStructureTWMinHWTolInvalid";
		public const String OutletStructureTWStepInvalid = "OutletStructureTWStepInvalid";
		public const String OutletStructureCulvertDownstreamInvertLessChannelInvert = "OutletStructureCulvertDownstreamInvertLessChannelInvert";
		public const String OutletStructureTWPondNotSpecified = "OutletStructureTWPondNotSpecified";
		/// <summary>
		/// These rating-table keys separate an out-of-range table, an out-of-range maximum, a table
		/// without free outfall and a table with no items. The min/max headwater comparison key is
		/// distinct from the range key below it.
		/// </summary>
		public const String OutletStructureRatingTableOutOfRange = "OutletStructureRatingTableOutOfRange";
		public const String OutletStructureRatingTableMaxOutOfRange = "OutletStructureRatingTableMaxOutOfRange";
		public const String OutletStructureMinHWGreaterThanEqualMaxHW = "OutletStructureMinHWGreaterThanEqualMaxHW";
		public const String OutletStructureHWCountExceeded = "OutletStructureHWCountExceeded";
		public const String OutletStructureHWPondHasNoVolume = "OutletStructureHWPondHasNoVolume";
		public const String OutletStructureHWRangeInvalid = "OutletStructureHWRangeInvalid";
		public const String OutletStructureTWPondHasNoVolume = "OutletStructureTWPondHasNoVolume";
		public const String OutletStructureRatingTableWithNoFreeOutfall = "OutletStructureRatingTableWithNoFreeOutfall";
		public const String OutletStructureRatingTableNoItems = "OutletStructureRatingTableNoItems";
		public const String OutletStructureTWCountExceeded = "OutletStructureTWCountExceeded";
		/// <summary>
		/// These keys cover tailwater iteration count, minimum and min-max epsilon values for TW
		/// and Q, and the TW increment. Each limit has its own key rather than one shared key.
		/// </summary>
		public const String OutletStructureTWIterationsInvalid = "OutletStructureTWIterationsInvalid";
		public const String OutletStructureTWEpsMinInvalid = "OutletStructureTWEpsMinInvalid";
		public const String OutletStructureTWEpsMinMaxInvalid = "OutletStructureTWEpsMinMaxInvalid";
		public const String OutletStructureQEpsMinInvalid = "OutletStructureQEpsMinInvalid";
		public const String OutletStructureQEpsMinMaxInvalid = "OutletStructureQEpsMinMaxInvalid";
		public const String OutletStructureTWIncrementInvalid = "OutletStructureTWIncrementInvalid";
		public const String OutletStructureIDsNotValid = "OutletStructureIDsNotValid";
		/// <summary>
		/// These two ScsCN keys continue the earlier ScsCN group.
		/// </summary>
		public const String ScsCNVolumeCInvalid = "ScsCNVolumeCInvalid";
		public const String ScsCNVolumeUCInvalid = "ScsCNVolumeUCInvalid";
		/// <summary>
		/// The Table keys carry no item prefix. TableNoItemsTable, TableNoItem and TableNoItems are
		/// three different values, so none of them matches another.
		/// </summary>
		public const String TableNoItemsTable = "TableNoItemsTable";
		public const String TableNotEnoughItems = "TableNotEnoughItems";
		public const String TableNotSorted = "TableNotSorted";
		public const String TableNoItem = "TableNoItem";
		public const String TableNoItems = "TableNoItems";
		/// <summary>
		/// The Tc keys name parameters for several methods, among them Espey-Winslow, FAA,
		/// Kirpirch, SCS, TR55 and Hec22. Each key names the method and the field together.
		/// </summary>
		public const String TcHydraulicLengthInvalid = "TcHydraulicLengthInvalid";
		public const String TcManningsNInvalid = "TcManningsNInvalid";
		public const String TcHydraulicRadiusInvalid = "TcHydraulicRadiusInvalid";
		public const String TcSlopeInvalid = "TcSlopeInvalid";
		public const String TcKCoeffInvalid = "TcKCoeffInvalid";
		public const String TcUserDefinedInvalid = "TcUserDefinedInvalid";
		public const String TcChannelFactorInvalid = "TcChannelFactorInvalid";
		public const String TcEspeyWinslowImperviousInvalid = "TcEspeyWinslowImperviousInvalid";
		public const String TcFAAOverlandQLengthInvalid = "TcFAAOverlandQLengthInvalid";
		public const String TcFAARationalCInvalid = "TcFAARationalCInvalid";
		public const String TcKirpirchTcMultiplierInvalid = "TcKirpirchTcMultiplierInvalid";
		public const String TcVelocityInvalid = "TcVelocityInvalid";
		public const String TcSCSCNInvalid = "TcSCSCNInvalid";
		public const String TcRainfallDepthInvalid = "TcRainfallDepthInvalid";
		public const String TcTR55FlowAreaInvalid = "TcTR55FlowAreaInvalid";
		public const String TcTR55WettedPerimeter = "TcTR55WettedPerimeter";
		public const String TcHec22ShallowConcType_InterceptCoefficient = "TcHec22ShallowConcType_InterceptCoefficient";
		/// <summary>
		/// These Network keys cover increments, duration, tolerances, iterations, base flow,
		/// channels, runoff method mix, storm events, outfall boundary, minimum Tc, depth, duration
		/// multiplier, inactive nodes, an empty network and orphan nodes. More Network keys appear
		/// later in the struct.
		/// </summary>
		public const String NetworkIncrementLessThanEqualToZero = "NetworkIncrementLessThanEqualToZero";
		public const String NetworkICPMIncrementLessThanOutputIncrement = "NetworkICPMIncrementLessThanOutputIncrement";
		public const String NetworkIncrementGreaterThanDuration = "NetworkIncrementGreaterThanDuration";
		public const String NetworkDurationZero = "NetworkDurationZero";
		public const String NetworkMinQToleranceGreaterMaxQTolerance = "NetworkMinQToleranceGreaterMaxQTolerance";
		public const String NetworkIterationsZero = "NetworkIterationsZero";
		public const String NetworkBaseFlowInvalid = "NetworkBaseFlowInvalid";
		public const String NetworkChannelNotSpecified = "NetworkChannelNotSpecified";
		public const String NetworkInvalidRunoffMethodMix = "NetworkInvalidRunoffMethodMix";
		public const String NetworkStormEventNotSpecified = "NetworkStormEventNotSpecified";
		public const String NetworkWrongStormEventSpecified = "NetworkWrongStormEventSpecified";
		public const String NetworkOutfallBoundaryElementInvalid = "NetworkOutfallBoundaryElementInvalid";
		public const String NetworkMinimumTcInvalid = "NetworkMinimumTcInvalid";
		public const String NetworkStormEventDepthInvalid = "NetworkStormEventDepthInvalid";
		public const String NetworkDurationMultiplierInvalid = "NetworkDurationMultiplierInvalid";
		public const String NetworkStormDepthInvalid = "NetworkStormDepthInvalid";
		public const String NetworkUpstreamDownstreamNodeInactive = "NetworkUpstreamDownstreamNodeInactive";
		public const String NetworkNoNodesLinks = "NetworkNoNodesLinks";
		public const String NetworkOrphanNode = "NetworkOrphanNode";
		/// <summary>
		/// The Catchment keys cover hydrograph ID, loss parameters, Green-Ampt and Horton values,
		/// unit-hydrograph templates, local rainfall, directly connected values, increments, shape
		/// factor, base flow, ModRat and CArea values, and the outflow node.
		/// </summary>
		public const String CatchmentHydrographIDInvalid = "CatchmentHydrographIDInvalid";
		public const String CatchmentfLossInvalid = "CatchmentfLossInvalid";
		public const String CatchmentGreenAmptPSIInvalid = "CatchmentGreenAmptPSIInvalid";
		public const String CatchmentGreenAmptKsInvalid = "CatchmentGreenAmptKsInvalid";
		public const String CatchmentGreenAmptMdInvalid = "CatchmentGreenAmptMdInvalid";
		public const String CatchmentAreaInvalid = "CatchmentAreaInvalid";
		public const String CatchmentHortonFoInvalid = "CatchmentHortonFoInvalid";
		public const String CatchmentHortonFcInvalid = "CatchmentHortonFcInvalid";
		public const String CatchmentHortonInitialAbstraction = "CatchmentHortonInitialAbstraction";
		public const String CatchmentHortonKInvalid = "CatchmentHortonKInvalid";
		public const String CatchmentDimUHNotSpecified = "CatchmentDimUHNotSpecified";
		public const String CatchmentQqpTemplateNotSpecified = "CatchmentQqpTemplateNotSpecified";
		public const String CatchmentGUHConvolutionTimeStepInvalid = "CatchmentGUHConvolutionTimeStepInvalid";
		public const String CatchmentGUHOrderInvalid = "CatchmentGUHOrderInvalid";
		public const String CatchmentLocalRainfallDisabled = "CatchmentLocalRainfallDisabled";
		public const String CatchmentLocalRainfallDepthInvalid = "CatchmentLocalRainfallDepthInvalid";
		public const String CatchmentDirectlyConnectedCNValueInvalid = "CatchmentDirectlyConnectedCNValueInvalid";
		public const String CatchmentDirectlyConnectedfLossInvalid = "CatchmentDirectlyConnectedfLossInvalid";
		public const String CatchmentDirectlyConnectedAreaInvalid = "CatchmentDirectlyConnectedAreaInvalid";
		public const String CatchmentDirectlyConnectedDepressionStorageInvalid = "CatchmentDirectlyConnectedDepressionStorageInvalid";
		public const String CatchmentCalculationIncrementInvalid = "CatchmentCalculationIncrementInvalid";
		public const String CatchmentUserDefinedShapefactorInvalid = "CatchmentUserDefinedShapefactorInvalid";
		public const String CatchmentBaseFlowInvalid = "CatchmentBaseFlowInvalid";
		public const String CatchmentModRatTargetInvalid = "CatchmentModRatTargetInvalid";
		public const String CatchmentCAreaCCoefficientInvalid = "CatchmentCAreaCCoefficientInvalid";
		public const String CatchmentCAreaAreaInvalid = "CatchmentCAreaAreaInvalid";
		public const String CatchmentModRatUserDefinedTDInvalid = "CatchmentModRatUserDefinedTDInvalid";
		public const String CatchmentCNUCPlusCExceedsMaximum = "CatchmentCNUCPlusCExceedsMaximum";
		public const String CatchmentNoOutflowNodeSpecified = "CatchmentNoOutflowNodeSpecified";
		public const String CatchmentGenUHNotSpecified = "CatchmentGenUHNotSpecified";
		public const String CatchmentScaledAreaNotEqualTotalCnArea = "CatchmentScaledAreaNotEqualTotalCnArea";
		public const String CatchmentInvalidOutflowNodeType = "CatchmentInvalidOutflowNodeType";
		public const String CatchmentLocalRainfallUnavailable = "CatchmentLocalRainfallUnavailable";
		/// <summary>
		/// These six keys carry no prefix and cover start, end and increment checks on a time
		/// range. Both less-than-zero and ordering cases have their own keys.
		/// </summary>
		public const String IncrementLessZero = "IncrementLessZero";
		public const String StartGreaterThanEnd = "StartGreaterThanEnd";
		public const String IncrementGreaterDifferenceEndStartTimes = "IncrementGreaterDifferenceEndStartTimes";
		public const String EndTimelessStartTime = "EndTimelessStartTime";
		public const String StartLessZero = "StartLessZero";
		public const String EndTimeLessZero = "EndTimeLessZero";
		/// <summary>
		/// The POS keys cover the EQTW table ID, the outlet structure, the connection and a missing
		/// pond.
		/// </summary>
		public const String POSEqtwTableIDInvalid = "POSEqtwTableIDInvalid";
		public const String POSOutletStructureInvalid = "POSOutletStructureInvalid";
		public const String POSConnectionInvalid = "POSConnectionInvalid";
		public const String POSNoPondSpecified = "POSNoPondSpecified";
		/// <summary>
		/// These Pond keys cover inverts, length, diameter, slice width, vertical increment,
		/// offsets against top size, elevation order and void space. The PondDimension and
		/// PondElevationVolume keys further down are separate groups.
		/// </summary>
		public const String PondUpstreamInvertLessDownstreamInvert = "PondUpstreamInvertLessDownstreamInvert";
		public const String PondLengthLessDifferenceUpstreamDownstreamInverts = "PondLengthLessDifferenceUpstreamDownstreamInverts";
		public const String PondDiameterInvalid = "PondDiameterInvalid";
		public const String PondSliceWidthInvalid = "PondSliceWidthInvalid";
		public const String PondVerticalIncrementInvalid = "PondVerticalIncrementInvalid";
		public const String PondBottomWidthTopOffsetExceedsTopWidth = "PondBottomWidthTopOffsetExceedsTopWidth";
		public const String PondBottomLengthLeftOffsetExceedsToplength = "PondBottomLengthLeftOffsetExceedsToplength";
		public const String PondBottomElevExceedsTopELev = "PondBottomElevExceedsTopELev";
		public const String PondVoidSpaceInvalid = "PondVoidSpaceInvalid";
		/// <summary>
		/// The Outfall keys split time-elevation checks into upper range, lower range, order and
		/// shift, plus keys for a missing boundary element and a missing elevation-flow channel.
		/// </summary>
		public const String OutfallTimeElevationTimeOutofUpperRange = "OutfallTimeElevationTimeOutofUpperRange";
		public const String OutfallTimeElevationTimeOutofLowerRange = "OutfallTimeElevationTimeOutofLowerRange";
		public const String OutfallTimeElevationOrderInvalid = "OutfallTimeElevationOrderInvalid";
		public const String OutfallTimeElevationShiftInvalid = "OutfallTimeElevationShiftInvalid";
		public const String OutfallBoundaryElementNotDefined = "OutfallBoundaryElementNotDefined";
		public const String OutfallElevationFlowChannelNotSpecified = "OutfallElevationFlowChannelNotSpecified";
		/// <summary>
		/// The Infiltration keys cover a constant flow rate, an average, head depth and a K
		/// exponent.
		/// </summary>
		public const String InfiltrationConstantFlowRateInvalid = "InfiltrationConstantFlowRateInvalid";
		public const String InfiltrationAverageInvalid = "InfiltrationAverageInvalid";
		public const String InfiltrationHeadDepthInvalid = "InfiltrationHeadDepthInvalid";
		public const String InfiltrationKExponentInvalid = "InfiltrationKExponentInvalid";
		/// <summary>
		/// After the storm count, frequency and depth keys, the inflow and outflow keys mirror each
		/// other over CN, Area, Tc and Swamp. A final key covers a storm that is not found.
		/// </summary>
		public const String TR55GraphicalPeakNumberStormsExceedSiz = "TR55GraphicalPeakNumberStormsExceedSiz";
		public const String TR55GraphicalPeakStormFreqInvalid = "TR55GraphicalPeakStormFreqInvalid";
		public const String TR55GraphicalPeakStormDepthInvalid = "TR55GraphicalPeakStormDepthInvalid";
		public const String TR55GraphicalPeakInflowCNInvalid = "TR55GraphicalPeakInflowCNInvalid";
		public const String TR55GraphicalPeakInflowAreaInvalid = "TR55GraphicalPeakInflowAreaInvalid";
		public const String TR55GraphicalPeakInflowTcInvalid = "TR55GraphicalPeakInflowTcInvalid";
		public const String TR55GraphicalPeakInflowSwampInvalid = "TR55GraphicalPeakInflowSwampInvalid";
		public const String TR55GraphicalPeakOutflowCNInvalid = "TR55GraphicalPeakOutflowCNInvalid";
		public const String TR55GraphicalPeakOutflowAreaInvalid = "TR55GraphicalPeakOutflowAreaInvalid";
		public const String TR55GraphicalPeakOutflowTcInvalid = "TR55GraphicalPeakOutflowTcInvalid";
		public const String TR55GraphicalPeakOutflowSwampInvalid = "TR55GraphicalPeakOutflowSwampInvalid";
		public const String TR55GraphicalPeakStormNotFound = "TR55GraphicalPeakStormNotFound";
		/// <summary>
		/// The Muskingum keys cover the K and X coefficients and the sub-reach count. The X key's
		/// identifier and value share the same spelling.
		/// </summary>
		public const String MuskingumKCoefficientInvalid = "MuskingumKCoefficientInvalid";
		public const String MuskinggumXCoefficientInvalid = "MuskinggumXCoefficientInvalid";
		public const String MuskingumSubReachCountInvalid = "MuskingumSubReachCountInvalid";
		/// <summary>
		/// This single key stands alone with its own prefix.
		/// </summary>
		public const String TranslateValueInvalid = "TranslateValueInvalid";
		/// <summary>
		/// The StormEvent keys cover the E, B and D coefficients, the IDF curve, an unsupported
		/// type, frequency, and non-increasing depth or intensity.
		/// </summary>
		public const String StormEventECoefficientInvalid = "StormEventECoefficientInvalid";
		public const String StormEventBCoefficientInvalid = "StormEventBCoefficientInvalid";
		public const String StormEventDCoefficientInvalid = "StormEventDCoefficientInvalid";
		public const String StormEventIDFCurveInvalid = "StormEventIDFCurveInvalid";
		public const String StormEventUnsupportedType = "StormEventUnsupportedType";
		public const String StormEventFrequencyNotSpecified = "StormEventFrequencyNotSpecified";
		public const String StormEventFrequencyInvalid = "StormEventFrequencyInvalid";
		public const String StormEventNonIncreasingDepth = "StormEventNonIncreasingDepth";
		public const String StormEventIntensityNonIncreasingDepth = "StormEventIntensityNonIncreasingDepth";
		/// <summary>
		/// The ModifiedPuls keys cover the overflow channel ID, approximate extrapolation and
		/// user-defined routing subreaches. The DimensionlessUH sort-order key follows on its own.
		/// </summary>
		public const String ModifiedPulsOverflowChannelIDInvalid = "ModifiedPulsOverflowChannelIDInvalid";
		public const String ModifiedPulsApproximateExtrapolationInvalid = "ModifiedPulsApproximateExtrapolationInvalid";
		public const String ModifiedPulsUserDefinedRoutingSubreachesInvalid = "ModifiedPulsUserDefinedRoutingSubreachesInvalid";
		public const String DimensionlessUHSortOrderInvalid = "DimensionlessUHSortOrderInvalid";
		/// <summary>
		/// The TR55Tabular keys cover CN, area, Tc, Tt, storm frequency and storm depth, a field
		/// set separate from the TR55GraphicalPeak keys above.
		/// </summary>
		public const String TR55TabularHydrographCNInvalid = "TR55TabularHydrographCNInvalid";
		public const String TR55TabularHydrographAreaInvalid = "TR55TabularHydrographAreaInvalid";
		public const String TR55TabularHydrographTcInvalid = "TR55TabularHydrographTcInvalid";
		public const String TR55TabularHydrographTtInvalid = "TR55TabularHydrographTtInvalid";
		public const String TR55TabularHydrographStormFrequencyInvalid = "TR55TabularHydrographStormFrequencyInvalid";
		public const String TR55TabularHydrographStormDepthInvalid = "TR55TabularHydrographStormDepthInvalid";
		/// <summary>
		/// These two keys separate a missing inflow from a missing outflow.
		/// </summary>
		public const String OverlayHydrographNoInflowSpecified = "OverlayHydrographNoInflowSpecified";
		public const String OverlayHydrographNoOutflowSpecified = "OverlayHydrographNoOutflowSpecified";
		/// <summary>
		/// The Rational keys cover no storms, a storm that is unspecified or missing, and a storm
		/// of an invalid type.
		/// </summary>
		public const String RationalQPeakNoStorms = "RationalQPeakNoStorms";
		public const String RationalQPeakStormNoSpecifiedOrNoExist = "RationalQPeakStormNoSpecifiedOrNoExist";
		public const String RationalQPeakInvalidStormType = "RationalQPeakInvalidStormType";
		/// <summary>
		/// These keys cover a missing hydrograph, a hydrograph that does not exist and frequency.
		/// PeakFlowEstimateNoRowsInUse, a little further down, uses a longer prefix.
		/// </summary>
		public const String PeakFlowNoHydrographSpecified = "PeakFlowNoHydrographSpecified";
		public const String PekFlowHydrographNoexists = "PekFlowHydrographNoexists";
		public const String PeakFlowFrequency = "PeakFlowFrequency";
		/// <summary>
		/// NetworkTopology is a separate prefix from Network. These keys cover node types,
		/// identical upstream and downstream nodes, a missing downstream node and pond-outlet
		/// links.
		/// </summary>
		public const String NetworkTopologyInvalidUpstreamNodeType = "NetworkTopologyInvalidUpstreamNodeType";
		public const String NetworkTopologyInvalidDownstreamNodeType = "NetworkTopologyInvalidDownstreamNodeType";
		public const String NetworkTopologyUpstreamDownstreamSame = "NetworkTopologyUpstreamDownstreamSame";
		public const String NetworkTopologyDownstreamNodeNoExist = "NetworkTopologyDownstreamNodeNoExist";
		public const String NetworkTopologyPondOutletUpstreamDownstreamSame = "NetworkTopologyPondOutletUpstreamDownstreamSame";
		public const String NetworkTopologyPondOutletUpstreamNodeInvalid = "NetworkTopologyPondOutletUpstreamNodeInvalid";
		public const String NetworkTopologyPondOutletNoUpstreamPondIsSelected = "NetworkTopologyPondOutletNoUpstreamPondIsSelected";
		public const String PeakFlowEstimateNoRowsInUse = "PeakFlowEstimateNoRowsInUse";
		/// <summary>
		/// The PondDimension keys cover pond area, depth, side slope and freeboard, and pipe
		/// diameter, barrel count, length and diameter increment.
		/// </summary>
		public const String PondDimensionPondAreaInvalid = "PondDimensionPondAreaInvalid";
		public const String PondDimensionPondDepthInvalid = "PondDimensionPondDepthInvalid";
		public const String PondDimensionPipeDiameterInvalid = "PondDimensionPipeDiameterInvalid";
		public const String PondDimensionPIpeNumberBarrelsInvalid = "PondDimensionPIpeNumberBarrelsInvalid";
		public const String PondDimensionPipeLengthInvalid = "PondDimensionPipeLengthInvalid";
		public const String PondDimensionPipeDiameterIncrementInvalid = "PondDimensionPipeDiameterIncrementInvalid";
		public const String PondDimensionPondSideSlopeInvalid = "PondDimensionPondSideSlopeInvalid";
		public const String PondDimensionPondFreeboardDepthInvalid = "PondDimensionPondFreeboardDepthInvalid";
		/// <summary>
		/// Two ordinate-count limits have separate keys, a maximum and a super maximum. The
		/// simulation-time key a few lines below also refers to the ordinate maximum.
		/// </summary>
		public const String NumberOfOrdinatesExceedsMaximum = "NumberOfOrdinatesExceedsMaximum";
		public const String NumberOfOrdinatesExceedsSuperMaximum = "NumberOfOrdinatesExceedsSuperMaximum";
		/// <summary>
		/// These Network keys continue the earlier Network group and cover the output increment and
		/// an incomplete channel.
		/// </summary>
		public const String NetworkOutputIncrementNotEqualIntervalSimulationDuration = "NetworkOutputIncrementNotEqualIntervalSimulationDuration";
		public const String NetworkOutputIncrementLessOneSecond = "NetworkOutputIncrementLessOneSecond";
		public const String NetworkChannelNotSpecifiedOrIncomplete = "NetworkChannelNotSpecifiedOrIncomplete";
		/// <summary>
		/// These attribute keys are generic and name a rule rather than an item type: greater than
		/// zero here, and further down not negative and greater than a value.
		/// </summary>
		public const String AttributeMustBeGreaterThanZero = "AttributeMustBeGreaterThanZero";
		public const String ElementNotSelected = "ElementNotSelected";
		public const String CurveHasTooFewPoints = "CurveHasTooFewPoints";
		public const String VortexValveNotSelectedForCompositeOutletStructure = "VortexValveNotSelectedForCompositeOutletStructure";
		/// <summary>
		/// StorageChamber keys cover one-chamber and two-chamber cases here. Two later keys cover
		/// interior points for depth.
		/// </summary>
		public const String StorageChamberOneChamber = "StorageChamberOneChamber";
		public const String StorageChamberTwoChambers = "StorageChamberTwoChambers";
		public const String FillVoidSpaceInvalid = "FillVoidSpaceInvalid";
		public const String AttributeCannnotBeNegative = "AttributeCannnotBeNegative";
		public const String AttributeMustBeGreaterThanValue = "AttributeMustBeGreaterThanValue";
		public const String TotalSimulationTimeExceedsMaximumOrdinates = "TotalSimulationTimeExceedsMaximumOrdinates";
		/// <summary>
		/// These OutletStructure keys continue the earlier block and cover the order of
		/// rating-table and vortex sections.
		/// </summary>
		public const String OutletStructureRatingTableSectionOrderInvalid = "OutletStructureRatingTableSectionOrderInvalid";
		public const String OutletStructureVortexCrosSectionOrderInvalid = "OutletStructureVortexCrosSectionOrderInvalid";
		/// <summary>
		/// The PondElevationVolume keys cover the starting volume and two infiltration options
		/// marked not supported.
		/// </summary>
		public const String PondElevationVolumeStartingVolumeInvalid = "PondElevationVolumeStartingVolumeInvalid";
		public const String PondElevationVolumeAvgInfiltrationNotSupported = "PondElevationVolumeAvgInfiltrationNotSupported";
		public const String PondElevationVolumeInfiltHeadInfiltrationNotSupported = "PondElevationVolumeInfiltHeadInfiltrationNotSupported";
		/// <summary>
		/// This key continues the Channel group.
		/// </summary>
		public const String ChannelTranepzoidalWidthAndSlopesInvalid = "ChannelTranepzoidalWidthAndSlopesInvalid";
		public const String StorageChamberDepthTooFewInteriorPoints = "StorageChamberDepthTooFewInteriorPoints";
		public const String StorageChamberUnconnectedInteriorPoints = "StorageChamberUnconnectedInteriorPoints";
		/// <summary>
		/// This key covers a QQp value above 1. The two keys that follow set the rating table's min
		/// and max against the headwater min and max.
		/// </summary>
		public const String QQpValueLargerThan1 = "QQpValueLargerThan1";
		public const String OutletStructureRatingTableMinBelowHWMin = "OutletStructureRatingTableMinBelowHWMin";
		public const String OutletStructureRatingTableMaxAboveHWMax = "OutletStructureRatingTableMaxAboveHWMax";
		/// <summary>
		/// These Network keys continue the group and cover the rain file and the rainfall
		/// identifier. The forecasted-rainfall key after them has no prefix.
		/// </summary>
		public const String NetworkRainFileForEpaOnly = "NetworkRainFileForEpaOnly";
		public const String NetworkRainfallNotIdentifier = "NetworkRainfallNotIdentifier";
		public const String ForecastedRainfallNotSupported = "ForecastedRainfallNotSupported";
		public const String OutletStructureCulvertKeCoefficientInvalid = "OutletStructureCulvertKeCoefficientInvalid";
		public const String OutletStructureCulvertKrCoefficientInvalid = "OutletStructureCulvertKrCoefficientInvalid";
		/// <summary>
		/// These two keys carry no group prefix and cover elevation-area pond data and the
		/// planimeter scale.
		/// </summary>
		public const String InvalidElevationAreaPondData = "InvalidElevationAreaPondData";
		public const String InvalidPlanimeterScale = "InvalidPlanimeterScale";
		/// <summary>
		/// The PPK keys separate an item that is not specified from one that does not exist, for a
		/// pond and for an outlet structure.
		/// </summary>
		public const String PPKNoPondSpecified = "PPKNoPondSpecified";
		public const String PPKNoOutletStructureSpecified = "PPKNoOutletStructureSpecified";
		public const String PPKPondNoExist = "PPKPondNoExist";
		public const String PPKOutletStructureNoExist = "PPKOutletStructureNoExist";
	}
}
