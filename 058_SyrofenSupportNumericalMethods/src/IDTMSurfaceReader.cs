using System.Collections.Generic;

namespace Syrofen.Support.NumericalMethods
{
    /// <summary>
    /// This interface replaces SurfaceObjectsTable methods being used via hydraulic
    /// profiles and DTM InfoModelSql in the cover riddle.
    /// </summary>
    public interface IDTMSurfaceReader
    {
        /// <summary>
        /// Reads the link surface elevations.
        /// </summary>
        /// <param name="linkId">The link id.</param>
        /// <returns>A list of points that represent the X and Y values 
        /// of the surface.</returns>
        IList<Point> ReadLinkSurfaceElevations(int linkId);

        /// <summary>
        /// Gets a value indicating whether [has valid DTM data].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [has valid DTM data]; otherwise, <c>false</c>.
        /// </value>
        bool HasValidDTMData { get; set; }

        /// <summary>
        /// Gets the link IDs.
        /// </summary>
        /// <value>The link IDs.</value>
        IList<int> LinkIDs { get; }

        /// <summary>
        /// Gets the terrain model label.
        /// </summary>
        /// <value>The terrain model label.</value>
        string TerrainModelLabel { get; }
    }
}
