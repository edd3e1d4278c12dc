/*
 * Upstream search that implements IUpstreamSearch without the shared base. It keeps the network's
 * native object and graph, records the start node, and exposes node and pipe result collections
 * that are created empty. Run() forwards to Run(true).
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	unsafe public partial class HmiZendadexUpstreamSearchAcrossSubnetworks : IUpstreamSearch
	{		
		unsafe private CZendadexSubNetworkFinder *m_subNetworkFinder;		
		unsafe private CHmiUnmanagedNetwork *m_unmanagedNetwork;		
		unsafe private CHmiGraph *m_g;		
		private int m_startId;		
		private HmIDCollection m_upstreamNodes;		
		private HmIDCollection m_upstreamPipes;		

		unsafe public HmiZendadexUpstreamSearchAcrossSubnetworks(HmiNetwork network)
		{     
			// The subnetwork finder starts null and is not created here.
			m_subNetworkFinder = null;
			m_unmanagedNetwork = network.GetNetworkObject();
			m_g = m_unmanagedNetwork->Graph();
			m_upstreamNodes = new HmIDCollection();
			m_upstreamPipes = new HmIDCollection();
		}		
		virtual public int StartNode
		{
			set { m_startId = value; }
		}		
		virtual public void Run()
		{ 
			Run(true);
		}		
        
		virtual public HmIDCollection UpstreamNodes 
		{
			get { return m_upstreamNodes; }
		}
		virtual public HmIDCollection UpstreamPipes 
		{
			get { return m_upstreamPipes; }
		}

	}
}
