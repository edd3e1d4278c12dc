/*
 * Declares the storage contract for scenario comparisons. A store is created or opened by file
 * name and later closed. Comparisons are added per domain data set and then read, labelled,
 * annotated or deleted by an int comparison ID. Result data is reached through the separate
 * ResultConnectionDataBroker property.
 */
using System;
using Syrofen.Support.Support;
namespace Syrofen.ScenarioComparison.Domain.DataObjects
{
    public interface IScenarioComparisonDataBroker
    {
        void CreateStore(string fileName);
        void OpenStore(string fileName);
        bool IsStoreOpen();
        void CloseStore();
        /// <summary>
        /// Add returns an int, and every per-comparison member below takes an int comparisonID.
        /// </summary>
        int Add(int scenarioID1, int scenarioID2, int domainDataSetID, string domainDataSetTypeName, Version domainDataSetTypeSchemaVersion);
        HmIDCollection GetComparisonIDs(int domainDataSetID);
        int GetComparisonIDCount(int domainDataSetID);
        string GetLabel(int comparisonID);
        void SetLabel(int comparisonID, string label);
        string GetNotes(int comparisonID);
        void SetNotes(int comparisonID, string notes);
        void Delete(int comparisonID);
        int GetScenarioID1(int comparisonID);
        int GetScenarioID2(int comparisonID);
        IScenarioComparisonResultConnectionDataBroker ResultConnectionDataBroker { get; }
    }
}
