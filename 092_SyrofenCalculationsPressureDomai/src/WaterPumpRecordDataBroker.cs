/*
 * Serves per-time-step pump results from a scenario's pressure results reader, picking the series
 * by field name. GetValuesOverTime gets the reader for the scenario and element and requires the
 * element to exist as a link. It then reads flows, grades, pressures, statuses, settings, flags or
 * NPSH values, deriving head, relative speed, absolute flow and status codes in place. Elements
 * that are not standard pumps get their flow as the sum of the main link and its lag pump links,
 * found by probing consecutive IDs from LagPumpID until one is missing. A missing reader or link
 * gives the NaN array, and an unknown field name throws IndexOutOfRangeException.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Calculations.Pressure.Domain
{
    /// <summary>
    /// Retriever stuff
    /// </summary>
    public class WaterPumpRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        #region Constructor
        /// <summary>
        /// Ties this broker to the "IdahoPumpResults" record; the field names tested below carry
        /// that prefix.
        /// </summary>
        public WaterPumpRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoPumpResults")
        {
        }
        #endregion

        /// <summary>
        /// Returns one entry per time step, typed by field: double for most fields, int for the
        /// control status and bool for the operating-range flag.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
            if (reader != null)
            {
                // Only elements present as links in the results get a series; otherwise control
                // falls through to the NaN array at the end.
                if (reader.LinkIDExists(elementID.ToString()))
                {
                    if (fieldTypeName.Equals("IdahoPumpResults_ResultDischarge"))
                    {
                        // Standard pumps read their own link flow; any other element type is
                        // treated as a battery whose flow adds its lag pump links.
                        if (WaterDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.StandardPumpElementManager)
                        {
                            return reader.GetFlowsForAllTimeSteps(elementID.ToString());
                        }
                        else
                        {
                            return GetPumpBatteryFlowOverTime(elementID, scenarioID, reader);
                        }
                    }
                    else if (fieldTypeName.Equals("IdahoPumpResults_IntakeGrade"))
                    {
                        // Intake values are read at the pump's directed from-node and discharge
                        // values at its to-node, as resolved by the base class.
                        return reader.GetHydraulicGradesForAllTimeSteps(GetDirectedNodeFromID(elementID).ToString());
                    }
                    else if (fieldTypeName.Equals("IdahoPumpResults_DischargeGrade"))
                    {
                        return reader.GetHydraulicGradesForAllTimeSteps(GetDirectedNodeToID(elementID).ToString());
                    }
                    else if (fieldTypeName.Equals("IdahoPumpResults_IntakePressure"))
                    {
                        return reader.GetPressuresForAllTimeSteps(GetDirectedNodeFromID(elementID).ToString());
                    }
                    else if (fieldTypeName.Equals("IdahoPumpResults_DischargePressure"))
                    {
                        return reader.GetPressuresForAllTimeSteps(GetDirectedNodeToID(elementID).ToString());
                    }
                    else if (fieldTypeName.Equals("IdahoPumpResults_ResultPumpHead"))
                    {
                        double[] fromGrades = reader.GetHydraulicGradesForAllTimeSteps(GetDirectedNodeFromID(elementID).ToString());
                        double[] toGrades = reader.GetHydraulicGradesForAllTimeSteps(GetDirectedNodeToID(elementID).ToString());
                        double[] flows = reader.GetFlowsForAllTimeSteps(elementID.ToString());

                        //for inactive (off) pump, the graded difference at the nodes may be greater then zero
                        //we need to set it to zero
                        for (int i = 0; i < toGrades.Length; ++i)
                        {
                            // Head is to-grade minus from-grade, clamped at zero. For example,
                            // grades 100 and 160 with flow 5 give 60, and grades 100 and 90 give
                            // 0. The flows array must be at least as long as toGrades.
                            if (System.Math.Abs(flows[i]) > 0)
                            {
                                double dis = toGrades[i] - fromGrades[i];
                                if (dis < 0)
                                    dis = 0;
                                // toGrades is overwritten in place and returned as the head
                                // series, so no separate array is allocated.
                                toGrades[i] = dis;
                            }
                            else
                            {
                                toGrades[i] = 0;
                            }
                        }
                        return toGrades;
                    }
                    else if (fieldTypeName.Equals("IdahoPumpResults_ResultRelativeSpeed"))
                    {
                        double[] speed = reader.GetSettingsForAllTimeSteps(elementID.ToString());
                        double[] status = reader.GetStatusesForAllTimeSteps(elementID.ToString());
                        for (int i = 0; i < status.Length; ++i)
                        {
                            // Where the base class's status mapping yields 1, the relative speed
                            // setting is replaced by 0; every other step keeps the raw setting.
                            if (1 == GetPumpStatusFrom(status[i]))
                            {
                                speed[i] = 0;
                            }
                        }
                        return speed;
                    }
                    else if (fieldTypeName.Equals("IdahoPumpResults_PumpAbsoluteFlow"))
                    {
                        if (WaterDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.StandardPumpElementManager)
                        {
                            double[] discharge = reader.GetFlowsForAllTimeSteps(elementID.ToString());
                            for (int i = 0; i < discharge.Length; ++i)
                            {
                                // Only the standard pump branch takes magnitudes; the battery
                                // branch below returns the summed signed flows as they are.
                                discharge[i] = System.Math.Abs(discharge[i]);
                            }
                            return discharge;
                        }
                        else
                        {
                            return GetPumpBatteryFlowOverTime(elementID, scenarioID, reader);
                        }
                    }
                    else if (String.Equals(fieldTypeName, "PumpResultControlStatus"))
                    {
                        double[] flowStatusReports = reader.GetStatusesForAllTimeSteps(elementID.ToString());
                        int arrayLength = flowStatusReports.Length;
                        int[] output = new int[arrayLength];

                        for (int count = 0; count < flowStatusReports.Length; count++)
                        {
                            // Each raw status double is mapped to an integer code by the base
                            // class's GetPumpStatusFrom.
                            output[count] = GetPumpStatusFrom(flowStatusReports[count]);
                        }
                        return output;
                    }
                    else if (fieldTypeName.Equals("IdahoPumpResults_PumpExceedsOperatingRange"))
                    {
                        CalculationFlags[] flags = reader.GetCalculationFlagsForLinkForAllTimeSteps(elementID.ToString());
                        bool[] output = new bool[flags.Length];
                        for (int i = 0; i < output.Length; ++i)
                        {
                            // Bitmask test: a step is true only when every bit of
                            // PumpExceedsMaximumOperatingPoint is set in that step's flags,
                            // whatever other bits are also set.
                            int value = ((((int)flags[i]) & (int)CalculationFlags.PumpExceedsMaximumOperatingPoint) == (int)CalculationFlags.PumpExceedsMaximumOperatingPoint) ? 1 : 0;
                            output[i] = (value != 0) ? true : false;
                        }
                        return output;
                    }
                    else if (fieldTypeName.Equals("IdahoPumpResults_NPSHRequired"))
                    {
                        return reader.GetNPSHRequiredForAllTimeSteps(elementID.ToString());
                    }
                    else if (fieldTypeName.Equals("IdahoPumpResults_NPSHAvailable"))
                    {
                        return reader.GetNPSHAvailableForAllTimeSteps(elementID.ToString());
                    }
                    else
                    {
                        // Any field name not handled above is rejected with
                        // IndexOutOfRangeException rather than returning NaNs.
                        throw new IndexOutOfRangeException();
                    }
                }
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Builds a lag pump's link ID from its battery ID and zero-based index as batteryID * 50 +
        /// index plus a fixed offset; battery 3, index 2 gives 152 plus the offset. Indexes of 50
        /// or more reach the range of the next battery ID (battery 3, index 50 equals battery 4,
        /// index 0).
        /// </summary>
        public static int LagPumpID(int batteryID, int lagPumpIndex)
        {
            return batteryID * 50 + lagPumpIndex + 1531655765;
        }

        /// <summary>
        /// Counts lag pumps by probing indexes 0, 1, 2 and so on, stopping at the first ID the
        /// reader lacks, so a gap ends the count. With indexes 0 and 1 present and 2 missing: 0
        /// exists, count 1; 1 exists, count 2; 2 fails, result 2.
        /// </summary>
        private int GetNumberOfLagPumps(int elementID, PressureResultsReader reader)
        {
            int count = 0;

            int i = 1;
            int lagPumpID = LagPumpID(elementID, 0);
            if (reader.LinkIDExists(lagPumpID.ToString(CultureInfo.InvariantCulture)))
            {
                do
                {
                    ++count;
                    // last takes the next index to probe, one past the pump just counted.
                    int last = i;
                    i = i + 1;
                    lagPumpID = LagPumpID(elementID, last);

                } while (reader.LinkIDExists(lagPumpID.ToString(CultureInfo.InvariantCulture)));
            }

            return count;
        }

        /// <summary>
        /// Battery flow for one time step: the main link's flow at timeStepInSeconds plus each lag
        /// pump's flow, with IDs from PumpBatteryResultsDataBroker.LagPumpID and the count from
        /// GetNumberOfLagPumps.
        /// </summary>
        private double GetPumpBatteryFlow(int elementID, int scenarioID, PressureResultsReader reader, int timeStepInSeconds)
        {
            double totalFlow;

            totalFlow = reader.GetFlow(elementID.ToString(), timeStepInSeconds);

            // lag pumps
            int numberOfLagPumps = GetNumberOfLagPumps(elementID,reader);
            int i = 0;
            // The loop runs only when at least one lag pump was found, so a battery without lag
            // pumps returns the main flow alone.
            if (0 < numberOfLagPumps)
            {
                do
                {
                    int id = PumpBatteryResultsDataBroker.LagPumpID(elementID, i);
                    totalFlow = reader.GetFlow(id.ToString(), timeStepInSeconds) + totalFlow;
                    i++;
                } while (i < numberOfLagPumps);
            }

            return totalFlow;
        }

        /// <summary>
        /// Time-series form of the battery flow: with no lag pumps it returns the main link's flows
        /// directly; otherwise it sums the main and lag pump arrays step by step.
        /// </summary>
        private double[] GetPumpBatteryFlowOverTime(int elementID, int scenarioID, PressureResultsReader reader)
        {
            double[] totalFlowArray;
            int numberOfLagPumps = GetNumberOfLagPumps(elementID, reader);

            // If has an lag pump, need to merge the data together
            if (numberOfLagPumps > 0)
            {
                ArrayList pumpArrayList = new ArrayList();

                // The output length comes from the reader's time steps, so every flow array read
                // below must have at least that many entries.
                int timeSteps = reader.TimeSteps.Length;

                // Adds the main pump's flow array in
                pumpArrayList.Add(reader.GetFlowsForAllTimeSteps(elementID.ToString()));

                // Adds the lag pumps's flow array in
                for (int i = 0; i < numberOfLagPumps; i++)
                {
                    int id = PumpBatteryResultsDataBroker.LagPumpID(elementID, i);
                    pumpArrayList.Add(reader.GetFlowsForAllTimeSteps(id.ToString()));
                }

                // Adds flow values at the same time together
                totalFlowArray = new double[timeSteps];
                // Sums across pumps at each step; for main flows [2, 3] and one lag pump with [1,
                // 1] the result is [3, 4].
                for (int timeStepIndex = 0; timeStepIndex < timeSteps; timeStepIndex++)
                {
                    double total = 0;

                    // Goes through every pump
                    for (int i = 0; i < pumpArrayList.Count; i++)
                    {
                        total += ((double[])pumpArrayList[i])[timeStepIndex];
                    }

                    totalFlowArray[timeStepIndex] = total;
                }

                return totalFlowArray;
            }
            else
            {
                return reader.GetFlowsForAllTimeSteps(elementID.ToString());
            }
        }
    }
}
