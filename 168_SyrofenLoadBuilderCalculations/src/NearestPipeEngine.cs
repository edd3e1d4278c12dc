/*
 * Splits each billing meter's usage between the end nodes of its nearest pipe. For each meter, Run
 * either finds candidate pipes with a nearest-pipe spatial filter or reads the pipe ID cached on
 * the meter in HMINLink; the filter's predicate accepts only pipes with at least one valid end
 * node. Each pipe's share of the usage goes to DistributeDemand, which divides it between the
 * start and stop nodes according to the configured strategy and the meter's position along the
 * pipe geometry. Node totals per usage type build up in a hashtable and go to the result between
 * Begin and End, while meter-to-node and meter-to-pipe maps are filled along the way. Topology
 * fields, the geometry field and element type IDs are looked up lazily from the domain data set
 * and reused.
 */
#region

using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.LoadBuilder.Calculations
{
    /// <summary>
    /// Apportion the demand to the nodes on either end of the link that is closest to each billing meter.
    /// </summary>
    public class NearestPipeEngine : LoadBuildDemandEngineMethodBase
    {
        #region Members

        private IDomainDataSet m_DomainDataSet;
        private IField m_startNodeIDField;
        private IField m_stopNodeIDField;
        private IField m_geometryNodeField;
        /// <summary>
        /// Resolved on the first geometry request and reused for every link afterwards.
        /// </summary>
        private IGeometryPolylineField m_geometryPipeField;
        private string m_pipeIDField;
        private string m_usageTypeField;
        private string m_usageField;
        private string m_nodeIDField;
        private string m_meterIDField;
        private IDataLayer m_billingMeterLayer;
        private IDataLayer m_pipeLayer;
        private IDataLayer m_nodeLayer;
        private PolylineDistributionMethod m_distributionMethod;
        private DemandAssignmentStrategy m_assignmentStrategy;
        private bool m_updateMeters;
        private bool m_isSI;
        /// <summary>
        /// Link types accepted for a pipe ID read from the cache; any other type aborts the run
        /// with an exception.
        /// </summary>
        private HmIDCollection m_validLinkTypeIDs;
        /// <summary>
        /// Created on first use; maps an element ID to its boxed type ID so each ID is resolved
        /// from the data set only once.
        /// </summary>
        private IHmIDToObjectDictionary m_domainElementTypeIDsDic;
        /// <summary>
        /// Node IDs read from the node layer. Only their presence matters; the stored value is just
        /// a marker. An end node missing from this set is treated as 0, meaning no node.
        /// </summary>
        private IHmIDToObjectDictionary m_validNodeIDs;
        private DataLayerDelegate m_delegateBillingMeterLayerValidation;

        #endregion


        #region General Functions

        /// <summary>
        /// Specifies the closest pipe layer and parameters associated with the layer.
        /// </summary>
        /// <param name="pipeLayer"> data layer that contains the pipes.</param>
        /// <param name="pipeIDField"> unique number that identifies each pipe.</param>
        /// <param name="assignmentStrategy"> how the demand is split between the pipe's end nodes.</param>
        /// <param name="validLinkTypeIDs"> valid link type IDs.</param>
        public void InitializePipeLayer(IDataLayer pipeLayer, string pipeIDField, DemandAssignmentStrategy assignmentStrategy,
                                        HmIDCollection validLinkTypeIDs)
        {
            m_pipeLayer = pipeLayer;
            m_pipeIDField = pipeIDField;
            m_validLinkTypeIDs = validLinkTypeIDs;
            m_assignmentStrategy = assignmentStrategy;
        }


        /// <summary>
        /// Specifies the billing meter layer and parameters associated with the layer.
        /// </summary>
        /// <param name="billingMeter"> billing meter points.</param>
        /// <param name="meterIDField"> unique meter ID.</param>
        /// <param name="usageTypeField"> type of usage by land use.</param>
        /// <param name="usageField"> demand usage at the meter.</param>
        /// <param name="updateMeters"> if true then update node ID for the next run. </param>
        public void InitializeBillingMeterLayer(IDataLayer billingMeter, string meterIDField, string usageTypeField,
                                                string usageField, bool updateMeters)
        {
            m_billingMeterLayer = billingMeter;
            m_meterIDField = meterIDField;
            m_usageTypeField = usageTypeField;
            // An empty name becomes null, meaning no usage field. Run then processes every meter
            // with usage 0.0 and records demand entries even though they hold no demand.
            m_usageField = string.IsNullOrEmpty(usageField) ? null : usageField;
            m_updateMeters = updateMeters;
        }


        /// <summary>
        /// Specifies the demand node layer and parameters associated with the layer.
        /// </summary>
        /// <param name="nodeLayer"> nodes of the water system.</param>
        /// <param name="nodeIDField"> unique node ID.</param>
        /// <param name="validNodeTypeIDs"> valid node types.</param>
        public void InitializeNodeLayer(IDataLayer nodeLayer, string nodeIDField, HmIDCollection validNodeTypeIDs)
        {
            m_nodeLayer = nodeLayer;
            m_nodeIDField = nodeIDField;

            // Scans the whole node layer here, so the layer must be ready when this is called; the
            // cursor is reset first and left past the last record.
            m_validNodeIDs = new HmIDToObjectHashtable(nodeLayer.FeatureCount);

            m_nodeLayer.Reset();
            if (m_nodeLayer.MoveNext())
            {
                do
                {
                    int domainElementID = m_nodeLayer.GetInt32Value(m_nodeIDField);
                    // Duplicate IDs just overwrite the same key.
                    m_validNodeIDs[domainElementID] = this;
                } while (m_nodeLayer.MoveNext());
            }
        }


        public void InitializeBillingMeterLayerValidation(DataLayerDelegate billingMeterLayerValidation)
        {
            m_delegateBillingMeterLayerValidation = billingMeterLayerValidation;
        }


        public void InitializePolylineDistributionMethod(PolylineDistributionMethod method)
        {
            m_distributionMethod = method;
        }


        public void InitializeUnitSystem(bool isSI)
        {
            m_isSI = isSI;
        }


        public void InitializeProject(IDomainDataSet pProject)
        {
            // Source of topology, geometry and element types; it must be set before Run reaches
            // its first pipe.
            m_DomainDataSet = pProject;
        }


        public void SaveMeterWithPipe(HmIDCollection ids)
        {
            // Writes the pipe ID list to the integer field HMINLink, creating it if missing.
            // Layers that are not IEditDataLayer are skipped, and any exception while creating or
            // writing is swallowed, leaving the cache unwritten.
            IEditDataLayer iEditDataLayer = m_billingMeterLayer as IEditDataLayer;
            if (iEditDataLayer != null)
            {
                try
                {
                    if (!m_billingMeterLayer.FieldExists(m_NearestPipeCacheFieldName))
                    {
                        iEditDataLayer.CreateField(m_NearestPipeCacheFieldName, FieldDataType.Integer);
                    }

                    iEditDataLayer.BeginUpdate();
                    try
                    {
                        // Values are written by position: each step advances the meter cursor and
                        // writes ids[i] to the record it lands on.
                        for (int i = 0; i < ids.Count; i++)
                        {
                            m_billingMeterLayer.MoveNext();
                            iEditDataLayer.SetInt32Value(m_NearestPipeCacheFieldName, ids[i]);
                        }
                    }
                    finally
                    {
                        iEditDataLayer.EndUpdate();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        #endregion


        #region override function

        /// <summary>
        /// Disposes all three layers the engine was given and clears the references, so a repeated
        /// call does nothing.
        /// </summary>
        public override void Dispose()
        {
            if (m_billingMeterLayer != null)
            {
                m_billingMeterLayer.Dispose();
                m_billingMeterLayer = null;
            }

            if (m_pipeLayer != null)
            {
                m_pipeLayer.Dispose();
                m_pipeLayer = null;
            }

            if (m_nodeLayer != null)
            {
                m_nodeLayer.Dispose();
                m_nodeLayer = null;
            }
        }


        protected override bool Run(LoadBuildDemandResult pResult)
        {
            HmIDCollection pipeIDs;

            int billingMeterCount = m_billingMeterLayer.FeatureCount;
            CalculationStarted(billingMeterCount);

            string[] uniqueTypes = GetUniqueTypes(m_billingMeterLayer, m_usageTypeField);
            // The cached pipe IDs are used only when requested and the HMINLink field already
            // exists.
            bool updateMeters = m_updateMeters && m_billingMeterLayer.FieldExists(m_NearestPipeCacheFieldName);

            pResult.Begin();

            pResult.InitializeDemandTypes(uniqueTypes);

            // Keyed by node ID and sized from the node count; an absent key reads as null in
            // AssignDemandToNodeBasic.
            IDictionary resultsCache = new Hashtable(m_nodeLayer.FeatureCount);

            // One entry per validated meter, holding the last pipe ID read for it or 0;
            // SaveMeterWithPipe stores exactly this list.
            HmIDCollection potentialMeterSegments = new HmIDCollection(billingMeterCount);
            pipeIDs = new HmIDCollection();
            IDataLayer billingMeterLayer;
            object meterID;
            double usage;
            int domainElementID;
            GeometryPoint meterCentroid;
            int usageTypeIndex;
            bool isCanceled;
            double domainElementUsage;
            int index;

            // Built once and reused for every meter. IsPipeIDValid is passed as the predicate, so
            // pipes whose ends both lie outside the valid node set are not offered as nearest.
            SpatialFilterContext nearestFilter = new SpatialFilterContext(m_billingMeterLayer,
                                                                          SpatialFilterRelationType.Nearest,
                                                                          IsPipeIDValid);
            while (m_billingMeterLayer.MoveNext())
            {
                isCanceled = false;
                CalculationUpdateStep(ref isCanceled);
                if (isCanceled)
                {
                    return false;
                }

                billingMeterLayer = m_billingMeterLayer;
                DataLayerDelegate isValidMeter = m_delegateBillingMeterLayerValidation;
                if ((isValidMeter != null) && !isValidMeter(billingMeterLayer))
                {
                    continue;
                }

                meterID = (m_meterIDField != null) ? m_billingMeterLayer.GetObjectValue(m_meterIDField) : null;
                usage = (m_usageField != null) ? m_billingMeterLayer.GetDoubleValue(m_usageField) : 0.0;

                // Reset per meter so a meter without a match records 0 and no pipes carry over
                // from the previous meter.
                domainElementID = 0;
                pipeIDs.Clear();
                meterCentroid = new GeometryPoint();
                // With a usage field, meters with zero or negative usage get no pipe; without one,
                // every meter is placed.
                if ((m_usageField == null) || usage > 0.0)
                {
                    // The centroid is what DistributeDemand projects onto the pipe to locate the
                    // meter along it.
                    meterCentroid = m_billingMeterLayer.GetCentroid();

                    if (updateMeters)
                    {
                        domainElementID = m_billingMeterLayer.GetInt32Value(m_NearestPipeCacheFieldName);
                        // A cached ID whose element type is not among the valid link types stops
                        // the whole run with an ApplicationException rather than being ignored.
                        if (m_validLinkTypeIDs.IndexOf(GetDomainElementTypeID(domainElementID)) < 0)
                            throw new ApplicationException(
                                TextManager.Current["hlc.error.InvalidIDReadFromCache", m_NearestPipeCacheFieldName]);
                        pipeIDs.Add(domainElementID);
                    }
                    else
                    {
                        m_pipeLayer.BeginFilter(nearestFilter, true);
                        try
                        {
                            // Every pipe the filter returns is kept; an unreadable ID is kept as 0
                            // and skipped later when distributing.
                            while (m_pipeLayer.MoveNext())
                            {
                                try
                                {
                                    domainElementID = m_pipeLayer.GetInt32Value(m_pipeIDField);
                                }
                                catch (Exception)
                                {
                                    domainElementID = 0;
                                }
                                pipeIDs.Add(domainElementID);
                            }
                        }
                        finally
                        {
                            m_pipeLayer.EndFilter();
                        }
                    }
                }

                // After the loops domainElementID holds the last pipe ID read, or 0, so one pipe
                // is recorded per meter even when several were found.
                potentialMeterSegments.Add(domainElementID);

                // distribute the demands to the calculated nodes
                for (index = 0; index < pipeIDs.Count; ++index)
                {
                    domainElementID = pipeIDs[index];
                    // A 0 entry from an unreadable pipe ID receives nothing.
                    if (domainElementID == 0)
                    {
                        continue;
                    }
                    usageTypeIndex = 0;
                    // With a single usage type the type field is not read and slot 0 is used;
                    // otherwise the slot is the position of the meter's type in uniqueTypes.
                    if (uniqueTypes.Length > 1)
                    {
                        usageTypeIndex = Array.IndexOf(uniqueTypes, m_billingMeterLayer.GetObjectValue(m_usageTypeField));
                    }
                    domainElementUsage = usage;
                    // Only polyline meters have their usage split across pipes; other meters pass
                    // their full usage to each pipe found.
                    if (m_billingMeterLayer.ShapeType == DomainElementShapeType.Polyline)
                    {
                        if (m_distributionMethod == PolylineDistributionMethod.ProportionalDistribution)
                        {
                            // Each pipe gets the fraction of the meter's length that overlaps it.
                            // For example, a meter 200 long that overlaps a pipe for 50 gives that
                            // pipe 0.25 × usage.
                            domainElementUsage = GetDemandFromUsagePerLength(
                                                    (GeometryPoint[]) m_billingMeterLayer.GetGeometryShape(),
                                                    domainElementID)*usage;
                        }
                        else
                        {
                            // Otherwise the usage is split evenly over the collected IDs; for
                            // example, 12 over 3 pipes gives 4 to each.
                            domainElementUsage = usage/pipeIDs.Count;
                        }
                    }
                    AssignDemandToNodes(domainElementID, meterCentroid, domainElementUsage, usageTypeIndex,
                                        uniqueTypes.Length, meterID, resultsCache, pResult);
                }
            }

            // Node results are added only after every meter has been processed, one per node, in
            // hashtable order.
            IDictionaryEnumerator iter = resultsCache.GetEnumerator();
            if (iter.MoveNext())
            {
                do
                {
                    pResult.AddNodeResult((LoadBuildNodeResult) iter.Value);
                } while (iter.MoveNext());
            }

            pResult.End();

            // Only a search-based run writes the cache; a run that read the cache leaves HMINLink
            // unchanged.
            if (updateMeters == false)
            {
                SaveMeterWithPipe(potentialMeterSegments);
            }

            CalculationFinished();

            return true;
        }


        protected override void InitializeEngineImp()
        {
            m_billingMeterLayer.InitializeDataLater(m_meterIDField);
            m_pipeLayer.InitializeDataLater(m_pipeIDField);
            m_nodeLayer.InitializeDataLater(m_nodeIDField);
        }

        #endregion


        #region Private Function

        /// <summary>
        /// Assigns the appropriate demand to the valid node(s) connected to the closest link.
        /// </summary>
        /// <param name="nearestPipeID"> closest pipe feature.</param>
        /// <param name="centroid"> centroid of the billing meter.</param>
        /// <param name="usage"> demand to distribute.</param>
        /// <param name="usageTypeIndex"> index of the usage type.</param>
        /// <param name="usageTypeCount"> number of usage types.</param>
        /// <param name="meterID"> ID of the billing meter, or null.</param>
        /// <param name="nodeResultsCache"> node results keyed by node ID.</param>
        /// <param name="pResult"> result being built.</param>
        private void AssignDemandToNodes(int nearestPipeID, GeometryPoint centroid, double usage, int usageTypeIndex,
                                         int usageTypeCount, object meterID, IDictionary nodeResultsCache,
                                         LoadBuildResult pResult)
        {
            // normalized, so kind of meaningless to the user unless it is the SPECIFIC_DISTANCE method.
            double stopDistanceRatio = 0.0, startDistanceRatio = 0.0, stopNodeUsage = 0.0, startNodeUsage = 0.0;
            int stopNodeID = 0, startNodeID = 0;
            // End nodes outside the valid node set come back as 0.
            GetStartAndStopNodeIDs(nearestPipeID, ref startNodeID, ref stopNodeID);
            DistributeDemand(centroid, nearestPipeID, startNodeID, stopNodeID, usage, ref startNodeUsage, ref stopNodeUsage,
                             ref startDistanceRatio, ref stopDistanceRatio);
            // Each end's share is added separately; when a usage field is set, an end whose share
            // is 0 adds nothing to the cache.
            AssignDemandToNodeBasic(startNodeID, startNodeUsage, usageTypeIndex, usageTypeCount, nodeResultsCache, pResult);
            AssignDemandToNodeBasic(stopNodeID, stopNodeUsage, usageTypeIndex, usageTypeCount, nodeResultsCache, pResult);

            LoadBuildDemandResult lbdr = pResult as LoadBuildDemandResult;
            if (meterID != null)
            {
                // The meter maps to the end node with the larger share; on a tie, including an
                // even split, the start node is chosen.
                if (startNodeUsage >= stopNodeUsage)
                {
                    lbdr.MeterIDToNodeIDMap[meterID] = startNodeID;
                }
                else
                {
                    lbdr.MeterIDToNodeIDMap[meterID] = stopNodeID;
                }

                int clossestPipeID;
                // The pipe map receives the ID of the end node nearer to the meter along the pipe,
                // falling back to the other end when the nearer one is not valid. Under
                // EqualDistribution both ratios stay 0, so the start node is taken whenever it is
                // valid.
                if (startDistanceRatio <= stopDistanceRatio)
                {
                    if (startNodeID != 0)
                    {
                        clossestPipeID = startNodeID;
                    }
                    else if (stopNodeID == 0)
                    {
                        return; // Not connected to any valid network.
                    }
                    else
                    {
                        clossestPipeID = stopNodeID;
                    }
                }
                else if (stopNodeID != 0)
                {
                    clossestPipeID = stopNodeID;
                }
                else if (startNodeID == 0)
                {
                    return;
                }
                else
                {
                    clossestPipeID = startNodeID;
                }
                // Only a positive ID is stored, so the pipe map never receives 0.
                if (clossestPipeID > 0)
                {
                    lbdr.MeterIDToPipeIDMap[meterID] = clossestPipeID;
                }
            }
        }


        /// <summary>
        /// Distributes the supplied usage to the nodes that are connected to the nearest link
        /// ("nearest" as defined earlier in the calculation).
        /// </summary>
        /// <param name="centroid">
        /// Centroid of the billing meter.
        /// </param>
        /// <param name="nearestPipeID">
        /// FID of the nearest link ("nearest" as defined earlier in the calculation).
        /// </param>
        /// <param name="startNodeID">
        /// FID of the starting (upstream) node of the link.
        /// </param>
        /// <param name="stopNodeID">
        /// FID of the final (downstream) node of the link.
        /// </param>
        /// <param name="usage">
        /// Value that represents the demand overlaid at the metered point.
        /// </param>
        /// <param name="startNodeUsage">
        /// Demand assigned to the starting node.
        /// </param>
        /// <param name="stopNodeUsage">
        /// Demand assigned to the final node.
        /// </param>
        /// <param name="startNodeDistanceRatio">
        /// Share of the link length from the starting node to the point closest to the meter.
        /// </param>
        /// <param name="stopNodeDistanceRatio">
        /// Share of the link length from the point closest to the meter to the final node.
        /// </param>
        private void DistributeDemand(GeometryPoint centroid, int nearestPipeID, int startNodeID, int stopNodeID, double usage,
                                      ref double startNodeUsage, ref double stopNodeUsage, ref double startNodeDistanceRatio,
                                      ref double stopNodeDistanceRatio)
        {
            // Both shares start at 0, so an end that no branch below assigns gets nothing, and
            // with both ends 0 nothing is handed out.
            startNodeUsage = 0.0;
            stopNodeUsage = 0.0;

            // Only the geometric strategies need the pipe geometry; EqualDistribution skips it and
            // leaves both distance ratios untouched.
            if (m_assignmentStrategy != DemandAssignmentStrategy.EqualDistribution)
            {
                double startToClosestDistance, stopToClosetDistance, closestToMeterDistance, totalDistance;
                GeometryPoint[] geometry = GetLinkGeometry(nearestPipeID);
                GeometryPoint[] shortSeg;
                int closestIndex;
                GeometryPoint closestPoint = new GeometryPoint();

                // The code treats closestIndex as the first vertex of the segment nearest the
                // centroid, and closestPoint as the meter's foot on the pipe.
                MathLibrary.CalculatePolylineClosestSegment(geometry, centroid, out closestIndex, out closestToMeterDistance,
                                                            out closestPoint);
                // shortSeg runs from the pipe's start to closestPoint: vertices 0 to closestIndex
                // plus that point. For example, closestIndex 1 on a 4-vertex pipe gives v0, v1,
                // closestPoint.
                shortSeg = new GeometryPoint[closestIndex + 2];
                Array.Copy(geometry, shortSeg, closestIndex + 1);
                shortSeg[shortSeg.Length - 1] = closestPoint;

                startToClosestDistance = MathLibrary.CalculatePolylineLength(shortSeg);
                // The stop-side length is the rest of the pipe, so totalDistance equals the full
                // pipe length and the two ratios sum to 1.
                stopToClosetDistance = MathLibrary.CalculatePolylineLength(geometry) - startToClosestDistance;
                totalDistance = stopToClosetDistance + startToClosestDistance;

                startNodeDistanceRatio = startToClosestDistance/totalDistance;
                stopNodeDistanceRatio = stopToClosetDistance/totalDistance;

                switch (m_assignmentStrategy)
                {
                    case DemandAssignmentStrategy.DistanceWeighted:
                    {
                        if (startNodeID != 0)
                        {
                            if (stopNodeID != 0)
                            {
                                // Each end gets the share of the opposite side's length, so the
                                // nearer node gets more. On a pipe 100 long with the meter 30 from
                                // the start, usage 10 gives the start 70 × 10 / 100 = 7 and the
                                // stop 3.
                                double temp = (stopToClosetDistance*usage)/(totalDistance);
                                startNodeUsage = temp;
                                // Taking the stop share as the remainder makes the two shares add
                                // up to usage without a second division.
                                stopNodeUsage = usage - temp;
                            }
                            else
                            {
                                startNodeUsage = usage;
                            }
                        }
                        else if (stopNodeID != 0)
                        {
                            stopNodeUsage = usage;
                        }
                    }
                        break;
                    case DemandAssignmentStrategy.ClosestNode:
                    {
                        // The start node wins only if it is valid and strictly nearer. A tie goes
                        // to the stop node when it is valid, and a valid start node takes
                        // everything when the stop node is not.
                        if (startNodeID != 0 && startToClosestDistance < stopToClosetDistance)
                        {
                            startNodeUsage = usage;
                        }
                        else if (stopNodeID != 0)
                        {
                            stopNodeUsage = usage;
                        }
                        else if (startNodeID != 0)
                        {
                            startNodeUsage = usage;
                        }

                        break;
                    }
                    case DemandAssignmentStrategy.FarestNode:
                    {
                        // Mirror of ClosestNode: all usage goes to the farther valid end, and a
                        // tie goes to the start node when it is valid.
                        if (stopNodeID != 0 && startToClosestDistance < stopToClosetDistance)
                        {
                            stopNodeUsage = usage;
                        }
                        else if (startNodeID != 0)
                        {
                            startNodeUsage = usage;
                        }
                        else if (stopNodeID != 0)
                        {
                            stopNodeUsage = usage;
                        }

                        break;
                    }
                }
            }
            else
            {
                // Equal split: usage 10 gives 5 to each valid end, or all 10 to the only valid
                // end.
                if (startNodeID != 0)
                {
                    if (stopNodeID != 0)
                    {
                        double y = usage*0.5;

                        startNodeUsage = y;
                        stopNodeUsage = y;
                    }
                    else
                    {
                        startNodeUsage = usage;
                    }
                }
                else if (stopNodeID != 0)
                {
                    stopNodeUsage = usage;
                }
            }
        }


        /// <summary>
        /// Basic function which performs for the demand distribution regardless of the choice of method.
        /// </summary>
        /// <param name="nodeID">
        /// Node that receives the demand.
        /// </param>
        /// <param name="usage">
        /// Demand to add to the node.
        /// </param>
        /// <param name="usageTypeIndex">
        /// Index of the usage type.
        /// </param>
        /// <param name="uniqueTypeCount">
        /// Number of usage types.
        /// </param>
        /// <param name="nodeResultsCache">
        /// Node results keyed by node ID.
        /// </param>
        /// <param name="pResult">
        /// Result being built.
        /// </param>
        private void AssignDemandToNodeBasic(int nodeID, double usage, int usageTypeIndex, int uniqueTypeCount,
                                             IDictionary nodeResultsCache, LoadBuildResult pResult)
        {
            // Do it only when there is a demand
            if (m_usageField == null || (Math.Abs(usage) > double.Epsilon))
            {
                // Same per-node, per-type accumulation as in Run: a new node result gets one slot
                // per usage type, and later shares are added to the slot.
                LoadBuildNodeResult nodeResult = (LoadBuildNodeResult) nodeResultsCache[nodeID];
                if (nodeResult == null)
                {
                    nodeResult = new LoadBuildNodeResult(nodeID, new LoadBuildDemandResultPair[uniqueTypeCount], pResult);
                    nodeResultsCache[nodeID] = nodeResult;
                }

                if (nodeResult.DemandResults[usageTypeIndex] == null)
                {
                    nodeResult.DemandResults[usageTypeIndex] = new LoadBuildDemandResultPair(usage, usageTypeIndex, nodeID,
                                                                                             pResult);
                }
                else
                {
                    LoadBuildDemandResultPair dr = nodeResult.DemandResults[usageTypeIndex];
                    dr.LocalDemand += usage;
                }
            }
        }


        /// <summary>
        /// Returns a fraction, not a demand: the length over which the meter overlaps the pipe,
        /// divided by the meter's own length.
        /// </summary>
        private double GetDemandFromUsagePerLength(GeometryPoint[] polylineMeter, int pipeID)
        {
            double distance;
            GeometryPoint[] polylineNetworkElement = GetLinkGeometry(pipeID);

            distance = GeometryLibrary.GetOverlappingLength(polylineMeter, polylineNetworkElement);

            return distance/MathLibrary.CalculatePolylineLength(polylineMeter);
        }


        private GeometryPoint[] GetLinkGeometry(int linkID)
        {
            if (m_geometryPipeField == null)
            {
                // The geometry field is resolved from the first link's element type and the first
                // element of the HmiDataSetGeometry alternative, then reused for every later link.
                int domainElementSubTypeID = m_DomainDataSet.DomainElementTypeID(linkID);
                IAlternativeType alternativeType = m_DomainDataSet.DomainDataSetType().AlternativeType("HmiDataSetGeometry");
                int alterdatasetID =
                    m_DomainDataSet.AlternativeManager(alternativeType.Id).ElementIDs()[0];
                m_geometryPipeField =
                    (IGeometryPolylineField)
                    m_DomainDataSet.FieldManager.AlternativeField("HMIGeometry", alternativeType.Id, domainElementSubTypeID,
                                                                  alterdatasetID);
                // Points come back in the display length unit, so all lengths computed from them
                // share that unit; the ratios do not depend on which unit it is.
                m_geometryPipeField.WorkingUnitIndex =
                    UnitConversionManager.Current.UnitIndexFor(
                        Unit.FromDimensionEnum(Dimension.Length, (int) LoadBuilderLibrary.DisplayLengthUnit));
            }
            return m_geometryPipeField.GetPoints(linkID);
        }


        /// <summary>
        /// Reads the pipe's end nodes from its topology; an end whose node is not in the node
        /// layer gives 0.
        /// </summary>
        private void GetStartAndStopNodeIDs(int pipeID, ref int startNodeID, ref int stopNodeID)
        {
            // The topology fields are looked up once, on the first pipe's type, whose fields the
            // other link types share.
            if (m_startNodeIDField == null)
            {
                IDomainElementManager links = m_DomainDataSet.DomainElementManager(GetDomainElementTypeID(pipeID));
                m_startNodeIDField = links.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                m_stopNodeIDField = links.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
            }
            startNodeID = GetValidNodeID(m_startNodeIDField.GetValue(pipeID));
            stopNodeID = GetValidNodeID(m_stopNodeIDField.GetValue(pipeID));
        }


        private int GetValidNodeID(object nodeIDValue)
        {
            // A missing or non-integer end value counts as no node (0), as does a node that is not
            // in the node layer.
            int nodeID = nodeIDValue is int ? (int) nodeIDValue : 0;
            return m_validNodeIDs.Contains(nodeID) ? nodeID : 0;
        }


        /// <summary>
        /// The element's type, looked up once per element.
        /// </summary>
        private int GetDomainElementTypeID(int domainElementID)
        {
            if (m_domainElementTypeIDsDic == null)
            {
                m_domainElementTypeIDsDic = new HmIDToObjectHashtable();
            }
            object typeID = m_domainElementTypeIDsDic[domainElementID];
            if (typeID == null)
            {
                // The boxed int is stored, so the null check above separates cached IDs from
                // unseen ones.
                typeID = m_DomainDataSet.DomainElementTypeID(domainElementID);
                m_domainElementTypeIDsDic[domainElementID] = typeID;
            }
            return (int) typeID;
        }


        /// <summary>
        /// Predicate for the spatial filter. On the first pipe tested it also resolves the topology
        /// fields.
        /// </summary>
        private bool IsPipeIDValid(int pipeID)
        {
            int nodeID0 = 0, nodeID1 = 0;
            GetStartAndStopNodeIDs(pipeID, ref nodeID0, ref nodeID1);
            return !((nodeID0 == 0) && (nodeID1 == 0));
        }

        #endregion


        #region Cache

        /// <summary>
        /// Integer field on the meter layer that holds each meter's cached pipe ID between runs.
        /// </summary>
        private static string m_NearestPipeCacheFieldName = "HMINLink";

        private bool MeterIsValid(IDataLayer billingMeterLayer)
        {
            DataLayerDelegate isValidMeter = m_delegateBillingMeterLayerValidation;
            return (((isValidMeter == null) || isValidMeter(billingMeterLayer)));
        }

        #endregion
    }
}
