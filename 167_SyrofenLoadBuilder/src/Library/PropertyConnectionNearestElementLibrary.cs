/*
 * Turns nearest-link results into model elements and associations for property connections and
 * customer meters. The two validation setters install delegates on a NearestLinkEngine. One
 * rejects nodes that are already lateral endpoints or are inactive. The other rejects links that
 * are inactive or have an inactive end node. CreatePropertyConnectionLinks then walks the
 * processed results: for each one it picks or creates a tap, creates a lateral to it, writes the
 * association field and, for customer meters, the start demand split, reporting progress and a
 * summary section. The private helpers create taps and laterals, read lateral endpoints and
 * inactive IDs, and set the demand split. Connected customer meters are handled after the main
 * loop and receive only association and demand split.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.Library
{
    public static class PropertyConnectionNearestElementLibrary
    {
        /// <summary>
        /// Element type IDs used to look up element managers and label generators. The lateral type
        /// is both the type CreateLateralLink adds and the type GetAssignedPropertyConnection scans
        /// for existing endpoints.
        /// </summary>
        private const int LateralElementTypeID = 24;
        private const int TapElementTypeID = 26;
        /// <summary>
        /// IsValidToAssociate accepts only these three type IDs; a node result of any of these
        /// types is associated directly and gets no lateral.
        /// </summary>
        private const int FirstAssociableElementTypeID = 52;
        private const int SecondAssociableElementTypeID = 53;
        private const int ThirdAssociableElementTypeID = 308;

        #region static void SetPropertyConnectionValidation(NearestLinkEngine nearestLinkEngine, IDomainDataSet domainDataSet,
        /// <summary>
        /// Calls SetValidationDelegate on NearestLinkEngine to set validation function for nodes during
        /// addition to NearestLinkManager and lookup. Also exclude the nodes which are already connected
        /// to laterals
        /// </summary>
        /// <param name="nearestLinkEngine">Nearest link engine</param>
        /// <param name="domainDataSet">Domain data set</param>
        public static void SetPropertyConnectionValidation(NearestLinkEngine nearestLinkEngine, IDomainDataSet domainDataSet, HmIDCollection PropertyConnectionIDs)
        {
            // get set of node ids assigned to property connections.
            IDictionary<int, bool> assignedNodeID = GetAssignedPropertyConnection(domainDataSet);

            // Each entry of PropertyConnectionIDs is passed to GetInActiveElementIDs as an element
            // type ID, which gives one collection of inactive IDs per type. An empty input leaves
            // only the lateral-endpoint check active.
            IList<HmIDCollection> listInactivePropertyConnectionIDs = new List<HmIDCollection>(PropertyConnectionIDs.Count);
            for (int i = 0; i < PropertyConnectionIDs.Count; i++)
            {
                listInactivePropertyConnectionIDs.Add(GetInActiveElementIDs(domainDataSet, PropertyConnectionIDs[i]));
            }
            // set validation that determines if node should be included in lookup table or if 
            // node should be included for further processing
            nearestLinkEngine.SetNodeLayerValidation(delegate(int nodeId)
            {
                // Each call scans the per-type collections in order and stops at the first one
                // that contains the node.
                bool isnodeIDinactiveList = false;
                for (int i = 0; i < listInactivePropertyConnectionIDs.Count; i++)
                {
                    if (listInactivePropertyConnectionIDs[i].Contains(nodeId))
                    {
                        isnodeIDinactiveList = true;
                        break;
                    }
                }
                // A node is rejected if any existing lateral already uses it as a start or stop
                // node, or if it is inactive in one of the listed types. Every other node passes.
                if (assignedNodeID.ContainsKey(nodeId) || isnodeIDinactiveList)
                {
                    return false;
                }
                return true;
            });
        }
        #endregion

        #region static void SetLinksValidation(NearestLinkEngine nearestLinkEngine, IDomainDataSet domainDataSet,
        /// <summary>
        /// Calls SetValidationDelegate on NearestLinkEngine to set validation function for links during
        /// addition to NearestLinkManager and lookup
        /// </summary>
        /// <param name="nearestLinkEngine">Nearest link engine</param>
        /// <param name="domainDataSet">Domain data set</param>
        /// 
        public static void SetLinksValidation(NearestLinkEngine nearestLinkEngine, IDomainDataSet domainDataSet, HmIDCollection LinkIDs)
        {
            // There are two passes. The first gathers inactive IDs per type and sums their counts
            // to size the dictionary. The second flattens them into one keyed set, so each
            // validation call needs a single lookup.
            int countOflinks = LinkIDs.Count;
            int noOfInactiveLinks = 0;
            HmIDCollection[] linkIDsarray = new HmIDCollection[countOflinks];
            for (int i = 0; i < countOflinks; i++)
            {
                linkIDsarray[i] = GetInActiveElementIDs(domainDataSet, LinkIDs[i]);
                noOfInactiveLinks += linkIDsarray[i].Count;
            }
            IDictionary<int, int> inactiveLinkIds = new Dictionary<int, int>(noOfInactiveLinks);
            for (int i = 0; i < countOflinks; i++)
            {
                HmIDCollection tempinactiveIDs = linkIDsarray[i];
                int elementcount = tempinactiveIDs.Count;
                for (int j = 0; j < elementcount; j++)
                {
                    // Dictionary.Add throws ArgumentException if the same ID is returned for two
                    // types. Only the keys are used; the value 0 is never read.
                    inactiveLinkIds.Add(tempinactiveIDs[j], 0);
                }
            }

            // set validation on link layer
            nearestLinkEngine.SetLinkLayerValidation(
                delegate(int linkId)
                    {
                        // if this link id is inactive then return false
                        if (inactiveLinkIds.ContainsKey(linkId))
                        {
                            return false;
                        }

                        // A link passes only if it is active and both of its end nodes are active.
                        // The end node IDs come from the topology fields of the link's own type
                        // manager, and each node's active flag comes from the manager of that
                        // node's type.
                        int linkTypeID = domainDataSet.DomainElementTypeID(linkId);
                        IDomainElementManager linkDomainElemManager = domainDataSet.DomainElementManager(linkTypeID);
                        IField startNodeField = linkDomainElemManager.DomainElementField(
                                fieldName: "HMITopologyStartNodeID",
                                alternativeTypeName: "HMIDataSetTopology"
                                );
                        // int type cast here as field returns objects. 
                        int startNodeID = (int)startNodeField.GetValue(linkId);
                        // check if start node is active, if not then exclude this link
                        int nodeTypeStartId = domainDataSet.DomainElementTypeID(startNodeID);
                        IField nodeatStartIsActive = domainDataSet.DomainElementManager(nodeTypeStartId).DomainElementField(
                            fieldName: "HMIActiveTopologyIsActive",
                            alternativeTypeName: "HMIActiveTopology");
                        // The start node is checked first; an inactive start node rejects the link
                        // without reading the stop node.
                        if ((bool)nodeatStartIsActive.GetValue(startNodeID) == false)
                        {
                            return false;
                        }
                        IField stopNodeField = linkDomainElemManager.DomainElementField(
                                fieldName: "HMITopologyStopNodeID",
                                alternativeTypeName: "HMIDataSetTopology"
                                );
                        // int type cast here as field returns objects. 
                        int stopNodeID = (int)stopNodeField.GetValue(linkId);
                        // check if stop node is active, if not then exclude this link
                        int nodeTypeStopId = domainDataSet.DomainElementTypeID(stopNodeID);
                        IField nodeIsActiveAtStop = domainDataSet.DomainElementManager(nodeTypeStopId).DomainElementField(
                            fieldName: "HMIActiveTopologyIsActive",
                            alternativeTypeName: "HMIActiveTopology");
                        if ((bool)nodeIsActiveAtStop.GetValue(stopNodeID) == false)
                        {
                            return false;
                        }
                        return true;
                    }
                );
        }
        #endregion

        #region public static void CreatePropertyConnectionLinks(LoadBuildResult loadBuildResult, 
        /// <summary>
        /// This method calls the NearestLinkEngine with nearestlink method to create 
        /// property connection itself also if user has provided field then it associates 
        /// property connection with nearest links and nodes based on result.
        /// </summary>
        /// <param name="loadBuildResult">Result from Nearest link engine</param>
        /// <param name="domainDataSet">DomainDataSet</param>
        /// <param name="PropertyConnectionfieldSetArgs">Field Set Args - this should be null when
        /// only property connection are to be created. </param>
        public static void CreatePropertyConnectionLinks(
            LoadBuildResult loadBuildResult, IProject project, StatusManager StatusManager, bool isPropertyConnection)
        {
            // Both fields are passed as null, so no association or demand split is written. Only
            // taps and laterals are created, and only when creation is allowed. The bool result is
            // discarded.
            CreatePropertyConnectionLinks(loadBuildResult, project, null, null, StatusManager, isPropertyConnection);
        }

        public static bool CreatePropertyConnectionLinks(
            LoadBuildResult loadBuildResult,
            IProject project,
            IEditField fieldAssociateElement,
            IEditField fieldDemandDistributionStart,
            StatusManager StatusManager,
            bool isPropertyConnection)
        {
            // Both casts throw InvalidCastException if the project or result has another type. The
            // customer meter cast uses as, so it is null for plain property connection results; in
            // that case taps and laterals are always created and no demand split is written.
            IDomainDataSet domainDataSet = ((IDomainProject)project).DomainDataSet;
            NearestLinkWithNearestElementResults nearestLinkResults = (NearestLinkWithNearestElementResults)loadBuildResult;
            // demand assignment strategy
            CustomerMeterNearestLinkResults custMeterNearestLinkResults = nearestLinkResults as CustomerMeterNearestLinkResults;

            // The task label is chosen by isPropertyConnection. The step count equals the number
            // of processed results only; connected customer meters handled after the loop add no
            // steps.
            if (isPropertyConnection)
            {
                StatusManager.ProgressIndicator.AddTask(TextManager.Current["PropertyConnectionProgressAssignment"]);
            }
            else
            {
                StatusManager.ProgressIndicator.AddTask(TextManager.Current["CustomerMeterProgressAssignment"]);
            }
            StatusManager.ProgressIndicator.IncrementTask();
            StatusManager.ProgressIndicator.BeginTask(nearestLinkResults.PropertyConnectionProcessedResults.Count);

            // Maps a nearest node ID to the tap created for it. This lets results flagged with
            // invalid start or stop nodes that share a nearest node reuse a single tap.
            IDictionary<int, int> taps = new Dictionary<int, int>();
            bool shouldCreateTapsAndLaterals = custMeterNearestLinkResults == null || custMeterNearestLinkResults.ShouldCreateTapsAndLaterals;
            bool result = false;
            int numberOfTaps = 0;
            int numberOfLaterals = 0;
            try
            {
                for (int index = 0; index < nearestLinkResults.PropertyConnectionProcessedResults.Count; index++)
                {
                    int propertyConnectionID = nearestLinkResults.PropertyConnectionProcessedResults[index].PropertyConnectionID;
                    int linkOrNodeID = nearestLinkResults.PropertyConnectionProcessedResults[index].NearestElementID;
                    int nearestNodeID = nearestLinkResults.PropertyConnectionProcessedResults[index].NearestNodeID;
                    bool isLinkElement = nearestLinkResults.PropertyConnectionProcessedResults[index].IsLinkElement;
                    bool IsInvalidStartStopNode = nearestLinkResults.PropertyConnectionProcessedResults[index].IsInvalidStartStopNode;
                    bool isLinkStartNodeClosest = nearestLinkResults.PropertyConnectionProcessedResults[index].IsLinkStartNodeClosest;
                    double linkOffsetToStartNodeDist = nearestLinkResults.PropertyConnectionProcessedResults[index].LinkOffsetToStartNodeDist;
                    bool IsValidStartNode = nearestLinkResults.PropertyConnectionProcessedResults[index].IsValidStartNode;
                    bool IsValidStopNode = nearestLinkResults.PropertyConnectionProcessedResults[index].IsValidStopNode;
                    GeometryPoint propPoint = nearestLinkResults.PropertyConnectionProcessedResults[index].PropertyConnectionPoint;
                    GeometryPoint geomPoint = nearestLinkResults.PropertyConnectionProcessedResults[index].OffsetOnPolyline;
                    // This stays 0 only for link results when creation is off. In that case no
                    // lateral is built, so 0 never reaches CreateLateralLink.
                    int assignElementID = 0;

                    // no nearest link id exists, due to topology issues, create or set assignedElementID to nearest
                    // node.
                    if (isLinkElement == false)
                    {
                        // A node result needs no tap; the lateral, if one is built, ends directly
                        // on that node.
                        assignElementID = linkOrNodeID;
                    }
                    else // get or create tap and store it. 
                    {
                        bool shouldCreateTaps = true;
                        // Example: two link results, both flagged invalid, with nearest node 7.
                        // The first finds no key 7, creates tap T and stores taps[7] = T. The
                        // second finds the key and reuses T. The result is one tap and two
                        // laterals.
                        if (IsInvalidStartStopNode == true)
                        {
                            if (taps.ContainsKey(nearestNodeID))
                            {
                                assignElementID = taps[nearestNodeID];
                                shouldCreateTaps = false;
                            }
                        }

                        if ((shouldCreateTaps) && (shouldCreateTapsAndLaterals))
                        {
                            // create node element, (CreateTapElemen).
                            assignElementID = CreateTapElement(geomPoint, linkOrNodeID, project, domainDataSet);
                            // Valid results also write to this map, so the last tap created for a
                            // given node is the one later invalid results reuse.
                            taps[nearestNodeID] = assignElementID;
                            numberOfTaps++;
                        }
                    }

                    // assign it to eitherlinkId or the newly created node element.
                    if (isLinkElement == false
                        && fieldAssociateElement != null && IsValidToAssociate(domainDataSet, linkOrNodeID))
                    {
                        // validation takes care of it
                        fieldAssociateElement.SetValue(propertyConnectionID, assignElementID);
                    }
                    else
                    {
                        // create lateral (createlatera) and associate property connection to node element.
                        if (shouldCreateTapsAndLaterals)
                        {
                            // The lateral starts at the property connection and ends at the tap or
                            // node. Its geometry runs from propPoint to the offset point on the
                            // link.
                            CreateLateralLink(propertyConnectionID, assignElementID, propPoint, geomPoint, project, domainDataSet);
                            numberOfLaterals++;
                        }
                        if (fieldAssociateElement != null)
                        {
                            // For link results the association goes to the link found in
                            // NodeIDToNearestLinkIDMap under the property connection ID, not to
                            // the tap. Node results are associated with nearestNodeID.
                            int nearestElementId = isLinkElement ? ((ILoadBuildNearestLinkResults)nearestLinkResults).NodeIDToNearestLinkIDMap[propertyConnectionID] : nearestNodeID;
                            fieldAssociateElement.SetValue(propertyConnectionID, nearestElementId);
                        }
                    }

                    // if we are planning to assign set upstream property connection value
                    // calculate this value and store it into field.
                    if ((fieldDemandDistributionStart != null) && (custMeterNearestLinkResults != null) && isLinkElement == true)
                    {
                        SetStartDemandDistribution(fieldDemandDistributionStart, custMeterNearestLinkResults.DemandAssignmentStrategy,
                           isLinkStartNodeClosest, linkOffsetToStartNodeDist, propertyConnectionID, IsValidStartNode, IsValidStopNode);
                    }
                    StatusManager.ProgressIndicator.IncrementStep();
                    // On abort the method returns false mid-loop. The finally block still ends the
                    // task, but the summary is not written and the elements already created
                    // remain.
                    if (StatusManager.ProgressIndicator.IsAborted == true)
                    {
                        return false;
                    }
                }

                // Connected customer meters are processed only after all processed results are
                // done without abort, and they use the same fields and strategy.
                if (custMeterNearestLinkResults != null && custMeterNearestLinkResults.ConnectedCustomerMeterProcessedResult != null)
                {
                    // custmeterresult get values from this for customer meter.
                    ProcessConnectedCustomerMeterProcessedResults(custMeterNearestLinkResults.ConnectedCustomerMeterProcessedResult,
                        fieldDemandDistributionStart, fieldAssociateElement, custMeterNearestLinkResults.DemandAssignmentStrategy);
                }

                result = true;
            }
            finally
            {
                StatusManager.ProgressIndicator.EndTask();
            }

            #region Display Statistic Summary
            // The summary is written only when the loop and the connected-meter pass both
            // completed.
            if (result == true)
            {
                int totalCount = nearestLinkResults.PropertyConnectionProcessedResults.Count;
                // Example: 10 processed results and 4 connected meters give a reported total of
                // 14.
                if (custMeterNearestLinkResults != null && custMeterNearestLinkResults.ConnectedCustomerMeterProcessedResult != null)
                {
                    totalCount += custMeterNearestLinkResults.ConnectedCustomerMeterProcessedResult.Count;
                }

                // The summary section is created on first use and reused by later runs that share
                // the same statistics manager.
                if (!StatusManager.StatisticsManager.Sections.Contains("summary"))
                {
                    StatusManager.StatisticsManager.Sections.Add("summary", new StatisticsSection(TextManager.Current["summary"]));
                }
                StatisticsSection activitySummary = (StatisticsSection)StatusManager.StatisticsManager.Sections["summary"];
                activitySummary.SetItemCount(TextManager.Current["PropertyConnectionProgressAssignmentSummary"], totalCount);
                // Tap and lateral counts appear only when creation was enabled; otherwise both
                // counters stay 0 and are not shown.
                if (shouldCreateTapsAndLaterals)
                {
                    activitySummary.SetItemCount(TextManager.Current["LateralsLinksCreatedCount"], numberOfLaterals);
                    activitySummary.SetItemCount(TextManager.Current["TapsLinksCreatedCount"], numberOfTaps);
                }
            }
            #endregion
            return result;

        }
        #endregion

        #region private void SetStartDemandDistribution(Syrofen.Support.Support.IEditField fieldDemandDistributionStart
        /// <summary>
        /// Sets upstream property connection based on which approach has been
        /// used also rules depend on valid m pipe devices and start and stop nodes
        /// </summary>
        /// <param name="fieldDemandDistributionStart">Editable upstream property connection field</param>
        /// <param name="demandAssignmentStrategy">Demand assignment strategy</param>
        /// <param name="isLinkStartNodeClosest">True if start node of link is closest from load being assigned,
        /// false when stop node is closest to load being assigned</param>
        /// <param name="linkOffsetToStartNodeDist">Link offset to start node distance (distance between load and 
        /// closest node in which for example if value returned is 6.7 then distance between load and somepipe's 
        /// start node is 6.7 in model world units)</param>
        /// <param name="propConID">Property connection ID</param>
        /// <param name="isValidStartNode">Boolean confirming start node is valid or not</param>
        /// <param name="isValidStopNode">Boolean confirming stop node is valid or not</param>
        private static void SetStartDemandDistribution(IEditField fieldDemandDistributionStart, DemandAssignmentStrategy demandAssignmentStrategy,
            bool isLinkStartNodeClosest, double linkOffsetToStartNodeDist, int propConID, bool isValidStartNode, bool isValidStopNode)
        {
            // Each branch writes one value for the property connection or leaves the field
            // unchanged. The values written are 0.0, 0.5, 1.0, or 1 minus the offset.
            switch (demandAssignmentStrategy)
            {
                // No demand assignment
                case DemandAssignmentStrategy.UseDefaultNone:
                    {
                        return;
                    }
                // Proportional by distance between nodes.
                case DemandAssignmentStrategy.UseDistance:
                    {
                        // The value follows the closest node when it is valid and flips when it is
                        // not. Start closest and valid gives 1.0; start closest and invalid gives
                        // 0.0. Stop closest and valid gives 0.0; stop closest and invalid gives
                        // 1.0.
                        if (isLinkStartNodeClosest == true)
                        {
                            if (isValidStartNode == true)
                            {
                                fieldDemandDistributionStart.SetValue(propConID, 1.0);
                            }
                            else
                            {
                                fieldDemandDistributionStart.SetValue(propConID, 0.0);
                            }
                        }
                        else
                        {
                            if (isValidStopNode == true)
                            {
                                fieldDemandDistributionStart.SetValue(propConID, 0.0);
                            }
                            else
                            {
                                fieldDemandDistributionStart.SetValue(propConID, 1.0);
                            }
                        }
                        return;
                    }
                // Proportional by distance between node and load
                case DemandAssignmentStrategy.UseLoadProximity:
                    {
                        // The offset is used as given, so an offset of 0.25 writes 0.75 and an
                        // offset of 0 writes 1.
                        double flag = 1 - linkOffsetToStartNodeDist;
                        fieldDemandDistributionStart.SetValue(propConID, flag);
                        return;
                    }
                // Proportional by number of connections
                case DemandAssignmentStrategy.UseNodeConnectivity:
                    {
                        // Both valid gives 0.5, only start valid gives 1.0, and only stop valid
                        // gives 0.0. If neither is valid nothing is written and the field keeps
                        // its previous value.
                        if (isValidStartNode == true && isValidStopNode == true)
                        {
                            fieldDemandDistributionStart.SetValue(propConID, .5);
                        }
                        else if (isValidStartNode == true)
                        {
                            fieldDemandDistributionStart.SetValue(propConID, 1.0);
                        }
                        else if (isValidStopNode == true)
                        {
                            fieldDemandDistributionStart.SetValue(propConID, 0.0);
                        }
                        break;
                    }
                // Node proximity
                case DemandAssignmentStrategy.UseNodeProximity:
                    {
                        // This reverses the distance rule. When the start node is closest, a valid
                        // stop node gives 0.0, otherwise 1.0. When the stop node is closest, a
                        // valid start node gives 1.0, otherwise 0.0.
                        if (isLinkStartNodeClosest == true)
                        {
                            if (isValidStopNode)
                            {
                                fieldDemandDistributionStart.SetValue(propConID, 0.0);
                            }
                            else
                            {
                                fieldDemandDistributionStart.SetValue(propConID, 1.0);
                            }
                        }
                        else
                        {
                            if (isValidStartNode == true)
                            {
                                fieldDemandDistributionStart.SetValue(propConID, 1.0);
                            }
                            else
                            {
                                fieldDemandDistributionStart.SetValue(propConID, 0.0);
                            }
                        }
                        break;
                    }
                // Strategies not listed here write nothing, the same as UseDefaultNone.
                default:
                    break;
            }
        }
        #endregion

        #region public static bool IsValidToAssociate(IDomainDataSet domainDataSet, int elementId)
        /// <summary>
        /// Reads the element's type and accepts only the three associable type constants; every
        /// other type returns false.
        /// </summary>
        public static bool IsValidToAssociate(IDomainDataSet domainDataSet, int elementId)
        {
            int elementTypeId = domainDataSet.DomainElementTypeID(elementId);

            switch (elementTypeId)
            {
                case FirstAssociableElementTypeID:
                case SecondAssociableElementTypeID:
                case ThirdAssociableElementTypeID:
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region private static void CreateLateralLink(int propConnId, int nodeId, GeometryPoint geometryPointPropConn, GeometryPoint geometryPointNode, IPr oject project, IDomainDataSet domainDataSet)
        private static void CreateLateralLink(int propConnId, int nodeId,
            GeometryPoint geometryPointPropConn, GeometryPoint geometryPointNode, IProject project, IDomainDataSet domainDataSet)
        {
            IDomainElementManager elementManager = domainDataSet.DomainElementManager(LateralElementTypeID);
            // The new lateral is added first, and every field below is written to its new ID.
            int newElementID = elementManager.Add();
            // set start node topology field.
            IEditField fieldTopologyStartNodeID = (IEditField)elementManager.DomainElementField(
                fieldName: "HMITopologyStartNodeID",
                alternativeTypeName: "HMIDataSetTopology"
                );
            // set stop node topology field.
            IEditField fieldTopologyStopNodeID = (IEditField)elementManager.DomainElementField(
                fieldName: "HMITopologyStopNodeID",
                alternativeTypeName: "HMIDataSetTopology"
                );
            fieldTopologyStartNodeID.SetValue(newElementID, propConnId);
            // The start node is the property connection itself and the stop node is the tap or
            // node passed in, so GetAssignedPropertyConnection later sees both as assigned.
            fieldTopologyStopNodeID.SetValue(newElementID, nodeId);

            // set geometry
            IEditField fieldGeometry = (IEditField)elementManager.DomainElementField(
                fieldName: "HMIGeometry",
                alternativeTypeName: "HmiDataSetGeometry"
                );
            // A two-point polyline in the order property connection point, then node point,
            // matching the start-to-stop topology.
            GeometryPoint[] geometryPointArray = new GeometryPoint[2];
            geometryPointArray[0] = geometryPointPropConn;
            geometryPointArray[1] = geometryPointNode;
            fieldGeometry.SetValue(newElementID, geometryPointArray);

            // set label
            IEditField fieldLabel = (IEditField)elementManager.ModelingElementField(
                fieldName: "Label"
                );
            ILabeledElementDomainProject labelProject = (ILabeledElementDomainProject)project;
            // The label comes from the lateral type's label generator, so each call consumes the
            // next label in sequence.
            fieldLabel.SetValue(newElementID,
                labelProject.ElementLabelGeneratorManager[LateralElementTypeID].NextElementLabel());

            // add element to active topology.
            IEditField fieldActiveTopology = (IEditField)elementManager.DomainElementField(
                fieldName: "HMIActiveTopologyIsActive",
                alternativeTypeName: "HMIActiveTopology");
            // The lateral is marked active; the link validation reads this flag, so without it the
            // engine would reject the new lateral.
            fieldActiveTopology.SetValue(newElementID, true);
        }
        #endregion

        #region private static int CreateTapElement(GeometryPoint geometryPointTap, int linkId, IProject project, IDomainDataSet domainDataSet)
        private static int CreateTapElement(
            GeometryPoint geometryPointTap, int linkId, IProject project, IDomainDataSet domainDataSet)
        {

            IDomainElementManager elementManager = domainDataSet.DomainElementManager(TapElementTypeID);
            // The new tap's ID is returned at the end so the caller can store it in the taps map
            // and use it as the lateral's end node.
            int newElementId = elementManager.Add();

            // set geometry
            IEditField fieldGeometry = (IEditField)elementManager.DomainElementField(
                fieldName: "HMIGeometry",
                alternativeTypeName: "HmiDataSetGeometry"
                );
            // A tap's geometry is a single point, unlike the lateral's two-point array.
            fieldGeometry.SetValue(newElementId, geometryPointTap);

            // set label
            ILabeledElementDomainProject labelProject = (ILabeledElementDomainProject)project;
            IEditField fieldLabel = (IEditField)elementManager.ModelingElementField(
                fieldName: "Label");

            fieldLabel.SetValue(newElementId,
                labelProject.ElementLabelGeneratorManager[TapElementTypeID].NextElementLabel());

            // add element to active topology. 
            IEditField fieldActiveTopology = (IEditField)elementManager.DomainElementField(
                fieldName: "HMIActiveTopologyIsActive",
                alternativeTypeName: "HMIActiveTopology");

            // The tap is marked active so that node validation, which rejects IDs found inactive,
            // does not exclude it.
            fieldActiveTopology.SetValue(newElementId, true);

            // set tap element to link.
            IEditField fieldTopology = (IEditField)elementManager.DomainElementField(
                fieldName: "HMITopologyReferenceNodeLinkID",
                alternativeTypeName: "HMIDataSetTopology");
            // Records the link the tap sits on, which ties the tap to the link it was placed on.
            fieldTopology.SetValue(newElementId, linkId);
            return newElementId;
        }
        #endregion

        #region private static IDictionary<int, bool> GetAssignedPropertyConnection(IDomainDataSet domainDataSet)
        /// <summary>
        /// Returns the set of node IDs used as the start or stop node of any existing lateral.
        /// Every value in the returned dictionary is true; only the keys matter.
        /// </summary>
        private static IDictionary<int, bool> GetAssignedPropertyConnection(IDomainDataSet domainDataSet)
        {
            IDomainElementManager elemManager = domainDataSet.DomainElementManager(LateralElementTypeID);
            IField fieldStartNodeID = elemManager.DomainElementField(
                fieldName: "HMITopologyStartNodeID",
                alternativeTypeName: "HMIDataSetTopology"
                );
            // GetValues returns element ID to field value for every lateral. Each value is unboxed
            // to int below.
            System.Collections.IDictionary dictStartNodeIDPropertyConn = fieldStartNodeID.GetValues();

            IField fieldStopNodeID = elemManager.DomainElementField(
                fieldName: "HMITopologyStopNodeID",
                alternativeTypeName: "HMIDataSetTopology"
                );
            System.Collections.IDictionary dictStopNodeIDPropertyConn = fieldStopNodeID.GetValues();

            // Capacity is the sum of both counts, which is enough even when no node is shared
            // between start and stop.
            IDictionary<int, bool> dictAssignedNodeID = new Dictionary<int, bool>(
                dictStartNodeIDPropertyConn.Count + dictStopNodeIDPropertyConn.Count);

            System.Collections.IDictionaryEnumerator enumStartNodeIDPropertyConn = dictStartNodeIDPropertyConn.GetEnumerator();
            while (enumStartNodeIDPropertyConn.MoveNext())
            {
                int StartnodeID = (int)enumStartNodeIDPropertyConn.Value;
                // A node that appears as an endpoint of several laterals is stored once; the check
                // skips repeats.
                if (!dictAssignedNodeID.ContainsKey(StartnodeID))
                {
                    dictAssignedNodeID[StartnodeID] = true;
                }
            }

            System.Collections.IDictionaryEnumerator enumStopNodeIDPropertyConn = dictStopNodeIDPropertyConn.GetEnumerator();
            while (enumStopNodeIDPropertyConn.MoveNext())
            {
                int stopNodeId = (int)enumStopNodeIDPropertyConn.Value;
                if (!dictAssignedNodeID.ContainsKey(stopNodeId))
                {
                    dictAssignedNodeID[stopNodeId] = true;
                }
            }
            // The fetched dictionaries are cleared once their node IDs have been copied into the
            // returned set.
            dictStartNodeIDPropertyConn.Clear();
            dictStopNodeIDPropertyConn.Clear();
            return dictAssignedNodeID;
        }
        #endregion

        #region private static HmIDCollection GetInActiveElementIDs(IDomainDataSet domainDataSet, int domainElementTypeID)
        /// <summary>
        /// Get inactive element IDs.
        /// </summary>
        /// <param name="domainDataSet">Domain data set which contains location layer</param>
        /// <param name="domainElementTypeID">locationlayer type to find inactive ids in</param>
        /// <returns>inactive element ids</returns>
        private static HmIDCollection GetInActiveElementIDs(IDomainDataSet domainDataSet, int domainElementTypeID)
        {
            // Selects, unsorted, every element of the given type whose active flag equals false.
            IDomainElementManager elemManager = domainDataSet.DomainElementManager(domainElementTypeID);
            // set filter on the active topology field
            IField fieldActive = elemManager.DomainElementField(
                fieldName: "HMIActiveTopologyIsActive",
                alternativeTypeName: "HMIActiveTopology");

            FilterContextCollection filterContextCollection = new FilterContextCollection();
            filterContextCollection.Add(fieldActive, ComparisonOperator.EqualTo, false);

            // An empty sort collection is passed, so the order of IDs is whatever the selection
            // returns.
            IHmIDDelayedCollection linkIDs = elemManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
            int totalInActiveElements = linkIDs.Count;
            // create a normal collection with element count.
            HmIDCollection LinkIDCollection = new HmIDCollection(totalInActiveElements);

            // add delayed collection to memory
            for (int index = 0; index < linkIDs.Count; index++)
            {
                LinkIDCollection.Add(linkIDs[index]);
            }
            // Disposed only after the copy; reading linkIDs after this call would no longer be
            // valid.
            linkIDs.Dispose();
            return LinkIDCollection;
        }
        #endregion

        /// <summary>
        /// Connected customer meters get only association and demand split; no taps or laterals are
        /// made. When fieldAssociateElement is null no association is written; otherwise an ID of
        /// zero or less clears the association.
        /// </summary>
        private static void ProcessConnectedCustomerMeterProcessedResults(
            IList<NearestLinkWithNearestElementResults.NearestLinkElementProcessedResult> connectedCustomerMeterProcessedResult,
            IEditField fieldDemandDistributionStart, IEditField fieldAssociateElement, DemandAssignmentStrategy demandAssignmentStrategy)
        {
            for (int index = 0; index < connectedCustomerMeterProcessedResult.Count; index++)
            {
                var connectedCustomerMeter = connectedCustomerMeterProcessedResult[index];
                if (connectedCustomerMeter.IsLinkElement == true)
                {
                    // The demand split is written before the association check, so it is set even
                    // when fieldAssociateElement is null.
                    if (fieldDemandDistributionStart != null)
                    {
                        SetStartDemandDistribution(fieldDemandDistributionStart, demandAssignmentStrategy,
                            connectedCustomerMeter.IsLinkStartNodeClosest, connectedCustomerMeter.LinkOffsetToStartNodeDist,
                            connectedCustomerMeter.PropertyConnectionID, connectedCustomerMeter.IsValidStartNode, connectedCustomerMeter.IsValidStopNode);
                    }
                    if (fieldAssociateElement == null)
                    {
                        continue;
                    }
                    if (connectedCustomerMeter.NearestLinkID > 0)
                    {
                        fieldAssociateElement.SetValue(connectedCustomerMeter.PropertyConnectionID, connectedCustomerMeter.NearestLinkID);
                    }
                    else
                    {
                        fieldAssociateElement.SetValue(connectedCustomerMeter.PropertyConnectionID, null);
                    }
                }
                else if (fieldAssociateElement != null)
                {
                    // Node results get no demand split, only an association to the nearest node.
                    if (connectedCustomerMeter.NearestNodeID > 0)
                    {
                        fieldAssociateElement.SetValue(connectedCustomerMeter.PropertyConnectionID, connectedCustomerMeter.NearestNodeID);
                    }
                    else
                    {
                        fieldAssociateElement.SetValue(connectedCustomerMeter.PropertyConnectionID, null);
                    }
                }
            }
        }
    }
}
