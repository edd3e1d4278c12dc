/*
 * Derives catch basin captured flow, capture efficiency and bypassed flow from SWMM results,
 * either for one time step or as a whole series. A request for a mapped node goes to the two-node
 * path when its ID is a mapped link and the negated ID is a mapped node; otherwise it goes to the
 * one-node path. Two-node values come from the main reader: the outlet link flow is the captured
 * flow, and the surface node's total inflow gives efficiency and bypass. One-node values use the
 * SW2 reader's CapturedFlow and CaptureEfficiency values, or the flow of a bypass gutter link when
 * the catch basin has an element code. Under any routing other than dynamic wave, one-node
 * captured flow comes from the surface inflow broker. Efficiency and bypass return NaN when
 * CanComputeEfficiency rejects the inlet, and unknown field names also return NaN.
 */
using System;
using System.Linq;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    internal sealed class CatchBasinRecordDataBroker : InletResultsDataBrokerBase
    {
        #region Private methods.

        #region Two node.

        /// <summary>
        /// Two-node path for a single step. The catch basin ID is used directly as the outlet link
        /// ID, and its negation as the surface node ID. Both reads go to the main SWMM reader at
        /// the same time step index.
        /// </summary>
        protected override double TwoNodeGetValue(int cbID, int scenarioID, string fieldTypeName, int timeStep,
            SWMMResultReader reader)
        {
            int outletID;
            int surfaceNodeID;
            GetElementIDsFromCatchBasinID(cbID, out outletID, out surfaceNodeID);

            switch(fieldTypeName)
            {
                // Captured flow needs no efficiency check: it is simply the outlet link flow at
                // this step.
                case ("CatchbasinNodeResults_CapturedFlow"):
                    return GetOutletFlow(reader, outletID, scenarioID, timeStep);
                case ("CatchbasinNodeResults_CaptureEfficiency"):
                    // The surface node ID passed here is negative; CanComputeEfficiency takes its
                    // absolute value before reading inlet fields, so the catch basin's own inputs
                    // decide.
                    if(CanComputeEfficiency(scenarioID, surfaceNodeID))
                    {
                        return GetEfficiency(reader, outletID, surfaceNodeID, scenarioID, timeStep);
                    }
                    return double.NaN;
                case("CatchbasinNodeResults_BypassedFlow"):
                    if(CanComputeEfficiency(scenarioID, surfaceNodeID))
                    {
                        return ComputeBypassFlow(reader, outletID, surfaceNodeID, scenarioID, timeStep);
                    }
                    return double.NaN;
                // Field names outside the three catch basin fields return NaN rather than
                // throwing.
                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// Bypass is the surface node inflow minus the outlet link flow, with no clamping at zero.
        /// For example, inflow 4.0 and outlet flow 3.0 give 1.0.
        /// </summary>
        private double ComputeBypassFlow(SWMMResultReader reader, int outletID, int surfaceNodeID, int scenarioID, 
            int timeStepIndex)
        {
            double outletFlow = GetOutletFlow(reader, outletID, scenarioID, timeStepIndex);
            double totalInflow = GetTotalInflow(reader, surfaceNodeID, scenarioID, timeStepIndex);

            return totalInflow - outletFlow;
        }

        /// <summary>
        /// Uses the same two reads as ComputeBypassFlow but turns them into a percentage through
        /// ComputeEfficiency.
        /// </summary>
        private double GetEfficiency(SWMMResultReader reader, int outletID, int surfaceNodeID, int scenarioID, 
            int timeStepIndex)
        {
            double outletFlow = GetOutletFlow(reader, outletID, scenarioID, timeStepIndex);
            double totalInflow = GetTotalInflow(reader, surfaceNodeID, scenarioID, timeStepIndex);

            return ComputeEfficiency(outletFlow, totalInflow);
        }

        /// <summary>
        /// The result is a percentage, not a fraction, and it is not capped: captured 5 against
        /// inflow 4 gives 125.
        /// </summary>
        private double ComputeEfficiency(double capturedFlow, double totalInflow)
        {
            if(IsZero(totalInflow))
            {
                //if you inflow is 0 then all that inflow got through the grating into the storm drain.
                //This is true if the flow didn't get through either, they are both zero.
                return 100d;
            }
            // Example: captured 3.0 of inflow 4.0 gives 0.75 * 100 = 75.
            return (capturedFlow / totalInflow) * 100;
        }

        /// <summary>
        /// Uses an absolute tolerance of 0.001 in the flow units of the results. An inflow of
        /// 0.0005 counts as zero, 0.002 does not, and small negative values inside the band also
        /// count as zero.
        /// </summary>
        private bool IsZero(double value)
        {
            double tolerance = .001;
            double difference = Math.Abs(value - 0d);
            return(difference <= tolerance);
        }

        /// <summary>
        /// Maps the element ID to a link index for the scenario, reads every link value at that
        /// step and keeps only flow. The out arguments bind by position, so flow is the second
        /// value GetValues returns.
        /// </summary>
        private double GetOutletFlow(SWMMResultReader reader, int elementID, int scenarioID, int timeStepIndex)
        {
            int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            float flow; float depth; float velocity; float fullDepthRatio; float fullFlowRatio; float surchargeRatio;
            float[] quality;
            reader.DynamicResults.LinkResult.GetValues(linkIndex, timeStepIndex, out depth, out flow, out velocity,
                out fullDepthRatio, out fullFlowRatio, out surchargeRatio, out quality);
            return flow;
        }

        #endregion

        #region One node.

        /// <summary>
        /// One-node path for a single step. Values come from the SW2 reader, and the main reader is
        /// used only for gutter links. When the SW2 reader is not open, every field yields NaN; the
        /// node index is looked up before that check.
        /// </summary>
        protected override double OneNodeGetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep,
            SWMMResultReader reader)
        {
            var sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            int elementIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);

            if (sw2Reader.IsOpen())
            {
                switch(fieldTypeName)
                {
                    case ("CatchbasinNodeResults_CapturedFlow"):
                        return ComputeOneNodeCapturedFlow(elementID, elementIndex, scenarioID, timeStep, 
                                                          reader, sw2Reader);
                    case ("CatchbasinNodeResults_CaptureEfficiency"):
                        if(CanComputeEfficiency(scenarioID, elementID))
                        {
                            // Going by what is read, flow holds the node's CapturedFlow value and
                            // capturedFlow holds its CaptureEfficiency value, both at the same
                            // step.
                            double flow = sw2Reader.DynamicResults.GetNodeValueAtTime(timeStep, elementIndex,
                                SW2NodeResults.CapturedFlow);
                            double capturedFlow = sw2Reader.DynamicResults.GetNodeValueAtTime(timeStep, elementIndex,
                                SW2NodeResults.CaptureEfficiency);

                            if(flow == 0 && capturedFlow == 0)
                            {
                                //The efficiency is 0/0 when there is no inflow or outflow.
                                //Return 100 like what we do for the 2 node catch basins.
                                return 100;
                            }

                            // totalInflow is the same value served for
                            // CatchbasinNodeResults_CapturedFlow, so it follows the routing method
                            // and bypass gutter rules of ComputeOneNodeCapturedFlow.
                            double totalInflow = ComputeOneNodeCapturedFlow(elementID, elementIndex, scenarioID, timeStep,
                                                                            reader, sw2Reader);
                            
                            // Trace: CapturedFlow 8 and CaptureEfficiency 0.8 give effFraction 10,
                            // and with totalInflow 8 the result is 8 / 10 * 100 = 80. effFraction
                            // is zero when the CapturedFlow value is zero and the efficiency value
                            // is not.
                            double effFraction = flow / capturedFlow;
                            if(effFraction == 0)
                            {
                                //Avoid exception for divide by zero in case user put junk data in the EPS file.
                                return 100;
                            }
                            else
                            {
                                return (totalInflow / effFraction) * 100;
                            }
                        }
                        return double.NaN;
                    case("CatchbasinNodeResults_BypassedFlow"):
                        // Bypassed flow uses the same efficiency gate as capture efficiency.
                        if(CanComputeEfficiency(scenarioID, elementID))
                        {
                            return ComputeOneNodeBypassedFlow(elementID, elementIndex, scenarioID, timeStep, 
                                reader, sw2Reader);
                        }
                        return double.NaN;
                    default:
                        return double.NaN;
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// With a bypass gutter element code, the bypass is the gutter link's flow. Otherwise it is
        /// rebuilt from the SW2 efficiency and captured flow. Unlike captured flow, this choice
        /// does not depend on the routing method.
        /// </summary>
        private double ComputeOneNodeBypassedFlow(int cbID, int cbIndex, int scenarioID, int timeStep,
            SWMMResultReader reader, ISW2ResultReader sw2reader)
        {
            if(SWMMResultDataConnection.HasElementCode(cbID, scenarioID))
            {
                return ComputeOneNodeBypassWithBypassGutter(cbID, scenarioID, timeStep, reader);
            }
            else
            {
                // flow is read from CaptureEfficiency and capturedFlow from CapturedFlow, which
                // matches the parameter order of ComputeOneNodeBypass.
                double flow = sw2reader.DynamicResults.GetNodeValueAtTime(timeStep, cbIndex, SW2NodeResults.CaptureEfficiency);
                double capturedFlow = sw2reader.DynamicResults.GetNodeValueAtTime(timeStep, cbIndex, SW2NodeResults.CapturedFlow);
                return ComputeOneNodeBypass(flow, capturedFlow);
            }
        }

        /// <summary>
        /// Only dynamic wave routing uses SWMM node or link results here. Any other routing method
        /// returns the total surface inflow from the SurfaceInflowNodeResult broker as the captured
        /// flow.
        /// </summary>
        private double ComputeOneNodeCapturedFlow(int cbID, int cbIndex, int scenarioID, int timeStep,
            SWMMResultReader reader, ISW2ResultReader sw2reader)
        {
            const CivilStormDynamicEngine_SwmmRoutingMethodEnum DYNAMIC_WAVE =
                CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType;

            CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethodEnum = GetCurrentRoutingMethod(scenarioID);
            if(routingMethodEnum == DYNAMIC_WAVE)
            {
                // With a gutter, captured flow is surface inflow less gutter flow. Without one,
                // the SW2 CapturedFlow node value is used directly.
                if(SWMMResultDataConnection.HasElementCode(cbID, scenarioID))
                {
                    return ComputeOneNodeCapturedFlowWithBypassGutter(cbID, scenarioID, timeStep, reader);
                }
                else
                {
                    return (double)sw2reader.DynamicResults.GetNodeValueAtTime(timeStep, cbIndex, 
                                                                               SW2NodeResults.CapturedFlow);
                }
            }
            return GetCatchBasinSurfaceFlow(cbID, scenarioID, timeStep);
        }

        /// <summary>
        /// Delegates to the broker registered for SurfaceInflowNodeResult through
        /// ResultDataConnection and unboxes its object result as a double.
        /// </summary>
        private double GetCatchBasinSurfaceFlow(int cbID, int scenarioID, int timeStep)
        {
            return (double)ResultDataConnection.ResultRecordDataBroker(
                "SurfaceInflowNodeResult").GetValue(
                cbID, scenarioID, "SurfaceInflowNodeResult_TotalSurfaceInflow", timeStep);
        }

        /// <summary>
        /// Example: surface inflow 5.0 and gutter flow 2.0 give 3.0, while 5.00 and 5.02 give
        /// -0.02, which is clamped to 0 below.
        /// </summary>
        private double ComputeOneNodeCapturedFlowWithBypassGutter(int cbID, int scenarioID, int timeStep,
            SWMMResultReader reader)
        {
            double surfaceFlow = GetCatchBasinSurfaceFlow(cbID, scenarioID, timeStep);
            double gutterFlow = GetGutterFlow(cbID, scenarioID, timeStep, reader);
            double capturedFlow = surfaceFlow - gutterFlow;

            //Results may not have enough precision so we might get it less than 0.
            //Bottom out at 0 to avoid weird numbers in tables.
            if(capturedFlow < 0)
            {
                capturedFlow = 0;
            }
            
            return capturedFlow;
        }

        /// <summary>
        /// The bypass is the gutter flow alone, and it is not clamped.
        /// </summary>
        private double ComputeOneNodeBypassWithBypassGutter(int cbID, int scenarioID, int timeStep,
            SWMMResultReader reader)
        {
            return GetGutterFlow(cbID, scenarioID, timeStep, reader);
        }

        private double GetGutterFlow(int cbID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            //Must get elementCode of the bypass then linkIndex before being able to get its flow.
            int gutterElementCode = SWMMResultDataConnection.ElementCode(cbID, scenarioID);
            // The gutter is found in two steps: the catch basin's element code gives the gutter
            // element, and that element gives a link index for this scenario.
            int gutterLinkIndex = SWMMResultDataConnection.LinkIndex(gutterElementCode, scenarioID);
            float depth; float flow; float velocity; float froude;float fullFlowFraction; float fullDepthFraction; 
            float[] quality;
            // The out names differ from GetOutletFlow, but flow is still the second out argument,
            // the same slot read there.
            reader.DynamicResults.LinkResult.GetValues(gutterLinkIndex, timeStep, out depth, out flow,
                out velocity, out froude, out fullFlowFraction, out fullDepthFraction, out quality);
            return flow;
        }

        #endregion

        #endregion

        #region Values over time.

        /// <summary>
        /// Repeats the base dispatch. A closed main reader or an ID that is not a mapped node gives
        /// a NaN series; otherwise IsTwoNode picks the two-node or one-node series method.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);

            if (reader.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                if (IsTwoNode(elementID, scenarioID))
                {
                    return TwoNodeGetValuesOverTime(elementID, scenarioID, fieldTypeName, reader);
                }
                else
                {
                    return OneNodeGetValuesOverTime(elementID, scenarioID, fieldTypeName, reader);
                }
            }

            return NaNDoubleArray(scenarioID);
        }

        #region TwoNode.

        /// <summary>
        /// Series counterpart of TwoNodeGetValue, with the same field names, ID split and
        /// efficiency gating, but each branch returns a whole array.
        /// </summary>
        protected override double[] TwoNodeGetValuesOverTime(int cbID, int scenarioID,  string fieldTypeName,
            SWMMResultReader reader)
        {
            int outletID;
            int surfaceNodeID;
            GetElementIDsFromCatchBasinID(cbID, out outletID, out surfaceNodeID);

            switch (fieldTypeName)
            {
                case ("CatchbasinNodeResults_CapturedFlow"):
                    return GetOutletFlowsOverTime(reader, outletID, scenarioID);
                case ("CatchbasinNodeResults_CaptureEfficiency"):
                    if (CanComputeEfficiency(scenarioID, surfaceNodeID))
                    {
                        return GetCaptureEfficienciesOverTime(reader, outletID, surfaceNodeID, scenarioID);
                    }
                    return NaNDoubleArray(scenarioID);
                case("CatchbasinNodeResults_BypassedFlow"):
                    if (CanComputeEfficiency(scenarioID, surfaceNodeID))
                    {
                        return GetTwoNodeBypassedFlowsOverTime(reader, outletID, surfaceNodeID, scenarioID);
                    }
                    return NaNDoubleArray(scenarioID);
                default:
                    return NaNDoubleArray(scenarioID);
            }
        }

        /// <summary>
        /// Reads the full outlet flow series and surface node inflow series once, then subtracts
        /// element by element. The loop runs over the outlet series length and indexes the inflow
        /// series with it, so both must hold one value per reported step.
        /// </summary>
        private double[] GetTwoNodeBypassedFlowsOverTime(SWMMResultReader reader, int outletID, int surfaceNodeID,
            int scenarioID)
        {
            int outletIndex = SWMMResultDataConnection.LinkIndex(outletID, scenarioID);
            int surfaceNodeIndex = SWMMResultDataConnection.NodeIndex(surfaceNodeID, scenarioID);
            float[] flows = reader.DynamicResults.LinkResult.GetFlowOverTime(outletIndex);
            float[] totalInflows = reader.DynamicResults.NodeResult.GetInflowOverTime(surfaceNodeIndex);
            int numFlows = flows.Length;
            double[] result = new double[numFlows];
            for(int i = 0; i < numFlows; i++)
            {
                result[i] = totalInflows[i] - flows[i];
            }
            return result;
        }

        /// <summary>
        /// The outlet link flow series, widened from float to double.
        /// </summary>
        private double[] GetOutletFlowsOverTime(SWMMResultReader reader, int elementID, int scenarioID)
        {
            int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            float[] outletFlows = reader.DynamicResults.LinkResult.GetFlowOverTime(linkIndex);
            return FloatArrayToDoubleArray(outletFlows);
        }

        /// <summary>
        /// Applies ComputeEfficiency to each step, so any step with near-zero inflow reports 100.
        /// The inflow series is indexed by the outflow series length.
        /// </summary>
        private double[] GetCaptureEfficienciesOverTime(SWMMResultReader reader, int outletID, int surfaceNodeID,
            int scenarioID)
        {
            //We don't get these results directly from the output file so we compute it ourselves.
            int linkIndex = SWMMResultDataConnection.LinkIndex(outletID, scenarioID);
            int nodeIndex = SWMMResultDataConnection.NodeIndex(surfaceNodeID, scenarioID);
            float[] outflows = reader.DynamicResults.LinkResult.GetFlowOverTime(linkIndex);
            float[] inflows = reader.DynamicResults.NodeResult.GetInflowOverTime(nodeIndex);
            int numFlows = outflows.Length;
            double[] captureEfficiencies = new double[numFlows];
            for(int i = 0; i < numFlows; i++)
            {
                double capturedFlow = outflows[i];
                double totalInflow = inflows[i];
                captureEfficiencies[i] = ComputeEfficiency(capturedFlow, totalInflow);
            }
            return captureEfficiencies;
        }

        #endregion

        #region One node.

        /// <summary>
        /// Series counterpart of OneNodeGetValue. A closed SW2 reader or an unknown field gives
        /// NaNDoubleArray for the scenario.
        /// </summary>
        protected override double[] OneNodeGetValuesOverTime(int elementID, int scenarioID, string fieldTypeName, 
            SWMMResultReader reader)
        {
            var sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            int elementIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);

            if(sw2Reader.IsOpen())
            {
                switch(fieldTypeName)
                {
                    case ("CatchbasinNodeResults_CapturedFlow"):
                        return GetOneNodeCapturedFlowsOverTime(elementID, elementIndex, scenarioID, reader,  
                                                               sw2Reader);
                    case ("CatchbasinNodeResults_CaptureEfficiency"):
                        if(CanComputeEfficiency(scenarioID, elementID))
                        {
                            return GetOneNodeEfficiencies(sw2Reader, elementID, elementIndex, scenarioID, reader);
                        }
                        return NaNDoubleArray(scenarioID);
                    case("CatchbasinNodeResults_BypassedFlow"):
                        if(CanComputeEfficiency(scenarioID, elementID))
                        {
                            return GetOneNodeBypassFlowsOverTime(elementID, elementIndex, scenarioID, reader,
                                sw2Reader);
                        }
                        return NaNDoubleArray(scenarioID);
                    default:
                        return NaNDoubleArray(scenarioID);
                }
            }

            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Mirrors ComputeOneNodeCapturedFlow for whole series, with the same routing-method and
        /// gutter choices.
        /// </summary>
        private double[] GetOneNodeCapturedFlowsOverTime(int cbID, int cbIndex, int scenarioID, SWMMResultReader reader,
            ISW2ResultReader sw2reader)
        {
            const CivilStormDynamicEngine_SwmmRoutingMethodEnum DYNAMIC_WAVE =
                CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType;

            CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethodEnum = GetCurrentRoutingMethod(scenarioID);

            if(routingMethodEnum == DYNAMIC_WAVE)
            {
                if(SWMMResultDataConnection.HasElementCode(cbID, scenarioID))
                {
                    return ComputeOneNodeCapturedFlowOverTimeWithBypassGutter(cbID, scenarioID, reader);
                }
                else
                {
                    return FloatArrayToDoubleArray(sw2reader.DynamicResults.GetNodeValuesOverTime(cbIndex, SW2NodeResults.CapturedFlow));
                }
            }
            else
            {
                return GetSurfaceFlowsOverTime(cbID, scenarioID);
            }
        }

        /// <summary>
        /// Unlike the single-step read, the returned Array is cast straight to double[], so the
        /// surface inflow broker must hand back a double array.
        /// </summary>
        private double[] GetSurfaceFlowsOverTime(int cbID, int scenarioID)
        {
            return (double[])ResultDataConnection.ResultRecordDataBroker("SurfaceInflowNodeResult").
                GetValuesOverTime(cbID, scenarioID, "SurfaceInflowNodeResult_TotalSurfaceInflow");
        }

        /// <summary>
        /// The loop length follows the surface inflow series, and gutterFlows is indexed with the
        /// same i. Each negative difference is clamped to 0, as in the single-step version.
        /// </summary>
        private double[] ComputeOneNodeCapturedFlowOverTimeWithBypassGutter(int cbID, int scenarioID, 
            SWMMResultReader reader)
        {
            double[] surfaceFlows = GetSurfaceFlowsOverTime(cbID, scenarioID);
            float[] gutterFlows = GetGutterFlows(cbID, scenarioID, reader);
            double[] capturedFlows = new double[surfaceFlows.Length];
            for(int i = 0; i < capturedFlows.Length; i++)
            {
                double totalInflow = surfaceFlows[i];
                double gutterFlow = gutterFlows[i];
                double capturedFlow = totalInflow - gutterFlow;

                //Results may not have enough precision so we might get it less than 0.
                //Bottom out at 0 to avoid weird numbers in tables.
                if(capturedFlow < 0)
                {
                    capturedFlow = 0;
                }

                capturedFlows[i] = capturedFlow;
            }
            return capturedFlows;
        }

        /// <summary>
        /// Uses the same element code to link index mapping as GetGutterFlow, but reads the whole
        /// flow series.
        /// </summary>
        private float[] GetGutterFlows(int cbID, int scenarioID, SWMMResultReader reader)
        {
            int gutterElementCode = SWMMResultDataConnection.ElementCode(cbID, scenarioID);
            int gutterLinkIndex = SWMMResultDataConnection.LinkIndex(gutterElementCode, scenarioID);
            return reader.DynamicResults.LinkResult.GetFlowOverTime(gutterLinkIndex);
        }

        /// <summary>
        /// flows holds the CaptureEfficiency series and capturedFlows the CapturedFlow series.
        /// effFraction is their ratio, the same ratio as in the single-step branch: efficiency 0.8
        /// and captured 8 give 10, and with totalInflows[i] of 8 the step reports 80.
        /// </summary>
        private double[] GetOneNodeEfficiencies(ISW2ResultReader sw2reader, int elementID, int elementIndex, 
            int scenarioID, SWMMResultReader reader)
        {
            float[] flows = sw2reader.DynamicResults.GetNodeValuesOverTime(elementIndex,
                SW2NodeResults.CaptureEfficiency);
            float[] capturedFlows = sw2reader.DynamicResults.GetNodeValuesOverTime(elementIndex,
                SW2NodeResults.CapturedFlow);

            double[] totalInflows = GetOneNodeCapturedFlowsOverTime(elementID, elementIndex, scenarioID,
                                                                    reader, sw2reader);
 
            int numFlows = flows.Length;
            double[] result = new double[numFlows];
            for(int i = 0; i < numFlows; i++)
            {
                double flow = flows[i];
                double capturedFlow = capturedFlows[i];
                // With zero outflow and zero inflow the step is reported as 100, matching the
                // single-step zero handling.
                if(flow == 0 && capturedFlow == 0)
                {
                    result[i] = 100;
                    continue;
                }

                // effFraction is zero when the CapturedFlow value is zero and the efficiency value
                // is not, and that step reports 100.
                double effFraction = capturedFlow / flow;
                if(effFraction == 0)
                {
                    //Avoid exception for divide by zero in case user put junk data in the EPS file.
                    result[i] = 100;
                    continue;
                }

                double totalInflow = totalInflows[i];
                result[i] = (totalInflow / effFraction) * 100;
            }
            return result;
        }

        /// <summary>
        /// Picks the gutter or the SW2-derived bypass by the same element code test as
        /// ComputeOneNodeBypassedFlow.
        /// </summary>
        private double[] GetOneNodeBypassFlowsOverTime(int cbID, int elementIndex, int scenarioID, 
            SWMMResultReader reader, ISW2ResultReader sw2Reader)
        {
            if(SWMMResultDataConnection.HasElementCode(cbID, scenarioID))
            {
                return GetOneNodeBypassFlowsOverTimeWithBypassGutter(cbID, scenarioID, reader);
            }
            else
            {
                return GetOneNodeBypassFlowsOverTimeWithNoBypassGutter(sw2Reader, elementIndex);
            }
        }

        private double[] GetOneNodeBypassFlowsOverTimeWithBypassGutter(int cbID, int scenarioID, 
            SWMMResultReader reader)
        {
            return FloatArrayToDoubleArray(GetGutterFlows(cbID, scenarioID, reader));
        }

        private double[] GetOneNodeBypassFlowsOverTimeWithNoBypassGutter(ISW2ResultReader sw2reader, int elementIndex)
        {
            // outflows holds the CaptureEfficiency series and inflows holds the CapturedFlow
            // series, and they are passed to ComputeOneNodeBypass in that order.
            float[] outflows = sw2reader.DynamicResults.GetNodeValuesOverTime(elementIndex, SW2NodeResults.CaptureEfficiency);
            float[] inflows = sw2reader.DynamicResults.GetNodeValuesOverTime(elementIndex, SW2NodeResults.CapturedFlow);
            double[] bypassFlows = new double[outflows.Length];
            for(int i = 0; i < bypassFlows.Length; i++)
            {
               bypassFlows[i] = ComputeOneNodeBypass(outflows[i], inflows[i]); 
            }
            return bypassFlows;
        }

        /// <summary>
        /// Captured flow divided by the efficiency fraction gives total inflow, and subtracting the
        /// captured flow leaves the bypass. For efficiency 0.8 and captured 8: (1.25 - 1) * 8 = 2.
        /// An efficiency of exactly 1 gives 0, and an efficiency of 0 returns 0 without dividing.
        /// </summary>
        private double ComputeOneNodeBypass(double effFraction, double capturedFlow)
        {
            if (effFraction == 0)
            {
                return 0;
            }
            return((1 / effFraction) - 1) * capturedFlow;
        }

        #endregion

        #endregion

        /// <summary>
        /// Registers under the CatchbasinNodeResults record name, the prefix shared by every field
        /// name switched on above.
        /// </summary>
        public CatchBasinRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "CatchbasinNodeResults") { }
    }
}
