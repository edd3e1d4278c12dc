using Bentley.Collaboration.Core.Models;
using Matrix.Xml;
using Matrix.Xmpp.Client;

namespace Bentley.Collaboration.Core
{
    /// <summary>
    /// Holds the XMPP client of one signed-in user that every provider is built on (written here
    /// because no part declares it; its callers give the constructor and Client).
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
            // autoConnect: the client is signed in only by a caller's Connect, which no caller
            // in this part makes.
        }

        public XmppClient Client { get; private set; }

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
