/*
 * Defines a custom XMPP element for IceLink messages: the item type and media type live in
 * lowercase attributes and the JSON payload in a json child tag, and IceLinkItem forwards its
 * properties to it.
 */
using System;

namespace Bentley.Collaboration.Core.Models
{
    public class IceLink : Matrix.Xml.XmppXElement
    {
        public IceLink() : base("bentley:IceLink", "IceLink")
        {
        }

        public IceLink(IceLinkItemType type, IceLinkMediaType mediaType) : base("bentley:IceLink", "IceLink")
        {
            Type = type;
            MediaType = mediaType;
        }

        #region Public Properties

        public IceLinkItemType Type
        {
            get { return GetAttributeEnum<IceLinkItemType>("type"); }
            // Writes the enum name lowercased, e.g. a member named Offer becomes offer; MediaType
            // does the same.
            set { SetAttribute("type", value.ToString().ToLower()); }
        }

        public IceLinkMediaType MediaType
        {
            get { return GetAttributeEnum<IceLinkMediaType>("mediatype"); }
            set { SetAttribute("mediatype", value.ToString().ToLower()); }
        }

        public string Json
        {
            get { return GetTag("json"); }
            set { SetTag("json", value); }
        }

        #endregion
    }
}
