/*
 * Walks the shortest pipe path between the element's upstream and downstream nodes. For each node
 * on that path it splits the pipe below into new nodes and pipes, and may link that node to mesh
 * nodes on both banks. Interpolate drives the loop. On each pass it points Element at one pipe and
 * calls InterpolateImpl to split it. It then calls CreateMeshLinks, which picks a near-bank mesh
 * node with FindBestMeshCand and a node across the 1D line with FindBestOppositeBankMeshCand, and
 * hands both to DrawMeshLinks to create and configure the links. Spacing state passes between
 * passes through ref parameters: the distance since the last linked node, recent link lengths and
 * the link count. The pipe endpoint cache, the tangent line cache and the mesh node list live in
 * fields for the calculator's lifetime, and mesh node elevations come from breaklines where a link
 * crosses one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Mixed.Geometry;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using System.Collections.Specialized;
using Syrofen.Support.Library;

namespace Syrofen.StormSewer.Support.Tools {
    /// <summary>
    /// Builds on InterpolationCalculatorBase for Element, DomainDataSet, LabelField and the
    /// geometry helpers. A single instance keeps its cached points and mesh node IDs for all passes
    /// of Interpolate and never clears them, so they reflect the model as it was first read.
    /// </summary>
    public class MeshLinkInterpolationCalculator : InterpolationCalculatorBase {
        #region Fields (4)

        /// <summary>
        /// Added to the breakline elevation to give the mesh node ground elevation and the weir top
        /// elevation, and used as the orifice height, all in feet.
        /// </summary>
        private const double MESH_HT_FT = 30;

        /// <summary>
        /// the height of the mesh link. 
        /// </summary>
        private const double MESHLINK_HT_FT = 50;
        /// <summary>
        /// Filled by MeshNodeIDs on first use and then kept, so mesh nodes added or retagged later
        /// in the instance's life are not seen by the searches.
        /// </summary>
        private int[] m_MeshNodeIDArray;

        /// <summary>
        /// Breaklines as ordered 3D point arrays. Each consecutive pair is a segment whose Z is
        /// interpolated where a mesh link crosses it; null means no elevations are derived from
        /// breaklines.
        /// </summary>
        private IList<GeometryPoint3D[]> m_breakLinePoints;

        /// <summary>
        /// Tangent line endpoints per current path node ID. They are stored before being shifted to
        /// a seed point, so scoring many candidates for one node reuses them.
        /// </summary>
        private HmIDToObjectHashtable m_1DNodeIDToTangentialPointsMap = new HmIDToObjectHashtable();
        /// <summary>
        /// Start point of the 1D line per upstream pipe ID, filled in GetEndPointsFromLinks the
        /// first time a pipe is seen.
        /// </summary>
        private HmIDToObjectHashtable m_LinkIDToStartPointMap = new HmIDToObjectHashtable();
        /// <summary>
        /// Stop node position of each downstream pipe, keyed by pipe ID. It persists across every
        /// pass of Interpolate.
        /// </summary>
        private HmIDToObjectHashtable m_LinkIDToStopPointMap = new HmIDToObjectHashtable();


        #endregion Fields

        #region Constructors (1)

        public MeshLinkInterpolationCalculator(IDomainProject domainProject, int scenarioID, int alternativeID, InterpolationToolElementBase interpolationElement,
                                                IFeatureManager featureManager, IDomainManager domainManager, IList<GeometryPoint3D[]> breakLinePoints)
            : base(domainProject, scenarioID, alternativeID, interpolationElement, featureManager, domainManager) {
                    // Kept as given. A null list is accepted and makes
                    // GetElevationFromBreaklineIntersect return NaN, so the links then use the
                    // mesh node's stored invert.
                    m_breakLinePoints = breakLinePoints;
        }
        #endregion Constructors

        #region Methods (18)

        // Public Methods (4) 

        public override StringCollection Validate() {
            // No checks are made here, and an empty collection reports no problems. The path
            // itself is checked at the start of Interpolate.
            return new StringCollection();
        }

        public override IStatusManager Interpolate(IProgressIndicator progressIndicator,
                                                  CompositeUndoableAction compositeUndoableAction) {
            #region Status Manager

            // Collects the error message, the messages copied from each per-pipe existing-path
            // run, and the final statistics. It is returned both on the early error exit and on
            // normal completion.
            StatusManager statusManager = new StatusManager(TextManager.Current["NewElementInterpolation"],
                TextManager.Current["NewElementInterpolationDescription"],
                progressIndicator);

            HmIDCollection headPathNodes = new HmIDCollection();
            HmIDCollection headPathPipes = new HmIDCollection();
            // Fills node and pipe ID lists in path order from upstream to downstream. The out
            // parameters replace the collections created just above.
            bool pathFound = Element.GetFindShortestPath(Element.UpstreamNodeID, Element.DownstreamNodeID,
                out headPathNodes, out headPathPipes);

            // A valid path alternates node, pipe, node, so k pipes need k + 1 nodes. For example,
            // 3 nodes with 2 pipes pass. An empty path or a mismatched count returns at once with
            // an error, and nothing is created.
            if (!pathFound || headPathPipes.Count == 0 || headPathPipes.Count != headPathNodes.Count - 1) {
                statusManager.MessageManager.AddErrorMessage(8, TextManager.Current["InvalidDownstreamPipePath"]);
                return statusManager;
            }

            HmIDCollection allNodeIDs = new HmIDCollection();
            HmIDCollection allPipeIDs = new HmIDCollection();
            HmIDCollection allMeshLinks = new HmIDCollection();

            #endregion

            // Spacing state shared by every pass: whether any mesh link was made yet, and the pipe
            // length walked since the last node that got links. CreateMeshLinks reads and updates
            // both by ref.
            bool hasAddedMeshLinksEver = false;
            double distSinceLastMeshLinkNode = 0;

            // Recorded mesh link lengths. Their last four entries give
            // averageLengthOfRecentMeshLinks, which sizes the opposite-bank search box;
            // totalNumberOfLinks counts links drawn so far.
            List<double> meshLinkLengthList = new List<double>();
            double averageLengthOfRecentMeshLinks = 0;
            int totalNumberOfLinks = 0;

            progressIndicator.AddTask(TextManager.Current["MeshLinkInterpolationTool_CreatingMeshLinks"]);
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(headPathPipes.Count);
            
            // the element geometries, nodes, and pipes are computed here so that CreateMeshLinks can be called
            for (int i = 0; i <= headPathPipes.Count; i++) {
                // making a separate UpstreamNode and DownstreamNode to make InterpolateImpl work
                Element.UpstreamNodeID = headPathNodes[i];
                // With i running from 0 to the pipe count inclusive, every path node is visited.
                // The final pass has no pipe below it, so it reuses the last pipe and uses the
                // node itself as downstream. Example: nodes N0,N1,N2 and pipes P0,P1 give the
                // passes (N0,P0,N1), (N1,P1,N2) and (N2,P1,N2).
                if (i != headPathPipes.Count) {
                    Element.DownstreamNodeID = headPathNodes[i + 1];
                    Element.DownstreamPipeID = headPathPipes[i];
                }
                else {
                    Element.DownstreamNodeID = headPathNodes[i];
                    Element.DownstreamPipeID = headPathPipes[i-1];
                }

                // From the second pass on, the pipe above the current node is recorded.
                // GetEndPointsFromLinks starts the 1D line at that pipe, and on the final pass it
                // equals DownstreamPipeID, which makes the line extend past its end.
                if (i > 0) {
                    ((MeshLinkInterpolationToolElement)Element).UpstreamPipeID = headPathPipes[i - 1];
                }
                
                // GetElementData runs before ComputeTotalLength, which reads the length of the
                // pipe now in DownstreamPipeID into TotalLength. InterpolateImpl needs that length
                // to space the new nodes, so these calls must stay ahead of it.
                GetElementData();
                ComputeTotalLength();


                HmIDCollection nodeIds = new HmIDCollection();
                HmIDCollection pipeIds = new HmIDCollection();
                HmIDCollection pathIds = new HmIDCollection();

                // Creates the new nodes and replacement pipes for this pipe and returns them with
                // the ordered path. When the spacing yields no new nodes, all three collections
                // come back empty.
                InterpolateImpl(progressIndicator, compositeUndoableAction, Element.DeltaX, TotalLength, Element.NumberOfNodes, Element.UpstreamNodeID,
                              Element.DownstreamNodeID, Element.DownstreamPipeID, out nodeIds, out pipeIds, out pathIds);

                // Change the element type
                InterpolateExistingPathCalculator intExistingPathCalculator = new InterpolateExistingPathCalculator(DomainProject,
                    ScenarioID, AlternativeID, Element, FeatureManager, DomainManager, nodeIds, pipeIds, pathIds);

                //the layout has already been validated during the new element layout
                intExistingPathCalculator.IgnoreValidation = true;
                intExistingPathCalculator.ExecutingPostNewElementLayout = true;


                // Mesh links attach to the current path node (Element.UpstreamNodeID) and are made
                // before the existing-path calculator runs. The ref arguments carry the spacing
                // and link-length state into the next pass.
                HmIDCollection returnArray = CreateMeshLinks(DomainProject, ScenarioID, AlternativeID, Element, FeatureManager, DomainManager, nodeIds, 
                                        pipeIds, pathIds, headPathPipes,
                                        ref distSinceLastMeshLinkNode, ref hasAddedMeshLinksEver,
                                        progressIndicator, compositeUndoableAction,
                                        ref averageLengthOfRecentMeshLinks, ref totalNumberOfLinks, ref meshLinkLengthList);

                // The calculator built above runs only now, after the mesh links exist. Each of
                // its messages is then appended to the overall status.
                StatusManager pipeStatusManager = (StatusManager)intExistingPathCalculator.Interpolate(progressIndicator, compositeUndoableAction);

                //copy messages
                for (int j = 0; j < pipeStatusManager.MessageManager.Messages.Count; j++) {
                    statusManager.MessageManager.Messages.Add(pipeStatusManager.MessageManager.Messages[j]);
                }                

                // nodeIDs includes the upstream and downstream nodes of the pipe being interpolated
                // we don't want to include these nodeIds in the list of element that should be later
                // collected for being added to the selection set
                if (nodeIds.Count > 2) {
                    // Example: [U, a, b, D] becomes [a, b]. When InterpolateImpl made no nodes the
                    // list is empty and is added unchanged.
                    nodeIds.RemoveAt(nodeIds.Count - 1);
                    nodeIds.RemoveAt(0);
                }

                // Totals gathered across passes, used only for the statistics and the pipe
                // notification below.
                allNodeIDs.AddRange(nodeIds);
                allPipeIDs.AddRange(pipeIds);
                allMeshLinks.AddRange(returnArray);

                progressIndicator.IncrementStep();
            }
            progressIndicator.EndTask();



            // Notify data has been added
            int headPipeTypeID = DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID);
            ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).DomainElementEventChannel.NotifyElementsModified(headPipeTypeID, allPipeIDs, GetLinkAttributeIDs(headPipeTypeID), DomainProject);


            #region Status Manager

            // The statistics go into the same status manager that is returned. Each count is the
            // number of node, pipe or mesh link IDs summed over all passes.
            StatusManager meshStatusManager = statusManager;
            StatisticsSection meshStatisticsSection = meshStatusManager.StatisticsManager.GetSection(TextManager.Current["InterpolationTool_NewLayoutStatistics"]);
            meshStatisticsSection.SetItemCount(TextManager.Current["InterpolationTool_NodesCreated"], allNodeIDs.Count);
            meshStatisticsSection.SetItemCount(TextManager.Current["InterpolationTool_PipesCreated"], allPipeIDs.Count);
            meshStatisticsSection.SetItemCount(TextManager.Current["InterpolationTool_MeshLinksCreated"], allMeshLinks.Count);
            #endregion
            return statusManager;
        }

        protected double GetElevationFromBreaklineIntersect(GeometryPoint linkStartPt, GeometryPoint linkStopPt) {
            
            // NaN is the "no elevation" result that SetMeshLinkAttributes tests with double.IsNaN.
            // It is also what comes back when no breakline crosses the link.
            double groundElevation = double.NaN;

            if (m_breakLinePoints == null)
                return groundElevation;

            // Breaklines are tried in list order, and the first one the link crosses sets the
            // elevation. Later crossings are not looked at.
            foreach (GeometryPoint3D[] breakline in m_breakLinePoints) {
                GeometryPoint[] breakline2D = Convert3DLineTo2DLine(breakline);

                int segmentIndex;
                double intersectX;
                double intersectY;
                
                // The test runs in plan view. segmentIndex names the crossed segment, and it
                // indexes the same pair in the 3D array because the 2D copy keeps point order.
                if (MathLibrary.CheckIfLineIntersectWithPolyline(linkStartPt, linkStopPt, breakline2D, out segmentIndex, out intersectX, out intersectY)) {

                    GeometryPoint3D startAAPt = breakline[segmentIndex];
                    GeometryPoint3D stopAAPt = breakline[segmentIndex + 1];

                    // Calculate what percentage of the 2D distance the intersect point is with
                    // respect to the start of the polyline
                    double weight = 1.0;
                    // On a straight segment X changes linearly, so the X fraction equals the
                    // fraction along the segment; a segment with equal X at both ends uses Y
                    // instead. Example: from (0,0,10) to (100,0,20) with a crossing at X = 25,
                    // weight is 0.25 and the elevation is 0.75*10 + 0.25*20 = 12.5.
                    if (startAAPt.X != stopAAPt.X) {
                        weight = (intersectX - startAAPt.X) / (stopAAPt.X - startAAPt.X);
                    }
                    else {
                        weight = (intersectY - startAAPt.Y) / (stopAAPt.Y - startAAPt.Y);
                    }

                    // Use that percentage to find out what the Z height of the polyline is
                    // at that intersect point
                    groundElevation = (1 - weight) * startAAPt.Z + weight * stopAAPt.Z;
                    return groundElevation;


                }

               
            }

            return groundElevation;
            
        }

        private GeometryPoint[] Convert3DLineTo2DLine(GeometryPoint3D[] line3D) {

            // Drops Z but keeps point order and count, so a segment index found in 2D refers to
            // the same pair of points in the 3D line.
            GeometryPoint[] line2D = new GeometryPoint[line3D.Length];

            for (int i = 0; i < line3D.Length; i++) {
                GeometryPoint gp = new GeometryPoint(line3D[i].X, line3D[i].Y);
                line2D[i] = gp;
            }

            return line2D;
        }

        /// <summary>
        /// Selects elements of type 1 whose Notes field contains "2D"; these are the mesh nodes the
        /// links can attach to.
        /// </summary>
        protected int[] GetMeshNodeIDs() {
            IDomainElementManager elementManager = DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
            IField field = elementManager.ModelingElementField("Notes");
            // Contains matching accepts "2D" anywhere in the notes text, for example "2D mesh
            // node" or "left 2D bank".
            FilterContext filter = new FilterContext(field, ComparisonOperator.Contains, "2D");
            FilterContextCollection filterContextCollection = new FilterContextCollection(1);
            filterContextCollection.Add(filter);
            HmIDCollection elementIDs = (HmIDCollection)elementManager.SelectElementIDs(new SortContextCollection(), filterContextCollection);
            // MeshNodeIDs caches this array, so the query runs at most once per calculator
            // instance.
            return elementIDs.ToArray();
        }

        protected HmIDCollection CreateMeshLinks(IDomainProject domainProject, int scenarioID, int alternativeID, InterpolationToolElementBase interpolationElement,
                                                IFeatureManager featureManager, IDomainManager domainManager, HmIDCollection nodeIds, HmIDCollection pipeIds,
                                                HmIDCollection pathIds, HmIDCollection edgesInPath, ref double distSinceLastMeshLinkNode, ref bool hasAddedMeshLinksEver,
                                                IProgressIndicator progressIndicator,
                                                CompositeUndoableAction compositeUndoableAction,
                                                ref double averageLengthOfRecentMeshLinks, ref int totalNumberOfLinks,
                                                ref List<double> meshLinkLengthList) {

            #region Setup (1.a, 1.b, 1.c, 1.d, 1.e)

            // Returned unchanged, possibly empty, when there are no mesh nodes, when this node is
            // skipped for spacing, or when no candidate is found.
            HmIDCollection meshLinkIds = new HmIDCollection();

            FieldCollection fieldCollection = CreateLinkFieldList(4);
            IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager((int)DomainElementType.ChannelElementManager);
            int numberOfConduitsBeforeAdd = domainElementManager.Count;

            IScenario scenario = DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario;
            // Positions are read from the current scenario's geometry alternative in feet, so
            // search boxes, pipe lengths and link lengths below are all in feet.
            int geometryAltID = scenario.AlternativeID("HmiDataSetGeometry");

            IGeometryPointField geometryPointField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", 1, 20, geometryAltID) as IGeometryPointField;
            geometryPointField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // With no mesh nodes there is nothing to link, and the spacing state is left as it
            // was.
            if (MeshNodeIDs.Length == 0) {
                return meshLinkIds;
            }

            HmIDCollection copyOfNodeIds = new HmIDCollection(nodeIds); // Copy bc we don't want to modify
            // we don't want any accidental writebacks into nodeIds.

            if (copyOfNodeIds.Count == 0) {
                // When InterpolateImpl created nothing, the pipe's two end nodes are used instead,
                // so the count test below still sees two nodes.
                copyOfNodeIds.Add(Element.UpstreamNodeID);
                copyOfNodeIds.Add(Element.DownstreamNodeID);
            }

            // Maximum distance allowed between the attachment point of two crossing mesh links
            // Artificially chosen constant. Can be adjusted.
            double maxDistanceBetweenAttachPts = 100;

            // Only the first path pipe keeps the 100 ft default. For later pipes, the length of
            // the pipe just upstream in the path is added to the distance walked, and the limit is
            // taken from pipe lengths.
            if (Element.DownstreamPipeID != edgesInPath[0]) {

                // The current path node is dropped from the copy, so the count reflects only the
                // nodes past it.
                copyOfNodeIds.Remove(Element.UpstreamNodeID);

                // Figure out what the max of the adjacent two link lengths is.
                int thisLinkIndex = edgesInPath.IndexOf(Element.DownstreamPipeID);
                // edgesInPath holds pipe IDs, so this is the ID of the path pipe just upstream,
                // not a position. thisLinkIndex is not 0 here because the first path pipe was
                // excluded above.
                int linkOnOtherSideIndex = edgesInPath[thisLinkIndex - 1];

                IUnitizedField linkLengthField = Syrofen.Domain.StandardFieldNameLibrary.GetUnifiedLengthField(DomainDataSet, linkOnOtherSideIndex);
                // Read in feet so it can be added to the walked distance, which is also in feet.
                linkLengthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

                double linkLength = linkLengthField.GetDoubleValue(linkOnOtherSideIndex);
                
                // Example: two upstream pipes of 40 and 60 ft passed without a link give 100 ft.
                // That total is compared with DeltaMeshLinkX below.
                distSinceLastMeshLinkNode += linkLength;

                // we need to find the link on the other side of our actual link
                int indexOfSecondLink;
                double secondLinkLength = 0;
                if (edgesInPath.Count - 1 > thisLinkIndex) { 
                    indexOfSecondLink = edgesInPath[thisLinkIndex];
                    secondLinkLength = linkLengthField.GetDoubleValue(linkOnOtherSideIndex);
                }

                // we care about the max bc that's the limit we impose
                maxDistanceBetweenAttachPts = Math.Max(linkLength, secondLinkLength);

            }

            bool lookForAMeshLink = false;
            // The current path node is the start point of every mesh link made in this call.
            GeometryPoint upstreamPoint = GetGeometryPoint(geometryPointField, Element.UpstreamNodeID);

            // Link creation runs while this flag stays false. The very first pass (no links yet,
            // at least two nodes, nothing walked) keeps it false. It turns true only when mesh
            // spacing by distance is on and less than DeltaMeshLinkX ft has been walked since the
            // last linked node, which skips this node. Example: with DeltaMeshLinkX 200, 150 ft
            // walked skips the node, while 250 ft links it.
            if (!hasAddedMeshLinksEver && copyOfNodeIds.Count > 1 && distSinceLastMeshLinkNode == 0) {
                lookForAMeshLink = false;
            }
            else if (MeshLinkElement.IsUsingMeshDeltaX && distSinceLastMeshLinkNode < MeshLinkElement.DeltaMeshLinkX) {
                lookForAMeshLink = true;
            }


            #endregion Setup

            /*** Start Intersect Calculation Here ***/
            if (!lookForAMeshLink) {
                #region Variables

                int numberOfCandidates;
                int numberOfTimesExpandedBest;
                double averageDistanceToTangentialLine;

                KeyValuePair<int, double> candIDandDist = new KeyValuePair<int, double>(0, 0.0);
                int bestCandidateID;
                GeometryPoint bestCandLocation;

                #endregion

                // The search starts at maxDistanceBetweenAttachPts and grows by 1.5 until the best
                // candidate is stable. averageDistanceToTangentialLine receives the mean straight
                // distance from this node to the top two candidates.
                FindBestMeshCand(upstreamPoint, geometryPointField, out bestCandidateID, out candIDandDist,
                                            out numberOfTimesExpandedBest, out numberOfCandidates, out bestCandLocation,
                                            out averageDistanceToTangentialLine, maxDistanceBetweenAttachPts);

                // The opposite-bank search may expand up to twice as often as the near-bank search
                // did. For example, a near search that never came up empty leaves
                // numberOfTimesExpandedBest at 1, giving a limit of 2.
                double maxNumberOfExpansionsForOpposite = 2 * numberOfTimesExpandedBest;
                double searchBoxScaleFactor = 1;
                bool oppositeBankTooFar = false;

                double sizeOfSearchBox;
                // Once links have been recorded, the box is their recent mean length. Before that
                // it is the mean distance to the near candidates, for example 35 ft from
                // candidates at 30 and 40 ft.
                if (averageLengthOfRecentMeshLinks > 0) {
                    sizeOfSearchBox = searchBoxScaleFactor * averageLengthOfRecentMeshLinks;
                }
                else {
                    sizeOfSearchBox = searchBoxScaleFactor * averageDistanceToTangentialLine;
                }

                int oppositeBankCandidateID;
                // Looks for a mesh node across the 1D line from bestCandLocation.
                // oppositeBankTooFar reports that the expansion limit was passed, which stops
                // DrawMeshLinks from drawing the second link.
                FindBestOppositeBankMeshCand(averageDistanceToTangentialLine, geometryPointField, bestCandLocation, maxNumberOfExpansionsForOpposite,
                                                out oppositeBankCandidateID, out numberOfCandidates, out oppositeBankTooFar,
                                                sizeOfSearchBox, searchBoxScaleFactor,
                                                ref averageLengthOfRecentMeshLinks, ref totalNumberOfLinks, ref meshLinkLengthList);

                // Draw mesh links
                DrawMeshLinks(compositeUndoableAction, geometryPointField, ref meshLinkIds, bestCandidateID, oppositeBankCandidateID, 
                              oppositeBankTooFar, ref averageLengthOfRecentMeshLinks, ref totalNumberOfLinks, ref meshLinkLengthList);

                // An ID of 0 means no candidate. The spacing state is reset when either ID is
                // positive, even when the opposite link is not drawn because it was too far.
                if (bestCandidateID > 0 || oppositeBankCandidateID > 0) {
                    hasAddedMeshLinksEver = true;
                    distSinceLastMeshLinkNode = 0;
                }
            }

            return meshLinkIds;
        }

        protected void FindBestMeshCand(GeometryPoint upstreamPoint, IGeometryPointField geometryPointField, out int bestCandidateID,
                                            out KeyValuePair<int, double> bestCandidateIDandDistance, out int numberOfTimesExpandedBest,
                                            out int numberOfCandidates, out GeometryPoint bestCandLocation, out double averageBestDistance,
                                            double initialSizeOfSearchBox) {
            double sizeOfSearchBox = initialSizeOfSearchBox;
            FindBestMeshCandWithinSearchBox(upstreamPoint, geometryPointField, out bestCandidateIDandDistance, out numberOfCandidates,
                sizeOfSearchBox, out averageBestDistance);

            // This first result is only a baseline. The loop below always runs at least once
            // because meshLinkToInvalid starts false.
            bestCandidateID = bestCandidateIDandDistance.Key;
            bool meshLinkToInvalid = false;
            numberOfTimesExpandedBest = 1;

            // Each round grows the box by 1.5 and searches again, and the loop ends once a round
            // with candidates returns the same best ID as the round before. Example: 100 ft finds
            // A and 150 ft finds A again, so A is kept. numberOfTimesExpandedBest starts at 1 and
            // rises only on rounds that find nothing.
            while (!meshLinkToInvalid || numberOfCandidates < 1) {
                sizeOfSearchBox *= 1.5;
                FindBestMeshCandWithinSearchBox(upstreamPoint, geometryPointField, out bestCandidateIDandDistance, out numberOfCandidates,
                    sizeOfSearchBox, out averageBestDistance);

                if (numberOfCandidates < 1) {
                    numberOfTimesExpandedBest++;
                }
                if (bestCandidateIDandDistance.Key == bestCandidateID && numberOfCandidates > 0) {
                    meshLinkToInvalid = true;
                }
                else {
                    bestCandidateID = bestCandidateIDandDistance.Key;
                }
            }

            // Taken from the ID the last round settled on. It is the point the opposite-bank
            // search mirrors across the 1D line.
            bestCandLocation = GetGeometryPoint(geometryPointField, bestCandidateID);
        }

        protected void FindBestOppositeBankMeshCand(double averageBestDistance, IGeometryPointField geometryPointField, 
                                                    GeometryPoint bestCandLocation, double maxNumberOfExpansionsForOpposite,
                                                        out int oppositeBankCandidateID, out int numberOfCandidates, 
                                                        out bool oppositeBankTooFar, double sizeOfSearchBox, double scaleFactor,
                                                        ref double averageLengthOfRecentMeshLinks, ref int totalNumberOfLinks,
                                                        ref List<double> meshLinkLengthList) {
           
            
            // The search ends when a candidate both crosses the 1D line and repeats between two
            // searches (meshLinkTooFarAway true and setSizeBetweenPtsIsInvalid false), or when the
            // expansion count passes the limit.
            bool meshLinkTooFarAway = false;
            bool setSizeBetweenPtsIsInvalid = true;
            int numberOfTimesExpandedOppo = 1;
            KeyValuePair<int, double> candIDandDist = new KeyValuePair<int, double>();

            // The first search uses the box and scaleFactor the caller computed. scaleFactor also
            // sets how far across the line the search centre is placed.
            FindOppositeBankMeshCand(bestCandLocation, geometryPointField, out candIDandDist, out numberOfCandidates,
                sizeOfSearchBox, scaleFactor, ref averageLengthOfRecentMeshLinks, ref totalNumberOfLinks, ref meshLinkLengthList);

            // While nothing is found, scaleFactor and the box grow by 1.5 per round. Since the
            // counter starts at 1, a limit of 2 lets this loop run at most once.
            while (numberOfCandidates < 1 && numberOfTimesExpandedOppo < maxNumberOfExpansionsForOpposite) {
                scaleFactor *= 1.5;
               
                if (averageLengthOfRecentMeshLinks > 0) {
                    sizeOfSearchBox = scaleFactor * averageLengthOfRecentMeshLinks;
                }
                else {
                    sizeOfSearchBox = scaleFactor * averageBestDistance;
                }

                FindOppositeBankMeshCand(bestCandLocation, geometryPointField, out candIDandDist, out numberOfCandidates,
                sizeOfSearchBox, scaleFactor, ref averageLengthOfRecentMeshLinks, ref totalNumberOfLinks, ref meshLinkLengthList);

                numberOfTimesExpandedOppo++;
            }

            // The first result becomes the reference ID that later rounds compare against. It is 0
            // if nothing was found.
            oppositeBankCandidateID = candIDandDist.Key;

            GeometryPoint oppositeBankCandLocation = new GeometryPoint(0, 0);

            GeometryPoint startPt;
            GeometryPoint endPt;
            // This is the pipe line offset through the current node. A link to a valid opposite
            // candidate must cross it.
            GetEndPointsFromLinks(out startPt, out endPt);

            if (numberOfCandidates >= 1) {
                oppositeBankCandLocation = GetGeometryPoint(geometryPointField, oppositeBankCandidateID);
            }

            // A round with candidates has three outcomes. No crossing grows the box and counts an
            // expansion; the same ID as the reference ends the search; a different ID becomes the
            // new reference and the box grows without counting. A round without candidates grows
            // only the box and counts.
            while (((!meshLinkTooFarAway || numberOfCandidates < 1) || setSizeBetweenPtsIsInvalid) && numberOfTimesExpandedOppo <= maxNumberOfExpansionsForOpposite) {
                if (numberOfCandidates >= 1) {
                    // if the link to the candidate does not cross the 1D line, then increase the search box's
                    // radius and recalculate the opposite bank location
                    // else if the candidate is unchanged, the search is finished
                    // else recalculate the opposite bank location with a larger search box
                    if (!MathLibrary.CheckIfLineIntersectWithPolyline(bestCandLocation, oppositeBankCandLocation, new GeometryPoint[] { startPt, endPt }, out _, out _, out _)) {
                        setSizeBetweenPtsIsInvalid = true;
                        scaleFactor *= 1.5;
                        if (averageLengthOfRecentMeshLinks > 0) {
                            sizeOfSearchBox = scaleFactor * averageLengthOfRecentMeshLinks;
                        }
                        else {
                            sizeOfSearchBox = scaleFactor * averageBestDistance;
                        }
                        FindOppositeBankMeshCand(bestCandLocation, geometryPointField, out candIDandDist, out numberOfCandidates,
                            sizeOfSearchBox, scaleFactor, ref averageLengthOfRecentMeshLinks, ref totalNumberOfLinks, ref meshLinkLengthList);

                        oppositeBankCandLocation = GetGeometryPoint(geometryPointField, candIDandDist.Key);
                        numberOfTimesExpandedOppo++;
                    }
                    else if (candIDandDist.Key == oppositeBankCandidateID) {
                        meshLinkTooFarAway = true;
                        setSizeBetweenPtsIsInvalid = false;
                    }
                    else {
                        // Adopting a new reference ID does not increment
                        // numberOfTimesExpandedOppo.
                        oppositeBankCandidateID = candIDandDist.Key;
                        scaleFactor *= 1.5;
                        if (averageLengthOfRecentMeshLinks > 0) {
                            sizeOfSearchBox = scaleFactor * averageLengthOfRecentMeshLinks;
                        }
                        else {
                            sizeOfSearchBox = scaleFactor * averageBestDistance;
                        }
                        FindOppositeBankMeshCand(bestCandLocation, geometryPointField, out candIDandDist, out numberOfCandidates,
                            sizeOfSearchBox, scaleFactor, ref averageLengthOfRecentMeshLinks, ref totalNumberOfLinks, ref meshLinkLengthList);

                        oppositeBankCandLocation = GetGeometryPoint(geometryPointField, candIDandDist.Key);
                    }
                }
                else {
                    // Here sizeOfSearchBox grows but scaleFactor does not, so the search centre
                    // stays at the same distance across the line while the box around it widens.
                    sizeOfSearchBox *= 1.5;
                    FindOppositeBankMeshCand(bestCandLocation, geometryPointField, out candIDandDist, out numberOfCandidates,
                        sizeOfSearchBox, scaleFactor, ref averageLengthOfRecentMeshLinks, ref totalNumberOfLinks, ref meshLinkLengthList);
                    numberOfTimesExpandedOppo++;
                }
            }

            // Example: with a limit of 2, leaving the loops with the counter at 3 marks the
            // opposite bank too far even if a candidate ID was found. Leaving at 2 or below does
            // not.
            if (numberOfTimesExpandedOppo > maxNumberOfExpansionsForOpposite) {
                oppositeBankTooFar = true;
            }
            else {
                oppositeBankTooFar = false;
            }
        }

        protected void DrawMeshLinks(CompositeUndoableAction compositeUndoableAction, IGeometryPointField geometryPointField, 
                                     ref HmIDCollection createdMeshLinkIDs, int bestCandidateID, int oppositeBankCandidateID, 
                                     bool oppositeBankTooFar, ref double averageLengthOfRecentMeshLinks,
                                     ref int totalNumberOfLinks, ref List<double> meshLinkLenghtList) {

            double length1 = 0;
            double length2 = 0;
            int numberOfLinksCreated = 0;


            // Both links start at the current path node, so every mesh link made here joins the 1D
            // node to a mesh node.
            GeometryPoint upstreamPoint = GetGeometryPoint(geometryPointField, Element.UpstreamNodeID);
            if (bestCandidateID > 0) { // Draw closestMeshLink
                GeometryPoint bestCandLocation = GetGeometryPoint(geometryPointField, bestCandidateID);

                // Coordinates are converted from physical to world space before creation. This
                // link goes to the near-bank mesh node and gets link number 1, giving a label
                // ending in -1.
                int meshLinkID = DomainManager.CreateLink(3,
                    ConvertPhysicalToWorld(new GeometryPoint[] { upstreamPoint, bestCandLocation }),
                    new ElementIdentifier(DomainDataSet.DomainElementTypeID(Element.UpstreamNodeID), Element.UpstreamNodeID),
                    new ElementIdentifier(DomainDataSet.DomainElementTypeID(bestCandidateID), bestCandidateID),
                    DomainProject as ILabeledElementDomainProject, compositeUndoableAction);

                length1 = MathLibrary.CalculateLineLength(upstreamPoint, bestCandLocation);
                totalNumberOfLinks++;
                numberOfLinksCreated++;

                // Taken where the straight link crosses a breakline, or NaN if it crosses none.
                double elevation = GetElevationFromBreaklineIntersect(upstreamPoint, bestCandLocation);
                SetMeshLinkAttributes(meshLinkID, Element.UpstreamNodeID, bestCandidateID, elevation, compositeUndoableAction, 1);                
                createdMeshLinkIDs.Add(meshLinkID);
            }
            // Skipped when the opposite-bank search passed its expansion limit. When drawn, this
            // link gets label suffix 2.
            if (oppositeBankCandidateID > 0 && !oppositeBankTooFar) { // Draw oppositeBankCandidateID
                GeometryPoint oppositeBankCandLocation = GetGeometryPoint(geometryPointField, oppositeBankCandidateID);

                
                int meshLinkID = DomainManager.CreateLink(3,
                    ConvertPhysicalToWorld(new GeometryPoint[] { upstreamPoint, oppositeBankCandLocation }),
                    new ElementIdentifier(DomainDataSet.DomainElementTypeID(Element.UpstreamNodeID), Element.UpstreamNodeID),
                    new ElementIdentifier(DomainDataSet.DomainElementTypeID(oppositeBankCandidateID), oppositeBankCandidateID),
                    DomainProject as ILabeledElementDomainProject, compositeUndoableAction);



                length2 = MathLibrary.CalculateLineLength(upstreamPoint, oppositeBankCandLocation);
                totalNumberOfLinks++;
                numberOfLinksCreated++;

                double elevation = GetElevationFromBreaklineIntersect(upstreamPoint, oppositeBankCandLocation);
                SetMeshLinkAttributes(meshLinkID, Element.UpstreamNodeID, oppositeBankCandidateID, elevation, compositeUndoableAction, 2);
                createdMeshLinkIDs.Add(meshLinkID);
            }

            // Example: links of 40 and 60 ft add one entry of 60. A single 40 ft link adds 40 and
            // 0, because the length of a link not made stays 0, and no links add two zeros.
            if (numberOfLinksCreated == 2) {
                meshLinkLenghtList.Add(Math.Max(length1, length2));
            }
            else {
                meshLinkLenghtList.Add(length1);
                meshLinkLenghtList.Add(length2);
            }

            // Written back by ref; it sizes the next opposite-bank search and its search centre.
            averageLengthOfRecentMeshLinks = ComputeRecentLinkLengthAverage(meshLinkLenghtList);
        }

        protected double ComputeRecentLinkLengthAverage(List<double> meshLinkLengthList) {
            double sum = 0;
            double numberOfIterations = 0;
            int arraySize = 4;
            // Averages the last min(4, Count) entries, since index Count - 4 + i is used only when
            // it is not negative (the first test always holds). Example: [10,20,30,40,50] gives
            // (20+30+40+50)/4 = 35, and [10,30] gives 20. An empty list gives 0/0, which is NaN in
            // double arithmetic.
            for (int i = 0; i < arraySize; i++) {
                if (meshLinkLengthList.Count > (meshLinkLengthList.Count - arraySize + i) && (meshLinkLengthList.Count - arraySize + i) >= 0) {
                    sum += meshLinkLengthList[(meshLinkLengthList.Count - arraySize + i)];
                    numberOfIterations++;
                }
            }

            return (sum / numberOfIterations);
        }

        protected void SetMeshLinkAttributes(int newLinkID, int startNodeID, int stopNodeID, double elevFromBreakline, 
                                             CompositeUndoableAction compositeUndoableAction, int linkNumber) {

            string originalNodeLabel = (string)LabelField.GetValue(startNodeID);
            // Example: a start node labelled J-12 with linkNumber 2 gives L-J-12-2. Control
            // structure labels then prefix this with W- or O-.
            string newLinkLabel = "L-" + originalNodeLabel + "-" + linkNumber.ToString();
            LabelField.SetValue(newLinkID, newLinkLabel);

            IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

            IScenario scenario = DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario;
            // All link and node values below are written in the Physical alternative of the
            // current scenario.
            int physicalAltID = scenario.AlternativeID("Physical");

            IEditField editField;

            // The link uses a user-defined length taken from RectLength rather than its drawn
            // length.
            editField = DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength", 4, 3, physicalAltID) as IEditField;
            editField.SetValue(newLinkID, true);

            editField = DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", 4, 3, physicalAltID) as IEditField;
            editField.SetValue(newLinkID, MeshLinkElement.MeshLinkGenerationOptions.RectLength);

            editField = DomainDataSet.FieldManager.AlternativeField("Physical_ManningsN", 4, 3, physicalAltID) as IEditField;
            editField.SetValue(newLinkID, MeshLinkElement.MeshLinkGenerationOptions.ManningsN);

            // This is the elevation used for the link's upstream invert and for the control
            // structure elevations. It is the breakline elevation when there is one, and otherwise
            // the mesh node's stored invert.
            double meshNodeInvertFt = elevFromBreakline;
            editField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", 4, DomainDataSet.DomainElementTypeID(stopNodeID), physicalAltID) as IEditField;
            IEditField groundEditField = DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", 4, DomainDataSet.DomainElementTypeID(stopNodeID), physicalAltID) as IEditField;
            // With no breakline crossing, the mesh node is left unchanged and its current invert
            // is read. Otherwise its invert is set to the breakline elevation and its ground to 30
            // ft above it, through undoable actions added to the composite action so they undo
            // together with the links.
            if (double.IsNaN(meshNodeInvertFt)) {
                meshNodeInvertFt = (double)editField.GetValue(stopNodeID);
            }
            else {
                UndoableDomainFieldModifiedAction undoableAction = new UndoableDomainFieldModifiedAction(DomainDataSet.DomainElementTypeID(stopNodeID), stopNodeID, editField, meshNodeInvertFt, ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).DomainElementEventChannel, DomainProject);
                undoableAction.DoAction(compositeUndoableAction);

                UndoableDomainFieldModifiedAction undoableActionDos = new UndoableDomainFieldModifiedAction(DomainDataSet.DomainElementTypeID(stopNodeID), stopNodeID, groundEditField, meshNodeInvertFt + MESH_HT_FT, ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).DomainElementEventChannel, DomainProject);
                undoableActionDos.DoAction(compositeUndoableAction);
            }

            // These flags and the upstream invert are set after the node edits above, so the link
            // and the mesh node share one elevation.
            editField = DomainDataSet.FieldManager.AlternativeField("Physical_SetInvertToDownstream", 4, 3, physicalAltID) as IEditField;
            editField.SetValue(newLinkID, true);

            editField = DomainDataSet.FieldManager.AlternativeField("Physical_SetInvertToUpstream", 4, 3, physicalAltID) as IEditField;
            editField.SetValue(newLinkID, false);

            editField = DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamInvert", 4, 3, physicalAltID) as IEditField;
            editField.SetValue(newLinkID, meshNodeInvertFt);

            editField = DomainDataSet.FieldManager.AlternativeField("ConduitShape", 4, 3, physicalAltID) as IEditField;
            // Connection type 0 gives shape 21 with a 50 ft rise and a RectWidth span. Any other
            // type gives shape 11 with a start control structure: a weir for type 1 and an orifice
            // otherwise.
            if (MeshLinkElement.MeshLinkGenerationOptions.LinkConnectionType == 0) {
                editField.SetValue(newLinkID, 21);
                editField = DomainDataSet.FieldManager.AlternativeField("ConduitRise", 4, 3, physicalAltID) as IEditField;
                editField.SetValue(newLinkID, MESHLINK_HT_FT);
                editField = DomainDataSet.FieldManager.AlternativeField("ConduitSpan", 4, 3, physicalAltID) as IEditField;
                editField.SetValue(newLinkID, MeshLinkElement.MeshLinkGenerationOptions.RectWidth);
            }
            else {
                editField.SetValue(newLinkID, 11);

                editField = DomainDataSet.FieldManager.AlternativeField("Physical_HasStartControlStructure", 4, 3, physicalAltID) as IEditField;
                editField.SetValue(newLinkID, true);
                editField = DomainDataSet.FieldManager.AlternativeField("Physical_StartControlStructureID", 4, 3, physicalAltID) as IEditField;

                if (MeshLinkElement.MeshLinkGenerationOptions.LinkConnectionType == 1) {
                    // The control structure is created first, and its new ID is stored in the
                    // link's start control structure field.
                    int weirControlID = CreateWeirControl(meshNodeInvertFt, newLinkLabel);
                    editField.SetValue(newLinkID, weirControlID);
                }
                else {
                    int orificeControlID = CreateOrificeControl(meshNodeInvertFt, newLinkLabel);
                    editField.SetValue(newLinkID, orificeControlID);
                }
            }
        }

        protected int CreateWeirControl(double meshNodeInvertFt, string meskLinkLabel) {
            ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager((int)SupportElementType.ControlStructureElementElementManager);
            // Add returns the new support element's ID. That ID keys every field write below and
            // is returned to SetMeshLinkAttributes.
            int newAddedWeirControlID = supportElementManager.Add();

            IEditField editField;

            editField = supportElementManager.SupportElementField("CsControlStructure") as IEditField;
            editField.SetValue(newAddedWeirControlID, (int)CsControlStructureEnum.CsWeirStructureType);

            editField = supportElementManager.ModelingElementField("Label") as IEditField;
            editField.SetValue(newAddedWeirControlID, "W-" + meskLinkLabel);


            editField = supportElementManager.SupportElementField("CsWeirStructureType_CsWeirCoefficient") as IEditField;
            editField.SetValue(newAddedWeirControlID, MeshLinkElement.MeshLinkGenerationOptions.WeirCoeff);

            editField = supportElementManager.SupportElementField("CsWeirStructureType_CsWeirLength") as IEditField;
            // The weir length field takes the WeirWidth option.
            editField.SetValue(newAddedWeirControlID, MeshLinkElement.MeshLinkGenerationOptions.WeirWidth);

            editField = supportElementManager.SupportElementField("CsWeirStructureType_CsTopElevation") as IEditField;
            // The top is 30 ft above the invert and the crest 0.001 ft above it. For example, an
            // invert of 100 gives a crest of 100.001 and a top of 130.
            editField.SetValue(newAddedWeirControlID, meshNodeInvertFt + MESH_HT_FT);

            editField = supportElementManager.SupportElementField("ControlStructureElement_CsCrestElevation") as IEditField;
            editField.SetValue(newAddedWeirControlID, meshNodeInvertFt + 0.001);

            return newAddedWeirControlID;
        }

        /// <summary>
        /// Adds an orifice labelled "O-" plus the link label. Its height is set to 30.
        /// </summary>
        protected int CreateOrificeControl(double meshNodeInvertFt, string meskLinkLabel) {
            ISupportElementManager supportElementManager = DomainDataSet.SupportElementManager((int)SupportElementType.ControlStructureElementElementManager);
            // The new ID keys each field write below and is returned to be stored as the link's
            // start control structure.
            int newAddedOrificeControlID = supportElementManager.Add();

            IEditField editField;

            editField = supportElementManager.SupportElementField("CsControlStructure") as IEditField;
            editField.SetValue(newAddedOrificeControlID, (int)CsControlStructureEnum.CsOrificeStructureType);

            editField = supportElementManager.ModelingElementField("Label") as IEditField;
            editField.SetValue(newAddedOrificeControlID, "O-" + meskLinkLabel);


            editField = supportElementManager.SupportElementField("CsOrificeStructureType_CsOrificeCoefficient") as IEditField;
            editField.SetValue(newAddedOrificeControlID, MeshLinkElement.MeshLinkGenerationOptions.OrificeCoeff);

            // Width and height go into the rectangular orifice fields, and the width comes from
            // the OrificeWidth option.
            editField = supportElementManager.SupportElementField("CsRectangleOrificeType_CsOrificeWidth") as IEditField;
            editField.SetValue(newAddedOrificeControlID, MeshLinkElement.MeshLinkGenerationOptions.OrificeWidth);

            editField = supportElementManager.SupportElementField("CsRectangleOrificeType_CsOrificeHeight") as IEditField;
            editField.SetValue(newAddedOrificeControlID, MESH_HT_FT);

            return newAddedOrificeControlID;
        }
        /// <summary>
        /// Returns a segment parallel to the 1D pipe line that passes through the current path
        /// node. The base line runs from the upstream pipe's start node, or the current node when
        /// there is no upstream pipe, to the downstream pipe's stop node. It is extended backwards
        /// by its own length when first is set and forwards when last is set. Example: line
        /// (0,0)-(10,0) with the node at (5,3) gives (0,3)-(10,3).
        /// </summary>
        protected void GetEndPointsFromLinks(out GeometryPoint startEndpoint, out GeometryPoint stopEndpoint) {
           

            IScenario scenario = DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario;
            int geometryAltID = scenario.AlternativeID("HmiDataSetGeometry");

            GeometryPoint stopPoint;
            GeometryPoint startPoint;

            
            int nodeID;
            bool first = false;
            bool last = false;
            double deltaX, deltaY, projDist, distUpToUpptrmOfPipe, distUpToDnstrmOfPipe, closestDistOnPipe;
            double pt2x, pt2y, pt3x, pt3y, startx, this_startx, starty, this_starty;

            // A positive UpstreamPipeID means a pipe lies above the current node, and its start
            // node position is cached per pipe ID.
            if (((MeshLinkInterpolationToolElement)Element).UpstreamPipeID > 0) {

                if (m_LinkIDToStartPointMap.Contains(((MeshLinkInterpolationToolElement)Element).UpstreamPipeID)) {
                    startPoint = (GeometryPoint)m_LinkIDToStartPointMap[((MeshLinkInterpolationToolElement)Element).UpstreamPipeID];
                }
                else {
                    nodeID = (int)DomainDataSet.DomainElementManager(DomainDataSet.DomainElementTypeID(((MeshLinkInterpolationToolElement)Element).UpstreamPipeID)).DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(((MeshLinkInterpolationToolElement)Element).UpstreamPipeID);
                    startPoint = GetGeometryPoint(nodeID, geometryAltID);
                    m_LinkIDToStartPointMap.Add(((MeshLinkInterpolationToolElement)Element).UpstreamPipeID, startPoint);
                }



            }
            else {
                // With no upstream pipe, the current node is the start point, and first makes the
                // line extend backwards below.
                first = true;
                if (m_LinkIDToStartPointMap.Contains(((MeshLinkInterpolationToolElement)Element).UpstreamPipeID)) {
                    startPoint = (GeometryPoint)m_LinkIDToStartPointMap[((MeshLinkInterpolationToolElement)Element).UpstreamPipeID];

                }
                else {
                    nodeID = Element.UpstreamNodeID;
                    startPoint = GetGeometryPoint(nodeID, geometryAltID);
                }


            }
            // The stop point is the downstream pipe's topology stop node, cached per pipe ID.
            if (m_LinkIDToStopPointMap.Contains(Element.DownstreamPipeID)) {
                stopPoint = (GeometryPoint)m_LinkIDToStopPointMap[Element.DownstreamPipeID];
            }
            else {
                nodeID = (int)DomainDataSet.DomainElementManager(DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID)).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(Element.DownstreamPipeID);
                stopPoint = GetGeometryPoint(nodeID, geometryAltID);
                m_LinkIDToStopPointMap.Add(Element.DownstreamPipeID, stopPoint);
            }

            // Holds on the final pass of Interpolate, where both pipe IDs name the last path pipe.
            if (Element.DownstreamPipeID == ((MeshLinkInterpolationToolElement)Element).UpstreamPipeID) {
                last = true;
            }
            nodeID = Element.UpstreamNodeID;
            GeometryPoint queryPoint = GetGeometryPoint(nodeID, geometryAltID);

            // startx and starty form the unit direction from start to stop; for example, (0,0) to
            // (10,0) gives (1,0). Start and stop must differ because the line length is a divisor
            // here.
            pt2x = stopPoint.X - startPoint.X;
            pt2y = stopPoint.Y - startPoint.Y;
            startx = pt2x / Math.Sqrt(Math.Pow(pt2x, 2) + Math.Pow(pt2y, 2));
            starty = pt2y / Math.Sqrt(Math.Pow(pt2x, 2) + Math.Pow(pt2y, 2));

            pt3x = queryPoint.X - startPoint.X;
            pt3y = queryPoint.Y - startPoint.Y;
            // The straight distance from the start to the current node. Below come the line length
            // and the node's projection along the line.
            distUpToUpptrmOfPipe = Math.Sqrt(Math.Pow(pt3x, 2) + Math.Pow(pt3y, 2));

            deltaX = stopPoint.X - startPoint.X;
            deltaY = stopPoint.Y - startPoint.Y;
            distUpToDnstrmOfPipe = Math.Sqrt(Math.Pow(deltaX, 2) + Math.Pow(deltaY, 2));
            projDist = (pt3x * deltaX + pt3y * deltaY) / distUpToDnstrmOfPipe;

            // Extension by the full line length. For example, (0,0)-(10,0) becomes (-10,0)-(10,0)
            // when first is set, or (0,0)-(20,0) when last is set.
            if (first) {
                startPoint.X = startPoint.X - startx * distUpToDnstrmOfPipe;
                startPoint.Y = startPoint.Y - starty * distUpToDnstrmOfPipe;
            }
            else if (last) {
                stopPoint.X = stopPoint.X + startx * distUpToDnstrmOfPipe;
                stopPoint.Y = stopPoint.Y + starty * distUpToDnstrmOfPipe;
            }


            // The node's perpendicular distance from the line, by Pythagoras. When the distance is
            // within 0.01 of the projection, the node counts as on the line and the offset is 0.
            // Example: a distance of 5.83 and a projection of 5 give 3.
            if (MathLibrary.EqualsWithinAbsoluteTolerance(distUpToUpptrmOfPipe, projDist, 0.01)) {
                closestDistOnPipe = 0;
            }
            else
                closestDistOnPipe = Math.Sqrt(Math.Pow(distUpToUpptrmOfPipe, 2) - Math.Pow(projDist, 2));

            // pt2 and pt3 lie one unit to the right and to the left of the start point, and
            // whichever is nearer the node picks the side. For node (5,3) on (0,0)-(10,0), pt2
            // (0,-1) is √41 away and pt3 (0,1) is √29 away, so the left side is used.
            GeometryPoint pt2 = new GeometryPoint(startPoint.X + starty, startPoint.Y - startx);
            this_startx = pt2.X;
            this_starty = pt2.Y;

            GeometryPoint pt3 = new GeometryPoint(startPoint.X - starty, startPoint.Y + startx);
            double negy_startx = pt3.X;
            double negy_starty = pt3.Y;

            double dist1 = Math.Sqrt(Math.Pow(queryPoint.X - this_startx, 2) + Math.Pow(queryPoint.Y - this_starty, 2));
            double dist2 = Math.Sqrt(Math.Pow(queryPoint.X - negy_startx, 2) + Math.Pow(queryPoint.Y - negy_starty, 2));

            // Both endpoints shift by closestDistOnPipe along that unit normal, keeping the
            // segment parallel to the line and through the node.
            if (dist1 <= dist2) {
                startEndpoint = new GeometryPoint(startPoint.X + closestDistOnPipe * starty, startPoint.Y - closestDistOnPipe * startx);
                stopEndpoint = new GeometryPoint(stopPoint.X + closestDistOnPipe * starty, stopPoint.Y - closestDistOnPipe * startx);
            }
            else {
                startEndpoint = new GeometryPoint(startPoint.X - closestDistOnPipe * starty, startPoint.Y + closestDistOnPipe * startx);
                stopEndpoint = new GeometryPoint(stopPoint.X - closestDistOnPipe * starty, stopPoint.Y + closestDistOnPipe * startx);
            }



        }

        /// <summary>
        /// Returns a long line through seedPoint that is parallel to the offset 1D line from
        /// GetEndPointsFromLinks.
        /// </summary>
        protected void FindTangentialLineOfSeedPoint(GeometryPoint seedPoint, out GeometryPoint tangentialPtStart, out GeometryPoint tangentialPtStop) {
            GeometryPoint pt1;
            GeometryPoint pt2;
            GetEndPointsFromLinks(out pt1, out pt2);

            // The unshifted line is cached per current path node. GetEndPointsFromLinks still runs
            // on every call because pt1 is needed for the shift below.
            if (m_1DNodeIDToTangentialPointsMap.Contains(Element.UpstreamNodeID)) {
                tangentialPtStart = ((GeometryPoint[])m_1DNodeIDToTangentialPointsMap[Element.UpstreamNodeID])[0];
                tangentialPtStop = ((GeometryPoint[])m_1DNodeIDToTangentialPointsMap[Element.UpstreamNodeID])[1];
            }
            else {
                // Find tangent line by looking at the direction a point is along a link
                double deltaY = pt1.Y - pt2.Y;
                double deltaX = pt1.X - pt2.X;
                double slope = ((deltaY) / (deltaX));
                double lineLength = MathLibrary.CalculateLineLength(pt1, pt2);
                double extendLine = 10;
                // The end points are pt1 plus and minus 10
                // times the pipe vector.
                tangentialPtStart = new GeometryPoint(pt1.X + (extendLine * deltaX), pt1.Y + (extendLine * deltaY));
                tangentialPtStop = new GeometryPoint(pt1.X - (extendLine * deltaX), pt1.Y - (extendLine * deltaY));
                m_1DNodeIDToTangentialPointsMap.Add(Element.UpstreamNodeID, new GeometryPoint[] { tangentialPtStart, tangentialPtStop });
            }

            // The line is shifted by seedPoint minus pt1 so it passes through the seed. Example:
            // pt1 (0,3) and pt2 (10,3) give (-100,3) and (100,3), and seed (5,3) moves them to
            // (-95,3) and (105,3).
            double offsetX = seedPoint.X - pt1.X;
            double offsetY = seedPoint.Y - pt1.Y;

            tangentialPtStart = new GeometryPoint(tangentialPtStart.X + offsetX, tangentialPtStart.Y + offsetY);
            tangentialPtStop = new GeometryPoint(tangentialPtStop.X + offsetX, tangentialPtStop.Y + offsetY);
        }

        /// <summary>
        /// Scores a candidate by its perpendicular distance to a line through pivotPt parallel to
        /// the 1D line, plus a power of its distance along that line. Candidates straight across
        /// are therefore preferred to ones up or down the pipe, and lower scores are better.
        /// </summary>
        protected double ComputeWeightedDistTo1DLine(GeometryPoint pivotPt, GeometryPoint bankPtCandidate) {
            
            GeometryPoint nearestPtOnPipe1;
            GeometryPoint nearestPtOnPip2;
            FindTangentialLineOfSeedPoint(pivotPt, out nearestPtOnPipe1, out nearestPtOnPip2);

            GeometryPoint[] polylineTanToPivotPt = new GeometryPoint[] { nearestPtOnPipe1, nearestPtOnPip2 };

            int segmentIndex;
            double distFromCandPtToTangLine;
            GeometryPoint candPtProjectedOntoTangLine;
            // Projects the candidate onto the two-point tangent line. The along distance is
            // measured from the pivot to that projection.
            MathLibrary.CalculatePolylineClosestSegment(polylineTanToPivotPt, bankPtCandidate, out segmentIndex, out distFromCandPtToTangLine,
                out candPtProjectedOntoTangLine);
            double distAlongTangentLine = MathLibrary.CalculateLineLength(candPtProjectedOntoTangLine, pivotPt); //distance between 2 points.

            return ComputeWeightedDistTo1DLineImpl(distFromCandPtToTangLine, distAlongTangentLine);


        }

        protected double ComputeWeightedDistTo1DLineImpl(double dist_BankPtToTangLine, double dist_AlongTangentLine) {
            
            // The along distance is raised to 1.3 when the perpendicular distance exceeds it, and
            // to 1.15 otherwise. Example: 20 across and 5 along give 20 + 5^1.3 ≈ 28.1, while 4
            // across and 10 along give 4 + 10^1.15 ≈ 18.1.
            if (dist_BankPtToTangLine > 2 * dist_AlongTangentLine)
                return dist_BankPtToTangLine + Math.Pow(dist_AlongTangentLine, 1.3);
            else if (dist_BankPtToTangLine > dist_AlongTangentLine)
                return dist_BankPtToTangLine + Math.Pow(dist_AlongTangentLine, 1.3);
            else
                return dist_BankPtToTangLine + Math.Pow(dist_AlongTangentLine, 1.15);  // to give a nonlinear weighting on distance along the tangent

        }

        protected double ComputeWeightedDistTo1DLine_E1_Impl(double dist_BankPtToTangLine, double dist_AlongTangentLine) {
            //Arc Tan in rads
            double arcTanVal = Math.Atan(dist_AlongTangentLine / dist_BankPtToTangLine);
            double SinVal = Math.Sin(arcTanVal);


            return dist_BankPtToTangLine + Math.Pow(dist_AlongTangentLine, 1.8 - SinVal);
        }

        protected void FindBestMeshCandWithinSearchBox(GeometryPoint seedPoint, IGeometryPointField geometryPointField,
                                                        out KeyValuePair<int, double> bestCandidateIDandDistance, out int setSize,
                                                        double sizeOfSearchBox, out double averageDistanceTo1D) {
            GeometryPoint point1 = seedPoint;

            // A new tree of all mesh nodes is built on every call.
            RangeTree2D rTree = createRTree();

            ClosePolylines2DToPolylineSearcher rTreeSearch = new ClosePolylines2DToPolylineSearcher();

            // The seed is passed as a zero-length polyline, so the polyline searcher finds mesh
            // nodes near a point within sizeOfSearchBox.
            GeometryPoint[] polyline = new GeometryPoint[] { point1, point1 }; //simple point
            rTreeSearch.Setup(polyline, sizeOfSearchBox);
            rTree.Traverse(rTreeSearch, null);

            List<int> closestMeshLinks = new List<int>();
            rTreeSearch.GetClosestPolylineFound(closestMeshLinks);

            Dictionary<int, double> orderedMeshNodesOfUpstreamNode = new Dictionary<int, double>();
            foreach (int nodeId in closestMeshLinks) {
                GeometryPoint pt2 = GetGeometryPoint(geometryPointField, nodeId);
                // The score is the weighted distance to the 1D line through the seed, not the
                // straight distance.
                double distance = ComputeWeightedDistTo1DLine(point1, pt2);
                orderedMeshNodesOfUpstreamNode.Add(nodeId, distance);
            }

            List<KeyValuePair<int, double>> sortedDistances = new List<KeyValuePair<int, double>>();
            // Sorted in ascending order, so index 0 has the lowest score.
            sortedDistances = orderedMeshNodesOfUpstreamNode.OrderBy(kv => kv.Value).ToList();

            setSize = sortedDistances.Count;
            // With two or more candidates, averageDistanceTo1D is the mean straight distance from
            // the current node to the top two; for example, 30 and 40 ft give 35. With one
            // candidate it is that candidate's distance. With none, the ID is 0 (no candidate) and
            // the average is 0.
            if (sortedDistances.Count >= 2) {
                bestCandidateIDandDistance = sortedDistances[0];
                double dist1 = MathLibrary.CalculateLineLength(GetGeometryPoint(geometryPointField, bestCandidateIDandDistance.Key),
                    GetGeometryPoint(geometryPointField, Element.UpstreamNodeID));
                double dist2 = MathLibrary.CalculateLineLength(GetGeometryPoint(geometryPointField, sortedDistances[1].Key),
                    GetGeometryPoint(geometryPointField, Element.UpstreamNodeID));
                averageDistanceTo1D = ((dist1 + dist2) / 2);
                return;
            }
            else if (sortedDistances.Count == 1) {
                bestCandidateIDandDistance = sortedDistances[0];
                averageDistanceTo1D = MathLibrary.CalculateLineLength(GetGeometryPoint(geometryPointField, bestCandidateIDandDistance.Key),
                                        GetGeometryPoint(geometryPointField, Element.UpstreamNodeID));
                return;
            }
            else {
                bestCandidateIDandDistance = new KeyValuePair<int, double>(0, 0);
                averageDistanceTo1D = 0;
                return;
            }
        }

        protected void FindOppositeBankMeshCand(GeometryPoint chosenCand, IGeometryPointField geometryPointField,
                                                out KeyValuePair<int, double> oppositeBankCandidateIDandDistance, out int setSize, 
                                                double sizeOfSearchBox, double scaleFactor, ref double averageLengthOfRecentMeshLinks, 
                                                ref int totalNumberOfLinks, ref List<double> meshLinkLengthList) {

            GeometryPoint startPt;
            GeometryPoint endPt;
            // normalVecX and normalVecY hold the unit vector along the offset 1D line from startPt
            // to endPt.
            GetEndPointsFromLinks(out startPt, out endPt);

            double startX = endPt.X - startPt.X;
            double startY = endPt.Y - startPt.Y;
            double normalVecX = startX / Math.Sqrt(Math.Pow(startX, 2) + Math.Pow(startY, 2));
            double normalVecY = startY / Math.Sqrt(Math.Pow(startX, 2) + Math.Pow(startY, 2));

            int idOfStart = Element.UpstreamNodeID;
            GeometryPoint origin = GetGeometryPoint(geometryPointField, idOfStart);
            double fromX = origin.X;
            double fromY = origin.Y;
            double fromCandToPointX = chosenCand.X;
            double fromCandToPointY = chosenCand.Y;
            // The straight distance from the current node to the chosen near-bank candidate.
            double distBetweenPts = Math.Sqrt(Math.Pow((fromCandToPointX - fromX), 2) + Math.Pow((fromCandToPointY - fromY), 2));

            GeometryPoint perpCandPoint = new GeometryPoint(0d, 0d);

            // pt1 lies one unit to the right of the node, which is the direction rotated
            // clockwise. A point nearer pt1 than the node lies to the right of a line half a unit
            // from the node, which is how sides are told apart below.
            GeometryPoint pt1 = new GeometryPoint(origin.X + normalVecY, origin.Y - normalVecX);
            double posNormX = pt1.X;
            double posNormY = pt1.Y;
            double posDistBetweenPtAndOrigin = Math.Sqrt(Math.Pow((fromCandToPointX - posNormX), 2) + Math.Pow((fromCandToPointY - posNormY), 2));
            bool flag = false;
            double expansionSize;
            // Until two links exist, the search centre is placed as far across as the near
            // candidate is from the node. After that it uses the mean recent link length.
            if (totalNumberOfLinks < 2) {
                expansionSize = distBetweenPts;
            }
            else {
                expansionSize = averageLengthOfRecentMeshLinks;
            }

            // The centre goes to the side opposite the chosen candidate, scaled by scaleFactor.
            // Example: with the node at (0,0), direction (1,0) and candidate (0,-20), pt1 is
            // (0,-1) and 19 < 20, so the centre is (0,20) at scale 1 and flag is true.
            if (posDistBetweenPtAndOrigin < distBetweenPts) {
                perpCandPoint.X = origin.X - scaleFactor * expansionSize * normalVecY;
                perpCandPoint.Y = origin.Y + scaleFactor * expansionSize * normalVecX;
                flag = true;
            }
            else {
                perpCandPoint.X = origin.X + scaleFactor * expansionSize * normalVecY;
                perpCandPoint.Y = origin.Y - scaleFactor * expansionSize * normalVecX;
                flag = false;
            }

            // Searches around the mirrored centre, but scores each candidate against the current
            // node rather than the centre.
            RangeTree2D rTree = createRTree();
            ClosePolylines2DToPolylineSearcher rTreeSearch = new ClosePolylines2DToPolylineSearcher();

            GeometryPoint[] polyline = new GeometryPoint[] { perpCandPoint, perpCandPoint };
            rTreeSearch.Setup(polyline, sizeOfSearchBox);
            rTree.Traverse(rTreeSearch, null);
            List<int> oppositeBankCandidates = new List<int>();
            rTreeSearch.GetClosestPolylineFound(oppositeBankCandidates);

            Dictionary<int, double> orderedMeshNodesOfUpstreamNode = new Dictionary<int, double>();
            foreach (int nodeId in oppositeBankCandidates) {
                GeometryPoint gp = GetGeometryPoint(geometryPointField, nodeId);
                double distance = ComputeWeightedDistTo1DLine(origin, gp);
                orderedMeshNodesOfUpstreamNode.Add(nodeId, distance);
            }

            List<KeyValuePair<int, double>> sortedDistances = new List<KeyValuePair<int, double>>();
            sortedDistances = orderedMeshNodesOfUpstreamNode.OrderBy(kv => kv.Value).ToList();
            setSize = sortedDistances.Count;

            if (sortedDistances.Count > 0) {
                bool foundBest = false;
                oppositeBankCandidateIDandDistance = new KeyValuePair<int, double>(0, 0);
                int i = 0;
                // Walks the candidates by score and takes the first one on the far side. With flag
                // false (centre on the right), it needs a candidate nearer pt1 whose segment to
                // the chosen candidate crosses the 1D line. With flag true, it needs one farther
                // from pt1 than from the node, and no crossing is checked.
                while (!foundBest && i < sortedDistances.Count) {
                    GeometryPoint candPt = GetGeometryPoint(geometryPointField, sortedDistances[i].Key);
                    double candX = candPt.X;
                    double candY = candPt.Y;
                    double distToFarther = Math.Sqrt(Math.Pow(candX - posNormX, 2) + Math.Pow(candY - posNormY, 2));
                    double distToCloser = Math.Sqrt(Math.Pow(candX - fromX, 2) + Math.Pow(candY - fromY, 2));
                    // accept the candidate if it lies on the far side of the 1D line from the chosen candidate
                    if (distToFarther < distToCloser && flag == false && MathLibrary.CheckIfLineIntersectWithPolyline(chosenCand, candPt, new GeometryPoint[] { startPt, endPt }, out _, out _, out _)) {
                        oppositeBankCandidateIDandDistance = sortedDistances[i];
                        foundBest = true;
                    }
                    else if (distToFarther > distToCloser && flag != false) {
                        oppositeBankCandidateIDandDistance = sortedDistances[i];
                        foundBest = true;
                    }
                    else {
                        i++;
                    }
                }

                // When no candidate is acceptable, setSize is reported as 0, so callers treat it
                // like an empty search and keep expanding.
                if (!foundBest) {
                    oppositeBankCandidateIDandDistance = new KeyValuePair<int, double>(0, 0);
                    setSize = 0;
                    return;
                }
            }
            else {
                oppositeBankCandidateIDandDistance = new KeyValuePair<int, double>(0, 0);
                setSize = 0;
                return;
            }

        }

        /// <summary>
        /// Inserts evenly spaced nodes along one pipe and replaces the pipe with a chain of new
        /// pipes. It returns the nodes with both ends, the new pipes, and the alternating path.
        /// </summary>
        protected void InterpolateImpl(IProgressIndicator progressIndicator, CompositeUndoableAction compositeUndoableAction,
                                      double deltaX, double totalLength, int numberOfNodes, int upstreamNodeID,
                                      int downstreamNodeID, int downtreamPipeID, out HmIDCollection nodeIds, out HmIDCollection pipeIds, out HmIDCollection pathIds)
        {
            // Outputs start empty. An early return leaves pathIds, and possibly the others, empty
            // or partly filled.
            nodeIds = new HmIDCollection();
            pipeIds = new HmIDCollection();
            pathIds = new HmIDCollection();

            double dX = 0.0;
            int numberToIterate = 0;

            // With delta X, the count is floor(L/deltaX) - 1 and the spacing is L/(count+1); L =
            // 100 and deltaX = 30 give 2 nodes 33.3 ft apart. With a node count N, the spacing is
            // L/(N+1). L = 50 and deltaX = 30 give a count of 0, and the method returns without
            // creating anything.
            if (Element.IsUsingDeltaX) {
                numberToIterate = (int)(totalLength / deltaX) - 1;
                dX = totalLength / (numberToIterate + 1);
            }
            else {
                dX = totalLength / (numberOfNodes + 1);
                numberToIterate = numberOfNodes;
            }

            if (numberToIterate <= 0)
                return;

            // New nodes take the upstream node's element type.
            int domainElementTypeID = DomainDataSet.DomainElementTypeID(upstreamNodeID);

            IScenario scenario = DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario;
            int geometryAlternativeID = scenario.AlternativeID("HmiDataSetGeometry");
            int physicalAlternativeID = scenario.AlternativeID("Physical");
            int activeTopologyAlternativeID = scenario.AlternativeID("HMIActiveTopology");

            IGeometryPointField geometryPointField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", 1, 20, geometryAlternativeID) as IGeometryPointField;
            geometryPointField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            GeometryPoint upstreamPoint = GetGeometryPoint(upstreamNodeID, geometryAlternativeID);
            GeometryPoint downstreamPoint = GetGeometryPoint(downstreamNodeID, geometryAlternativeID);

            IGeometryPolylineField geometryPolyline = (IGeometryPolylineField)(DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, 21));
            geometryPolyline.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            IDomainElementManager junctionElementManager = DomainDataSet.DomainElementManager(domainElementTypeID);

            // Sized for the new nodes plus one. The end nodes are inserted after the loop.
            nodeIds = new HmIDCollection(numberToIterate + 1);

            progressIndicator.AddTask(TextManager.Current["InterpolationTool_CreatingNewElements"]);
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(numberToIterate);

            // Field IDs gathered for the modification notice: the copied node fields plus label
            // and geometry.
            FieldCollection copyFields = CreateNodeFieldList(domainElementTypeID);
            HmIDCollection fieldIDs = new HmIDCollection(copyFields.Count);
            for (int i = 0; i < copyFields.Count; i++) {
                fieldIDs.Add(copyFields[i].Id);
            }
            fieldIDs.Add(LabelField.Id);
            fieldIDs.Add(geometryPointField.Id);

            int numberOfJunctionsBeforeAdd = junctionElementManager.Count;

            // This function differs from ExistingPath interpolation and B-Line Profile interpolation in that it does NOT copy the upstream node 
            // and insert it into the nodeIDs collection. 
            for (int i = 0; i < numberToIterate; i++) {
                double newPointX = 0.0;
                double newPointY = 0.0;

                if (Element.IsUsingDeltaX) {
                    // Step i + 1 places the first new node one spacing from the upstream end
                    // rather than on it.
                    newPointX = ComputeXCoordinateGivenDelta(i + 1, upstreamPoint, downstreamPoint, dX);
                    newPointY = ComputeYCoordinateGivenDelta(i + 1, upstreamPoint, downstreamPoint, dX);
                }
                else {
                    newPointX = ComputeXCoordinateGivenNumberOfNodes(i + 1, upstreamPoint, downstreamPoint, numberToIterate);
                    newPointY = ComputeYCoordinateGivenNumberOfNodes(i + 1, upstreamPoint, downstreamPoint, numberToIterate);
                }

                GeometryPoint addPoint = new GeometryPoint(newPointX, newPointY);
                // Computed in physical coordinates and converted to world space before the node is
                // created.
                addPoint = ConvertPhysicalToWorld(addPoint);


                nodeIds.Add(DomainManager.CreateNode(domainElementTypeID, addPoint, DomainProject as ILabeledElementDomainProject, compositeUndoableAction));

                // Copy Field Values from Upstream Node
                #region Copy Field Values from the Upstream Node (2.e)
                Syrofen.Domain.FieldLibrary.CopyFieldValues(DomainDataSet, copyFields, upstreamNodeID, nodeIds[nodeIds.Count - 1]);
                #endregion

                // Example: upstream label MH-4 gives MH-4-1, MH-4-2 and so on for the new nodes.
                string originalNodeLabel = (string)(LabelField.GetValue(Element.UpstreamNodeID));
                LabelField.SetValue(nodeIds[nodeIds.Count - 1], originalNodeLabel + "-" + (i + 1).ToString());

                // Set Physical Fields 
                #region Ground Elevations
                SetGroundElevation(nodeIds[nodeIds.Count - 1], physicalAlternativeID, 0.0);
                #endregion

                #region Invert Elevations
                SetInvertElevation(nodeIds[nodeIds.Count - 1], physicalAlternativeID, 0.0);
                #endregion

                progressIndicator.IncrementStep();
                // An abort keeps the nodes created so far and skips pipe creation.
                if (progressIndicator.IsAborted) {
                    break;
                }
            }

            progressIndicator.EndTask();

            // Stop if things have been aborted
            if (progressIndicator.IsAborted) {
                return;
            }
            // The end nodes bracket the new nodes so that consecutive pairs define the new pipes.
            // k new nodes give k + 2 entries and k + 1 pipes.
            nodeIds.Insert(0, upstreamNodeID);
            nodeIds.Add(downstreamNodeID);

            int domainLinkTypeID = DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID);
            IDomainElementManager linkElementManager = DomainDataSet.DomainElementManager(domainLinkTypeID);

            IGeometryPolylineField domainGeometryPolylineField = linkElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry") as IGeometryPolylineField;
            IEditField toTopologyIDField = linkElementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology") as IEditField;
            IEditField fromTopologyIDField = linkElementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology") as IEditField;

            progressIndicator.AddTask(TextManager.Current["InterpolationTool_CreatingNewConduits"]);
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(nodeIds.Count);

            FieldCollection linkFieldCollection = CreateLinkFieldList(domainLinkTypeID);
            int numberOfConduitsBeforeAdd = linkElementManager.Count;

            GeometryPoint[] leftBankPts = null;
            // The original pipe's drawn polyline, which is cut piece by piece below.
            GeometryPoint[] line = geometryPolyline.GetPoints(Element.DownstreamPipeID);
            geometryPolyline.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            double orginalLength = MathLibrary.CalculatePolylineLength(line);
            // The spacing is rescaled from TotalLength to the drawn polyline length. For example,
            // dX of 33.3 on a 100 ft pipe drawn 110 ft long gives cuts of 36.7 ft.
            double deltaLength = dX * (orginalLength / TotalLength);

            for (int index = 1; index < nodeIds.Count; index++) {
                GeometryPoint[] newPoints = null;
                GeometryPoint computedPt;

                // The last pipe takes what remains of the polyline. Earlier pipes take the piece
                // ComputePtGivenDelta cuts off, and the node is moved to the cut point so it lies
                // on the drawn line.
                if (index == nodeIds.Count - 1) {
                    newPoints = ConvertPhysicalToWorld(line);
                }
                else {
                    #region Create new conduit resulting from node insert (2.h.ii)
                    computedPt = ComputePtGivenDelta(index, line, deltaLength, out leftBankPts, out line);
                    ((IEditField)geometryPointField).SetValue(nodeIds[index], computedPt);
                    newPoints = ConvertPhysicalToWorld(leftBankPts);
                    #endregion
                }
                pipeIds.Add(DomainManager.CreateLink(domainLinkTypeID, newPoints, new ElementIdentifier(DomainDataSet.DomainElementTypeID(nodeIds[index - 1]), nodeIds[index - 1]),
                                           new ElementIdentifier(DomainDataSet.DomainElementTypeID(nodeIds[index]), nodeIds[index]),
                                           DomainProject as ILabeledElementDomainProject, compositeUndoableAction));
                progressIndicator.IncrementStep();
                if (progressIndicator.IsAborted) {
                    break;
                }
            }

            ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).DomainElementEventChannel.NotifyElementsModified(domainElementTypeID, nodeIds, fieldIDs, DomainProject);
            progressIndicator.EndTask();

            // Stop if things have been aborted
            if (progressIndicator.IsAborted) {
                return;
            }

            // conduit attribute copying
            int downstreamPipeDomainElementTypeID = DomainDataSet.DomainElementTypeID(Element.DownstreamPipeID);
            int physicalAltID = scenario.AlternativeID("Physical");

            IField field = DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength", 4, downstreamPipeDomainElementTypeID, physicalAltID);
            // If the original pipe uses a user-defined length, each new pipe gets dX as its length
            // instead.
            bool useUserDefinedLength = (bool)field.GetValue(Element.DownstreamPipeID);
            IUnitizedField lengthField = DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", 4, downstreamPipeDomainElementTypeID, physicalAltID) as IUnitizedField;

            progressIndicator.AddTask(TextManager.Current["InterpolationTool_Conduits_CopyFieldValues"]);
            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(pipeIds.Count);

            string originalLinkLabel = (string)(LabelField.GetValue(Element.DownstreamPipeID));

            for (int index = 0; index < pipeIds.Count; index++) {
                // Field values are copied from the original pipe, which must happen before it is
                // removed below.
                Syrofen.Domain.FieldLibrary.CopyFieldValues(DomainDataSet, linkFieldCollection, Element.DownstreamPipeID, pipeIds[index]);
                if (useUserDefinedLength) {
                    ((IEditField)lengthField).SetValue(pipeIds[index], dX);
                }

                progressIndicator.IncrementStep();
                if (progressIndicator.IsAborted)
                    break;

                // Example: original label CO-7 gives CO-7-1, CO-7-2 and so on.
                LabelField.SetValue(pipeIds[index], originalLinkLabel + "-" + (index + 1).ToString());
            }

            #region Delete Original Conduit (2.l)
            SelectionSetItemCollection selectionSetItems = new SelectionSetItemCollection();
            SelectionSetItem selectionSetItem = new SelectionSetItem(domainLinkTypeID, new HmIDCollection(new int[] { Element.DownstreamPipeID }));
            selectionSetItems.Add(selectionSetItem);
            // The original pipe is removed through the composite action, so undoing restores it
            // along with removing the new elements.
            DomainManager.RemoveElements(selectionSetItems, compositeUndoableAction, DomainProject as ILabeledElementDomainProject);
            #endregion


            ((IDomainApplicationModel)DomainProject.ProjectManager.ApplicationModel).DomainElementEventChannel.NotifyElementsRemoved(domainLinkTypeID, new HmIDCollection(new int[] { Element.DownstreamPipeID }), DomainProject);
            progressIndicator.EndTask();

            // Stop if things have been aborted
            if (progressIndicator.IsAborted) {
                return;
            }

            // Alternates node and pipe. Nodes [U,a,b,D] with pipes [p1,p2,p3] give
            // U,p1,a,p2,b,p3,D.
            pathIds = new HmIDCollection(nodeIds.Count + pipeIds.Count);
            int pipeIndex = 0;
            for (int index = 0; index < nodeIds.Count; index++) {
                pathIds.Add(nodeIds[index]);
                if (pipeIndex < pipeIds.Count) {
                    pathIds.Add(pipeIds[pipeIndex]);
                    pipeIndex++;
                }
            }
        }

        protected override void ComputeTotalLength() {
            // The current downstream pipe's length in feet. It is read again each time Interpolate
            // points DownstreamPipeID at a new pipe.
            TotalLength = GetLinkLengthInFeetImpl(Element.DownstreamPipeID); 
        }
        protected RangeTree2D createRTree() {

            IScenario scenario = DomainDataSet.ScenarioManager.Element(ScenarioID) as IScenario;
            int geometryAltID = scenario.AlternativeID("HmiDataSetGeometry");
            IGeometryPointField geometryPointField = DomainDataSet.FieldManager.AlternativeField("HMIGeometry", 1, 20, geometryAltID) as IGeometryPointField;

            // Create and setup R-Tree
            RangeTree2D rTree = new RangeTree2D();

            // Each mesh node is stored as a two-point polyline at a single position, keyed by its
            // node ID, so polyline searches return mesh node IDs.
            for (int i = 0; i < MeshNodeIDs.Length; i++) {
                GeometryPoint[] polyline = new GeometryPoint[2];
                polyline[0] = GetGeometryPoint(geometryPointField, MeshNodeIDs[i]);
                polyline[1] = GetGeometryPoint(geometryPointField, MeshNodeIDs[i]);
                rTree.AddPolyline(polyline, MeshNodeIDs[i]);
            }

            return rTree;
        }

        #endregion Methods

        #region Properties (2)

        protected MeshLinkInterpolationToolElement MeshLinkElement {
            // Null when Element is not a MeshLinkInterpolationToolElement.
            get { return Element as MeshLinkInterpolationToolElement; }
        }

        protected int[] MeshNodeIDs {
            get {
                // Fetched on first access and reused for the life of the instance.
                if (m_MeshNodeIDArray == null) {
                    m_MeshNodeIDArray = GetMeshNodeIDs();
                }
                return m_MeshNodeIDArray;
            }
        }

        #endregion Properties
    }
}
