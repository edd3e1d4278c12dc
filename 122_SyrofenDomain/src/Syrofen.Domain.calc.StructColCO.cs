/*
 * Holds the fixed string keys for calculation options as public const members of one struct, so
 * callers name an option through a compile-time identifier instead of a literal. Each value
 * repeats its identifier character for character. Identifiers within a type are unique, so the
 * values are unique too. The names follow a few visible forms: a bare name for a top-level option,
 * Prefix_Field for a field inside a group, XCollection with a sibling XCollectionCount, and
 * XCollection_Field for each per-row field. No instance state, methods or call order are involved.
 */
namespace Syrofen.Domain
{
    /// <summary>
    /// A struct with only const members, so an instance carries nothing and the keys are reached
    /// through the type name. Because they are compile-time constants, they can be used in switch
    /// case labels, attribute arguments and other const expressions. C# copies a const value into
    /// every assembly that references it. An assembly built against an old value keeps that old
    /// string until it is rebuilt, so changing a value here is a breaking change, while renaming
    /// only the identifier is not.
    /// </summary>
    public struct StandardCalculationOptionFieldName
    {
        /// <summary>
        /// The bare key below heads a group whose field keys are the same text plus an underscore
        /// and a field name. Four such fields follow directly. A fifth, the pattern setup ID, sits
        /// further down beside the compatibility mode key. Members of a group are therefore found
        /// by searching for the prefix, not by their position, and member order in this struct
        /// carries no meaning.
        /// </summary>
        public const string CivilStormDynamicEngine = "CivilStormDynamicEngine";
        public const string CivilStormDynamicEngine_OutputIncrement = "CivilStormDynamicEngine_OutputIncrement";
        public const string CivilStormDynamicEngine_CalcTimeStep = "CivilStormDynamicEngine_CalcTimeStep";
        public const string CivilStormDynamicEngine_ReceedingLimbMultiplier = "CivilStormDynamicEngine_ReceedingLimbMultiplier";
        public const string CivilStormDynamicEngine_VirtualFlowDepth = "CivilStormDynamicEngine_VirtualFlowDepth";
        /// <summary>
        /// EngineType and StartType are bare keys with no underscore, the form this struct uses for
        /// a top-level choice. A group prefix is not always the bare key plus a suffix: StartType
        /// and the WarmStartType_ prefix further down are different strings. Take each key from its
        /// own constant rather than composing it from a neighbour.
        /// </summary>
        public const string EngineType = "EngineType";
        /// <summary>
        /// Six keys share the floodwave options-type prefix. The part after the underscore is the
        /// field name, and abbreviated tails such as YIteration, LPI and NR are kept exactly as
        /// written. Any key built by joining the prefix and a tail has to reproduce that casing,
        /// since C# string equality is ordinal and case-sensitive by default.
        /// </summary>
        public const string FloodwaveOptionsType_YIterationTolerance = "FloodwaveOptionsType_YIterationTolerance";
        public const string FloodwaveOptionsType_LPICoefficient = "FloodwaveOptionsType_LPICoefficient";
        public const string FloodwaveOptionsType_NRWeightingCoefficient = "FloodwaveOptionsType_NRWeightingCoefficient";
        public const string FloodwaveOptionsType_RelaxationWeightingCoefficient = "FloodwaveOptionsType_RelaxationWeightingCoefficient";
        public const string FloodwaveOptionsType_ComputationDistance = "FloodwaveOptionsType_ComputationDistance";
        public const string FloodwaveOptionsType_NRIterations = "FloodwaveOptionsType_NRIterations";
        public const string StartType = "StartType";
        /// <summary>
        /// Here the tail is WarmUpTime with a capital U. The live-mode warm-up key further down
        /// uses Warmup in lower case, so the two differ by case as well as by prefix. Code that
        /// compares keys case-sensitively treats them as unrelated, so use the matching constant
        /// rather than retyping either spelling.
        /// </summary>
        public const string WarmStartType_WarmUpTime = "WarmStartType_WarmUpTime";
        /// <summary>
        /// The block that starts here runs through the solver compatibility key. It mixes fields
        /// under one options-type prefix with bare keys that have no underscore, such as the
        /// routing method, integration method, inertial terms, surcharge method, pattern mode and
        /// inlet method. Fields of the prefix are also not contiguous, because bare keys are
        /// interleaved between them.
        /// </summary>
        public const string SwmmCalcOptionsType_AllowPondingAtJunctions = "SwmmCalcOptionsType_AllowPondingAtJunctions";
        public const string SwmmCalcOptionsType_AntecedantDryPeriod = "SwmmCalcOptionsType_AntecedantDryPeriod";
        public const string SwmmCalcOptionsType_UseVariableTimeStep = "SwmmCalcOptionsType_UseVariableTimeStep";
        public const string SwmmCalcOptionsType_TimeStepMultiplier = "SwmmCalcOptionsType_TimeStepMultiplier";
        public const string SwmmCalcOptionsType_ConduitLengthTimeStep = "SwmmCalcOptionsType_ConduitLengthTimeStep";
        public const string SwmmCalcOptionsType_MinSurfaceArea = "SwmmCalcOptionsType_MinSurfaceArea";
        public const string SwmmCalcOptionsType_DryStep = "SwmmCalcOptionsType_DryStep";
        public const string SwmmCalcOptionsType_RoutingTimeStep = "SwmmCalcOptionsType_RoutingTimeStep";
        public const string SwmmCalcOptionsType_SwmmOutputIncrement = "SwmmCalcOptionsType_SwmmOutputIncrement";
        public const string SwmmCalcOptionsType_SwmmHydrologicIncrement = "SwmmCalcOptionsType_SwmmHydrologicIncrement";
        /// <summary>
        /// Routing method, integration method, inertial terms and compatibility mode are bare keys
        /// placed among prefixed engine fields. A search by the options-type prefix or the engine
        /// prefix will not list them, so group-wide handling has to name them separately.
        /// </summary>
        public const string SwmmRoutingMethod = "SwmmRoutingMethod";
        public const string IntegrationMethod = "IntegrationMethod";
        public const string InertialTerms = "InertialTerms";
        public const string CompatibilityMode = "CompatibilityMode";
        /// <summary>
        /// This is the fifth field of the dynamic engine group whose other four fields appear right
        /// under its bare engine key near the top. It sits here after the compatibility mode key.
        /// As with every const, its position has no effect, and only the string value identifies
        /// the option.
        /// </summary>
        public const string CivilStormDynamicEngine_PatternSetupID = "CivilStormDynamicEngine_PatternSetupID";
        /// <summary>
        /// The struct holds four separate friction keys: this one, FrictionMethod,
        /// HmPressureFrictionMethod and the HmFrictionMethod key at the end. They are four distinct
        /// strings, so picking the wrong constant addresses a different option rather than failing.
        /// </summary>
        public const string PressureFrictionMethod = "PressureFrictionMethod";
        /// <summary>
        /// Two viscosity keys exist: this one under the Darcy-Weisbach type prefix, and a liquid
        /// kinematic viscosity field in the engine group that begins at EpaNetEngine. They are
        /// different strings and are not aliases of one another.
        /// </summary>
        public const string DarcyWeisbachType_KinematicViscosity = "DarcyWeisbachType_KinematicViscosity";
        /// <summary>
        /// DurationType is bare, while the end and report-start values below are fields under the
        /// options-type prefix. Each moment is split into a Date key and a Time key. The event,
        /// override, fire demand, outage, break, shutdown and blockage collections further down use
        /// the same split.
        /// </summary>
        public const string DurationType = "DurationType";
        public const string SwmmCalcOptionsType_AnalysisEndTime = "SwmmCalcOptionsType_AnalysisEndTime";
        public const string SwmmCalcOptionsType_AnalysisEndDate = "SwmmCalcOptionsType_AnalysisEndDate";
        public const string SwmmCalcOptionsType_ReportStartDate = "SwmmCalcOptionsType_ReportStartDate";
        public const string SwmmCalcOptionsType_ReportStartTime = "SwmmCalcOptionsType_ReportStartTime";
        public const string RunH2SAnalysis = "RunH2SAnalysis";
        /// <summary>
        /// Rainfall, Rdii and runoff files each use the same triplet of bare keys: a Mode key, a
        /// file key and a RelativePath key. Handling written for one of the three carries over to
        /// the others by swapping the leading word. For example, RainfallFileMode, RainfallFile and
        /// RainfallFileRelativePath map to RunoffFileMode, RunoffFile and RunoffFileRelativePath.
        /// </summary>
        public const string RainfallFileMode = "RainfallFileMode";
        public const string RainfallFile = "RainfallFile";
        public const string RainfallFileRelativePath = "RainfallFileRelativePath";
        public const string RdiiFileMode = "RdiiFileMode";
        public const string RdiiFile = "RdiiFile";
        public const string RdiiFileRelativePath = "RdiiFileRelativePath";
        public const string RunoffFileMode = "RunoffFileMode";
        public const string RunoffFile = "RunoffFile";
        public const string RunoffFileRelativePath = "RunoffFileRelativePath";
        /// <summary>
        /// One general output selection set key sits here. The per-kind selection set keys for
        /// catchments, links and nodes follow lower down, each with a matching bare results-type
        /// key right after them. The three kinds appear in the same set of names in both places.
        /// </summary>
        public const string SwmmCalcOptionsType_OutputSelectionSet = "SwmmCalcOptionsType_OutputSelectionSet";
        /// <summary>
        /// Among the file keys in this run, the files to use (the hot start file and the inflow
        /// file) each have a RelativePath companion. The files to save (the hot start file and the
        /// outflow file) have no such companion in this struct. Code that pairs every file key with
        /// a relative path therefore applies only to the files to use.
        /// </summary>
        public const string SwmmCalcOptionsType_UseHotStartFile = "SwmmCalcOptionsType_UseHotStartFile";
        public const string SwmmCalcOptionsType_HotStartFileToUse = "SwmmCalcOptionsType_HotStartFileToUse";
        public const string SwmmCalcOptionsType_HotStartFileToUseRelativePath = "SwmmCalcOptionsType_HotStartFileToUseRelativePath";
        public const string SwmmCalcOptionsType_SaveHotStartFile = "SwmmCalcOptionsType_SaveHotStartFile";
        public const string SwmmCalcOptionsType_HotStartFileToSave = "SwmmCalcOptionsType_HotStartFileToSave";
        public const string SwmmCalcOptionsType_SaveOutflowFile = "SwmmCalcOptionsType_SaveOutflowFile";
        public const string SwmmCalcOptionsType_OutflowFileToSave = "SwmmCalcOptionsType_OutflowFileToSave";
        public const string SwmmCalcOptionsType_UseInflowFile = "SwmmCalcOptionsType_UseInflowFile";
        public const string SwmmCalcOptionsType_InflowFileToUse = "SwmmCalcOptionsType_InflowFileToUse";
        public const string SwmmCalcOptionsType_InflowFileToUseRelativePath = "SwmmCalcOptionsType_InflowFileToUseRelativePath";
        public const string SwmmCalcOptionsType_CatchmentsOutputSelectionSet = "SwmmCalcOptionsType_CatchmentsOutputSelectionSet";
        public const string SwmmCalcOptionsType_LinksOutputSelectionSet = "SwmmCalcOptionsType_LinksOutputSelectionSet";
        public const string SwmmCalcOptionsType_NodesOutputSelectionSet = "SwmmCalcOptionsType_NodesOutputSelectionSet";
        public const string NodesResultsType = "NodesResultsType";
        public const string LinksResultsType = "LinksResultsType";
        public const string CatchmentsResultsType = "CatchmentsResultsType";
        /// <summary>
        /// The control set ID and the flag that applies a control set are both fields under the
        /// options-type prefix. The flag's tail writes the word in capitals after Apply, so it must
        /// be copied exactly.
        /// </summary>
        public const string SwmmCalcOptionsType_SwmmControlSetID = "SwmmCalcOptionsType_SwmmControlSetID";
        public const string SwmmCalcOptionsType_ApplySWMMControlSet = "SwmmCalcOptionsType_ApplySWMMControlSet";
        public const string SwmmPatternMode = "SwmmPatternMode";
        public const string SwmmCalcOptionsType_StartSweepingOn = "SwmmCalcOptionsType_StartSweepingOn";
        public const string SwmmCalcOptionsType_EndSweepingOn = "SwmmCalcOptionsType_EndSweepingOn";
        public const string SwmmDefineSuperCriticalFlow = "SwmmDefineSuperCriticalFlow";
        public const string SwmmCalcOptionsType_SkipSteadyStatePeriods = "SwmmCalcOptionsType_SkipSteadyStatePeriods";
        public const string SwmmCalcOptionsType_MinimumConduitSlope = "SwmmCalcOptionsType_MinimumConduitSlope";
        public const string SwmmEngine_InletTransitionDepth = "SwmmEngine_InletTransitionDepth";
        /// <summary>
        /// A flag under the options prefix and the bare control time step key on the next line form
        /// a pair. The value key has no prefix, unlike most of its neighbours, so a search by
        /// prefix alone misses it.
        /// </summary>
        public const string SwmmCalcOptionsType_SpecifyControlTimeStep = "SwmmCalcOptionsType_SpecifyControlTimeStep";
        public const string SwmmControlTimeStep = "SwmmControlTimeStep";
        public const string SwmmCalcOptionsType_ReportAverageResults = "SwmmCalcOptionsType_ReportAverageResults";
        public const string SwmmSurchargeMethod = "SwmmSurchargeMethod";
        /// <summary>
        /// The maximum trials, head tolerance, system flow tolerance, lateral flow tolerance,
        /// minimum variable time steps and thread count are consecutive fields of the same options
        /// prefix. They are plain keys here, and no range or default is attached to any of them in
        /// this struct.
        /// </summary>
        public const string SwmmCalcOptionsType_SwmmMaxTrials = "SwmmCalcOptionsType_SwmmMaxTrials";
        public const string SwmmCalcOptionsType_SwmmHeadTolerance = "SwmmCalcOptionsType_SwmmHeadTolerance";
        public const string SwmmCalcOptionsType_SwmmSysFlowTol = "SwmmCalcOptionsType_SwmmSysFlowTol";
        public const string SwmmCalcOptionsType_SwmmLatFlowTol = "SwmmCalcOptionsType_SwmmLatFlowTol";
        public const string SwmmCalcOptionsType_SwmmMinVariableTimeSteps = "SwmmCalcOptionsType_SwmmMinVariableTimeSteps";
        public const string SwmmCalcOptionsType_SwmmNumberOfThreads = "SwmmCalcOptionsType_SwmmNumberOfThreads";
        public const string SwmmCalcOptionsType_UseBentleyTransitionEquation = "SwmmCalcOptionsType_UseBentleyTransitionEquation";
        public const string SwmmCalcOptionsType_SolverCompatibility = "SwmmCalcOptionsType_SolverCompatibility";
        /// <summary>
        /// The first use of the collection layout. The bare collection key comes first, then a
        /// Count key formed by appending Count with no underscore, then one key per row field
        /// formed with an underscore. For example, EventsCollection gives EventsCollectionCount and
        /// EventsCollection_StartDate. Every key in this struct that ends in Collection has such a
        /// Count sibling.
        /// </summary>
        public const string EventsCollection = "EventsCollection";
        public const string EventsCollectionCount = "EventsCollectionCount";
        public const string EventsCollection_Use = "EventsCollection_Use";
        public const string EventsCollection_StartDate = "EventsCollection_StartDate";
        public const string EventsCollection_StartTime = "EventsCollection_StartTime";
        public const string EventsCollection_EndDate = "EventsCollection_EndDate";
        public const string EventsCollection_EndTime = "EventsCollection_EndTime";
        public const string SwmmInletMethod = "SwmmInletMethod";
        /// <summary>
        /// The bare engine key below heads a group whose fields are spread over three runs. The
        /// first run follows it directly, a second begins at the liquid label key, and a third
        /// holds the response mode and response ID keys near the response collection. Gather all
        /// three runs when handling the group as a whole.
        /// </summary>
        public const string EpaNetEngine = "EpaNetEngine";
        public const string EpaNetEngine_DisplayCalculationFlags = "EpaNetEngine_DisplayCalculationFlags";
        public const string EpaNetEngine_DisplayAdditionalTimeStepConvergenceData = "EpaNetEngine_DisplayAdditionalTimeStepConvergenceData";
        public const string EpaNetEngine_DisplayStatusMessages = "EpaNetEngine_DisplayStatusMessages";
        public const string EpaNetEngine_EmitterExponent = "EpaNetEngine_EmitterExponent";
        public const string EpaNetEngine_UseMultiPointPumpInterpolation = "EpaNetEngine_UseMultiPointPumpInterpolation";
        public const string EpaNetEngine_Trials = "EpaNetEngine_Trials";
        public const string EpaNetEngine_Accuracy = "EpaNetEngine_Accuracy";
        public const string EpaNetEngine_BaseDate = "EpaNetEngine_BaseDate";
        public const string EpaNetEngine_AnalysisStartTime = "EpaNetEngine_AnalysisStartTime";
        public const string EpaNetEngine_LiquidKinematicViscosity = "EpaNetEngine_LiquidKinematicViscosity";
        public const string EpaNetEngine_LiquidSpecificGravity = "EpaNetEngine_LiquidSpecificGravity";
        public const string EpaNetEngine_UsePressureDependentDemand = "EpaNetEngine_UsePressureDependentDemand";
        public const string EpaNetEngine_PressureDependentDemandSelectionSet = "EpaNetEngine_PressureDependentDemandSelectionSet";
        /// <summary>
        /// CalculationType is one of four distinct calculation-type keys. The others are
        /// SCADACalculationType, GvfCalculationType and GasCalculationType, and none of them is
        /// derived from this one.
        /// </summary>
        public const string CalculationType = "CalculationType";
        /// <summary>
        /// A bare flag and a bare value key form a pair without any underscore prefix. The first
        /// says whether a water quality time step is set, and the second names the step itself.
        /// </summary>
        public const string EpaSetWaterQualityTimeStep = "EpaSetWaterQualityTimeStep";
        public const string EpaWaterQualityTimeStep = "EpaWaterQualityTimeStep";
        /// <summary>
        /// Each of the three tolerance keys lives under its own analysis-type prefix: age,
        /// constituent and trace. They are three separate fields rather than one key shared across
        /// analysis types.
        /// </summary>
        public const string AgeAnalysisType_AgeTolerance = "AgeAnalysisType_AgeTolerance";
        public const string ConstituentAnalysisType_ConstituentTolerance = "ConstituentAnalysisType_ConstituentTolerance";
        public const string TraceAnalysisType_TraceTolerance = "TraceAnalysisType_TraceTolerance";
        /// <summary>
        /// FrictionMethod and DarcyFrictionFactorMethod are bare keys, separate from the prefixed
        /// Darcy-Weisbach viscosity key above. Code that switches on a friction method uses these
        /// names, not a prefix search.
        /// </summary>
        public const string FrictionMethod = "FrictionMethod";
        public const string DarcyFrictionFactorMethod = "DarcyFrictionFactorMethod";
        /// <summary>
        /// TimeAnalysisType is bare. The fire flow, steady state and EPS-type groups that follow
        /// each use their own Type_ prefix. The EPS-type prefix has one more field, the hydrologic
        /// time step, which is placed far below beside the pressure engine keys.
        /// </summary>
        public const string TimeAnalysisType = "TimeAnalysisType";
        public const string FireFlowType_FireFlowNumberOfTrials = "FireFlowType_FireFlowNumberOfTrials";
        public const string FireFlowType_FireFlowAccuracy = "FireFlowType_FireFlowAccuracy";
        public const string FireFlowType_ConsiderSystemPumpsAndValves = "FireFlowType_ConsiderSystemPumpsAndValves";
        public const string SteadyStateType_IsEpaSnapshot = "SteadyStateType_IsEpaSnapshot";
        public const string SteadyStateType_UseSimpleControls = "SteadyStateType_UseSimpleControls";
        public const string SteadyStateType_PatternsOnly = "SteadyStateType_PatternsOnly";
        public const string SteadyStateType_EquivalentHydraulicTimeStep = "SteadyStateType_EquivalentHydraulicTimeStep";
        public const string EpsType_Duration = "EpsType_Duration";
        public const string EpsType_HydraulicTimeStep = "EpsType_HydraulicTimeStep";
        public const string EpsType_ReportingTimeStep = "EpsType_ReportingTimeStep";
        /// <summary>
        /// ReportingTimeSteps uses the collection layout without the word Collection: a Count
        /// sibling and two per-row fields, each row holding a hydraulic time step and a reporting
        /// time step. The bare override flag before it is a separate key.
        /// </summary>
        public const string OverrideReportingTimeStep = "OverrideReportingTimeStep";
        public const string ReportingTimeSteps = "ReportingTimeSteps";
        public const string ReportingTimeStepsCount = "ReportingTimeStepsCount";
        public const string ReportingTimeSteps_HydraulicTimeStep = "ReportingTimeSteps_HydraulicTimeStep";
        public const string ReportingTimeSteps_ReportingTimeStep = "ReportingTimeSteps_ReportingTimeStep";
        public const string ReportType = "ReportType";
        public const string EpaNetEngine_LiquidLabel = "EpaNetEngine_LiquidLabel";
        public const string EpaNetEngine_CalcCustomerResults = "EpaNetEngine_CalcCustomerResults";
        public const string EpaNetEngine_AbsoluteAtmosphericPressure = "EpaNetEngine_AbsoluteAtmosphericPressure";
        public const string EpaNetEngine_EnableEpaNetCompatibleResults = "EpaNetEngine_EnableEpaNetCompatibleResults";
        public const string EpaNetEngine_OutputSelectionSet = "EpaNetEngine_OutputSelectionSet";
        public const string EpaNetEngine_CheckFrequency = "EpaNetEngine_CheckFrequency";
        public const string EpaNetEngine_CheckCutOff = "EpaNetEngine_CheckCutOff";
        public const string EpaNetEngine_DampingLimit = "EpaNetEngine_DampingLimit";
        public const string EpaNetEngine_MinPossiblePressure = "EpaNetEngine_MinPossiblePressure";
        /// <summary>
        /// EngineCompatibility, CompatibilityMode and the solver compatibility field under the
        /// options prefix are three unrelated strings. The same holds for the engine flag that
        /// enables compatible results.
        /// </summary>
        public const string EngineCompatibility = "EngineCompatibility";
        public const string EpaNetEngine_ContinueIfUnbalanced = "EpaNetEngine_ContinueIfUnbalanced";
        public const string EpaNetEngine_ExtraIterations = "EpaNetEngine_ExtraIterations";
        public const string EpaNetEngine_FlowChangeLimit = "EpaNetEngine_FlowChangeLimit";
        public const string EpaNetEngine_HeadLossErrorLimit = "EpaNetEngine_HeadLossErrorLimit";
        /// <summary>
        /// The criticality-type fields, the bare scope key, the pipe subset selection set and the
        /// segment import flag form one run. Each one has its own prefix or no prefix at all, so no
        /// single prefix covers the whole run.
        /// </summary>
        public const string CriticalityType_RunHydraulicEngine = "CriticalityType_RunHydraulicEngine";
        public const string CriticalityType_UseSegmentation = "CriticalityType_UseSegmentation";
        public const string CriticalityType_UseExistingSegments = "CriticalityType_UseExistingSegments";
        public const string CriticalityType_SaveSegmentResults = "CriticalityType_SaveSegmentResults";
        public const string CriticalityScope = "CriticalityScope";
        public const string PipeSubsetType_PipeSelectionSet = "PipeSubsetType_PipeSelectionSet";
        public const string SegmentsType_ImportSegments = "SegmentsType_ImportSegments";
        /// <summary>
        /// The flushing-type fields hold a flag for a single event alongside an event ID key and a
        /// study ID key. They are plain keys here, and the struct itself does not tie the flag to
        /// either ID.
        /// </summary>
        public const string FlushingType_ComputeSingleFlushingEvent = "FlushingType_ComputeSingleFlushingEvent";
        public const string FlushingType_FlushingEventID = "FlushingType_FlushingEventID";
        public const string FlushingType_FlushingStudyID = "FlushingType_FlushingStudyID";
        public const string MSXAnalysisType_MSXSetup = "MSXAnalysisType_MSXSetup";
        public const string MSXAnalysisType_MSXConfiguration = "MSXAnalysisType_MSXConfiguration";
        /// <summary>
        /// The first of three adjustment collections. Normal demand rows have scope, demand
        /// pattern, value and order index. Unit demand rows have scope, unit demand ID, value and
        /// order index. Pipe roughness rows have scope, value and order index, with no pattern or
        /// ID. Each collection is followed by its own bare Operation key.
        /// </summary>
        public const string NormalDemandAdjustmentsCollection = "NormalDemandAdjustmentsCollection";
        public const string NormalDemandAdjustmentsCollectionCount = "NormalDemandAdjustmentsCollectionCount";
        public const string NormalDemandAdjustmentsCollection_NormalDemandScopeID = "NormalDemandAdjustmentsCollection_NormalDemandScopeID";
        public const string NormalDemandAdjustmentsCollection_DemandPatternID = "NormalDemandAdjustmentsCollection_DemandPatternID";
        public const string NormalDemandAdjustmentsCollection_NormalDemandAdjustmentValue = "NormalDemandAdjustmentsCollection_NormalDemandAdjustmentValue";
        /// <summary>
        /// The order-index tail here is written NormDemandAdjustmentOrderIndex, not NormalDemand. A
        /// key built from the collection prefix plus a NormalDemand tail would therefore not equal
        /// this value.
        /// </summary>
        public const string NormalDemandAdjustmentsCollection_NormDemandAdjustmentOrderIndex = "NormalDemandAdjustmentsCollection_NormDemandAdjustmentOrderIndex";
        public const string NormalDemandOperation = "NormalDemandOperation";
        public const string PipeRoughnessAdjustmentsCollection = "PipeRoughnessAdjustmentsCollection";
        public const string PipeRoughnessAdjustmentsCollectionCount = "PipeRoughnessAdjustmentsCollectionCount";
        public const string PipeRoughnessAdjustmentsCollection_PipeRoughnessScopeID = "PipeRoughnessAdjustmentsCollection_PipeRoughnessScopeID";
        public const string PipeRoughnessAdjustmentsCollection_PipeRoughnessAdjustmentValue = "PipeRoughnessAdjustmentsCollection_PipeRoughnessAdjustmentValue";
        public const string PipeRoughnessAdjustmentsCollection_PipeRoughnessOrderIndex = "PipeRoughnessAdjustmentsCollection_PipeRoughnessOrderIndex";
        public const string PipeRoughnessOperation = "PipeRoughnessOperation";
        public const string UnitDemandAdjustmentsCollection = "UnitDemandAdjustmentsCollection";
        public const string UnitDemandAdjustmentsCollectionCount = "UnitDemandAdjustmentsCollectionCount";
        public const string UnitDemandAdjustmentsCollection_UnitDemandScopeID = "UnitDemandAdjustmentsCollection_UnitDemandScopeID";
        public const string UnitDemandAdjustmentsCollection_UnitDemandID = "UnitDemandAdjustmentsCollection_UnitDemandID";
        public const string UnitDemandAdjustmentsCollection_UnitDemandAdjustmentValue = "UnitDemandAdjustmentsCollection_UnitDemandAdjustmentValue";
        public const string UnitDemandAdjustmentsCollection_UnitDemandOrderIndex = "UnitDemandAdjustmentsCollection_UnitDemandOrderIndex";
        public const string UnitDemandOperation = "UnitDemandOperation";
        /// <summary>
        /// The three bare AdjustmentsType keys are grouped after all three adjustment collections,
        /// instead of each one sitting beside its own collection.
        /// </summary>
        public const string NormalDemandAdjustmentsType = "NormalDemandAdjustmentsType";
        public const string UnitDemandAdjustmentsType = "UnitDemandAdjustmentsType";
        public const string PipeRoughnessAdjustmentsType = "PipeRoughnessAdjustmentsType";
        /// <summary>
        /// The SCADA normal demand collection repeats the four row fields of the plain normal
        /// demand collection and adds three more: Identifier, Enabled and a signal ID, for seven
        /// fields in all. It has both an Operation key and a SourceType key. The SCADA unit demand
        /// collection below follows the same pattern.
        /// </summary>
        public const string SCADANormalDemandAdjustmentsCollection = "SCADANormalDemandAdjustmentsCollection";
        public const string SCADANormalDemandAdjustmentsCollectionCount = "SCADANormalDemandAdjustmentsCollectionCount";
        public const string SCADANormalDemandAdjustmentsCollection_NormalDemandScopeID = "SCADANormalDemandAdjustmentsCollection_NormalDemandScopeID";
        public const string SCADANormalDemandAdjustmentsCollection_DemandPatternID = "SCADANormalDemandAdjustmentsCollection_DemandPatternID";
        public const string SCADANormalDemandAdjustmentsCollection_NormalDemandAdjustmentValue = "SCADANormalDemandAdjustmentsCollection_NormalDemandAdjustmentValue";
        public const string SCADANormalDemandAdjustmentsCollection_NormDemandAdjustmentOrderIndex = "SCADANormalDemandAdjustmentsCollection_NormDemandAdjustmentOrderIndex";
        public const string SCADANormalDemandAdjustmentsCollection_Identifier = "SCADANormalDemandAdjustmentsCollection_Identifier";
        public const string SCADANormalDemandAdjustmentsCollection_Enabled = "SCADANormalDemandAdjustmentsCollection_Enabled";
        public const string SCADANormalDemandAdjustmentsCollection_NormalDemandSignalID = "SCADANormalDemandAdjustmentsCollection_NormalDemandSignalID";
        public const string SCADANormalDemandOperation = "SCADANormalDemandOperation";
        public const string SCADANormalDemandSourceType = "SCADANormalDemandSourceType";
        public const string SCADAUnitDemandAdjustmentsCollection = "SCADAUnitDemandAdjustmentsCollection";
        public const string SCADAUnitDemandAdjustmentsCollectionCount = "SCADAUnitDemandAdjustmentsCollectionCount";
        public const string SCADAUnitDemandAdjustmentsCollection_UnitDemandScopeID = "SCADAUnitDemandAdjustmentsCollection_UnitDemandScopeID";
        public const string SCADAUnitDemandAdjustmentsCollection_UnitDemandID = "SCADAUnitDemandAdjustmentsCollection_UnitDemandID";
        public const string SCADAUnitDemandAdjustmentsCollection_UnitDemandAdjustmentValue = "SCADAUnitDemandAdjustmentsCollection_UnitDemandAdjustmentValue";
        public const string SCADAUnitDemandAdjustmentsCollection_UnitDemandOrderIndex = "SCADAUnitDemandAdjustmentsCollection_UnitDemandOrderIndex";
        public const string SCADAUnitDemandAdjustmentsCollection_Identifier = "SCADAUnitDemandAdjustmentsCollection_Identifier";
        public const string SCADAUnitDemandAdjustmentsCollection_Enabled = "SCADAUnitDemandAdjustmentsCollection_Enabled";
        public const string SCADAUnitDemandAdjustmentsCollection_UnitDemandSignalID = "SCADAUnitDemandAdjustmentsCollection_UnitDemandSignalID";
        public const string SCADAUnitDemandOperation = "SCADAUnitDemandOperation";
        public const string SCADAUnitDemandSourceType = "SCADAUnitDemandSourceType";
        public const string SCADANormalDemandAdjustmentsType = "SCADANormalDemandAdjustmentsType";
        public const string SCADAUnitDemandAdjustmentsType = "SCADAUnitDemandAdjustmentsType";
        /// <summary>
        /// The simulation mode key is bare. The auto-compute interval sits under the LiveAutoType_
        /// prefix, and the warm-up time sits under the SCADALiveType_ prefix, spelled with a
        /// lower-case u.
        /// </summary>
        public const string SCADASimulationMode = "SCADASimulationMode";
        public const string LiveAutoType_AutoComputeInterval = "LiveAutoType_AutoComputeInterval";
        public const string SCADALiveType_WarmupTime = "SCADALiveType_WarmupTime";
        /// <summary>
        /// The control override collection has ten row fields, including IsImportedOverride. It is
        /// followed by bare priority, attribute, element-type and type keys. The response and SCADA
        /// override collections below reuse most of these tails under their own prefixes.
        /// </summary>
        public const string ControlOverridesCollection = "ControlOverridesCollection";
        public const string ControlOverridesCollectionCount = "ControlOverridesCollectionCount";
        public const string ControlOverridesCollection_OverrideEnabled = "ControlOverridesCollection_OverrideEnabled";
        public const string ControlOverridesCollection_Label = "ControlOverridesCollection_Label";
        public const string ControlOverridesCollection_ControlledElement = "ControlOverridesCollection_ControlledElement";
        public const string ControlOverridesCollection_Value = "ControlOverridesCollection_Value";
        public const string ControlOverridesCollection_StartTime = "ControlOverridesCollection_StartTime";
        public const string ControlOverridesCollection_StartDate = "ControlOverridesCollection_StartDate";
        public const string ControlOverridesCollection_Duration = "ControlOverridesCollection_Duration";
        public const string ControlOverridesCollection_OverrideDelay = "ControlOverridesCollection_OverrideDelay";
        public const string ControlOverridesCollection_Identifier = "ControlOverridesCollection_Identifier";
        public const string ControlOverridesCollection_IsImportedOverride = "ControlOverridesCollection_IsImportedOverride";
        public const string ControlOverridePriority = "ControlOverridePriority";
        public const string ControlOverridesAttribute = "ControlOverridesAttribute";
        public const string ControlOverridesElementType = "ControlOverridesElementType";
        public const string ControlOverridesType = "ControlOverridesType";
        /// <summary>
        /// The auto-import flag for control overrides and the difference tolerance are fields under
        /// the SCADA analysis-type prefix. They are not part of the override collection whose keys
        /// come just before them.
        /// </summary>
        public const string SCADAAnalysisType_AutoImportControlOverrides = "SCADAAnalysisType_AutoImportControlOverrides";
        public const string SCADAAnalysisType_DifferenceTolerance = "SCADAAnalysisType_DifferenceTolerance";
        public const string EpaNetEngine_IsResponseMode = "EpaNetEngine_IsResponseMode";
        public const string EpaNetEngine_ActiveResponseID = "EpaNetEngine_ActiveResponseID";
        public const string EpaNetEngine_NextResponseID = "EpaNetEngine_NextResponseID";
        /// <summary>
        /// The response collection has two row fields, an ID and a label. The engine keys for the
        /// active and next response ID sit directly above it.
        /// </summary>
        public const string ResponseCollection = "ResponseCollection";
        public const string ResponseCollectionCount = "ResponseCollectionCount";
        public const string ResponseCollection_ResponseID = "ResponseCollection_ResponseID";
        public const string ResponseCollection_ResponseLabel = "ResponseCollection_ResponseLabel";
        /// <summary>
        /// The response override collection has ten row fields: a response ID plus nine of the
        /// control override tails, without IsImportedOverride. It has priority, attribute and
        /// element-type keys, but no type key of its own.
        /// </summary>
        public const string ResponseControlOverridesCollection = "ResponseControlOverridesCollection";
        public const string ResponseControlOverridesCollectionCount = "ResponseControlOverridesCollectionCount";
        public const string ResponseControlOverridesCollection_ResponseID = "ResponseControlOverridesCollection_ResponseID";
        public const string ResponseControlOverridesCollection_OverrideEnabled = "ResponseControlOverridesCollection_OverrideEnabled";
        public const string ResponseControlOverridesCollection_Label = "ResponseControlOverridesCollection_Label";
        public const string ResponseControlOverridesCollection_ControlledElement = "ResponseControlOverridesCollection_ControlledElement";
        public const string ResponseControlOverridesCollection_Value = "ResponseControlOverridesCollection_Value";
        public const string ResponseControlOverridesCollection_StartTime = "ResponseControlOverridesCollection_StartTime";
        public const string ResponseControlOverridesCollection_Duration = "ResponseControlOverridesCollection_Duration";
        public const string ResponseControlOverridesCollection_OverrideDelay = "ResponseControlOverridesCollection_OverrideDelay";
        public const string ResponseControlOverridesCollection_Identifier = "ResponseControlOverridesCollection_Identifier";
        public const string ResponseControlOverridesCollection_StartDate = "ResponseControlOverridesCollection_StartDate";
        public const string ResponseControlOverridePriority = "ResponseControlOverridePriority";
        public const string ResponseControlOverridesAttribute = "ResponseControlOverridesAttribute";
        public const string ResponseControlOverridesElementType = "ResponseControlOverridesElementType";
        /// <summary>
        /// Here the bare type key comes before its collection, the reverse of the order used by the
        /// plain override group. The collection has nine row fields: it has neither
        /// IsImportedOverride nor a response ID.
        /// </summary>
        public const string SCADAControlOverridesType = "SCADAControlOverridesType";
        public const string SCADAControlOverridesCollection = "SCADAControlOverridesCollection";
        public const string SCADAControlOverridesCollectionCount = "SCADAControlOverridesCollectionCount";
        public const string SCADAControlOverridesCollection_OverrideEnabled = "SCADAControlOverridesCollection_OverrideEnabled";
        public const string SCADAControlOverridesCollection_Label = "SCADAControlOverridesCollection_Label";
        public const string SCADAControlOverridesCollection_ControlledElement = "SCADAControlOverridesCollection_ControlledElement";
        public const string SCADAControlOverridesCollection_Value = "SCADAControlOverridesCollection_Value";
        public const string SCADAControlOverridesCollection_StartTime = "SCADAControlOverridesCollection_StartTime";
        public const string SCADAControlOverridesCollection_Duration = "SCADAControlOverridesCollection_Duration";
        public const string SCADAControlOverridesCollection_OverrideDelay = "SCADAControlOverridesCollection_OverrideDelay";
        public const string SCADAControlOverridesCollection_Identifier = "SCADAControlOverridesCollection_Identifier";
        public const string SCADAControlOverridesCollection_StartDate = "SCADAControlOverridesCollection_StartDate";
        public const string SCADAControlOverridePriority = "SCADAControlOverridePriority";
        public const string SCADAControlOverridesAttribute = "SCADAControlOverridesAttribute";
        public const string SCADAControlOverridesElementType = "SCADAControlOverridesElementType";
        public const string SCADACalculationType = "SCADACalculationType";
        /// <summary>
        /// The fire demand collection has eight row fields. Its bare type key is
        /// QuickFireDemandType, without the word Add that appears in the collection name, so it
        /// cannot be derived from the collection key.
        /// </summary>
        public const string QuickAddFireDemandCollection = "QuickAddFireDemandCollection";
        public const string QuickAddFireDemandCollectionCount = "QuickAddFireDemandCollectionCount";
        public const string QuickAddFireDemandCollection_DemandEnabled = "QuickAddFireDemandCollection_DemandEnabled";
        public const string QuickAddFireDemandCollection_DemandNode = "QuickAddFireDemandCollection_DemandNode";
        public const string QuickAddFireDemandCollection_DemandValue = "QuickAddFireDemandCollection_DemandValue";
        public const string QuickAddFireDemandCollection_StartTime = "QuickAddFireDemandCollection_StartTime";
        public const string QuickAddFireDemandCollection_StartDate = "QuickAddFireDemandCollection_StartDate";
        public const string QuickAddFireDemandCollection_Duration = "QuickAddFireDemandCollection_Duration";
        public const string QuickAddFireDemandCollection_DemandDelay = "QuickAddFireDemandCollection_DemandDelay";
        public const string QuickAddFireDemandCollection_Identifier = "QuickAddFireDemandCollection_Identifier";
        public const string QuickFireDemandType = "QuickFireDemandType";
        /// <summary>
        /// The pipe break collection has ten row fields. The leakage date tail is LeakageDate,
        /// whereas the isolation date tail is IsolationStartDate. The date and time keys of the two
        /// events are therefore not named in parallel.
        /// </summary>
        public const string PipeBreakCollection = "PipeBreakCollection";
        public const string PipeBreakCollectionCount = "PipeBreakCollectionCount";
        public const string PipeBreakCollection_BrokenPipeID = "PipeBreakCollection_BrokenPipeID";
        public const string PipeBreakCollection_LeakageFlow = "PipeBreakCollection_LeakageFlow";
        public const string PipeBreakCollection_IsolationStartDate = "PipeBreakCollection_IsolationStartDate";
        public const string PipeBreakCollection_IsolationStartTime = "PipeBreakCollection_IsolationStartTime";
        public const string PipeBreakCollection_RestorationDuration = "PipeBreakCollection_RestorationDuration";
        public const string PipeBreakCollection_PipeBreakEnabled = "PipeBreakCollection_PipeBreakEnabled";
        public const string PipeBreakCollection_LeakageStartTime = "PipeBreakCollection_LeakageStartTime";
        public const string PipeBreakCollection_LeakageDate = "PipeBreakCollection_LeakageDate";
        public const string PipeBreakCollection_OffsetDistanceFromStartNode = "PipeBreakCollection_OffsetDistanceFromStartNode";
        public const string PipeBreakCollection_Identifier = "PipeBreakCollection_Identifier";
        /// <summary>
        /// IsolatePipeBreak, the closed-elements and elements-to-open collections, and
        /// PipeBreakType are bare keys that follow the break rows. Each of the two collections has
        /// a single per-row field.
        /// </summary>
        public const string IsolatePipeBreak = "IsolatePipeBreak";
        public const string ClosedElementsCollection = "ClosedElementsCollection";
        public const string ClosedElementsCollectionCount = "ClosedElementsCollectionCount";
        public const string ClosedElementsCollection_ClosedElement = "ClosedElementsCollection_ClosedElement";
        public const string ElementsToOpenCollection = "ElementsToOpenCollection";
        public const string ElementsToOpenCollectionCount = "ElementsToOpenCollectionCount";
        public const string ElementsToOpenCollection_ElementToOpen = "ElementsToOpenCollection_ElementToOpen";
        public const string PipeBreakType = "PipeBreakType";
        /// <summary>
        /// The shutdown collection has seven row fields. It mirrors the pipe break rows, minus the
        /// three leakage keys, with Shutdown in place of PipeBreak in the pipe ID and enabled
        /// tails. The isolate flag, the two element collections and the bare type key that follow
        /// repeat the pipe break arrangement.
        /// </summary>
        public const string ShutdownCollection = "ShutdownCollection";
        public const string ShutdownCollectionCount = "ShutdownCollectionCount";
        public const string ShutdownCollection_ShutdownPipeID = "ShutdownCollection_ShutdownPipeID";
        public const string ShutdownCollection_IsolationStartTime = "ShutdownCollection_IsolationStartTime";
        public const string ShutdownCollection_RestorationDuration = "ShutdownCollection_RestorationDuration";
        public const string ShutdownCollection_ShutdownEnabled = "ShutdownCollection_ShutdownEnabled";
        public const string ShutdownCollection_OffsetDistanceFromStartNode = "ShutdownCollection_OffsetDistanceFromStartNode";
        public const string ShutdownCollection_Identifier = "ShutdownCollection_Identifier";
        public const string ShutdownCollection_IsolationStartDate = "ShutdownCollection_IsolationStartDate";
        public const string IsolateShutdown = "IsolateShutdown";
        public const string ShutdownElementsCollection = "ShutdownElementsCollection";
        public const string ShutdownElementsCollectionCount = "ShutdownElementsCollectionCount";
        public const string ShutdownElementsCollection_ShutdownElement = "ShutdownElementsCollection_ShutdownElement";
        public const string ShutdownElementsToOpenCollection = "ShutdownElementsToOpenCollection";
        public const string ShutdownElementsToOpenCollectionCount = "ShutdownElementsToOpenCollectionCount";
        public const string ShutdownElementsToOpenCollection_ElementToOpen = "ShutdownElementsToOpenCollection_ElementToOpen";
        public const string ShutdownType = "ShutdownType";
        /// <summary>
        /// The power outage rows have five fields. The bare Outage key, the outage element
        /// collection with its single row field and the outage type key follow. The element
        /// collection name uses Element in the singular.
        /// </summary>
        public const string PowerOutageCollection = "PowerOutageCollection";
        public const string PowerOutageCollectionCount = "PowerOutageCollectionCount";
        public const string PowerOutageCollection_Enabled = "PowerOutageCollection_Enabled";
        public const string PowerOutageCollection_StartTime = "PowerOutageCollection_StartTime";
        public const string PowerOutageCollection_StartDate = "PowerOutageCollection_StartDate";
        public const string PowerOutageCollection_Duration = "PowerOutageCollection_Duration";
        public const string PowerOutageCollection_Identifier = "PowerOutageCollection_Identifier";
        public const string Outage = "Outage";
        public const string OutageElementCollection = "OutageElementCollection";
        public const string OutageElementCollectionCount = "OutageElementCollectionCount";
        public const string OutageElementCollection_OutageElement = "OutageElementCollection_OutageElement";
        public const string PowerOutageType = "PowerOutageType";
        /// <summary>
        /// PipeBlockageType is declared before its collection. The collection has seven row fields,
        /// with start date and start time split into two keys as elsewhere.
        /// </summary>
        public const string PipeBlockageType = "PipeBlockageType";
        public const string PipeBlockageCollection = "PipeBlockageCollection";
        public const string PipeBlockageCollectionCount = "PipeBlockageCollectionCount";
        public const string PipeBlockageCollection_BlockedPipeID = "PipeBlockageCollection_BlockedPipeID";
        public const string PipeBlockageCollection_BlockageEnabled = "PipeBlockageCollection_BlockageEnabled";
        public const string PipeBlockageCollection_Identifier = "PipeBlockageCollection_Identifier";
        public const string PipeBlockageCollection_StartDate = "PipeBlockageCollection_StartDate";
        public const string PipeBlockageCollection_StartTime = "PipeBlockageCollection_StartTime";
        public const string PipeBlockageCollection_OffsetDistanceFromStartNode = "PipeBlockageCollection_OffsetDistanceFromStartNode";
        public const string PipeBlockageCollection_Duration = "PipeBlockageCollection_Duration";
        /// <summary>
        /// A run of bare engine keys with no fields in this struct. Three of them have a separately
        /// named gas counterpart (segmentation, outage segmentation and pressure zone), and each
        /// pair is two distinct strings.
        /// </summary>
        public const string EnergyCostEngine = "EnergyCostEngine";
        public const string CriticalityNumericalEngine = "CriticalityNumericalEngine";
        public const string SegmentationEngine = "SegmentationEngine";
        public const string GasSegmentationEngine = "GasSegmentationEngine";
        public const string OutageSegmentationNumericalEngine = "OutageSegmentationNumericalEngine";
        public const string GasOutageSegmentationNumericalEngine = "GasOutageSegmentationNumericalEngine";
        public const string PressureZoneEngine = "PressureZoneEngine";
        public const string GasPressureZoneEngine = "GasPressureZoneEngine";
        public const string GVFEngine = "GVFEngine";
        /// <summary>
        /// The GVF engine field group is spread across several runs: here, the bench keys, the
        /// factor and adjustment keys, the liquid label, the travel-time keys, the coefficient and
        /// equation keys, and the ten coefficient keys near the end.
        /// </summary>
        public const string GVFEngine_MaximumNetworkTraversals = "GVFEngine_MaximumNetworkTraversals";
        public const string GVFEngine_FlowConvergenceTest = "GVFEngine_FlowConvergenceTest";
        public const string GVFEngine_NumberOfFlowProfileSteps = "GVFEngine_NumberOfFlowProfileSteps";
        public const string GVFEngine_HydraulicGradeConvergenceTest = "GVFEngine_HydraulicGradeConvergenceTest";
        public const string GVFEngine_MinimumStructureHeadloss = "GVFEngine_MinimumStructureHeadloss";
        public const string GVFEngine_MinimumTimeOfConcentration = "GVFEngine_MinimumTimeOfConcentration";
        public const string GVFEngine_IncludeConduitFlowTravelTimeInDesign = "GVFEngine_IncludeConduitFlowTravelTimeInDesign";
        public const string GVFEngine_IsSystemTimeAtLeastTc = "GVFEngine_IsSystemTimeAtLeastTc";
        public const string FlowProfileMethod = "FlowProfileMethod";
        public const string AverageVelocityMethod = "AverageVelocityMethod";
        /// <summary>
        /// Ten keys form submerged and unsubmerged pairs for five shapes. The coefficient keys near
        /// the end follow the same pairs, but the improved-bench pair drops the word Bench, giving
        /// ImprovedSubmergedCoefficient rather than ImprovedBenchSubmergedCoefficient.
        /// </summary>
        public const string GVFEngine_FlatSubmerged = "GVFEngine_FlatSubmerged";
        public const string GVFEngine_FlatUnsubmerged = "GVFEngine_FlatUnsubmerged";
        public const string GVFEngine_DepressedSubmerged = "GVFEngine_DepressedSubmerged";
        public const string GVFEngine_DepressedUnsubmerged = "GVFEngine_DepressedUnsubmerged";
        public const string GVFEngine_HalfBenchSubmerged = "GVFEngine_HalfBenchSubmerged";
        public const string GVFEngine_HalfBenchUnsubmerged = "GVFEngine_HalfBenchUnsubmerged";
        public const string GVFEngine_FullBenchSubmerged = "GVFEngine_FullBenchSubmerged";
        public const string GVFEngine_FullBenchUnsubmerged = "GVFEngine_FullBenchUnsubmerged";
        public const string GVFEngine_ImprovedBenchSubmerged = "GVFEngine_ImprovedBenchSubmerged";
        public const string GVFEngine_ImprovedBenchUnsubmerged = "GVFEngine_ImprovedBenchUnsubmerged";
        public const string GVFEngine_NonPipePlungingFlow = "GVFEngine_NonPipePlungingFlow";
        public const string GVFEngine_ElevationEqualWithin = "GVFEngine_ElevationEqualWithin";
        public const string GVFEngine_NeglectSideFlow = "GVFEngine_NeglectSideFlow";
        /// <summary>
        /// The gutter cross-slope, stop-flow splitting and the two combination-inlet keys are bare.
        /// They sit inside the GVF engine field runs but carry no engine prefix.
        /// </summary>
        public const string NeglectGutterCrossSlopeForSideFlow = "NeglectGutterCrossSlopeForSideFlow";
        public const string IsSplittingStopFlowToGutters = "IsSplittingStopFlowToGutters";
        public const string ActiveCombinationInletSag = "ActiveCombinationInletSag";
        public const string ActiveCombinationInletGrade = "ActiveCombinationInletGrade";
        public const string GVFEngine_ExpansionFactor = "GVFEngine_ExpansionFactor";
        public const string GVFEngine_ContractionFactor = "GVFEngine_ContractionFactor";
        public const string GVFEngine_ShapingAdjustment = "GVFEngine_ShapingAdjustment";
        public const string GVFEngine_NonPipedFlowAdjustment = "GVFEngine_NonPipedFlowAdjustment";
        public const string UpstreamPipeSelectionMethod = "UpstreamPipeSelectionMethod";
        /// <summary>
        /// The bend loss curve uses the collection layout without the word Collection. It has a
        /// Count sibling and two per-row fields, the bend angle and the loss coefficient.
        /// </summary>
        public const string BendAngleBendLossCurve = "BendAngleBendLossCurve";
        public const string BendAngleBendLossCurveCount = "BendAngleBendLossCurveCount";
        public const string BendAngleBendLossCurve_BendAngle = "BendAngleBendLossCurve_BendAngle";
        public const string BendAngleBendLossCurve_BendLossCoefficient = "BendAngleBendLossCurve_BendLossCoefficient";
        public const string GVFEngine_LiquidLabel = "GVFEngine_LiquidLabel";
        /// <summary>
        /// The calculation-type key is written Gvf in mixed case, while the engine keys use GVF in
        /// capitals. The two spellings are different strings under ordinal comparison.
        /// </summary>
        public const string GvfCalculationType = "GvfCalculationType";
        public const string StructureLossMode = "StructureLossMode";
        public const string GVFEngine_CacheTravelTimeInCarrierPipes = "GVFEngine_CacheTravelTimeInCarrierPipes";
        public const string GVFEngine_UseFenleLixPipeFlowTimeMethod = "GVFEngine_UseFenleLixPipeFlowTimeMethod";
        public const string GVFEngine_EnsureNoRationalFlowReduction = "GVFEngine_EnsureNoRationalFlowReduction";
        public const string CarryoverMethod = "CarryoverMethod";
        /// <summary>
        /// The UK grating parameters use the collection layout without the word Collection. Each
        /// row has a parameter field and a type field.
        /// </summary>
        public const string GratingParametersUK = "GratingParametersUK";
        public const string GratingParametersUKCount = "GratingParametersUKCount";
        public const string GratingParametersUK_GratingParameter = "GratingParametersUK_GratingParameter";
        public const string GratingParametersUK_GratingType = "GratingParametersUK_GratingType";
        public const string GVFEngine_RunoffRoutingCoefficient = "GVFEngine_RunoffRoutingCoefficient";
        public const string GVFEngine_ApplyArealReductionFactor = "GVFEngine_ApplyArealReductionFactor";
        public const string GVFEngine_UseExplicitDepthSlopeEquations = "GVFEngine_UseExplicitDepthSlopeEquations";
        public const string GVFEngine_ConsecutiveSuperTransitionMethod = "GVFEngine_ConsecutiveSuperTransitionMethod";
        /// <summary>
        /// The bare engine key below heads a group of fields that runs unbroken to the time-based
        /// method flag. Run duration appears both as a time and as a number of time steps. The bare
        /// RunDurationType key that chooses between them sits further down.
        /// </summary>
        public const string HammerNumericalEngine = "HammerNumericalEngine";
        public const string HammerNumericalEngine_IsUserDefinedTimeStep = "HammerNumericalEngine_IsUserDefinedTimeStep";
        public const string HammerNumericalEngine_TimeStepInterval = "HammerNumericalEngine_TimeStepInterval";
        public const string HammerNumericalEngine_RunDurationTime = "HammerNumericalEngine_RunDurationTime";
        public const string HammerNumericalEngine_RunDurationTimeSteps = "HammerNumericalEngine_RunDurationTimeSteps";
        public const string HammerNumericalEngine_PressureWaveSpeed = "HammerNumericalEngine_PressureWaveSpeed";
        public const string HammerNumericalEngine_VaporPressure = "HammerNumericalEngine_VaporPressure";
        public const string HammerNumericalEngine_WaveSpeedReductionFactor = "HammerNumericalEngine_WaveSpeedReductionFactor";
        public const string HammerNumericalEngine_WaveSpeedDecreaseTime = "HammerNumericalEngine_WaveSpeedDecreaseTime";
        public const string HammerNumericalEngine_WaveSpeedIncreaseTime = "HammerNumericalEngine_WaveSpeedIncreaseTime";
        public const string HammerNumericalEngine_GenerateAnimationData = "HammerNumericalEngine_GenerateAnimationData";
        public const string HammerNumericalEngine_CalculateTransientForce = "HammerNumericalEngine_CalculateTransientForce";
        public const string HammerNumericalEngine_RunExtendedCAV = "HammerNumericalEngine_RunExtendedCAV";
        public const string HammerNumericalEngine_InitialFlowConsistency = "HammerNumericalEngine_InitialFlowConsistency";
        public const string HammerNumericalEngine_InitialHeadConsistency = "HammerNumericalEngine_InitialHeadConsistency";
        public const string HammerNumericalEngine_FrictionCoefficientCriterion = "HammerNumericalEngine_FrictionCoefficientCriterion";
        public const string HammerNumericalEngine_ReportHistoryAfter = "HammerNumericalEngine_ReportHistoryAfter";
        public const string HammerNumericalEngine_ShowStandardOutputLog = "HammerNumericalEngine_ShowStandardOutputLog";
        public const string HammerNumericalEngine_ShowPocketOpeningClosing = "HammerNumericalEngine_ShowPocketOpeningClosing";
        public const string HammerNumericalEngine_EnableTextReports = "HammerNumericalEngine_EnableTextReports";
        public const string HammerNumericalEngine_InitializeHammerRunAtTime = "HammerNumericalEngine_InitializeHammerRunAtTime";
        public const string HammerNumericalEngine_MaxAdjustment = "HammerNumericalEngine_MaxAdjustment";
        public const string HammerNumericalEngine_SpecifyInitialConditions = "HammerNumericalEngine_SpecifyInitialConditions";
        public const string HammerNumericalEngine_ReportPeriod = "HammerNumericalEngine_ReportPeriod";
        public const string HammerNumericalEngine_RoundPipeHeadValues = "HammerNumericalEngine_RoundPipeHeadValues";
        public const string HammerNumericalEngine_Precision = "HammerNumericalEngine_Precision";
        public const string HammerNumericalEngine_FlowTolerance = "HammerNumericalEngine_FlowTolerance";
        public const string HammerNumericalEngine_UseNewTimeBasedSRVMethod = "HammerNumericalEngine_UseNewTimeBasedSRVMethod";
        /// <summary>
        /// Each report-point row holds a pipe ID and a node ID, and each report-time row holds one
        /// time step. The bare ReportPoints and ReportTimes keys a few lines below are separate
        /// strings, and they have no Count sibling.
        /// </summary>
        public const string ReportPointsCollection = "ReportPointsCollection";
        public const string ReportPointsCollectionCount = "ReportPointsCollectionCount";
        public const string ReportPointsCollection_ReportPointPipeID = "ReportPointsCollection_ReportPointPipeID";
        public const string ReportPointsCollection_ReportPointNodeID = "ReportPointsCollection_ReportPointNodeID";
        public const string ReportTimesCollection = "ReportTimesCollection";
        public const string ReportTimesCollectionCount = "ReportTimesCollectionCount";
        public const string ReportTimesCollection_ReportTimeStep = "ReportTimesCollection_ReportTimeStep";
        public const string RunDurationType = "RunDurationType";
        public const string ReportPointHistoryType = "ReportPointHistoryType";
        public const string ShowExtremeHeadsAfter = "ShowExtremeHeadsAfter";
        public const string TransientFrictionMethod = "TransientFrictionMethod";
        public const string AdjustmentAttribute = "AdjustmentAttribute";
        public const string AdjustmentType = "AdjustmentType";
        public const string ReportPoints = "ReportPoints";
        public const string ReportTimes = "ReportTimes";
        public const string LevelOfPrecision = "LevelOfPrecision";
        /// <summary>
        /// This field belongs to the EPS-type prefix whose other three fields sit earlier, after
        /// the steady-state group.
        /// </summary>
        public const string EpsType_HydrologicTimeStep = "EpsType_HydrologicTimeStep";
        /// <summary>
        /// The GVF pressure engine fields run here. The bare engine key for the group appears only
        /// after several of its fields. The three keys with the shorter PressureEngine_ prefix form
        /// a separate group and are not part of this one.
        /// </summary>
        public const string GVFPressureEngine_PeakFlowRatio = "GVFPressureEngine_PeakFlowRatio";
        public const string GVFPressureEngine_WetWellIncrement = "GVFPressureEngine_WetWellIncrement";
        public const string GVFPressureEngine_UsePumpedLoads = "GVFPressureEngine_UsePumpedLoads";
        public const string SteadyStateHydrographEquivalent = "SteadyStateHydrographEquivalent";
        public const string GVFPressureEngine_ExtremeFlowSetupID = "GVFPressureEngine_ExtremeFlowSetupID";
        public const string GVFPressureEngine_PatternSetupID = "GVFPressureEngine_PatternSetupID";
        public const string PressureEngine_UseMultiPointPumpInterpolation = "PressureEngine_UseMultiPointPumpInterpolation";
        public const string PressureEngine_Trials = "PressureEngine_Trials";
        public const string PressureEngine_Accuracy = "PressureEngine_Accuracy";
        public const string GVFPressureEngine_HasDetailHeadlossReportForEps = "GVFPressureEngine_HasDetailHeadlossReportForEps";
        public const string GVFPressureEngine_ReportHydrologicTimeStep = "GVFPressureEngine_ReportHydrologicTimeStep";
        public const string GVFPressureEngine_MinConvexC = "GVFPressureEngine_MinConvexC";
        public const string GVFPressureEngine = "GVFPressureEngine";
        public const string GVFPressureEngine_GlobalMinimumTractiveStress = "GVFPressureEngine_GlobalMinimumTractiveStress";
        public const string HmPressureFrictionMethod = "HmPressureFrictionMethod";
        public const string GravityDerivedEngine = "GravityDerivedEngine";
        /// <summary>
        /// The bare engine key below heads a field group that runs unbroken to the report output
        /// directory. Its base date and analysis start time are its own prefixed keys, separate
        /// from the bare keys of the same tails further down.
        /// </summary>
        public const string PondPackNumericalEngine = "PondPackNumericalEngine";
        public const string PondPackNumericalEngine_OutputIncrement = "PondPackNumericalEngine_OutputIncrement";
        public const string PondPackNumericalEngine_TotalSimulationTime = "PondPackNumericalEngine_TotalSimulationTime";
        public const string PondPackNumericalEngine_MiniumumTc = "PondPackNumericalEngine_MiniumumTc";
        public const string PondPackNumericalEngine_ICPMTimeStep = "PondPackNumericalEngine_ICPMTimeStep";
        public const string PondPackNumericalEngine_MinimumFlowTolernce = "PondPackNumericalEngine_MinimumFlowTolernce";
        public const string PondPackNumericalEngine_MaximumFlowTolerance = "PondPackNumericalEngine_MaximumFlowTolerance";
        public const string PondPackNumericalEngine_MaximumIterations = "PondPackNumericalEngine_MaximumIterations";
        public const string PondPackNumericalEngine_StoreHydrographs = "PondPackNumericalEngine_StoreHydrographs";
        public const string PondPackNumericalEngine_StormEventTag = "PondPackNumericalEngine_StormEventTag";
        public const string PondPackNumericalEngine_ReportTruncationWarnings = "PondPackNumericalEngine_ReportTruncationWarnings";
        public const string PondPackNumericalEngine_TruncationThreshold = "PondPackNumericalEngine_TruncationThreshold";
        public const string PondPackNumericalEngine_PeakTolerance = "PondPackNumericalEngine_PeakTolerance";
        public const string PondPackNumericalEngine_ShowFullComputationStatus = "PondPackNumericalEngine_ShowFullComputationStatus";
        public const string PondPackNumericalEngine_StoreEQTWTable = "PondPackNumericalEngine_StoreEQTWTable";
        public const string PondPackNumericalEngine_UseHydrographApproximation = "PondPackNumericalEngine_UseHydrographApproximation";
        public const string PondPackNumericalEngine_BaseDate = "PondPackNumericalEngine_BaseDate";
        public const string PondPackNumericalEngine_AnalysisStartTime = "PondPackNumericalEngine_AnalysisStartTime";
        public const string PondPackNumericalEngine_ReportOutputDirectory = "PondPackNumericalEngine_ReportOutputDirectory";
        /// <summary>
        /// StormTagPrefix is a bare key. It is not a prefix in the naming sense used by the field
        /// keys here, and no other key in this struct starts with its value.
        /// </summary>
        public const string StormTagPrefix = "StormTagPrefix";
        public const string StormDerivedEngine = "StormDerivedEngine";
        /// <summary>
        /// The gas engine key below heads a group with eighteen fields. The group has its own base
        /// date and start time keys, a trials count and a pressure accuracy, parallel to the liquid
        /// engine groups above. GasCalculationType and DesignUpperLimits follow as bare keys.
        /// </summary>
        public const string GasHydraulicEngine = "GasHydraulicEngine";
        public const string GasHydraulicEngine_ReferenceElevation = "GasHydraulicEngine_ReferenceElevation";
        public const string GasHydraulicEngine_AtmosphericPressure = "GasHydraulicEngine_AtmosphericPressure";
        public const string GasHydraulicEngine_AirDensity = "GasHydraulicEngine_AirDensity";
        public const string GasHydraulicEngine_GasLabel = "GasHydraulicEngine_GasLabel";
        public const string GasHydraulicEngine_GasDensity = "GasHydraulicEngine_GasDensity";
        public const string GasHydraulicEngine_GasViscosity = "GasHydraulicEngine_GasViscosity";
        public const string GasHydraulicEngine_SutherlandConstant = "GasHydraulicEngine_SutherlandConstant";
        public const string GasHydraulicEngine_GasPressureFactor = "GasHydraulicEngine_GasPressureFactor";
        public const string GasHydraulicEngine_OutsideTemperature = "GasHydraulicEngine_OutsideTemperature";
        public const string GasHydraulicEngine_DesignPipeScopeID = "GasHydraulicEngine_DesignPipeScopeID";
        public const string GasHydraulicEngine_DisplayWarnings = "GasHydraulicEngine_DisplayWarnings";
        public const string GasHydraulicEngine_DisplayInfo = "GasHydraulicEngine_DisplayInfo";
        public const string GasHydraulicEngine_BaseDate = "GasHydraulicEngine_BaseDate";
        public const string GasHydraulicEngine_StartTime = "GasHydraulicEngine_StartTime";
        public const string GasHydraulicEngine_MaxSpecificPressureLossDesign = "GasHydraulicEngine_MaxSpecificPressureLossDesign";
        public const string GasHydraulicEngine_MaxVelocityDesign = "GasHydraulicEngine_MaxVelocityDesign";
        public const string GasHydraulicEngine_PressureAccuracy = "GasHydraulicEngine_PressureAccuracy";
        public const string GasHydraulicEngine_Trials = "GasHydraulicEngine_Trials";
        public const string GasCalculationType = "GasCalculationType";
        public const string DesignUpperLimits = "DesignUpperLimits";
        public const string MainScoreNumericalEngine = "MainScoreNumericalEngine";
        public const string PipeBreakNumericalEngine = "PipeBreakNumericalEngine";
        public const string IxsalioProductEngine = "IxsalioProductEngine";
        public const string HmiActiveSubNumericalEngine = "HmiActiveSubNumericalEngine";
        public const string SwmmEngine = "SwmmEngine";
        public const string UrbanFloodEngine = "UrbanFloodEngine";
        public const string EnergyAggregationEngine = "EnergyAggregationEngine";
        /// <summary>
        /// The bare AnalysisStartTime and BaseDate are distinct from the prefixed keys with the
        /// same tails in three engine groups above. Reading one of them does not return the value
        /// stored under the others.
        /// </summary>
        public const string AnalysisStartTime = "AnalysisStartTime";
        public const string BaseDate = "BaseDate";
        /// <summary>
        /// The sump-depth keys are bare and do not belong to any group prefix.
        /// </summary>
        public const string MeasureSumpDepth = "MeasureSumpDepth";
        public const string ConduitsUseNodeSumpDepth = "ConduitsUseNodeSumpDepth";
        /// <summary>
        /// These ten coefficient keys parallel the ten bench keys of the GVF engine group, one for
        /// each submerged or unsubmerged shape. The improved-bench pair is the exception in naming,
        /// since its coefficient keys leave out Bench.
        /// </summary>
        public const string GVFEngine_FlatSubmergedCoefficient = "GVFEngine_FlatSubmergedCoefficient";
        public const string GVFEngine_FlatUnsubmergedCoefficient = "GVFEngine_FlatUnsubmergedCoefficient";
        public const string GVFEngine_DepressedSubmergedCoefficient = "GVFEngine_DepressedSubmergedCoefficient";
        public const string GVFEngine_DepressedUnsubmergedCoefficient = "GVFEngine_DepressedUnsubmergedCoefficient";
        public const string GVFEngine_HalfBenchSubmergedCoefficient = "GVFEngine_HalfBenchSubmergedCoefficient";
        public const string GVFEngine_HalfBenchUnsubmergedCoefficient = "GVFEngine_HalfBenchUnsubmergedCoefficient";
        public const string GVFEngine_FullBenchSubmergedCoefficient = "GVFEngine_FullBenchSubmergedCoefficient";
        public const string GVFEngine_FullBenchUnsubmergedCoefficient = "GVFEngine_FullBenchUnsubmergedCoefficient";
        public const string GVFEngine_ImprovedSubmergedCoefficient = "GVFEngine_ImprovedSubmergedCoefficient";
        public const string GVFEngine_ImprovedUnsubmergedCoefficient = "GVFEngine_ImprovedUnsubmergedCoefficient";
        /// <summary>
        /// The frequency factor settings are two bare flags followed by a collection whose rows
        /// have two fields. The factor rows use the same Count and underscore layout as the other
        /// collections.
        /// </summary>
        public const string UseFrequencyFactor = "UseFrequencyFactor";
        public const string RestrictFrequencyFactor = "RestrictFrequencyFactor";
        public const string FrequencyFactorsCollection = "FrequencyFactorsCollection";
        public const string FrequencyFactorsCollectionCount = "FrequencyFactorsCollectionCount";
        public const string FrequencyFactorsCollection_T = "FrequencyFactorsCollection_T";
        public const string FrequencyFactorsCollection_Multiplier = "FrequencyFactorsCollection_Multiplier";
        /// <summary>
        /// Runoff_OutputTime sits apart from the other runoff fields, which begin after the
        /// rainfall method key. The urban flood engine fields are likewise split between two
        /// places, here and just before the final engine key.
        /// </summary>
        public const string Runoff_OutputTime = "Runoff_OutputTime";
        public const string UrbanFloodEngine_MinFloodingDepth = "UrbanFloodEngine_MinFloodingDepth";
        public const string UrbanFloodEngine_MinDepthOnGrid = "UrbanFloodEngine_MinDepthOnGrid";
        public const string PolygonIntersectionWithGridType = "PolygonIntersectionWithGridType";
        public const string TwoDRainfallMethod = "TwoDRainfallMethod";
        public const string Runoff_Stabilize = "Runoff_Stabilize";
        public const string Runoff_StabilizeFactor = "Runoff_StabilizeFactor";
        public const string Runoff_MaximumIterations = "Runoff_MaximumIterations";
        public const string Runoff_LimitCourantDt = "Runoff_LimitCourantDt";
        public const string Runoff_MaxCourant = "Runoff_MaxCourant";
        /// <summary>
        /// The flood period depths use the collection layout without the word Collection, with a
        /// Count sibling and one per-row depth field. The output flag before them is a separate
        /// bare key.
        /// </summary>
        public const string IsOutputFloodPeriodResults = "IsOutputFloodPeriodResults";
        public const string FloodPeriodDepths = "FloodPeriodDepths";
        public const string FloodPeriodDepthsCount = "FloodPeriodDepthsCount";
        public const string FloodPeriodDepths_Depth = "FloodPeriodDepths_Depth";
        public const string IsAllowBoundaryInflow = "IsAllowBoundaryInflow";
        public const string UrbanFloodEngine_MaxDTMForGridBoundary = "UrbanFloodEngine_MaxDTMForGridBoundary";
        /// <summary>
        /// NullEngine is the last of the bare engine keys. The key that follows it carries its own
        /// summary comment.
        /// </summary>
        public const string NullEngine = "NullEngine";
        /// <summary>
        /// The pressure friction method, which 100's storm calculation option reader looks up.
        /// </summary>
        public const string HmFrictionMethod = "HmFrictionMethod";
    }
}
