/*
 * Read-only result record for one subnetwork: node, edge and boundary-edge id collections, a color
 * index and an X/Y extent. The searches create it empty and then call CreateFromSubNetwork with a
 * native subnetwork. Before that the collections are null and the numbers are zero.
 */
using Syrofen.Support.Support;

namespace Syrofen.Network
{
	/// <summary>
	/// Summary description for HmiDisconnectedSubNetwork.
	/// </summary>
	public partial class HmiDisconnectedSubNetwork
	{
		// Initialization 
		public HmiDisconnectedSubNetwork()
		{
		}

		protected HmIDCollection m_subNetworkNodes;
		protected HmIDCollection m_subNetworkEdges;
		protected HmIDCollection m_subNetworkBoundaryEdges;
		protected int m_colorIndex;
		protected double m_minX;
		protected double m_maxX;
		protected double m_minY;
		protected double m_maxY;

		public HmIDCollection SubNetworkNodes
		{ get { return m_subNetworkNodes; }}

		public HmIDCollection SubNetworkEdges
		{ get { return m_subNetworkEdges; }}

		public HmIDCollection SubNetworkBoundaryEdges
		{ get { return m_subNetworkBoundaryEdges; }}

		public int ColorIndex
		{ get { return m_colorIndex; }}

		public double MinX
		{ get { return m_minX; }}

		public double MaxX
		{ get { return m_maxX; }}

		public double MinY
		{ get { return m_minY; }}

		public double MaxY
		{ get { return m_maxY; }}
	}
}
