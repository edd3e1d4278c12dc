/*
 * Drives pond maker computations: picking design scenarios (with or without validation or a
 * results check), computing in batch, updating estimated and routed values per outlet structure,
 * and closing results. ScenarioIdsWhereNetworkResultsHaveChanged lists the scenarios whose network
 * results changed.
 */
using System.Collections.Generic;

namespace Syrofen.StormSewer
{
    public interface IPondMakerCalculator
    {
        bool BatchCompute(bool includeTargetScenarios);
        int[] DetermineDesignScenarios();
        int[] DetermineDesignScenariosAndCheckToHaveResults();
        int[] DetermineDesignScenariosNoValidate();
        void GetDesignAltIds(out int physicalAltId, out int infiltrationAltId, out int initialConditionAltId, out int activeTopologyAltId);

        IList<int> ScenarioIdsWhereNetworkResultsHaveChanged { get; }

        bool UpdateActualRoutingResults(int outletStructureId);
        bool UpdateEstimatedPeakOutflow(int outletStructureId);
        bool UpdateEstimatedPondStorage();
        bool UpdateEstimatedWaterLevel();
        bool UpdateTargetAndDesignValues(bool batchCompute);
        bool UpdateTargetAndDesignValues();
        void CloseResults();
        void CloseResults(bool closeAllPondMakerWorksheets);
    }
}
