/*
 * Declares the entry point for comparisons on one domain data set. Open binds the data set to a
 * file, Add creates a comparison from two scenario IDs, and Comparison returns one by ID. Close
 * and Dispose end its use.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
namespace Syrofen.ScenarioComparison.Domain
{
    public interface IScenarioComparisonManager : IListManager, IDisposable
    {
        void Open(IDomainDataSet domainDataSet, string fileName);
        bool IsOpen();
        void Close();

        int Add(int scenarioID1, int scenarioID2);
        HmIDCollection ComparisonIDs();
        IScenarioComparison Comparison(int comparisonID);
    }
}
