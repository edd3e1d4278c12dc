/*
 * Reports a pump's relative speed from the discharge given by the PumpResults broker: 1 when the
 * discharge is positive, 0 when it is zero or negative, and NaN when it is NaN. Single steps and
 * whole series both read that discharge and apply the same rule. A closed reader, a node the
 * reader does not recognise, or an unknown field gives NaN instead of an error.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using System.Linq;

namespace Syrofen.Calculations.Dynamic.Domain
{
    // this class computes the relative speed of the pump based on the full discharge (i.e. 0 or 1)
    public class FLDIdahoPumpResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        public FLDIdahoPumpResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection,
            "IdahoPumpResults")
        {

        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsNodeValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "IdahoPumpResults_ResultRelativeSpeed":
                        {
                            return GetRelativeSpeedAtTime(elementID, scenarioID, timeStep);
                        }
                    default:
                        {
                            return double.NaN;
                        }
                }
            }
            else
            {
                return double.NaN;
            }

        }

        public double GetRelativeSpeedAtTime(int elementID, int scenarioID, int timeStep)
        {
            double pumpDischarge = (double)PumpResultRecordDataBroker.GetValue(
                elementID, scenarioID,
                 "PumpResults_PumpDischarge", timeStep);

            // Example: a discharge of 0.004 at this step gives 1.0, and a discharge of 0 gives 0.
            return GetRelativeSpeedFromFlowValue(pumpDischarge);
        }

        private double GetRelativeSpeedFromFlowValue(double flowVal)
        {
            if (double.IsNaN(flowVal))
            {
                return double.NaN;
            }
            else
            {
                if (flowVal > 0)
                {
                    return 1.0;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Looked up by name from the connection on every access instead of being kept in a field.
        /// </summary>
        IResultRecordDataBroker PumpResultRecordDataBroker
        {
            get
            {
                return ResultDataConnection.ResultRecordDataBroker("PumpResults");
            }
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);
            
            if (outputReader.IsOpen() && outputReader.IsNodeValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "IdahoPumpResults_ResultRelativeSpeed":
                        {
                            return GetRelativeSpeedAtOverTime(elementID, scenarioID);
                        }
                    default:
                        {
                            // Unknown fields get a NaN series of the scenario's length instead of
                            // an exception.
                            return NaNDoubleArray(scenarioID);
                        }
                }
            }
            else
            {
                return NaNDoubleArray(scenarioID);
            }
        }

        private double[] GetRelativeSpeedAtOverTime(int elementID, int scenarioID)
        {
            double[] pumpDischarge = (double[])PumpResultRecordDataBroker.GetValuesOverTime(
                elementID, scenarioID,
                 "PumpResults_PumpDischarge");

            // Each discharge is mapped with the same rule, so the output has the same length as
            // the discharge series.
            return pumpDischarge.Select(v => GetRelativeSpeedFromFlowValue(v)).ToArray();
        }
    }
}
