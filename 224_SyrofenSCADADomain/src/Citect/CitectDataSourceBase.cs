namespace Syrofen.SCADA.Domain.Citect
{
  #region Usings

  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;

  #endregion

  /// <summary>
  /// Definition for an SCADA data source.
  /// </summary>
  /// <remarks>
  /// It holds an <see cref="IDataSourceConnection"/> class, which provides the connection with the data source.
  /// </remarks>
  public abstract class CitectDataSourceBase : DataSourceBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CitectDataSourceBase"/> class.
    /// </summary>
    /// <param name="dataSourceConnection">The data source connection.</param>
    public CitectDataSourceBase(IDataSourceConnection dataSourceConnection)
      : base(dataSourceConnection)
    {
    }

    /// <summary>
    /// Gets the available signals from Citect.
    /// </summary>
    public override IEnumerable<ScadaSignal> GetAvailableSignals()
    {
      // TableName comes from the derived class, so historical and real-time sources list different
      // tables.
      return CitectConnection.ReadSignalsPresentInSource(TableName);
    }

    /// <summary>
    /// Reads the historical or realtime signal values.
    /// </summary>
    /// <param name="signalName">Name of the signal.</param>
    /// <param name="fromDateTime">From dateTime.</param>
    /// <param name="toDateTime">To dateTime.</param>
    /// <returns></returns>
    public override IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime)
    {
      // Always passes false; the concrete connection type decides whether the read is historical
      // or real-time.
      return ReadSignalValues(signalName, fromDateTime, toDateTime, false);
    }

    /// <summary>
    /// Reads the signal values.
    /// </summary>
    /// <param name="signalName">Name of the signal.</param>
    /// <param name="fromDateTime"></param>
    /// <param name="toDateTime"></param>
    /// <param name="isRealtime">Whether this is a realtime request.</param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Method will not access signalName.")]
    protected override IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime, bool isRealtime)
    {
      // Seems that seperating the "normal" and realtime functionality makes more sense, rather than handling both
      // with the same API. The check comes from the consumer who knows which it wants and the CitectConnection will
      // make a similar check.
      return CitectConnection.ReadSignalValues(signalName, fromDateTime, toDateTime);
    }

    /// <summary>
    /// Gets the citect connection.
    /// </summary>
    /// <value>The citect connection.</value>
    private CitectDataSourceConnectionBase CitectConnection
    {
      get
      {
        // The cast gives null if the connection is not a Citect connection, and the calls above
        // would then throw NullReferenceException.
        return Connection as CitectDataSourceConnectionBase;
      }
    }
  }
}
