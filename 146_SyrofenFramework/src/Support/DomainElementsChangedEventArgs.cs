/*
 * Event data raised by DomainElementEventChannel for one element type: the kind of change, the
 * affected element ids, the changed attribute ids and the project. The constructor stores the
 * references it is given and the properties return them, so a collection a subscriber receives is
 * the same collection the notifier passed. Attribute ids are null for added, removed and restored
 * events raised by that channel and hold ids only for modified ones.
 */
using System;

using Syrofen.Domain;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support
{
    public class DomainElementsChangedEventArgs : EventArgs
    {
        #region Fields (5)

        /// <summary>
        /// Element type id whose elements changed; it comes straight from the notify call.
        /// </summary>
        private int m_elementTypeID;
        private HmIDCollection m_attributeids;
        private ElementChangeType m_elementChangeType;
        private HmIDCollection m_elementids;
        private IDomainProject m_project;        

        #endregion Fields

        #region Constructors (1)

        public DomainElementsChangedEventArgs(int elementTypeID, ElementChangeType achangetype, HmIDCollection aelementids, HmIDCollection aattributeids, IDomainProject project)
        {
            m_elementTypeID = elementTypeID;
            m_elementChangeType = achangetype;
            m_elementids = aelementids;
            m_attributeids = aattributeids;
            m_project = project;
        }

        #endregion Constructors

        #region Properties (5)

        public int ElementTypeID
        {
            get { return m_elementTypeID; }
        }

        /// <summary>
        /// Null unless the change type carries attributes; subscribers should check before reading.
        /// </summary>
        public HmIDCollection AttributeIds
        {
            get { return m_attributeids; }
        }

        public ElementChangeType ElementChangeType
        {
            get { return m_elementChangeType; }
        }

        public HmIDCollection ElementIds
        {
            get { return m_elementids; }
        }

        public IDomainProject Project
        {
            get { return m_project; }
        }

        #endregion Properties        
    }
}
