/*
 * Lists emitter coefficient units, flow per unit of pressure head, numbered from 1 in declaration
 * order.
 */
namespace Syrofen.Support.Units
{
	/// <summary> EmitterCoefficientUnit
	/// </summary>
	public enum EmitterCoefficientUnit {
		LitersPerDayPerMetersOfH2O = 1,
		MegaLitersPerDayPerMetersOfH2O,
		LitersPerSecondPerMetersOfH2O,
		CubicMetersPerSecondPerMetersOfH2O,
		CubicMetersPerHourPerMetersOfH2O,
		CubicMetersPerDayPerMetersOfH2O,
		GallonsPerSecondPerPSI,
		GallonsPerDayPerPSI,
		ImperialGallonsPerSecondPerPSI,
		ImperialGallonsPerDayPerPSI,
		CubicFeetPerSecondPerPSI,
		CubicFeetPerDayPerPSI,
		LitersPerMinutePerMetersOfH2O,
		CubicMetersPerMinutePerMetersOfH2O,
		/// <summary>
		/// CFSPerPSI (15) is a member apart from CubicFeetPerSecondPerPSI (11), so testing one does
		/// not match the other; CFMPerPSI and GPMPerPSI stand the same way beside their spelled-out
		/// names.
		/// </summary>
		CFSPerPSI,
		CubicFeetPerMinutePerPSI,
		CFMPerPSI,
		GallonsPerMinutePerPSI,
		GPMPerPSI,
		ImperialGallonsPerMinutePerPSI,
      MGDPerPSI,
      MGDImperialPerPSI
	   };
}
