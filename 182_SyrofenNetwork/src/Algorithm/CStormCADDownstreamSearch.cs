using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Represents an Stormwater Downstream search.
	/// </summary>
    public partial class CStormCADDownstreamSearch
	{
		#region Private Members

        /// <summary>
        /// Graph pointer taken from the network at construction; the network must outlive this
        /// search.
        /// </summary>
        unsafe CHmiGraph* g;
        /// <summary>
        /// Zero until StartNode is set, because the property only ever assigns this field.
        /// </summary>
        int startId;
		HmIDCollection downstreamNodes;
		HmIDCollection downstreamPipes;

		/// <summary>
		/// Flag used by the downstream traversal when more than one outfall exists.
		/// </summary>
		bool areThereMultipleOutfalls;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <c>CStormCADDownstreamSearch</c> class.
		/// </summary>
		public unsafe CStormCADDownstreamSearch(HmiNetwork network)
		{
			g = network.GetNetworkObject()->Graph();
			// Results start out empty, so the properties return empty collections rather than null
			// before any search.
			downstreamNodes = new HmIDCollection();
			downstreamPipes = new HmIDCollection();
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
		/// Gets the identifiers of all nodes that have a downstream path from the starting node.
		/// </summary>
		/// <remarks>
		/// The <c>Run</c> method must be called before calling this property.
		/// </remarks>
		public HmIDCollection DownstreamNodes
		{
            get
			{
                // Returns the live collection, not a copy, so callers see later changes to it.
                return downstreamNodes;
            }
		}

		/// <summary>
		/// Gets the identifiers of all the pipes that have a downstream path from the starting node.
		/// </summary>
		/// <remarks>
		/// The <c>Run</c> method must be called before calling this property.
		/// </remarks>
		public HmIDCollection DownstreamPipes
		{
			get
			{
                return downstreamPipes;
			}
		}
    }
}
