using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using Bentley.Geospatial.Support;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Concrete implementation of IECDataRowDefinition.
    /// </summary> 
    public class ECDataRowDefinition : IECDataRowDefinition, System.ICloneable, IECDump
    {
        private IList                           m_columns;
        /// <summary>
        /// This is a lazy cache from each looked-up name to its index; it is not rebuilt when
        /// Columns changes, so indices cached before adding or removing columns go stale.
        /// </summary>
        private Dictionary<string, int>         m_nameToIndexMap;

        public IList Columns { get { return m_columns; } }

        public ECDataRowDefinition ()
        {
            m_columns = new ArrayList();
            m_nameToIndexMap = null;
        }

        /// <summary>
        /// Writes a complete textual dump of an IRelationalDataRowDefinition
        /// </summary>
        /// <param name="writer">A TextWriter with which to write the dump</param>
		/// <param name="preStr">A prefix string to prepend to all output messages (e.g. for proper indentation ...)</param>
		public void Dump (TextWriter writer, string preStr)
		{
			writer.WriteLine (preStr + "IECDataRowDefinition.Columns: ");
            if (null != Columns)
            {
			    for (int i = 0; i < Columns.Count; i++) 
			    {
				    writer.WriteLine (preStr + "  Columns[" + i + "] :");
				    ((IECColumnDefinition) Columns[i]).Dump (writer, preStr + "  ");
			    }
            }
            else
            {
                writer.WriteLine (preStr + "  NOT SET");
            }
		}

        /// <summary>
        /// Fetch the ordinal position or index of the specified column.  This method searches for a full and matching 
        /// column name first (i.e. 'myColumn'), and then, failing that, attempts to match the 
        /// fully qualified name ('MyTable.myColumn'), succeeding upon the first match.  If it 
        /// fails, however, the method returns -1.  Results are cached by name.
        /// </summary>
        /// <param name="columnName">A column name, potentially fully qualified</param>
        /// <returns>The unique ordinal position or index of this column to the rest of the row, or -1 if not found</returns>
        public int GetColumnIndexByName (string columnName)
        {
            // The first call only creates the map and skips the lookup, which is safe because an
            // empty map would miss anyway.
            int foundIndex;

            if (null == m_nameToIndexMap)
            {
                m_nameToIndexMap = new Dictionary<string, int>();
            }
            else if (m_nameToIndexMap.TryGetValue (columnName, out foundIndex))
            {
                return (foundIndex);
            }

            foundIndex = -1;
            // The loop stops at the first match. Within each column the bare name is tried first
            // and then "Table.Column", so a column earlier in the list wins even if a later one
            // has the same bare name.
            for (int i = 0; i < Columns.Count && -1 == foundIndex; i++)
            {
                IECColumnDefinition  columnDef = (IECColumnDefinition) Columns[i];

                // 
                // First try locating an exact match on 'ColumnName'
                // 
                if (string.Equals (columnName, columnDef.ColumnName))
                {
                    foundIndex = i;
                }
                // 
                // Fall back to 'Table.ColumnName'
                // 
                else if (string.Equals (columnName, columnDef.TableName + "." + columnDef.ColumnName))
                {
                    foundIndex = i;
                }
            }

            // A miss is cached as -1 too, so repeated lookups of an unknown name skip the scan; a
            // null columnName would throw here because dictionary keys cannot be null.
            m_nameToIndexMap.Add (columnName, foundIndex);
            return (foundIndex);
        }

        /// <summary>
        /// Define a new blank IECDataRow instance for this table (but not actually added to the IECDataRows collection yet)
        /// </summary>
        /// <returns>An empty IECDataRow object</returns>
        public IECDataRow CreateRow ()
        {
            // just pass the responsibility down to the constructor
            return (new ECDataRow(this));
        }

        #region ICloneable Members

        object System.ICloneable.Clone ()
        {
            return (Clone ());
        }

        /// <summary>
        /// Clone this row definition, including a copy of each column
        /// </summary>
        /// <returns>A copy of this row definition, including a clone of each column</returns>
        public IECDataRowDefinition Clone ()
        {
            ECDataRowDefinition newRowDefinition = new ECDataRowDefinition();

            // clone each of its columns into 'other'
            foreach (IECColumnDefinition colDefn in this.Columns)
            {
                // Each column is cloned, but the name cache is not copied, so the new definition
                // rebuilds it on its own first lookup.
                newRowDefinition.Columns.Add(colDefn.Clone());
            }

            return newRowDefinition;
        }

        #endregion
    }
}
