namespace Syrofen.Calculations.HHSolver.Domain
{
    /// <summary>
    /// Numbered codes for errors that stop a calculation. Values after an explicit number count up
    /// by one from the member before, so inserting or reordering members renumbers every later
    /// code.
    /// </summary>
    public enum FatalErrorMessageKeys
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no key.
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
        /// <summary>
        /// This member gets 12. No member takes 13, because the next one is set explicitly.
        /// </summary>
        OutletStructureCulvertCriticalDepth,
        /// <summary>
        /// Set to 14, so 13 is left unused. Every member after this counts up from 14, so removing
        /// this number would shift all later codes down by one.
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
        /// Add new codes here at the end so that existing codes keep their numbers.
        /// </summary>
        ICPRInterpolationInternalError,                
    }
}
