/*
 * Serves pressure-dependent demand results for a node: demand shortage, target demand, and running
 * totals of demand, supply and shortfall, plus supply as a percentage of demand. Running totals
 * integrate each step's rate over the interval to the next entry of the reader's TimeSteps,
 * dividing that interval by 60. These totals need more than one time step; otherwise
 * NaNDoubleArray is returned. Target demands drive the demand total and the reader's delivered
 * demands drive the supply total. Missing results or an unknown node give NaN, and any other field
 * on a known node throws IndexOutOfRangeException.
 */
using System;
using Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Pressure.Domain
{
    public sealed class WaterPDDRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        public WaterPDDRecordDataBroker(
            Syrofen.Domain.IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoPDDResults")
        {
        }


        public sealed override Array GetValuesOverTime(
                int elementID, 
                    int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = 
                 WaterDataConnection.OutputReader(scenarioID, elementID);

            if (reader != null)    // Results present.
            {
                if (reader.NodeIDExists(elementID.ToString()))
                {
                    // Shortage is target demand minus delivered demand at each step; for example,
                    // target 10 and demand 7 give 3. The demand array must be at least as long as
                    // the target array.
                    if (fieldTypeName.Equals("IdahoPDDResults_DemandShortage"))
                    {
                        double[] targetDemands = reader.GetTargetDemandsForAllTimeSteps(elementID.ToString());
                        double[] demands = reader.GetDemandsForAllTimeSteps(elementID.ToString());
                        double[] shortages = new double[targetDemands.Length];
                        for (int counter = 0; counter < targetDemands.Length; counter++)
                        {
                            shortages[counter] = targetDemands[counter] - demands[counter];
                        }
                        return shortages;
                    }
                    else if (fieldTypeName.Equals("IdahoPDDResults_PddTargetDemand"))
                    {
                        return (reader.GetTargetDemandsForAllTimeSteps(elementID.ToString()));
                    }
                    else if (fieldTypeName.Equals("IdahoPDDResults_AccumulatedDemand"))
                    {
                        // A single time step has no interval to integrate over, so every
                        // accumulated field returns NaN in that case.
                        if (reader.TimeSteps.Length > 1)
                        {
                            return GetAccumulatedDemandsInGallonsOverTime(elementID, reader);
                        }
                        else
                        {
                            return NaNDoubleArray(scenarioID);
                        }
                    }
                    else if (fieldTypeName.Equals("IdahoPDDResults_AccumulatedSupply"))
                    {
                        if (reader.TimeSteps.Length > 1)
                        {
                            return GetAccumulatedSuppliesInGallonsOverTime(elementID, reader);
                        }
                        else
                        {
                            return NaNDoubleArray(scenarioID);
                        }
                    }
                    else if (fieldTypeName.Equals("IdahoPDDResults_AccumulatedShortfall"))
                    {
                        if (reader.TimeSteps.Length > 1)
                        {
                            // Reuses the supply array, overwriting each entry with demand total
                            // minus supply total. Example: demand totals {0, 30} and supply totals
                            // {0, 20} give {0, 10}.
                            double[] supply = GetAccumulatedSuppliesInGallonsOverTime(elementID, reader);
                            double[] demand = GetAccumulatedDemandsInGallonsOverTime(elementID, reader);
                            for (int counter = 0; counter < supply.Length; counter++)
                            {
                                supply[counter] = demand[counter] - supply[counter];
                            }
                            return supply;
                        }
                        else
                        {
                            return NaNDoubleArray(scenarioID);
                        }
                    }
                    else if (fieldTypeName.Equals("IdahoPDDResults_AccumulatedSupplyRate"))
                    {
                        if (reader.TimeSteps.Length > 1)
                        {
                            double[] supply = GetAccumulatedSuppliesInGallonsOverTime(elementID, reader);
                            double[] demand = GetAccumulatedDemandsInGallonsOverTime(elementID, reader);
                            double[] supplyRate = new double[supply.Length];

                            // Step 0 is set to 0 because both totals are 0 there and 0 / 0 would
                            // give NaN. From step 1 on, the rate is supply total / demand total ×
                            // 100; for example, 20 over 30 gives about 66.7. A later zero demand
                            // total gives infinity or NaN.
                            supplyRate[0] = 0;
                            for (int counter = 1; counter < supply.Length; counter++)
                            {
                                supplyRate[counter] = ((supply[counter] / demand[counter])) * 100D;
                            }
                            return supplyRate;
                        }
                        else
                        {
                            return NaNDoubleArray(scenarioID);
                        }
                    }
                    else throw new IndexOutOfRangeException();
                }
            }

            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Sums (t[i+1] − t[i]) / 60 × target[i] for every i below timeStep; step 0 returns 0. The
        /// result matches entry timeStep of GetAccumulatedDemandsInGallonsOverTime, but the arrays
        /// are fetched again on each call. A timeStep past the last index reads beyond TimeSteps
        /// and throws.
        /// </summary>
        private double GetAccumulatedDemandInGallons(int elementID, int timeStep, PressureResultsReader reader)
        {
            if (timeStep == 0)
            {
                return 0D;
            }

            double count = 0D;
            int[] timeSteps = reader.TimeSteps;
            double[] targetDemands = reader.GetTargetDemandsForAllTimeSteps(elementID.ToString());
            for (int i = 0; i < timeStep; i++)
            {
                int next = i + 1;
                count += ((timeSteps[next] - timeSteps[i]) / 60D) * targetDemands[i];
            }
            return count;
        }

        /// <summary>
        /// Same summation as GetAccumulatedDemandInGallons, applied to the reader's delivered
        /// demands.
        /// </summary>
        private double GetAccumulatedSupplyInGallons(int elementID, int timeStep, PressureResultsReader reader)
        {
            if (timeStep == 0)
            {
                return 0D;
            }

            double supply = 0D;
            int[] timeSteps = reader.TimeSteps;
            double[] demands = reader.GetDemandsForAllTimeSteps(elementID.ToString());
            for (int i = 0; i < timeStep; i++)
            {
                int next = i + 1;
                supply += ((timeSteps[next] - timeSteps[i]) / 60D) * demands[i];
            }
            return supply;
        }

        /// <summary>
        /// Builds the whole running total in one pass. Each entry adds the previous step's target
        /// demand, times the elapsed interval / 60, to the previous total, so a step's rate applies
        /// until the next step. Example: TimeSteps {0, 3600, 7200} and targets {5, 8, 2} give {0,
        /// 300, 780}; the last rate never contributes. Index 0 is written unconditionally, so
        /// TimeSteps must not be empty.
        /// </summary>
        private double[] GetAccumulatedDemandsInGallonsOverTime(int elementID, PressureResultsReader reader)
        {
            int[] timeSteps = reader.TimeSteps;
            double[] targetDemands = reader.GetTargetDemandsForAllTimeSteps(elementID.ToString());
            double[] demandsInGallons = new double[timeSteps.Length];
            demandsInGallons[0] = 0D;

            for (int i = 1; i < timeSteps.Length; i++)
            {
                int previousIndex = i - 1;
                demandsInGallons[i] = ((timeSteps[i] - timeSteps[previousIndex]) / 60D) * targetDemands[previousIndex] + demandsInGallons[previousIndex];
            }
            return demandsInGallons;
        }

        /// <summary>
        /// Same forward accumulation as GetAccumulatedDemandsInGallonsOverTime, using delivered
        /// demands, so the supply and demand totals align index by index.
        /// </summary>
        private double[] GetAccumulatedSuppliesInGallonsOverTime(int elementID, PressureResultsReader reader)
        {
            int[] timeSteps = reader.TimeSteps;
            double[] demands = reader.GetDemandsForAllTimeSteps(elementID.ToString());
            double[] suppliesInGallons = new double[timeSteps.Length];
            suppliesInGallons[0] = 0D;

            for (int i = 1; i < timeSteps.Length; i++)
            {
                int previousIndex = i - 1;
                suppliesInGallons[i] = (((timeSteps[i] - timeSteps[previousIndex]) / 60D) * demands[previousIndex]) + suppliesInGallons[previousIndex];
            }
            return suppliesInGallons;
        }
    }
}
