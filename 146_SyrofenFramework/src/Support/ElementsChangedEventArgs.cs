/*
 * Event data for an element change carrying one collection that holds either element ids or
 * element positions. ElementIds and ElementPositions return that same collection; which reading
 * applies depends on what the notifier passed. PositionsBefore counts how many of the stored
 * positions lie before a given position.
 */
using System;

using Syrofen.Domain;

using Syrofen.Support.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Support
{
    public class ElementsChangedEventArgs : EventArgs
    {
        #region Fields (2)

        private HmIDCollection m_collectionIdsOrPositions;
        private ElementChangeType m_elementChangeType;

        #endregion Fields

        #region Constructors (1)

        public ElementsChangedEventArgs(ElementChangeType achangetype, HmIDCollection acollectionIdsOrPositions)
        {
            m_elementChangeType = achangetype;
            m_collectionIdsOrPositions = acollectionIdsOrPositions;
        }

        #endregion Constructors

        #region Properties (3)

        public ElementChangeType ElementChangeType
        {
            get { return m_elementChangeType; }
        }

        public HmIDCollection ElementIds
        {
            // Same collection as ElementPositions; the two names only choose how the values are
            // read.
            get { return m_collectionIdsOrPositions; }
        }

        public HmIDCollection ElementPositions
        {
            get { return m_collectionIdsOrPositions; }
        }

        #endregion Properties

        #region Methods (1)

        /// <summary>
        /// Counts entries strictly less than the given position; for positions [2, 5, 7],
        /// PositionsBefore(6) returns 2 and PositionsBefore(5) returns 1. Duplicate entries are
        /// each counted.
        /// </summary>
        public int PositionsBefore(int aiPosition)
        {
            int iposition = 0;
            for (int iarray = 0; iarray < ElementPositions.Count; iarray++)
            {
                if (ElementPositions[iarray] < aiPosition)
                {
                    iposition++;
                }
            }
            return iposition;
        }

        #endregion Methods
    }
}
