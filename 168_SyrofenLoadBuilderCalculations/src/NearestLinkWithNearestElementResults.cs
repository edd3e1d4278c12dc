/*
 * Holds the outputs of nearest-link processing: a processed placement per node, ID-to-type maps
 * filled by the engine, and untyped result pairs. Every collection is created on first read, so
 * callers can add to it directly. NearestLinkElementProcessedResult records where one node's load
 * goes, either on a link at a fractional offset or on a node.
 */
using Syrofen.Support.Support;
using System.Collections;
using System.Collections.Generic;

namespace Syrofen.LoadBuilder.Calculations
{
	public class NearestLinkWithNearestElementResults : LoadBuildNearestLinkResults
	{
		private IList<NearestLinkElementProcessedResult> m_listPropertyConnectionProcessedResult;
		private IDictionary<int, int> m_nodeIDToNodeTypeIDsMap;
		private IDictionary<int, int> m_linkIDToLinkTypeIDsMap;
		/// <summary>
		/// Exposed as a non-generic IList but backed by
		/// List&lt;NearestLinkWithNearestElementResultPair&gt;, so adding any other type throws
		/// ArgumentException.
		/// </summary>
		private IList m_resultListManagerItems;

		public IList<NearestLinkElementProcessedResult> PropertyConnectionProcessedResults
		{
			get
			{
				if (null == m_listPropertyConnectionProcessedResult)
				{
					m_listPropertyConnectionProcessedResult = new List<NearestLinkElementProcessedResult>();
				}
				return m_listPropertyConnectionProcessedResult;
			}
		}

		public IDictionary<int, int> NodeIDToNodeTypeIDsMap
		{
			get
			{
				if (null == m_nodeIDToNodeTypeIDsMap)
				{
					m_nodeIDToNodeTypeIDsMap = new Dictionary<int, int>();
				}
				return m_nodeIDToNodeTypeIDsMap;
			}
		}

		public IDictionary<int, int> LinkIDToLinkTypeIDsMap
		{
			get
			{
				if (null == m_linkIDToLinkTypeIDsMap)
				{
					m_linkIDToLinkTypeIDsMap = new Dictionary<int, int>();
				}
				return m_linkIDToLinkTypeIDsMap;
			}
		}

		public IList ResultListManagerItems
		{
			get
			{
				if (null == m_resultListManagerItems)
				{
					m_resultListManagerItems = new List<NearestLinkWithNearestElementResultPair>();
				}
				return m_resultListManagerItems;

			}
		}

		public class NearestLinkElementProcessedResult
		{
			private int m_propertyConnectionID;
			private int m_nearestLinkID;
			private int m_nearestNodeID;
			private bool m_isLinkElement;
			private bool m_isLinkStartNodeClosest;
			/// <summary>
			/// Offset from the link's start as a share of its length, e.g. 30 along 100 gives 0.3;
			/// set to 0 when the length is 0 or there is no link.
			/// </summary>
			private double m_linkOffsetToStartNodeDist;
			/// <summary>
			/// The point of the node being placed, and the point on the link where its load goes.
			/// </summary>
			private GeometryPoint m_propertyConnectionPoint;
			private GeometryPoint m_offsetOnPolyline;
			private bool m_isValidStartNode;
			private bool m_isValidStopNode;

			public NearestLinkElementProcessedResult(int propertyConnectionID, int nearestLinkID, int nearestNodeID, bool isLinkElement, bool isLinkStartNodeClosest, double linkOffsetToStartNodeDist, bool isValidStartNode, bool isValidStopNode, GeometryPoint propertyConnectionPoint, GeometryPoint offsetOnPolyline)
			{
				m_propertyConnectionID = propertyConnectionID;
				m_nearestLinkID = nearestLinkID;
				m_nearestNodeID = nearestNodeID;
				m_isLinkElement = isLinkElement;
				m_isValidStartNode = isValidStartNode;
				m_isValidStopNode = isValidStopNode;
				m_linkOffsetToStartNodeDist = linkOffsetToStartNodeDist;
				m_isLinkStartNodeClosest = isLinkStartNodeClosest;
				m_propertyConnectionPoint = propertyConnectionPoint;
				m_offsetOnPolyline = offsetOnPolyline;

			}

			public int PropertyConnectionID
			{
				get { return m_propertyConnectionID; }
			}

			public int NearestElementID
			{
				// Chooses by the link flag: a link placement reports the link, otherwise the node
				// the load goes onto.
				get { return (m_isLinkElement ? m_nearestLinkID : m_nearestNodeID); }
			}

			public int NearestLinkID
			{
				get { return m_nearestLinkID; }
			}

			public int NearestNodeID
			{
				get { return m_nearestNodeID; }
			}

			public bool IsLinkElement
			{
				get { return m_isLinkElement; }
			}

			public bool IsLinkStartNodeClosest
			{
				get { return m_isLinkStartNodeClosest; }

			}

			public double LinkOffsetToStartNodeDist
			{
				get { return m_linkOffsetToStartNodeDist; }
			}

			public GeometryPoint PropertyConnectionPoint
			{
				get { return m_propertyConnectionPoint; }
			}

			public GeometryPoint OffsetOnPolyline
			{
				get { return m_offsetOnPolyline; }
			}

			public bool IsInvalidStartStopNode
			{
				// True for a link placement that still names a node, which ProcessNearestLink
				// produces when the load fell near an end node that failed the validity check.
				get { return m_isLinkElement && m_nearestNodeID != 0; }
			}

			public bool IsValidStartNode
			{
				get { return m_isValidStartNode; }
			}

			public bool IsValidStopNode
			{
				get { return m_isValidStopNode; }
			}
		}
	}
}
