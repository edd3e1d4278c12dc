/*
 * Gives a flat set of named integer message ids as public constants on a struct that has no
 * instance members, so code refers to a warning or error by name and the compiler puts the number
 * in its place. #region blocks and short comments sort the ids into numeric bands, but the
 * declarations are not kept in numeric order. Nothing in the code checks that a number belongs to
 * only one name or stays inside its band. Whoever adds a name has to search the whole struct for a
 * free number. There is no state and no call order, because every value is settled at compile
 * time.
 */
using System;

namespace Syrofen.Support.User
{
	#region class WarningSet

	// Code for warnings.

	#region struct MessageKeyMapIds

	public struct MessageKeyMapIds
	{
		// System level.
		public const int CheckMinorLossesForSplitPipes = 5000;
		/// <summary>
		/// Takes the number one above the split-pipe check. These two are the only ids below 20000
		/// in the struct, so a test such as value &lt; 20000 picks out exactly this pair.
		/// </summary>
		public const int CheckMinorLossesForSplitPipesInAlternative = 5001;

		/// <summary>
		/// Every const here is copied into each caller as a literal at compile time. A caller in
		/// another assembly keeps the old number until it is rebuilt, so changing a value that has
		/// already shipped silently splits callers between old and new numbers.
		/// </summary>
		public const int CsdReserved20000 = 20000;
		public const int CsdReserved20001 = 20001;

		#region	Drainage (code range 36001-37000)

		/// <summary>
		/// The drainage run starts at 36001. In the block below, every number from 36002 through
		/// 36039 is held by exactly one name.
		/// </summary>
		public const int CsdOutflowNode = 36001;
		public const int CsdTopologyNodeNotInPolygon = 20003;

		/// <summary>
		/// The control-structure checks fill 36002–36005. The culvert height check already holds
		/// 36006, so a new control-structure id cannot go next in sequence here.
		/// </summary>
		public const int DMWControlStructureInvertElevation = 36002;
		public const int DMWControlStructureDownstreamID = 36003;
		public const int DMWControlStructureSameUpstreamDownstreamID = 36004;
		public const int DMWControlStructureManagerCount = 36005;
		/// <summary>
		/// Culvert checks use 36006 to 36017: six dimension and count checks, then six coefficient
		/// checks. That makes twelve names on twelve consecutive numbers.
		/// </summary>
		public const int DMWCulvertHeight = 36006;
		public const int DMWCulvertWidth = 36007;
		public const int DMWCulvertWithOvertoppingWeir = 360078;
		public const int DMWCulvertDiameter = 36008;
		public const int DMWCulvertLength = 36009;
		public const int DMWCulvertManningsN = 36010;
		public const int DMWCulvertNumberOfBarrels = 36011;
		/// <summary>
		/// The one-letter coefficient checks take 36012–36015 in the declared order C, M, K, Y. The
		/// two-letter ones take 36016 and 36017, which closes the culvert numbers.
		/// </summary>
		public const int DMWCulvertC = 36012;
		public const int DMWCulvertM = 36013;
		public const int DMWCulvertK = 36014;
		public const int DMWCulvertY = 36015;
		public const int DMWCulvertKe = 36016;
		public const int DMWCulvertKr = 36017;
		/// <summary>
		/// Orifice checks hold 36018–36023. The two Vs-invert checks, for datum and for top
		/// elevation, are the adjacent pair 36020 and 36021.
		/// </summary>
		public const int DMWOrificeDiameter = 36018;
		public const int DMWOrificeArea = 36019;
		public const int DMWOrificeDatumVsInvert = 36020;
		public const int DMWOrificeTopElevationVsInvert = 36021;
		public const int DMWOrificeNumberOfOpenings = 36022;
		public const int DMWOrificeCoefficient = 36023;
		/// <summary>
		/// Riser checks take 36024–36028. The weir coefficient and orifice coefficient ids come
		/// last, on 36027 and 36028.
		/// </summary>
		public const int DMWRiserWeirLength = 36024;
		public const int DMWRiserOrificeArea = 36025;
		public const int DMWRiserDiameter = 36026;
		public const int DMWRiserWeirCoefficient = 36027;
		public const int DMWRiserOrificeCoefficient = 36028;
		/// <summary>
		/// Weir checks run 36029–36034. The plain out-of-range id is 36032 and the Max variant is
		/// one above it at 36033, so a single test over 36032–36033 matches both.
		/// </summary>
		public const int DMWWeirLength = 36029;
		public const int DMWVnotchAngle = 36030;
		public const int DMWWeirCrossSectionCount = 36031;
		public const int DMWWeirOutOfRange = 36032;
		public const int DMWWeirOutOfRangeMax = 36033;
		public const int DMWWeirCoefficient = 36034;
		/// <summary>
		/// Headwater minimum and increment use 36035–36036. The three tailwater settings use
		/// 36037–36039, the last numbers before the pipe checks.
		/// </summary>
		public const int DMWHeadwaterMinimum = 36035;
		public const int DMWHeadwaterIncrement = 36036;
		public const int DMWTailwaterMaxIterations = 36037;
		public const int DMWTailwaterMinimum = 36038;
		public const int DMWTailwaterIncrement = 36039;

		/// <summary>
		/// The prefix changes case from DMW to Dmw here. C# names are case-sensitive, so
		/// DMWPipeDiameter would not resolve to DmwPipeDiameter. Pipe checks continue the numbering
		/// at 36040–36044.
		/// </summary>
		public const int DmwPipeUPInvertVsDNInvert = 36040;
		public const int DmwPipeLengthMinimum = 36041;
		public const int DmwPipeLengthVsSlope = 36042;
		public const int DmwPipeDiameter = 36043;
		public const int DmwPipeNumberOfBarrels = 36044;

		/// <summary>
		/// Hydrology checks hold 36045–36056, twelve consecutive numbers from the hydrograph count
		/// to the user-defined hydrograph count. Numbering then picks up at 36057 with the rainfall
		/// checks a few lines down.
		/// </summary>
		public const int DmwGuhCount = 36045;
		public const int DmwGuhConvolutionTimeStep = 36046;
		public const int DmwTimeOfConcentration = 36047;
		public const int DmwCompositeCn = 36048;
		public const int DmwCompositeArea = 36049;
		public const int DmwCatchmentArea = 36050;
		public const int DmwfLoss = 36051;
		public const int DmwGAAKs = 36052;
		public const int DmwHortonK = 36053;
		public const int DmwHortonfc = 36054;
		public const int DmwHortonfo = 36055;
		public const int DmwUserDefinedHydrographCount = 36056;

		public const int EPARunoffFailed = 20077;
		/// <summary>
		/// These two are declared before the rainfall ids but numbered after them, at 36070 and
		/// 36071. A const value comes from its literal, not its position, so the order in the
		/// source says nothing about numeric order.
		/// </summary>
		public const int DmwRationalMethodC = 36070;
		public const int DmwMixHydrologyMethods = 36071;

		/// <summary>
		/// Rainfall and storm checks take 36057–36065, from global rainfall through storm depth. No
		/// name in the struct uses 36066–36069.
		/// </summary>
		public const int DmwGlobalRainfall = 36057;
		public const int DmwRainfallStartTime = 36058;
		public const int DmwRainfallStepTime = 36059;
		public const int DmwRainfallEndTime = 36060;
		/// <summary>
		/// The two cross checks on the rainfall time settings, end against start and step against
		/// start/end, sit on 36061 and 36062, right after the three single-value time checks at
		/// 36058–36060.
		/// </summary>
		public const int DmwRainfallEndVsStartTime = 36061;
		public const int DmwRainfallStepVsStartEndTime = 36062;
		public const int DmwRainfallCount = 36063;
		public const int DmwRainfallPointVsPreviousPoint = 36064;
		public const int DmwStormEventDepth = 36065;

		/// <summary>
		/// Storm and Tc checks take 36080–36084. Nothing in the struct holds 36072–36079, so that
		/// stretch is free between 36071 and 36080.
		/// </summary>
		public const int DmwInvalidRationalMethodStorm = 36080;
		public const int DmwIdfStormDuration = 36081;
		public const int DmwTcMultiplier = 36082;
		public const int DmwInvalidGlobalStormType = 36083;
		public const int DmwInvalidLocalStormType = 36084;

		#endregion System

		#region WaterCAD (code range 201001-202000)

		#region Pump station (outlet structure)

		// Pump station.
		public const int PpkOutletStructureEQTWTableNotSpecified = 2000025;
		/// <summary>
		/// These outlet-structure ids are seven-digit numbers, well within int's limit of
		/// 2147483647. No name here holds 2000026 or 2000027. From 2000028 through 2000080, each
		/// number is used exactly once, rising by one per declaration down to the TW increment
		/// check.
		/// </summary>
		public const int PpkOutletStructureHWStepInvalid = 2000028;
		public const int PpkOutletStructureTailwaterChannelNotSpecified = 2000029;

		/// <summary>
		/// Orifice checks take 2000030–2000034. The two area-against-invert checks, for datum and
		/// for top elevation, sit together on 2000033 and 2000034.
		/// </summary>
		public const int PpkOutletStructureOrificeNumberOpeningsInvalid = 2000030;
		public const int PpkOutletStructureOrificeCoefficientInvalid = 2000031;
		public const int PpkOutletStructureOrificeAreaInvalid = 2000032;
		public const int PpkOutletStructureOrificeAreaDatumLowerInvert = 2000033;
		public const int PpkOutletStructureOrificeAreaTopElevationBelowEqualInvert = 2000034;
		/// <summary>
		/// The ID and downstream ID checks fall between the orifice and culvert groups, at 2000035
		/// and 2000036. The circular orifice diameter check then comes at 2000037, after them.
		/// </summary>
		public const int PpkOutletStructureIDInvalid = 2000035;
		public const int PpkOutletStructureDownstreamIDInvalid = 2000036;
		public const int PpkOutletStructureOrificeCircularDiameterInvalid = 2000037;
		/// <summary>
		/// Culvert checks run 2000038–2000049. Their four coefficient checks come in K, M, C, Y
		/// order on 2000043–2000046, unlike the C, M, K, Y order of the drainage culvert ids at
		/// 36012–36015. No fixed offset maps one set onto the other: C is 36012 there and 2000045
		/// here.
		/// </summary>
		public const int PpkOutletStructureCulvertNumberBarrelsInvalid = 2000038;
		public const int PpkOutletStructureCulvertWidthInvalid = 2000039;
		public const int PpkOutletStructureCulvertHeightInvalid = 2000040;
		public const int PpkOutletStructureCulvertLengthInvalid = 2000041;
		public const int PpkOutletStructureCulvertManningsNInvalid = 2000042;
		public const int PpkOutletStructureCulvertKCoefficientInvalid = 2000043;
		public const int PpkOutletStructureCulvertMCoefficientInvalid = 2000044;
		public const int PpkOutletStructureCulvertCCoefficientInvalid = 2000045;
		public const int PpkOutletStructureCulvertYCoefficientInvalid = 2000046;
		public const int PpkOutletStructureCulvertToleranceInvalid = 2000047;
		public const int PpkOutletStructureCulvertNumberCrossSectionsInvalid = 2000048;
		public const int PpkOutletStructureCulvertDiameterInvalid = 2000049;
		/// <summary>
		/// Weir and riser checks take 2000050–2000059. They include the V-notch angle at 2000056
		/// and the two cross-section maximum-elevation checks at 2000058 and 2000059.
		/// </summary>
		public const int PpkOutletStructureWeirLengthInvalid = 2000050;
		public const int PpkOutletStructureWeirCoefficientInvalid = 2000051;
		public const int PpkOutletStructureStandPipeDiameterInvalid = 2000052;
		public const int PpkOutletStructureRiserTransitionElevationInvalid = 2000053;
		public const int PpkOutletStructureWeirDepthCoefficientIDInvalid = 2000054;
		public const int PpkOutletStructureWeirSubmergenceIDInvalid = 2000055;
		public const int PpkOutletStructureVNotchAngleInvalid = 2000056;
		public const int PpkOutletStructureWeirCrosSectionOrderInvalid = 2000057;
		public const int PpkOutletStructureCrossSectionWeirMaxElevationInvalid = 2000058;
		public const int PpkOutletStructureCrossSectionWeirMaxElevationInvalidLower = 2000059;
		/// <summary>
		/// From 2000060 the headwater and tailwater checks are mixed in with other kinds: HW pond
		/// at 2000060, TW tolerances and step at 2000061–2000063, then a culvert invert check at
		/// 2000064.
		/// </summary>
		public const int PpkOutletStructureHWPondNotSpecified = 2000060;
		public const int PpkOutletStructureTWMinQTolInvalid = 2000061;
		public const int PpkOutletStructureTWMinHWTolInvalid = 2000062;
		public const int PpkOutletStructureTWStepInvalid = 2000063;
		public const int PpkOutletStructureCulvertDownstreamInvertLessChannelInvert = 2000064;
		public const int PpkOutletStructureTWPondNotSpecified = 2000065;
		/// <summary>
		/// Rating-table checks are spread over 2000066–2000067 and 2000072–2000073, with pond and
		/// count checks between them. No single sub-range catches every rating-table id.
		/// </summary>
		public const int PpkOutletStructureRatingTableOutOfRange = 2000066;
		public const int PpkOutletStructureRatingTableMaxOutOfRange = 2000067;
		/// <summary>
		/// The HW minimum-versus-maximum check is followed by the HW count check at 2000069. The
		/// matching TW count check comes five numbers later, at 2000074.
		/// </summary>
		public const int PpkOutletStructureMinHWGreaterThanEqualMaxHW = 2000068;
		public const int PpkOutletStructureHWCountExceeded = 2000069;
		public const int PpkOutletStructureHWPondHasNoVolume = 2000070;
		public const int PpkOutletStructureTWPondHasNoVolume = 2000071;
		public const int PpkOutletStructureRatingTableWithNoFreeOutfall = 2000072;
		public const int PpkOutletStructureRatingTableNoItems = 2000073;
		public const int PpkOutletStructureTWCountExceeded = 2000074;
		/// <summary>
		/// The block ends with iteration, epsilon and increment settings on 2000075–2000080. Each
		/// epsilon has a Min check and a MinMax check on neighbouring numbers: 2000076/2000077 for
		/// TW and 2000078/2000079 for Q.
		/// </summary>
		public const int PpkOutletStructureTWIterationsInvalid = 2000075;
		public const int PpkOutletStructureTWEpsMinInvalid = 2000076;
		public const int PpkOutletStructureTWEpsMinMaxInvalid = 2000077;
		public const int PpkOutletStructureQEpsMinInvalid = 2000078;
		public const int PpkOutletStructureQEpsMinMaxInvalid = 2000079;
		public const int PpkOutletStructureTWIncrementInvalid = 2000080;

		#endregion Pump station (outlet structure)

		#endregion ControlStructureWarning range 200001-200200

		#region StormCAD (code range 36001-37000)

		// Control structures.
		public const int SwmmStructureHeadloss = 36101;        // Invalid headloss NaN etc.
		public const int SwmmCatchbasinInletCapture = 36102;    // Invalid capture discharge or ponded depth NaN etc.
		public const int SwmmCulvertData = 36103;              // Invalid culvert data entry.
		/// <summary>
		/// The SWMM structure ids cover 36101–36109 with one number per name. No name here holds
		/// 36110, and the manhole/catchbasin checks start at 36111.
		/// </summary>
		public const int SwmmNumberOfBarrels = 36104;
		public const int SwmmCatchments = 36105;    // invalid catchment calculations
		public const int SwmmGutters = 36106;    // invalid gutter calculations
		public const int SwmmOutfallElevationFlow = 36107;
		public const int SwmmNoControlStructureAssigned = 36108; // THIS SHOULD NEVER HAPPEN!
		public const int SwmmVariantRoughnessMethod = 36109; // Pipes with a variant roughness method also have non zero Manning's n values.

		// General SWMM implicit and explicit warning messages.
		public const int SwmmNoPressurePipe = 37000;      // 'Ignoring pressure branches: Pipe %s ("%s to %s")',
		/// <summary>
		/// This group runs 37000–37004 here. It resumes at 37005 after the six-digit ids below,
		/// which form their own sequence and do not follow on from 37004.
		/// </summary>
		public const int SwmmNoPressureJunction = 37001;      // 'Ignoring pressure junctions: Junction %s',
		public const int SwmmNoPollutantSelected = 37002;      // 'No additional pollutants are selected - Pollutant selection will be ignored',
		public const int SwmmDryTimeIncrement = 37003;      // 'Invalid dry time increment - Defaulting to 1 hour',
		public const int SwmmNoPollutographSelected = 37004;
		/// <summary>
		/// The six-digit SWMM ids start at 201241 and run with no gap through 201256. That is
		/// sixteen numbers across the loss-method, suction/stop-structure and interface-file
		/// entries.
		/// </summary>
		public const int SwmmBulkCatchmentLossMethodNotCalcOptions = 201241;
		public const int SwmmCatchmentLossMethodNotCalcOptions = 201242;

		/// <summary>
		/// Suction-element and stop-structure entries take 201243 and 201244, right after the two
		/// catchment loss-method entries.
		/// </summary>
		public const int SwmmInconsistenSuctionElements = 201243;
		public const int SwmmStopStructuresIgnored = 201244;

		/// <summary>
		/// Five not-exist ids on 201245–201249, one each for the rainfall, runoff, Rdii,
		/// hot-start-to-use and inflow files.
		/// </summary>
		public const int SwmmInterfaceRainfallFileNotExist = 201245;
		public const int SwmmInterfaceRunoffFileNotExist = 201246;
		public const int SwmmInterfaceRdiiFileNotExist = 201247;
		public const int SwmmInterfaceHotStartFileToUseNotExist = 201248;
		public const int SwmmInterfaceInflowFileNotExist = 201249;

		/// <summary>
		/// Seven empty-file ids on 201250–201256. Hot start has both a to-save and a to-use entry
		/// here, and the outflow file appears only in this list. The empty list and the not-exist
		/// list above therefore do not line up one to one, and no fixed offset pairs them.
		/// </summary>
		public const int SwmmInterfaceRainfallFileEmpty = 201250;
		public const int SwmmInterfaceRunoffFileEmpty = 201251;
		public const int SwmmInterfaceRdiiFileEmpty = 201252;
		public const int SwmmInterfaceHotStartFileToSaveEmpty = 201253;
		public const int SwmmInterfaceHotStartFileToUseEmpty = 201254;
		public const int SwmmInterfaceInflowFileEmpty = 201255;
		public const int SwmmInterfaceOutflowFileEmpty = 201256;

