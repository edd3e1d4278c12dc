using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Represents a domain application model.
    /// </summary>
    public interface IDomainApplicationModel : IProjectApplicationModel, IApplicationModel
    {
        /// <summary>
        /// Gets the domain element event channel.
        /// </summary>
        DomainElementEventChannel DomainElementEventChannel { get; }

        /// <summary>
        /// Channel for changes in which domain elements are available.
        /// </summary>
        DomainElementAvailabilityEventChannel DomainElementAvailabilityEventChannel { get; }

        /// <summary>
        /// Gets the support element event channel.
        /// </summary>
        SupportElementEventChannel SupportElementEventChannel { get; }

        /// <summary>
        /// Gets the modeling element event channel.
        /// </summary>
        ModelingElementEventChannel ModelingElementEventChannel { get; }

        /// <summary>
        /// Gets the domain selection event channel.
        /// </summary>
        DomainSelectionEventChannel DomainSelectionEventChannel { get; }

        /// <summary>
        /// Channel for changes to search results.
        /// </summary>
        ISearchResultsEventChannel SearchResultsEventChannel { get; }

        ScenarioEventChannel ScenarioEventChannel { get; }

        /// <summary>
        /// The domain element types the application works with.
        /// </summary>
        HmIDCollection DomainElementTypeIds { get; }

        /// <summary>
        /// Gets the numeric formatter map.
        /// </summary>
        Hashtable NumericFormatterMap { get; }

        /// <summary>
        /// Gets the property grid search history handler.
        /// </summary>
        PropertyGridSearchHistoryHandler PropertyGridSearchHistoryHandler { get; }

        /// <summary>
        /// Gets the shared/global query manager.
        /// </summary>
        QueryElementManager SharedQueryManager { get; }

        /// <summary>
        /// Gets the predefined query manager.
        /// </summary>
        QueryElementManager PredefinedQueryManager { get; }

        /// <summary>
        /// Shared and predefined workspace managers; each project keeps its own in
        /// IDomainProject.ProjectWorkspaceManager.
        /// </summary>
        IWorkspaceManager SharedWorkspaceManager { get; }

        IWorkspaceManager PredefinedWorkspaceManager { get; }

        /// <summary>
        /// Channels that request a docking panel or the fields shown in the property grid.
        /// </summary>
        ShowDockingManagerRequestedEventChannel ShowDockingManagerRequestedEventChannel { get; }

        PropertyGridFieldsRequestedEventChannel PropertyGridFieldsRequestedEventChannel { get; }
    }
}
