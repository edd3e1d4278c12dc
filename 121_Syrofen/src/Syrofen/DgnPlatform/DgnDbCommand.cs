// The ECSql command over an open DgnDb that the model builder (177) runs (counts and class rows): it
// prepares its text on a new native statement of the connection's data source and reads it through
// DgnDbDataReader.
using System;

namespace Syrofen.DgnPlatform
{
    public sealed class DgnDbCommand : IDisposable
    {
        public DgnDbCommand(string commandText, DgnDbConnection connection)
        {
            m_commandText = commandText;
            m_connection = connection;
        }

        public unsafe DgnDbDataReader ExecuteReader()
        {
            NativeSqlStatement* statement = m_connection.DataSource.NewNativeSqlStatement();
            fixed (char* text = m_commandText)
            {
                NativeDgnDbStatement.Prepare(statement, text);
            }
            return new DgnDbDataReader(statement, m_connection);
        }

        /// <summary>The first column of the first row, or null when there is no row.</summary>
        public object ExecuteScalar()
        {
            using (DgnDbDataReader reader = ExecuteReader())
            {
                return reader.Read() ? reader.GetValue(0) : null;
            }
        }

        public void Dispose()
        {
        }

        private string m_commandText;
        private DgnDbConnection m_connection;
    }
}
