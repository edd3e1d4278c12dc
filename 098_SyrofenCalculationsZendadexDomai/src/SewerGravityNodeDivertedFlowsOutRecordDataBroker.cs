/*
 * Serves diverted-flow-out results for gravity nodes and boundaries, and handles non-EPS and EPS
 * readers differently. For non-EPS readers, values come straight from the reader. For EPS readers,
 * NonDivertedFlowOut and PercentDivertedOut give NaN, and other fields are read from the dynamic
 * hydrologic results at an index translated from the caller's time step through the
 * ZendadexResultDataConnection. GetValuesOverTime builds EPS series by mapping each step of the
 * connection's UberTimeStepsInSeconds to a hydrologic index, so the returned array follows that
 * time base rather than the hydrologic one.
 */
namespace Syrofen.Calculations.Zendadex.Domain
{
    using Syrofen.Calculations.StormSewer.Domain;
    using Syrofen.Calculations.StormSewer.OutputReader;
    using Syrofen.Domain;
    using System;
    using Syrofen.Calculations.Zendadex.OutputReader;

    public class SewerGravityNodeDivertedFlowsOutRecordDataBroker : StormSewerResultRecordDataBrokerBase
    {
        public SewerGravityNodeDivertedFlowsOutRecordDataBroker(IResultDataConnection resultDataConnection) : base(resultDataConnection, "GVFDivertedFlowResultsOut")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper reader = (IGravityOutputReaderWrapper) base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase base2 = reader.GetOutputReaderFor(scenarioID);
            if (base2.IsOpen())
            {
                if (base2.IsGravityNodeValid(elementID))
                {
                    // The header's ID-to-index map gives the row used by the dynamic hydrologic
                    // lookup; the cast expects the map to hold an int for this ID.
                    int index = (int) base2.Header.GravityNodeIdToIndexMap[elementID];
                    switch (fieldTypeName)
                    {
                        case "GVFDivertedFlowResultsOut_NonDivertedFlowOut":
                        case "GVFDivertedFlowResultsOut_PercentDivertedOut":
                            // In EPS runs these two fields report NaN; otherwise they are read at
                            // time step 0 whatever step was requested.
                            if (base2 is SewerGravityEPSOutputReader)
                            {
                                return double.NaN;
                            }
                            return base2.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);

                        default:
                            if (!(base2 is SewerGravityEPSOutputReader))
                            {
                                return base2.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
                            }
                            ZendadexResultDataConnection domainDataSet = base.ResultDataConnection as ZendadexResultDataConnection;
                            // Hydrologic results use their own step grid; -1 means the caller's
                            // step has no hydrologic counterpart, which becomes NaN.
                            int num2 = domainDataSet.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
                            if (num2 == -1)
                            {
                                return double.NaN;
                            }
                            // Reads by the node's row index and by the column that
                            // CalculateResultFieldIndex finds for the field name.
                            return ((SewerGravityEPSOutputReader) base2).DynamicHydrologic.GravityNodeDoubleResultAt(num2, index, base2.CalculateResultFieldIndex(ElementResultType.GravityNode, fieldTypeName), false);
                    }
                }
                // Every gravity-node case returns above, so an ID valid as a gravity node never
                // reaches this branch.
                if (base2.IsBoundaryValid(elementID))
                {
                    int num3 = (int) base2.Header.BoundaryNodeIdToIndexMap[elementID];
                    switch (fieldTypeName)
                    {
                        case "GVFDivertedFlowResultsOut_NonDivertedFlowOut":
                        case "GVFDivertedFlowResultsOut_PercentDivertedOut":
                            if (base2 is SewerGravityEPSOutputReader)
                            {
                                return double.NaN;
                            }
                            // Unlike the gravity-node branch, the non-EPS read here uses the
                            // requested time step.
                            return base2.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, fieldTypeName);

                        default:
                            if (!(base2 is SewerGravityEPSOutputReader))
                            {
                                return base2.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, fieldTypeName);
                            }
                            ZendadexResultDataConnection connection2 = base.ResultDataConnection as ZendadexResultDataConnection;
                            int num4 = connection2.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
                            if (num4 == -1)
                            {
                                return double.NaN;
                            }
                            return ((SewerGravityEPSOutputReader) base2).DynamicHydrologic.BoundaryNodeDoubleResultAt(num4, num3, base2.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName), false);
                    }
                }
            }
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper reader = (IGravityOutputReaderWrapper) base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase base2 = reader.GetOutputReaderFor(scenarioID);
            if (base2.IsOpen())
            {
                // Non-EPS readers give a one-element array from GetValue at step 0.
                if (!(base2 is SewerGravityEPSOutputReader))
                {
                    object obj2 = this.GetValue(elementID, scenarioID, fieldTypeName, 0);
                    return new double[] { Convert.ToDouble(obj2) };
                }
                // The output has one entry per Uber time step, each filled from the hydrologic
                // series or set to NaN.
                double[] numArray = ((ZendadexResultDataConnection) base.ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                int length = numArray.Length;
                double[] numArray2 = new double[length];
                int numberOfHydrologicTimeSteps = ((SewerGravityEPSOutputHeaderReader) base2.Header).NumberOfHydrologicTimeSteps;
                double[] numArray3 = null;
                // Only DivertedFlowOut and TotalDivertedVolume have EPS series here; other fields,
                // or an ID that is neither a gravity node nor a boundary, leave numArray3 null and
                // give the NaN array.
                if ((fieldTypeName == "GVFDivertedFlowResultsOut_DivertedFlowOut") || (fieldTypeName == "GVFDivertedFlowResultsOut_TotalDivertedVolume"))
                {
                    if (base2.IsGravityNodeValid(elementID))
                    {
                        int index = (int) base2.Header.GravityNodeIdToIndexMap[elementID];
                        numArray3 = ((SewerGravityEPSOutputReader) base2).DynamicHydrologic.GravityNodeDoubleResults(index, base2.CalculateResultFieldIndex(ElementResultType.GravityNode, fieldTypeName), false);
                    }
                    // Checked after the gravity-node lookup, so an ID valid as both takes the
                    // boundary series.
                    if (base2.IsBoundaryValid(elementID))
                    {
                        int num4 = (int) base2.Header.BoundaryNodeIdToIndexMap[elementID];
                        numArray3 = ((SewerGravityEPSOutputReader) base2).DynamicHydrologic.BoundaryNodeDoubleResults(num4, base2.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName), false);
                    }
                }
                if (numArray3 == null)
                {
                    return base.NaNDoubleArray(scenarioID);
                }
                for (int i = 0; i < length; i++)
                {
                    // Example: with four Uber steps whose hydrologic indexes come back as 0, -1,
                    // 1, 1, the result is series[0], NaN, series[1], series[1]; one hydrologic
                    // value can fill several Uber steps.
                    int num6 = ((ZendadexResultDataConnection) base.StormSewerResultDataConnection).GetHydrologicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);
                    if (num6 == -1)
                    {
                        numArray2[i] = double.NaN;
                    }
                    else
                    {
                        numArray2[i] = numArray3[num6];
                    }
                }
                return numArray2;
            }
            return base.NaNDoubleArray(scenarioID);
        }
    }
}
