using System;
using System.Runtime.InteropServices;

namespace Syrofen.SQLite {
    public partial class SQLiteDataReader
    {
        /// <summary>
        /// Copies up to length bytes of the blob from dataOffset on and returns how many were
        /// copied (0 past the end); with no buffer it returns the blob's whole length.
        /// </summary>
        unsafe public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            byte* pBlob = (byte*)NativeMethods.sqlite3_column_blob(statement.getStmt(), ordinal);
            long blobLength = NativeMethods.sqlite3_column_bytes(statement.getStmt(), ordinal);
            if (buffer == null)
            {
                return blobLength;
            }
            long count = Math.Min(length, blobLength - dataOffset);
            if (count <= 0)
            {
                return 0;
            }
            Marshal.Copy((IntPtr)(pBlob + dataOffset), buffer, bufferOffset, (int)count);
            return count;
        }
    }
}
