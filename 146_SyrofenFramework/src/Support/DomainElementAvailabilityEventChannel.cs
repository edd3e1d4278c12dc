/*
 * Raises ElementAvailabilityChanged with a DomainElementAvailabilityChangedEventArgs for each
 * availability change reported to it.
 */
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support
{
    public class DomainElementAvailabilityEventChannel : IDomainElementAvailabilityEventChannel
    {
        #region Events

        public event DomainElementAvailabilityChangeHandler ElementAvailabilityChanged;

        #endregion Events

        #region Methods

        public virtual void NotifyElementAvailabilityChanged(int elementTypeId, ElementAvailabilityChangeType availabilityChangeType, IDomainProject project)
        {
            // Forwards unchanged; subclasses can override either this or the protected method to
            // alter or suppress the event.
            OnElementAvailabilityChanged(elementTypeId, availabilityChangeType, project);
        }

        protected virtual void OnElementAvailabilityChanged(int elementTypeID, ElementAvailabilityChangeType availabilityChangeType, IDomainProject project)
        {
            // With no subscribers no event args are created and the call does nothing.
            if (ElementAvailabilityChanged != null)
            {
                ElementAvailabilityChanged(this, new DomainElementAvailabilityChangedEventArgs(elementTypeID, availabilityChangeType, project));
            }
        }

        #endregion Methods
    }
}
