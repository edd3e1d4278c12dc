using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.Application;
using Syrofen.Calculations.Scada.ScadaReader;

namespace Syrofen.SCADA.Forms.Domain.Datasources
{
    /// <summary>
    /// Adapter for a ScadaSource. Provides common operations required
    /// for source dialogs.
    /// </summary>
    public class ScadaSourceAdapter : IScadaSourceAdapter
    {
        #region Private variables

        private IWrappedDataSource m_dataSource = null;

        #endregion

        public ScadaSourceAdapter(
            IScadaDataReader scadaDataReader,
            IDomainDataSet domainDataSet, 
            int dataSourceID)
        {
            ScadaDataReader = scadaDataReader;
            DomainDataSet = domainDataSet;
            DataSourceID = dataSourceID;
            // These flags must be set before LoadUISettings, which may clear the questionable flag
            // for horizontal tables.
            IsDateTimeStampAvailable = true;
            IsQuestionableAvailable = true;
            // This is a virtual call from the constructor; derived overrides run before the
            // derived constructor bodies.
            LoadUISettings();
        }

        #region Public Methods

        /// <summary>
        /// Determine if the associated data source is currently open.
        /// </summary>
        /// <returns>True if the scada source is currently connected.</returns>
        public bool IsOpen()
        {
            if (DataSource == null)
            {
                return false;
            }
            // Reading DataSource may create and open the source, so a first call to IsOpen can
            // connect.
            return DataSource.DataSource.Connection.IsOpen;
        }

        /// <summary>
        /// Open
        /// </summary>
        /// <returns>True if the scada source is currently connected.</returns>
        public bool Open()
        {
            if (DataSource == null)
            {
                return false;
            }
            return DataSource.DataSource.Connection.Open();
        }

        /// <summary>
        /// Close the scada source.
        /// </summary>
        public void Close()
        {
            if (DataSource == null)
            {
                return;
            }
            // Unlike ResetConnection, the cached wrapper is kept, so the next access reuses it.
            ScadaDataReader.ScadaAdapter.CloseScadaDataSource(DataSourceID);
        }

        /// <summary>
        /// Close the scada source.
        /// </summary>
        public void ResetConnection()
        {
            // The reader's copy is closed first, then the cached connection, and the cache is
            // cleared so the next access builds a fresh source.
            ScadaDataReader.ScadaAdapter.CloseScadaDataSource(DataSourceID);
            if (m_dataSource != null && DataSource.DataSource != null && DataSource.DataSource.Connection != null)
            {
                DataSource.DataSource.Connection.Close();
            }
            m_dataSource = null;
        }

        /// <summary>
        /// Determine if the associated scada data source is responsive with
        /// the properties currently set.
        /// </summary>
        public bool IsConnectionValid()
        {
            if (DataSource == null)
            {
                return false;
            }

            if (this.IsOpen())
            {
                return true;
            }
            else
            {
                // Passing no handler makes the test silent; only the result is used.
                return DataSource.DataSource.Connection.TestConnection(null) == TestConnectionResult.ConnectionOK;
            }
        }

        /// <summary>
        /// Test the scada scource.
        /// </summary>
        public void TestConnection(IMessageHandler handler)
        {
            if (DataSource == null)
            {
                return;
            }
            DataSource.DataSource.Connection.TestConnection(handler);
        }

        // Recreate the underlying datasource and re-open it.
        public void RefreshDatasource(bool resetConnection)
        {
            if (DataSource == null)
            {
                return;
            }
            if (resetConnection)
            {
                // Clearing the cache makes the DataSource access below create a new source before
                // it is refreshed.
                ScadaDataReader.ScadaAdapter.CloseScadaDataSource(DataSourceID);
                m_dataSource = null;
            }
            WrappedScadaDataSourceFactory.RefreshDatasource(DomainDataSet, DataSourceID, DataSource);
            // Settings are reloaded because the refresh can change the stored flags and fields.
            LoadUISettings();
        }

        public DataTable NewEmptyDataTable()
        {
            return NewEmptyDataTable(null);
        }

