namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Event arguments of the IECSQLStorageSession::ExecutingSQL event
    /// </summary>
    /// <remarks>Passed to IECSQLStorageSession::ExecutingSQL event</remarks>
    public sealed class ExecutingSQLEventArgs
    {
        private string m_sql;

        /// <summary>
        /// Construct event arguments to be passed by value to the event handler.
        /// </summary>
        /// <param name="sql">The sql of the query.</param>
        public ExecutingSQLEventArgs(string sql)
        {
            // Handlers receive this object itself, so an SQL value a handler assigns can be read
            // back by the code that raised the event.
            m_sql = sql;
        }

        /// <summary>
        /// Accesor to the sql of the query.
        /// </summary>
        /// <remarks>This affords the call back the opportunity to modify the sql altogether.</remarks>
        public string SQL
        {
            get
            {
                return m_sql;
            }
            set
            {
                // No check is made here, so a handler can set null or an empty string.
                m_sql = value;
            }
        }
    }
}
