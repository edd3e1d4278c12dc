/*
 * Declares one stored comparison between two scenarios, with its identity and its editable label
 * and notes. It lists the alternative types and numerical engine type names that can be compared.
 * It can compute or invalidate differences either per alternative type ID or per engine type name,
 * and the computed results are read through ComparisonResultConnection.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
namespace Syrofen.ScenarioComparison.Domain
{
    public interface IScenarioComparison
    {
        int ComparisonID { get; }
        int ScenarioID1 { get; }
        int ScenarioID2 { get; }
        string Label { get; set; }
        string Notes { get; set; }

        IScenarioComparisonResultConnection ComparisonResultConnection { get; }

        HmIDCollection GetAlternativeTypeIDsToCompare();
        IList<string> GetNumericalEngineTypeNamesToCompare();

        /// <summary>
        /// Only the alternative-type computation accepts a progress indicator.
        /// </summary>
        void ComputeAlternativeTypeDiffs(int alternativeTypeID, IProgressIndicator progress);
        void ComputeCalculationOptionsDiffs(string numericalEngineTypeName);
        void InvalidateAlternativeTypeResultDiffs(int alternativeTypeID);
        void InvalidateCalculationOptionsTypeResultDiffs(string numericalEngineTypeName);
    }
}
