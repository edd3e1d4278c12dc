/*
 * Checks one pump element's links, suction and discharge nodes, control elevations and pump curve,
 * and records each problem as an error or warning notification. Link validation
 * (ValidatePumpUpDownstreamLink) stores the pump's suction node in a field. Supply-node validation
 * (ValidatePumpCollection) then reads that field, so for any one pump the two must run in that
 * order. Each public entry point first resets the cached element, the pump id and the stored
 * suction node. When inCalculation is true, most failures throw ValidationException after adding
 * their notification; otherwise they only report and return false. The public static methods take
 * every input as a parameter and write to the list they are given, so they need no instance state.
 */
using System;
using System.Collections;

using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using StandardPumpElement = Syrofen.Domain.ModelingObjects.Dynamic.StandardPumpElement;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Garvivik.Validation
{
    /// <summary>
    /// One instance can validate many pumps in turn, because each entry point resets pumpEle, id
    /// and suctionNodeId before it does any work.
    /// </summary>
    public class PumpValidation : HydraulicValidationBase
    {
        /// <summary>
        /// Cached pump element for the current id; null forces a fresh lookup on the next
        /// StandardPumpElement access.
        /// </summary>
        private StandardPumpElement pumpEle = null;
        /// <summary>
        /// Id of the pump being validated; each entry point sets it, and ID reads it.
        /// </summary>
        private int id;
        /// <summary>
        /// Supply node found by ValidateSuctionLinkSuctionNode and read later by
        /// ValidatePumpCollection; 0 means none was found, and -1 means the pond lookup for an
        /// outlet structure or headwall failed.
        /// </summary>
        private int suctionNodeId;

        /// <summary>
        /// Slack for elevation comparisons, in the same units as the elevations: a wet well top of
        /// 110 still accepts an on-elevation of 110.0005 but rejects 110.002.
        /// </summary>
        private static double SMALLVALUE = 0.001;

        public PumpValidation(DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, InputData inputData, 
                              IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap, 
                              License license)
            : base(networkinput, supportinput, inputData, userNotificationMan, numericFormatterMap, license)
        {
            InitializeNotifications(32);
        }
       
        //------------------------------PROPERTIES-----------------------------------//

        private string Label { get { return StandardPumpElement.Label; } }
        private int ID { get { return id; } }
        /// <summary>
        /// Looks the pump element up lazily from the domain data set by ID and keeps it until an
        /// entry point sets pumpEle back to null.
        /// </summary>
        private StandardPumpElement StandardPumpElement
        {
            get
            {
                if (pumpEle == null)
                {
                    pumpEle = (StandardPumpElement)NetworkInput.DomainDataSet.StandardPumpElementManager.Element(ID);
                }
                return pumpEle;
            }
        }


        //--------------------------PUBLIC METHODS-----------------------------//

        public void Validate(int id, IList userNotificationList)
        {
            //temporary notifiction list for each pump element;
            //Later on, the notifications in this list will be 
            //moved to the major validation notification list
            this.UserNotifications = userNotificationList;

            //clear the right pump element and id
            pumpEle = null;
            // Resetting the cache and the id together makes the lazy lookup return this pump, not
            // the one validated before it.
            this.id = id;

            // Zero marks that no suction node is known yet, so ValidatePumpCollection reports a
            // missing supply node if link validation never sets it.
            this.suctionNodeId = 0;

            // With inCalculation false, this class's own checks only report and never throw. The
            // supply-node and curve checks run only when the link checks pass, because they depend
            // on the suctionNodeId found there.
            if (ValidatePumpUpDownstreamLink(false, false))
                ValidatePumpCollection(false);
        }


        /// <summary>
        /// Entry point for calculation and tracing. Notifications go to the base list first, and
        /// the finally block copies them into userNotificationList, so messages added before a
        /// ValidationException still reach the caller while the exception propagates.
        /// </summary>
        public void ValidatePumpConnectivityInCalculation(int pumpId, IList userNotificationList, bool inCalculation, bool inTracing)
        {
            try
            {
                // Starts from an empty base list, so only this pump's messages are copied out at
                // the end.
                this.UserNotifications.Clear();
                pumpEle = null;
                this.id = pumpId;
                this.suctionNodeId = 0;

                // The result is not used. ValidatePumpCollection runs regardless, so when
                // suctionNodeId stayed 0 it adds its own missing-supply-node message.
                ValidatePumpUpDownstreamLink(inCalculation, inTracing);
                ValidatePumpCollection(inCalculation);           
            }
            finally
            {
                // Copies the messages in order and then clears the base list, so nothing from this
                // pump remains in it afterwards.
                if (base.UserNotifications.Count > 0)
                {
                    for (int i = 0; i < base.UserNotifications.Count; i++)
                        userNotificationList.Add(base.UserNotifications[i]);

                    base.UserNotifications.Clear();
                }
            }
        }


        /// <summary>
        /// Requires two active links, one being the downstream link and the other the suction link.
        /// It also requires an accepted suction node distinct from the discharge node, no pond
        /// outlet structure of Structure type on either side, and supported conduit shapes. Returns
        /// true only when every check passes; each failure adds notifications and returns false, or
        /// throws when inCalculation is true.
        /// </summary>
        public bool ValidatePumpUpDownstreamLink(bool inCalculation, bool inTracing)
        {
            // The discharge link comes from the pump's topology; the suction link is whichever
            // other active link is attached.
            int downstreamLinkId = NetworkInput.StandardPumpElementInput().HMITopologyDownstreamLinkID(ID);
            int numOfActiveLinks = 0;
            int suctionLinkId = 0;
            bool downstreamLinkFound = false;
            // The three ref values start at 0, 0 and false, so the helper only needs to increment
            // or set them.
            GetNumOfActiveLinksAndSuctionLinkId(downstreamLinkId, ref numOfActiveLinks, ref suctionLinkId, ref downstreamLinkFound);

            // More than two active links leaves no single suction and discharge pair.
            if (numOfActiveLinks > 2)
            {
                //Pump x is connected to more than 2 active links
                IUserNotification notification = new CalculationUserNotification(0,
                    NotificationLevel.Error, MessageKeys.PumpElementGreaterThan2Links.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                UserNotifications.Add(notification);

                if (inCalculation)
                    throw new ValidationException();

                return false;
            }
            else if (numOfActiveLinks < 1)
            {
                //Pump does not have well defined suction and discharge links
                IUserNotification notification = new CalculationUserNotification(0,
                    NotificationLevel.Error, MessageKeys.PumpSuctionSideDischargeSideUndefined.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                // Zero active links means the pump is isolated; in calculation the exception text
                // uses the CSDPumpIsolated entry instead of the notification's message key.
                UserNotifications.Add(notification);

                if (inCalculation)
                    throw new ValidationException(TextManager.Current["CSDPumpIsolated"]);

                return false;
            }

            // Reached with one or two active links. The downstream link must be known to InputData
            // and must be among the active links; a pump whose only active link is not the
            // downstream link fails here.
            if (!InputData.CheckIfElementExists(downstreamLinkId) || !downstreamLinkFound)
            {
                //Downstream link is inactive or missing
                IUserNotification notification = new CalculationUserNotification(0,
                    NotificationLevel.Error, MessageKeys.PumpLinkMissingOrInactive.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                UserNotifications.Add(notification);

                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);

                return false;
            }
           
            //If pump does not have any suction link
            if (suctionLinkId == 0)
            {
                //Pump has no suction link
                IUserNotification notification = new CalculationUserNotification(0,
                    NotificationLevel.Error, MessageKeys.PumpDoesNotHaveSuctionLink.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                // A pump whose only active link is the downstream link keeps suctionLinkId at 0
                // and fails here.
                UserNotifications.Add(notification);

                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);

                return false;
            }
            else
            {
                //check suction link / suction node
                if (!ValidateSuctionLinkSuctionNode(suctionLinkId, inCalculation, downstreamLinkId, inTracing))
                    return false;

                //check up directions
                bool isPondOutfallStructureNode = false;

                // downstreamLinkFound is already known to be true at this point, so this always
                // inspects the node at the far end of the discharge link.
                if (downstreamLinkFound)
                {
                    IField StartNodeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 3);
                    IField StopNodeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, 3);

                    int StartNode = (int)StartNodeField.GetValue(downstreamLinkId);
                    int StopNode = (int)StopNodeField.GetValue(downstreamLinkId);

                    int nodeId;
                    // Either end of a link may be the pump, so the opposite end is taken: for a
                    // link from 12 to 40 with pump 12, the node is 40.
                    if (StartNode == this.ID)
                        nodeId = StopNode;
                    else
                        nodeId = StartNode;
                    
                    // Only a pond outlet structure whose outlet data type is Structure counts;
                    // other node types pass.
                    if (CheckIfNodeIsPondOutletStructureWithControls(nodeId))
                        isPondOutfallStructureNode = true;
                }
               
                // The suction side is checked only when the discharge side has not already
                // matched.
                if (!isPondOutfallStructureNode)
                {
                    if (suctionLinkId != 0)
                    {
                        IField StartNodeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 3);
                        IField StopNodeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, 3);

                        // Uses the raw node at the end of the suction link, not the upstream pond
                        // that GetPumpSuctionNodeId may have put in its place.
                        int StartNode = (int)StartNodeField.GetValue(suctionLinkId);
                        int StopNode = (int)StopNodeField.GetValue(suctionLinkId);

                        int nodeId;
                        if (StartNode == this.ID)
                            nodeId = StopNode;
                        else
                            nodeId = StartNode;

                        if (CheckIfNodeIsPondOutletStructureWithControls(nodeId))
                            isPondOutfallStructureNode = true;
                    }

                }

                // A match on either side fails the pump.
                if (isPondOutfallStructureNode)
                {
                    //Pump x is connected to an outfall structure with pond controls
                    IUserNotification notification = new CalculationUserNotification(0,
                        NotificationLevel.Error, MessageKeys.PumpConnectedToOutfallStructureWithControl.ToString(), 
                        ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                    UserNotifications.Add(notification);

                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[notification.MessageKey]);

                    return false;
                }

                //check conduit cross sections for suction and discharge links
                bool suctionConduitIsOk = true, dischargeConduitIsOk = true;
                // Cross-section checks apply only to links that are conduits, and other link types
                // count as passing. Outside calculation both sides are checked even if the first
                // fails, so each bad conduit gets its own notification.
                if (InputData.GetDomainElementType(downstreamLinkId) == DomainElementType.ConduitElementManager)
                    dischargeConduitIsOk = ValidatePumpConnectedConduitCrossSection(downstreamLinkId, inCalculation);

                if (suctionLinkId > 0 && InputData.GetDomainElementType(suctionLinkId) == DomainElementType.ConduitElementManager)
                    suctionConduitIsOk = ValidatePumpConnectedConduitCrossSection(suctionLinkId, inCalculation);

                if (suctionConduitIsOk && dischargeConduitIsOk)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// True only for a pond outlet structure node whose outlet data is defined as a Structure;
        /// any other node type or data type returns false.
        /// </summary>
        private bool CheckIfNodeIsPondOutletStructureWithControls(int nodeId)
        {
            if (this.NetworkInput.DomainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.PondOutletStructureElementManager)
            {
                if (NetworkInput.PondOutletStructureElementInput().PondOutletDataType(nodeId) == global::PondOutletDataTypeEnum.Structure)
                    return true;
            }

            return false;
        }


        //Get number of active links and suction link id
        private void GetNumOfActiveLinksAndSuctionLinkId(int downstreamLinkId, ref int numOfActiveLinks, ref int suctionLinkId, ref bool downstreamLinkFound)
        {
            // Scans the pump's outgoing and incoming links and counts every active one. The
            // downstream link sets downstreamLinkFound, and any other active link overwrites
            // suctionLinkId, so with several extra links only the last one seen is kept. Example:
            // incoming 10 and outgoing 11, with 11 downstream, gives a count of 2, found true and
            // suction 10.
            HmIDCollection fromNodes = this.NetworkInput.DomainDataSet.GetOutcomingLinkIDsFromNode(ID);
            HmIDCollection toNodes = this.NetworkInput.DomainDataSet.GetIncomingLinkIDsToNode(ID);

            foreach (int linkId in fromNodes)
            {
                // Inactive links are skipped, so they neither add to the count nor become the
                // suction link.
                if (InputData.IsNodeLinkActive(linkId))
                {
                    numOfActiveLinks += 1;

                    if (linkId == downstreamLinkId)
                        downstreamLinkFound = true;
                    else
                        suctionLinkId = linkId;
                }
            }

            foreach (int linkId in toNodes)
            {
                if (InputData.IsNodeLinkActive(linkId))
                {
                    numOfActiveLinks += 1;

                    if (linkId == downstreamLinkId)
                        downstreamLinkFound = true;
                    else
                        suctionLinkId = linkId;
               }
            }
        }

        //Check suction link and suction node
        private bool ValidateSuctionLinkSuctionNode(int suctionLinkId, bool inCalculation, int downstreamLinkId, bool inTracing)
        {
            // When suctionLinkId is 0, the node type and elevation checks are skipped and only the
            // same-node check below runs.
            if (suctionLinkId != 0)
            {
                //get suction node id
                suctionNodeId = GetPumpSuctionNodeId(ID, suctionLinkId, inCalculation);
                // The node found is kept in the field, so ValidatePumpCollection sees it too. A -1
                // returns false here without this method adding a notification of its own.
                if (suctionNodeId != -1)
                {
                    //check suction node type
                    DomainElementType suctionNodeType = InputData.GetDomainElementType(suctionNodeId);
                    // Accepted supply node types are wet well, pond, manhole and catch basin.
                    if (suctionNodeType != DomainElementType.WetWellElementManager &&
                        suctionNodeType != DomainElementType.PondElementManager &&
                        suctionNodeType != DomainElementType.ManholeElementManager &&
                        suctionNodeType != DomainElementType.CatchBasinElementManager)
                    {
                        //Pump supply node x is not a wetwell, normal pond, manhole, or catch basin.
                        IScenario stScenario = this.NetworkInput.DomainDataSet.ScenarioManager.Element(this.NetworkInput.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
                        // Reads the engine type from the active scenario's calculation options. An
                        // unaccepted supply node type is an error only for the CivilStorm engine;
                        // for any other engine the method goes on to the discharge-node check.
                        int calcOptID = stScenario.CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(InputData.DomainDataSet));
                        ICalculationOptionsManager mgrCalcOptions = this.NetworkInput.DomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(InputData.DomainDataSet));
                        IField calTypeField = mgrCalcOptions.CalculationOptionsField("EngineType");
                        CivilStormDynamicEngine_EngineTypeEnum engine_type = (CivilStormDynamicEngine_EngineTypeEnum)calTypeField.GetValue(calcOptID);
                        if (engine_type == CivilStormDynamicEngine_EngineTypeEnum.CivilStorm)
                        {
                            IUserNotification notification = new CalculationUserNotification(0,
                            NotificationLevel.Error, MessageKeys.CSDPumpSupplyNodeTypeError.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                            UserNotifications.Add(notification);

                            if(inCalculation) 
                                throw new ValidationException(TextManager.Current[notification.MessageKey]);

                            return false;
                        }
                    }
                    else
                    {
                        // The on/off range check applies only to wet well supply nodes and is
                        // skipped while tracing. An out-of-range value adds a notification but
                        // does not by itself make the method return false.
                        if (suctionNodeType == DomainElementType.WetWellElementManager && !inTracing)
                        {
                            double wetwellTopElevation, wetwellInvertElevation;
                            InputData.GetWetWellTopAndBottomElevation(suctionNodeId, out wetwellTopElevation, out wetwellInvertElevation);

                            PumpInitialSettingEnum initialStatus;
                            double onElevation, offElevation;
                            int pumpDefinitionId;
                            InputData.PumpData.GetSinglePumpData(ID, out initialStatus, out onElevation, out offElevation, out pumpDefinitionId);
                            // The on-elevation must lie within the invert minus SMALLVALUE and the
                            // top plus SMALLVALUE. With invert 100 and top 110, values from
                            // 99.9995 to 110.0005 pass, while 110.002 or 99.998 is reported.
                            if (onElevation > wetwellTopElevation + SMALLVALUE || onElevation < wetwellInvertElevation - SMALLVALUE)
                            {
                                //on-elevation should be between the wetwell top and bottom elevations
                                IUserNotification notification = new CalculationUserNotification(0,
                                    NotificationLevel.Error, MessageKeys.PumpOnElevationNotInRange.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                                UserNotifications.Add(notification);

                                if (inCalculation && !inTracing)
                                    throw new ValidationException(TextManager.Current[notification.MessageKey]);
                            }
                            // Same range rule for the off-elevation; both checks run, so one pump
                            // can receive two notifications here.
                            if (offElevation > wetwellTopElevation + SMALLVALUE || offElevation < wetwellInvertElevation - SMALLVALUE)
                            {
                                //off-elevation should be between the wetwell top and bottom elevations
                                IUserNotification notification = new CalculationUserNotification(0,
                                    NotificationLevel.Error, MessageKeys.PumpOffElevationNotInRange.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                                UserNotifications.Add(notification);

                                if (inCalculation && !inTracing)
                                    throw new ValidationException(TextManager.Current[notification.MessageKey]);
                            }
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

            // Every accepted path arrives here, including an unaccepted node type under a
            // non-CivilStorm engine. When the suction node was replaced by an upstream pond, the
            // comparison uses the pond id.
            int dischargeNodeId = GetPumpDischargeNodeId(ID, downstreamLinkId);
            // Suction and discharge that resolve to the same node are rejected.
            if (dischargeNodeId == suctionNodeId)
            {
                //Pump x suction and discharge nodes are the same.
                IUserNotification notification = new CalculationUserNotification(0,
                   NotificationLevel.Error, MessageKeys.PumpConnectedToOnlyOneNode.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                UserNotifications.Add(notification);

                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);

                return false;
            }

            //record the suction and downstream link id in input data
            if (inCalculation)
            {
                // The suction link and node are registered in InputData.PumpData only during
                // calculation, and only after every check above has passed.
                InputData.PumpData.AddPumpIdSuctionLinkIdMap(ID, suctionLinkId);
                InputData.PumpData.AddPumpIdSuctionNodeIdMap(ID, suctionNodeId);
            }

            return true;
        }


        //Get pump suction node id
        protected virtual int GetPumpSuctionNodeId(int pumpId, int suctionLinkId, bool inCalculation)
        {
            // Returns the node at the other end of the suction link. When that node is a pond
            // outlet structure or a headwall in head loss mode, the upstream pond takes its place,
            // or -1 is returned if the upstream pond check fails. The method is virtual, so a
            // subclass can change how the node is found.
            int suctionNodeId = 0;

            //if this suction link is pump node's son

            IField StartNodeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 3);
            IField StopNodeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, 3);

            int StartNode = (int)StartNodeField.GetValue(suctionLinkId);
            int StopNode = (int)StopNodeField.GetValue(suctionLinkId);

            // Whichever end is not the pump becomes the suction node.
            if (StartNode == pumpId)
                suctionNodeId = StopNode;
            else
                suctionNodeId = StartNode;

            //check if the suction node is a pond outlet structure or an outfall headwall in head loss mode
            IField BoundaryTypeOnHeadwallField = this.NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
            // The headwall boundary type comes from a derived result field, and the &&
            // short-circuit means it is read only for headwall nodes.
            int suctionNodeTypeID = (int)InputData.GetDomainElementType(suctionNodeId);
            // For these two cases the node's Physical_UpstreamPondID value becomes the suction
            // node. Any notifications from the upstream pond check go into this instance's list.
            if (suctionNodeTypeID == (int)DomainElementType.PondOutletStructureElementManager ||
                (suctionNodeTypeID == (int)DomainElementType.Headwall && (int)BoundaryTypeOnHeadwallField.GetValue(suctionNodeId) == (int)HeadwallBoundaryType.HeadLossMode))
            {
                //replace the destination pond if outlet structure is attached to a pond
                if (OutletStructureNodeValidation.ValidateUpstreamPondExistAndActive(this.ScenarioId, this.NetworkInput, suctionNodeId, this.UserNotifications, inCalculation))
                    suctionNodeId = (int)this.NetworkInput.DomainDataSet.DomainElementManager(suctionNodeTypeID).DomainElementField("Physical_UpstreamPondID", "Physical").GetValue(suctionNodeId);
                else
                    suctionNodeId = -1;
            }

            return suctionNodeId;
        }


        //Get pump discharge node id
        protected virtual int GetPumpDischargeNodeId(int pumpId, int downstreamLinkId)
        {
            // Returns the far end of the downstream link: for a link from 12 to 40 with pumpId 12
            // it gives 40. When the pump is not the start node, the start node is returned
            // whatever the stop node is.
            IField StartNodeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 3);
            IField StopNodeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, 3);

            int StartNode = (int)StartNodeField.GetValue(downstreamLinkId);
            int StopNode = (int)StopNodeField.GetValue(downstreamLinkId);

            if (pumpId == StartNode)
                return StopNode;

            return StartNode;
        }
      
        ////Get number of active links and suction, discharege links
        private void GetNumberOfSunctionAndExitSideLinksOfPump(int linkId, int suppliedNodeId, ref int numOfSuctionPipes,
                                                               ref int numOfExitPipes, ref int activeExitPipeId)
        {
            // Classifies one link against the supply node. An active link touching suppliedNodeId
            // at either end counts as a suction pipe, and any other active link counts as an exit
            // pipe whose id is recorded, the last one winning across calls. Inactive links change
            // nothing.
            if (InputData.IsNodeLinkActive(linkId))
            {
                if (CheckIfLinkIsPumpSunctionPipe(linkId, suppliedNodeId))
                    numOfSuctionPipes += 1;
                else
                {
                    numOfExitPipes += 1;
                    activeExitPipeId = linkId;
                }
            }
        }


        //Check if one link is pump sunction pipe
        protected virtual bool CheckIfLinkIsPumpSunctionPipe(int linkId, int pumpSupplyNodeId)
        {
            // True when either end of the link is the given supply node; the stop node is read
            // only when the start node does not match.
            IField StartNodeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID", 2, 3);
            IField StopNodeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, 3);

            int StartNode = (int)StartNodeField.GetValue(linkId);
            if (StartNode == pumpSupplyNodeId)
                return true;

            int StopNode = (int)StopNodeField.GetValue(linkId);
            if (StopNode == pumpSupplyNodeId)
                return true;
          
            return false;
        }

        private bool ValidatePumpConnectedConduitCrossSection(int conduitId, bool inCalculation)
        {
            // Circular, filled, NoConverge and any shape not listed pass; box, 45 and 90 channel,
            // ogee, U and V shapes are reported. The notification carries the conduit id rather
            // than the pump id.
            IField ShapeField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField("ConduitShape", 4, 3);
            ConduitShapeEnum conduitShape = (ConduitShapeEnum)ShapeField.GetValue(conduitId);
            switch (conduitShape)
            {
                case ConduitShapeEnum.CircularConduitType:
                case ConduitShapeEnum.Filled:
                    return true;
                case ConduitShapeEnum.BoxConduitType:
                case ConduitShapeEnum.CHAN_45:
                case ConduitShapeEnum.CHAN_90:
                case ConduitShapeEnum.Ogee:
                case ConduitShapeEnum.U_shape:
                case ConduitShapeEnum.V_shape:
                    IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error,
                        MessageKeys.PumpConduitXSectionNotSupported.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, conduitId, string.Empty, this.ScenarioId);
                    UserNotifications.Add(notification);

                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[notification.MessageKey]);

                    return false;
                case ConduitShapeEnum.NoConverge:
                    return true;
                default:
                    break;
            }

            return true;
        }


        /// <summary>
        /// Validates the supply node that link validation stored in suctionNodeId, then, only
        /// outside calculation, the pump's elevations, definition and curve.
        /// </summary>
        private void ValidatePumpCollection(bool inCalculation)
        {
            double onElevation;
            int pumpDefinitionId;
            InputData.PumpData.GetPumpData(ID, out onElevation, out pumpDefinitionId);
            int suppliedNodeId = this.suctionNodeId;

            bool suppliedNodeExistAndActive = false;
            
            // Zero means link validation never found a suction node, for example when the pump has
            // no suction link. A -1 from a failed pond lookup is not caught here and goes to the
            // existence check instead.
            if (suppliedNodeId == 0)
            {
                //pump does not has supplied node
                IUserNotification notification = new CalculationUserNotification(0,
                    NotificationLevel.Error, MessageKeys.PumpIdNoSupplyNodeId.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);

                UserNotifications.Add(notification);

                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);

            }
            else
            {
                suppliedNodeExistAndActive = CheckIfPumpSuppliedNodeExistAndActive(suppliedNodeId, inCalculation);
            }

            // The elevation and curve checks need an existing, active supply node and run only
            // when not calculating.
            if (suppliedNodeExistAndActive && !inCalculation)
            {
                ValidateAllPumpsInPumpCollection(suppliedNodeId);
            }
        }

        
        /// <summary>
        /// Tests the supply node against the wet well, pond, manhole and catch basin lists in that
        /// order, and reads its active flag through the accessor matching that type. A node in none
        /// of the lists is reported as missing; a listed but inactive node is reported as inactive.
        /// Returns true only for a listed, active node.
        /// </summary>
        private bool CheckIfPumpSuppliedNodeExistAndActive(int suppliedNodeId, bool inCalculation)
        {
            bool shouldAddNotification = false;

            if (InputData.WetwellIDs.Contains(suppliedNodeId))
            {
                bool isActive = NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(suppliedNodeId);
                if (!isActive)
                    shouldAddNotification = true;
            }
            else

                if (InputData.PondIDs.Contains(suppliedNodeId))
                {
                    bool isActive = NetworkInput.PondElementInput().HMIActiveTopologyIsActive(suppliedNodeId);
                    if (!isActive)
                        shouldAddNotification = true;
                }
                else

                    if (InputData.ManholeIDs.Contains(suppliedNodeId))
                    {
                        IField isActiveF = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField
                                           ("HMIActiveTopologyIsActive", 3, 1);
                        bool isActive = (bool)isActiveF.GetValue(suppliedNodeId);
                        if (!isActive)
                            shouldAddNotification = true;
                    }
                    else

                        if (InputData.CatchbasinIDs.Contains(suppliedNodeId))
                        {
                            IField isActiveF = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField
                                               ("HMIActiveTopologyIsActive", 3, 2);
                            bool isActive = (bool)isActiveF.GetValue(suppliedNodeId);
                            if (!isActive)
                                shouldAddNotification = true;
                        }
                        else
                        {
                            IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error,
                                MessageKeys.PumpSupplyNodeDoesNotExist.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                            UserNotifications.Add(notification);

                            if (inCalculation)
                                throw new ValidationException(TextManager.Current[notification.MessageKey]);

                            return false;
                        }

            if (shouldAddNotification)
            {
                IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error,
                   MessageKeys.PumpSupplyNodeInactive.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, ID, string.Empty, this.ScenarioId);
                UserNotifications.Add(notification);

                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);

                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Every pump is validated through the single-pump path.
        /// </summary>
        private void ValidateAllPumpsInPumpCollection(int suppliedNodeId)
        {
            //singlepump, progressive pump, or multipleparrallel pump           
            ValidateSinglePump(suppliedNodeId);
        }

        private void ValidateSinglePump(int suppliedNodeId)
        {
            PumpInitialSettingEnum initialStatus;
            double onElevation, offElevation;
            int pumpDefinitionId;
            // Reads the on and off elevations and the definition id for this pump. The static
            // checks below get inCalculation false, so problems are only reported, never thrown.
            InputData.PumpData.GetSinglePumpData(ID, out initialStatus, out onElevation, out offElevation, out pumpDefinitionId);

            // The curve is loaded and checked only when this step returns true, which needs a
            // known definition id; elevation-order problems alone still let it continue.
            bool singlePumpValidationIsOK = ValidatePumpElevationsAndPumpDefinition(ScenarioId, NetworkInput, InputData, ID, "", onElevation, offElevation, suppliedNodeId, pumpDefinitionId, this.UserNotifications, base.NumericFormatterMap, false);

            if (singlePumpValidationIsOK)
            {
                PumpDefinitionTypeEnum pumpDefinitionType;
                double[] volSurDepOrHead;
                double[] flows;

                PumpDefinitionLibrary pumpDefinitionLibrary = new PumpDefinitionLibrary(NetworkInput.DomainDataSet);
                // Loads the definition's curve type and two arrays: the first holds volume, depth
                // or head values, the second the matching flows.
                pumpDefinitionLibrary.GetPumpDefinitionData(pumpDefinitionId, out pumpDefinitionType, out volSurDepOrHead, out flows);
                bool libraryLoadSuccess = true;

                // A volume curve on a junction supply node skips the curve shape checks.
                bool pumpTypeValidationIsOK = ValidatePumpCurveTypeAndSuppliedNodeType(ScenarioId, InputData, ID, "", pumpDefinitionType, suppliedNodeId, this.UserNotifications, false);
                if (pumpTypeValidationIsOK)
                    ValidatePumpCurve(ScenarioId, ID, "", pumpDefinitionType, volSurDepOrHead, flows, this.UserNotifications, base.NumericFormatterMap, false);
            }
        }

        #region static Validation functions (used for tracing/calculation)

        /// <summary>
        /// Rejects a volume-based curve when the supply node is a manhole or catch basin; any other
        /// combination passes.
        /// </summary>
        public static bool ValidatePumpCurveTypeAndSuppliedNodeType(int scenarioId, InputData inputdata, int pumpId, string pumpLabel,
            PumpDefinitionTypeEnum pumpCurveType, int suppliedNodeId, IList userNotificationList, bool inCalculation)
        {
            DomainElementType nodeTypeID = inputdata.GetDomainElementType(suppliedNodeId);
            //3.pump supply node is a junction 
            if ((pumpCurveType == PumpDefinitionTypeEnum.Volume) && (nodeTypeID == DomainElementType.ManholeElementManager || nodeTypeID == DomainElementType.CatchBasinElementManager))
            {
                //Pump {0}'s supply node is a junction, shouldn't use volume-flow pump type
                IUserNotification notification = new CalculationUserNotification(0,
                    NotificationLevel.Error, MessageKeys.PumpDefinitionTypeAndSupplyNodeTypeNotMatch.ToString(),
                    ValidationConstants.VALIDATION_SOURCE_HYDRAULICS, pumpId, string.Empty, scenarioId, pumpLabel);

                userNotificationList.Add(notification);

                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);

                return false;
            }

            return true;
        }


        public static bool ValidatePumpElevationsAndPumpDefinition(int scenarioId, DomainNetworkElementInput networkInput, InputData inputdata, int pumpId, string pumpLabel,
            double onElevation, double offElevation, int suppliedNodeId, int pumpDefId, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // Runs three checks: the off-elevation is not below the supply node invert, the
            // off-elevation is below the on-elevation, and the curve definition is known. Only the
            // last returns false; the first two only report, or throw in calculation.
            double suppliedNodeInvert = inputdata.GetNodeInvert(suppliedNodeId);

            // Allows SMALLVALUE of slack: with an invert of 100, an off-elevation of 99.9995
            // passes and 99.998 is reported.
            if (suppliedNodeInvert > offElevation + SMALLVALUE)
            {
                //off elevation {5} of pump {1} is less than supplied node invert elevation {0}
                IUserNotification notification = new CalculationUserNotification(0,
                   NotificationLevel.Error, MessageKeys.PumpOffElevationLessThanSuppliedNodeInvert.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                   pumpId, string.Empty, scenarioId,
                   new object[] { offElevation, pumpLabel, suppliedNodeInvert },
                   new Unit[] { Unit.Feet, Unit.None, Unit.Feet }, 
                   new string[] { DataValidation.FormatterNamed("Operational_OffElevation", numericFormatterMap), null, 
                                  DataValidation.FormatterNamed("Physical_WetWellInvertElevation", numericFormatterMap)}, 
                   -1);
                userNotificationList.Add(notification);
                
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);
            }


            // The on-elevation must exceed the off-elevation by at least SMALLVALUE. With on 105,
            // off 104.9995 is reported because it is greater than 104.999, while off 104.99
            // passes; equal values are reported.
            if (offElevation > onElevation - SMALLVALUE)
            {
                //off elevation {0} of Pump {1} is greater than it's on elevation {2}
                IUserNotification notification = new CalculationUserNotification(0,
                   NotificationLevel.Error, MessageKeys.PumpOffElevationGreaterThanOnElevation.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                   pumpId, string.Empty, scenarioId,
                   new object[] { offElevation, pumpLabel, onElevation },
                   new Unit[] { Unit.Feet, Unit.None, Unit.Feet }, 
                   new string[] { DataValidation.FormatterNamed("Operational_OffElevation", numericFormatterMap), null, 
                                  DataValidation.FormatterNamed("Operational_OnElevation", numericFormatterMap)}, 
                   -1);
                userNotificationList.Add(notification);
                
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);
            }

            // Zero means no definition is assigned; a non-zero id missing from PumpCurveIDs is
            // reported the same way.
            if (pumpDefId == 0 || !inputdata.PumpData.PumpCurveIDs.Contains(pumpDefId))
            {
                //pump x doesn't have pump curve definition;
                IUserNotification notification = new CalculationUserNotification(0,
                   NotificationLevel.Error, MessageKeys.PumpIdNoPumpCurveDefId.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                   pumpId, string.Empty, scenarioId, pumpLabel);

                userNotificationList.Add(notification);

                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);

                return false;
            }

            return true;
        }

        public static void ValidatePumpCurve(int scenarioId, int pumpId, string pumpLabel,
            PumpDefinitionTypeEnum pumpCurveType, double[] volumeDepthOrHead, double[] flows,
            IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
        {
            // Fewer than two points is reported, but outside calculation the remaining checks
            // still run on the short arrays.
            if (volumeDepthOrHead.Length < 2)
            {
                //pump {0} must have at least two data points in its pump curve definition.
                IUserNotification notification = new CalculationUserNotification(0,
                    NotificationLevel.Error, MessageKeys.PumpCurveLengthBelow2.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                    pumpId, string.Empty, scenarioId, pumpLabel);
                userNotificationList.Add(notification);
                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);
            }

            // The first array must be descending for a Flow curve (head against flow) and
            // ascending for volume or depth curves, and non-negative in every case. Example: heads
            // 50, 40, 20 pass for Flow, while volumes 0, 10, 5 fail the ascending check.
            bool volAscending = false, volDescending = false;
            
            if (pumpCurveType == PumpDefinitionTypeEnum.Flow)
                volDescending = ValidationUtility.CheckDataInDescendingOrder(volumeDepthOrHead);
            else
                volAscending = ValidationUtility.CheckDataInAscendingOrder(volumeDepthOrHead);
            
            bool allNotNegative = ValidationUtility.CheckAllNonNegtiveData(volumeDepthOrHead);

            if (((pumpCurveType == PumpDefinitionTypeEnum.Flow && !volDescending)
               || (pumpCurveType != PumpDefinitionTypeEnum.Flow && !volAscending))
               || !allNotNegative
               )
            {
                string nameString;
                // The localized name used in the messages follows the curve type; a Flow curve's
                // first array is called Head.
                switch (pumpCurveType)
                {
                    case PumpDefinitionTypeEnum.Volume:
                        nameString = TextManager.Current["Volume"];
                        break;
                    case PumpDefinitionTypeEnum.Depth:
                        nameString = TextManager.Current["Depth"];
                        break;
                    case PumpDefinitionTypeEnum.Flow:
                        nameString = TextManager.Current["Head"];
                        break;
                    default:
                         nameString = string.Empty;
                        break;
                }

                // Each failed rule adds its own notification, so one curve can collect several.
                if (pumpCurveType != PumpDefinitionTypeEnum.Flow && !volAscending)
                {
                    IUserNotification notification = new CalculationUserNotification(0,
                        NotificationLevel.Error, MessageKeys.PumpVolumeDataNotInAscending.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                        pumpId, string.Empty, scenarioId, nameString, pumpLabel);
                    userNotificationList.Add(notification);

                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[notification.MessageKey]);
                }

                if (pumpCurveType == PumpDefinitionTypeEnum.Flow && !volDescending)
                {
                    IUserNotification notification = new CalculationUserNotification(0,
                        NotificationLevel.Error, MessageKeys.PumpHeadDataNotInDescending.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                        pumpId, string.Empty, scenarioId, nameString, pumpLabel);
                    userNotificationList.Add(notification);

                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[notification.MessageKey]);
                }

                if (!allNotNegative)
                {
                    IUserNotification notification = new CalculationUserNotification(0,
                        NotificationLevel.Error, MessageKeys.PumpVolumeDepthHeadDataNotAllPositive.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                        pumpId, string.Empty, scenarioId, nameString, pumpLabel);
                    userNotificationList.Add(notification);

                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[notification.MessageKey]);
                }
           }

            // Flows not in ascending order give only a warning and never throw.
            bool flowAsscending = ValidationUtility.CheckDataInAscendingOrder(flows);
            if (!flowAsscending)
            {
                String typeName = TextManager.Current["Flow"];
                //pump collection{2} flow data is not in ascending order, this collection might not provide a desired operation
                IUserNotification notification = new CalculationUserNotification(0,
                    NotificationLevel.Warning, MessageKeys.PumpVolumeDataNotInAscending.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                    pumpId, string.Empty, scenarioId, typeName, pumpLabel);

                userNotificationList.Add(notification);
            }

            // Negative flows are an error and throw in calculation.
            bool allFlowNotNegative = ValidationUtility.CheckAllNonNegtiveData(flows);
            if (!allFlowNotNegative)
            {
                IUserNotification notification = new CalculationUserNotification(0, NotificationLevel.Error,
                    MessageKeys.PumpVolumeDepthHeadDataNotAllPositive.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                    pumpId, string.Empty, scenarioId, TextManager.Current["Flow"], pumpLabel);
                userNotificationList.Add(notification);

                if (inCalculation)
                    throw new ValidationException(TextManager.Current[notification.MessageKey]);
            }
            
            // For a Flow curve the flows should contain 0.0 somewhere, and this search does not
            // need a sorted array; if 0.0 is absent, a warning is added. An empty flow array skips
            // this check.
            if (pumpCurveType == PumpDefinitionTypeEnum.Flow)
            {
                if (flows.Length != 0 && !ValidationUtility.CheckIfNonSortedArrayContainsValue(flows, 0.0))
                {
                    IUserNotification notification = new CalculationUserNotification(0,
                        NotificationLevel.Warning, MessageKeys.PumpHeadDataNotStartWithZero.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                        pumpId, string.Empty, scenarioId, pumpLabel);
                    userNotificationList.Add(notification);
                }
            }
        }

        #endregion


        //VSPB not supported
        public static void ValidateVSPBNotSupported(int scenarioId, IDomainDataSet dataSet, IList userNotificationList, bool inCalculation)
        {
            // Reports every active VSPB pressure pipe in the data set as unsupported and ignores
            // inactive ones. In calculation the first active pipe throws, so only its notification
            // is added.
            IDomainElementManager vspbMgr = dataSet.DomainElementManager((int)DomainElementType.VSPBPressurePipe);
            IField isactiveField = vspbMgr.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            HmIDCollection vspbsIDs = vspbMgr.ElementIDs();

            for (int i = 0; i < vspbsIDs.Count; i++)
            {
                int id = vspbsIDs[i];
                if ((bool)isactiveField.GetValue(id))
                {
                    // This passes the element type id as the first argument together with the
                    // pipe's own id, while the pump notifications pass 0.
                    IUserNotification notification = new CalculationUserNotification((int)DomainElementType.VSPBPressurePipe,
                        NotificationLevel.Error, MessageKeys.VSPBNotSupported.ToString(), ValidationConstants.VALIDATION_SOURCE_HYDRAULICS,
                        id, string.Empty, scenarioId);
                    userNotificationList.Add(notification);

                    if (inCalculation)
                        throw new ValidationException(TextManager.Current[notification.MessageKey]);
                }
            }
        }
    }
}
