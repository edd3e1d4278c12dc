/// <summary>
/// Integer-backed enumerations that name the codes stored for water-network settings: element
/// statuses, control conditions and actions, engine options, transient settings, alternatives and
/// element-type identifiers. Every member has an explicit value, so a stored number maps to a
/// member only by that value and never by declaration order; several enums list members out of
/// numeric order or skip numbers. Enums that look alike do not share numbering: closed is 0 in some
/// status enums and 1 in others. A raw value must therefore be cast through the enum that belongs
/// to its own field. FlushingReportViewLibrary switches on IdahoDomainElementTypes to choose a
/// geometry field for each flushing element.
/// </summary>
public enum ActionPipeStatusEnum : int
{
    OpenType = 0,
    OffType = 1,
}

public enum ActionPressureValveStatusEnum : int
{
    /// <summary>
    /// Closed is 0 here, while the pipe and pump action status enums put their open or on state at
    /// 0.
    /// </summary>
    ClosedType = 0,
    InactiveType = 1,
}

public enum ActionPumpStatusEnum : int
{
    OnType = 0,
    OffType = 1,
}

public enum ActiveAlarmsEnum : int
{
    None = 0,
    /// <summary>
    /// LowHigh equals Low | High numerically, but All (4) is not a union of the others and the enum
    /// has no Flags attribute, so test members by equality rather than with bit masks.
    /// </summary>
    Low = 1,
    High = 2,
    LowHigh = 3,
    All = 4,
}

public enum AirFlowCalculationMethod : int
{
    OrificeDiameter = 0,
    AirFlowCurve = 1,
}

public enum AirValveTransitionType : int
{
    ByVolume = 0,
    ByPressure = 1,
}

public enum AirValveTypeEnum : int
{
    SlowClosing = 0,
    DoubleActing = 1,
    TripleActing = 2,
    VacuumBreaker = 3,
}

public enum ApplyFireFlowsEnum : int
{
    AddToBaseLineType = 0,
    ReplaceBaselineType = 1,
}

public enum BoundaryFCVAttributeEnum : int
{
    ValveSetting = 0,
    ValveStatus = 1,
}

public enum BoundaryFCVStatusEnum : int
{
    /// <summary>
    /// Closed is 0 here and in BoundaryTCVStatusEnum, but 1 in BoundaryPressureValveStatusEnum,
    /// where Inactive takes 0.
    /// </summary>
    Closed = 0,
    Inactive = 1,
}

public enum BoundaryGPVStatusEnum : int
{
    /// <summary>
    /// Active is 0 and Closed 1, the reverse of GPVStatusEnum and ControlConditionGPVStatusEnum,
    /// where Closed is 0.
    /// </summary>
    Active = 0,
    Closed = 1,
}

public enum BoundaryPipeStatusEnum : int
{
    PipeOpen = 0,
    PipeClosed = 1,
}

public enum BoundaryPressureValveAttributeEnum : int
{
    ValveSetting = 0,
    /// <summary>
    /// The status attribute is 6 here, while the FCV, TCV and pump boundary attribute enums use 1
    /// for their status member.
    /// </summary>
    ValveStatus = 6,
}

public enum BoundaryPressureValveStatusEnum : int
{
    Inactive = 0,
    Closed = 1,
}

public enum BoundaryPumpAttributeEnum : int
{
    PumpSetting = 0,
    PumpStatus = 1,
}

public enum BoundaryPumpStatusEnum : int
{
    PumpOn = 0,
    PumpOff = 1,
}

public enum BoundaryTCVAttributeEnum : int
{
    ValveSetting = 0,
    ValveStatus = 1,
}

public enum BoundaryTCVStatusEnum : int
{
    Closed = 0,
    Inactive = 1,
}

public enum BoundaryTankAttributeEnum : int
{
    TankRENDATIA = 0,
    TankLevel = 1,
}

