/*
 * Answers per-pump summary queries for a scenario by using the field type name to pick a pump
 * usage getter on that scenario's energy cost result reader, passing only the element ID. GetValue
 * fetches the reader from the connection on every call. The summaries have no time dimension, so
 * timeStep is ignored and GetValuesOverTime returns null. A scenario without a reader yields a
 * boxed 0.0, while a reader paired with an unrecognized field name throws.
 */
using System;


using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost.Domain
{
    /// <summary>
    /// Hands the connection and broker name straight to the base class; all result access goes
    /// through the inherited EnergyCostResultDataConnection.
    /// </summary>
    public class PumpUsageRecordDataBroker : EnergyCostResultRecordDataBrokerBase
    {
        public PumpUsageRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The reader is looked up again for each value, so this broker keeps no reader between
            // calls.
            EnergyCostResultReader resultsReader = EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
            if (resultsReader != null)
            {
                // The string match is exact and case-sensitive, so a name such as
                // IdahoPumpEnergyCostSummaryResults_Utilization must arrive with that prefix and
                // casing to reach its getter.
                switch (fieldTypeName)
                {
                    case "IdahoPumpEnergyCostSummaryResults_AveragePumpEfficiency":
                        return resultsReader.GetPumpUsageAveragePumpEfficiency(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_AverageWaterPower":
                        return resultsReader.GetPumpUsageAverageWaterPower(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_AverageWirePower":
                        return resultsReader.GetPumpUsageAverageWirePower(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_AverageWireWaterEfficiency":
                        return resultsReader.GetPumpUsageAverageWireToWaterEfficiency(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_DailyEnergyUsage":
                        return resultsReader.GetPumpUsageDailyEnergyUsage(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_DailyEnergyUseCost":
                        return resultsReader.GetPumpUsageDailyEnergyUseCost(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_TimeOfUse":
                        return resultsReader.GetPumpUsageTimeOfUse(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_TotalEnergyUseCost":
                        return resultsReader.GetPumpUsageTotalEnergyUseCost(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_TotalEnergyUsage":
                        return resultsReader.GetPumpUsageTotalEnergyUsed(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_TotalVolumePumped":
                        return resultsReader.GetPumpUsageTotalVolumePumped(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_Utilization":
                        return resultsReader.GetPumpUsageUtilization(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_CostPerUnitVolume":
                        return resultsReader.GetCostPerUnitVolume(elementID);
                    case "IdahoPumpEnergyCostSummaryResults_CarbonEmission":
                        return resultsReader.GetPumpCarbonEmission(elementID);
                    default:
                        // Reached only when a reader exists; an unknown name with no reader falls
                        // through to the 0.0 below instead.
                        throw new IndexOutOfRangeException();
                }
            }
            return 0d;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Null, not an empty array, so callers must check before using the result.
            return null;
        }
    }
}
