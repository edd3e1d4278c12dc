using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents a domain project.
    /// </summary>
    public interface IDomainProject3 : IDomainProject2
    {
        /// <summary>
        /// Gets the DataSource of the domain database
        /// </summary>
        IDataSource DomainDataSource { get; }
    }
}
