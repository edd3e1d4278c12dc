/*
 * Extends IDataSourceConnection with a path and connection string, table and column discovery, and
 * a select statement for each query kind.
 */
using System.Collections.Generic;

namespace Syrofen.SCADA.Domain
{
    public interface IDatabaseDataSourceConnection : IDataSourceConnection
    {
        string DataSourcePath { get; set; }
        string ConnectionString { get; set; }

        /// <summary>
        /// Each prefix and suffix pair is text placed around a date-time or a field name in SQL.
        /// </summary>
        string DateTimeSQLPrefix { get; set; }
        string DateTimeSQLSuffix { get; set; }

        string FieldNameSQLPrefix { get; set; }
        string FieldNameSQLSuffix { get; set; }


        IEnumerable<string> GetAvailableTableNames();
        IEnumerable<ColumnInfo> GetAvailableColumnsForTableName(
            string tableName);

        void RebuildConnectionString();


        string GetAvailableSignalsSelectStatement();
        string GetHistoricalSelectStatement();
        string GetHistoricalDateTimeRangeSelectStatement();
        string GetRealtimeSelectStatement();
    }
}