		/// <summary>
		/// SWMM numbering resumes at 37005 and runs with no gap to 37019. It covers pollutograph
		/// and conversion checks, time and station ordering, the routing increment, shape, polygon
		/// and coordinate checks, and import notices.
		/// </summary>
		public const int SwmmPollutographNegativeConcentration = 37005;
		public const int SwmmPollutographNegativeMass = 37006;
		public const int SwmmNegativeMassConversionRate = 37007;
		public const int SwmmTimesNotIncreasing = 37008;
		public const int SwmmNegativeTime = 37009;
		public const int SwmmClosedIrregularChannel = 37010;
		public const int SwmmStationsMustBeIncreasing = 37011;
		public const int SwmmRoutingIncrementLessThanOutputIncrement = 37012;
		public const int SwmmShapeCompatibility = 37013;
		public const int SwmmConduitPolygon = 37014;
		public const int SwmmNodeCoordinates = 37015;
		public const int SwmmOldSwmmFile = 37016;
		public const int SwmmDWFMonthAndDailyPatterns = 37017;
		public const int SwmmHourlyPatternImport = 37018;
		public const int SwmmPumpControlsAssumed = 37019;

		// Manhole/catchbasin warnings.
		public const int CSDManholeCatchbasinInvalidSize = 36111;
		/// <summary>
		/// Manhole/catchbasin ids run 36111–36116 with no gap, from size and invert through the two
		/// below-zero depth-area curve checks.
		/// </summary>
		public const int CSDManholeCatchbasinInvalidInvert = 36112;
		public const int CSDManholeCatchbasinNoDepthAreaCurve = 36113;
		public const int CSDManholeCatchbasinWrongDepthOrder = 36114;
		public const int CSDManholeCatchbasinDepthInCurveLessThanZero = 36115;
		public const int CSDManholeCatchbasinAreaInCurveLessThanZero = 36116;

		// Inlet warnings.
		public const int CSDInletCapacityLessThanZero = 36117;
		/// <summary>
		/// Inlet checks skip 36120. Capacity and the first two rating-curve checks take
		/// 36117–36119, and the rest continue at 36121–36123, so the next free number is not simply
		/// one above the last.
		/// </summary>
		public const int CSDInletRatingCurveInflowWrongOrder = 36118;
		public const int CSDInletRatingCurveInflowLessThanZero = 36119;
		public const int CSDInletRatingCurveCapturedFlowLessThanZero = 36121;
		public const int CSDInletRatingCurveInflowLessThanCapturedFlow = 36122;
		public const int CSDInletNoInletRatingCurve = 36123;

		// Inflow warnings.
		public const int CSDInflowHydrographPointsLessThanTwo = 36124;
		/// <summary>
		/// Inflow checks take 36124–36127: point count, time order, then the below-zero checks for
		/// hydrograph flow and fixed flow.
		/// </summary>
		public const int CSDInflowWrongTimeOrder = 36125;
		public const int CSDInflowHydrographFlowLessThanZero = 36126;
		public const int CSDInflowFixedFlowLessThanZero = 36127;

		// Wet well warnings.
		public const int CSDWetWellWrongDepthOrder = 36128;
		/// <summary>
		/// Wet-well numbering jumps from 36128 to 36131, and nothing holds 36129 or 36130. It then
		/// runs on to 36137. The two storage starting-elevation checks at 36135 and 36136 sit
		/// inside this wet-well run.
		/// </summary>
		public const int CSDWetWellDepthLessThanZero = 36131;
		public const int CSDWetWellAreaLessThanZero = 36132;
		public const int CSDWetWellConstantAreaLessThanZero = 36133;
		public const int CSDWetWellMaxDepthEqualOrLessThanZero = 36134;
		public const int CSDStorageStartWSElevLowerThanStorageBottom = 36135;
		public const int CSDStorageStartWSElevHigherThanStorageTop = 36136;
		public const int CSDWetWellNoDepthAreaCurve = 36137;

		// Channel connection warnings.
		public const int CSDNoChannelConnectedToCrossSectionNode = 36138;
		/// <summary>
		/// The channel connection ids are 36138 and 36139. No name holds 36140, and cross-section
		/// numbering starts at 36141.
		/// </summary>
		public const int CSDGenericChannelStationWrongOrder = 36139;

		// Cross-section warnings.
		public const int CSDManningNDepthTypeNoNDepthCurve = 36141;
		/// <summary>
		/// Cross-section ids run 36141–36148, skip 36149 and 36150, and continue 36151–36158. The
		/// last two, 36157 and 36158, are the inactive upstream and downstream node checks for
		/// links.
		/// </summary>
		public const int CSDManningNFlowTypeNoNFlowCurve = 36142;
		public const int CSDManningNFlowTypeWrongFlowOrder = 36143;
		public const int CSDManningNDepthTypeWrongDepthOrder = 36144;
		/// <summary>
		/// Manning's n gets a zero-or-below check at 36145 and a too-large check at 36146. The
		/// horizontal-segment checks for the same value are split across 36148 and 36151 by the
		/// skipped numbers.
		/// </summary>
		public const int CSDManningEqualOrLessThanZero = 36145;
		public const int CSDManningTooLarge = 36146;
		public const int CSDLinkLengthEqualOrLessThanZero = 36147;
		public const int CSDFirstManningInHorizontalSegmentZero = 36148;
		public const int CSDManningInHorizontalSegmentLessThanZero = 36151;
		/// <summary>
		/// The two trapezoidal data checks differ only in whether zero is included: LessThanZero at
		/// 36152 and EqualToOrLessThanZero at 36153. The area-zero check follows at 36154.
		/// </summary>
		public const int CSDCrossSectionTrapezoidalDataLessThanZero = 36152;
		public const int CSDCrossSectionTrapezoidalDataEqualToOrLessThanZero = 36153;
		public const int CSDCrossSectionTrapezoidalAreaZero = 36154;
		public const int CSDCrossSectionGenericNoStationElevInput = 36155;
		public const int CSDManningTrapezoidalShapeHasHorizontalSegmentManning = 36156;
		public const int CSDLinkUpstreamNodeInactive = 36157;
		public const int CSDLinkDownstreamNodeInactive = 36158;

		// Catchbasin warnings.
		public const int CSDCatchbasinHasMoreThanOneGutterComeOut = 36159;

		// Outfall warnings.
		public const int CSDOutfallBoundaryElementTypeNoReferencedElement = 20244;
		/// <summary>
		/// Outfall checks after the 20244 reference check run 36160–36164. 36160 is in use even
		/// though 36110, 36120, 36130, 36140, 36150, 36170, 36180, 36190 and 36200 are not, so no
		/// digit rule tells which numbers in this sequence are free.
		/// </summary>
		public const int CSDOutfallElevFlowWrongElevOrder = 36160;
		public const int CSDOutfallNoElevFlowCurve = 36161;
		public const int CSDOutfallNoTidalCurve = 36162;
		public const int CSDOutfallTidalTypeWrongTimeOrder = 36163;
		public const int CSDBoundaryElementOfOutfallInactive = 36164;

		// Pond warnings.
		public const int CSDPondElevationAreaPercentVoidSpaceLargerThan100 = 36165;
		/// <summary>
		/// The first four pond ids form a two-by-two set. Area then volume for the above-100 case
		/// takes 36165–36166, and area then volume for the zero-or-below case takes 36167–36168.
		/// </summary>
		public const int CSDPondElevationVolumePercentVoidSpaceLargerThan100 = 36166;
		public const int CSDPondElevationAreaPercentVoidSpaceEqualToOrLessThanZero = 36167;
		public const int CSDPondElevationVolumePercentVoidSpaceEqualToOrLessThanZero = 36168;
		/// <summary>
		/// Pond numbering skips 36170 after the elevation-order check at 36169 and resumes at 36171
		/// with the area and volume checks.
		/// </summary>
		public const int CSDPondWrongElevationOrder = 36169;
		public const int CSDPondAreaLessThanZero = 36171;
		public const int CSDPondVolumeLessThanZero = 36172;
		public const int CSDPondVolumeWrongOrder = 36173;
		/// <summary>
		/// The storage volume-function checks, coefficient zero and exponent below zero, sit inside
		/// the pond run at 36174–36175, between the volume-order check and the two no-curve checks.
		/// </summary>
		public const int CSDStorageVolumeFunctionCoefficientZero = 36174;
		public const int CSDStorageVolumeFunctionExponentLessThanZero = 36175;
		public const int CSDPondNoElevationAreaCurve = 36176;
		public const int CSDPondNoElevationVolumeCurve = 36177;
		/// <summary>
		/// Pond pipe-volume checks take 36178 and 36179, then skip 36180 for the barrel check at
		/// 36181.
		/// </summary>
		public const int CSDPondPipeVolumeDiameterLessThanZero = 36178;
		public const int CSDPondPipeVolumePipeLengthLessThanZero = 36179;
		public const int CSDPondPipeVolumeNoBarrel = 36181;

		// Conduit warnings.
		public const int CSDConduitNoPipeCatalogReference = 36182;
		/// <summary>
		/// Conduit ids run 36182–36189, skip 36190, continue 36191–36199, skip 36200, and end at
		/// 36201–36204. The catalog-pipe and local-pipe zero checks are mixed together on
		/// 36183–36187, not grouped by source.
		/// </summary>
		public const int CSDCatalogPipeSpanZero = 36183;
		public const int CSDLocalPipeDiameterZero = 36184;
		public const int CSDLocalPipeSpanZero = 36185;
		public const int CSDLocalPipeRiseZero = 36186;
		public const int CSDCatalogPipeDiameterZero = 36187;
		/// <summary>
		/// Link invert checks are spread out: below node invert 36188, above rim 36189, above pond
		/// top 36191, below pond bottom 36204, and above outfall 36248.
		/// </summary>
		public const int CSDLinkInvertLowerThanNodeInvert = 36188;
		public const int CSDLinkInvertHigherThanNodeRim = 36189;
		public const int CSDLinkInvertHigherThanAdjacentPondTopElev = 36191;
		public const int CSDConduitClosedConduitTypeHasSegmentManning = 36192;
		/// <summary>
		/// Entrance loss and exit loss each get a below-zero and an above-one check on consecutive
		/// numbers, 36193–36194 and 36195–36196.
		/// </summary>
		public const int CSDConduitEntranceLossLessThanZero = 36193;
		public const int CSDConduitEntranceLossLagerThanOne = 36194;
		public const int CSDConduitExitLossLessThanZero = 36195;
		public const int CSDConduitExitLossLargerThanOne = 36196;
		public const int CSDLinkUpstreamDownstreamSameNode = 36197;
		public const int CSDConduitOrChannelInvertNotSet = 36198;
		public const int CSDCatalogPipeHasHorizontalSegmentManning = 36199;
		/// <summary>
		/// The slope checks are 36201 for zero, 36202 for too large and 36203 for adverse. The
		/// pond-bottom invert check at 36204 ends the conduit run.
		/// </summary>
		public const int CSDLinkSlopeZero = 36201;
		public const int CSDLinkSlopeTooLarge = 36202;
		public const int CSDLinkHasAdverseSlope = 36203;
		public const int CSDLinkInvertLowerThanAdjacentPondBottomElev = 36204;

		// Outlet structure warnings.
		public const int CSDOutletStructureUpstreamPondInactive = 36205;
		/// <summary>
		/// Outlet-structure checks continue 36205–36208 from the inactive pond check through the
		/// node-with-more-links check.
		/// </summary>
		public const int CSDOutletStructureNoLinkConnected = 36206;
		public const int CSDOutletStructureInactiveLinkConnected = 36207;
		public const int CSDOutletStructureNodeMoreLinksConnected = 36208;

		/// <summary>
		/// Calculation and network checks take 36209–36216 with no gap, directly after the
		/// outlet-structure ids.
		/// </summary>
		public const int CSDCalculationTerminateTimeZero = 36209;
		public const int CSDCalculationTimeStepZero = 36210;
		/// <summary>
		/// The two plotting time-step checks are not adjacent: less than the calc step at 36211 and
		/// zero at 36213, with the computation distance check between them.
		/// </summary>
		public const int CSDPlottingTimeStepLessThanCalcTimeStep = 36211;
		public const int CSDComputationDistanceZero = 36212;
		public const int CSDPlottingTimeStepZero = 36213;
		public const int CSDGutterNotConnectToCorrectNodes = 36214;
		public const int CSDDisconnectedNetwork = 36215;
		public const int ScenarioWithInvalidCalculationOption = 36216;

		// Catch-all StormCAD warnings (do not use for new code).
		public const int CSDPondOutletStructureNotSameManner = 36217;
		/// <summary>
		/// The catalogue inlet, gutter and ditch checks run from 36219 up to 36250, but for the
		/// structure width check at 36301.
		/// </summary>
		public const int CSDPondBottomVolumeTooSmall = 36218;

		public const int CSDNoCatalogInletsSupported = 36219;
		public const int CSDNoCatalogInletReference = 36220;
		/// <summary>
		/// The structure length check at 36221 and the structure width check at 36301 are 80 apart.
		/// Code that handles every catalog inlet size id has to list both numbers, not a single
		/// range.
		/// </summary>
		public const int CSDCatalogInletStructureLengthInvalid = 36221;
		/// <summary>
		/// The numbers up to 36300 are all taken, so this check has the first free one after them.
		/// </summary>
		public const int CSDCatalogInletStructureWidthInvalid = 36301;
		/// <summary>
		/// On-grade slope and n, road and gutter cross slope, and gutter width take 36222–36227.
		/// The gutter-versus-road cross slope check at 36226 has a curb counterpart at 36297.
		/// </summary>
		public const int CSDOnGradeLongitudinalSlopeInvalid = 36222;
		public const int CSDOnGradeManningsNInvalid = 36223;
		public const int CSDRoadCrossSlopeInvalid = 36224;
		public const int CSDGutterCrossSlopeInvalid = 36225;
		public const int CSDGutterComparedToRoadCrossSlopeInvalid = 36226;
		public const int CSDGutterWidthInvalid = 36227;
		/// <summary>
		/// Slot, ditch, grate, depression, curb opening and throat checks fill 36228–36239.
		/// Catalog-inlet and local names are mixed through the range, not grouped by source.
		/// </summary>
		public const int CSDCatalogInletSlotWidthInvalid = 36228;
		public const int CSDLocalSlotLengthInvalid = 36229;
		public const int CSDLocalDitchBottomWidthInvalid = 36230;
		public const int CSDLocalDitchSideSlopeInvalid = 36231;
		public const int CSDCatalogInletGrateWidthInvalid = 36232;
		public const int CSDLocalGrateLengthInvalid = 36233;
		public const int CSDCatalogInletDepressionWidthInvalid = 36234;
		public const int CSDCatalogInletLocalDepressionInvalid = 36235;
		public const int CSDCatalogInletCurbOpeningHeightInvalid = 36236;
		public const int CSDCatalogInletThroatAngleInvalid = 36237;
		public const int CSDLocalCurbOpeningLengthInvalid = 36238;
		public const int CSDLocalGrateCloggingInvalid = 36239;
		/// <summary>
		/// Depth-capture curve checks take 36240–36243 and inflow-capture curve checks take
		/// 36244–36246. Both start with an ordering check, but the inflow set lists captured flow
		/// (36245) before flow to inlet (36246).
		/// </summary>
		public const int CSDInletDepthCaptureCurveDepthWrongOrder = 36240;
		public const int CSDInletDepthCaptureCurveDepthLessThanZero = 36241;
		public const int CSDInletDepthCaptureCurveCapturedFlowLessThanZero = 36242;
		public const int CSDInletDepthCaptureCurveMustBeSag = 36243;
		public const int CSDInletInflowCaptureCurveFlowToInletWrongOrder = 36244;
		public const int CSDInletInflowCaptureCurveCapturedFlowLessThanZero = 36245;
		public const int CSDInletInflowCaptureCurveFlowToInletLessThanZero = 36246;
		public const int CSDCatalogInletOutOfRangeDuringSimulation = 36247;

		public const int CSDLinkInvertHigherThanOutfall = 36248;

		/// <summary>
		/// Percent capture is checked on both sides at 36249 (below zero) and 36250 (above 100
		/// percent). These are the last numbers before the engine condition ids.
		/// </summary>
		public const int CSDInletPercentCaptureLessThanZero = 36249;
		public const int CSDInletPercentCaptureGreaterThan100Percent = 36250;

		/// <summary>
		/// Seven engine conditions take three numbers each from 36251 to 36271. Each has its base
		/// id, then TimeStepSummary at base + 1 and RunSummary at base + 2, with bases at 36251 +
		/// 3k for k = 0 to 6. For example, Surcharged is k = 6, so its base is 36251 + 18 = 36269,
		/// its time-step summary is 36270 and its run summary is 36271.
		/// </summary>
		public const int DWEngineIsFlooded = 36251;
		public const int DWEngineIsFloodedTimeStepSummary = 36252;
		public const int DWEngineIsFloodedRunSummary = 36253;
		public const int DWEngineIsDry = 36254;
		public const int DWEngineIsDryTimeStepSummary = 36255;
		public const int DWEngineIsDryRunSummary = 36256;
		public const int DWEngineIsNotConverging = 36257;
		public const int DWEngineIsNotConvergingTimeStepSummary = 36258;
		public const int DWEngineIsNotConvergingRunSummary = 36259;
		/// <summary>
		/// Overflowing is the fourth condition, k = 3. Its base is 36251 + 9 = 36260, so its
		/// summaries are 36261 and 36262.
		/// </summary>
		public const int DWEngineIsOverflowing = 36260;
		public const int DWEngineIsOverflowingTimeStepSummary = 36261;
		public const int DWEngineIsOverflowingRunSummary = 36262;
		public const int DWEngineIsPossibleHydraulicJump = 36263;
		public const int DWEngineIsPossibleHydraulicJumpTimeStepSummary = 36264;
		public const int DWEngineIsPossibleHydraulicJumpRunSummary = 36265;
		public const int DWEngineIsSuperCritical = 36266;
		public const int DWEngineIsSuperCriticalTimeStepSummary = 36267;
		public const int DWEngineIsSuperCriticalRunSummary = 36268;
		public const int DWEngineIsSurcharged = 36269;
		public const int DWEngineIsSurchargedTimeStepSummary = 36270;
		public const int DWEngineIsSurchargedRunSummary = 36271;

		public const int CSDLocalDitchBottomWidthTooSmallInvalid = 36272;

