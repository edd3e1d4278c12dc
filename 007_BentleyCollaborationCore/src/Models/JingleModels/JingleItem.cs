/*
 * Wraps a Jingle session element, the top level that holds the action, initiator, responder,
 * session id and one content item; it can only be created inside this assembly, either fresh or
 * around a received element.
 */
using System;

namespace Bentley.Collaboration.Core.Models.JingleModels
{
    public class JingleItem
    {
        /// <summary>
        /// Generates the session id up front; Sid exposes it read-only.
        /// </summary>
        internal JingleItem()
        {
            m_jingle = new Matrix.Xmpp.Jingle.Jingle();
            m_jingle.GenerateSid();
        }

        /// <summary>
        /// Keeps the wrapped element's existing session id; nothing is generated here.
        /// </summary>
        internal JingleItem(Matrix.Xmpp.Jingle.Jingle jingle)
        {
            m_jingle = jingle;
        }

        public Matrix.Xmpp.Jingle.ActionType Action
        {
            get { return m_jingle.Action; }
            set { m_jingle.Action = value; }
        }

        public JidItem Initiator
        {
            get { return new JidItem(m_jingle.Initiator); }
            set { m_jingle.Initiator = value.ToMatrix(); }
        }

        public JidItem Responder
        {
            get { return new JidItem(m_jingle.Responder); }
            set { m_jingle.Responder = value.ToMatrix(); }
        }

        public string Sid
        {
            get { return m_jingle.Sid; }
        }

        public ContentItem Content
        {
            get { return new ContentItem(m_jingle.Content); }
            set { m_jingle.Content = value.ToMatrix(); }
        }

        internal Matrix.Xmpp.Jingle.Jingle ToMatrix()
        {
            return m_jingle;
        }

        private Matrix.Xmpp.Jingle.Jingle m_jingle;
    }
}
