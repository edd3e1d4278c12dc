using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents an engine for the management of <see cref="IDomainProject"/>s.
    /// </summary>
    public interface IDomainProjectManager : IProjectManager
    {
        /// <summary>
        /// Creates the domain data source at the given path.
        /// </summary>
        void CreateDomainDataSource(string asPath);
    }
}
