/*
 * Runs the same StartNode, Run, result-collection sequence as the downstream base class, but it
 * does not inherit from it. It keeps the unmanaged network pointer beside the graph pointer read
 * from it, plus a subnetwork finder pointer.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network.Algorithm
{
	/// <summary>
	/// Summary description for HmiZendadexDownstreamSearchAcrossSubnetworks.
	/// </summary>
	public partial class HmiZendadexDownstreamSearchAcrossSubnetworks : IDownstreamSearch
	{
		///
		/// Constructor
		///
		unsafe public HmiZendadexDownstreamSearchAcrossSubnetworks(HmiNetwork network)
		{
			// The finder starts null, and the constructor never creates one.
			m_subNetworkFinder = null;
			unsafe {
				m_unmanagedNetwork = network.GetNetworkObject();
				// The graph is the first pointer stored in the unmanaged network, so the network
				// must not have been released.
				m_g = *(CHmiGraph **)m_unmanagedNetwork;
			}
			m_downstreamNodes = new HmIDCollection();
			m_downstreamPipes = new HmIDCollection();
		}

		virtual public int	StartNode
		{
			set
			{
				m_startId = value;
			}
		}
		
		virtual public void	Run()
		{
			// Forwards to the bool overload with true.
			Run(true);
		}
		
		virtual public	HmIDCollection	DownstreamNodes
		{
			get
			{
				return m_downstreamNodes;
			}
		}
		    
		virtual public HmIDCollection DownstreamPipes
		{
			get
			{
				return m_downstreamPipes;
			}
		}

		unsafe private CZendadexSubNetworkFinder *	m_subNetworkFinder;
		unsafe private CHmiUnmanagedNetwork *		m_unmanagedNetwork;
		unsafe private CHmiGraph *				m_g;

		private int								m_startId;
		private HmIDCollection					m_downstreamNodes;
		private HmIDCollection					m_downstreamPipes;
	}
}
