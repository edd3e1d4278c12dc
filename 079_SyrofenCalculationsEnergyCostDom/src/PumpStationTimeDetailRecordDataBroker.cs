/*
 * Serves pump station time-series energy cost results, one value at a time or a whole series, to a
 * caller that names the result field as a string. Both methods fetch the scenario's energy cost
 * output reader from the inherited connection and look up the element's type. They read results
 * only when a reader exists and the element is a pump station. Otherwise a single value comes back
 * as 0.0, while a series request throws IndexOutOfRangeException. The field-name keys are the same
 * in both methods, and each key maps to the matching reader method.
 */
using System;
using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost.Domain
{
	public class PumpStationTimeDetailRecordDataBroker : EnergyCostResultRecordDataBrokerBase
	{
		/// <summary>
		/// The connection and broker name go straight to the base class, which exposes the
		/// EnergyCostResultDataConnection property that both methods below read from.
		/// </summary>
		public PumpStationTimeDetailRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
			: base(resultDataConnection, resultBrokerName)
		{}

		/// <summary>
		/// Returns one boxed result for the element at the given time step, or a boxed 0.0 when
		/// nothing matches.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// The reader is chosen per scenario and may be null; the check further down handles
			// that case.
			var outputReader = this.EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
			// The element type is looked up even when the reader is null, so the element ID must
			// be resolvable by the domain data set either way.
			var elementType = (DomainElementType) this.EnergyCostResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

			// Both conditions must hold; a non-station element or a missing reader skips the
			// switch and reaches the 0.0 fallback.
			if (outputReader != null && elementType == DomainElementType.PumpStationElementManager)
			{
				switch (fieldTypeName)
				{
					case "IdahoPumpStationEnergyCostResults_IncrementalVolumePumped":
						return outputReader.GetPumpStationTimeDetailIncrementalVolumePumped(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_IncrementalEnergyUsed":
						return outputReader.GetPumpStationTimeDetailIncrementalEnergyUsed(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_TimeInSeconds":
						return outputReader.GetPumpStationTimeDetailTimeInSeconds(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_TimeDelta":
						return outputReader.GetPumpStationTimeDetailTimeDelta(elementID, timeStep);
					// The TotalFlow key is served by the reader's discharge method, so the field
					// name and the reader method name differ here.
					case "IdahoPumpStationEnergyCostResults_TotalFlow":
						return outputReader.GetPumpStationTimeDetailDischarge(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_Status":
						return outputReader.GetPumpStationTimeDetailStatus(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_CumulativeEnergyUsed":
						return outputReader.GetPumpStationTimeDetailCumulativeEnergyUsed(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_CumulativeVolumePumped":
						return outputReader.GetPumpStationTimeDetailCumulativeVolumePumped(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_WaterPower":
						return outputReader.GetPumpStationTimeDetailWaterPower(elementID, timeStep);
					// The EfficiencyPumpStation key reads the reader's pump efficiency value.
					case "IdahoPumpStationEnergyCostResults_EfficiencyPumpStation":
						return outputReader.GetPumpStationTimeDetailPumpEfficiency(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_WireToWaterEfficiency":
						return outputReader.GetPumpStationTimeDetailWireToWaterEfficiency(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_WirePower":
						return outputReader.GetPumpStationTimeDetailWirePower(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_EnergyPrice":
						return outputReader.GetPumpStationTimeDetailEnergyPrice(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_IncrementalEnergyCost":
						return outputReader.GetPumpStationTimeDetailIncrementalEnergyCost(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_CumulativeEnergyCost":
						return outputReader.GetPumpStationTimeDetailCumulativeEnergyCost(elementID, timeStep);
					case "IdahoPumpStationEnergyCostResults_CostPerUnitVolume":
						return outputReader.GetPumpStationTimeDetailCostPerUnitVolume(elementID, timeStep);
				}
			}

			// This is the result for a null reader, a non-station element, or an unknown field
			// name, so the caller cannot tell those cases from a real zero.
			return 0.0;
		}

		/// <summary>
		/// Uses the same key-to-reader mapping as GetValue, but calls the all-time-steps form of
		/// each reader method.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			var outputReader = this.EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
			var elementType = (DomainElementType) this.EnergyCostResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

			if (outputReader != null && elementType == DomainElementType.PumpStationElementManager)
			{
				switch (fieldTypeName)
				{
					case "IdahoPumpStationEnergyCostResults_IncrementalVolumePumped":
						// ToArray turns each reader sequence into the Array this method must
						// return.
						return outputReader.GetPumpStationTimeDetailIncrementalVolumePumpedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_IncrementalEnergyUsed":
						return outputReader.GetPumpStationTimeDetailIncrementalEnergyUsedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_TimeInSeconds":
						return outputReader.GetPumpStationTimeDetailTimeInSecondsForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_TimeDelta":
						return outputReader.GetPumpStationTimeDetailTimeDeltaForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_TotalFlow":
						return outputReader.GetPumpStationTimeDetailDischargeForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_Status":
						return outputReader.GetPumpStationTimeDetailStatusForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_CumulativeEnergyUsed":
						return outputReader.GetPumpStationTimeDetailCumulativeEnergyUsedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_CumulativeVolumePumped":
						return outputReader.GetPumpStationTimeDetailCumulativeVolumePumpedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_WaterPower":
						return outputReader.GetPumpStationTimeDetailWaterPowerForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_EfficiencyPumpStation":
						return outputReader.GetPumpStationTimeDetailPumpEfficiencyForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_WireToWaterEfficiency":
						return outputReader.GetPumpStationTimeDetailWireToWaterEfficiencyForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_WirePower":
						return outputReader.GetPumpStationTimeDetailWirePowerForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_EnergyPrice":
						return outputReader.GetPumpStationTimeDetailEnergyPriceForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_IncrementalEnergyCost":
						return outputReader.GetPumpStationTimeDetailIncrementalEnergyCostForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_CumulativeEnergyCost":
						return outputReader.GetPumpStationTimeDetailCumulativeEnergyCostForAllTimesteps(elementID).ToArray();
					case "IdahoPumpStationEnergyCostResults_CostPerUnitVolume":
						return outputReader.GetPumpStationTimeDetailCostPerUnitVolumeForAllTimesteps(elementID).ToArray();
				}
			}

			// Any request that matches no case lands here, including a null reader or a
			// non-station element, so callers of the series form must expect an exception rather
			// than a default.
			throw new IndexOutOfRangeException();
		}
	}
}
