// Stand-in for the MatriX XMPP SDK (Matrix.dll), which can't be had: the Jingle session elements
// (XEP-0166, RTP description, ICE-UDP and raw UDP transports) as the collaboration core (007)
// calls them.
using System;
using System.Net;
using Matrix.Xml;

namespace Matrix.Xmpp.Jingle
{
    public enum ActionType
    {
        ContentAccept = 0, ContentAdd = 1, ContentModify = 2, ContentReject = 3, ContentRemove = 4,
        DescriptionInfo = 5, SecurityInfo = 6, SessionAccept = 7, SessionInfo = 8, SessionInitiate = 9,
        SessionTerminate = 10, TransportAccept = 11, TransportInfo = 12, TransportReject = 13, TransportReplace = 14
    }

    public enum CreatorType
    {
        Initiator = 0,
        Responder = 1
    }

    public enum SendersType
    {
        Both = 0,
        Initiator = 1,
        None = 2,
        Responder = 3
    }

    public enum DispositionType
    {
        Inline = 0, Attachment = 1, FormData = 2, Signal = 3, Alert = 4, Icon = 5, Render = 6,
        RecipientListHistory = 7, Session = 8, SignedReceiptProtocol = 9, SignedReceiptMicalg = 10,
        Aib = 11, EarlySession = 12, RecipientList = 13, Notification = 14, ByReference = 15, InfoPackage = 16
    }

    internal static class Names
    {
        /// <summary>SessionInitiate as session-initiate, the wire form of Jingle's names.</summary>
        public static string Dashed<T>(T value)
        {
            string name = value.ToString();
            var text = new System.Text.StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]))
                    text.Append('-');
                text.Append(char.ToLower(name[i]));
            }
            return text.ToString();
        }

        public static T Parse<T>(string value) where T : struct
        {
            foreach (T member in Enum.GetValues(typeof(T)))
                if (Dashed(member) == value)
                    return member;
            return default(T);
        }
    }

    public class Jingle : XmppXElement
    {
        public Jingle() : base("urn:xmpp:jingle:1", "jingle")
        {
        }

        public void GenerateSid()
        {
            SetAttribute("sid", Guid.NewGuid().ToString("N"));
        }

        public string Sid
        {
            get { return GetAttribute("sid"); }
        }

        public ActionType Action
        {
            get { return Names.Parse<ActionType>(GetAttribute("action")); }
            set { SetAttribute("action", Names.Dashed(value)); }
        }

        public Jid Initiator
        {
            get { string jid = GetAttribute("initiator"); return jid == null ? null : new Jid(jid); }
            set { SetAttribute("initiator", value == null ? null : value.ToString()); }
        }

        public Jid Responder
        {
            get { string jid = GetAttribute("responder"); return jid == null ? null : new Jid(jid); }
            set { SetAttribute("responder", value == null ? null : value.ToString()); }
        }

        public Content Content
        {
            get { return Element<Content>(); }
            set { Replace(value); }
        }
    }

    public class Content : XmppXElement
    {
        public Content() : base("urn:xmpp:jingle:1", "content")
        {
        }

        public CreatorType Creator
        {
            get { return Names.Parse<CreatorType>(GetAttribute("creator")); }
            set { SetAttribute("creator", Names.Dashed(value)); }
        }

        public DispositionType Disposition
        {
            get { return Names.Parse<DispositionType>(GetAttribute("disposition")); }
            set { SetAttribute("disposition", Names.Dashed(value)); }
        }

        public SendersType Senders
        {
            get { return Names.Parse<SendersType>(GetAttribute("senders")); }
            set { SetAttribute("senders", Names.Dashed(value)); }
        }

        public string Name
        {
            get { return GetAttribute("name"); }
            set { SetAttribute("name", value); }
        }

        public Apps.Rtp.Description Description
        {
            get { return Element<Apps.Rtp.Description>(); }
            set { Replace(value); }
        }

        public Transports.TransportIceUdp TransportIceUdp
        {
            get { return Element<Transports.TransportIceUdp>(); }
            set { Replace(value); }
        }

        public Transports.TransportRawUdp TransportRawUdp
        {
            get { return Element<Transports.TransportRawUdp>(); }
            set { Replace(value); }
        }
    }
}

namespace Matrix.Xmpp.Jingle.Apps.Rtp
{
    public enum MediaType
    {
        Application = 0, Audio = 1, Example = 2, Image = 3, Message = 4, Model = 5, Multipart = 6, Text = 7, Video = 8
    }

    public class PayloadType : XmppXElement
    {
        public PayloadType() : base("urn:xmpp:jingle:apps:rtp:1", "payload-type")
        {
        }

