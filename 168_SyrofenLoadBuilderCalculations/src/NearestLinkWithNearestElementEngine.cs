/*
 * Turns each node-to-nearest-link pair into a load placement on the link.
 * ProcessNearestLinkResultsImpl groups the distinct node and link IDs by element type and reads
 * node points, link polylines and link end node IDs once per type. It passes each pair to
 * ProcessNearestLink, which projects the node onto the polyline and either places the load there
 * or snaps it to an end node within 10 units. The ValidLinksNodeTypeIDs set through
 * SetLinksNodeTypeIDs decides which end nodes are valid, so it must be set before processing.
 * Subclasses add results through PostProcessNearestLinkResultsImpl or by overriding the processing
 * step.
 */
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.Collections.Generic;
using System.Diagnostics;

namespace Syrofen.LoadBuilder.Calculations
{
	public class NearestLinkWithNearestElementEngine : NearestLinkWithLinkNodeEngine
	{
		/// <summary>
		/// Source of element type IDs and of the geometry and topology fields for every lookup
		/// here.
		/// </summary>
		private IDomainDataSet m_domainDataSet;

		public NearestLinkWithNearestElementEngine(IDomainDataSet domainDataSet)
		{
			m_domainDataSet = domainDataSet;
		}

		public void SetLinksNodeTypeIDs(HmIDCollection validLinksNodeTypeIDs)
		{
			Debug.Assert(null != validLinksNodeTypeIDs);
			this.ValidLinksNodeTypeIDs = validLinksNodeTypeIDs;
		}

		/// <summary>
		/// Hook run after this class's results are built; returning false skips the base
		/// processing, since the &amp;&amp; in ProcessNearestLinkResultsImpl short-circuits.
		/// </summary>
		protected virtual bool PostProcessNearestLinkResultsImpl(LoadBuildNearestLinkResults loadBuildResult)
		{
			return true;
		}

		/// <summary>
		/// For each node (property connection or customer meter) and its nearest link, finds the
		/// point of the link nearest the node and whether the load goes onto the link there or
		/// onto one of its end nodes, then lets a subclass add its own. loadBuildResult must be a
		/// NearestLinkWithNearestElementResults.
		/// </summary>
		protected override bool ProcessNearestLinkResultsImpl(LoadBuildNearestLinkResults loadBuildResult)
		{
			NearestLinkWithNearestElementResults results = (NearestLinkWithNearestElementResults)loadBuildResult;
			// Keys are the nodes to place, values their nearest link IDs.
			IDictionary<int, int> nodeIDToNearestLinkIDMap = results.NodeIDToNearestLinkIDMap;
			IDictionary<int, int> nodeIDToNodeTypeIDsMap = results.NodeIDToNodeTypeIDsMap;
			IDictionary<int, int> linkIDToLinkTypeIDsMap = results.LinkIDToLinkTypeIDsMap;
			IDictionary<int, HmIDCollection> nodeIDTypeToNodeIDsMap = new Dictionary<int, HmIDCollection>();
			IDictionary<int, HmIDCollection> linkIDTypeToLinkIDsMap = new Dictionary<int, HmIDCollection>();
			// The type maps taken from the result are filled in place, so the result keeps each
			// node's and link's type ID; the per-type ID lists stay local.
			GetElementTypeToIDsMap(nodeIDToNearestLinkIDMap, ref nodeIDToNodeTypeIDsMap, ref linkIDToLinkTypeIDsMap, ref nodeIDTypeToNodeIDsMap, ref linkIDTypeToLinkIDsMap);

			IDictionary<int, System.Collections.IDictionary> nodeGeometry = new Dictionary<int, System.Collections.IDictionary>();
			IDictionary<int, System.Collections.IDictionary> linkGeometry = new Dictionary<int, System.Collections.IDictionary>();
			IDictionary<int, System.Collections.IDictionary> linkStartNodeIDs = new Dictionary<int, System.Collections.IDictionary>();
			IDictionary<int, System.Collections.IDictionary> linkStopNodeIDs = new Dictionary<int, System.Collections.IDictionary>();
			// Node points are read per node type; polylines and end IDs are read only for the
			// links in use.
			GetNodesGeometry(nodeIDTypeToNodeIDsMap, ref nodeGeometry);
			GetLinksGeometry(linkIDTypeToLinkIDsMap, ref linkGeometry, ref linkStartNodeIDs, ref linkStopNodeIDs);

			foreach (KeyValuePair<int, int> pair in nodeIDToNearestLinkIDMap)
			{
				int linkTypeID = linkIDToLinkTypeIDsMap[pair.Value];
				// Both geometry lookups go by element type first, then by ID.
				GeometryPoint nodePoint = (GeometryPoint)nodeGeometry[nodeIDToNodeTypeIDsMap[pair.Key]][pair.Key];
				GeometryPoint[] linkPolyline = (GeometryPoint[])linkGeometry[linkTypeID][pair.Value];
				// One processed result per pair, added in the map's enumeration order.
				results.PropertyConnectionProcessedResults.Add(ProcessNearestLink(pair.Key, nodePoint, pair.Value, linkPolyline,
					NodeIDOrZero(linkStartNodeIDs[linkTypeID][pair.Value]), NodeIDOrZero(linkStopNodeIDs[linkTypeID][pair.Value])));
			}

			return PostProcessNearestLinkResultsImpl(loadBuildResult) && base.ProcessNearestLinkResultsImpl(loadBuildResult);
		}

