/*
 * Builds a square 2D overland-flow mesh over a terrain model and stores it in the project as
 * manholes joined by conduits. The constructors load the project, the application model and the
 * terrain source, and index the roughness sub-areas. Generate2DMeshNetwork calls
 * CreateTwoDModelingNetwork to lay a regular grid over the part of the calculation area that the
 * terrain covers. That method drops nodes outside the area or inside inactive polygons, links
 * neighbouring nodes with Manning's n taken from the sub-areas, and adjusts node elevations where
 * links cross break lines. Generate2DMeshNetwork then writes the nodes and links as database
 * elements and raises add and modify notifications. Node and link ids come from one shared counter
 * on the instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Syrofen.Calculations.SWMM5.TwoDModeling;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.StormSewerProduct.Application;

namespace Syrofen.StormSewerProduct.Support.DTM
{
    public class TwoDMeshNetworkGenerator
    {
        /// <summary>
        /// Project, application model and terrain source stay unset when the constructors get a
        /// null application state, so SetProjectData must be called before any method that uses
        /// them.
        /// </summary>
        private IDomainProject m_project;
        private IDomainApplicationModel m_applicationModel;
        DTMSettingElement m_dtm;
        /// <summary>
        /// Ids are handed out by pre-increment, so the first node gets 1000001, not this start
        /// value.
        /// </summary>
        private int m_next2DElementId = 1000000;  // set it to big enough

        /// <summary>
        /// Used as both the x and the y grid spacing, and also to size each conduit's
        /// cross-section.
        /// </summary>
        private double m_resolution;
        private double m_ManningsN_GlobalDefault;
        private double m_scalingFactor;

        private GeometryPoint[] m_calculationAreaPolygon;
        private IList<GeometryPoint[]> m_inactiveAreaPolygons;
        private IList<GeometryPoint3D[]> m_breakLines;

        /// <summary>
        /// The sub-area polygons, their areas and their Manning's n values are parallel lists that
        /// share the same index; all three stay null when no sub-area manager is given.
        /// </summary>
        private IList<GeometryPoint[]> m_roughnessSubAreas;
        private IList<double> m_roughnessSubAreaSizes;
        private IList<double> m_subAreaMannings;

        /// <summary>
        /// Tolerance used for the corner probes around each grid point and for deciding whether a
        /// polygon is already closed.
        /// </summary>
        private const double th = 0.01;
        /// <summary>
        /// Element-manager keys for the manhole and conduit element types that the mesh is written
        /// as.
        /// </summary>
        private const int ManholeElementType = 1;
        private const int ConduitElementType = 3;
        private bool m_isRunningTest = false;

        /// <summary>
        /// When useScalableMesh is true, the terrain comes from the scalable-mesh file at
        /// scalableMeshFilePath; otherwise the project's active DTM is used.
        /// </summary>
        public TwoDMeshNetworkGenerator(IQueryGraphicalApplicationState queryApplicationState, double meshResolution, double scalingFactor, GeometryPoint[] calculationAreaPolygon, IList<GeometryPoint[]> inactiveAreaPolygons, double manningsN_default, MeshRoughnessSubAreaManager subAreaMan, IList<GeometryPoint3D[]> breakLines, bool useScalableMesh, string scalableMeshFilePath)
        {
            if (queryApplicationState != null)
            {
                m_project = queryApplicationState.QueryCurrentProject<IDomainProject>();
                m_applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

                // Assumes the current project is a StormSewerProductProject; the cast throws for
                // any other project type.
                DTMSettingElementManager dtmSettingManager = ((StormSewerProductProject)m_project).DTMSettingElementManager;
                if (useScalableMesh)
                {
                    m_dtm = dtmSettingManager.ScalableMeshDataSource.GetDTMSettingElement(scalableMeshFilePath, m_applicationModel);
                }
                else
                {
                    m_dtm = dtmSettingManager.GetActiveDTM();
                }
            }
            m_resolution = meshResolution;
            m_ManningsN_GlobalDefault = manningsN_default;
            m_scalingFactor = scalingFactor;
            m_calculationAreaPolygon = calculationAreaPolygon;
            m_inactiveAreaPolygons = inactiveAreaPolygons;
            m_breakLines = breakLines;
            // Runs last so the polygon areas used to choose between overlapping sub-areas are
            // computed once here rather than for every link.
            ProcessRoughnessSubAreaData(subAreaMan);
        }

        /// <summary>
        /// Same as the other constructor except that it always uses the project's active DTM.
        /// </summary>
        public TwoDMeshNetworkGenerator(IQueryGraphicalApplicationState queryApplicationState, double meshResolution, double scalingFactor, GeometryPoint[] calculationAreaPolygon, IList<GeometryPoint[]> inactiveAreaPolygons, double manningsN_default, MeshRoughnessSubAreaManager subAreaMan, IList<GeometryPoint3D[]> breakLines)
        {
            if (queryApplicationState != null)
            {
                m_project = queryApplicationState.QueryCurrentProject<IDomainProject>();
                m_applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

                DTMSettingElementManager dtmSettingManager = ((StormSewerProductProject)m_project).DTMSettingElementManager;

                m_dtm = dtmSettingManager.GetActiveDTM();
            }
            m_resolution = meshResolution;
            m_ManningsN_GlobalDefault = manningsN_default;
            m_scalingFactor = scalingFactor;
            m_calculationAreaPolygon = calculationAreaPolygon;
            m_inactiveAreaPolygons = inactiveAreaPolygons;
            m_breakLines = breakLines;
            ProcessRoughnessSubAreaData(subAreaMan);
        }

        /// <summary>
        /// Writes the generated mesh into the project: every NodeInfo becomes a manhole and every
        /// LinkInfo becomes a conduit between the matching manholes.
        /// </summary>
        public void Generate2DMeshNetwork()
        {
            IList<NodeInfo> nodes;
            IList<LinkInfo> links;
            CreateTwoDModelingNetwork(m_calculationAreaPolygon, m_inactiveAreaPolygons, m_breakLines, m_resolution, m_resolution, m_ManningsN_GlobalDefault, out nodes, out links);

            // An empty result also covers the case where CreateTwoDModelingNetwork showed its
            // out-of-range warning and returned early.
            if (nodes == null || nodes.Count == 0)
            {
                return;
            }

            IDomainDataSet dataSet = m_project.DomainDataSet;

            // Manhole Nodes creation
            IDomainElementManager nodeDEM = dataSet.DomainElementManager(ManholeElementType);
            // All geometry and elevation fields are switched to feet before values are written, so
            // the coordinates and the fixed offsets below are read as feet.
            IField geometryField = nodeDEM.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
            IField invertElevationField = nodeDEM.DomainElementField("Physical_InvertElevation", "Physical");
            IField groundElevationField = nodeDEM.DomainElementField("Physical_GroundElevation", "Physical");
            IField updateGroundElevationFromTerrainModelField = nodeDEM.DomainElementField("Physical_UpdateGroundElevationFromTerrainModel", "Physical");
            
            ((IUnitizedField)geometryField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)invertElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)groundElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IField labelField = nodeDEM.ModelingElementField("Label");
            // Maps each mesh node id to its new database element id so that link endpoints can be
            // resolved. A duplicate mesh id would make Add throw.
            IDictionary<int, int> id2IDMap = new Dictionary<int, int>(nodes.Count);
            // Maps each mesh node id to its position in nodes, which is how the conduit loop reads
            // endpoint coordinates.
            IDictionary<int, int> id2IndexMap = new Dictionary<int, int>(nodes.Count);
            HmIDCollection newNodeIDs = new HmIDCollection(nodes.Count);

            // Local progress object that the progress form displays; it is replaced by a new one
            // for the conduit pass.
            IProcessInProgress m_InProgress = new GenericProcessInProgress("Generating Mesh Nodes", "Adding Manholes to database", false);
            m_InProgress.ProgressValue = 0;
            string nodeCount = nodes.Count.ToString();
            m_InProgress.ProgressDescription = TextManager.Current["UpdateCatchmentsForInletsAction_Progress", new string[] { "0", nodeCount }];

            EyeCandyProgressForm frmProgress;
            // In test mode no progress form is shown and progress is not updated.
            if (!m_isRunningTest)
            {
                frmProgress = new EyeCandyProgressForm(m_InProgress, m_applicationModel.UserInterface.OwnerWindow);
                FormLibrary.Show(frmProgress, m_applicationModel.UserInterface.OwnerWindow);
                frmProgress.Refresh();
            }
            try
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    NodeInfo ni = nodes[i];
                    int nodeID = nodeDEM.Add();
                    id2IDMap.Add(ni.Id, nodeID);
                    id2IndexMap.Add(ni.Id, i);
                    ((IEditField)geometryField).SetValue(nodeID, new GeometryPoint(ni.X, ni.Y));
                    ((IEditField)invertElevationField).SetValue(nodeID, ni.GroundElevation);
                    ((IEditField)groundElevationField).SetValue(nodeID, ni.GroundElevation + 30);
                    ((IEditField)labelField).SetValue(nodeID, nodeID.ToString());
                    ((IEditField)updateGroundElevationFromTerrainModelField).SetValue(nodeID, false);

                    newNodeIDs.Add(nodeID);

                    if (!m_isRunningTest)
                    {
                        m_InProgress.ProgressValue = MathLibrary.ComputePercentage(i + 1, nodes.Count);
                        m_InProgress.ProgressDescription = TextManager.Current["UpdateCatchmentsForInletsAction_Progress", new string[] { (i + 1).ToString(), nodeCount }];
                    }
                }
            }
            finally
            {
                // Runs even when adding a node throws, so the progress form never stays open; it
                // closes every form that the form manager holds.
                Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
            }

            // All the new manholes are announced in a single notification after the loop rather
            // than one by one.
            m_applicationModel.DomainElementEventChannel.NotifyElementsAdded(ManholeElementType, newNodeIDs, m_project);

            // Conduit Creation

            IDomainElementManager conduitDEM = dataSet.DomainElementManager(ConduitElementType);
            IField startNodeIdField = conduitDEM.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
            IField stopNodeIdField = conduitDEM.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            IField typeField = conduitDEM.DomainElementField("ConduitType", "Physical");
            IField shape = conduitDEM.DomainElementField("ConduitShape", "Physical");
            IField conduitRiseField = conduitDEM.DomainElementField("ConduitRise", "Physical");
            IField conduitSpanField = conduitDEM.DomainElementField("ConduitSpan", "Physical");
            IField manningsNField = conduitDEM.DomainElementField("Physical_ManningsN", "Physical");
            IField roughnessTypeField = conduitDEM.DomainElementField("RoughnessType", "Physical");
            IField isUserDefinedLengthField = conduitDEM.DomainElementField("Physical_IsUserDefinedLength", "Physical");
            IField userDefinedLengthField = conduitDEM.DomainElementField("Physical_UserDefinedLength", "Physical");
            IField conduitGeometryField = conduitDEM.DomainElementField("HMIGeometry", "HmiDataSetGeometry");

            labelField = conduitDEM.ModelingElementField("Label");
            ((IUnitizedField)conduitRiseField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)conduitSpanField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)userDefinedLengthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            ((IUnitizedField)conduitGeometryField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // Fixed conduit rise in feet, used for every link.
            double height = 30;

            HmIDCollection newConduitIDs = new HmIDCollection(links.Count);

            m_InProgress = new GenericProcessInProgress("Generating mesh links", "Adding conduits to database", false);
            m_InProgress.ProgressValue = 0;
            string linkCount = links.Count.ToString();
            m_InProgress.ProgressDescription = TextManager.Current["UpdateCatchmentsForInletsAction_Progress", new string[] { "0", linkCount }];

            if (!m_isRunningTest)
            {
                frmProgress = new EyeCandyProgressForm(m_InProgress, m_applicationModel.UserInterface.OwnerWindow);
                FormLibrary.Show(frmProgress, m_applicationModel.UserInterface.OwnerWindow);
                frmProgress.Refresh();
            }
            try
            {
                for (int i = 0; i < links.Count; i++)
                {
                    LinkInfo li = links[i];
                    int linkID = conduitDEM.Add();
                    ((IEditField)startNodeIdField).SetValue(linkID, id2IDMap[li.StartId]);
                    ((IEditField)stopNodeIdField).SetValue(linkID, id2IDMap[li.StopId]);
                    ((IEditField)typeField).SetValue(linkID, (int)ConduitTypeEnum.UserDefined);
                    ((IEditField)shape).SetValue(linkID, (int)ConduitShapeEnum.IrregularChannel);
                    ((IEditField)conduitRiseField).SetValue(linkID, height);
                    // Each conduit gets a span and length derived from the cell size. For example,
                    // resolution 10 and scaling factor 2 give area 100, span sqrt(0.5*100/2) = 5,
                    // and length 2*5 = 10.
                    double conduitArea = m_resolution * m_resolution;
                    double conduitSpan = Math.Sqrt(0.5 * conduitArea / m_scalingFactor);
                    double userDefinedLength = m_scalingFactor * conduitSpan;
                    ((IEditField)conduitSpanField).SetValue(linkID, conduitSpan);
                    ((IEditField)roughnessTypeField).SetValue(linkID, (int)RoughnessTypeEnum.Single_RoughnessType);
                    ((IEditField)manningsNField).SetValue(linkID, li.ManningsN);
                    ((IEditField)userDefinedLengthField).SetValue(linkID, userDefinedLength);
                    ((IEditField)labelField).SetValue(linkID, linkID.ToString());

                    GeometryPoint[] conduitPoints = new GeometryPoint[2];
                    // Endpoint coordinates come from the NodeInfo objects, so each conduit is
                    // drawn as a straight two-point line between its manholes.
                    conduitPoints[0] = new GeometryPoint(nodes[id2IndexMap[li.StartId]].X, nodes[id2IndexMap[li.StartId]].Y);
                    conduitPoints[1] = new GeometryPoint(nodes[id2IndexMap[li.StopId]].X, nodes[id2IndexMap[li.StopId]].Y);
                    ((IEditField)conduitGeometryField).SetValue(linkID, conduitPoints);

                    newConduitIDs.Add(linkID);

                    if (!m_isRunningTest)
                    {
                        m_InProgress.ProgressValue = MathLibrary.ComputePercentage(i + 1, links.Count);
                        m_InProgress.ProgressDescription = TextManager.Current["UpdateCatchmentsForInletsAction_Progress", new string[] { (i + 1).ToString(), linkCount }];
                    }
                }
            }
            finally
            {
                Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
            }

            m_applicationModel.DomainElementEventChannel.NotifyElementsAdded(ConduitElementType, newConduitIDs, m_project);

            // The user-defined-length flag is set only after the add notification, and a separate
            // modified notification that names only that field reports it.
            for (int i = 0; i < newConduitIDs.Count; i++)
            {
                int id = newConduitIDs[i];
                ((IEditField)isUserDefinedLengthField).SetValue(id, true);
            }

            m_applicationModel.DomainElementEventChannel.NotifyElementsModified(ConduitElementType, newConduitIDs, new HmIDCollection() { isUserDefinedLengthField.Id }, m_project);
        }

        /// <summary>
        /// Lays the grid and fills nodes and links; both are empty if the calculation area and
        /// terrain overlap by less than one spacing. xDistance and yDistance are the column and row
        /// spacings.
        /// </summary>
        public void CreateTwoDModelingNetwork(
            GeometryPoint[] calculationAreaBoundaryPoints, IList<GeometryPoint[]> inactiveAreaPolygonList, IList<GeometryPoint3D[]> breakLines,
            double xDistance, double yDistance, double manningsN_globalDefault, out IList<NodeInfo> nodes, out IList<LinkInfo> links)
        {
            nodes = new List<NodeInfo>();
            links = new List<LinkInfo>();

            IDictionary<int, NodeInfo> idNodeInfoMap = null;
            // The id-to-node lookup is built only when break lines are supplied or a fixed marker
            // file exists; the break-line elevation pass reads nodes through it.
            if ((breakLines != null && breakLines.Count > 0) || System.IO.File.Exists(@"c:\temp\includebreakline.txt"))
            {
                idNodeInfoMap = new Dictionary<int, NodeInfo>();
            }

            // Generate grid nodes
            double xStart_DTM, yStart_DTM, xEnd_DTM, yEnd_DTM;
            m_dtm.GetTerrainModelBoundaryRange(out xStart_DTM, out xEnd_DTM, out yStart_DTM, out yEnd_DTM);

            double minx = double.PositiveInfinity, maxx = double.NegativeInfinity, miny = double.PositiveInfinity, maxy = double.NegativeInfinity;
            // With no calculation area given, the terrain boundary itself becomes the area that
            // nodes are tested against.
            if (calculationAreaBoundaryPoints == null)
            {
                //Use terrain model boundary for calculation area
                calculationAreaBoundaryPoints = m_dtm.GetBoundaryDisplayPoints();
            }
            m_dtm.GetMinMaxRange(calculationAreaBoundaryPoints, out minx, out maxx, out miny, out maxy);

            // Deal with situation that calculation boundary extent is bigger than DTM extent
            double minXRect = (xStart_DTM < minx ? minx : xStart_DTM);
            double maxXRect = (xEnd_DTM < maxx ? xEnd_DTM : maxx);
            double maxYRect = (yStart_DTM < miny ? miny : yStart_DTM);
            double minYRect = (yEnd_DTM < maxy ? yEnd_DTM : maxy);

            // At least one full spacing is required in each direction; otherwise the user is
            // warned and no nodes are generated.
            if (maxXRect < minXRect + xDistance || minYRect < maxYRect + yDistance)
            {
                Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(
                  (IWin32Window)m_applicationModel.UserInterface.OwnerWindow, TextManager.Current["CalculationAreaNotInTerrainModel"], m_applicationModel.Description.Label); 
                return;
            }

            // The number of whole spacings that fit. The grid has horzCount+1 columns and
            // vertCount+1 rows.
            int horzCount = (int)Math.Floor((maxXRect - minXRect) / xDistance);
            int vertCount = (int)Math.Floor((minYRect - maxYRect) / yDistance);

            IList<IList<NodeInfo>> gridInfos = new List<IList<NodeInfo>>(vertCount + 1);
            // Centres the grid in the clipped rectangle. For example, x from 0 to 105 with spacing
            // 10 gives horzCount 10 and xStart 2.5, so the columns run from 2.5 to 102.5.
            double xStart = minXRect + (maxXRect - minXRect - horzCount * xDistance) / 2;
            double yStart = maxYRect + (minYRect - maxYRect - vertCount * yDistance) / 2;
            for (int i = 0; i < vertCount + 1; i++) // i refers to row
            {
                IList<NodeInfo> rowElements = new List<NodeInfo>(horzCount + 1);
                for (int j = 0; j < horzCount + 1; j++)// j for column
                {
                    double xPos = xStart + j * xDistance;
                    double yPos = yStart + i * yDistance;
                    bool bInTerrainModelArea;
                    // The elevation is sampled at every grid point, but a point is kept only when
                    // the terrain reports it as inside its area.
                    double zPos = m_dtm.GetSurfaceElevation(xPos, yPos, out bInTerrainModelArea);
                    NodeInfo ni = null;
                    GeometryPoint point = new GeometryPoint(xPos, yPos);
                    if (bInTerrainModelArea)
                    {
                        // A point is accepted if its centre or any of four corners offset by th is
                        // inside the calculation polygon, which catches points lying on the
                        // boundary.
                        if (calculationAreaBoundaryPoints == null ||
                            (MathLibrary.IsPointInPolygon(point, calculationAreaBoundaryPoints) ||
                            MathLibrary.IsPointInPolygon(new GeometryPoint(xPos - th, yPos - th), calculationAreaBoundaryPoints) ||
                            MathLibrary.IsPointInPolygon(new GeometryPoint(xPos - th, yPos + th), calculationAreaBoundaryPoints) ||
                            MathLibrary.IsPointInPolygon(new GeometryPoint(xPos + th, yPos - th), calculationAreaBoundaryPoints) ||
                            MathLibrary.IsPointInPolygon(new GeometryPoint(xPos + th, yPos + th), calculationAreaBoundaryPoints)))
                        {
                            // Only the centre point is tested against the inactive polygons; a
                            // point inside any of them is dropped.
                            if (inactiveAreaPolygonList == null || inactiveAreaPolygonList.Count == 0 || !CheckIfPointInInactiveArea(point, inactiveAreaPolygonList))
                            {
                                int nid = GetNext2DElementId();
                                ni = new NodeInfo(nid, xPos, yPos, zPos);
                                nodes.Add(ni);
                                if (idNodeInfoMap != null)
                                {
                                    idNodeInfoMap.Add(nid, ni);
                                }
                            }
                        }
                    }
                    // A null is stored for each rejected point so that column indexes stay aligned
                    // across rows and the link pass can find neighbours by index.
                    rowElements.Add(ni);
                }
                gridInfos.Add(rowElements);
            }

            // Generate Links
            for (int i = 0; i < vertCount + 1; i++)
            {
                IList<NodeInfo> rowElements = gridInfos[i]; // Get row i
                for (int j = 0; j < horzCount; j++) // Loop throught every column
                {
                    NodeInfo ni1 = rowElements[j];
                    NodeInfo ni2 = rowElements[j + 1];
                    if (ni1 != null && ni2 != null)
                    {
                        // Roughness is taken at the midpoint of the link, not at its end nodes.
                        double mannings = GetManningsForLinkCenterPoint(new GeometryPoint((ni1.X + ni2.X) / 2, (ni1.Y + ni2.Y) / 2));
                        LinkInfo li = new LinkInfo(GetNext2DElementId(), ni1.Id, ni2.Id, mannings);
                        links.Add(li);
                    }
                }
                // The last row has no next row, so it only gets horizontal links.
                if (i < vertCount)
                {
                    IList<NodeInfo> nextRowElements = gridInfos[i + 1];  // Get row (i+1)
                    for (int j = 0; j < horzCount + 1; j++) // Loop throught every column
                    {
                        NodeInfo ni1 = rowElements[j];
                        NodeInfo ni2 = nextRowElements[j];
                        if (ni1 != null && ni2 != null)
                        {
                            double mannings = GetManningsForLinkCenterPoint(new GeometryPoint((ni1.X + ni2.X) / 2, (ni1.Y + ni2.Y) / 2));
                            LinkInfo li = new LinkInfo(GetNext2DElementId(), ni1.Id, ni2.Id, mannings);
                            links.Add(li);
                        }
                    }
                }
            }

            // Elevations are updated after every link exists because the crossing test needs the
            // link segments.
            if (breakLines != null)
            {
                UpdateNodeElevationsUsingBreakLines(idNodeInfoMap, links, breakLines);
            }

        }

        /// <summary>
        /// The next id handed out will be id + 1.
        /// </summary>
        public void SetNext2DElementId(int id)
        {
            m_next2DElementId = id;
        }

        /// <summary>
        /// Pre-increments, so nodes and links draw from one rising sequence and never share an id.
        /// </summary>
        public int GetNext2DElementId()
        {
            return ++m_next2DElementId;
        }

        /// <summary>
        /// Supplies the project, model and terrain directly, which is needed when the constructor
        /// got a null application state.
        /// </summary>
        public void SetProjectData(IDomainProject project, IDomainApplicationModel applicationModel, DTMSettingElement dtm)
        {
            m_project = project;
            m_applicationModel = applicationModel;
            m_dtm = dtm;
        }

        public GeometryPoint[] GetTerrainBoundaryPoints()
        {
            return m_dtm.GetBoundaryDisplayPoints();
        }

        /// <summary>
        /// Write-only. True suppresses the progress forms and progress updates in
        /// Generate2DMeshNetwork.
        /// </summary>
        public bool IsRunningTest
        {
            set { m_isRunningTest = value; }
        }


        #region Private functions

        // Private functions
        private bool CheckIfPointInInactiveArea(GeometryPoint p, IList<GeometryPoint[]> inactivePolygons)
        {
            // Returns on the first polygon that contains the point, so overlapping inactive areas
            // are each checked at most once.
            for (int i = 0; i < inactivePolygons.Count; i++)
            {
                GeometryPoint[] imagePoints = inactivePolygons[i];
                if (MathLibrary.IsPointInPolygon(p, imagePoints))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For each break line, every link that crosses it has both of its end nodes set to the
        /// break line's interpolated elevation at the crossing. A later break line or a later link
        /// that touches the same node overwrites the earlier value.
        /// </summary>
        private void UpdateNodeElevationsUsingBreakLines(IDictionary<int, NodeInfo> idNodeInfoMap, IList<LinkInfo> links, IList<GeometryPoint3D[]> breakLines)
        {
            int numBreakLine = breakLines.Count;
            for (int i = 0; i < numBreakLine; i++)
            {
                GeometryPoint3D[] breakLine3D = breakLines[i];
                GeometryPoint[] breakLine = Convert3DLineTo2DLine(breakLine3D);

                double minx, miny, maxx, maxy;
                // The bounding box of the break line is used to skip links that cannot cross it
                // before the more costly intersection test runs.
                m_dtm.GetMinMaxRange(breakLine, out minx, out maxx, out miny, out maxy);

                for (int j = 0; j < links.Count; j++)
                {
                    LinkInfo li = links[j];
                    // Both endpoints must be present in the id-to-node lookup; this pass relies on
                    // that map having been built.
                    NodeInfo niStart = idNodeInfoMap[li.StartId];
                    NodeInfo niStop = idNodeInfoMap[li.StopId];

                    if (CheckIfLinkInRange(niStart, niStop, minx, maxx, miny, maxy))
                    {
                        GeometryPoint linkStart = new GeometryPoint(niStart.X, niStart.Y);
                        GeometryPoint linkStop = new GeometryPoint(niStop.X, niStop.Y);
                        int index;
                        double x, y;
                        // index is the break-line segment that the link crosses and (x, y) is the
                        // crossing point.
                        if (MathLibrary.CheckIfLineIntersectWithPolyline(linkStart, linkStop, breakLine, out index, out x, out y))
                        {
                            // Process Elevation
                            GeometryPoint3D gpStart = breakLine3D[index];
                            GeometryPoint3D gpStop = breakLine3D[index + 1];
                            double percent;
                            // Interpolates along the crossed segment using x, or using y when the
                            // segment is vertical. For example, a segment from x=0 (Z=100) to x=10
                            // (Z=110) crossed at x=4 gives percent 0.4 and Z = 0.6*100 + 0.4*110 =
                            // 104.
                            if (gpStart.X != gpStop.X)
                            {
                                percent = (x - gpStart.X) / (gpStop.X - gpStart.X);
                            }
                            else
                            {
                                percent = (y - gpStart.Y) / (gpStop.Y - gpStart.Y);
                            }
                            double intersectionZ = (1 - percent) * gpStart.Z + percent * gpStop.Z;
                            niStart.GroundElevation = intersectionZ;
                            niStop.GroundElevation = intersectionZ;
                        }

                    }
                }
                
            }
        }

        /// <summary>
        /// Rejects a link only when both of its endpoints lie beyond the same side of the box;
        /// links that merely straddle the box pass on to the exact intersection test.
        /// </summary>
        private bool CheckIfLinkInRange(NodeInfo niStart, NodeInfo niStop, double minX, double maxX, double minY, double maxY)
        {
            if ((niStart.X < minX && niStop.X < minX) || (niStart.X > maxX && niStop.X > maxX))
                return false;
            if ((niStart.Y < minY && niStop.Y < minY) || (niStart.Y > maxY && niStop.Y > maxY))
                return false;
            return true;
        }

        /// <summary>
        /// Drops Z and keeps the same point order, so segment indexes match those of the 3D line.
        /// </summary>
        private GeometryPoint[] Convert3DLineTo2DLine(GeometryPoint3D[] line3D)
        {
            GeometryPoint[] retVal = new GeometryPoint[line3D.Length];
            for (int i = 0; i < line3D.Length; i++)
            {
                GeometryPoint tPoint = new GeometryPoint(line3D[i].X, line3D[i].Y);
                retVal[i] = tPoint;
            }
            return retVal;
        }

        /// <summary>
        /// Only the first ring of each sub-area's geometry is used. It is closed if needed and its
        /// area is stored for tie-breaking between overlapping sub-areas.
        /// </summary>
        private void ProcessRoughnessSubAreaData(MeshRoughnessSubAreaManager subAreaMan)
        {
            if (subAreaMan != null)
            {
                m_roughnessSubAreas = new List<GeometryPoint[]>(subAreaMan.Count);
                m_roughnessSubAreaSizes = new List<double>(subAreaMan.Count);
                m_subAreaMannings = new List<double>(subAreaMan.Count);
                for (int i = 0; i < subAreaMan.Count; i++)
                {
                    MeshRoughnessSubArea tSubArea = (MeshRoughnessSubArea)subAreaMan.Elements()[i];
                    var geometryPoints = tSubArea.GetGeometryPoints(false)[0];
                    GeometryPoint[] temp = AddFirstPointToPolygonIfNeeded(geometryPoints);
                    m_roughnessSubAreas.Add(temp);
                    m_roughnessSubAreaSizes.Add(MathLibrary.CalculatePolygonArea(temp));
                    m_subAreaMannings.Add(tSubArea.ManningsN);
                }
            }
        }

        /// <summary>
        /// Returns the n of the smallest sub-area that contains the point, or the global default if
        /// none contains it. For example, a point inside areas of 500 (n=0.03) and 200 (n=0.05)
        /// gets 0.05. With equal sizes the earlier sub-area wins because the comparison is strict.
        /// </summary>
        private double GetManningsForLinkCenterPoint(GeometryPoint p)
        {
            double retVal = m_ManningsN_GlobalDefault;
            double minSize = double.MaxValue;
            if (m_roughnessSubAreas != null)
            {
                for (int i = 0; i < m_roughnessSubAreas.Count; i++)
                {
                    GeometryPoint[] polygon = m_roughnessSubAreas[i];
                    if (MathLibrary.IsPointInPolygon(p, polygon))
                    {
                        if (m_roughnessSubAreaSizes[i] < minSize) // Take smaller polygon if more than one polygon contains the link
                        {
                            minSize = m_roughnessSubAreaSizes[i];
                            retVal = m_subAreaMannings[i];
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Adding first point to polygon point list at the end of it
        /// </summary>
        /// <param name="polygonPoints">A polygon point list where the first and last point are not the same</param>
        /// <returns>A polygon point list where length is increased by 1 and first and last point are the same</returns>
        private GeometryPoint[] AddFirstPointToPolygonIfNeeded(GeometryPoint[] polygonPoints)
        {
            // Check if the polygon needs first point add at the end or not
            if (polygonPoints != null && polygonPoints.Length > 2)
            {
                // A polygon counts as closed when its first and last points agree within th on
                // both axes; otherwise a copy is made with the first point appended. Null input or
                // fewer than three points is returned unchanged.
                int sizeOfList = polygonPoints.Length;
                GeometryPoint firstPoint = polygonPoints[0];
                GeometryPoint lastPoint = polygonPoints[sizeOfList - 1];
                if (Math.Abs(firstPoint.X - lastPoint.X) < th && Math.Abs(firstPoint.Y - lastPoint.Y) < th)
                    return polygonPoints;
                else
                {
                    GeometryPoint[] retVal = new GeometryPoint[sizeOfList + 1];
                    for (int i = 0; i < sizeOfList; i++)
                    {
                        retVal[i] = polygonPoints[i];
                    }
                    retVal[sizeOfList] = polygonPoints[0];
                    return retVal;
                }
            }
            else
            {
                return polygonPoints;
            }
        }
        #endregion

    }
}
