/*
 * Declares the summary of one calculation-options result: its engine type name, the two
 * calculation options IDs compared, when, and how many fields differ.
 */
using System;
namespace Syrofen.ScenarioComparison.Domain
{
    public interface IScenarioComparisonCalculationOptionsHeader
    {
        string NumericalEngineTypeName { get; }
        int CalculationOptionsID1 { get; }
        int CalculationOptionsID2 { get; }
        DateTime TimeStamp { get; }
        int FieldDifferentCount { get; }
    }
}
