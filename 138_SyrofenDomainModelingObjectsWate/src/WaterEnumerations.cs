public enum PumpAttributeEnum
{
    ActionPumpStatusType = 0,
    ActionPumpSettingType = 1,
    ActionPumpPressureSetting = 2,
    ActionPumpHeadSetting = 3,
    // No attribute chosen (the action list view control model, 217); no stored value takes it.
    unidPumpAttributeNone = -1
}

public enum PumpDefinitionTypeEnum
{
    ConstantPowerType = 0,
    DesignPointType = 1,
    StandardType = 2,
    StandardExtendedType = 3,
    CustomExtendedType = 4,
    MultiplePointType = 5,
    VolumeFlow = 6,
    DepthFlow = 7,
    DepthFlowVariableSpeed = 8,
    // The last type the pump curve actions (217) plot: the definition types up to it have curves.
    PumpStation = 9,
    // Named by the pump definition library's property grid (217).
    CustomStandard = 48,
    MultipleFlowDepth = 49,
    // Members that 076's input creators and validation name.
    FlowHead = 76002,
    FlowStatic = 76003,
    Volume = 76004,
    Flow = 76005,
    Depth = 76006,
    // The extended design point pump with well drawdown that the combination pump curves (217) compute.
    DesignPointExtendedWellDrawdown = 21721,
    // Kinds the SWMM input builder (107) names.
    HEAD_DISCHARGE_PUMP_CURVE = 10701, OPTIMIZED_FLOW_DEPTH_CURVE = 10702, PUMPFLOWDEPTHCURVE = 10703, PUMPFLOWVOLUMECURVE = 10704, PUMPTYPE1 = 10705, PUMPTYPE2 = 10706, PUMPTYPE3 = 10707, PUMPTYPE4 = 10708, PUMPTYPE5 = 10709,
    // Kinds 202's storm-sewer predefined queries select pumps by.
    ConstantSpeed = 20290, VariableSpeed, FixedSpeed, OnOffSpeedControlPump, TableData, UserCurveFunction, VFDSpeedControlPump, Undefined,
    // The storm-sewer pump kinds the project inventory report (204) counts.
    ScheduledPump = 20401, PumpCurve = 20402, OutgoingGradeStructure = 20403, OutgoingConduit = 20404, Off = 20405, IdealPump = 20406, GeneralPump = 20407
}

public enum PumpEfficiencyTypeEnum
{
    ConstantEfficiencyType = 0,
    BestEfficiencyPointType = 1,
    MultipleEfficiencyPointsType = 2,
    // The type the pump performance study's graph (217) lists for completeness.
    Unknown = 21741
}

public enum PumpResultControlStatus
{
    /// <summary>
    /// The values match PumpStatusEnum member for member, from 0 to 3, so the two can be cast
    /// between each other.
    /// </summary>
    PumpResultOnType = 0,
    PumpResultOffType = 1,
    PumpResultCannotDeliverHeadType = 2,
    PumpResultCannotDeliverFlowType = 3
}

/// <summary>
/// The values 2 and 3 are result-only states, shared with PumpResultControlStatus.
/// </summary>
public enum PumpStatusEnum
{
    PumpOnType = 0,
    PumpOffType = 1,
    PumpResultCannotDeliverHead = 2,
    PumpResultCannotDeliverFlow = 3
}

public enum ReportPointHistoryTypeEnum
{
    All = 0,
    OnlyIfOnPath = 1
}

public enum RunDurationTypeEnum
{
    TimeSteps = 0,
    Times = 1
}

public enum RuptureDiskOrificeDefinitionType
{
    Simple = 0,
    OrificeEquation = 1
}

public enum SAVValveTypeEnum
{
    Needle = 0,
    CircularGate = 1,
    Global = 2,
    Ball = 3,
    Butterfly = 4
}

public enum SAV_SRVTypeEnum
{
    SAV = 0,
    SRV = 1,
    SAVAndSRV = 2
}

public enum SavClosureTriggerEnum
{
    Time = 0,
    Pressure = 1
}

public enum SegmentationScopeType
{
    EntireNetwork = 0,
    SubsetNetwork = 1
}

public enum SeriesLoadDistributionStrategyEnum
{
    EquallyDistributedType = 0,
    ProportionalToDominantCriteriaType = 1,
    ProportionalToExistingLoadType = 2,
    UserDefinedRatioType = 3
}

public enum ShowExtremeHeadsAfterEnum
{
    AfterTimeZero = 0,
    AfterFirstMaxMin = 1
}

public enum SimpleConditionTypeEnum
{
    ElementType = 0,
    SystemDemandType = 1,
    ClockTimeType = 2,
    TimeFromStartType = 3,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1
}

