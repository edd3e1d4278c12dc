/*
 * Supplies a filter's table of unique values. It rebuilds the table through a
 * UniqueValuesTableBase only when the filter asks for a refresh or an update, and otherwise reuses
 * the filter's existing table. On rebuild, the IsChecked ticks of the old table are carried over
 * to rows of the new one that have the same value, so selections survive the refresh. Every path
 * hands a table through a UniqueValuesDataTableManager and returns its DataTable.
 */
using System.Collections.Generic;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;

namespace Syrofen.Framework.ChangeLog.Support
{
    public class ChangeLogUniqueValuesRetriever
    {
        private const string IsCheckedColumnName = "IsChecked";

        public ChangeLogUniqueValuesRetriever(Syrofen.Framework.ChangeLog.Manager.IChangeLogUniqueValuesElement filter, UniqueValuesTableBase uniqueValuesTable)
        {
            Filter = filter;
            UniqueValuesTable = uniqueValuesTable;
        }

        public DataTable RetrieveFilterUniqueValues(out bool cancelled)
        {
            DataTable uniqueValues = null;
            // cancelled stays false unless GetUniqueValuesTable reports a cancellation.
            cancelled = false;

            if (Filter.RequiresRefresh || Filter.NeedsUniqueValuesUpdate)
            {
                DataTable newUniqueValuesTable = UniqueValuesTable.GetUniqueValuesTable(out cancelled);
                IDataTableManager dataTableManager = new Syrofen.Framework.ChangeLog.Manager.UniqueValuesDataTableManager(newUniqueValuesTable);

                // Ticks are copied only when there is an old table with an IsChecked column and at
                // least one row.
                if (Filter.UniqueValues != null &&
                    Filter.UniqueValues.Columns[IsCheckedColumnName] != null &&
                    Filter.UniqueValues.Rows.Count > 0)
                {
                    // Ticks are copied into the manager's table, which is the one returned, so
                    // they reach the caller.
                    CopyCheckedState(Filter.ColumnName, Filter.IDFieldName, Filter.UniqueValues,
                        dataTableManager.DataTable);
                }
                uniqueValues = dataTableManager.DataTable;
            }
            else if (Filter.UniqueValues != null)
            {
                uniqueValues = new Syrofen.Framework.ChangeLog.Manager.UniqueValuesDataTableManager(Filter.UniqueValues).DataTable;
            }
            else
            {
                // With no existing table and no refresh flag, an empty table is returned rather
                // than null.
                uniqueValues = new Syrofen.Framework.ChangeLog.Manager.UniqueValuesDataTableManager(new DataTable()).DataTable;
            }
            return uniqueValues;
        }

        public System.Data.DataTable CopyCheckedState(string columnName, string idFieldName, DataTable oldTable, DataTable newTable)
        {
            string compareFieldName = idFieldName;
            // Rows are matched by the ID field when the old table has it, otherwise by the
            // displayed column; newTable must also have the chosen column.
            if (string.IsNullOrEmpty(compareFieldName) || oldTable.Columns[compareFieldName] == null)
            {
                compareFieldName = columnName;
            }

            // Builds one entry per distinct value, and if a value appears more than once a tick on
            // any row wins. Old rows A unticked, A ticked and null unticked give A true and <NULL>
            // false.
            IDictionary<object, bool> dictionary = DictionaryLibrary.NewDictionary<object, bool>(oldTable.Rows.Count);
            for (int i = 0; i < oldTable.Rows.Count; i++)
            {
                object s = oldTable.Rows[i][compareFieldName];
                if (s != System.DBNull.Value && s != null)
                {
                    if (!dictionary.ContainsKey(s))
                    {
                        dictionary.Add(s, (bool)oldTable.Rows[i][IsCheckedColumnName]);
                    }
                    else if (dictionary[s] == false && (bool)oldTable.Rows[i][IsCheckedColumnName])
                    {
                        dictionary[s] = (bool)oldTable.Rows[i][IsCheckedColumnName];
                    }
                }
                else if (s == System.DBNull.Value || s == null)
                {
                    // DBNull and null values share one entry under the <NULL> key.
                    if (!dictionary.ContainsKey("<NULL>"))
                    {
                        dictionary.Add("<NULL>", (bool)oldTable.Rows[i][IsCheckedColumnName]);
                    }
                    else if (dictionary["<NULL>"] == false && (bool)oldTable.Rows[i][IsCheckedColumnName])
                    {
                        dictionary["<NULL>"] = (bool)oldTable.Rows[i][IsCheckedColumnName];
                    }
                }
            }

            // New rows whose value has no entry keep their IsChecked as it is; newTable is updated
            // in place and also returned.
            for (int i = 0; i < newTable.Rows.Count; i++)
            {
                object s = newTable.Rows[i][compareFieldName];

                if (s != System.DBNull.Value && s != null && dictionary.ContainsKey(s))
                {
                    newTable.Rows[i][IsCheckedColumnName] = dictionary[s];
                }
                else if (s == System.DBNull.Value || s == null)
                {
                    if (dictionary.ContainsKey("<NULL>"))
                    {
                        newTable.Rows[i][IsCheckedColumnName] = dictionary["<NULL>"];
                    }
                }
            }
            return newTable;
        }

        private Syrofen.Framework.ChangeLog.Manager.IChangeLogUniqueValuesElement Filter { get; set; }
        private UniqueValuesTableBase UniqueValuesTable { get; set; }
    }
}
