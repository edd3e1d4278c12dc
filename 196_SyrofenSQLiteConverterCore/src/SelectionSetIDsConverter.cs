/*
 * Removes element IDs that have no matching row in HMIModelingElement from a serialized
 * selection-set ID buffer. Convert deserializes the bytes, checks each ID with one reused query,
 * and reserializes only if an ID was dropped. DBNull passes through unchanged, and the query is
 * released by Dispose or the finalizer.
 */
using System;
using System.Data;
using Syrofen.SQLite;

using Syrofen.Domain;

namespace Syrofen.SQLiteConverter.Core
{
    public class SelectionSetIDsConverter : ValueConverterBase, IDisposable
    {
        #region Constructors 

        public SelectionSetIDsConverter(SQLiteConnection conn) : base(DbType.Binary)
        {
            // One command serves every ID, so its parameter value is shared state between checks.
            m_cmd = new SQLiteCommand(@"SELECT 1 FROM HMIModelingElement WHERE ElementID = @ElementID;", conn);
            m_cmd.Parameters.Add(new SQLiteParameter("@ElementID", DbType.Int32));
        }

        ~SelectionSetIDsConverter()
        {
            Dispose(false);
        }

        #endregion


        #region Public methods 

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override object Convert(object value)
        {
            if (value == DBNull.Value)
            {
                return value;
            }
            else
            {
                Byte[] bytes = (Byte[])value;
                Syrofen.Support.Support.HmIDCollection vcIDs = FieldLibrary.DeserializeSelectionSetIDsBuffer(bytes);
                int? nCount = null;
                bool bChanged = false;
                // Walking backwards keeps unvisited indexes valid after RemoveAt; removing index 2
                // of 4 leaves 0 and 1 in place.
                for (int i = vcIDs.Count-1; i >= 0; --i)
                {
                    m_cmd.Parameters["@ElementID"].Value = vcIDs[i];
                    if (!m_cmd.ExecuteInt32(ref nCount))
                    {
                        bChanged = true;
                        vcIDs.RemoveAt(i);
                    }
                }
                // With nothing removed, the original array is returned and no reserialization
                // happens.
                if (!bChanged)
                {
                    return bytes;
                }
                return FieldLibrary.SerializeSelectionSetIDs(vcIDs);
            }
        }

        #endregion


        #region Protected and internal methods 

        /// <summary>
        /// Nulling m_cmd makes later calls from Dispose or the finalizer do nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (m_cmd != null)
            {
                m_cmd.Dispose();
                m_cmd = null;
            }
        }


        #endregion


        #region Private data members 

        private SQLiteCommand m_cmd;

        #endregion
    }
}
