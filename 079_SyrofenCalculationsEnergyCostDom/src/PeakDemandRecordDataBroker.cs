/*
 * Reads an element's peak demand energy cost values from the scenario's cached
 * EnergyCostResultReader, picking the reader getter by field name. These results have no time
 * series.
 */
using System;

using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.EnergyCost.Domain
{
    public class PeakDemandRecordDataBroker : EnergyCostResultRecordDataBrokerBase
    {
        public PeakDemandRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
        }

        /// <summary>
        /// timeStep is not used, because each field holds one value per element. Returns 0d when
        /// the scenario has no open reader or the field name is not one of the six peak demand
        /// fields.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            EnergyCostResultReader energyCostOutputReader = EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
            if (energyCostOutputReader != null)
            {
                switch (fieldTypeName)
                {
                    case "IdahoPeakEnergyCostResults_DailyPeakPowerCost":
                        return energyCostOutputReader.GetPeakDemandDailyPeakPowerCost(elementID);
                    case "IdahoPeakEnergyCostResults_DemandCharge":
                        return energyCostOutputReader.GetPeakDemandDemandCharge(elementID);
                    case "IdahoPeakEnergyCostResults_DemandChargePeriod":
                        return energyCostOutputReader.GetPeakDemandDemandChargePeriod(elementID);
                    case "IdahoPeakEnergyCostResults_PeakPower":
                        return energyCostOutputReader.GetPeakDemandPeakPower(elementID);
                    case "IdahoPeakEnergyCostResults_PeakPowerCost":
                        return energyCostOutputReader.GetPeakDemandPeakPowerCost(elementID);
                    case "IdahoPeakEnergyCostResults_TimeOfPeak":
                        return energyCostOutputReader.GetPeakDemandTimeOfPeak(elementID);
                    default:
                        break;
                }
            }
            return 0d;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Returns null here, unlike NullResultRecordDataBroker, which returns an empty array.
            return null;
        }
    }
}
