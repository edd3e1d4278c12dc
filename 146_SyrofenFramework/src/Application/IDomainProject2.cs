using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents a domain project.
    /// </summary>
    public interface IDomainProject2 : IDomainProject
    {
        /// <summary>
        /// Gets the domain project's scenario comparison manager.
        /// </summary>
        IObjectListManager ScenarioComparisonManager { get; }
    }
}