		/// <summary>
		/// Places the load of the node at nodePoint on the link: at the point of the link nearest
		/// it, or on an end node when that point lies within 10 units of a valid end. The offset
		/// from the start is given as a share of the link's length.
		/// </summary>
		protected NearestLinkWithNearestElementResults.NearestLinkElementProcessedResult ProcessNearestLink(int nodeID, GeometryPoint nodePoint, int linkID, GeometryPoint[] linkPolyline, int startNodeID, int stopNodeID)
		{
			int segment;
			double distance, lengthPolyline, offsetDistanceFromStart, offsetDistanceFromStop;
			GeometryPoint offsetOnPolyline;
			// segment is the index of the polyline's closest segment and offsetOnPolyline the
			// projected point on it.
			MathLibrary.CalculatePolylineClosestSegment(linkPolyline, nodePoint, out segment, out distance, out offsetOnPolyline);
			CaclulateOffsetDistanceFromStartStopLinkPoints(linkPolyline, offsetOnPolyline, segment, out lengthPolyline, out offsetDistanceFromStart, out offsetDistanceFromStop);

			// An end ID of 0 means the link has no end node there, so it counts as invalid without
			// a lookup.
			bool isValidStartNode = (0 != startNodeID) && IsValidLateralNode(startNodeID);
			bool isValidStopNode = (0 != stopNodeID) && IsValidLateralNode(stopNodeID);
			bool useStartNode = false, isInvalidStartStopNode = false, shouldRecomputeOffsetDistance = false;
			bool useExistingNode = ShouldUseExistingNode(linkPolyline, segment, startNodeID, stopNodeID, lengthPolyline, offsetDistanceFromStart, offsetDistanceFromStop,
				isValidStartNode, isValidStopNode, ref offsetOnPolyline, ref useStartNode, ref isInvalidStartStopNode, ref shouldRecomputeOffsetDistance);
			// Snapping moved offsetOnPolyline, so segment and the offsets are worked out again
			// from the moved point; otherwise the share and closest-end flag would describe the
			// first projection.
			if (shouldRecomputeOffsetDistance)
			{
				MathLibrary.CalculatePolylineClosestSegment(linkPolyline, offsetOnPolyline, out segment, out distance, out offsetOnPolyline);
				CaclulateOffsetDistanceFromStartStopLinkPoints(linkPolyline, offsetOnPolyline, segment, out lengthPolyline, out offsetDistanceFromStart, out offsetDistanceFromStop);
			}

			int closestNodeID, farestNodeID;
			CalculateClosestFarestNodeIDs(startNodeID, stopNodeID, offsetDistanceFromStart, offsetDistanceFromStop, out closestNodeID, out farestNodeID);
			// The end node is kept when the load goes onto it, and also when it was near but not
			// valid, which marks the result as such.
			int nearestNodeID = (useExistingNode || isInvalidStartStopNode) ? (useStartNode ? startNodeID : stopNodeID) : 0;
			// Example on a 100-unit link with the node projected 4 units from a valid start: the
			// offset snaps to the start vertex, isLinkElement is false and the share is 0. With an
			// invalid start the offset moves 10 units in, giving share 0.1, isLinkElement true and
			// the start ID kept.
			return new NearestLinkWithNearestElementResults.NearestLinkElementProcessedResult(nodeID, linkID, nearestNodeID, !useExistingNode,
				offsetDistanceFromStart <= offsetDistanceFromStop, lengthPolyline > 0 ? offsetDistanceFromStart / lengthPolyline : 0.0,
				isValidStartNode, isValidStopNode, nodePoint, offsetOnPolyline);
		}