		// API 1000 numbers start at 36272.
		public const int RTKSetIDNotSelected = 36272;
		/// <summary>
		/// Rapid, Moderate and Slow take three consecutive numbers each, in R, T, K order. The
		/// group bases are 36273, 36276 and 36279, and a suffix sits at base + 0, 1 or 2. For
		/// example, ModerateK is 36276 + 2 = 36278 and SlowT is 36279 + 1 = 36280.
		/// </summary>
		public const int RTKRapidRZero = 36273;
		public const int RTKRapidTZero = 36274;
		public const int RTKRapidKZero = 36275;
		public const int RTKModerateRZero = 36276;
		public const int RTKModerateTZero = 36277;
		public const int RTKModerateKZero = 36278;
		public const int RTKSlowRZero = 36279;
		public const int RTKSlowTZero = 36280;
		public const int RTKSlowKZero = 36281;
		/// <summary>
		/// The two RTK entries after the zero-value grid are 36282 and 36283. The gutter-link
		/// checks start one above, at 36284.
		/// </summary>
		public const int RTKTSmallValue = 36282;
		public const int RTKSetIDDeleted = 36283;

		/// <summary>
		/// Gutter-link and shape checks run with no gap from 36284 to 36300. Together with the
		/// catalog inlet width check at 36301, every number from 36284 to 36301 is held.
		/// </summary>
		public const int CSDGutterLinkMaxDepthInvalid = 36284;
		/// <summary>
		/// Parabolic gutter height and width are each checked alone at 36285 and 36286. They are
		/// checked against each other at 36298, under a name without the CSD prefix.
		/// </summary>
		public const int CSDGutterParabolicHeightInvalid = 36285;
		public const int CSDGutterParabolicWidthInvalid = 36286;
		/// <summary>
		/// Curb cross slope is checked alone at 36287 and against road cross slope at 36297. This
		/// matches the gutter-versus-road check at 36226.
		/// </summary>
		public const int CSDCurbCrossSlopeInvalid = 36287;
		public const int CSDGutterLinkLongitudinalSlopeInvalid = 36288;
		/// <summary>
		/// The left side slope, right side slope and bottom width checks at 36289–36291 have no
		/// ditch qualifier in their names. The local ditch side slope and bottom width checks are
		/// separate ids at 36231 and 36230.
		/// </summary>
		public const int CSDLeftSideSlopeInvalid = 36289;
		public const int CSDRightSideSlopeInvalid = 36290;
		public const int CSDBottomWidthInvalid = 36291;
		public const int CSDIrregularNotAsInterceptGutter = 36292;
		/// <summary>
		/// The three DW not-supported ids take 36293–36295, in the order additional carryover,
		/// known flow, additional subsurface. The crown boundary type check follows at 36296.
		/// </summary>
		public const int CSDDWAdditionalCarryoverNotSupported = 36293;
		public const int CSDDWKnownFlowNotSupported = 36294;
		public const int CSDDWAdditionalSubsurfaceNotSupported = 36295;
		public const int CSDCrownBoundaryTypeNotSupported = 36296;
		public const int CurbCrossSlopeComparedToRoadCrossSlopeInvalid = 36297;
		public const int ParabolicGutterHeightComparedToWidthInvalid = 36298;
		public const int CSDCulvertHeadwallIsValidButConduitIsFalse = 36299;
		public const int CSDConduitHasTransitionAtEachEnd = 36300;

		// SWMM import warnings.
		public const int SewerCADManningsImport = 37000;
		public const int SewerCADDiversionIgnored = 37001;
		public const int SewerCADFMainSettingIgnored = 37002;
		public const int SewerCADPumpControlsIgnored = 37003;
		public const int SewerCADConstantHorsepowerTranslated = 37004;
		public const int GravityDiversionsNotHandled = 37005;

		#endregion StormCAD (code range 36001-37000)

		#region Darwin Designer reserved range (40000-40999)

		// Network solver unbalanced.
		public const int IdahoSystemUnbalanced = 40000;

		// Trials exceeded.
		public const int IdahoMaxTrialsExceeded = 40001;

		// Model has disconnected links and nodes.
		public const int IdahoNodeDisconnected = 40002;

		// A pump is above its maximum operating point.
		public const int IdahoPumpExceedsOperatingPoint = 40003;

		// Negative pressures exist.
		public const int IdahoNegativePressure = 40004;

		// Unbalanced network solution.
		public const int IdahoUnbalanced = 40005;

		// Unstable trial solutions.
		public const int IdahoUnstable = 40006;

		// Solution impossible as stated.
		public const int IdahoDisconnected = 40007;

		// Pump cannot deliver required flow or head.
		public const int IdahoPumpCannotDeliverFlowOrHead = 40008;

		// A control valve cannot deliver required flow.
		public const int IdahoValveCannotDeliverFlow = 40009;

		// System has ill-conditioned hydraulic derivatives.
		public const int IdahoIllConditioned = 40010;

		// Unable to compute relative pump speed.
		public const int IdahoUnableToComputeOmegaForVSPump = 40011;

		// Excessive change in link flows in one trial.
		public const int IdahoUnsupportedStartAndEndNodeConfiguration = 40012;

		// Valve unable to supply desired pressure.
		public const int IdahoValveCannotSupplyPressure = 40013;

		// Extended period summary messages.
		// Summary of time step.
		public const int IdahoCalcSummaryTrialRelativeFlowChange = 40014;

		// A link is disconnecting from the system.
		public const int IdahoDisconnecting = 40015;

		// A tank has become empty.
		public const int IdahoTankEmpty = 40016;

		// Result set has inconsistent pump results.
		public const int IdahoInconsistentPumpBatteryResults = 40017;

		// Demand is disconnected from the rest of the system.
		public const int IdahoDemandDisconnected = 40018;

		// Variable speed pump will not meet target value with lowest allowable speed.
		public const int IdahoPumpFixedFlowTargetIsTooLow = 40019;

		// Tank pressure is below low level alarm threshold.
		public const int IdahoTankLowLevelAlarm = 40020;

		// Tank pressure is above high level alarm threshold.
		public const int IdahoTankHighLevelAlarm = 40021;

		// Tank pressure exceeds full level.
		public const int IdahoTankFull = 40022;

		// Valve headloss is smaller than when fully open.
		public const int IdahoValveHeadLossSmallerThanWhenFullyOpen = 40023;

		// Control action executed on valve with pattern.
		public const int IdahoControlActionExecutedOnValveWithPattern = 40024;

		// Reverse flow occurs in pipe.
		public const int IdahoReverseFlow = 40025;

		// Pump cannot deliver head.
		public const int IdahoPumpCannotDeliverHead = 40026;

		// Pump does not meet net positive suction head requred by pump.
		public const int IdahoPumpFailsNPSHR = 40027;

		#endregion	Darwin Designer reserved range (40000-40999)

		#region WaterCAD General (40200-40999)

		// Water tanks and reservoirs.
		public const int PressureReservoirIsEmptying = 40200;
		/// <summary>
		/// Filling and emptying ids run 40200–40203: reservoir emptying, reservoir filling, tank
		/// emptying, tank filling. The closed states for reservoir and tank come later, at 40209
		/// and 40210.
		/// </summary>
		public const int PressureReservoirIsFilling = 40201;
		public const int PressureTankIsEmptying = 40202;
		public const int PressureTankIsFilling = 40203;

		// Pressure element messages.
		public const int PressureElementIsClosed = 40204;
		/// <summary>
		/// Element closed and open are 40204 and 40205. Active is at 40211 and temporarily closed
		/// at 40212, so the element-state ids do not form one run.
		/// </summary>
		public const int PressureElementIsOpen = 40205;

		// Significant changes in link flow, headloss or velocity.
		public const int PressureLinkStatusChange = 40206;

		/// <summary>
		/// Link changes by cause are spread over 40207 (node control), 40208 (time control) and
		/// 40213 (rule). The general status change sits at 40206.
		/// </summary>
		public const int PressureLinkChangedByNodeControl = 40207;

		public const int PressureLinkChangedByTimeControl = 40208;
		public const int PressureReservoirIsClosed = 40209;
		public const int PressureTankIsClosed = 40210;
		public const int PressureElementIsActive = 40211;

		/// <summary>
		/// These two close the group. Every number from 40200 through 40213 is held by exactly one
		/// name.
		/// </summary>
		public const int PressureElementIsTemporarilyClosed = 40212;
		public const int PressureLinkChangedByRule = 40213;

		#endregion WaterCAD General (40100-40999)

		#region WaterCAD reserved range (41000-41999)

		// WaterCAD Validation.
		public const int PressureEngineErrorCheckModel = 41000;

		// Low memory.
		public const int PressureEngineInsufficientMemoryAvailable = 41101;

		// WaterCAD engine execution.
		public const int PressureEngineCannotSolveNetworkHydraulicEquations = 41110;
		/// <summary>
		/// The execution failures are 41110 for hydraulics and 41120 for water quality transport,
		/// ten apart. The low-memory id at 41101 comes before them, and no name holds the numbers
		/// in between.
		/// </summary>
		public const int PressureEngineCannotSolveWaterQualityTransportEquations = 41120;

		// WaterCAD data input validation.
		// Fatal Input Errors.
		public const int PressureEngineErrorInInputData = 41200;
		/// <summary>
		/// The fatal input ids are sparse. After 41200 the names take 41207, 41208, 41210, 41223
		/// and 41224, then 41252–41260 with no gap. No name holds the other numbers in 41201–41260.
		/// </summary>
		public const int PressureEngineActionCannotControlCheckValve = 41207;
		public const int PressureEngineReferenceToUndefinedNode = 41208;
		public const int PressureEngineReferenceToUndefinedLink = 41210;
		public const int PressureEngineNotEnoughNodesInNetwork = 41223;
		public const int PressureEngineNoTanksOrReservoirsInNetwork = 41224;
		/// <summary>
		/// The five parallel-VSP checks at 41252–41256 name five ways two parallel pumps can
		/// differ: pump curve, maximum speed, target heads, controlling node and connected nodes.
		/// </summary>
		public const int PressureEngineParallelVSPsDifferentPumpCurve = 41252;
		public const int PressureEngineParallelVSPsDifferentMaximumSpeed = 41253;
		public const int PressureEngineParallelVSPsDifferentTargetHeads = 41254;
		public const int PressureEngineParallelVSPsControlledByDifferentNodes = 41255;
		public const int PressureEngineParallelVSPsConnectedToDifferentNodes = 41256;
		/// <summary>
		/// Simple-control checks for condition, action and comparison operator take 41257–41259.
		/// The pump curve check at 41260 ends this run.
		/// </summary>
		public const int PressureEngineInvalidConditionForSimpleControl = 41257;
		public const int PressureEngineInvalidActionForSimpleControl = 41258;
		public const int PressureEngineInvalidComparisonOperatorForSimpleControl = 41259;
		public const int PressureEngineInvalidPumpCurve = 41260;

		// File handling errors.
		public const int PressureEngineCannotOpenReportFile = 41303;
		/// <summary>
		/// File errors run 41303–41305 and 41307–41309. No name in the struct holds 41306.
		/// </summary>
		public const int PressureEngineCannotOpenBinaryOutputFile = 41304;
		public const int PressureEngineCannotOpenHydraulicsFile = 41305;
		public const int PressureEngineCannotReadHydraulicsFile = 41307;
		public const int PressureEngineCannotSaveResultsToFile = 41308;
		public const int PressureEngineCannotSaveResultsToReportFile = 41309;

		/// <summary>
		/// Non-fatal validation ids take 41350–41356 with no gap. 41350 is the general entry, and
		/// the six after it name particular causes.
		/// </summary>
		public const int PressureEngineMiscellaneousNonFatalValidationWarnings = 41350;
		public const int PressureEngineIsolationValvesNotLoadedWarning = 41351;
		public const int PressureEngineControlsNotLoadedWarning = 41352;
		public const int PressureEngineNeededFireFlowWarning = 41353;
		public const int PressureEngineVariableSpeedDriveWithNoEfficiencyCurve = 41354;
		public const int PressureEngineHasSystemDisconnections = 41355;
		/// <summary>
		/// The simple-control time-based condition has two ids: this one at 41356 and
		/// PressureEngineSimpleControlTimeBasedConditionValidationWarning at 41606. Code raising
		/// one of them must pick the name that matches its stage.
		/// </summary>
		public const int PressureEngineSimpleControlTimeBasedConditionWarning = 41356;

		// PDD method validation errors.
		public const int PressureEngineUndefinedPDDFunction = 41400;
		/// <summary>
		/// The PDD checks run 41400–41405. The demand-percent pair at 41404 and 41405 covers the
		/// below-zero side and the above-hundred side.
		/// </summary>
		public const int PressureEngineReferencePressureMustBeGreaterThanZero = 41401;
		public const int PressureEngineThresholdPressureMustBeGreaterThanZero = 41402;
		public const int PressureEnginePowerFunctionExponentMustBeGreaterThanZero = 41403;
		public const int PressureEnginePddDemandPercentMustNotBeNegative = 41404;
		public const int PressureEnginePddDemandPercentMustNotExceedHundred = 41405;

