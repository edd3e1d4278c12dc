/*
 * Holds a set of dates and flags that configure the temporal dimension of storage operations, with
 * no logic of its own. Each property is a plain get and set over a private field of the same name.
 * Nothing checks that the values agree with each other, so callers must keep them consistent.
 */
using System;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// <see cref="ECTemporalControl"/> allows the temporal dimension of the data in an <see cref="IECBasicTemporalControlStorage"/>
    /// related to <seealso cref="IECOpenableStorage"/>'s <see cref="ECCursorModifiers">cursorModifers</seealso> and 
    /// <see cref="IECInsertableStorage"/>'s Save and <see cref="IECDeletableStorage"/>'s delete operations to be controlled.
    /// </summary>
    public class ECTemporalControl
    {
        /// <summary>
        /// The constructor assigns nothing, so every DateTime starts at DateTime.MinValue and every
        /// bool at false until a caller sets it.
        /// </summary>
        public ECTemporalControl()
        {
        }

        private DateTime m_storageDate;

        /// <summary>
        /// The date that the data should be viewed.
        /// </summary>
        public DateTime StorageDate
        {
            get { return m_storageDate; }
            set { m_storageDate = value; }
        }


        private DateTime m_startDate;

        /// <summary>
        /// No check ties StartDate to EndDate, so either may be later than the other.
        /// </summary>
        public DateTime StartDate
        {
            get { return m_startDate; }
            set { m_startDate = value; }
        }

        private DateTime m_endDate;

        public DateTime EndDate
        {
            get { return m_endDate; }
            set { m_endDate = value; }
        }

        private DateTime m_oldStartDate;

        public DateTime OldStartDate
        {
            get { return m_oldStartDate; }
            set { m_oldStartDate = value; }
        }

        private DateTime m_oldEndDate;

        public DateTime OldEndDate
        {
            get { return m_oldEndDate; }
            set { m_oldEndDate = value; }
        }

        private bool m_makeSequencedChanges;

        public bool MakeSequencedChanges
        {
            get { return m_makeSequencedChanges; }
            set { m_makeSequencedChanges = value; }
        }

        /// <summary>
        /// Each Set flag is stored independently of the value beside it: assigning StorageDate does
        /// not turn SetStorageDate on, so a caller has to assign both.
        /// </summary>
        private bool m_setStorageDate;

        public bool SetStorageDate
        {
            get { return m_setStorageDate; }
            set { m_setStorageDate = value; }
        }

        private bool m_setStartDate;

        public bool SetStartDate
        {
            get { return m_setStartDate; }
            set { m_setStartDate = value; }
        }

        private bool m_setEndDate;

        public bool SetEndDate
        {
            get { return m_setEndDate; }
            set { m_setEndDate = value; }
        }

        private bool m_setMakeSequencedChanges;

        public bool SetMakeSequencedChanges
        {
            get { return m_setMakeSequencedChanges; }
            set { m_setMakeSequencedChanges = value; }
        }
    }
}