        public DataTable NewEmptyDataTable(string signalName)
        {
            DataTable dataTable = new DataTable();
            dataTable.Locale = CultureInfo.InvariantCulture;
            string nameField = this.SignalNameField;
            string valueField = this.SignalValueField;
            string dateTimeField = this.SignalDateTimeField;
            string questionableField = this.SignalQuestionableField;
            
            // Horizontal tables always use the fixed "Name" and "Value" columns; empty field names
            // fall back to the same names.
            if (this.SourceFormat == DatabaseDataSourceFormat.MultipleValuesPerRow
                || string.IsNullOrEmpty(nameField))
            {
                // For Horizontally-layed out data sources, the signal name is not
                // stored explicitly in the data.
                nameField = "Name";
            }
            if (this.SourceFormat == DatabaseDataSourceFormat.MultipleValuesPerRow
                || string.IsNullOrEmpty(valueField))
            {
                // For Horizontally-layed out data sources, the signal name is not
                // stored explicitly in the data.
                valueField = "Value";
            }

            if (IsDateTimeStampAvailable
                && string.IsNullOrEmpty(dateTimeField))
            {
                // If the source supports datetimestamps, but one was
                // not specified use the Reader's field name
                dateTimeField = "DateTime";
            }
            if (IsQuestionableAvailable
                && string.IsNullOrEmpty(questionableField))
            {
                // If the source supports questionable flags, but one was
                // not specified use the Reader's field name
                questionableField = "Questionable";
            }

            dataTable.Columns.Add(nameField, typeof(string));
            dataTable.Columns.Add(valueField, typeof(double));
            // The raw column holds the source text for values that did not convert to a number.
            dataTable.Columns.Add(this.SignalRawValueField, typeof(string));
            // Contains guards against a duplicate column when the date-time field has the same
            // name as the name or value column; adding the same name again would throw.
            if (IsDateTimeStampAvailable && !dataTable.Columns.Contains(dateTimeField))
            {
                dataTable.Columns.Add(dateTimeField, typeof(DateTime));
            }
            if (IsQuestionableAvailable && !dataTable.Columns.Contains(questionableField))
            {
                dataTable.Columns.Add(questionableField, typeof(bool));
            }
            return dataTable;
        }

        public DataView RetrieveData(string signalName, DateTime fromDateTime, DateTime toDateTime)
        {
            if (!IsOpen())
            {
                // A closed source returns null rather than an empty view.
                return null;
            }

            IEnumerable<ISignalValue> data = null;
            try
            {
                data = DataSource.DataSource.ReadSignalValues(signalName, fromDateTime, toDateTime);
            }
            catch
            {
                // Any read failure is reported as null, the same as an empty read.
                data = null;
            }

            if (data == null)
            {
                return null;
            }

            DataTable signalValueTable = this.NewEmptyDataTable(signalName);
            signalValueTable.BeginLoadData();
            string nameField = this.SignalNameField;
            string valueField = this.SignalValueField;
            string dateTimeField = this.SignalDateTimeField;
            string questionableField = this.SignalQuestionableField;
            string rawValueField = this.SignalRawValueField;
            // These fallbacks must match NewEmptyDataTable exactly, or the row assignments below
            // name a column that does not exist.
            if (this.SourceFormat == DatabaseDataSourceFormat.MultipleValuesPerRow
                || string.IsNullOrEmpty(nameField))
            {
                // For Horizontally-layed out data sources, the signal name is not
                // stored explicitly in the data.
                nameField = "Name";
            }
            if (this.SourceFormat == DatabaseDataSourceFormat.MultipleValuesPerRow
                || string.IsNullOrEmpty(valueField))
            {
                // For Horizontally-layed out data sources, the signal name is not
                // stored explicitly in the data.
                valueField = "Value";
            }

            if (IsDateTimeStampAvailable
                && string.IsNullOrEmpty(dateTimeField))
            {
                // If the source supports datetimestamps, but one was
                // not specified use the Reader's field name
                dateTimeField = "DateTime";
            }
            if (IsQuestionableAvailable
                && string.IsNullOrEmpty(questionableField))
            {
                // If the source supports questionable flags, but one was
                // not specified use the Reader's field name
                questionableField = "Questionable";
            }

            try
            {
                // Sort the data by date ascending

                List<ISignalValue> signalList = new List<ISignalValue>(data);
                // The sort is by time stamp ascending. List.Sort is not stable, so values with
                // equal time stamps may come out in any order.
                signalList.Sort(CompareSignals);

                for (int index = 0; index < signalList.Count; index++)
                {
                    ISignalValue signal = signalList[index];
                    DataRow dataRow = signalValueTable.NewRow();
                    dataRow[nameField] = signalName;
                    dataRow[valueField] = signal.Value;
                    // The raw text is kept only when the value is NaN, that is when conversion
                    // failed; otherwise it is empty.
                    dataRow[rawValueField] = double.IsNaN(signal.Value) ? signal.RawValue : string.Empty;

                    if (IsDateTimeStampAvailable)
                    {
                        dataRow[dateTimeField] = signal.TimeStamp;
                    }
                    if (IsQuestionableAvailable)
                    {
                        // The column is true for bad-quality values, the inverse of
                        // GetIsGoodQuality.
                        dataRow[questionableField] = !signal.GetIsGoodQuality();
                    }
                    signalValueTable.Rows.Add(dataRow);
                }
            }
            finally
            {
                // EndLoadData runs even when a row fails, so the table is never left in load mode.
                signalValueTable.EndLoadData();
            }
            return new DataView(signalValueTable); 
        }

