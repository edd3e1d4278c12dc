/*
 * Base for energy cost brokers. It exposes the connection as EnergyCostResultDataConnection and
 * maps a time-step index to seconds.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.EnergyCost.Domain
{
    public abstract class EnergyCostResultRecordDataBrokerBase : ResultRecordDataBrokerBase
    {
        public EnergyCostResultRecordDataBrokerBase(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
        }

        protected double TimeStepInSecondsForIndex(int scenarioID, int timeStepIndex)
        {
            // Indexes the connection's EpaNetEngine time steps; an index outside that array
            // throws.
            return EnergyCostResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStepIndex];
        }

        protected EnergyCostResultDataConnection EnergyCostResultDataConnection
        {
            get { return (EnergyCostResultDataConnection)ResultDataConnection; }
        }
    }
}
