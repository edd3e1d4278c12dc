/*
 * Extends the wrapped data source with a start and end date-time, set by the constructor and kept
 * as public, settable properties.
 */
using System;

using Syrofen.Domain;

namespace Syrofen.SCADA.Domain.Application
{
  /// <summary>
  /// Database element specifying what data is provided to an analysis.
  /// </summary>
  internal class HistoricalScadaDataSource : WrappedDataSource, IHistoricalDataSource
  {
    #region Constructors

    public HistoricalScadaDataSource(IDomainDataSet domainDataSet, int dataSourceId,
        IDataSource scadaDataSource, DateTime startDateTime, DateTime endDateTime)
      : base(domainDataSet, dataSourceId, scadaDataSource)
    {
      StartDateTime = startDateTime;
      EndDateTime = endDateTime;
    }

    #endregion

    #region Properties
    /// <summary>
    /// Nothing here checks that StartDateTime comes before EndDateTime, and either one can be
    /// changed after construction.
    /// </summary>
    public DateTime StartDateTime { get; set; }
    public DateTime EndDateTime { get; set; }
    #endregion
  }
}
