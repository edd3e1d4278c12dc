/*
 * Checks that a pump node is linked to at least one neighbouring node of an accepted kind, and
 * raises an error notification when none is. ValidatePumpConnectedToOutletStructure walks every
 * active link touching the pump, finds the node at the far end of each, and passes it to
 * ValdatePumpConnectedNode, which decides by element type ID. One accepted neighbour is enough for
 * success. The per-type check can still add its own error for a neighbour it accepts.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.NetworkBuilder;

namespace Syrofen.Calculations.StormSewer.Validation
{
    public class PumpValidation : ElementValidationBase
    {
        private IDomainDataSet m_dataSet;
        /// <summary>
        /// The base class receives null as its element manager; all field reads in this class go
        /// through the stored data set instead.
        /// </summary>
        public PumpValidation(
            int scenarioId,
            IDomainElementManager domainElementManager,
            IList userNotificationList,
            IDomainDataSet dataSet)
            : base(scenarioId, userNotificationList, null)
        {
            m_dataSet = dataSet;
        }

        public void ValidatePumpConnectedToOutletStructure(int pumpID, bool isValidating)
        {
            IDomainDataSetSearch search = (IDomainDataSetSearch)m_dataSet;
            IField isActiveField = m_dataSet.FieldManager.DomainElementField(
                "HMIActiveTopologyIsActive", 3, 21);
            IField startNodeField = m_dataSet.FieldManager.DomainElementField(
                "HMITopologyStartNodeID", 2, 21);
            IField stopNodeField = m_dataSet.FieldManager.DomainElementField(
                "HMITopologyStopNodeID", 2, 21);
            HmIDCollection outcomingElementIDs = search.GetOutcomingLinkIDsFromNode(pumpID);
            HmIDCollection incomingElementIDs = search.GetIncomingLinkIDsToNode(pumpID);

            // Incoming links are appended to the outgoing collection, so a single loop covers
            // links in both directions.
            outcomingElementIDs.AddRange(incomingElementIDs);
            bool validationSucceeded = false;
            foreach (int id in outcomingElementIDs)
            {
                bool isActive = (bool)isActiveField.GetValue(id);
                if (isActive)
                {
                    // The far end is whichever node is not the pump: when the link starts at the
                    // pump, its stop node is used instead.
                    int nodeID = (int)startNodeField.GetValue(id);
                    if (nodeID != pumpID)
                    {
                        // Every active neighbour is still checked after one succeeds, so errors
                        // from later neighbours are recorded too.
                        if (ValdatePumpConnectedNode(nodeID, pumpID, isValidating))
                        {
                            validationSucceeded = true;
                        }
                    }
                    else
                    {
                        nodeID = (int)stopNodeField.GetValue(id);
                        if (ValdatePumpConnectedNode(nodeID, pumpID, isValidating))
                        {
                            validationSucceeded = true;
                        }
                    }
                }
            }
            if (!validationSucceeded)
            {
                CreateUserNotification(NotificationLevel.Error, pumpID, MessageKeys.ConfigPumpOutletInvalid.ToString(), isValidating);
            }
        }

        /// <summary>
        /// Type 8 is always accepted, but it adds an error when its pond outlet type field holds
        /// the no-outlet value. Type 800 is accepted only when its boundary type is Outlet. Types
        /// 1, 2 and 12 are accepted without further checks, and every other type is rejected.
        /// </summary>
        private bool ValdatePumpConnectedNode(int nodeId, int pumpId, bool isValidating)
        {
            int typeID = m_dataSet.DomainElementTypeID(nodeId);
            switch (typeID)
            {
                case 8:
                      IField pondOutletTypeField = m_dataSet.FieldManager.DomainElementField("PondOutletDataType", 4, 8);
                    if ((int)pondOutletTypeField.GetValue(nodeId) == (int)global::PondOutletDataTypeEnum.NoPondOutletType)
                    {
                        CreateUserNotification(NotificationLevel.Error, pumpId, MessageKeys.ConfigPumpPondNoOutlet.ToString(), isValidating);
                    }
                    return true;
                case 800:
                     // The boundary type is read as a result field of the headwall element
                     // manager, not as an input field looked up by name on the data set.
                     IField boundaryTypeField = m_dataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                     HeadwallNetworkConnectionType boundaryType = (HeadwallNetworkConnectionType)boundaryTypeField.GetValue(nodeId);
                     if (boundaryType == HeadwallNetworkConnectionType.Outlet)
                     {
                         return true;
                     }
                    return false;
                case 1:
                case 2:
                case 12:
                    return true;
                default:
                    return false;
            }
        }
    }
}
