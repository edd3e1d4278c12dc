/*
 * Checks the sub-network topology of a domain data set in a fixed order and records any problem as
 * error-level calculation notifications. ValidateNetwork stops at the first category of problem it
 * finds, so one call reports only one category. Each message lists the offending elements, built
 * from a label map that is read once from the data set's Label field and then cached. The
 * ElementIdentifierFormat property controls how each element appears in that list, and at most
 * three elements are listed per collection. The scenario ID on each notification is read from
 * whichever scenario is active when the notification is built.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class ZendadexNetworkValidator
    {
        #region constructor
        /// <summary>
        /// Only stores the data set; no field values or labels are read until a validation method
        /// runs.
        /// </summary>
        public ZendadexNetworkValidator(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Validate the network topology
        /// </summary>
        /// <param name="subNetworks">the subNetworks from the HmiZendadexNetwork</param>
        /// <returns>true if ok false if not</returns>
        public bool ValidateNetwork(HmiZendadexSubNetworks subNetworks)
        {
            // The order of these checks matters: each true flag adds its notifications and returns
            // false at once, so a network with no outfall is never also checked for loops or for
            // pressure elements in the same call.
            if (subNetworks.NoElementsInNetwork)
            {
                ValidateNoElementsInNetwork();
                return false;
            }
            if (subNetworks.HasGravityConduitConnectedToPressureNode)
            {
                ValidateGravityConduitConnectedToPressureNodes(subNetworks);
                return false;
            }
            if (subNetworks.HasConnectedNetworkWithoutOutfall)
            {
                ValidateConnectedElementsWithoutOutfall(subNetworks);
                return false;
            }
            if (subNetworks.HasIsolatedGravityElements)
            {
                ValidateIsolatedGravityElements(subNetworks);
                return false;
            }
            if (subNetworks.HasSubNetworkDirectedLoop)
            {
                ValidateSubNetworkDirectedLoops(subNetworks);
                return false;
            }
            if (subNetworks.HasGravitySubNetworkWithMoreThanOneWetWellOrOutfall)
            {
                ValidateGravitySubNetworkWithMoreThanOneWetWellOrOutfall(subNetworks);
                return false;
            }
            if (subNetworks.HasPressureSubNetworkWithoutReceivingNodes)
            {
                ValidatePressureElementsWithoutReceivingGravityNodes(subNetworks);
                return false;
            }
            if (subNetworks.HasLoopsInGravityNetwork)
            {
                // Gravity loops add no notification here; the method only sets the flag and
                // returns false, so a caller must read HasLoopsInGravityNetwork to tell this case
                // apart from the others.
                HasLoopsInGravityNetwork = true;
                return false;
            }
            if (subNetworks.HasDiversionLinkFromDownstreamToUpstream)
            {
                ValidateDiversionLinksFromDownstreamToUpstream(subNetworks);
                return false;
            }
            // Reached only when every earlier flag is false, so the pressure-element check decides
            // the final result.
            return ValidatePressureJunctionPumpInPressureSubNetwork(subNetworks);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Create the notification if there are no elements to build sub networks
        /// </summary>
        private void ValidateNoElementsInNetwork()
        {
            // Passes 0 in the slot that the other notifications fill with an element ID, so this
            // message is not tied to any element.
            var userNotification = new CalculationUserNotification(0,
                                                                   NotificationLevel.Error,
                                                                   MessageKeys.Calculation_ZendadexThereAreNoElementsInTheNetwork.ToString(),
                                                                   "HydraulicResults", 0, string.Empty, ScenarioId);
            UserNotificationList.Add(userNotification);
        }

        /// <summary>
        /// Create a notification that Gravity pipes are connected to a pressure nodes
        /// </summary>
        /// <param name="subNetworks">the subNetworks from the HmiZendadexNetwork</param>
        private void ValidateGravityConduitConnectedToPressureNodes(HmiZendadexSubNetworks subNetworks)
        {
            var conduitIds = subNetworks.GravityConduitsConnectedToPressureNodes;
            for (var ii = 0; ii < conduitIds.Count; ii++)
            {
                var pipeId = conduitIds[ii];
                // Conduits whose type is a pressure pipe are skipped, so only gravity conduits
                // touching a pressure node get a notification, one per conduit.
                if (m_domainDataSet.DomainElementTypeID(pipeId) != (int) DomainElementType.PressurePipeElementManager)
                {
                    var userNotification =
                        new CalculationUserNotification(0,
                                                        NotificationLevel.Error,
                                                        MessageKeys.Calculation_ZendadexConduitIsConnectedToPressureJunction.ToString(),
                                                        "HydraulicResults", pipeId, string.Empty, ScenarioId);
                    UserNotificationList.Add(userNotification);
                }
            }
        }

        /// <summary>
        /// Create the notification if there are gravity elements not connected to an engine node or an outfall
        /// </summary>
        /// <param name="subNetworks">the subNetworks from the HmiZendadexNetwork</param>
        private void ValidateConnectedElementsWithoutOutfall(HmiZendadexSubNetworks subNetworks)
        {
            var elementsWithoutOutfallOrWetwell = subNetworks.ConnectedNetworkElementWithoutOutfallList;

            for (var ii = 0; ii < elementsWithoutOutfallOrWetwell.Count; ii++)
            {
                // Each entry in the list is itself an ID collection for one connected group, so
                // this gives one notification per group, not one per element.
                HmIDCollection elementsCollection = (HmIDCollection) elementsWithoutOutfallOrWetwell[ii];
                string elementIdLabelString = "";
                // The string starts empty, so the helper adds no leading separator and lists at
                // most the first three IDs of the group.
                elementIdLabelString = CreateElementIdLabelString(elementsCollection, elementIdLabelString);

                var userNotification =
                    new CalculationUserNotification(0,
                                                    NotificationLevel.Error,
                                                    MessageKeys.Calculation_ZendadexNetworkDoesNotContainAOutfall.
                                                        ToString(),
                                                    "HydraulicResults", 0, string.Empty, ScenarioId, elementIdLabelString);
                UserNotificationList.Add(userNotification);
            }
        }


        /// <summary>
        /// Create the notification if there are gravity elements not connected to an wetwell or an outfall
        /// </summary>
        /// <param name="subNetworks">the subNetworks from the HmiZendadexNetwork</param>
        private void ValidateIsolatedGravityElements(HmiZendadexSubNetworks subNetworks)
        {
            var nodeIds = subNetworks.GravityNodesWithoutOutfallOrWetwell;
            string elementIdLabelString = "";
            // Nodes and links go into one string; each call is capped at three IDs, so the message
            // can name up to six elements.
            elementIdLabelString = CreateElementIdLabelString(nodeIds, elementIdLabelString);

            var linkIds = subNetworks.GravityLinksWithoutOutfallOrWetwell;
            elementIdLabelString = CreateElementIdLabelString(linkIds, elementIdLabelString);

            // The data set must also implement IDomainDataSetSearch; otherwise this cast throws an
            // InvalidCastException before any notification is added.
            IDomainDataSetSearch domainDataSet = (IDomainDataSetSearch)m_domainDataSet;
            int firstPressureConduit = 0;
            // Finds the first isolated node that has any pressure pipe among its incoming or
            // outgoing links and uses that node's ID as the notification's element. For example,
            // if nodes 12 and 15 are isolated and only 15 touches a pressure pipe, the element is
            // 15. If no node qualifies, the element stays 0.
            foreach (int nodeId in nodeIds)
            {
                HmIDCollection incomingLink = domainDataSet.GetIncomingLinkIDsToNode(nodeId);
                foreach (int linkId in incomingLink)
                {
                    if (m_domainDataSet.DomainElementTypeID(linkId) ==
                       (int)DomainElementType.PressurePipeElementManager)
                    {
                        firstPressureConduit = nodeId;
                    }
                }
                HmIDCollection outgoingLink = domainDataSet.GetOutcomingLinkIDsFromNode(nodeId);
                foreach (int linkId in outgoingLink)
                {
                    if (m_domainDataSet.DomainElementTypeID(linkId) ==
                       (int)DomainElementType.PressurePipeElementManager)
                    {
                        firstPressureConduit = nodeId;
                    }
                }

                // firstPressureConduit is never reset inside the loop, so once a node matches, the
                // loop stops at that node.
                if (firstPressureConduit != 0)
                 {
                    break;
                 }
            }

            // Only one notification is built for all isolated gravity elements, unlike the
            // per-group notifications above.
            var userNotification =
                    new CalculationUserNotification(0,
                                                    NotificationLevel.Error,
                                                    MessageKeys.Calculation_ZendadexValidationIsolatedGravityTree.ToString(),
                                                    "HydraulicResults", firstPressureConduit, string.Empty, ScenarioId, elementIdLabelString);
            UserNotificationList.Add(userNotification);
        }

        private void ValidatePressureElementsWithoutReceivingGravityNodes(HmiZendadexSubNetworks subNetworks)
        {
            // This list does not use CreateElementIdLabelString, so it is not capped at three
            // elements and always uses the label:id order, whatever ElementIdentifierFormat says.
            var pressureNodesWithoutReceivingGravityNodes = subNetworks.PressureNodesWithoutReceivingGravityNodes;
            string elementIdLabelString = "";
            for (var ii = 0; ii < pressureNodesWithoutReceivingGravityNodes.Count; ii++)
            {
                if (!elementIdLabelString.Equals(""))
                {
                    elementIdLabelString += ", ";
                }
                var id = pressureNodesWithoutReceivingGravityNodes[ii];
                // A missing ID gives a null label from the dictionary, which concatenates as an
                // empty string before the colon.
                var label = (string)IdLabelMap[id];
                elementIdLabelString += label + ":" + id;
            }

            // Pressure pipes are appended after the nodes in the same single notification, each
            // with its own separator.
            var pressurePressureNodes = subNetworks.PressurePipesWithoutReceivingGravityNodes;
            for (var ii = 0; ii < pressurePressureNodes.Count; ii++)
            {
                var id = pressurePressureNodes[ii];
                var label = (string)IdLabelMap[id];
                elementIdLabelString += ", " + label + ":" + id;
            }

            var userNotification =
                     new CalculationUserNotification(0,
                                                     NotificationLevel.Error,
                                                     MessageKeys.Calculation_ZendadexPressureSubNetworkWithoutReceivingNodes.ToString(),
                                                     "HydraulicResults", 0, string.Empty, ScenarioId, elementIdLabelString);
            UserNotificationList.Add(userNotification);
        }


        /// <summary>
        /// Create the notification if there are sub networks with a looped link
        /// </summary>
        /// <param name="subNetworks">the subNetworks from the HmiZendadexNetwork</param>
        private void ValidateSubNetworkDirectedLoops(HmiZendadexSubNetworks subNetworks)
        {
            // Each looped-link record is checked once, and its link type decides which message is
            // raised and which element it points to.
            int numberOfLoops = subNetworks.NumberOfSubNetworkLoopedLinks;

            // notify 1 per sub network
            for (int ii = 0; ii < numberOfLoops; ii++)
            {
                HmiZendadexSubNetworkGraphLinkData access = subNetworks.GetSubNetworkGraphLoopedLinkData(ii);
                var linkType = access.SubNetworkGraphLinkType;

                switch (linkType)
                {
                    case HmiZendadexSubNetworkLinkTypes.FromGravityToGravity:
                        {
                            // A gravity-to-gravity loop adds one notification for each diversion
                            // link in the record, so a record with no diversion links adds
                            // nothing.
                            var diversionLinks = access.GetDiversionLinks();
                            for (int jj = 0; jj < diversionLinks.Count; jj++)
                            {
                                // if a gravity sub network has a diversion link to the same gravity
                                // subnetwork and does not hit a pump station or wetwell,
                                // or isn't on outfall to that subnetwork then it is a looped link,
                                var linkId = diversionLinks[jj];
                                var userNotification =
                                    new CalculationUserNotification(0,
                                                                    NotificationLevel.Error,
                                                                    MessageKeys.Calculation_ZendadexFlumeDivertToItself.ToString(),
                                                                    "HydraulicResults", linkId, string.Empty, ScenarioId);
                                UserNotificationList.Add(userNotification);
                            }
                            break;
                        }
                    case HmiZendadexSubNetworkLinkTypes.FromGravityToPressure: // a looped link
                        {
                            // notify that there is a pipe draining to the same engine node
                            // find the pressure pipe or pump that is connected to the engine node
                            var engineNodeFound = access.GetPressureToGravityReceivingNodeId();

                            var userNotification =
                            new CalculationUserNotification(0,
                                                            NotificationLevel.Error,
                                                            MessageKeys.Calculation_ZendadexFlumeSelfDrain.ToString(),
                                                            "HydraulicResults", engineNodeFound, string.Empty, ScenarioId);
                            UserNotificationList.Add(userNotification);
                            break;
                        }
                    case HmiZendadexSubNetworkLinkTypes.FromPressureToGravity:
                        {
                            //a looped link 
                            //notify that there is a pipe drainting to the same wet well
                            // find the pressure pipe or pump that is connected to the wetwell
                            var wetWellFound = access.GetGravityToPressureWetWellId();
                            var userNotification =
                           new CalculationUserNotification(0,
                                                           NotificationLevel.Error,
                                                           MessageKeys.Calculation_ZendadexSelfSupplySubNets.ToString(),
                                                           "HydraulicResults", wetWellFound, string.Empty, ScenarioId);
                            UserNotificationList.Add(userNotification);
                            break;
                        }
                    // Any other link type adds no notification, although ValidateNetwork still
                    // returns false for this category.
                    default:
                        {
                            //do nothing
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Create the notification if there are sub networks with a diversion upstream link
        /// </summary>
        /// <param name="subNetworks">the subNetworks from the HmiZendadexNetwork</param>
        private void ValidateDiversionLinksFromDownstreamToUpstream(HmiZendadexSubNetworks subNetworks)
        {

            // One notification per link, each pointing at the diversion link itself.
            var links = subNetworks.DiversionLinksFromDownstreamToUpstream;
            for (var ii = 0; ii < links.Count; ii++)
            {
                // if a gravity sub network has a diversion link from itself to the same gravity
                // subnetwork and does not hit a pump station or wetwell,
                // or isn't on outfall to that subnetwork then it is a looped link,
                var linkId = links[ii];
                var userNotification =
                    new CalculationUserNotification(0,
                                                    NotificationLevel.Error,
                                                    MessageKeys.Calculation_ZendadexFlumeDivertFromDownstreamToUpstream.ToString(),
                                                    "HydraulicResults", linkId, string.Empty, ScenarioId);
                UserNotificationList.Add(userNotification);
            }
        }


        /// <summary>
        /// Create the notification if there are sub networks with a looped link
        /// </summary>
        /// <param name="subNetworks">the subNetworks from the HmiZendadexNetwork</param>
        private void ValidateGravitySubNetworkWithMoreThanOneWetWellOrOutfall(HmiZendadexSubNetworks subNetworks)
        {
            // Each entry is an ID collection for one gravity sub-network that holds more than one
            // outfall or wet well.
            var subNetworksWithMoreThanOneOutfall = subNetworks.GravitySubNetworkElementsWithMoreThanOneOutfallOrWetWellList;


            // notify 1 per sub network
            for (int ii = 0; ii < subNetworksWithMoreThanOneOutfall.Count; ii++)
            {
                HmIDCollection nodesWithMoreThanOneOutfallOrWetWell = (HmIDCollection)subNetworksWithMoreThanOneOutfall[ii];
                // The first node of each group stands for the whole sub-network. Unlike the other
                // notifications, the first argument here is that node's domain element type rather
                // than 0.
                var nodeId = nodesWithMoreThanOneOutfallOrWetWell[0];
                var userNotification =
                    new CalculationUserNotification(m_domainDataSet.DomainElementTypeID(nodeId),
                                                    NotificationLevel.Error,
                                                    MessageKeys.Calculation_ZendadexValidationFlumsSameTreeClumping.ToString(),
                                                    "HydraulicResults", nodeId, string.Empty, ScenarioId);
                UserNotificationList.Add(userNotification);
            }
        }

        /// <summary>
        /// Create the notification if there are loops in the gravity network
        /// </summary>
        /// <param name="subNetworks">the subNetworks from the HmiZendadexNetwork</param>
        private void ValidateLoopsInGravityNetwork(HmiZendadexSubNetworks subNetworks)
        {

            // Builds one message that lists up to three looped gravity nodes and up to three
            // looped links.
            var nodeIds = subNetworks.GravityNodesInLoops;
            var linkIds = subNetworks.GravityLinksInLoops;
            string elementIdLabelString = "";
            elementIdLabelString = CreateElementIdLabelString(nodeIds, elementIdLabelString);
            elementIdLabelString += ", ";       // add the comma for the link ids
            elementIdLabelString = CreateElementIdLabelString(linkIds, elementIdLabelString);
            var userNotification =
                new CalculationUserNotification(0,
                                                NotificationLevel.Error,
                                                MessageKeys.Calculation_ZendadexNetworkHasLoops.ToString(),
                                                "HydraulicResults", 0, string.Empty,ScenarioId, elementIdLabelString);

            UserNotificationList.Add(userNotification);
        }

        /// <summary>
        /// Unlike the earlier checks, this one keeps going after a failure and reports every
        /// pressure sub-network that lacks a qualifying element, returning false if any of them
        /// failed.
        /// </summary>
        private bool ValidatePressureJunctionPumpInPressureSubNetwork(HmiZendadexSubNetworks subNetworks)
        {
            int numberOfSubNetworks = subNetworks.NumberOfSubNetworks;
            bool isOk = true;

            for (int ii = 0; ii < numberOfSubNetworks; ii++)
            {
                // Sub-networks of other types are passed over, so a network with no pressure
                // sub-networks passes this check.
                HmiZendadexSubNetwork subNetwork = subNetworks.GetSubNetwork(ii);

                // only check the pressure networks
                if (subNetwork.SubNetworkType == HmiZendadexSubNetworkTypes.PressureSubNetwork)
                {
                    var pressureSubNetwork = (HmiZendadexPressureSubNetwork)subNetwork;
                    HmIDCollection nodes =
                        pressureSubNetwork.SubNetworkNodes;

                    bool found = false;
                    for (var jj = 0; jj < nodes.Count; jj++)
                    {
                        var id = nodes[jj];
                        var calcItemType = m_domainDataSet.DomainElementTypeID(id);
                        // Any one of the four element types is enough for the sub-network to pass.
                        // The inner loop stops at the first match.
                        if (calcItemType == (int)DomainElementType.PressureJunctionElementManager 
                            || calcItemType == (int)DomainElementType.PumpStationElementManager
                            || calcItemType == (int)DomainElementType.PumpElementManager
                            || calcItemType == (int)DomainElementType.VariableSpeedPumpBatteryElementManager)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        string elementIdLabelString = "";
                        elementIdLabelString = CreateElementIdLabelString(nodes, elementIdLabelString);

                        var userNotification = new CalculationUserNotification(0,
                                                                               NotificationLevel.Error,
                                                                               MessageKeys.Calculation_ZendadexSubNetworkHasNoPressureElement.ToString(),
                                                                               "HydraulicResults", nodes[0], string.Empty, ScenarioId, elementIdLabelString);
                        UserNotificationList.Add(userNotification);
                        isOk = false;
                    }
                }
            }

            return isOk;

        }

        /// <summary>
        /// Appends element identifiers to originalStr, adding a ", " separator before each one
        /// whenever the string so far is not empty. For example, with IDs 5, 7, 9 and 11, labels A,
        /// B and C, the LabelAndId format and an empty start, the result is "5:A, 7:B, 9:C", and
        /// the fourth ID is dropped.
        /// </summary>
        private string CreateElementIdLabelString(HmIDCollection ids, string originalStr)
        {
            string elementIdLabelString = originalStr;
            // The NumOfElementsToShow limit applies to each call on its own, so callers that call
            // this twice can list up to six elements.
            for (var ii = 0; ii < ids.Count && ii < NumOfElementsToShow; ii++)
            {
                if (!elementIdLabelString.Equals(""))
                {
                    elementIdLabelString += ", ";
                }
                var id = ids[ii];
                var label = (string)IdLabelMap[id];
                // The format is compared as an int against the enum values. For any other value,
                // only the separator is added for that element.
                switch (ElementIdentifierFormat)
                {
                    case (int)ValidationElementIdentifierFlagEnum.LabelAndId:
                        {
                            elementIdLabelString += id + ":" + label;
                            break;
                        }
                    case (int)ValidationElementIdentifierFlagEnum.IdOnly:
                        {
                            elementIdLabelString += id;
                            break;
                        }
                    case (int)ValidationElementIdentifierFlagEnum.LabelOnly:
                        {
                            elementIdLabelString += label;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            return elementIdLabelString;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Created on first access and then reused. Nothing in this class clears it, so
        /// notifications from repeated ValidateNetwork calls on the same instance build up in one
        /// list.
        /// </summary>
        public IList UserNotificationList
        {
            get
            {
                if (m_userNotificationList == null)
                {
                    m_userNotificationList = new ArrayList() ;
                }
                return m_userNotificationList;
            }
        }

        /// <summary>
        /// Holds a ValidationElementIdentifierFlagEnum value stored as an int, and
        /// CreateElementIdLabelString reads it when building element lists.
        /// </summary>
        public int ElementIdentifierFormat
        {
            get { return m_elementIdentifierFormat; }
            set { m_elementIdentifierFormat = value; }
        }

        public bool IsRunningValidation
        {
            get
            {
                return m_isRunningValidation;
            }
            set
            {
                m_isRunningValidation = value;
            }
        }

        /// <summary>
        /// ValidateNetwork only ever sets this to true, and nothing in this class sets it back to
        /// false, so one failed run leaves it true for later calls on the same instance.
        /// </summary>
        public bool HasLoopsInGravityNetwork
        {
            get
            {
                return m_hasLoopsInGravityNetwork;
            }
            set
            {
                m_hasLoopsInGravityNetwork = value;
            }
        }

        #endregion

        #region private properties

        /// <summary>
        /// Loaded on first use from the Label field for domain elements and cached for the
        /// validator's lifetime, so later label changes in the data set are not seen. The code
        /// indexes it by element ID and casts the value to a string.
        /// </summary>
        private IDictionary IdLabelMap
        {
            get
            {
                if (m_IdLabelMap == null)
                {
                    var labelField = m_domainDataSet.FieldManager.ModelingElementField("Label",
                                                              ModelingElementType.DomainElement, 0);
                    m_IdLabelMap = labelField.GetValues();
                }

                return m_IdLabelMap;
            }
        }

        /// <summary>
        /// Read afresh on each access rather than stored, so notifications carry whichever scenario
        /// is active at the moment each one is built.
        /// </summary>
        private int ScenarioId
        {
            get
            {
                return m_domainDataSet.ScenarioManager.ActiveScenarioID;
            }
        }
        #endregion

        #region private variables
        private IList m_userNotificationList;
        private IDictionary m_IdLabelMap;
        private readonly IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Defaults to the LabelAndId format, so elements show as "id:label" unless a caller
        /// changes the format.
        /// </summary>
        private int m_elementIdentifierFormat = (int)ValidationElementIdentifierFlagEnum.LabelAndId;
        /// <summary>
        /// Caps the number of IDs that each CreateElementIdLabelString call adds to a message.
        /// </summary>
        private const int NumOfElementsToShow = 3;
        private bool m_isRunningValidation = false;
        private bool m_hasLoopsInGravityNetwork = false;
        #endregion
    }
}
