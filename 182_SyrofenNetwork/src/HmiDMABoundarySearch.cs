/*
 * Splits a network into DMAs through a native CDMABoundaryFinder created with the given criteria
 * type and target size. CreateDMAs runs the native build, then wraps each qualifying native
 * subnetwork in an HmiDisconnectedSubNetwork. NumberOfDMAs and GetDMASubNetwork read that managed
 * list.
 */
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiDMABoundarySearch.
	/// </summary>
	unsafe public class HmiDMABoundarySearch
	{
		private IList m_subNetworkList;
		private HmiNetwork m_network;
		unsafe private CDMABoundaryFinder *m_DMAFinder;

		unsafe public HmiDMABoundarySearch(HmiNetwork network, int criteriaType, double dmaTargetSize)
		{		
			m_DMAFinder = CDMABoundaryFinder.Create(network.GetNetworkObject(), criteriaType, dmaTargetSize);
			
			m_network = network;
			m_subNetworkList = new ArrayList();
		}

		unsafe public void CreateDMAs()
		{		
			m_DMAFinder->BuildDMAs();
			CreateDMAList();
		}

		public int NumberOfDMAs
		{
			get { return m_subNetworkList.Count; }		
		}

		public HmiDisconnectedSubNetwork GetDMASubNetwork(int index)
		{
			return (HmiDisconnectedSubNetwork)m_subNetworkList[index];
		}
		unsafe private void CreateDMAList()
		{
			int numOfSubNetwork = m_DMAFinder->NumOfSubNetwork();

			int i;
			for(i = 0; i < numOfSubNetwork; i++)
			{
				CDisconnectedSubNetwork *tmpSubNetwork = m_DMAFinder->GetSubNetwork(i);
				// Subnetworks with fewer than two nodes are skipped, so managed indexes can differ
				// from native ones: native sizes 1, 4, 2 give two DMAs, and index 0 is native
				// subnetwork 1.
				if(tmpSubNetwork->NumOfNodes() >= 2)
				{
					HmiDisconnectedSubNetwork tmp = new HmiDisconnectedSubNetwork();
					tmp.CreateFromSubNetwork(tmpSubNetwork);
					m_subNetworkList.Add(tmp);

				}
			}
		}
	}
}
