/*
 * Thrown by SQLiteLibrary for SQLITE_CONSTRAINT results in place of the general SQLiteException.
 */
namespace Syrofen.SQLite {
  
    public class SQLiteConstraintViolationException
      : Syrofen.SQLite.SQLiteException
    {
        public SQLiteConstraintViolationException(string errMsg)
          : base((int)SQLiteErrors.SQLITE_CONSTRAINT, errMsg)
        {
        }
    }
}
