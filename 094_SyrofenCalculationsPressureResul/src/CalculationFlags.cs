/*
 * Bit flags for calculation status, one bit per condition, where the bit's position puts it in the
 * error, warning or info group. The three masks divide the 32 bits without overlap: the top byte
 * is errors, the middle two bytes are warnings, and the low byte is info. Combined values are
 * tested with bitwise AND.
 */
using System;

namespace Syrofen.Calculations.Pressure.ResultsReader
{
	[Flags]
	public enum CalculationFlags : uint
	{
		/// <summary>
		/// The masks are meant for AND tests, not as conditions themselves. For example,
		/// Unbalanced|TankEmpty (0x01000004) AND ContainsErrorFlagMask gives 0x01000000, which is
		/// non-zero, so it holds an error. AND ContainsWarningFlagMask gives 0, and AND
		/// ContainsInfoFlagMask gives 0x4. The enum is based on uint because 0xFF000000 does not
		/// fit in int.
		/// </summary>
		ContainsErrorFlagMask						= 0xFF000000,
		ContainsWarningFlagMask						= 0x00FFFF00,
		ContainsInfoFlagMask						= 0x000000FF,
		
		UnexpectedReverseFlow						= 0x40000000,
		DemandDisconnected							= 0x20000000,
		InconsistentPumpBatteryResults				= 0x10000000,
		UnsupportedStartAndEndNodeConfiguration		= 0x00800000,
		UnableToComputeOmegaForVSPump				= 0x04000000,
		IllConditioned								= 0x02000000,
		Unbalanced									= 0x01000000,
		PumpFailsNPSHR								= 0x00040000,
		PumpCannotDeliverHead						= 0x00020000,
		ControlActionExecutedOnValveWithPattern		= 0x00010000,
		ValveHeadLossSmallerThanWhenFullyOpen		= 0x00008000,
		PumpFixedFlowTargetIsTooLow					= 0x00004000,
		Disconnecting								= 0x00002000,
		ValveCannotSupplyPressure					= 0x00001000,
		ValveCannotDeliverFlow						= 0x00000800,
		PumpCannotDeliverFlowOrHead					= 0x00000400,
		Disconnected								= 0x00000200,
		Unstable									= 0x00000100,
		TankFull									= 0x00000020,
		TankHighLevelAlarm							= 0x00000010,
		TankLowLevelAlarm							= 0x00000008,
		TankEmpty									= 0x00000004,
		NegativePressures							= 0x00000002,
		PumpExceedsMaximumOperatingPoint			= 0x00000001,

		None										= 0x00000000,

		/// <summary>
		/// The time step status the sewer engine's GVF pressure options broker (098) reads as an error. It is
		/// compared with ==, not as a bit.
		/// </summary>
		ConvergenceError							= 98101
	}
}
