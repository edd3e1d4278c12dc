using System;
using System.Text;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using System.Data.SqlClient;
using System.Data;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Microsoft.SqlServer.Types;

namespace Bentley.EngineeringContent.Storage.SqlServer
    {
    internal delegate void CancelRequest(object sender, EventArgs e);
    /// <summary>
    /// The Concrete implementation that handles returned data from sql queries 
    /// </summary>
    public class DataRowCursor : IECDataRowCursor, IDisposable
        {
        private IECDataRowDefinition m_def = null;
        private SqlCommand m_cmd = null;
        //data reader
        private SqlDataReader m_results = null;
        //row count
        private int m_resultCount;
        //get the hashcode
        private bool m_getHashCode;
        //if the row will result in everything locked
        private bool m_cursorLocksRows;
        //if this has been cleaned up.
        private bool m_isDisposed;

        /// <summary>
        /// This flag is checked at the start of Read and in its general catch, so a cancelled
        /// cursor reports end of data.
        /// </summary>
        private bool m_cancelled = false;

        //locked_by_current
        private static readonly IECLockInfo LockedByCurrent = new ECLockInfo(ECLockState.LockedByCurrent, true, null);

        //not locked
        private static readonly IECLockInfo NotLocked = new ECLockInfo(ECLockState.Unlocked, false, null);

        //constructor
        internal DataRowCursor(SqlCommand command, IECDataRowDefinition definition, bool getHashCode, bool cursorLocksRows)
            {
            // The command is not executed here. It runs on the first Read.
            m_def = definition;
            m_cmd = command;
            m_getHashCode = getHashCode;
            m_cursorLocksRows = cursorLocksRows;
            }

        // Destructor of DataRowCursor object
        ~DataRowCursor()
            {
            Dispose(false);
            }

        /// <summary>
        /// Cancels the Command and then closes out the DataReader, whether it was in the middle of doing stuff or not
        /// </summary>
        public void DoCancelRequest(object sender, object args)
            {
            // This needs to be locked to avoid having a Command be in the middle of being
            // opened or closed during the cancel
            lock (m_cmd)
                {
                // The flag is set before Cancel so that a non-SQL exception raised by the
                // interrupted read is treated as end of data.
                m_cancelled = true;
                RelationalStorageSession session = sender as RelationalStorageSession;
                // The sender is expected to be the RelationalStorageSession that raised the event.
                // A new delegate for the same target and method removes the existing subscription.
                session.OnCancelRequest -= new CancelRequest(DoCancelRequest);
                m_cmd.Cancel();
                }
            }

        /// <summary>
        /// Gets the state of the cursor, checks to see if the rows are locked.
        /// </summary>
        public IECLockInfo LockInfo
            {
            get
                {
                if (m_cursorLocksRows)
                    {
                    return LockedByCurrent;
                    }
                else
                    {
                    return NotLocked;
                    }
                }
            }

        /// <summary>
        /// Gets the count of the results
        /// </summary>
        public int ResultCount
            {
            get { return m_resultCount; }
            internal set { m_resultCount = value; }
            }

        /// <summary>
        /// Gets the row definition.
        /// </summary>
        public IECDataRowDefinition RowDefinition
            {
            get { return m_def; }
            }

        #region IDisposable implementation
        /// <summary>
        /// Dispose of cursor
        /// </summary>
        public void Dispose()
            {
            if (m_isDisposed)
                {
                return;
                }
            // False indicates not called from DataRowCursor destructor.
            // True indicates Close is being called.
            Dispose(true);

            // The finalizer has nothing left to do once the reader is closed.
            GC.SuppressFinalize(this);  // Takes this object off of the finalization queue 
            }

        private void Dispose(bool disposing)
            {
            if (m_isDisposed)
                {
                return;
                }
            // From the finalizer, disposing is false and the reader is not touched, because it may
            // already have been finalized.
            if (disposing)
                {
                Close();
                }
            m_isDisposed = true;
            }

        #endregion

        /// <summary>
        /// Close the data reader
        /// </summary>
        public void Close()
            {
            if (null != m_results)
                {
                m_results.Close();
                // With the reader set to null, a later Read executes the command again.
                m_results = null;
                }
            }

        //read a row
        /// <summary>
        /// Read the next row and return the result
        /// </summary>
        /// <returns> an IECDataRow or null if there are no more results</returns>
        public IECDataRow Read()
            {
            if (m_cancelled)
                return null;
            try
                {
                if (null == m_results)
                    {
                    // SingleResult limits the reader to the first result set.
                    m_results = m_cmd.ExecuteReader(CommandBehavior.SingleResult);
                    }
                else if (m_results.IsClosed)
                    return null;

                if (!m_results.Read())
                    {
                    // The reader is kept while closed, so later Reads return null through IsClosed
                    // instead of executing the command again.
                    m_results.Close();
                    return null;
                    }
                ECDataRow ecrow = new ECDataRow(m_def);
                PopulateRow(ecrow);
                return ecrow;
                }
            catch (SqlException e)
                {
                // A cancelled cursor reports end of data. Error 6522 gets a localized user-facing
                // message, and other SQL errors are wrapped.
                if (m_cancelled)
                    return null;
                if (6522 == e.Number)
                    {
                    throw ExceptionHelper.UserFriendlyException(ExceptionHelper.GetLocalizedString("SQLServerError6522"), e);
                    }
                throw ExceptionHelper.ProgrammerException("Read failed.", e);
                }
            catch (Exception e)
                {
                if (m_cancelled)
                    return null;
                throw ExceptionHelper.ProgrammerException("Read failed.", e);
                }
            }

        //populate the row with given values
        private void PopulateRow(ECDataRow row)
            {
            int numResults = m_def.Columns.Count;
            // When a hash code is requested, the last column holds it as Int32 and is left out of
            // the value loop. With 5 columns, values come from 0 to 3 and the hash comes from 4.
            if (m_getHashCode)
                {
                --numResults;
                if (!m_results.IsDBNull(numResults))
                    {
                    ECCursorModifiersHashCodeHelper.SetIn(row, m_results.GetInt32(numResults));
                    }
                }
            int i;
            for (i = 0; i < numResults; i++)
                {
                // Null is handled before the type switch, so the typed getters never see DBNull.
                if (m_results.IsDBNull(i))
                    {
                    row.SetToNull(i);
                    continue;
                    }
                IECColumnDefinition columnDefinition = (m_def.Columns[i] as IECColumnDefinition);
                switch (columnDefinition.DataType)
                    {
                    case ECRelationalDataTypes.RELDATATYPE_Date:
                        row.SetDate(i, m_results.GetDateTime(i));
                        break;
                    // Currency and single columns come as RELDATATYPE_Double (ECRelationalDataTypes has no other member for them).
                    case ECRelationalDataTypes.RELDATATYPE_Double:
                        row.SetDouble(i, GetDouble(i));
                        break;
                    case ECRelationalDataTypes.RELDATATYPE_Integer:
                        row.SetInteger(i, GetInteger(i));
                        break;
                    case ECRelationalDataTypes.RELDATATYPE_String:
                    case ECRelationalDataTypes.RELDATATYPE_LargeString:
                        // GetValue with ToString accepts any column type as text.
                        row.SetString(i, m_results.GetValue(i).ToString());
                        break;
                    case ECRelationalDataTypes.RELDATATYPE_Geography:
                        PopulateGeography(row, i);
                        break;
                    case ECRelationalDataTypes.RELDATATYPE_Geometry:
                        PopulateGeometry(row, i);
                        break;
                    default:
                        throw ExceptionHelper.NotSupportedException("Data Type", columnDefinition.DataType);
                    }
                }
            }

        private void PopulateGeography(ECDataRow row, int i)
            {
            // A converter result of null is stored as a null column.
            SqlGeography geog = SqlGeography.Deserialize(m_results.GetSqlBytes(i));
            IOgcGeometry temp = SqlGeographyConverter.Convert(geog);
            if (null == temp)
                {
                row.SetToNull(i);
                }
            else
                {
                row.SetGeometry(i, temp);
                }
            }

        private void PopulateGeometry(ECDataRow row, int i)
            {
            SqlGeometry geom = SqlGeometry.Deserialize(m_results.GetSqlBytes(i));
            IOgcGeometry temp = SqlGeometryConverter.Convert(geom);
            if (null == temp)
                {
                row.SetToNull(i);
                }
            else
                {
                row.SetGeometry(i, temp);
                }
            }

        /// <summary>
        /// SQL Server may return any of these types for an integer column. The decimal cast drops
        /// fractions and throws OverflowException outside the Int32 range. The Int64 cast is
        /// unchecked by default, so 4294967297 becomes 1.
        /// </summary>
        private int GetInteger(int i)
            {
            int val = default(Int32);
            object obj = m_results.GetSqlValue(i);
            if (obj is System.Data.SqlTypes.SqlDecimal)
                {
                val = (int)((System.Data.SqlTypes.SqlDecimal)obj).Value;
                }
            else if (obj is System.Data.SqlTypes.SqlInt16)
                {
                val = (int)((System.Data.SqlTypes.SqlInt16)obj).Value;
                }
            else if (obj is System.Data.SqlTypes.SqlInt32)
                {
                val = ((System.Data.SqlTypes.SqlInt32)obj).Value;
                }
            else if (obj is System.Data.SqlTypes.SqlInt64)
                {
                val = (int)((System.Data.SqlTypes.SqlInt64)obj).Value;
                }
            else if (obj is System.Data.SqlTypes.SqlByte)
                {
                val = ((System.Data.SqlTypes.SqlByte)obj).Value;
                }
            else
                {
                throw ExceptionHelper.NotSupportedException("SQL Type: ", obj.GetType());
                }
            return val;
            }
        /// <summary>
        /// Decimal and money values converted to double may lose precision. Single widens exactly.
        /// </summary>
        private double GetDouble(int i)
            {
            double val = default(Double);
            object obj = m_results.GetSqlValue(i);
            if (obj is System.Data.SqlTypes.SqlDouble)
                {
                val = ((System.Data.SqlTypes.SqlDouble)obj).Value;
                }
            else if (obj is System.Data.SqlTypes.SqlDecimal)
                {
                val = (double)((System.Data.SqlTypes.SqlDecimal)obj).Value;
                }
            else if (obj is System.Data.SqlTypes.SqlSingle)
                {
                val = ((System.Data.SqlTypes.SqlSingle)obj).Value;
                }
            else if (obj is System.Data.SqlTypes.SqlMoney)
                {
                val = (double)((System.Data.SqlTypes.SqlMoney)obj).Value;
                }
            else
                {
                throw ExceptionHelper.NotSupportedException("SQL Type: " + obj.GetType());
                }
            return val;
            }
        }
    }
