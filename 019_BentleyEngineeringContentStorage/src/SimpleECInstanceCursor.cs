namespace Bentley.EngineeringContent.Storage
{
    using System;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects.Instance;
    using Bentley.EngineeringContent.Utility;

    /// <summary>
    /// A base class implementation of IECInstanceCursor that includes event firing code.
    /// </summary>
    public abstract class SimpleECInstanceCursor : IECInstanceCursor, IDisposable
    {
        /// <summary>
        /// Set by the first Dispose, so later Dispose calls do not call Close again; a direct call
        /// to Close does not set it.
        /// </summary>
        private bool m_isDisposed = false;

        /// <summary>
        /// Closes the cursor.  After the cursor is closed, it cannot be read from (you'll get an exception).
        /// </summary>
        public void Close ()
            {
            // Order is Closing, then the subclass DoClose, then Closed, so Closing handlers still
            // see an open cursor. If DoClose throws, Closed is not raised.
            if (Closing != null)
                Closing ( this, EventArgs.Empty );

            this.DoClose ();

            if (Closed != null)
                Closed ( this, EventArgs.Empty );
            }

        #region IDisposable Members

        /// <summary>
        /// Disposable implemenation is not necessary Close() is always called if IDisposable isnt.  
        /// Close() is intended to cleanup temporary tables and flush any pending updates, so don't 
        /// copy that pattern here.
        /// </summary>
        /// <param name="isDisposing">If we are disposing the managed space as well.</param>
        protected virtual void Dispose ( bool isDisposing )
            {
            // we can only Close() once
            if (!m_isDisposed)
                {
                // Close, and with it DoClose and both events, runs only when isDisposing is true;
                // with false the cursor is only marked as disposed.
                if (isDisposing)
                    {
                    this.Close ();
                    }
                m_isDisposed = true;
                }
            }

        /// <summary>
        /// Call to Dispose in attempt to clean up resources before garbage collection.
        /// </summary>
        public void Dispose ()
            {
            // A repeated Dispose returns here, so Close runs at most once through Dispose.
            if (m_isDisposed)
                { 
                return;
                }
            Dispose (true);
            // Dispose(true) has already done the cleanup, so any finalizer in a subclass is
            // skipped.
            GC.SuppressFinalize (this);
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
        /// Gets the IECLockInfo for this cursor.
        /// </summary>
        public IECLockInfo LockInfo
        {
            get { return null; }
        }

        /// <summary>
        /// Reads the next instance and returns it.  Null if no more instances.
        /// </summary>
        public IECInstance Read ()
            {
            if (ReadingObject != null)
                {
                ECReadingObjectEventArgs args1 = new ECReadingObjectEventArgs ();
                ReadingObject ( this, args1 );
                // A handler that sets Cancel skips DoRead and ReadObject entirely, and its Result
                // is returned as is; if it leaves Result null, callers see the end of results.
                if (args1.Cancel)
                    return args1.Result;
                }

            IECInstance instance = DoRead ();

            if (ReadObject != null)
                {
                ECReadObjectEventArgs args1 = new ECReadObjectEventArgs ();

                // The after-read handler receives the instance from DoRead, which is null at the
                // end, and can replace it. Whatever it leaves in Result is returned.
                args1.Result = instance;
                ReadObject ( this, args1 );

                instance = args1.Result;
                }

            return instance;
            }

        /// <summary>
        /// Fired after an instance has been read.
        /// </summary>
        public event ECReadObjectEventHandler ReadObject;

        /// <summary>
        /// Reads the next instance reference and returns it.  Null if no more instances.
        /// </summary>
        public IECInstanceReference ReadReference ()
            {
            if (ReadingObjectReference != null)
                {
                ECReadingObjectReferenceEventArgs args1 = new ECReadingObjectReferenceEventArgs ();
                ReadingObjectReference ( this, args1 );
                // Same rule as Read: Cancel skips DoReadReference and ReadObjectReference, and the
                // handler's Result, possibly null, is returned.
                if (args1.Cancel)
                    return args1.Result;
                }

            IECInstanceReference instance = DoReadReference ();

            if (ReadObjectReference != null)
                {
                ECReadObjectReferenceEventArgs args1 = new ECReadObjectReferenceEventArgs ();

                // A handler can replace the reference from DoReadReference, including replacing a
                // null end marker with a value.
                args1.Result = instance;
                ReadObjectReference ( this, args1 );

                instance = args1.Result;
                }

            return instance;
            }

        /// <summary>
        /// Fired after an instance reference has been read.
        /// </summary>
        public event ECReadObjectReferenceEventHandler ReadObjectReference;

        /// <summary>
        /// Fired before an instance reference is read.
        /// </summary>
        public event ECReadingObjectReferenceEventHandler ReadingObjectReference;

        /// <summary>
        /// Fired before an instance read.
        /// </summary>
        public event ECReadingObjectEventHandler ReadingObject;

        /// <summary>
        /// Returns the number of results this cursor will return.
        /// </summary>
        public int ResultCount
        {
            // Computed by the subclass on every access; nothing is cached here.
            get { return GetResultCount (); }
        }

        /// <summary>
        /// An abstract method that will close the cursor.
        /// </summary>
        protected abstract void DoClose ();

        /// <summary>
        /// An abstract method that will read an instance.
        /// </summary>
        protected abstract IECInstance DoRead ();

        /// <summary>
        /// An abstract method that will read an instance reference.
        /// </summary>
        protected abstract IECInstanceReference DoReadReference ();

        /// <summary>
        /// An abstrac method that will get the number of results this cursor will return.
        /// </summary>
        protected abstract int GetResultCount ();
    }
}
