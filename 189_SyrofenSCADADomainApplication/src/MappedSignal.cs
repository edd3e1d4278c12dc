/*
 * Binds one signal name to one wrapped data source. Single-time reads and range reads are answered
 * by passing that name to the wrapper's underlying data source, so this class holds no values of
 * its own.
 */
using System;
using System.Collections.Generic;

using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application
{
  internal class MappedSignal : IMappedSignal
  {
    private readonly string m_signalName;
    private readonly IWrappedDataSource m_scadaDataSource;

    public MappedSignal(string signalName, IWrappedDataSource scadaDataSource)
    {
      m_signalName = signalName;
      m_scadaDataSource = scadaDataSource;
    }

    public ISignalValue GetValue(DateTime referenceDateTime)
    {
      return ScadaDataSource.ReadSignalValue(SignalName, referenceDateTime);
    }

    public IEnumerable<ISignalValue> GetValues(DateTime fromDate, DateTime toDate)
    {
      return ScadaDataSource.ReadSignalValues(SignalName, fromDate, toDate);
    }

    public IWrappedDataSource WrappedScadaDataSource { get { return m_scadaDataSource; } }

    /// <summary>
    /// Resolved through the wrapper on every access rather than cached, so each read goes to
    /// whatever DataSource the wrapper holds at that moment.
    /// </summary>
    protected IDataSource ScadaDataSource
    {
      get { return WrappedScadaDataSource.DataSource; }
    }


    public string SignalName
    {
      get { return m_signalName; }
    }
  }
}
