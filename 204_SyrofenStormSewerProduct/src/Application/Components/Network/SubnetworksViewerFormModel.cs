/*
 * Drives a viewer for disconnected subnetworks and for traces from a picked element.
 * GenerateSubnetwork builds a network from the project data set, gives the search a coordinate for
 * each node and HMI data boundary, and rewrites the project's subnetwork elements from the
 * results. The list-view editor model supplies the subnetwork that ZoomToSubnetwork uses. The
 * after-draw and flow-arrow methods toggle map overlays and record their state on the subnetwork
 * manager. A trace stores a direction, then starts a single pick whose callback runs a depth-first
 * search and selects the reached nodes and links, grouped by type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using Syrofen.Support.LandXML;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.StormSewerProduct.EditorModel.Components.Network;

namespace Syrofen.StormSewerProduct.Application.Components.Network
{
	public class SubnetworksViewerFormModel : SyrofenFormModel
	{
        #region Private Fields
        /// <summary>
        /// Created lazily by the SubnetworkListViewEditorModel property and released in Dispose.
        /// </summary>
        private SubnetworkListViewEditorModel m_subnetworkListViewEditorModel;
        private IFeatureManager m_featureManager;

        /// <summary>
        /// Set by the Trace methods or by SetTraceDirection, and read by RunTrace when it builds
        /// the search.
        /// </summary>
        private TraceDirection m_traceDirection;
        /// <summary>
        /// Replaced on each trace pick and kept so that the SelectionEnded handler can unsubscribe
        /// from the same pick object.
        /// </summary>
        private SelectionSinglePick m_singlePick;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a form model.
        /// </summary>
        /// <param name="amodel">The application model.</param> 
        public SubnetworksViewerFormModel(IApplicationModel amodel, IFeatureManager featureManager)
            : base("SubnetworkView", amodel)
        {
            m_featureManager = featureManager;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Releases the editor model and clears the field before disposing the base form model.
        /// </summary>
        public override void Dispose()
        {
            if (m_subnetworkListViewEditorModel != null)
            {
                m_subnetworkListViewEditorModel.Dispose();
            }

            m_subnetworkListViewEditorModel = null;
            
            base.Dispose();
        }

        public void GenerateSubnetwork()
        {
            using (new CursorWaitCursor(WaitCursorStyle.HourglassWaitCursor, null))
            {
                // Node coordinates are read from the HMI geometry alternative in feet, giving the
                // dictionary that the boundary points below are added to and that is handed to the
                // search.
                IField nodeCoordinateField = this.Project.DomainDataSet.FieldManager.DomainElementField(
                "HMIGeometry",
                (int)AlternativeType.HmiDataSetGeometryAlternative,
                (int)DomainElementType.BaseNodeElementManager);
                ((IUnitizedField)nodeCoordinateField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                IDictionary nodeCoordinates = nodeCoordinateField.GetValues();

                IDomainElementManager hmiDatasetBoundaryManager = this.Project.DomainDataSet.DomainElementManager((int)DomainElementType.HmiDataBoundary);
                // Boundaries are added as extra coordinate entries keyed by the boundary ID. Each
                // boundary's position is the plain average of the vertices of its first ring.
                if (hmiDatasetBoundaryManager.Count > 0)
                {
                    IGeometryPolygonField geometryField =
                        (IGeometryPolygonField)hmiDatasetBoundaryManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                    geometryField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                    HmIDCollection geometryIDs = hmiDatasetBoundaryManager.ElementIDs();
                    for (int i = 0; i < geometryIDs.Count; i++ )
                    {
                        int id = geometryIDs[i];
                        GeometryPoint[][] ptsArray2D = geometryField.GetRings(id);
                        GeometryPoint[] pts = ptsArray2D[0];
                        double averageX = 0;
                        double averageY = 0;
                        for (int j = 0; j < pts.Length; j++)
                        {
                            GeometryPoint pt = pts[j];
                            averageX += pt.X;
                            averageY += pt.Y;
                        }
                        // For example, a ring of (0,0), (6,0) and (0,3) sums to (6,3) and divides
                        // by 3, giving (2,1). A ring with no points would divide 0 by 0 and give
                        // NaN.
                        averageX /= pts.Length;
                        averageY /= pts.Length;
                        nodeCoordinates.Add(id, new GeometryPoint(averageX, averageY));
                    }
                }

                // The network is rebuilt from the current data set on every call.
                HmiNetwork network = CreateNetwork();

                HmiDisconnectedSubNetworkSearch search = new HmiDisconnectedSubNetworkSearch(network);

                search.SetNodeCoordinate(nodeCoordinates);
                // NumberOfSubNetworks is read only after CreateSubNetworks has run on the search
                // that has the coordinates set.
                search.CreateSubNetworks();

                int num = search.NumberOfSubNetworks;

                SubnetworkElementManager subnetworkManager = ((StormSewerProductProject)this.Project).SubnetworkElementManager;
                // Every existing subnetwork element is deleted first, so each run replaces the
                // previous result instead of adding to it. The loop below reads the element at
                // index i right after each Add, so it counts on the list starting empty here.
                subnetworkManager.DeleteAllElements();

                for (int i = 0; i < num; i++)
                {
                    HmiDisconnectedSubNetwork subNetwork =
                        search.GetDisconnectedSubNetwork(i);
                    subnetworkManager.Add();
                    SubnetworkElement subnetworkElement = (SubnetworkElement)subnetworkManager.Elements()[i];
                    // Labels are one-based: index 0 is labelled "subnetwork 1".
                    subnetworkElement.Label = "subnetwork " + (i + 1);
                    subnetworkElement.ColorIndex = subNetwork.ColorIndex;
                    subnetworkElement.NodeIds = subNetwork.SubNetworkNodes;
                    subnetworkElement.LinkIds = subNetwork.SubNetworkEdges;
                    // The link count is taken from the link ID collection that was just assigned.
                    subnetworkElement.NumOfLinks = subnetworkElement.LinkIds.Count;

                    subnetworkElement.MinX = subNetwork.MinX;
                    subnetworkElement.MaxX = subNetwork.MaxX;
                    subnetworkElement.MinY = subNetwork.MinY;
                    subnetworkElement.MaxY = subNetwork.MaxY;

                }
            }
        }

        public void ZoomToSubnetwork()
        {
            // Reads the field rather than the lazy property, so the list-view editor model must
            // already exist through SubnetworkListViewEditorModel. If no subnetwork is current,
            // nothing happens.
            SubnetworkElement subnetwork = m_subnetworkListViewEditorModel.CurrentElement;
            if (subnetwork == null)
            {
                return;
            }

            IDictionary<int, HmIDCollection> typedIDMap = new Dictionary<int, HmIDCollection>();
            HmIDCollection elementIDs = new HmIDCollection();
            elementIDs.AddRange(subnetwork.NodeIds);
            elementIDs.AddRange(subnetwork.LinkIds);

            // Node and link IDs are grouped by element type, then selected and zoomed to through
            // the feature manager.
            SelectionSetItemCollection selectionSetItemCollection = GenerateSelectionSetItemCollection(elementIDs);
            m_featureManager.SelectElements(this.Project, selectionSetItemCollection, true);
            m_featureManager.ZoomToElements(this.Project, selectionSetItemCollection);
        }

        public void RefreshAfterDraw()
        {
            using (new CursorWaitCursor(WaitCursorStyle.HourglassWaitCursor, null))
            {
                // Any existing subnetwork overlay is removed first, so the old drawing is cleared
                // before a new one is sent. The color-coding flag is set to true even when no
                // drawing data was built.
                RemoveAfterDraw();
                SubnetworkAfterDrawHelper afterDrawHelper = new SubnetworkAfterDrawHelper(Project);
                AfterDrawDrawingData drawingData = afterDrawHelper.BuildSingleAfterDrawDataStructure();

                if (drawingData != null)
                {
                    m_featureManager.UpdateAfterDraw(this.Project, (int)Syrofen.Mapping.AfterDrawIDs.Subnetworks, drawingData);
                }

                ((StormSewerProductProject)this.Project).SubnetworkElementManager.CorlorCodingIsShown = true;
            }
        }

        public void RemoveAfterDraw()
        {
            // Removes the overlay registered under the subnetworks after-draw ID and clears the
            // color-coding flag.
            m_featureManager.RemoveAfterDraw(this.Project, (int)Syrofen.Mapping.AfterDrawIDs.Subnetworks);
            ((StormSewerProductProject)this.Project).SubnetworkElementManager.CorlorCodingIsShown = false;
        }

        public void ShowFlowArrow()
        {
            using (new CursorWaitCursor(WaitCursorStyle.HourglassWaitCursor, null))
            {
                // Sets every conduit, orifice and pump in the active scenario to
                // LandaVioion.Positive; RemoveFlowArrow sets them all to NoFlow.
                UpdateFlowArrows(LandaVioion.Positive);
                ((StormSewerProductProject)this.Project).SubnetworkElementManager.FlowArrowIsShown = true;
            }
        }

        public void RemoveFlowArrow()
        {
            using (new CursorWaitCursor(WaitCursorStyle.HourglassWaitCursor, null))
            {
                UpdateFlowArrows(LandaVioion.NoFlow);
                ((StormSewerProductProject)this.Project).SubnetworkElementManager.FlowArrowIsShown = false;
            }
        }

        public void TraceUpstream()
        {
            // Each Trace method stores its direction and then starts a pick; the trace itself runs
            // later, in the pick callback.
            m_traceDirection = TraceDirection.Upstream;
            PickElementToRunTrace();
        }

        public void TraceDownstream()
        {
            m_traceDirection = TraceDirection.Downstream;
            PickElementToRunTrace();
        }

        public void TraceConnected()
        {
            m_traceDirection = TraceDirection.Connected;
            PickElementToRunTrace();
        }

        public void SetTraceDirection(TraceDirection traceDirection)
        {
            // Lets a caller choose the direction and then call RunTrace directly, without going
            // through a pick.
            m_traceDirection = traceDirection;
        }

        public HmIDCollection RunTrace(int elementId)
        {
            IDictionary linkStartNodeMap;
            IDictionary linkStopNodeMap;
            // Link start and stop nodes come from the topology alternative used by the active
            // scenario.
            GenerateLinkStartStopNodeMap(out linkStartNodeMap, out linkStopNodeMap);

            // In-service, initial status and inclusion values for conduits are passed to the
            // search, together with each element's type ID, so the search can use them when it
            // follows links.
            IField inServiceField = this.Project.DomainDataSet.FieldManager.DomainElementField(
                "HMIActiveTopologyIsActive",
                (int)DomainElementType.ConduitElementManager,
                (int)LinkField.Inservice);
            IDictionary linkInServiceMap = inServiceField.GetValues();

            IField linkTypeField = this.Project.DomainDataSet.FieldManager.DomainElementField(
                "HMIActiveTopologyIsActive",
                (int)DomainElementType.ConduitElementManager,
                (int)LinkField.InitialStatus);
            IDictionary linkInitialStatusMap = linkTypeField.GetValues();

            IField linkInclusionField = this.Project.DomainDataSet.FieldManager.DomainElementField(
                "HMIActiveTopologyIsActive",
                (int)DomainElementType.ConduitElementManager,
                (int)LinkField.Inclusion);
            IDictionary linkInclusionMap = linkInclusionField.GetValues();

            IHmIDToObjectDictionary elementTypeIDsMap = this.Project.DomainDataSet.DomainElementTypeIDs();

            DFSWithoutGraph dfs = new DFSWithoutGraph(
                linkStartNodeMap,
                linkStopNodeMap,
                linkInitialStatusMap,
                linkInclusionMap,
                linkInServiceMap,
                elementTypeIDsMap,
                m_traceDirection);
            // Searches from elementId in the stored trace direction.
            dfs.Run(elementId);
            HmIDCollection searchedNodes = dfs.SearchedNodes;
            HmIDCollection searchedLinks = dfs.SearchedEdges;
            // Link IDs are appended after node IDs, so one collection holds every reached element
            // for selection.
            searchedNodes.AddRange(searchedLinks);

            return searchedNodes;
        }

        #endregion

        #region Properties
        public SubnetworkListViewEditorModel SubnetworkListViewEditorModel
        {
            get
            {
                if (m_subnetworkListViewEditorModel == null)
                {
                    // Built on first access over the project's subnetwork manager, with the
                    // project manager passed in.
                    m_subnetworkListViewEditorModel = new SubnetworkListViewEditorModel(
                            "SubnetworkListViewEditorModel",
                        ((StormSewerProductProject)Project).SubnetworkElementManager, null, ((IProjectApplicationModel)ApplicationModel).ProjectManager);
                }

                return m_subnetworkListViewEditorModel;
            }
        }

        public override string HelpId
        {
            get
            {
                return "81780";
            }
        }

        public IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return base.DomainApplicationModel.ProjectManager;
            }
        }

        /// <summary>
        /// Casts the current project on every read, so each member that uses Project works on
        /// whatever project is current at that moment.
        /// </summary>
        public IDomainProject Project
        {
            get
            {
                return (IDomainProject)base.DomainApplicationModel.ProjectManager.CurrentProject;
            }
        }

        private SelectionSinglePick SinglePick
        {
            get { return m_singlePick; }
            set { m_singlePick = value; }
        }
        #endregion

        #region Helper methods

        private HmiNetwork CreateNetwork()
        {
            StormNetworkBuilder networkBuilder = new StormNetworkBuilder(this.Project.DomainDataSet);
            HmiNetwork network = networkBuilder.CreateNetwork();

            return network;
        }

        private void UpdateFlowArrows(LandaVioion landaVioion)
        {
            UpdateFlowForOneElementType((int)DomainElementType.ConduitElementManager, landaVioion);
            UpdateFlowForOneElementType((int)DomainElementType.BaseOrifice, landaVioion);
            UpdateFlowForOneElementType((int)DomainElementType.PumpElementManager, landaVioion);
        }

        private void UpdateFlowForOneElementType(int elementType, LandaVioion landaVioion)
        {
            // Handles one element type at a time: every element of that type is mapped to the same
            // value by its ID.
            HmIDCollection ids = Project.DomainDataSet.DomainElementManager(elementType).ElementIDs();
 
            // Types with no elements are skipped, and no update is sent for them.
            if (ids.Count > 0)
            {
                IDictionary landaVioions = new Hashtable(ids.Count);

                foreach (int entryIDs in ids)
                {
                    landaVioions.Add(entryIDs, landaVioion);
                }

                m_featureManager.UpdateFeaturesLandaVioions(
                    Project,
                    this.Project.ScenarioManager.ActiveScenarioID,
                    elementType,
                    landaVioions);
            }
        }

        private void GenerateLinkStartStopNodeMap(
            out IDictionary linkStartNodeMap, 
            out IDictionary linkStopNodeMap)
        {
            // Finds the active scenario's alternative of the HMIDataSetTopology type, then reads
            // the start and stop node ID columns for base link elements into two dictionaries.
            IScenario scenario = (IScenario)this.Project.DomainDataSet.ScenarioManager.Element(
                this.Project.DomainDataSet.ScenarioManager.ActiveScenarioID);
            IAlternativeManager alternativeManager = this.Project.DomainDataSet.AlternativeManager("HMIDataSetTopology");
            IAlternative alternative = (IAlternative)alternativeManager.Element(
                scenario.AlternativeID(alternativeManager.AlternativeType().Id));
            IAlternativeRecord alternativeRecord = alternative.AlternativeRecord((int)DomainElementType.BaseLinkElementManager);
            IAlternativeRecordDataReader reader = alternativeRecord.GetDataReader(
                new string[] { "HMITopologyStartNodeID", "HMITopologyStopNodeID" });
            linkStartNodeMap = reader.GetValues("HMITopologyStartNodeID");
            linkStopNodeMap = reader.GetValues("HMITopologyStopNodeID");
        }

        private void PickElementToRunTrace()
        {
            // Both node-like and link-like element types are accepted as the starting element of a
            // trace.
            int[] elementTypesForSelection = new int[]{
                (int)DomainElementType.BaseNodeElementManager,
                (int)DomainElementType.CatchmentElementManager,
                (int)DomainElementType.OutfallElementManager,
                (int)DomainElementType.Publish,
                (int)DomainElementType.Junction,
                (int)DomainElementType.Diversion,
                (int)DomainElementType.PondElementManager,
                (int)DomainElementType.Diversion,
                (int)DomainElementType.Weir,
                (int)DomainElementType.UnitHydrograph,
                (int)DomainElementType.ConduitElementManager,
                (int)DomainElementType.PumpElementManager,
                (int)DomainElementType.BaseOrifice,
                (int)DomainElementType.Culvert
            };

            // The pick has no editor model or field; when an element is picked, its ID is passed
            // to RunUpstreamDownstreamOrConnectedElementTrace.
            SinglePick = new SelectionSinglePick(
                Project.DomainDataSet,
                null,
                string.Empty,
                0,
                RunUpstreamDownstreamOrConnectedElementTrace,
                elementTypesForSelection);
            // The handler removes itself when the selection ends, so repeated traces do not leave
            // handlers attached to earlier picks.
            SinglePick.SelectionEnded += TraceStartElement_SelectionEnded;
            m_featureManager.DoSinglePick(SinglePick, false, "Select Element");
        }

        /// <summary>
        /// Selects every element returned by RunTrace under a wait cursor and always returns true.
        /// </summary>
        private bool RunUpstreamDownstreamOrConnectedElementTrace(int elementId)
        {
            using (new CursorWaitCursor(WaitCursorStyle.HourglassWaitCursor, null))
            {
                HmIDCollection searchedElements = RunTrace(elementId);

                SelectionSetItemCollection selectionSetItemCollection = GenerateSelectionSetItemCollection(searchedElements);

                m_featureManager.SelectElements(this.Project, selectionSetItemCollection, true);
            }

            return true;
        }

        /// <summary>
        /// Groups IDs by domain element type into one SelectionSetItem per type, skipping negative
        /// IDs. For example, IDs 5 and 7 of one type, 9 of another type, and -1 give two items: {5,
        /// 7} and {9}.
        /// </summary>
        private SelectionSetItemCollection GenerateSelectionSetItemCollection(HmIDCollection elementIds)
        {
            SelectionSetItemCollection selectionSetItemCollection = new SelectionSetItemCollection();

            IDictionary<int, HmIDCollection> typedIDMap =
                new Dictionary<int, HmIDCollection>();

            for (int i = 0; i < elementIds.Count; i++)
            {
                int elementId = elementIds[i];
                if (elementId < 0)
                {
                    continue;
                }

                int elementType = Project.DomainDataSet.DomainElementTypeID(elementId);

                if (typedIDMap.ContainsKey(elementType))
                {
                    HmIDCollection ids = typedIDMap[elementType];
                    ids.Add(elementId);
                }
                else
                {
                    HmIDCollection ids = new HmIDCollection();
                    ids.Add(elementId);
                    typedIDMap.Add(elementType, ids);
                }
            }

            foreach (KeyValuePair<int, HmIDCollection> kvp in typedIDMap)
            {
                int elementType = kvp.Key;
                HmIDCollection ids = kvp.Value;
                SelectionSetItem item = new SelectionSetItem(elementType, ids);
                selectionSetItemCollection.Add(item);
            }

            return selectionSetItemCollection;
        }

        private void TraceStartElement_SelectionEnded(object sender, SelectionEndedEventArgs e)
        {
            SinglePick.SelectionEnded -= TraceStartElement_SelectionEnded;
        }
        #endregion
    }
}
