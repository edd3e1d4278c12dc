// The MDX data helpers that the MDX import (the Bentley conduit's geometry, MDXAreaToCatchmentMap,
// MDXPipeToCatchmentMap) calls. Only the member they use.
using Syrofen.Support.Support;

namespace Syrofen.FenleLix
{
    public static class MDXDataHelpers
    {
        private const double MetersPerFoot = 0.3048;

        /// <summary>
        /// An MDX point (easting and northing in metres) in the feet in which the data set keeps its
        /// geometry.
        /// </summary>
        public static GeometryPoint ToFeet(this GeometryPoint point)
        {
            return new GeometryPoint(point.X / MetersPerFoot, point.Y / MetersPerFoot);
        }
    }
}