        /// <summary>
        /// reads the realtime values for the given datasource at the given time.
        /// </summary>
        /// <param name="signalName"></param>
        /// <returns>best realtime value, or SignalValue.None if the source is offline</returns>
        public ISignalValue ReadRealTimeValue(string signalName)
        {
            if (!this.IsOpen())
            {
                // When offline this returns SignalValue.None, but when the read throws it returns
                // null, so callers must handle both.
                return SignalValue.None;
            }

            try
            {
                return DataSource.DataSource.ReadSignalValue(signalName, DateTime.Now);
            }
            catch
            {
                return null;
            }
        }

        public ICollection<ScadaSignal> ReadSignalsPresentInSource()
        {
            if (!this.IsOpen())
            {
                // A closed source yields an empty list, never null.
                return new List<ScadaSignal>();
            }

            return new List<ScadaSignal>(DataSource.DataSource.GetAvailableSignals());
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Determine if the scada source adapter supports real time data retrieval.
        /// </summary>
        public bool SupportsRealTimeData { get; set; }

        /// <summary>
        /// Determine if the scada source adapter supports historical data retrieval.
        /// </summary>
        public bool SupportsHistoricalData { get; set; }

        /// <summary>
        /// Retrieve the connection for the associated scada source.
        /// </summary>
        public Syrofen.SCADA.Domain.IDataSourceConnection Connection
        {
            get
            {
                return this.DataSource.DataSource.Connection;
            }
        }

        /// <summary>
        /// The format of the source
        /// </summary>
        public virtual DatabaseDataSourceFormat SourceFormat
        {
            get
            {
                // Base defaults: non-database sources are treated as vertical tables with fixed
                // field names, and the setters do nothing.
                return DatabaseDataSourceFormat.OneValuePerRow;
            }
            set
            {
            }
        }

        /// <summary>
        /// The name/signal field
        /// </summary>
        public virtual string SignalNameField
        {
            get
            {
                return "Name";
            }
            set
            {
            }
        }

        /// <summary>
        /// The value field
        /// </summary>
        public virtual string SignalValueField
        {
            get
            {
                return "Value";
            }
            set
            {
            }
        }

        /// <summary>
        /// The field containing the value from the source, which may or may not have been converted into a double
        /// </summary>
        public string SignalRawValueField
        {
            get
            {
                return "Raw Value";
            }
        }

        /// <summary>
        /// Whether date time field can be edited
        /// </summary>
        public bool IsDateTimeStampAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// The datetime field
        /// </summary>
        public virtual string SignalDateTimeField
        {
            get
            {
                return "DateTime";
            }
            set
            {
            }
        }

        /// <summary>
        /// Whether QuestionableField can be edited
        /// </summary>
        public bool IsQuestionableAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// The questionable field
        /// </summary>
        public virtual string SignalQuestionableField
        {
            get
            {
                return "Questionable";
            }
            set
            {
            }
        }
        #endregion

        /// <summary>
        /// Load and settings specific to the target scada source.
        /// </summary>
        protected virtual void LoadUISettings()
        {
            ISupportElementManager mgr = DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
            IField supportsHistoricalDataField = mgr.SupportElementField(
                "ScadaDataSource_SupportsHistoricalData");
            IField supportsRealTimeDataField = mgr.SupportElementField(
                "ScadaDataSource_SupportsRealtimeData");

            this.SupportsHistoricalData = (bool) supportsHistoricalDataField.GetValue(DataSourceID);
            this.SupportsRealTimeData = (bool) supportsRealTimeDataField.GetValue(DataSourceID);

            // Horizontal tables carry no questionable flag, so the column is dropped.
            if (this.SourceFormat == DatabaseDataSourceFormat.MultipleValuesPerRow)
            {
                this.IsQuestionableAvailable = false;
            }
        }

        /// <summary>
        /// Datavalue sorting comparer.
        /// </summary>
        private int CompareSignals(ISignalValue x, ISignalValue y)
        {
            return x.TimeStamp.CompareTo(y.TimeStamp);
        }

        /// <summary>
        /// Gets the associated IScadaDataReader.
        /// </summary>
        protected IScadaDataReader ScadaDataReader { get; private set; }

        /// <summary>
        /// Gets the DataSourceID for the Scada Source.
        /// </summary>
        protected int DataSourceID { get; private set; }

        /// <summary>
        /// Gets the associated Data Source.
        /// </summary>
        protected IWrappedDataSource DataSource
        {
            get
            {
                if (null == m_dataSource)
                {
                    // Lazily fetched, and opened, from the reader's adapter; ResetConnection and
                    // RefreshDatasource clear the cache to force a new fetch.
                    m_dataSource = ScadaDataReader.ScadaAdapter.GetOrCreateAndOpenScadaDataSource(DataSourceID, null);
                }
                return m_dataSource;
            }
        }

        /// <summary>
        /// Gets the IDomainDataSet which contains support data for the scada source.
        /// </summary>
        protected IDomainDataSet DomainDataSet { get; private set; }
    }
}
