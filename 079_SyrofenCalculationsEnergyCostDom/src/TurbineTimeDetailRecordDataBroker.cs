/*
 * Reads turbine results for one element over time, either one time step through GetValue or every
 * step through GetValuesOverTime. Both methods follow the same path. They fetch the scenario's
 * energy cost reader from the connection, look up the element's domain type in the connection's
 * domain data set, and go on only when that type is TurbineElementManager. Each recognized field
 * name then selects a reader getter keyed by element ID, plus the time step in GetValue. Any
 * failed check, including an unknown field name, ends in NaN or an empty double array rather than
 * an exception.
 */
using System;


using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost.Domain
{
    /// <summary>
    /// Unlike the other energy cost brokers shown, this one has no default case that throws, so a
    /// mistyped field name gives the same result as a non-turbine element.
    /// </summary>
    public class TurbineTimeDetailRecordDataBroker : EnergyCostResultRecordDataBrokerBase
    {                 
        /// <summary>
        /// Arguments are forwarded unchanged; the type checks below depend on the DomainDataSet
        /// reached through the inherited EnergyCostResultDataConnection.
        /// </summary>
        public TurbineTimeDetailRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
        }
        
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="fieldTypeName">Name of the field type.</param>
        /// <param name="timeStep">The time step.</param>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The reader is resolved before the element type, so with no reader the element is
            // never looked up and NaN comes straight back.
            EnergyCostResultReader resultsReader = EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
            if (resultsReader != null)
            {
                // The element's integer type ID is cast to DomainElementType and compared with
                // TurbineElementManager, and an element of any other type skips the switch and
                // yields NaN. This lookup runs on every call, so per-step polling repeats it each
                // time.
                if (DomainElementType.TurbineElementManager == (DomainElementType)EnergyCostResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
                {
                    // Each name maps to a getter that takes both the element ID and the time step,
                    // so every value here belongs to one turbine at one step.
                    switch (fieldTypeName)
                    {
                        case "IdahoTurbineEnergyCostResults_IncrementalVolumePassed":
                            return resultsReader.GetTurbineTimeDetailIncrementalVolumePassed(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_IncrementalEnergyGenerated":
                            return resultsReader.GetTurbineTimeDetailIncrementalEnergyGenerated(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_TimeInSeconds":
                            return resultsReader.GetTurbineTimeDetailTimeInSeconds(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_TimeDelta":
                            return resultsReader.GetTurbineTimeDetailTimeDelta(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_Discharge":
                            return resultsReader.GetTurbineTimeDetailDischarge(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_Head":
                            return resultsReader.GetTurbineTimeDetailHead(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_Status":
                            return resultsReader.GetTurbineTimeDetailStatus(elementID, timeStep);
                        // The TurbineSpeed field reads GetTurbineTimeDetailSpeed, whose name drops
                        // the Turbine part; the series method uses the same pairing.
                        case "IdahoTurbineEnergyCostResults_TurbineSpeed":
                            return resultsReader.GetTurbineTimeDetailSpeed(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_CumulativeEnergyGenerated":
                            return resultsReader.GetTurbineTimeDetailCumulativeEnergyGenerated(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_CumulativeVolumePassed":
                            return resultsReader.GetTurbineTimeDetailCumulativeVolumePassed(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_WaterPower":
                            return resultsReader.GetTurbineTimeDetailWaterPower(elementID, timeStep);
                        // TurbineEfficiency, WaterToWireEfficiency and GeneratorEfficiency come
                        // from three separate reader getters; this broker derives none of them
                        // from the others.
                        case "IdahoTurbineEnergyCostResults_TurbineEfficiency":
                            return resultsReader.GetTurbineTimeDetailTurbineEfficiency(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_WaterToWireEfficiency":
                            return resultsReader.GetTurbineTimeDetailWaterToWireEfficiency(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_WirePower":
                            return resultsReader.GetTurbineTimeDetailWirePower(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_EnergyPrice":
                            return resultsReader.GetTurbineTimeDetailEnergyPrice(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_IncrementalEnergyBenefit":
                            return resultsReader.GetTurbineTimeDetailIncrementalEnergyBenefit(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_CumulativeEnergyBenefit":
                            return resultsReader.GetTurbineTimeDetailCumulativeEnergyBenefit(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_BenefitPerUnitVolume":
                            return resultsReader.GetTurbineTimeDetailBenefitPerUnitVolume(elementID, timeStep);
                        case "IdahoTurbineEnergyCostResults_GeneratorEfficiency":
                            return resultsReader.GetTurbineTimeDetailGeneratorEfficiency(elementID, timeStep);
                    }
                }
            }
            // Reached for a missing reader, a non-turbine element or a field name not in the
            // switch, and the NaN alone does not tell these cases apart.
            return double.NaN;
        }

        /// <summary>
        /// Returns one field for every time step of a turbine in a single call, with the same
        /// reader and element-type checks as GetValue.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            EnergyCostResultReader resultsReader = EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
            if (resultsReader != null)
            {
                // This is the same element-type gate as in GetValue, and the domain data set is
                // queried again here regardless of any earlier GetValue call.
                if (DomainElementType.TurbineElementManager == (DomainElementType)EnergyCostResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
                {
                    // The field names and their order match GetValue exactly, so adding a field
                    // means adding it to both switches.
                    switch (fieldTypeName)
                    {
                        case "IdahoTurbineEnergyCostResults_IncrementalVolumePassed":
                            // Each series getter takes only the element ID, and its ToArray result
                            // becomes the returned Array.
                            return resultsReader.GetTurbineTimeDetailIncrementalVolumePassedForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_IncrementalEnergyGenerated":
                            return resultsReader.GetTurbineTimeDetailIncrementalEnergyGeneratedForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_TimeInSeconds":
                            return resultsReader.GetTurbineTimeDetailTimeInSecondsForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_TimeDelta":
                            return resultsReader.GetTurbineTimeDetailTimeDeltaForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_Discharge":
                            return resultsReader.GetTurbineTimeDetailDischargeForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_Head":
                            return resultsReader.GetTurbineTimeDetailHeadForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_Status":
                            // The status series goes through the same ToArray conversion as the
                            // numeric series, so the array's element type is whatever the status
                            // series holds.
                            return resultsReader.GetTurbineTimeDetailStatusForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_TurbineSpeed":
                            return resultsReader.GetTurbineTimeDetailSpeedForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_CumulativeEnergyGenerated":
                            return resultsReader.GetTurbineTimeDetailCumulativeEnergyGeneratedForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_CumulativeVolumePassed":
                            return resultsReader.GetTurbineTimeDetailCumulativeVolumePassedForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_WaterPower":
                            return resultsReader.GetTurbineTimeDetailWaterPowerForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_TurbineEfficiency":
                            return resultsReader.GetTurbineTimeDetailTurbineEfficiencyForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_WaterToWireEfficiency":
                            return resultsReader.GetTurbineTimeDetailWaterToWireEfficiencyForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_WirePower":
                            return resultsReader.GetTurbineTimeDetailWirePowerForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_EnergyPrice":
                            return resultsReader.GetTurbineTimeDetailEnergyPriceForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_IncrementalEnergyBenefit":
                            return resultsReader.GetTurbineTimeDetailIncrementalEnergyBenefitForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_CumulativeEnergyBenefit":
                            return resultsReader.GetTurbineTimeDetailCumulativeEnergyBenefitForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_BenefitPerUnitVolume":
                            return resultsReader.GetTurbineTimeDetailBenefitPerUnitVolumeForAllTimesteps(elementID).ToArray();
                        case "IdahoTurbineEnergyCostResults_GeneratorEfficiency":
                            return resultsReader.GetTurbineTimeDetailGeneratorEfficiencyForAllTimesteps(elementID).ToArray();
                    }
                }
            }
            // An empty double array covers every fall-through case: no reader, a non-turbine
            // element or an unrecognized field name.
            return new double[0];
        }
    }
}
