// Stand-in for the MatriX XMPP SDK (Matrix.dll), which can't be had: roster items as the
// collaboration core (007) calls them.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Matrix.Xml;

namespace Matrix.Xmpp.Roster
{
    public enum Ask
    {
        None = -1,
        Subscribe = 0,
        Unsubscribe = 1
    }

    public enum Subscription
    {
        None = 0,
        To = 1,
        From = 2,
        Both = 3,
        Remove = 4
    }

    public class RosterItem : XmppXElement
    {
        public RosterItem() : base("jabber:iq:roster", "item")
        {
        }

        public Jid Jid
        {
            get { string jid = GetAttribute("jid"); return jid == null ? null : new Jid(jid); }
            set { SetAttribute("jid", value == null ? null : value.ToString()); }
        }

        public string Name
        {
            get { return GetAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        public bool Approved
        {
            get { return GetAttribute("approved") == "true"; }
            set { SetAttribute("approved", value ? "true" : null); }
        }

        public Ask Ask
        {
            get { return GetAttribute("ask") == null ? Ask.None : GetAttributeEnum<Ask>("ask"); }
            set { SetAttribute("ask", value == Ask.None ? null : value.ToString().ToLower()); }
        }

        public Subscription Subscription
        {
            get { return GetAttributeEnum<Subscription>("subscription"); }
            set { SetAttribute("subscription", value.ToString().ToLower()); }
        }

        public bool HasGroups
        {
            get { return Groups().Any(); }
        }

        public List<string> GetGroups()
        {
            return Groups().Select(g => g.Value).ToList();
        }

        public void AddGroup(string group)
        {
            Add(new XElement(base.Name.Namespace + "group", group));
        }

        private IEnumerable<XElement> Groups()
        {
            return Elements().Where(e => e.Name.LocalName == "group");
        }
    }

    public class RosterEventArgs : EventArgs
    {
        public RosterItem RosterItem { get; set; }

        public string Version { get; set; }
    }
}
