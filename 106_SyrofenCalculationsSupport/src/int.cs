/*
 * Declares integer-backed enumerations for the support calculations, with every member given an
 * explicit value, so each member's number stays fixed even if the declaration order changes.
 */
namespace Syrofen.Calculations.Support
{
	/// <summary>
	/// NoError is 5, not 0, so the default value of this enum is NotEnoughPoints.
	/// </summary>
	public enum IdahoPatternValidationFailureType
	{
		NoError=5,
		PatternPointsOutOfOrder=4,
		LastMultiplierMustMatchStartMultiplier=3,
		FirstTimeIsZero=2,
		DuplicateTimes=1,
		NotEnoughPoints=0
	}
	public enum ControlOverridesAttribute
	{
		PipeStatus=8,
		GPVStatus=7,
		ThrottleControlSetting=6,
		FlowControlSetting=5,
		PressureSustainSetting=4,
		ValveStatus=3,
		PressureReductionSetting=2,
		PumpStatus=1,
		PumpSetting=0
	}
	public enum PipeRoughnessAdjustmentsType
	{
		Active=1,
		None=0
	}
	public enum NormalDemandAdjustmentsType
	{
		Active=1,
		None=0
	}
	public enum UnitDemandAdjustmentsType
	{
		Active=1,
		None=0
	}
	public enum ValveSetting
	{
		ValveClosed=2,
		ValveInactive=1,
		ValveActive=0
	}
	/// <summary>
	/// Values are neither contiguous nor in declaration order, so any new member needs an explicit
	/// number that avoids those already used.
	/// </summary>
	public enum ControlOverridesElementType
	{
		IdahoPipe=69,
		GPV=62,
		TCV=61,
		FCV=60,
		PSV=65,
		PRV=64,
		VariableSpeedPumpBattery=72,
		Pump=68
	}
	public enum PatternFormat
	{
		Continuous=1,
		Stepwise=0
	}
	public enum AdjustmentOperation
	{
		Set=4,
		Divide=3,
		Multiply=2,
		Subtract=1,
		Add=0
	}
	public enum PipeStatus
	{
		Closed=1,
		Open=0
	}
	/// <summary>
	/// Open is 0, so an unset PipeStatus reads as Open; likewise PumpStatus defaults to PumpOn.
	/// </summary>
	public enum PumpStatus
	{
		PumpOff=1,
		PumpOn=0
	}
}
