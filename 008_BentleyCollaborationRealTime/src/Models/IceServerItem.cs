/*
 * Builds an IceLink ICE server from a URL, with an optional username and password for servers that
 * need credentials.
 */
using FM.IceLink;

namespace Bentley.Collaboration.RealTime.Models
{
    public class IceServerItem
    {
		private IceServer m_IceServer;
		public IceServerItem(string url)
		{
			m_IceServer = new IceServer(url);
		}
		public IceServerItem(string url, string username, string password)
		{
			m_IceServer = new IceServer(url, username, password);
		}

		public IceServer ToIceLink()
		{
			return m_IceServer;
		}
	}
}
