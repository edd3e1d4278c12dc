using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
    /// <summary>
    /// Represents a shortest path search on a flow-directed network.
    /// </summary>
    public class HmiShortestDirectedPathSearch : HmiDijkstraSearch, IShortestDirectedPathSearch
    {
        /// <summary>
        /// Native flow-directed search object; the base class receives the same pointer, cast to
        /// its search type, so both refer to one object.
        /// </summary>
        unsafe private dijkstra_landavioed* dijkstraDirected;

        /// <summary>
        /// Initializes a new instance of the <c>HmiShortestDirectedPathSearch</c> class.
        /// </summary>
        /// <param name="network">A <c>HmiNetwork</c> containing the topology and data of a hydraulic model.
        /// All computations are performed on this instance.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope"),
        SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed")]
        public unsafe HmiShortestDirectedPathSearch(HmiNetwork network)
            : base(network)
        {
            try
            {
                // The native search is built over the network's graph object, so the network must
                // stay alive while this search is used.
                dijkstraDirected = new dijkstra_landavioed(network.GetNetworkObject());

                // Hands the object to the base class so the shared Dijkstra members, such as Run,
                // drive this flow-directed search.
                SetDijkstraSearchObject((CDijkstraSearch*)dijkstraDirected);
            }
            catch
            {
                // Releases whatever native search was created before the failure, then rethrows
                // the original exception unchanged.
                ReleaseDijkstraSearch();
                throw;
            }
        }
        #region IShortestDirectedPathSearch Members

        /// <summary>
        /// Indicates whether the destination node at the end of a <c>DirectedPath</c> is reachable from the origin node at the start of the <c>DirectedPath</c>.
        /// </summary>
        /// <returns>
        /// <b>true</b> if the destination is reachable from the origin, <b>false</b> otherwise.
        /// </returns>
        /// <remarks>The <c>PathFound</c> property must be called after a call to <see cref="HmiDijkstraSearch.Run"/>.</remarks>
        public override unsafe bool PathFound()
        {
            // The native call returns an integer; any nonzero value means a path was found.
            return 0 != dijkstraDirected->PathFound();
        }
        #endregion
    }
}
