// Stand-in for the maker's repository management helper (Bentley.ECSystem.Repository.Management):
// it lists the schemas that a repository connection of the stand-in holds, by schema or by name.
using System.Collections.Generic;
using System.Linq;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem.Repository.Management
{
    public class ECSessionConnectionHelper
    {
        public ECSessionConnectionHelper(ECSession session)
        {
            Session = session;
        }

        public ECSession Session { get; private set; }

        public IEnumerable<IECSchema> RetrieveSchemas(RepositoryConnection connection)
        {
            return connection.Schemas.Cast<IECSchema>().ToList();
        }

        public IEnumerable<string> GetSchemaNames(RepositoryConnection connection)
        {
            return connection.Schemas.Select(s => s.Name).ToList();
        }
    }
}
