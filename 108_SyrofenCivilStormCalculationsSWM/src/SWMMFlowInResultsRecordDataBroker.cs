/*
 * Serves the "FlowInResults" total inflow field, for one time step or over time, from a scenario's
 * SWMM output. Elements mapped as nodes read total inflow from the output reader. Other mapped
 * catchments and external infiltration elements are computed through a lazily created
 * CalculatedLocalInflowResult, using time step lengths in seconds. A catch basin that is not
 * mapped as a link but has an element code reports the magnitude of its captured flow from the
 * "CatchbasinNodeResults" broker whenever that flow is negative. Any field name other than
 * FlowInResults_TotalFlowIn yields NaN, null or an exception, depending on the method and element.
 */
using System;
using Syrofen.Domain;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Library;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class SWMMFlowInResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// Created on first use by LocalInflowResult and then reused for all later calls on this
        /// broker.
        /// </summary>
        private CalculatedLocalInflowResult m_LocalInflowResult;

        public SWMMFlowInResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection) :
            base(resultDataConnection, "FlowInResults")
        {
        }

        /// <summary>
        /// The ExternalInfiltration branch is reached when the reader is closed or the element is
        /// not a mapped node or catchment. That path still calls GetTotalInflow, which uses the
        /// reader only for mapped nodes.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SWMMResultReader reader = this.SWMMResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID) ||
                    SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID))
                {
                    if (fieldTypeName == "FlowInResults_TotalFlowIn")
                    {
                        if (IsOneCatchBasinWithBypassGutter(elementID, scenarioID))
                        {
                            return
                                GetTotalInflowForCBWithBypassedGutter(elementID, timeStep, scenarioID, reader);
                        }

                        return GetTotalInflow(elementID, scenarioID, timeStep, reader);
                    }
                    else
                    {
                        return double.NaN;
                    }
                }
            }

            if (base.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.ExternalInfiltration)
            {
                if (fieldTypeName == "FlowInResults_TotalFlowIn")
                {
                    return GetTotalInflow(elementID, scenarioID, timeStep, reader);
                }
                else
                {
                    return double.NaN;
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Mirrors GetValue, but an unsupported field throws IndexOutOfRangeException for mapped
        /// elements and returns null for external infiltration. Unmatched elements get the base
        /// class's NaN array for the scenario.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SWMMResultReader reader = base.SWMMResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID) ||
                    SWMMResultDataConnection.IsMappedCatchment(elementID, scenarioID))
                {
                    int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                    if (fieldTypeName == "FlowInResults_TotalFlowIn")
                    {
                        if (IsOneCatchBasinWithBypassGutter(elementID, scenarioID))
                        {
                            return
                                GetTotalInflowOverTimeForCBWithBypassedGutter(elementID, scenarioID, reader);
                        }

                        return GetTotalInflowsOverTime(elementID, scenarioID, reader);
                    }
                    else
                    {
                        throw new IndexOutOfRangeException();
                    }
                }
            }

            if (base.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.ExternalInfiltration)
            {
                if (fieldTypeName == "FlowInResults_TotalFlowIn")
                {
                    return GetTotalInflowsOverTime(elementID, scenarioID, reader);
                }
                else
                {
                    return null;
                }
            }

            return base.NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// True only for a catch basin that is not mapped as a SWMM link and has an element code.
        /// </summary>
        private bool IsOneCatchBasinWithBypassGutter(int elementID, int scenarioID)
        {
            DomainElementType elementType = (DomainElementType)base.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

            return (elementType == DomainElementType.CatchBasinElementManager && !SWMMResultDataConnection.IsMappedLink(elementID, scenarioID) &&
                SWMMResultDataConnection.HasElementCode(elementID, scenarioID));
        }

        /// <summary>
        /// A mapped node reads the reader's total inflow at the node's index and step. Any other
        /// element is solved locally using the duration in seconds of the indexed time step.
        /// </summary>
        private double GetTotalInflow(int elementID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);

                float oRENDATIA;
                float oDepth;
                float oInflow;
                float oLat;
                float oTotalInflow;
                float oOverflow;
                float[] oQual;
                // GetValues returns every node output at once; only the total inflow is used here.
                reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStep, out oRENDATIA, out oDepth, out oInflow, out oLat, out oTotalInflow, out oOverflow, out oQual);

                return oTotalInflow;
            }

            double dt = base.ResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep];
            return LocalInflowResult.Solve(elementID, scenarioID, dt);
        }

        /// <summary>
        /// A negative captured flow is reported as its magnitude, so -0.35 gives 0.35. Zero or
        /// positive, such as 0.2, falls back to the normal total inflow.
        /// </summary>
        private double GetTotalInflowForCBWithBypassedGutter(int cbID, int timeStep, int scenarioID, SWMMResultReader reader)
        {
            double captured = (double)ResultDataConnection.ResultRecordDataBroker("CatchbasinNodeResults").
                GetValue(cbID, scenarioID, "CatchbasinNodeResults_CapturedFlow", timeStep);
            if (captured < 0.0)
            {
                return Math.Abs(captured);
            }
            return GetTotalInflow(cbID, scenarioID, timeStep, reader);
        }

        private double[] GetTotalInflowsOverTime(int elementID, int scenarioID, SWMMResultReader reader)
        {
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                // The reader's per-step inflows are converted to a double array.
                return ArrayLibrary.ToDoubleArray(reader.DynamicResults.NodeResult.GetInflowOverTime(nodeIndex));
            }

            double[] dts = base.ResultDataConnection.TimeStepsInSeconds(scenarioID);
            return LocalInflowResult.Solve(elementID, scenarioID, dts);
        }

        /// <summary>
        /// The result length comes from the total inflow series, and the captured series is indexed
        /// in step with it. For example, captured [-0.1, 0.3] with inflows [0.5, 0.6] gives [0.1,
        /// 0.6].
        /// </summary>
        private double[] GetTotalInflowOverTimeForCBWithBypassedGutter(int cbID, int scenarioID, SWMMResultReader reader)
        {
            double[] capturedValuesOverTime = (double[])ResultDataConnection.ResultRecordDataBroker("CatchbasinNodeResults").
                        GetValuesOverTime(cbID, scenarioID, "CatchbasinNodeResults_CapturedFlow");
            double[] totalInflowsOverTime = GetTotalInflowsOverTime(cbID, scenarioID, reader);

            double[] totalInflows = new double[totalInflowsOverTime.Length];
            for (int i = 0; i < totalInflows.Length; ++i)
            {
                double captued = capturedValuesOverTime[i];
                totalInflows[i] = (captued < 0.0) ? Math.Abs(captued) : totalInflowsOverTime[i];
            }

            return totalInflows;
        }

        /// <summary>
        /// Lazy accessor that builds the local inflow calculator from the connection's domain data
        /// set the first time it is needed.
        /// </summary>
        private CalculatedLocalInflowResult LocalInflowResult
        {
            get
            {
                if (m_LocalInflowResult == null)
                {
                    m_LocalInflowResult = new CalculatedLocalInflowResult(ResultDataConnection.DomainDataSet);
                }

                return m_LocalInflowResult;
            }
        }
    }
}
