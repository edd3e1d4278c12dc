using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Network.Native;

namespace Syrofen.Network
{
	public partial class HmiZendadexSubNetworks
	{
		/// <summary>
		/// Gravity nodes on a closed circuit of gravity pipes, from the last run. A new collection
		/// each time.
		/// </summary>
		public unsafe HmIDCollection GravityNodesInLoops
		{
			get { return new HmIDCollection(Finder.GravityNodesInLoops.ToArray()); }
		}

		public unsafe HmIDCollection GravityLinksInLoops
		{
			get { return new HmIDCollection(Finder.GravityLinksInLoops.ToArray()); }
		}

		/// <summary>
		/// The wet wells, receiving nodes and diversion links of the subnetwork graph links that
		/// lie on a cycle of subnetworks, each once.
		/// </summary>
		public unsafe HmIDCollection ElementIdsInDirectedLoops
		{
			get
			{
				HmIDCollection ids = new HmIDCollection();
				foreach (ZendadexSubNetworkLink link in Finder.LoopedGraphLinks)
				{
					List<int> linkIds = new List<int>(link.DiversionLinks);
					linkIds.Add(link.WetWellId);
					linkIds.Add(link.ReceivingNodeId);
					foreach (int id in linkIds)
						if (id != 0 && !ids.Contains(id))
							ids.Add(id);
				}
				return ids;
			}
		}

		private unsafe ZendadexSubNetworkFinder Finder
		{
			get { return m_subNetworkFinder->Target; }
		}

		private void CreateGravityConduitListConnectedToPressureNode()
		{
			m_gravityConduitsConnectedToPressureNode = new HmIDCollection(Finder.GravityLinksOnPressureNodes.ToArray());
		}

		private void CreateConnectedNetworkWithoutOutfall()
		{
			m_connectedNetworElementsWithoutOutfallList = new ArrayList();
			foreach (List<int> ids in Finder.PartsWithoutOutfall)
				m_connectedNetworElementsWithoutOutfallList.Add(new HmIDCollection(ids.ToArray()));
		}

		private void CreateIsolatedGravityNodeLinkList()
		{
			m_gravityNodesWithoutOutfallOrWetwell = new HmIDCollection(Finder.GravityNodesWithoutOutlet.ToArray());
			m_gravityLinksWithoutOutfallOrWetwell = new HmIDCollection(Finder.GravityLinksWithoutOutlet.ToArray());
		}

		private void CreatePressureNodesLinksWithoutReceivingGravityNodes()
		{
			m_pressureNodesWithoutReceivingGravityNodes = new HmIDCollection(Finder.PressureNodesWithoutReceiver.ToArray());
			m_pressurePipesWithoutReceivingGravityNodes = new HmIDCollection(Finder.PressurePipesWithoutReceiver.ToArray());
		}

		/// <summary>
		/// Collects the elements of each gravity subnetwork with more than one outfall or wet well,
		/// one id collection for each.
		/// </summary>
		private void ValidateGravitySubNetworkWithMoreThanOneOutfallOrWetWell()
		{
			if (Finder.GravityPartsWithSeveralOutlets.Count == 0)
				return;
			m_hasGravitySubNetworkWithMoreThanOneWetWellOrOutfall = true;
			m_gravitySubNetworkElementsWithMoreThanOneOutfallOrWetWellList = new ArrayList();
			foreach (List<int> ids in Finder.GravityPartsWithSeveralOutlets)
				m_gravitySubNetworkElementsWithMoreThanOneOutfallOrWetWellList.Add(new HmIDCollection(ids.ToArray()));
		}

		private void CreateDiversionLinksFromDownstreamToUpstreamList()
		{
			m_diversionLinkFromDownstreamToUpstream = new HmIDCollection(Finder.BackwardDiversionLinks.ToArray());
		}
	}
}
