using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using System.Collections.Generic;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
    public interface ICriticalStormAnalyzer
    {
        /// <summary>
        /// Builds a critical summary for the given scenarios, conduits and nodes.
        /// </summary>
        CriticalSummaryElementManager Analyze(int[] scenarioIDs, int[] conduitIDs, int[] nodeIDs);

        /// <param name="scenariosByReturnPeriod">A dictionary of return periods, each with its list of 
        /// applicable scenario ID's.</param>
        List<ICriticalStormGraphModel> AnalyzePeakFlows(IDictionary<double, IDictionary<double, List<int>>> scenariosByReturnPeriod, 
														int elementID);
    }
}
