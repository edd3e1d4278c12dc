/*
 * Lists mass rate units in four blocks of five, per second, minute, hour and day, each running
 * micrograms, milligrams, grams, kilograms and pounds, so PoundsPerDay is 20.
 */
namespace Syrofen.Support.Units
{
	/// <summary> MassRateUnit
	/// </summary>
	public enum MassRateUnit 
	{
      MicrogramsPerSecond = 1,
      MilliGramsPerSecond ,   
      GramsPerSecond  ,
      KilogramsPerSecond  ,
      PoundsPerSecond  ,
      MicrogramsPerMinute  ,
      MilliGramsPerMinute  ,
      GramsPerMinute  ,
      KilogramsPerMinute  ,
      PoundsPerMinute  ,
      MicrogramsPerHour  ,
      MilliGramsPerHour  ,
      GramsPerHour  ,
      KilogramsPerHour  ,
      PoundsPerHour  ,
      MicrogramsPerDay  ,
      MilliGramsPerDay  ,
      GramsPerDay  ,
      KilogramsPerDay  ,
      PoundsPerDay  
      }
}
