/*
 * Codes graph kinds 1 through 7, with the default value 0 named hmiGraphClassTypeUnknown; the
 * underlying type is implicitly int.
 */
namespace Syrofen.Domain.DataExchange.Gems
{
	public enum hmiDomainElementGraphType
	{
		hmiGraphAttributeComparison	= 7,
		hmiGraphClassScenarioComparison	= 6,
		hmiGraphClassElementAnalysis	= 5,
		hmiGraphClassElementScenarioComparisonTime	= 4,
		hmiGraphClassElementComparisonTime	= 3,
		hmiGraphClassScenarioComparisonTime	= 2,
		hmiGraphClassSingleElementTime = 1,
		hmiGraphClassTypeUnknown = 0
	}
}