public enum BoundaryTargetElementTypeEnum : int
{
    /// <summary>
    /// No member has the value 1, so casting 1 to this enum gives an unnamed value.
    /// </summary>
    Tank = 0,
    Pump = 2,
    PressureValve = 3,
    GPV = 4,
    Pipe = 5,
    TCV = 6,
    FCV = 7,
}

public enum BranchLoadDistributionStrategyEnum : int
{
    MoveLoadType = 0,
    DontMoveLoadType = 1,
}

public enum CheckValveLandaVioionEnum : int
{
    TowardsWye = 0,
    AwayFromWye = 1,
}

public enum CompareOperatorEnum : int
{
    /// <summary>
    /// Equals is 0 here, while the junction and pipe condition operator enums put LessThan at 0 and
    /// Equal at 4 and add a Tolerance member at 6, so operators cannot be carried between these
    /// enums by number.
    /// </summary>
    EqualsType = 0,
    GreaterThanType = 1,
    GreaterThanEqualType = 2,
    LessThanType = 3,
    LessThanEqualType = 4,
    NotEqualType = 5,
}

public enum ConditionPipeAttributeEnum : int
{
    PipeDischargeType = 0,
    ConditionPipeStatusType = 1,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1
}

public enum ConditionTypeEnum : int
{
    SimpleConditionType = 0,
    CompositeConditionType = 1,
    // Kinds the logical-control condition editor (217) tells apart that the water schema does not store.
    Invalid = -1,
    IdahoControlTimeCondition = 259
}

public enum ConstituentSourceTypeEnum : int
{
    ConcentrationType = 0,
    FlowPacedBoosterType = 1,
    SetpointBoosterType = 2,
    MassBoosterType = 3,
}

public enum ControlActionTypeEnum : int
{
    SimpleActionType = 0,
    CompositeActionType = 1,
}

public enum ControlConditionElementTypeEnum : int
{
    /// <summary>
    /// Tank (52), FCV (60), TCV (61), GPV (62), pump (68) and pipe (69) carry the same numbers that
    /// IdahoDomainElementTypes gives those managers; 50 and 63 have no member there, and the
    /// pressure valve managers in that enum are 64 to 66.
    /// </summary>
    ControlConditionNodeType = 50,
    ControlConditionTankType = 52,
    ControlConditionPumpType = 68,
    ControlConditionPipeType = 69,
    ControlConditionPressureValveType = 63,
    ControlConditionFCVType = 60,
    ControlConditionGPVType = 62,
    ControlConditionTCVType = 61,
    ControlConditionHydroTankType = 302,
    ControlConditionSurgeTankType = 308,
    /// <summary>
    /// Conditions on controls and on non-circular and variable-area tanks, which no water data set
    /// here has; the values are those of Syrofen.Domain's DomainElementType for those kinds.
    /// </summary>
    ControlConditionControlType = -1437,
    ControlConditionNonCircularTankType = -1439,
    ControlConditionVariableAreaTankType = -1440,
}

public enum ControlConditionFCVAttributeEnum : int
{
    /// <summary>
    /// Discharge 0, setting 1 and status 2 match the pressure valve, TCV and pump condition
    /// attribute enums.
    /// </summary>
    FCVDischargeType = 0,
    FCVSettingType = 1,
    FCVStatusType = 2,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1,
    // The headloss coefficient of a flow control valve, which the condition editor (217) offers and the water schema does not store.
    HeadlossCoefficient = 259
}

public enum ControlConditionGPVAttributeEnum : int
{
    /// <summary>
    /// Status is 1 here rather than 2 because this enum has no setting member.
    /// </summary>
    GPVDischargeType = 0,
    GPVStatusType = 1,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1
}

public enum ControlConditionGPVStatusEnum : int
{
    ClosedType = 0,
    ActiveType = 1,
}

public enum ControlConditionPipeStatusEnum : int
{
    OpenType = 0,
    ClosedType = 1,
}

public enum ControlConditionPressureValveAttributeEnum : int
{
    PressureValveDischargeType = 0,
    PressureValveSettingType = 1,
    PressureValveStatusType = 2,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1
}