		protected static int NodeIDOrZero(object nodeIDValue)
		{
			// Topology values come back as objects; anything but a boxed int, such as a missing
			// value, becomes 0, which callers read as no end node.
			return nodeIDValue is int ? (int)nodeIDValue : 0;
		}

		protected void GetElementTypeToIDsMap(IDictionary<int, int> nodeIDToNearestLinkIDMap, ref IDictionary<int, int> nodeIDToNodeTypeIDsMap, ref IDictionary<int, int> linkIDToLinkTypeIDsMap, ref IDictionary<int, HmIDCollection> nodeIDTypeToNodeIDsMap, ref IDictionary<int, HmIDCollection> linkIDTypeToLinkIDsMap)
		{
			// Per-type seen-sets let each ID be appended once; many nodes can share one link, so
			// link IDs repeat often. An empty input map leaves every output untouched.
			IDictionary<int, IDictionary<int, bool>> nodeIDTypeToNodeIDsContainsMap = new Dictionary<int, IDictionary<int, bool>>(nodeIDToNearestLinkIDMap.Count);
			IDictionary<int, IDictionary<int, bool>> linkIDTypeToLinkIDsContainsMap = new Dictionary<int, IDictionary<int, bool>>(nodeIDToNearestLinkIDMap.Count);
			IEnumerator<KeyValuePair<int, int>> loadEngineResultsEnumerator = nodeIDToNearestLinkIDMap.GetEnumerator();
			if (loadEngineResultsEnumerator.MoveNext())
			{
				do
				{
					KeyValuePair<int, int> pair = loadEngineResultsEnumerator.Current;
					int nodeID = pair.Key;
					int linkID = pair.Value;
					int nodeTypeID = m_domainDataSet.DomainElementTypeID(nodeID);
					int linkTypeID = m_domainDataSet.DomainElementTypeID(linkID);
					if (!nodeIDTypeToNodeIDsMap.ContainsKey(nodeTypeID))
					{
						nodeIDTypeToNodeIDsMap[nodeTypeID] = new HmIDCollection();
						nodeIDTypeToNodeIDsContainsMap[nodeTypeID] = new Dictionary<int, bool>();
					}
					if (!nodeIDTypeToNodeIDsContainsMap[nodeTypeID].ContainsKey(nodeID))
					{
						nodeIDToNodeTypeIDsMap[nodeID] = nodeTypeID;
						nodeIDTypeToNodeIDsMap[nodeTypeID].Add(nodeID);
						nodeIDTypeToNodeIDsContainsMap[nodeTypeID][nodeID] = true;
					}
					if (!linkIDTypeToLinkIDsMap.ContainsKey(linkTypeID))
					{
						linkIDTypeToLinkIDsMap[linkTypeID] = new HmIDCollection();
						linkIDTypeToLinkIDsContainsMap[linkTypeID] = new Dictionary<int, bool>();
					}
					if (!linkIDTypeToLinkIDsContainsMap[linkTypeID].ContainsKey(linkID))
					{
						linkIDToLinkTypeIDsMap[linkID] = linkTypeID;
						linkIDTypeToLinkIDsMap[linkTypeID].Add(linkID);
						linkIDTypeToLinkIDsContainsMap[linkTypeID][linkID] = true;
					}
				}
				while (loadEngineResultsEnumerator.MoveNext());
			}
		}

		protected void GetNodesGeometry(IDictionary<int, HmIDCollection> nodeIDTypeToNodeIDsMap, ref IDictionary<int, System.Collections.IDictionary> nodeIDTypeToNodeGeometry)
		{
			IEnumerator<KeyValuePair<int, HmIDCollection>> enumerator = nodeIDTypeToNodeIDsMap.GetEnumerator();
			if (enumerator.MoveNext())
			{
				do
				{
					KeyValuePair<int, HmIDCollection> pair = enumerator.Current;
					int nodeTypeID = pair.Key;
					HmIDCollection nodeIDs = pair.Value;
					// One read of the geometry field per node type; the returned dictionary is
					// indexed by node ID in later lookups.
					IField nodeGeometryField = m_domainDataSet.DomainElementManager(nodeTypeID).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
					nodeIDTypeToNodeGeometry[nodeTypeID] = nodeGeometryField.GetValues();
				}
				while (enumerator.MoveNext());
			}
		}

