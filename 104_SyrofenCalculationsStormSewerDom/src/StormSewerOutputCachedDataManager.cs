/*
 * Supplies each scenario's item of T to the base manager through the factory given at
 * construction, and answers Close by purging that scenario's data.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormSewer.Domain
{
   public class StormSewerOutputCachedDataManager<T>: StormSewerOutputDataManager<T>
   {
      private Func<int, T> _Create;

      public StormSewerOutputCachedDataManager(Func<int, T> createItemForScenarioFunction)
      {
         _Create = createItemForScenarioFunction;
      }

      public override void Close(int scenarioID)
      {
         PurgeScenarioData(scenarioID);
      }

      protected override T Create(int scenarioID)
      {
         return _Create(scenarioID);
      }
   }
}
