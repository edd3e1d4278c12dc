/*
 * Serves node hydraulic grade over time for the "IdahoNodeResults_NodeRendatia" field.
 * ResultDataConnectionLibrary decides whether the node is a real air valve node in a dual PSV
 * loading. If so, its series is merged with that of a phantom node whose ID is the element ID plus
 * PhantomNodeOffset, keeping the larger grade at each step. Missing results or an unknown node
 * yield NaNDoubleArray.
 */
using System;
using Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Pressure.Domain
{
    public sealed class WaterNodeRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        /// <summary>
        /// Added to a real node's ID to form the ID its paired phantom node has in the reader.
        /// </summary>
        private const int PhantomNodeOffset = 1821655765;

        public WaterNodeRecordDataBroker(Syrofen.Domain.IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "IdahoNodeResults")
        {
        }

        public sealed override Array GetValuesOverTime(
            int elementID, int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = 
                WaterDataConnection.OutputReader(scenarioID, elementID);

            if (reader != null)    // Results present.
            {
                if (reader.NodeIDExists(elementID.ToString()))
                {
                    if (fieldTypeName.Equals("IdahoNodeResults_NodeRendatia"))
                    {
                        if (ResultDataConnectionLibrary.IsElementRealAirValveNodeInDualPSVLoading(reader, elementID))
                        {
                            double[] hydraulicGradeForAllTimeStepsInRealNode = reader.GetHydraulicGradesForAllTimeSteps(elementID.ToString());
                            double[] hydraulicGradeForAllTimeStepsInPhantomNode = reader.GetHydraulicGradesForAllTimeSteps((elementID + PhantomNodeOffset).ToString());

                            // The output length follows the real node, so the phantom series must
                            // be at least as long. Example: real {5, 7} and phantom {6, 4} give
                            // {6, 7}.
                            int size = hydraulicGradeForAllTimeStepsInRealNode.Length;

                            double[] valueToReturn = new double[size];
                            for(int i = 0; i<hydraulicGradeForAllTimeStepsInRealNode.Length;i++)
                            {
                                valueToReturn[i] = Math.Max(hydraulicGradeForAllTimeStepsInRealNode[i], hydraulicGradeForAllTimeStepsInPhantomNode[i]);
                            }

                            return( valueToReturn );
                        }

                        // Any field other than NodeRendatia on an existing node throws, unlike the
                        // brokers that return NaN.
                        return (reader.GetHydraulicGradesForAllTimeSteps(elementID.ToString()));
                    }
                    else  throw new IndexOutOfRangeException();
                }
            }

            return ( NaNDoubleArray(scenarioID) );
        }
    }
}