		// pressure engine non fatal input errors.
		public const int PressureEngineDifferentTargetHeadsForSameControlNode = 41500;
		/// <summary>
		/// Deleted and Undefined forms of one reference sit on neighbouring numbers, Deleted first:
		/// global PDD function 41501/41502, local 41503/41504, pump definition 41516/41517, control
		/// node 41518/41519, GPV curve 41525/41526, downstream pipe 41528/41529, and the four
		/// control condition/action pairs on 41534–41541.
		/// </summary>
		public const int PressureEngineDeletedGlobalPDDFunction = 41501;
		public const int PressureEngineUndefinedGlobalPDDFunction = 41502;
		public const int PressureEngineDeletedLocalPDDFunction = 41503;
		public const int PressureEngineUndefinedLocalPDDFunction = 41504;
		public const int PressureEngineWaterQualityValueCannotBeNegative = 41505;
		public const int PressureEngineUndefinedConstituentPattern = 41506;
		public const int PressureEngineEmitterCoefficientCannotBeNegative = 41507;
		public const int PressureEngineUndefinedRENDATIAPattern = 41508;
		/// <summary>
		/// Minimum elevation against base (41509) and operating range (41510) have wet-well
		/// counterparts at 41741 and 41740, in the opposite order.
		/// </summary>
		public const int PressureEngineMinimumElevationMustBeGreaterThanOrEqualToBaseElevation = 41509;
		public const int PressureEngineInvalidTankOperatingRange = 41510;
		/// <summary>
		/// The tank diameter, area, curve point count and active volume checks take 41511–41514.
		/// The wet-well counterparts sit inside 41742–41746, with an unknown-section id among them.
		/// </summary>
		public const int PressureEngineTankDiameterMustBeGreaterThanZero = 41511;
		public const int PressureEngineTankAreaMustBeGreaterThanZero = 41512;
		public const int PressureEngineNotEnoughPointsInTankCrossSectionCurve = 41513;
		public const int PressureEngineActiveVolumeMustBeGreaterThanZero = 41514;
		public const int PressureEnginePipeDiameterMustBeGreaterThanZero = 41515;
		public const int PressureEngineDeletedPumpDefinition = 41516;
		public const int PressureEngineUndefinedPumpDefinition = 41517;
		public const int PressureEngineDeletedOrInactiveControlNode = 41518;
		public const int PressureEngineUndefinedControlNode = 41519;
		public const int PressureEnginePumpPowerMustBeGreaterThanZero = 41520;
		public const int PressureEngineInitialRelativeSpeedCannotBeNegative = 41521;
		public const int PressureEngineUndefinedPumpSpeedPattern = 41522;
		public const int PressureEngineMaximumRelativeSpeedFactorMustBeGreaterThanZero = 41523;
		/// <summary>
		/// Valve diameter at 41524 is followed by the GPV curve reference and point-count checks at
		/// 41525–41527. The GPV curve content checks come much later, at 41674–41677.
		/// </summary>
		public const int PressureEngineValveDiameterMustBeGreaterThanZero = 41524;
		public const int PressureEngineDeletedGPVCurve = 41525;
		public const int PressureEngineUndefinedGPVCurve = 41526;
		public const int PressureEngineNotEnoughPointsInGPVCurve = 41527;
		public const int PressureEngineDeletedOrInactiveDownstreamPipe = 41528;
		public const int PressureEngineUndefinedDownstreamPipe = 41529;
		public const int PressureEngineControlNodeCannotHaveDemands = 41530;
		public const int PressureEngineUndefinedDemandPattern = 41531;
		public const int PressureEnginePipeReferencesUndefinedNode = 41532;
		public const int PressureEngineDirectedNodeReferencesUndefinedNode = 41533;
		public const int PressureEngineDeletedControlCondition = 41534;
		public const int PressureEngineUndefinedControlCondition = 41535;
		public const int PressureEngineDeletedControlAction = 41536;
		public const int PressureEngineUndefinedControlAction = 41537;
		public const int PressureEngineDeletedControlThenAction = 41538;
		public const int PressureEngineUndefinedControlThenAction = 41539;
		public const int PressureEngineDeletedControlElseAction = 41540;
		public const int PressureEngineUndefinedControlElseAction = 41541;
		/// <summary>
		/// Condition element 41542 and action element 41545 do not follow the paired layout in the
		/// same way. The action element's Undefined form is right after it at 41546, while the
		/// condition element's Undefined form is at 41769.
		/// </summary>
		public const int PressureEngineDeletedOrInactiveConditionElement = 41542;
		public const int PressureEngineInvalidClockTime = 41543;
		public const int PressureEngineInvalidTimeFromStart = 41544;
		public const int PressureEngineDeletedOrInactiveActionElement = 41545;
		public const int PressureEngineUndefinedActionElement = 41546;
		/// <summary>
		/// Tolerance checks for age, constituent and trace take 41548–41550. The viscosity and
		/// specific gravity checks at 41551–41552 are named as must-be-above-zero, not
		/// cannot-be-negative.
		/// </summary>
		public const int PressureEnginePumpSpeedFactorCannotBeNegative = 41547;
		public const int PressureEngineAgeToleranceCannotBeNegative = 41548;
		public const int PressureEngineConstituentToleranceCannotBeNegative = 41549;
		public const int PressureEngineTraceToleranceCannotBeNegative = 41550;
		public const int PressureEngineLiquidKinematicViscosityMustBeGreaterThanZero = 41551;
		public const int PressureEngineSpecificGravityMustBeGreaterThanZero = 41552;
		public const int PressureEngineDeletedOrInactiveTraceNode = 41553;
		public const int PressureEngineUndefinedTraceNode = 41554;
		public const int PressureEngineDeletedConstituent = 41555;
		public const int PressureEngineUndefinedConstituent = 41556;
		public const int PressureEngineDiffusivityCannotBeNegative = 41557;
		/// <summary>
		/// Pipe length must be above zero at 41558. Pipe roughness and minor loss are
		/// cannot-be-negative checks at 41559 and 41560, and valve minor loss uses the same wording
		/// at 41561.
		/// </summary>
		public const int PressureEnginePipeLengthMustBeGreaterThanZero = 41558;
		public const int PressureEnginePipeRoughnessCannotBeNegative = 41559;
		public const int PressureEnginePipeMinorLossCannotBeNegative = 41560;
		public const int PressureEngineValveMinorLossCannotBeNegative = 41561;
		public const int PressureEngineDeletedPDDSelectionSet = 41562;
		public const int PressureEngineNotEnoughPointsInPDDFunctionCurve = 41563;
		public const int PressureEngineSimpleControlCannotReferenceCompositeCondition = 41564;
		public const int PressureEngineSimpleControlCannotReferenceCompositeAction = 51565;
		public const int PressureEngineNotEnoughPointsInPattern = 51566;
		/// <summary>
		/// Design discharge and head each get an above-zero check, at 41567 and 41568, and a
		/// maximum-operating rule, at 41569 and 41570, in the same discharge-then-head order.
		/// </summary>
		public const int PressureEngineDesignDischargeMustBeGreaterThanZero = 41567;
		public const int PressureEngineDesignHeadMustBeGreaterThanZero = 41568;
		public const int PressureEngineDesignDischargeMaxOperatingDischargeRuleViolated = 41569;
		public const int PressureEngineDesignHeadMaxOperatingHeadRuleViolated = 41570;
		/// <summary>
		/// Multiple-point pump curve checks start with point count and consistency at 41571–41572.
		/// They continue at 41669–41671 with duplicate, non-increasing-flow and negative checks.
		/// The head-direction check is separate, at 41785.
		/// </summary>
		public const int PressureEngineNotEnoughPointsInMultiplePointPumpCurve = 41571;
		public const int PressureEngineInconsistentMutliplePointPumpCurve = 41572;
		public const int PressureEngineDirectedNodeHasInvalidDownstreamLink = 41573;
		public const int PressureEngineOrphanedNode = 41574;
		public const int PressureEngineInvalidTankCompartmentSizes = 41575;
		/// <summary>
		/// The duplicate-times rule at 41576 belongs with the pattern rules at 41592–41594. The gas
		/// and energy code repeat this set at 65152–65156 and 67027–67031.
		/// </summary>
		public const int PressureEnginePatternCannotHaveDuplicateTimes = 41576;
		/// <summary>
		/// The threshold-above-reference rule at 41577 ties together the two single-value pressure
		/// checks at 41401 and 41402.
		/// </summary>
		public const int PressureEngineThresholdPressureMustBeGreaterThanReferencePressure = 41577;
		/// <summary>
		/// Fire flow checks come in the order deleted selection set, needed flow above zero, upper
		/// limit above zero, then upper limit above needed flow. The pairwise rule at 41581 follows
		/// both single-value rules.
		/// </summary>
		public const int PressureEngineDeletedFireFlowSelectionSet = 41578;
		public const int PressureEngineNeededFireFlowMustBeGreaterThanZero = 41579;
		public const int PressureEngineFireFlowUpperLimitMustBeGreaterThanZero = 41580;
		public const int PressureEngineFireFlowUpperLimitMustBeGreaterThanNeededFireFlow = 41581;
		/// <summary>
		/// The isolation valve reference pipe checks are at 41582–41584. The gas code has its own
		/// deleted/undefined pair for the same reference at 65120 and 65121.
		/// </summary>
		public const int PressureEngineDeletedIsolationValveReferencePipe = 41582;
		public const int PressureEngineUndefinedIsolationValveReferencePipe = 41583;
		public const int PressureEngineIsolationValveReferencesUndefinedLink = 41584;
		public const int PressureEngineMaximumLagPumpsExceeded = 41585;
		public const int PressureEngineFireFlowNoFireFlowNodesSelectedForRun = 41586;
		/// <summary>
		/// PDD function curve checks take 41587–41589 for duplicate points, non-increasing values
		/// and negative values. The point-count check for the curve is earlier, at 41563.
		/// </summary>
		public const int PressureEnginePDDFunctionContainsDuplicatePoints = 41587;
		public const int PressureEnginePDDFunctionContainsNonIncreasingValues = 41588;
		public const int PressureEnginePDDFunctionContainsNegativeValues = 41589;
		/// <summary>
		/// VSP and VSPB each get a constant-power-curve check, on the adjacent numbers 41590 and
		/// 41591.
		/// </summary>
		public const int PressureEngineVSPCannotHaveConstantPowerCurve = 41590;
		public const int PressureEngineVSPBCannotHaveConstantPowerCurve = 41591;
		public const int PressureEngineFirstMultiplierMustMatchLastPatternMultiplier = 41592;
		public const int PressureEngineFirstTimeInPatternCannotBeZero = 41593;
		public const int PressureEnginePatternPointsOutOfOrder = 41594;
		/// <summary>
		/// Isolated node and isolated pipe at 41595 and 41596 come before the three whole-model
		/// failures at 41597–41599: topological validation, load and validate. The run failure is
		/// at 41602.
		/// </summary>
		public const int PressureEngineIsolatedNode = 41595;
		public const int PressureEngineIsolatedPipe = 41596;
		public const int PressureEngineFailedTopologicalValidation = 41597;
		public const int PressureEngineFailedToLoadModel = 41598;
		public const int PressureEngineFailedToValidateModel = 41599;
		public const int PressureEnginePipeReferencesDeletedOrInactiveNode = 41600;
		public const int PressureEngineLinkStartAndEndNodesAreTheSame = 41601;
		public const int PressureEngineFailedToRunModel = 41602;
		/// <summary>
		/// Two thresholds are built into these names: more than 100 disconnected elements at 41603
		/// and more than 20 negative pressures at 41605. The number is part of the name, not a
		/// value in the code.
		/// </summary>
		public const int PressureEngineMoreThan100DisconnectedElements = 41603;
		public const int PressureEngineOutOfMemory = 41604;
		public const int PressureEngineMoreThan20NegativePressures = 41605;
		public const int PressureEngineSimpleControlTimeBasedConditionValidationWarning = 41606;
		public const int PressureEngineTopologicalValidationOutOfMemory = 41607;
		/// <summary>
		/// From 41608 through 41661 every name starts with PressureEngineUnknown, 54 consecutive
		/// numbers with no gap. Later Unknown names, such as 41721, 41744, 41781 and 41886–41888,
		/// sit outside this span.
		/// </summary>
		public const int PressureEngineUnknownPddFunctionType = 41608;
		public const int PressureEngineUnknownConstituentSourceType = 41609;
		public const int PressureEngineUnknownTankMixingModel = 41610;
		public const int PressureEngineUnknownFrictionMethod = 41611;
		public const int PressureEngineUnknownWallReactionOrder = 41612;
		public const int PressureEngineUnknownPumpStatus = 41613;
		public const int PressureEngineUnknownPumpDefinitionType = 41614;
		public const int PressureEngineUnknownPressureValveSetting = 41615;
		public const int PressureEngineUnknownValveSetting = 41616;
		public const int PressureEngineUnknownControlType = 41617;
		public const int PressureEngineUnknownControlPriority = 41618;
		public const int PressureEngineUnknownLogicalOperator = 41619;
		public const int PressureEngineUnknownSimpleConditionType = 41620;
		/// <summary>
		/// Condition-attribute ids run 41621–41629 per element kind: node, tank, pump, pipe,
		/// pressure valve, FCV, GPV and TCV. The hydro tank and surge tank attribute ids are at
		/// 41721 and 41722.
		/// </summary>
		public const int PressureEngineUnknownControlConditionElementType = 41621;
		public const int PressureEngineUnknownControlConditionNodeAttribute = 41622;
		public const int PressureEngineUnknownControlConditionTankAttribute = 41623;
		public const int PressureEngineUnknownControlConditionPumpAttribute = 41624;
		public const int PressureEngineUnknownControlConditionPipeAttribute = 41625;
		public const int PressureEngineUnknownControlConditionPressureValveAttribute = 41626;
		public const int PressureEngineUnknownControlConditionFCVAttribute = 41627;
		public const int PressureEngineUnknownControlConditionGPVAttribute = 41628;
		public const int PressureEngineUnknownControlConditionTCVAttribute = 41629;
		public const int PressureEngineUnknownCompareOperator = 41630;
		public const int PressureEngineUnknownSimpleActionType = 41631;
		/// <summary>
		/// Action-status ids 41632–41637 and action-attribute ids 41644–41649 cover the same six
		/// element kinds in different orders. Status goes pipe, pump, TCV, FCV, pressure valve,
		/// GPV, while attribute goes pipe, pump, TCV, GPV, FCV, pressure valve. No single offset
		/// maps one set onto the other.
		/// </summary>
		public const int PressureEngineUnknownControlActionPipeStatus = 41632;
		public const int PressureEngineUnknownControlActionPumpStatus = 41633;
		public const int PressureEngineUnknownControlActionTCVStatus = 41634;
		public const int PressureEngineUnknownControlActionFCVStatus = 41635;
		public const int PressureEngineUnknownControlActionPressureValveStatus = 41636;
		public const int PressureEngineUnknownControlActionGPVStatus = 41637;
		public const int PressureEngineUnknownCalculationType = 41638;
		/// <summary>
		/// Condition-status ids 41639–41642 cover pump, pipe, valve and GPV. There is a single
		/// Valve entry here, not the separate TCV, FCV and pressure-valve entries of the
		/// action-status set.
		/// </summary>
		public const int PressureEngineUnknownControlConditionPumpStatus = 41639;
		public const int PressureEngineUnknownControlConditionPipeStatus = 41640;
		public const int PressureEngineUnknownControlConditionValveStatus = 41641;
		public const int PressureEngineUnknownControlConditionGPVStatus = 41642;
		public const int PressureEngineUnknownControlConditionType = 41643;
		public const int PressureEngineUnknownControlActionPipeAttribute = 41644;
		public const int PressureEngineUnknownControlActionPumpAttribute = 41645;
		public const int PressureEngineUnknownControlActionTCVAttribute = 41646;
		public const int PressureEngineUnknownControlActionGPVAttribute = 41647;
		public const int PressureEngineUnknownControlActionFCVAttribute = 41648;
		public const int PressureEngineUnknownControlActionPressureValveAttribute = 41649;
		public const int PressureEngineUnknownControlActionType = 41650;
		public const int PressureEngineUnknownTankSection = 41651;
		public const int PressureEngineUnknownOperatingRangeType = 41652;
		public const int PressureEngineUnknownVSPType = 41653;
		public const int PressureEngineUnknownTimeAnalysisType = 41654;
		public const int PressureEngineUnknownPatternFormat = 41655;
		public const int PressureEngineUnknownApplyFireFlows = 41656;
		public const int PressureEngineUnknownIsolationValveInitialSetting = 41657;
		public const int PressureEngineUnknownPipeStatus = 41658;
		public const int PressureEngineUnknownNormalDemandAdjustmentsType = 41659;
		public const int PressureEngineUnknownUnitDemandAdjustmentsType = 41660;
		public const int PressureEngineUnknownPipeRoughnessAdjustmentsType = 41661;
		/// <summary>
		/// The tank cross-section curve end-point rules are at 41662 and 41663. The wet-well curve
		/// has the same pair at 41747 and 41748.
		/// </summary>
		public const int PressureEngineFirstPointInTankCrossSectionCurveMustBeZeroZero = 41662;
		public const int PressureEngineLastPointInTankCrossSectionCurveMustBeOneOne = 41663;
		public const int PressureEngineTankCrossSectionCurveContainsNegativeValues = 43664;
		public const int PressureEngineTankCrossSectionCurveContainsDuplicateValues = 43665;
		public const int PressureEngineTankCrossSectionCurveContainsNonIncreasingValues = 43666;
		public const int PressureEnginePipeMissingOneOrBothEndNodes = 43667;
		public const int PressureEngineMoreThan100PipesMissingOneOrBothEndNodes = 43668;
		/// <summary>
		/// The multiple-point pump curve trio continues at 41669. In the GPV (41674), turbine
		/// (41701), rating (41734) and NPSH (41945) curve sets the order is negative, duplicate,
		/// non-increasing, then an infinity check. This pump set has no infinity check and puts
		/// negative last.
		/// </summary>
		public const int PressureEngineMultiplePointPumpCurveContainsDuplicatePoints = 41669;
		public const int PressureEngineMultiplePointPumpCurveContainsNonIncreasingFlows = 41670;
		public const int PressureEngineMultiplePointPumpCurveContainsNegativeValues = 41671;
		public const int PressureEngineNegativeValueInPumpPattern = 41672;
		public const int PressureEngineCannotHaveVSPBActionsForSimpleControl = 41673;
		public const int PressureEngineGPVCurveContainsNegativeValues = 41674;
		public const int PressureEngineGPVCurveContainsDuplicatePoints = 41675;
		public const int PressureEngineGPVCurveContainsNonIncreasingValues = 41676;
		public const int PressureEngineGPVCurveContainsInfinityValues = 41677;
		/// <summary>
		/// License and product checks take 41678–41680: pipe count over the licence, no valid
		/// licence, and analysis type not supported for the product.
		/// </summary>
		public const int PressureEnginePipeCountLicensedExceeded = 41678;
		public const int PressureEngineNotValidLicenseInPlace = 41679;
		public const int PressureEngineUnsupportedAnalysisTypeForProduct = 41680;
		public const int PressureEngineHydropenumaticTankVolumeMustBeGreaterThanZero = 41681;
		public const int PressureEngineAtmosphericPressureMustBeGreaterThanZero = 41682;
		/// <summary>
		/// The RENDATIA ids are spread over 41508, 41683, 41715 and 41730, so a search by number
		/// will not find them together.
		/// </summary>
		public const int PressureEngineRENDATIAOffMustBeGreaterThanRENDATIAOn = 41683;
		/// <summary>
		/// The time settings sit together at 41684–41687: step factoring into duration, duration at
		/// or above zero, step above zero, and maximum trials above zero.
		/// </summary>
		public const int PressureEngineHydraulicTimeStepMustFactorIntoDuration = 41684;
		public const int PressureEngineDurationMustBeGreaterThanOrEqualToZero = 41685;
		public const int PressureEngineHydraulicTimeStepMustBeGreaterThanZero = 41686;
		public const int PressureEngineMaximumTrialsMustBeGreaterThanZero = 41687;
		public const int PressureEngineInvalidControlNodeType = 41688;
		public const int PressureEngineHydrantLateralLengthMustBeGreaterThanZero = 41689;
		public const int PressureEngineHydrantLateralDiameterMustBeGreaterThanZero = 41690;
		public const int PressureEngineHydrantLateralMinorLossCannotBeNegative = 41691;
		public const int PressureEngineDeletedOutputSelectionSelectionSet = 41692;
		/// <summary>
		/// Variable reporting time-step rules take 41693–41696, from needing at least one entry
		/// through the first entry starting at hydraulic time zero.
		/// </summary>
		public const int PressureEngineVariableReportingTimeStepsMustIncludeAtLeastOneEntry = 41693;
		public const int PressureEngineVariableReportingTimeStepsNoResultsWouldBeStored = 41694;
		public const int PressureEngineVariableReportingTimeStepsContantStepsMustFactor = 41695;
		public const int PressureEngineVariableReportingTimeStepsFirstEntryMustStartAtHydraulicTimeZero = 41696;
		public const int PressureEngineInvalidTraceNodeType = 41697;
		/// <summary>
		/// Flushing ids start at 41698–41699 and 41705–41706, with the turbine curve checks at
		/// 41700–41704 between them. More flushing ids sit at 41784, 41838–41852, 41875–41877,
		/// 41908–41909 and 41925.
		/// </summary>
		public const int PressureEngineDeletedFlushingPipeSelectionSet = 41698;
		public const int PressureEngineMustDefineAtLeastOneValidTargetPipe = 41699;
		public const int PressureEngineNotEnoughPointsInTurbineCurve = 41700;
		public const int PressureEngineTurbineCurveContainsNegativeValues = 41701;
		public const int PressureEngineTurbineCurveContainsDuplicatePoints = 41702;
		public const int PressureEngineTurbineCurveContainsNonIncreasingValues = 41703;
		public const int PressureEngineTurbineCurveContainsInfinityValues = 41704;
		public const int PressureEngineMustDefineAtLeastOneFlushingEvent = 41705;
		public const int PressureEngineEveryFlushingEventMustHaveAtLeastOneValidFlushingNode = 41706;
		public const int PressureEngineHammerOrificeFlowMustBeGreaterThanZero = 41707;
		public const int PressureEngineHammerOrificePressureDropMustBeGreaterThanZero = 41708;
		public const int PressureEngineInvalidActionReference = 41709;
		public const int PressureEngineUndefinedActionReference = 41710;
		/// <summary>
		/// The suction-side VSP control node has two rules on different numbers: tank at 41711 and
		/// wet well at 41796.
		/// </summary>
		public const int PressureEngineSuctionSideVSPControlNodeMustBeTank = 41711;
		public const int PressureEngineInvalidElevation = 41712;
		/// <summary>
		/// Initial liquid volume and effective volume each get an above-zero check and a
		/// below-total check. These are 41713 and 41716 for initial liquid volume and 41717 and
		/// 41714 for effective volume, with a RENDATIA id at 41715 in between.
		/// </summary>
		public const int PressureEngineInitialLiquidVolumeMustBeGreaterThanZero = 41713;
		public const int PressureEngineEffectiveVolumeMustBeLessThanTotalVolume = 41714;
		public const int PressureEngineRENDATIAOnMustBeGreaterThanMinimumElevation = 41715;
		public const int PressureEngineInitialLiquidVolumeMustBeLessThanTotalVolume = 41716;
		public const int PressureEngineEffectiveVolumeMustBeGreaterThanZero = 41717;
		/// <summary>
		/// The periodic head and periodic flow patterns each have a time-zero check, at 41718 and
		/// 41719.
		/// </summary>
		public const int PressureEnginePeriodicHeadPatternMissingTimeZero = 41718;
		public const int PressureEnginePeriodicFlowPatternMissingTimeZero = 41719;
		public const int PressureEngineConstantAreaHydropneumaticTankControlsNotInPlace = 41720;
		public const int PressureEngineUnknownControlConditionHydroTankAttribute = 41721;
		public const int PressureEngineUnknownControlConditionSurgeTankAttribute = 41722;
		public const int PressureEngineDeletedOrInactivePipeWithWye = 41723;
		public const int PressureEngineUndefinedPipeWithWye = 41724;
		public const int PressureEngineDeletedControlSet = 41725;
		public const int PressureEngineUnknownPatternCategory = 41726;
		public const int PressureEngineVLADischargeCoefficientMustBeGreaterThanZero = 41727;
		public const int PressureEngineHammerTypicalFlowMustBeGreaterThanOrEqualToZero = 41728;
		public const int PressureEngineTCVDischargeCoefficientMustBeGreaterThanZero = 41729;
		public const int PressureEngineRENDATIAOnMustBeSufficientlyAboveTankBase = 41730;
		public const int PressureEngineDeletedUnitDemand = 41731;
		public const int PressureEngineUndefinedUnitDemand = 41732;
		/// <summary>
		/// Rating curve checks take 41733–41737: point count first, then negative, duplicate,
		/// non-increasing and infinity.
		/// </summary>
		public const int PressureEngineNotEnoughPointsInRatingCurve = 41733;
		public const int PressureEngineRatingCurveContainsNegativeValues = 41734;
		public const int PressureEngineRatingCurveContainsDuplicatePoints = 41735;
		public const int PressureEngineRatingCurveContainsNonIncreasingValues = 41736;
		public const int PressureEngineRatingCurveContainsInfinityValues = 41737;
		/// <summary>
		/// The rule that one control node may have only one VSPB is at 41738. The parallel-VSPB
		/// rule is a separate id at 41868.
		/// </summary>
		public const int PressureEngineMoreThanOneVSPBCannotControlTheSameControlNode = 41738;
		public const int PressureEngineIsolationValveDiameterMustBeGreaterThanZero = 41739;
		/// <summary>
		/// Wet-well ids take 41740–41751 with no gap. They run operating range, minimum elevation
		/// against base, diameter, area, section, active volume, curve point count, the two curve
		/// end-point rules, then negative, duplicate and non-increasing curve values.
		/// </summary>
		public const int PressureEngineInvalidWetWellOperatingRange = 41740;
		public const int PressureEngineMinimumWetWellElevationMustBeGreaterThanOrEqualToBaseElevation = 41741;
		public const int PressureEngineWetWellDiameterMustBeGreaterThanZero = 41742;
		public const int PressureEngineWetWellAreaMustBeGreaterThanZero = 41743;
		public const int PressureEngineUnknownWetWellSection = 41744;
		public const int PressureEngineWetWellActiveVolumeMustBeGreaterThanZero = 41745;
		public const int PressureEngineNotEnoughPointsInWetWellCrossSectionCurve = 41746;
		public const int PressureEngineFirstPointInWetWellCrossSectionCurveMustBeZeroZero = 41747;
		public const int PressureEngineLastPointInWetWellCrossSectionCurveMustBeOneOne = 41748;
		public const int PressureEngineWetWellCrossSectionCurveContainsNegativeValues = 41749;
		public const int PressureEngineWetWellCrossSectionCurveContainsDuplicateValues = 41750;
		public const int PressureEngineWetWellCrossSectionCurveContainsNonIncreasingValues = 41751;
		/// <summary>
		/// The alarm checks at 41752–41754 cover high alarm outside range, low alarm outside range,
		/// and low alarm at or above high alarm.
		/// </summary>
		public const int PressureEngineHighAlarmIsOutsideOperatingRange = 41752;
		public const int PressureEngineLowAlarmIsOutsideOperatingRange = 41753;
		public const int PressureEngineLowAlarmIsEqualToOrHigherThanHighAlarm = 41754;
		public const int PressureEngineCannotHaveMoreThanTwoPipesConnectedToAnAirValveThatSupportsAirRelease = 41755;
		public const int PressureEngineOutfallBoundaryElevationFlowCurveNotSupported = 41756;
		/// <summary>
		/// Valve setting pattern and closure checks fill 41757–41768. The characteristics curve
		/// sub-run at 41759–41764 uses the usual layout: deleted, undefined, point count, then
		/// content checks.
		/// </summary>
		public const int PressureEngineUndefinedValveSettingPattern = 41757;
		public const int PressureEngineFirstClosureMustMatchLastPatternClosure = 41758;
		public const int PressureEngineDeletedValveCharacteristicsCurve = 41759;
		public const int PressureEngineUndefinedValveCharacteristicsCurve = 41760;
		public const int PressureEngineNotEnoughPointsInValveCharacteristicsCurve = 41761;
		public const int PressureEngineValveCharacteristicsCurveContainsIllegalValues = 41762;
		public const int PressureEngineValveCharacteristicsCurveContainsDuplicatePoints = 41763;
		public const int PressureEngineValveCharacteristicsCurveContainsNonIncreasingValues = 41764;
		public const int PressureEngineUndefinedRelativeClosurePattern = 41765;
		public const int PressureEngineValveRelativeClosurePatternValuesOutsideAllowableRange = 41766;
		/// <summary>
		/// The Warning and ValidationWarning forms of one condition sit on neighbouring numbers.
		/// For the closure mismatch at 41767/41768 and the valve pattern ignored at 41791/41792,
		/// Warning comes first. The VSPB extended-curve pair at 41813/41814 puts ValidationWarning
		/// first.
		/// </summary>
		public const int PressureEngineInitialRelativeClosureMismatchWarning = 41767;
		public const int PressureEngineInitialRelativeClosureMismatchValidationWarning = 41768;
		public const int PressureEngineUndefinedConditionElement = 41769;
		public const int PressureEngineLastPointInExtendedCurveMustHaveTheHighestFlow = 41770;
		public const int PressureEngineControlReferencesAnInvalidElement = 41771;
		public const int PressureEngineFullyOpenDischargeCoefficientMustBeGreaterThanZero = 41772;
		public const int PressureEngineUnsupportedPumpDefinitionType = 41773;
		/// <summary>
		/// Fixed-head and fixed-flow pumps together are barred at two scopes: sub-network at 41774
		/// and scenario at 41775.
		/// </summary>
		public const int PressureEngineCannotModelFixedHeadAndFlowPumpsInSameSubNetwork = 41774;
		public const int PressureEngineCannotModelFixedHeadAndFlowPumpsInSameScenario = 41775;
		public const int PressureEngineThisPumpDoesNotSupportPumpPressureControlAction = 41776;
		/// <summary>
		/// The solver setting checks in this stretch are hydraulic accuracy (41777), damping limit
		/// (41793), check frequency (41794) and maximum check (41795).
		/// </summary>
		public const int PressureEngineInvalidHydraulicAccuracyValue = 41777;
		/// <summary>
		/// The invalid/undefined condition reference pair at 41778 and 41779 matches the action
		/// reference pair at 41709 and 41710.
		/// </summary>
		public const int PressureEngineInvalidConditionReference = 41778;
		public const int PressureEngineUndefinedConditionReference = 41779;
		public const int PressureEngineValveCharactersticCurveMustBeFullRange = 41780;
		public const int PressureEngineUnknownTurbineStatus = 41781;
		public const int PressureEngineSameElementControlledMoreThanOnceInSameAction = 41782;
		public const int PressureEngineEquivalentHydraulicTimeStepMustBeGreaterThanZero = 41783;
		public const int PressureEngineFlushingEventCannotIncludeVSPControlNode = 41784;
		public const int PressureEnginePumpCurveContainsNonDecreasingHeadValues = 41785;
		public const int PressureEngineCannotUsePatternsWithConstantPowerPumps = 41786;
		/// <summary>
		/// The volume ratio range and the two depth ratio bounds take 41787–41789. The closure
		/// range check at 41790 follows them.
		/// </summary>
		public const int PressureEngineVolumeRatioIsOutsideAllowableRange = 41787;
		public const int PressureEngineFirstDepthRatioMustBeLessThanOrEqualToZero = 41788;
		public const int PressureEngineLastDepthRatioMustBeGreaterThanOrEqualToOne = 41789;
		public const int PressureEngineInitialRelativeClosureMustBeBetweenZeroAndOne = 41790;
		public const int PressureEngineValvePatternIgnoredDueToInitialStatusWarning = 41791;
		public const int PressureEngineValvePatternIgnoredDueToInitialStatusValidationWarning = 41792;
		public const int PressureEngineInvalidDampingLimitValue = 41793;
		public const int PressureEngineInvalidCheckFrequencyValue = 41794;
		public const int PressureEngineInvalidMaximumCheckValue = 41795;
		public const int PressureEngineSuctionSideVSPControlNodeMustBeWetWell = 41796;
		/// <summary>
		/// Fifteen not-supported-by-EPANET ids run with no gap from 41797 to 41811, one per
		/// feature. Three more sit outside this run, at 41819, 41854 and 41855.
		/// </summary>
		public const int PressureEngineVSPNotSupportedByEpanet = 41797;
		public const int PressureEnginePDDNotSupportedByEpanet = 41798;
		public const int PressureEngineHydrantElementsNotSupportedByEpanet = 41799;
		public const int PressureEngineHydropneumaticTankElementsNotSupportedByEpanet = 41800;
		public const int PressureEngineAirValveElementsNotSupportedByEpanet = 41801;
		public const int PressureEnginePeriodicHeadFlowElementsNotSupportedByEpanet = 41802;
		public const int PressureEngineTurbineElementsNotSupportedByEpanet = 41803;
		public const int PressureEngineValveWithLinearAreaChangeElementsNotSupportedByEpanet = 41804;
		public const int PressureEngineOrificeBetweenPipesElementsNotSupportedByEpanet = 41805;
		public const int PressureEngineDischargeToAtmosphereElementsNotSupportedByEpanet = 41806;
		public const int PressureEngineRupureDiskElementsNotSupportedByEpanet = 41807;
		public const int PressureEngineCheckValveElementsNotSupportedByEpanet = 41808;
		public const int PressureEngineSurgeValveElementsNotSupportedByEpanet = 41809;
		public const int PressureEngineSurgeTankElementsNotSupportedByEpanet = 41810;
		public const int PressureEngineTankDemandsNotSupportedByEpanet = 41811;
		public const int PressureEnginePipeWithCheckValveCannotBeInitiallyClosed = 41812;
		/// <summary>
		/// The extended-curve condition has two ids, 41813 and 41814. The multipoint-curve pair at
		/// 41815 and 41816 differs only by the _Zendadex suffix.
		/// </summary>
		public const int PressureEngineVSPBWithExtendedPumpCurveAndMoreThanZeroLagPumpsValidationWarning = 41813;
		public const int PressureEngineVSPBWithExtendedPumpCurveAndMoreThanZeroLagPumpsWarning = 41814;
		public const int PressureEngineVSPBWithMultipointPumpCurveAndOtherCriteriaThatAllAddUpToBadNews = 41815;
		public const int PressureEngineVSPBWithMultipointPumpCurveAndOtherCriteriaThatAllAddUpToBadNews_Zendadex = 41816;
		/// <summary>
		/// Top-fill tank checks start with the inlet pipe deleted/undefined pair at 41817–41818 and
		/// the EPANET id at 41819. The structure and level rules follow at 41820–41826.
		/// </summary>
		public const int PressureEngineTankReferencesDeletedOrInactiveInletPipe = 41817;
		public const int PressureEngineUndefinedInletPipe = 41818;
		public const int PressureEngineTopFillingAndThrottlingInletTanksNotSupportedByEpanet = 41819;
		public const int PressureEngineTopFillTankNotEnoughPipesConnected = 41820;
		public const int PressureEngineTopFillTankSpecifiedInletPipeIsNotConnectedToTank = 41821;
		public const int PressureEngineTopFillTankInvalidInletPipeInvertLevel = 41822;
		public const int PressureEngineTopFillTankInvalidFullyClosedLevel = 41823;
		public const int PressureEngineTopFillTankInvalidStartsToCloseLevel = 41824;
		public const int PressureEngineTopFillTankIncompatibleThrottlingLevels = 41825;
		public const int PressureEngineTopFillTankCannotBeVspControlNode = 41826;
		/// <summary>
		/// An emitter on a VSP control node has a pre-run id at 41827 and a post-calculation id at
		/// 41828.
		/// </summary>
		public const int PressureEngineCannotHaveEmitterOnVSPControlNode = 41827;
		public const int PressureEngineEmitterOnVSPControlNodePostCalculationWarning = 41828;
		public const int PressureEngineReverseFlowsInSystem = 41829;
		/// <summary>
		/// The adjustment scope and reference checks run 41830–41834. The SCADA ids at 41882–41885
		/// repeat the last four of them at an offset of 51: the demand pattern check is 41833 + 51
		/// = 41884. The unknown adjustment types repeat from 41659–41660 to 41886–41887, an offset
		/// of 227.
		/// </summary>
		public const int PressureEngineInvalidRoughnessAdjustmentScope = 41830;
		public const int PressureEngineInvalidDemandAdjustmentScope = 41831;
		public const int PressureEngineInvalidUnitDemandAdjustmentScope = 41832;
		public const int PressureEngineInvalidDemandAdjustmentDemandPattern = 41833;
		public const int PressureEngineInvalidUnitDemandAdjustmentUnitDemand = 41834;
		/// <summary>
		/// The on/off boundary rules are 41835 and 41836, with equal on/off elevations checked
		/// separately at 41853.
		/// </summary>
		public const int PressureEngineInvalidOnOffBoundaryNode = 41835;
		public const int PressureEngineOnOffOutsideOfTankBounds = 41836;
		/// <summary>
		/// Conflicting controls have a local id at 41837 and a global one at 41850.
		/// </summary>
		public const int PressureEnginePotentialConflictingControls = 41837;
		/// <summary>
		/// Flushing event ids from 41838 to 41846 come as singular/plural pairs, singular first.
		/// The empty area of interest at 41842 is the one entry without a partner. 41847–41849 are
		/// single checks on pipe runs.
		/// </summary>
		public const int PressureEngineFlushingEventWithDublicateOrderIndex = 41838;
		public const int PressureEngineFlushingEventsWithDublicateOrderIndex = 41839;
		public const int PressureEngineFlushingEventPipeRunPipeNotInAreaOfInterest = 41840;
		public const int PressureEngineFlushingEventPipeRunPipesNotInAreaOfInterest = 41841;
		public const int PressureEngineFlushingEmptyAreaOfInterest = 41842;
		public const int PressureEngineFlushingEventRunPipeClosed = 41843;
		public const int PressureEngineFlushingEventRunPipesClosed = 41844;
		public const int PressureEngineFlushingEventElementNotActive = 41845;
		public const int PressureEngineFlushingEventElementsNotActive = 41846;
		public const int PressureEngineFlushingEventPipeRunNotContinuous = 41847;
		public const int PressureEngineFlushingEventNoContinuousPipeRun = 41848;
		public const int PressureEngineFlushingEventRunPipeWithZeroVelocity = 41849;
		public const int PressureEnginePotentialConflictingControlsGlobal = 41850;
		public const int PressureEngineFlushingDeletedOrInactiveElementOfInterest = 41851;
		public const int PressureEngineFlushingUndefinedElementOfInterest = 41852;
		public const int PressureEngineOnOffElevationsAreEqual = 41853;
		public const int PressureEngineValvePatternsNotSupportedByEpanet = 41854;
		public const int PressureEngineValveCharacteristicsCurveCoefficientTypeNotSupportedByEpanet = 41855;
		public const int PressureEngineCustomerDeletedReferencedElement = 41856;
		public const int PressureEngineCustomerUndefinedReferencedElement = 41857;
		/// <summary>
		/// Customer ids mostly pair plural and singular on neighbouring numbers, plural first:
		/// 41858/41859, 41911/41912, 41915/41916, 41918/41919, 41920/41921, 41923/41924,
		/// 41926/41927 and 41928/41929. The distribution-factor pair at 41935/41936 puts the
		/// singular first. The lateral stop-node pair at 41937/41938 puts the plural first.
		/// </summary>
		public const int PressureEngineCustomersWithoutAssociatedElement = 41858;
		public const int PressureEngineCustomerWithoutAssociatedElement = 41859;
		public const int PressureEngineCustomerReferenceDeletedDemandPattern = 41860;
		public const int PressureEngineCustomerReferenceDeletedUnitDemandPattern = 41861;
		/// <summary>
		/// The control override checks take 41862–41864: deleted, undefined, then the duration
		/// rule.
		/// </summary>
		public const int PressureEngineDeletedOrInactiveControlOverrideElement = 41862;
		public const int PressureEngineUndefinedControlOverrideElement = 41863;
		public const int PressureEngineControllOverrideDurationMustBeGreaterThanZero = 41864;
		public const int PressureEngineUnknownScadaCalculationType = 41865;
		public const int PressureEngineAtLeastOneInitialValueSkippedDueToBadQuality = 41866;
		/// <summary>
		/// Parallel-VSP restrictions fill 41867–41874. Combination rules take 41867–41869, then
		/// come the lag-pipe diameter, length, roughness and minor-loss checks at 41870–41873, and
		/// the general different-attributes entry at 41874.
		/// </summary>
		public const int PressureEngineParallelVSPAndVSPBNotAllowed = 41867;
		public const int PressureEngineParallelVSPBsNotAllowed = 41868;
		public const int PressureEngineParallelVSPWithMoreThanOneUpstreamPipe = 41869;
		public const int PressureEngineParallelVSPDifferentLagPipeDiameter = 41870;
		public const int PressureEngineParallelVSPDifferentLagPipeLength = 41871;
		public const int PressureEngineParallelVSPDifferentLagPipeRoughness = 41872;
		public const int PressureEngineParallelVSPDifferentLagPipeMinorLossCoefficient = 41873;
		public const int PressureEngineParallelVSPAtLeastOneLagPipeWithDifferentHydraulicAttributes = 41874;
		public const int PressureEngineFlushingStudyFlushingFlowIsMissing = 41875;
		public const int PressureEngineFlushingStudyAtLeastOneRunPipeDoesnMeetConstraint = 41876;
		public const int PressureEngineFlushingStudyAtLeastOneFlushingEventHasNoFlushingFlow = 41877;
		/// <summary>
		/// SCADA fire flow uses deleted, undefined, duration, demand on 41878–41881. Pipe shutdown
		/// uses the same order on 41930–41932. Power outage puts duration first, at 41939, with
		/// deleted and undefined after it.
		/// </summary>
		public const int PressureEngineDeletedOrInactiveSCADAFireFlowElement = 41878;
		public const int PressureEngineUndefinedSCADAFireFlowElement = 41879;
		public const int PressureEngineSCADAFireFlowDurationMustBeGreaterThanZero = 41880;
		public const int PressureEngineSCADAFireFlowDemandMustBeGreaterThanZero = 41881;
		public const int PressureEngineInvalidSCADADemandAdjustmentScope = 41882;
		public const int PressureEngineInvalidSCADAUnitDemandAdjustmentScope = 41883;
		public const int PressureEngineInvalidSCADADemandAdjustmentDemandPattern = 41884;
		public const int PressureEngineInvalidSCADAUnitDemandAdjustmentUnitDemand = 41885;
		public const int PressureEngineUnknownSCADANormalDemandAdjustmentsType = 41886;
		public const int PressureEngineUnknownSCADAUnitDemandAdjustmentsType = 41887;
		public const int PressureEngineUnknownSCADAControlOverridesType = 41888;
		public const int PressureEngineAtLeastOneOverlappingFireFlowDemand = 41889;
		/// <summary>
		/// Pressure result ids are below zero at 41890, below minimum possible at 41891, and a
		/// short form of the latter at 41907.
		/// </summary>
		public const int PressureEnginePressuresBelowZero = 41890;
		public const int PressureEnginePressuresBelowMinPossiblePressure = 41891;
		public const int PressureEngineUnknownSCADAFireDemandType = 41892;
		/// <summary>
		/// Pipe break ids run 41893–41904. The isolation element pair puts Undefined at 41901
		/// before Deleted at 41902, the reverse of the element and leakage-node pairs just above
		/// it. The pipe shutdown isolation pair at 41933/41934 puts Deleted first.
		/// </summary>
		public const int PressureEngineUnknownSCADAPipeBreakType = 41893;
		public const int PressureEngineDeletedOrInactivePipeBreakElement = 41894;
		public const int PressureEngineUndefinedPipeBreakElement = 41895;
		public const int PressureEngineDeletedOrInactivePipeBreakLeakageNode = 41896;
		public const int PressureEngineUndefinedPipeBreakLeakageNode = 41897;
		public const int PressureEnginePipeBreakRestorationDurationMustBeGreaterThanZero = 41898;
		public const int PressureEnginePipeBreakLeakageFlowMustBeGreaterThanZero = 41899;
		public const int PressureEnginePipeBreakLeakageStartTimeLaterThanRepairStartTime = 41900;
		public const int PressureEnginePipeBreakUndefinedIsolateElement = 41901;
		public const int PressureEnginePipeBreakDeletedOrInactiveIsolateElement = 41902;
		public const int PressureEnginePipeBreakNoValidDemandNodeFound = 41903;
		public const int PressureEnginePipeBreakAlreadyIsolated = 41904;
		/// <summary>
		/// The pattern-step-smaller-than-calc-step condition has an at-least-one form at 41905 and
		/// a single-pattern form at 41906.
		/// </summary>
		public const int PressureEngineAtLeastOnePatternTimeStepSmallerThanCalculationTimeStep = 41905;
		public const int PressureEnginePatternTimeStepSmallerThanCalculationTimeStep = 41906;
		public const int PressureEnginePressuresBelowMinPossiblePressureShort = 41907;
		public const int PressureEngineFlushingBoundaryElementNotActive = 41908;
		public const int PressureEngineFlushingBoundaryElementsNotActive = 41909;
		public const int PressureEngineThisPumpDoesNotSupportPumpHeadControlAction = 41910;
		public const int PressureEngineCustomersWithInvalidAssociatedNode = 41911;
		public const int PressureEngineCustomerWithInvalidAssociatedNode = 41912;
		/// <summary>
		/// Lateral checks are spread out: node references at 41913–41914, stop node at 41922,
		/// customer-meter stop node at 41937–41938, connected node type at 41951, and start node
		/// type at 41953–41954.
		/// </summary>
		public const int PressureEngineLateralReferencesDeletedOrInactiveNode = 41913;
		public const int PressureEngineLateralReferencesUndefinedNode = 41914;
		public const int PressureEngineCustomersWithDifferentAssociatedElement = 41915;
		public const int PressureEngineCustomerWithDifferentAssociatedElement = 41916;
		public const int PressureEngineCustomerIsolatedByClosedIsoValve = 41917;
		public const int PressureEngineCustomersInvalidPipeDistribution = 41918;
		public const int PressureEngineCustomerInvalidPipeDistribution = 41919;
		public const int PressureEngineCustomersNoValidAssociatedNode = 41920;
		public const int PressureEngineCustomerNoValidAssociatedNode = 41921;
		public const int PressureEngineLateralsReferencesInactiveOrDeletedStopNode = 41922;
		public const int PressureEngineCustomersWithoutLateralConnection = 41923;
		public const int PressureEngineCustomerWithoutLateralConnection = 41924;
		public const int PressureEngineMissingFlushingArea = 41925;
		public const int PressureEngineCustomersWithMultipleLateralConnection = 41926;
		public const int PressureEngineCustomerWithMultipleLateralConnection = 41927;
		public const int PressureEngineCustomersAssociatedToClosedPipe = 41928;
		public const int PressureEngineCustomerAssociatedToClosedPipe = 41929;
		public const int PressureEngineDeletedOrInactivePipeShutdownElement = 41930;
		public const int PressureEngineUndefinedPipeShutdownElement = 41931;
		public const int PressureEnginePipeShutdownDurationMustBeGreaterThanZero = 41932;
		public const int PressureEnginePipeShutdownDeletedOrInactiveIsolateElement = 41933;
		public const int PressureEnginePipeShutdownUndefinedIsolateElement = 41934;
		public const int PressureEngineCustomerWithDistributionFactorOutOfRange = 41935;
		public const int PressureEngineCustomersWithDistributionFactorOutOfRange = 41936;
		public const int PressureEngineLateralsWithCustomerMeterAsStopNode = 41937;
		public const int PressureEngineLateralWithCustomerMeterAsStopNode = 41938;
		public const int PressureEnginePowerOutageDurationMustBeGreaterThanZero = 41939;
		public const int PressureEnginePowerOutageDeletedOrInactiveOutageElement = 41940;
		public const int PressureEnginePowerOutageUndefinedOutageElement = 41941;
		/// <summary>
		/// The control condition checks for tanks and wet wells are adjacent, at 41942 and 41943.
		/// </summary>
		public const int PressureEngineInvalidTankControlCondition = 41942;
		public const int PressureEngineInvalidWetWellControlCondition = 41943;
		/// <summary>
		/// NPSH curve checks take 41944–41949: point count, negative, duplicate, non-increasing and
		/// infinity, then the safety factor.
		/// </summary>
		public const int PressureEngineNotEnoughPointsInNPSHCurve = 41944;
		public const int PressureEngineNPSHCurveContainsNegativeValues = 41945;
		public const int PressureEngineNPSHCurveContainsDuplicatePoints = 41946;
		public const int PressureEngineNPSHCurveContainsNonIncreasingValues = 41947;
		public const int PressureEngineNPSHCurveContainsInfinityValues = 41948;
		public const int PressureEngineNPSHCurveSafetyFactorMustBeGreaterThanZero = 41949;
		public const int PressureEngineUnsupportedNumericalValueInElementSetting = 41950;
		public const int PressureEngineLateralConnectedToInvalidNodeType = 41951;
		public const int PressureEnginePipeConnectedToInvalidNodeType = 41952;
		public const int PressureEngineLateralWithTapAsStartNode = 41953;
		public const int PressureEngineLateralWithJunctionAsStartNode = 41954;
		/// <summary>
		/// The custom control errors take the last three numbers of this run, 41955–41957, one for
		/// each stage named: loading, after the hydraulic time step, and evaluation.
		/// </summary>
		public const int PressureEngineCustomControlsLoadingErrorEncountered = 41955;
		public const int PressureEngineCustomControlsAfterHydraulicTimeStepErrorEncountered = 41956;
		public const int PressureEngineCustomControlsEvaluationErrorEncountered = 41957;

