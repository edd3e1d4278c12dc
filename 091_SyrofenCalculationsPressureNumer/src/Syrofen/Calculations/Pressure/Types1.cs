/*
 * Defines the shared vocabulary of the pressure calculation layer: enumerations for calculation
 * choices, controls, flushing, tanks, patterns and engine results, plus interfaces that split
 * access to a numerical pressure engine into separate facets. Every enumeration member carries an
 * explicit number, so the integer is the contract, not the order in which members are written, and
 * several enums reuse the same numbers for related items. The engine interfaces reach nodes,
 * links, patterns and controls by integer index: a label is turned into an index, which is then
 * passed to per-item getters and setters or, for many items at once, to batch methods taking
 * parallel arrays and a count. The stepwise facets each pair open, initialize, next-step,
 * run-one-step, solve and close members, but the interfaces themselves impose no call order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Pressure;
using Syrofen.Calculations.Pressure.NumericalEngine;

namespace Syrofen.Calculations.Pressure
{
	/// <summary>
	/// Members run from 7 down to 0. ScadaCalculationType reuses several of these names with
	/// different numbers, so converting between the two by cast gives the wrong member:
	/// TraceAnalysis is 4 here but 3 there.
	/// </summary>
	public enum CalculationType
	{
		SCADA = 7,
			MSXAnalysis = 6,
			HydraulicsOnly = 5,
			TraceAnalysis = 4,
			ConstituentAnalysis = 3,
			AgeAnalysis = 2,
			Flushing = 1,
			FireFlow = 0
	}

	public enum FrictionMethod
	{
		Mannings = 2,
		HazenWilliams = 1,
		DarcyWeisbach = 0
	}

	public enum TimeAnalysisType
	{
		EPS = 1,
		SteadyState = 0
	}

	/// <summary>
	/// Zero is All and None is 2. OverrideReportingTimeStepType uses the same numbers for All and
	/// Constant but puts Variable at 2, so a cast between the two turns None into Variable.
	/// </summary>
	public enum ReportType
	{
		All = 0,
		None = 2,
		Constant = 1
	}

	public enum PatternFormat
	{
		Continuous = 1,
		Stepwise = 0
	}

	public enum TankSection
	{
		VariableAreaTankSection = 2,
		NonCircularTankSection = 1,
		CircularTankSection = 0
	}

	public enum SimpleConditionType
	{
		TimeFromStart = 3,
		ClockTime = 2,
		SystemDemand = 1,
		Element = 0
	}

	/// <summary>
	/// No member has the value 0, so default(ControlValveCoefficientType), and any zero-initialized
	/// field of this type, is not a named member and Enum.IsDefined returns false for it. The same
	/// holds for ValveTypeInitialStatus, VSPBType, FlushingElementCategory, TCVCoefficientType and
	/// ControlConditionHydroTankAttribute.
	/// </summary>
	public enum ControlValveCoefficientType
	{
		ControlValveCoefficientType_DischargeCoefficient = 2,
		ControlValveCoefficientType_MinorLoss = 1
	}

	public enum OperatingRangeType
	{
		Levels = 1,
		Elevations = 0
	}

	public enum ValveTypeInitialStatus
	{
		ValveTypeInitialStatus_Closed = 2,
		ValveTypeInitialStatus_Open = 1
	}

	public enum PressureValveSetting
	{
		ValveRENDATIA = 1,
		ValvePressure = 0
	}

	public enum TurbineStatus
	{
		Closed = 1,
		Open = 0
	}

	/// <summary>
	/// Written order runs 0, 5, 4, 3, 2, 1, so sorting or iterating by value gives Equals,
	/// GreaterThan, GreaterThanEqual, LessThan, LessThanEqual, NotEqual rather than the order
	/// shown.
	/// </summary>
	public enum CompareOperator
	{
		Equals = 0,
		NotEqual = 5,
		LessThanEqual = 4,
		LessThan = 3,
		GreaterThanEqual = 2,
		GreaterThan = 1
	}

	public enum PumpDefinitionType
	{
		DepthFlowVariableSpeed = 8,
		DepthFlow = 7,
		VolumeFlow = 6,
		MultiplePoint = 5,
		CustomExtended = 4,
		StandardExtended = 3,
		Standard = 2,
		DesignPoint = 1,
		ConstantPower = 0
	}

	public enum VSPType
	{
		FixedFlow = 2,
		FixedHead = 1,
		PatternBased = 0
	}

	/// <summary>
	/// IEngineOverridesLoader takes priority as a plain int, so a member here is passed by casting:
	/// Priority3 becomes 3 and PriorityDefault becomes 0.
	/// </summary>
	public enum ControlPriority
	{
		Priority5 = 5,
		Priority4 = 4,
		Priority3 = 3,
		Priority2 = 2,
		Priority1 = 1,
		PriorityDefault = 0
	}

	/// <summary>
	/// Shares FixedFlow = 2 and FixedHead = 1 with VSPType but has no PatternBased member, so
	/// casting VSPType.PatternBased into this enum yields the unnamed value 0.
	/// </summary>
	public enum VSPBType
	{
		FixedFlow = 2,
		FixedHead = 1
	}

	/// <summary>
	/// Concentration is 0 both here and in PressureEngineSourceType, but the booster numbers
	/// differ: MassBooster is 3 here and 1 there, FlowPacedBooster is 1 here and 3 there. A direct
	/// cast therefore turns a mass booster into SourceTypeFlowPacedBooster; map these members by
	/// name.
	/// </summary>
	public enum ConstituentSourceType
	{
		MassBooster = 3,
		SetpointBooster = 2,
		FlowPacedBooster = 1,
		Concentration = 0
	}

	public enum DischargeElementType
	{
		DischargeElementTypeRatingCurve = 2,
		DischargeElementTypeValve = 1,
		DischargeElementTypeOrifice = 0
	}

	public enum HydroTankOperatingRangeType
	{
		HydroTankOperatingRangeLevel = 1,
		HydroTankOperatingRangeElevation = 0
	}

	/// <summary>
	/// FIFO and LIFO have the values 2 and 3, the same numbers as Fifo and Lifo in
	/// PressureEngineMixingModelType.
	/// </summary>
	public enum TankMixingModel
	{
		LIFO = 3,
		FIFO = 2,
		CompletelyMixed = 1,
		TwoCompartment = 0
	}

	public enum SCADASimulationMode
	{
		HistoricalLiveTraining = 4,
		LiveAuto = 3,
		Live = 2,
		Historical = 1,
		Baseline = 0
	}

	public enum FlushingApplyFlushingFlowBy
	{
		ReplacingBaselineDemand = 1,
		AddingToBaselineDemand = 0
	}

	public enum FlushingElementCategory
	{
		StatusElement = 2,
		FlowingNode = 1
	}

	/// <summary>
	/// Values are sparse, 54 to 71, with no zero member. The numbers 60, 61, 62 and 69 equal those
	/// of the matching members in SimpleActionType and ControlConditionElementType. The pressure
	/// valves get separate numbers 64 to 66 here, rather than the single 63 those enums use.
	/// </summary>
	public enum FlushingElementType
	{
		ElementType_PressureIsolationValve = 71,
		ElementType_PBV = 66,
		ElementType_PSV = 65,
		ElementType_PRV = 64,
		ElementType_GPV = 62,
		ElementType_TCV = 61,
		ElementType_FCV = 60,
		ElementType_Pipe = 69,
		ElementType_Hydrant = 54,
		ElementType_Junction = 55
	}

	public enum FlushingStatus
	{
		Flowing = 3,
		PipeRun = 2,
		Closed = 1,
		Open = 0
	}

	public enum FlushingType
	{
		Unidirectional = 1,
		Conventional = 0
	}

	/// <summary>
	/// Numbered 129 to 133 with no zero member, so default(SimpleConditionElementType) is not a
	/// named value.
	/// </summary>
	public enum SimpleConditionElementType
	{
		ControlConditionElementType = 133,
		ControlConditionValveStatus = 132,
		ControlConditionGPVStatus = 131,
		ControlConditionPipeStatus = 130,
		ControlConditionPumpStatus = 129
	}

	public enum CheckValveLandaVioion
	{
		AwayFromWye = 1,
		TowardsWye = 0
	}

	/// <summary>
	/// These six numbers match ControlConditionElementType exactly (FCV 60, TCV 61, GPV 62,
	/// pressure valve 63, pump 68, pipe 69), so a value of one enum can be cast to the other for
	/// these members.
	/// </summary>
	public enum SimpleActionType
	{
		ControlActionPressureValve = 63,
		ControlActionFCV = 60,
		ControlActionGPV = 62,
		ControlActionTCV = 61,
		ControlActionPump = 68,
		ControlActionPipe = 69
	}

	/// <summary>
	/// Numbered like PressureEngineQualityAnalysisType: HydraulicsOnly 0, ConstituentAnalysis 1,
	/// AgeAnalysis 2 and TraceAnalysis 3 equal QualityAnalysisNone, Chemical, Age and Trace. In
	/// CalculationType the same four names are 5, 3, 2 and 4.
	/// </summary>
	public enum ScadaCalculationType
	{
		TraceAnalysis = 3,
		AgeAnalysis = 2,
		ConstituentAnalysis = 1,
		HydraulicsOnly = 0,
	}

	/// <summary>
	/// Besides the link numbers shared with SimpleActionType, nodes, tanks, hydro tanks and surge
	/// tanks use 50, 52, 302 and 308. Each element type has its own attribute enum below, and those
	/// reuse small numbers. The value 2 means NodePressure for a node but FCVStatus for an FCV, so
	/// an attribute number is meaningful only together with its element type.
	/// </summary>
	public enum ControlConditionElementType
	{
		ControlConditionSurgeTank = 308,
		ControlConditionHydroTank = 302,
		ControlConditionTCV = 61,
		ControlConditionGPV = 62,
		ControlConditionFCV = 60,
		ControlConditionPressureValve = 63,
		ControlConditionPipe = 69,
		ControlConditionPump = 68,
		ControlConditionTank = 52,
		ControlConditionNode = 50
	}

	public enum ControlConditionPipeAttribute
	{
		ConditionPipeStatus = 1,
		PipeDischarge = 0
	}

	public enum ControlConditionPipeStatus
	{
		Closed = 1,
		Open = 0
	}

	public enum ControlConditionPressureValveAttribute
	{
		PressureValveStatus = 2,
		PressureValveSetting = 1,
		PressureValveDischarge = 0
	}

	public enum ControlConditionTCVAttribute
	{
		TCVStatus = 2,
		TCVSetting = 1,
		TCVDischarge = 0
	}

	public enum ControlConditionGPVAttribute
	{
		GPVStatus = 1,
		GPVDischarge = 0
	}

	public enum ControlConditionGPVStatus
	{
		Active = 1,
		Closed = 0
	}

	public enum ControlConditionFCVAttribute
	{
		FCVStatus = 2,
		FCVSetting = 1,
		FCVDischarge = 0
	}

	/// <summary>
	/// Closed is 0 for the valve and GPV condition statuses. For the pipe and pump condition
	/// statuses, 0 is Open or On, so a zero status has to be read against the enum it belongs to.
	/// </summary>
	public enum ControlConditionValveStatus
	{
		Inactive = 1,
		Closed = 0
	}

	public enum ControlConditionPumpAttribute
	{
		ConditionPumpStatus = 2,
		ConditionPumpSetting = 1,
		PumpDischarge = 0
	}

	public enum ControlConditionPumpStatus
	{
		Off = 1,
		On = 0
	}

	public enum ControlConditionHydroTankAttribute
	{
		HydroTankPressure = 2,
		HydroTankHydraulicGrade = 1
	}

	/// <summary>
	/// The first three numbers line up with NodeDemand, NodeHydraulicGrade and NodePressure, and
	/// with the surge tank attributes. ControlConditionHydroTankAttribute has no demand member, so
	/// its 0 is unnamed.
	/// </summary>
	public enum ControlConditionTankAttribute
	{
		TankPercentFull = 6,
		TankTimeToFill = 5,
		TankTimeToDrain = 4,
		TankLevel = 3,
		TankPressure = 2,
		TankHydraulicGrade = 1,
		TankDemand = 0
	}

	public enum ControlConditionNodeAttribute
	{
		NodePressure = 2,
		NodeHydraulicGrade = 1,
		NodeDemand = 0
	}

	public enum ControlConditionSurgeTankAttribute
	{
		SurgeTankPressure = 2,
		SurgeTankHydraulicGrade = 1,
		SurgeTankDemand = 0
	}

	public enum ControlConditionType
	{
		CompositeCondition = 1,
		SimpleCondition = 0
	}

	public enum ControlType
	{
		Simple = 1,
		Logical = 0
	}

	public enum ControlActionType
	{
		CompositeAction = 1,
		SimpleAction = 0
	}

	public enum LogicalOperator
	{
		OperatorOr = 2,
		OperatorAnd = 1,
		OperatorIf = 0
	}

	public enum ControlActionPipeAttribute
	{
		PipeStatus = 0
	}

	public enum ControlActionPipeStatus
	{
		Closed = 1,
		Open = 0
	}

	/// <summary>
	/// Unlike ControlConditionPressureValveAttribute, where 1 is the setting and 2 the status, here
	/// 1 is the status and the setting is split into hydraulic grade at 0 and pressure at 2.
	/// </summary>
	public enum ControlActionPressureValveAttribute
	{
		PressureValveSettingPressure = 2,
		PressureValveStatus = 1,
		PressureValveSettingHydraulicGrade = 0
	}

	public enum ControlActionPressureValveStatus
	{
		Inactive = 1,
		Closed = 0
	}

	public enum ControlActionTCVAttribute
	{
		TCVSetting = 1,
		TCVStatus = 0
	}

	public enum TCVCoefficientType
	{
		TCVCoefficientType_ValveCharactersticsCurve = 3,
		TCVCoefficientType_Discharge = 2,
		TCVCoefficientType_Headloss = 1
	}

	public enum ControlActionTCVStatus
	{
		Inactive = 1,
		Closed = 0
	}

	public enum ControlActionGPVAttribute
	{
		GPVStatus = 0
	}

	public enum ControlActionGPVStatus
	{
		Active = 1,
		Closed = 0
	}

	/// <summary>
	/// Action attribute numbers do not follow the condition attribute numbers for the same valve:
	/// FCVSetting is 0 here but 1 in ControlConditionFCVAttribute, and FCVStatus is 1 here but 2
	/// there.
	/// </summary>
	public enum ControlActionFCVAttribute
	{
		FCVStatus = 1,
		FCVSetting = 0
	}

	public enum ControlActionFCVStatus
	{
		Inactive = 1,
		Closed = 0
	}

	public enum IsolationValveInitialSetting
	{
		IsolationValveClosed = 1,
		IsolationValveOpen = 0
	}

	public enum HammerValveType
	{
		HammerValveType_Gate = 6,
		HammerValveType_UserDefined = 5,
		HammerValveType_Ball = 4,
		HammerValveType_Globe = 3,
		HammerValveType_CircularGate = 2,
		HammerValveType_Needle = 1,
		HammerValveType_Butterfly = 0
	}

	/// <summary>
	/// PumpStatus is 0 here, while ConditionPumpStatus is 2 in ControlConditionPumpAttribute. The
	/// three setting members take 1 to 3 in reverse of their written order.
	/// </summary>
	public enum ControlActionPumpAttribute
	{
		PumpStatus = 0,
		PumpHeadSetting = 3,
		PumpPressureSetting = 2,
		PumpSetting = 1
	}

	public enum ControlActionPumpStatus
	{
		Off = 1,
		On = 0
	}

	public enum OverrideReportingTimeStepType
	{
		All = 0,
		Variable = 2,
		Constant = 1
	}

	public enum HydrantStatus
	{
		Closed = 1,
		Open = 0
	}

	public enum WallReactionOrder
	{
		FirstOrder = 1,
		ZeroOrder = 0
	}

	public enum PeriodicHeadFlowTransientBehavior
	{
		TransientBehaviorFlow = 1,
		TransientBehaviorHead = 0
	}

	public enum PddFunctionType
	{
		PieceLinear = 1,
		PowerFunction = 0
	}

	public enum PatternCategory
	{
		PatternCategoryPowerUsage = 9,
		PatternCategoryValveRelativeClosure = 8,
		PatternCategoryValve = 7,
		PatternCategoryOperationalTurbine = 6,
		PatternCategoryOperationalPump = 5,
		PatternCategoryOperationalValve = 4,
		PatternCategoryPump = 3,
		PatternCategoryReservoir = 2,
		PatternCategoryConstituent = 1,
		PatternCategoryHydraulic = 0
	}
	/// <summary>
	/// Values count down from the first member written, so the last member, at 0, is what
	/// default(EngineCompatibilityType) returns.
	/// </summary>
	public enum EngineCompatibilityType
	{
		EPANET2_10 = 3,
		EPANET2_12 = 2,
		V8iSS1 = 1,
		V8iSS2 = 0
	}

	public enum InflowType
	{
		InflowPattern = 2,
		HydrographLoad = 1,
		FixedLoad = 0
	}

	public enum LoadDefinition
	{
		SanitaryPatternLoad = 2,
		SanitaryUnitLoad = 1,
		SanitaryHydrograph = 0
	}

	public enum SurgeTankType
	{
		DifferentialSurgeTank = 1,
		SimpleSurgeTank = 0
	}

	public enum TankCalculationModel
	{
		GasLawModel = 1,
		ConstantAreaApproximation = 0
	}

	/// <summary>
	/// A zero value, including default, reads as NotEnoughPoints; no member stands for the absence
	/// of a failure.
	/// </summary>
	public enum PatternValidationFailureType
	{
		TimeStepOrStartTimeMismatch = 8,
		RelativeClosureOutsideAllowableRange = 7,
		LastClosureMustMatchStartClosure = 6,
		NegativeMultiplierInPumpPattern = 5,
		PatternPointsOutOfOrder = 4,
		LastMultiplierMustMatchStartMultiplier = 3,
		FirstTimeIsZero = 2,
		DuplicateTimes = 1,
		NotEnoughPoints = 0
	}

	/// <summary>
	/// Marked Flags over uint so that one value can carry several results at once. Each single-bit
	/// member is a distinct power of two, and results combine with bitwise OR.
	/// </summary>
	[Flags()]
	public enum EngineCalculationFlags : uint
	{
		/// <summary>
		/// The three masks split the 32 bits into disjoint bands: top byte for errors, middle two
		/// bytes for warnings, low byte for info, so each single-bit member falls in exactly one
		/// band. Test a band with (flags &amp; mask) != 0, not HasFlag, since HasFlag(mask) is true
		/// only when every bit of the mask is set. Example: NegativePressures | Unbalanced is
		/// 0x01000002. ANDed with the error mask it gives 0x01000000, and with the info mask 0x02,
		/// so it counts in both bands.
		/// </summary>
		ContainsErrorFlagMask = 0xFF000000,
		ContainsWarningFlagMask = 0x00FFFF00,
		ContainsInfoFlagMask = 0x000000FF,
		None = 0,
		/// <summary>
		/// Trailing numbers are one-based bit positions: 0x01 is bit 1 and 0x100 is bit 9. The
		/// members from here through TankFull lie in the info band.
		/// </summary>
		PumpExceedsMaximumOperatingPoint = 0x01,					// 1
		NegativePressures = 0x02,									// 2
		TankEmpty = 0x04,											// 3
		TankLowLevelAlarm = 0x08,									// 4
		TankHighLevelAlarm = 0x10,									// 5
		TankFull = 0x20,											// 6
		/// <summary>
		/// From here through PumpFailsNPSHR, plus UnsupportedStartAndEndNodeConfiguration, the
		/// members lie in the warning band.
		/// </summary>
		Unstable = 0x100,											// 9
		Disconnected = 0x200,										// 10
		PumpCannotDeliverFlowOrHead = 0x400,			// 11
		ValveCannotDeliverFlow = 0x800,				// 12
		ValveCannotSupplyPressure = 0x1000,			// 13
		Disconnecting = 0x2000,									// 14
		PumpFixedFlowTargetIsTooLow = 0x4000,		// 15
		ValveHeadLossSmallerThanWhenFullyOpen = 0x8000, // 16
		ControlActionExecutedOnValveWithPattern = 0x10000,	// 17
		PumpCannotDeliverHead = 0x00020000,							// 18
		PumpFailsNPSHR = 0x00040000,								// 19
		/// <summary>
		/// InconsistentPumpBatteryResults, IllConditioned, UnableToComputeOmegaForVSPump,
		/// Unbalanced, DemandDisconnected and UnexpectedReverseFlow lie in the error band.
		/// UnsupportedStartAndEndNodeConfiguration, written among them, is 0x00800000 and so falls
		/// in the warning band.
		/// </summary>
		InconsistentPumpBatteryResults = 0x10000000,						// 29
		UnsupportedStartAndEndNodeConfiguration = 0x00800000,						// 24
		IllConditioned = 0x02000000,								// 26
		UnableToComputeOmegaForVSPump = 0x04000000,					// 27
		Unbalanced = 0x01000000,									// 25
		DemandDisconnected = 0x20000000,			// 30
		UnexpectedReverseFlow = 0x40000000			// 31
	}


}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// Eight members take every value from 0 to 7 with no gaps, though they are written in
	/// descending order.
	/// </summary>
	public enum AirValveCompositeElement
	{
		FakeBypassPipe = 7,
		FakeNodePSV2 = 6,
		FakeNodePSV1 = 5,
		FakeNodeP2 = 4,
		FakeNodeP1 = 3,
		FakeNodeN3 = 2,
		FakeNodeN2 = 1,
		FakeNodeN1 = 0
	}
}
namespace Syrofen.Calculations.Pressure
{
	/// <summary>
	/// The valve numbers 3 to 8 here differ from the 60-series element numbers in the control and
	/// flushing enums, so translate by name. Zero is LinkTypeCVPipe, not LinkTypePipe, so a
	/// zero-initialized value reads as LinkTypeCVPipe.
	/// </summary>
	public enum PressureEngineLinkType
	{
		LinkTypeGPV = 8,
		LinkTypeTCV = 7,
		LinkTypeFCV = 6,
		LinkTypePBV = 5,
		LinkTypePSV = 4,
		LinkTypePRV = 3,
		LinkTypePump = 2,
		LinkTypePipe = 1,
		LinkTypeCVPipe = 0
	}
}
namespace Syrofen.Calculations.Pressure
{
	/// <summary>
	/// Used by IPressureEngineControls.GetControl and SetControl as the kind of each indexed
	/// control.
	/// </summary>
	public enum PressureEngineControlType
	{
		TimeOfDayControl = 3,
		TimerControl = 2,
		HighLevelControl = 1,
		LowLevelControl = 0		
	}
}
namespace Syrofen.Calculations.Pressure
{
	public enum PressureEngineFlowUnit
	{
		FlowUnitCMD = 9,
		FlowUnitCMH = 8,
		FlowUnitMLD = 7,
		FlowUnitLPM = 6,
		FlowUnitLPS = 5,
		FlowUnitAFD = 4,
		FlowUnitIMGD = 3,
		FlowUnitMGD = 2,
		FlowUnitGPM = 1,
		FlowUnitCFS = 0
	} 
}
namespace Syrofen.Calculations.Pressure
{
	/// <summary>
	/// LinkStatusClosed is 0, so a default value is closed. This is the opposite of
	/// ControlConditionPipeStatus and ControlActionPipeStatus, where 0 is Open.
	/// </summary>
	public enum PressureEngineLinkStatus
	{
		LinkStatusOpen = 1,
		LinkStatusClosed = 0
	}
}
namespace Syrofen.Calculations.Pressure
{
	public enum PressureEngineNodeType
	{
		NodeTypeTank = 2,
		NodeTypeReservoir = 1,
		NodeTypeJunction = 0
	}

	public enum PressureEngineReportFlag
	{
		ReportFlagFullStatusReport = 2,
		ReportFlagNormalStatusReport = 1,
		ReportFlagNoStatusReport = 0
	}
}
namespace Syrofen.Calculations.Pressure
{
	public enum PressureEngineQualityAnalysisType
	{
		QualityAnalysisTrace = 3,
		QualityAnalysisAge = 2,
		QualityAnalysisChemical = 1,
		QualityAnalysisNone = 0
	}
}
namespace Syrofen.Calculations.Pressure
{
	public enum PressureEngineSourceType
	{
		SourceTypeFlowPacedBooster = 3,
		SourceTypeSetpointBooster = 2,
		SourceTypeMassBooster = 1,
		SourceTypeConcentrationBooster = 0
	}
}
namespace Syrofen.Calculations.Pressure
{
	public enum PressureEngineMixingModelType
	{
		Lifo = 3,
		Fifo = 2,
		Mix2 = 1,
		Mix1 = 0
	}
}
namespace Syrofen.Calculations.Pressure
{
	public enum PressureEngineTimeStatisticsFlag
	{
		TimeStatisticsRange = 4,
		TimeStatisticsMaximum = 3,
		TimeStatisticsMinimum = 2,
		TimeStatisticsAverage = 1,
		TimeStatisticsNone = 0
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// A model can be loaded in two ways. One Open reads a domain data set with load feedback,
	/// engine input and a validating flag; the other reads an input file. Both take report and
	/// output file names, as Run does.
	/// </summary>
	public interface IPressureEngine
	{
		void Open(IDomainDataSet domainDataSet, IEngineLoadFeedback engineLoadFeedback, INumericalEngineInput engineInput, string reportFileName, string outputFileName, bool validating);
		void Open(string inputFileName, string reportFileName, string outputFileName);
		void Run(string inputFileName, string reportFileName, string outputFileName);
        void SaveInputFile(string targetFile);
		void Close();
		int Version { get;}
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineControls
	{
		/// <summary>
		/// GetControl hands back the control's type, controlled link, setting, controlling node and
		/// level through ref parameters, so the caller must assign each argument before the call,
		/// as C# requires for ref. SetControl takes the same five values by value for the same
		/// index.
		/// </summary>
		void GetControl(int Index, ref PressureEngineControlType pType, ref int pControlledLinkIndex, ref double pSetting, ref int pControllingNodeIndex, ref double pControlLevel);
		void SetControl(int Index, PressureEngineControlType Type, int ControlledLinkIndex, double Setting, int ControllingNodeIndex, double ControlLevel);
		/// <summary>
		/// Enable and Disable take a link index, not a control index, and act on the simple
		/// controls of that link.
		/// </summary>
		void EnableSimpleControlsForLink(int Index);
		void DisableSimpleControlsForLink(int Index);
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineControlsEx
	{
		void AddLinkToControlBlackList(int linkIndex, int timeFromStart, int duration);
		void RemoveLinkFromControlBlackList(int linkIndex, int timeFromStart, int duration);

		int ControlBlackListCount { get;}
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// Follows the same open, initialize, next, run-one, solve and close shape as the hydraulic and
	/// quality facets. RunSingleFireFlowNode comes in two forms: one takes a node index and returns
	/// nothing, the other takes no argument and returns an int.
	/// </summary>
	public interface IPressureEngineFireFlow
	{
		void OpenFireFlowEngine();
		void CloseFireFlowEngine();
		void InitializeFireFlowEngine();
		int GetNextFireFlowNode();
		void RunSingleFireFlowNode(int nodeIndex);
		int RunSingleFireFlowNode();
		void SolveFireFlowEngine();

		int[] GetFireFlowNodeIndices();
		int NumberOfFireFlowNodes {get;}
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineFlushing
	{
		/// <summary>
		/// The parameter is the non-generic IDictionary, so the compiler checks neither key nor
		/// value types. The caller must supply whatever types the implementation reads.
		/// </summary>
		void SetBaselineMaximumVelocities(System.Collections.IDictionary baselineMaximumVelocities);
		void OpenFlushingEngine();
		void CloseFlushingEngine();
		void InitializeFlushingEngine();
		int GetNextFlushingEvent();
		int RunSingleFlushingEvent();
		void SolveFlushingEngine();

		int NumberOfFlushingEvents { get;}
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineHydraulicOptions
	{
		double SpecificGravity{ get; set; }
		int NumberOfTrials {get; set; }
		double Accuracy {get; set; }
		double Tolerance {get; set; }
		double EmitterExponent {get; set; }
		double DemandMultiplier {get; set; }
		/// <summary>
		/// FlowUnit has only a getter here, so the unit can be read through this interface but not
		/// changed, unlike the other options.
		/// </summary>
		PressureEngineFlowUnit FlowUnit {get;}
	}
}namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineHydraulics
	{
		void OpenHydraulicEngine();
		void CloseHydraulicEngine();
		/// <summary>
		/// Offers three initialize forms: a single save flag, hydraulics only, and the Ex form that
		/// separates resetting statistics, initializing flows and saving hydraulics.
		/// </summary>
		void InitializeHydraulicEngine(bool saveFlag);
		void InitializeHydraulicsOnly();
        void InitializeHydraulicEngineEx(bool resetStatistics, bool initializeFlows, bool saveHydraulics);
		int GetNextHydraulicTimeStep();
		/// <summary>
		/// Takes a raw bool pointer, so the caller needs an unsafe context and must pass the
		/// address of a bool that stays in place for the call, such as a local or a fixed field.
		/// The overload without it and the Ex form return only the int.
		/// </summary>
		unsafe int RunSingleHydraulicTimeStep(bool* isBalanced);
		int RunSingleHydraulicTimeStep();
		int RunSingleHydraulicTimeStepEx();
		void SolveHydraulicEngine();
		void SaveHydraulicEngine();
		void UseIntermediateOutputFile(string OutputFileName);
		void SaveIntermediateOutputFile(string OutputFileName);
	}
}namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineInternal
	{
		void SetInitialConditionsSignalSkippedDueToBadQualityWarning();
		void SetDisconnectedNodesDemandAs0(bool isCheck);

		double Constant_PSIperFT { get;}
		bool HasPDDWithThresholdPressure { get; }
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineInventory
	{
		int NodeCount { get;}
		int LinkCount { get; }
		int TankCount { get; }
		int CurveCount { get; }
		int ControlCount { get; }
		int PatternCount { get; }
		int PumpCount { get; }
		int JunctionCount { get;}
	}
}


namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	/// <summary>
	/// Each label lookup has a string form and an unsafe form taking a pointer to single-byte
	/// characters. GetLinkLabel with a pointer writes into a buffer the caller supplies. Per-link
	/// values come as overload pairs: the one-argument form reads, the two-argument form writes.
	/// </summary>
	public interface IPressureEngineLinks
	{
		unsafe int GetLinkIndex(sbyte *label);
		int GetLinkIndex(string Label);
		unsafe void GetLinkLabel(int Index, sbyte *labelStr);
		string GetLinkLabel(int Index);
		PressureEngineLinkType LinkType(int Index);
		void GetEndNodeIndexes(int LinkIndex, ref int StartNodeIndex, ref int StopNodeIndex);
		void Diameter(int Index, double newVal);
		double Diameter(int Index);
		void Length(int Index, double newVal);
		double Length(int Index);
		void Roughness(int Index, double newVal);
		double Roughness(int Index);
		void MinorLossCoefficient(int Index, double newVal);
		double MinorLossCoefficient(int Index);
		
		void InitialStatus(int Index, PressureEngineLinkStatus newVal);
		PressureEngineLinkStatus InitialStatus(int Index);

		void InitialSetting(int Index, double newVal);
		double InitialSetting(int Index);
		void BulkReactionRate(int Index, double newVal);
		double BulkReactionRate(int Index);
		void WallReactionRate(int Index, double newVal);
		double WallReactionRate(int Index);
		double Flow(int Index);
		double Velocity(int Index);
		double Headloss(int Index);
		/// <summary>
		/// Status can be written as a double or as a PressureEngineLinkStatus, but is read back
		/// only as a double.
		/// </summary>
		void Status(int Index, double newVal);
		void Status(int Index, PressureEngineLinkStatus newVal);
		double Status(int Index);
		void Setting(int Index, double newVal);
		double Setting(int Index);
		double PumpEnergy(int Index);
		/// <summary>
		/// InitialStatusF reads and writes the initial status as a double, alongside the enum-typed
		/// InitialStatus pair above.
		/// </summary>
		void InitialStatusF(int Index, double newVal);
		double InitialStatusF(int Index);
		double PumpEnergyCost(int Index);
		/// <summary>
		/// Returns the EngineCalculationFlags recorded for one link; check its bands with the masks
		/// rather than HasFlag.
		/// </summary>
		EngineCalculationFlags GetCalculationFlagForLink(int linkIndex);
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineLinksBatch
	{
		/// <summary>
		/// Every batch method takes an index array and a count. The write forms take a value array
		/// paired by position with the indexes. Values travel as float, so they carry single
		/// precision even though the per-item methods use double.
		/// </summary>
		void Roughnesses(int[] Indexes, float[] newVals, int count); 
		float[] Settings(int[] Indexes, int count);
		void Settings(int[] Indexes, float[] newVals, int count);
		void InitialStatusesF(int[] Indexes, float[] newVals, int count);
		float[] Headlosses(int[] Indexes, int count);
		float[] MinorLosses(int[] Indexes, int count);
		float[] TotalFlows(int[] Indexes, int count);
		float[] Velocities(int[] Indexes, int count);
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineLinksEx
	{
		unsafe int GetLinkIndexSafe(sbyte *Label);
		int GetLinkIndexSafe(string Label);
		int[] GetLinkIndexes(int elementType, int linkCount);
		void TCVRelativeClosure(int Index, double newVal);
		void TCVInitialRelativeClosure(int Index, double newVal);
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineNodes
	{
		int GetNodeIndex(string Label);
		unsafe int GetNodeIndex(sbyte *label);
		string GetNodeLabel(int Index);
		unsafe void GetNodeLabel(int Index, sbyte *labelStr);
		PressureEngineNodeType NodeType(int Index);
		void Elevation(int Index, double newVal);
		double Elevation(int Index);
		void BaseDemand(int Index, double newVal);
		double BaseDemand(int Index);
		void DemandPatternIndex(int Index, int newVal);
		int DemandPatternIndex(int Index);
		void EmitterCoefficient(int Index, double newVal);
		double EmitterCoefficient(int Index);
		void EmitterFlow(int Index, double newVal);
		double EmitterFlow(int Index);
		/// <summary>
		/// The flag chooses whether demands inserted earlier at the node are deleted first.
		/// DeleteInsertedDemands removes them without adding one.
		/// </summary>
		void InsertFixedDemand(int Index, double demandValue, bool deletePreviouslyInserted);
		void DeleteInsertedDemands(int Index);
		void InitialWaterQuality(int Index, double newVal);
		double InitialWaterQuality(int Index);
		void SourceWaterQuality(int Index, double newVal);
		double SourceWaterQuality(int Index);
		void SourcePatternIndex(int Index, int newVal);
		int SourcePatternIndex(int Index);
		void SourceType(int Index, PressureEngineSourceType newVal);
		PressureEngineSourceType SourceType(int Index);
		void InitialTankLevel(int Index, double newVal);
		double InitialTankLevel(int Index);
		void InitialTankRENDATIA(int Index, double newVal);
		double InitialTankRENDATIA(int Index);
		double InitialTankVolume(int Index);
		void TankMixingModel(int Index, PressureEngineMixingModelType newVal);
		PressureEngineMixingModelType TankMixingModel(int Index);
		double TankMixingZoneVolume(int Index);
		void TankDiameter(int Index, double newVal);
		double TankDiameter(int Index);
		void TankMinimumVolume(int Index, double newVal);
		double TankMinimumVolume(int Index);
		int TankVolumeCurve(int Index);
		void TankMinimumLevel(int Index, double newVal);
		double TankMinimumLevel(int Index);
		void TankMaximumLevel(int Index, double newVal);
		double TankMaximumLevel(int Index);
		void TankMixingFraction(int Index, double newVal);
		double TankMixingFraction(int Index);
		void TankBulkCoefficient(int Index, double newVal);
		double TankBulkCoefficient(int Index);
		double TankLevel(int Index);
		double TankRENDATIA(int Index);
		double TankVolume(int Index);
		double ActualDemand(int Index);
		double TotalHead(int Index);
		double Pressure(int Index);
		double WaterQuality(int Index);
		double SourceMass(int Index);
		EngineCalculationFlags GetCalculationFlagForNode(int nodeIndex);
	}
}

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    /// <summary>
    /// Extends IResultDataConnection with two index conversions keyed by scenario and element.
    /// Going by parameter names, GetTranslatedTimeStepIndex starts from a time step index and
    /// GetReverseTranslatedTimeStepIndex from a local one, so the pair goes in opposite directions.
    /// </summary>
    public interface IDynamicTimeStepsResultDataConnection : IResultDataConnection
    {
        int GetTranslatedTimeStepIndex(int scenarioID, int elementID, int timeStepIndex);
        int GetReverseTranslatedTimeStepIndex(int scenarioID, int elementID, int localTimeStepIndex);
    }
}

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineNodesBatch
	{
		/// <summary>
		/// Uses the same batch conventions as IPressureEngineLinksBatch: an index array, a count
		/// and float values. BaseDemands and TankLevels also have write forms.
		/// </summary>
		float[] BaseDemands(int[] Indexes, int count);
		void BaseDemands(int[] Indexes, float[] newVals, int count);
		float[] Demands(int[] Indexes, int count);
		float[] Pressures(int[] Indexes, int count);
		float[] Qualities(int[] Indexes, int count);
		float[] TankLevels(int[] Indexes, int count);
		void TankLevels(int[] Indexes, float[] newVals, int count);
		float[] TankVolumes(int[] Indexes, int count);
		float[] TotalHeads(int[] Indexes, int count);
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineNodesEx
	{
		unsafe int GetNodeIndexSafe(sbyte *Label);
		int GetNodeIndexSafe(string Label);
		int[] GetNodeIndexes(int elementType, int nodeCount);
	}
}

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    /// <summary>
    /// IsLiveRun is read-only, while SimulationMode and HistoricalDateTime can be set.
    /// SimulationMode is a plain int, not one of the enums above.
    /// </summary>
    public interface IInitialSettingsProperties
    {
        bool IsLiveRun { get; }
        int SimulationMode { get; set; }
        DateTime HistoricalDateTime { get; set; }
        int GetCalculationStartInSeconds(DateTime calculationDateTime);
    }

    
}

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public interface IEngineLoadFeedback
    {
        bool OnEngineLoadStepStarted(string description);
        void OnEngineLoadProgress(int progress);
    }
}

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public interface IEngineOverridesLoader
    {
        /// <summary>
        /// Each override kind has overloads that differ only in how the start is given: a delay in
        /// seconds as a double, or an absolute DateTime. Durations are whole seconds as int.
        /// </summary>
        void AddStatusOverride(int elementID, int elementTypeID, int priority, double timeDelayInSeconds, int durationInSeconds, int status, bool shouldRestoreOriginalState);
        void AddStatusOverride(int elementID, int elementTypeID, int priority, DateTime startTime, int durationInSeconds, int status, bool shouldRestoreOriginalState);
        void AddSettingOverride(int elementID, int elementTypeID, int priority, double timeDelayInSeconds, int durationInSeconds, double setting);
        void AddSettingOverride(int elementID, int elementTypeID, int priority, DateTime startTime, int durationInSeconds, double setting);
        // Add Demand overrides
        void AddFixedDemandInsert(int elementTypeID, int nodeID, DateTime endTime, double additionalDemand);
        /// <summary>
        /// Together with the end-time overload above, this gives three ways to time an insert: an
        /// end time alone, a delay plus duration, or a start time plus duration.
        /// </summary>
        void AddFixedDemandInsert(int elementTypeID, int nodeID, double timeDelayInSeconds, int durationInSeconds, double additionalDemand);
        void AddFixedDemandInsert(int elementTypeID, int nodeID, DateTime startTime, int durationInSeconds, double additionalDemand);
        void AddPipeBreakIsolationEvent(DateTime startTime, int durationInSeconds);
        // To check insert demand overlap
        bool ExistOverlappingFixedDemand(int nodeID, double timeDelayInSeconds, double durationInSeconds);
        /// <summary>
        /// The overlap checks take duration as a double, while the insert methods take it as an int
        /// number of seconds.
        /// </summary>
        bool ExistOverlappingFixedDemand(int nodeID, DateTime startTime, double durationInSeconds);
        /// <summary>
        /// Both are read-only here, whereas IInitialSettingsProperties lets HistoricalDateTime be
        /// set.
        /// </summary>
        bool IsLiveRun { get; }
        DateTime HistoricalDateTime { get; }

    }
}

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
    public interface ICustomControlScript
    {
        int MaximumCustomControlCount { get; }
        /// <summary>
        /// AfterHydraulicTimeStep and EvaluateCustomControl each receive the engine and the
        /// hydraulic time in seconds. EvaluateCustomControl returns its action through an out
        /// parameter, which every implementation must assign before returning, even when the bool
        /// result is false.
        /// </summary>
        void LoadCustomControls(IDomainDataSet domainDataSet, CustomControlFactory customControlFactory, string modelPath, string modelName, int scenarioID);
        void AfterHydraulicTimeStep(IPressureEngine pressureEngine, int hydraulicTimeInSeconds);
        bool EvaluateCustomControl(IPressureEngine pressureEngine, String userID, int hydraulicTimeInSeconds, out double actionValue);
    }
}

namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineOperationalTimes
	{
		void AddOperationalTimeStep(int timeFromStart);
	}
}
namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEnginePatterns
	{
		string GetPatternLabel(int Index);
		int GetPatternIndex(string Label);
		/// <summary>
		/// Pattern values are read and written one period at a time as double. SetPatternPoints
		/// sets many points at once from a float array and a count.
		/// </summary>
		void SetPatternValue(int Index, int TimePeriod, double newVal);
		double GetPatternValue(int Index, int TimePeriod);
		int GetPatternLength(int Index);
		void SetPatternPoints(int Index, float[] newVals, int count);
		void DisableDemandPatterns();
		void EnableDemandPatterns();
	}
}namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEnginePumps
	{
		void DisableVariableSpeedPump(int Index);
		void EnableVariableSpeedPump(int Index);
		/// <summary>
		/// Both return positions in the link index numbering, so the results are passed to
		/// IPressureEngineLinks methods.
		/// </summary>
		int GetFirstPumpLinkIndex();
		int GetLastPumpLinkIndex();
	}
}namespace Syrofen.Calculations.Pressure.NumericalEngine
{
	public interface IPressureEngineQuality
	{
		/// <summary>
		/// Mirrors the hydraulic facet's shape: open, initialize with a save flag, next step, run
		/// one step, solve and close.
		/// </summary>
		void OpenWaterQualityEngine();
		void CloseWaterQualityEngine();
		void InitializeWaterQualityEngine(bool saveFlag);
		int GetNextWaterQualityTimeStep();
		int RunSingleWaterQualityTimeStep();
		void SolveWaterQualityEngine();
	}
}
