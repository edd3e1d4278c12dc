/*
 * Gives storm sewer energy-cost results the time axis of the "GVFPressureEngine" results whenever
 * that engine has results for the scenario, and the energy-cost output otherwise. Time steps and
 * hydrologic time step indexes are both passed to that engine's result connection under this test.
 * Result record brokers from the base class are wrapped with a reference back to this connection.
 */
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Calculations.EnergyCost.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Domain;

namespace Syrofen.Calculations.EnergyCost.StormSewer.Domain
{
    public class StormSewerEnergyCostResultDataConnection : EnergyCostResultDataConnection
    {
        //- Public -----------------------------------------------------------------

        public StormSewerEnergyCostResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine) 
            : base(domainDataSet, numericalEngine)
        {            
        }

        public override double[] TimeStepsInSeconds(int scenarioID)
        {
            // The pressure engine's time steps are used only when it has results and its
            // reporting-steps flag is set; failing either, the energy-cost output reader supplies
            // them.
            if (IsBasedOnConvexResults( scenarioID ) &&
                ConvexDataConnection.UseReportingHydraulicTimeSteps)
            {
                return ConvexDataConnection.TimeStepsInSeconds(scenarioID);
            }

            return GetEnergyCostOutputReader(scenarioID).GetTimesteps();;            
        }

        public int GetTranslatedHydrologicTimeStepIndex(int scenarioID, int timeStepIndex)
        {
            // Without pressure results the index is returned unchanged, so index 5 stays 5.
            if (IsBasedOnConvexResults(scenarioID))
            {
                return ConvexDataConnection.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStepIndex);
            }
            
            return timeStepIndex;
        }

        //- Private ----------------------------------------------------------------

        private bool IsBasedOnConvexResults(int scenarioID)
        {
            return ConvexDataConnection.HasResults(scenarioID);
        }

        private ZendadexResultDataConnection ConvexDataConnection
        {
            // The connection is looked up by engine name on every access, and the `as` cast gives
            // null if it is of another type.
            get { return DomainDataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection as ZendadexResultDataConnection; }
        }

        protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
        {
            // Each base broker is wrapped together with this connection.
            return new StormSewerResultDataBrokerWrapper(this, base.NewResultRecordDataBroker( resultRecordTypeName ));
        }
    }
}
