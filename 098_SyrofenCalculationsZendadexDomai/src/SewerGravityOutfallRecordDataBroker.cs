/*
 * Supplies outfall flow results from the gravity sewer output, answering only the
 * GVFOutfallResults_Flow field itself and handing everything else to
 * GravityOutfallRecordDataBroker. Each method resolves the scenario's output reader through the
 * connection's wrapper, checks that the reader is open and that the element is a known boundary
 * node, then maps the element ID to a boundary-node index. GetValuesOverHydrologicTime returns the
 * raw hydrologic flow series, GetValuesOverTime re-indexes that series onto the scenario's uber
 * time steps, and GetValue reads a single hydrologic step after translating the caller's time
 * step. Steady-state readers yield a single value taken at step zero.
 */
using System;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Framework.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class SewerGravityOutfallRecordDataBroker : GravityOutfallRecordDataBroker
    {
        //**********************************************************************
        // Constructors
        //**********************************************************************

        public SewerGravityOutfallRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection)
        {
        }

        /// <summary>
        /// Returns the flow series exactly as stored on the hydrologic time axis, with no
        /// translation to uber steps; on this path the reader is treated as the EPS reader.
        /// </summary>
        public override Array GetValuesOverHydrologicTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsBoundaryValid(elementID))
            {
                // Converts the element ID to the boundary node's position in the stored result
                // arrays.
                int boundaryNodeIndex = (int)outputReader.Header.BoundaryNodeIdToIndexMap[elementID];

                if (fieldTypeName == "GVFOutfallResults_Flow")
                {
                    return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.BoundaryNodeDoubleResults(boundaryNodeIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Boundary, "GVFOutfallResults_Flow"), false);
                }
            }
            // Reached when the reader is closed, the element is not a boundary node, or the field
            // is anything other than outfall flow.
            return base.GetValuesOverHydrologicTime(elementID, scenarioID, fieldTypeName);
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen() && outputReader.IsBoundaryValid(elementID))
            {
                // Steady-state results hold one time step, so the series is a one-element array
                // built from GetValue at step zero.
                if (!(outputReader is SewerGravityEPSOutputReader))
                {
                    return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
                }

                //Get arrays necessary to interpolate from hydrologic results to hydraulic results
                double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                // The result is sized by the uber time axis, not the hydrologic one, so the
                // returned series has one entry per uber step of the scenario.
                int uberTimeStepCount = uberTimeSteps.Length;
                double[] values = new double[uberTimeStepCount];

                SewerGravityEPSOutputHeaderReader epsHeader = (SewerGravityEPSOutputHeaderReader)outputReader.Header;

                int hydrologicTimeStepCount = epsHeader.NumberOfHydraulicTimeSteps;

                //Get hydrologic values
                double[] hydrologicValues = null;
                int boundaryNodeIndex;

                // Only outfall flow is served here; for any other field hydrologicValues stays
                // null and the NaN array below is returned.
                if (fieldTypeName == "GVFOutfallResults_Flow")
                {
                    boundaryNodeIndex = (int)outputReader.Header.BoundaryNodeIdToIndexMap[elementID];
                    hydrologicValues = ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.BoundaryNodeDoubleResults(boundaryNodeIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Boundary, "GVFOutfallResults_Flow"), false);        
                }

                if (hydrologicValues == null)
                {
                    return NaNDoubleArray(scenarioID);
                }

                // Each uber step copies the hydrologic value at the step it maps to: if uber step
                // 3 maps to hydrologic index 1, then values[3] = hydrologicValues[1]; a step with
                // no mapping comes back as -1 and is set to NaN.
                for (int uberTimeStepIndex = 0; uberTimeStepIndex < uberTimeStepCount ; uberTimeStepIndex++)
                {
                    int hydraulicIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydrologicTimeStepIndexFromUberTimeStepIndex(scenarioID, uberTimeStepIndex);
                    if (hydraulicIndex == -1)
                    {
                        values[uberTimeStepIndex] = double.NaN;
                    }
                    else
                    {
                        values[uberTimeStepIndex] = hydrologicValues[hydraulicIndex];
                    }
                }
                return values;
            }

            // Closed reader or non-boundary element: the base broker answers.
            return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            // A closed reader gives NaN for every field, without consulting the base broker.
            if (!outputReader.IsOpen())
            {
                return double.NaN;
            }

            if (outputReader.IsBoundaryValid(elementID))
            {
                ZendadexResultDataConnection zendadexDataConnection = ResultDataConnection as ZendadexResultDataConnection;
                
                // Turns the caller's time step into an index on the hydrologic axis; -1 means the
                // step has no hydrologic counterpart, and NaN is then returned for every field,
                // including ones the base broker would otherwise answer.
                int hydrologicTimeStepIndex = zendadexDataConnection.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);

                if (hydrologicTimeStepIndex == -1)
                {
                    return double.NaN;
                }
 
                int boundaryNodeIndex = (int)outputReader.Header.BoundaryNodeIdToIndexMap[elementID];

                if (fieldTypeName == "GVFOutfallResults_Flow")
                {
                    if (outputReader is SewerGravityEPSOutputReader)
                    {
                        return ((SewerGravityEPSOutputReader)outputReader).DynamicHydrologic.BoundaryNodeDoubleResultAt(hydrologicTimeStepIndex, boundaryNodeIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName), false);
                    }
                    else
                    {
                        // A steady-state reader holds one step, so index 0 is read whatever the
                        // translated index was.
                        return ((SewerGravityOutputReader)outputReader).Dynamic.BoundaryNodeDoubleResultAt(0, boundaryNodeIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName), false);
                    }
                }
            }

            // Non-boundary elements and fields other than outfall flow go to the base broker.
            return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
        }

    }
}
