/*
 * Validates pond outlet structure nodes, and also headwalls that act as exit structures, by adding
 * notifications to a caller's list. The instance Validate(id, list) checks one node: first its
 * upstream pond, then, for composite outlets, whether the linked composite structure has any
 * outlet structures. The static ValidateUpstreamPondExistAndActive returns whether the node
 * passed. ValidateMultipleLinksConnectedToOutletStructureNode sweeps every pond outlet structure
 * and exit-structure headwall, checks the links of each through a private helper, and returns the
 * ids of nodes with no links or no active links. When inCalculation is true, the static checks add
 * their error and then throw, which stops the sweep at the first error.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Dynamic;
using Syrofen.Hydraulics;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.LicensingFacade;
using Syrofen.Garvivik.Validation;
using Syrofen.Framework.Manager;

namespace Syrofen.Garvivik.Validation
{
    public class OutletStructureNodeValidation : HydraulicValidationBase
    {
        /// <summary>
        /// Id of the node being validated, set by Validate before the checks that receive it.
        /// </summary>
        private int id;
        private IDictionary elementIdTypeTable;
        public OutletStructureNodeValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput,
            InputData inputData, IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap,
            License license)
            : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {
            elementIdTypeTable = networkinput.DomainDataSet.DomainElementIdTable(true);
            InitializeNotifications(32);
        }

        public override void Validate() { }
        public void Validate(int id, IList userNotificationList)
        {
            UserNotifications = userNotificationList;
            this.id = id;

            // The pond check passes inCalculation as false and so never throws here. The count
            // check therefore runs whatever the pond check found, and the bool it returns plays no
            // part.
            ValidateUpstreamPondExistAndActive(scenarioId, networkinput, this.id, UserNotifications, false);
            ValidateCount(scenarioId, networkinput, this.id, UserNotifications);
        }

        private void ValidateCount(int aintScenarioId, DomainNetworkElementInput ainput, int aintId, IList alistUserNotifications)
        {
            // A simple outlet has no composite structure to check, so it returns without any
            // notification.
            if (ainput.PondOutletStructureElementInput().PondOutletDataType(aintId) == PondOutletDataTypeEnum.Simple)
                return;

            // A linked id of 0 or less is treated as no composite structure linked, and nothing is
            // reported for it here.
            int linkedId = ainput.PondOutletStructureElementInput().PondCompositeOutletType_CompositeOutletStrucuteID(aintId);
            if (linkedId > 0)
            {
                ISupportElementManager supportManager = ainput.DomainDataSet.SupportElementManager((int)SupportElementType.CompositeOutletStructureElementManager);
                IField countField = supportManager.SupportElementField("OutletStructureListCount");
                // The label field belongs to the composite outlet structure support elements and
                // is used to name the linked structure in the message.
                IField labelField = supportManager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.CompositeOutletStructureElementManager);

                // Only a linked structure whose outlet structure count is 0 gives an error. The
                // message carries the composite structure's label, read by linkedId, together with
                // one unitless argument and an empty format string.
                if ((int)countField.GetValue(linkedId) == 0)
                    alistUserNotifications.Add(
                        base.NewUserNotification(3, NotificationLevel.Error,
                        MessageKeys.msgModelingPondOutletStructureNoCompositeOutletStructureDefined.ToString(),
                        "HydraulicsValidationSource", aintId,
                        ((int)MessageKeys.msgModelingPondOutletStructureNoCompositeOutletStructureDefined).ToString(System.Globalization.CultureInfo.InvariantCulture),
                        aintScenarioId,
                        new object[] { (string)labelField.GetValue(linkedId) },
                        new Unit[] { Unit.None },
                        new string[] { "" }
                        ));
            }
        }

        /// <summary>
        /// Returns true only if every check passes. The checks run in order: the upstream pond
        /// exists, the pond is active, and, for type id 800, no boundary pond is set. The first
        /// failure adds its error, throws if inCalculation is true, and otherwise returns false, so
        /// later checks are skipped.
        /// </summary>
        public static bool ValidateUpstreamPondExistAndActive(int scenarioId,
                                                                    DomainNetworkElementInput networkinput,
                                                                    int outletStructureNodeId,
                                                                    IList userNotificationList,
                                                                    bool inCalculation)
        {
            // The node's own type id is looked up first, because the upstream pond field is read
            // through that type's element manager and the method serves more than one node type.
            int type = networkinput.DomainDataSet.DomainElementTypeID(outletStructureNodeId);
            IField upPondField = networkinput.DomainDataSet.DomainElementManager(type).DomainElementField("Physical_UpstreamPondID", "Physical");
            object upPondididon = upPondField.GetValue(outletStructureNodeId);
            int upPondID = 0;
            // A null or non-int value leaves upPondID at 0, which the next test reports as a
            // missing pond.
            if (upPondididon != null && upPondididon is int)
                upPondID = (int)upPondididon;

            // Either 0 or an id unknown to the pond manager gives the same no-upstream-pond error.
            if (upPondID == 0 || !networkinput.DomainDataSet.PondElementManager.Exists(upPondID))//not exist
            {
                IUserNotification newNotification =
                            new CalculationUserNotification(
                               0, NotificationLevel.Error,
                               MessageKeys.msgModelingPondOutletStructureNoUpstreamPondError.ToString(),
                               "HydraulicsValidationSource", outletStructureNodeId,
                               string.Empty,
                                scenarioId);

                userNotificationList.Add(newNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[newNotification.MessageKey]);
                return false;
            }
            else if (!networkinput.PondElementInput().HMIActiveTopologyIsActive(upPondID))//not active
            {
                IUserNotification newNotification =
                            new CalculationUserNotification(
                               0, NotificationLevel.Error,
                               MessageKeys.msgModelingPondOutletStructureInactiveTopology.ToString(),
                               "HydraulicsValidationSource", outletStructureNodeId,
                                "36205",
                                scenarioId);

                userNotificationList.Add(newNotification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[newNotification.MessageKey]);
                return false;
            }

            // Runs only for type id 800. Any positive boundary pond id fails, whether or not it
            // equals the upstream pond just checked.
            if (type == 800)
            {
                ///check Headwall circular dependency
                BoundaryConditionTypeEnum boundaryType = (BoundaryConditionTypeEnum)networkinput.DomainDataSet.DomainElementManager(type).DomainElementField("BoundaryConditionType", "BoundaryCondition").GetValue(outletStructureNodeId);
                if (boundaryType == BoundaryConditionTypeEnum.BoundaryPond)
                {
                    object pondObj = networkinput.DomainDataSet.DomainElementManager(type).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition").GetValue(outletStructureNodeId);
                    int pondId = 0;
                    // A null or non-int value leaves pondId at 0, and that node passes this check.
                    if (pondObj != null && pondObj is int)
                        pondId = (int)pondObj;

                    if (pondId > 0 )
                    {
                        IUserNotification newNotification =
                        new CalculationUserNotification(
                           0, NotificationLevel.Error,
                           MessageKeys.msgModelingPondHeadwallBoundaryToPondWarning.ToString(),
                           "HydraulicsValidationSource", outletStructureNodeId,
                            "36205",
                            scenarioId);

                        userNotificationList.Add(newNotification);
                        if (inCalculation)
                            throw new ValidationException(TextManager.Current[newNotification.MessageKey]);
                        return false;
                    }
                }
            }
            

            return true;
        }

        /// <summary>
        /// Checks the links of one node and returns true only when the node has no links at all, or
        /// none of them is active, which marks it for bypass. An inactive node returns false at
        /// once with no notification. Structures of the Simple data type must have exactly one
        /// active link, and that link may not carry a control structure or be a culvert conduit.
        /// </summary>
        static bool ValidateLinksConnectedToSingleOutletStructureNode(int pondOutletStructureNodeID,
                                                        int scenarioId,
                                                        DomainNetworkElementInput networkinput,
                                                        InputData inputData,
                                                        IList userNotificationList,
                                                        IDictionary numericFomatterMap,
                                                        bool inCalculation)
        {
            int id = pondOutletStructureNodeID;
            bool noAffectedPipes = false;
            if (!networkinput.BaseNodeInput().HMIActiveTopologyIsActive(id))
                return noAffectedPipes;

            bool simple = false;

            // Only a pond outlet structure can be simple; headwalls passed in by the sweep always
            // keep simple false.
            if (networkinput.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.PondOutletStructureElementManager)
                if (networkinput.PondOutletStructureElementInput().PondOutletDataType(id) == PondOutletDataTypeEnum.Simple)
                    simple = true;


            HmIDCollection outLinkIDs = networkinput.DomainDataSet.GetOutcomingLinkIDsFromNode(id);
            HmIDCollection inLinkIDs = networkinput.DomainDataSet.GetIncomingLinkIDsToNode(id);

            // A node with no links gets a warning and is marked for bypass, but nothing throws,
            // even during a calculation.
            if (outLinkIDs.Count + inLinkIDs.Count == 0)
            {
                noAffectedPipes = true;
                IUserNotification newNotification =
                            new CalculationUserNotification(
                               0, NotificationLevel.Warning,
                               MessageKeys.msgModelingPondOutletStructureNoPipesConnected.ToString(),
                               "HydraulicsValidationSource", id,
                                "36206",
                                scenarioId);

                userNotificationList.Add(newNotification);
            }
            else
            {
                // Active links in both directions are counted, and the last active one seen is
                // kept; incoming links are scanned after outgoing ones. That link is used only in
                // the simple case below.
                int numOfActiveLinks = 0;
                int lastActiveLink = 0;
                for (int i = 0; i < outLinkIDs.Count; i++)
                {
                    if (inputData.IsNodeLinkActive(outLinkIDs[i]))
                    {
                        numOfActiveLinks++;
                        lastActiveLink = outLinkIDs[i];
                    }
                }
                for (int i = 0; i < inLinkIDs.Count; i++)
                {
                    if (inputData.IsNodeLinkActive(inLinkIDs[i]))
                    {
                        numOfActiveLinks++;
                        lastActiveLink = inLinkIDs[i];
                    }
                }

                // Links that exist but are all inactive give a warning, and the node is marked for
                // bypass in the same way as a node with no links.
                if (numOfActiveLinks == 0)
                {
                    noAffectedPipes = true;
                    IUserNotification newNotification =
                                new CalculationUserNotification(
                                   0, NotificationLevel.Warning,
                                   MessageKeys.msgModelingPondOutletStructureNoActivePipesConnected.ToString(),
                                   "HydraulicsValidationSource", id,
                                    "36207",
                                    scenarioId);

                    userNotificationList.Add(newNotification);
                }
                else if (numOfActiveLinks > 1 & simple)
                {
                    IUserNotification newNotification =
                                new CalculationUserNotification(
                                   0, NotificationLevel.Error,
                                   MessageKeys.msgModelingPondOutletStructureMultipleSimplePipesConnected.ToString(),
                                   "HydraulicsValidationSource", id,
                                    "36208",
                                    scenarioId);

                    userNotificationList.Add(newNotification);
                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[newNotification.MessageKey]);
                }
                else
                {
                    // A simple node reaching this point has exactly one active link, so
                    // lastActiveLink is that link.
                    if (simple)
                    {
                        bool hasControlStructure = false;
                        bool startsWithCulvert = false;
                        // Any link that is not a conduit is read through the channel input, and
                        // only conduits are tested for culvert shape.
                        if (inputData.GetDomainElementType(lastActiveLink) == DomainElementType.ConduitElementManager)
                        {
                            if (networkinput.ConduitElementInput().Physical_HasStartControlStructure(lastActiveLink) ||
                                networkinput.ConduitElementInput().Physical_HasStopControlStructure(lastActiveLink))
                                hasControlStructure = true;

                            if ((int)networkinput.ConduitElementInput().ConduitShape(lastActiveLink) == (int)ConduitShapeEnum.Culvert)
                                startsWithCulvert = true;
                        }
                        else //channel, not conduit
                        {
                            if (networkinput.ChannelElementInput().Physical_HasStartControlStructure(lastActiveLink) ||
                                networkinput.ChannelElementInput().Physical_HasStopControlStructure(lastActiveLink))
                                hasControlStructure = true;
                        }

                        // The two errors are independent, but with inCalculation true a
                        // control-structure error throws before the culvert test runs.
                        if (hasControlStructure)
                        {
                            IUserNotification newNotification =
                                        new CalculationUserNotification(
                                           0, NotificationLevel.Error,
                                           MessageKeys.msgModelingSimpleOutletStructureConnectToControlStructure.ToString(),
                                           "HydraulicsValidationSource", id,
                                            string.Empty,
                                            scenarioId);
                            userNotificationList.Add(newNotification);
                            if (inCalculation)
                                throw new ValidationException(TextManager.Current[newNotification.MessageKey]);
                        }

                        if (startsWithCulvert)
                        {
                            IUserNotification newNotification =
                                        new CalculationUserNotification(
                                           0, NotificationLevel.Error,
                                           MessageKeys.msgModelingSimpleOutletStructureConnectToCulvert.ToString(),
                                           "HydraulicsValidationSource", id,
                                            string.Empty,
                                            scenarioId);
                            userNotificationList.Add(newNotification);
                            if (inCalculation)
                                throw new ValidationException(TextManager.Current[newNotification.MessageKey]);
                        }
                    }
                }
            }
            // True only from the no-links and no-active-links paths; every error path returns
            // false.
            return noAffectedPipes;
        }

        /// <summary>
        /// Sweeps all pond outlet structures and then all headwalls whose derived boundary type is
        /// exit structure, running the single-node link check on each. Notifications from all nodes
        /// go into one list. The returned list holds the boxed int ids of nodes that have no links
        /// or no active links.
        /// </summary>
        public static ArrayList ValidateMultipleLinksConnectedToOutletStructureNode(int scenarioId,
                                                        DomainNetworkElementInput networkinput,
                                                        InputData inputData,
                                                        IList userNotificationList,
                                                        IDictionary numericFomatterMap,
                                                        bool inCalculation)
        {

            ArrayList bypassID = new ArrayList();

            //NormalOutletStructure
            HmIDCollection poss = networkinput.DomainDataSet.PondOutletStructureElementManager.ElementIDs();
            int pssCnt = poss.Count;
            for (int i = 0; i < pssCnt; i++)
            {
                int id = poss[i];

                if (ValidateLinksConnectedToSingleOutletStructureNode(id, scenarioId, networkinput,
                    inputData, userNotificationList, numericFomatterMap, inCalculation))
                    bypassID.Add(id);
            }

            //HeadWall
            IDomainElementManager hedManager = networkinput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
            // The headwall's boundary type comes from a derived result field, not an input field,
            // and only exit-structure headwalls are checked.
            IField exitField = hedManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
            HmIDCollection hws = hedManager.ElementIDs();
            int hwsCnt = hws.Count;
            for (int i = 0; i < hwsCnt; i++)
            {
                int id = hws[i];
                // A headwall of any other boundary type is skipped entirely: it gets no link
                // notifications and never appears in the bypass list.
                if ((int)exitField.GetValue(id) == (int)HeadwallBoundaryTypeEnum.HeadwallExitStructure)
                {
                    if(ValidateLinksConnectedToSingleOutletStructureNode(id, scenarioId, networkinput,
                    inputData, userNotificationList, numericFomatterMap, inCalculation))
                    bypassID.Add(id);
                }
            }

            return bypassID;
        }
    }
}
