// Stand-in for the MatriX XMPP SDK (Matrix.dll), which can't be had: the client, its stanzas and
// the file transfer manager as the collaboration core (007) calls them. Nobody is ever signed in
// here and no server answers: an IQ handed to the client with a reply handler comes back at once
// as an error reply (not-authorized), and a file transfer ends in a FileTransferException.
using System;
using System.Collections.Generic;
using System.Linq;
using Matrix.Xml;

namespace Matrix.Xmpp.Client
{
    public abstract class Stanza : XmppXElement
    {
        protected Stanza(string tagName) : base("jabber:client", tagName)
        {
        }

        public string Id
        {
            get { return GetAttribute("id"); }
            set { SetAttribute("id", value); }
        }

        public Jid To
        {
            get { string to = GetAttribute("to"); return to == null ? null : new Jid(to); }
            set { SetAttribute("to", value == null ? null : value.ToString()); }
        }

        public Jid From
        {
            get { string from = GetAttribute("from"); return from == null ? null : new Jid(from); }
            set { SetAttribute("from", value == null ? null : value.ToString()); }
        }

        public Error Error
        {
            get { return Element<Error>(); }
            set { Replace(value); }
        }

        public void GenerateId()
        {
            Id = Guid.NewGuid().ToString("N");
        }
    }

    public class Iq : Stanza
    {
        public Iq() : base("iq")
        {
        }

        public IqType Type
        {
            get { return GetAttributeEnum<IqType>("type"); }
            set { SetAttribute("type", value.ToString().ToLower()); }
        }

        /// <summary>The first child element.</summary>
        public XmppXElement Query
        {
            get { return Elements().OfType<XmppXElement>().FirstOrDefault(); }
            set
            {
                var old = Query;
                if (old != null)
                    old.Remove();
                if (value != null)
                    AddFirst(value);
            }
        }
    }

    public class Message : Stanza
    {
        public Message() : base("message")
        {
        }

        public MessageType Type
        {
            get { return GetAttribute("type") == null ? MessageType.Normal : GetAttributeEnum<MessageType>("type"); }
            set { SetAttribute("type", value == MessageType.Normal ? null : value.ToString().ToLower()); }
        }

        public string Body
        {
            get { return GetTag("body"); }
            set { SetTag("body", value); }
        }

        public Delay Delay
        {
            get { return Element<Delay>(); }
            set { Replace(value); }
        }
    }

    /// <summary>Delayed delivery (XEP-0203): when a stored message was first sent.</summary>
    public class Delay : XmppXElement
    {
        public Delay() : base("urn:xmpp:delay", "delay")
        {
        }

        public DateTime Stamp
        {
            get { string stamp = GetAttribute("stamp"); return stamp == null ? DateTime.MinValue : System.Xml.XmlConvert.ToDateTime(stamp, System.Xml.XmlDateTimeSerializationMode.Local); }
            set { SetAttribute("stamp", System.Xml.XmlConvert.ToString(value, System.Xml.XmlDateTimeSerializationMode.Utc)); }
        }
    }

    public class Presence : Stanza
    {
        public Presence() : base("presence")
        {
        }

        public PresenceType Type
        {
            get { return GetAttribute("type") == null ? PresenceType.Available : GetAttributeEnum<PresenceType>("type"); }
            set { SetAttribute("type", value == PresenceType.Available ? null : value.ToString().ToLower()); }
        }

        public Show Show
        {
            get
            {
                switch (GetTag("show"))
                {
                    case "away": return Show.Away;
                    case "chat": return Show.Chat;
                    case "dnd": return Show.DoNotDisturb;
                    case "xa": return Show.ExtendedAway;
                    default: return Show.None;
                }
            }
            set
            {
                string[] names = { "away", "chat", "dnd", "xa" };
                if (value == Show.None)
                    Elements().Where(e => e.Name.LocalName == "show").ToList().ForEach(e => e.Remove());
                else
                    SetTag("show", names[(int)value]);
            }
        }

        public string Status
        {
            get { return GetTag("status"); }
            set { SetTag("status", value); }
        }

        public int Priority
        {
            get { int priority; return int.TryParse(GetTag("priority"), out priority) ? priority : 0; }
            set { SetTag("priority", value.ToString()); }
        }
    }

    public class Error : XmppXElement
    {
        public Error() : base("jabber:client", "error")
        {
        }

        public Error(ErrorType type, ErrorCondition condition) : this()
        {
            Type = type;
            Condition = condition;
        }

        public ErrorType Type
        {
            get { return GetAttributeEnum<ErrorType>("type"); }
            set { SetAttribute("type", value.ToString().ToLower()); }
        }

        public ErrorCondition Condition
        {
            get { string condition = GetAttribute("condition"); return condition == null ? ErrorCondition.UndefinedCondition : GetAttributeEnum<ErrorCondition>("condition"); }
            set { SetAttribute("condition", value.ToString()); }
        }

        public string Text
        {
            get { return GetTag("text"); }
            set { SetTag("text", value); }
        }
    }

    public class IqEventArgs : EventArgs
    {
        public IqEventArgs()
        {
        }

        public IqEventArgs(Iq iq)
        {
            Iq = iq;
        }