		/// <summary>
		/// Fetches geometry and start and stop node IDs for just the listed links of each type.
		/// </summary>
		protected void GetLinksGeometry(IDictionary<int, HmIDCollection> linkIDTypeToLinkIDsMap, ref IDictionary<int, System.Collections.IDictionary> linkIDTypeToLinkGeometry, ref IDictionary<int, System.Collections.IDictionary> linkIDTypeToLinkStartNodeID, ref IDictionary<int, System.Collections.IDictionary> linkIDTypeToLinkStopNodeID)
		{
			IEnumerator<KeyValuePair<int, HmIDCollection>> enumerator = linkIDTypeToLinkIDsMap.GetEnumerator();
			if (enumerator.MoveNext())
			{
				do
				{
					KeyValuePair<int, HmIDCollection> pair = enumerator.Current;
					int linkTypeID = pair.Key;
					HmIDCollection linkIDs = pair.Value;
					IField linkGeometryField = m_domainDataSet.DomainElementManager(linkTypeID).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
					linkIDTypeToLinkGeometry[linkTypeID] = linkGeometryField.GetValues(linkIDs);
					// Start and stop IDs are read for the same link IDs as the geometry, so all
					// three lookups share keys.
					IField startNodeIDField = m_domainDataSet.DomainElementManager(linkTypeID).DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
					linkIDTypeToLinkStartNodeID[linkTypeID] = startNodeIDField.GetValues(linkIDs);
					IField stopNodeIDField = m_domainDataSet.DomainElementManager(linkTypeID).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
					linkIDTypeToLinkStopNodeID[linkTypeID] = stopNodeIDField.GetValues(linkIDs);
				}
				while (enumerator.MoveNext());
			}
		}

		/// <summary>
		/// Length along the polyline from its start to offsetOnPolyline on the given segment.
		/// Example: for vertices (0,0), (10,0), (10,10) with segment 1 and offset (10,4), the
		/// partial polyline is (0,0), (10,0), (10,4), of length 14.
		/// </summary>
		protected double GetLengthOfOffsetFromStart(GeometryPoint[] geometryPolyline, int segment, GeometryPoint offsetOnPolyline)
		{
			// get polyline upto offset from start, adding offset at the end.
			GeometryPoint[] polylineUpToOffsetFromStart = new GeometryPoint[segment + 2];
			int lineSegmentIndex;
			for (lineSegmentIndex = 0; lineSegmentIndex < geometryPolyline.Length; lineSegmentIndex++)
			{
				polylineUpToOffsetFromStart[lineSegmentIndex] = geometryPolyline[lineSegmentIndex];
				if (lineSegmentIndex == segment)
				{
					polylineUpToOffsetFromStart[lineSegmentIndex + 1] = offsetOnPolyline;
					break;
				}
			}

			return MathLibrary.CalculatePolylineLength(polylineUpToOffsetFromStart);
		}

		/// <summary>
		/// Picks a point MINIMUM_LINK_DISTANCE in from the chosen end, or the polyline's center
		/// when half the length does not exceed that distance. Example: length 100 and distance 10
		/// give 10 from the start, or 90 from it for the stop end; length 15 has half 7.5, so the
		/// center is used.
		/// </summary>
		protected GeometryPoint GetAdjustedOffsetOnPolyline(GeometryPoint[] geometryPolyline, double lengthPolyline, bool isStartNode, double MINIMUM_LINK_DISTANCE)
		{
			Debug.Assert((null != geometryPolyline) && (geometryPolyline.Length > 1));
			Debug.Assert(lengthPolyline > 0);
			Debug.Assert(MINIMUM_LINK_DISTANCE > 0);

			if (lengthPolyline * 0.5 > MINIMUM_LINK_DISTANCE)
			{
				double lengthPolylineFromStart;
				if (isStartNode)
				{
					lengthPolylineFromStart = MINIMUM_LINK_DISTANCE;
				}
				else
				{
					lengthPolylineFromStart = lengthPolyline - MINIMUM_LINK_DISTANCE;
				}
				int segment;
				return MathLibrary.GetPointAtDistanceIntoPolyline(geometryPolyline, lengthPolylineFromStart, out segment);
			}

			return MathLibrary.CalculatePolylineCenterPoint(geometryPolyline);
		}

