namespace Bentley.EngineeringContent.Storage
    {
    using Bentley.EngineeringContent.Storage;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.EngineeringContent.Utility;

    /// <summary>
    /// Provides a mechanism to acces the selection criteria prior to execution.  This class acts as a gatekeeper, providing you the ability to cancel (abort) the execution of the query.
    /// </summary>
    public class ECExecutingQueryEventArgs:ECCancelableEventArgs
        {
        private IECCriteria m_criteria;
        private IECInstanceCursor m_cursor;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECExecutingQueryEventArgs"/> class.
        /// </summary>
        /// <param name="criteria">The selection criteria to use to select instances</param>
        public ECExecutingQueryEventArgs (IECCriteria criteria)
            {
            this.m_criteria = criteria;
            // A handler that supplies a cursor replaces the query's result.
            this.m_cursor = null;
            }

        /// <summary>
        /// Gets or sets the selection criteria for this query.
        /// </summary>
        public IECCriteria Criteria
            {
            get { return this.m_criteria; }
            // Handlers may swap the criteria before the query runs.
            set { this.m_criteria = value; }
            }

        /// <summary>
        /// Gets or sets the result cursor for this query.  Specifying a cursor will result in the query not being executed and the Canceled flag being set to true.
        /// </summary>
        public IECInstanceCursor Cursor
            {
            get { return m_cursor; }
            set
                {
                this.m_cursor = value;
                // Setting any cursor, even null, also sets Cancel, so supplying results stops the
                // query from running. Setting Cursor back to null does not clear Cancel again.
                base.Cancel = true;
                }
            }
        }
    }
