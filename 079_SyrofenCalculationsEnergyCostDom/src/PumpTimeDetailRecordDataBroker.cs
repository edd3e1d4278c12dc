/*
 * Serves pump time-series energy cost results for three kinds of element, picked by one shared set
 * of field-name strings. The element's type ID from the domain data set decides which group of
 * reader methods answers. Standard pumps use the pump methods, pump stations use the pump station
 * methods, and any other type uses the Vspb methods. GetValue returns one boxed value at a time
 * step and falls back to NaN. GetValuesOverTime returns the whole series and falls back to an
 * empty double array. Both check for a missing reader before they look up the element type.
 */
using System;
using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost.Domain
{
	public class PumpTimeDetailRecordDataBroker : EnergyCostResultRecordDataBrokerBase
	{
		public PumpTimeDetailRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
			: base(resultDataConnection, resultBrokerName)
		{}

		/// <summary>
		/// Returns one boxed value for the element at the time step; NaN marks a missing reader or
		/// a field name the element's branch does not know.
		/// </summary>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			var outputReader = this.EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
			// NaN is returned here, not 0.0, so a missing result stays apart from a real zero.
			if (outputReader == null)
			{
				return double.NaN;
			}

			// The type ID is kept as an int and compared against enum values cast to int below.
			var elementType = this.EnergyCostResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

			// This if stands alone rather than in an else-if chain, so a standard pump whose field
			// name is not matched leaves it and runs the checks that follow.
			if (elementType == (int)DomainElementType.StandardPumpElementManager)
			{
				switch (fieldTypeName)
				{
					// The switch has no default; an unknown name falls out of the block instead of
					// throwing.
					case "IdahoPumpEnergyCostResults_IncrementalVolumePumped":
						return outputReader.GetPumpTimeDetailIncrementalVolumePumped(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_IncrementalEnergyUsed":
						return outputReader.GetPumpTimeDetailIncrementalEnergyUsed(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_TimeInSeconds":
						return outputReader.GetPumpTimeDetailTimeInSeconds(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_TimeDelta":
						return outputReader.GetPumpTimeDetailTimeDelta(elementID, timeStep);
					// Standard pumps and the Vspb branch read discharge under this key, but the
					// pump station branch uses a different key for it.
					case "IdahoPumpEnergyCostResults_Discharge":
						return outputReader.GetPumpTimeDetailDischarge(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_Head":
						return outputReader.GetPumpTimeDetailHead(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_Status":
						return outputReader.GetPumpTimeDetailStatus(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_PumpSpeed":
						return outputReader.GetPumpTimeDetailSpeed(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CumulativeEnergyUsed":
						return outputReader.GetPumpTimeDetailCumulativeEnergyUsed(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CumulativeVolumePumped":
						return outputReader.GetPumpTimeDetailCumulativeVolumePumped(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_WaterPower":
						return outputReader.GetPumpTimeDetailWaterPower(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_PumpEfficiency":
						return outputReader.GetPumpTimeDetailPumpEfficiency(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_WireToWaterEfficiency":
						return outputReader.GetPumpTimeDetailWireToWaterEfficiency(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_WirePower":
						return outputReader.GetPumpTimeDetailWirePower(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_EnergyPrice":
						return outputReader.GetPumpTimeDetailEnergyPrice(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_IncrementalEnergyCost":
						return outputReader.GetPumpTimeDetailIncrementalEnergyCost(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CumulativeEnergyCost":
						return outputReader.GetPumpTimeDetailCumulativeEnergyCost(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CostPerUnitVolume":
						return outputReader.GetPumpTimeDetailCostPerUnitVolume(elementID, timeStep);
					// MotorEfficiency is offered for standard pumps and the Vspb branch only; the
					// pump station switch has no such case.
					case "IdahoPumpEnergyCostResults_MotorEfficiency":
						return outputReader.GetPumpTimeDetailMotorEfficiency(elementID, timeStep);
				}
			}

			// A standard pump that reaches this point fails this test and enters the else switch.
			// That switch holds the same 19 keys as the standard pump switch, so the unmatched
			// name again matches nothing and the method returns NaN.
			if (elementType == (int)DomainElementType.PumpStationElementManager)
			{
				switch (fieldTypeName)
				{
					// Pump stations take the same energy cost keys but read pump station results.
					// Head, PumpSpeed and MotorEfficiency are not handled, so they yield NaN.
					case "IdahoPumpEnergyCostResults_IncrementalVolumePumped":
						return outputReader.GetPumpStationTimeDetailIncrementalVolumePumped(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_IncrementalEnergyUsed":
						return outputReader.GetPumpStationTimeDetailIncrementalEnergyUsed(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_TimeInSeconds":
						return outputReader.GetPumpStationTimeDetailTimeInSeconds(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_TimeDelta":
						return outputReader.GetPumpStationTimeDetailTimeDelta(elementID, timeStep);
					// Pump station discharge is keyed as IdahoPumpResults_ResultDischarge, so
					// asking a pump station for IdahoPumpEnergyCostResults_Discharge matches no
					// case and returns NaN.
					case "IdahoPumpResults_ResultDischarge":
						return outputReader.GetPumpStationTimeDetailDischarge(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_Status":
						return outputReader.GetPumpStationTimeDetailStatus(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CumulativeEnergyUsed":
						return outputReader.GetPumpStationTimeDetailCumulativeEnergyUsed(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CumulativeVolumePumped":
						return outputReader.GetPumpStationTimeDetailCumulativeVolumePumped(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_WaterPower":
						return outputReader.GetPumpStationTimeDetailWaterPower(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_PumpEfficiency":
						return outputReader.GetPumpStationTimeDetailPumpEfficiency(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_WireToWaterEfficiency":
						return outputReader.GetPumpStationTimeDetailWireToWaterEfficiency(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_WirePower":
						return outputReader.GetPumpStationTimeDetailWirePower(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_EnergyPrice":
						return outputReader.GetPumpStationTimeDetailEnergyPrice(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_IncrementalEnergyCost":
						return outputReader.GetPumpStationTimeDetailIncrementalEnergyCost(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CumulativeEnergyCost":
						return outputReader.GetPumpStationTimeDetailCumulativeEnergyCost(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CostPerUnitVolume":
						return outputReader.GetPumpStationTimeDetailCostPerUnitVolume(elementID, timeStep);
				}
			}

			else
			{
				// Every element type other than a standard pump or a pump station is answered by
				// the Vspb reader methods, with the same keys as the standard pump switch.
				switch (fieldTypeName)
				{
					case "IdahoPumpEnergyCostResults_IncrementalVolumePumped":
						return outputReader.GetVspbTimeDetailIncrementalVolumePumped(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_IncrementalEnergyUsed":
						return outputReader.GetVspbTimeDetailIncrementalEnergyUsed(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_TimeInSeconds":
						return outputReader.GetVspbTimeDetailTimeInSeconds(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_TimeDelta":
						return outputReader.GetVspbTimeDetailTimeDelta(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_Discharge":
						return outputReader.GetVspbTimeDetailDischarge(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_Head":
						return outputReader.GetVspbTimeDetailHead(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_Status":
						return outputReader.GetVspbTimeDetailStatus(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_PumpSpeed":
						return outputReader.GetVspbTimeDetailSpeed(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CumulativeEnergyUsed":
						return outputReader.GetVspbTimeDetailCumulativeEnergyUsed(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CumulativeVolumePumped":
						return outputReader.GetVspbTimeDetailCumulativeVolumePumped(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_WaterPower":
						return outputReader.GetVspbTimeDetailWaterPower(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_PumpEfficiency":
						return outputReader.GetVspbTimeDetailPumpEfficiency(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_WireToWaterEfficiency":
						return outputReader.GetVspbTimeDetailWireToWaterEfficiency(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_WirePower":
						return outputReader.GetVspbTimeDetailWirePower(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_EnergyPrice":
						return outputReader.GetVspbTimeDetailEnergyPrice(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_IncrementalEnergyCost":
						return outputReader.GetVspbTimeDetailIncrementalEnergyCost(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CumulativeEnergyCost":
						return outputReader.GetVspbTimeDetailCumulativeEnergyCost(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_CostPerUnitVolume":
						return outputReader.GetVspbTimeDetailCostPerUnitVolume(elementID, timeStep);
					case "IdahoPumpEnergyCostResults_MotorEfficiency":
						return outputReader.GetVspbTimeDetailMotorEfficiency(elementID, timeStep);
				}
			}

			// This is reached only when the element's branch has no case for the field name.
			return double.NaN;
		}

		/// <summary>
		/// Returns the full series for one field. Unlike GetValue, the branches here form an
		/// if/else-if/else chain, so exactly one switch runs for each element type.
		/// </summary>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			var outputReader = this.EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
			if (outputReader == null)
			{
				// A missing reader yields an empty double array, so callers can iterate the result
				// without a null check.
				return new double[0];
			}

			// Looked up only after the reader check, so with no reader the element ID is never
			// resolved.
			var elementType = this.EnergyCostResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

			// Standard pump series come from the pump methods. ToArray turns each reader sequence
			// into the returned Array.
			if (elementType == (int)DomainElementType.StandardPumpElementManager)
			{
				switch (fieldTypeName)
				{
					case "IdahoPumpEnergyCostResults_IncrementalVolumePumped":
						// Each all-time-steps reader call takes only the element ID; the series
						// spans every time step the reader holds for it.
						return outputReader.GetPumpTimeDetailIncrementalVolumePumpedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_IncrementalEnergyUsed":
						return outputReader.GetPumpTimeDetailIncrementalEnergyUsedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_TimeInSeconds":
						return outputReader.GetPumpTimeDetailTimeInSecondsForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_TimeDelta":
						return outputReader.GetPumpTimeDetailTimeDeltaForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_Discharge":
						return outputReader.GetPumpTimeDetailDischargeForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_Head":
						return outputReader.GetPumpTimeDetailHeadForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_Status":
						return outputReader.GetPumpTimeDetailStatusForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_PumpSpeed":
						return outputReader.GetPumpTimeDetailSpeedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CumulativeEnergyUsed":
						return outputReader.GetPumpTimeDetailCumulativeEnergyUsedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CumulativeVolumePumped":
						return outputReader.GetPumpTimeDetailCumulativeVolumePumpedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_WaterPower":
						return outputReader.GetPumpTimeDetailWaterPowerForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_PumpEfficiency":
						return outputReader.GetPumpTimeDetailPumpEfficiencyForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_WireToWaterEfficiency":
						return outputReader.GetPumpTimeDetailWireToWaterEfficiencyForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_WirePower":
						return outputReader.GetPumpTimeDetailWirePowerForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_EnergyPrice":
						return outputReader.GetPumpTimeDetailEnergyPriceForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_IncrementalEnergyCost":
						return outputReader.GetPumpTimeDetailIncrementalEnergyCostForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CumulativeEnergyCost":
						return outputReader.GetPumpTimeDetailCumulativeEnergyCostForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CostPerUnitVolume":
						return outputReader.GetPumpTimeDetailCostPerUnitVolumeForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_MotorEfficiency":
						return outputReader.GetPumpTimeDetailMotorEfficiencyForAllTimesteps(elementID).ToArray();
				}
			}

			else if (elementType == (int)DomainElementType.PumpStationElementManager)
			{
				// Pump station series use the pump station methods and the same key set as the
				// single-value branch: no Head, PumpSpeed or MotorEfficiency.
				switch (fieldTypeName)
				{
					case "IdahoPumpEnergyCostResults_IncrementalVolumePumped":
						return outputReader.GetPumpStationTimeDetailIncrementalVolumePumpedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_IncrementalEnergyUsed":
						return outputReader.GetPumpStationTimeDetailIncrementalEnergyUsedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_TimeInSeconds":
						return outputReader.GetPumpStationTimeDetailTimeInSecondsForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_TimeDelta":
						return outputReader.GetPumpStationTimeDetailTimeDeltaForAllTimesteps(elementID).ToArray();
					// This is the same station-only discharge key as in GetValue;
					// IdahoPumpEnergyCostResults_Discharge finds no case for a pump station and
					// ends at the empty-array fallback.
					case "IdahoPumpResults_ResultDischarge":
						return outputReader.GetPumpStationTimeDetailDischargeForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_Status":
						return outputReader.GetPumpStationTimeDetailStatusForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CumulativeEnergyUsed":
						return outputReader.GetPumpStationTimeDetailCumulativeEnergyUsedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CumulativeVolumePumped":
						return outputReader.GetPumpStationTimeDetailCumulativeVolumePumpedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_WaterPower":
						return outputReader.GetPumpStationTimeDetailWaterPowerForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_PumpEfficiency":
						return outputReader.GetPumpStationTimeDetailPumpEfficiencyForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_WireToWaterEfficiency":
						return outputReader.GetPumpStationTimeDetailWireToWaterEfficiencyForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_WirePower":
						return outputReader.GetPumpStationTimeDetailWirePowerForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_EnergyPrice":
						return outputReader.GetPumpStationTimeDetailEnergyPriceForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_IncrementalEnergyCost":
						return outputReader.GetPumpStationTimeDetailIncrementalEnergyCostForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CumulativeEnergyCost":
						return outputReader.GetPumpStationTimeDetailCumulativeEnergyCostForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CostPerUnitVolume":
						return outputReader.GetPumpStationTimeDetailCostPerUnitVolumeForAllTimesteps(elementID).ToArray();
				}
			}

			else
			{
				// Any other element type reads its series from the Vspb methods.
				switch (fieldTypeName)
				{
					case "IdahoPumpEnergyCostResults_IncrementalVolumePumped":
						return outputReader.GetVspbTimeDetailIncrementalVolumePumpedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_IncrementalEnergyUsed":
						return outputReader.GetVspbTimeDetailIncrementalEnergyUsedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_TimeInSeconds":
						return outputReader.GetVspbTimeDetailTimeInSecondsForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_TimeDelta":
						return outputReader.GetVspbTimeDetailTimeDeltaForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_Discharge":
						return outputReader.GetVspbTimeDetailDischargeForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_Head":
						return outputReader.GetVspbTimeDetailHeadForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_Status":
						return outputReader.GetVspbTimeDetailStatusForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_PumpSpeed":
						return outputReader.GetVspbTimeDetailSpeedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CumulativeEnergyUsed":
						return outputReader.GetVspbTimeDetailCumulativeEnergyUsedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CumulativeVolumePumped":
						return outputReader.GetVspbTimeDetailCumulativeVolumePumpedForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_WaterPower":
						return outputReader.GetVspbTimeDetailWaterPowerForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_PumpEfficiency":
						return outputReader.GetVspbTimeDetailPumpEfficiencyForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_WireToWaterEfficiency":
						return outputReader.GetVspbTimeDetailWireToWaterEfficiencyForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_WirePower":
						return outputReader.GetVspbTimeDetailWirePowerForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_EnergyPrice":
						return outputReader.GetVspbTimeDetailEnergyPriceForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_IncrementalEnergyCost":
						return outputReader.GetVspbTimeDetailIncrementalEnergyCostForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CumulativeEnergyCost":
						return outputReader.GetVspbTimeDetailCumulativeEnergyCostForAllTimesteps(elementID).ToArray();
					case "IdahoPumpEnergyCostResults_CostPerUnitVolume":
						return outputReader.GetVspbTimeDetailCostPerUnitVolumeForAllTimesteps(elementID).ToArray();
					// MotorEfficiency is the last key that a non-station element can match;
					// anything past it falls through to the empty array.
					case "IdahoPumpEnergyCostResults_MotorEfficiency":
						return outputReader.GetVspbTimeDetailMotorEfficiencyForAllTimesteps(elementID).ToArray();
				}
			}

			// An unmatched field name returns an empty array here, whereas the pump station
			// time-detail broker throws IndexOutOfRangeException in the same situation.
			return new double[0];
		}
	}
}
