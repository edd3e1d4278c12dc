/*
 * Builds the cross-section entries for branch nodes in the dynamic engine input by overriding the
 * first-node, middle-node and last-section steps of CrossSectionInputCreatorBase. Every method
 * runs in two modes chosen by onlyWriteType. When it is true, they return the type IDs produced by
 * the writer calls. When it is false, they write the section data itself. A conduit gets its own
 * section, placed at the conduit invert at the node. A channel takes its section from a
 * headwall-type node that has a cross section, and a localised error is thrown when no such node
 * is found. A node counts as a headwall if it is DomainElementType.Headwall, which always has a
 * cross section, or element type 800, whose Physical_HeadwallHasCrossSection field decides.
 */
using System;
using System.IO;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
    public class CrossSectionInputCreator : CrossSectionInputCreatorBase
    {
        /// <summary>
        /// Same numeric headwall type as in ConduitControlStructureData. It is compared with the
        /// integer value of a node's domain type and used to fetch that manager's
        /// Physical_HeadwallHasCrossSection field.
        /// </summary>
        private const int HeadwallElementType = 800;

        #region Constructors

        public CrossSectionInputCreator(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId, StreamWriter sw, IHFLDNetworkParser networkParser, License license)
            : base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
        { }
        #endregion

        #region Public methods

        /// <summary>
        /// Handles the first node of a looped branch. A conduit writes its type, or its section at
        /// the conduit invert at node 0. A channel needs a headwall with a cross section at the
        /// start node or, failing that, at the stop node. Returns 0 whenever no type ID is returned
        /// early, including in data mode and for other link types.
        /// </summary>
        public override int WriteFirstNodeSectionTypeOrDataInLoop(IHBranch br, bool onlyWriteType)
        {
            int nodeId = br.GetNodeID(0);
            int linkId = br.GetEdgeID(0);

            switch (InputData.GetDomainElementType(linkId))
            {
                case DomainElementType.ConduitElementManager:
                    if (onlyWriteType)
                        return WriteConduitCrossSectionType(linkId);

                    double invert = InputData.GetConduitInvertAtNode(linkId, nodeId);
                    WriteConduitCrossSectionData(linkId, invert);

                    break;
                case DomainElementType.ChannelElementManager:
                    // Node 1 is the far end of the first edge. It is used when the start node does
                    // not supply the channel's cross section.
                    int stopNodeId = br.GetNodeID(1);
                    int startNodeTypeNum = (int)InputData.GetDomainElementType(nodeId);
                    int stopNodeTypeNum = (int)InputData.GetDomainElementType(stopNodeId);

                    bool hasStartCrossSection = false;
                    bool hasStopCrossSection = false;
                    // hasXSection starts true so that a start node which is not a headwall falls
                    // through to the stop-node check. It is cleared only after start-node data has
                    // been written.
                    bool hasXSection = true;
                    bool hasHeadwallNodeStart = ((startNodeTypeNum == (int)DomainElementType.Headwall) || (startNodeTypeNum == HeadwallElementType));
                    bool hasHeadwallNodeStop = ((stopNodeTypeNum == (int)DomainElementType.Headwall) || (stopNodeTypeNum == HeadwallElementType));

                    if (hasHeadwallNodeStart)
                    {
                        if (startNodeTypeNum == (int)DomainElementType.Headwall)
                        {
                            hasStartCrossSection = true;
                        }
                        else
                        {
                            IField fieldHeadwallHasXSection = InputData.DomainDataSet.DomainElementManager(startNodeTypeNum).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                            // The (bool) cast throws if the field value is null or not a boxed
                            // bool.
                            hasStartCrossSection = (bool)fieldHeadwallHasXSection.GetValue(nodeId);
                        }
                    }
                    if (hasHeadwallNodeStop)
                    {
                        if (stopNodeTypeNum == (int)DomainElementType.Headwall)
                        {
                            hasStopCrossSection = true;
                        }
                        else
                        {
                            IField fieldHeadwallHasXSection = InputData.DomainDataSet.DomainElementManager(stopNodeTypeNum).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                            hasStopCrossSection = (bool)fieldHeadwallHasXSection.GetValue(stopNodeId);
                        }
                    }

                    if (hasHeadwallNodeStart)
                    {
                        if (hasStartCrossSection)
                        {
                            if (onlyWriteType)
                                return WriteChannelCrossSectionNodeType(nodeId);
                            else
                            {
                                WriteChannelCrossSectionNodeData(nodeId);
                                hasXSection = false;
                            }
                        }
                        else
                            hasXSection = true;
                    }

                    if (hasXSection)
                    {
                        if (hasHeadwallNodeStop)
                        {
                            if (hasStopCrossSection)
                            {
                                if (onlyWriteType)
                                    return WriteChannelCrossSectionNodeType(stopNodeId);
                                else
                                {
                                    // The natural channel invert is taken at the start node but is
                                    // written together with the stop node's cross section.
                                    double invertNatural = InputData.GetNaturalChannelInvertAtNode(linkId, nodeId);
                                    WriteChannelCrossSectionNodeDataWithSpecifiedInvert(stopNodeId, invertNatural);
                                }
                            }
                            else
                                throw new Exception(TextManager.Current["hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode"]);
                        }
                        else
                            throw new Exception(TextManager.Current["hcdi.CrossSectionInputCreatorChannelNotConnectedToChannelCrossSectionNode"]);
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Returns two type ID slots for the branch's first node. In data mode it writes the
        /// sections, and the returned array keeps its initial zeros.
        /// </summary>
        public override int[] WriteFirstNodeSectionTypeOrDataInBranch(IHBranch br, bool onlyWriteType)
        {
            int[] crossSectionTypeId = new int[2];
            int nodeId = br.GetNodeID(0);
            int linkId = br.GetEdgeID(0);
            DomainElementType nodeType = InputData.GetDomainElementType(nodeId);

            //node is headwallNode
            bool hasHeadwallNodeStart = (nodeType == DomainElementType.Headwall || (int)nodeType == HeadwallElementType);
            bool hasCrossSection = false;
            if (hasHeadwallNodeStart)
            {
                if (nodeType == DomainElementType.Headwall)
                {
                    hasCrossSection = true;
                }
                else
                {
                    IField fieldHeadwallHasXSection = InputData.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                    hasCrossSection = (bool)fieldHeadwallHasXSection.GetValue(nodeId);
                }
            }
            // A headwall with a cross section always writes its node section. A conduit link then
            // adds its own section at the conduit invert, filling both slots in type mode.
            if (hasHeadwallNodeStart && hasCrossSection)
            {
                if (InputData.GetDomainElementType(linkId) == DomainElementType.ChannelElementManager)
                {
                    if (onlyWriteType)
                        crossSectionTypeId[0] = WriteChannelCrossSectionNodeType(nodeId);
                    else
                        WriteChannelCrossSectionNodeData(nodeId);
                }
                else //conduit
                {
                    if (onlyWriteType)
                    {
                        crossSectionTypeId[0] = WriteChannelCrossSectionNodeType(nodeId);
                        crossSectionTypeId[1] = WriteConduitCrossSectionType(linkId);
                    }
                    else
                    {
                        WriteChannelCrossSectionNodeData(nodeId);
                        WriteConduitCrossSectionData(linkId, InputData.GetConduitInvertAtNode(linkId, nodeId));
                    }
                }
            }
            else if (nodeType == DomainElementType.DropStructureNode) //node is drop structure node
            {
                if (onlyWriteType)
                {
                    if (InputData.GetDomainElementType(linkId) == DomainElementType.ConduitElementManager)
                        crossSectionTypeId[0] = WriteConduitCrossSectionType(linkId);
                }
                else
                {
                    if (InputData.GetDomainElementType(linkId) == DomainElementType.ConduitElementManager)
                        WriteConduitCrossSectionData(linkId, InputData.GetConduitInvertAtNode(linkId, nodeId));
                }
            }
            else if (InputData.GetDomainElementType(linkId) == DomainElementType.ConduitElementManager)
            {
                if (onlyWriteType)
                {
                    crossSectionTypeId[1] = WriteConduitCrossSectionType(linkId);
                    // A positive conduit type ID is divided by 100 with Math.DivRem, and the
                    // remainder goes into slot 0. For example, type 305 gives 305 in slot 1 and 5
                    // in slot 0. Zero or negative IDs are copied unchanged.
                    if (crossSectionTypeId[1] > 0)
                        Math.DivRem(crossSectionTypeId[1], 100, out crossSectionTypeId[0]);
                    else
                        crossSectionTypeId[0] = crossSectionTypeId[1];
                }
                else
                {
                    // Data mode writes the same conduit section twice at one invert, the
                    // counterpart of the two slots filled in type mode.
                    double invertAtNode = InputData.GetConduitInvertAtNode(linkId, nodeId);
                    WriteConduitCrossSectionData(linkId, invertAtNode);
                    WriteConduitCrossSectionData(linkId, invertAtNode);
                }
            }
            else if (InputData.GetDomainElementType(linkId) == DomainElementType.ChannelElementManager)
            {
                // A channel starting at a node that is not a headwall with a cross section takes
                // both sections from its stop node.
                int stopNodeId = br.GetNodeID(1);
                int stopNodeTypeNum = (int)InputData.GetDomainElementType(stopNodeId);

                bool hasHeadwallNodeStop = ((stopNodeTypeNum == (int)DomainElementType.Headwall) || (stopNodeTypeNum == HeadwallElementType));
                bool hasStopCrossSection = false;
                if (hasHeadwallNodeStop)
                {
                    if (stopNodeTypeNum == (int)DomainElementType.Headwall)
                    {
                        hasStopCrossSection = true;
                    }
                    else
                    {
                        IField fieldHeadwallHasXSection = InputData.DomainDataSet.DomainElementManager(stopNodeTypeNum).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                        hasStopCrossSection = (bool)fieldHeadwallHasXSection.GetValue(stopNodeId);
                    }
                    if (hasStopCrossSection)
                    {
                        if (onlyWriteType)
                        {
                            crossSectionTypeId[0] = WriteChannelCrossSectionNodeType(stopNodeId);
                            crossSectionTypeId[1] = WriteChannelCrossSectionNodeType(stopNodeId);
                        }
                        else
                        {
                            // As in the loop case, the natural invert at the start node is applied
                            // to the stop node's cross section, and that section is written twice.
                            double invertNatural = InputData.GetNaturalChannelInvertAtNode(linkId, nodeId);
                            WriteChannelCrossSectionNodeDataWithSpecifiedInvert(stopNodeId, invertNatural);
                            WriteChannelCrossSectionNodeDataWithSpecifiedInvert(stopNodeId, invertNatural);
                        }
                    }
                    else
                        throw new Exception(TextManager.Current["hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode"]);
                }
                else
                    throw new Exception(TextManager.Current["hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToCrossSectionNode"]);
            }
            return crossSectionTypeId;
        }

        /// <summary>
        /// For the interior node between edges nodeIndex-1 and nodeIndex, writes one section when
        /// InputData reports a single section at the node. Otherwise it writes a pair: slot 0 ends
        /// the previous link and slot 1 starts the next link.
        /// </summary>
        public override int[] WriteMiddleNodeSectionTypeOrDataInBranch(IHBranch br, int nodeIndex, bool onlyWriteType)
        {
            int[] crossSectionTypeId = new int[2];
            int nodeId = br.GetNodeID(nodeIndex);
            int preLinkId = br.GetEdgeID(nodeIndex - 1);
            int nextLinkId = br.GetEdgeID(nodeIndex);
            if (InputData.GetNumberOfSectionsOfNode(preLinkId, nodeId, nextLinkId) == 1)
            {
                DomainElementType nodeType = InputData.GetDomainElementType(nodeId);

                bool hasCrossSection = false;
                if (nodeType == DomainElementType.Headwall)
                {
                    hasCrossSection = true;
                }
                else
                {
                    // Any node type other than DomainElementType.Headwall has its
                    // Physical_HeadwallHasCrossSection field read from the manager that matches
                    // that type.
                    IField fieldHeadwallHasXSection = InputData.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                    hasCrossSection = (bool)fieldHeadwallHasXSection.GetValue(nodeId);
                }
                if (hasCrossSection == false)
                {
                    throw new Exception(TextManager.Current["hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode"]);
                }
                // Only slot 0 is filled in the single-section case. The value returned by
                // WriteChannelCrossSectionNodeTypeOrData is stored in both modes.
                crossSectionTypeId[0] = WriteChannelCrossSectionNodeTypeOrData(nodeId, onlyWriteType);
            }
            else
            {
                DomainElementType preLinkType = InputData.GetDomainElementType(preLinkId);
                DomainElementType nextLinkType = InputData.GetDomainElementType(nextLinkId);
                DomainElementType nodeType = InputData.GetDomainElementType(nodeId);

                bool hasCrossSection = false;
                if (nodeType == DomainElementType.Headwall || (int)nodeType == HeadwallElementType)
                {
                    // The type is read again here. Inside this block the headwall test is already
                    // known to hold, so hasHeadwallNodeStart is always true.
                    DomainElementType nodeType1 = InputData.GetDomainElementType(nodeId);
                    bool hasHeadwallNodeStart = ((nodeType1 == DomainElementType.Headwall) || ((int)nodeType1 == HeadwallElementType));
                    bool hasStartCrossSection = false;
                    if (hasHeadwallNodeStart)
                    {
                        if (nodeType1 == DomainElementType.Headwall)
                        {
                            hasStartCrossSection = true;
                        }
                        else
                        {
                            IField fieldHeadwallHasXSection = InputData.DomainDataSet.DomainElementManager((int)nodeType1).DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                            hasStartCrossSection = (bool)fieldHeadwallHasXSection.GetValue(nodeId);
                        }
                    }
                    // A headwall with a cross section writes both sections through
                    // WriteTwoCrossSectionsAtCrossSectionNode, whose result, possibly null,
                    // replaces the array. A headwall without one sets hasCrossSection so that the
                    // generic pre and next writing below runs.
                    if (hasStartCrossSection)
                        crossSectionTypeId = WriteTwoCrossSectionsAtCrossSectionNode(nodeId, preLinkId, nextLinkId, onlyWriteType);
                    else
                        hasCrossSection = true;
                }

                // Manholes, grates, catch basins and connection nodes always get pre and next
                // sections. Any other node type gets them only through the headwall flag, and
                // otherwise its slots stay zero.
                bool isSectionNode;
                switch (nodeType)
                {
                    case DomainElementType.ManholeElementManager:
                    case DomainElementType.Grate:
                    case DomainElementType.CatchBasinElementManager:
                        isSectionNode = true;
                        break;
                    default:
                        isSectionNode = nodeType == DomainElementType.ConnectionNode;
                        break;
                }

                if (isSectionNode || hasCrossSection)
                {
                    if (preLinkType == DomainElementType.ConduitElementManager)       //pre-section is conduit
                    {
                        crossSectionTypeId[0] = WritePreNodeConduitSectionTypeOrData(preLinkId, nodeId, onlyWriteType);
                    }
                    else if (preLinkType == DomainElementType.ChannelElementManager)    //pre-section is channel
                    {
                        // For a channel, node nodeIndex-1 along the branch, the other end of the
                        // previous link, is passed together with the section node.
                        int preLinkStartNodeId = br.GetNodeID(nodeIndex - 1);
                        crossSectionTypeId[0] = WriteChannelSectionAtNodeTypeOrData(preLinkId, nodeId, preLinkStartNodeId, onlyWriteType);
                    }
                    else
                        throw new Exception("FileCreator::WriteMiddleNodeSectionTypeOrDataInBranch : Link is not channel or conduit.");

                    if (nextLinkType == DomainElementType.ConduitElementManager)       //after-section is conduit
                    {
                        crossSectionTypeId[1] = WriteAfterNodeConduitSectionTypeOrData(nextLinkId, nodeId, onlyWriteType);
                    }
                    else if (nextLinkType == DomainElementType.ChannelElementManager)   //after-section is channel
                    {
                        // For the next channel, node nodeIndex+1, the other end of the next link,
                        // is passed in the same position.
                        int nextLinkStartNodeId = br.GetNodeID(nodeIndex + 1);
                        crossSectionTypeId[1] = WriteChannelSectionAtNodeTypeOrData(nextLinkId, nodeId, nextLinkStartNodeId, onlyWriteType);
                    }
                    else
                        throw new Exception("FileCreator::WriteMiddleNodeSectionTypeOrDataInBranch : Link is not channel or conduit.");
                }
            }
            return crossSectionTypeId;
        }

        /// <summary>
        /// Writes the pair in flow order when at least one side is a channel. If the previous link
        /// is a conduit, the conduit section comes before the node section. If the previous link is
        /// a channel, the node section comes before a section built from the next link. In type
        /// mode it returns both IDs. In data mode, or when neither link is a channel, it returns
        /// null.
        /// </summary>
        private int[] WriteTwoCrossSectionsAtCrossSectionNode(int nodeId, int preLinkId, int nextLinkId, bool onlyWriteType)
        {
            DomainElementType preLinkType = InputData.GetDomainElementType(preLinkId);
            DomainElementType nextLinkType = InputData.GetDomainElementType(nextLinkId);
            if (preLinkType == DomainElementType.ChannelElementManager || nextLinkType == DomainElementType.ChannelElementManager)
            {
                if (onlyWriteType)
                {
                    int[] crossSectionTypeIds = new int[2];
                    // If the previous link is neither conduit nor channel, type mode returns two
                    // zeros and data mode writes nothing.
                    if (preLinkType == DomainElementType.ConduitElementManager)
                    {
                        crossSectionTypeIds[0] = WriteConduitCrossSectionType(preLinkId);
                        crossSectionTypeIds[1] = WriteChannelCrossSectionNodeType(nodeId);
                    }
                    else if (preLinkType == DomainElementType.ChannelElementManager)
                    {
                        crossSectionTypeIds[0] = WriteChannelCrossSectionNodeType(nodeId);
                        crossSectionTypeIds[1] = WriteConduitCrossSectionType(nextLinkId);
                    }
                    return crossSectionTypeIds;
                }
                else
                {
                    if (preLinkType == DomainElementType.ConduitElementManager)
                    {
                        double invertAtNode = InputData.GetConduitInvertAtNode(preLinkId, nodeId);
                        WriteConduitCrossSectionData(preLinkId, invertAtNode);
                        WriteChannelCrossSectionNodeData(nodeId);
                    }
                    else if (preLinkType == DomainElementType.ChannelElementManager)
                    {
                        WriteChannelCrossSectionNodeData(nodeId);
                        double invertAtNode = InputData.GetConduitInvertAtNode(nextLinkId, nodeId);
                        WriteConduitCrossSectionData(nextLinkId, invertAtNode);
                    }
                    return null;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Uses the last edge, at index NumberOfNodes-2, to choose the channel or conduit writer
        /// for the last node. Other link types return null. For example, a branch of 4 nodes uses
        /// node 3 and edge 2.
        /// </summary>
        public override int[] WriteLastSectionTypeOrDataInBranch(IHBranch br, bool onlyWriteType)
        {
            int[] ret;
            int lastNodeIndex = br.NumberOfNodes - 1;
            int lastNodeId = br.GetNodeID(lastNodeIndex);
            int lastLinkId = br.GetEdgeID(lastNodeIndex - 1);
            switch (InputData.GetDomainElementType(lastLinkId))
            {
                case DomainElementType.ChannelElementManager:
                    ret = WriteLastChannelSectionTypeOrDataInBranch(br, onlyWriteType, lastNodeIndex, lastNodeId, lastLinkId);

                    break;
                case DomainElementType.ConduitElementManager:
                    ret = WriteLastConduitSectionTypeOrDataInBranch(br, onlyWriteType, lastNodeIndex, lastNodeId, lastLinkId);
                    break;
                default:
                    ret = null;
                    break;
            }
            return ret;
        }
        #endregion
    }
}
