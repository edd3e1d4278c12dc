/*
 * Wraps an IceLink element so callers set type, media type and JSON without touching XML; every
 * property reads and writes straight through to the one wrapped element.
 */
using System;

namespace Bentley.Collaboration.Core.Models
{
    public class IceLinkItem
    {
        private IceLink m_iceLink;

        /// <summary>
        /// Wraps an existing element, such as one already parsed, without copying it.
        /// </summary>
        internal IceLinkItem(IceLink iceLink)
        {
            m_iceLink = iceLink;
        }

        public IceLinkItem()
        {
            m_iceLink = new IceLink();
        }

        public IceLinkItemType Type
        {
            get { return m_iceLink.Type; }
            set { m_iceLink.Type = value; }
        }

        public IceLinkMediaType MediaType
        {
            get { return m_iceLink.MediaType; }
            set { m_iceLink.MediaType = value; }
        }

        public string Json
        {
            get { return m_iceLink.Json; }
            set { m_iceLink.Json = value; }
        }
    }
}
