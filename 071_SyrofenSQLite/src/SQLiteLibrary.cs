using System;

namespace Syrofen.SQLite {
    internal class SQLiteLibrary
    {
        static private DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

        private SQLiteLibrary()
        {
        }

        /// <summary>
        /// Turns a non-OK return code into an exception, taking the message from the error string
        /// the native call handed back.
        /// </summary>
        unsafe static public void Check(int sqliteRetVal, sbyte* pErrMsg)
        {
            if (sqliteRetVal != (int)SQLiteErrors.SQLITE_OK)
            {
                string message = new string(pErrMsg);
                ThrowException(sqliteRetVal, message);
            }
        }

        /// <summary>
        /// Use where success is a code other than SQLITE_OK, such as SQLITE_DONE after a step; the
        /// message is read from the connection, so call this before anything else touches that
        /// connection.
        /// </summary>
        unsafe static public void Check(int sqliteRetVal, int expectedRetVal, sqlite3* db)
        {
            if (sqliteRetVal != expectedRetVal)
            {
                string message = new string(NativeMethods.sqlite3_errmsg(db));
                ThrowException(sqliteRetVal, message);
            }
        }


        unsafe static public void Check(int sqliteRetVal, sqlite3* db)
        {
            if (sqliteRetVal != (int)SQLiteErrors.SQLITE_OK)
            {
                string message = new string(NativeMethods.sqlite3_errmsg(db));
                ThrowException(sqliteRetVal, message);
            }
        }

        /// <summary>
        /// Constraint failures get their own exception type; every other code keeps its number in
        /// the general exception.
        /// </summary>
        static private void ThrowException(int errorCode, string errorMessage)
        {
            switch (errorCode)
            {
                case (int)SQLiteErrors.SQLITE_CONSTRAINT:
                    throw new SQLiteConstraintViolationException(errorMessage);
                default:
                    throw new SQLiteException(errorCode, errorMessage);
            }
        }

        /// <summary>
        /// Whole seconds since 1970-01-01; sub-second parts are dropped and the DateTimeKind is
        /// ignored. Example: 1970-01-02 00:01:05 gives (1*24+0)*60+1)*60+5 = 86465.
        /// </summary>
        static public long DateTimeToUnixTime(DateTime dateTime)
        {
            TimeSpan span = dateTime.Subtract(SQLiteLibrary.UnixEpoch);
            return ((span.Days * 24L + span.Hours) * 60L + span.Minutes) * 60L + span.Seconds;
        }
        /// <summary>
        /// The result has DateTimeKind.Unspecified, matching the epoch it is added to.
        /// </summary>
        static public DateTime UnixTimeToDateTime(long unixTime)
        {
            return SQLiteLibrary.UnixEpoch.AddSeconds(unixTime);
        }
    }
}
