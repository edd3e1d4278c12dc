namespace Syrofen.Calculations.Dynamic.InputCreator
{
    using System;
    using Syrofen.Calculations.Dynamic;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Domain.StormSewer;
    using Syrofen.LicensingFacade;
    using Syrofen.Garvivik.Validation;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    /// <summary>
    /// Input Creator for link control structure
    /// </summary>
    public class LinkControlStructureInputCreator : InputCreatorBase
    {
        /// <summary>
        /// Initializes a new instance of the LinkControlStructureInputCreator class.
        /// </summary>
        /// <param name="fileCreator">FileCreator Object</param>
        /// <param name="inputData">InputData Object</param>
        /// <param name="networkInput">DomainNetworkElementInput Object</param>
        /// <param name="supportInput">SupportElementElementInput Object</param>
        /// <param name="scenarioId">Scenario ID</param>
        /// <param name="sw">input Stream Writer</param>
        /// <param name="networkParser">IHFLDNetworkParser Object</param>
        /// <param name="license">the license</param>
        public LinkControlStructureInputCreator(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId, System.IO.StreamWriter sw, IHFLDNetworkParser networkParser, License license)
          : base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
        {
        }

        /// <summary>
        /// Create Input
        /// </summary>
        public override void CreateInput()
        {
        }

        // Write Weirs Data
        /// <summary>
        /// Write Weirs Data
        /// </summary>
        public void InputWeirData()
        {
            // Nothing is written, not even the header, when the file creator counted no weirs, so
            // the section is absent rather than empty.
            if (this.FileCreator.NumberOfWeirs > 0)
            {
                // The header line ends without a newline; each structure record starts with
                // WriteLine, which closes this header line first.
                this.SW.Write("Weir data:  W-TYPE   L-WEIR    COE-Q  H-CREST  H-CROWN   Z-SLOPE       FLAP   COE2  ENDCON");
                // Passing true means only rating curve, outlet rating and generic weir structures
                // are written; generic orifices are skipped in this pass.
                this.InputWeirOrOrificeData(true);
            }
        }

        // Write Orifice Data
        /// <summary>
        /// Write Orifice Data
        /// </summary>
        public void InputOrificeData()
        {
            // Nothing is written when the file creator counted no orifices.
            if (this.FileCreator.NumberOfOrifices > 0)
            {
                this.SW.Write("Orifice data: O-TYPE    INVERT   WID/DIA    HEIGHT     Q-COE      FLAP");
                // Passing false means only generic orifice structures are written; all weir-like
                // types are skipped in this pass.
                this.InputWeirOrOrificeData(false);
            }
        }

        // Write Weir Or Orifice Data
        /// <summary>
        /// Write Weir Or Orifice Data
        /// </summary>
        /// <param name="isWeir">if true, is weir</param>
        private void InputWeirOrOrificeData(bool isWeir)
        {
            // Branches are walked before loops, so the output order is every branch structure
            // first, then every loop structure.
            for (int i = 0, iMax = NetworkParser.NumberOfBranches; i < iMax; i++)
            {
                Syrofen.Calculations.Dynamic.IHBranch branch = NetworkParser.GetBranch(i);
                int numEdges = branch.NumberOfEdges;

                for (int j = 0; j < numEdges; j++)
                {
                    // Edge j of a branch lies between node j and node j + 1, which is why the
                    // downstream node is read at j + 1.
                    int edgeId = branch.GetEdgeID(j);

                    // Any edge that is not a conduit is treated as a channel; no other link type
                    // is expected in a branch.
                    if (this.InputData.GetDomainElementType(edgeId) == DomainElementType.ConduitElementManager)
                    {
                        // A virtual conduit is processed even without a start or stop structure,
                        // because its structure is written as the virtual conduit position.
                        if (!(this.NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(edgeId)
                          || this.NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(edgeId)
                          || this.NetworkInput.ConduitElementInput().ConduitShape(edgeId) == ConduitShapeEnum.TYPE_VIRTUAL))
                            continue;

                        int nodeId = branch.GetNodeID(j);
                        // Pumps are skipped at the upstream node of a branch conduit; the
                        // downstream node is still checked.
                        if (this.InputData.GetDomainElementType(nodeId) != DomainElementType.DETYPE_PUMP)
                            WriteConduitWeirOrOrificeDataAtNode(edgeId, nodeId, false, isWeir, true);

                        // A virtual conduit is written only once, at its upstream node; the
                        // downstream call is skipped so the structure is not written twice.
                        if (this.NetworkInput.ConduitElementInput().ConduitShape(edgeId) != ConduitShapeEnum.TYPE_VIRTUAL)
                        {
                            // GetNodeID(j + 1) needs a branch to hold one more node than edges.
                            int downStreamNodeId = branch.GetNodeID(j + 1);
                            WriteConduitWeirOrOrificeDataAtNode(edgeId, downStreamNodeId, false, isWeir, false);
                        }
                    }
                    else
                    {
                        // Canal
                        if (!this.NetworkInput.ChannelElementInput().Physical_HasStartControlStructure(edgeId) &&
                          !this.NetworkInput.ChannelElementInput().Physical_HasStopControlStructure(edgeId))
                            continue;

                        int upSNodeId = branch.GetNodeID(j);
                        // up stream node
                        WriteChannelWeirOrOrificeDataAtNode(edgeId, upSNodeId, false, isWeir, true);

                        // downstream node
                        int downSNodeId = branch.GetNodeID(j + 1);
                        WriteChannelWeirOrOrificeDataAtNode(edgeId, downSNodeId, false, isWeir, false);
                    }
                }
            }

            // for loops
            for (int i = 0, iMax = NetworkParser.NumberOfLoops; i < iMax; i++)
            {
                // Loops are treated like branches, except that the first node of a loop sets
                // isFirstNodeInLoop.
                Syrofen.Calculations.Dynamic.IHBranch loop = NetworkParser.GetLoop(i);
                int numEdges = loop.NumberOfEdges;

                for (int j = 0; j < numEdges; j++)
                {
                    int edgeId = loop.GetEdgeID(j);

                    if (this.InputData.GetDomainElementType(edgeId) == DomainElementType.ConduitElementManager)
                    {
                        if (!(this.NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(edgeId)
                          || this.NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(edgeId)
                          || this.NetworkInput.ConduitElementInput().ConduitShape(edgeId) == ConduitShapeEnum.TYPE_VIRTUAL))
                            continue;

                        int nodeId = loop.GetNodeID(j);
                        // Only the upstream node of the first edge counts as the first node in the
                        // loop; its structure is placed between two branches.
                        bool isFirstNodeInLoop = j == 0;
                        // Unlike the branch pass, pump nodes are not skipped here.
                        WriteConduitWeirOrOrificeDataAtNode(edgeId, nodeId, isFirstNodeInLoop, isWeir, true);

                        if (this.NetworkInput.ConduitElementInput().ConduitShape(edgeId) != ConduitShapeEnum.TYPE_VIRTUAL)
                        {
                            int downStreamNodeId = loop.GetNodeID(j + 1);
                            WriteConduitWeirOrOrificeDataAtNode(edgeId, downStreamNodeId, false, isWeir, false);
                        }
                    }
                    else
                    {
                        // Canal
                        if (!this.NetworkInput.ChannelElementInput().Physical_HasStartControlStructure(edgeId) &&
                          !this.NetworkInput.ChannelElementInput().Physical_HasStopControlStructure(edgeId))
                            continue;

                        int upSNodeId = loop.GetNodeID(j);
                        bool isFirstNodeInLoop = j == 0;
                        // up stream node
                        WriteChannelWeirOrOrificeDataAtNode(edgeId, upSNodeId, isFirstNodeInLoop, isWeir, true);

                        // downstream node
                        int downSNodeId = loop.GetNodeID(j + 1);
                        WriteChannelWeirOrOrificeDataAtNode(edgeId, downSNodeId, false, isWeir, false);
                    }
                }
            }
        }

        // write Conduit Weir Or Orifice Data
        /// <summary>
        /// write Conduit Weir Or Orifice Data
        /// </summary>
        /// <param name="conduitId">id of the conduit</param>
        /// <param name="nodeId">id of End node for this conduit whose invert to be used for validation</param>
        /// <param name="isFirstNodeInLoop">true if this is the first node in the loop</param>
        /// <param name="isWeir">true if it is a weir internal node</param>
        /// <param name="isUpstreamNode">true if it is a upstream node</param>
        private void WriteConduitWeirOrOrificeDataAtNode(int conduitId, int nodeId, bool isFirstNodeInLoop, bool isWeir, bool isUpstreamNode)
        {
            // A virtual conduit is always treated as if the node were its start node, so its start
            // structure is used whichever node is passed.
            bool isStartNode;
            if(this.NetworkInput.ConduitElementInput().ConduitShape(conduitId)==ConduitShapeEnum.TYPE_VIRTUAL)
                isStartNode = true;
            else
                isStartNode = InputData.ConduitControlStructureData.CheckIfNodeIsConduitStartNode(conduitId, nodeId);

            DomainElementType nodeType = this.InputData.GetDomainElementType(nodeId);
            bool isOutfallType = nodeType == DomainElementType.OutfallElementManager;
            // An external or sealed headwall is handled like an outfall, so no control structure
            // is allowed next to it.
            if (!isOutfallType && nodeType == DomainElementType.Headwall)
            {
                // for headwall, external node use outfall validation & no control
                int headwallType = (int)this.InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).
                   ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults").GetValue(nodeId);
                isOutfallType = headwallType == (int)HeadWallBoundaryTypeEnum.EXTERNAL_HEADWALL || headwallType == (int)HeadWallBoundaryTypeEnum.SEALED;
            }

            // Because && binds tighter than ||, a virtual conduit enters this branch even when it
            // has no start structure.
            if (isStartNode && NetworkInput.ConduitElementInput().Physical_HasStartControlStructure(conduitId) || NetworkInput.ConduitElementInput().ConduitShape(conduitId) == ConduitShapeEnum.TYPE_VIRTUAL)
            {
                // A structure next to an outfall or a channel end node is reported to the user and
                // not written.
                if (isOutfallType || nodeType == DomainElementType.DETYPE_CHANNELENDNODE)
                {
                    LinkValidation.CreateNoControlNearOutfallAllowedNotification(this.ScenarioId,
                        conduitId, StructurePositions.Start, this.FileCreator.UserNotificationList, true);
                    return;
                }

                int structID = this.NetworkInput.ConduitElementInput().Physical_StartControlStructureID(conduitId);
                WriteWeirOrOrificeDataInLinkControlStructure(structID, DomainElementType.ConduitElementManager, conduitId, nodeId, isFirstNodeInLoop, isWeir, isUpstreamNode);
            }
            else if (!isStartNode && NetworkInput.ConduitElementInput().Physical_HasStopControlStructure(conduitId))
            {
                if (isOutfallType || nodeType == DomainElementType.DETYPE_CHANNELENDNODE)
                {
                    LinkValidation.CreateNoControlNearOutfallAllowedNotification(this.ScenarioId,
                        conduitId, StructurePositions.Stop, this.FileCreator.UserNotificationList, true);
                    return;
                }
     
                int structID = this.NetworkInput.ConduitElementInput().Physical_StopControlStructure(conduitId);
                // A flap gate set on the conduit but not on the stop structure only produces a
                // notification; the structure is still written.
                bool flapGate = NetworkInput.ConduitElementInput().Physical_HasFlapGate(conduitId);
                if (flapGate)
                {
                    IField isFlap = this.SupportInput.DomainDataSet.FieldManager.
                        SupportElementField("ControlStructureElement_CsHasFlapGate",
                        (int)SupportElementType.ControlStructureElementElementManager);

                    if (!((bool)isFlap.GetValue(structID)))
                    {
                        LinkValidation.CreateControlStructureFlapGateSettingInvalid(this.ScenarioId,
                            conduitId, StructurePositions.Stop, this.FileCreator.UserNotificationList, true);
                    }
                }

                WriteWeirOrOrificeDataInLinkControlStructure(structID, DomainElementType.ConduitElementManager, conduitId, nodeId, isFirstNodeInLoop, isWeir, isUpstreamNode);
            }
        }

        // write Channel Weir Or Orifice Data
        /// <summary>
        /// write Channel Weir Or Orifice Data
        /// </summary>
        /// <param name="channelId">id of the channel</param>
        /// <param name="nodeId">id of End node for this conduit whose invert to be used for validation</param>
        /// <param name="isFirstNodeInLoop">true if this is the first node in the loop</param>
        /// <param name="isWeir">true if it is a weir internal node</param>
        /// <param name="isUpstreamNode">true if it is a upstream node</param>
        private void WriteChannelWeirOrOrificeDataAtNode(int channelId, int nodeId, bool isFirstNodeInLoop, bool isWeir, bool isUpstreamNode)
        {
            // Channels have no virtual shape, so the start or stop side comes only from the node.
            bool isStartNode = InputData.ChannelControlStructureData.CheckIfNodeIsChannelStartNode(channelId, nodeId);

            DomainElementType nodeType = this.InputData.GetDomainElementType(nodeId);
            bool isOutfallType = nodeType == DomainElementType.OutfallElementManager;
            if (!isOutfallType && nodeType == DomainElementType.Headwall)
            {
                // for headwall, external node use outfall validation & no control
                int headwallType = (int)this.InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).
                   ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults").GetValue(nodeId);
                isOutfallType = headwallType == (int)HeadWallBoundaryTypeEnum.EXTERNAL_HEADWALL || headwallType == (int)HeadWallBoundaryTypeEnum.SEALED;
            }

            if (isStartNode && NetworkInput.ChannelElementInput().Physical_HasStartControlStructure(channelId))
            {
                if (isOutfallType || nodeType == DomainElementType.DETYPE_CHANNELENDNODE)
                {
                    LinkValidation.CreateNoControlNearOutfallAllowedNotification(this.ScenarioId,
                        channelId, StructurePositions.Start, this.FileCreator.UserNotificationList, true);
                    return;
                }

                int structID = this.NetworkInput.ChannelElementInput().Physical_StartControlStructureID(channelId);
                WriteWeirOrOrificeDataInLinkControlStructure(structID, DomainElementType.ChannelElementManager, channelId, nodeId, isFirstNodeInLoop, isWeir, isUpstreamNode);
            }
            else if (!isStartNode && NetworkInput.ChannelElementInput().Physical_HasStopControlStructure(channelId))
            {
                if (isOutfallType || nodeType == DomainElementType.DETYPE_CHANNELENDNODE)
                {
                    LinkValidation.CreateNoControlNearOutfallAllowedNotification(this.ScenarioId,
                        channelId, StructurePositions.Stop, this.FileCreator.UserNotificationList, true);
                    return;
                }

                int structID = this.NetworkInput.ChannelElementInput().Physical_StopControlStructure(channelId);
                WriteWeirOrOrificeDataInLinkControlStructure(structID, DomainElementType.ChannelElementManager, channelId, nodeId, isFirstNodeInLoop, isWeir, isUpstreamNode);
            }
        }

        // write Weir Or Orifice Data In Link
        /// <summary>
        /// write Weir Or Orifice Data In Link
        /// </summary>
        /// <param name="controlStructureId">id of control structure</param>
        /// <param name="linkType">type of the link</param>
        /// <param name="linkId">id of link, conduit or channel</param>
        /// <param name="nodeId">id of resolving node of the link</param>
        /// <param name="isFirstNodeInLoop">true if this is the first node in the loop</param>
        /// <param name="isWeir">true if it is a weir internal node</param>
        /// <param name="isUpstreamNode">true if it is a upstream node</param>
        private void WriteWeirOrOrificeDataInLinkControlStructure(int controlStructureId, DomainElementType linkType, int linkId, int nodeId, bool isFirstNodeInLoop, bool isWeir, bool isUpstreamNode)
        {
            int fromBranch;
            int fromSection;
            int toBranch;
            int toSection;
            // The from and to branch and section numbers are fixed before the type is known, so
            // every record type shares one location line.
            GetControlStructureFromToBranchSectionNumber(linkId, nodeId, isFirstNodeInLoop, isUpstreamNode, out fromBranch, out fromSection, out toBranch, out toSection);

            // The position is worked out from the parser's direction, not from isStartNode, so it
            // names the link's own start or stop end.
            StructurePositions position = GetStructurePosition(linkType, linkId, isUpstreamNode);

            IField typeField = this.InputData.DomainDataSet.FieldManager.
                SupportElementField("CsControlStructure",
                (int)SupportElementType.ControlStructureElementElementManager);

            // Each structure type is written in only one of the two passes: weir-like types when
            // isWeir is true, generic orifice only when it is false. Types not listed here are
            // never written.
            switch ((CsControlStructureEnum)typeField.GetValue(controlStructureId))
            {
                // The two rating curve cases share one writer and differ only in the unit system
                // passed to it.
                case CsControlStructureEnum.TYPE_TRADITIONAL_IN_RATING_CURVE:
                    if (isWeir)
                        WriteConduitControlFunctionType(linkType, linkId, position, controlStructureId, UnitConversionManager.UnitSystemIndex.Si, nodeId, fromBranch, fromSection, toBranch, toSection);
                    break;

                case CsControlStructureEnum.TYPE_TRADITIONAL_US_RATING_CURVE:
                    if (isWeir)
                        WriteConduitControlFunctionType(linkType, linkId, position, controlStructureId, UnitConversionManager.UnitSystemIndex.UsCustomary, nodeId, fromBranch, fromSection, toBranch, toSection);
                    break;

                case CsControlStructureEnum.TYPE_EXPLICIT_OUTLET_RATING:
                    if (isWeir)
                    {
                        WriteOutletRatingCurveType(linkType, linkId, position, controlStructureId, nodeId, fromBranch, fromSection, toBranch, toSection);
                    }
                    break;

                case CsControlStructureEnum.TYPE_GENERIC_WEIR:
                    if (isWeir)
                    {
                        WriteWeirStructureType(linkType, linkId, position, controlStructureId, nodeId, fromBranch, fromSection, toBranch, toSection);
                    }
                    break;

                case CsControlStructureEnum.TYPE_GENERIC_ORIFICE:
                    if (!isWeir)
                    {
                        WriteOrificeStructureType(linkType, linkId, position, controlStructureId, nodeId, fromBranch, fromSection, toBranch, toSection);
                    }
                    break;
            }
        }

        /// <summary>
        /// get structure position
        /// </summary>
        /// <param name="linkType">type of the link</param>
        /// <param name="linkId">id of link, conduit or channel</param>
        /// <param name="isUpstreamNode">true if upstream node</param>
        /// <returns>the position</returns>
        private StructurePositions GetStructurePosition(DomainElementType linkType, int linkId, bool isUpstreamNode)
        {
            // The virtual conduit position applies only at the upstream node; any other call falls
            // through to start or stop.
            if (linkType == DomainElementType.ConduitElementManager &&
                this.NetworkInput.ConduitElementInput().ConduitShape(linkId) == ConduitShapeEnum.TYPE_VIRTUAL &&
                isUpstreamNode)
                return StructurePositions.VirtualConduit;

            // When the parser runs against the link's drawn direction, its upstream end is the
            // link's stop end. Example: a reversed link at its upstream node gives Stop.
            StructurePositions position = (isUpstreamNode && NetworkParser.GetParserDirectionSameAsUI(linkId))
                || (!isUpstreamNode && !NetworkParser.GetParserDirectionSameAsUI(linkId))
                    ? StructurePositions.Start : StructurePositions.Stop;

            return position;
        }

        /// <summary>
        /// Get FromToBranchSectionNumber for Control Structure
        /// </summary>
        /// <param name="linkId">id of the link, may be conduit or channel</param>
        /// <param name="nodeId">the node of the link</param>
        /// <param name="isFirstNodeInLoop">true if is the first node in the loop</param>
        /// <param name="isUpstreamNode">true if it is the upstream node</param>
        /// <param name="fromBranch">from branch</param>
        /// <param name="fromSection">from section</param>
        /// <param name="toBranch">to branch</param>
        /// <param name="toSection">to section</param>
        private void GetControlStructureFromToBranchSectionNumber(int linkId, int nodeId, bool isFirstNodeInLoop, bool isUpstreamNode, out int fromBranch, out int fromSection, out int toBranch, out int toSection)
        {
            // For the first node in a loop the structure spans from the node's branch, at its
            // upstream section, into section 1 of the link's branch.
            if (isFirstNodeInLoop)
            {
                fromBranch = NetworkParser.GetBranchNumberOfNode(nodeId);
                fromSection = NetworkParser.GetNodeUpStreamSectionNumber(nodeId); // upstream section number
                // although control structure is a part of the following link
                // it is still placed at the upstream part
                // that is why we are using upstream section number

                toBranch = NetworkParser.GetBranchNumberOfPipe(linkId);
                // Section 1 is assumed to be the first section of the branch that holds the link.
                toSection = 1;
            }
            else
            {
                // Off the first loop node, the structure sits inside one section of one branch, so
                // the from and to values match.
                fromBranch = NetworkParser.GetBranchNumberOfPipe(linkId);
                if (isUpstreamNode)
                    fromSection = NetworkParser.GetLinkUpStreamSectionNumber(linkId);
                else
                    fromSection = NetworkParser.GetLinkUpStreamSectionNumber(linkId) + 1; // downstream section

                toBranch = fromBranch;
                toSection = fromSection;
            }
        }

        /// <summary>
        /// write Conduit Control Function Type for control structure
        /// </summary>
        /// <param name="linkType">type of link</param>
        /// <param name="linkId">id of conduit or link</param>
        /// <param name="position">position of the structure</param>
        /// <param name="structID">id of structure</param>
        /// <param name="functionUnitSystem">unit system index</param>
        /// <param name="nodeId">resolving node id</param>
        /// <param name="fromBranch">from branch</param>
        /// <param name="fromSection">from section</param>
        /// <param name="toBranch">to branch</param>
        /// <param name="toSection">to section</param>
        private void WriteConduitControlFunctionType(DomainElementType linkType, int linkId, StructurePositions position, int structID, UnitConversionManager.UnitSystemIndex functionUnitSystem, int nodeId, int fromBranch, int fromSection, int toBranch, int toSection)
        {
            double controlStage;
            double controlDischarge;
            double crestElevation;
            bool hasFlapGate;
            this.InputData.LinkControlStructureData.GetConduitControlFunctionData(structID, out controlStage,
                out controlDischarge, out crestElevation, out hasFlapGate, functionUnitSystem);

            // The link invert at the node is compared against the crest; a virtual conduit uses
            // the higher of its two end node inverts.
            double controlStageId = this.GetLinkInvertAtNode(linkType, linkId, nodeId, position);
            // Validation only adds user notifications; the record is written whatever the outcome.
            LinkValidation.ValidateControlFunctionTypeData(this.ScenarioId, linkId, controlStage,
                controlDischarge, position, this.FileCreator.UserNotificationList, true);
            LinkValidation.ValidateControlStructureCrestElevationWithLinkInvert(this.ScenarioId,
                linkId, crestElevation, controlStageId, position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);

            int isFlap = hasFlapGate ? 1 : 0;

            // write formated string
            this.SW.WriteLine();
            this.SW.Write(" {0, 9:G}", fromBranch);
            this.SW.Write(" {0, 9:G}", fromSection);
            this.SW.Write(" {0, 9:G}", toBranch);
            this.SW.WriteLine(" {0, 9:G}", toSection);

            this.SW.WriteLine();
            // The first field is -1 for this structure type, and the fields left at 0 keep the
            // column layout of the record.
            this.SW.Write(" {0, 9:G}", -1);   // cat 1 always
            WriteDouble(" {0, 9:G}", controlStage);
            WriteDouble(" {0, 9:G}", controlDischarge);
            WriteDouble(" {0, 9:G}", crestElevation);
            WriteDouble(" {0, 9:G}", 0);   // travel distance, not used anymore
            WriteDouble(" {0, 9:G}", 0);   // weir band height
            this.SW.Write(" {0, 9:G}", isFlap);
            WriteDouble(" {0, 9:G}", 0);   // 1/2 tank area, not used anymore
            WriteDoubleLine(" {0, 9:G}", 0);   // orifice area, not used anymore
        }

        /// <summary>
        /// write Outlet Rating Curve Type for control structure
        /// </summary>
        /// <param name="linkType">type of link</param>
        /// <param name="linkId">id of conduit or link</param>
        /// <param name="position">position of the structure</param>
        /// <param name="structID">id of structure</param>
        /// <param name="nodeId">resolving node id</param>
        /// <param name="fromBranch">from branch</param>
        /// <param name="fromSection">from section</param>
        /// <param name="toBranch">to branch</param>
        /// <param name="toSection">to section</param>
        private void WriteOutletRatingCurveType(DomainElementType linkType, int linkId, StructurePositions position, int structID, int nodeId, int fromBranch, int fromSection, int toBranch, int toSection)
        {
            double invert = 0;
            bool isTailwaterControlled;
            double[] discharges;
            double[] controlStages;
            this.InputData.LinkControlStructureData.GetOutletRatingCurveData(structID, out invert,
                out isTailwaterControlled, out discharges, out controlStages);

            LinkValidation.ValidateDepthDischargeCurve(this.ScenarioId, linkId, discharges,
                controlStages, position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);

            double controlStageId = this.GetLinkInvertAtNode(linkType, linkId, nodeId, position);
            LinkValidation.ValidateControlStructureCrestElevationWithLinkInvert(this.ScenarioId,
                linkId, invert, controlStageId, position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);

            // Flags go to the file as 1 or 0 instead of bool text.
            int isTailwaterControl = isTailwaterControlled ? 1 : 0;
            int numPoints = discharges.Length;

            // write formated string
            this.SW.WriteLine();
            this.SW.Write(" {0, 9:G}", fromBranch);
            this.SW.Write(" {0, 9:G}", fromSection);
            this.SW.Write(" {0, 9:G}", toBranch);
            this.SW.WriteLine(" {0, 9:G}", toSection);

            this.SW.WriteLine();
            // The point count is written as a negative number. Example: a 5-point curve writes -5,
            // followed by stages on one line and discharges on the next.
            this.SW.Write(" {0, 9:G}", -numPoints);  // negative number of numPoints
            this.SW.Write(" {0, 9:G}", 0);
            this.SW.Write(" {0, 9:G}", 0);

            WriteDouble(" {0, 9:G}", invert);
            WriteDouble(" {0, 9:G}", 0);
            WriteDouble(" {0, 9:G}", 0); // not grab as it is not used in weir, just to keep match with CIS Dynamics
            this.SW.Write(" {0, 9:G}", isTailwaterControl);
            WriteDouble(" {0, 9:G}", 0);
            WriteDoubleLine(" {0, 9:G}", 0); // not grab as it is not used in weir, just to keep match with CIS Dynamics

            this.SW.WriteLine();
            // Stages are indexed with the discharge count, so both arrays need at least the same
            // length.
            for (int i = 0, iMax = numPoints; i < iMax; i++)
                WriteDouble(" {0, 9:G}", controlStages[i]);
            this.SW.WriteLine();

            this.SW.WriteLine();
            for (int i = 0, iMax = numPoints; i < iMax; i++)
                WriteDouble(" {0, 9:G}", discharges[i]);
            this.SW.WriteLine();
        }

        /// <summary>
        /// write Weir StructureType for control structure
        /// </summary>
        /// <param name="linkType">type of link</param>
        /// <param name="linkId">id of conduit or link</param>
        /// <param name="position">position of the structure</param>
        /// <param name="structID">id of structure</param>
        /// <param name="nodeId">resolving node id</param>
        /// <param name="fromBranch">from branch</param>
        /// <param name="fromSection">from section</param>
        /// <param name="toBranch">to branch</param>
        /// <param name="toSection">to section</param>
        private void WriteWeirStructureType(DomainElementType linkType, int linkId, StructurePositions position, int structID, int nodeId, int fromBranch, int fromSection, int toBranch, int toSection)
        {
            double crestElevation;
            bool hasFlapGate;
            double baseLength;
            double dischargeCoefficient;

            CsStructureWeirTypeEnum strucWeirType;
            this.InputData.LinkControlStructureData.GetWeirGenericData(structID, out crestElevation,
                out hasFlapGate, out baseLength, out dischargeCoefficient,
                out strucWeirType);

            // weir type
            LinkValidation.ValidateWeirType(this.ScenarioId, linkId, strucWeirType, position,
                this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);

            double controlStageId = this.GetLinkInvertAtNode(linkType, linkId, nodeId, position);
            LinkValidation.ValidateControlStructureCrestElevationWithLinkInvert(this.ScenarioId,
                linkId, crestElevation, controlStageId, position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);
            LinkValidation.ValidateWeirCoefficient(this.ScenarioId, linkId, dischargeCoefficient,
                position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);
            LinkValidation.ValidateControlStructureCrestTopElevation(this.ScenarioId, linkId,
                crestElevation, baseLength, position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);

            // hasFlapGate from the generic weir data is written as 1 or 0 in the FLAP column.
            int isFlap = hasFlapGate ? 1 : 0;
            int weirType;
            double baseWidth, slope, weirEndCoefficient;
            int numberOfContractions;
            GetWeirPhysicalData(linkId, position, structID, strucWeirType,out weirType, out baseWidth, out slope,
                out numberOfContractions,out weirEndCoefficient);

            // write formated string
            this.SW.WriteLine();
            this.SW.Write(" {0, 9:G}", fromBranch);
            this.SW.Write(" {0, 9:G}", fromSection);
            this.SW.Write(" {0, 9:G}", toBranch);
            this.SW.WriteLine(" {0, 9:G}", toSection);

            this.SW.WriteLine();
            this.SW.Write(" {0, 9:G}", weirType);
            WriteDouble(" {0, 9:G}", baseWidth);
            WriteDouble(" {0, 9:G}", dischargeCoefficient);
            WriteDouble(" {0, 9:G}", crestElevation);
            WriteDouble(" {0, 9:G}", baseLength);
            WriteDouble(" {0, 9:G}", slope);
            this.SW.Write(" {0, 9:G}", isFlap);
            WriteDouble(" {0, 9:G}", weirEndCoefficient);
            // A negative contraction count is written as 0; it goes through
            // ValidateNumberOfContractions before this.
            if (numberOfContractions < 0)
                numberOfContractions = 0;
            this.SW.WriteLine(" {0, 9:G}", numberOfContractions);
        }

        /// <summary>
        /// Get Weir Physical Data
        /// </summary>
        /// <param name="linkId">id of the link, may be conduit or channel</param>
        /// <param name="position">position of structure</param>
        /// <param name="structID">control structure Id</param>
        /// <param name="strucWeirType">weir type</param>
        /// <param name="weirType">out weir type</param>
        /// <param name="baseWidth">base width or diameter of weir</param>
        /// <param name="slope">slope value of weir</param>
        /// <param name="numberOfContractions">number of contractions value</param>
        /// <param name="weirEndCoefficient">end coefficient</param>
        private void GetWeirPhysicalData(int linkId, StructurePositions position, int structID, CsStructureWeirTypeEnum strucWeirType,
            out int weirType, out double baseWidth, out double slope, out int numberOfContractions, out double weirEndCoefficient)
        {
            switch (strucWeirType)
            {
                // Traverse, V-notch and trapezoidal weirs all write type 1; only side-flow writes
                // 2, and an unknown type writes 0 with all values zeroed.
                case CsStructureWeirTypeEnum.CsTransverseWeirType:
                    weirType = 1;
                    this.InputData.LinkControlStructureData.GetTraverseWeirData(structID,
                      out baseWidth, out numberOfContractions);

                    slope = 0.0;
                    weirEndCoefficient = 0.0;
                    LinkValidation.ValidateNumberOfContractions(this.ScenarioId, linkId, numberOfContractions,
                        position, this.FileCreator.UserNotificationList, true);
                    break;

                case CsStructureWeirTypeEnum.CsSideFlowWeirType:
                    weirType = 2;
                    this.InputData.LinkControlStructureData.GetSideFlowWeirData(structID, out baseWidth);
                    slope = 0.0;
                    numberOfContractions = 0;
                    weirEndCoefficient = 0.0;
                    break;

                case CsStructureWeirTypeEnum.CsVNotchWeirType:
                    weirType = 1;
                    baseWidth = 0.0;
                    double vAngle;    // in radians
                    this.InputData.LinkControlStructureData.GetVNotchWeirData(structID, out vAngle);
                    LinkValidation.ValidateVNotchWeirAngle(this.ScenarioId, linkId, vAngle,
                        position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);
                    // The side slope is the tangent of half the notch angle. Example: a 90° notch
                    // (π/2 rad) gives tan(π/4) = 1.
                    slope = Math.Tan(vAngle / 2.0);
                    numberOfContractions = 0;
                    weirEndCoefficient = 0.0;
                    break;

                case CsStructureWeirTypeEnum.CsTrapezoidalWeirType:
                    weirType = 1;
                    this.InputData.LinkControlStructureData.GetTrapezoidalWeirData(structID, out baseWidth,
                        out slope, out numberOfContractions, out weirEndCoefficient);

                    LinkValidation.ValidateTrapezoidalWeirData(this.ScenarioId, linkId, numberOfContractions,
                        weirEndCoefficient, slope, position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);
                    break;

                default:
                    weirType = 0;
                    baseWidth = 0.0;
                    slope = 0.0;
                    numberOfContractions = 0;
                    weirEndCoefficient = 0.0;
                    break;

            }

            // A V-notch has a base width of 0, so it is left out of the length check.
            if (strucWeirType != CsStructureWeirTypeEnum.CsVNotchWeirType)
                LinkValidation.ValidateWeirLength(this.ScenarioId, linkId,
                    strucWeirType, baseWidth, position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);
        }

        /// <summary>
        /// write OrificeStructureType for control structure
        /// </summary>
        /// <param name="linkType">type of link</param>
        /// <param name="linkId">id of conduit or link</param>
        /// <param name="position">position of the structure</param>
        /// <param name="structID">id of structure</param>
        /// <param name="nodeId">resolving node id</param>
        /// <param name="fromBranch">from branch</param>
        /// <param name="fromSection">from section</param>
        /// <param name="toBranch">to branch</param>
        /// <param name="toSection">to section</param>
        private void WriteOrificeStructureType(DomainElementType linkType,
            int linkId, StructurePositions position, int structID, int nodeId, int fromBranch, int fromSection, int toBranch, int toSection)
        {
            double invertElevation;
            double dischargeCoefficient;
            bool isSubmerged;

            CsStructureOrificeTypeEnum orificeType;
            CsOrificeShapeEnum strucOrificeShape;
            this.InputData.LinkControlStructureData.GetOrificeGenericData(structID,
                out invertElevation, out dischargeCoefficient, out isSubmerged, out orificeType, out strucOrificeShape);

            double controlStageId = this.GetLinkInvertAtNode(linkType, linkId, nodeId, position);
            LinkValidation.ValidateControlStructureCrestElevationWithLinkInvert(this.ScenarioId,
                linkId, invertElevation, controlStageId, position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);

            int isCircular;
            // Note that isCircular is 0 for a circular orifice type and 1 for any other type.
            if (orificeType == CsStructureOrificeTypeEnum.TYPE_CIRCULAR)
                isCircular = 0;
            else
                isCircular = 1;

            // The submerged flag is what gets written in the FLAP column.
            int isFlap = isSubmerged ? 1 : 0;
            // Only orificeDimension2 starts at 0; a circular orifice leaves it 0, so HEIGHT is
            // written as 0.
            double orificeDimension1, orificeDimension2 = 0.0;
            // Which dimensions are read depends on the shape enum, while the type enum picks the
            // first written value.
            if (strucOrificeShape == CsOrificeShapeEnum.CsCircleOrificeType)
            {
                this.InputData.LinkControlStructureData.GetCircularOrificeData(structID, out orificeDimension1);
                LinkValidation.ValidateCircularOrificeDiameter(this.ScenarioId, linkId,
                    orificeDimension1, position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);
            }
            else
            {
                this.InputData.LinkControlStructureData.GetRectangularOrificeData(structID,
                    out orificeDimension1, out orificeDimension2);
                LinkValidation.ValidateRectangularOrificeWidthHeight(this.ScenarioId, linkId,
                    orificeDimension1, orificeDimension2, position, this.FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);
            }

            // write formated string
            this.SW.WriteLine();
            this.SW.Write(" {0, 9:G}", fromBranch);
            this.SW.Write(" {0, 9:G}", fromSection);
            this.SW.Write(" {0, 9:G}", toBranch);
            this.SW.WriteLine(" {0, 9:G}", toSection);

            this.SW.WriteLine();
            this.SW.Write(" {0, 9:G}", isCircular);
            WriteDouble(" {0, 9:G}", invertElevation);
            WriteDouble(" {0, 9:G}", orificeDimension1);
            WriteDouble(" {0, 9:G}", orificeDimension2);
            WriteDouble(" {0, 9:G}", dischargeCoefficient);
            this.SW.Write(" {0, 9:G}", isFlap);
            this.SW.WriteLine();
        }

        /// <summary>
        /// Get link Invert at the node
        /// </summary>
        /// <param name="linkType">type of link</param>
        /// <param name="linkId">id of the link</param>
        /// <param name="nodeId">id of node</param>
        /// <param name="position">position of link</param>
        /// <returns>the invert</returns>
        private double GetLinkInvertAtNode(DomainElementType linkType, int linkId, int nodeId, StructurePositions position)
        {
            double controlStageId;
            if (linkType == DomainElementType.ConduitElementManager)
            {
                if (position == StructurePositions.VirtualConduit)
                    controlStageId = GetVirtualConduitHigherInvert(linkId);
                else
                    controlStageId = this.InputData.GetConduitInvertAtNode(linkId, nodeId);
            }
            else
            {
                controlStageId = this.InputData.GetNaturalChannelInvertAtNode(linkId, nodeId);
            }

            return controlStageId;
        }

        /// <summary>
        /// Get higher invert of the virtual conduit
        /// </summary>
        /// <param name="virtualConduitId">id of the conduit</param>
        /// <returns>the invert</returns>
        private double GetVirtualConduitHigherInvert(int virtualConduitId)
        {
            int upstreamNodeId = this.NetworkInput.ConduitElementInput().HMITopologyStartNodeID(virtualConduitId);
            int downstreamNodeId = this.NetworkInput.ConduitElementInput().HMITopologyStopNodeID(virtualConduitId);
            double upstreamInvert = this.InputData.GetNodeInvert(upstreamNodeId);
            double downstreamInvert = this.InputData.GetNodeInvert(downstreamNodeId);

            // The higher of the two end node inverts is used. If they are equal, the downstream
            // value is returned, which is the same number.
            return upstreamInvert > downstreamInvert ? upstreamInvert : downstreamInvert;
        }

        /// <summary>
        /// Release all resource used by the object
        /// </summary>
        public override void Dispose()
        {
            // The base class releases the objects the input creator created.
            base.Dispose(); // let the base handle any object created by the InputCreator (MInput,CInput,...)
        }
    }
}
