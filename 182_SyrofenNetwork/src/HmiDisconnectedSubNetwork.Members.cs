using Syrofen.Support.Support;
using Syrofen.Network.Native;

namespace Syrofen.Network
{
	public partial class HmiDisconnectedSubNetwork
	{
		/// <summary>
		/// Copies the ids, color index and bounding box of a native subnetwork.
		/// </summary>
		unsafe internal void CreateFromSubNetwork(CDisconnectedSubNetwork *subNetwork)
		{
			SubNetworkPart part = subNetwork->Target;
			m_subNetworkNodes = new HmIDCollection(part.Nodes.ToArray());
			m_subNetworkEdges = new HmIDCollection(part.Edges.ToArray());
			m_subNetworkBoundaryEdges = new HmIDCollection(part.BoundaryEdges.ToArray());
			m_colorIndex = part.ColorIndex;
			m_minX = part.MinX;
			m_maxX = part.MaxX;
			m_minY = part.MinY;
			m_maxY = part.MaxY;
		}
	}
}
