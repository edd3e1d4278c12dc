/*
 * Loads the SQLite change-tracking log into a DataSet, either in full or only the rows newer than
 * a DataSet already in memory. The public ReadChangeLog overloads count the rows, report progress
 * to an optional IProcessInProgress, and then call ReadLog. ReadLog streams typed rows from a lazy
 * reader, fills the table, keys it on ID and stores the list of read IDs in the table's
 * ExtendedProperties["ID"]. The incremental path appends the older rows with Merge2. The
 * ProcessFailed handler and the m_canceled flag let the row loops stop early, and one Stopwatch
 * times each read or merge phase for trace output.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Data.Common;
using System.Data;

using Syrofen.SQLite;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.OOP.Data.Database;

#endregion

namespace Syrofen.Domain.DataObjects.Log
{
    public class DomainElementChangeLogReader : DomainElementChangeLogReaderBase
    {
        #region Instance Variables

        /// <summary>
        /// Set by HandleProcess_ProcessFailed and checked after every row. Each public read and
        /// each merge clears it first, so a failure only stops the loop that is running.
        /// </summary>
        bool m_canceled;

        #endregion
        
        #region Constructors

        /// <summary>
        /// Only the timer is created here; the connection and schema are kept by the base class.
        /// </summary>
        public DomainElementChangeLogReader(SQLiteConnection logConnection, DomainElementChangeLogSchemaDefinition schemaDefinition)
            : base(logConnection, schemaDefinition)
        {
            this.StopWatch = new Stopwatch();
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// ReadLog starts and stops it, and LogRowsRead traces and resets it. The incremental path
        /// therefore traces the read and the Merge2 time as separate entries.
        /// </summary>
        private Stopwatch StopWatch { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads unread entries from the change log.
        /// </summary>
        public DataSet ReadChangeLog(DataSet changeLogDataSet, IDomainDataSet domainDataSet, IProcessInProgress process, IDomainElementChangeLogDataRowLoader dataRowLoader) {
            #region Check prerequisites.

            // A closed or missing connection is caught only in debug builds; release builds fail
            // later when a command runs.
            System.Diagnostics.Debug.Assert(LogConnection != null && LogConnection.State == ConnectionState.Open);
            // With no earlier table, or an empty one, there is nothing to extend, so the whole log
            // is read instead.
            if (changeLogDataSet == null || changeLogDataSet.Tables["HMIChangeTracking"] == null)
                return ReadChangeLog(domainDataSet, process, dataRowLoader);

            DataTable currentdataTable = changeLogDataSet.Tables["HMIChangeTracking"];
            if (currentdataTable.Rows.Count == 0)
                return ReadChangeLog(domainDataSet, process, dataRowLoader);

            #endregion

            #region Setup

            m_canceled = false;
            if (process != null) {
                process.ProgressDescription = TextRetriever.GetTextManagerString("ChangeLog_DetermingCount");
                process.ProgressValue = 0;
                process.ProcessFailed += new ExceptionEventHandler(HandleProcess_ProcessFailed);
            }
           
            // Tables are read ORDER BY ID DESC, so row 0 holds the highest ID already loaded. The
            // cast needs ID boxed as int.
            int lastid = (int)currentdataTable.Rows[0]["ID"];
            // For example, if the loaded table tops out at ID 10 and the log holds IDs up to 13,
            // this yields 3.
            int queryCount = GetNewRowCount(lastid);

            if(process != null) {
                process.ProgressDescription = TextRetriever.GetTextManagerString("ChangeLog_ReadingLog");
                process.ProgressValue = 100;
            }
			#endregion

            // New rows go into a fresh DataSet; the caller's DataSet is returned only when nothing
            // is new.
            if (queryCount > 0)
            {
                // Read new changes.
                var rowids = new HmIDCollection(queryCount);
                DataSet dataSet = SchemaDefinition.NewChangeLogDataSet();
                DataTable dataTable = dataSet.Tables["HMIChangeTracking"];

                if (process != null)
                {
                    process.ProgressDescription = TextRetriever.GetTextManagerString("ChangeLog_ReadingLogWithCount", new string[] { StringLibrary.GroupFormat(queryCount) });
                    process.ProgressValue = 0;
                }

				// Reading IDs 13, 12, 11 descending keeps the newest row first, which the next
				// incremental call depends on.
				string sql = string.Format("SELECT * FROM {0} WHERE {1} > {2} ORDER BY {3} DESC",
				   "HMIChangeTracking", "ID", lastid, "ID");
				ReadLog(dataTable, domainDataSet, process, queryCount, rowids, sql, dataRowLoader);
                LogRowsRead(dataTable.Rows.Count);
                // Appends the previously loaded rows (10, 9, …) after the new ones and adds their
                // IDs to the new table's ID collection.
                Merge2(dataTable, currentdataTable, process);
                
                return dataSet;
            }
            else
            {
                // Callers can rely on ExtendedProperties["ID"] being present even when no row was
                // read.
                if (changeLogDataSet.Tables["HMIChangeTracking"].ExtendedProperties["ID"] == null)
                    changeLogDataSet.Tables["HMIChangeTracking"].ExtendedProperties["ID"] =
                        new HmIDCollection();

                return changeLogDataSet;
            }
        } // end ReadChangeLog method

        /// <summary>
        /// Reads the change log.
        /// </summary>
        public DataSet ReadChangeLog(IDomainDataSet domainDataSet, IProcessInProgress process, IDomainElementChangeLogDataRowLoader dataRowLoader) {
            System.Diagnostics.Debug.Assert(LogConnection != null && LogConnection.State == ConnectionState.Open);

            m_canceled = false;

            DataSet dataSet = SchemaDefinition.NewChangeLogDataSet();
            SetupProgress(process);
            int totalCount = GetTotalCount();

            if (totalCount > 0)
            {
                if (process != null) {
                    // Builds a custom pattern from the current culture's group separator. With ","
                    // it becomes "#,##0", so 12345 shows as "12,345".
                    string groupFormat = "#" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator + "##0";
                    process.ProgressDescription = TextRetriever.GetTextManagerString("ChangeLog_ReadingLogWithCount", new string[] { totalCount.ToString(groupFormat) });
                    process.ProcessFailed += new ExceptionEventHandler(HandleProcess_ProcessFailed);
                }

                DataTable dataTable = dataSet.Tables["HMIChangeTracking"];
                // Pre-sizes the table for the expected row count so loading does not keep
                // reallocating.
                dataTable.MinimumCapacity = totalCount;
                var rowids = new HmIDCollection(totalCount);
                string sql = string.Format("SELECT * FROM {0} ORDER BY {1} DESC", "HMIChangeTracking", "ID");
                ReadLog(dataTable, domainDataSet, process, totalCount, rowids, sql, dataRowLoader);

                LogRowsRead(dataSet.Tables["HMIChangeTracking"].Rows.Count);
            }
            else 
            {
                // An empty log still yields a table carrying an empty ID collection.
                if (dataSet.Tables["HMIChangeTracking"].ExtendedProperties["ID"] == null)
                    dataSet.Tables["HMIChangeTracking"].ExtendedProperties["ID"] = new HmIDCollection();
            }

            return dataSet;
        }

        #region Override: DomainElementChangeLogReaderBase

        /// <summary>
        /// Every streamed row first goes to dataRowLoader, then into the table, and its ID is
        /// recorded. The finally block keys and tags the table even if the loop breaks on cancel or
        /// throws.
        /// </summary>
        protected override void ReadLog(DataTable changeLogTable, IDomainDataSet domainDataSet, IProcessInProgress process, int totalcount, HmIDCollection rowids, string sql, IDomainElementChangeLogDataRowLoader dataRowLoader) {
            var table = SchemaDefinition.GetEditsTable();

            try {
                StopWatch.Start();

                foreach (var values in ReadLog(sql, changeLogTable.Columns.Count, table)) {
                    dataRowLoader.LoadDataRow(values); 

                    // The id is always the first value in the array.
                    int id = (int)values[0];

                    // The first row starts bulk-load mode and applies the capacity. An empty
                    // result never enters the loop.
                    if (rowids.Count == 0) {
                        changeLogTable.MinimumCapacity = totalcount;
                        changeLogTable.BeginLoadData();
                    }

                    rowids.Add(id);

                    // No primary key exists during the load, so each call appends. Passing false
                    // leaves the rows in the Added state.
                    changeLogTable.LoadDataRow(values, false);

                    if(process != null)
                        process.ProgressValue = MathLibrary.ComputePercentage(rowids.Count, totalcount);

                    if (m_canceled)
                        break;
                } // end foreach
            }
            finally {
                StopWatch.Stop();

                changeLogTable.EndLoadData();

                // The key is set after loading, so Merge2 can later match rows by ID.
                SetPrimaryKey(changeLogTable, "ID");
                rowids.TrimToSize();
                // rowids lists IDs in read order, which is highest first.
                changeLogTable.ExtendedProperties["ID"] = rowids;
            }
        }

        #endregion

        #endregion

		#region Private Methods

		private void Merge1(DataTable dataTable1, DataTable dataTable2, IProcessInProgress process) {
			m_canceled = false;

			if (process != null) {
				process.ProgressDescription = TextRetriever.GetTextManagerString("ChangeLog_Merging");
				process.ProgressValue = 75;
			}

			try {
                var id1Values = (HmIDCollection)dataTable1.ExtendedProperties["ID"];
                var id2Values = (HmIDCollection)dataTable2.ExtendedProperties["ID"];
				// Sizes the first ID list once so that AddRange does not grow it step by step.
				id1Values.Capacity = id1Values.Count + id2Values.Count;
				id1Values.AddRange(id2Values);

				StopWatch.Start();
				// DataTable.Merge matches rows by primary key, so ReadLog must have keyed both
				// tables.
				dataTable1.Merge(dataTable2);
			}
			finally {
				StopWatch.Stop();
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "Merge", StopWatch.Elapsed + " (" + dataTable2.Rows.Count + " rows)");
                if (process != null) process.ProgressValue = 100;
			}
		}

		/// <summary>
		/// Copies each row of dataTable2 into dataTable1 by position. Because dataTable1 is keyed
		/// on ID, a row with an existing ID updates it and any other row is appended.
		/// </summary>
		private void Merge2(DataTable dataTable1, DataTable dataTable2, IProcessInProgress process) {
			m_canceled = false;

            if (process != null) {
				process.ProgressDescription = TextRetriever.GetTextManagerString("ChangeLog_Merging");
                process.ProgressValue = 0;
			}

            try {
                var id1Values = (HmIDCollection)dataTable1.ExtendedProperties["ID"];
                // Reserves room for every incoming ID before the loop.
                id1Values.Capacity = id1Values.Count + dataTable2.Rows.Count;
                dataTable1.BeginLoadData();

                try {
                    StopWatch.Start();

                    // One buffer is reused for every row, because LoadDataRow copies the values
                    // into the table.
                    object[] dataRowValues = new object[dataTable2.Columns.Count];

                    for (int i = 0; i < dataTable2.Rows.Count; i++) {

                        for (int j = 0; j < dataTable2.Columns.Count; j++) {
                            dataRowValues[j] = dataTable2.Rows[i][j];
                        } // end for loop

                        dataTable1.LoadDataRow(dataRowValues, false);

                        // Column 0 is taken as the ID, matching the layout ReadLog relies on.
                        int id1 = (int)dataRowValues[0];
                        id1Values.Add(id1);

                        if (process != null) {
                            process.ProgressValue = MathLibrary.ComputePercentage(i, dataTable2.Rows.Count);
                        }

                        if(m_canceled)
                            break;
                    } // end for loop

                }
                finally {
                    dataTable1.EndLoadData();
                    StopWatch.Stop();

                    TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "Merge", StopWatch.Elapsed + " (" + dataTable2.Rows.Count + " rows)");
                    // Releases the reserved capacity left unused when the loop stops early.
                    id1Values.TrimToSize();
                }
			}
			finally {
				if (process != null) process.ProgressValue = 100;
			}
		}

		#endregion
        
        #region Private Methods

        private void SetupProgress(IProcessInProgress process) {
            if (process != null) {
                process.ProgressDescription = TextRetriever.GetTextManagerString("ChangeLog_DetermingCount");
                process.ProgressValue = 0;
            }

        }

        /// <summary>
        /// ExecuteScalar's result is unboxed straight to int, so the provider must return COUNT(*)
        /// as an Int32.
        /// </summary>
        private int GetTotalCount() {
            int totalCount = 0;
            string sql = string.Format("SELECT COUNT(*) FROM {0}", "HMIChangeTracking");
            
            using (SQLiteCommand sqlCommand = NewSQLiteCommand(sql)) {
                totalCount = (int)sqlCommand.ExecuteScalar();
            }
            
            return totalCount;
        }

        /// <summary>
        /// Returns the number of rows with id greater than specified.
        /// </summary>
        private int GetNewRowCount(int id) {
            int queryCount = 0;
            // The id is formatted into the SQL text as a plain integer.
            string sql = string.Format("SELECT COUNT(*) FROM {0} WHERE {1} > {2}", "HMIChangeTracking", "ID", id);
            
            using (SQLiteCommand sqlCommand = NewSQLiteCommand(sql)) {
                queryCount = (int)sqlCommand.ExecuteScalar();
            }
            
            return queryCount;
        }

        /// <summary>
        /// Resets the values of the given array to null.
        /// </summary>
        private void ResetValuesToNull(object[] rowvalues) {
            if (rowvalues == null) return;

            for (int i = 0; i < rowvalues.Length; i++) {
                rowvalues[i] = null;
            }
        }

        private void LogRowsRead(int count) { LogRowsRead(count, true); }
        /// <summary>
        /// Passing reset false lets the timer keep accumulating across calls.
        /// </summary>
        private void LogRowsRead(int count, bool reset) {
            TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "ReadLog", StopWatch.Elapsed + " (" + count + " rows)");
            if(reset) StopWatch.Reset();
        }

        /// <summary>
        /// Method to quickly resolve the different types for the given field normalizing to * null * for
        /// zero integer values and coercing proper data type. Uses a case-sensitive switch statement for
        /// performance.
        /// </summary>
        private object GetDataReaderValue(SQLiteDataReader dataReader, string sqlType, int fieldIndex) {
            // Cases match the schema's type string exactly, including its leading space. For
            // INTEGER, a stored 7 returns 7 and a stored 0 returns null. Any other type falls
            // through to GetValue.
            switch (sqlType) {
                case " DATETIME":
					return dataReader.GetDateTime(fieldIndex).ToLocalTime();
                case " BOOLEAN":
                    return dataReader.GetBoolean(fieldIndex);
                case " INTEGER":
					int result = dataReader.GetInt32(fieldIndex);
					if ( result == 0) {
						return null;
					}
	               	return result;
           		case " TEXT":
					return dataReader.GetString(fieldIndex);
            }

			return dataReader.GetValue(fieldIndex);
        }

		/// <summary>
		/// An iterator, so the command and reader open on the first MoveNext and are disposed when
		/// the caller's foreach ends or breaks. Reader column i is decoded with schema column i's
		/// type, so the SELECT * column order must match the edits-table schema.
		/// </summary>
		private IEnumerable<object[]> ReadLog(string sql, int valuesCount, DatabaseTable table) {
			using (SQLiteCommand command = NewSQLiteCommand(sql))
			using (SQLiteDataReader dataReader = (SQLiteDataReader)command.ExecuteReader()) {
				while (dataReader.Read()) {
					// A new array per row, because the caller keeps each yielded array.
					var values = new object[valuesCount];

					for (int i = 0; i < table.Columns.Count; i++) {
						values[i] = GetDataReaderValue(dataReader, table.Columns[i].DataType, i);
					}

					yield return values;
				}
			}
		}

        #region Event Handlers

        /// <summary>
        /// The handler stays attached to the process after the read, so a later failure also sets
        /// the flag.
        /// </summary>
        void HandleProcess_ProcessFailed(object sender, ExceptionEventArgs e) {
            m_canceled = true;
        }

        #endregion

        #endregion
    }
}
