/*
 * Keeps one process-wide registry that maps each message key to the validator reporting it,
 * together with the notifications that validation collects while SWMM input is built.
 * InitializeLibrary must run first: it replaces the static instance, stores the scenario ID, data
 * set and input file, and then registers the validators. PurgeLibrary drops the instance again.
 * Callers look validators up by key through the indexer, as ValidationContract does, and
 * validators push notices into the shared list through AddNotification. NotificationExists both
 * tests and records an element/field/key triple, so Validator.Validate reports a given failure
 * once per instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Support.Support;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain; 

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation
{
    /// <summary>
    /// There is a single instance by construction: the constructor is private and only
    /// InitializeLibrary creates an object. All state below lasts for one initialization and is
    /// lost when another InitializeLibrary call or PurgeLibrary replaces the instance.
    /// </summary>
    public class SwmmValidatorLibrary
    {
        /// <summary>
        /// The domain data set given at initialization, exposed read-only through DataSet.
        /// </summary>
        private IDomainDataSet _DataSet;
        /// <summary>
        /// Scenario ID stamped into each notice that the Validator helpers build; they read it
        /// through ActiveScenarioID.
        /// </summary>
        private int _ActiveScenarioID;
        /// <summary>
        /// Private, so instances come only from InitializeLibrary. It sets just the input file; the
        /// scenario ID and data set are filled in right after construction.
        /// </summary>
        SwmmValidatorLibrary(SwmmInputFile currentFile)
        {
            // Stored once here; CurrentInputFile has a private setter, so nothing outside this
            // class replaces it.
            CurrentInputFile = currentFile;
        }

        /// <summary>
        /// The one live instance. It is null before the first InitializeLibrary and after
        /// PurgeLibrary. Validator.Validate checks for null, but ValidationContract and the notice
        /// helpers dereference it directly, so they must run only while a library is initialized.
        /// </summary>
        static SwmmValidatorLibrary _Instance;

        /// <summary>
        /// Remembers which element/field/key triples have already produced a notice, which gives
        /// Validator.Validate its once-only reporting.
        /// </summary>
        NotificationMap _Map = new NotificationMap();

        /// <summary>
        /// Key-to-validator registry filled by InitializeLibrary. Dictionary.Add throws
        /// ArgumentException for a second registration under the same key, so each key may appear
        /// only once across all the Add calls below, loops included.
        /// </summary>
        Dictionary<MessageKeys, Validator> _ValidatorMap = new Dictionary<MessageKeys,Validator>();

        /// <summary>
        /// Notices from every validator, kept in the order they were added;
        /// GetAllUserNotificationsGenerated hands out this same list.
        /// </summary>
        List<IUserNotification> _UserNotifications = new List<IUserNotification>();
        /// <summary>
        /// Rebuilds the library from scratch: a new instance replaces the old one, discarding its
        /// notices and seen-triples map, and then each validator is registered. Call it before any
        /// validation. Calling it again starts a fresh run with no earlier notices.
        /// </summary>
        public static void InitializeLibrary(int activeScenarioID, 
            IDomainDataSet dataSet, SwmmInputFile currentFile)
        {
            // Assigned first, so from here on Instance returns the new, still empty library that
            // the Add calls below fill.
            _Instance = new SwmmValidatorLibrary(currentFile);
            // Scenario ID and data set are set before any validator is registered or used.
            _Instance._ActiveScenarioID = activeScenarioID;
            _Instance._DataSet = dataSet;
            #region Validator Registration
            // Add(validator) files each validator under its own MessageKey. These specialised
            // validators get their key and level from their own constructors.
            _Instance.Add(new CannotBeNegativeValidator());
            _Instance.Add(new TopWidthOverlandFlowValidator());
            _Instance.Add(new TopWidthOverlandFlowGreaterZeroValidator());
            _Instance.Add(new MustBeGreaterThanZeroValidator());
            _Instance.Add(new SwmmSurfaceStorageNotDefinedForInletValidator());
            // This parameterless instance is filed under its own key. Further instances of the
            // same class with explicit key arguments are added later, and each of those keys must
            // differ from this one.
            _Instance.Add(new SwmmInvalidReferenceValidator());
            _Instance.Add(new SwmmDitchMustHaveTrapezoidValidator());
            _Instance.Add(new SwmmDoesNotIrregularInterceptGuttersValidator());
            _Instance.Add(new SwmmColllectionCountMustBeGreaterThanZero());
            _Instance.Add(new SwmmPumpLinkConvertedToVirtual());
            _Instance.Add(new SwmmLIDAreaExceedsCatchmentArea());
            _Instance.Add(new SwmmKerbInletAnglesValidator());
            _Instance.Add(new SwmmInvalidPercentValueValidator());
            _Instance.Add(new SwmmInvalidFractionValueValidator());
            _Instance.Add(new SwmmLIDImperviousExceed100Percent());
            _Instance.Add(new SwmmInvalidHorton());
            _Instance.Add(new SwmmLinkHasStopStructure());
            _Instance.Add(new SwmmInvalidRoughnessMethods());
            _Instance.Add(new SwmmGenericLessThan());
            _Instance.Add(new PondSeepageMethodValidator());
            // ValidatorGeneric always passes validation, so it only produces its notice when an
            // adapter calls ApplyUserNotificationWithoutValidating. Its arguments are the key, the
            // notification level, and a flag copied to each notice's
            // ExcludeFromDuplicateProcessing.
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmToriconicalManholeTopOfFrustumWidthIsEqualTooBaseWidth, NotificationLevel.Error, false));
            _Instance.Add(new SwmmValidatePressureFrictionMethod());
            _Instance.Add(new CatchBasinFullCaptureGlobalValidator());
            _Instance.Add(new GlobalStormEventValidator());
            // True here marks these notices as excluded from duplicate processing, unlike the
            // false passed for most generic keys.
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmValidatorAltReportingNodes2QV, NotificationLevel.Error, true));
            _Instance.Add(new ThroatAngleValidator());
            _Instance.Add(new SurfaceStorageTypeValidator());
            _Instance.Add(new DepressedGutterValidatior());
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMAltReportingNodeConflictV, NotificationLevel.Error, true));

            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMAltReportingNodeConflictIS, NotificationLevel.Error, false));

            // CollectionFieldGenericValidator takes the same key, level and flag arguments as
            // ValidatorGeneric; all of these pass true for the flag.
            _Instance.Add(new CollectionFieldGenericValidator(MessageKeys.SWMMAltReportingNodeNoGrate, NotificationLevel.Error, true));

            _Instance.Add(new CollectionFieldGenericValidator(MessageKeys.SWMMAltReportingNodeNoGutter, NotificationLevel.Error, true));

            _Instance.Add(new CollectionFieldGenericValidator(MessageKeys.SWMMAltReportingNodeNoInlet, NotificationLevel.Error, true));

            _Instance.Add(new CollectionFieldGenericValidator(MessageKeys.SwmSumpGutterNoCurbInlet, NotificationLevel.Error, true));

            _Instance.Add(new CollectionFieldGenericValidator(MessageKeys.SWMMStartLocalGutterPairedWithInletV, NotificationLevel.Error, true));

            _Instance.Add(new CurveValidator());

            // The compare variant is registered the same way: key, Error level and the exclusion
            // flag set.
            _Instance.Add(new CollectionFieldCompareGenericValidator(MessageKeys.SWMMCatchmentOutletDivert, NotificationLevel.Error, true));

            _Instance.Add(new TrapGutterMustBePairedWithDitchOrGrate());
            _Instance.Add(new GutterStopNodeTypeValidator());
            _Instance.Add(new GutterStartNodeTypeValidator());
            _Instance.Add(new GlobalSwmmCatchmentsValidator());
            _Instance.Add(new ChannelStartStopNodeTypeValidator());
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMLocalGutterPairedWithStorage, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMBreakFromGratetoGrate, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMMultiPipeConversionException, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMIrregularApproximatedByTrap, NotificationLevel.Warning, false));
            // Four more instances of the class registered parameterless above, each built with a
            // distinct key. Each is filed under the MessageKey the instance reports, which must
            // differ from the earlier instance's key or the dictionary throws.
            _Instance.Add(new SwmmGenericLessThan(MessageKeys.swmmHGTTC_Ideal, false));
            _Instance.Add(new SwmmGenericLessThan(MessageKeys.swmmHGTTC_PublishedAvg, false));
            _Instance.Add(new SwmmGenericLessThan(MessageKeys.swmmHGTTC_LowEnd, false));
            _Instance.Add(new SwmmGenericLessThan(MessageKeys.swmmHGTTC_LowPractical, false));
            _Instance.Add(new AdverseSlopeValidatior());
            // GlobalValidator takes only a key and a level, with no duplicate-processing flag.
            _Instance.Add(new GlobalValidator(MessageKeys.swmFlapGateEntrance, NotificationLevel.Information));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntranceCrumbled, NotificationLevel.Information, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntranceRounded, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntranceGradually, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntranceRadiused, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntranceTransitioned, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntrance30DegreeBevel, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntranceSlopeEnd, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntranceSquare, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntranceBeveled, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntranceVeryRounded, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFlapGateEntranceModerateRound, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMPavedOutfallWithSWMOutlet, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SwmOutletPaved, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMReverseSlopeForOuflowControl, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMNodesNotPaired, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmTransectionLowestPointNotPaired, NotificationLevel.Warning, false));
            // The one-parameter variant fills its single message parameter from the arguments'
            // SourceField rather than from MessageParameters.
            _Instance.Add(new ValidatorGenericWithOneParameter(MessageKeys.swmFlapGateEntranceSharpHeadloss, NotificationLevel.Warning, false));
            _Instance.Add(new GlobalValidator(MessageKeys.SWMMPoningDepthZero, NotificationLevel.Warning));
            _Instance.Add(new ValidatorGenericWithOneParameter(MessageKeys.swmHECRASCurveNotModeled, NotificationLevel.Warning, true));
            _Instance.Add(new GlobalValidator(MessageKeys.IncomingSwmmMaxDepthLessThanSFDepth, NotificationLevel.Error));
            _Instance.Add(new GlobalValidator(MessageKeys.CatchmentOutletNotSwmmGutter, NotificationLevel.Warning));
            _Instance.Add(new GlobalValidator(MessageKeys.swmNoInletDefined, NotificationLevel.Error));
            _Instance.Add(new GlobalValidator(MessageKeys.swmDropStructure_Orifice_Storage_Junction, NotificationLevel.Information));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMInitBasePipeNotConnectedToHydro, NotificationLevel.Warning, false));

            _Instance.Add(new TrapezoidalChannelAreaTooSmall());

            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMManholeDiameterDeep48Deep60, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMTrapezoidIrregularApproximate, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMLowElevationOrifice, NotificationLevel.Warning, false));

            _Instance.Add(new TapNodeReferenceConduitValidator());

            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMPipeOversized, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMPipeDiaSlopeImbalance, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmHEC_RASDropStructureSignificantDifference, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmLAConnectivity, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmSectionFactorTooHigh, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmLAControlLimit, NotificationLevel.Error, false));
            _Instance.Add(new CulvertCodeValidator());
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmNodeTypeChanged, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmNoMatchingLinkNotOnNetwork, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmModelingADropStructure, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmNewRENDATIA, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmForWeir, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmOutletNodeForWeir, NotificationLevel.Error, false));
            // The field checks that the element adapters' data entries name (a blank reference, a negative
            // value, a percentage out of 0 to 100, a value not above zero), made by the validators above.
            _Instance.Add(new SwmmInvalidReferenceValidator(MessageKeys.FieldNotBlank));
            // Filed under an explicit key, so this second instance can sit beside the one
            // registered under its own key above. Lookups by FieldNotNegative get this instance.
            _Instance.Add(MessageKeys.FieldNotNegative, new CannotBeNegativeValidator());
            _Instance.Add(MessageKeys.PercentageOutOfRange, new SwmmInvalidPercentValueValidator());
            _Instance.Add(MessageKeys.FieldGreaterThanZero, new MustBeGreaterThanZeroValidator());
            // A Horton minimum infiltration rate must stay below its maximum (the pair's first below its second).
            _Instance.Add(MessageKeys.MinInfiltrationRateHasInvalidValue, new SwmmInvalidHorton());
            // The calculation options' warnings (CalcOptionsSwmmInputAdapter raises them without validating).
            _Instance.Add(new ValidatorGeneric(MessageKeys.SwmmCalcOptions_InvalidRoutingStepVsOutputIncrementField, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SwmmCalcOptions_InvalidDryStepVsHydrologicIncrementField, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SwmmCalcOptions_EventsEndDateTimeLessThanStart, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SwmmCalcOptions_EventsOutsideSimulationWrn, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmValidatorRENDATIAError, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmAmXPVerticalPipe, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmLocalOutletSingaledAsTailwater, NotificationLevel.Error, false));
            // These two are also filed further down, as separate instances, under RecRoundSwitch
            // and RectTriangularSwitch.
            _Instance.Add(new RecRoundChannelValidator());
            _Instance.Add(new RecTriangChannelValidator());
            _Instance.Add(new HeadlossTypeValidator());
            _Instance.Add(new GlobalValidator(MessageKeys.SWMMPipeTransectFlow, NotificationLevel.Information));
            _Instance.Add(new GlobalValidator(MessageKeys.swmDivertLinkBetweenElements, NotificationLevel.Information));
            _Instance.Add(new GlobalValidator(MessageKeys.SwmmLastBasinSlopeNotZeroValidatorV2, NotificationLevel.Information));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMSubNetPartition, 
                NotificationLevel.Error, false));
 
            _Instance.Add(new ValidatorGeneric(MessageKeys.SwmmMacroRENDATIAActualRENDATIAForCriticalDepthInTerminalElement, NotificationLevel.Error, false));

            _Instance.Add(new ValidatorGeneric(MessageKeys.swmAbruptLowFlowOutlet, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmNotAllJunctionsHaveASurfaceInitialConditionForPondUsingCascadigGrids,
                NotificationLevel.Error, false));
            _Instance.Add(new CatalogConduitReferenceValidator());
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmBCChanged, NotificationLevel.Error, false));
            _Instance.Add(new StormEventTypeValidator());
            _Instance.Add(new SWMMFileExistValidator());
 
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmUDFRounding, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMBackdropFileDoNotExist, NotificationLevel.Warning, false));

            _Instance.Add(new ValidatorGeneric(MessageKeys.swmValidatorWARE_DUALStructureValidation, NotificationLevel.Warning, false));

            _Instance.Add(new ValidatorGeneric(MessageKeys.swmNodeComputedValue, NotificationLevel.Error, false));

            _Instance.Add(new ValidatorGeneric(MessageKeys.swmPondModelVersionConvert, NotificationLevel.Error, false));

            _Instance.Add(new ValidatorGeneric(MessageKeys.swmTailwaterAtPondInvert, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmLowFlowOutlet, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmStickyStructID, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmTailWaterAboveRENDATIA, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmVerySlopedChannel, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmPipeSystemRENDATIAMaxFlow, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmFloodingOccuredAtJunction, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMPipeInvertElevImproperlyDef, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmOrificeExposed, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmStorageWithInfiltration, NotificationLevel.Information, false));
            // One-parameter notices with the exclusion flag set, as also used for
            // swmNoMatchingLinkTransect below.
            _Instance.Add(new ValidatorGenericWithOneParameter(MessageKeys.swmNoMatchingLink, NotificationLevel.Warning, true));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmComputedLowNormalPipeDepth, NotificationLevel.Information, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmCurrentCurbInletTroughCrossSectionID, NotificationLevel.Information, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmCurrentCurbInletTroughInletInvertID, NotificationLevel.Information, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmUDFRegressionAnalysis, NotificationLevel.Error, false));
            _Instance.Add(new SWMMStartControlStructureStartNodeValidator());
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmLowMinimumSubsurfaceNode2, NotificationLevel.Error, false));
            _Instance.Add(new ModBasketValidator());
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmOutletDepthLessThanJunctionDepth, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGenericWithOneParameter(MessageKeys.swmNoMatchingLinkTransect, NotificationLevel.Error, true));

            _Instance.Add(new TractiveStressEpaValidator());
            _Instance.Add(new GlobalEpaBentleyValidator(MessageKeys.SWMMStorageElementValidation, NotificationLevel.Information));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SWMMPondedGradeLine, NotificationLevel.Error, false));

            _Instance.Add(new ValidatorGeneric(MessageKeys.EpaSwmmPipeSizingIncrementError, NotificationLevel.Warning, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.SwmWhatIfSameRunOrder, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmNoConverge, NotificationLevel.Error, false));
            _Instance.Add(new ValidatorGeneric(MessageKeys.swmInteroplation1, NotificationLevel.Error, false));
            // The checks that the element adapters' data entries and contracts name, which no validator of
            // this part makes: each key gets the generic validator (it passes; its notice is raised only where
            // an adapter raises it without validating). A value above zero, not negative, and a reference set
            // are checked by the validators above.
            foreach (MessageKeys key in new MessageKeys[] {
                MessageKeys.CSDChannelNotConnectToCrossSectionNode,
                MessageKeys.CURVEINPUTSECTION_BLANKPONDINITIALDEFICIENT,
                MessageKeys.Calculations_20143, MessageKeys.CatchBasinConstantAreaTypeSurfaceConstantAreaMissing,
                MessageKeys.CatchmentImperviousPercentageIsLessThanTotalLIDPercentage,
                MessageKeys.ConduitStartDoesNotExistMessageKey, MessageKeys.ConduitStopDoesNotExistMessageKey,
                MessageKeys.ControlStructureInvalid, MessageKeys.CrestElevationMustBeLessThanTopElevation,
                MessageKeys.CurveCountMessage, MessageKeys.CurveValidator, MessageKeys.DATAMANAGERFIELDINFO_INVALIDFACTOR,
                MessageKeys.DEPTH_RATIO_VOLUME_RATIO_CURVE_COUNT, MessageKeys.DOMAINFIELDRANGEMANIPULATOR_INVALIDMINIMUMVALUE,
                MessageKeys.DataRetrieval_RecoverableNull_OKWarning_1, MessageKeys.DataSource_SwmmLIDControl,
                MessageKeys.DataSource_SwmmLIDControl_Soil, MessageKeys.DefaultMessageKeys_LibraryInvalid,
                MessageKeys.DefaultMessageKeys_LibraryNotFound, MessageKeys.DefaultMessageKeys_LibraryOutOfRange,
                MessageKeys.Default_CFG_PropertyNotAboveProperty, MessageKeys.Default_CFG_PropertyNotSmallerThanProperty,
                MessageKeys.Default_CFG_PropertyOutOfRange, MessageKeys.DisconnectedPumpNonVirtualIncomingLink,
                MessageKeys.DiversionLink_Cutoff_InvalidProperty_Invalid, MessageKeys.DiversionLink_Weir_InvalidProperty_Invalid,
                MessageKeys.DividerRatingCurveIsInvalid, MessageKeys.Generic_ParamContext, MessageKeys.Generic_Time,
                MessageKeys.HydrologicInletsKinematicWaveRoutingMethodIsNotAllowed, MessageKeys.Ignore,
                MessageKeys.Integer_Minimum_Exclusive, MessageKeys.InvalidInputValueUsedForCalculationDescription,
                MessageKeys.LIDAreaExceedsSubCatchmentArea, MessageKeys.LIDControlArea,
                MessageKeys.LIDControlID, MessageKeys.MSG_INVALID_RAIN_DATAFILE_TYPE,
                MessageKeys.MSG_INVALID_STORM_EVENT_GROUP_TYPE, MessageKeys.MissingData, MessageKeys.MissingRequiredData,
                MessageKeys.NoRainFile, MessageKeys.NonNegativeNonZeroDouble,
                MessageKeys.OutOfRangeIntegerInput, MessageKeys.OutOfRangeValueDescription,
                MessageKeys.OutletOptionCatchbasinDesignatoinCalculationRequired, MessageKeys.PatternSetupRecordMissing,
                MessageKeys.PropertyLabel_CulvertCode, MessageKeys.PumpCurveRowCountMustBeBetweenTwoAndTwentyThousand,
                MessageKeys.RainfallNotPartOfStormEventGroup, MessageKeys.Range_0_to_50, MessageKeys.Range_0_to_90,
                MessageKeys.SWMMInputBuilder_MissingData,
                MessageKeys.StormSewer_DepressedGutterCrossSlopeInvalid, MessageKeys.SumpInletOnlyWithConventionalGutter,
                MessageKeys.SurfaceConstantAreaTypeStorageMessageKey, MessageKeys.SurfaceDepthAreaListCountMessageKey,
                MessageKeys.SurfaceStorageTypeMessageKey, MessageKeys.SwmmFlowMonitoring_WiltingPoint,
                MessageKeys.SwmmInletData_HydrologicCurveListItemCount, MessageKeys.SwmmInletData_MaximumCapacity,
                MessageKeys.SwmmInletData_PercentCapture, MessageKeys.SwmmInputBuilderError,
                MessageKeys.SwmmInputBuilder_ManholeReallyHighValue, MessageKeys.SwmmInputBuilder_SurfaceStorageTypis,
                MessageKeys.SwmmPumpDownstreamLinkIDInvalid, MessageKeys.SwmmValidation_FieldCapacity,
                MessageKeys.SwmmValidation_WiltingPoint,
                MessageKeys.TrapezoidalGutterBottomwidthLessGrateWidth, MessageKeys.UnexpectedEnumerationInput,
                MessageKeys.UnexpectedNullValue, MessageKeys.UnexpectedNumericalValue, MessageKeys.UninitializedString,
                MessageKeys.UnitizedFieldOutOfRange, MessageKeys.VARIABLE_AREA_TANK_SECTION_TYPE_TOTAL_ACTIVE_VOLUME,
                MessageKeys.Validation_20137, MessageKeys.Validation_20141,
                MessageKeys.Validation_GarvivikValidate_CulvertCode_Duplicate, MessageKeys.WrongNumberOfLoadingUnits,
                MessageKeys.kPhysicalPipeDiameterAttributeDataMissingOrSuspect })
            {
                // Each key in the list gets its own ValidatorGeneric at Error level with the
                // exclusion flag off. A key repeated here, or already registered above, would make
                // Dictionary.Add throw and stop the initialization partway.
                _Instance.Add(new ValidatorGeneric(key, NotificationLevel.Error, false));
            }
            // The checks whose callers name them under other keys than the validators' own (with the
            // validators' arguments): each validator is registered under its callers' key too.
            _Instance.Add(MessageKeys.AdverseSlopeWarning, new AdverseSlopeValidatior());
            _Instance.Add(MessageKeys.kAdverseConduitSlopeExistsKey, new AdverseSlopeValidatior());
            _Instance.Add(MessageKeys.CSDCrossSectionTrapezoidalAreaZero, new TrapezoidalChannelAreaTooSmall());
            _Instance.Add(MessageKeys.Invalid_Curve_Table, new CurveValidator());
            _Instance.Add(MessageKeys.SWMMFLOWSIMULATIONDATAMANAGER_INVALIDELEVATIONAREACURVE, new CurveValidator());
            _Instance.Add(MessageKeys.IrregularGutterNotPairedWithDitch, new SwmmDoesNotIrregularInterceptGuttersValidator());
            _Instance.Add(MessageKeys.TrapeziodalGutterNeedBeDitchOrGrate, new TrapGutterMustBePairedWithDitchOrGrate());
            _Instance.Add(MessageKeys.KerbInletGammaLessThanBeta, new SwmmKerbInletAnglesValidator());
            _Instance.Add(MessageKeys.ModifiedBasketTypeChanged, new ModBasketValidator());
            _Instance.Add(MessageKeys.RecRoundSwitch, new RecRoundChannelValidator());
            _Instance.Add(MessageKeys.RectTriangularSwitch, new RecTriangChannelValidator());
            _Instance.Add(MessageKeys.ValueMustBeGreaterThanZero, new MustBeGreaterThanZeroValidator());
            _Instance.Add(MessageKeys.ValueMustBeGreaterThanOrEqualToZero, new CannotBeNegativeValidator());
            // Filed under the MessageKey this instance reports, so the key must differ from
            // FieldNotBlank and from the parameterless instance's key.
            _Instance.Add(new SwmmInvalidReferenceValidator(MessageKeys.SwmmInputBuilder_ReferenceNotSet));
            // The notices the adapters raise without validating (their callers give no level: warnings, as
            // the export goes on past each; information where the key says so).
            foreach (MessageKeys key in new MessageKeys[] {
                MessageKeys.CONDUITCHANNELSECTION_INVALIDROUGHNESS, MessageKeys.CURVEINPUTSECTION_NOSUPPORTAREAREDUCTION,
                MessageKeys.CannotFindBypassForCatchBasin, MessageKeys.CatchBasinConnectedToMoreThanOneGutter,
                MessageKeys.CatchbasinInletLocationOptionSetToOnGradeWithDynamicInletIDUsed,
                MessageKeys.CircularFillDepthMessage, MessageKeys.CotsSwmmValidation_0000014,
                MessageKeys.CulvertStartAndStopAreDifferent, MessageKeys.Default_CFG_GutterBoundaryNotCatchBasin,
                MessageKeys.Default_CFG_PropertyInvalidForAlternativeType, MessageKeys.DuplicateRaingageStationId,
                MessageKeys.ElementCouldNotFindPattern, MessageKeys.ElementHydrographMissingWithID,
                MessageKeys.GlobalInfiltrationHasChanged, MessageKeys.ImproperInputToAddExtraJunction, MessageKeys.InactiveLID,
                MessageKeys.InletBasinBypassInletUnsupported, MessageKeys.JunctionNodeMustBeActualJunction,
                MessageKeys.LinkDataCannotBeConvertedToCurve, MessageKeys.LinkStartAndStopControlStructures,
                MessageKeys.MapAirValveUnsupported, MessageKeys.NotSupportCatchmentOutflow,
                MessageKeys.OutfallLessThanConnectingPipeRSI, MessageKeys.PartialNetworkLinkStart,
                MessageKeys.PollutographElementWithZeroInflowsDefined, MessageKeys.RemovedNegativeTimeSeriesPoints,
                MessageKeys.SWMMExportWarningVSPB, MessageKeys.SWMMIssueVSPBConversion,
                MessageKeys.SWMMMANCOMPSELECTIONMANCOMPSELELEMENT_PRESSUREJUNCTION_DESCRIPTION,
                MessageKeys.SWMM_AllElementsMustPointToValidLink, MessageKeys.SWMM_ConnectionPipeTapInvertMismatch,
                MessageKeys.SWMM_MissingStormEvent, MessageKeys.SWMM_downloadTimePatterns_NotAllPointsPositive,
                MessageKeys.StormEvent_DataPseudoMissing, MessageKeys.SwmmBuilder_EdaBypassGutterIgnored,
                MessageKeys.SwmmBuilder_InletWithOutgutter, MessageKeys.SwmmInputBuilder_AppurtenanceHeightIsNegative,
                MessageKeys.SwmmInputBuilder_GarvivikMultiPartControlRulesNotFERC, MessageKeys.SwmmInputBuilder_NodeRimToGround,
                MessageKeys.SwmmPumpDisconnected, MessageKeys.SwmmPumpNonVirtualLink, MessageKeys.SwmmPumpToPump,
                MessageKeys.SwmmPumpTooManyBindingLinks, MessageKeys.SwmmToSwmmCatchmentIdentificationError,
                MessageKeys.SwmmValidation_SoilConductivity, MessageKeys.SwmmValidation_SoilConductivitySlope,
                MessageKeys.SwmmValidation_SoilFieldCapacity, MessageKeys.SwmmValidation_SoilPorosity,
                MessageKeys.SwmmValidation_SoilSuctionHead, MessageKeys.SwmmValidation_SoilWiltingPoint,
                MessageKeys.SwmmValidation_StorageConductivity, MessageKeys.SwmmValidation_StorageVoidRatio,
                MessageKeys.SwmmValidation_SurfaceRoughness, MessageKeys.SwmmValidation_SurfaceSlope,
                MessageKeys.SwmmValidation_SurfaceVegeCover, MessageKeys.SwmmValidation_Underdrain,
                MessageKeys.TotalLandPercentageGreaterThan100, MessageKeys.UndefinedConduitShape,
                MessageKeys.UnderdrainInvalidObjectType, MessageKeys.UnderdrainInvalidRunoffType,
                MessageKeys.UnderdrainInvalidUsage, MessageKeys.UnitHydrographSetElementStormEventIsNull,
                MessageKeys.UprphpondXset0fMdeOnXNotXmodeledXAsXaXpond7779, MessageKeys.Valid_BoundaryConditionUnsupportedBySWMM,
                MessageKeys.Validation_20108, MessageKeys.Validation_36103, MessageKeys.Validation_36104,
                MessageKeys.Validation_ConnectedLateralToLateralInflowNode, MessageKeys.Validation_DirectRunoffWorkaround,
                MessageKeys.Validation_GarvivikValidate_CulvertShape_Conflict,
                MessageKeys.Validation_MultipleLateralsConnectedToNode,
                MessageKeys.Validator_BoundaryCondition_RouteToMissingCatchment,
                MessageKeys.Validator_OutfallNode_TooManyAdjacentObjects, MessageKeys.WrongSubcatment,
                MessageKeys.kFrictionSlopeNotSupportedMessageKey, MessageKeys.kNegativeEntryLossMessageKey })
            {
                // Same pattern at Warning level: each listed key gets a ValidatorGeneric that
                // never fails validation and reports only when applied directly.
                _Instance.Add(new ValidatorGeneric(key, NotificationLevel.Warning, false));
            }
            // Kept out of the loop because it is the one key in that group at Information level.
            _Instance.Add(new ValidatorGeneric(MessageKeys.DividerFlowIsArbitraryZeroInformation, NotificationLevel.Information, false));
            #endregion
            // Ensures the new instance starts with an empty notice list before any validator runs.
            _Instance._UserNotifications.Clear();
        }

        /// <summary>
        /// Drops the instance. Afterwards Validator.Validate records no notices, while the indexer
        /// path, ApplyUserNotificationWithoutValidating and the notice helpers fail with
        /// NullReferenceException until InitializeLibrary runs again.
        /// </summary>
        public static void PurgeLibrary()
        {
            _Instance = null;
        }

        public static SwmmValidatorLibrary Instance
        {
            get { return _Instance; }
        }

        /// <summary>
        /// Not a pure query: the first call for a given element ID, field name and key records the
        /// triple and returns false, and every later call with the same triple returns true. For
        /// example, two failed checks of element 12's field "Width" under one key add one notice.
        /// </summary>
        public bool NotificationExists(int elementID, string fieldName, MessageKeys key)
        {
            return _Map.NotificationExists(elementID, fieldName, key);
        }

        /// <summary>
        /// Files the validator under the MessageKey it reports itself.
        /// </summary>
        private void Add(Validator validator)
        {
            Add(validator.MessageKey, validator);
        }

        /// <summary>
        /// Throws ArgumentException if the key is already registered, which would abort
        /// InitializeLibrary with only part of the registry filled.
        /// </summary>
        private void Add(MessageKeys key, Validator validator)
        {
            _ValidatorMap.Add(key, validator);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key that InitializeLibrary did not register, so every
        /// key a ValidationContract holds must appear in the registration list.
        /// </summary>
        public Validator this[MessageKeys key]
        {
            get { return _ValidatorMap[key]; }
        }

        /// <summary>
        /// Read by the Validator notice helpers for each notice they build.
        /// </summary>
        public int ActiveScenarioID
        {
            get { return _ActiveScenarioID; }
        }


        /// <summary>
        /// Appends without any duplicate check. Once-only filtering happens in Validator.Validate,
        /// not here, so ApplyUserNotificationWithoutValidating adds a notice on every call.
        /// </summary>
        public void AddNotification(IUserNotification notif)
        {
            _UserNotifications.Add(notif);
        }

        /// <summary>
        /// Appends the sequence in order, also unfiltered.
        /// </summary>
        public void AddNotificationRange(IEnumerable<IUserNotification> notifs)
        {
            _UserNotifications.AddRange(notifs);
        }

        /// <summary>
        /// Returns all notifications generated by the validation contract
        /// </summary>
        public List<IUserNotification> GetAllUserNotificationsGenerated()
        {
            // Returns the library's own list, not a copy. Later validations keep appending to it,
            // and changes a caller makes show up here.
            return _UserNotifications;
        }

        public IDomainDataSet DataSet
        {
            get { return _DataSet; }
        }

        /// <summary>
        /// Set once, by the private constructor, from InitializeLibrary's argument.
        /// </summary>
        public SwmmInputFile CurrentInputFile { get; private set; }

        #region Helper Classes

        /// <summary>
        /// Turns an element ID, field name and message key into one string and keeps each string
        /// seen in _Set.
        /// </summary>
        class NotificationMap
        {
            /// <summary>
            /// Test and record in one step: a string already in _Set yields true; otherwise it is
            /// added and false is returned, so only the first caller for a triple sees false.
            /// </summary>
            public bool NotificationExists(int elementID, string field, MessageKeys key)
            {
                string mapKey = GetMessageKeyString(elementID, field, key);
                if (_Set.Contains(mapKey))
                    return true;
                
                _Set.Add(mapKey);

                return false;
            }

            /// <summary>
            /// Holds the composed strings. Nothing here removes them, so the set only grows until
            /// the library instance is replaced.
            /// </summary>
            Hashset _Set = new Hashset();

            private string GetMessageKeyString(int elementID, string field, MessageKeys key) 
            {
                // Joins the three parts with underscores, the key formatted through its enum name.
                // For example, element 12, field "Width" and a key named K give "12_Width_K".
                return string.Format("{0}_{1}_{2}", elementID, field, key);
           }
        }

        #endregion

    }
}