		#endregion WaterCAD reserved range (41000-41999)

		#region Generic Engine range (42001-42200)

		/// <summary>
		/// The only generic-engine id in the struct.
		/// </summary>
		public const int GenericEngineInvalidOrMissingCalculationOptions = 42000;

		#endregion Generic Engine range (42001-42200)

		#region Calibration range (42201-42999)

		/// <summary>
		/// The calibration ids are 42300 for tank level and then 42500–42555 with no gap. No name
		/// holds 42301–42499.
		/// </summary>
		public const int InvalidTankLevel = 42300;
		public const int MustHaveAtLeastOneActiveSnaphot = 42500;
		/// <summary>
		/// The roughness bounds come as multiplier/value pairs. Minimum above zero is 42501/42502,
		/// maximum above zero 42503/42504, maximum above minimum 42506/42507, and plain roughness
		/// above zero 42508/42509. The increment check at 42505 sits between them.
		/// </summary>
		public const int MinimumRoughnessMultiplierMustBeGreaterThanZero = 42501;
		public const int MinimumRoughnessValueMustBeGreaterThanZero = 42502;
		public const int MaximumRoughnessMultiplierMustBeGreaterThanZero = 42503;
		public const int MaximumRoughnessValueMustBeGreaterThanZero = 42504;
		public const int IncrementValueMustBeGreaterThanZero = 42505;
		public const int MaximumRoughnessMultiplierMustBeGreaterThanMinimum = 42506;
		public const int MaximumRoughnessValueMustBeGreaterThanMinimum = 42507;
		public const int RoughnessMultiplierMustBeGreaterThanZero = 42508;
		public const int RoughnessValueMustBeGreaterThanZero = 42509;
		/// <summary>
		/// The input error ids for roughness group, demand group and link status take 42510–42512.
		/// The designer has its own link status input error at 43046.
		/// </summary>
		public const int RoughnessGroupInputError = 42510;
		public const int DemandGroupInputError = 42511;
		public const int LinkStatusInputError = 42512;
		public const int CalibratorEngineErrorCheckModel = 42513;
		public const int InvalidRoughnessGroupID = 42514;
		public const int InvalidDemandGroupID = 42515;
		public const int MustHaveAtLeastOneObservedValue = 42516;
		public const int InvalidCalibrationRepresentativeScenario = 42517;
		/// <summary>
		/// Eleven Deleted/Undefined pairs fill 42518–42539, Deleted first in every pair. They run
		/// from snapshot through the additional demand node.
		/// </summary>
		public const int DeletedCalibrationSnapshot = 42518;
		public const int UndefinedCalibrationSnapshot = 42519;
		public const int DeletedRoughnessAdjustmentGroup = 42520;
		public const int UndefinedRoughnessAdjustmentGroup = 42521;
		public const int DeletedDemandAdjustmentGroup = 42522;
		public const int UndefinedDemandAdjustmentGroup = 42523;
		public const int DeletedStatusAdjustmentPipe = 42524;
		public const int UndefinedStatusAdjustmentPipe = 42525;
		public const int DeletedRoughnessAdjustmentPipe = 42526;
		public const int UndefinedRoughnessAdjustmentPipe = 42527;
		public const int DeletedDemandAdjustmentNode = 42528;
		public const int UndefinedDemandAdjustmentNode = 42529;
		public const int DeletedObservedValueNode = 42530;
		public const int UndefinedObservedValueNode = 42531;
		public const int DeletedObservedFlowLink = 42532;
		public const int UndefinedObservedFlowLink = 42533;
		public const int DeletedObservedSettingElement = 42534;
		public const int UndefinedObservedSettingElement = 42535;
		public const int DeletedCalibrationDemandAlternative = 42536;
		public const int UndefinedCalibrationDemandAlternative = 42537;
		public const int DeletedCalibrationAdditionalDemandNode = 42538;
		public const int UndefinedCalibrationAdditionalDemandNode = 42539;
		/// <summary>
		/// The head and flow per fitness point allow zero by name (42540, 42541). The fitness
		/// tolerance must be above zero (42542).
		/// </summary>
		public const int HeadPerFitnessPointMustBeGreaterThanOrEqualToZero = 42540;
		public const int FlowPerFitnessPointMustBeGreaterThanOrEqualToZero = 42541;
		/// <summary>
		/// The two memory ids at 42543–42544 have designer counterparts at 43053–43054, in the same
		/// analysis-then-operations order.
		/// </summary>
		public const int FitnessToleranceMustBeGreaterThanZero = 42542;
		public const int InsufficientMemoryForCalibrationAnalysis = 42543;
		public const int InsufficientMemoryForCalibrationGAOperations = 42544;
		public const int MustHaveAtleastOneAdjustmentGroup = 42545;
		/// <summary>
		/// The group membership rules at 42546–42548 come before the leakage node counts at
		/// 42549–42550 and the non-empty group rules at 42551–42552.
		/// </summary>
		public const int PipeExistsInMultipleActiveRoughnessGroups = 42546;
		public const int JunctionExistsInMultipleActiveDemandGroups = 42547;
		public const int PipeExistsInMultipleStatusAdjustmentGroups = 42548;
		public const int NumberOfLeakageNodesExceedsTheCorrespondingDemandGroup = 42549;
		public const int NumberOfLeakageNodesMustBeGreaterThanZero = 42550;
		public const int MustHaveAtleastOnePipeInEveryActiveRoughnessGroup = 42551;
		public const int MustHaveAtleastOneJunctionInEveryActiveDemandGroup = 42552;
		public const int IncorrectElementTypeInObservedFlow = 42553;
		public const int IncorrectElementTypeInObservedSetting = 42554;
		public const int TooManyStatusElements = 42555;