public enum ControlConditionPumpAttributeEnum : int
{
    PumpDischargeType = 0,
    ConditionPumpSettingType = 1,
    ConditionPumpStatusType = 2,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1
}

public enum ControlConditionPumpStatusEnum : int
{
    OnType = 0,
    OffType = 1,
}

public enum ControlConditionTCVAttributeEnum : int
{
    TCVDischargeType = 0,
    /// <summary>
    /// Declared before the setting member but numbered 2, so this enum uses the same numbers as the
    /// FCV and pressure valve condition attributes.
    /// </summary>
    TCVStatusType = 2,
    TCVSettingType = 1,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1
}

public enum ControlConditionValveStatusEnum : int
{
    ClosedType = 0,
    InactiveType = 1,
}

public enum ControlPriorityEnum : int
{
    Priority1Type = 1,
    Priority2Type = 2,
    Priority3Type = 3,
    Priority4Type = 4,
    Priority5Type = 5,
    /// <summary>
    /// Default is 0 even though it is declared last, so ordering members by value places it before
    /// Priority1Type.
    /// </summary>
    PriorityDefaultType = 0,
}

public enum ControlTypeEnum : int
{
    LogicalType = 0,
    SimpleType = 1,
}

public enum ControlValveCoefficientType : int
{
    /// <summary>
    /// Numbering starts at 1, so default(ControlValveCoefficientType), which is 0, names no member.
    /// </summary>
    Minorloss = 1,
    DischargeCoefficient = 2,
}

public enum DemandTypeEnum : int
{
    DemandType = 0,
    InflowType = 1,
}

public enum DischargeDataTypeEnum : int
{
    Pressure = 0,
    Level = 1,
}

public enum DischargeToAtmosphereTypeEnum : int
{
    Orifice = 0,
    Valve = 1,
    RatingCurve = 2,
}

public enum DominantPipeCriteriaEnum : int
{
    DomBulkReactionRateType = 0,
    DomDiameterType = 1,
    DomInstallationYearType = 2,
    DomLengthType = 3,
    DomMinorLossCoefficientType = 4,
    DomRoughnessType = 5,
    DomWallReactionRateType = 6,
}

public enum ElementTypeEnum : int
{
    /// <summary>
    /// These values equal the ControlConditionElementTypeEnum members for the same element kinds,
    /// for example pipe 69 and pump 68.
    /// </summary>
    ControlActionPipeType = 69,
    ControlActionPumpType = 68,
    ControlActionTCVType = 61,
    ControlActionGPVType = 62,
    ControlActionFCVType = 60,
    ControlActionPressureValveType = 63,
    /// <summary>
    /// An action on another action, which no water data set here has (DomainElementType.ControlAction).
    /// </summary>
    ControlActionControlType = -1438,
    /// <summary>
    /// Actions on junctions and on hydraulic check valves, which no water data set here has
    /// (DomainElementType.JunctionInModel and HydraulicCheckValve).
    /// </summary>
    JunctionInModel = -1909,
    HydraulicCheckValve = -1911,
}

public enum EpaNetEngine_CalculationTypeEnum : int
{
    FireFlowType = 0,
    /// <summary>
    /// The members are not numbered in declaration order: FlushingType is 1, 8 is unused, and this
    /// member sits far apart at 9999.
    /// </summary>
    CriticalityType = 9999,
    AgeAnalysisType = 2,
    ConstituentAnalysisType = 3,
    TraceAnalysisType = 4,
    HydraulicsOnlyType = 5,
    FlushingType = 1,
    MSXAnalysisType = 6,
    SCADAAnalaysisType = 7,
}

public enum EpaNetEngine_EngineCompatibilityEnum : int
{
    V8iSS2 = 0,
    V8iSS1 = 1,
    EPANET2_12 = 2,
    EPANET2_10 = 3,
}

