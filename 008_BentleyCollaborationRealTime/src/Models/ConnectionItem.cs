/*
 * Pairs an IceLink connection with its media type, exposing the Id and the live state while
 * keeping the connection itself internal.
 */
using FM.IceLink;

namespace Bentley.Collaboration.RealTime.Models
{
    public class ConnectionItem
    {
        private Connection m_connection;

        internal ConnectionItem(Connection connection, MediaType mediaType)
        {
            m_connection = connection;
            MediaType = mediaType;
        }
        public string Id
        {
            get
            {
                return m_connection.Id;
            }
        }
        public ConnectionStateItem State
        {
            get
            {
                // The state is read on each get. The cast maps by number, so ConnectionStateItem
                // must match the IceLink state values.
                return (ConnectionStateItem)m_connection.State;
            }
        }
        public MediaType MediaType { get; set; }
        internal Connection ToIcelink()
        {
            return m_connection;
        }
    }
}
