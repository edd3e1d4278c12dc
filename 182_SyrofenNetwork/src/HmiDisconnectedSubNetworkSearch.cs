/*
 * Finds disconnected subnetworks through a native CDisconnectedSubNetworkFinder created at
 * construction. CreateSubNetworks must run before the count or getters are useful. It builds the
 * native result, then wraps every native subnetwork, with no size filter, in an
 * HmiDisconnectedSubNetwork kept in native order.
 */
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiDisconnectedSubNetworkSearch.
	/// </summary>
	unsafe public partial class HmiDisconnectedSubNetworkSearch
	{
		private IList m_subNetworkList;
		private HmiNetwork m_network;
		unsafe private CDisconnectedSubNetworkFinder *m_subNetworkFinder;

		unsafe public HmiDisconnectedSubNetworkSearch(HmiNetwork network)
		{		
			m_subNetworkFinder = CDisconnectedSubNetworkFinder.Create(network.GetNetworkObject());
			
			m_network = network;
			m_subNetworkList = new ArrayList();
		}

		unsafe public void CreateSubNetworks()
		{		
			m_subNetworkFinder->BuildDisconnectedSubNetworks();
			CreateSubNetworkList();
		}

		public int NumberOfSubNetworks
		{
			get { return m_subNetworkList.Count; }		
		}

		public HmiDisconnectedSubNetwork GetDisconnectedSubNetwork(int index)
		{
			// Indexes follow the native finder's order; an index outside 0..NumberOfSubNetworks-1
			// makes the ArrayList throw.
			return (HmiDisconnectedSubNetwork)m_subNetworkList[index];
		}
		unsafe private void CreateSubNetworkList()
		{
			int numOfSubNetwork = m_subNetworkFinder->NumOfSubNetwork();

			int i;
			for(i = 0; i < numOfSubNetwork; i++)
			{
				CDisconnectedSubNetwork *tmpSubNetwork = m_subNetworkFinder->GetSubNetwork(i);
				HmiDisconnectedSubNetwork tmp = new HmiDisconnectedSubNetwork();
				tmp.CreateFromSubNetwork(tmpSubNetwork);
				
				m_subNetworkList.Add(tmp);
			}
		}
	}
}
