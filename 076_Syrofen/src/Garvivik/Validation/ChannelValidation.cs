/*
 * Checks one channel element at a time against the elements at its two ends and records each
 * problem as a user notification. Validate(int) sets the current channel id and clears the cached
 * element. It then checks length, cross-section ends and active ends. Only if the last two pass
 * does it go on to inverts and slope, looped connections and control structures. Each check
 * appends to the inherited UserNotifications list, which the public entry points copy out and then
 * clear. The id field and the cached channelEle are shared by all private checks, so one instance
 * handles one channel per call.
 */
using System;
using System.Collections;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Garvivik.Validation
{
	/// <summary>
	/// Fields used below but not declared here, such as networkinput, inputData, scenarioId and
	/// UserNotifications, come from HydraulicValidationBase; this class only assigns or reads them.
	/// </summary>
	public class ChannelValidation : HydraulicValidationBase
    {
        #region Private Members

	    /// <summary>
	    /// Id of the channel being validated. Both public entry points set it before any private
	    /// check runs, and every check reads it rather than taking the id as a parameter.
	    /// </summary>
	    private int id;
        /// <summary>
        /// Maps element ids to their domain element type. ValidateInverts and
        /// ValidateChannelInvertToAdjacentNode cast the looked-up value directly, so each end node
        /// id they pass is expected to be in the table.
        /// </summary>
        private IDictionary elementIdTypeTable;
        /// <summary>
        /// Not read by this class; it is passed unchanged to LinkValidation.ValidateLinkSlope when
        /// a slope is checked.
        /// </summary>
        private Hashtable linkIdParserUISameDirectionTable;

        //We should only get the channel element once per validated channel.
        ChannelElement channelEle = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the shared inputs for all later checks. The scenario id is read once here, so
        /// every notification this instance creates carries the scenario that was active at
        /// construction.
        /// </summary>
        public ChannelValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, InputData inputData, Hashtable linkIdParserUISameDirectionTable, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, License license)
            : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {
            this.networkinput = networkinput;
            this.supportinput = supportinput;
            // The id-to-type table is built once per instance and reused for every channel
            // validated through it.
            this.elementIdTypeTable = networkinput.DomainDataSet.DomainElementIdTable(false);
            this.inputData = inputData;
            this.linkIdParserUISameDirectionTable = linkIdParserUISameDirectionTable;
            InitializeNotifications(32);
            // Captured once. A later change of active scenario is not seen by this instance.
            scenarioId = networkinput.DomainDataSet.ScenarioManager.ActiveScenarioID;
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Resolves through the cached ChannelElement, so the label belongs to whichever channel id
        /// is current.
        /// </summary>
        private string Label
        {
            get
            {
                return ChannelElement.Label;
            }
        }

        /// <summary>
        /// Loads the element for the current id on first use and keeps it in channelEle. The entry
        /// points reset channelEle to null whenever id changes, so an element cached for an earlier
        /// channel is not returned for a new one.
        /// </summary>
        private ChannelElement ChannelElement
        {
            get 
            {
                if (channelEle == null)
                    channelEle = (ChannelElement)networkinput.DomainDataSet.ChannelElementManager.Element(id);
                return channelEle; 
            }
        }

        #endregion

        #region Public Methods

        public override void Validate()
        {
        }

        /// <summary>
        /// Runs the full set of checks for one channel outside a calculation; each helper here
        /// passes false for the in-calculation flag. Results go to the notification manager rather
        /// than to a caller's list.
        /// </summary>
        public void Validate(int id)
        {
            // The cache is cleared before id changes, so the next ChannelElement access loads the
            // element for the new id.
            channelEle = null;
            this.id = id;
            // The length check runs unconditionally, so a zero or bad length is reported even when
            // the end checks below fail.
            ValidateChannelLength();
            // The && short-circuits: the active-node check runs only when some end has a cross
            // section. The invert, loop and control-structure checks run only when both pass,
            // because they read end-node data that may be missing otherwise.
            if (ValidateChannelStartStopCrossSectionNode() && ValidateActiveUpAndDownStreamNodes())
            {                
                ValidateInverts(false);
                ValidateLoopedChannel();
                ValidateControlStructure();
            }
            // Moves this channel's notifications to the manager and empties the list, so the next
            // channel validated by this instance starts with none.
            if (UserNotifications.Count > 0)
            {
                UserNotificationManager.AddRange(UserNotifications);
                UserNotifications.Clear();
            }
        }

        /// <summary>
        /// Runs only the invert and slope check, with the in-calculation flag set to true, and
        /// copies any notifications into the caller's list instead of the manager.
        /// </summary>
        public void ValidateChannelInvertsAndSlope(int channelId, IList userNotificationList)
        {
            try
            {
                // Cleared first so notifications left from an earlier call on this instance are
                // not copied into this caller's list.
                UserNotifications.Clear();
                channelEle = null;
                id = channelId;
                ValidateInverts(true);
            }
            finally 
            {
                // In a finally block, so notifications produced before an exception escapes
                // ValidateInverts still reach the caller's list; the exception then propagates.
                if (UserNotifications.Count > 0)
                {
                    for (int i = 0; i < UserNotifications.Count; i++)
                        userNotificationList.Add(UserNotifications[i]);

                    UserNotifications.Clear();
                }
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Chooses the user-defined length when the channel is flagged as user-defined, and
        /// otherwise the scaled length of its drawn geometry. The length check and the slope both
        /// use this value.
        /// </summary>
        private double GetLength()
        {
            double retVal;
            if (ChannelElement.Physical_IsUserDefined)
                retVal = ChannelElement.Physical_UserDefinedLength;
            else
                retVal = ChannelElement.HMIGeometryScaledLength;
            return retVal;
        }

        private void ValidateChannelLength()
        {
            double length = GetLength();
            // LinkValidation decides what lengths are invalid; this method only supplies the
            // length, the channel id and type, and the notification list to append to.
            LinkValidation.ValidateLength(scenarioId, id, length, DomainElementType.ChannelElementManager, inputData, UserNotifications, NumericFormatterMap, false);
        }

        /// <summary>
        /// Validate that there's a node or headwall with cross section that's attached to the base channel element
        /// </summary>
        /// <returns></returns>
        private bool ValidateChannelStartStopCrossSectionNode()
        {          
            // Returns true when at least one end is a cross-section node (BaseNodeElementManager
            // type, which counts as having a cross section) or a headwall whose
            // Physical_HeadwallHasCrossSection field is true. Otherwise it adds one error and
            // returns false. Example: start is a manhole and stop is a headwall with the flag
            // false. Neither early return fires, and the stop end is a headwall, so the
            // "hcdi.error..." text id is used. When neither end is a node or headwall, the
            // MessageKeys text id is used.
            bool startNodeHasCrossSection = false;
            
            int startNodeId = NetworkInput.ChannelElementInput().HMITopologyStartNodeID(id);
            int startNodeType = (int)InputData.GetDomainElementType(startNodeId);
            // Element types are compared as ints because GetDomainElementType returns the enum and
            // the constants are cast the same way.
            bool startNodeIsHeadwallOrNode = startNodeType == (int)DomainElementType.BaseNodeElementManager || startNodeType == (int)DomainElementType.Headwall;
            if (startNodeIsHeadwallOrNode)
            {
                if (startNodeType == (int)DomainElementType.BaseNodeElementManager)
                {
                    startNodeHasCrossSection = true;
                }
                else
                {
                    // A headwall carries its cross-section flag as a physical field rather than a
                    // type, so the value is read for this node id and unboxed to bool.
                    IField headwallHasCrossSectionField = InputData.DomainDataSet.DomainElementManager(startNodeType).DomainElementField("Physical_HeadwallHasCrossSection", StandardAlternativeName.Physical);
                    startNodeHasCrossSection = (bool)headwallHasCrossSectionField.GetValue(startNodeId);
                }
            }
            
            bool stopNodeHasCrossSection = false;
            
            // Same classification as the start end, done independently so both ends are known
            // before choosing the message.
            int stopNodeId = NetworkInput.ChannelElementInput().HMITopologyStopNodeID(id);
            int stopNodeType = (int)InputData.GetDomainElementType(stopNodeId);
            bool stopNodeIsHeadwallOrNode = stopNodeType == (int)DomainElementType.BaseNodeElementManager || stopNodeType == (int)DomainElementType.Headwall;
            if (stopNodeIsHeadwallOrNode)
            {
                if (stopNodeType == (int)DomainElementType.BaseNodeElementManager)
                {
                    stopNodeHasCrossSection = true;
                }
                else
                {
                    IField headwallHasCrossSectionField = InputData.DomainDataSet.DomainElementManager(stopNodeType).DomainElementField("Physical_HeadwallHasCrossSection", StandardAlternativeName.Physical);
                    stopNodeHasCrossSection = (bool)headwallHasCrossSectionField.GetValue(stopNodeId);
                }
            }
           
            // One qualifying end is enough; a channel with a cross section at either end passes.
            if (startNodeIsHeadwallOrNode == true)
            {
                if (startNodeHasCrossSection == true)
                    return true;
            }

            if (stopNodeIsHeadwallOrNode == true)
            {
                if (stopNodeHasCrossSection == true)
                    return true;
            }

            //Errors
            string textId = MessageKeys.ChannelValidationChannelStartNodeHasNoCrossSectionAndChannelStopNodeHasNoCrossSection.ToString();

            if (startNodeIsHeadwallOrNode == false && stopNodeIsHeadwallOrNode == false)
                textId = MessageKeys.ChannelValidationChannelStartNodeHasNoCrossSectionAndChannelStopNodeHasNoCrossSection.ToString();
            else if (startNodeIsHeadwallOrNode == true || stopNodeIsHeadwallOrNode == true)
            {
                if (startNodeHasCrossSection == false && stopNodeHasCrossSection == false)
                {
                    textId = "hcdi.error.CrossSectionInputCreatorBaseChannelElementNotConnectedToHasCrossSectionNode";
                }
            }

            // The error is attached to the channel (channel manager type and channel id) in the
            // captured scenario, under the "HydraulicsValidationSource" source.
            IUserNotification userNotification = new CalculationUserNotification((int)DomainElementType.ChannelElementManager, 
                NotificationLevel.Error, textId, "HydraulicsValidationSource", id,
                string.Empty, ScenarioId);
            UserNotifications.Add(userNotification);
            return false;
        }

        //If the channel is start or stop at a cross section, then the invert is the start or stop point of the cross section node.
        //Otherwise the invert is validated against the adjacent node, structure, pond or outfall.
        private void ValidateInverts(bool inCalculation)
        {
            // Both inverts start as the channel's stored link inverts, read through the
            // StormSewerLink manager by channel id. Either may be replaced below by the invert of
            // a cross-section node or the adjacent node before the slope is computed.
            double upstreamInvert = (double) NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.StormSewerLink).DomainElementField("Physical_UpstreamInvert", StandardAlternativeName.Physical).GetValue(id);
            double downstreamInvert = (double)NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.StormSewerLink).DomainElementField("Physical_DownstreamInvert", StandardAlternativeName.Physical).GetValue(id);

            int startNodeId = NetworkInput.ChannelElementInput().HMITopologyStartNodeID(id);
            int endNodeId = NetworkInput.ChannelElementInput().HMITopologyStopNodeID(id);

            // Each flag records whether a usable invert was obtained for its end. The slope is
            // computed only when both are true, so a failed end suppresses the slope check without
            // adding a notification of its own.
            bool upNodeInvertCalculated = false;
            bool downNodeInvertCalculated = false;

            // Classifies the start end with the same node-or-headwall and cross-section rules as
            // ValidateChannelStartStopCrossSectionNode, but reads the type from
            // elementIdTypeTable.
            int startNodeType = (int)elementIdTypeTable[startNodeId];
            bool startNodeIsHeadwallOrNode = startNodeType == (int)DomainElementType.BaseNodeElementManager || startNodeType == (int)DomainElementType.Headwall;
            bool startHasCrossSection = false;
            if (startNodeIsHeadwallOrNode)
            {
                if (startNodeType == (int)DomainElementType.BaseNodeElementManager)
                {
                    startHasCrossSection = true;
                }
                else
                {
                    IField headwallHasCrossSectionField = NetworkInput.DomainDataSet.DomainElementManager(startNodeType).DomainElementField("Physical_HeadwallHasCrossSection", StandardAlternativeName.Physical);
                    startHasCrossSection = (bool)headwallHasCrossSectionField.GetValue(startNodeId);
                }
            }
            // At a cross-section end the channel invert is the cross-section node's invert. A
            // ValidationException from that lookup is swallowed and leaves the flag false, which
            // skips the slope.
            if (startNodeIsHeadwallOrNode && startHasCrossSection)
            {
                try
                {
                    upstreamInvert = inputData.GetInvertOfChannelCrossSectionNode(startNodeId);
                    upNodeInvertCalculated = true;
                }
                catch (ValidationException) 
                {
                    upNodeInvertCalculated = false;
                }
            }
            else
            {
                DomainElementType startNodeElementType = inputData.GetDomainElementType(startNodeId);
                // CON-001097; Story 15    
                if (!NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToUpstream(id) || startNodeElementType == DomainElementType.Headwall)
                {
                    ValidateChannelInvertToAdjacentNode(LinkStartStopEnum.Start, upstreamInvert, startNodeId, inCalculation);
                    upNodeInvertCalculated = true;
                }
                else
                {
                    // A pond outlet structure cannot supply the invert here, so an invert-not-set
                    // notification is added, labelled with the "StartTitleCase" text. The flag
                    // stays false, so no slope is checked.
                    if (startNodeElementType == DomainElementType.PondOutletStructureElementManager)
                    {
                        string linkConnectingNode = Syrofen.Support.Support.TextManager.Current["StartTitleCase"];
                        LinkValidation.CreateLinkInvertNotSetNotification(scenarioId, id, 
                            linkConnectingNode, UserNotifications, false);
                    }
                    else
                    {
                        try
                        {
                            // The node's own invert replaces the stored one. It is still compared
                            // to the adjacent element when the node is an outfall or headwall
                            // whose boundary points at another node, because that comparison
                            // follows the boundary to the referenced element.
                            upstreamInvert = inputData.GetNodeInvert(startNodeId);
                            // For headwall connect/disconnect to outfall, we will validate that
                            // too.  
                            if ((startNodeElementType == DomainElementType.OutfallElementManager && NetworkInput.OutfallElementInput().BoundaryConditionType(startNodeId) == BoundaryConditionTypeEnum.OtherNode)
                                || (startNodeElementType == DomainElementType.Headwall 
                                    && (int) NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults").GetValue(startNodeId) == (int) HeadwallPointNodeHeadwallTypeEnum.OtherNode))
                            {
                                ValidateChannelInvertToAdjacentNode(LinkStartStopEnum.Start, upstreamInvert, startNodeId, inCalculation);
                            }
                            // Marked usable even when no comparison ran, since the invert came
                            // straight from the node.
                            upNodeInvertCalculated = true;
                        }
                        catch (ValidationException)
                        {
                            upNodeInvertCalculated = false;
                        }
                    }
                }
            }


            // Mirrors the start-end logic for the stop end, using the downstream invert, the
            // set-to-downstream flag and the "StopTitleCase" label.
            int endNodeType = (int)elementIdTypeTable[endNodeId];
            bool endNodeIsHeadwallOrNode = endNodeType == (int)DomainElementType.BaseNodeElementManager || endNodeType == (int)DomainElementType.Headwall;
            bool downHasCrossSection = false;
            if (endNodeIsHeadwallOrNode)
            {
                if (endNodeType == (int)DomainElementType.BaseNodeElementManager)
                {
                    downHasCrossSection = true;
                }
                else
                {
                    IField headwallHasCrossSectionField = NetworkInput.DomainDataSet.DomainElementManager(endNodeType).DomainElementField("Physical_HeadwallHasCrossSection", StandardAlternativeName.Physical);
                    downHasCrossSection = (bool)headwallHasCrossSectionField.GetValue(endNodeId);
                }
            }

            if (endNodeIsHeadwallOrNode && downHasCrossSection)
            {
                try
                {
                    downstreamInvert = inputData.GetInvertOfChannelCrossSectionNode(endNodeId);
                    downNodeInvertCalculated = true;
                }
                catch (ValidationException)
                {
                    downNodeInvertCalculated = false;
                }
            }
            else
            {
                DomainElementType endNodeElementType = inputData.GetDomainElementType(endNodeId);
                // CON-001097; Story 15    
                if (!NetworkInput.PhysicalLinkElementInput().Physical_SetInvertToDownstream(id) || endNodeElementType == DomainElementType.Headwall)
                {
                    ValidateChannelInvertToAdjacentNode(LinkStartStopEnum.Stop, downstreamInvert, endNodeId, inCalculation);
                    downNodeInvertCalculated = true;
                }
                else
                {
                    if (endNodeElementType == DomainElementType.PondOutletStructureElementManager)
                    {
                        string linkConnectingNode = Syrofen.Support.Support.TextManager.Current["StopTitleCase"];
                        LinkValidation.CreateLinkInvertNotSetNotification(scenarioId, id,
                            linkConnectingNode, UserNotifications, false);
                    }
                    else
                    {
                        try
                        {
                            downstreamInvert = inputData.GetNodeInvert(endNodeId);

                            // For headwall connect/disconnect to outfall, we will validate that
                            // too.  
                            if ((endNodeElementType == DomainElementType.OutfallElementManager && NetworkInput.OutfallElementInput().BoundaryConditionType(endNodeId) == BoundaryConditionTypeEnum.OtherNode)
                                || (endNodeElementType == DomainElementType.Headwall
                                && (int) NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults").GetValue(endNodeId) == (int) HeadwallPointNodeHeadwallTypeEnum.OtherNode))
                            {
                                ValidateChannelInvertToAdjacentNode(LinkStartStopEnum.Stop, downstreamInvert, endNodeId, inCalculation);
                            }
                            downNodeInvertCalculated = true;
                        }
                        catch (ValidationException)
                        {
                            downNodeInvertCalculated = false;
                        }
                    }
                }
            }

            // Length comes from GetLength, so a user-defined length is used for the slope when the
            // channel is flagged that way.
            double length = GetLength();

            // Lengths of 0.01 or less skip the slope, which avoids dividing by zero or a tiny
            // length. Example: inverts 100.50 and 100.00 over length 50 give slope (100.50 −
            // 100.00) / 50 = 0.01, positive when the channel falls downstream.
            if (length > 0.01)
            {
                if (upNodeInvertCalculated && downNodeInvertCalculated)
                {
                    double slope = (upstreamInvert - downstreamInvert) / length;
                    // The in-calculation flag passes through, as it does for every notification
                    // made from ValidateInverts.
                    LinkValidation.ValidateLinkSlope(scenarioId, id, slope, linkIdParserUISameDirectionTable, UserNotifications, NumericFormatterMap, inCalculation);
                }
            }
        }

        /// <summary>
        /// Reports channels whose two ends lead to the same element. Both end ids are first checked
        /// for the outfall-to-outfall case by LinkValidation. A channel whose start and stop node
        /// are identical is reported at once with empty labels. Otherwise each end is mapped to the
        /// element it actually connects to before the ids are compared.
        /// </summary>
        private void ValidateLoopedChannel()
        {
            int upStreamNodeId = networkinput.ChannelElementInput().HMITopologyStartNodeID(id);
            int downStreamNodeId = networkinput.ChannelElementInput().HMITopologyStopNodeID(id);

           
            // CON-001071; Story 106
            // Allow Jumps between outfalls
            LinkValidation.CheckIfLinkUpstreamAndDownstreamNodesAreOutfalls(
                NetworkInput, id, upStreamNodeId, downStreamNodeId, UserNotifications, scenarioId, false);

            // CON-001699 - allow channels to start and stop at Pond Outlet Structure
            if (upStreamNodeId == downStreamNodeId)
                LinkValidation.CreateLinkUpstreamAndDownstreamSameNodeNotification(scenarioId, id, string.Empty, string.Empty, UserNotifications, false);
            else
            {
                // CON-001741; consider connection between MH->Outfall->Pond and Pond->Outfall->MH - treat those as looped links.
                if (inputData.GetDomainElementType(upStreamNodeId) == DomainElementType.OutfallElementManager && NetworkInput.OutfallElementInput().BoundaryConditionType(upStreamNodeId) == BoundaryConditionTypeEnum.OtherNode)
                    upStreamNodeId = GetReferencedNodeId(upStreamNodeId);
                else if (inputData.GetDomainElementType(upStreamNodeId) == DomainElementType.Headwall && (BoundaryConditionTypeEnum)NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryConditionType", StandardAlternativeName.BoundaryCondition).GetValue(upStreamNodeId) == BoundaryConditionTypeEnum.OtherNode)
                    upStreamNodeId = GetReferencedNodeId(upStreamNodeId);
                else if (inputData.GetDomainElementType(upStreamNodeId) == DomainElementType.PondOutletStructureElementManager)
                    upStreamNodeId = GetUpstreamPondId(upStreamNodeId);
                else if (inputData.GetDomainElementType(upStreamNodeId) == DomainElementType.Headwall )
                    upStreamNodeId = GetUpstreamPondId(upStreamNodeId);

                // Same mapping for the downstream end, so the comparison below is between resolved
                // elements. Example: a channel from a headwall with upstream pond 7 to a pond
                // outlet structure on pond 7 resolves to 7 and 7 and is reported as looped.
                if (inputData.GetDomainElementType(downStreamNodeId) == DomainElementType.OutfallElementManager && NetworkInput.OutfallElementInput().BoundaryConditionType(downStreamNodeId) == BoundaryConditionTypeEnum.OtherNode)
                    downStreamNodeId = GetReferencedNodeId(downStreamNodeId);
                else if (inputData.GetDomainElementType(downStreamNodeId) == DomainElementType.Headwall &&  (BoundaryConditionTypeEnum)NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryConditionType", StandardAlternativeName.BoundaryCondition).GetValue(downStreamNodeId) == BoundaryConditionTypeEnum.OtherNode)
                    downStreamNodeId = GetReferencedNodeId(downStreamNodeId);
                else if (inputData.GetDomainElementType(downStreamNodeId) == DomainElementType.PondOutletStructureElementManager)
                    downStreamNodeId = GetUpstreamPondId(downStreamNodeId);
                else if (inputData.GetDomainElementType(downStreamNodeId) == DomainElementType.Headwall)
                    downStreamNodeId = GetUpstreamPondId(downStreamNodeId);
                // The positive-id guard keeps two ends that both resolved to -1 (no usable id)
                // from being reported as the same element.
                if (upStreamNodeId == downStreamNodeId && upStreamNodeId > 0)
                {
                    string upstreamNodeLabel = string.Empty;
                    string downstreamNodeLabel = string.Empty;                    
                    // Labels are built from the original topology end ids, not the resolved ones,
                    // so the message names the nodes the channel is drawn between.
                    LinkValidation.GetLoopedLinkStartAndStopNodeInfoString(networkinput, inputData, id, NetworkInput.ChannelElementInput().HMITopologyStartNodeID(id), NetworkInput.ChannelElementInput().HMITopologyStopNodeID(id), ref upstreamNodeLabel, ref downstreamNodeLabel);
                    LinkValidation.CreateLinkUpstreamAndDownstreamSameNodeNotification(scenarioId, id, upstreamNodeLabel, downstreamNodeLabel, UserNotifications, false);
                }
            }
        }

        /// <summary>
        /// Callers pass a headwall or a pond outlet structure id. For a headwall it reads
        /// Physical_UpstreamPondID and returns -1 unless the field holds a boxed Int32. Any other
        /// id is answered by the pond outlet structure input.
        /// </summary>
        private int GetUpstreamPondId(int outfallNodeId)
        {
            if (NetworkInput.DomainDataSet.DomainElementTypeID(outfallNodeId) == (int)DomainElementType.Headwall)
            {
                int returnVal = -1;
                object resultsValue = NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("Physical_UpstreamPondID", StandardAlternativeName.Physical).GetValue(outfallNodeId);
                if (resultsValue != null && resultsValue is Int32)
                    returnVal = (int)resultsValue;
                return returnVal;
            }
            else
            {
                // CON-001699
                return NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(outfallNodeId);
            }
        }

        /// <summary>
        /// For a headwall it reads BoundaryElementType_ElementID and returns -1 unless that is a
        /// boxed Int32. Otherwise the id is treated as an outfall and its boundary object is cast
        /// to the element-type form. Callers reach this only when the boundary condition type is
        /// OtherNode, so that cast is expected to match.
        /// </summary>
        private int GetReferencedNodeId(int outfallNodeId)
        {
            if (NetworkInput.DomainDataSet.DomainElementTypeID(outfallNodeId) == (int)DomainElementType.Headwall)
            {
                int returnVal = -1;
                object resultsValue = NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).DomainElementField("BoundaryElementType_ElementID", StandardAlternativeName.BoundaryCondition).GetValue(outfallNodeId);
                if (resultsValue != null && resultsValue is Int32)
                    returnVal = (int)resultsValue;
                return returnVal;
            }
            else
            {
                OutfallElement outfallElement = (OutfallElement)NetworkInput.DomainDataSet.OutfallElementManager.Element(outfallNodeId);
                BoundaryConditionTypeObject_BoundaryElementType bou_headwall = (BoundaryConditionTypeObject_BoundaryElementType)outfallElement.BoundaryConditionTypeObject();
                return bou_headwall.BoundaryElementType_ElementID;
            }
        }

        /// <summary>
        /// Compares one channel-end invert with the element at that end, with the element's type
        /// from elementIdTypeTable picking the case. A low invert is reported only when it is more
        /// than 0.001 below, so invert 99.9995 against node 100.000 passes but 99.998 is reported.
        /// Rim and outfall checks use strict comparisons with no tolerance. For outfalls and
        /// headwalls whose boundary is another node, the method calls itself on the referenced
        /// element with the same invert and end.
        /// </summary>
        private void ValidateChannelInvertToAdjacentNode(LinkStartStopEnum startOrStop, double invert, int nodeId, bool inCalculation)
        {
            // If the channel is start or stop with a node or gravity structure
            DomainElementType domainElementType = (DomainElementType)elementIdTypeTable[nodeId];
            switch (domainElementType)
            {
                case DomainElementType.ManholeElementManager:
                    // Manhole inverts come from the gravity node input, and the low-invert
                    // notification is raised at Mid level.
                    double nodeInvert = NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);

                    if (invert < nodeInvert - .001)
                    {
                        // Regular link, so notification level is mid
                        NotificationLevel notificationLevel = NotificationLevel.Mid;

                        // Get start node of link, and detect if start node is a boundary element
                        bool needToCheckBoundaryElement = false;
                        // The out flag tells the notification whether the end node is a boundary
                        // element; it is reset to false before each call.
                        LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out needToCheckBoundaryElement);

                        LinkValidation.CreateLinkInvertLowerThanNodeInvertNotification(scenarioId, id, invert, nodeInvert,
                            needToCheckBoundaryElement, startOrStop, notificationLevel,
                            UserNotifications, NumericFormatterMap, inCalculation);
                    }
                    // The rim is the ground elevation when the node is set to use it, otherwise
                    // its own rim elevation. An invert strictly above that rim is reported.
                    double rimElevation;
                    if (NetworkInput.GravitySurfaceStructureInput().Physical_SetRimToGroundElevation(nodeId))
                        rimElevation = NetworkInput.BaseNodeInput().Physical_GroundElevation(nodeId);
                    else
                        rimElevation = NetworkInput.GravitySurfaceStructureInput().Physical_RimElevation(nodeId);

                    // CON-000839
                    if (invert > rimElevation)
                    {
                        NotificationLevel notificationLevel = NotificationLevel.Mid;
                        LinkValidation.CreateLinkInvertHigherThanNodeRimNotification(scenarioId, id, invert, rimElevation,
                            startOrStop, notificationLevel,
                            UserNotifications, NumericFormatterMap, inCalculation);                       
                    }
                    break;
                // A gravity structure is checked exactly as a manhole: invert more than 0.001
                // below the structure invert, or above its rim.
                case DomainElementType.GravityStructureElementManager:
                    double structureInvert = NetworkInput.GravityNodeInput().Physical_InvertElevation(nodeId);
                    if (invert < structureInvert - .001)
                    {
                        // Regular link, so notification level is mid
                        NotificationLevel notificationLevel = NotificationLevel.Mid;

                        // Get start node of link, and detect if start node is a boundary element
                        bool needToCheckBoundaryElement = false;
                        LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out needToCheckBoundaryElement);
                        LinkValidation.CreateLinkInvertLowerThanNodeInvertNotification(scenarioId, id, invert, structureInvert,
                            needToCheckBoundaryElement, startOrStop, notificationLevel,
                            UserNotifications, NumericFormatterMap, inCalculation);
                    }
                    double rimElevationpoint;
                    if (NetworkInput.GravitySurfaceStructureInput().Physical_SetRimToGroundElevation(nodeId))
                        rimElevationpoint = NetworkInput.BaseNodeInput().Physical_GroundElevation(nodeId);
                    else
                        rimElevationpoint = NetworkInput.GravitySurfaceStructureInput().Physical_RimElevation(nodeId);

                    // CON-000839
                    if (invert > rimElevationpoint)
                    {
                        NotificationLevel notificationLevel = NotificationLevel.Mid;
                        LinkValidation.CreateLinkInvertHigherThanNodeRimNotification(scenarioId, id, invert, rimElevationpoint,
                            startOrStop, notificationLevel,
                            UserNotifications, NumericFormatterMap, inCalculation);                       
                    }
                    break;
                case DomainElementType.Headwall:
                    double invertElevation;
                    double rimElevationHeadwall;

                    // Headwall checks depend on two boundary values. HeadwallBoundaryType is a
                    // derived result field that selects the switch case below.
                    // BoundaryConditionType is the input field, read only in the OtherNode case.
                    IDomainElementManager headwallManager = InputData.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
                    IField headwallBoundaryConditionTypeField = headwallManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                    IField headwallCompBoundaryConditionTypeField = headwallManager.DomainElementField("BoundaryConditionType", StandardAlternativeName.BoundaryCondition);
                    IField headwallBaseInvertsPropertyField = headwallManager.DomainElementField("Physical_InvertElevation", StandardAlternativeName.Physical);

                    HeadwallPointNodeHeadwallTypeEnum headwallBoundaryType = (HeadwallPointNodeHeadwallTypeEnum)headwallBoundaryConditionTypeField.GetValue(nodeId);

                    // An upstream pond is accepted only when the field holds a positive int naming
                    // an existing pond. Only then is the one-link-to-pond-outlet rule checked, and
                    // only then can an online structure be compared to the pond.
                    int upstreamPondId = 0;
                    object pondId = headwallManager.DomainElementField("Physical_UpstreamPondID", StandardAlternativeName.Physical).GetValue(nodeId);
                    if (pondId != null && pondId is int)
                        if ((int)pondId > 0 && NetworkInput.DomainDataSet.PondElementManager.Exists((int)pondId))
                        {
                            upstreamPondId = (int)pondId;
                            LinkValidation.ValidateOneLinktoPondOutletNode(InputData.DomainDataSet, scenarioId, nodeId, UserNotifications, inCalculation);
                        }

                    switch (headwallBoundaryType)
                    {
                        // An online-structure headwall with no accepted upstream pond gets no
                        // invert check.
                        case HeadwallPointNodeHeadwallTypeEnum.OnlineStructure:
                            // CON-001393
                            if (upstreamPondId > 0)
                            {
                                bool validatePondInvert = true;
                                CheckInvertToAdjacentPond(startOrStop, invert, upstreamPondId, validatePondInvert, inCalculation);
                            }
                            break;
                        // Outfall headwall: a warning when the headwall's invert is above the
                        // channel invert. Example: headwall 101.0 and channel 100.5 give a
                        // warning, while equal values do not.
                        case HeadwallPointNodeHeadwallTypeEnum.Outfall:
                            invertElevation = (double)headwallBaseInvertsPropertyField.GetValue(nodeId);
                            if (invertElevation > invert)
                            {
                                LinkValidation.CreateLinkInvertHigherThanOutfallNotification(scenarioId, id, invert, invertElevation,
                                    startOrStop, NotificationLevel.Warning,
                                    UserNotifications, NumericFormatterMap, inCalculation);
                            }
                            break;
                        // On-hold and empty headwalls are checked like manholes, except that the
                        // rim is always the headwall's Physical_GroundElevation field.
                        case HeadwallPointNodeHeadwallTypeEnum.Onhold:
                        case HeadwallPointNodeHeadwallTypeEnum.Empty:
                            invertElevation = (double)headwallBaseInvertsPropertyField.GetValue(nodeId);
                            if (invert < invertElevation - .001)
                            {
                                NotificationLevel notificationLevel = NotificationLevel.Mid;

                                // Get start node of link, and detect if start node is a boundary element
                                bool needToCheckBoundaryElement = false;
                                LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out needToCheckBoundaryElement);
                                LinkValidation.CreateLinkInvertLowerThanNodeInvertNotification(scenarioId, id, invert, invertElevation,
                                    needToCheckBoundaryElement, startOrStop, notificationLevel,
                                    UserNotifications, NumericFormatterMap, inCalculation);
                            }

                            IField headwallRimElevationField = headwallManager.DomainElementField("Physical_GroundElevation", StandardAlternativeName.Physical);
                            rimElevationHeadwall = (double)headwallRimElevationField.GetValue(nodeId);

                            // CON-000839
                            if (invert > rimElevationHeadwall)
                            {
                                NotificationLevel notificationLevel = NotificationLevel.Mid;
                                LinkValidation.CreateLinkInvertHigherThanNodeRimNotification(scenarioId, id, invert, rimElevationHeadwall,
                                    startOrStop, notificationLevel,
                                    UserNotifications, NumericFormatterMap, inCalculation);                                
                            }                            
                            break;

                        // A headwall pointing at another node gets the outfall-style warning
                        // first. Then, if its input boundary condition is also OtherNode, the
                        // check is repeated against the referenced element when that id is
                        // positive and exists as a pond, cross-section node, manhole or catch
                        // basin. The referenced element's own type then picks the case.
                        case HeadwallPointNodeHeadwallTypeEnum.OtherNode:
                            invertElevation = (double)headwallBaseInvertsPropertyField.GetValue(nodeId);
                            if (invertElevation > invert)
                            {
                                LinkValidation.CreateLinkInvertHigherThanOutfallNotification(scenarioId, id, invert, invertElevation,
                                    startOrStop, NotificationLevel.Warning,
                                    UserNotifications, NumericFormatterMap, inCalculation);
                            }

                            // if the headwall is connected to outfall/node, validate the invert to the outfall/node element
                            if ((int)headwallCompBoundaryConditionTypeField.GetValue(nodeId) == (int)BoundaryConditionTypeEnum.OtherNode)
                            {
                                IField boundaryDownstreamNodeIdField = headwallManager.DomainElementField("BoundaryElementType_ElementID", StandardAlternativeName.BoundaryCondition);
                                object downstreamId = boundaryDownstreamNodeIdField.GetValue(nodeId);
                                int downNodeId = 0;
                                if (downstreamId != null && downstreamId is int)
                                    downNodeId = (int)downstreamId;
                                if (downNodeId > 0)
                                {
                                    if (NetworkInput.DomainDataSet.PondElementManager.Exists(downNodeId) ||
                                        NetworkInput.DomainDataSet.CrossSectionNodeElementManager.Exists(downNodeId) ||
                                        NetworkInput.DomainDataSet.ManholeElementManager.Exists(downNodeId) ||
                                        NetworkInput.DomainDataSet.CatchBasinElementManager.Exists(downNodeId))
                                        ValidateChannelInvertToAdjacentNode(startOrStop, invert, downNodeId, inCalculation);
                                }
                            }
                            break;
                    }
                    break;
                // A pond end is always checked against both its top and its bottom.
                case DomainElementType.PondElementManager:
                    // Checking channel invert to pond (invert and top)
                    CheckInvertToAdjacentPond(startOrStop, invert, nodeId, true, inCalculation);

                    break;
                // If the start or stop of channel is a cross section, no validation is needed.  
                case DomainElementType.BaseNodeElementManager:
                    break;
                case DomainElementType.StormSewerLink:
                    break;

                // If the start or stop of channel is a Located Element which has cross section
                // Validate the invert elevation of the channel to the located element's node or pond.
                case DomainElementType.LocatedElementNode:
                    double locatedNodeInvert = InputData.GetNodeInvert(nodeId);
                    if (invert < locatedNodeInvert - .001)
                    {
                        // Regular link, so notification level is mid
                        NotificationLevel notificationLevel = NotificationLevel.Mid;

                        // Get start node of link, and detect if start node is a boundary element
                        bool needToCheckBoundaryElement = false;
                        LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out needToCheckBoundaryElement);
                        LinkValidation.CreateLinkInvertLowerThanNodeInvertNotification(scenarioId, id, invert, locatedNodeInvert,
                            needToCheckBoundaryElement, startOrStop, notificationLevel,
                            UserNotifications, NumericFormatterMap, inCalculation);
                    }
                    break;
                // The outfall's invert above the channel invert gives a warning. An outfall whose
                // boundary is another node then has the same invert checked against that element,
                // under the same existence rules as the headwall case.
                case DomainElementType.OutfallElementManager:
                    OutfallElement outfallelement = (OutfallElement)NetworkInput.DomainDataSet.OutfallElementManager.Element(nodeId);
                    if (outfallelement.Physical_OutfallInvertElevation > invert)
                    {
                        LinkValidation.CreateLinkInvertHigherThanOutfallNotification(scenarioId, id, invert, outfallelement.Physical_OutfallInvertElevation,
                            startOrStop, NotificationLevel.Warning,
                            UserNotifications, NumericFormatterMap, inCalculation);
                    }
                    if (NetworkInput.OutfallElementInput().BoundaryConditionType(nodeId) == BoundaryConditionTypeEnum.OtherNode)
                    {
                        BoundaryConditionTypeObject_BoundaryElementType boundaryConditionObject = (BoundaryConditionTypeObject_BoundaryElementType)outfallelement.BoundaryConditionTypeObject();
                        int downstreamID = boundaryConditionObject.BoundaryElementType_ElementID;
                        if (downstreamID > 0)
                        {
                            if (NetworkInput.DomainDataSet.PondElementManager.Exists(downstreamID) ||
                                NetworkInput.DomainDataSet.CrossSectionNodeElementManager.Exists(downstreamID) ||
                                NetworkInput.DomainDataSet.ManholeElementManager.Exists(downstreamID) ||
                                NetworkInput.DomainDataSet.CatchBasinElementManager.Exists(downstreamID))
                                ValidateChannelInvertToAdjacentNode(startOrStop, invert, downstreamID, inCalculation);
                        }
                    }

                    break;
                // CON-001393 - start and stop are connected to the Pond Storage Node.
                case DomainElementType.PondOutletStructureElementManager:
                    int downstreamPondId = NetworkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(nodeId);
                    if (downstreamPondId > 0 && NetworkInput.DomainDataSet.PondElementManager.Exists(downstreamPondId))
                    {
                        LinkValidation.ValidateOneLinktoPondOutletNode(InputData.DomainDataSet, scenarioId, nodeId, UserNotifications, inCalculation);
                        bool validatePondInvert = NetworkInput.PondOutletStructureElementInput().PondOutletDataType(nodeId) == PondOutletDataTypeEnum.Riser;
                        CheckInvertToAdjacentPond(startOrStop, invert, downstreamPondId, validatePondInvert, inCalculation);
                    }
                    break;
                    // If the start or stop of channel is anything other than stuff listed, no validation is needed
                default:
                    break;
                case DomainElementType.PumpElementManager:
                case DomainElementType.PumpStationWetWell:
                case DomainElementType.PumpStationStructure:
                case DomainElementType.BasinNode:
                case DomainElementType.Watershed:
                case DomainElementType.UserDefinedElement:
                    // The node elements here refer to the nodes which don't carry hydraulic data - all nodes are not allowed to connect to the channels.
                    // So unconnected link notification is generated.  
                    break;

            }
        }

        //Make sure the ChannelInvert is not lower than the pond bottom nor higher than the pond top
        private void CheckInvertToAdjacentPond(LinkStartStopEnum startOrStop, double invert, int nodeId, bool validatePondInvert, bool inCalculation)
        {
            // Nothing is checked when GetPondTopAndBottomElevation reports failure, since top and
            // bottom are then not meaningful.
            double bottomOfPond; double topOfPond;
            bool result = inputData.GetPondTopAndBottomElevation(nodeId, out topOfPond, out bottomOfPond);

            if (result)
            {
                // Check top of pond regardless of what whether invert is pond storage invert or discharge line invert
                if (invert > topOfPond + .001)
                {
                    bool needToCheckBoundaryElement = false;
                    LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out needToCheckBoundaryElement);

                    NotificationLevel notificationLevel = NotificationLevel.Warning;
                    
                    LinkValidation.CreateLinkInvertHigherThanPondTopNotification(scenarioId, id, invert, topOfPond,
                        startOrStop, notificationLevel,
                        UserNotifications, NumericFormatterMap, inCalculation);
                }


                // The bottom is compared only when the caller asks for it. Pond ends and Riser
                // outlets ask, other pond outlet types do not, and an online-structure headwall
                // with a pond asks.
                if (validatePondInvert && invert < bottomOfPond - .001)
                {
                    bool needToCheckBoundaryElement = false;
                    LinkValidation.GetLinkStartOrStopNodeAndIsBoundaryElementInfo(networkinput, id, nodeId, startOrStop, out needToCheckBoundaryElement);

                    NotificationLevel notificationLevel = validatePondInvert ? NotificationLevel.Mid : NotificationLevel.Warning;

                    LinkValidation.CreateLinkInvertLowerThanPondBottomNotification(scenarioId, id, invert, bottomOfPond,
                        startOrStop, notificationLevel,
                        UserNotifications, NumericFormatterMap, inCalculation);
                }
            }
        }

        /// <summary>
        /// Reads both end ids from the cached ChannelElement. Both ends are checked even when the
        /// first fails, so an inactive start and an inactive stop each get a notification. The
        /// result is false if either end is inactive.
        /// </summary>
        private bool ValidateActiveUpAndDownStreamNodes()
        {
            bool valid = true;

            int upStreamNodeId = ChannelElement.HMITopologyStartNodeID;

            if (!inputData.IsNodeLinkActive(upStreamNodeId))
            {
                LinkValidation.CreateLinkStartNodeInActiveNotification(scenarioId, id, UserNotifications, false);
                valid = false;
            }

            int downStreamNodeId = ChannelElement.HMITopologyStopNodeID;

            if (!inputData.IsNodeLinkActive(downStreamNodeId))
            {
                LinkValidation.CreateLinkEndNodeInActiveNotification(scenarioId, id, UserNotifications, false);
                valid = false;
            }

            return valid;
        }

        /// <summary>
        /// Start and stop control structures are checked in different orders. At the start, a
        /// missing or zero structure id is an error before the end node is looked at. At the stop,
        /// an end that is an outfall, an outfall-like headwall or a pond is reported first, so a
        /// stop structure there gives only the outfall notification even when its id is zero.
        /// </summary>
        private void ValidateControlStructure()
        {
            if (networkinput.ChannelElementInput().Physical_HasStartControlStructure(id))
            {
                int structureId = networkinput.ChannelElementInput().Physical_StartControlStructureID(id);
                
                // A zero id or one absent from the data set gives an Error notification attached
                // to the channel.
                if (structureId == 0 || !networkinput.DomainDataSet.Exists(structureId))
                {
                    UserNotifications.Add(NewUserNotification((int)DomainElementType.ChannelElementManager,
                                  NotificationLevel.Error,                                 
                                  "NoChannelStartStructureSpecifiedOrDoesNotExist",
                                  "HydraulicsValidationSource",
                                  id,
                                  string.Empty, ScenarioId));
                }
                else
                {
                    int startNodeId = NetworkInput.ChannelElementInput().HMITopologyStartNodeID(id);
                    DomainElementType nodeType = inputData.GetDomainElementType(startNodeId);
                    // Despite the variable name, only an outfall type is caught here. Headwalls
                    // are added below when their derived boundary type is Outfall or OtherNode,
                    // and ponds are added in the condition that follows.
                    bool startNodeIsOutfallCatchBasinOrHeadwall = nodeType == DomainElementType.OutfallElementManager;
                    if (!startNodeIsOutfallCatchBasinOrHeadwall)
                        if (nodeType == DomainElementType.Headwall)
                        {
                            int boundaryCondition = (int)NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults").GetValue(startNodeId);
                            startNodeIsOutfallCatchBasinOrHeadwall = boundaryCondition == (int)HeadwallPointNodeHeadwallTypeEnum.Outfall || boundaryCondition == (int)HeadwallPointNodeHeadwallTypeEnum.OtherNode;
                        }
                    if (startNodeIsOutfallCatchBasinOrHeadwall || nodeType == DomainElementType.PondElementManager)
                    {
                        LinkValidation.CreateNoControlNearOutfallAllowedNotification(scenarioId, id, StructurePositions.Start, UserNotifications, false);
                    }
                    else
                    {
                        // The structure is validated against the channel's natural invert at that
                        // node, obtained for this channel and node rather than from the node
                        // alone.
                        double nodeInvertElevationOfNonCrossSection = inputData.GetNaturalChannelInvertAtNode(id, startNodeId);                      
                        LinkValidation.ValidateLinkControlStructure(scenarioId, networkinput, inputData, id, structureId, nodeInvertElevationOfNonCrossSection, StructurePositions.Start, UserNotifications, NumericFormatterMap, false);
                    }
                }
            }

            if (networkinput.ChannelElementInput().Physical_HasStopControlStructure(id))
            {
                int nodeId = networkinput.ChannelElementInput().HMITopologyStopNodeID(id);
                DomainElementType domainElementType = inputData.GetDomainElementType(nodeId);
                // Same end classification as the start: an outfall, a headwall whose derived
                // boundary type is Outfall or OtherNode, or a pond rules out a stop control
                // structure.
                bool endNodeIsOutfallCatchBasinOrHeadwall = domainElementType == DomainElementType.OutfallElementManager;
                if (!endNodeIsOutfallCatchBasinOrHeadwall)
                    if (domainElementType == DomainElementType.Headwall)
                    {
                        int boundaryCondition = (int)NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults").GetValue(nodeId);
                        endNodeIsOutfallCatchBasinOrHeadwall = boundaryCondition == (int)HeadwallPointNodeHeadwallTypeEnum.Outfall || boundaryCondition == (int)HeadwallPointNodeHeadwallTypeEnum.OtherNode;
                    }
                if (endNodeIsOutfallCatchBasinOrHeadwall || domainElementType==DomainElementType.PondElementManager)
                {
                    LinkValidation.CreateNoControlNearOutfallAllowedNotification(scenarioId, id, StructurePositions.Stop, UserNotifications, false);
                }
                else
                {
                    int structureId = networkinput.ChannelElementInput().Physical_StopControlStructure(id);

                    if (structureId == 0 || !networkinput.DomainDataSet.Exists(structureId))
                    {
                        UserNotifications.Add(NewUserNotification((int)DomainElementType.ChannelElementManager,
                                          NotificationLevel.Error,
                                          "NoChannelStopStructureSpecifiedOrDoesNotExist",
                                          "HydraulicsValidationSource",
                                          id,
                                          string.Empty, ScenarioId));
                    } 
                    else                   
                    {
                        // The stop structure is validated against the channel's natural invert at
                        // the stop node, with the Stop position so the notification names the
                        // right end.
                        double nodeInvertElevationOfNonCrossSection = inputData.GetNaturalChannelInvertAtNode(id, nodeId);                      
                        LinkValidation.ValidateLinkControlStructure(scenarioId, networkinput, inputData, id, structureId, nodeInvertElevationOfNonCrossSection, StructurePositions.Stop, UserNotifications, NumericFormatterMap, false);
                    }
                }
            }

        }

        #endregion
    }
}
