/*
 * Supplies pump battery results from the pressure engine's output as time series: the lead pump's
 * flow and, at each step, how many lag pumps run. GetValuesOverTime gets the scenario's results
 * reader for the battery, checks that the battery exists as a link, and chooses the series by
 * field name. Any other name, a missing reader or an absent link yields a NaN array sized to the
 * scenario's time steps. Lag pumps are extra links whose IDs LagPumpID derives from the battery ID
 * and a zero-based index, and they are counted by probing consecutive indices.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;


namespace Syrofen.Calculations.Pressure.Domain
{
    #region Class PumpBatteryResultsDataBroker

    public class PumpBatteryResultsDataBroker : WaterResultRecordDataBrokerBase
    {
        #region Constructor

        /// <summary>
        /// The record name passed to the base is also the prefix of both field names
        /// GetValuesOverTime recognizes.
        /// </summary>
        public PumpBatteryResultsDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoBatteryResults")
        {
        }

        #endregion Constructor

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);

            // If the reader is null, then the file isn't available (User hasn't ever run a result). 
            // And, we want to show a NaN result in that case.
            if ((reader != null) && reader.LinkIDExists(elementID.ToString(CultureInfo.InvariantCulture)))
            {
                // Equals here is ordinal and case-sensitive, so only these exact strings select a
                // real series.
                if (fieldTypeName.Equals("IdahoBatteryResults_LeadPumpFlow"))
                {
                    return reader.GetFlowsForAllTimeSteps(elementID.ToString());
                }
                else if (fieldTypeName.Equals("IdahoBatteryResults_NumberOfRunningLagPumps"))
                {
                    return GetNumberOfRunningPumpsOverTime(elementID, scenarioID, reader);
                }
                else
                {
                    return NaNDoubleArray(scenarioID);
                }
            }
            else
            {
                return NaNDoubleArray(scenarioID);
            }

        }


        #region Private Methods

        /// <summary>
        /// Maps a battery and a lag pump index to the link ID the pump's results are stored under:
        /// battery 3, index 2 gives 150 + 2 plus the fixed offset. Each battery spans 50
        /// consecutive IDs, so indices 0 to 49 never collide with another battery's pumps.
        /// </summary>
        public static int LagPumpID(int batteryID, int lagPumpIndex)
        {
            return (batteryID * 50) + lagPumpIndex + 1531655765;
        }


        /// <summary>
        /// Probes indices 0, 1, 2 and so on until an ID is missing. With links for 0, 1 and 2 but
        /// not for 3, the loop runs three times and returns 3. A gap ends the count, and with no
        /// index 0 link the result is 0.
        /// </summary>
        private int GetNumberOfLagPumps(int elementID, PressureResultsReader reader)
        {
            int count = 0;
            int i = 1;

            int pumpLinkID = LagPumpID(elementID, 0);
            if (reader.LinkIDExists(pumpLinkID.ToString(CultureInfo.InvariantCulture)))
            {

                do
                {
                    ++count;
                    int capturedI = i;
                    i = i + 1;
                    pumpLinkID = LagPumpID(elementID, capturedI);
                }
                while (reader.LinkIDExists(pumpLinkID.ToString(CultureInfo.InvariantCulture)));
            }
            return count;
        }

        /// <summary>
        /// Counts the lag pumps whose flow at one time step exceeds the zero-flow tolerance, and
        /// returns the count as a double to match the result arrays.
        /// </summary>
        private double GetNumberOfRunningPumps(int batteryID, int numberOfLagPumps, int timeStepInSeconds, PressureResultsReader reader)
        {
            int runningPumpCount = 0;
            for (int i = 0; i < numberOfLagPumps; ++i)
            {
                int pumpLinkID = LagPumpID(batteryID, i);
                double pumpFlow = reader.GetFlow(pumpLinkID.ToString(), timeStepInSeconds);
                if (pumpFlow > WaterDataConnection.ZeroFlowTolerance)
                {
                    ++runningPumpCount;
                }
            }
            return Convert.ToDouble(runningPumpCount);
        }

        /// <summary>
        /// Reads each lag pump's whole flow series once and then counts per time step. With flows
        /// 5, 0 and 12 at a step and a tolerance below 5, that step gets 2. With no lag pumps, the
        /// array stays all zeros rather than NaN.
        /// </summary>
        private double [] GetNumberOfRunningPumpsOverTime(int elementID, int scenarioID, PressureResultsReader reader)
        {
            int numberOfLagPumps = GetNumberOfLagPumps(elementID, reader);
            int timeSeriesLength = reader.TimeSteps.Length;
            double [] numberOfRunningPumps = new double [timeSeriesLength];
            if (numberOfLagPumps > 0)
            {
                ArrayList flowList = new ArrayList();
                for (int i = 0; i < numberOfLagPumps; ++i)
                {
                    int batteryLagPumpID = LagPumpID(elementID, i);
                    flowList.Add(reader.GetFlowsForAllTimeSteps(batteryLagPumpID.ToString()));
                }

                for (int j = 0; j < timeSeriesLength; ++j)
                {
                    int numRunningLagPumps = 0;
                    for (int i = 0; i < numberOfLagPumps; ++i)
                    {
                        if (((double [])flowList[i])[j] > WaterDataConnection.ZeroFlowTolerance)
                            ++numRunningLagPumps;
                    }
                    numberOfRunningPumps[j] = Convert.ToDouble(numRunningLagPumps);
                }
            }
            return numberOfRunningPumps;
        }
        #endregion Private Methods
    }
    #endregion Class PumpBatteryResultsDataBroker
}
