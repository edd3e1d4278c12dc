using System;
using Bentley.Collaboration.Core.EventModels;
using Bentley.Collaboration.Core.Models;
using Matrix.Xml;
using Matrix.Xmpp.Client;

namespace Bentley.Collaboration.Core
{
    /// <summary>
    /// Holds the XMPP client of one signed-in user that every provider is built on (its callers
    /// use the constructor and Client).
    /// </summary>
    public class ClientManager
    {
        public ClientManager(string userName, string password, string server, string resource, bool autoConnect)
        {
            Client = new XmppClient();
            Client.Username = userName;
            Client.Password = password;
            Client.XmppDomain = server;
            Client.Resource = resource;
            // autoConnect: the client is signed in only by a caller's Connect (the panel's, in 009).
            Client.OnError += (sender, e) =>
            {
                if (OnErrorEvent != null)
                    OnErrorEvent(this, new ExceptionItemEventArgs(e));
            };
        }

        public XmppClient Client { get; private set; }

        // The session events the panel (009's ExpertAdvisorControl) listens to. The XMPP stand-in
        // never binds a session, so only OnErrorEvent has a source here.
        public event EventHandler<JidItemEventArgs> OnBindEvent;
        public event EventHandler<IqItemEventArgs> OnBindErrorEvent;
        public event EventHandler<string> OnSendXmlEvent;
        public event EventHandler<string> OnReceiveXmlEvent;
        public event EventHandler<ExceptionItemEventArgs> OnErrorEvent;
        public event EventHandler<StreamErrorItemEventArgs> OnStreamErrorEvent;
        public event EventHandler OnRosterStartEvent;
        public event EventHandler<ContactItemEventArgs> OnRosterItemEvent;
        public event EventHandler OnRosterEndEvent;
        public event EventHandler<PresenceItemEventArgs> OnPresenceEvent;
        public event EventHandler<MessageItemEventArgs> OnMessageEvent;

        /// <summary>Opens the stream and signs the user in; the result comes back as the bind
        /// event or an error event.</summary>
        public void Connect()
        {
            Client.Open();
        }

        /// <summary>Closes the stream.</summary>
        public void Disconnect()
        {
            Client.Close();
        }

        /// <summary>Sets the seconds between keep-alive pings.</summary>
        public void SetKeepAliveInterval(int seconds)
        {
            Client.KeepAliveInterval = seconds;
        }

        /// <summary>Asks the server for the user's roster (jabber:iq:roster).</summary>
        public void RequestRoster()
        {
            var iq = new Iq();
            iq.GenerateId();
            iq.Type = Matrix.Xmpp.IqType.Get;
            iq.Query = new XmppXElement("jabber:iq:roster", "query");
            Client.Send(iq);
        }

        /// <summary>Announces that the user is unavailable.</summary>
        public void SendPresenceUnavailable()
        {
            var presence = new Presence();
            presence.Type = Matrix.Xmpp.PresenceType.Unavailable;
            Client.Send(presence);
        }

        /// <summary>Announces the user's presence with the given show.</summary>
        public void SendPresence(ShowType show)
        {
            var presence = new Presence();
            presence.Show = (Matrix.Xmpp.Show)show;
            Client.Send(presence);
        }

        /// <summary>Sends a chat message.</summary>
        public void SendMessage(MessageItem message)
        {
            Client.Send(message.ToMatrix());
        }

        /// <summary>Sends a transcript entry to the server as a message to its subject that
        /// carries a transcript element with the entry's type and text.</summary>
        public void SendTranscript(TranscriptItem transcriptItem)
        {
            var message = new Message();
            message.To = transcriptItem.Subject.ToMatrix();
            var transcript = new XmppXElement("jabber:iq:transcript", "transcript");
            transcript.SetAttribute("type", transcriptItem.Type.ToString());
            transcript.Value = transcriptItem.AppendedText ?? string.Empty;
            message.Add(transcript);
            Client.Send(message);
        }
    }
}
