/*
 * Two-valued start or stop marker, with Start as 0 and Stop as 1.
 */
namespace Syrofen.Calculations.Zendadex.Domain
{
   public enum StartOrStopEnum
   {
      Start = 0,
      Stop = 1
   }
}
