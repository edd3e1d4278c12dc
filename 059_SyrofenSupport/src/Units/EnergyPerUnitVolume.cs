/*
 * Lists kilowatt-hours per volume: per million gallons, per million liters, per cubic meter or per
 * cubic foot.
 */
namespace Syrofen.Support.Units
{
	/// <summary> EnergyPerUnitVolume
	/// </summary>
	public enum EnergyPerUnitVolume {
		KiloWattHourPerMillionGallons = 1,
      KiloWattHourPerMillionLiters,
		KiloWattHourPerCubicMeters,
		KiloWattHourPerCubicFeet
	   };
}
