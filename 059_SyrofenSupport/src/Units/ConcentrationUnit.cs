/*
 * Lists concentration units, mass per volume or parts per, numbered from 1.
 */
namespace Syrofen.Support.Units
   {
   public enum ConcentrationUnit
      {
      MicrogramsPerLiter=1,
      PartsPerBillion,
      MilliGramsPerLiter,
      PartsPerMillion,
      PoundsPerCubicFoot,
      PoundsPerMillionGallons
      };
   }
