/*
 * Integer conduit shape codes; pipe export checks Ditch to mark ditch conduits.
 */
namespace Zalveria.MicroStation.Telremex.Import
{
   public enum GPKConduitShapeEnum
   {
      None = -1,
      Ditch = 5,
      PipeArch = 4,
      Elliptical = 3,
      Circular = 2,
      Box = 1,
      Arch = 0,
   }
}
