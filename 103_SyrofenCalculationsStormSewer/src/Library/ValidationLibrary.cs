/*
 * Runs pre-calculation checks on the domain data set. Some add warnings to a list the caller
 * passes in, and others return a flag or a count. One check warns about each active diverted
 * conduit whose start node is not a manhole. Another reports whether a diversion link's upstream
 * node has some other active outgoing conduit or orifice. A third adds one warning when any known,
 * additional or carryover flow is above a tiny threshold. GetNumOfActiveLinks counts the active
 * links among given incoming and outgoing IDs and reports whether any of them is a lateral.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer.Library
{
    public static class ValidationLibrary
    {
        #region Private Static Fields

        /// <summary>
        /// Values at or below 1e-9 count as zero in CheckIfThereAreValuesGreaterThanZero.
        /// </summary>
        private static double SMALLVALUE = 1e-9;

        #endregion
        
        #region Publlic Static Methods

        public static void ValidateDiversionLinkUpstreamManholeNode(int scenarioId, Domain.IDomainDataSet domainDataSet, IList userNotificationList)
        {
            // Element type IDs for all elements, used below to check what kind of node each start
            // node is.
            IHmIDToObjectDictionary elemTypeIDCache = domainDataSet.DomainElementTypeIDs();
            IField startNodeField = domainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 3);
            IDictionary startNodeIds = startNodeField.GetValues();

            IField isActiveField = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)Domain.DomainElementType.ConduitElementManager, 3);
            IDictionary isActives = isActiveField.GetValues();


            IField isDivertedField = domainDataSet.FieldManager.DomainElementField("Physical_IsDivertedLink", 4, 3);
            IDictionary isDiverteds = isDivertedField.GetValues();



            //foreach elem in dic
            IDictionaryEnumerator enumerator = isActives.GetEnumerator();
            // Walks every conduit's active flag and looks up the diverted flag and start node by
            // the same element ID. If a dictionary returns null for a missing ID, the cast throws.
            while (enumerator.MoveNext())
            {
                bool isActive = (bool)enumerator.Value;
                if (isActive)
                {
                    int elemID = (int)enumerator.Key;
                    if ((bool)isDiverteds[elemID])
                    {
                        int startNodeId = (int)startNodeIds[elemID];

                        // Each active diverted conduit whose start node is not a manhole gets its
                        // own warning, keyed by the conduit's ID.
                        if ((int)elemTypeIDCache[startNodeId] != (int)Domain.DomainElementType.ManholeElementManager)
                        {
                            IUserNotification actualNotification = new CalculationUserNotification(0, NotificationLevel.Warning,
                                        ((MessageKeys)(int)MessageKeys.DiversionLinkIntakeIsNotManholeNode).ToString(),
                                        "HydraulicsValidationSource", elemID, string.Empty, scenarioId);
                            userNotificationList.Add(actualNotification);
                        }
                    }
                }
            }
        }
        
        public static bool ValidateDiversionLinkHasParallelLink(int scenarioId, int diversionLinkID, int upstreamNodeID, Domain.IDomainDataSet domainDataSet)
        {
            bool divertedLinkHasParallelLink = false;


            HmIDCollection outgoingLinkElems = ((Domain.IDomainDataSetSearch)domainDataSet).GetOutcomingLinkIDsFromNode(upstreamNodeID);
            HmIDCollection incomingLinkElems = ((Domain.IDomainDataSetSearch)domainDataSet).GetIncomingLinkIDsToNode(upstreamNodeID);

            // A node with exactly one connected link in total cannot have a parallel link, so
            // false is returned without reading any active flags.
            bool onlyOneConnectedElem =
                (outgoingLinkElems.Count == 1 && incomingLinkElems.Count == 0) ||
                (incomingLinkElems.Count == 1 && outgoingLinkElems.Count == 0);

            if (!onlyOneConnectedElem)
            {

                int outgoingLinkElemIndex = 0;
                // The active flags are loaded only when the node has more than one connection.
                IDictionary isActives = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)Domain.DomainElementType.ConduitElementManager, 21).GetValues();

                // Stops at the first qualifying link. Incoming links are never examined.
                while (outgoingLinkElemIndex < outgoingLinkElems.Count && !divertedLinkHasParallelLink)
                {
                    int outgoingLinkElemID = outgoingLinkElems[outgoingLinkElemIndex];

                    // Only conduits and orifices count as possible parallel paths.
                    bool isLink = domainDataSet.DomainElementTypeID(outgoingLinkElemID) == (int)Domain.DomainElementType.ConduitElementManager ||
                                  domainDataSet.DomainElementTypeID(outgoingLinkElemID) == (int)Domain.DomainElementType.BaseOrifice;


                    // The diversion link itself is excluded, so another active conduit or orifice
                    // leaving the same node is needed for true.
                    if (isLink && (bool)isActives[outgoingLinkElemID] && outgoingLinkElemID != diversionLinkID)
                    {
                        divertedLinkHasParallelLink = true;
                    }
                    ++outgoingLinkElemIndex;
                }
            }

            return divertedLinkHasParallelLink;
        }
        
        public static void ValidateKnownFlowAndAdditionalFlow(
              int scenarioId
            , Domain.IDomainDataSet dataSet
            , IList userNotificationList)
        {
            // Flows are read in cubic feet per second so the threshold comparison uses one unit.
            IField kknownFlowField = dataSet.FieldManager.DomainElementField("SystemFlows_KnownFlow", 45, 100);
            (kknownFlowField as Domain.IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            IDictionary knownFlowValues = kknownFlowField.GetValues();

            bool shouldIssueKnownAndAdditionalFlowWarning = false;
            // The checks short-circuit: additional flows are read only if every known flow is
            // zero, and carryover flows only if the additional flows are zero as well.
            if (CheckIfThereAreValuesGreaterThanZero(knownFlowValues))
            {                
                shouldIssueKnownAndAdditionalFlowWarning = true;
            }
            else
            {
                IField kadditionalFlowField = dataSet.FieldManager.DomainElementField("SystemFlows_AdditionalFlow", 45, 2);
                (kadditionalFlowField as Domain.IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                IDictionary additionalFlowValues = kadditionalFlowField.GetValues();
          
                if (CheckIfThereAreValuesGreaterThanZero(additionalFlowValues))
                {
                    shouldIssueKnownAndAdditionalFlowWarning = true;
                }
                else
                {
                    IField carryOverFlowField = dataSet.FieldManager.DomainElementField("Hydrologic_CarryoverFlow", 7, 2);
                    (carryOverFlowField as Domain.IUnitizedField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                    IDictionary carryOverFlowValues = carryOverFlowField.GetValues();

                    if (CheckIfThereAreValuesGreaterThanZero(carryOverFlowValues))
                    {
                        shouldIssueKnownAndAdditionalFlowWarning = true;
                    }
                    else
                    {
                        shouldIssueKnownAndAdditionalFlowWarning = false;
                    }

                }
                
            }

            if (shouldIssueKnownAndAdditionalFlowWarning)
            {
               // A single warning covers the whole model. It passes -1 where the other warnings
               // pass an element ID.
               IUserNotification actualNotification = new CalculationUserNotification(2, NotificationLevel.Warning,
                                ((MessageKeys)(int)MessageKeys.KnownFlowAndAdditionalFlowError).ToString(),
                                "HydraulicsValidationSource", -1, string.Empty, scenarioId);

                userNotificationList.Add(actualNotification);
            }
        }


        /// <summary>
        /// Returns true at the first value above 1e-9 and false for an empty dictionary. Each value
        /// must be a boxed double or the cast throws.
        /// </summary>
        public static bool CheckIfThereAreValuesGreaterThanZero(IDictionary valuesDic)
        {
            IDictionaryEnumerator enumerator = valuesDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if ((double)enumerator.Value > SMALLVALUE)
                {
                    return true;
                }
            }
            return false;
        }


        
        /// <summary>
        /// Counts the active links among both ID lists. A link that appears in both lists is
        /// counted twice.
        /// </summary>
        public static int GetNumOfActiveLinks(Domain.IDomainDataSet domainDataSet, HmIDCollection incomingLinkIDs, HmIDCollection outgoingLinkIDs, out bool atLeastOneLinkIsLateral)
        {
            atLeastOneLinkIsLateral = false;
            int numOfActives = 0;
            // The active flag is read from the base link manager, so it applies to every kind of
            // link.
            IField isActiveField = domainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.BaseLinkElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            foreach (int lateralLink in incomingLinkIDs)
            {
                if ((bool)isActiveField.GetValue(lateralLink))
                {
                    ++numOfActives;
                    // The type lookup is skipped once a lateral has been found, but counting
                    // continues.
                    if( !atLeastOneLinkIsLateral && domainDataSet.DomainElementTypeID(lateralLink)==(int)Syrofen.Domain.DomainElementType.LateralLinkElementManager)
                    {
                        atLeastOneLinkIsLateral=true;
                    }
                }
            }

            // Outgoing links get the same active count and lateral check as incoming ones.
            foreach (int lateralLink in outgoingLinkIDs)
            {
                if ((bool)isActiveField.GetValue(lateralLink))
                {
                    ++numOfActives;
                    if (!atLeastOneLinkIsLateral && domainDataSet.DomainElementTypeID(lateralLink) == (int)Syrofen.Domain.DomainElementType.LateralLinkElementManager)
                    {
                        atLeastOneLinkIsLateral = true;
                    }
                }
            }

            return numOfActives;
        }
        

        #endregion
    }
}