public enum SkelebratorTypeEnum
{
    SmartPipeRemovalType = 0,
    BranchCollapsingType = 1,
    SeriesPipeMergingType = 2,
    ParallelPipeMergingType = 3,
    InlineIsolatingValveReplacementType = 4
}

/// <summary>
/// Each member pairs an SI specific speed with its US customary equivalent, and the order runs from
/// low to high.
/// </summary>
public enum SpecificSpeedEnum
{
    Si25_Us1280 = 0,
    Si35_Us1800 = 1,
    Si94_Us4850 = 2,
    Si117_Us6040 = 3,
    Si145_Us7500 = 4,
    Si208_Us10740 = 5,
    Si260_Us13500 = 6
}

public enum SuctionDataTypeEnum
{
    Pressure = 0,
    Level = 1
}

public enum SurgeTankAttributeEnum
{
    SurgeTankDemandType = 0,
    SurgeTankHydraulicGradeType = 1,
    SurgeTankPressureType = 2,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1
}

public enum SurgeTankTypeEnum
{
    Simple = 0,
    Differential = 1
}

public enum TCVAttributeEnum
{
    ActionTCVStatusType = 0,
    ActionTCVSettingType = 1,
    // No attribute chosen (the action list view control model, 217); no stored value takes it.
    unidTCVAttributeNone = -1
}

/// <summary>
/// This enum starts at 1, so default(TCVCoefficientType) is 0 and is not a named member.
/// </summary>
public enum TCVCoefficientType
{
    Headloss = 1,
    Discharge = 2,
    ValveCharacteristicsCurve = 3
}

public enum TCVStatusEnum
{
    ClosedType = 0,
    InactiveType = 1
}

public enum TankAttributeEnum
{
    TankDemandType = 0,
    TankHydraulicGradeType = 1,
    TankPressureType = 2,
    TankLevelType = 3,
    TankTimeToDrainType = 4,
    TankTimeToFillType = 5,
    TankPercentFullType = 6,
    // No attribute or type chosen (the logical-control editors, 217); no stored value takes it.
    Invalid = -1
}

public enum TankMixingModelEnum
{
    TwoCompartmentType = 0,
    CompletelyMixedType = 1,
    FIFOType = 2,
    LIFOType = 3
}

public enum TankSectionEnum
{
    CircularTankSectionType = 0,
    NonCircularTankSectionType = 1,
    VariableAreaTankSectionType = 2,
    // The storm-sewer wet well tank kinds the project inventory report (204) counts.
    NoTank = 20401, EITank = 20402, CSTank = 20403
}

public enum TargetDirectedNodeAttributeEnum
{
    Flow = 0,
    RendatiaIn = 1,
    RendatiaOut = 2,
    PressureIn = 3,
    PressureOut = 4
}

public enum TargetNodeAttributeEnum
{
    Rendatia = 0,
    Pressure = 1
}

public enum TimestepAdjustmentAttribute
{
    Length = 0,
    WaveSpeed = 1
}

public enum TimestepAdjustmentType
{
    Relative = 0,
    Absolute = 1
}

public enum TransientFrictionMethodEnum
{
    Steady = 0,
    QuasiSteady = 1,
    Unsteady = 2,
    UnsteadyVitkovsky = 3
}

public enum TurbineOperatingCaseEnum
{
    InstantLoadRejection = 0,
    LoadRejection = 1,
    LoadAcceptance = 2,
    LoadVariation = 3
}

public enum TurbineStatusEnum
{
    OpenType = 0,
    ClosedType = 1
}

public enum TypeOfVolumeEnum
{
    Air = 0,
    Vapor = 1
}

/// <summary>
/// Value 2 is not used, so CountUnitType is 3 rather than 2. Keep the stored numbers as they are.
/// </summary>
public enum UnitDemandLoadTypeEnum
{
    PopulationBasedType = 0,
    AreaBasedType = 1,
    CountUnitType = 3,
}

public enum VSPTypeEnum
{
    PatternBasedType = 0,
    FixedHeadType = 1,
    FixedFlowType = 2
}

public enum ValveSettingEnum
{
    ValveActiveType = 0,
    ValveInactiveType = 1,
    ValveClosedType = 2
}

/// <summary>
/// This enum starts at 1, so a zero value is neither Open nor Closed.
/// </summary>
public enum ValveTypeInitialStatusEnum
{
    Open = 1,
    Closed = 2
}

public enum VariableSpeedType_ControlVariableEnum
{
    Speed = 0,
    Torque = 1
}

public enum WallReactionOrderEnum
{
    ZeroOrderType = 0,
    FirstOrderType = 1
}
