// Stand-in for the MatriX XMPP SDK (Matrix.dll), which can't be had: service discovery as the
// collaboration core (007) calls it. Nobody is signed in, so a query comes back as the client's
// not-authorized error reply; the features added here are answered from.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Matrix.Xml;
using Matrix.Xmpp.Client;

namespace Matrix.Xmpp.Disco
{
    public class Feature : XmppXElement
    {
        public Feature() : base("http://jabber.org/protocol/disco#info", "feature")
        {
        }

        public string Var
        {
            get { return GetAttribute("var"); }
            set { SetAttribute("var", value); }
        }
    }

    public class Info : XmppXElement
    {
        public Info() : base("http://jabber.org/protocol/disco#info", "query")
        {
        }

        public bool HasFeature(string var)
        {
            return Elements().OfType<Feature>().Any(f => f.Var == var);
        }

        public void AddFeature(Feature feature)
        {
            Add(feature);
        }
    }

    public class Item : XmppXElement
    {
        public Item() : base("http://jabber.org/protocol/disco#items", "item")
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

        public string Node
        {
            get { return GetAttribute("node"); }
            set { SetAttribute("node", value); }
        }
    }

    public class Items : XmppXElement
    {
        public Items() : base("http://jabber.org/protocol/disco#items", "query")
        {
        }

        public IEnumerable<Item> GetItems()
        {
            return Elements().OfType<Item>();
        }
    }

    public class DiscoIqEventArgs : IqEventArgs
    {
        public DiscoIqEventArgs(Iq iq, Info info) : base(iq)
        {
            Info = info;
        }

        public DiscoIqEventArgs(Iq iq, Items items) : base(iq)
        {
            Items = items;
        }

        public Info Info { get; private set; }

        public Items Items { get; private set; }
    }

    public class DiscoManager : IDisposable
    {
        private readonly XmppClient m_client;
        private readonly List<string> m_features = new List<string>();

        public DiscoManager(XmppClient client)
        {
            m_client = client;
        }

        /// <summary>
        /// MatriX answers incoming disco#info queries itself when this is set; here it is only
        /// stored, and nothing reads it or the features.
        /// </summary>
        public bool AutoReplyToDiscoInfo { get; set; }

        public void AddFeature(string feature)
        {
            if (!m_features.Contains(feature))
                m_features.Add(feature);
        }

        public Task<Iq> DiscoverInformationAsync(Jid to)
        {
            return Query(to, new Info());
        }

        public Task<Iq> DiscoverItemsAsync(Jid to)
        {
            return Query(to, new Items());
        }

        private Task<Iq> Query(Jid to, XmppXElement query)
        {
            var iq = new Iq { Type = IqType.Get, To = to };
            iq.GenerateId();
            iq.Query = query;
            var reply = new TaskCompletionSource<Iq>();
            // MatriX sends the query and completes the task when the reply arrives; here SendIq
            // calls back at once with a not-authorized error Iq, so the task returned is already
            // complete.
            m_client.IqFilter.SendIq(iq, (sender, e) => reply.TrySetResult(e.Iq));
            return reply.Task;
        }

        public void Dispose()
        {
            m_features.Clear();
        }
    }
}
