/*
 * Wraps one RTP payload-type element that describes a codec offered in a DescriptionItem; each
 * property reads and writes the wrapped element directly, and ToMatrix hands it to
 * DescriptionItem.AddPayloadItem.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public class PayloadItem
    {
        public PayloadItem()
        {
            m_payloadType = new Matrix.Xmpp.Jingle.Apps.Rtp.PayloadType();
        }

        internal PayloadItem(Matrix.Xmpp.Jingle.Apps.Rtp.PayloadType payloadType)
        {
            m_payloadType = payloadType;
        }

        /// <summary>
        /// Clock rate of the codec in hertz, e.g. 8000 for an 8 kHz audio codec.
        /// </summary>
        public int Clockrate
        {
            get { return m_payloadType.Clockrate; }
            set { m_payloadType.Clockrate = value; }
        }

        public int Id
        {
            get { return m_payloadType.Id; }
            set { m_payloadType.Id = value; }
        }

        public int MaxPTime
        {
            get { return m_payloadType.MaxPTime; }
            set { m_payloadType.MaxPTime = value; }
        }

        public string Name
        {
            get { return m_payloadType.Name; }
            set { m_payloadType.Name = value; }
        }

        /// <summary>
        /// Packet time in milliseconds, with MaxPTime as the upper bound, e.g. 20 ms of media per
        /// packet.
        /// </summary>
        public int PTime
        {
            get { return m_payloadType.PTime; }
            set { m_payloadType.PTime = value; }
        }

        internal Matrix.Xmpp.Jingle.Apps.Rtp.PayloadType ToMatrix()
        {
            return m_payloadType;
        }

        private Matrix.Xmpp.Jingle.Apps.Rtp.PayloadType m_payloadType;
    }
}
