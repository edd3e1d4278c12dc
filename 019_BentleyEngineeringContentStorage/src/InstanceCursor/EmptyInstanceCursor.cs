namespace Bentley.EngineeringContent.Storage.InstanceCursor
{
    using System;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.EngineeringContent.Storage;
    using Bentley.ECObjects.Instance;
    using Bentley.EngineeringContent.Utility;


    /// <summary>
    ///  An empty cursor, this was implemented to save server overhead in GetMatchingInstances.
    ///  The Cursor should be treated as immutable.
    /// </summary>
    public class EmptyInstanceCursor : IECInstanceCursor, IDisposable
    {
        /// <summary>
        ///  Constructor should not be used, use singleton instead.
        /// </summary>
        private EmptyInstanceCursor ()
        {
        }

        /// <summary>
        /// Singleton getter.
        /// </summary>
        public static EmptyInstanceCursor Singleton
        {
            // Every caller gets this same object; handlers attached to its events are removed
            // when the cursor is closed or disposed.
            get { return EmptyInstanceCursor.m_singleton; }
        }

        /// <summary>
        /// Closes the cursor and raises associated events.
        /// </summary>
        public void Close ()
        {
            // There is nothing to release, so Close raises Closing and then Closed, and then
            // detaches all handlers so they do not reach later users of the singleton.
            if (Closing != null)
                Closing ( this, new EventArgs () );

            if (Closed != null)
                Closed ( this, new EventArgs () );

            ClearHandlers ();
        }

        private void ClearHandlers ()
        {
            Closing = null;
            Closed = null;
            ReadObject = null;
            ReadObjectReference = null;
            ReadingObject = null;
            ReadingObjectReference = null;
        }

        /// <summary>
        /// Gets the IECLockInfo for this cursor.
        /// </summary>
        public IECLockInfo LockInfo
        {
            // The empty result never carries a lock.
            get { return null; }
        }

        /// <summary>
        /// Reads the next instance and returns it.  Null if no more instances.
        /// </summary>
        public IECInstance Read ()
        {
            // The events still fire so listeners see the same sequence as with other cursors;
            // Cancel and Result set by a Reading handler have no effect here.
            if (ReadingObject != null)
            {
                ECReadingObjectEventArgs eventArgs = new ECReadingObjectEventArgs ();
                ReadingObject ( this, eventArgs );
            }

            if (ReadObject != null)
            {
                ECReadObjectEventArgs eventArgs = new ECReadObjectEventArgs ();
                // The after-read handler always receives null, and any replacement it puts in
                // Result is discarded because null is returned regardless.
                eventArgs.Result = null;
                ReadObject ( this, eventArgs );
            }

            return null;
        }

        /// <summary>
        /// Reads the next instance reference and returns it.  Null if no more instances.
        /// </summary>
        public IECInstanceReference ReadReference ()
        {
            // Same pattern as Read: events fire, but a handler cannot change the outcome.
            if (ReadingObjectReference != null)
            {
                ECReadingObjectReferenceEventArgs eventArgs = new ECReadingObjectReferenceEventArgs ();
                ReadingObjectReference ( this, eventArgs );
            }

            if (ReadObjectReference != null)
            {
                ECReadObjectReferenceEventArgs eventArgs = new ECReadObjectReferenceEventArgs ();
                eventArgs.Result = null;
                ReadObjectReference ( this, eventArgs );
            }

            // Always null, which callers take as the end of results.
            return null;
        }

        /// <summary>
        /// Returns the number of results this cursor will return, which is always zero.
        /// </summary>
        public int ResultCount
        {
            // Zero, consistent with Read and ReadReference never producing a result.
            get { return 0; }
        }
        #region IDisposable Members

        /// <summary>
        /// Not necessary to dispose singleton
        /// </summary>
        public void Dispose ()
            {
            ClearHandlers ();
            }

        #endregion
        /// <summary>
        /// Fired as the cursor is being closed.
        /// </summary>
        public event ECCursorClosingEventHandler Closing;


        /// <summary>
        /// Fired after the cursor has been closed.
        /// </summary>
        public event ECCursorClosedEventHandler Closed;

        /// <summary>
        /// Fired after an instance has been read.
        /// </summary>
        public event ECReadObjectEventHandler ReadObject;

        /// <summary>
        /// Fired after an instance reference has been read.
        /// </summary>
        public event ECReadObjectReferenceEventHandler ReadObjectReference;

        /// <summary>
        /// Fired before an instance read.
        /// </summary>
        public event ECReadingObjectEventHandler ReadingObject;

        /// <summary>
        /// Fired before an instance reference is read.
        /// </summary>
        public event ECReadingObjectReferenceEventHandler ReadingObjectReference;

        /// <summary>
        /// Created during type initialization, so Singleton never returns null.
        /// </summary>
        private static EmptyInstanceCursor m_singleton = new EmptyInstanceCursor ();
    }
}
