using System;
using System.Data.SqlTypes;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using Bentley.Geospatial.Support;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.EngineeringContent.SelectionCriteria;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Groups the rows one instance contributes to a single table: one singleton row that carries
    /// the key values parsed from the instance id, plus any further rows.
    /// </summary>
    class ECDbDecomposedDataRows
    {
        private ECDbTableInfo  m_table;
        private IECDataRow     m_singletonRow;
        private IList          m_nonSingletonRows;
        private string         m_instanceId;

        public static IComparer TablePriorityComparer { get { return (m_tablePriorityComparer); } }
        public ECDbTableInfo Table { get { return (m_table); } }
        public IECDataRow SingletonRow { get { return m_singletonRow; } set { m_singletonRow = value; } }
        public IList NonSingletonRows { get { return m_nonSingletonRows; } }
        public string InstanceId { get { return (m_instanceId); } }

        /// <summary>
        /// Construct a helper for use in managing connections between structural 
        /// rows between multiple tables, based on information extractable from the passed instanceId.  Rows are constructable only 
        /// in one direction -- from parent to child, container to entity, entity to property or range-class.  Thus, this may only be 
        /// used with ObjectId values.
        /// </summary>
        /// <param name="dbTableInfo">The table whose rows are managed</param>
        /// <param name="instanceId">The instance id from which the key values are parsed</param>
        public ECDbDecomposedDataRows (ECDbTableInfo dbTableInfo, string instanceId)
        {
            m_table = dbTableInfo;
            // The singleton row is created before parsing, so it exists with all-null cells even
            // when the id cannot be parsed.
            m_singletonRow = m_table.DataRowDefinition.CreateRow();
            m_instanceId = instanceId;
            // The following block of code first turns the string instanceId into an array, then parses out key values
			try
			{
				string[] instanceKey = InstanceIdConverter.Default.ParseInstanceId(instanceId);
	            // When the table defines container key columns, only those are filled; otherwise
	            // the object key columns are used.
	            if (null != dbTableInfo.ContainerKeyColumnDefinition)
				{
					// only set ObjectID fields considered keys (e.g. container class info and entity ids)
					SetKeyValue(instanceKey, dbTableInfo.ContainerKeyColumnDefinition);
				}
				else
				{
					SetKeyValue(instanceKey, dbTableInfo.ObjectKeyColumnDefinition);
				}
			}
			catch(FormatException)
			{
				// this will be true for Query All instance IDs
			}

            // Set outside the try so the list exists whether or not parsing succeeds.
            m_nonSingletonRows = new ArrayList();
        }

        #region helpers

        /// <summary>
        /// Parse array of key values and set row to these key values
        /// </summary>
        /// <param name="keyVals">Array of key values</param>
        /// <param name="keyDef">List of column definitions describing keys</param>
        private void SetKeyValue(string[] keyVals, IList<IECColumnDefinition> keyDef)
        {
            // A table with no key definition leaves the row without key values.
            if (null == keyDef)
                return;

            // The key parts are matched to key columns by position, so keyVals must have at least
            // keyDef.Count entries or this throws IndexOutOfRangeException.
            for (int keyIndex = 0, count = keyDef.Count; keyIndex < count; keyIndex++)
            {
                IECColumnDefinition column = keyDef[keyIndex];
                string keyVal              = keyVals[keyIndex];
                            
                if (ECRelationalDataTypes.RELDATATYPE_Integer == column.DataType)
                {
                    // Parsing uses invariant culture so that an id reads the same on every
                    // machine; bad text throws FormatException, which the constructor catches.
                    int key = Int32.Parse(keyVal, System.Globalization.NumberFormatInfo.InvariantInfo);
                    m_singletonRow.SetInteger(column.ColumnName, key);
                }
                else if (ECRelationalDataTypes.RELDATATYPE_Double == column.DataType)
                {
                    double key = Double.Parse(keyVal, System.Globalization.NumberFormatInfo.InvariantInfo);
                    m_singletonRow.SetDouble(column.ColumnName, key);
                }
                else // Any other key type is stored as a string
                {
                    m_singletonRow.SetString(column.ColumnName, keyVal);
                }
            }
        }

        /// <summary>
        /// A ComparerByTablePriority class that implements IComparer
        /// </summary>
        public class ComparerByTablePriority : IComparer
        {
            /// <summary>
            /// Orders lower PriorityLevel first and returns 0 for equal levels, so any sort that
            /// uses it leaves equal-priority tables in no fixed order.
            /// </summary>
            public int Compare(object x, object y)
            {
                int Result = 0;
                // The casts throw InvalidCastException for anything other than
                // ECDbDecomposedDataRows; a null argument throws NullReferenceException at the
                // Table access.
                ECDbDecomposedDataRows DataRows1 = (ECDbDecomposedDataRows)x;
                ECDbDecomposedDataRows DataRows2 = (ECDbDecomposedDataRows)y;

                if (DataRows1.Table.PriorityLevel < DataRows2.Table.PriorityLevel)
                {
                    Result = -1;
                }
                else if (DataRows1.Table.PriorityLevel > DataRows2.Table.PriorityLevel)
                {
                    Result = 1;
                }
                return Result;
            }
        }

        private static IComparer m_tablePriorityComparer = new ComparerByTablePriority();
        
        #endregion
    }
}
