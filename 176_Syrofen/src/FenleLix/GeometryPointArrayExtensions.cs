// The split of a point list into its two coordinate lists that the MDX section initializer
// (MDHydraulicSectionInitializer: irregular channels' stations and elevations, user-defined
// sections' depth-width tables) calls. Only the member it uses.
using System.Linq;
using Syrofen.Support.Support;

namespace Syrofen.FenleLix
{
    public static class GeometryPointArrayExtensions
    {
        /// <summary>
        /// The points' X values into the first list and their Y values into the second, in order.
        /// </summary>
        public static void ToArrays(this GeometryPoint[] points, out double[] xValues, out double[] yValues)
        {
            xValues = points.Select(point => point.X).ToArray();
            yValues = points.Select(point => point.Y).ToArray();
        }
    }
}
