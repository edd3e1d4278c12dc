/*
 * Exposes a database-backed SCADA source to the source dialogs: connection string, path, tables,
 * columns, signal field mapping and the SQL select statements. Apart from one auto-property, every
 * member reads or writes straight through to the underlying DatabaseDataSource or its connection
 * and keeps no copy. Each of them reaches that source through the base class's lazily filled
 * DataSource, so the first access gets and opens the source through the scada reader's adapter.
 * After ResetConnection, the next access fetches a fresh one. Setting the date-time or
 * questionable field also switches the base availability flags. Those flags decide which columns
 * NewEmptyDataTable and RetrieveData produce.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Calculations.Scada.ScadaReader;

namespace Syrofen.SCADA.Forms.Domain.Datasources
{
    public class ScadaDatabaseSourceAdapter : ScadaSourceAdapter, IScadaDatabaseSourceAdapter, IAdvancedSQL
    {
        public ScadaDatabaseSourceAdapter(IScadaDataReader scadaDataReader, IDomainDataSet domainDataSet, int dataSourceID)
            : base(scadaDataReader, domainDataSet, dataSourceID)
        {
        }

        /// <summary>
        /// Goes through GetDBConnection. When the connection is not an
        /// IDatabaseDataSourceConnection, that returns null and this call throws
        /// NullReferenceException.
        /// </summary>
        public string GetConnectionString()
        {
            return this.GetDBConnection().ConnectionString;
        }

        /// <summary>
        /// Walks from the wrapped source to the inner data source's connection. The as-cast gives
        /// null for any other connection type.
        /// </summary>
        public IDatabaseDataSourceConnection GetDBConnection()
        {
            return this.DataSource.DataSource.Connection as IDatabaseDataSourceConnection;
        }

        /// <summary>
        /// Copies the column sequence reported by the database source into a new array, so the
        /// sequence is enumerated once here.
        /// </summary>
        public ColumnInfo[] GetAvailableColumns()
        {
            return new List<ColumnInfo>((this.DataSource.DataSource as IDatabaseDataSource).GetAvailableColumns()).ToArray();
        }

        /// <summary>
        /// Uses the same copying pattern for table names, but asks the connection rather than the
        /// data source.
        /// </summary>
        public string[] GetTables()
        {
            return new List<string>(GetDBConnection().GetAvailableTableNames()).ToArray();
        }

        public string ProjectWisePersistenceSerializeString { get; set; }

        /// <summary>
        /// The path is stored on the connection object, not on the DatabaseDataSource.
        /// </summary>
        public string DatabaseSourcePath
        {
            get
            {
                return GetDBConnection().DataSourcePath;
            }
            set
            {
                GetDBConnection().DataSourcePath = value;
            }
        }

        /// <summary>
        /// This and the field and statement properties below hold no state of their own. Each get
        /// and set goes to DatabaseSource, so anything else sharing that source sees a value set
        /// here at once.
        /// </summary>
        public string TableName
        {
            get
            {
                return this.DatabaseSource.TableName;
            }
            set
            {
                this.DatabaseSource.TableName = value;
            }
        }

        public override string SignalNameField
        {
            get
            {
                return this.DatabaseSource.SignalNameField;
            }
            set
            {
                this.DatabaseSource.SignalNameField = value;
            }
        }

        public override string SignalValueField
        {
            get
            {
                return this.DatabaseSource.SignalValueField;
            }
            set
            {
                this.DatabaseSource.SignalValueField = value;
            }
        }

        public override string SignalDateTimeField
        {
            get
            {
                return this.DatabaseSource.SignalDateTimeField;
            }
            set
            {
                this.DatabaseSource.SignalDateTimeField = value;
                // An empty or null name turns the date-time column off. For example, setting ""
                // makes IsDateTimeStampAvailable false, so NewEmptyDataTable adds no DateTime
                // column and RetrieveData writes no timestamps.
                this.IsDateTimeStampAvailable = !string.IsNullOrEmpty(value);
            }
        }

        public override string SignalQuestionableField
        {
            get
            {
                return this.DatabaseSource.SignalQuestionableField;
            }
            set
            {
                this.DatabaseSource.SignalQuestionableField = value;
                // The same rule applies to the questionable flag. A non-empty name sets
                // IsQuestionableAvailable back to true, even if LoadUISettings cleared it for a
                // MultipleValuesPerRow format.
                this.IsQuestionableAvailable = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// The base constructor's LoadUISettings reads this override, so the data source is fetched
        /// and opened while the adapter is still being constructed. With MultipleValuesPerRow, the
        /// base table and retrieval code fall back to the fixed Name and Value column names.
        /// </summary>
        public override DatabaseDataSourceFormat SourceFormat
        {
            get
            {
                return this.DatabaseSource.SourceFormat;
            }
            set
            {
                this.DatabaseSource.SourceFormat = value;
            }
        }

        public string AvailableSignalsSelectStatement
        {
            get
            {
                return this.DatabaseSource.AvailableSignalsSelectStatement;
            }
            set
            {
                this.DatabaseSource.AvailableSignalsSelectStatement = value;
            }
        }

        /// <summary>
        /// The Default statements have getters only. Only AvailableSignalsSelectStatement and the
        /// three active statements can be changed through this adapter.
        /// </summary>
        public string DefaultAvailableSignalsSelectStatement
        {
            get
            {
                return this.DatabaseSource.DefaultAvailableSignalsSelectStatement;
            }
        }

        public string DefaultHistoricalDateTimeRangeSelectStatement
        {
            get
            {
                return this.DatabaseSource.DefaultHistoricalDateTimeRangeSelectStatement;
            }
        }

        public string DefaultHistoricalSelectStatement
        {
            get
            {
                return this.DatabaseSource.DefaultHistoricalSelectStatement;
            }
        }

        public string DefaultRealtimeSelectStatement
        {
            get
            {
                return this.DatabaseSource.DefaultRealtimeSelectStatement;
            }
        }

        public string HistoricalDateTimeRangeSelectStatement
        {
            get
            {
                return this.DatabaseSource.HistoricalDateTimeRangeSelectStatement;
            }
            set
            {
                this.DatabaseSource.HistoricalDateTimeRangeSelectStatement = value;
            }
        }

        public string HistoricalSelectStatement
        {
            get
            {
                return this.DatabaseSource.HistoricalSelectStatement;
            }
            set
            {
                this.DatabaseSource.HistoricalSelectStatement = value;
            }
        }

        public string RealtimeSelectStatement
        {
            get
            {
                return this.DatabaseSource.RealtimeSelectStatement;
            }
            set
            {
                this.DatabaseSource.RealtimeSelectStatement = value;
            }
        }

        /// <summary>
        /// As-cast of the wrapped source. For any source that is not a DatabaseDataSource it yields
        /// null, and the pass-through properties then throw NullReferenceException.
        /// </summary>
        private DatabaseDataSource DatabaseSource
        {
            get
            {
                return DataSource.DataSource as DatabaseDataSource;
            }
        }
    }
}
