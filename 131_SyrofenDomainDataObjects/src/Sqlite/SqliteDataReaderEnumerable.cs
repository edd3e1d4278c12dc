/*
 * Wraps an SQLite command as a lazily run sequence of rows. Each enumeration executes the command
 * again, and every step yields one shared accessor that reads the reader's current row. Disposal,
 * explicit or by finalizer, disposes the command once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects.Sqlite;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    public class SqliteDataReaderEnumerable : IDisposableEnumerable<IEnumeratorDataAccessor>
    {
        public IEnumerator<IEnumeratorDataAccessor> GetEnumerator()
        {
            // The reader is closed when the loop ends or when the caller disposes the enumerator
            // early.
            using (var rs = m_command.ExecuteReader())
            {
                // One accessor is built per enumeration and reused for all rows, so callers must
                // read a row's values before advancing.
                SqliteEnumeratorDataAccessor retVal = new SqliteEnumeratorDataAccessor(m_fieldTypes, rs);
                
                while (rs.Read())
                {
                    yield return retVal;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        public SqliteDataReaderEnumerable(SQLiteCommand command, IFieldType[] fieldTypes)
        {
            m_fieldTypes = fieldTypes;
            m_command = command;
        }

        ~SqliteDataReaderEnumerable()
        {
            Dispose(false);
        }
        #region Data Members

        /// <summary>
        /// Nulling the field makes repeated calls do nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (m_command != null)
            {
                m_command.Dispose();
                m_command = null;
            }
        }

        private SQLiteCommand m_command;
        IFieldType[] m_fieldTypes;
        #endregion
    }
}
