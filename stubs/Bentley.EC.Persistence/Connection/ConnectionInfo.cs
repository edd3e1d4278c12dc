// Stand-in for the maker's connection options: how a connection string is to be treated when a
// repository is opened.
namespace Bentley.EC.Persistence.Connection
{
    public enum ConnectionStringOption
    {
        Reuse
    }

    public class ConnectionInfo
    {
        public ConnectionInfo(ConnectionStringOption option)
        {
            Option = option;
        }

        public ConnectionStringOption Option { get; private set; }
    }
}
