/*
 * Wraps a Jingle raw-UDP transport element with no settable fields; its only constructor is
 * internal, so outside code obtains one through a getter such as ContentItem.TransportRawUdp
 * rather than constructing it.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public class TransportRawUdpItem
    {
        internal TransportRawUdpItem(Matrix.Xmpp.Jingle.Transports.TransportRawUdp transportRawUdp)
        {
            m_transportRawUdp = transportRawUdp;
        }

        internal Matrix.Xmpp.Jingle.Transports.TransportRawUdp ToMatrix()
        {
            return m_transportRawUdp;
        }

        private Matrix.Xmpp.Jingle.Transports.TransportRawUdp m_transportRawUdp;
    }
}
