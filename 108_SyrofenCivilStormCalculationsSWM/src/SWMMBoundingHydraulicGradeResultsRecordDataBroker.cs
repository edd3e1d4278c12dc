/*
 * Returns the hydraulic grade on the inflow and outflow side of an element for one scenario,
 * either at a single time step or as a whole series. Nodes read their head from the SWMM node
 * results. The "In" field adds the headloss from the "BasicHeadlossResults" broker, and "Out"
 * returns the head alone. Links read the SW2 link values "RENDATIAIn" and "RENDATIAOut", unless
 * the end node on that side is a pump; then the pump broker's upstream or downstream head is used,
 * picked by the sign of the link's element code. In the single-step path, a tailwater headwall
 * reports its upstream pond's value through a recursive call. Anything unresolved gives NaN or a
 * NaN series.
 */
using System;
using System.Linq;
using HeadwallNetworkBoundaryType = Syrofen.Garvivik.Tools.SwmmInputBuilder.HeadwallNetworkBoundaryType;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Support.Support;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class SWMMBoundingHydraulicGradeResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// Resolves the start and stop node IDs of a link for a scenario; both the single-step and
        /// the series link paths use it to decide whether a pump bounds that end.
        /// </summary>
        private BoundedResultsHelper _BoundedResultHelper;

        /// <summary>
        /// The record name "BoundingHydraulicGradeResults" goes to the base class, and every field
        /// name this broker matches starts with that prefix.
        /// </summary>
        public SWMMBoundingHydraulicGradeResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection, BoundedResultsHelper boundedResultsHelper)
            : base(resultDataConnection, "BoundingHydraulicGradeResults")
        {
            _BoundedResultHelper = boundedResultsHelper;
        }

        /// <summary>
        /// The element is routed by domain type and by how it is mapped in the SWMM output. The
        /// field name then picks inflow or outflow, and any other field name yields NaN.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);
            Syrofen.Calculations.SWMMResultReader.SW2Results.SW2ResultReader sw2Reader =SWMMResultDataConnection.SWOutputReader(scenarioID);
            // This guard runs before any index lookup, so a closed reader or an element without
            // hydraulic results returns NaN and never touches the output arrays.
            if (!reader.IsOpen() || !SWMMResultDataConnection.HasHydraulicResults(elementID, scenarioID))
                return double.NaN;

            // Headwalls are tested before the generic node branch because a headwall can also be a
            // mapped node; its boundary type decides whether its own head or the pond's value is
            // reported.
            DomainElementType DomainType = (DomainElementType)(ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID));

            if (DomainType == DomainElementType.Headwall)
            {
                IDomainElementManager manager = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);

                // The boundary type comes from a derived result field on the headwall manager, not
                // from input data, and is cast straight to the enum.
                Syrofen.Support.Support.IField headwallNetworkBoundaryTypeField = manager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                HeadwallNetworkBoundaryType headwallBoundaryType = (HeadwallNetworkBoundaryType)headwallNetworkBoundaryTypeField.GetValue(elementID);

                // A tailwater headwall hands off to its pond. With upstream pond 57 the call
                // becomes GetValue(57, scenarioID, fieldTypeName, timeStep), and the pond's own
                // route answers. With no usable pond ID the code skips the mapped-node branch and
                // ends at the final NaN.
                if((headwallBoundaryType!=HeadwallNetworkBoundaryType.DownstreamExtern)&&
                    (headwallBoundaryType==HeadwallNetworkBoundaryType.DownstreamTailWater))
                {
                    // Get Upstream Pond ID from the head wall domain
                    Syrofen.Support.Support.IField upstreamPondIDField = manager.DomainElementField("Physical_UpstreamPondID", "Physical");
                    // Zero stands for "no pond". It stays zero when the field returns null or a
                    // boxed value that is not an int, so the recursive call is not made.
                    int upstreamPondID = 0;
                    object retVal = upstreamPondIDField.GetValue(elementID);
                    if (retVal != null && retVal is int)
                        upstreamPondID = (int)retVal;

                    // Get RENDATIA from the pond associated with the head wall
                    if (upstreamPondID > 0)
                        return GetValue(upstreamPondID, scenarioID, fieldTypeName, timeStep);
                }
                else if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
                {
                    // Converts the domain element ID into the node's position in the SWMM output,
                    // which the result readers are indexed by.
                    int index = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                    // The head at this step is read before the field name is checked, because both
                    // the In and the Out results are built from it.
                    double rendatia = GetNodeRendatia(index, timeStep, reader);
                    // Inflow grade = head + headloss. For example, head 102.4 and headloss 0.3
                    // give 102.7. A NaN headloss returns the head unchanged rather than
                    // propagating NaN.
                    if (fieldTypeName == "BoundingHydraulicGradeResults_HydraulicGradeLineIn")
                    {
                        IResultRecordDataBroker basicHeadlossBroker = ResultDataConnection.ResultRecordDataBroker("BasicHeadlossResults");
                        // The unboxing cast requires the headloss broker to return a boxed double;
                        // any other type throws InvalidCastException.
                        double headloss = (double)basicHeadlossBroker.GetValue(elementID, scenarioID, "BasicHeadlossResults_Headloss", timeStep);
                        if (double.IsNaN(headloss))
                            return rendatia;
                        return rendatia + headloss;
                    }
                    else if (fieldTypeName == "BoundingHydraulicGradeResults_HydraulicGradeLineOut")
                        return rendatia;                  
                }
            }
            else if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                // This is the same head-plus-headloss rule as the headwall branch, applied to
                // every other mapped node.
                int index = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                double rendatia = GetNodeRendatia(index, timeStep, reader);
                if (fieldTypeName == "BoundingHydraulicGradeResults_HydraulicGradeLineIn")
                {
                    IResultRecordDataBroker basicHeadlossBroker = ResultDataConnection.ResultRecordDataBroker("BasicHeadlossResults");
                    double headloss = (double)basicHeadlossBroker.GetValue(elementID, scenarioID, "BasicHeadlossResults_Headloss", timeStep);
                    if (double.IsNaN(headloss))
                        return rendatia;
                    return rendatia + headloss;
                }
                else if (fieldTypeName == "BoundingHydraulicGradeResults_HydraulicGradeLineOut")
                    return rendatia;                            
            }
            else if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                // For links, the inflow grade comes from the start end and the outflow grade from
                // the stop end.
                if (fieldTypeName == "BoundingHydraulicGradeResults_HydraulicGradeLineIn")
                    return GetStartRendatia(elementID, scenarioID, timeStep, sw2Reader);
                else if (fieldTypeName == "BoundingHydraulicGradeResults_HydraulicGradeLineOut")
                    return GetStopRendatia(elementID, scenarioID, timeStep, sw2Reader);                
            }
            // Reached for unknown field names, elements mapped as neither node nor link, and
            // tailwater headwalls without an upstream pond.
            return double.NaN;
        }

        /// <summary>
        /// A segmented conduit is detected by a mapping that exists under the negated link ID.
        /// </summary>
        private bool IsConduitSegmented(int linkID, int scenarioID)
        {
            return SWMMResultDataConnection.IsMappedLink(-linkID, scenarioID);
        }

        /// <summary>
        /// Reads the SW2 inflow-side value of the link, unless the start node is a pump element, in
        /// which case pump heads are used instead.
        /// </summary>
        private double GetStartRendatia(int linkID, int scenarioID, int timeStep, ISW2ResultReader sw2Reader)
        {
            int startNode = _BoundedResultHelper.GetStartNodeID(linkID, scenarioID);
            DomainElementType domainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(startNode);
            if (domainType != DomainElementType.PumpElementManager)
            {
                int linkindex;
                // If link 12 has a mapping under -12, the index of -12 is used; otherwise the
                // index of 12 is used.
                int id = IsConduitSegmented(linkID, scenarioID) ? -linkID : linkID;
                linkindex = SWMMResultDataConnection.LinkIndex(id, scenarioID);
                // This is the time-step value of the SW2 link result at the link's inflow side.
                return sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkindex, SW2LinkResults.RENDATIAIn);                
            }
            else
            {
                return GetBoundingPumpData(startNode, linkID, scenarioID, timeStep);
            }
        }

        /// <summary>
        /// The element code's sign chooses the pump head: a negative code reads
        /// "PumpResults_DownstreamHead", and zero or a positive code reads
        /// "PumpResults_UpstreamHead". For example, code -3 returns the downstream head at the
        /// step.
        /// </summary>
        private double GetBoundingPumpData(int pumpID, int linkID, int scenarioID, int timeStep)
        {
            if (SWMMResultDataConnection.HasElementCode(linkID, scenarioID))
            {
                int elementCode = SWMMResultDataConnection.ElementCode(linkID, scenarioID);
                if (elementCode < 0)
                    return (double)ResultDataConnection.ResultRecordDataBroker("PumpResults").GetValue(pumpID, scenarioID, "PumpResults_DownstreamHead", timeStep);
                else
                    return (double)ResultDataConnection.ResultRecordDataBroker("PumpResults").GetValue(pumpID, scenarioID, "PumpResults_UpstreamHead", timeStep);
            }
            // A link without an element code has no way to pick a pump side, so NaN is returned.
            return double.NaN;
        }

        /// <summary>
        /// Mirrors GetStartRendatia for the stop end: it reads "RENDATIAOut" for the link, or the
        /// pump heads when the stop node is a pump element.
        /// </summary>
        private double GetStopRendatia(int linkID, int scenarioID, int timeStep, ISW2ResultReader sw2Reader)
        {
            int stopNode = _BoundedResultHelper.GetStopNodeID(linkID, scenarioID);
            DomainElementType domainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(stopNode);
            if (domainType != DomainElementType.PumpElementManager)
            {
                int linkindex = SWMMResultDataConnection.LinkIndex(linkID, scenarioID);
                return sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkindex, SW2LinkResults.RENDATIAOut);                
            }
            else
            {
                return GetBoundingPumpData(stopNode, linkID, scenarioID, timeStep);
            }
        }

        private double GetBoundedNodeRendatia(int nodeIndex, int timeStep, double offset, SWMMResultReader reader)
        {
            double nodeRendatia = GetNodeRendatia(nodeIndex, timeStep, reader);

            NodePrologInputData nodedata = ((NodePrologInputData)reader.NodePrologInputDataSection.PrologInputDataAt(nodeIndex));
            double linkInvert = nodedata.Invert;

            double limitedLinkRendatia = linkInvert + offset;

            return ComputeBoundingNodeRendatia(limitedLinkRendatia, nodeRendatia);
        }

        private double ComputeBoundingNodeRendatia(double linkInvert, double nodeRendatia)
        {
            if (nodeRendatia < linkInvert)
            {
                return linkInvert;
            }

            return nodeRendatia;
        }

        /// <summary>
        /// Reads every node value at the step through out parameters and returns only the head,
        /// widened from float to double.
        /// </summary>
        public double GetNodeRendatia(int nodeIndex, int timeStep, SWMMResultReader reader)
        {
            float depth, head, indepth, inflow, loss, overflow;
            float[] pollutants;
            reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStep, out depth, out head, out indepth,
                out inflow, out loss, out overflow, out pollutants);
            return head;
        }

        /// <summary>
        /// The series counterpart of GetValue. It has no headwall branch, so a headwall that is a
        /// mapped node follows the plain node path.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);
            Syrofen.Calculations.SWMMResultReader.SW2Results.SW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            if (!reader.IsOpen() || !SWMMResultDataConnection.HasHydraulicResults(elementID, scenarioID))
                return NaNDoubleArray(scenarioID);

            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                int index = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
                double[] rendatia = FloatArrayToDoubleArray(GetNodeHglsOverTime(index, reader));
                if (fieldTypeName == "BoundingHydraulicGradeResults_HydraulicGradeLineIn")
                {
                    IResultRecordDataBroker basicHeadlossBroker = ResultDataConnection.ResultRecordDataBroker("BasicHeadlossResults");
                    // The cast requires the headloss broker's series to be a double[].
                    double[] headLoss = (double[])basicHeadlossBroker.GetValuesOverTime(elementID, scenarioID, "BasicHeadlossResults_Headloss");

                    // The loop runs over the headloss length, so the headloss series must be no
                    // longer than the head series, or indexing rendatia throws.
                    double[] rendatiaIn = new double[headLoss.Length];
                    for (int i = 0; i < headLoss.Length; i++)
                    {
                        // A NaN headloss is set to 0 in the array, so that step reports the head
                        // alone, matching the single-step rule.
                        if (double.IsNaN(headLoss[i]))
                            headLoss[i] = 0;
                        // For example, heads [100.0, 100.5] and headlosses [0.2, NaN] give [100.2,
                        // 100.5].
                        rendatiaIn[i] = rendatia[i] + headLoss[i];
                    }               

                    return rendatiaIn;
                }
                else if (fieldTypeName == "BoundingHydraulicGradeResults_HydraulicGradeLineOut")
                {
                    // Re-reads the heads instead of reusing rendatia, so the array is not shared with
                    // the In path.
                    return (FloatArrayToDoubleArray(GetNodeHglsOverTime(index, reader)));
                }              
            }
            else if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                // Links take the start-end series for inflow and the stop-end series for outflow,
                // just like the single-step path.
                if (fieldTypeName == "BoundingHydraulicGradeResults_HydraulicGradeLineIn")
                    return GetStartHglsOverTime(elementID, scenarioID, sw2reader);
                else if (fieldTypeName == "BoundingHydraulicGradeResults_HydraulicGradeLineOut")
                    return GetStopHglsOverTime(elementID, scenarioID, sw2reader);
            }

            // Reached for unknown field names and for elements mapped as neither node nor link.
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Returns the node's head for every reported step as floats; callers convert them to
        /// double.
        /// </summary>
        private float[] GetNodeHglsOverTime(int nodeIndex, SWMMResultReader reader)
        {
            return (reader.DynamicResults.NodeResult.GetHeadOverTime(nodeIndex));
        }

        /// <summary>
        /// This is the series form of GetStartRendatia, with the same segmented-conduit lookup and
        /// the same pump check on the start node.
        /// </summary>
        private double[] GetStartHglsOverTime(int linkID, int scenarioID, ISW2ResultReader sw2reader)
        {
            int startNode = _BoundedResultHelper.GetStartNodeID(linkID, scenarioID);
            DomainElementType domainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(startNode);
            if (domainType != DomainElementType.PumpElementManager)
            {
                int linkindex;
                int id = IsConduitSegmented(linkID, scenarioID) ? -linkID : linkID;
                linkindex = SWMMResultDataConnection.LinkIndex(id, scenarioID);

                return FloatArrayToDoubleArray(sw2reader.DynamicResults.GetLinkValuesOverTime(linkindex, SW2LinkResults.RENDATIAIn));
            }
            else
            {
                return GetBoundingPumpDataOverTime(startNode, linkID, scenarioID);                
            }
        }

        /// <summary>
        /// The element-code sign picks downstream or upstream pump head, as in GetBoundingPumpData.
        /// A link without an element code gets a NaN series.
        /// </summary>
        private double[] GetBoundingPumpDataOverTime(int pumpID, int linkID, int scenarioID)
        {
            if (SWMMResultDataConnection.HasElementCode(linkID, scenarioID))
            {
                int elementCode = SWMMResultDataConnection.ElementCode(linkID, scenarioID);
                if (elementCode < 0)
                    return (double[])ResultDataConnection.ResultRecordDataBroker("PumpResults").GetValuesOverTime(pumpID, scenarioID, "PumpResults_DownstreamHead");
                else
                    return (double[])ResultDataConnection.ResultRecordDataBroker("PumpResults").GetValuesOverTime(pumpID, scenarioID, "PumpResults_UpstreamHead");
            }
            return NaNDoubleArray(scenarioID);           
        }

        /// <summary>
        /// This is the series form of GetStopRendatia; it looks up the link index under linkID and
        /// reads the outflow-side SW2 values.
        /// </summary>
        private double[] GetStopHglsOverTime(int linkID, int scenarioID, ISW2ResultReader sw2reader)
        {
            int stopNode = _BoundedResultHelper.GetStopNodeID(linkID, scenarioID);
            DomainElementType domainType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(stopNode);
            if (domainType != DomainElementType.PumpElementManager)
            {
                int linkindex;
                linkindex = SWMMResultDataConnection.LinkIndex(linkID, scenarioID);
                return FloatArrayToDoubleArray(sw2reader.DynamicResults.GetLinkValuesOverTime(linkindex, SW2LinkResults.RENDATIAOut));
            }
            else
            {
                return GetBoundingPumpDataOverTime(stopNode, linkID, scenarioID);
            }
        }

        /// <summary>
        /// The per-step version of GetBoundedNodeRendatia; the invert and offset floor is computed once
        /// for the whole series.
        /// </summary>
        private double[] GetBoundedNodeHglsOverTime(int nodeIndex, double offset, SWMMResultReader reader)
        {
            float[] rendatia = GetNodeHglsOverTime(nodeIndex, reader);

            NodePrologInputData nodedata = ((NodePrologInputData)reader.NodePrologInputDataSection.PrologInputDataAt(nodeIndex));
            double linkInvert = nodedata.Invert;

            double limitedLinkRendatia = linkInvert + offset;

            double[] modhgl = new double[rendatia.Length];
            for (int i = 0; i < rendatia.Length; i++)
            {
                modhgl[i] = ComputeBoundingNodeRendatia(limitedLinkRendatia, rendatia[i]);
            }
            return modhgl;
        }

        #region PumpData Class
        private class PumpData
        {
            public PumpData()
            {
                HasPump = false;
            }

            public PumpData(bool isupstream, bool hasSurrogate, int surrogateNodeIndex)
            {
                HasPump = true;
                IsUpstream = isupstream;
                HasSurrogateNode = hasSurrogate;
                SurrogateNodeIndex = surrogateNodeIndex;
            }

            public bool HasPump { get; set; }
            public bool IsUpstream { get; set; }
            public bool HasSurrogateNode { get; set; }
            public int SurrogateNodeIndex { get; set; }
        }
        #endregion
    }
}
