/*
 * Computes headloss for an element. For a mapped node, the headloss value is read straight from
 * the SW2 output. For a mapped link, it is the inflow-end hydraulic grade minus the outflow-end
 * grade, set to zero when the link's flow is exactly zero. The single-step path gets both grades
 * from the sibling "BoundingHydraulicGradeResults" broker. The series path reads the RENDATIAIn
 * and RENDATIAOut series directly from the SW2 reader. The node test comes first, so an ID mapped
 * as both a node and a link is treated as a node. A closed reader or an unmapped element yields
 * NaN.
 */
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    internal class SwmmBasicHeadlossResultsRecordDataBroker: SWMMResultRecordDataBrokerBase
    {
        public SwmmBasicHeadlossResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection) :
            base(resultDataConnection, "BasicHeadlossResults") { }

        #region ResultRecordDataBrokerBase Members

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SW2ResultReader sw2Reader =
                SWMMResultDataConnection.SWOutputReader(scenarioID);

            // Only the SW2 reader's open state is checked, although link flow is read later from
            // the general output reader.
            if (!sw2Reader.IsOpen())
                return double.NaN;
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                return (double)sw2Reader.DynamicResults.GetNodeValueAtTime(timeStep, nodeIndex, SW2NodeResults.HeadLoss);
            }
            if (!SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
                return double.NaN;
            int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            SWMMResultReader swmmReader = SWMMResultDataConnection.OutputReader(scenarioID);
            float flowForLinkAtTime = GetFlowForLinkAtTime(linkIndex, timeStep, swmmReader);
            // The comparison is exact, so any nonzero flow, however small, goes on to the grade
            // difference.
            if (flowForLinkAtTime == 0f)
                return 0.0;

            // The sibling broker is fetched from the shared connection on every call and must be
            // registered under this name.
            IResultRecordDataBroker sibling = ResultDataConnection.ResultRecordDataBroker("BoundingHydraulicGradeResults");

            double hGLin = (double)sibling.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineIn",
                                                    timeStep);
            double hGLout = (double)sibling.GetValue(elementID, scenarioID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut",
                                                     timeStep);
            if (double.IsNaN(hGLin) || double.IsNaN(hGLout))
                return double.NaN;

            // For example, a grade of 105.2 in and 104.7 out gives a headloss of 0.5.
            return hGLin - hGLout;
        }

        /// <summary>
        /// Reads all link values at the time step and keeps only the second out value as the flow.
        /// </summary>
        private float GetFlowForLinkAtTime(int linkIndex, int timeIndex, SWMMResultReader reader)
        {
            float em1;
            float flow;
            float em2;
            float em3;
            float em4;
            float em5;
            float[] floatArray;
            reader.DynamicResults.LinkResult.GetValues(linkIndex,
                                                             timeIndex, out em1, out flow, out em2,
                                                             out em3, out em4, out em5, out floatArray);
            return flow;
        }

        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SW2ResultReader sw2Reader =
                SWMMResultDataConnection.SWOutputReader(scenarioID);

            if (!sw2Reader.IsOpen())
                return NaNDoubleArray(scenarioID);
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                // The node series is copied into a new double array of the same length before it
                // is returned.
                double[] times = GetNodeHeadlossOverTimes(nodeIndex, sw2Reader);
                int numTimes = times.Length;
                double[] doubles = new double[numTimes];
                for (int i = 0; i < numTimes; i++)
                {
                    doubles[i] = times[i];
                }
                return doubles;
            }

            
            if (!SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
                return NaNDoubleArray(scenarioID);
            SWMMResultReader swmmReader = SWMMResultDataConnection.OutputReader(scenarioID);
            int linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            float[] flows = GetLinkFlowsOverTime(linkIndex, swmmReader);
            double[] hGLsIn = GetLinkRENDATIAInOverTimes(linkIndex, sw2Reader);
            double[] hGLsOut = GetLinkRENDATIAOutOverTimes(linkIndex, sw2Reader);

            // The length comes from the inflow grade series, and the flow and outflow series are
            // read with the same index.
            int numTimeSteps = hGLsIn.Length;
            double[] retVals = new double[numTimeSteps];
            for (int i = 0; i < numTimeSteps; i++)
            {
                // A zero flow gives 0.0. NaN grades are not tested here, but subtracting a NaN
                // already yields NaN.
                if (flows[i] == 0.0)
                    retVals[i] = 0.0;
                else
                    retVals[i] = hGLsIn[i] - hGLsOut[i];
            }
            return retVals;


        }

        private float[] GetLinkFlowsOverTime(int linkIndex, SWMMResultReader reader)
        {
            return reader.DynamicResults.LinkResult.GetFlowOverTime(linkIndex);
        }

        /// <summary>
        /// Reads the link's RENDATIAIn series from the SW2 reader and widens it through the base
        /// helper.
        /// </summary>
        private double[] GetLinkRENDATIAInOverTimes(int linkIndex, ISW2ResultReader sw2reader)
        {
            return FloatArrayToDoubleArray(
                sw2reader.DynamicResults.GetLinkValuesOverTime(linkIndex, SW2LinkResults.RENDATIAIn));
        }

        private double[] GetLinkRENDATIAOutOverTimes(int linkIndex, ISW2ResultReader sw2reader)
        {
            return FloatArrayToDoubleArray(
                sw2reader.DynamicResults.GetLinkValuesOverTime(linkIndex, SW2LinkResults.RENDATIAOut));
        }

        /// <summary>
        /// Reads the node's HeadLoss series from the SW2 reader and widens it to double.
        /// </summary>
        private double[] GetNodeHeadlossOverTimes(int nodeIndex, ISW2ResultReader sw2reader)
        {
            return FloatArrayToDoubleArray(sw2reader.DynamicResults.GetNodeValuesOverTime(nodeIndex, SW2NodeResults.HeadLoss));
        }
        #endregion
    }
}
