/*
 * Lists inverse length units, per meter or per millimeter, from 1.
 */
namespace Syrofen.Support.Units
   {
   public enum PerLengthUnit
      {
      PerMeter=1,
      PerMillimeter
      }
   }
