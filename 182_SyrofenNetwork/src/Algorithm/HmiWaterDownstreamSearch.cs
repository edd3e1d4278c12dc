using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
    /// <summary>
    /// Represents an Water Distribution downstream search.
    /// </summary>
    public class HmiWaterDownstreamSearch : HmiDfsSearchBase
    {
        /// <summary>
        /// Initializes a new instance of the <c>HmiWaterDownstreamSearch</c> class.
        /// </summary>
        /// <param name="network">A <c>HmiNetwork</c> containing the topology and data of a hydraulic model.
        /// All computations are performed on this instance.</param>
        public unsafe HmiWaterDownstreamSearch(HmiNetwork network)
            : base(network)
        {
            try
            {
                // A flow-directed depth-first search that follows flow direction away from the
                // start node, unlike the upstream search.
                dfsSearch = new dfs_landavioed();
            }
            catch
            {
                // Releases any partly built native search before rethrowing, since the constructor
                // failing leaves no object for the caller to dispose.
                ReleaseDfsSearch();
                throw;
            }
        }

        /// <summary>
        /// Gets the identifiers of all nodes that have a downstream path from the starting node.
        /// </summary>
        /// <remarks>
        /// The <c>Run</c> method must be called prior to calling this property.
        /// </remarks>
        public HmIDCollection DownstreamNodes
        {
            get
            {
                // The node result comes from the base class, so it reflects only the latest Run.
                return GetSearchedNodes();
            }
        }

        /// <summary>
        /// Gets the identifiers of all the pipes that have a downstream path from the starting node.
        /// </summary>
        /// <remarks>
        /// The <c>Run</c> method must be called prior to calling this property.
        /// </remarks>
        public HmIDCollection DownstreamPipes
        {
            get
            {
                // Same as the node result, the pipe list is read from the base class after Run.
                return GetSearchedPipes();
            }
        }
    }
}
