namespace Bentley.EngineeringContent.Storage
    {
    using System;
    using Bentley.EngineeringContent.Storage;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.EngineeringContent.Utility;

    /// <summary>
    /// Event args for after a query has been executed.
    /// </summary>
    public class ECExecutedQueryEventArgs : EventArgs
        {
        /// <summary>
        /// Both values are fixed at construction; unlike the executing args, handlers here can see
        /// the cursor the query produced but cannot replace it.
        /// </summary>
        private IECCriteria m_criteria;
        private IECInstanceCursor m_cursor;

        /// <summary>
        /// Initializes a new instance of th <see cref="ECExecutedQueryEventArgs"/> class.
        /// </summary>
        /// <param name="criteria">The selection criteria of the query</param>
        /// <param name="cursor">The result cursor of the query</param>
        public ECExecutedQueryEventArgs (IECCriteria criteria, IECInstanceCursor cursor)
            {
            m_criteria = criteria;
            m_cursor = cursor;
            }

        /// <summary>
        /// Gets the criteria for this query.
        /// </summary>
        public IECCriteria Criteria
            {
            get { return this.m_criteria; }
            }

        /// <summary>
        /// Gets the result cursor for this query.
        /// </summary>
        public IECInstanceCursor Cursor
            {
            get { return m_cursor; }
            }
        }
    }
