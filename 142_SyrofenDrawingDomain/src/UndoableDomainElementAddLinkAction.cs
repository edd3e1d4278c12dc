/*
 * Adds a link element between a start node and a stop node as an undoable action, and keeps the
 * nodes' back references in step with it. The constructor inspects both end nodes once and records
 * in four flags which node fields the new link should claim: a polygon node's downstream link and,
 * for type 800 nodes on a type 3 link, the referenced culvert. DoActionBasic writes the geometry,
 * the two topology ids and the flagged node fields. UndoActionBasic and RedoActionBasic replay
 * only the flagged writes, and DoSucceeded raises one modification notice per flagged field. The
 * properties at the end fetch each field from the link's or a node's manager on every access.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing.Domain
{
	public class UndoableDomainElementAddLinkAction : UndoableDomainElementAddAction
	{
		private GeometryPoint[] m_geometry;
		private int m_startId;
		private int m_stopId;
		/// <summary>
		/// Kept beyond the constructor because HeadwallReferencedCulvertID uses it to choose which
		/// node manager supplies the culvert field.
		/// </summary>
		private int m_startNodeElementTypeId;
		private bool m_isStartNodeDownstreamLink;
		private bool m_isStartNodeHeadwall;
		private bool m_isStopNodeDownstreamLink;
		private bool m_isStopNodeHeadwall;
		private object m_previousStopHeadwallValue;
		private IDomainElementManager m_startNodeManager;
		private IDomainElementManager m_stopNodeManager;

		public UndoableDomainElementAddLinkAction(int elementTypeID, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, string label, GeometryPoint[] geometry, int startId, int stopId, IDomainElementManager startNodeManager, IDomainElementManager stopNodeManager, int stopNodeAttachedLinkCount)
			: base(elementTypeID, manager, channel, project, label)
		{
			m_geometry = geometry;
			m_startId = startId;
			m_stopId = stopId;
			m_isStartNodeDownstreamLink = false;
			m_isStopNodeDownstreamLink = false;
			m_isStartNodeHeadwall = false;
			m_isStopNodeHeadwall = false;
			m_startNodeManager = startNodeManager;
			m_stopNodeManager = stopNodeManager;

			// The node's type is resolved through the link manager's data set, not through
			// startNodeManager.
			m_startNodeElementTypeId = DomainElementManager.DomainDataSet.DomainElementTypeID(m_startId);
			IDomainElementType startNodeType = DomainElementManager.DomainDataSet.DomainDataSetType().DomainElementType(m_startNodeElementTypeId);

			DomainElementShapeType startShapeType = startNodeType.DomainElementShapeType();
			// A polygon start node whose downstream link field is still null at construction is
			// claimed by this link; if the field already names a link, the flag stays false and
			// that link is left untouched.
			if (startShapeType == DomainElementShapeType.Polygon)
			{
				dynamic valueStartNode = StartNodeDownstreamLinkID.GetValue(m_startId);
				if (valueStartNode == null)
				{
					m_isStartNodeDownstreamLink = true;
				}
			}

			// Only the exact pairing of a start node type id 800 with a link type id 3 is
			// considered, and the start node is marked only when its culvert field is empty.
			if (startNodeType.Id == 800 && DomainElementManager.DomainElementType().Id == 3)
			{
				dynamic startHeadWallValue = HeadwallReferencedCulvertID.GetValue(m_startId);
				if (startHeadWallValue == null)
				{
					m_isStartNodeHeadwall = true;
				}
			}

			int stopNodeElementTypeId = DomainElementManager.DomainDataSet.DomainElementTypeID(m_stopId);
			IDomainElementType stopNodeType = DomainElementManager.DomainDataSet.DomainDataSetType().DomainElementType(stopNodeElementTypeId);
			DomainElementShapeType stopShapeType = stopNodeType.DomainElementShapeType();

			if (stopShapeType == DomainElementShapeType.Polygon)
			{
				dynamic valueStopNode = StopNodeDownstreamLinkID.GetValue(m_stopId);
				// The stop node is claimed only if it has no downstream link and
				// stopNodeAttachedLinkCount is above zero; with a count of 0 the flag stays false
				// even when the field is empty.
				if (valueStopNode == null && stopNodeAttachedLinkCount > 0)
				{
					m_isStopNodeDownstreamLink = true;
				}
			}

			// Unlike the start side, the stop headwall is marked without checking for an existing
			// reference; the reference it held is kept so that Undo can restore it.
			if (stopNodeType.Id == 800 && DomainElementManager.DomainElementType().Id == 3)
			{
				m_previousStopHeadwallValue = HeadwallReferencedCulvertID.GetValue(m_stopId);
				m_isStopNodeHeadwall = true;
			}
		} // constructor


		/// <summary>
		/// Runs the base step, then writes the geometry, then the link's start and stop node ids,
		/// then the node fields picked by the constructor flags; every write is keyed by
		/// m_elementid.
		/// </summary>
		protected override void DoActionBasic()
		{
			base.DoActionBasic();
			IGeometryPolylineField field = GeometryField;
			// The unit index is set before SetPoints, so the coordinates in m_geometry are written
			// as feet.
			field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			field.SetPoints(m_elementid, m_geometry);
			TopologyStartNodeID.SetValue(m_elementid, m_startId);
			TopologyStopNodeID.SetValue(m_elementid, m_stopId);

			if (m_isStartNodeDownstreamLink)
			{
				StartNodeDownstreamLinkID.SetValue(m_startId, m_elementid);
			}

			if (m_isStartNodeHeadwall)
			{
				HeadwallReferencedCulvertID.SetValue(m_startId, m_elementid);
			}

			if (m_isStopNodeDownstreamLink)
			{
				StopNodeDownstreamLinkID.SetValue(m_stopId, m_elementid);
			}

			if (m_isStopNodeHeadwall)
			{
				HeadwallReferencedCulvertID.SetValue(m_stopId, m_elementid);
			}
		}

		/// <summary>
		/// Undo clears only the references this action set, as recorded by the flags from the
		/// constructor; the stop headwall gets back the reference it held before.
		/// </summary>
		protected override void UndoActionBasic()
		{
			base.UndoActionBasic();
			if (m_isStartNodeDownstreamLink)
			{
				StartNodeDownstreamLinkID.SetValue(m_startId, null);
			}

			if (m_isStartNodeHeadwall)
			{
				HeadwallReferencedCulvertID.SetValue(m_startId, null);
			}

			if (m_isStopNodeDownstreamLink)
			{
				StopNodeDownstreamLinkID.SetValue(m_stopId, null);
			}

			if (m_isStopNodeHeadwall)
			{
				HeadwallReferencedCulvertID.SetValue(m_stopId, m_previousStopHeadwallValue);
			}
		}

		/// <summary>
		/// Replays only the node field writes from DoActionBasic, using the same flags and
		/// m_elementid; this method makes no geometry or topology writes.
		/// </summary>
		protected override void RedoActionBasic()
		{
			base.RedoActionBasic();

			if (m_isStartNodeDownstreamLink)
			{
				StartNodeDownstreamLinkID.SetValue(m_startId, m_elementid);
			}

			if (m_isStartNodeHeadwall)
			{
				HeadwallReferencedCulvertID.SetValue(m_startId, m_elementid);
			}

			if (m_isStopNodeDownstreamLink)
			{
				StopNodeDownstreamLinkID.SetValue(m_stopId, m_elementid);
			}

			if (m_isStopNodeHeadwall)
			{
				HeadwallReferencedCulvertID.SetValue(m_stopId, m_elementid);
			}
		}

		/// <summary>
		/// After a successful Do, sends one NotifyElementsModified per flagged node field, each
		/// naming one node id and one field id under that node manager's element type id.
		/// </summary>
		protected override void DoSucceeded()
		{
			base.DoSucceeded();

			if (m_isStartNodeDownstreamLink)
			{
				var startId = new HmIDCollection(1);
				startId.Add(m_startId);

				var ids = new HmIDCollection(1);
				ids.Add(StartNodeDownstreamLinkID.Id);
				base.DomainElementEventChannel.NotifyElementsModified(m_startNodeManager.DomainElementType().Id, startId, ids, Project);
			}

			if (m_isStartNodeHeadwall && DomainElementManager.DomainElementType().Id == 3)
			{
				var startId = new HmIDCollection(1);
				startId.Add(m_startId);

				var ids = new HmIDCollection(1);
				ids.Add(HeadwallReferencedCulvertID.Id);
				base.DomainElementEventChannel.NotifyElementsModified(m_startNodeManager.DomainElementType().Id, startId, ids, Project);
			}

			if (m_isStopNodeDownstreamLink)
			{
				var stopId = new HmIDCollection(1);
				stopId.Add(m_stopId);

				var ids = new HmIDCollection(1);
				ids.Add(StopNodeDownstreamLinkID.Id);
				base.DomainElementEventChannel.NotifyElementsModified(m_stopNodeManager.DomainElementType().Id, stopId, ids, Project);
			}

			if (m_isStopNodeHeadwall && DomainElementManager.DomainElementType().Id == 3)
			{
				var stopId = new HmIDCollection(1);
				stopId.Add(m_stopId);

				var ids = new HmIDCollection(1);
				ids.Add(HeadwallReferencedCulvertID.Id);
				base.DomainElementEventChannel.NotifyElementsModified(m_stopNodeManager.DomainElementType().Id, stopId, ids, Project);
			}
		}

		private IGeometryPolylineField GeometryField
		{
			get { return (IGeometryPolylineField)DomainElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry"); }
		}

		private IEditField TopologyStartNodeID
		{
			get { return (IEditField)DomainElementManager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology"); }
		}

		private IEditField TopologyStopNodeID
		{
			get { return (IEditField)DomainElementManager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology"); }
		}

		private IEditField StartNodeDownstreamLinkID
		{
			get { return (IEditField)m_startNodeManager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology"); }
		}

		private IEditField HeadwallReferencedCulvertID
		{
			get
			{
				// Every headwall read and write goes through this choice: when the start node's
				// type id is 800 the culvert field comes from the start node manager, otherwise
				// from the stop node manager.
				if (m_startNodeElementTypeId == 800)
				{
					return (IEditField)m_startNodeManager.DomainElementField("HMIDataSetTopology_ReferencedCulvert", "HMIDataSetTopology");
				}
				else
				{
					return (IEditField)m_stopNodeManager.DomainElementField("HMIDataSetTopology_ReferencedCulvert", "HMIDataSetTopology");
				}
			}
		}

		private IEditField StopNodeDownstreamLinkID
		{
			get { return (IEditField)m_stopNodeManager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology"); }
		}

		/// <summary>
		/// These protected accessors hand subclasses the constructor inputs as stored; the array is
		/// returned by reference, not copied.
		/// </summary>
		protected GeometryPoint[] Geometry
		{
			get { return m_geometry; }
		}

		protected int StartNodeID
		{
			get { return m_startId; }
		}

		protected int StopNodeID
		{
			get { return m_stopId; }
		}

		protected IDomainElementManager StartNodeManager
		{
			get { return m_startNodeManager; }
		}

		protected IDomainElementManager StopNodeManager
		{
			get { return m_stopNodeManager; }
		}
	}
}
