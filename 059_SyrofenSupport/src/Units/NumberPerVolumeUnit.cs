/*
 * Lists counts per liter, as single, thousands or millions, numbered from 1.
 */
namespace Syrofen.Support.Units
{
   public enum NumberPerVolumeUnit
   {
      NumbersPerLiter=1,
      ThousandNumbersPerLiter,
      MillionNumbersPerLiter
   }
}
