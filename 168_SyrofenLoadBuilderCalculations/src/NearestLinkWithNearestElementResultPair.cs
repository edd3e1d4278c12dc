/*
 * Pairs a node ID with the ID of the element it is tied to; the customer-meter engine stores a
 * pipe or demand node ID here.
 */
namespace Syrofen.LoadBuilder.Calculations
{
	public class NearestLinkWithNearestElementResultPair
	{
		private int m_nodeID;
		private object m_nearestElementID;
		public NearestLinkWithNearestElementResultPair(int nodeID, object nearestElementID)
		{
			m_nodeID = nodeID;
			m_nearestElementID = nearestElementID;
		}

		public int NodeID
		{
			get { return m_nodeID; }
		}

		public object NearestElementID
		{
			get { return m_nearestElementID; }
		}
	}
}
