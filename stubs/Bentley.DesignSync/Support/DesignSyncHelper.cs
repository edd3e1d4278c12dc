// Stand-in for the maker's Design Sync helpers: opening and closing repository files, importing
// schemas into them and querying their instances.
using System.Collections.Generic;
using System.Linq;
using Bentley.EC.Persistence.Connection;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.DesignSync.Support
{
    public static class DesignSyncHelper
    {
        /// <summary>
        /// Opens the repository file through the plug-in. The stand-in keeps schemas in the repository
        /// file itself, so it needs no working directory.
        /// </summary>
        public static RepositoryConnection Open(ECSession session, string pluginId, string location, ConnectionInfo connectionInfo, bool useWorkingDirectory)
        {
            return RepositoryConnection.Open(session, pluginId, location);
        }

        public static void Close(RepositoryConnection connection)
        {
            connection.Close();
        }

        /// <summary>Adds the schema to the repository; false when it is there already.</summary>
        public static bool TryImport(IECSchema schema, RepositoryConnection connection)
        {
            if (connection.Schemas.Any(s => s.Name == schema.Name))
                return false;
            connection.GetOrAddSchema(schema.Name);
            connection.Save();
            return true;
        }

        /// <summary>The instances of the named schemas and classes (null names all).</summary>
        public static IList<IECInstance> QueryAll(RepositoryConnection connection, string[] schemaNames, string[] classNames)
        {
            return connection.Instances.Where(i =>
                (schemaNames == null || schemaNames.Contains(i.ClassDefinition.Schema.Name)) &&
                (classNames == null || classNames.Contains(i.ClassDefinition.Name))).ToList();
        }
    }
}
