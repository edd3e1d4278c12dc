/*
 * Defines a custom XMPP element for whiteboard messages: the item type goes in a lowercase type
 * attribute and the payload in a data child tag, and WhiteboardItem wraps it.
 */
using System;

namespace Bentley.Collaboration.Core.Models
{
    public class Whiteboard : Matrix.Xml.XmppXElement
    {
        public Whiteboard() : base("bentley:Whiteboard", "Whiteboard")
        {
        }

        public Whiteboard(WhiteboardItemType type):base("bentley:Whiteboard", "Whiteboard")
        {
            Type = type;
        }

        #region Public Properties

        public WhiteboardItemType Type
        {
            get { return GetAttributeEnum<WhiteboardItemType>("type"); }
            // Writes the enum name lowercased, as IceLink does.
            set { SetAttribute("type", value.ToString().ToLower()); }
        }

        public string Data
        {
            get { return GetTag("data"); }
            set { SetTag("data", value); }
        }

        #endregion
    }
}
