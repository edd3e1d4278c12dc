/*
 * Reads every row of the HMIChangeTracking change log from a SQLite connection into a DataTable
 * shaped by the schema definition. GetEditTableAsDataTable builds the query and hands it to the
 * ReadLog override, which streams the reader's rows into the table by column position. DATETIME
 * values are converted to local time on the way in, and the table ends up keyed on ID.
 */
using System;
using System.Data;
using Syrofen.SQLite;
using Syrofen.Support.OOP.Data.Database;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.DataObjects.Log {
    public class DomainElementChangeLogSimpleReader : DomainElementChangeLogReaderBase {
        public DomainElementChangeLogSimpleReader(SQLiteConnection logConnection, DomainElementChangeLogSchemaDefinition schemaDefinition)
            : base(logConnection, schemaDefinition) {}

        public DataTable GetEditTableAsDataTable() {
            DataTable editTable = SchemaDefinition.GetEditsDataTable();
            // The query returns rows with the highest ID first.
            String sql = String.Format("SELECT * FROM {0} ORDER BY {1} DESC", "HMIChangeTracking", "ID");

            DatabaseTable changeTable = SchemaDefinition.GetTable("HMIChangeTracking"); // get the table where the change log is stored
            // Only the target table and the SQL are used by this override, so the remaining
            // arguments are passed as null or zero.
            ReadLog(editTable, null, null, 0, null, sql, null);
            return editTable;
        }

        protected override void ReadLog(DataTable changeLogTable, IDomainDataSet domainDataSet, IProcessInProgress process, int totalcount, HmIDCollection rowids, string sql, IDomainElementChangeLogDataRowLoader dataRowLoader) {
            DatabaseTable changeTable = SchemaDefinition.GetTable("HMIChangeTracking"); // get the table where the change log is stored
            
            using (SQLiteCommand command = NewSQLiteCommand(sql)) {
                command.Prepare();
                using (SQLiteDataReader dataReader = (SQLiteDataReader)command.ExecuteReader()) {
                    changeLogTable.BeginLoadData();
                    try {
                        // A single buffer is reused for every row.
                        var dataRow = new object[changeLogTable.Columns.Count];
                        while (dataReader.Read()) {
                            // Values are copied by ordinal, so the query's column order must match
                            // the schema table's columns.
                            for (int ordinal = 0; ordinal < changeTable.Columns.Count; ordinal++) {
                                String logField = changeTable.Columns[ordinal].FieldName;
                                object value = dataReader.GetValue(ordinal);
                                if (changeTable.Columns[ordinal].DataType == " DATETIME" && !(value is DBNull))
                                {
                                    // the stored time is UTC, so it has to be marked as such before conversion, otherwise
                                    // .net assumes time is in local timezone already
                                    value = Convert.ToDateTime(value).ToLocalTime();
                                }
                                dataRow[ordinal] = value;
                            }
                            // Passing false leaves the loaded rows in the Added state instead of
                            // accepting them.
                            changeLogTable.LoadDataRow(dataRow, false);
                        }
                    } finally {
                        // Running this in finally re-enables notifications and constraints and
                        // sets the ID primary key even if reading throws.
                        changeLogTable.EndLoadData();
                        SetPrimaryKey(changeLogTable, "ID");
                    }
                }
            }
        }
    }
}
