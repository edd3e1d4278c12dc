using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents a domain project.
    /// </summary>
    public interface IDomainProject : IProject
    {
        /// <summary>
        /// Gets the domain project's scenario manager.
        /// </summary>
        IScenarioManager ScenarioManager { get; }

        /// <summary>
        /// Gets the domain project's data set.
        /// </summary>
        Syrofen.Domain.IDomainDataSet DomainDataSet { get; }

        /// <summary>
        /// Gets the domain project's selection set manager.
        /// </summary>
        ISelectionSetManager SelectionSetManager { get; }

        /// <summary>
        /// Gets the domain project's result set manager.
        /// </summary>
        ISearchResultsSetManager SearchResultsSetManager { get; }

        /// <summary>
        /// Gets the domain project's project query manager.
        /// </summary>
        QueryElementManager ProjectQueryManager { get; }

        /// <summary>
        /// Gets the domain project's project named-view manager.
        /// </summary>
        NamedViewsElementManager ProjectNamedViewManager { get; }

        /// <summary>
        /// Workspace manager held by this project.
        /// </summary>
        IWorkspaceManager ProjectWorkspaceManager { get; }

        /// <summary>
        /// Manages the project's multiple views.
        /// </summary>
        MultipleViewManager MultipleViewManager { get; }

        /// <summary>
        /// Identifier of the project.
        /// </summary>
        Guid Guid { get; }
    }
}
