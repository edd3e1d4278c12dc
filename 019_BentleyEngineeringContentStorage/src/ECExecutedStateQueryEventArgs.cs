using System;

namespace Bentley.EngineeringContent.Storage
{
    /// <summary>
    /// Event arguments that indicate an ECObjects query on a working data state has been executed.
    /// </summary>
    /// <remarks>
    /// This can be used to modify the returned query instances from an ECObjects query or conversely to
    /// set the <see cref="IECWorkingStateInstanceCursor"/> object for the provided ECObjects query.
    /// </remarks>
    [Serializable]
    public class ECExecutedStateQueryEventArgs : EventArgs
    {
        /// <summary>
        /// Set only in the constructor and never reassigned, with no null check.
        /// </summary>
        private ECWorkingDataStates                 m_dataState;
        /// <summary>
        /// Both fields are serialized with this [Serializable] class, so their runtime types must
        /// be serializable too.
        /// </summary>
        private IECWorkingStateInstanceCursor       m_cursor;

        /// <summary>
        /// Gets the specified <see cref="ECWorkingDataStates"/> object being queried.
        /// </summary>
        public ECWorkingDataStates  DataState
        {
            get { return m_dataState; }
        }

        /// <summary>
        /// Gets or sets the <see cref="IECWorkingStateInstanceCursor"/> object queried with the ECObjects
        /// statement.
        /// </summary>
        public IECWorkingStateInstanceCursor Cursor
        {
            get { return m_cursor;  }
            // No check is made here, so a handler may store null or a replacement cursor; the
            // raiser sees the change only by reading Cursor after the handlers run.
            set { m_cursor = value; }
        }

        /// <summary>
        /// Creates an instance of the Executed Query event arguments given an <see cref="IECWorkingStateInstanceCursor"/>.
        /// </summary>
        /// <param name="dataState">The <see cref="ECWorkingDataStates"/> object representing the executed query.</param>
        /// <param name="cursor">The <see cref="IECWorkingStateInstanceCursor"/> object representing the query results.</param>
        public ECExecutedStateQueryEventArgs (ECWorkingDataStates dataState, IECWorkingStateInstanceCursor cursor)
        {
            m_dataState = dataState;
            // This stays null when built through the data-state-only constructor, so readers of
            // Cursor must allow for null.
            m_cursor    = cursor;
        }

        /// <summary>
        /// Creates an instance of the Executed Query event arguments.
        /// </summary>
        /// <param name="dataState">The <see cref="ECWorkingDataStates"/> object representing the executed query.</param>
        public ECExecutedStateQueryEventArgs (ECWorkingDataStates dataState)
            :
            this(dataState, null)
            {
            }

    }
}