public enum EpaNetEngine_FrictionMethodEnum : int
{
    DarcyWeisbachType = 0,
    HazenWilliamsType = 1,
    ManningsType = 2,
}

public enum EpaNetEngine_OverrideReportingTimeStepEnum : int
{
    All = 0,
    Constant = 1,
    Variable = 2,
}

public enum EpaNetEngine_TimeAnalysisTypeEnum : int
{
    SteadyStateType = 0,
    EpsType = 1,
}

public enum EpaNetEngine_WaterQualityAnalysisEnum : int
{
    NoAnalysisType = 0,
    /// <summary>
    /// Age is 1 here but 2 in EpaNetEngine_CalculationTypeEnum, and constituent and trace are also
    /// shifted by one, so these two enums do not share codes.
    /// </summary>
    AgeAnalysisType = 1,
    ConstituentAnalysisType = 2,
    TraceAnalysisType = 3,
}

public enum EquivalentPipeMethodEnum : int
{
    ModifyDiameterType = 0,
    ModifityRoughnessType = 1,
}

public enum FCVAttributeEnum : int
{
    ActionFCVSettingType = 0,
    ActionFCVStatusType = 1,
    // A flow control valve set by percent of flow (the action list view control model, 217), which the water schema does not store.
    unidFlowPercentSetting = 259
}

public enum FCVStatusEnum : int
{
    ClosedType = 0,
    InactiveType = 1,
}

public enum FlowHeadRelationshipEnum : int
{
    Simple = 0,
    BasicEmitter = 1,
    OrificeEquation = 2,
}

public enum FlushingStatus : int
{
    Open = 0,
    Closed = 1,
    Target = 2,
    Flowing = 3,
    Reopen = 4,
    Reclose = 5,
    OpenPrior = 6,
    ClosedPrior = 7,
}

public enum GPVAttributeEnum : int
{
    /// <summary>
    /// This is the only member, so 0 is the only named value.
    /// </summary>
    ActionGPVStatusType = 0,
}

public enum GPVStatusEnum : int
{
    ClosedType = 0,
    ActiveType = 1,
}

public enum GPVTransientBehaviorEnum : int
{
    Orifice = 0,
    Valve = 1,
}

public enum GasVesselLevelType : int
{
    Fixed = 0,
    Mean = 1,
    Variable = 2,
}

public enum HammerLevelOfPrecision : int
{
    /// <summary>
    /// The values rise with the named precision, so comparing by value orders precision from Lowest
    /// (0) to Highest (4).
    /// </summary>
    Lowest = 0,
    Low = 1,
    Medium = 2,
    High = 3,
    Highest = 4,
}

public enum HammerPumpTypeEnum : int
{
    Shutdown = 0,
    ConstantSpeedNoPumpCurve = 1,
    ConstantSpeedWithPumpCurve = 2,
    VSP = 3,
    PumpStartVSP = 4,
}

public enum HammerPumpValveTypeEnum : int
{
    CheckValve = 0,
    ControlValve = 1,
}

public enum HammerReportPointsEnum : int
{
    NoPoints = 0,
    AllPoints = 1,
    SelectedPoints = 2,
}

public enum HammerReportTimesEnum : int
{
    Periodically = 0,
    AtNoTimes = 1,
    AtAllTimes = 2,
    AtSpecificTimes = 3,
}

public enum HammerValveType : int
{
    Butterfly = 0,
    Needle = 1,
    CircularGate = 2,
    Globe = 3,
    Ball = 4,
    UserDefined = 5,
}

public enum HydroTankAttributeEnum : int
{
    /// <summary>
    /// Numbering starts at 1, so 0 names no member here.
    /// </summary>
    HydroTankHydraulicGradeType = 1,
    HydroTankPressureType = 2,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1
}

public enum HydroTankType : int
{
    Sealed = 0,
    Vented = 1,
    DippingTube = 2,
}

