/*
 * Writes the cross-section part of the dynamic solver input for SewerGEMS branches and loops,
 * where conduits, natural channels and pressure pipes meet headwalls, outlet nodes, outfalls and
 * junctions. Each public override runs in two modes selected by onlyWriteType. In the type pass it
 * returns the section type codes and writes nothing. In the data pass it writes inverts and shapes
 * to the shared stream and returns 0 or null. Headwall nodes always count as carrying their own
 * channel cross-section, while outlet nodes read the Physical_HeadwallHasCrossSection field.
 * Pressure pipe inverts come from SWGInputData, so InputData must be that subtype.
 */
namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
    using Syrofen.Calculations.Dynamic;
    using Syrofen.Calculations.Dynamic.InputCreator;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.LicensingFacade;
    using Syrofen.Ixsalio.ModelingObjects.Dynamic;
    using Syrofen.Support.Support;
    using System;
    using System.IO;
    using Syrofen.Garvivik.Validation;

    /// <summary>
    /// SewerGEMS cross-section writer that adds pressure pipes and headwall or outlet-node sections
    /// to the base conduit and channel handling.
    /// </summary>
    public class SWGCrossSectionInputCreator : CrossSectionInputCreator
    {
        public SWGCrossSectionInputCreator(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, Int32 scenarioId, StreamWriter sw, IHFLDNetworkParser networkParser, License license)
            : base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
        {
        }

        /// <summary>
        /// Writes the first section of a loop by choosing on the type of the first link. It returns
        /// a type code only in the type pass; the data pass and any unhandled link type return 0.
        /// </summary>
        public override Int32 WriteFirstNodeSectionTypeOrDataInLoop(IHBranch br, Boolean onlyWriteType)
        {
            Int32 firstNodeId = br.GetNodeID(0);
            Int32 firstLinkId = br.GetEdgeID(0);

            // A link type outside these three cases writes nothing and falls through to return 0.
            switch (InputData.GetDomainElementType(firstLinkId))
            {
                case DomainElementType.ConduitElementManager:
                    if (onlyWriteType)
                        return WriteConduitCrossSectionType(firstLinkId);
                    else
                    {
                        // The conduit's invert is taken at the loop's first node, so the section
                        // sits at the upstream end of the first link.
                        Double invert = InputData.GetConduitInvertAtNode(firstLinkId, firstNodeId);
                        WriteConduitCrossSectionData(firstLinkId, invert);
                    }
                    break;
                // A channel has no section of its own here: it borrows the cross-section of the
                // first node, or else of the second node, and that node must be a headwall or an
                // outlet node.
                case DomainElementType.ChannelElementManager:
                    Int32 nextNodeId = br.GetNodeID(1);
                    DomainElementType firstNodeType = InputData.GetDomainElementType(firstNodeId);
                    DomainElementType nextNodeType = InputData.GetDomainElementType(nextNodeId);
                    Boolean firstNodeHasSection = false;
                    Boolean nextNodeHasSection = false;
                    Boolean hasSecondChannel = true;
                    Boolean hasNaturalChannel = false;
                    // Headwall and OutletNode are grouped together, but only a headwall is sure to
                    // have a section; an outlet node is checked through its field below.
                    Boolean firstNodeIsHeadwall = firstNodeType == DomainElementType.Headwall || firstNodeType == DomainElementType.OutletNode;
                    Boolean secondNodeIsHeadwall = nextNodeType == DomainElementType.Headwall || nextNodeType == DomainElementType.OutletNode;

                    if (firstNodeIsHeadwall)
                    {
                        if (firstNodeType == DomainElementType.Headwall)
                            firstNodeHasSection = true;
                        else
                        {
                            // Reads the outlet node's Physical_HeadwallHasCrossSection flag
                            // through the element manager for that node's own type.
                            IDomainElementManager outletManager = ((DomainDataSetBase)InputData.DomainDataSet).DomainElementManager((Int32)firstNodeType);
                            IField hasXSField = outletManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                            firstNodeHasSection = (Boolean)hasXSField.GetValue(firstNodeId);
                        }
                    }

                    if (secondNodeIsHeadwall)
                    {
                        if (nextNodeType == DomainElementType.Headwall)
                            nextNodeHasSection = true;
                        else
                        {
                            IDomainElementManager outletManager = ((DomainDataSetBase)InputData.DomainDataSet).DomainElementManager((Int32)nextNodeType);
                            IField hasXSField = outletManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                            nextNodeHasSection = (Boolean)hasXSField.GetValue(nextNodeId);
                        }
                    }

                    // If the first node supplies a section, its data is written and
                    // hasNaturalChannel stays false, so the second node is skipped; in the type
                    // pass the method returns before this point.
                    if (hasSecondChannel)
                    {
                        if (firstNodeIsHeadwall)
                        {
                            if (firstNodeHasSection)
                            {
                                if (onlyWriteType)
                                    return WriteChannelCrossSectionNodeType(firstNodeId);
                                else
                                {
                                    WriteChannelCrossSectionNodeData(firstNodeId);
                                    hasNaturalChannel = false;
                                }
                            }
                            else
                                hasNaturalChannel = true;
                        }
                        else
                            hasNaturalChannel = true;
                    }

                    // Fallback to the second node: for example, a first node that is a plain
                    // junction and a second node that is a headwall use the headwall's section.
                    // Any other layout throws.
                    if (hasNaturalChannel)
                    {
                        if (secondNodeIsHeadwall)
                        {
                            if (nextNodeHasSection)
                            {
                                if (onlyWriteType)
                                    return WriteChannelCrossSectionNodeType(nextNodeId);
                                else
                                {
                                    // The section shape comes from the second node, but the invert
                                    // is that of the natural channel at the first node, so the
                                    // section is placed at the loop's starting elevation.
                                    Double invert = InputData.GetNaturalChannelInvertAtNode(firstLinkId, firstNodeId);
                                    WriteChannelCrossSectionNodeDataWithSpecifiedInvert(nextNodeId, invert);
                                }
                            }
                            else
                                throw new Exception(TextManager.Current["hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode"]);
                        }
                        else
                            throw new Exception(TextManager.Current["hcdi.CrossSectionInputCreatorChannelNotConnectedToChannelCrossSectionNode"]);
                    }
                    break;
                case DomainElementType.PressurePipeElementManager:
                    if (onlyWriteType)
                        return WritePressurePipeCrossSectionType(firstLinkId);
                    else
                    {
                        // The cast to SWGInputData is needed because the pressure pipe invert
                        // lookup is defined only on that subtype.
                        Double invert = ((SWGInputData)InputData).GetPressurePipeInvertAtNode(firstLinkId, firstNodeId);
                        WritePressurePipeCrossSectionData(firstLinkId, invert);
                    }
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Writes the first sections of a branch and returns a two-element array, one entry for
        /// each section written. Unused entries stay 0, and in the data pass the array stays all
        /// zero.
        /// </summary>
        public override Int32[] WriteFirstNodeSectionTypeOrDataInBranch(IHBranch br, Boolean onlyWriteType)
        {
            Int32[] values = new Int32[2];
            Int32 firstNodeId = br.GetNodeID(0);
            Int32 firstLinkId = br.GetEdgeID(0);
            DomainElementType firstNodeType = InputData.GetDomainElementType(firstNodeId);
            DomainElementType firstLinkType = InputData.GetDomainElementType(firstLinkId);

            // The headwall test comes first, so a headwall or an outlet node with a section always
            // writes its own channel section in slot 0 before any link section.
            Boolean firstNodeIsHeadwall = (firstNodeType == DomainElementType.Headwall)
                                       || (firstNodeType == DomainElementType.OutletNode);
            Boolean firstNodeHasSection = false;

            if (firstNodeIsHeadwall)
            {
                if (firstNodeType == DomainElementType.Headwall)
                    firstNodeHasSection = true;
                else
                {
                    IDomainElementManager outletManager = ((DomainDataSetBase)InputData.DomainDataSet).DomainElementManager((Int32)firstNodeType);
                    IField hasXSField = outletManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                    firstNodeHasSection = (Boolean)hasXSField.GetValue(firstNodeId);
                }
            }

            // For a channel link only the node section is written; conduits and pressure pipes
            // also write the link's own section in slot 1.
            if (firstNodeIsHeadwall && firstNodeHasSection)
            {
                switch (firstLinkType)
                {
                    case DomainElementType.ChannelElementManager:
                        if (onlyWriteType)
                            values[0] = WriteChannelCrossSectionNodeType(firstNodeId);
                        else
                            WriteChannelCrossSectionNodeData(firstNodeId);
                        break;
                    case DomainElementType.ConduitElementManager:
                        if (onlyWriteType)
                        {
                            values[0] = WriteChannelCrossSectionNodeType(firstNodeId);
                            values[1] = WriteConduitCrossSectionType(firstLinkId);
                        }
                        else
                        {
                            WriteChannelCrossSectionNodeData(firstNodeId);
                            WriteConduitCrossSectionData(firstLinkId, InputData.GetConduitInvertAtNode(firstLinkId, firstNodeId));
                        }
                        break; 
                    case DomainElementType.PressurePipeElementManager:
                        if (onlyWriteType)
                        {
                            values[0] = WriteChannelCrossSectionNodeType(firstNodeId);
                            values[1] = WritePressurePipeCrossSectionType(firstLinkId);
                        }
                        else
                        {
                            WriteChannelCrossSectionNodeData(firstNodeId);
                            WritePressurePipeCrossSectionData(firstLinkId, ((SWGInputData)InputData).GetPressurePipeInvertAtNode(firstLinkId, firstNodeId));
                        }
                        break;
                }
            }
            else if (firstNodeType == DomainElementType.OutfallElementManager || firstNodeType == DomainElementType.OutletStructure)
            {
                // At an outfall or an outlet structure only the link's section is written, in slot
                // 0. A channel link matches no case here, so nothing is written and both slots
                // stay 0.
                switch (firstLinkType)
                {
                    case DomainElementType.ConduitElementManager:
                        if (onlyWriteType)
                            values[0] = WriteConduitCrossSectionType(firstLinkId);
                        else
                            WriteConduitCrossSectionData(firstLinkId, InputData.GetConduitInvertAtNode(firstLinkId, firstNodeId));
                        break;
                    case DomainElementType.PressurePipeElementManager:
                        if (onlyWriteType)
                            values[0] = WritePressurePipeCrossSectionType(firstLinkId);
                        else
                            WritePressurePipeCrossSectionData(firstLinkId, ((SWGInputData)InputData).GetPressurePipeInvertAtNode(firstLinkId, firstNodeId));
                        break;
                }
            }
            else
            {
                // Any other first node, such as a junction, writes two sections; for conduits and
                // pressure pipes they are identical, as the existing comments say.
                Int32 anotherNodeId;

                switch (firstLinkType)
                {
                    case DomainElementType.ConduitElementManager:
                        if (onlyWriteType)
                        {
                            // The conduit type code goes in slot 1, and slot 0 gets its remainder
                            // after dividing by 100: a code of 305 gives slot 0 = 5 and slot 1 =
                            // 305. A code of zero or below is copied to both slots unchanged.
                            values[1] = WriteConduitCrossSectionType(firstLinkId);
                            if (values[1] > 0)
                                Math.DivRem(values[1], 100, out values[0]);
                            else
                                values[0] = values[1];
                        }
                        else
                        {
                            // The same first-node invert is used for both copies, so the two
                            // written sections match.
                            Double invert = InputData.GetConduitInvertAtNode(firstLinkId, firstNodeId);
                            WriteConduitCrossSectionData(firstLinkId, invert);

                            // Last two sections of CONDUIT are identical, so write the last one a second time.
                            WriteConduitCrossSectionData(firstLinkId, invert);
                        }

                        break;
                    case DomainElementType.ChannelElementManager:
                        // The channel borrows the second node's section, which is written twice
                        // with the natural channel invert at the first node; unlike the loop case,
                        // an outlet node's flag is not checked here.
                        anotherNodeId = br.GetNodeID(1);

                        if (InputData.GetDomainElementType(anotherNodeId) == DomainElementType.Headwall || InputData.GetDomainElementType(anotherNodeId) == DomainElementType.OutletNode)
                        {
                            // Write two CROSS_SECTION_NODE definitions
                            if (onlyWriteType)
                            {
                                values[0] = WriteChannelCrossSectionNodeType(anotherNodeId);
                                values[1] = WriteChannelCrossSectionNodeType(anotherNodeId);
                            }
                            else
                            {
                                Double invert = InputData.GetNaturalChannelInvertAtNode(firstLinkId, firstNodeId);
                                WriteChannelCrossSectionNodeDataWithSpecifiedInvert(anotherNodeId, invert);
                                WriteChannelCrossSectionNodeDataWithSpecifiedInvert(anotherNodeId, invert);
                            }
                        }
                        else 
                            throw new Exception("Natural channel is not connected to channel cross-section node");
                        break;
                    case DomainElementType.PressurePipeElementManager:
                        // Both slots get the same pressure pipe type code, which matches the data
                        // pass writing the section twice.
                        if (onlyWriteType)
                        {
                            values[0] = WritePressurePipeCrossSectionType(firstLinkId);
                            values[1] = values[0];
                        }
                        else
                        {
                            Double invert = ((SWGInputData)InputData).GetPressurePipeInvertAtNode(firstLinkId, firstNodeId);
                            WritePressurePipeCrossSectionData(firstLinkId, invert);

                            // Last two sections of Pressure Pipe are identical, so write the last one a second time.
                            WritePressurePipeCrossSectionData(firstLinkId, invert);
                        }

                        break;
                }
            }

            return values;
        }

        /// <summary>
        /// Writes the sections at an inner node of a branch, where nodeIndex has links on both
        /// sides: edge nodeIndex - 1 enters the node and edge nodeIndex leaves it.
        /// </summary>
        public override Int32[] WriteMiddleNodeSectionTypeOrDataInBranch(IHBranch br, Int32 nodeIndex, Boolean onlyWriteType)
        {
            Int32[] values = new Int32[2];

            Int32 nodeId = br.GetNodeID(nodeIndex);
            Int32 preLinkId = br.GetEdgeID(nodeIndex - 1);
            Int32 nextLinkId = br.GetEdgeID(nodeIndex);

            // When the input data says the node carries only one section, that section must be the
            // node's own channel cross-section, so a node without one is an error.
            if (InputData.GetNumberOfSectionsOfNode(preLinkId, nodeId, nextLinkId) == 1)
            {
                DomainElementType nodeType = InputData.GetDomainElementType(nodeId);
                Boolean nodeHasSection = false;

                // Non-headwall nodes are looked up through their own element manager here without
                // the DomainDataSetBase cast used elsewhere.
                if (nodeType == DomainElementType.Headwall)
                    nodeHasSection = true;
                else
                {
                    IDomainElementManager outletManager = InputData.DomainDataSet.DomainElementManager((Int32)nodeType);
                    IField hasXSField = outletManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                    nodeHasSection = (Boolean)hasXSField.GetValue(nodeId);
                }
               
                if (!nodeHasSection)
                    throw new Exception(TextManager.Current["hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode"]);

                // Only slot 0 is filled, and slot 1 stays 0, because the node contributes a single
                // section.
                values[0] = WriteChannelCrossSectionNodeTypeOrData(nodeId, onlyWriteType);
            }
            else
            {
                // Otherwise the node carries two sections, one at the end of each adjoining link.
                DomainElementType preLinkType = InputData.GetDomainElementType(preLinkId);
                DomainElementType nextLinkType = InputData.GetDomainElementType(nextLinkId);
                DomainElementType curNodeType = InputData.GetDomainElementType(nodeId);
                Boolean middleNodeIsHeadwall = false;

                // A headwall, or an outlet node that has a section or is followed by a channel,
                // delegates to WriteTwoCrossSectionsAtCrossSectionNode, whose result replaces
                // values and may be null.
                if (curNodeType == DomainElementType.Headwall || curNodeType == DomainElementType.OutletNode)
                {
                    Boolean hasWrittenCrossSection = false;

                    if (curNodeType == DomainElementType.Headwall)
                    {
                        hasWrittenCrossSection = true;
                    }
                    else
                    {
                        IDomainElementManager outletManager = ((DomainDataSetBase)InputData.DomainDataSet).DomainElementManager((Int32)curNodeType);
                        IField hasXSField = outletManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                        hasWrittenCrossSection = (Boolean)hasXSField.GetValue(nodeId);

                        // An outlet node without its own section still counts when the next link
                        // is a channel, because the helper then takes the section from the
                        // channel's far end.
                        if (!hasWrittenCrossSection)
                        {
                            if (nextLinkType == DomainElementType.ChannelElementManager)
                                hasWrittenCrossSection = true;
                        }
                    }

                    // If this is headwall node and has cross section
                    if (hasWrittenCrossSection)
                        values = this.WriteTwoCrossSectionsAtCrossSectionNode(nodeId, preLinkId, nextLinkId, onlyWriteType);
                    else
                        middleNodeIsHeadwall = true;
                }

                // Junction-like nodes, and outlet nodes that fell through above, write the
                // incoming link's section into slot 0 and the outgoing link's section into slot 1.
                // A node type not listed here and not handled above writes nothing and returns
                // zeros.
                if (curNodeType == DomainElementType.CircularJunction || curNodeType == DomainElementType.RectangularJunction || curNodeType == DomainElementType.IdahoJunctionElementManager || curNodeType == DomainElementType.OpenChannelFlowJunction || curNodeType == DomainElementType.ManholeElementManager || curNodeType == DomainElementType.CatchBasinElementManager || curNodeType == DomainElementType.TransitionNode || middleNodeIsHeadwall)
                {
                    // The upstream link's section is taken at this node, so conduit and pressure
                    // pipe inverts are read at nodeId rather than at the link's other end.
                    if (preLinkType == DomainElementType.ConduitElementManager)
                        values[0] = WritePreNodeConduitSectionTypeOrData(preLinkId, nodeId, onlyWriteType);
                    else if (preLinkType == DomainElementType.ChannelElementManager)
                    {
                        Int32 preNodeId = br.GetNodeID(nodeIndex - 1);
                        values[0] = WriteChannelSectionAtNodeTypeOrData(preLinkId, nodeId, preNodeId, onlyWriteType);
                    }
                    else if (preLinkType == DomainElementType.PressurePipeElementManager)
                    {
                        if (onlyWriteType)
                            values[0] = WritePressurePipeCrossSectionType(preLinkId);
                        else
                        {
                            Double invert = ((SWGInputData)InputData).GetPressurePipeInvertAtNode(preLinkId, nodeId);
                            WritePressurePipeCrossSectionData(preLinkId, invert);
                        }
                    }
                    else
                        throw new Exception("FileCreator::WriteMiddleNodeSectionTypeOrDataInBranch : Link is not channel, conduit or pressure pipe type.");

                    // Same choice for the outgoing link; a channel here uses the node after this
                    // one as its partner node.
                    if (nextLinkType == DomainElementType.ConduitElementManager)
                    {
                        values[1] = WriteAfterNodeConduitSectionTypeOrData(nextLinkId, nodeId, onlyWriteType);
                    }
                    else if (nextLinkType == DomainElementType.ChannelElementManager)
                    {
                        Int32 afterNodeId = br.GetNodeID(nodeIndex + 1);
                        values[1] = WriteChannelSectionAtNodeTypeOrData(nextLinkId, nodeId, afterNodeId, onlyWriteType);
                    }
                    else if (nextLinkType == DomainElementType.PressurePipeElementManager)
                    {
                        if (onlyWriteType)
                            values[1] = WritePressurePipeCrossSectionType(nextLinkId);
                        else
                        {
                            Double invert = ((SWGInputData)InputData).GetPressurePipeInvertAtNode(nextLinkId, nodeId);
                            WritePressurePipeCrossSectionData(nextLinkId, invert);
                        }
                    }
                    else
                        throw new Exception("FileCreator::WriteMiddleNodeSectionTypeOrDataInBranch : Link is not channel or conduit.");
                }
            }

            // In the data pass this is all zeros, or null when the two-section helper ran.
            return values;
        }

        /// <summary>
        /// Writes the last section of a branch by choosing on the type of the link entering the
        /// final node; a branch must have at least two nodes for edge lastNodeIndex - 1 to exist.
        /// </summary>
        public override Int32[] WriteLastSectionTypeOrDataInBranch(IHBranch br, Boolean onlyWriteType)
        {
            Int32[] values;
            Int32 lastNodeIndex = br.NumberOfNodes - 1;
            Int32 lastNodeId = br.GetNodeID(lastNodeIndex);
            Int32 preLinkId = br.GetEdgeID(lastNodeIndex - 1);
            DomainElementType preLinkType = InputData.GetDomainElementType(preLinkId);

            switch (preLinkType)
            {
                case DomainElementType.ChannelElementManager:
                    values = this.WriteLastChannelSectionTypeOrDataInBranch(br, onlyWriteType, lastNodeIndex, lastNodeId, preLinkId);
                    break;
                case DomainElementType.ConduitElementManager:
                    values = this.WriteLastConduitSectionTypeOrDataInBranch(br, onlyWriteType, lastNodeIndex, lastNodeId, preLinkId);
                    break;
                case DomainElementType.PressurePipeElementManager:
                    values = this.WriteLastPressurePipeSectionTypeOrDataInBranch(br, onlyWriteType, lastNodeIndex, lastNodeId, preLinkId);
                    break;
                // Any other link type writes nothing and returns null, as the data pass of these
                // helpers also does.
                default:
                    values = null;
                    break;
            }

            return values;
        }

        /// <summary>
        /// The two wrappers pick the mode of the shared method; the type pass needs no invert, so 0
        /// is passed.
        /// </summary>
        private Int32 WritePressurePipeCrossSectionType(Int32 pipId)
        {
            return WritePressurePipeCrossSectionTypeOrData(pipId, true, 0);
        }

        private Int32 WritePressurePipeCrossSectionData(Int32 pipId, Double invert)
        {
            return WritePressurePipeCrossSectionTypeOrData(pipId, false, invert);
        }

        /// <summary>
        /// Every pressure pipe section has type code 1, and the data pass returns 0.
        /// </summary>
        private Int32 WritePressurePipeCrossSectionTypeOrData(Int32 pipId, Boolean onlyWriteType, Double invert)
        {
            if (onlyWriteType)
                return 1;

            // Each section line holds the invert, then the diameter read from the pressure pipe's
            // physical input, both in general format right-aligned in seven characters;
            // WriteDoubleLine ends the line.
            WriteDouble(" {0, 7:G}", invert); // invert
            Double diameter = ((Ixsalio.ModelingObjects.Dynamic.IxsalioDomainNetworkElementInput)NetworkInput).PressurePipeElementInput().Physical_PipeDiameter(pipId);
            // Diameter validation runs only when detailed validation is enabled, and its problems
            // go to the file creator's notification list.
            if (FileCreator.ValidateDetailedData)
                ConduitValidation.ValidateLocalCircularDiameter(ScenarioId, pipId, diameter, FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);
            WriteDoubleLine(" {0, 7:G}", diameter); // diameter

            return 0;
        }

        /// <summary>
        /// The last pressure pipe section is written once, or twice on a storage outlet branch, so
        /// the number of sections matches the type pass, which fills slot 1 only in that case.
        /// </summary>
        private Int32[] WriteLastPressurePipeSectionTypeOrDataInBranch(IHBranch br, Boolean onlyWriteType, Int32 indexOfLastNode, Int32 nodeId, Int32 preLinkId)
        {
            if (onlyWriteType)
            {
                Int32[] values = new int[2];

                values[0] = WritePressurePipeCrossSectionType(preLinkId);
                if (br.IsStorageOutletBranch)
                    values[1] = values[0];

                return values;
            }

            Double invert = ((SWGInputData)InputData).GetPressurePipeInvertAtNode(preLinkId, nodeId);
            WritePressurePipeCrossSectionData(preLinkId, invert);
            if (br.IsStorageOutletBranch)
                WritePressurePipeCrossSectionData(preLinkId, invert);

            // The data pass returns null, while the type pass returned its array earlier.
            return null;
        }

        /// <summary>
        /// Writes the two sections at a node that carries a cross-section and joins a channel to a
        /// conduit or pressure pipe. The order follows the flow: when the incoming link is a
        /// channel, the node section comes first and then the outgoing link section; otherwise the
        /// incoming link section comes first and then the channel section. If neither link is a
        /// channel, nothing is written and null is returned in both passes.
        /// </summary>
        private Int32[] WriteTwoCrossSectionsAtCrossSectionNode(Int32 nodeId, Int32 preLinkId, Int32 nextLinkId, Boolean onlyWriteType)
        {
            DomainElementType preLinkType = InputData.GetDomainElementType(preLinkId);
            DomainElementType nextLinkType = InputData.GetDomainElementType(nextLinkId);

            // Any outgoing link that is not a conduit is treated as a pressure pipe.
            if (preLinkType == DomainElementType.ChannelElementManager)
            {
                if (onlyWriteType)
                {
                    Int32[] values = new int[2];
                    values[0] = WriteChannelCrossSectionNodeType(nodeId);

                    if (nextLinkType == DomainElementType.ConduitElementManager)
                        values[1] = WriteConduitCrossSectionType(nextLinkId);
                    else
                        values[1] = WritePressurePipeCrossSectionType(nextLinkId);

                    return values;
                }

                WriteChannelCrossSectionNodeData(nodeId);

                if (nextLinkType == DomainElementType.ConduitElementManager)
                {
                    Double invert = InputData.GetConduitInvertAtNode(nextLinkId, nodeId);
                    WriteConduitCrossSectionData(nextLinkId, invert);
                }
                else
                {
                    Double invert = ((SWGInputData)InputData).GetPressurePipeInvertAtNode(nextLinkId, nodeId);
                    WritePressurePipeCrossSectionData(nextLinkId, invert);
                }

                return null;
            }

            // The incoming link is a conduit or pressure pipe, so its section, at this node's
            // invert, goes first.
            if (nextLinkType == DomainElementType.ChannelElementManager)
            {
                if (onlyWriteType)
                {
                    Int32[] values = new int[2];
                    if (preLinkType == DomainElementType.ConduitElementManager)
                        values[0] = WriteConduitCrossSectionType(preLinkId);
                    else
                        values[0] = WritePressurePipeCrossSectionType(preLinkId);

                    // An outlet node without its own section cannot give the second section, so
                    // the channel's topology start and stop nodes are read to find its other end.
                    if (this.NetworkInput.DomainDataSet.DomainElementTypeID(nodeId) == ((Int32)DomainElementType.OutletNode))
                    {
                        IDomainElementManager outletManager = this.NetworkInput.DomainDataSet.DomainElementManager((Int32)DomainElementType.OutletNode);
                        IField hasXSField = outletManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                        Boolean hasXS = (Boolean)hasXSField.GetValue(nodeId);

                        if (hasXS == false)
                        {
                            IDomainElementManager channelManager = this.NetworkInput.DomainDataSet.DomainElementManager((Int32)DomainElementType.ChannelElementManager);
                            IField startNodeField = channelManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                            Int32 startNodeId = (Int32)startNodeField.GetValue(nextLinkId);
                            IField stopNodeField = channelManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
                            Int32 stopNodeId = (Int32)stopNodeField.GetValue(nextLinkId);

                            // The end that is not this node is passed first: if the channel starts
                            // here, its stop node is used, and if not, its start node is.
                            if (startNodeId == nodeId)
                            {
                                values[1] = WriteChannelCrossSectionNodeTypeOrData(stopNodeId, startNodeId, onlyWriteType);
                            }
                            else
                                values[1] = WriteChannelCrossSectionNodeTypeOrData(startNodeId, stopNodeId, onlyWriteType);

                            return values;
                        }
                    }
                    // Otherwise the node's own channel section type fills slot 1.
                    values[1] = WriteChannelCrossSectionNodeType(nodeId);
                    return values;
                }

                if (preLinkType == DomainElementType.ConduitElementManager)
                {
                    Double invert = InputData.GetConduitInvertAtNode(preLinkId, nodeId);
                    WriteConduitCrossSectionData(preLinkId, invert);
                }
                else
                {
                    Double invert = ((SWGInputData)InputData).GetPressurePipeInvertAtNode(preLinkId, nodeId);
                    WritePressurePipeCrossSectionData(preLinkId, invert);
                }

                // The data pass repeats the type-pass choice so that both passes produce the same
                // sequence of sections.
                if (this.NetworkInput.DomainDataSet.DomainElementTypeID(nodeId) == ((Int32)DomainElementType.OutletNode))
                {
                    IDomainElementManager outletManager = this.NetworkInput.DomainDataSet.DomainElementManager((Int32)DomainElementType.OutletNode);
                    IField hasXSField = outletManager.DomainElementField("Physical_HeadwallHasCrossSection", "Physical");
                    Boolean hasXS = (Boolean)hasXSField.GetValue(nodeId);

                    if (hasXS == false)
                    {
                        IDomainElementManager channelManager = this.NetworkInput.DomainDataSet.DomainElementManager((Int32)DomainElementType.ChannelElementManager);
                        IField startNodeField = channelManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                        Int32 startNodeId = (Int32)startNodeField.GetValue(nextLinkId);
                        IField stopNodeField = channelManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
                        Int32 stopNodeId = (Int32)stopNodeField.GetValue(nextLinkId);

                        if (startNodeId == nodeId)
                        {
                            WriteChannelCrossSectionNodeTypeOrData(stopNodeId, startNodeId, onlyWriteType);
                        }
                        else
                            WriteChannelCrossSectionNodeTypeOrData(startNodeId, stopNodeId, onlyWriteType);

                        return null;
                    }
                }

                // A headwall, or an outlet node with a section, writes its own channel section
                // after the link section.
                WriteChannelCrossSectionNodeData(nodeId);
            }

            // Reached in the data pass, or when neither link is a channel.
            return null;
        }
    }
}
