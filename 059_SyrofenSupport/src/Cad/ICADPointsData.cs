/*
 * Describes an ordered run of points with its count and bounding extent, readable as a whole array
 * or one point at a time.
 */
using Syrofen.Support.Support;

namespace Syrofen.Support.Cad
{
    public interface ICADPointsData:ICADGeometryData
    {
        int Count
        {
            get;
        }

        GeometryRectangle Extent
        {
            get;
        }

        GeometryPoint[] Points
        {
            get;
        }

        /// <summary>
        /// Indexer over the same points that the Points array returns.
        /// </summary>
        GeometryPoint this[int index]
        {
            get;
        }

    }

}