public enum IdahoAlternativeTypes : int
{
    /// <summary>
    /// The values skip 5 to 19 and 31 to 99, so a cast of any of those numbers yields an unnamed
    /// value.
    /// </summary>
    HmiDataSetGeometryAlternative = 1,
    HMIDataSetTopologyAlternative = 2,
    HMIActiveTopologyAlternative = 3,
    PhysicalAlternative = 4,
    DemandAlternative = 20,
    InitialSettingsAlternative = 21,
    OperationalAlternative = 22,
    AgeAlternative = 23,
    ConstituentAlternative = 24,
    TraceAlternative = 25,
    FireFlowAlternative = 26,
    CapitalCostAlternative = 27,
    EnergyCostAlternative = 28,
    PressureDependentDemandAlternative = 29,
    CriticalityAlternative = 30,
    HMIUserDefinedExtensionsAlternative = 100,
}

public enum IdahoDomainElementTypes : int
{
    /// <summary>
    /// Both flushing bounds paths accept hydrant and junction elements. The conventional path uses
    /// only these and PressureIsolationValveElementManager and writes nothing for any other type.
    /// </summary>
    IdahoTankElementManager = 52,
    /// <summary>
    /// In FlushingReportViewLibrary, a hydrant or a junction reads its point from the BaseIdahoNode
    /// geometry field.
    /// </summary>
    IdahoHydrantElementManager = 54,
    IdahoJunctionElementManager = 55,
    IdahoReservoirElementManager = 56,
    /// <summary>
    /// FCV through PBV share the BaseValve point field, but only on the unidirectional path; 63 has
    /// no member, so it falls to the default case and is skipped.
    /// </summary>
    FCVElementManager = 60,
    TCVElementManager = 61,
    GPVElementManager = 62,
    PRVElementManager = 64,
    PSVElementManager = 65,
    PBVElementManager = 66,
    StandardPumpElementManager = 68,
    /// <summary>
    /// A pipe adds every point of its polyline, so its whole length widens the unidirectional
    /// bounds.
    /// </summary>
    IdahoPipeElementManager = 69,
    IdahoSpotElevationElementManager = 70,
    /// <summary>
    /// PIVs read their point from the PressureIsolationValve geometry field on both flushing paths.
    /// </summary>
    PressureIsolationValveElementManager = 71,
    VariableSpeedPumpBatteryElementManager = 72,
}

public enum IdahoSupportElementTypes : int
{
    /// <summary>
    /// Several numbers here, such as 52, 54, 55 and 60 to 63, also appear in
    /// IdahoDomainElementTypes, so a number alone does not identify a manager without knowing which
    /// enum it belongs to.
    /// </summary>
    IdahoPatternElementManager = 50,
    IdahoPumpDefinitionElementManager = 51,
    IdahoConstituentElementManager = 52,
    ZoneElementManager = 53,
    IdahoControlElementManager = 54,
    IdahoControlActionElementManager = 55,
    IdahoControlConditionElementManager = 56,
    IdahoLogicalControlSetElementManager = 59,
    PressureDependentDemandFunctionElementManager = 60,
    EnergyPricingElementManager = 61,
    UnitDemandLoadElementManager = 62,
    GpvHeadlossCurveElementManager = 63,
}

public enum InitialTransientPumpStatusEnum : int
{
    PumpOn = 0,
    PumpOff = 1,
}

public enum IsolationValveInitialSettingEnum : int
{
    IsolationValveOpenType = 0,
    IsolationValveClosedType = 1,
}

public enum JunctionConditionAttributeTypeEnum : int
{
    ConditionBaseFlowType = 0,
    ConditionElevationType = 1,
    ConditionEmitterCoefficientType = 2,
}

public enum JunctionConditionOperatorEnum : int
{
    JunctionConditionLessThanType = 0,
    JunctionConditionGreaterThanType = 1,
    JunctionConditionLessThanEqualType = 2,
    JunctionConditionGreaterThanEqualType = 3,
    JunctionConditionEqualType = 4,
    JunctionConditionNotEqualType = 5,
    JunctionConditionToleranceType = 6,
}

