/*
 * Lists three downstream flow kinds, numbered 0 to 2 in declaration order.
 */
namespace Syrofen.Calculations.Zendadex.Domain
{
   public enum DownstreamFlowTypeEnum
   {
      FreeSurface = 0,
      Pressure,
      Transitional
   }
}
