/*
 * Gives each fatal condition the solver can raise a fixed integer key, so the condition can be
 * passed around as a number and turned into message text elsewhere. The enum holds no logic. Its
 * contract is the numbers themselves: they run from 1 to 144 with 13 unassigned, and a stored or
 * passed key keeps its meaning only while no member is renumbered.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// The underlying type is int and no member is 0, so default(FatalErrorMessageKeys) or an unset
    /// field holds a value with no name, and Enum.IsDefined returns false for it.
    /// </summary>
    public enum FatalErrorMessageKeys
    {
        /// <summary>
        /// Numbering starts at 1, and each following member without an initializer takes the
        /// previous value plus one. So GroupValueOutOfHighRange is 2, and
        /// OutletStructureCulvertCriticalDepth, just before the next explicit value, is 12.
        /// </summary>
        GroupValueOutOfLowRange = 1,
        GroupValueOutOfHighRange,
        ConvolutionTimeStepTooLarge,
        MaximumHydrographPointCountExceeded,
        GlobalStormEventNotSpecified,
        LocalStormEventNotSpecified,
        ModifiedRationalTdGreaterThanTc,
        RationalMethodTcZero,
        TcOrTdLessThanFirstIDFTime,
        TcOrTDGreaterThanLastIDFTime,
        EbdCoefficientsInvalid,
        OutletStructureCulvertCriticalDepth,
        /// <summary>
        /// The explicit 14 skips 13, which no member uses. Implicit numbering resumes after this
        /// line, giving OutletStructureCriticalDepthFailed 15 and ending at
        /// ICPRInterpolationInternalError with 79.
        /// </summary>
        RENDATIASlopeEqualsPipeSlope = 14,
        OutletStructureCriticalDepthFailed,
        ChannelOutOfRange,
        GroupTableNoData,
        DownstreamTailwaterOutOfRange,
        RowBoundsOutOfRange,
        RowBoundsHWOutOfRange,
        NonIncreasingCalculatedPondVolume,
        InvalidElevationAreaPondData,
        PipeVolumeCalculationError,
        OverlayHydrographStorageVolumeError,
        LoopsNotSupported,
        LoopsNotSupportedDetails,
        InconsistentPondDiversionSetup,
        ICPRLinkConnectedToNonICPRNode,
        IsolatedJunctionNode,
        ICPRLinkInvalidDownstreamNode,
        NonICPRNodeConnectedToICPRNode,
        PondDiversionElevationNotFound,
        EQTableExceedsMaximumNumberPoints,
        OutletStructureExceedsMaxNumberEQPoints,
        CouldNotFindHWOnRatingCurve,
        RetentionPondRequiresPondVolumeData,
        ICPRInterpolationFailed,
        PlugFlowDetentionTimeFails,
        OutletStructureT1DataInvalid,
        OutletStructureLooped,
        StandPipesInletBoxesNoUpstreamStructuresAllowed,
        InletControlOutOfRange,
        InletControlReverseFlow,
        OutletStructureOutofRange,
        VolumeInvertGreaterThanHWElevation,
        TopVolumeElevationLessThanTopHWElevation,
        BottomVolumeElevationLessThanLowestHWElevation,
        NonIncreasingValueForST2O,
        VolumeCurveElevationOutOfRange,
        VolumeInterpolationFailed,
        ChannelExtrapolationNoIncreasingFlow,
        MultiplePondInPondOutFromPond,
        PondRetentionNoVolumeDefined,
        JunctionDiversionNotAllowed,
        PeakEstimateTargetGreaterHYGPeak,
        ModifiedRationalQAllowGreaterQTc,
        ModifiedRationalQpeakLessQAllow,
        ModifiedRationalQpeakGreaterQTc,
        StartingWSLessLowestTableValue,
        StartingWSGreaterHighestTableValue,
        ChannelBaseFlowLessLowestOutflowValue,
        ChannelBaseFlowGreaterHighestRatingTableOutflow,
        ConstructHydrographNegativeOrdinate,
        ConstructHydrographConsecutiveTimesSame,
        Tr55TabHygCnOrRainfallTooSmall,
        Tr55TabHygInvalidCnForRainfallDepth,
        Tr55TabHygTcLessLowestTcTableValue,
        Tr55TabHygTcGreaterHighestTcTableValue,
        Tr55TabHygTtLessLowestTcTableValue,
        Tr55TabHygTtGreaterHighestTcTableValue,
        WeirSplitFlow,
        OutletStructureOutOfMemory,
        OutletStructureOutofRangeWeir,
        ChannelNotEnoughRatingPoints,
        LevelPoolLinkConnectedTOUpDnICPMLinks,
        ContractedRectangularWeirNegativeForwardFlow,
        StorageChamberDepthTooFewInteriorPoints,
        StorageChamberUnconnectedInteriorPoints,
        /// <summary>
        /// As 79, this is the last implicitly numbered member, and the explicit block below starts
        /// at 80. Inserting a member without an initializer anywhere above would shift every later
        /// implicit key by one and make this one equal XYWeirOutOfRange; C# allows that duplicate
        /// without complaint.
        /// </summary>
        ICPRInterpolationInternalError,
        // Other names the H&H solver (085) uses.
        XYWeirOutOfRange = 80, OutletOutOfRange = 81, StrWRNegative = 82, WeirSplit = 83,
        /// <summary>
        /// The explicit values go on from 80 without gaps, one per member, so each number from 1 to
        /// 144 except 13 names exactly one member.
        /// </summary>
        CrossoverCulvertTransition = 84, ReverseFlowInInletOnly = 85, OutletStructureIsOutOfRange = 86,
        StandpipeNotSupported = 87, CompOutlet_CritControl_FatalError_0004_DidNotConverge = 88,
        CompOutlet_SolveStandardStepVariables_FatalError_0005 = 89,
        CompOutlet_SolveHGLtopIntersection_FatalError_0006 = 90, CalculationTWStorage = 91,
        BadTWForCommandCombination = 92, Hydraulics_PondBarrelVerticalIncrement = 93,
        Hydraulics_PondBarrelMinimumDepth = 94, StorageChamberParameterNotDefined = 95,
        NonEmptyWidthSuccession = 96, CONTOURS_SPECIFIED_IN_DIFFERENT_ORDER = 97,
        GeneratedUHHasNoVolume = 98, DataError_StageSpecifiedOutsideOfRange = 99,
        DataError_PondStorageTablesElevationDoesntMatchPond = 100,
        DataError_PondElevationExceedsHighestStorageTableValue = 101,
        DataError_PondElevationAssumedToByMinStorageTableValue = 102,
        DataError_CombinedOutletTableTooLargeComputing = 103, DataErrorPondLinkComputing = 104,
        DataWarningMinAreaLessThanPondWater = 105, DataErrorInvalidICPRLinkType = 106,
        ReachOverflowDischarge = 107, LevelPool = 108, WSnotInterpolatable = 109, ParcOutletMissing = 110,
        PondRoutingFailed = 111, MinSurfaceAreaOnly = 112, DETENTION_BASIN_2SO_FOUND = 113,
        NoPondVolTable = 114, PONDEST_USES_MAX_INFLOW = 115, PeakEstimateTooBig = 116, SubareaError = 117,
        InitialAbstractionError = 118, TCBoundaryErrorMin = 119, TCBoundaryErrorMax = 120,
        TTBoundaryErrorMin = 121, TTBoundaryErrorMax = 122, NetworkLinkUpstomStreamConnectivityError = 123,
        NetworkFoundLoopErrorRemoveBridgeOrReservoirOut = 124, CalcTable_HWM_High = 125,
        CalcTableLookup_LowRow = 126, CalcTableLookup_HighRow = 127, MultiCross_NoData = 128,
        MultiCross_OutBoundsLow = 129, MultiCross_OutBoundsHigh = 130, HygTableNotFound = 131,
        // The fatal errors that the H&H loader's message manager (087) words.
        TotalInflowEqualashZeroVolFluid = 132, FlagEqualashCovergenceFailureFatal = 133, InstabilityInStructureForLandaVioion = 134,
        NotEnoughxyCordsForSubAreaID = 135, DefinedCSEqualashProvided = 136, RoutingReachCannotBeZero = 137,
        PullingDataForIncompatibleStructureType = 138, PullingDataForIncompatibleHydrographType = 139,
        LstrNotValidForSourceControlType = 140, SomethingFooUpstreamOfIdId = 141, SomethingFooDownstreamOfIDId = 142,
        InvalidInitialConditions = 143, HGLowerThanMax = 144
    }
}
