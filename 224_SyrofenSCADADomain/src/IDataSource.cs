/*
 * Defines a disposable signal source that lists its available signals, reads one signal's values
 * across a date-time range, or reads a single value at a reference time. IDataSourceBatch does the
 * same two reads for many signal names at once and returns the results keyed by signal name.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.SCADA.Domain
{
    public interface IDataSource : IDisposable
    {
        string LogLabel { get; set; }
        IDataSourceConnection Connection { get; }
        string TableName { get; set; }
        int TimeToleranceInSeconds { get; set; }
        bool IsQuestionableAvailable { get; }


        IEnumerable<ScadaSignal> GetAvailableSignals();

        IEnumerable<ISignalValue> ReadSignalValues(
            string signalName,
            DateTime fromDateTime,
            DateTime toDateTime);

        ISignalValue ReadSignalValue(
            string signalName,
            DateTime referenceDateTime);
    }

    public interface IDataSourceBatch
    {
        IDictionary<string, IList<ISignalValue>> ReadSignalValues(
            IList<string> signalNames,
            DateTime fromDateTime,
            DateTime toDateTime);

        IDictionary<string, ISignalValue> ReadSignalValue(
            IList<string> signalNames,
            DateTime referenceDateTime);
    }
}
