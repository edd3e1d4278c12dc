using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
    /// <summary>
    /// Represents an Stormwater Upstream search.
    /// </summary>
    public partial class CStormCADUpstreamSearch
    {
        #region Private Members

        /// <summary>
        /// Kept alongside the graph pointer so the search can use network-level members, not only
        /// the native graph.
        /// </summary>
        HmiNetwork hmiNetwork;
        unsafe CHmiGraph* g;
        /// <summary>
        /// Zero until StartNode is set; StartNode is write-only, so this value cannot be read back.
        /// </summary>
        int startId;
        HmIDCollection upstreamNodes;
        HmIDCollection upstreamPipes;

        /// <summary>
        /// Flag used by the upstream traversal when more than one outfall exists.
        /// </summary>
        bool areThereMultipleOutfalls;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <c>CStormCADUpstreamSearch</c> class.
        /// </summary>
        public unsafe CStormCADUpstreamSearch(HmiNetwork network)
        {
            hmiNetwork = network;
            g = network.GetNetworkObject()->Graph();
            // Both collections are created here so the properties never return null.
            upstreamNodes = new HmIDCollection();
            upstreamPipes = new HmIDCollection();
        }

        /// <summary>
        /// Sets the identifier of the starting node.
        /// </summary>
        public int StartNode
        {
            set
            {
                startId = value;
            }
        }

        /// <summary>
        /// Gets the identifiers of all nodes that have a upstream path from the starting node.
        /// </summary>
        /// <remarks>
        /// The <c>Run</c> method must be called before calling this property.
        /// </remarks>
        public HmIDCollection UpstreamNodes
        {
            get
            {
                // Returns the stored collection itself, so any change the caller makes also
                // changes the stored result.
                return upstreamNodes;
            }
        }

        /// <summary>
        /// Gets the identifiers of all the pipes that have a upstream path from the starting node.
        /// </summary>
        /// <remarks>
        /// The <c>Run</c> method must be called before calling this property.
        /// </remarks>
        public HmIDCollection UpstreamPipes
        {
            get
            {
                // Same stored collection on every call; nothing in this class copies it.
                return upstreamPipes;
            }
        }
    }
}
