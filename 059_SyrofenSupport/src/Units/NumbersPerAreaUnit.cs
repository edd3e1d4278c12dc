/*
 * Lists counts per area in three blocks, per square meter, foot and centimeter, each as single,
 * thousand and million, so MillionNumbersPerSquareCentimeter is 9.
 */
namespace Syrofen.Support.Units
   {
   public enum NumbersPerAreaUnit
      {
      NumbersPerSquareMeter=1,
      ThousandNumbersPerSquareMeter,
      MillionNumbersPerSquareMeter,
      NumbersPerSquareFeet,
      ThousandNumbersPerSquareFeet,
      MillionNumbersPerSquareFeet,
      NumbersPerSquareCentimeter,
      ThousandNumbersPerSquareCentimeter,
      MillionNumbersPerSquareCentimeter
      }
   }
