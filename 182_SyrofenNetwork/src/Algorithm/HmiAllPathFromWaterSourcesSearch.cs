/*
 * Holds the settings and results of a search of paths toward a downstream node. It keeps the
 * network from construction, takes the node id as write-only, and exposes node and pipe id
 * collections that start empty.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiAllPathFromWaterSourcesSearch.
	/// </summary>
	public partial class HmiAllPathFromWaterSourcesSearch
	{
		private HmiNetwork network;
		private int downstreamNodeId;
		private HmIDCollection nodeIds;
		private HmIDCollection pipeIds;

		public HmiAllPathFromWaterSourcesSearch(HmiNetwork network)
		{
			this.network = network;
			nodeIds = new HmIDCollection();
			pipeIds = new HmIDCollection();
		}

		public int DownstreamNodeId
		{set { downstreamNodeId = value; }}

		public HmIDCollection PipesInPaths
		{get{ return pipeIds; }}

		public HmIDCollection NodesInPaths
		{get{ return nodeIds; }}
	}
}
