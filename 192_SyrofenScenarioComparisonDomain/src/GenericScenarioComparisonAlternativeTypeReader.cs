/*
 * Concrete alternative-type reader whose only addition is the header factory: its base calls this
 * hook the first time Header is read and caches the result.
 */
using Syrofen.ScenarioComparison.Domain.DataObjects;
using Syrofen.Domain;


namespace Syrofen.ScenarioComparison.Domain
{
  internal sealed class GenericScenarioComparisonAlternativeTypeReader : ScenarioComparisonAlternativeTypeReaderBase
  {


    #region ScenarioComparisonAlternativeTypeReaderBase Members

    protected override IScenarioComparisonAlternativeTypeHeader NewScenarioComparisonAlternativeTypeHeader()
    {
      // The header constructor takes the broker before the data set, the reverse of this reader's
      // constructor order.
      return new GenericScenarioComparisonAlternativeTypeHeader( ComparisonID, AlternativeTypeID, ResultConnectionDataBroker, DomainDataSet );
    }

    #endregion

    public GenericScenarioComparisonAlternativeTypeReader( int comparisonID, int alternativeTypeID, IDomainDataSet domainDataSet,  IScenarioComparisonResultConnectionDataBroker dataBroker )
      : base( comparisonID, alternativeTypeID, domainDataSet, dataBroker )
    {
    }
  }
}
