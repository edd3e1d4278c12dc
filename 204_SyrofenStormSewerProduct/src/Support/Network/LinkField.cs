using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.Support.Network
{
	/// <summary>
	/// The element types whose "HMIActiveTopologyIsActive" flags the trace
	/// (SubnetworksViewerFormModel.RunTrace) reads (in the active topology alternative) and hands
	/// to DFSWithoutGraph as its node, directed-node and link activity maps.
	/// </summary>
	public enum LinkField
	{
		/// <summary>Links: DFSWithoutGraph's isLinkActiveMap.</summary>
		Inservice = DomainElementType.BaseLinkElementManager,
		/// <summary>Nodes: DFSWithoutGraph's isNodeActiveMap.</summary>
		InitialStatus = DomainElementType.BaseNodeElementManager,
		/// <summary>Directed nodes: DFSWithoutGraph's isDirectedNodeActiveMap.</summary>
		Inclusion = DomainElementType.BaseDirectedNodeElementManager
	}
}
