/*
 * Answers per-turbine summary queries for a scenario by matching the field type name to a turbine
 * usage getter on that scenario's energy cost result reader, keyed by element ID alone. The reader
 * is fetched from the connection on each GetValue call. When there is no reader the result is a
 * boxed 0.0, and an unmatched name with a reader present throws. Turbine summaries have no series,
 * so GetValuesOverTime returns null.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.EnergyCost.ResultsReader;

namespace Syrofen.Calculations.EnergyCost.Domain
{
    public class TurbineUsageRecordDataBroker : EnergyCostResultRecordDataBrokerBase
    {
        public TurbineUsageRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
        }

        /// <summary>
        /// timeStep is ignored, because each value is one whole-run figure for the turbine.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            EnergyCostResultReader resultsReader = EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
            if (resultsReader != null)
            {
                // Not every field name mirrors its getter: AverageWaterWireEfficiency reads the
                // water-to-wire efficiency getter, and BenefitPerUnitVolume and CarbonBonus use
                // getters without the TurbineUsage part.
                switch (fieldTypeName)
                {
                    case "IdahoTurbineEnergyCostSummaryResults_AverageTurbineEfficiency":
                        return resultsReader.GetTurbineUsageAverageTurbineEfficiency(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_AverageWaterPower":
                        return resultsReader.GetTurbineUsageAverageWaterPower(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_AverageWirePower":
                        return resultsReader.GetTurbineUsageAverageWirePower(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_AverageWaterWireEfficiency":
                        return resultsReader.GetTurbineUsageAverageWaterToWireEfficiency(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_DailyEnergyGenerated":
                        return resultsReader.GetTurbineUsageDailyEnergyGenerated(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_DailyEnergyBenefit":
                        return resultsReader.GetTurbineUsageDailyEnergyBenefit(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_TimeOfUse":
                        return resultsReader.GetTurbineUsageTimeOfUse(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_TotalEnergyBenefit":
                        return resultsReader.GetTurbineUsageTotalEnergyBenefit(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_TotalEnergyGenerated":
                        return resultsReader.GetTurbineUsageTotalEnergyGenerated(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_TotalVolumePassed":
                        return resultsReader.GetTurbineUsageTotalVolumePassed(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_Utilization":
                        return resultsReader.GetTurbineUsageUtilization(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_BenefitPerUnitVolume":
                        return resultsReader.GetBenefitPerUnitVolume(elementID);
                    case "IdahoTurbineEnergyCostSummaryResults_CarbonBonus":
                        return resultsReader.GetTurbineCarbonBonus(elementID);
                    default:
                        // No message is attached, so the unknown field name is not carried in the
                        // exception.
                        throw new IndexOutOfRangeException();
                }
            }
            // Here 0.0 rather than NaN marks a missing reader, matching the pump usage broker.
            return 0d;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Null, not an empty array, so callers must check before using the result.
            return null;
        }
    }
}
