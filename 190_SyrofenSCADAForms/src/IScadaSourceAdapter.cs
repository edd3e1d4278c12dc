/*
 * Common contract for SCADA data source adapters used by the form models: opening, closing,
 * resetting and testing a connection, reading the signals in the source, retrieving data for a
 * time range or a real-time value by signal name, and the field names used for signal name, value,
 * timestamp and questionable flag.
 */
#region Imports

using System.Collections.Generic;
using System.Data;

using Syrofen.SCADA.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

#endregion

namespace Syrofen.SCADA.Forms
{
    public interface IScadaSourceAdapter
    {
        #region Methods (11) 

        // Public Methods (11) 

        bool IsOpen();
        bool Open();
        void Close();
        void ResetConnection();
        bool IsConnectionValid();
        void TestConnection( IMessageHandler handler );
        void RefreshDatasource( bool resetConnection );
        ICollection<ScadaSignal> ReadSignalsPresentInSource();

        DataView RetrieveData( string signalName, System.DateTime fromDateTime, System.DateTime toDateTime );
        DataTable NewEmptyDataTable();
        ISignalValue ReadRealTimeValue(string signalName );
        
        #endregion Methods 

        #region Properties (12) 

        IDataSourceConnection Connection { get; }

        /// <summary>
        /// The form models in this document set these two flags so that at most one of them is
        /// true.
        /// </summary>
        bool SupportsRealTimeData { get; set; }
        bool SupportsHistoricalData { get; set; }

        DatabaseDataSourceFormat SourceFormat { get; set; }

        
        string SignalNameField { get; set; }
        string SignalValueField { get; set; }
        string SignalRawValueField { get; }

        bool IsDateTimeStampAvailable { get; }
        string SignalDateTimeField { get; set; }
        bool IsQuestionableAvailable { get; }
        string SignalQuestionableField { get; set; }
        #endregion Properties 
    }
}