public enum LogicalOperatorEnum : int
{
    OperatorIfType = 0,
    OperatorAndType = 1,
    OperatorOrType = 2,
}

public enum MaterialConditionEnum : int
{
    ConditionSameType = 0,
    ConditionDifferentType = 1,
}

public enum MinorLossStrategyEnum : int
{
    FiftyFiftySplityType = 0,
    IgnoreMinorLossesType = 1,
    SkipPipeMinorLossGreaterThanMaxType = 2,
}

public enum MinorLossTypeEnum : int
{
    EntranceType = 0,
    BendType = 1,
    ContractionType = 2,
    CrossType = 3,
    ExitType = 4,
    ExpansionType = 5,
    TeeType = 6,
    ValveType = 7,
    WyeType = 8,
}

public enum NodeAttributeEnum : int
{
    NodeDemandType = 0,
    NodeHydraulicGradeType = 1,
    NodePressureType = 2,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1
}

public enum NumericalEngineTypeEnum : int
{
    /// <summary>
    /// This is the only member, and because it is 1, default(NumericalEngineTypeEnum) names no
    /// member.
    /// </summary>
    EpaNetEngine = 1,
}

public enum ObservedTargetElementTypeEnum : int
{
    /// <summary>
    /// The values 1, 2 and 7 leave gaps, and 0 is unnamed.
    /// </summary>
    TargetNode = 1,
    TargetDirectedNode = 2,
    TargetPipe = 7,
}

public enum OperatingRangeTypeEnum : int
{
    OperatingRange_ElevationType = 0,
    OperatingRange_LevelType = 1,
        // Members that 076's input creators and validation name.
        DepthBased = 76000,
        /// <summary>
        /// Because these values lie far above 0 and 1, a field that holds either original member
        /// never equals any of them.
        /// </summary>
        ElevationBased = 76001,
        Levels = 76002,
        Elevations = 76003,
        ElevationRange = 76004,
        LevelRange = 76005,
        Level = 76006,
        Elevation = 76007
}

public enum PRVAttributeEnum : int
{
    ActionPressureValveSettingType = 0,
    ActionPressureValveStatusType = 1,
    /// <summary>
    /// A third setting member, numbered 2, follows the setting and status pair used by the other
    /// action attribute enums.
    /// </summary>
    ActionPressureValveSettingPressure = 2,
}

public enum PeriodicHeadFlowBehaviorEnum : int
{
    Head = 0,
    Flow = 1,
}

public enum PipeAttributeEnum : int
{
    /// <summary>
    /// This is the only member, so pipe actions set their status only.
    /// </summary>
    ActionPipeStatusType = 0,
}

public enum PipeConditionAttributeTypeEnum : int
{
    ConditionBulkReactionRateType = 0,
    ConditionDiameterType = 1,
    ConditionHasCheckValveType = 2,
    ConditionInstallationYearType = 3,
    ConditionLengthType = 4,
    ConditionMaterialType = 5,
    ConditionMinorLossCoefficientType = 6,
    ConditionRoughnessType = 7,
    ConditionWallReactionRateType = 8,
    ConditionWaveSpeed = 9,
}

public enum PipeConditionOperatorTypeEnum : int
{
    PipeConditionLessThanType = 0,
    PipeConditionGreaterThanType = 1,
    PipeConditionLessThanEqualType = 2,
    PipeConditionGreaterThanEqualType = 3,
    PipeConditionEqualType = 4,
    PipeConditionNotEqualType = 5,
    PipeConditionToleranceType = 6,
}

public enum PipeStatusEnum : int
{
    OpenType = 0,
    ClosedType = 1,
}

public enum PressureValveSettingEnum : int
{
    ValvePressureType = 0,
    ValveRENDATIAType = 1,
}

public enum PressureZoneScopeType : int
{
    /// <summary>
    /// Zero selects the whole network, which is also the default value of this enum.
    /// </summary>
    EntireNetwork = 0,
    NetworkSubset = 1,
}
