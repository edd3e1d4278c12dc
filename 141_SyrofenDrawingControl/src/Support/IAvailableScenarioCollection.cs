/*
 * A list of available scenarios that raises collection-change events. It can reload itself,
 * optionally leaving out one id, refresh entries by scenario id, and report the active entry's
 * index.
 */
using System.Collections.Generic;

namespace Syrofen.Drawing.Control.Support
{
   public interface IAvailableScenarioCollection : IList<IAvailableScenario>, System.Collections.Specialized.INotifyCollectionChanged
   {
      object [] ToArray();
      int ActiveScenarioIndex { get; }
      void Load();
      void Load(int excludedId);
      void UpdateListForRenamedScenario(int scenarioId);
      void UpdateListForGivenScenario(int dirtyScenarioId);
      int GetIndexOfScenario(int scenarioID);
   }
}
