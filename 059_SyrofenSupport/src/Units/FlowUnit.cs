/*
 * Lists flow units numbered from 1 in declaration order, so appending a member keeps every earlier
 * value.
 */
namespace Syrofen.Support.Units
{
	/// <summary> FlowUnit
	/// </summary>
	public enum FlowUnit 
	{
		LitersPerDay = 1,
      MegaLitersPerDay,
      LitersPerSecond,
		CubicMetersPerSecond,
		CubicMetersPerHour,
		CubicMetersPerDay,
		GallonsPerSecond,
		GallonsPerDay,
		ImperialGallonsPerSecond,
		ImperialGallonsPerDay,
		CubicFeetPerSecond,
		CubicFeetPerDay,
		AcreFeetPerMinute,
      LitersPerMinute,
		CubicMetersPerMinute,
		/// <summary>
		/// CFS is 16 while CubicFeetPerSecond is 11, and GPM (20) differs from GallonsPerMinute
		/// (19) in the same way, so each spelling needs its own case.
		/// </summary>
		CFS,
		CubicFeetPerMinute,
		CFM,
		GallonsPerMinute,
		GPM,
		ImperialGallonsPerMinute,
		AcreInchPerMinute,
		AcreInchPerHour,
		AcreFeetPerHour,
		AcreFeetPerDay,
		MGD,
		MGDImperial, 
      MillionLitersPerDay,
		GPD,
		LitersPerHour
      };
}
