// Stand-in for the CAD host's map project connection manager (Bentley.Geospatial.MapQuery): the
// project connection is the one the host opened for its active map project. There is no CAD host
// here, so no map project is open and there is no current project connection (the model builder
// then offers no map EC source).
using Bentley.ECSystem.Repository;

namespace Bentley.Geospatial.MapQuery
{
    public sealed class MapConnectionManager
    {
        public static readonly MapConnectionManager Instance = new MapConnectionManager();

        /// <summary>The repository connection of the active map project; null, as none is open.</summary>
        public RepositoryConnection CurrentProjectConnection { get; private set; }
    }
}
