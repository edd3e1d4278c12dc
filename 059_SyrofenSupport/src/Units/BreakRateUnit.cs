/*
 * Lists break rate units, breaks per year per length, numbered from 1.
 */
namespace Syrofen.Support.Units
{
	/// <summary> BreakRateUnit
	/// </summary>
	public enum BreakRateUnit 
	{
		BreaksPerYrPerKm =1,
		BreaksPerYrPerMi,
		BreaksPerYrPer1000Ft,
		BreaksPerYrPer100Mi
	};
}
