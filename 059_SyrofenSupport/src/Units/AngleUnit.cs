/*
 * Lists angle units, numbered from 1, so a default 0 names none of them.
 */
namespace Syrofen.Support.Units
   {
   public enum AngleUnit
      {
      Radians=1,
      Degrees,
      AngleMinutes,
      AngleSeconds,
      Quadrants,
      Revolutions
      };
   }
