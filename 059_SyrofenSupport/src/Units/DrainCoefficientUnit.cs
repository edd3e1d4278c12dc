/*
 * Lists drain coefficient units, inches or millimeters per hour, from 1.
 */
namespace Syrofen.Support.Units
   {
   public enum DrainCoefficientUnit
      {
      DrainCoeffInchesPerHour=1,
      DrainCoeffMMPerHour
      }
   }