		protected bool IsValidLateralNode(int nodeID)
		{
			// Three gates in turn: the node's type must be in ValidLinksNodeTypeIDs, the node must
			// be in ValidLinksNodeIDs when that set is given, and IsLinkNodeIdValid must accept
			// it.
			int nodeTypeID = m_domainDataSet.DomainElementTypeID(nodeID);
			if (!ValidLinksNodeTypeIDs.Contains(nodeTypeID))
			{
				return false;
			}
			if (null != ValidLinksNodeIDs)
			{
				bool isValid = ValidLinksNodeIDs.Contains(nodeID);
				if (!isValid)
				{
					return false;
				}
			}
			return IsLinkNodeIdValid(nodeID);
		}

		/// <summary>
		/// Snaps the offset to a pipe end when it lies within 10 units of it. When both ends are
		/// that close, the nearer one wins and the start end wins ties. Returns true only when the
		/// snapped end node is valid. When the node is invalid, the offset is moved 10 units inside
		/// the pipe and the invalid flag is set. The flags are written only when an end is within
		/// range.
		/// </summary>
		protected bool ShouldUseExistingNode(GeometryPoint[] geometryPolyline, int segment, int startNodeID, int stopNodeID, double lengthPolyline, double offsetDistanceFromStart, double offsetDistanceFromStop, bool isValidStartNode, bool isValidStopNode, ref GeometryPoint offsetOnPolyline, ref bool useStartNode, ref bool isInvalidStartStopNode, ref bool shouldRecomputeOffsetDistance)
		{
			bool isOffsetOnStartNode = (offsetDistanceFromStart < 10.0);
			bool isOffsetOnStopNode = (offsetDistanceFromStop < 10.0);

			if (isOffsetOnStartNode)
			{
				// Strict comparison: at a tie, for example a 10-unit link with the offset 5 from
				// each end, this test fails and the stop end is taken below.
				if (!isOffsetOnStopNode || offsetDistanceFromStart < offsetDistanceFromStop)
				{
					useStartNode = true;
					shouldRecomputeOffsetDistance = true;
					if (isValidStartNode)
					{
						// Valid end: the offset becomes the end vertex itself.
						offsetOnPolyline = geometryPolyline[0];
						return true;
					}
					isInvalidStartStopNode = true;
					// Invalid end: the offset is pulled inside the link, and the caller keeps this
					// end's ID to mark the result.
					offsetOnPolyline = GetAdjustedOffsetOnPolyline(geometryPolyline, lengthPolyline, true, 10.0);
					return false;
				}
			}

			if (isOffsetOnStopNode)
			{
				useStartNode = false;
				shouldRecomputeOffsetDistance = true;
				if (isValidStopNode)
				{
					offsetOnPolyline = geometryPolyline[geometryPolyline.Length - 1];
					return true;
				}
				isInvalidStartStopNode = true;
				offsetOnPolyline = GetAdjustedOffsetOnPolyline(geometryPolyline, lengthPolyline, false, 10.0);
				return false;
			}
			// Neither end within range: the flags keep the caller's values and the load stays at
			// the projected point on the link.
			return false;
		}

		protected void CalculateClosestFarestNodeIDs(int startNodeID, int stopNodeID, double offsetDistanceFromStart, double offsetDistanceFromStop, out int closestNodeID, out int farestNodeID)
		{
			// A tie counts the start as closest.
			if (offsetDistanceFromStart <= offsetDistanceFromStop)
			{
				closestNodeID = startNodeID;
				farestNodeID = stopNodeID;
			}
			else
			{
				closestNodeID = stopNodeID;
				farestNodeID = startNodeID;
			}
		}

		protected void CaclulateOffsetDistanceFromStartStopLinkPoints(GeometryPoint[] geometryPolyline, GeometryPoint offsetOnPolyline, int segment, out double lengthPolyline, out double offsetDistanceFromStart, out double offsetDistanceFromStop)
		{
			lengthPolyline = MathLibrary.CalculatePolylineLength(geometryPolyline);
			double lengthOfOffsetFromStart = GetLengthOfOffsetFromStart(geometryPolyline, segment, offsetOnPolyline);
			offsetDistanceFromStart = lengthOfOffsetFromStart;
			// Example: on a 100-unit polyline with 30 up to the offset, the stop distance is 70.
			offsetDistanceFromStop = lengthPolyline - lengthOfOffsetFromStart;
		}

		/// <summary>
		/// Gives subclasses the data set for their own type and field lookups.
		/// </summary>
		protected IDomainDataSet DomainDataSet
		{
			get { return m_domainDataSet; }
		}
	}
}
