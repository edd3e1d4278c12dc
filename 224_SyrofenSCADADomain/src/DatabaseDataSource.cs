/*
 * Implements a SCADA data source backed by a database connection. It holds the field names and SQL
 * statements that describe where signal names, values, timestamps and questionable flags are
 * found, and it forwards signal, column and historical-range reads to a
 * DatabaseDataSourceConnectionBase. The constructor passes itself to that connection through
 * SetDatabaseDataSource when the connection is of that type. Changing the format, the table name
 * or the signal name field clears the connection's available-signals cache. Each select statement,
 * when blank, lazily falls back to the connection's default, and setting a new non-empty statement
 * logs an information message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain
{
    public class DatabaseDataSource : DataSourceBatchBase, IDatabaseDataSource, IAdvancedSQL
    {
        /// <summary>
        /// Backing field for SourceFormat; the setter compares against it to decide whether to
        /// reset the connection's cache.
        /// </summary>
        private DatabaseDataSourceFormat m_databaseDataSourceFormat;
        private string m_signalNameField;
        private string m_signalValueField;
        private string m_signalDateTimeField;
        private string m_signalQuestionableField;
        /// <summary>
        /// The four statement fields stay blank until either set or filled from the connection
        /// default on first read.
        /// </summary>
        private string m_availableSignalsSelectStatement;
        private string m_realtimeSelectStatement;
        private string m_historicalSelectStatement;
        private string m_historicalDateTimeRangeSelectStatement;
        /// <summary>
        /// Holds the text after spacing normalization, not the raw value that was assigned.
        /// </summary>
        private string m_customizedSQLStatement;

        public DatabaseDataSource(IDatabaseDataSourceConnection databaseDataSourceConnection,
                                  DatabaseDataSourceFormat databaseDataSourceFormat)
            : base(databaseDataSourceConnection)
        {
            // These setters run before the registration below, so any cache reset they trigger
            // reaches the connection before it has been given this source.
            SourceFormat = databaseDataSourceFormat;
            // The default field names are read from TextManager entries each time a source is
            // built.
            SignalNameField = DefaultSignalNameField;
            SignalValueField = DefaultSignalValueField;
            SignalDateTimeField = DefaultSignalDateTimeField;
            SignalQuestionableField = DefaultSignalQuestionableField;

            // Only connections derived from DatabaseDataSourceConnectionBase are told about this
            // source; other IDatabaseDataSourceConnection types are not.
            if (databaseDataSourceConnection is DatabaseDataSourceConnectionBase)
            {
                ((DatabaseDataSourceConnectionBase)databaseDataSourceConnection).SetDatabaseDataSource(this);
            }
        }

        public IDatabaseDataSourceConnection Connection
        {
            get
            {
                // The as-cast gives null when the stored base connection does not implement
                // IDatabaseDataSourceConnection.
                return m_dataSourceConnection as IDatabaseDataSourceConnection;
            }
        }

        /// <remarks>
        /// Setting this value will reset the available signals cache on the connection object.
        /// </remarks>
        public DatabaseDataSourceFormat SourceFormat
        {
            get
            {
                return m_databaseDataSourceFormat;
            }

            set
            {
                // Resets the cache only when the format actually changes, but always stores the
                // value.
                if (value != m_databaseDataSourceFormat)
                {
                    DatabaseConnection.ResetAvailableSignalsCache();
                }

                m_databaseDataSourceFormat = value;
            }
        }

        /// <remarks>
        /// Setting this value will reset the available signals cache on the connection object.
        /// </remarks>
        public string SignalNameField
        {
            get
            {
                return m_signalNameField;
            }

            set
            {
                // Compares ordinally and case-sensitively, so changing only the case of the name
                // still clears the cache.
                if (value != m_signalNameField)
                {
                    DatabaseConnection.ResetAvailableSignalsCache();
                }

                m_signalNameField = value;
            }
        }

        /// <summary>
        /// Unlike SignalNameField, changing this field does not reset the available-signals cache;
        /// the same holds for the date-time and questionable fields below.
        /// </summary>
        public string SignalValueField
        {
            get
            {
                return m_signalValueField;
            }

            set
            {
                m_signalValueField = value;
            }
        }

        public string SignalDateTimeField
        {
            get
            {
                return m_signalDateTimeField;
            }

            set
            {
                m_signalDateTimeField = value;
            }
        }

        public string SignalQuestionableField
        {
            get
            {
                return m_signalQuestionableField;
            }

            set
            {
                m_signalQuestionableField = value;
            }
        }

        public override bool IsQuestionableAvailable
        {
            get
            {
                // The questionable flag is treated as available only when a field name is
                // configured; a null or empty name turns it off.
                return String.IsNullOrEmpty(SignalQuestionableField) ? false : true;
            }
        }

        public IEnumerable<ColumnInfo> GetAvailableColumns()
        {
            // A customized SQL statement, when present, takes precedence over the table name as
            // the source of columns.
            var availableColumns = String.IsNullOrEmpty(CustomizedSQLStatement)
                                       ? DatabaseConnection.GetAvailableColumnsForTableName(TableName)
                                       : DatabaseConnection.GetAvailableColumnsFromSelectStatement(CustomizedSQLStatement);

            // Removes names that repeat without regard to case, keeping the first occurrence:
            // "Value" and later "VALUE" give one entry with the first one's data type.
            return availableColumns.Distinct(new ColumnInfoEqualityComparer());
        }

        public string CustomizedSQLStatement
        {
            get
            {
                return m_customizedSQLStatement;
            }

            set
            {
                // Passes the value through the spacing helper before storing it, so the getter can
                // return text that differs from what was assigned.
                m_customizedSQLStatement = ScadaSupportLibrary.EnsureGoodSQLStatementSpacing(value);
            }
        }

        public string DefaultAvailableSignalsSelectStatement
        {
            get
            {
                // Each Default* property asks the connection again on every read; nothing is
                // stored here.
                return Connection.GetAvailableSignalsSelectStatement();
            }
        }

        public string DefaultHistoricalSelectStatement
        {
            get
            {
                return Connection.GetHistoricalSelectStatement();
            }
        }

        public string DefaultHistoricalDateTimeRangeSelectStatement
        {
            get
            {
                return Connection.GetHistoricalDateTimeRangeSelectStatement();
            }
        }

        public string DefaultRealtimeSelectStatement
        {
            get
            {
                return Connection.GetRealtimeSelectStatement();
            }
        }

        public string AvailableSignalsSelectStatement
        {
            get
            {
                // Fills in the default once and stores it, so later changes to the connection's
                // default are not picked up until the statement is set blank again.
                if (StringLibrary.IsBlank(m_availableSignalsSelectStatement))
                {
                    m_availableSignalsSelectStatement = DefaultAvailableSignalsSelectStatement;
                }

                return m_availableSignalsSelectStatement;
            }

            set
            {
                // Assigning the current value again does nothing, so nothing is logged.
                if (m_availableSignalsSelectStatement != value)
                {
                    m_availableSignalsSelectStatement = value;

                    // Clearing to an empty string is not logged, and the next get refills the
                    // field from the default.
                    if (m_availableSignalsSelectStatement != string.Empty)
                    {
                        HandleInformation(TextManager.Current["Set_AvailableSignalsSelectStatement", LogLabel, m_availableSignalsSelectStatement], null);
                    }
                }
            }
        }

        public string HistoricalSelectStatement
        {
            get
            {
                // Uses the same lazy default-then-store pattern as
                // AvailableSignalsSelectStatement.
                if (StringLibrary.IsBlank(m_historicalSelectStatement))
                {
                    m_historicalSelectStatement = DefaultHistoricalSelectStatement;
                }

                return m_historicalSelectStatement;
            }

            set
            {
                if (m_historicalSelectStatement != value)
                {
                    m_historicalSelectStatement = value;

                    if (m_historicalSelectStatement != string.Empty)
                    {
                        HandleInformation(TextManager.Current["Set_HistoricalSelectStatement", LogLabel, m_historicalSelectStatement], null);
                    }
                }
            }
        }

        public string HistoricalDateTimeRangeSelectStatement
        {
            get
            {
                // Uses the same lazy default-then-store pattern; this statement backs the
                // connection's historical range query.
                if (StringLibrary.IsBlank(m_historicalDateTimeRangeSelectStatement))
                {
                    m_historicalDateTimeRangeSelectStatement = DefaultHistoricalDateTimeRangeSelectStatement;
                }

                return m_historicalDateTimeRangeSelectStatement;
            }

            set
            {
                if (m_historicalDateTimeRangeSelectStatement != value)
                {
                    m_historicalDateTimeRangeSelectStatement = value;

                    if (m_historicalDateTimeRangeSelectStatement != string.Empty)
                    {
                        HandleInformation(TextManager.Current["Set_HistoricalDateTimeRangeSelectStatement", LogLabel, m_historicalDateTimeRangeSelectStatement], null);
                    }
                }
            }
        }

        public string RealtimeSelectStatement
        {
            get
            {
                // Uses the same lazy default-then-store pattern for the realtime query.
                if (StringLibrary.IsBlank(m_realtimeSelectStatement))
                {
                    m_realtimeSelectStatement = DefaultRealtimeSelectStatement;
                }

                return m_realtimeSelectStatement;
            }

            set
            {
                if (m_realtimeSelectStatement != value)
                {
                    m_realtimeSelectStatement = value;

                    if (m_realtimeSelectStatement != string.Empty)
                    {
                        HandleInformation(TextManager.Current["Set_RealtimeSelectStatement", LogLabel, m_realtimeSelectStatement], null);
                    }
                }
            }
        }

        public override IEnumerable<ScadaSignal> GetAvailableSignals()
        {
            return DatabaseConnection.ReadSignalsPresentInSource();
        }

        public override IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime)
        {
            // The public single-signal read always takes the historical path (isRealtime false)
            // and queries the given time window.
            return ReadSignalValues(signalName, fromDateTime, toDateTime, false);
        }

        public override void UpdateHistoricalDateTimeRange()
        {
            DateTime historicalMinimumDateTime, historicalMaximumDateTime;

            // The connection supplies both bounds through out parameters; they are copied into the
            // base class properties.
            DatabaseConnection.UpdateHistoricalDateTimeRange(out historicalMinimumDateTime, out historicalMaximumDateTime);

            MinimumHistoricalDateTime = historicalMinimumDateTime;
            MaximumHistoricalDateTime = historicalMaximumDateTime;

            // Setting this flag stops DataSourceBatchBase.ReadSignalValue from reloading the range
            // on each historical read.
            HistoricalDateTimeRangeInitialized = true;

            LogHistoricalDateTimeRangeUpdate();
        }

        public override IDictionary<string, IList<ISignalValue>> ReadSignalValues(IList<string> signalNames, DateTime fromDateTime, DateTime toDateTime)
        {
            // Like the single-signal version, the public batch read is always historical; the
            // realtime path is reached only through ReadSignalValue and the protected overload.
            return ReadSignalValues(signalNames, fromDateTime, toDateTime, false);
        }

        /// <remarks>
        /// Setting this value will reset the available signals cache on the connection object.
        /// </remarks>
        public override string TableName
        {
            set
            {
                if (value != this.TableName)
                {
                    DatabaseConnection.ResetAvailableSignalsCache();
                }

                base.TableName = value;
            }
        }

        protected override IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime, bool isRealtime)
        {
            // A realtime read ignores the time window and calls the connection overload that takes
            // no dates.
            return isRealtime ? DatabaseConnection.ReadSignalValues(signalName) : DatabaseConnection.ReadSignalValues(signalName, fromDateTime, toDateTime);
        }

        protected override IDictionary<string, IList<ISignalValue>> ReadSignalValues(IList<string> signalNames, DateTime fromDateTime, DateTime toDateTime, bool isRealtime)
        {
            // Chooses between the two connection overloads the same way as the single-signal
            // version above.
            return isRealtime ? DatabaseConnection.ReadSignalValues(signalNames) : DatabaseConnection.ReadSignalValues(signalNames, fromDateTime, toDateTime);
        }

        /// <summary>
        /// Each default field name is looked up in TextManager by key every time it is read.
        /// </summary>
        protected string DefaultSignalNameField
        {
            get { return TextManager.Current["ScadaDataSourceBase_DefaultSignalNameField"]; }
        }

        protected string DefaultSignalValueField
        {
            get { return TextManager.Current["ScadaDataSourceBase_DefaultSignalValueField"]; }
        }

        protected string DefaultSignalDateTimeField
        {
            get { return TextManager.Current["ScadaDataSourceBase_DefaultSignalDateTimeField"]; }
        }

        protected string DefaultSignalQuestionableField
        {
            get { return TextManager.Current["ScadaDataSourceBase_DefaultSignalQuestionableField"]; }
        }

        protected DatabaseDataSourceConnectionBase DatabaseConnection
        {
            // Gives null when the connection is not a DatabaseDataSourceConnectionBase; every
            // cache reset and every read above goes through this property.
            get { return this.Connection as DatabaseDataSourceConnectionBase; }
        }
    }
}
