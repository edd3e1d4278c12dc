/*
 * Lists infiltration rate units, depth per minute, hour or day, numbered from 1.
 */
namespace Syrofen.Support.Units
{
	/// <summary> InfiltrationRateUnit
	/// </summary>
	public enum InfiltrationRateUnit {
		MillimetersPerMinute = 1,
		CentimetersPerMinute,
		InchesPerDay,
		InchesPerHour,
		InchesPerMinute,
		MillimetersPerDay,
		CentimetersPerDay,
		MillimetersPerHour,
		CentimetersPerHour}
		;
}
