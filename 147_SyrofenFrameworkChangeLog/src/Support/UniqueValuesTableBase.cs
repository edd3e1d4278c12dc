/*
 * Holds the settings shared by unique-values builders: the source table, the value column, an
 * optional row filter with its extra columns, the sort column, a worker for progress and a flag to
 * ignore filtered IDs. All of them are set once in the constructor. Subclasses implement
 * GetUniqueValuesTable and Distinct and may override the ToTable pair, whose defaults return null.
 */
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using Syrofen.Domain;

namespace Syrofen.Framework.ChangeLog.Support
{
    public abstract class UniqueValuesTableBase
    {
        public UniqueValuesTableBase(BackgroundWorker backgroundWorker, DataTable sourceDataTable, string columnName, 
            string uniqueValueFilter, string[] uniqueValueFilterColumnNames, string sortColumn, bool getAllAvailableUniqueValues)
        {
            BackgroundWorker = backgroundWorker;
            SourceDataTable = sourceDataTable;
            ColumnName = columnName;
            UniqueValueFilter = uniqueValueFilter;
            UniqueValueFilterColumnNames = uniqueValueFilterColumnNames;
            SortColumn = sortColumn;
            GetAllAvailableUniqueValues = getAllAvailableUniqueValues;
        }

        public abstract DataTable GetUniqueValuesTable(out bool cancelled);

        /// <summary>
        /// Builds a DataView and reports its construction time at 0 percent as an array of type,
        /// method name and stopwatch. Unlike the reports from SinglePassUniqueValuesTable, this
        /// array has no count.
        /// </summary>
        protected virtual DataView NewDataView(DataTable dataTable, string filter, string sort, DataViewRowState rowState)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                return new DataView(dataTable, filter, sort, rowState);
            }
            finally
            {
                stopwatch.Stop();
                if (BackgroundWorker != null)
                {
                    BackgroundWorker.ReportProgress(0, new object[] { this.GetType(), "NewDataView", stopwatch });
                }
            }
        }

        /// <summary>
        /// Returns null unless overridden, so a subclass without an override produces no table
        /// here.
        /// </summary>
        protected virtual DataTable ToTable(DataView dataView, params string[] columnNames)
        {
            return null;
        }

        /// <summary>
        /// Also returns null unless overridden; SinglePassUniqueValuesTable overrides both
        /// overloads.
        /// </summary>
        protected virtual DataTable ToTable(DataTable dataTable, params string[] columnNames)
        {
            return null;
        }

        protected abstract DataTable Distinct(DataTable dataTable, DataRowComparer<DataRow> comparer);

        protected string ColumnName { get; private set; }
        protected string UniqueValueFilter { get; private set; }
        protected string[] UniqueValueFilterColumnNames { get; private set; }
        protected string SortColumn { get; private set; }
        protected BackgroundWorker BackgroundWorker { get; private set; }
        protected DataTable SourceDataTable { get; private set; }
        protected bool GetAllAvailableUniqueValues { get; private set; }
    }
}