		#endregion Calibration range (42201-42999)

		#region Designer range (43001-43499)

		/// <summary>
		/// Designer ids run 43000–43065 with no gap.
		/// </summary>
		public const int PipeDiameterMustBeGreaterThanOrEqualToZero = 43000;
		public const int InvalidRehabilitationFunction = 43001;
		/// <summary>
		/// Seventeen Deleted/Undefined pairs fill 43002–43035, deleted or inactive first in every
		/// pair. They run from the pressure constraint node through the additional demand node.
		/// </summary>
		public const int DeletedOrInactivePressureConstraintNode = 43002;
		public const int UndefinedPressureConstraintNode = 43003;
		public const int DeletedOrInactiveFlowConstraintLink = 43004;
		public const int UndefinedFlowConstraintLink = 43005;
		public const int DeletedOrInactiveBoundaryElement = 43006;
		public const int UndefinedBoundaryElement = 43007;
		public const int DeletedDesignOptionGroup = 43008;
		public const int UndefinedDesignOptionGroup = 43009;
		public const int DeletedRehabOptionGroup = 43010;
		public const int UndefinedRehabOptionGroup = 43011;
		public const int DeletedOrInactiveDesignPipeGroupPipe = 43012;
		public const int UndefinedDesignPipeGroupPipe = 43013;
		public const int DeletedOrInactiveRehabPipeGroupPipe = 43014;
		public const int UndefinedRehabPipeGroupPipe = 43015;
		/// <summary>
		/// The three diameter functions, diameter, roughness and cost, each have a
		/// Deleted/Undefined pair on 43016–43021.
		/// </summary>
		public const int DeletedDiameterDiameterFunction = 43016;
		public const int UndefinedDiameterDiameterFunction = 43017;
		public const int DeletedDiameterRoughnessFunction = 43018;
		public const int UndefinedDiameterRoughnessFunction = 43019;
		public const int DeletedDiameterCostFunction = 43020;
		public const int UndefinedDiameterCostFunction = 43021;
		public const int DeletedDesignEvent = 43022;
		public const int UndefinedDesignEvent = 43023;
		public const int DeletedDesignDemandAlternative = 43024;
		public const int UndefinedDesignDemandAlternative = 43025;
		public const int DeletedDesignPipeGroup = 43026;
		public const int UndefinedDesignPipeGroup = 43027;
		public const int DeletedRehabPipeGroup = 43028;
		public const int UndefinedRehabPipeGroup = 43029;
		public const int DeletedDesignPipeConfiguration = 43030;
		public const int UndefinedDesignPipeConfiguration = 43031;
		public const int DeletedRehabAction = 43032;
		public const int UndefinedRehabAction = 43033;
		public const int DeletedDesignAdditionalDemandNode = 43034;
		public const int UndefinedDesignAdditionalDemandNode = 43035;
		public const int InvalidDesignRepresentativeScenario = 43036;
		public const int MustHaveAtLeastOneActiveDesignEvent = 43037;
		public const int MustHaveAtLeastOneActiveConstraint = 43038;
		/// <summary>
		/// The counts needed to run are one event (43037), one constraint (43038), two design or
		/// rehab groups (43039), and one option per active table (43040–43041).
		/// </summary>
		public const int MustHaveAtLeastTwoActiveDesignOrRehabGroups = 43039;
		public const int MustHaveAtLeastOneDesignOptionInEachActiveDesignOptionTable = 43040;
		public const int MustHaveAtLeastOneRehabOptionInEachActiveRehabOptionTable = 43041;
		public const int PenaltyFactorMustBeGreaterThanOrEqualToZero = 43042;
		public const int AvailableBudgetMustBeGreaterThanZero = 43043;
		public const int DesignPipeGroupInputError = 43044;
		public const int InvalidSkipSizes = 43045;
		public const int DesignerLinkStatusInputError = 43046;
		public const int InvalidPipeGroupID = 43047;
		public const int NoPressureBenefitJunction = 43048;
		public const int ActionMissingForManualRun = 43049;
		public const int NoBudgetSpecified = 43050;
		public const int DesignerEngineErrorCheckModel = 43051;
		public const int MustHaveAtLeastOnePressureBenefitJunction = 43052;
		public const int InsufficientMemoryForDesignAnalysis = 43053;
		public const int InsufficientMemoryForDesignGAOperations = 43054;
		/// <summary>
		/// Velocity and pressure constraints share the same two rules, not below zero and maximum
		/// above minimum, at 43055–43056 and 43057–43058.
		/// </summary>
		public const int VelocityConstraintCannotBeLessThanZero = 43055;
		public const int MaximumVelocityMustBeGreaterThanMinimumVelocityConstraint = 43056;
		public const int PressureConstraintCannotBeLessThanZero = 43057;
		public const int MaximumPressureMustBeGreaterThanMinimumPressureConstraint = 43058;
		public const int DuplicateDesignGroupPipe = 43059;
		public const int UseScenarioDiametersNoCostTableMatch = 43060;
		public const int MustHaveAtLeastOnePipeInEachActiveDesignPipeGroup = 43061;
		public const int MustHaveAtLeastOnePipeInEachActiveRehabPipeGroup = 43062;
		/// <summary>
		/// The rehabilitation diameter rules close the designer range: pre and post above zero at
		/// 43063–43064, and duplicate pre diameter at 43065.
		/// </summary>
		public const int PreRehabilitationDiameterMustBeGreaterThanZero = 43063;
		public const int PostRehabilitationDiameterMustBeGreaterThanZero = 43064;
		public const int DuplicatePreRehabilitationDiameter = 43065;

