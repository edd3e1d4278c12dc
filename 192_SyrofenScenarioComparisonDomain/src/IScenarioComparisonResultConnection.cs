/*
 * Declares result access for one comparison, where engine types are named by string even though
 * the broker takes a numeric engine type ID. A reader is obtained per alternative type ID or per
 * engine type name, and each reader exposes a header and difference queries.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
namespace Syrofen.ScenarioComparison.Domain
{
    public interface IScenarioComparisonResultConnection
    {
        bool HasResults();
        bool HasResultsForAlternativeType(int alternativeTypeID);
        bool HasResultsForCalculationOptions(string numericalEngineTypeName);

        IScenarioComparisonAlternativeTypeReader GetAlternativeTypeReader(int alternativeTypeID);
        IScenarioComparisonCalculationOptionsReader GetCalculationOptionsReader(string numericalEngineTypeName);
    }
}
