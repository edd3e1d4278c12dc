// Stand-in for the maker's EC system layer (Bentley.ECSystem): the repository connection service that
// 041 opens and closes connections through; it opens the repository file at the location, as
// RepositoryConnection.Open does (a location that is no such file fails).
using Bentley.Collections;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem.Repository
{
    public static class RepositoryConnectionServiceFactory
    {
        private static readonly RepositoryConnectionService s_service = new RepositoryConnectionService();

        public static RepositoryConnectionService GetService()
        {
            return s_service;
        }
    }

    public class RepositoryConnectionService
    {
        public RepositoryConnection Open(ECSession session, string pluginId, string location, object connectionInfo, IExtendedParameters extendedParameters)
        {
            return RepositoryConnection.Open(session, pluginId, location);
        }

        public void Close(RepositoryConnection connection, IExtendedParameters extendedParameters)
        {
            connection.Close();
        }
    }
}
