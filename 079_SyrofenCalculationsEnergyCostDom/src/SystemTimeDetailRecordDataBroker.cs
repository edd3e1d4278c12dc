/*
 * Serves system-wide energy cost results for a scenario, both as single values and as whole
 * series. GetValue handles two kinds of field: time-detail fields, which read the entry for the
 * given timeStep, and scenario totals, which the reader returns without any argument. elementID is
 * never consulted in either method. GetValuesOverTime covers only the time-detail fields and
 * returns every timestep at once. Both methods fetch the scenario's reader from the connection on
 * each call and fall back to NaN or an empty array when there is none; when a reader exists but
 * the name is unknown, they throw with the field name.
 */
using System;


using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost.Domain
{
    /// <summary>
    /// Unlike the per-element brokers, the value returned does not depend on which element is asked
    /// about: any element ID gives the same figure for a given scenario, field and time step.
    /// </summary>
    public class SystemTimeDetailRecordDataBroker : EnergyCostResultRecordDataBrokerBase
    {
        public SystemTimeDetailRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="elementID">Element being queried.</param>
        /// <param name="scenarioID">The scenario ID.</param>
        /// <param name="fieldTypeName">Name of the field type.</param>
        /// <param name="timeStep">The time step.</param>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // There is one reader lookup per call, and the time step is passed through unchanged,
            // so its valid range is whatever the reader accepts.
            EnergyCostResultReader resultsReader = EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
            if (resultsReader != null)
            {
                // Two groups follow. The eighteen time-detail names forward timeStep, and from
                // HmiScenarioResultRecord_RunDuration onward the names map to whole-run system
                // totals that ignore it.
                switch (fieldTypeName)
                {
                    case "HmiScenarioResultRecord_CumulativeEnergyCost":
                        // The reader getter receives the time step as its sole argument, so the
                        // system series is indexed by step alone, with no element key.
                        return resultsReader.GetSystemTimeDetailCumulativeEnergyCost(timeStep);
                    case "HmiScenarioResultRecord_CumulativeEnergyUsed":
                        return resultsReader.GetSystemTimeDetailCumulativeEnergyUsed(timeStep);
                    case "HmiScenarioResultRecord_CumulativeVolumePumped":
                        return resultsReader.GetSystemTimeDetailCumulativeVolumePumped(timeStep);
                    // The field name and getter differ here: EnergyDischarge reads the reader's
                    // system time-detail discharge.
                    case "HmiScenarioResultRecord_EnergyDischarge":
                        return resultsReader.GetSystemTimeDetailDischarge(timeStep);
                    case "HmiScenarioResultRecord_IncrementalEnergyCost":
                        return resultsReader.GetSystemTimeDetailIncrementalEnergyCost(timeStep);
                    case "HmiScenarioResultRecord_IncrementalEnergyUsed":
                        return resultsReader.GetSystemTimeDetailIncrementalEnergyUsed(timeStep);
                    case "HmiScenarioResultRecord_IncrementalVolumePumped":
                        return resultsReader.GetSystemTimeDetailIncrementalVolumePumped(timeStep);
                    case "HmiScenarioResultRecord_CumulativeEnergyBenefit":
                        return resultsReader.GetSystemTimeDetailCumulativeEnergyBenefit(timeStep);
                    case "HmiScenarioResultRecord_CumulativeEnergyGenerated":
                        return resultsReader.GetSystemTimeDetailCumulativeEnergyGenerated(timeStep);
                    case "HmiScenarioResultRecord_CumulativeVolumePassed":
                        return resultsReader.GetSystemTimeDetailCumulativeVolumePassed(timeStep);
                    case "HmiScenarioResultRecord_TurbinesFlow":
                        return resultsReader.GetSystemTimeDetailTurbinesFlow(timeStep);
                    case "HmiScenarioResultRecord_IncrementalEnergyBenefit":
                        return resultsReader.GetSystemTimeDetailIncrementalEnergyBenefit(timeStep);
                    case "HmiScenarioResultRecord_IncrementalEnergyGenerated":
                        return resultsReader.GetSystemTimeDetailIncrementalEnergyGenerated(timeStep);
                    case "HmiScenarioResultRecord_IncrementalVolumePassed":
                        return resultsReader.GetSystemTimeDetailIncrementalVolumePassed(timeStep);
                    // TimeChange is served by the time-delta getter, and GetValuesOverTime uses
                    // the same pairing.
                    case "HmiScenarioResultRecord_TimeChange":
                        return resultsReader.GetSystemTimeDetailTimeDelta(timeStep);
                    case "HmiScenarioResultRecord_TimeInSeconds":
                        return resultsReader.GetSystemTimeDetailTimeInSeconds(timeStep);
                    case "HmiScenarioResultRecord_WirePower":
                        return resultsReader.GetSystemTimeDetailWirePower(timeStep);
                    case "HmiScenarioResultRecord_TurbinesWirePower":
                        return resultsReader.GetSystemTimeDetailTurbinesWirePower(timeStep);
                    // From here on each case is a scenario total, so the same result comes back
                    // for any timeStep and a caller polling step by step sees a constant.
                    case "HmiScenarioResultRecord_RunDuration":
                        return resultsReader.GetSystemDuration();
                    case "HmiScenarioResultRecord_PumpEnergyUsed":
                        return resultsReader.GetSystemPumpEnergyUsed();
                    case "HmiScenarioResultRecord_VolumePumped":
                        return resultsReader.GetSystemVolumePumped();
                    case "HmiScenarioResultRecord_VolumeStored":
                        return resultsReader.GetSystemVolumeStored();
                    case "HmiScenarioResultRecord_VolumeUnitPrice":
                        return resultsReader.GetSystemVolumeUnitPrice();
                    case "HmiScenarioResultRecord_TotalPumpCost":
                        return resultsReader.GetSystemPumpCost();
                    case "HmiScenarioResultRecord_TotalStorageCost":
                        return resultsReader.GetSystemStorageCost();
                    case "HmiScenarioResultRecord_UsageCost":
                        return resultsReader.GetSystemUsageCost();
                    case "HmiScenarioResultRecord_EnergyUsageDailyCost":
                        return resultsReader.GetSystemDailyUsageCost();
                    case "HmiScenarioResultRecord_PeakDemandDailyCost":
                        return resultsReader.GetSystemPeakDemandDailyCost();
                    case "HmiScenarioResultRecord_TotalDailyCost":
                        return resultsReader.GetSystemDailyCost();
                    case "HmiScenarioResultRecord_OverallEnergyUse":
                        return resultsReader.GetSystemEnergyUse();
                    case "HmiScenarioResultRecord_OverallUnitCost":
                        return resultsReader.GetSystemUnitCost();
                    case "HmiScenarioResultRecord_TotalCarbonEmission":
                        return resultsReader.GetTotalCarbonEmission();
                    // TurbinesEnergyGenerated is served by GetSystemEnergyGenerated, whose name
                    // lacks the Turbines part.
                    case "HmiScenarioResultRecord_TurbinesEnergyGenerated":
                        return resultsReader.GetSystemEnergyGenerated();
                    case "HmiScenarioResultRecord_VolumePassed":
                        return resultsReader.GetSystemVolumePassed();
                    case "HmiScenarioResultRecord_TotalTurbinesBenefit":
                        return resultsReader.GetSystemTurbinesBenefit();
                    case "HmiScenarioResultRecord_DailyTurbinesBenefit":
                        return resultsReader.GetSystemDailyTurbinesBenefit();
                    case "HmiScenarioResultRecord_UnitEnergyGenerated":
                        return resultsReader.GetSystemUnitEnergyGenerated();
                    case "HmiScenarioResultRecord_OverallUnitBenefit":
                        return resultsReader.GetSystemOverallUnitBenefit();
                    case "HmiScenarioResultRecord_TotalCarbonBonus":
                        return resultsReader.GetSystemTotalCarbonBonus();
                    default:
                        // The exception message is the unmatched field name, which makes a
                        // misspelled name visible to the caller.
                        throw new IndexOutOfRangeException(fieldTypeName);
                }
            }
            // Returned only when the connection gives no reader for the scenario; the field name
            // is not checked in that case, so even an unknown name yields NaN.
            return double.NaN;
        }

        /// <summary>
        /// Returns the whole series for one time-detail field, so a caller can read every step with
        /// one reader lookup instead of calling GetValue once per step.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // As in GetValue, elementID is unused and only the scenario selects the reader.
            EnergyCostResultReader resultsReader = EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
            if (resultsReader != null)
            {
                // These cases mirror the time-detail half of GetValue one for one; scenario totals
                // such as HmiScenarioResultRecord_TotalDailyCost are absent here and so reach the
                // exception below.
                switch (fieldTypeName)
                {
                    case "HmiScenarioResultRecord_CumulativeEnergyCost":
                        // Each reader series is turned into an array by its ToArray method so that
                        // the result fits the Array return type; the element type is whatever the
                        // reader series holds.
                        return resultsReader.GetSystemTimeDetailCumulativeEnergyCostForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_CumulativeEnergyUsed":
                        return resultsReader.GetSystemTimeDetailCumulativeEnergyUsedForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_CumulativeVolumePumped":
                        return resultsReader.GetSystemTimeDetailCumulativeVolumePumpedForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_EnergyDischarge":
                        return resultsReader.GetSystemTimeDetailDischargeForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_IncrementalEnergyCost":
                        return resultsReader.GetSystemTimeDetailIncrementalEnergyCostForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_IncrementalEnergyUsed":
                        return resultsReader.GetSystemTimeDetailIncrementalEnergyUsedForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_IncrementalVolumePumped":
                        return resultsReader.GetSystemTimeDetailIncrementalVolumePumpedForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_CumulativeEnergyBenefit":
                        return resultsReader.GetSystemTimeDetailCumulativeEnergyBenefitForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_CumulativeEnergyGenerated":
                        return resultsReader.GetSystemTimeDetailCumulativeEnergyGeneratedForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_CumulativeVolumePassed":
                        return resultsReader.GetSystemTimeDetailCumulativeVolumePassedForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_TurbinesFlow":
                        return resultsReader.GetSystemTimeDetailTurbinesFlowForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_IncrementalEnergyBenefit":
                        return resultsReader.GetSystemTimeDetailIncrementalEnergyBenefitForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_IncrementalEnergyGenerated":
                        return resultsReader.GetSystemTimeDetailIncrementalEnergyGeneratedForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_IncrementalVolumePassed":
                        return resultsReader.GetSystemTimeDetailIncrementalVolumePassedForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_TimeChange":
                        return resultsReader.GetSystemTimeDetailTimeDeltaForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_TimeInSeconds":
                        return resultsReader.GetSystemTimeDetailTimeInSecondsForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_WirePower":
                        return resultsReader.GetSystemTimeDetailWirePowerForAllTimesteps().ToArray();
                    case "HmiScenarioResultRecord_TurbinesWirePower":
                        return resultsReader.GetSystemTimeDetailTurbinesWirePowerForAllTimesteps().ToArray();
                    default:
                        // Also thrown for names that GetValue accepts but that have no series,
                        // since only the time-detail names are listed.
                        throw new IndexOutOfRangeException(fieldTypeName);
                }
            }
            // An empty double array, not null, is returned when no reader exists, so callers can
            // iterate the result without a null check in this case.
            return new double[0];
        }
    }
}
