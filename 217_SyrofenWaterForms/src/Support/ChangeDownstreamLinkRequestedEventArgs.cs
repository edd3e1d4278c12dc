/*
 * Carries the ID and type number of a node for handlers of a request to change a downstream link;
 * both are set once at construction and only exposed for reading.
 */
namespace Syrofen.Water.Forms.Support
{
    public class ChangeDownstreamLinkRequestedEventArgs
    {
        private int m_directedNodeID;
        private int m_directedNodeType;

        public ChangeDownstreamLinkRequestedEventArgs(
            int directedNodeID,
            int directedNodeType)
        {
            m_directedNodeID = directedNodeID;
            m_directedNodeType = directedNodeType;
        }

        public int DirectedNodeID
        {
            get { return m_directedNodeID; }
        }

        public int DirectedNodeType
        {
            get { return m_directedNodeType; }
        }
    }
}
