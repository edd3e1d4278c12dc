/*
 * Wraps a Jingle content element and exposes its fields, returning the description and transports
 * as this module's own wrapper types; ToMatrix hands the raw element back so JingleItem.Content
 * can store it.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public class ContentItem
    {
        public ContentItem()
        {
            m_content = new Matrix.Xmpp.Jingle.Content();
        }

        internal ContentItem(Matrix.Xmpp.Jingle.Content content)
        {
            m_content = content;
        }

        public Matrix.Xmpp.Jingle.CreatorType Creator
        {
            get { return m_content.Creator; }
            set { m_content.Creator = value; }
        }

        /// <summary>
        /// Each get builds a new DescriptionItem around whatever element the library returns, with
        /// no copy made here, so two reads give different wrapper objects; setting null throws
        /// because ToMatrix is called on the value.
        /// </summary>
        public DescriptionItem Description
        {
            get { return new DescriptionItem(m_content.Description); }
            set { m_content.Description = value.ToMatrix(); }
        }

        public Matrix.Xmpp.Jingle.DispositionType Disposition
        {
            get { return m_content.Disposition; }
            set { m_content.Disposition = value; }
        }

        public string Name
        {
            get { return m_content.Name; }
            set { m_content.Name = value; }
        }

        public Matrix.Xmpp.Jingle.SendersType Senders
        {
            get { return m_content.Senders; }
            set { m_content.Senders = value; }
        }

        /// <summary>
        /// Same pattern as Description: a fresh wrapper on every read, and set needs a non-null
        /// item.
        /// </summary>
        public TransportIceUdpItem TransportIceUdp
        {
            get { return new TransportIceUdpItem(m_content.TransportIceUdp); }
            set { m_content.TransportIceUdp = value.ToMatrix(); }
        }

        public TransportRawUdpItem TransportRawUdp
        {
            get { return new TransportRawUdpItem(m_content.TransportRawUdp); }
            set { m_content.TransportRawUdp = value.ToMatrix(); }
        }

        internal Matrix.Xmpp.Jingle.Content ToMatrix()
        {
            return m_content;
        }

        private Matrix.Xmpp.Jingle.Content m_content;
    }
}
