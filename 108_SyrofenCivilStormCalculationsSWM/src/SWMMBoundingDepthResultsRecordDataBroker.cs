/*
 * Computes the depths at the in and out ends of nodes and links from SWMM results, either at one
 * time step or as a series. Each public method first splits elements into mapped nodes, mapped
 * non-gutter links and the remaining mapped links, which are gutters. Nodes use node results, and
 * their in-depth adds the headloss from the "BasicHeadlossResults" broker. Non-gutter links read
 * DepthIn and DepthOut from the SW2 reader. Gutters are routed by gutter type and then by the
 * scenario's routing method, and may pull the catch basin depth of their stop node from another
 * broker. The shared StopNodeField is pointed at the scenario's top alternative before each read,
 * so that assignment has to come first. Unknown fields, closed readers and unmatched elements give
 * NaN or a NaN series.
 */
using System;
using System.Data;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Each public method tests node mapping, then non-gutter link mapping, then any mapped link,
    /// so the order of those blocks decides the branch an element takes.
    /// </summary>
    public class SWMMBoundingDepthResultsRecordDataBroker : SwmmGutterLinkResultRecordDataBrokerBase
    {
        #region Constructors

        public SWMMBoundingDepthResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection)
            : base(resultDataConnection, "BoundingDepthResults")
        {}

        #endregion

        #region Public methods
        /// <summary>
        /// The result is a boxed double. Any combination of field, element kind, gutter type or
        /// routing method not handled below ends at the final NaN.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {

            var outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            var sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);

            if (outputReader.IsOpen())
            {
                if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
                {
                    double nodeDepth = 0;
                    nodeDepth = GetNodeDepthAtTime(elementID, scenarioID, timeStep, outputReader);

                    double headLoss;
                    switch (fieldTypeName)
                    {
                        // For a node, DepthIn is the node value plus the headloss at the same
                        // step, fetched by record name from the shared connection. For example,
                        // 1.2 plus a headloss of 0.3 gives 1.5. A NaN headloss leaves 1.2, so a
                        // missing headloss does not turn the result into NaN.
                        case "BoundingDepthResults_DepthIn":
                            IResultRecordDataBroker headlossDataBroker =
                                base.ResultDataConnection.ResultRecordDataBroker(
                                    "BasicHeadlossResults");
                            // The cast requires the headloss broker to return a boxed double; any
                            // other type throws InvalidCastException.
                            headLoss = (double)headlossDataBroker.GetValue(elementID, scenarioID, "BasicHeadlossResults_Headloss", timeStep);
                            if (double.IsNaN(headLoss))
                            {
                                return nodeDepth;
                            }
                            return nodeDepth + headLoss;
                        case "BoundingDepthResults_DepthOut":
                            // For a node, DepthOut is the node value with no headloss added.
                            return nodeDepth;
                        default:
                            return double.NaN;
                    }
                }
                // IsGutter tests the domain element type, so gutter links skip the SW2 branch and
                // fall to the next block.
                if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID) && !IsGutter(elementID))
                {
                    var linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
                    switch (fieldTypeName)
                    {
                        case "BoundingDepthResults_DepthIn":
                            return sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkIndex, SW2LinkResults.DepthIn);
                        case "BoundingDepthResults_DepthOut":
                            return sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkIndex, SW2LinkResults.DepthOut);
                        default:
                            return double.NaN;
                    }
                }
                // Only mapped links that are gutters reach this block. Sectional gutters are
                // answered from the gutter output reader, and every other gutter type goes by the
                // scenario's routing method.
                if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
                {
                    bool isSectionalGutter = GetGutterType(scenarioID, elementID) ==
                                             GutterLinkGutterType.Sectional;
                    if (isSectionalGutter)
                    {
                        return GetSectionalGutterValueAtTimeStep(elementID, timeStep, scenarioID, fieldTypeName);
                    }
                    // The switch has no default, so a routing method other than the three listed
                    // leaves the block and returns NaN.
                    var method = GetRoutingMethodForScenario(scenarioID);
                    switch (method)
                    {
                        case CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType:
                        case CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType:
                            return GetUniformGutterResultAtTimeStep(elementID, timeStep, scenarioID, fieldTypeName, outputReader);
                        case CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType:
                            return GetDynamicGutterResultsAtTimeStep(elementID, timeStep, scenarioID, fieldTypeName);
                    }
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Mirrors GetValue branch by branch but returns arrays. A closed reader returns the NaN
        /// series at once, before any mapping lookup.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var outputReader = SWMMResultDataConnection.OutputReader(scenarioID);
            var sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);

            if (!outputReader.IsOpen())
            {
                return NaNDoubleArray(scenarioID);
            }

            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                var nodeDepth = GetNodeDepthOverTimes(elementID, scenarioID, outputReader);

                switch (fieldTypeName)
                {
                    case "BoundingDepthResults_DepthIn":
                        IResultRecordDataBroker headlossDataBroker =
                            base.ResultDataConnection.ResultRecordDataBroker(
                                "BasicHeadlossResults");
                        // The cast requires the headloss broker to hand back a double[]; any other
                        // array type throws InvalidCastException.
                        double[] headLoss =
                            (double[])
                            headlossDataBroker.GetValuesOverTime(elementID, scenarioID,
                                                                 "BasicHeadlossResults_Headloss");
                        // The output length follows the headloss series, and the node series is
                        // read at the same index, so it must be at least as long. For example,
                        // depths [1.0, 1.4] with headloss [0.2, NaN] give [1.2, 1.4]. NaN entries
                        // are overwritten with 0.0 in the array the headloss broker returned.
                        var bottom = new double[headLoss.Length];
                        for (int depthIndex = 0; depthIndex < headLoss.Length; depthIndex++)
                        {
                            if (double.IsNaN(headLoss[depthIndex]))
                            {
                                headLoss[depthIndex] = 0.0;
                            }
                            bottom[depthIndex] = nodeDepth[depthIndex] + headLoss[depthIndex];
                        }
                        return bottom;
                    case "BoundingDepthResults_DepthOut":
                        return nodeDepth;
                    default:
                        return NaNDoubleArray(scenarioID);
                }
            }
            // This is the series counterpart of the non-gutter link branch in GetValue, reading
            // whole SW2 link series by link index.
            if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID) && !IsGutter(elementID))
            {
                var linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
                switch (fieldTypeName)
                {
                    case "BoundingDepthResults_DepthIn":
                        return GetLinkDepthInOverTimes(linkIndex, scenarioID, sw2Reader);
                    case "BoundingDepthResults_DepthOut":
                        return GetLinkDepthOutOverTimes(linkIndex, scenarioID, sw2Reader);
                    // The RENDATIA field names are accepted here on the series path only; GetValue has
                    // no matching cases and returns NaN for them.
                    case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
                        return GetLinkRENDATIAInOverTimes(linkIndex, scenarioID, sw2Reader);
                    case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
                        return GetLinkRENDATIAOutOverTimes(linkIndex, scenarioID, sw2Reader);
                    default:
                        return NaNDoubleArray(scenarioID);
                }
            }
            // This is the gutter branch for series, with the same sectional check and routing
            // method dispatch as GetValue. An unlisted routing method leaves the switch and gets
            // the NaN series.
            if (SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
            {
                bool isSectionalGutter = GetGutterType(scenarioID, elementID) ==
                                         GutterLinkGutterType.Sectional;
                if (isSectionalGutter)
                {
                    return GetSectionalValuesOverTime(elementID, scenarioID, fieldTypeName);
                }
                var method = GetRoutingMethodForScenario(scenarioID);
                switch (method)
                {
                    case CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType:
                    case CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType:
                        return GetUniformGutterResultOverTime(elementID, scenarioID, fieldTypeName, outputReader);
                    case CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType:
                        return GetDynamicGutterResultsOverTime(elementID, scenarioID, fieldTypeName);
                }
            }

            return NaNDoubleArray(scenarioID);
        }

        #endregion
        #region methods

        /// <summary>
        /// For dynamic wave routing, the gutter's in-depth is its own SW2 DepthIn. Its out-depth is
        /// taken from the stop node instead of the link.
        /// </summary>
        private double GetDynamicGutterResultsAtTimeStep(int elementID, int timeStep, int scenarioID, string fieldTypeName)
        {
            var linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            var sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            switch (fieldTypeName)
            {
                case "BoundingDepthResults_DepthIn":
                    return sw2Reader.DynamicResults.GetLinkValueAtTime(timeStep, linkIndex, SW2LinkResults.DepthIn);
                case "BoundingDepthResults_DepthOut":
                    return GetGutterStopDepth(elementID, timeStep, scenarioID);
                default:
                    return double.NaN;
            }
        }

        private double GetGutterStopDepth(int elementID, int timeStep, int scenarioID)
        {
            // StopNodeField is shared by every stop-node lookup in this class. Its alternative is
            // set to the scenario's top alternative before reading, otherwise the stop node would
            // come from whichever alternative was set last.
            StopNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
            var stopNodeID = (int) StopNodeField.GetValue(elementID);
            var elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(stopNodeID);
            // Only a manhole stop node has a catch basin gutter depth to report. Any other element
            // type gives NaN.
            if (elementType == DomainElementType.ManholeElementManager)
            {
                var dataBroker = this.ResultDataConnection.ResultRecordDataBroker("CatchBasinGutterResults");
                return (double)dataBroker.GetValue(stopNodeID, scenarioID, "CatchBasinGutterResults_Depth", timeStep);
            }

            return double.NaN;
        }

        /// <summary>
        /// For uniform flow and kinematic wave routing, the field name selects the start-end or
        /// stop-end helper, and unknown names give NaN.
        /// </summary>
        private double GetUniformGutterResultAtTimeStep(int elementID, int timeStep, int scenarioID, string fieldTypeName, SWMMResultReader reader)
        {
            switch (fieldTypeName)
            {
                case "BoundingDepthResults_DepthIn":
                    return  GetUniformStartDepth(elementID, scenarioID, timeStep, reader);
                case "BoundingDepthResults_DepthOut":
                    return GetUniformStopDepth(elementID, scenarioID, timeStep, reader);
                default:
                    return double.NaN;
            }
        }

        /// <summary>
        /// Sectional gutters are answered by a bounding gutter section broker built on the
        /// scenario's gutter output reader. An element without valid gutter results there gives
        /// NaN.
        /// </summary>
        private object GetSectionalGutterValueAtTimeStep(int elementID, int timeStep, int scenarioID, string fieldTypeName)
        {
            var gutterLinkDetailsOutputReader = this.SWMMResultDataConnection.GutterOutputReader(scenarioID);
            var boundingDepthsBroker = BoundingGutterSectionResultsDataBroker.GetBoundingDepthDataBroker(gutterLinkDetailsOutputReader);
            if (boundingDepthsBroker.HasValidGutterResults(elementID))
            {
                return boundingDepthsBroker.GetValue(fieldTypeName, elementID, timeStep);
            }
            return double.NaN;
        }

        private double GetUniformStartDepth(int elementID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            float flow, depthOn, velocity, headloss, volume, capacity;
            float[] quality;

            var linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            reader.DynamicResults.LinkResult.GetValues(linkIndex, timeStep, out flow, out depthOn, out velocity, out headloss, out capacity, out volume, out quality);
            return flow;
        }

        private double GetUniformStopDepth(int elementID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            StopNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
            var stopNodeID = (int)StopNodeField.GetValue(elementID);
            if (SWMMResultDataConnection.IsMappedLink(stopNodeID, scenarioID))
            {
                return (double)ResultDataConnection.ResultRecordDataBroker("CatchBasinGutterResults").GetValue(stopNodeID, scenarioID, "CatchBasinGutterResults_Depth", timeStep);
            }
            return GetUniformStartDepth(elementID, scenarioID, timeStep, reader);
        }

        /// <summary>
        /// A node that is not mapped directly but has an element code is looked up again under that
        /// code. For example, unmapped ID 40 with code 55 recurses as element 55. Without a code
        /// the result is NaN.
        /// </summary>
        private double GetNodeDepthAtTime(int elementID, int scenarioID, int timeStep, SWMMResultReader reader)
        {
            var nodeIndex = -1;
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
            }
            else
            {
                if (SWMMResultDataConnection.HasElementCode(elementID, scenarioID))
                {
                    var code = SWMMResultDataConnection.ElementCode(elementID, scenarioID);
                    return GetNodeDepthAtTime(code, scenarioID, timeStep, reader);
                }
                return double.NaN;
            }
            float flooding, head, invertElevation, latFlow, lossToSystem, storage;
            float[] qualityOut;
            // All node variables for the step are filled by position in one call, with
            // lossToSystem passed before latFlow as GetValues expects.
            reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStep, out flooding, out head, out invertElevation, out lossToSystem, out latFlow, out storage, out qualityOut);
            return flooding;
        }

        private void GetStartStopOffset(int linkIndex, SWMMResultReader reader, int scenarioID, out double startOffset, out double stopOffset)
        {
             var prologData = ((LinkPrologInputData)(reader.LinkPrologInputDataSection.PrologInputDataAt(linkIndex)));
             startOffset = prologData.Inlet;
             stopOffset = prologData.Outlet;
        }
        
        private double GetStartDepth(int elementID, int scenarioID, int timeStep, SWMMResultReader reader, double startOffset)
        {
            StartNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
            var startNodeID = (int)StartNodeField.GetValue(elementID);
            return GetNodeDepthAtTime(startNodeID, scenarioID, timeStep, reader);
            
        }

        private double[] GetStartDepthsOverTime(int elementID, int scenarioID, SWMMResultReader reader, double startOffset)
        {
            StartNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
            var startNodeID = (int)StartNodeField.GetValue(elementID);
            var nodeDepths = new double[] { };
            nodeDepths = GetNodeDepthOverTimes(startNodeID, scenarioID, reader);

            if (startOffset > 0)
            {
                var result = new double[nodeDepths.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = nodeDepths[i] - startOffset;
                }
                return result;
            }
            return nodeDepths;

        }

        private double GetStopDepth(int elementID, int scenarioID, int timeStep, SWMMResultReader reader, double stopOffset)
        {
            StopNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
            var stopNodeID = (int)StopNodeField.GetValue(elementID);
            return GetNodeDepthAtTime(stopNodeID, scenarioID, timeStep, reader);
        }

        private double[] GetStopDepthsOverTime(int elementID, int scenarioID, SWMMResultReader reader, double stopOffset)
        {
            StopNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
            var stopNodeID = (int)StopNodeField.GetValue(elementID);
            var nodeDepths = new double[] { };
            nodeDepths = GetNodeDepthOverTimes(stopNodeID, scenarioID, reader);

            if (stopOffset > 0)
            {
                var result = new double[nodeDepths.Length];
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] = nodeDepths[i] - stopOffset;
                }
                return result;
            }
            return nodeDepths;
        }

        /// <summary>
        /// This is the series form of the dynamic wave gutter case: DepthIn comes from the SW2 link
        /// series, and DepthOut comes from the stop node's catch basin series.
        /// </summary>
        private double[] GetDynamicGutterResultsOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            var sw2Reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
            switch (fieldTypeName)
            {
                case "BoundingDepthResults_DepthIn":
                    return FloatArrayToDoubleArray(sw2Reader.DynamicResults.GetLinkValuesOverTime(linkIndex,
                                                                                                  SW2LinkResults.DepthIn));
                case "BoundingDepthResults_DepthOut":
                    return GetGutterStopDepthsOverTime(elementID, scenarioID);
                default:
                    return NaNDoubleArray(scenarioID);
            }
        }

        private double[] GetGutterStopDepthsOverTime(int elementID, int scenarioID)
        {
            // The alternative must be set before GetValue for the same reason as in
            // GetGutterStopDepth.
            StopNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
            var stopNodeID = (int)StopNodeField.GetValue(elementID);
            var elementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(stopNodeID);
            if (elementType == DomainElementType.ManholeElementManager)
            {
                var dataBroker = this.ResultDataConnection.ResultRecordDataBroker("CatchBasinGutterResults");
                // The cast requires the catch basin broker to return a double[] for its depth
                // series.
                return (double[])dataBroker.GetValuesOverTime(stopNodeID, scenarioID, "CatchBasinGutterResults_Depth");
            }

            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// The field name selects the start or stop series helper, and unknown names get the NaN
        /// series.
        /// </summary>
        private double[] GetUniformGutterResultOverTime(int elementID, int scenarioID, string fieldTypeName, SWMMResultReader reader)
        {
            switch (fieldTypeName)
            {
                case "BoundingDepthResults_DepthIn":
                    return GetUniformStartDepthsOverTime(elementID, scenarioID, reader);
                case "BoundingDepthResults_DepthOut":
                    return GetUniformStopDepthsOverTime(elementID, scenarioID, reader);
                default:
                    return NaNDoubleArray(scenarioID);
            }
        }

        private Array GetSectionalValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var gutterLinkDetailsOutputReader = this.SWMMResultDataConnection.GutterOutputReader(scenarioID);
            var boundingDepthsBroker = BoundingGutterSectionResultsDataBroker.GetBoundingDepthDataBroker(gutterLinkDetailsOutputReader);
            if (boundingDepthsBroker.HasValidGutterResults(elementID))
            {
                // The section broker receives no scenario ID, so the lambda captures scenarioID
                // and lets the broker produce the scenario's NaN series as its fallback.
                return boundingDepthsBroker.GetValuesOverTime(fieldTypeName, elementID, () => NaNDoubleArray(scenarioID));
            }
            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Reads the link's depth series by link index and widens it to doubles.
        /// </summary>
        private double[] GetUniformStartDepthsOverTime(int elementID, int scenarioID, SWMMResultReader reader)
        {
            
            var linkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
            return FloatArrayToDoubleArray(reader.DynamicResults.LinkResult.GetDepthOverTime(linkIndex));
        }

        private double[] GetUniformStopDepthsOverTime(int elementID, int scenarioID, SWMMResultReader reader)
        {
            StopNodeField.ActiveAlternativeID = GetTopAltID(scenarioID);
            var stopNodeID = (int)StopNodeField.GetValue(elementID);
            if (SWMMResultDataConnection.IsMappedLink(stopNodeID, scenarioID))
            {
                return (double[])ResultDataConnection.ResultRecordDataBroker("CatchBasinGutterResults").GetValuesOverTime(stopNodeID, scenarioID, "CatchBasinGutterResults_Depth");
            }
            return GetUniformStartDepthsOverTime(elementID, scenarioID, reader);
        }

        /// <summary>
        /// This is the series form of GetNodeDepthAtTime, with the same element-code fallback; an
        /// element with neither a node mapping nor a code gets the NaN series.
        /// </summary>
        private double[] GetNodeDepthOverTimes(int elementID, int scenarioID, SWMMResultReader reader)
        {
            var nodeIndex = -1;
            if (SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
            }
            else
            {
                if (SWMMResultDataConnection.HasElementCode(elementID, scenarioID))
                {
                    var code = SWMMResultDataConnection.ElementCode(elementID, scenarioID);
                    return GetNodeDepthOverTimes(code, scenarioID, reader);
                }
                return NaNDoubleArray(scenarioID);
                        
            }
            return ArrayLibrary.ToDoubleArray(reader.DynamicResults.NodeResult.GetDepthOverTime(nodeIndex));
        }

        /// <summary>
        /// Each of these four helpers reads one SW2 link series by link index and widens it to
        /// doubles. They differ only in the SW2LinkResults member requested.
        /// </summary>
        private double[] GetLinkDepthInOverTimes(int linkIndex, int scenarioID, ISW2ResultReader sw2reader)
        {
            return FloatArrayToDoubleArray(sw2reader.DynamicResults.GetLinkValuesOverTime(linkIndex, SW2LinkResults.DepthIn));
        }

        private double[] GetLinkDepthOutOverTimes(int linkIndex, int scenarioID, ISW2ResultReader sw2reader)
        {
            return FloatArrayToDoubleArray(sw2reader.DynamicResults.GetLinkValuesOverTime(linkIndex, SW2LinkResults.DepthOut));
        }

        private double[] GetLinkRENDATIAInOverTimes(int linkIndex, int scenarioID, ISW2ResultReader sw2reader)
        {
            return FloatArrayToDoubleArray(sw2reader.DynamicResults.GetLinkValuesOverTime(linkIndex, SW2LinkResults.RENDATIAIn));
        }

        private double[] GetLinkRENDATIAOutOverTimes(int linkIndex, int scenarioID, ISW2ResultReader sw2reader)
        {
            return FloatArrayToDoubleArray(sw2reader.DynamicResults.GetLinkValuesOverTime(linkIndex, SW2LinkResults.RENDATIAOut));
        }

        /// <summary>
        /// Compares the element's domain type ID with the gutter link type, and that decides
        /// whether a mapped link takes the SW2 branch or the gutter branch.
        /// </summary>
        private bool IsGutter(int elementID)
        {
            return ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager;
        }
        #endregion
    }
}
