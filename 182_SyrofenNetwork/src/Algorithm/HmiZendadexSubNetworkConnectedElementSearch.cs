/*
 * Holds the network, its native graph pointer and a start id. It exposes connected node and pipe
 * collections that start empty and are returned by reference, so callers see whatever is later
 * added to them.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiZendadexSubNetworkConnectedElementSearch.
	/// </summary>
	public partial class HmiZendadexSubNetworkConnectedElementSearch
	{
		unsafe public HmiZendadexSubNetworkConnectedElementSearch(HmiNetwork network)
		{
			hmiNetwork = network;
			// Dereferences the network's first stored pointer, which is null once the network has
			// been released.
			unsafe { g = *(CHmiGraph **)network.GetNetworkObject(); }	
			connectedNodes = new HmIDCollection();	
			connectedPipes = new HmIDCollection();	
		}
			
		public int	StartNode
		{
			set
			{
				startId = value;
			}
		}
		
		public	HmIDCollection	ConnectedNodes
		{
			get
			{
				return connectedNodes;
			}
		}
		    
		public HmIDCollection ConnectedPipes
		{
			get
			{
				return connectedPipes;
			}
		}


		private HmiNetwork hmiNetwork;
		unsafe private CHmiGraph * g;
		private int startId;
		private HmIDCollection connectedNodes;
		private HmIDCollection connectedPipes;
	}
}
