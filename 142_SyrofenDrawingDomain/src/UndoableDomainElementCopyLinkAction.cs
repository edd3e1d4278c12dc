/*
 * Adds a copy of a link as an undoable action, tied through originalElementID to the element it
 * was copied from. The constructor, DoActionBasic, UndoActionBasic and RedoActionBasic follow the
 * add link pattern: flags set once at construction decide which node fields the new link claims,
 * and only those fields are written or cleared. There is no stop headwall flag, and the culvert
 * field always comes from the start node manager. DoSucceeded also copies user defined length
 * settings from a map supplied by the caller, for each Physical alternative in which the original
 * element is local.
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
	public class UndoableDomainElementCopyLinkAction : UndoableDomainElementCopyAction
	{
		private GeometryPoint[] m_geometry;
		private int m_startId;
		private int m_stopId;
		private bool m_isStartNodeDownstreamLink;
		private bool m_isStartNodeHeadwall;
		private bool m_isStopNodeDownstreamLink;
		private IDomainElementManager m_startNodeManager;
		private IDomainElementManager m_stopNodeManager;
		/// <summary>
		/// Field objects cached by UpdateAlternativeFields; both are null until its first call.
		/// </summary>
		private IEditField m_isUserDefinedLengthField;
		private IEditField m_userDefinedLengthField;
		/// <summary>
		/// Maps alternative ids to user defined lengths; null skips the whole length step in
		/// DoSucceeded.
		/// </summary>
		private IHmIDToDoubleDictionary m_alternativeIdToUserDefinedLengthMap;
		private int m_linkTypeId;



		public UndoableDomainElementCopyLinkAction(int elementTypeID,
			IDomainElementManager manager, 
			DomainElementEventChannel channel, 
			IDomainProject project, 
			string label,
			GeometryPoint[] geometry, 
			int startId, 
			int stopId, 
			IDomainElementManager startNodeManager, 
			IDomainElementManager stopNodeManager, 
			int stopNodeAttachedLinkCount,			
			int originalElementID, 
			IHmIDToDoubleDictionary alternativeIdToUserDefinedLengthMap)
			: base(elementTypeID, manager, channel, project, label, originalElementID)
		{
			// The link's element type id is kept for the field and type lookups in DoSucceeded and
			// UpdateAlternativeFields.
			m_linkTypeId = elementTypeID;
			m_geometry = geometry;
			m_startId = startId;
			m_stopId = stopId;
			m_isStartNodeDownstreamLink = false;
			m_isStopNodeDownstreamLink = false;
			m_isStartNodeHeadwall = false;
			m_startNodeManager = startNodeManager;
			m_stopNodeManager = stopNodeManager;
			m_alternativeIdToUserDefinedLengthMap = alternativeIdToUserDefinedLengthMap;

			int startNodeElementTypeId = DomainElementManager.DomainDataSet.DomainElementTypeID(m_startId);
			IDomainElementType startNodeType = DomainElementManager.DomainDataSet.DomainDataSetType().DomainElementType(startNodeElementTypeId);

			DomainElementShapeType startShapeType = startNodeType.DomainElementShapeType();
			if (startShapeType == DomainElementShapeType.Polygon)
			{
				dynamic valueStartNode = StartNodeDownstreamLinkID.GetValue(m_startId);
				if (valueStartNode == null)
				{
					m_isStartNodeDownstreamLink = true;
				}
			}

			// As with the downstream link, the culvert reference is claimed only when it is empty,
			// and only for a type 800 start node on a type 3 link.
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
				// Here the stop node is claimed only when stopNodeAttachedLinkCount is above one;
				// a count of 1 leaves the flag false.
				if (valueStopNode == null && stopNodeAttachedLinkCount > 1)
				{
					m_isStopNodeDownstreamLink = true;
				}
			}
		} // constructor


		/// <summary>
		/// Gives callers the new link's id, the same m_elementid that keys every field write in
		/// this action.
		/// </summary>
		public int LinkElementID
		{
			get { return m_elementid; }
		}

		/// <summary>
		/// Writes in this order: geometry in feet, the link's two topology ids, then the flagged
		/// start downstream, start headwall and stop downstream fields.
		/// </summary>
		protected override void DoActionBasic()
		{
			base.DoActionBasic();
			IGeometryPolylineField field = GeometryField;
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
		}

		/// <summary>
		/// Writes null to each node field that the flags say this action set; the nodes' other
		/// fields are left as they were.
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
		}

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
		}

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

				var ids = new HmIDCollection();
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

			// The length step runs only if a map was given, the data set has a Physical
			// alternative type with a Physical_UserDefinedLength field type, and the link type
			// supports both; if any check fails, nothing is written or notified.
			if (m_alternativeIdToUserDefinedLengthMap != null)
			{
				IDomainDataSet domainDataSet = base.DomainElementManager.DomainDataSet;
				if (domainDataSet.DomainDataSetType().AlternativeTypeExists("Physical"))
				{
					IAlternativeType physicalAlternativeType = domainDataSet.DomainDataSetType().AlternativeType("Physical");
					if (physicalAlternativeType.FieldTypeExists("Physical_UserDefinedLength"))
					{
						IFieldType userDefinedLengthFieldType = physicalAlternativeType.FieldType("Physical_UserDefinedLength");
						IDomainElementType linkDomainElementType = domainDataSet.DomainDataSetType().DomainElementType(m_linkTypeId);
						if (linkDomainElementType.SupportsAlternativeType(physicalAlternativeType.Id, true)
							&& linkDomainElementType.SupportsFieldType(userDefinedLengthFieldType.Id, true))
						{
							// IsLocal is read from the original element, not from the copy, one
							// alternative at a time by switching this field's active alternative.
							IAlternativeField domainItemIsLocalField = (IAlternativeField)domainDataSet.FieldManager.DomainElementField("IsLocal", (int)FieldType.Collection, m_linkTypeId);

							HmIDCollection alternativeIdCollection = domainDataSet.AlternativeManager("Physical").ElementIDs();
							foreach (int alternativeId in alternativeIdCollection)
							{
								domainItemIsLocalField.ActiveAlternativeID = alternativeId;

								// Update only if this is a local element.
								dynamic isLocalValue = domainItemIsLocalField.GetValue(m_originalElementId);
								if (isLocalValue)
								{
									// Update the alternative fields
									UpdateAlternativeFields(alternativeId);
									
									// Get the user defined length value for this alternative.
									if (m_alternativeIdToUserDefinedLengthMap.Contains(alternativeId))
									{
										// With a map {4: 120.0} and Physical alternatives 4 and 6
										// both local on the original, alternative 4 gets the flag
										// true and length 120.0, and alternative 6 gets the flag
										// false with its length left unchanged.
										IsUserDefinedLengthField.SetValue(m_elementid, true);
										UserDefinedLengthField.SetValue(m_elementid, m_alternativeIdToUserDefinedLengthMap[alternativeId]);
									}
									else
									{
										IsUserDefinedLengthField.SetValue(m_elementid, false);
									}								
								}
							}

							// A single notice covers both length fields of the new link, for all
							// the alternatives written above.
							HmIDCollection elementIds = new HmIDCollection(1);
							elementIds.Add(m_elementid);

							HmIDCollection modifiedFieldIds = new HmIDCollection(2);
							modifiedFieldIds.Add(IsUserDefinedLengthField.Id);
							modifiedFieldIds.Add(UserDefinedLengthField.Id);

							base.DomainElementEventChannel.NotifyElementsModified(m_linkTypeId, elementIds, modifiedFieldIds, base.Project);
						}
					}
				}
			}
		}

		
		/// <summary>
		/// Points both cached length fields at alternativeId: the first call creates them for that
		/// alternative and later calls only switch ActiveAlternativeID, so it must run before the
		/// two field properties are used for an alternative.
		/// </summary>
		protected void UpdateAlternativeFields(int alternativeId)
		{
			if (m_isUserDefinedLengthField == null)
			{
				m_isUserDefinedLengthField = (IEditField)DomainElementManager.DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength", (int)FieldType.Collection, m_linkTypeId, alternativeId);
			}
			else
			{
				((IAlternativeField)m_isUserDefinedLengthField).ActiveAlternativeID = alternativeId;
			}

			if (m_userDefinedLengthField == null)
			{
				m_userDefinedLengthField = (IEditField)DomainElementManager.DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", (int)FieldType.Collection, m_linkTypeId, alternativeId);
			}
			else
			{
				((IAlternativeField)m_userDefinedLengthField).ActiveAlternativeID = alternativeId;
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

		private IEditField StopNodeDownstreamLinkID
		{
			get { return (IEditField)m_stopNodeManager.DomainElementField("HMITopologyDownstreamLinkID", "HMIDataSetTopology"); }
		}

		private IEditField HeadwallReferencedCulvertID
		{
			// Always taken from the start node manager, which suits this action because it handles
			// the headwall only on the start side.
			get { return (IEditField)m_startNodeManager.DomainElementField("HMIDataSetTopology_ReferencedCulvert", "HMIDataSetTopology"); }
		}

		/// <summary>
		/// Returns the cached field as it is, so it is null until UpdateAlternativeFields has run.
		/// </summary>
		private IEditField IsUserDefinedLengthField
		{
			get { return m_isUserDefinedLengthField; }
		}

		private IEditField UserDefinedLengthField
		{
			get { return m_userDefinedLengthField; }
		}

	}
}
