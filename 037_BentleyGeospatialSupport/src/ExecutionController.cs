using System;
using Bentley.Exceptions;

namespace Bentley.Geospatial.Support
{
	/// <summary>
	/// The event args for the <see cref="ExecutionController.CancelRequested"/> event.
	/// </summary>
	public sealed class CancelRequestedEventArgs : EventArgs 
	{
		#region Instance Fields

		private readonly string m_reasonForCancellation;

		#endregion

		#region Constructors

		internal CancelRequestedEventArgs(string reasonForCancellation)
		{
			m_reasonForCancellation = reasonForCancellation;
		}

		#endregion

		#region Accessors

		/// <summary>
		/// A message documenting why the operation canceled
		/// </summary>
		public string ReasonForCancellation 
		{
			get
			{
				return m_reasonForCancellation;
			}
		}

		#endregion
	}

    /// <summary>
    /// A class that interested parties can use to check if a long-running operation should be canceled.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Most implementers will have to store this executionController in an <see cref="IExtendedParameters"/> that they pass into operations
    /// that the implementers might cancel.
	/// </para>
    /// </remarks>
    public sealed class ExecutionController
    {
        #region Instance Fields

        private readonly object m_syncRoot = new object();
        private bool m_operationSupportsCancellation;
        private bool m_isCancelRequested;
        private string m_reasonForCancellation;
        private EventHandler<CancelRequestedEventArgs> m_cancelRequestedEventHandler;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs an <see cref="ExecutionController"/>.
        /// </summary>
        public ExecutionController()
        {
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Defines whether this operation has subscribed to the <see cref="CancelRequested"/> event
        /// and is able to stop its long-running process properly.
        /// </summary>
        /// <remarks>
        /// When this is false, <see cref="ExecutionController.RequestCancel"/> throws a <see cref="NotSupportedException"/>.
        /// </remarks>
        public bool OperationSupportsCancellation 
        {
            get
            {
                lock(m_syncRoot)
                {
                    return m_operationSupportsCancellation;
                }
            }
            set
            {
                lock (m_syncRoot)
                {
                    m_operationSupportsCancellation = value;
                }
            }
        }

        /// <summary>
        /// Requests that any operation that supports cancellation do so in a thread safe way.
        /// </summary>
        /// <param name="reasonForCancellation">
        /// A message for any debugging purposes as to why the operation is being canceled
        /// </param>
        /// <exception cref="NotSupportedException"> When <see cref="OperationSupportsCancellation"/> equals false.</exception>
        public void RequestCancel(string reasonForCancellation)
        {
            EventHandler<CancelRequestedEventArgs> cancelRequestHandler = null;

            // begin thread-safe block
            lock(m_syncRoot)
            {
                if (!OperationSupportsCancellation)
                {
                    // Throwing inside the lock leaves the state unchanged; the reason and flag are
                    // set only when cancellation is supported.
                    throw ThrowingPolicy.Apply(new NotSupportedException("ExecutionController.RequestCancel must not be called because the operation doesn't support to be canceled."));
				}
                
				// The private setters take no lock themselves, so they rely on being called while
				// m_syncRoot is already held.
				ReasonForCancellation = reasonForCancellation;
                IsCancelRequested = true;

                // The handler is copied inside the lock and invoked outside it, so subscribers run
                // without holding the lock and can call back into this controller.
                cancelRequestHandler = m_cancelRequestedEventHandler;
            }
            // end thread-safe block

            OnCancelRequested(cancelRequestHandler, reasonForCancellation);
        }

        /// <summary>
        /// Describes why the operation might have cancelled.
        /// </summary>
        public string ReasonForCancellation
        {
            get
            {
                lock (m_syncRoot)
                {
                    return m_reasonForCancellation;
                }
            }
            private set
            {
                m_reasonForCancellation = value;
            }
        }

        /// <summary>
        /// Users of this execution controller can subscribe to know when a cancellation has been requested, but they 
		/// don't have to subscribe to work.
        /// </summary>
        public event EventHandler<CancelRequestedEventArgs> CancelRequested
        {
            add
            {
                lock(m_syncRoot)
                {
                    // Subscribing and unsubscribing use the same lock, so the copy taken in
                    // RequestCancel sees a consistent set of handlers.
                    m_cancelRequestedEventHandler += value;
                }
            }
            remove
            {
                lock(m_syncRoot)
                {
                    m_cancelRequestedEventHandler -= value;
                }
            }
        }

	    private void OnCancelRequested(EventHandler<CancelRequestedEventArgs> cancelRequestHandler, string reasonForCancellation)
	    {
		    // Subscribing is optional; with no subscribers only the flag and reason record the
		    // request.
		    if (cancelRequestHandler != null)
		    {
			    cancelRequestHandler.Invoke(this,
				    new CancelRequestedEventArgs(reasonForCancellation));
		    }
	    }

	    /// <summary>
        /// Resets both the <see cref="IsCancelRequested"/> to false and clears the local <see cref="ReasonForCancellation"/>.
        /// </summary>
        public void Reset()
        {
            lock (m_syncRoot)
            {
                // Reset does not touch OperationSupportsCancellation or the subscribers, so the
                // controller can be reused for another run.
                IsCancelRequested = false;
                ReasonForCancellation = null;
            }
        }

        /// <summary>
        /// Whether cancellation has been requested.
        /// </summary>
        public bool IsCancelRequested
        {
            get
            {
                lock (m_syncRoot)
                {
                    return m_isCancelRequested;
                }
            }
            private set
            {
                m_isCancelRequested = value;
            }
        }
        #endregion
    }
}
