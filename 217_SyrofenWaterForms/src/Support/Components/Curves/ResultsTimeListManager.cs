/*
 * Fills a time list with the result time steps of the active scenario, in seconds. Load asks the
 * scenario which numerical engine handles the standard result record and reads that engine's
 * result connection. When the scenario has no results, the list stays empty.
 */
using Syrofen.Calculations;
using Syrofen.Domain;
using Syrofen.Support.Storage;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.Support.Components.Curves
{
   public class ResultsTimeListManager : TimeRangeElementManager
   {
      public ResultsTimeListManager(IDomainDataSet domainDataSet)
         : base(domainDataSet)
      {
      }

      protected override void Load()
      {
         double[] larrayTimeSeries = new double[0];

         int liScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
         IScenario lscenario = (IScenario)DomainDataSet.ScenarioManager.Element(liScenarioID);
         string lstringNumericalEngineName = lscenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord");
         INumericalEngine lengine = DomainDataSet.NumericalEngine(lstringNumericalEngineName);

         IResultDataConnection lresultDataConnection = lengine.ResultDataConnection;
         if (lresultDataConnection.HasResults(liScenarioID))
         {
            // Opens the scenario's results when they are not already open; this method does not
            // close them afterwards.
            if (!lresultDataConnection.IsActive(liScenarioID))
            {
               lresultDataConnection.Open(liScenarioID);
            }

            ITranslatingTimeStepsResultDataConnection ltimestepTranslatingResultDataConnection = lresultDataConnection as ITranslatingTimeStepsResultDataConnection;
            if (ltimestepTranslatingResultDataConnection != null)
            {
               // A connection that translates time steps is first given the scenario's active time
               // increment, and this has to happen before the time steps are requested below.
               ltimestepTranslatingResultDataConnection.PrepareResultDataConnectionForTimeStepsRequest(lscenario.ActiveTimeIncrement);
            }

            larrayTimeSeries = lresultDataConnection.TimeStepsInSeconds(liScenarioID);
         }

         for (int i = 0; i < larrayTimeSeries.Length; i++)
         {
            // Each time step becomes one list entry, in the order the connection returned them.
            Add(larrayTimeSeries[i]);
         }
      }
   }
}
