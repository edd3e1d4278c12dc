using System.Data.Common;

namespace Syrofen.SQLite {
    /// <summary>
    /// A failed native call; ErrorCode holds the native result code and Message the text the
    /// library gave for it.
    /// </summary>
    public class SQLiteException
      : DbException
    {
        public SQLiteException(int errorCode, string errMsg)
          : base(errMsg, errorCode)
        {
        }
    }
}
