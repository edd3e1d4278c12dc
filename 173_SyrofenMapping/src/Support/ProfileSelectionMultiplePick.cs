/*
 * Lets a user build a profile, an ordered run of network ids, by picking elements one at a time
 * from either end, or trimming it back from either end. The selection list holds the nodes and
 * links in path order. The waypoint list holds the picked nodes in the same order and is drawn on
 * the map as after-draw points. Picking a node or polygon extends the profile from whichever end
 * gives the shorter shortest-path result, while picking a link only attaches it where it touches
 * an end node. Non-diversion links already in the profile are deactivated in the shortest-path
 * helper, so later queries route around the profile. They are reactivated when removed, cancelled
 * or when picking ends.
 */
using System;
using System.Collections;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;
using Syrofen.Support.Win32Api;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Keeps two ordered lists, the full selection and its waypoints, and clones both at
	/// construction so CancelSelection can put them back.
	/// </summary>
	public class ProfileSelectionMultiplePick : IMultiplePickWithValidElementTypes, IMultiplePick
	{
		#region Interface Impl
		
		public event MultiPickSelectionModeChangedEventHandler SelectionModeChanged;
		public event MultiPickSelectionEndedEventHandler SelectionEnded;
		public event InteractionModeChangedEventHandler InteractionModeChanged;

		/// <summary>
		/// Passes an empty polygon type list, so no polygon-shaped type becomes a node or polygon
		/// type.
		/// </summary>
		public ProfileSelectionMultiplePick(IDomainProject adomainproject,
			HmIDCollection acurrentSelection,
			HmIDCollection profileWaypoints,
			IFeatureManager afeaturemanager,
			IProfileShortestPathHelper profileShortestPathHelper)
			: this (adomainproject, acurrentSelection, profileWaypoints,
			afeaturemanager, profileShortestPathHelper, new HmIDCollection())
		{
		}

		/// <summary>
		/// The steps must run in this order. Type ids are cached first because
		/// InitializeShortestPathHelper calls IsLink. Waypoints are settled before their memento is
		/// cloned and before their geometry is read for the highlight.
		/// </summary>
		public ProfileSelectionMultiplePick(IDomainProject adomainproject,
							HmIDCollection acurrentSelection,
							HmIDCollection profileWaypoints,
							IFeatureManager afeaturemanager,
							IProfileShortestPathHelper profileShortestPathHelper,
							HmIDCollection polygonTypeIdsThatParticipateInNetwork)
		{
			m_domainproject = adomainproject;
			m_domaindataset = adomainproject.DomainDataSet;
			m_featureManager = afeaturemanager;
			m_currentSelectionInternal = acurrentSelection;
			// The clone is needed because appending at the end mutates the passed collection in
			// place, and CancelSelection must restore its original contents.
			m_selectionMemento = (HmIDCollection)acurrentSelection.Clone();

			CacheDomainElementTypeIds(polygonTypeIdsThatParticipateInNetwork);
			
			InitializeShortestPathHelper(profileShortestPathHelper);
			InitializeProfileWaypoints(profileWaypoints);

			// Taken after InitializeProfileWaypoints because that method replaces the waypoint
			// list with a filtered copy.
			m_waypointsMemento = (HmIDCollection)Waypoints.Clone();

			InitializeWaypointsGeometry();
			UpdateWaypointHighlight();
		}

		/// <summary>
		/// The event fires only on a real change, and ValidatePick reads this mode to decide
		/// whether a pick is an add or a remove.
		/// </summary>
		public MultiPickSelectionMode SelectionMode
		{
			get
			{
				return m_selectionMode;
			}
			set
			{
				if ( m_selectionMode != value )
				{
					m_selectionMode = value;

					OnSelectionModeChanged();
				}
			}
		}

		public InteractionMode InteractionMode
		{
			get
			{
				return m_interactionMode;
			}
			set
			{
				if ( m_interactionMode != value )
				{
					m_interactionMode = value;

					OnInteractionModeChanged();
				}
			}
		}

		public bool SupportsClearSelection
		{
			get
			{
				return false;
			}
		}

		public HmIDCollection CurrentSelection()
		{
			return CurrentSelectionInternal;
		}

		/// <summary>
		/// Returns only the ids actually appended or prepended, or an empty collection when the
		/// pick is rejected or no path is found. For a link, every node among the added ids becomes
		/// a waypoint. For example, adding link L from stop node A to new node B yields [L, B], so
		/// B is the new waypoint.
		/// </summary>
		public HmIDCollection AddElement(int id)
		{
			// First off, do some deghosting. If they are trying to select an element that is not highlighted, hit them over the head with a stick (do MessageBeep().)
			if ( !ValidatePick( id ) ) { return new HmIDCollection(); }

			HmIDCollection idsToAdd;
			HmIDCollection waypointIdsToAdd;

			// Now, create the paths that we want to add to our collection of already selected elements.
			if ( IsNode( id ) )
			{
				idsToAdd = AddNodeToProfile( id );
				waypointIdsToAdd = new HmIDCollection( 1 );
				waypointIdsToAdd.Add( id );
			}
			else if ( IsLink( id ) )
			{
				idsToAdd = AddLinkToProfile( id );
				// Capacity is only a hint, since a link path adds about one node per link.
				waypointIdsToAdd = new HmIDCollection( idsToAdd.Count / 2 );

				for(int i = 0; i < idsToAdd.Count; i++)
				{
					if(IsNode(idsToAdd[i]))
						waypointIdsToAdd.Add(idsToAdd[i]);
				}
			}
			else if ( IsPolygon( id ) )
			{
				
				idsToAdd = AddNodeToProfile( id );
				waypointIdsToAdd = new HmIDCollection( 1 );
				waypointIdsToAdd.Add( id );
			}
			else
			{
				return new HmIDCollection();
			}
			
			// Skips the waypoint and helper updates when nothing was added, for example a link
			// touching neither end.
			if ( idsToAdd.Count != 0 )
			{
				AddWaypoints( waypointIdsToAdd );
				UpdateShortestPathHelperPostAdd( idsToAdd );
			}

			return idsToAdd;
		}

		/// <summary>
		/// Only the first or last waypoint can be removed. A link is first mapped to the end
		/// waypoint beside it. Picks in the middle of the profile return an empty collection and
		/// change nothing.
		/// </summary>
		public HmIDCollection RemoveElement(int id)
		{
			if ( !ValidatePick( id ) ) { return new HmIDCollection(); }
			
			int waypointToRemoveToId=-1;
			HmIDCollection idsToRemove = null;

			if ( IsLink( id ) )
			{
				// The bool result is not used. When the link does not lie next to an end waypoint,
				// the out value stays -1, and the final else returns empty.
				IsLinkRemovable( id, out waypointToRemoveToId );
			}
			else
			{
				waypointToRemoveToId = id;
			}

			// With a single waypoint, First and Last are the same id, so this branch runs and
			// RemoveFirstWaypointSelection clears the whole profile.
			if ( waypointToRemoveToId == FirstWaypoint )
			{
				idsToRemove = RemoveFirstWaypointSelection();
			}
			else if ( waypointToRemoveToId == LastWaypoint )
			{
				idsToRemove = RemoveLastWaypointSelection();
			}
			else
			{
				return new HmIDCollection();
			}

			// Runs after the selection is trimmed, then reactivates the removed links so later
			// shortest-path queries may use them again.
			RemoveWaypoint( waypointToRemoveToId );
			UpdateShortestPathHelperPostRemove( idsToRemove );

			return idsToRemove;
		}

		public void ClearSelection()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void EndSelection()
		{
			MakeSelectionCompleted();
		}

		/// <summary>
		/// m_cancelled is set first so the SelectionEnded event reports a cancel. Links of the
		/// working selection are reactivated before the mementos replace it.
		/// </summary>
		public void CancelSelection()
		{
			m_cancelled = true;

			UpdateShortestPathHelperPostRemove( m_currentSelectionInternal );

			m_currentSelectionInternal = m_selectionMemento;
			this.Waypoints = m_waypointsMemento;

			MakeSelectionCompleted();
		}

		/// <summary>
		/// Built once on first read, in node, link, then polygon order, from the lists filled in
		/// the constructor.
		/// </summary>
		public int[] ValidElementTypes
		{
			get
			{
				if( m_ValidElementTypes == null )
				{
					System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();

					list.AddRange( NodeTypes.Cast<int>() );
					list.AddRange( LinkTypes.Cast<int>() );
					list.AddRange( PolygonTypes.Cast<int>() );
					
					m_ValidElementTypes = list.ToArray();
				}

				return m_ValidElementTypes;
			}
		}

		public bool Cancelled
		{
			get
			{
				return m_cancelled;
			}
		}

		public bool SelectionCompleted
		{
			get
			{
				return m_selectionCompleted;
			}
		}
		#endregion

		#region Waypoint Access

		public HmIDCollection CurrentWaypoints()
		{
			return Waypoints;
		}

		#endregion

		#region Protected Properties and Methods

		/// <summary>
		/// Gets the domain data set.
		/// </summary>
		/// <value>The domain data set.</value>
		protected IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domaindataset;
			}
		}

		protected HmIDCollection CurrentSelectionInternal
		{
			get
			{
				return m_currentSelectionInternal;
			}
			set
			{
				m_currentSelectionInternal = value;
			}
		}

		protected IList LinkTypes
		{
			get
			{
				return m_linkTypes;
			}
		}

		protected IList NodeTypes
		{
			get
			{
				return m_nodeTypes;
			}
		}

		protected IList PolygonTypes
		{
			get
			{
				return m_polygonTypes;
			}
			set
			{
				this.m_polygonTypes = value ?? new ArrayList();
			}
		}
		
		/// <summary>
		/// Returns 0 for an empty selection; otherwise the first id, which is where start-end
		/// extensions attach.
		/// </summary>
		protected int ProfileStartNodeId
		{
			get
			{
				HmIDCollection ids = CurrentSelection();

				if ( ids.Count == 0 )
				{
					return 0;
				}

				return ids[0];
			}
		}

		/// <summary>
		/// Scans backwards for the last id that is neither a link type nor one of the two excluded
		/// type ids, and returns 0 if none is found. For [A, L1, B] it returns B.
		/// </summary>
		protected int ProfileStopNodeId
		{
			get
			{
				HmIDCollection ids = CurrentSelection();

				if ( ids.Count == 0 ) { return 0; }

				for(int i =  ids.Count - 1; i > -1; i--)
				{
					int id = ids[i];
					int typeId = GetDomainElementTypeId( id );

					if ( !LinkTypes.Contains(typeId) )
					{
						if(typeId != 26 && typeId != 810) // Don't add these types since none of them are valid waypoints
							return id;
					}
				}

				return 0;
			}
		}

		/// <summary>
		/// Callers need at least one waypoint. RemoveElement gets this through ValidatePick's
		/// Waypoints.Count check in Remove mode.
		/// </summary>
		protected int LastWaypoint
		{
			get
			{
				return Waypoints[Waypoints.Count - 1];
			}
		}

		protected int FirstWaypoint
		{
			get
			{
				return Waypoints[0];
			}
		}

		private HmIDCollection Waypoints
		{
			get{return m_waypoints;}
			set{m_waypoints = value;}
		}
		
		#region Validation
		/// <summary>
		/// Any other mode, or a pick failing its mode's test, beeps through MessageBeep(-1) and
		/// returns false, so callers return an empty collection.
		/// </summary>
		protected virtual bool ValidatePick(int id)
		{
			// Elements that have already been selected cannot be added again.
			if ( SelectionMode == MultiPickSelectionMode.Add && !CurrentSelection().Contains( id ) )
			{
				return true;
			}

			// This case is for removing elements. They must be part of the current selection (not possible to remove elements that were not selected in the first place).
			if ( SelectionMode == MultiPickSelectionMode.Remove && Waypoints.Count > 0 && CurrentSelection().Contains( id ) )
			{
				return true;
			}

			User32Dll.MessageBeep(-1);
			return false;
		}
		#endregion

		#region Domain Element Type Helpers
		/// <summary>
		/// Every Is* helper goes through this lookup, so each check costs one dataset call.
		/// </summary>
		protected int GetDomainElementTypeId(int adomainElementId)
		{
			return DomainDataSet.DomainElementTypeID(adomainElementId);
		}

		protected bool IsNode(int adomainElementId)
		{
			return NodeTypes.Contains(GetDomainElementTypeId(adomainElementId));
		}

		protected bool IsLink(int adomainElementId)
		{
			return LinkTypes.Contains(GetDomainElementTypeId(adomainElementId));
		}

		/// <summary>
		/// Only links of type id 3 are checked, by reading the boolean Physical_IsDivertedLink
		/// field from the conduit element manager. Links of any other type return false. Diversion
		/// links are never deactivated or reactivated in the shortest-path helper.
		/// </summary>
		protected bool IsDiversionLink(int adomainElementId) {
			if(LinkTypes.Contains(GetDomainElementTypeId(adomainElementId))) {
				if(GetDomainElementTypeId(adomainElementId) == 3) {
					IField fld = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("Physical_IsDivertedLink", "Physical");
					bool blndivertedlink=((bool)fld.GetValue(adomainElementId));
					return blndivertedlink;
				} else
					return false;
				}
			return false;
		}

		protected bool IsPolygon( int adomainElementId )
		{
			return PolygonTypes.Contains( GetDomainElementTypeId( adomainElementId ) );
		}

		/// <summary>
		/// Any id that is not a link type counts. AddNodeToProfile uses this to skip a
		/// shortest-path query from a profile end that is a link.
		/// </summary>
		protected virtual bool IsValidNode(int id)
		{
			return !IsLink(id);
		}
		#endregion

		#region Domain Element TypeId caching
		/// <summary>
		/// Polyline types become link types, apart from two excluded ids. Point types become node
		/// types. Polygon types become node types only if listed in the participating list. Four
		/// ids are kept out of the node types. A null list leaves PolygonTypes as an empty
		/// ArrayList through its setter.
		/// </summary>
		protected virtual void CacheDomainElementTypeIds(HmIDCollection polygonTypeIdsThatParticipateInNetwork)
		{
			IDomainDataSetType aDomainDataSetType = DomainDataSet.DomainDataSetType();
			DomainElementTypeCollection DomainElementTypes = aDomainDataSetType.DomainElementTypes();
			foreach(IDomainElementType elem in DomainElementTypes)
			{
				switch( elem.DomainElementShapeType() )
				{
					case DomainElementShapeType.Polyline:
						if(elem.Id != 10 &&
							elem.Id != 24)
						{
							LinkTypes.Add(elem.Id);
						}
						break;
					case DomainElementShapeType.Point:
					case DomainElementShapeType.Polygon:
						// Polygon-shaped types that participate in the network are cached as node
						// types as well, apart from the excluded ids.
						if((elem.DomainElementShapeType() == DomainElementShapeType.Point ||
							(polygonTypeIdsThatParticipateInNetwork != null && polygonTypeIdsThatParticipateInNetwork.Contains(elem.Id))) &&
							elem.Id != 73 && 
							elem.Id != 810 &&
							elem.Id != 23 &&
							elem.Id != 70)
						{
							NodeTypes.Add(elem.Id);
						}

						break;
				}
			}

			PolygonTypes = polygonTypeIdsThatParticipateInNetwork;
		}
		#endregion

		/// <summary>
		/// Looks up the active scenario's alternative id for alternative type 3, then returns the
		/// HMIActiveTopologyIsActive field of the given type for that alternative.
		/// </summary>
		protected IField IsActiveField(int typeId)
		{
			int alternateInDomain = ((IScenario)DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID)).AlternativeID(3);
			return DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", 3, typeId, alternateInDomain);
		}
		#endregion
		#region Waypoints
		/// <summary>
		/// When no waypoints are passed, each node in the selection is inserted in selection order.
		/// For [A, L1, B, L2, C] the result is [A, B, C]. The loop then keeps only waypoints that
		/// still exist in the dataset and are in the selection, preserving their order.
		/// </summary>
		private void InitializeProfileWaypoints(HmIDCollection waypoints)
		{
			Waypoints = waypoints;
			HmIDCollection curSelection = this.CurrentSelection();

			if(Waypoints.Count == 0 && curSelection.Count != 0)
			{
				// Add all nodes in the current selection as waypoints (rules can change in the future)
				foreach(int id in curSelection)
				{
					if(IsNode(id))
					{
						int pos = GetWaypointLocation(id);

						if ( pos >= 0 )
						{
							Waypoints.Insert(pos, id);
						}
					}
				}
			}
			HmIDCollection newWaypoints = new HmIDCollection(Waypoints.Count);
			
			for ( int i = 0; i < Waypoints.Count; i++ )
			{
				if (DomainDataSet.Exists(Waypoints[i]) && CurrentSelection().Contains(Waypoints[i]) )
				{
					newWaypoints.Add(Waypoints[i]);
				}
			}

			Waypoints = newWaypoints;
		}
		
		#region Waypoint Collection / Geometry Collection Management
		/// <summary>
		/// Ids that are already waypoints get position -1 and are skipped. Each new waypoint gets
		/// its draw point before the highlight is redrawn.
		/// </summary>
		private void AddWaypoints(HmIDCollection ids)
		{
			foreach ( int id in ids )
			{
				int pos = GetWaypointLocation(id);

				if ( pos >= 0 )
				{
					Waypoints.Insert(pos, id);
					this.m_waypointIdToGeometryDictionary[id] = GetAfterDrawGeometryForElement(id);
				}
			}

			UpdateWaypointHighlight();
		}

		/// <summary>
		/// A polygon is drawn at the center of its first ring. Any other element's geometry field
		/// value is cast directly to a point.
		/// </summary>
		private GeometryPoint GetAfterDrawGeometryForElement(int id)
		{
			int elementTypeId = GetDomainElementTypeId(id);
			IField geometryField = DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, elementTypeId);
			
			if(IsPolygon(id))
			{
				GeometryPoint[][] rings = ((IGeometryPolygonField)geometryField).GetRings(id);
				return MathLibrary.CalculatePolygonCenterPoint(rings[0]);
			}
			else
			{
				return (GeometryPoint)geometryField.GetValue(id);
			}
		}
		
		/// <summary>
		/// Groups the waypoints by type so each type's geometry field is read with one GetValues
		/// call. The dictionary is then filled per id, using ring centers for polygons.
		/// </summary>
		private void InitializeWaypointsGeometry()
		{
			SelectionSetItemCollection waypointSelectionSet = this.CreateSelectionSetItemCollectionForIds(Waypoints);
			
			foreach(SelectionSetItem selectionSetItem in waypointSelectionSet)
			{
				var typeId = selectionSetItem.ElementTypeId;
				IField geometryField = DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, typeId);
				IDictionary geometryDict = geometryField.GetValues(selectionSetItem.Ids);

				foreach(DictionaryEntry geometryEntry in geometryDict)
				{
					int id = (int)geometryEntry.Key;

					object geometry;
					if(IsPolygon(id))
					{
						GeometryPoint[][] rings = ((IGeometryPolygonField)geometryField).GetRings(id);
						geometry = MathLibrary.CalculatePolygonCenterPoint(rings[0]);
					}
					else
					{
						geometry = geometryEntry.Value;
					}

					this.m_waypointIdToGeometryDictionary[geometryEntry.Key] = geometry;
				}
			}
		}
		
		/// <summary>
		/// Removes the waypoint's draw point along with the id, so the redraw no longer shows it.
		/// </summary>
		private void RemoveWaypoint(int id)
		{
			Waypoints.Remove(id);
			this.m_waypointIdToGeometryDictionary.Remove(id);

			UpdateWaypointHighlight();
		}
		#endregion

		#region AfterDrawing
		/// <summary>
		/// Draws every waypoint point in one color and size under after-draw key 1006. When no
		/// points remain, it removes that drawing instead of sending an empty one.
		/// </summary>
		private void UpdateWaypointHighlight()
		{		
			if(this.m_waypointIdToGeometryDictionary.Count == 0)
			{
				ClearWaypointHighlight();
				return;
			}

			// Setup the part that we are actually drawing
			AfterDrawDrawingData afterDrawData = new AfterDrawDrawingData();
			GeometryPoint[] geometry = new GeometryPoint[this.m_waypointIdToGeometryDictionary.Values.Count];
			m_waypointIdToGeometryDictionary.Values.CopyTo(geometry, 0);
			DrawingColor[] colors = new DrawingColor[geometry.Length];
			for(int i =0; i < colors.Length; i++)
			{
				colors[i] = m_defaultAfterDrawColor;
			}
			afterDrawData.SetPointData(geometry, colors, AfterDrawSize);

			m_featureManager.UpdateAfterDraw(m_domainproject, 1006, afterDrawData);
		}

		private void ClearWaypointHighlight()
		{
			m_featureManager.RemoveAfterDraw(m_domainproject, 1006);
		}
		#endregion

		/// <summary>
		/// Returns the insertion index that keeps waypoints in the same order as their positions in
		/// the selection. It returns 0 for an empty list and -1 for an existing waypoint. The
		/// selection must already contain the pick. Example: selection [A, L1, B, L2, C, L3, D]
		/// with waypoints [A, D] gives locations [0, 6], and picking C at 4 returns 1.
		/// </summary>
		private int GetWaypointLocation(int selectedId)
		{
			if ( Waypoints.Count == 0 ) { return 0; }
			if ( Waypoints.Contains( selectedId ) ) { return -1; }

			int retValue = -1;

			int[] waypointLocations = new int[ Waypoints.Count ];
			for ( int i = 0; i < waypointLocations.Length; i++ )
			{
				waypointLocations[i] = CurrentSelection().IndexOf( Waypoints[i] );
			}

			int pickLocation = CurrentSelection().IndexOf(selectedId);

			if ( pickLocation < waypointLocations[0] ) { return 0; }
			if ( pickLocation > waypointLocations[ waypointLocations.Length - 1 ] ) { return waypointLocations.Length; }

			for ( int i = 0; i < waypointLocations.Length - 1; i++ )
			{
				if ( pickLocation > waypointLocations[i] && pickLocation < waypointLocations[i+1] )
				{
					retValue = i + 1;
					break;
				}
			}

			return retValue;
		}
        #endregion

        #region Node/Link Construction
        /// <summary>
        /// The first pick becomes a one-element profile. Otherwise it queries a path from the stop
        /// end to the pick and from the pick to the start end. Each path loses the end node the
        /// profile already holds. Example: profile [A, L1, B] with pick C gives stop path [L2, C]
        /// and start path [C, L3, D, L4]. The shorter stop path is appended.
        /// </summary>
        protected HmIDCollection AddNodeToProfile(int id)
        {
            // The first pick starts the profile.
            if (CurrentSelection().Count == 0)
            {
                HmIDCollection firstIds = new HmIDCollection(new int[] { id });
                ResetInternalSelection(firstIds);
                return firstIds;
			}
			
			HmIDCollection idsToStop = IsValidNode(ProfileStopNodeId) 
					? m_shortestPathHelper.RunShortestPathQuery(new int[] { ProfileStopNodeId, id }) 
					: new HmIDCollection();

			HmIDCollection idsToStart = IsValidNode(ProfileStartNodeId)
					? m_shortestPathHelper.RunShortestPathQuery(new int[] { id, ProfileStartNodeId })
					: new HmIDCollection();

			if ( idsToStart.Count != 0 )
			{
				idsToStart.RemoveAt( idsToStart.Count - 1 );
			}

			if ( idsToStop.Count != 0 )
			{
				idsToStop.RemoveAt( 0 );
			}

			return ExtendProfileWithValidShorterPath( idsToStart, idsToStop );
		}

		/// <summary>
		/// Reads the link's start and stop node ids from its topology fields. The first pick
		/// selects [start, link, stop]. After that, the link must share a node with either profile
		/// end, and its other node becomes the new end. If it touches neither end, nothing is
		/// added.
		/// </summary>
		private HmIDCollection AddLinkToProfile(int id)
		{
			int elementTypeId = GetDomainElementTypeId(id);
			
			// Get the start-node id of the link
			IField startNodeIDField = DomainDataSet.FieldManager.DomainElementField( "HMITopologyStartNodeID", 2, elementTypeId );
			int linkStartId = (int)startNodeIDField.GetValue( id );

			// Get the stop-node id of the link
			IField stopNodeIDField = DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", 2, elementTypeId );
			int linkStopId = (int)stopNodeIDField.GetValue( id );

			// Form the path that will be selected, depending on the current ordering of the profile.
			int profileEndNodeId;
			int profileStartNodeId;			
			HmIDCollection idsToAdd;

			if ( CurrentSelection().Count == 0 )
			{
				HmIDCollection firstIds = new HmIDCollection( new int[]{ linkStartId, id, linkStopId } );
				ResetInternalSelection( firstIds );
				return firstIds;
			}
			if ( linkStartId == ProfileStartNodeId || linkStartId == ProfileStopNodeId )
			{
				profileEndNodeId = linkStartId;
				profileStartNodeId = linkStopId;
			}
			else if ( linkStopId == ProfileStartNodeId || linkStopId == ProfileStopNodeId )
			{
				profileEndNodeId = linkStopId;
				profileStartNodeId = linkStartId;
			}
			else
			{
				return new HmIDCollection();
			}
			
			idsToAdd = new HmIDCollection( new int[]{ profileStartNodeId, id } );

			// When the link touches the profile start, [far node, link] is prepended. Otherwise
			// the pair is reversed to [link, far node] and appended after the stop node.
			if ( ProfileStartNodeId == profileEndNodeId )
			{
				AddAtStartInternalSelection( idsToAdd );
			}
			else
			{
                idsToAdd.ReverseInPlace();
				AddAtEndInternalSelection( idsToAdd );
			}

			return idsToAdd;
		}
		#endregion

		#region Node/Link Destruction
		/// <summary>
		/// Keeps everything up to the last occurrence of the second-to-last waypoint and returns
		/// the rest. It throws if that waypoint is not in the selection. Example: [A, L1, B, L2, C]
		/// with waypoints [A, B, C] keeps [A, L1, B] and returns [L2, C]. Removed ids that also
		/// remain in the kept part are dropped from the result, so they are not reactivated.
		/// </summary>
		private HmIDCollection RemoveLastWaypointSelection()
		{
			// Find the index of the node two waypoints before this one (the node on the other side of the last link before this one)
			int indexTwoWaypointsBefore = int.MinValue;
			for ( int i = CurrentSelection().Count - 1; i >= 0; i-- )
			{
				if ( CurrentSelection()[i] == Waypoints[Waypoints.Count - 2] )
				{
					indexTwoWaypointsBefore = i;
					break;
				}
			}
			if ( indexTwoWaypointsBefore == int.MinValue ) { throw new IndexOutOfRangeException(); }

			int[] idsToRemove = new int[CurrentSelection().Count - indexTwoWaypointsBefore - 1];
			int[] idsToStay = new int[indexTwoWaypointsBefore + 1];

			// Go through the last found node, remove all elements found after the index of this node.
			CurrentSelection().CopyTo(idsToRemove, 0, indexTwoWaypointsBefore + 1, idsToRemove.Length);
			CurrentSelection().CopyTo(idsToStay, 0, 0, idsToStay.Length);

			HmIDCollection retValue = new HmIDCollection( idsToRemove );
			HmIDCollection newCurrentSelection = new HmIDCollection( idsToStay );

			// The below functionality uses nested "Predicate's" because it enables use of the Array.FindAll() feature.
			// While predicates are cool, they should be used sparingly in the interest of performance.
			m_searcharray = (int[])idsToStay.Clone();
			int[] nextToWaypoints = Array.FindAll<int>( idsToRemove, ExistsInSearchArray );

			for ( int i = 0; i < nextToWaypoints.Length; i++ )
			{
				retValue.Remove( nextToWaypoints[i] );
			}

			ResetInternalSelection( newCurrentSelection );
			return retValue;
		}
		
		/// <summary>
		/// With one waypoint, the selection is cleared and the previous selection object is
		/// returned. Otherwise everything before the second waypoint is removed. Example: [A, L1,
		/// B, L2, C] with waypoints [A, B, C] returns [A, L1] and keeps [B, L2, C].
		/// </summary>
		private HmIDCollection RemoveFirstWaypointSelection()
		{
			if ( Waypoints.Count == 1 )
			{
				HmIDCollection removedIds = CurrentSelection();
				ResetInternalSelection( new HmIDCollection() );

				return removedIds;
			}

			int indexOfSecondWaypointId = CurrentSelection().IndexOf( Waypoints[1] );
			int[] idsToRemove = new int[ indexOfSecondWaypointId ];
			int[] idsToStay = new int[CurrentSelection().Count - indexOfSecondWaypointId];

			CurrentSelection().CopyTo(idsToRemove, 0, 0, idsToRemove.Length);
			CurrentSelection().CopyTo(idsToStay, 0, indexOfSecondWaypointId, idsToStay.Length);

			HmIDCollection retValue = new HmIDCollection( idsToRemove );
			HmIDCollection newCurrentSelection = new HmIDCollection( idsToStay );

			
			// The below functionality uses nested "Predicate's" because it enables use of the Array.FindAll() feature.
			// While predicates are cool, they should be used sparingly in the interest of performance.
			m_searcharray = (int[])idsToStay.Clone();
			int[] trimmedIds = Array.FindAll<int>( idsToRemove, ExistsInSearchArray );

			for ( int i = 0; i < trimmedIds.Length; i++ )
			{
				retValue.Remove( trimmedIds[i] );
			}
			
			ResetInternalSelection( newCurrentSelection );
			return retValue;
		}

		/// <summary>
		/// Checks the link's neighbours in the selection. If the previous id is the first waypoint
		/// and the next is a waypoint, the first waypoint is reported. If the next is the last
		/// waypoint and the previous is a waypoint, the last one is reported. Otherwise the out
		/// value is -1.
		/// </summary>
		private bool IsLinkRemovable( int alinkId, out int endWaypointId )
		{
			endWaypointId = -1;
			int alinkPosition = this.CurrentSelection().IndexOf(alinkId);
			int preId = this.CurrentSelection()[alinkPosition - 1];
			int nexId = this.CurrentSelection()[alinkPosition + 1];
			if (preId == FirstWaypoint)
			{
				if (Waypoints.Contains(nexId))
				{
					endWaypointId = FirstWaypoint;
					return true;
				}
			}
			else if (nexId == LastWaypoint && Waypoints.Contains(preId))
			{
				endWaypointId = LastWaypoint;
				return true;
			}

			return false;
		}
		#endregion

		#region Common Helpers
		/// <summary>
		/// Returns the extension that was applied. An empty side yields to the other side. When
		/// both exist, the strictly shorter one wins, and ties go to the stop end.
		/// </summary>
		private HmIDCollection ExtendProfileWithValidShorterPath(HmIDCollection extensionIdsOnStartEnd, HmIDCollection extensionIdsOnStopEnd)
		{			
			if ( extensionIdsOnStartEnd.Count == 0 && extensionIdsOnStopEnd.Count == 0 ) { return new HmIDCollection(); }
			if ( extensionIdsOnStartEnd.Count == 0 ) 
			{
				AddAtEndInternalSelection( extensionIdsOnStopEnd );
				return extensionIdsOnStopEnd;  
			}
			if ( extensionIdsOnStopEnd.Count == 0 ) 
			{
				AddAtStartInternalSelection( extensionIdsOnStartEnd );
				return extensionIdsOnStartEnd;
			}

			// both non-zero at this point
			if ( extensionIdsOnStartEnd.Count < extensionIdsOnStopEnd.Count )
			{
				AddAtStartInternalSelection( extensionIdsOnStartEnd );
				return extensionIdsOnStartEnd; 
			}

			AddAtEndInternalSelection( extensionIdsOnStopEnd );
			return extensionIdsOnStopEnd; 
		}
		
		/// <summary>
		/// Deactivates non-diversion links already in the selection so new paths cannot reuse them,
		/// then excludes inactive topology.
		/// </summary>
		private void InitializeShortestPathHelper(IProfileShortestPathHelper profileShortestPathHelper)
		{
			m_shortestPathHelper = profileShortestPathHelper;
			HmIDCollection networkLinksToDeactivate = new HmIDCollection(CurrentSelectionInternal.Count / 2);

			foreach ( int id in CurrentSelectionInternal )
			{
				if ( IsLink( id ) && !IsDiversionLink(id) )
				{
					networkLinksToDeactivate.Add( id );
				}
			}
			
			m_shortestPathHelper.DeactivateNetworkLinks( networkLinksToDeactivate );
			HideInactiveElements();
		}

		private void UpdateShortestPathHelperPostAdd(HmIDCollection idsAdded)
		{
			HmIDCollection networkLinksToDeactivate = new HmIDCollection(idsAdded.Count / 2);
			foreach ( int id in idsAdded )
			{
				if ( IsLink( id ) && !IsDiversionLink(id) )
				{
					networkLinksToDeactivate.Add( id );
				}
			}
			
			m_shortestPathHelper.DeactivateNetworkLinks( networkLinksToDeactivate );
		}

		/// <summary>
		/// Links recorded as inactive by HideInactiveElements stay deactivated. This relies on
		/// m_inactiveLinks having been filled during construction.
		/// </summary>
		private void UpdateShortestPathHelperPostRemove(HmIDCollection idsToRemove)
		{
			HmIDCollection networkLinksToActivate = new HmIDCollection(idsToRemove.Count / 2);
			foreach ( int id in idsToRemove )
			{
				if ( IsLink( id ) && !IsDiversionLink(id) && !this.m_inactiveLinks.Contains(id) )
				{
					networkLinksToActivate.Add( id );
				}
			}
			
			m_shortestPathHelper.ActivateNetworkLinks( networkLinksToActivate );
		}
		#endregion

		#region Internal Selection
		/// <summary>
		/// Copies into a new collection, so the collection passed in, which is also returned to the
		/// caller, is not changed by later appends.
		/// </summary>
		private void ResetInternalSelection(HmIDCollection ids)
		{
			m_currentSelectionInternal = new HmIDCollection(ids.Count);
			m_currentSelectionInternal.AddRange( ids );
		}

		/// <summary>
		/// Builds a new collection with the new ids followed by the existing ones.
		/// </summary>
		private void AddAtStartInternalSelection( HmIDCollection ids )
		{
			// Prepend the ids to the internal selection
			HmIDCollection newIds = new HmIDCollection(ids.Count + m_currentSelectionInternal.Count - 1);
			newIds.AddRange(ids);
			newIds.AddRange(m_currentSelectionInternal);
			m_currentSelectionInternal = newIds;
		}

		/// <summary>
		/// Appends in place, so the collection it mutates may be the one handed to the constructor.
		/// </summary>
		private void AddAtEndInternalSelection( HmIDCollection ids )
		{
			m_currentSelectionInternal.AddRange( ids );
		}
		#endregion

		/// <summary>
		/// Highlight removal and link reactivation run on every call, but SelectionEnded is raised
		/// only once.
		/// </summary>
		private void MakeSelectionCompleted()
		{
			// Cleanup. Reactivate all of the stuff, because we don't care about it anymore.
			ClearWaypointHighlight();
			UpdateShortestPathHelperPostRemove( CurrentSelectionInternal );

			if ( m_selectionCompleted ) { return; }

			m_selectionCompleted = true;
			OnSelectionEnded();
		}

		private void OnSelectionEnded()
		{
			if ( SelectionEnded != null )
			{
				SelectionEnded( this, new MultiPickSelectionEndedEventArgs( CurrentSelection(), Cancelled ) );
			}
		}

		private void OnSelectionModeChanged()
		{
			if ( SelectionModeChanged != null )
			{
				this.SelectionModeChanged( this, new MultiPickSelectionModeChangedEventArgs( SelectionMode ) );
			}
		}

		private void OnInteractionModeChanged()
		{
			if ( InteractionModeChanged != null )
			{
				this.InteractionModeChanged( this, new InteractionModeChangedEventArgs( this.InteractionMode ) );
			}
		}
		
		/// <summary>
		/// Reads the static m_searcharray set by the removal methods.
		/// </summary>
		private static bool ExistsInSearchArray(int n)
		{
			if ( Array.IndexOf<int>( m_searcharray, n ) >= 0 ) { return true; }
			return false;
		}
		
		/// <summary>
		/// Groups ids by type id. Each new group after the first is inserted at the front, so types
		/// first seen as T1, T2, T3 end up as [T3, T2, T1]. A null list yields an empty collection.
		/// </summary>
		private SelectionSetItemCollection CreateSelectionSetItemCollectionForIds(HmIDCollection ids)
		{
			SelectionSetItemCollection collection = new SelectionSetItemCollection();
			
			if ( ids != null )
			{
				Hashtable hash = new Hashtable();
				foreach ( int id in ids )
				{
					int typeId = GetDomainElementTypeId( id );
					if ( !hash.ContainsKey( typeId ) )
					{
						SelectionSetItem item = new SelectionSetItem( typeId, new HmIDCollection() );
						hash[typeId] = item;
						if ( collection.Count > 0 )
						{
							collection.Insert( 0, item );
						}
						else
						{
							collection.Add( item );
						}
					}
					SelectionSetItem existingItem = (SelectionSetItem)hash[typeId];
					existingItem.Ids.Add( id );
				}
			}
			
			return collection;
		}

		/// <summary>
		/// Every element of type id 70 is treated as an inactive node without reading its active
		/// field. For the other types, elements whose active field is false are sorted into
		/// inactive links or nodes. Both sets are then deactivated in the helper.
		/// </summary>
		private void HideInactiveElements()
		{
			m_inactiveLinks = new HmIDCollection();
			HmIDCollection inactiveNodes = new HmIDCollection();

			DomainElementTypeCollection topologyElementTypes = DomainDataSet.DomainDataSetType().DomainElementTypes(false);
			foreach(IDomainElementType aelementtype in topologyElementTypes)
			{
				HmIDCollection elementids = DomainDataSet.DomainElementManager(aelementtype.Id).ElementIDs();
				if(aelementtype.Id == 70)
				{
					inactiveNodes.AddRange(elementids);
					continue;
				}
				IField activeField = IsActiveField(aelementtype.Id);

				IDictionary idsStatus = activeField.GetValues(elementids);

				foreach(DictionaryEntry kvitem in idsStatus)
				{
					if(!(bool)kvitem.Value)
					{
						int elid = (int)kvitem.Key;
						if(IsLink(elid))
						{
							m_inactiveLinks.Add(elid);
						}
						else if(IsNode(elid))
						{
							inactiveNodes.Add(elid);
						}
					}
				}
			}

			m_shortestPathHelper.DeactivateNetworkLinks(m_inactiveLinks);	// Can't trust active topology to be reliable, deactivate it all the time
			m_shortestPathHelper.DeactivateNetworkNodes(inactiveNodes);	
		}

		#region Private Memebers
		
		private MultiPickSelectionMode m_selectionMode;
		private InteractionMode m_interactionMode; 
		private IDomainDataSet m_domaindataset;
		private HmIDCollection m_currentSelectionInternal;
		private IList m_linkTypes = new ArrayList();
		private IList m_nodeTypes = new ArrayList();
		private IList m_polygonTypes;

		private bool m_selectionCompleted;
		private bool m_cancelled;
		/// <summary>
		/// Static, so it is shared by all instances and only holds the kept ids of the most recent
		/// removal.
		/// </summary>
		static private int[] m_searcharray;

		private HmIDCollection m_waypoints;
		private HmIDCollection m_waypointsMemento;
		private HmIDCollection m_selectionMemento;
		private HmIDCollection m_inactiveLinks;
		/// <summary>
		/// Maps a waypoint id to its draw point. Its count decides whether UpdateWaypointHighlight
		/// draws or clears the highlight.
		/// </summary>
		private IDictionary m_waypointIdToGeometryDictionary = new Hashtable();
		private DrawingColor m_defaultAfterDrawColor = new DrawingColor(128, 0, 255, 222);
		private const float AfterDrawSize = 12f;

		private int[] m_ValidElementTypes;
		protected IProfileShortestPathHelper m_shortestPathHelper;
		protected IDomainProject m_domainproject;
		protected IFeatureManager m_featureManager;
		#endregion
	}
}
