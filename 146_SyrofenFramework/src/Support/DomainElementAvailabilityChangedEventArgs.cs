/*
 * Event data describing a change in the availability of one element type in a project. The element
 * type id, the kind of availability change and the project are set once in the constructor and
 * exposed through read-only properties; DomainElementAvailabilityEventChannel creates one of these
 * each time it raises ElementAvailabilityChanged.
 */
using System;
using Syrofen.Framework.Application;

using Syrofen.Domain;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Support
{
    public class DomainElementAvailabilityChangedEventArgs : EventArgs
    {
        #region Fields (3)

        private int m_elementTypeID;
        private ElementAvailabilityChangeType m_elementAvailabilityChangeType;
        private IDomainProject m_project;

        #endregion Fields

        #region Constructors (1)

        public DomainElementAvailabilityChangedEventArgs(int elementTypeID, ElementAvailabilityChangeType availabilityChangeType, IDomainProject project)
        {
            m_elementTypeID = elementTypeID;
            m_elementAvailabilityChangeType = availabilityChangeType;
            m_project = project;
        }

        #endregion Constructors

        #region Properties (3)

        public int ElementTypeID
        {
            get { return m_elementTypeID; }
        }

        public ElementAvailabilityChangeType ElementAvailabilityChangeType
        {
            get { return m_elementAvailabilityChangeType; }
        }

        public IDomainProject Project
        {
            get { return m_project; }
        }

        #endregion Properties        
    }
}