		#endregion Designer range (43001-43499)

		#region ERA Network Reserved Range (43500-43599)

		// ERA Network Reserved Range 43500-43599.
		public const int EraNumberMustBeGreaterThanZero = 43500;
		/// <summary>
		/// ERA ids run 43500–43513 with no gap. The three probability checks at 43503–43505 are
		/// named as percentage rules, while the random seed at 43506 is named as zero-to-one
		/// inclusive.
		/// </summary>
		public const int EraGenerationNumberMustBeGreaterThanZero = 43501;
		public const int PopulationSizeMustBeGreaterThanZero = 43502;
		public const int CutProbabilityMustBeAValidPercentage = 43503;
		public const int SpliceProbabilityMustBeAValidPercentage = 43504;
		public const int MutationProbabilityMustBeAValidPercentage = 43505;
		public const int RandomSeedMustBeBetweenZeroandOneInclusive = 43506;
		public const int SolutionsToKeepMustBeGreaterThanZero = 43507;
		public const int MaximumTrialsMustBeGreaterThanZero = 43508;
		public const int NonImprovementGenerationsMustBeGreaterThanZero = 43509;
		public const int DemandMultiplierMustBeGreaterThanZero = 43510;
		public const int ModelMustHaveAtLeastOneDemand = 43511;
		public const int PenaltyFactorMustBeGreaterThanZero = 43512;
		public const int DarwinInvalidEngineLicense = 43513;


		#endregion ERA Network Reserved Range

		#region Darwin Scheduler Reserved Range

		/// <summary>
		/// Scheduler ids run 43700–43793 with no gap.
		/// </summary>
		public const int SchedulerInvalidEngineLicense = 43700;
		public const int SchedulerPenaltyValueMustBeAboveZero = 43701;
		public const int SchedulerUnknownSchedulerObjectiveType = 43702;
		public const int SchedulerUnknownSchedulerOptimizationAlgorithmType = 43703;
		/// <summary>
		/// The pump decision references are nested: pump element invalid at 43704 and undefined at
		/// 43707, with the decision's own invalid/undefined pair at 43705/43706 between them. The
		/// constraint pairs at 43710–43717 and objective pairs at 43735–43740 put invalid first on
		/// adjacent numbers.
		/// </summary>
		public const int SchedulerInvalidPumpElementForDecision = 43704;
		public const int SchedulerInvalidPumpDecision = 43705;
		public const int SchedulerUndefinedPumpDecision = 43706;
		public const int SchedulerUndefinedPumpElementForDecision = 43707;
		public const int SchedulerMustHaveAtLeastOnePumpDecision = 43708;
		public const int SchedulerUnknownPumpDecisionType = 43709;
		public const int SchedulerInvalidNodeElementForPressureConstraint = 43710;
		public const int SchedulerUndefinedNodeElementForPressureConstraint = 43711;
		public const int SchedulerInvalidPipeElementForVelocityConstraint = 43712;
		public const int SchedulerUndefinedPipeElementForVelocityConstraint = 43713;
		public const int SchedulerInvalidPumpElementForPumpStartConstraint = 43714;
		public const int SchedulerUndefinedPumpElementForPumpStartConstraint = 43715;
		public const int SchedulerInvalidTankElementForTankConstraint = 43716;
		public const int SchedulerUndefinedTankElementForTankConstraint = 43717;
		/// <summary>
		/// The settings at 43718–43734 are named MustFallWithinRange, apart from the random seed at
		/// 43718 and the maximum trials at 43731, which have greater-than names.
		/// </summary>
		public const int SchedulerRandomSeedMustBeGreaterThanZero = 43718;
		public const int SchedulerTopSolutionsMustFallWithinRange = 43719;
		public const int SchedulerPopulationSizeMustFallWithinRange = 43720;
		public const int SchedulerElitePopulationSizeMustFallWithinRange = 43721;
		public const int SchedulerCrossOverPointsMustFallWithinRange = 43722;
		public const int SchedulerMutationRateMustFallWithinRange = 43723;
		public const int SchedulerCreepRateMustFallWithinRange = 43724;
		public const int SchedulerCreepDownRateMustFallWithinRange = 43725;
		public const int SchedulerCutRateMustFallWithinRange = 43726;
		public const int SchedulerCrossOverRateMustFallWithinRange = 43727;
		public const int SchedulerTournamentRateMustFallWithinRange = 43728;
		public const int SchedulerMaximumGenerationsMustFallWithinRange = 43729;
		public const int SchedulerMaximumErasMustFallWithinRange = 43730;
		public const int SchedulerMaximumTrialsMustBeGreaterThan = 43731;
		public const int SchedulerMaxNonImproveGensMustFallWithinRange = 43732;
		public const int SchedulerEliteMateRateMustFallWithinRange = 43733;
		public const int SchedulerSpliceRateMustFallWithinRange = 43734;
		public const int SchedulerInvalidPumpElementForPumpObjective = 43735;
		public const int SchedulerUndefinedPumpElementForPumpObjective = 43736;
		public const int SchedulerInvalidPumpBatteryElementForPumpBatteryObjective = 43737;
		public const int SchedulerUndefinedPumpBatteryElementForPumpBatteryObjective = 43738;
		public const int SchedulerInvalidTankElementForTankObjective = 43739;
		public const int SchedulerUndefinedTankElementForTankObjective = 43740;
		public const int SchedulerMinimizeEnergyCostOptimizationNotYetSupported = 43741;
		/// <summary>
		/// Minimum-below-maximum pressure is global at 43742 and local at 43743. Velocity above
		/// zero puts local first, at 43745, and global at 43746.
		/// </summary>
		public const int SchedulerGlobalMinimumPressureMustBeLessThanGlobalMaximumPressure = 43742;
		public const int SchedulerMinimumPressureMustBeLessThanMaximumPressure = 43743;
		public const int SchedulerTankMinimumFinalLevelFallsOutsideTankOperatingRange = 43744;
		public const int SchedulerVelocityMustBeGreaterThanZero = 43745;
		public const int SchedulerGlobalVelocityMustBeGreaterThanZero = 43746;
		public const int SchedulerInvalidScenario = 43747;
		public const int SchedulerInvalidPumpEfficiencyDataInPumpDefinition = 43748;
		public const int SchedulerMotorEfficiencyMustBeAboveZeroAndLessThanOrEqualTo100Percent = 43749;
		public const int SchedulerNotEnoughPointsInMotorEfficiencyCurve = 43750;
		/// <summary>
		/// The price pattern references come as invalid/undefined pairs, pump objective at
		/// 43751/43752 and pump battery objective at 43753/43754.
		/// </summary>
		public const int SchedulerInvalidPricePatternForPumpObjective = 43751;
		public const int SchedulerUndefinedPricePatternForPumpObjective = 43752;
		public const int SchedulerInvalidPricePatternForPumpBatteryObjective = 43753;
		public const int SchedulerUndefinedPricePatternForPumpBatteryObjective = 43754;
		/// <summary>
		/// Energy price pattern rules take 43755–43759, with one more, first time zero, at 43779.
		/// </summary>
		public const int SchedulerNotEnoughPointsInEnergyPricingCurve = 43755;
		public const int SchedulerStartEnergyPriceMustGreaterThanZero = 43756;
		public const int SchedulerDuplicateTimesInEnergyPricePattern = 43757;
		public const int SchedulerFirstEnergyPriceInPatternMustMatchLast = 43758;
		public const int SchedulerEnergyPricePatternPointsOutOfOrder = 43759;
		/// <summary>
		/// The duplicate checks are 43760 and 43762–43768. The no-constraints id at 43761 sits
		/// between them.
		/// </summary>
		public const int SchedulerDuplicatePumpDecision = 43760;
		public const int SchedulerNoConstraintsDefined = 43761;
		public const int SchedulerDuplicatePressureConstraint = 43762;
		public const int SchedulerDuplicateVelocityConstraint = 43763;
		public const int SchedulerDuplicatePumpStartConstraint = 43764;
		public const int SchedulerDuplicateTankConstraint = 43765;
		public const int SchedulerDuplicatePumpObjectiveElement = 43766;
		public const int SchedulerDuplicatePumpBatteryObjectiveElement = 43767;
		public const int SchedulerDuplicateTankObjectiveElement = 43768;
		public const int SchedulerCannotOptimizeConstantPowerPumps = 43769;
		public const int SchedulerScenarioToOptimizeMustBeEPSScenario = 43770;
		/// <summary>
		/// Decision timing has three ids: start time at 43771, duration at 43772, and both at
		/// 43773.
		/// </summary>
		public const int SchedulerInvalidStartTimeForDecision = 43771;
		public const int SchedulerInvalidDurationForDecision = 43772;
		public const int SchedulerInvalidStartTimeAndDurationForDecision = 43773;
		/// <summary>
		/// Speed setting checks take 43774–43778: minimum below maximum, minimum above zero,
		/// maximum below ten, then too few and too many choices.
		/// </summary>
		public const int SchedulerMinimumSpeedMustBeLessThanMaximumSpeed = 43774;
		public const int SchedulerMinimumSpeedSettingMustBeGreaterThanZero = 43775;
		public const int SchedulerMaximumSpeedSettingMustBeLessThanTen = 43776;
		public const int SchedulerInvalidSpeedSettingsNotEnoughChoices = 43777;
		public const int SchedulerInvalidSpeedSettingsTooManyChoices = 43778;
		public const int SchedulerEnergyPricePatternFirstTimeIsZero = 43779;
		/// <summary>
		/// The tank level rules are split between 43780–43782 and 43790–43792, with the pump
		/// station and model ids between them.
		/// </summary>
		public const int SchedulerTankMinimumLevelRequiredLessThanTankMinimumLevel = 43780;
		public const int SchedulerTankMaximumLevelRequiredGreaterThanTankMaximumLevel = 43781;
		public const int SchedulerMinimumRequiredTankLevelGreaterThanOrEqualToMaximumRequiredLevel = 43782;
		public const int SchedulerAtLeastOnePumpIsIncludedInMultipleDecisions = 43783;
		/// <summary>
		/// Pump station pairs are element invalid/undefined at 43784/43785 and then decision
		/// invalid/undefined at 43786/43787. This is not the nested layout of the pump decision ids
		/// at 43704–43707.
		/// </summary>
		public const int SchedulerInvalidPumpStationElementForDecision = 43784;
		public const int SchedulerUndefinedPumpStationElementForDecision = 43785;
		public const int SchedulerInvalidPumpStationDecision = 43786;
		public const int SchedulerUndefinedPumpStationDecision = 43787;
		public const int SchedulerCannotHaveMoreThanOnePumpBatteryWithTheSamePumpDefinition = 43788;
		public const int SchedulerProblemsInHydraulicModel = 43789;
		public const int SchedulerMinimumRequiredTankFinalLevelHigherThanMaximumAllowedLevel = 43790;
		public const int SchedulerMinimumAllowedLevelIsHigherThanInitialLevel = 43791;
		public const int SchedulerMaximumAllowedLevelIsLowerThanInitialLevel = 43792;
		public const int SchedulerUserAbortedBeforeRunCommenced = 43793;

		#endregion Darwin Scheduler Reserved Range

		#region Stormwater Time Series Reserved Range (44001-44499)

		/// <summary>
		/// The stormwater time-series ids are 44034, 44045 and 44046. No name holds the other
		/// numbers of that band.
		/// </summary>
		public const int STMNodeFlooded = 44034;
		public const int STMTcLessThanMinTc = 44045;
		public const int STMElevativeRelativeValuesMustBeNonNegative = 44046;

		#endregion Stormwater Time Series Reserved Range (44001-44499)

		#region Landxml Reserved Range (50501-50537)

		/// <summary>
		/// LANDXML ids run 50501–50508 with no gap.
		/// </summary>
		public const int LANDXMLDuplicateElement = 50501;
		public const int LANDXMLInvalidNodeReference = 50502;
		public const int LANDXMLNoPipeNetwork = 50503;
		public const int LANDXMLNotWellFormedXml = 50504;
		public const int LANDXMLPipeBendExport = 50505;
		public const int LANDXMLPipeNetworkNotSpecified = 50506;
		public const int LANDXMLPipeNetworkNotConsistent = 50507;
		public const int LANDXMLElementLabelChanged = 50508;

		#endregion Landxml Reserved Range (50501-50537)

		#region Sewer Workflow Reserved Range (51001-51499)

		/// <summary>
		/// SWC ids run 51001–51032 with no gap.
		/// </summary>
		public const int SWCGravityConduitConnectedToPressureNode = 51001;
		public const int SWCHasIsolatedGravityElements = 51002;
		public const int SWCHasPressureElementsWithoutGravityReceivingNodes = 51003;
		/// <summary>
		/// Directed-loop checks sit at 51004, 51005 and 51006. The gravity-network loop check is
		/// separate, at 51011.
		/// </summary>
		public const int SWCDiversionLinksFormsDirectedLoop = 51004;
		public const int SWCPressurePipeFormsDirectedLoop = 51005;
		public const int SWCWetWellDownstreamPressureSubNetworFormsDirectedLoop = 51006;
		public const int SWCConnectedNetworkElementsWithoutOutfall = 51007;
		public const int SWCNoElementsInNetwork = 51008;
		public const int SWCDiversionLinkFromDownstreamToUpstreamInOneSubNetwork = 51009;
		public const int SWCGravitySubNetworkWithMoreThanOneWetWellOrOutfall = 51010;
		public const int SWCHasLoopsInGravityNetwork = 51011;
		/// <summary>
		/// The time-step rules take 51012–51014.
		/// </summary>
		public const int SWCHydrologicHydraulicTimeStepsInvalid = 51012;
		public const int SWCVariableReportingHydraulicTimeStepInvalid = 51013;
		public const int SWCVariableReportingTimeStepInvalid = 51014;
		public const int SWCWetWellInflowGreaterThanOutflow = 51015;
		public const int SWCWetWellIncrementMustBeGreaterThanZero = 51016;
		public const int SWCInfiltrationPatternNoExists = 51017;
		public const int SWCTooFewNodesInPressureSubNetwork = 51018;
		public const int SWCPressurePipeInvertHigherThanWetWellBase = 51019;
		public const int SWCPressurePipeInvertLowerThanGravityNodeInvert = 51020;
		public const int SWCConduitInfiltrationUnitNotDefined = 51021;
		public const int SWCMoreThanOneConduitOutOfGravityNode = 51022;
		public const int SWCMoreThanOneConduitConnectedToFreeOutfall = 51023;
		/// <summary>
		/// These two are the SWC forms of the pressure condition element (41542) and action element
		/// (41545) ids.
		/// </summary>
		public const int SWCPressureEngineDeletedOrInactiveConditionElement = 51024;
		public const int SWCPressureEngineDeletedOrInactiveActionElement = 51025;
		/// <summary>
		/// Reservoir emptying, filling and closed at 51026–51028 follow the same order as the
		/// pressure ids at 40200, 40201 and 40209.
		/// </summary>
		public const int SWCPressureReservoirIsEmptying = 51026;
		public const int SWCPressureReservoirIsFilling = 51027;
		public const int SWCPressureReservoirIsClosed = 51028;
		public const int SWCInvalidPumpDefinitionType = 51029;
		public const int SWCPumpDefInvalidPoints = 51030;
		public const int SWCKuttersPressureFrictionMethod = 51031;
		public const int SWCCalcOptionMinConvexCInvalid = 51032;

		#endregion Sewer Workflow Reserved Range (51001-51499)

		#region Stormtree reserved range (52001-52999)

		/// <summary>
		/// The Stormtree ids run 52000–52009 with no gap, though the prefix changes from SWRG to
		/// SWG after the first two.
		/// </summary>
		public const int SWRGPondsNotSupported = 52000;
		public const int SWRGGuttersNotSupported = 52001;
		public const int SWGPondOutletStructureHasMoreThanOneLink = 52002;
		public const int SWGGratingWidthIsInvalid = 52003;
		public const int SWGGratingLengthIsInvalid = 52004;
		public const int SWGGratingMaintenanceFactorIsInvalid = 52005;
		/// <summary>
		/// The two kerb angles, alpha and beta, are each checked at 52007 and 52008, and their sum
		/// is checked separately at 52009.
		/// </summary>
		public const int SWGKerbOpeningLengthIsInvalid = 52006;
		public const int SWGKerbAngleAlphaIsInvalid = 52007;
		public const int SWGKerbAngleBetaIsInvalid = 52008;
		public const int SWGKerbSumAngleAlphaAndBetaTooLarge = 52009;

		#endregion Stormtree reserved range (52001-52999)

		#region StormCAD Time Series reserved range (53001-53999)

		/// <summary>
		/// These match the pressure ids 41890 and 41891 at an offset of 11118: 41890 + 11118 =
		/// 53008 and 41891 + 11118 = 53009.
		/// </summary>
		public const int STMPressureEnginePressuresBelowZero = 53008;
		public const int STMPressureEnginePressuresBelowMinPossiblePressure = 53009;

		#endregion StormCAD Time Series reserved range (53001-53999)

		#region ControlRoom reserved range (61000-61099)

		/// <summary>
		/// ControlRoom ids run 61000–61009 with no gap. The last five, 61005–61009, are connection
		/// failures.
		/// </summary>
		public const int ControlRoomUsedModelInitialSettingsValue = 61000;
		public const int ControlRoomNotSCADAConnectLicense = 61001;
		public const int ControlRoomSCADAConnectSignalCountExceeded = 61002;
		public const int ControlRoomUnsupportedElementType = 61003;
		public const int ControlRoomUnsupportedAttribute = 61004;
		public const int ControlRoomOPCDAConnectionFailed = 61005;
		public const int ControlRoomOPCHDAConnectionFailed = 61006;
		public const int ControlRoomCitectConnectionFailed = 61007;
		public const int ControlRoomDatabaseConnectionFailed = 61008;
		public const int ControlRoomConnectionFailed = 61009;

