/*
 * Returns a tank's demand series from a scenario's pressure results, either as it is for net
 * inflow or negated for outflow. A missing reader or an ID that is not a tank gives the NaN array;
 * other field names throw IndexOutOfRangeException.
 */
using System;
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
    public class WaterStorageNodeRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        #region Constructor
        /// <summary>
        /// Lets the caller choose the result record name; the other constructor fixes it to
        /// "IdahoStorageResults".
        /// </summary>
        public WaterStorageNodeRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
        }

        public WaterStorageNodeRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoStorageResults")
        {
        }
        #endregion

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
            if (reader != null)
            {
                if (reader.TankIDExists(elementID.ToString()))
                {
                    if (fieldTypeName.Equals("IdahoStorageResults_Outflow"))
                    {

                        double[] discharge = reader.GetDemandsForAllTimeSteps(elementID.ToString());

                        // The outflow during analysis is positive for inflow and negative for outflow.
                        // In requirement, outflow should be positive.
                        for (int i = 0; i < discharge.Length; ++i)
                        {
                            // A demand of -4 at a step becomes an outflow of 4, and an inflow of 3
                            // becomes -3; the array is changed in place and returned.
                            discharge[i] = discharge[i] * -1;
                        }

                        return discharge;
                    }

                    if (fieldTypeName.Equals("IdahoStorageResults_NetInflow"))
                    {
                        // Net inflow keeps the reader's sign convention unchanged.
                        return reader.GetDemandsForAllTimeSteps(elementID.ToString());
                    }


                    throw new IndexOutOfRangeException();
                }
            }
            return NaNDoubleArray(scenarioID);
        }
    }
}
