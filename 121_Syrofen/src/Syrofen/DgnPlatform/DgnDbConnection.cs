// The connection to an open DgnDb data source on which the model builder (177) runs its ECSql commands
// and whose state the data reader sets while it fetches, and the parameter type of
// DgnDbDataParameterList (only the members their callers use).
using System;
using System.Data;

namespace Syrofen.DgnPlatform
{
    public sealed class DgnDbConnection : IDisposable
    {
        public DgnDbConnection(DgnDbDataSource dataSource, bool ownsDataSource)
        {
            m_dataSource = dataSource;
            m_ownsDataSource = ownsDataSource;
            State = ConnectionState.Open;
        }

        public ConnectionState State { get; set; }

        internal DgnDbDataSource DataSource { get { return m_dataSource; } }

        /// <summary>Closes the connection; the data source is disposed only when the connection owns it.</summary>
        public void Dispose()
        {
            if (m_ownsDataSource && m_dataSource != null)
                m_dataSource.Dispose();
            m_dataSource = null;
            State = ConnectionState.Closed;
        }

        private DgnDbDataSource m_dataSource;
        private bool m_ownsDataSource;
    }

    public sealed class DgnDbDataParameter
    {
    }
}
