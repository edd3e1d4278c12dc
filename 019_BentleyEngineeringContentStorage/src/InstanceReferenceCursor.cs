namespace Bentley.EngineeringContent.Storage
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects.Instance;

    /// <summary>
    /// This cursor is used to simplify creation of a query result by wrapping an IECInstanceReference enumeration as a cursor.
    /// </summary>
    public class InstanceReferenceCursor : SimpleECInstanceCursor
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceReferenceCursor"/> class.
        /// </summary>
        /// <param name="instanceRefList">The result list</param>
        /// <param name="instanceFromReferenceDelegate">A delegate to use to create an IECInstance from an IECInstanceReference</param>
        public InstanceReferenceCursor ( IList<IECInstanceReference> instanceRefList,
                                         InstanceFromReferenceDelegate instanceFromReferenceDelegate )
            : this ( instanceRefList, instanceRefList.Count, instanceFromReferenceDelegate )
            {
            }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceReferenceCursor"/> class.
        /// </summary>
        /// <param name="instanceRefEnumerable">The result list</param>
        /// <param name="count">The number of instances in the instanceRefEnumerable</param>
        /// <param name="instanceFromReferenceDelegate">A delegate to use to create an IECInstance from an IECInstanceReference</param>
        public InstanceReferenceCursor ( IEnumerable<IECInstanceReference> instanceRefEnumerable,
                                         int count,
                                         InstanceFromReferenceDelegate instanceFromReferenceDelegate )
            {
            // The enumerable is only stored; nothing is enumerated until the first Read or
            // ReadReference. The count is taken as given and never checked, so ResultCount may
            // differ from the number of items actually read.
            m_instanceRefEnumerable = instanceRefEnumerable;
            m_count = count;
            m_instanceFromReferenceDelegate = instanceFromReferenceDelegate;
            }

        #region ICursor Members

        /// <summary>
        /// Releases the enumerator used by the cursor.
        /// </summary>
        protected override void DoClose ()
            {
            // With the enumerator cleared, a later read calls GetEnumerator again and starts from
            // the first item.
            m_enumerator = null;
            }

        /// <summary>
        /// Reads the next instance and returns it.  Null if no more instances.
        /// </summary>
        /// <returns>Next instance from the result</returns>
        protected override IECInstance DoRead ()
            {
            // Read and ReadReference share this one enumerator, so mixing them advances a single
            // position. For example, on a list of a and b, Read then ReadReference yields the
            // instance built from a, then the reference b.
            if (m_enumerator == null)
                m_enumerator = m_instanceRefEnumerable.GetEnumerator ();

            // The instance is built by the delegate only at read time; if the delegate returns
            // null, callers see that as the end of results.
            if (m_enumerator.MoveNext ())
                return m_instanceFromReferenceDelegate ( m_enumerator.Current );
            return null;
            }

        /// <summary>
        /// Reads the next instance reference and returns it.  Null if no more instances.
        /// </summary>
        /// <returns>Next instance reference from the result</returns>
        protected override IECInstanceReference DoReadReference ()
            {
            if (m_enumerator == null)
                m_enumerator = m_instanceRefEnumerable.GetEnumerator ();

            // No delegate is involved here; the stored reference is returned as enumerated.
            if (m_enumerator.MoveNext ())
                return m_enumerator.Current;
            return null;
            }

        /// <summary>
        /// Gets the number of expected results for this cursor.
        /// </summary>
        /// <returns>Number of expected results</returns>
        protected override int GetResultCount ()
            {
            // The count passed to the constructor; for the list constructor this is the list's
            // Count at construction time.
            return m_count;
            }

        #endregion

        /// <summary>
        /// This delegate is used to provide a mechanism for reading an instance given an instance reference.
        /// </summary>
        public delegate IECInstance InstanceFromReferenceDelegate ( IECInstanceReference instanceRef );

        private IEnumerable<IECInstanceReference> m_instanceRefEnumerable;
        private IEnumerator<IECInstanceReference> m_enumerator;
        private int m_count;
        private InstanceFromReferenceDelegate m_instanceFromReferenceDelegate;
        }

    }
