/*
 * Wraps a Jingle RTP description element, exposing media type and SSRC and collecting codec
 * payloads through AddPayloadItem; ContentItem.Description reads it and writes it back through
 * ToMatrix.
 */
namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public class DescriptionItem
    {
        public DescriptionItem()
        {
            m_description = new Matrix.Xmpp.Jingle.Apps.Rtp.Description();
        }

        internal DescriptionItem(Matrix.Xmpp.Jingle.Apps.Rtp.Description description)
        {
            m_description = description;
        }

        public Matrix.Xmpp.Jingle.Apps.Rtp.MediaType Media
        {
            get { return m_description.Media; }
            set { m_description.Media = value; }
        }

        public string Ssrc
        {
            get { return m_description.Ssrc; }
            set { m_description.Ssrc = value; }
        }

        internal Matrix.Xmpp.Jingle.Apps.Rtp.Description ToMatrix()
        {
            return m_description;
        }

        /// <summary>
        /// Passes the payload's underlying element to AddPayloadType; a null payloadItem throws
        /// before anything is added.
        /// </summary>
        public void AddPayloadItem(PayloadItem payloadItem)
        {
            m_description.AddPayloadType(payloadItem.ToMatrix());
        }

        private Matrix.Xmpp.Jingle.Apps.Rtp.Description m_description;
    }
}