        public Iq Iq { get; set; }

        public bool Handled { get; set; }
    }

    public class MessageEventArgs : EventArgs
    {
        public Message Message { get; set; }
    }

    public class PresenceEventArgs : EventArgs
    {
        public Presence Presence { get; set; }
    }

    /// <summary>Matches IQ replies to the requests that were sent with a handler.</summary>
    public class IqFilter
    {
        private readonly XmppClient m_client;

        internal IqFilter(XmppClient client)
        {
            m_client = client;
        }

        /// <summary>Sends the request and calls the handler with its reply. Nobody is signed in
        /// here, so the reply is the client's own error answer: not-authorized.</summary>
        public void SendIq(Iq iq, EventHandler<IqEventArgs> handler)
        {
            Iq reply = m_client.SendIqNotSignedIn(iq);
            if (handler != null)
                handler(m_client, new IqEventArgs(reply));
        }
    }

    /// <summary>The XMPP client. Nobody is ever signed in: the stream is never active.</summary>
    public class XmppClient
    {
        public XmppClient()
        {
            IqFilter = new IqFilter(this);
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public string XmppDomain { get; set; }

        public string Resource { get; set; }

        public bool StreamActive
        {
            get { return false; }
        }

        public IqFilter IqFilter { get; private set; }

        public event EventHandler<IqEventArgs> OnIq;

        /// <summary>Raised when the stream can't be opened or fails.</summary>
        public event EventHandler<ExceptionEventArgs> OnError;

        /// <summary>Seconds between keep-alive pings on an open stream.</summary>
        public int KeepAliveInterval { get; set; }

        /// <summary>Opens the stream to XmppDomain and signs in. No collaboration server answers
        /// here and nobody is signed in: the client reports the error and never binds.</summary>
        public void Open()
        {
            var handler = OnError;
            if (handler != null)
                handler(this, new ExceptionEventArgs(new InvalidOperationException(
                    "Not signed in: no collaboration server answers at '" + XmppDomain + "' for '" + Username + "'.")));
        }

        /// <summary>Closes the stream; none is ever open here.</summary>
        public void Close()
        {
        }

        /// <summary>Nothing goes out without a stream; a stanza sent here is refused.</summary>
        public void Send(XmppXElement element)
        {
            throw new InvalidOperationException("Not signed in: the XMPP stream is not active.");
        }

        internal Iq SendIqNotSignedIn(Iq request)
        {
            var reply = new Iq();
            reply.Id = request.Id;
            reply.Type = IqType.Error;
            reply.From = request.To;
            reply.Query = new Error(ErrorType.Auth, ErrorCondition.NotAuthorized) { Text = "Nobody is signed in." };
            return reply;
        }
    }

    public enum Direction
    {
        Incoming,
        Outgoing
    }

    public class FileTransferEventArgs : EventArgs
    {
        public bool Accept { get; set; }

        public long BytesTransmitted { get; set; }

        public string Description { get; set; }

        public string Directory { get; set; }

        public string Filename { get; set; }

        public long FileSize { get; set; }

        public Jid Jid { get; set; }

        public string Sid { get; set; }

        public Direction Direction { get; set; }
    }

    public class FileTransferException : Exception
    {
        public FileTransferException(string sid, string message) : base(message)
        {
            Sid = sid;
        }

        public string Sid { get; set; }
    }

    /// <summary>Sends and receives files over the client. Without an active stream no offer can
    /// go out: Send returns a session id and reports a FileTransferException for it.</summary>
    public class FileTransferManager
    {
        private readonly List<string> m_sessions = new List<string>();

        public XmppClient XmppClient { get; set; }

        public bool Blocking { get; set; }

        public event EventHandler<FileTransferEventArgs> OnFile;
        public event EventHandler<ExceptionEventArgs> OnError;
        public event EventHandler<FileTransferEventArgs> OnStart;
        public event EventHandler<FileTransferEventArgs> OnProgress;
        public event EventHandler<FileTransferEventArgs> OnAbort;
        public event EventHandler<FileTransferEventArgs> OnEnd;

        public string Send(Jid to, string filename, string description)
        {
            if (!System.IO.File.Exists(filename))
                throw new System.IO.FileNotFoundException("File to send not found.", filename);
            string sid = Guid.NewGuid().ToString("N");
            if (XmppClient == null || !XmppClient.StreamActive)
            {
                var handler = OnError;
                if (handler != null)
                    handler(this, new ExceptionEventArgs(new FileTransferException(sid, "Not signed in: the file offer could not be sent.")));
                return sid;
            }
            m_sessions.Add(sid);
            return sid;
        }

        public void Abort(string sid)
        {
            if (m_sessions.Remove(sid))
            {
                var handler = OnAbort;
                if (handler != null)
                    handler(this, new FileTransferEventArgs { Sid = sid, Direction = Direction.Outgoing });
            }
        }

        public void AcceptFile(FileTransferEventArgs e)
        {
            throw new InvalidOperationException("Not signed in: no file offer to accept.");
        }

        public void DenyFile(FileTransferEventArgs e)
        {
            throw new InvalidOperationException("Not signed in: no file offer to deny.");
        }
    }
}
