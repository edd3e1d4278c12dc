/*
 * Serves results about the conduit leaving a structure or boundary node, overriding the base
 * broker for velocity, velocity head and flow. GetValue resolves the scenario's output reader,
 * accepts only open readers and elements that are boundary or gravity nodes, translates the time
 * step to a hydraulic index and then answers by field. Velocity is the downstream conduit's inflow
 * velocity, velocity head is derived from it, and flow is total node outflow less diverted
 * outflow, both taken from two other brokers. GetValuesOverTime returns a one-element array for
 * steady-state results and, for EPS, either calls GetValue per uber step or re-indexes a stored
 * series onto the uber time axis. Fields without a case here fall to the base broker.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// Serves downstream conduit velocity, velocity head and flow at structures and boundary nodes;
    /// for EPS, GetValue answers only the downstream conduit field and its velocity, velocity head and flow.
    /// </summary>
    public class SewerGravityStructureDownstreamRecordDataBroker : GravityStructureDownstreamRecordDataBroker
    {
        public SewerGravityStructureDownstreamRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
            : base(resultDataConnection)
        {
        }

        /// <summary>
        /// Registers ConduitRise as a schematic symbology alternative field for this broker.
        /// </summary>
        protected override void InitializeFields()
        {
            base.AddAlternativeField("ConduitRise", DomainElementType.Schematic, AlternativeType.Symbology);
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            // Zero stands for no downstream conduit, which sends the velocity cases to the NaN
            // return after the switch.
            int downstreamConduitId = 0;
            
            if (outputReader.IsOpen())
            {
                if (outputReader.IsBoundaryValid(elementID) || outputReader.IsGravityNodeValid(elementID))
                {
                    int hydraulicTimeStepIndex = -1;

                    //for EPS only the downstream conduit field and its velocity, velocity head and flow are supported
                    if (outputReader is SewerGravityEPSOutputReader)
                    {
                        // Any other field returns NaN here, before any time-step translation is
                        // attempted.
                        if (!fieldTypeName.Equals("GVFGravityStructureDownstreamResults_DownstreamConduit")
                            && !fieldTypeName.Equals("GVFGravityStructureDownstreamResults_DownstreamConduitVelocity")
                            && !fieldTypeName.Equals("GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead")
                            && !fieldTypeName.Equals("GVFGravityStructureDownstreamResults_DownstreamConduitFlow"))
                        {
                            return double.NaN;
                        }
                    }
                    //Also used in EPS for the downstream conduit velocity and velocity head; getValue with time step is called in many places.
                    hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
                    // The translation runs before the field switch, so a step with no hydraulic
                    // counterpart yields NaN for every field, including those the base broker
                    // would handle.
                    if (hydraulicTimeStepIndex == -1)
                    {
                        return double.NaN;
                    }

                    //only bounded nodes have downstream conduits
                    if (outputReader.IsGravityNodeValid(elementID))
                    {
                        // A gravity node with no gravity pipe attached gets NaN; boundary nodes
                        // skip this check.
                        if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                        {
                            return double.NaN;
                        }
                    }

                    switch (fieldTypeName)
                    {
                        case "GVFGravityStructureDownstreamResults_DownstreamConduitVelocity":
                            downstreamConduitId = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);
                            if (downstreamConduitId != 0)
                            {
                                // Velocity is read as the downstream conduit's VelocityIn result
                                // at the translated hydraulic index.
                                double downstreamVelocity = (double)outputReader.GetDoubleResult(hydraulicTimeStepIndex, ElementResultType.Conduit, downstreamConduitId, "BoundingVelocityResults_VelocityIn");
                                return downstreamVelocity;
                            }

                            break;

                        case "GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead":
                            downstreamConduitId = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);
                            if (downstreamConduitId != 0)
                            {
                                double downstreamVelocity = (double)outputReader.GetDoubleResult(hydraulicTimeStepIndex, ElementResultType.Conduit, downstreamConduitId, "BoundingVelocityResults_VelocityIn");
                                // Velocity head is v squared over twice the gravity constant: a
                                // velocity of 4 gives 16 / (2 × GRAVITY_ACCELERATION_US).
                                return downstreamVelocity * downstreamVelocity / (2 * GRAVITY_ACCELERATION_US);
                            }

                            break;

                        case "GVFGravityStructureDownstreamResults_DownstreamConduitFlow":

                            // Flow is not read from conduit output but derived from the node and
                            // diverted-flow brokers at the caller's untranslated time step; for
                            // example, 10 total out less 2.5 diverted gives 7.5 through the pipe.
                            double totalFlowOut = (double)ResultDataConnection.ResultRecordDataBroker("GVFGravityNodeResults").GetValue(
                                elementID, scenarioID, "GVFGravityNodeResults_TotalFlowOut", timeStep);
                            double divertedFlowOut = (double)ResultDataConnection.ResultRecordDataBroker("GVFDivertedFlowResultsOut").GetValue(
                                elementID, scenarioID, "GVFDivertedFlowResultsOut_DivertedFlowOut", timeStep);
                            double totalPipeFlowOut = totalFlowOut - divertedFlowOut;
                            return totalPipeFlowOut;

                        default:
                            // Fields other than the three handled above; in EPS only the
                            // DownstreamConduit field gets here, since the filter above turned the
                            // rest away.
                            return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
                    }

                    // Reached when a velocity case found no downstream conduit.
                    return double.NaN;
                }
            }
            // Closed reader, or an element that is neither a boundary nor a gravity node.
            return double.NaN;

        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
            GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

            if (outputReader.IsOpen())
            {
                // Steady-state: one value from GetValue at step zero.
                if (!(outputReader is SewerGravityEPSOutputReader))
                {
                    return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
                }

                //Get arrays necessary to interpolate from hydrologic results to hydraulic results
                double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                int uberTimeStepCount = uberTimeSteps.Length;
                double[] values = new double[uberTimeStepCount];

                SewerGravityEPSOutputHeaderReader epsHeader = (SewerGravityEPSOutputHeaderReader)outputReader.Header;
                int hydraulicTimeStepCount = epsHeader.NumberOfHydraulicTimeSteps;

                //Get hydrologic values
                double[] hydraulicValues = null;             

                // Boundary nodes take the field's stored series directly, which is then re-indexed
                // below.
                if (outputReader.IsBoundaryValid(elementID) )
                {
                    hydraulicValues = outputReader.GetDoublesOverTime(ElementResultType.Boundary, elementID, fieldTypeName);
                }
                else
                {

                    if (outputReader.IsGravityNodeValid(elementID))
                    {
                        if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                        {
                            return NaNDoubleArray(scenarioID);
                        }
                        // These fields are built step by step through GetValue, which applies the
                        // time-step translation, the EPS field filter and the per-field
                        // derivations; each uber step index is passed in as the time step.
                        if (fieldTypeName == "GVFGravityStructureDownstreamResults_DownstreamConduitFlow"
                            || fieldTypeName == "GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead"
                            || fieldTypeName == "GVFGravityStructureDownstreamResults_DownstreamConduitVelocity"
                            || fieldTypeName == "GVFGravityStructureDownstreamResults_DownstreamConduitDepth")
                        {
                            for (int tStep = 0; tStep < uberTimeStepCount; tStep++)
                            {
                                values[tStep] = (double)GetValue(elementID, scenarioID, fieldTypeName, tStep);
                            }
                            return values;
                        }
                        else
                        {
                            // Other fields for a gravity node read the stored series the same way
                            // as the boundary path.
                            hydraulicValues = outputReader.GetDoublesOverTime(ElementResultType.Boundary, elementID, fieldTypeName);
                        }
                    }
                }

                // Null when the element is neither a boundary nor a gravity node, or when the
                // reader returned no series.
                if (hydraulicValues == null)
                {
                    return NaNDoubleArray(scenarioID);
                }

                // Each uber step takes the stored value at its mapped hydraulic index, or NaN when
                // the mapping is -1; for example, uber step 4 mapped to index 2 gives values[4] =
                // hydraulicValues[2].
                for (int uberTimeStepIndex = 0; uberTimeStepIndex < uberTimeStepCount; uberTimeStepIndex++)
                {
                    int hydraulicIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, uberTimeStepIndex);
                    if (hydraulicIndex == -1)
                    {
                        values[uberTimeStepIndex] = double.NaN;
                    }
                    else
                    {
                        values[uberTimeStepIndex] = hydraulicValues[hydraulicIndex];
                    }
                }
                return values;
            }

            // Only a closed reader reaches the base broker here.
            return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
        }

    
    
    }
}
