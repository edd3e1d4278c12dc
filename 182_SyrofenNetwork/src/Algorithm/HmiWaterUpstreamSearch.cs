using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
    /// <summary>
    /// Represents an Water Distribution Upstream search.
    /// </summary>
    public class HmiWaterUpstreamSearch : HmiDfsSearchBase
    {
        /// <summary>
        /// Initializes a new instance of the <c>HmiWaterUpstreamSearch</c> class.
        /// </summary>
        /// <param name="network">A <c>HmiNetwork</c> containing the topology and data of a hydraulic model.
        /// All computations are performed on this instance.</param>
        public unsafe HmiWaterUpstreamSearch(HmiNetwork network)
            : base(network)
        {
            try
            {
                // Uses a dfs_upstream object in place of the flow-directed one, so the traversal
                // runs against the flow direction.
                dfsSearch = new dfs_upstream();
            }
            catch
            {
                // Frees any native search created so far before rethrowing, keeping native memory
                // from leaking when construction fails.
                ReleaseDfsSearch();
                throw;
            }
        }

        /// <summary>
        /// Gets the identifiers of all nodes that have a upstream path to the starting node.
        /// </summary>
        /// <remarks>
        /// The <c>Run</c> method must be called prior to calling this property.
        /// </remarks>
        public HmIDCollection UpstreamNodes
        {
            get
            {
                // Returns the base class result from the last Run; it is not valid before Run is
                // called.
                return GetSearchedNodes();
            }
        }

        /// <summary>
        /// Gets the identifiers of all the pipes that have a upstream path from the starting node.
        /// </summary>
        /// <remarks>
        /// The <c>Run</c> method must be called prior to calling this property.
        /// </remarks>
        public HmIDCollection UpstreamPipes
        {
            get
            {
                // Pipes come from the same base class traversal as the nodes, so both lists
                // describe one Run.
                return GetSearchedPipes();
            }
        }
    }
}
