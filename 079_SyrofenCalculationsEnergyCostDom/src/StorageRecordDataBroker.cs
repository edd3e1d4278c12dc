/*
 * Resolves per-tank summary fields for a scenario by mapping each field type name to a storage
 * getter on that scenario's energy cost result reader, keyed by element ID only. The reader is
 * fetched from the connection on every GetValue call. With no reader the result is a boxed
 * double.NaN, and with a reader an unmatched name throws. Storage summaries have no series, so
 * GetValuesOverTime returns null.
 */
using System;


using Syrofen.Calculations.EnergyCost.ResultsReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.EnergyCost.Domain
{
    public class StorageRecordDataBroker : EnergyCostResultRecordDataBrokerBase
    {
        public StorageRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
        }

        /// <summary>
        /// timeStep plays no part here, because every storage value is a single summary figure for
        /// the element.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            EnergyCostResultReader resultsReader = EnergyCostResultDataConnection.GetEnergyCostOutputReader(scenarioID);
            if (resultsReader != null)
            {
                switch (fieldTypeName)
                {
                    // The Rendatia field names map onto the reader's RENDATIA getters, with the
                    // Start and End names paired with the Beginning and End getters.
                    case "IdahoTankEnergyCostSummaryResults_StartRendatia":
                        return resultsReader.GetStorageBeginningRENDATIA(elementID);
                    case "IdahoTankEnergyCostSummaryResults_StartVolume":
                        return resultsReader.GetStorageBeginningVolume(elementID);
                    case "IdahoTankEnergyCostSummaryResults_Cost":
                        return resultsReader.GetStorageCost(elementID);
                    case "IdahoTankEnergyCostSummaryResults_CostPerUnitVolume":
                        return resultsReader.GetStorageCostPerUnitVolume(elementID);
                    case "IdahoTankEnergyCostSummaryResults_DailyCost":
                        return resultsReader.GetStorageDailyCost(elementID);
                    case "IdahoTankEnergyCostSummaryResults_EndRendatia":
                        return resultsReader.GetStorageEndRENDATIA(elementID);
                    case "IdahoTankEnergyCostSummaryResults_EndVolume":
                        return resultsReader.GetStorageEndVolume(elementID);
                    case "IdahoTankEnergyCostSummaryResults_VolumeChange":
                        return resultsReader.GetStorageVolumeChange(elementID);
                    case "IdahoTankEnergyCostSummaryResults_EnergyPerUnitVolume":
                        return resultsReader.GetEnergyStoredPerUnitVolume(elementID);
                    case "IdahoTankEnergyCostSummaryResults_EnergyStored":
                        return resultsReader.GetEnergyStored(elementID);
                    case "IdahoTankEnergyCostSummaryResults_EnergyStoredDaily":
                        return resultsReader.GetEnergyStoredDaily(elementID);
                    case "IdahoTankEnergyCostSummaryResults_CarbonEmission":
                        return resultsReader.GetTankCarbonEmission(elementID);
                    default:
                        // Throws without a message, so the offending field name does not appear in
                        // the exception.
                        throw new IndexOutOfRangeException();
                }
            }
            // NaN here marks a missing reader, which differs from the 0.0 that the pump and
            // turbine usage brokers return in the same case.
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // A null result, so a caller must check for null before reading it.
            return null;
        }
    }
}
