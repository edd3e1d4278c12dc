/*
 * Wraps a Jingle ICE-UDP transport element holding the ICE username fragment and password plus
 * candidates added one at a time; ContentItem.TransportIceUdp stores it through ToMatrix.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public class TransportIceUdpItem
    {
        public TransportIceUdpItem()
        {
            m_transportIceUdp = new Matrix.Xmpp.Jingle.Transports.TransportIceUdp();
        }

        internal TransportIceUdpItem(Matrix.Xmpp.Jingle.Transports.TransportIceUdp transportIceUdp)
        {
            m_transportIceUdp = transportIceUdp;
        }

        /// <summary>
        /// Pwd and Ufrag are the ICE credentials the peer uses to check connectivity on the offered
        /// candidates.
        /// </summary>
        public string Pwd
        {
            get { return m_transportIceUdp.Pwd; }
            set { m_transportIceUdp.Pwd = value; }
        }

        public string Ufrag
        {
            get { return m_transportIceUdp.Ufrag; }
            set { m_transportIceUdp.Ufrag = value; }
        }

        internal Matrix.Xmpp.Jingle.Transports.TransportIceUdp ToMatrix()
        {
            return m_transportIceUdp;
        }

        /// <summary>
        /// Appends the candidate's underlying element; a null item throws.
        /// </summary>
        public void AddCandidate(CandidateIceUdpItem candidateIceUdpItem)
        {
            m_transportIceUdp.AddCandidate(candidateIceUdpItem.ToMatrix());
        }

        private Matrix.Xmpp.Jingle.Transports.TransportIceUdp m_transportIceUdp;
    }
}
