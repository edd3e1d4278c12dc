/*
 * Builds the unique-values table for one column of the change-log table in a single pass.
 * Candidate element IDs are picked from the table's extended properties, each is located by
 * position in the full ID list, and the first row seen for each value is kept along with the
 * requested extra columns. GetUniqueValuesTable optionally applies a row filter through a
 * DataView. ToTable(DataView) copies the view and carries the ID properties across, and
 * ToTable(DataTable) does the pass and sorts the result by SortColumn. Each stage reports progress
 * and timings to the optional BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using Syrofen.Domain;
using System.Data;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.ChangeLog.Support
{
    public class SinglePassUniqueValuesTable : UniqueValuesTableBase
    {
        /// <summary>
        /// The progress percentage reported when retrieval starts.
        /// </summary>
        const int UPDATE_CHECK = 25;

        public SinglePassUniqueValuesTable(BackgroundWorker backgroundWorker, DataTable sourceDataTable, string columnName,
            string uniqueValueFilter, string[] uniqueValueFilterColumnNames, string sortColumn)
            : this(backgroundWorker, sourceDataTable, columnName, uniqueValueFilter, uniqueValueFilterColumnNames, sortColumn, false)
        {
        }

        public SinglePassUniqueValuesTable(BackgroundWorker backgroundWorker, DataTable sourceDataTable, string columnName,
            string uniqueValueFilter, string[] uniqueValueFilterColumnNames, string sortColumn, bool getAllAvailableUniqueValues)
            : base(backgroundWorker, sourceDataTable, columnName, uniqueValueFilter, uniqueValueFilterColumnNames, sortColumn, getAllAvailableUniqueValues)
        {
        }

        public override DataTable GetUniqueValuesTable(out bool cancelled)
        {
            // Nothing in this class cancels, so cancelled is always false here.
            cancelled = false;

            Stopwatch stopwatch = Stopwatch.StartNew();
            DataTable dataTable = null;
            try
            {
                string label1 = TextManager.Current["changelogretriever_RetrievingDistinctValues"];
                List<string> columnNames = new List<string>();
                // The value column comes first because ToTable uses the first name as the key for
                // keeping one row per value.
                columnNames.Add(ColumnName);
                if (UniqueValueFilterColumnNames != null)
                {
                    columnNames.AddRange(UniqueValueFilterColumnNames);
                }

                ReportProgress(UPDATE_CHECK, label1);

                if (string.IsNullOrEmpty(UniqueValueFilter))
                {
                    // Without a filter the source table is passed directly, so its own ID,
                    // FilteredIDs and SelectedIDs properties drive the pass.
                    dataTable = ToTable(SourceDataTable, columnNames.ToArray());
                }
                else
                {
                    // A filtered view goes through ToTable(DataView), which sets ID to the view's
                    // rows and copies FilteredIDs and SelectedIDs from the source.
                    DataView dataView = new DataView(SourceDataTable, UniqueValueFilter, string.Empty, DataViewRowState.CurrentRows);
                    dataTable = ToTable(dataView, columnNames.ToArray());
                }
            }
            finally
            {
                stopwatch.Stop();
                // This reports a row count of 0 when an exception left the table null.
                ReportProgress(100, new object[] { this.GetType(), "GetUniqueValuesTable", stopwatch, dataTable != null ? dataTable.Rows.Count : 0 });
            }

            return dataTable;
        }

        protected override DataTable ToTable(DataView dataView, params string[] columnNames)
        {
            // Holds the IDs of the view's rows, in view order, taken from the ID column.
            IHmIDDelayedCollection col = new DataViewDelayedHmIDCollection(dataView, dataView.Table.Columns.IndexOf("ID"));
            DataTable dataTable = dataView.ToTable("HMIChangeTracking");

            // FilteredIDs and SelectedIDs point to the original DataTable as the current DataView,
            // so there's no slow conversion on a datatable. 
            dataTable.ExtendedProperties["FilteredIDs"] = dataView.Table.ExtendedProperties["FilteredIDs"];
            dataTable.ExtendedProperties["SelectedIDs"] = dataView.Table.ExtendedProperties["SelectedIDs"];
            // ID now describes the copy's rows, which ToTable(DataTable) needs in order to map IDs
            // to row positions.
            dataTable.ExtendedProperties["ID"] = col;
            return ToTable(dataTable, columnNames);
        }

        protected override DataTable ToTable(DataTable dataTable, params string[] columnNames)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            DataTable newDataTable = new DataTable("HMIChangeTracking");
            newDataTable.Locale = CultureInfo.InvariantCulture;
            int count = 0;

            try
            {
                // A null or empty column list yields an empty table with no columns, and the outer
                // finally still reports a count of 0.
                if (columnNames == null)
                {
                    return newDataTable;
                }
                if (columnNames.Length == 0)
                {
                    return newDataTable;
                }

                // BeginLoadData suspends notifications, index upkeep and constraints while rows
                // are loaded; EndLoadData in the finally restores them even on failure.
                newDataTable.BeginLoadData();
                string message1 = TextManager.Current["changelogretriever_RetrievingDistinctValues"];
                ReportProgress(90, message1);

                try
                {
                    string key1 = columnNames[0];
                    foreach (string columnName in columnNames)
                    {
                        // Column schemas come from SourceDataTable, not from dataTable, so each
                        // name must exist in the source table.
                        DataColumn dataColumn = SourceDataTable.Columns[columnName];
                        newDataTable.Columns.Add(new DataColumn(dataColumn.ColumnName, dataColumn.DataType) { Caption = dataColumn.Caption });
                    }

                    HmIDCollection idCol1 = dataTable.ExtendedProperties["ID"] as HmIDCollection;
                    IHmIDDelayedCollection idCol2 = dataTable.ExtendedProperties["FilteredIDs"] as IHmIDDelayedCollection;
                    HmIDCollection idCol3 = dataTable.ExtendedProperties["SelectedIDs"] as HmIDCollection;

                    // GetAllAvailableUniqueValues ignores the filtered list, so the values come
                    // from the selected IDs or all IDs instead.
                    if (GetAllAvailableUniqueValues)
                    {
                        idCol2 = null;
                    }

                    // Candidate IDs are taken in this priority: FilteredIDs, then SelectedIDs,
                    // then every ID in ID.
                    HmIDCollection idCol4;
                    if (idCol2 != null)
                    {
                        idCol4 = new HmIDCollection((HmIDCollection)idCol2);
                    }
                    else if (idCol3 != null)
                    {
                        idCol4 = idCol3;
                    }
                    else
                    {
                        idCol4 = idCol1;
                    }

                    // count is the number of candidate IDs, and it is what the final timing report
                    // carries, not the number of unique rows.
                    count = idCol4.Count;
                    IDictionary seenValues = new Hashtable(count);

                    int[] ids = idCol4.ToArray();
                    int[] allIDs = idCol1.ToArray();
                    object[] data = new object[columnNames.Length];

                    //DATA TABLE MUST BE SORTED BY ID IN ORDER TO USE AN EFFICIENT SEARCH ALGORITHM
                    for (int i = 0; i < ids.Length; i++)
                    {
                        int id = ids[i];
                        // The position in allIDs is used as a row index in dataTable, so ID must
                        // list IDs in row order; -1 means the ID is not in this table, and it is
                        // skipped.
                        int index = Syrofen.Framework.ChangeLog.Library.ArrayExtensions.ReverseBinarySearch(allIDs, id);

                        // We've got the index of the change log element.
                        if (index != -1)
                        {
                            object value = dataTable.Rows[index][key1];

                            // Only the first row for each value is kept, so the extra columns come
                            // from that row. Candidates 12, 15, 18 labelled B, A, B give a row B
                            // from 12 and a row A from 15. DBNull is not null here and is kept
                            // once.
                            if (value != null && seenValues[value] == null)
                            {
                                seenValues.Add(value, value);

                                for (int j = 0; j < columnNames.Length; j++)
                                {
                                    data[j] = dataTable.Rows[index][columnNames[j]];
                                }

                                // no checks since these are unique
                                newDataTable.LoadDataRow(data, false);
                            }
                        }
                    }
                }
                finally
                {
                    newDataTable.EndLoadData();
                    // Sorting by SortColumn happens after the pass and produces a fresh table, so
                    // the example above ends as A, B.
                    string sortText = SortColumn + " ASC";
                    ReportProgress(95, message1);
                    newDataTable = new DataView(newDataTable, string.Empty, sortText, DataViewRowState.CurrentRows).ToTable("HMIChangeTracking");
                    ReportProgress(100, message1);
                }
            }
            finally
            {
                stopwatch.Stop();
                ReportProgress(100, new object[] { this.GetType(), "ToTable", stopwatch, count });
            }

            return newDataTable;
        }

        protected override DataTable Distinct(DataTable dataTable, DataRowComparer<DataRow> comparer)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();

            try
            {
                // Returns the input as it is and only reports timing; ToTable already keeps one
                // row per value.
                return dataTable;
            }
            finally
            {
                stopwatch.Stop();
                ReportProgress(100, new object[] { this.GetType(), "Distinct", stopwatch, dataTable.Rows.Count, });
            }
        }

        /// <summary>
        /// Does nothing without a worker. With one, WorkerReportsProgress must be true or
        /// ReportProgress throws InvalidOperationException. userState is either a message string or
        /// an array of type, method name, stopwatch and count.
        /// </summary>
        private void ReportProgress(int percent, object userState)
        {
            if (BackgroundWorker != null)
            {
                BackgroundWorker.ReportProgress(percent, userState);
            }
        }
    }
}