        public int Id { get { return Int("id"); } set { SetAttribute("id", value.ToString()); } }

        public string Name { get { return GetAttribute("name"); } set { SetAttribute("name", value); } }

        public int Clockrate { get { return Int("clockrate"); } set { SetAttribute("clockrate", value.ToString()); } }

        public int PTime { get { return Int("ptime"); } set { SetAttribute("ptime", value.ToString()); } }

        public int MaxPTime { get { return Int("maxptime"); } set { SetAttribute("maxptime", value.ToString()); } }

        private int Int(string name)
        {
            int value;
            return int.TryParse(GetAttribute(name), out value) ? value : 0;
        }
    }

    public class Description : XmppXElement
    {
        public Description() : base("urn:xmpp:jingle:apps:rtp:1", "description")
        {
        }

        public MediaType Media
        {
            get { return GetAttributeEnum<MediaType>("media"); }
            set { SetAttribute("media", value.ToString().ToLower()); }
        }

        public string Ssrc
        {
            get { return GetAttribute("ssrc"); }
            set { SetAttribute("ssrc", value); }
        }

        public void AddPayloadType(PayloadType payloadType)
        {
            Add(payloadType);
        }
    }
}

namespace Matrix.Xmpp.Jingle.Transports
{
    public class TransportIceUdp : XmppXElement
    {
        public TransportIceUdp() : base("urn:xmpp:jingle:transports:ice-udp:1", "transport")
        {
        }

        public string Pwd { get { return GetAttribute("pwd"); } set { SetAttribute("pwd", value); } }

        public string Ufrag { get { return GetAttribute("ufrag"); } set { SetAttribute("ufrag", value); } }

        public void AddCandidate(Candidates.CandidateIceUdp candidate)
        {
            Add(candidate);
        }
    }

    public class TransportRawUdp : XmppXElement
    {
        public TransportRawUdp() : base("urn:xmpp:jingle:transports:raw-udp:1", "transport")
        {
        }
    }
}

namespace Matrix.Xmpp.Jingle.Candidates
{
    public enum CandidateType
    {
        Host = 0,
        Prflx = 1,
        Relay = 2,
        Srflx = 3
    }

    public enum ProtocolType
    {
        Udp = 0
    }

    public class CandidateRawUdp : XmppXElement
    {
        public CandidateRawUdp() : this("urn:xmpp:jingle:transports:raw-udp:1")
        {
        }

        protected CandidateRawUdp(string ns) : base(ns, "candidate")
        {
        }

        public void GenerateId()
        {
            Id = Guid.NewGuid().ToString("N");
        }

        public string Id { get { return GetAttribute("id"); } set { SetAttribute("id", value); } }

        public int Component { get { return Int("component"); } set { SetAttribute("component", value.ToString()); } }

        public int Generation { get { return Int("generation"); } set { SetAttribute("generation", value.ToString()); } }

        public int Port { get { return Int("port"); } set { SetAttribute("port", value.ToString()); } }

        public IPAddress IPAddress
        {
            get { string ip = GetAttribute("ip"); return ip == null ? null : IPAddress.Parse(ip); }
            set { SetAttribute("ip", value == null ? null : value.ToString()); }
        }

        public CandidateType Type
        {
            get { return GetAttributeEnum<CandidateType>("type"); }
            set { SetAttribute("type", value.ToString().ToLower()); }
        }

        protected int Int(string name)
        {
            int value;
            return int.TryParse(GetAttribute(name), out value) ? value : 0;
        }
    }

    public class CandidateIceUdp : CandidateRawUdp
    {
        public CandidateIceUdp() : base("urn:xmpp:jingle:transports:ice-udp:1")
        {
        }

        public int Foundation { get { return Int("foundation"); } set { SetAttribute("foundation", value.ToString()); } }

        public int Network { get { return Int("network"); } set { SetAttribute("network", value.ToString()); } }

        public int Priority { get { return Int("priority"); } set { SetAttribute("priority", value.ToString()); } }

        public int RelatedPort { get { return Int("rel-port"); } set { SetAttribute("rel-port", value.ToString()); } }

        public IPAddress RelatedIPAddress
        {
            get { string ip = GetAttribute("rel-addr"); return ip == null ? null : IPAddress.Parse(ip); }
            set { SetAttribute("rel-addr", value == null ? null : value.ToString()); }
        }

        public ProtocolType Protocol
        {
            get { return GetAttributeEnum<ProtocolType>("protocol"); }
            set { SetAttribute("protocol", value.ToString().ToLower()); }
        }
    }
}
