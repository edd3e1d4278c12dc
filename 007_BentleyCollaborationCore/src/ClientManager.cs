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
    }
}
