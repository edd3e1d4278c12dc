/*
 * Wraps one native prepared statement for the library's commands, readers and connection.
 * Invalidate finalizes the statement and nulls the pointer, so later calls do nothing and IsValid
 * tells every holder that it must be prepared again.
 */
namespace Syrofen.SQLite {
    internal class SQLiteStatement
    {
        unsafe public SQLiteStatement(sqlite3_stmt* pStmt)
        {
            m_pStmt = pStmt;
            m_isValid = true;
        }

        public bool IsValid
        {
            get
            {
                return m_isValid;
            }
        }

        unsafe public sqlite3_stmt* getStmt()
        {
            return m_pStmt;
        }

        unsafe public void Invalidate()
        {
            sqlite3_stmt* pStmt = m_pStmt;
            if (pStmt != null)
            {
                NativeMethods.sqlite3_finalize(pStmt);
            }
            m_pStmt = null;
            m_isValid = false;
        }

        unsafe private sqlite3_stmt* m_pStmt;
        private bool m_isValid;
    }
}
