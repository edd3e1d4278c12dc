/*
 * Returns a grid elevation for a scenario at a point given in meters.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   public interface IGridElevationRetriever
   {
      double GetGridElevationAtPoint(int scenarioID, GeometryPoint pointInMeters);
   }
}
