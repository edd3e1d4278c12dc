using System.Collections.Generic;

using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support
{
    /// <summary>
    /// Answers whether an element type exists in the project, using either the project manager's
    /// current project, read on every call, or one fixed project.
    /// </summary>
    public class DomainElementAvailabilityContext 
    {
        private IDomainProjectManager m_projectManager;
        private DomainProjectBase m_associatedProject;

        public DomainElementAvailabilityContext(IDomainProjectManager projectManager)
        {
            m_projectManager = projectManager;
        }
        public DomainElementAvailabilityContext(IDomainProject domainProject)
        {
            m_associatedProject = (DomainProjectBase)domainProject;
        }

        private DomainProjectBase AssociatedProject
        {
            get
            {
                if (m_projectManager != null)
                {
                    return (DomainProjectBase)m_projectManager.CurrentProject;
                }
                return m_associatedProject;
            }
        }

        public bool IsDomainElementTypeAvailable(int domainElementTypeId)
        {
            // A missing or closed project reports every type as unavailable.
            if (AssociatedProject == null)
            {
                return false;
            }
            if (!AssociatedProject.IsOpen)
            {
                return false;
            }

            return AssociatedProject.DomainElementAvailabilityMonitor.IsAvailable(
                AssociatedProject.DomainDataSet, domainElementTypeId);
        }

        public bool IsDomainElementTypeAvailable(IDomainElementTypeIdentifiable elementTypeIdentifiable)
        {
            if (elementTypeIdentifiable == null)
            {
                // Callers with no type identifier are always treated as available.
                return true;
            }

            return IsDomainElementTypeAvailable(elementTypeIdentifiable.DomainElementTypeId);
        }
    }

    /// <summary>
    /// This class provides a mechanism for monitoring the availability
    /// of elements of a given type (DomainElement or SupportElement) based
    /// on existence within the DomainDataSet.
    /// </summary>
    public class DomainElementAvailabilityMonitor
    {
        private Dictionary<int, ElementAvailabilityChangeType> m_availabilityCache = null;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DomainElementAvailabilityMonitor()
        {
        }
        /// <summary>
        /// Caches the current availability of all elementTypes to 'cancel out'
        /// any pending changes.
        /// </summary>
        public void InitializeAvailabilityMonitor(Syrofen.Domain.IDomainDataSet domainDataSet)
        {
            // A dataset without a type description leaves the cache null, and IsAvailable and
            // GetCachedAvailability will then throw.
            var dataSetType = domainDataSet.DomainDataSetType();
            if (dataSetType == null)
            {
                return;
            }

            var elementTypes = dataSetType.DomainElementTypes(false);
            m_availabilityCache = new Dictionary<int, ElementAvailabilityChangeType>(elementTypes.Count);

            foreach (Syrofen.Domain.IDomainElementType elementType in elementTypes)
            {
                UpdateCurrentAvailability(domainDataSet, elementType.Id);
            }
        }

        /// <summary>
        /// Updates the cached availability, returning
        /// true if a change has occurred, false if not.
        /// </summary>
        /// <param name="domainDataSet">The current DomainDataSet.</param>
        /// <param name="elementTypeId">The DomainElementTypeId.</param>
        /// <param name="availabilityChangeType">Returns the availability change 
        /// type.  Values are Available, Unavailable and AllUnavailable.</param>
        /// <returns>True if a change has occurred, false if not.</returns>
        public bool UpdateAvailability(Syrofen.Domain.IDomainDataSet domainDataSet, int elementTypeId, out ElementAvailabilityChangeType availabilityChangeType)
        {
            // The old value must be read before UpdateCurrentAvailability overwrites it, otherwise
            // no change could ever be reported.
            var cachedAvailability = GetCachedAvailability(elementTypeId);
            var currentAvailability = UpdateCurrentAvailability(domainDataSet, elementTypeId);
            availabilityChangeType = currentAvailability;

            return cachedAvailability != currentAvailability;
        }

        /// <summary>
        /// Determines availability based 
        /// on existence within the DomainDataSet 
        /// and the cache.
        /// </summary>
        /// <param name="domainDataSet">The current DomainDataSet.</param>
        /// <param name="elementTypeId">The DomainElementTypeId.</param>
        /// <returns>True if available, false if unavailable.</returns>
        public bool IsAvailable(Syrofen.Domain.IDomainDataSet domainDataSet, int elementTypeId)
        {
            // Types not present when the cache was initialised are reported available without
            // checking the dataset.
            if (!m_availabilityCache.ContainsKey(elementTypeId))
            {
                return true;
            }

            // Reads the live element count without touching the cache.
            return (GetCurrentAvailability(domainDataSet, elementTypeId) == ElementAvailabilityChangeType.Available);
        }

        /// <summary>
        /// Returns the cached availability.
        /// </summary>
        /// <param name="elementTypeId">The DomainElementTypeId.</param>
        /// <returns>The cached availability for the current 
        /// session.</returns>
        public ElementAvailabilityChangeType GetCachedAvailability(int elementTypeId)
        {
            ElementAvailabilityChangeType availability;

            if (m_availabilityCache.TryGetValue(elementTypeId, out availability))
            {
                return availability;
            }
            else
            {
                return ElementAvailabilityChangeType.Available;
            }
        }

        /// <summary>
        /// Returns the current availability based on
        /// existence in the DomainDataSet.
        /// </summary>
        /// <param name="domainDataSet">The current DomainDataSet.</param>
        /// <param name="elementTypeId">The DomainElementTypeId.</param>
        /// <returns>True if available, false if not.</returns>
        private ElementAvailabilityChangeType GetCurrentAvailability(Syrofen.Domain.IDomainDataSet domainDataSet, int elementTypeId)
        {
            // A type is available exactly when at least one element of it exists; an empty manager
            // means unavailable.
            if (domainDataSet.DomainElementManager(elementTypeId).Count == 0)
            {
                return ElementAvailabilityChangeType.Unavailable;
            }
            else
            {
                return ElementAvailabilityChangeType.Available;
            }
        }

        /// <summary>
        /// Updates the cache with the current availability.  Returns
        /// the new value.
        /// </summary>
        /// <param name="domainDataSet">The current DomainDataSet.</param>
        /// <param name="elementTypeId">The DomainElementTypeId.</param>
        /// <returns>True if available, false if not.</returns>
        private ElementAvailabilityChangeType UpdateCurrentAvailability(Syrofen.Domain.IDomainDataSet domainDataSet, 
            int elementTypeId)
        {
            ElementAvailabilityChangeType currentAvailability = 
                GetCurrentAvailability(domainDataSet, elementTypeId);

            m_availabilityCache[elementTypeId] = currentAvailability;
            return currentAvailability;
        }
    }
}
