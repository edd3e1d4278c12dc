using System;
using Syrofen.SCADA.Domain.Citect;

namespace Syrofen.SCADA.Domain
{
    public class ScadaFactory
    {
        private ScadaFactory()
        {
        }

        /// <summary>
        /// Creates a CITECT data source.
        /// </summary>
        public static DataSourceBase NewCitectDataSource(bool isRemoteServer, string remoteServerName, bool authenticationRequired, string userName, string password, int samplePeriodInSeconds, bool historical)
        {
            if (!historical)
            {
            // historical false gives the real-time data source; any other value falls through to
            // the historical one.
            return new CitectRealtimeDataSource(new CitectRealtimeDataSourceConnection(isRemoteServer, remoteServerName,
                                                                                   authenticationRequired, userName,
                                                                                   password, samplePeriodInSeconds));
            }

            return new CitectHistoricalDataSource(new CitectHistoricalDataSourceConnection(isRemoteServer, remoteServerName,
                authenticationRequired, userName,
                password, samplePeriodInSeconds));
        }



        /// <summary>
        /// Creates a specialized database source given one of the premade specialized databases with data format definitions
        /// and  the database path
        /// </summary>
        /// <param name="scadaDataSourceType">The specialized source</param>
        /// <param name="databaseDataSourceFormat">The expected format of the database specified</param>
        /// <param name="dataSourcePath">The data source path</param>
        /// <returns>A specialized scada database based on the expected database data source format with the specified path</returns>
        public static DataSourceBase NewDatabaseDataSource(DatabaseDataSourceType scadaDataSourceType,
            DatabaseDataSourceFormat databaseDataSourceFormat, string dataSourcePath)
        {
            // Only the file-based types receive dataSourcePath. The OleDb, Oracle and Sql
            // connections are built without it, so their settings come from elsewhere.
            switch (scadaDataSourceType)
            {
                case DatabaseDataSourceType.Access120:
                    return new DatabaseDataSource(new Access120DataSourceConnection(dataSourcePath), databaseDataSourceFormat);
                case DatabaseDataSourceType.Access40:
                    return new DatabaseDataSource(new Access40DataSourceConnection(dataSourcePath), databaseDataSourceFormat);
                case DatabaseDataSourceType.Access30:
                    return new DatabaseDataSource(new Access30DataSourceConnection(dataSourcePath), databaseDataSourceFormat);
                case DatabaseDataSourceType.Access20:
                    return new DatabaseDataSource(new Access20DataSourceConnection(dataSourcePath), databaseDataSourceFormat);
                case DatabaseDataSourceType.Excel120:
                    return new DatabaseDataSource(new Excel120DataSourceConnection(dataSourcePath), databaseDataSourceFormat);
                case DatabaseDataSourceType.Excel80:
                    return new DatabaseDataSource(new Excel80DataSourceConnection(dataSourcePath), databaseDataSourceFormat);
                case DatabaseDataSourceType.Excel50:
                    return new DatabaseDataSource(new Excel50DataSourceConnection(dataSourcePath), databaseDataSourceFormat);
                case DatabaseDataSourceType.Excel40:
                    return new DatabaseDataSource(new Excel40DataSourceConnection(dataSourcePath), databaseDataSourceFormat);
                case DatabaseDataSourceType.Excel30:
                    return new DatabaseDataSource(new Excel30DataSourceConnection(dataSourcePath), databaseDataSourceFormat);
                case DatabaseDataSourceType.OdbcConnection:
                    return new DatabaseDataSource(new ODBCDataSourceConnection(dataSourcePath), databaseDataSourceFormat);
                case DatabaseDataSourceType.OleDbConnection:
                    return new DatabaseDataSource(new OleDbDataSourceConnection(), databaseDataSourceFormat);
                case DatabaseDataSourceType.OracleConnection:
                    return new DatabaseDataSource(new OracleDataSourceConnection(), databaseDataSourceFormat);
                case DatabaseDataSourceType.SqlConnection:
                    return new DatabaseDataSource(new SqlDataSourceConnection(), databaseDataSourceFormat);
            }

            // Reached for any enum value not listed above, so callers must handle a null result.
            return null;
        }

        /// <summary>
        /// Creates a new <see cref="ScadaSignal"/>. This scada signal will be recognized as such
        /// as long as the <paramref name="tableName"/> and the <paramref name="signalName"/>
        /// as unchanged, as the combination of strings is considered a unique signature. 
        /// </summary>
        public static ScadaSignal NewScadaSignal(string tableName, string signalName)
        {
            // The label joins table and signal with an underscore. Table "T1" and signal "P_1"
            // give "T1_P_1", which is also the label for table "T1_P" and signal "1".
            return new ScadaSignal(signalName, tableName + "_" + signalName, tableName);
        }
        /// <summary>
        /// Convenience method for cases where the object signalValue requires no processing, and
        /// when the column type is known to be all doubles. Infers a GoodInteger, but may be
        /// misinterpreted as GoodDouble
        /// </summary>
        /// <param name="signalValue">The object associated with the the signal</param>
        /// <param name="signalDateTime">The time associated with the signal value</param>
        /// <returns>a <see cref="ISignalValue"/> such that GoodDouble is preferred if known to be doubles.</param></returns>
        public static ISignalValue NewSignalValue(object signalValue, DateTime signalDateTime)
        {
            // Null and DBNull have no quality (none); anything else is good.
            SignalValueQuality signalValueQuality = signalValue == null || signalValue is DBNull ? SignalValueQuality.none : SignalValueQuality.good;

            return NewSignalValue(signalValue, signalDateTime, signalValueQuality);
        }

        /// <summary>
        /// Convenience method for cases where the object signalValue requires no processing, and
        /// when the column type is known to be all doubles
        /// </summary>
        /// <param name="signalValue">The object associated with the the signal</param>
        /// <param name="signalDateTime">The time associated with the signal value</param>
        /// <param name="signalQuality">The signal quality associated with the <paramref name="signalValue"/> </param>
        /// <returns>a <see cref="ISignalValue"/> such that GoodDouble is preferred if known to be doubles.</param></returns>
        public static ISignalValue NewSignalValue(object signalValue, DateTime signalDateTime, SignalValueQuality signalQuality)
        {
            // Only a boxed double becomes a DoubleSignalValue. Float, decimal and numeric strings
            // go to the general SignalValue.
            if (signalValue is double)
            {
                return new DoubleSignalValue((double)signalValue, signalDateTime, signalQuality);
            }
            else
            {
                return new SignalValue(signalValue, signalDateTime, signalQuality);
            }
        }
    }
}
