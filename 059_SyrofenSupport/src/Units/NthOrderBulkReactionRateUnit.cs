/*
 * Lists reaction rate units in pairs, each concentration per second and then per day, numbered
 * from 1; the concentrations follow ConcentrationUnit's order, so PoundsPerMillionGallonsNPerDay
 * is 12.
 */
namespace Syrofen.Support.Units
{
	/// <summary> NthOrderBulkReactionRateUnit
	/// </summary>
	public enum NthOrderBulkReactionRateUnit 
	{
      MicrogramsPerLiterNPerSecond = 1,
      MicrogramsPerLiterNPerDay,
      PartsPerBillionNPerSecond,
      PartsPerBillionNPerDay,
      MilliGramsPerLiterNPerSecond,
      MilliGramsPerLiterNPerDay,
      PartsPerMillionNPerSecond,
      PartsPerMillionNPerDay,
      PoundsPerCubicFootNPerSecond,
      PoundsPerCubicFootNPerDay,
      PoundsPerMillionGallonsNPerSecond,
      PoundsPerMillionGallonsNPerDay
      }
      ;
}
