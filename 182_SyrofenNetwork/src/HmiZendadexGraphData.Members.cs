using Syrofen.Support.Support;
using Syrofen.Network.Native;

namespace Syrofen.Network
{
	public partial class HmiZendadexGravitySubNetwork
	{
		/// <summary>
		/// Copies the nodes, links and outfalls of a native gravity subnetwork.
		/// </summary>
		unsafe internal void CreateSubNetworkElementList(CZendadexGravitySubNetwork *subNetwork, CHmiUnmanagedNetwork network)
		{
			ZendadexSubNetwork source = subNetwork->Target;
			m_subNetworkNodes.AddRange(source.Nodes.ToArray());
			m_subNetworkEdges.AddRange(source.Edges.ToArray());
			OutfallNodeList.AddRange(source.Outlets.ToArray());
		}
	}

	public partial class HmiZendadexPressureSubNetwork
	{
		/// <summary>
		/// Copies the nodes and pipes of a native pressure subnetwork and the gravity nodes at its
		/// ends.
		/// </summary>
		unsafe internal void CreateSubNetworkElementList(CZendadexPressureSubNetwork *subNetwork, CHmiUnmanagedNetwork network)
		{
			ZendadexSubNetwork source = subNetwork->Target;
			m_subNetworkNodes.AddRange(source.Nodes.ToArray());
			m_subNetworkEdges.AddRange(source.Edges.ToArray());
			m_connectedGravityNodes.AddRange(source.Outlets.ToArray());
		}
	}

	public partial class HmiZendadexSubNetworkGraphLinkData
	{
		unsafe internal void CreateSubNetworkGraphLinkData(CZendadexSubNetworkGraphLinkData *linkData)
		{
			ZendadexSubNetworkLink source = linkData->Target;
			m_linkType = (HmiZendadexSubNetworkLinkTypes)source.LinkType;
			m_pressureToGravityReceivingNode = source.ReceivingNodeId;
			m_gravityToPressureWetWellId = source.WetWellId;
			m_diversionLinks = new HmIDCollection(source.DiversionLinks.ToArray());
		}
	}
}