		#endregion ControlRoom reserved range (61000-61099)

		#region Gas Network reserved range (65000-65499)
		
		/// <summary>
		/// Gas model-level ids run 65000–65007 with no gap. They mirror the node, link, count,
		/// memory, validate and load failures of the pressure ids.
		/// </summary>
		public const int GAEngineReferenceToUndefinedNode = 65000;
		public const int GAEngineReferenceToUndefinedLink = 65001;
		public const int GAEngineNotEnoughNodesInNetwork = 65002;
		public const int GAEngineNoGasRegulatingValvesInNetwork = 65003;
		public const int GAEngineNoGasRegulatingValvesWithSupplyPressureInNetwork = 65004;
		public const int GAEngineOutOfMemory = 65005;
		public const int GAEngineFailedToValidateModel = 65006;
		public const int GAEngineFailedToLoadModel = 65007;

		/// <summary>
		/// The gas property checks take 65100–65103: viscosity, Sutherland constant, calorific
		/// value and density.
		/// </summary>
		public const int GAEngineViscosityMustBeGreaterThanZero = 65100;
		public const int GAEngineSutherlandConstantMustBeGreaterThanZero = 65101;
		public const int GAEngineCalorificValueMustBeGreaterThanOrEqualToZero = 65102;
		public const int GAEngineDensityMustBeGreaterThanZero = 65103;

		/// <summary>
		/// Regulating valve checks take 65110–65115: two above-maximum checks, two above-zero
		/// checks, then unknown supply mode and initial setting.
		/// </summary>
		public const int GAEngineGasRegulatingValveSupplyPressureGreaterThanMaxPressure = 65110;
		public const int GAEngineGasRegulatingValveSupplyFlowGreaterThanMaxFlow = 65111;
		public const int GAEngineGasRegulatingValveSupplyPressureMustBeGreaterThanZero = 65112;
		public const int GAEngineGasRegulatingValveSupplyFlowMustBeGreaterThanZero = 65113;
		public const int GAEngineUnknownRegulatingValveSupplyMode = 65114;
		public const int GAEngineUnknownRegulatingValveInitialSetting = 65115;

		public const int GAEngineDeletedIsolationValveReferencePipe = 65120;
		public const int GAEngineUndefinedIsolationValveReferencePipe = 65121;
		/// <summary>
		/// Pattern minimum pressure sits here at 65122, among the isolation valve ids. Pattern
		/// maximum pressure is at 65141, and the maximum-above-minimum rule is at 65206.
		/// </summary>
		public const int GAEnginePatternMinPressureMustBeGreaterThanOrEqualToZero = 65122;
		public const int GAEngineUnknownIsolationValveInitialSetting = 65123;

		/// <summary>
		/// These match the pressure ids 41533, 41528 and 41529 for the directed node and its
		/// downstream pipe.
		/// </summary>
		public const int GAEngineDirectedNodeReferencesUndefinedNode = 65131;
		public const int GAEngineDeletedOrInactiveDownstreamPipe = 65132;
		public const int GAEngineUndefinedDownstreamPipe = 65133;

		/// <summary>
		/// The gas pipe checks at 65140–65148 match the pressure ids for pipe length (41558),
		/// roughness (41559), undefined node (41532), deleted or inactive node (41600) and same
		/// start and end node (41601).
		/// </summary>
		public const int GAEnginePipeLengthMustBeGreaterThanZero = 65140;
		public const int GAEnginePatternMaxPressureMustBeGreaterThanOrEqualToZero = 65141;	
		public const int GAEnginePipeRoughnessCannotBeNegative = 65142;
		public const int GAEnginePipeReferencesUndefinedNode = 65143;
		public const int GAEnginePipeReferencesDeletedOrInactiveNode = 65144;
		public const int GAEngineLinkStartAndEndNodesAreTheSame = 65145;
		public const int GAEngineUnknownGasPipeInitialSetting = 65146;
		public const int GAEngineNoGasPipesInNetwork = 65147;
		public const int GAEngineNoGasPipeTypes = 65148;

		/// <summary>
		/// The gas pattern rules take 65150–65156, the same set as the pressure and energy pattern
		/// ids.
		/// </summary>
		public const int GAEngineUndefinedDemandPattern = 65150;
		public const int GAEngineNoDemandFlow = 65151;
		public const int GAEngineNotEnoughPointsInPattern = 65152;
		public const int GAEnginePatternCannotHaveDuplicateTimes = 65153;
		public const int GAEngineFirstTimeInPatternCannotBeZero = 65154;
		public const int GAEngineFirstMultiplierMustMatchLastPatternMultiplier = 65155;
		public const int GAEnginePatternPointsOutOfOrder = 65156;

		/// <summary>
		/// The undefined pipe diameter, roughness and type take 65157–65159. The run failure is at
		/// 65200.
		/// </summary>
		public const int GAEngineUndefinedPipeDiameter = 65157;
		public const int GAEngineUndefinedPipeRoughness = 65158;
		public const int GAEngineUndefinedPipeType = 65159;
		public const int GAEngineFailedToRunModel = 65200;

		/// <summary>
		/// The gas settings take 65201–65212. They end with the two pressure factor bound checks,
		/// greater than a value at 65211 and smaller than a value at 65212.
		/// </summary>
		public const int GAEngineMaximumVelocityMustBeGreaterThanZero = 65201;
		public const int GAEngineMaximumHeadlossGradientMustBeGreaterThanZero = 65202;
		public const int GAEnginePipeIDFromSelectionNotFound = 65203;
		public const int GAEnginePressureAccuracyMustBeGreaterThanZero = 65204;
		public const int GAEngineMaxTrialsMustBeGreaterThanZero = 65205;
		public const int GAEnginePatternMaxPressureMustBeGreaterThanMinPressure = 65206;
		public const int GAEngineRoughnessMustBeSmallerThanPipeRadius = 65207;
		public const int GAEngineInnerDiameterMustBeGreaterThanZero = 65208;
		public const int GAEngineAirDensityMustBeGreaterThanZero = 65209;
		public const int GAEngineReferenceAtmosphericPressureMustBeGreaterThanZero = 65210;
		public const int GAEnginePressureFactorMustBeGreaterThanValue = 65211;
		public const int GAEnginePressureFactorMustBeSmallerThanValue = 65212;

		/// <summary>
		/// GALast holds 65499, the same number the region heading gives as the top of the gas band.
		/// It is above every other GAEngine value here, the largest of which is 65212.
		/// </summary>
		public const int GALast = 65499;
		
		#endregion Gas Network reserved range (65000-65499)

		#region District network reserved range (65850-65999)

		/// <summary>
		/// District network ids run 65850–65858 with no gap, and the two sisHYD names at
		/// 65857–65858 are inside that run.
		/// </summary>
		public const int BerlinEngineSupplyPressureExceedsMaxAllowedValue = 65850;
		public const int BerlinEngineSupplyTemperatureExceedsMaxAllowedValue = 65851;
		public const int BerlinEngineMaxSupplyPressureExceedsMaxAllowedValue = 65852;
		public const int BerlinEngineMaxSupplyTemperatureExceedsMaxAllowedValue = 65853;
		public const int BerlinEngineNodePressureExceedsMaxAllowedValue = 65854;
		public const int BerlinEngineRoughnessCannotBeNegative = 65855;
		public const int BerlinEngineNumberOfNotConvergingNodes = 65856;
		public const int sisHYDNoPipeTypesDefined = 65857;
		public const int sisHYDPipeWithDefaultPipeType = 65858;

		/// <summary>
		/// BerlinEngineLast holds 65859, one above the highest id in this band (65858). GALast, by
		/// contrast, holds the top of its band.
		/// </summary>
		public const int BerlinEngineLast = 65859;

		#endregion District network reserved range (65850-65999)

		#region MSX Reserved Range (66000-66499)

		/// <summary>
		/// MSX ids run 66000–66018 with no gap. No name holds 66019, 66021–66024 or 66037–66039.
		/// </summary>
		public const int MSXEngineInputFileOpenError = 66000; // Could not open input file.
		public const int MSXEngineResultFileOpenError = 66001; // Could not open binary file.
		public const int MSXEngineResultFileReadError = 66002; // Could not read binary file.
		public const int MSXEngineInputFileReadError = 66003; // Could not read input file. 
		public const int MSXEngineTooFewPipeReactions = 66004; // Too few pipe reaction coeffs. entered. 
		public const int MSXEngineTooFewTankReactions = 66005; // Too few tank reaction coeffs. entered.
		public const int MSXEngineCouldNotOpenDifferentialEquationSolver = 66006; // Could not open DifferentialEquationSolver.
		public const int MSXEngineCouldNotOpenAlgebraicSolver = 66007; // Could not open AlgebraicSolver.
		public const int MSXEngineCouldNotOpenBinaryResultsFile = 66008; // Could not open binary results file.
		public const int MSXEngineCouldNotReadOrWriteBinaryResultsFile = 66009; // Could not read or write binary results file.
		public const int MSXEngineCouldNotIntegrateReactionRateExpressions = 66010; // Could not integrate reaction rate expressions.
		public const int MSXEngineCouldNotSolveReactionEquilibriumExpressions = 66011; // Could not solve reaction equilibrium expressions.
		public const int MSXEngineReferenceToUnknownObjecttype = 66012; // Reference to unknown object type.
		public const int MSXEngineReferenceToIllegalObjectIndex = 66013; // Reference to illegal object index.
		public const int MSXEngineReferenceToUndefinedObjectID = 66014; // Reference to undefined object ID.
		public const int MSXEngineInvalidPropertyValues = 66015; // Invalid property values.
		public const int MSXEngineCouldNotCompileChemistryFunctions = 66016; // Could not compile chemistry functions.
		public const int MSXEngineCouldNotLoadFunctionsFromCompiledChemistryFile = 66017; // Could not load functions from compiled chemistry file.
		public const int MSXEngineIllegalMathOperation = 66018; // Illegal math operation.
		/// <summary>
		/// The validation failure id stands alone at 66020, between the two MSX runs.
		/// </summary>
		public const int MSXEngineErrorCheckModel = 66020; // Error in msx validation.
		/// <summary>
		/// The input-line parse ids run 66025–66036 with no gap, from too many characters through
		/// an illegal operation in an expression.
		/// </summary>
		public const int MSXEngineTooManyCharacters = 66025; // too many characters in input line.
		public const int MSXEngineTooFewInputItems = 66026; // too few entries on input line. 
		public const int MSXEngineInvalidKeyword = 66027; // invalid keyword.
		public const int MSXEngineInvalidNumericValue = 66028; // invalid numeric value.
		public const int MSXEngineReferenceToUndefinedObject = 66029; // reference to undefined object.
		public const int MSXEngineIllegalUseOfReservedName = 66030; // illegal use of reserved name.
		public const int MSXEngineNameAlreadyUsedByAnotherObject = 66031; // name already used by another object.
		public const int MSXEngineSpeciesAlreadyAssignedAnExpression = 66032; // Specie already has specified expression.
		public const int MSXEngineIllegalMathExpression = 66033; // Illegal math expression.
		public const int MSXEngineTermContainsCylicReference = 66034; // Term contains cylic reference.
		public const int MSXEngineIllegalMathOperationForTerm = 66035; // Illegal math operation for term.
		public const int MSXEngineIllegalMathOperationInExpression = 66036; // Illegal math operation in expression.

		//*** Note: The MSX Loader is part of the Pressure Engine ***.
		public const int MSXLoaderReferenceToDeletedMSXSetup = 66040;
		/// <summary>
		/// The MSX loader ids run 66040–66044: setup deleted, undefined and empty, then
		/// configuration absent and empty.
		/// </summary>
		public const int MSXLoaderReferenceToUndefinedMSXSetup = 66041;
		public const int MSXLoaderEmptyMSXSetup = 66042;
		public const int MSXLoaderMissingModelConfiguration = 66043; 
		public const int MSXLoaderEmptyModelConfiguration = 66044; 

		#endregion MSX reserved range (66000-66499)

		#region WaterCAD Energy reserved range (67001-67499)

		/// <summary>
		/// Energy ids run 67000–67035 with no gap.
		/// </summary>
		public const int EABillingPeriodMustBePositive = 67000;
		public const int EACannotCalculateWithADeletedScenario = 67001;
		public const int EAEnergyCostsNotComputed = 67002;
		public const int EAMustDefinePowerMeters = 67003;//one or more power meters must be defined
		public const int EAMustSelectAtLeastOneScenario = 67004;//one or more scenarios must be selected
		public const int EANumberOfPeriodsMustBePositive = 67005;
		public const int EAScenarioMustBeEPSType = 67006;
		public const int EAScenarioNotComputed = 67007;
		/// <summary>
		/// The percentage rules here are scenario weights adding to 100 (67008), no negative
		/// percent costs (67009), percent costs not over 100 (67010), and interest rate between 0
		/// and 100 (67014).
		/// </summary>
		public const int EAScenarioWeightsDontAddUpToHundred = 67008;
		public const int EAPercentCostShouldNotBeNegative = 67009;
		public const int EAPercentTypeCostsShouldNotExceedHundred = 67010;
		public const int EAPowerMeterHasNoEnergyElementsAssociated = 67011;//power meter %0 has no pumps/tanks associated with it in scenario %1
		public const int EAPricingForPowerMeterIsDifferentFromOneOfAssociatedPumps = 67012;
		public const int EAEnergyPricesCannotBeNegative = 67013;
		public const int EAInterestRateMustBeBetween0And100 = 67014;
		public const int EABasePowerMustBePositive = 67015;
		public const int EAPatternForNonPumpingElementIsInvalid = 67016;
		public const int EAPatternForNonPumpingElementIsUndefined = 67017;
		/// <summary>
		/// Three invalid/undefined pairs fill 67016–67021, invalid first in each: non-pumping
		/// element pattern, power meter pricing pattern, and energy element.
		/// </summary>
		public const int EAPricingPatternForPowerMeterIsInvalid = 67018;
		public const int EAPricingPatternForPowerMeterIsUndefined = 67019;
		public const int EAEnergyElementIsInvalid = 67020;
		public const int EAEnergyElementIsUndefined = 67021;
		public const int EAEnergyPricingAboveRangePriceMustBePositive = 67022;
		public const int EAEnergyPricingBillingDemandMustBePositive = 67023;
		/// <summary>
		/// Block rate checks take 67024 for energy use increasing and 67025 for at least one point.
		/// </summary>
		public const int EABlockRateEnergyUseMustBeIncreasing = 67024;
		public const int EABlockRateMustHaveAtLeastOnePoint = 67025;
		public const int EAPeakDemandChargeMustBePositive = 67026;
		/// <summary>
		/// The energy pattern rules take 67027–67031. This is the same set as the gas ids at
		/// 65152–65156, in a different order.
		/// </summary>
		public const int EAPatternCannotContainDuplicateTimes = 67027;
		public const int EAFirstPointInPatternCannotHaveATimeOfZero = 67028;
		public const int EALastTimeInPatternMustMatchStartingValue = 67029;
		public const int EANotEnoughPointsInPattern = 67030;
		public const int EAPatternPointsOutOfOrder = 67031;		
		/// <summary>
		/// The advanced peak charge ids take 67032–67035: overlap, outside range, back to front,
		/// and in use but none specified.
		/// </summary>
		public const int EAAdvancedPeakChargesOverlap = 67032;
		public const int EAAdvancedPeakChargesOutsideRange = 67033;
		public const int EAAdvancedPeakChargeBackToFrontAndIgnored = 67034;
		public const int EAUsingAdvancedPeakChargesButNoneSpecified = 67035;

		#endregion

		#region Scada Element reserved range (67500-67599)

		/// <summary>
		/// Target element invalid/undefined is 67500/67501 and the undefined target attribute is
		/// 67502. The invalid target attribute id is far away, at 67525.
		/// </summary>
		public const int ScadaElementInvalidTargetElement = 67500;
		public const int ScadaElementUndefinedTargetElement = 67501;
		public const int ScadaElementUndefinedTargetAttribute = 67502;
		/// <summary>
		/// The four alarm levels rise with the numbers: LowLow 67503, Low 67504, High 67505,
		/// HighHigh 67506.
		/// </summary>
		public const int ScadaElementLowLowAlarmRaised = 67503;
		public const int ScadaElementLowAlarmRaised = 67504;
		public const int ScadaElementHighAlarmRaised = 67505;
		public const int ScadaElementHighHighAlarmRaised = 67506;

		/// <summary>
		/// AlertMessage ids run 67507–67524 with no gap.
		/// </summary>
		public const int AlertMessageUndefinedElementType = 67507;
		public const int AlertMessageInvalidReferencedIncludeSelectionSet = 67508;
		public const int AlertMessageUndefinedReferencedIncludeSelectionSet = 67509;
		public const int AlertMessageUndefinedCriterionFieldName = 67510;
		public const int AlertMessageUndefinedCriterionOperator = 67511;
		public const int AlertMessageUnknownMessageKey = 67512;
		/// <summary>
		/// Each raised id for the six comparisons, at 67513–67518, has a Summary form six numbers
		/// higher at 67519–67524. For example, GreaterThan is 67515, so SummaryGreaterThan is 67515
		/// + 6 = 67521.
		/// </summary>
		public const int AlertMessageEqualRaised = 67513;
		public const int AlertMessageNotEqualRaised = 67514;
		public const int AlertMessageGreaterThanRaised = 67515;
		public const int AlertMessageGreaterThanOrEqualRaised = 67516;
		public const int AlertMessageLessThanRaised = 67517;
		public const int AlertMessageLessThanOrEqualRaised = 67518;
		public const int AlertMessageSummaryEqualRaised = 67519;
		public const int AlertMessageSummaryNotEqualRaised = 67520;
		public const int AlertMessageSummaryGreaterThanRaised = 67521;
		public const int AlertMessageSummaryGreaterThanOrEqualRaised = 67522;
		public const int AlertMessageSummaryLessThanRaised = 67523;
		public const int AlertMessageSummaryLessThanOrEqualRaised = 67524;
		/// <summary>
		/// These two continue the SCADA element ids at 67525–67526, after the AlertMessage run.
		/// </summary>
		public const int ScadaElementInvalidTargetAttribute = 67525;
		public const int ScadaElementActiveAlarmNotAllowedForTargetAttribute = 67526;

		#endregion

	}

	#endregion struct MessageKeyMapIds
	#endregion class WarningSet
}
