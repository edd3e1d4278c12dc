/*
 * Returns whole-run summary results for a pump station, such as totals, averages, daily usage and
 * cost, picked by a field-name string. GetValue reads them from the scenario's energy cost output
 * reader and ignores the time step. GetValuesOverTime offers no series and returns null.
 */
using System;
using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost.Domain
{
	public class PumpStationUsageRecordDataBroker : EnergyCostResultRecordDataBrokerBase
	{
		public PumpStationUsageRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
			: base(resultDataConnection, resultBrokerName)
		{}

		/// <summary>
		/// The time step is not used, and no element-type check is made, so any element ID reaches
		/// the reader.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			var outputReader = this.EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);

			if (outputReader != null)
			{
				switch (fieldTypeName)
				{
					case "IdahoPumpStationEnergyCostSummaryResults_EfficiencyAveragePumpStation":
						return outputReader.GetPumpStationUsageAveragePumpStationEfficiency(elementID);
					case "IdahoPumpStationEnergyCostSummaryResults_TotalWaterPower":
						return outputReader.GetPumpStationUsageTotalWaterPower(elementID);
					case "IdahoPumpStationEnergyCostSummaryResults_TotalWirePower":
						return outputReader.GetPumpStationUsageTotalWirePower(elementID);
					case "IdahoPumpStationEnergyCostSummaryResults_WireToWaterEfficiencyAverage":
						return outputReader.GetPumpStationUsageAverageWireToWaterEfficiency(elementID);
					case "IdahoPumpStationEnergyCostSummaryResults_DailyEnergyUsage":
						return outputReader.GetPumpStationUsageDailyEnergyUsage(elementID);
					case "IdahoPumpStationEnergyCostSummaryResults_DailyEnergyUseCost":
						return outputReader.GetPumpStationUsageDailyEnergyUseCost(elementID);
					case "IdahoPumpStationEnergyCostSummaryResults_TimeOfUse":
						return outputReader.GetPumpStationUsageTimeOfUse(elementID);
					case "IdahoPumpStationEnergyCostSummaryResults_CostOfEnergyUseTotal":
						return outputReader.GetPumpStationUsageTotalEnergyUseCost(elementID);
					case "IdahoPumpStationEnergyCostSummaryResults_EnergyUsedTotal":
						return outputReader.GetPumpStationUsageTotalEnergyUsed(elementID);
					case "IdahoPumpStationEnergyCostSummaryResults_TotalVolumePumped":
						return outputReader.GetPumpStationUsageTotalVolumePumped(elementID);
					// This key spells "per" with a lowercase p, and it maps to a reader method
					// with no "Usage" in its name.
					case "IdahoPumpStationEnergyCostSummaryResults_CostperUnitVolumeSummary":
						return outputReader.GetPumpStationCostPerUnitVolume(elementID);
					// An unknown field name throws only when a reader exists; with no reader the
					// method returns 0.0 before any name is checked.
					default:
						throw new IndexOutOfRangeException();
				}
			}

			// A missing reader for the scenario yields 0.0 instead of an exception.
			return 0.0;
		}

		/// <summary>
		/// Summary fields have no time series, so callers get null here rather than an empty array.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			return null;
		}
	}
}
