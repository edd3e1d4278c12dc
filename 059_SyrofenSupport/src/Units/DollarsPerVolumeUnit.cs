/*
 * Lists cost-per-volume units, numbered from 1, from metric and imperial volumes to thousands and
 * millions of gallons or liters.
 */
namespace Syrofen.Support.Units
{
	/// <summary> DollarsPerVolumeUnit
	/// </summary>
	public enum DollarsPerVolumeUnit 

	{
		DollarsPerCubicCentimeters = 1,
		DollarsPerLiters,
		DollarsPerCubicMeters,
		DollarsPerCubicInches,
		DollarsPerGallons,
		DollarsPerImpGallons,
		DollarsPerCubicFeet,
		DollarsPerCubicYards,
		DollarsPerAcreInches,
		DollarsPerAcreFeet,
		DollarsPerMillionGallons,
      DollarsPerThousandGallons,
      DollarsPerThousandLiters,
      DollarsPerMillionLiters
	   };
}
