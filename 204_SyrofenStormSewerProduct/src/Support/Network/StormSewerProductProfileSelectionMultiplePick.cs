/*
 * Keeps an ordered profile selection of node, link and pond ids and grows or trims it only at its
 * two ends. AddElement sends a picked id to node, link or pond handling. A link is attached where
 * one of its end nodes equals the profile's start or stop node. A pond is attached where an end
 * link touches an outlet structure, outfall or pump that refers to that pond. RemoveElement trims
 * only elements sitting at either end and returns the ids it dropped. Link endpoints come from the
 * topology alternative's fields, node incidence from m_nodeLinks, and the ordered selection lives
 * in m_currentSelectionInternal.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using System.Collections;
using HmIDCollection = Syrofen.Support.Support.HmIDCollection;

namespace Syrofen.StormSewerProduct.Support.Network
{
	/// <summary>
	/// Picks profile elements for the storm sewer product on top of the base multiple-pick
	/// behaviour, which supplies the profile start and stop node ids, ValidatePick and the element
	/// kind checks.
	/// </summary>
	public class StormSewerProductProfileSelectionMultiplePick : ProfileSelectionMultiplePick
	{
		/// <summary>
		/// Cached id of the topology alternative type, filled on first use by
		/// TopologicalAlternativeTypeId; 0 means not yet looked up.
		/// </summary>
		private int m_topologicalAlternativeTypeId;

		/// <summary>
		/// Sentinel that the lookup helpers below return when they find no matching node, pond or
		/// position.
		/// </summary>
		protected const int BAD_VALUE = -23443;
		/// <summary>
		/// Maps a node id to the HmIDCollection of link ids incident to it; GetIncidentLinkIds
		/// reads it and yields an empty collection for nodes that are absent.
		/// </summary>
		protected IDictionary m_nodeLinks = new Hashtable(  );
		protected bool m_addingToPond;
		/// <summary>
		/// Records at which profile end a pond connection was found; the pond connection checks in
		/// CanLinkBeSelected set it together with m_addingToPond.
		/// </summary>
		protected AddingToPondType m_AddingToPondType;
		private IList m_linkTypes = new ArrayList();
		private IList m_nodeTypes = new ArrayList();
		protected enum AddingToPondType
		{
			NotAdding,
			ProfileStart,
			ProfileEnd
		}
		private Syrofen.Domain.ModelingObjects.Dynamic.PondOutletStructureElementManager m_PondOutletStructureElementManager;
		private Syrofen.Domain.ModelingObjects.Dynamic.OutfallElementManager m_OutfallElementManager;
		private Syrofen.Domain.ModelingObjects.Dynamic.StandardPumpElementManager m_StandardPumpElementManager;
		private IDictionary m_waypointIdToGeometryDictionary = new Hashtable();
		private const float m_defaultAfterDrawSize = 12f;
		private DrawingColor m_defaultAfterDrawColor = new DrawingColor(128, 0, 255, 222);

		private HmIDCollection m_currentSelectionInternal;

		public StormSewerProductProfileSelectionMultiplePick(IDomainProject adomainProject, HmIDCollection acurrentSelection, HmIDCollection profileWaypoints, IFeatureManager afeaturemanager, IProfileShortestPathHelper profileShortestPathHelper)
			: base(adomainProject, acurrentSelection, profileWaypoints, afeaturemanager, profileShortestPathHelper)
		{
			throw new InvalidOperationException("needs to be reviewed related to the 04/2009 profile (waypoint) selection enhancements");
		}

		/// <summary>
		/// Returns the ids this pick added, or an empty collection when the pick is invalid or the
		/// id is not a node, link or pond. A pond is added to the selection inside
		/// AddPondToProfile, yet this method still returns the empty collection for it, because
		/// elements is never reassigned in that branch.
		/// </summary>
		public HmIDCollection AddElement(int id)
		{
			if(!ValidatePick(id))
			{
				return new HmIDCollection();
			}

			HmIDCollection elements = new HmIDCollection();

			if(IsNode(id))
			{
				elements = AddNodeToProfile(id);
			}
			else	if(IsLink(id))
			{
				elements = AddLinkToProfile(id);
			}
			else if(IsPond(id))
			{
				AddPondToProfile(id);
			}
			else
			{
				return new HmIDCollection();
			}

			return elements;
		}

		/// <summary>
		/// Only an element at either end of the profile can be removed; for any other id, or an
		/// unselected one, the result is empty and the selection is unchanged.
		/// </summary>
		public HmIDCollection RemoveElement(int id)
		{
			HmIDCollection element = new HmIDCollection();
			if(!IsSelected(id))
			{
				return element;
			}

			// For an end node, the link to drop is chosen among its incident links that are
			// selected and themselves at a profile end.
			if(IsNode(id) && IsEndOfProfile(id) && !IsPond(id))
			{
				int numberOfLinksToBeDeleted = 0;
				HmIDCollection linksToBeDeleted = new HmIDCollection();
				HmIDCollection links = GetIncidentLinkIds(id);
				foreach (int link in links)
				{
					if (CanLinkBeRemoved(link))
					{
						numberOfLinksToBeDeleted++;
						linksToBeDeleted.Add(link);
					}
				}
				// If no incident link can be removed, the node itself is removed and returned alone.
				if (numberOfLinksToBeDeleted == 0)
				{
					element.Add(id);
					RemoveLinkFromProfileWalk(id);
					return element;
				}
				int linkToBeDeleted = 0;
				// With one candidate link that link is dropped; with two, the first is taken
				// unless it is the first element of the selection, in which case the second is
				// used.
				if (numberOfLinksToBeDeleted == 1)
				{
					linkToBeDeleted = linksToBeDeleted[0];
				}
				else if (numberOfLinksToBeDeleted == 2)
				{
					linkToBeDeleted = linksToBeDeleted[0];
					if (linkToBeDeleted == CurrentSelectionInternal[0])
					{
						linkToBeDeleted = linksToBeDeleted[1];
					}
				}
				element.Add(linkToBeDeleted);
				// Each end node of the dropped link is reported too when CanNodeBeRemoved allows
				// it, so the result lists the link first and then up to two nodes.
				if(CanNodeBeRemoved(id))
				{
					element.Add(id);
				}
				int oppositeNodeId = GetOppositeNodeId(id, linkToBeDeleted);
				if(CanNodeBeRemoved(oppositeNodeId))
				{
					element.Add(oppositeNodeId);
				}
			}
			else if(IsLink(id) && IsLinkEndOfProfile(id))
			{
				element.Add(id);
				int startNodeId = GetStartNodeId(id);
				int stopNodeId = GetStopNodeId(id);
				if(CanNodeBeRemoved(startNodeId))
				{
					element.Add(startNodeId);
				}
				if(CanNodeBeRemoved(stopNodeId))
				{
					element.Add(stopNodeId);
				}
			}
			else if(IsPond(id) && IsPondEndOfProfile(id))
			{
				element.Add(id);
			}

			// Only the first reported id is taken out of the internal selection here; the node ids
			// listed after it are reported but not removed by this method.
			if(element.Count > 0)
			{
				RemoveLinkFromProfileWalk(element[0]);
			}

			return element;
		}

		/// <summary>
		/// Removes the id from the internal selection whatever its kind; RemoveElement also calls
		/// it with node and pond ids.
		/// </summary>
		protected void RemoveLinkFromProfileWalk(int alinkId)
		{
			CurrentSelectionInternal.Remove(alinkId);
		}

		/// <summary>
		/// Returns the link end that is not anodeId; if anodeId is neither end, the start node is
		/// returned.
		/// </summary>
		protected int GetOppositeNodeId(int anodeId, int alinkId)
		{
			int startNodeId = GetStartNodeId(alinkId);
			if (anodeId  == startNodeId)
			{
				return GetStopNodeId(alinkId);
			}
			return startNodeId;
		}

		/// <summary>
		/// Counts how often the id appears in the internal selection and returns true for zero or
		/// one occurrence. For example, in [N1, L1, N2] the id N2 occurs once and gives true, and
		/// an id not present at all also gives true.
		/// </summary>
		protected bool IsOnlySelectedOnce(int anodeId)
		{
			HmIDCollection currentSelection = CurrentSelectionInternal;
			int customNodeOccurence = 0;
			for(int selectedIndex = 0; selectedIndex < currentSelection.Count; selectedIndex++)
			{
				if(currentSelection[selectedIndex] == anodeId)
				{
					customNodeOccurence++;
				}
			}

			if(customNodeOccurence <= 1)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// A node may go only if it appears at most once in the selection and it either sits at a
		/// profile end or sits directly beside the pond it connects to.
		/// </summary>
		protected bool CanNodeBeRemoved(int anodeId)
		{
			if(IsOnlySelectedOnce(anodeId ))
			{
				if(IsNodeEndOfProfile(anodeId))
				{
					return true;
				}
				else if (IsConnectedToNextPond(anodeId))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// An empty selection is started with the node alone. Otherwise the node is reached through
		/// the first of its incident links, in NodeLinks order, that CanLinkBeSelected accepts, and
		/// that link is added through AddLinkToProfile.
		/// </summary>
		protected HmIDCollection AddNodeToProfile(int id)
		{
			if(CurrentSelection().Count == 0)
			{
				AddAtEndInternalSelection(new HmIDCollection(new int[]{id}));
				return new HmIDCollection(new int[]{id});
			}

			HmIDCollection links = GetIncidentLinkIds(id);

			foreach (int subElementID in links)
			{
				if(CanLinkBeSelected(subElementID))
				{
					return AddLinkToProfile(subElementID);
				}
			}

			return new HmIDCollection();
		}

		/// <summary>
		/// Reads the link's start and stop node ids from the topology alternative fields for its
		/// element type.
		/// </summary>
		protected HmIDCollection AddLinkToProfile(int id)
		{
			int elementType = GetDomainElementTypeId(id);
			IField emf;
			emf = DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID",TopologicalAlternativeTypeId,elementType);
			int startNodeId =(int)emf.GetValue(id);
			emf = DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID",TopologicalAlternativeTypeId,elementType);
			int stopNodeId = (int) emf.GetValue(id);

			// The first link of an empty profile replaces the selection with [start, link, stop].
			if(CurrentSelection().Count == 0)
			{
				HmIDCollection ids = new HmIDCollection(new int[]	{startNodeId, id, stopNodeId});
				ResetInternalSelection(ids);
				return ids;
			}

			int beginningId;
			int otherId;
			// The link must share an end with the profile's start or stop node. The start node is
			// checked first, and the shared end becomes beginningId. A link touching neither end
			// is not added and an empty collection is returned.
			if(startNodeId == ProfileStartNodeId || startNodeId == ProfileStopNodeId)
			{
				beginningId = startNodeId;
				otherId = stopNodeId;
			}
			else if(stopNodeId == ProfileStartNodeId || stopNodeId == ProfileStopNodeId)
			{
				beginningId = stopNodeId;
				otherId = startNodeId;
			}
			else
			{
				return new HmIDCollection();
			}

			// With profile start node N1 and link L0 from N0 to N1, the list [N0, L0] is
			// prepended, giving [N0, L0, N1, ...]. At the stop end the list is reversed to [L,
			// other] and appended, so the chain order along the profile is kept.
			HmIDCollection finalList = new HmIDCollection(new int[]	{otherId, id});
			if(ProfileStartNodeId == beginningId)
			{
				AddAtStartInternalSelection(finalList);
			}
			else
			{
				finalList.ReverseInPlace();
				AddAtEndInternalSelection(finalList);
			}

			return finalList;
		}

		/// <summary>
		/// Attaches a pond at the end of the selection whose link reaches it through a pond outlet
		/// structure's upstream pond, an outfall's boundary element or a pump's suction element. If
		/// no such connection is found, the pond is silently not added.
		/// </summary>
		protected void AddPondToProfile(int aPondID)
		{
			if (CurrentSelection().Count == 0)
			{
				CurrentSelectionInternal.Add(aPondID);
				return;
			}

			int startNodeId;
			int stopNodeId;

			int selectionID = CurrentSelectionInternal[0];
			//do the processing for the first link when there is only one selected.
			if (CurrentSelection().Count == 1 && IsLink(selectionID))
			{
				startNodeId = GetStartNodeId(selectionID);
				stopNodeId = GetStopNodeId(selectionID);
				if (IsPondOutletStructure(startNodeId) && UpstreamPondIDofOutletStructure(startNodeId) == aPondID)
				{
					CurrentSelectionInternal.Insert(0, aPondID);
					return;
				}
				else if (IsPondOutletStructure(stopNodeId) && UpstreamPondIDofOutletStructure(stopNodeId) == aPondID)
				{
					CurrentSelectionInternal.Add(aPondID);
					return;
				}
				else if (IsOutfallOrHeadwall(startNodeId) && BoundaryElementIDofOutfall(startNodeId) == aPondID)
				{
					CurrentSelectionInternal.Insert(0, aPondID);
					return;
				}
				else if (IsOutfallOrHeadwall(stopNodeId) && BoundaryElementIDofOutfall(stopNodeId) == aPondID)
				{
					CurrentSelectionInternal.Add(aPondID);
					return;
				}
				else if (IsPump(startNodeId) && SupplyElementOfPump(startNodeId) == aPondID)
				{
					CurrentSelectionInternal.Insert(0, aPondID);
					return;
				}
				else if (IsPump(stopNodeId) && SupplyElementOfPump(stopNodeId) == aPondID)
				{
					CurrentSelectionInternal.Add(aPondID);
					return;
				}
			}

			//do the processing for the last link when there are multiple selected.
			selectionID = CurrentSelectionInternal[CurrentSelection().Count - 1];
			if (IsLink(selectionID))
			{
				startNodeId = GetStartNodeId(selectionID);
				stopNodeId = GetStopNodeId(selectionID);
				if (IsPondOutletStructure(startNodeId) && UpstreamPondIDofOutletStructure(startNodeId) == aPondID)
				{
					CurrentSelectionInternal.Add(aPondID);
					return;
				}
				else if (IsPondOutletStructure(stopNodeId) && UpstreamPondIDofOutletStructure(stopNodeId) == aPondID)
				{
					CurrentSelectionInternal.Add(aPondID);
					return;
				}
				else if (IsOutfallOrHeadwall(startNodeId) && BoundaryElementIDofOutfall(startNodeId) == aPondID)
				{
					CurrentSelectionInternal.Add(aPondID);
					return;
				}
				else if (IsOutfallOrHeadwall(stopNodeId) && BoundaryElementIDofOutfall(stopNodeId) == aPondID)
				{
					CurrentSelectionInternal.Add(aPondID);
					return;
				}
				else if (IsPump(startNodeId) && SupplyElementOfPump(startNodeId) == aPondID)
				{
					CurrentSelectionInternal.Add(aPondID);
					return;
				}
				else if (IsPump(stopNodeId) && SupplyElementOfPump(stopNodeId) == aPondID)
				{
					CurrentSelectionInternal.Add(aPondID);
					return;
				}
			}
			//do the processing for the first link when there are multiple selected.
			if (selectionID == CurrentSelectionInternal[0])
			{
				return;
			}
			// Otherwise the first selected element is checked, and any matching connection
			// prepends the pond.
			selectionID = CurrentSelectionInternal[0];

			if (IsLink(selectionID))
			{
				startNodeId = GetStartNodeId(selectionID);
				stopNodeId = GetStopNodeId(selectionID);
				if (IsPondOutletStructure(startNodeId) && UpstreamPondIDofOutletStructure(startNodeId) == aPondID)
				{
					CurrentSelectionInternal.Insert(0, aPondID);
					return;
				}
				else if (IsPondOutletStructure(stopNodeId) && UpstreamPondIDofOutletStructure(stopNodeId) == aPondID)
				{
					CurrentSelectionInternal.Insert(0, aPondID);
					return;
				}
				else if (IsOutfallOrHeadwall(startNodeId) && BoundaryElementIDofOutfall(startNodeId) == aPondID)
				{
					CurrentSelectionInternal.Insert(0, aPondID);
					return;
				}
				else if (IsOutfallOrHeadwall(stopNodeId) && BoundaryElementIDofOutfall(stopNodeId) == aPondID)
				{
					CurrentSelectionInternal.Insert(0, aPondID);
					return;
				}
				else if (IsPump(startNodeId) && SupplyElementOfPump(startNodeId) == aPondID)
				{
					CurrentSelectionInternal.Insert(0, aPondID);
					return;
				}
				else if (IsPump(stopNodeId) && SupplyElementOfPump(stopNodeId) == aPondID)
				{
					CurrentSelectionInternal.Insert(0, aPondID);
					return;
				}
			}
		}

		/// <summary>
		/// A link can be dropped only if it is selected and is the first or last element of the
		/// selection.
		/// </summary>
		protected bool CanLinkBeRemoved(int alinkId)
		{
			if(!IsSelected(alinkId))
			{
				return false;
			}

			if(!IsLinkEndOfProfile(alinkId))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Links are tested with IsLinkEndOfProfile and every other id with IsNodeEndOfProfile.
		/// </summary>
		protected bool IsEndOfProfile(int adomainElementId)
		{
			if(IsLink(adomainElementId))
			{
				return IsLinkEndOfProfile(adomainElementId);
			}

			return IsNodeEndOfProfile(adomainElementId);
		}

		/// <summary>
		/// True when the id is the first or last entry of the internal selection.
		/// </summary>
		protected bool IsNodeEndOfProfile(int anodeId)
		{
			HmIDCollection currentSelection = CurrentSelectionInternal;
			if(currentSelection[0] == anodeId)
			{
				return true;
			}

			if(currentSelection[CurrentSelectionInternal.Count -1] == anodeId)
			{
				return true;
			}

			return false;
		}

		protected bool IsLinkEndOfProfile(int alinkId)
		{
			if(CurrentSelectionInternal[0] == alinkId)
			{
				return true;
			}

			if(CurrentSelectionInternal[CurrentSelection().Count-1] == alinkId)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Rejects links that are already selected and gutter links, and accepts any other link
		/// when the selection is empty. After that the checks run in order and stop at the first
		/// success. The two pond checks also set m_addingToPond and m_AddingToPondType, so
		/// reordering them changes which end is recorded.
		/// </summary>
		protected bool CanLinkBeSelected(int alinkId)
		{
			if(IsSelected(alinkId))
			{
				return false;
			}

			if(DomainDataSet.DomainElementTypeID(alinkId) == (int)DomainElementType.GutterLinkElementManager)
			{
				return false;
			}

			if(CurrentSelection().Count == 0)
			{
				return true;
			}

			if(IsConnectableToStartProfileLink(alinkId))
			{
				return true;
			}

			if(IsConnectableToStopProfileLink(alinkId))
			{
				return true;
			}

			if(IsConnectedToOutletStructureConnectedToSelectedPond(alinkId))
			{
				return true;
			}

			if(IsConnectedToOutfallConnectedToSelectedPond(alinkId))
			{
				return true;
			}

			if(IsConnectedToPumpConnectedToSelection(alinkId))
			{
				return true;
			}

			if(IsConnectedToNodeSupplyingPump(alinkId))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when the link touches the first selected element and their shared node is the
		/// profile's start or stop node. GetCommonNodeId returns BAD_VALUE for links without a
		/// shared node.
		/// </summary>
		protected bool IsConnectableToStartProfileLink(int alinkId)
		{
			if(CurrentSelection().Count == 0)
			{
				return false;
			}

			if(!IsLinkAdjacentToLink(alinkId,	CurrentSelectionInternal[0]))
			{
				return false;
			}
			int startNodeId = GetCommonNodeId(alinkId, CurrentSelectionInternal[0]);
			if(startNodeId == ProfileStartNodeId)
			{
				return true;
			}
			if(startNodeId == ProfileStopNodeId)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Mirrors IsConnectableToStartProfileLink for the last selected element.
		/// </summary>
		protected bool IsConnectableToStopProfileLink(int alinkId)
		{
			if(CurrentSelection().Count == 0)
			{
				return false;
			}

			if(!IsLinkAdjacentToLink(alinkId,	CurrentSelectionInternal[CurrentSelection().Count-1]))
			{
				return false;
			}

			int stopNodeId = GetCommonNodeId(alinkId, CurrentSelectionInternal[CurrentSelection().Count-1]);

			if(stopNodeId == ProfileStopNodeId)
			{
				return true;
			}
			if(stopNodeId == ProfileStartNodeId)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Adjacency is judged from NodeLinks: the other link must be incident to one of this
		/// link's two end nodes.
		/// </summary>
		protected bool IsLinkAdjacentToLink(int alinkId, int aadjacentLinkId)
		{
			int startNodeId = GetStartNodeId(alinkId);
			int stopNodeId = GetStopNodeId(alinkId);
			if(GetIncidentLinkIds(startNodeId).Contains(aadjacentLinkId))
			{
				return true;
			}
			else	if(GetIncidentLinkIds(stopNodeId).Contains(aadjacentLinkId))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Links are looked up in CurrentSelection(), all other ids in CurrentSelectionInternal.
		/// </summary>
		protected bool IsSelected(int adomainELementId)
		{
			if(IsLink(adomainELementId))
			{
				return CurrentSelection().Contains(adomainELementId);
			}

			return CurrentSelectionInternal.Contains(adomainELementId);
		}

		protected HmIDCollection GetIncidentLinkIds(int anodeId)
		{
			if(NodeLinks.Contains(anodeId))
			{
				return (HmIDCollection) NodeLinks[anodeId];
			}

			return new HmIDCollection();
		}

		protected int GetStartNodeId(int alinkId)
		{
			int elementType = GetDomainElementTypeId(alinkId);
			IField emf;
			emf = DomainDataSet.FieldManager.DomainElementField("HMITopologyStartNodeID",TopologicalAlternativeTypeId,elementType);
			return (int) emf.GetValue(alinkId);
		}

		/// <summary>
		/// Returns the first link's end node that also ends the second link, trying its start node
		/// before its stop node, or BAD_VALUE if they share none.
		/// </summary>
		protected int GetCommonNodeId(int afirstLink, int asecondLink)
		{
			int asecondStartNodeId = GetStartNodeId(asecondLink);
			int asecondStopNodeId = GetStopNodeId(asecondLink);
			int afirstStartNodeId = GetStartNodeId(afirstLink);
			int afirstStopNodeId = GetStopNodeId(afirstLink);

			if (afirstStartNodeId == asecondStartNodeId ||afirstStartNodeId == asecondStopNodeId)
			{
				return afirstStartNodeId;
			}
			if (afirstStopNodeId == asecondStartNodeId|| afirstStopNodeId == asecondStopNodeId)
			{
				return afirstStopNodeId;
			}

			return BAD_VALUE;
		}

		protected int GetStopNodeId(int alinkId)
		{
			int elementType = DomainDataSet.DomainElementTypeID(alinkId);
			IField emf = DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", TopologicalAlternativeTypeId, elementType);
			return (int) emf.GetValue(alinkId);
		}

		/// <summary>
		/// Looks up the id of the "HMIDataSetTopology" alternative type once and caches it. A
		/// result of 0 is indistinguishable from not cached, so it would be looked up again on
		/// every access.
		/// </summary>
		protected int TopologicalAlternativeTypeId
		{
			get
			{
				if(m_topologicalAlternativeTypeId == 0)
				{
					IDomainDataSetType aDomainDataSetType = DomainDataSet.DomainDataSetType();
					IElementType elementType = aDomainDataSetType.AlternativeType("HMIDataSetTopology");
					m_topologicalAlternativeTypeId = elementType.Id;
				}

				return m_topologicalAlternativeTypeId;
			}
		}

		protected IDictionary NodeLinks
		{
			get { return m_nodeLinks; }
		}

		/// <summary>
		/// True when one end of the link is a pond outlet structure whose upstream pond is the last
		/// selected element (profile end) or the first one (profile start). The start node is
		/// examined before the stop node, and the stop node is examined only when the start node is
		/// not an outlet structure.
		/// </summary>
		private bool IsConnectedToOutletStructureConnectedToSelectedPond(int aLinkID)
		{
			if (CurrentSelection().Count == 0)
			{
				return false;
			}
			
			int lastSelectedElement = CurrentSelectionInternal[CurrentSelection().Count - 1];
			int firstSelectedElement = CurrentSelectionInternal[0];
			if (IsLink(aLinkID))
			{
				int startNodeID = GetStartNodeId(aLinkID);
				int stopNodeID = GetStopNodeId(aLinkID);
				if (IsPondOutletStructure(startNodeID))
				{
					if (UpstreamPondIDofOutletStructure(startNodeID) == lastSelectedElement)
					{
						m_addingToPond = true;
						m_AddingToPondType = AddingToPondType.ProfileEnd;
						return true;
					}
					else if (UpstreamPondIDofOutletStructure(startNodeID) == firstSelectedElement)
					{
						m_addingToPond = true;
						m_AddingToPondType = AddingToPondType.ProfileStart;
						return true;
					}
				}
				else if (IsPondOutletStructure(stopNodeID))
				{
					if (UpstreamPondIDofOutletStructure(stopNodeID) == lastSelectedElement)
					{
						m_addingToPond = true;
						m_AddingToPondType = AddingToPondType.ProfileEnd;
						return true;
					}
					else if (UpstreamPondIDofOutletStructure(stopNodeID) == firstSelectedElement)
					{
						m_addingToPond = true;
						m_AddingToPondType = AddingToPondType.ProfileStart;
						return true;
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// Same check as for outlet structures, but for an outfall or headwall end whose boundary
		/// element is the first or last selected element.
		/// </summary>
		private bool IsConnectedToOutfallConnectedToSelectedPond(int aLinkID)
		{
			if (CurrentSelection().Count == 0)
			{
				return false;
			}
			
			int lastSelectedElement = CurrentSelectionInternal[CurrentSelection().Count - 1];
			int firstSelectedElement = CurrentSelectionInternal[0];
			if (IsLink(aLinkID))
			{
				int startNodeID = GetStartNodeId(aLinkID);
				int stopNodeID = GetStopNodeId(aLinkID);
				if (IsOutfallOrHeadwall(startNodeID))
				{
					if (BoundaryElementIDofOutfall(startNodeID) == lastSelectedElement)
					{
						m_addingToPond = true;
						m_AddingToPondType = AddingToPondType.ProfileEnd;
						return true;
					}
					else if (BoundaryElementIDofOutfall(startNodeID) == firstSelectedElement)
					{
						m_addingToPond = true;
						m_AddingToPondType = AddingToPondType.ProfileStart;
						return true;
					}
				}
				else if (IsOutfallOrHeadwall(stopNodeID))
				{
					if (BoundaryElementIDofOutfall(stopNodeID) == lastSelectedElement)
					{
						m_addingToPond = true;
						m_AddingToPondType = AddingToPondType.ProfileEnd;
						return true;
					}
					else if (BoundaryElementIDofOutfall(stopNodeID) == firstSelectedElement)
					{
						m_addingToPond = true;
						m_AddingToPondType = AddingToPondType.ProfileStart;
						return true;
					}
				}
			}
			
			return false;
		}

		/// <summary>
		/// True when an end of the link is a pump whose suction element is the first or last
		/// selected element.
		/// </summary>
		private bool IsConnectedToPumpConnectedToSelection(int aLinkID)
		{
			if (CurrentSelection().Count == 0)
			{
				return false;
			}
			
			int lastSelectedElement = CurrentSelectionInternal[CurrentSelection().Count - 1];
			int firstSelectedElement = CurrentSelectionInternal[0];
			if (IsLink(aLinkID))
			{
				int startNodeID = GetStartNodeId(aLinkID);
				int stopNodeID = GetStopNodeId(aLinkID);
				if (IsPump(startNodeID) && IsSupplyNodeConnectedToProfileEnd(SupplyElementOfPump(startNodeID)))
				{
					return true;
				}
				else if (IsPump(stopNodeID) && IsSupplyNodeConnectedToProfileEnd(SupplyElementOfPump(stopNodeID)))
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// True when the first or last selected element is a pump whose suction element is one of
		/// this link's end nodes.
		/// </summary>
		private bool IsConnectedToNodeSupplyingPump(int aLinkID)
		{
			if (CurrentSelection().Count == 0)
			{
				return false;
			}
			
			HmIDCollection currentSelection = CurrentSelectionInternal;
			if (IsLink(aLinkID))
			{
				int startNodeID = GetStartNodeId(aLinkID);
				int stopNodeID = GetStopNodeId(aLinkID);
				if (IsPump(currentSelection[0]) && SupplyElementOfPump(currentSelection[0]) == startNodeID)
				{
					return true;
				}
				else if (IsPump(currentSelection[0]) && SupplyElementOfPump(currentSelection[0]) == stopNodeID)
				{
					return true;
				}
				else if (IsPump(currentSelection[currentSelection.Count - 1]) && SupplyElementOfPump(currentSelection[currentSelection.Count - 1]) == startNodeID)
				{
					return true;
				}
				else if (IsPump(currentSelection[currentSelection.Count - 1]) && SupplyElementOfPump(currentSelection[currentSelection.Count - 1]) == stopNodeID)
				{
					return true;
				}
			}
			
			return false;
		}

		private int GetOutletStructureId(int aLinkID)
		{
			if (IsPondOutletStructure(GetStartNodeId(aLinkID)))
			{
				return GetStartNodeId(aLinkID);
			}
			else if (IsPondOutletStructure(GetStopNodeId(aLinkID)))
			{
				return GetStopNodeId(aLinkID);
			}

			return BAD_VALUE;
		}

		private int GetOutfallId(int aLinkID)
		{
			if (IsOutfallOrHeadwall(GetStartNodeId(aLinkID)))
			{
				return GetStartNodeId(aLinkID);
			}
			else if (IsOutfallOrHeadwall(GetStopNodeId(aLinkID)))
			{
				return GetStopNodeId(aLinkID);
			}

			return BAD_VALUE;
		}

		private bool CanPondBeSelected(int aPondID)
		{
			if (IsSelected(aPondID))
			{
				return false;
			}
			
			if (CurrentSelection().Count == 0)
			{
				return true;
			}
			
			if (IsPondConnectableToLink(aPondID, CurrentSelectionInternal[0]) || IsPondConnectableToLink(aPondID, CurrentSelectionInternal[CurrentSelection().Count - 1]))
			{
				return true;
			}

			HmIDCollection currentSelection = CurrentSelectionInternal;
			if ((IsPump(currentSelection[0]) && aPondID == SupplyElementOfPump(currentSelection[0]))|| (IsPump(currentSelection[currentSelection.Count - 1]) && aPondID == SupplyElementOfPump(currentSelection[currentSelection.Count - 1])))
			{
				return true;
			}
			
			return false;
		}

		private bool IsPondConnectableToLink(int aPondID, int aLinkID)
		{
			if (IsLink(aLinkID))
			{
				int startNodeID = GetStartNodeId(aLinkID);
				int stopNodeID = GetStopNodeId(aLinkID);
				if (IsPondOutletStructure(startNodeID) && IsOutletStructureConnectedToPond(aPondID, startNodeID))
				{
					return true;
				}
				else if (IsPondOutletStructure(stopNodeID) && IsOutletStructureConnectedToPond(aPondID, stopNodeID))
				{
					return true;
				}
				else if (IsOutfallOrHeadwall(startNodeID) && IsOutfallConnectedToPond(aPondID, startNodeID))
				{
					return true;
				}
				else if (IsOutfallOrHeadwall(stopNodeID) && IsOutfallConnectedToPond(aPondID, stopNodeID))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// True when the outfall or outlet structure sits right beside its pond in the internal
		/// selection. For example, in [P, O, L1, ...] the outfall O is at position 1 and its pond P
		/// at position 0, so the difference is 1 and the result is true. It is false when no pond
		/// is linked or the pond is not selected.
		/// </summary>
		private bool IsConnectedToNextPond(int aNodeID)
		{
			if (IsOutfallOrHeadwall(aNodeID))
			{
				int pondID = BoundaryElementIDofOutfall(aNodeID);
				if (pondID== BAD_VALUE)
				{
					return false;
				}
				int outfallPosition = GetPositionOfElementInCurrentSelection(aNodeID);
				int pondPosition = GetPositionOfElementInCurrentSelection(pondID);
				if (pondPosition == BAD_VALUE)
				{
					return false;
				}
				int positionDifference = Math.Abs(pondPosition - outfallPosition);
				if (positionDifference == 1)
				{
					return true;
				}
			}
			else if (IsPondOutletStructure(aNodeID))
			{
				int pondID = UpstreamPondIDofOutletStructure(aNodeID);
				if (pondID == BAD_VALUE)
				{
					return false;
				}
				int outletStructurePosition = GetPositionOfElementInCurrentSelection(aNodeID);
				int pondPosition = GetPositionOfElementInCurrentSelection(pondID);
				if (pondPosition == BAD_VALUE)
				{
					return false;
				}
				int positionDifference = Math.Abs(pondPosition - outletStructurePosition);
				if (positionDifference == 1)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// True when the pond is the first or last entry of the selection.
		/// </summary>
		private bool IsPondEndOfProfile(int aPondID)
		{
			if (CurrentSelectionInternal[0] == aPondID || CurrentSelectionInternal[CurrentSelection().Count -1] == aPondID)
			{
				return true;
			}

			return false;
		}

		private bool IsOutletStructureConnectedToPond(int aPondID, int aNodeID)
		{
			if (IsPondOutletStructure(aNodeID) && (aPondID == UpstreamPondIDofOutletStructure(aNodeID)))
			{
				return true;
			}
			return false;
		}

		private bool IsOutfallConnectedToPond(int aPondID, int aNodeID)
		{
			if (IsOutfallOrHeadwall(aNodeID) && (aPondID == BoundaryElementIDofOutfall(aNodeID)))
			{
				return true;
			}
			return false;
		}

		private bool IsPumpConnectedToPond(int aPondID, int aPumpID)
		{
			if (aPondID == SupplyElementOfPump(aPumpID))
			{
				return true;
			}
			return false;
		}

		private bool IsThisLinkSupplyElementToPump(int aLinkID, int aPumpID)
		{
			if (aLinkID == SupplyElementOfPump(aPumpID))
			{
				return true;
			}
			return false;
		}

		private bool IsLinkBetweenSupplyElementAndPump(int alinkId)
		{
			int astartNodeId = GetStartNodeId(alinkId);
			int astopNodeId = GetStopNodeId(alinkId);
			if (IsPump(astopNodeId))
			{
				if ((!IsThisLinkSupplyElementToPump(alinkId, astopNodeId)) && (astartNodeId == SupplyElementOfPump(astopNodeId)))
				{
					return true;
				}
				return false;
			}
			return false;
		}

		/// <summary>
		/// Linear scan returning the first index of the id, or BAD_VALUE when absent.
		/// </summary>
		private int GetPositionOfElementInCurrentSelection(int aElementID)
		{
			for (int arrayIndex = 0; arrayIndex < CurrentSelectionInternal.Count; arrayIndex++)
			{
				if (CurrentSelectionInternal[arrayIndex] == aElementID)
				{
					return arrayIndex;
				}
			}

			return BAD_VALUE;
		}

		/// <summary>
		/// Reads the outlet structure's Physical_UpstreamPondID through its element manager.
		/// BAD_VALUE is returned when the value is null or not a boxed int.
		/// </summary>
		private int UpstreamPondIDofOutletStructure(int aPondOutletStructureID)
		{
			int domainElementtypeID = DomainDataSet.DomainElementTypeID(aPondOutletStructureID);
			IDomainElementManager outletStructureEleMgr = DomainDataSet.DomainElementManager(domainElementtypeID);
			IField upstreamPondIdFields = outletStructureEleMgr.DomainElementField("Physical_UpstreamPondID", "Physical");
			object upstreamPond = upstreamPondIdFields.GetValue(aPondOutletStructureID);
			int pondID = BAD_VALUE;
			if (upstreamPond != null && upstreamPond is int)
			{
				pondID = (int) upstreamPond;
			}
			
			return pondID;
		}

		/// <summary>
		/// Only when the boundary condition type equals 4 is the boundary element id read; any
		/// other type gives BAD_VALUE.
		/// </summary>
		private int BoundaryElementIDofOutfall(int aOutfallID)
		{
			int domainElementtypeID = DomainDataSet.DomainElementTypeID(aOutfallID);
			IDomainElementManager emendedHeadwallEleMgr = DomainDataSet.DomainElementManager(domainElementtypeID);
			IField boundaryTypeID = emendedHeadwallEleMgr.DomainElementField("BoundaryConditionType", "BoundaryCondition");
			if ((int) boundaryTypeID.GetValue(aOutfallID) != 4)
			{
				return BAD_VALUE;
			}
			
			IField boundaryPond = emendedHeadwallEleMgr.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
			// Unboxing a null field value to int throws NullReferenceException, which is caught
			// here and turned into BAD_VALUE.
			try
			{
				return (int) boundaryPond.GetValue(aOutfallID);
			}
			catch(NullReferenceException)
			{
				return BAD_VALUE;
			}
		}

		/// <summary>
		/// Fetches the pump element from the cached StandardPumpElementManager and returns its
		/// suction element id; callers test IsPump before calling it.
		/// </summary>
		private int SupplyElementOfPump(int aPumpID)
		{
			StandardPumpElement pump = (StandardPumpElement)StandardPumpElementManager.Element(aPumpID);
			return pump.Physical_SuctionElementID;
		}

		/// <summary>
		/// True when the id is the last or the first entry of the selection; both locals hold ids,
		/// not indexes.
		/// </summary>
		private bool IsSupplyNodeConnectedToProfileEnd(int aNodeID)
		{
			if (CurrentSelection().Count == 0)
			{
				return false;
			}
				
			HmIDCollection currentSelection = CurrentSelectionInternal;
			int lastElementIndex = currentSelection[currentSelection.Count-1];
			int firstElementIndex = currentSelection[0];
			if (lastElementIndex == aNodeID)
			{
				return true;
			}
			if (firstElementIndex == aNodeID)
			{
				return true;
			}
			 
			return false;
		}

		private bool IsPumpConnectedToProfileStart(int aPumpID, HmIDCollection currentSelection)
		{
			int supplyElementID = SupplyElementOfPump(aPumpID);
			int firstElementIndex = currentSelection[0];
			if (supplyElementID == firstElementIndex)
			{
				return true;
			}
			
			return false;
		}

		private bool IsSupplyNode(int aPumpID, int aNodeID)
		{
			int supplyElementID = SupplyElementOfPump(aPumpID);
			if (aNodeID == supplyElementID)
			{
				return true;
			}
			return false;
		}

		private bool IsPumpConnectedToProfileStop(int aPumpID, HmIDCollection currentSelection)
		{
			int supplyElementID = SupplyElementOfPump(aPumpID);
			int lastElementIndex = currentSelection[currentSelection.Count - 1];
			if (supplyElementID == lastElementIndex)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Each of these kind tests compares GetDomainElementTypeId against fixed type ids and
		/// queries the domain data set on every call.
		/// </summary>
		private bool IsPondOutletStructure(int aNodeID)
		{
			if (GetDomainElementTypeId(aNodeID) == 8 || GetDomainElementTypeId(aNodeID) == 800)
			{
				return true;
			}
			
			return false;
		}

		private bool IsPond(int aPondID)
		{
			if (GetDomainElementTypeId(aPondID) == 7)
			{
				return true;
			}
			
			return false;
		}

		private bool IsOutfallOrHeadwall(int aOutfallID)
		{
			if (GetDomainElementTypeId(aOutfallID) == 5 || GetDomainElementTypeId(aOutfallID) == 800)
			{
				return true;
			}
			
			return false;
		}

		private bool IsPump(int aPumpID)
		{
			if (GetDomainElementTypeId(aPumpID) == 68)
			{
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Replaces the internal selection with a new collection holding ids, so the previous
		/// contents are discarded.
		/// </summary>
		private void ResetInternalSelection(HmIDCollection ids)
		{
			m_currentSelectionInternal = new HmIDCollection(ids.Count);
			m_currentSelectionInternal.AddRange(ids);
		}

		/// <summary>
		/// Builds a new collection holding ids followed by the old contents and stores it in
		/// m_currentSelectionInternal. The field then refers to a new instance, so a reference
		/// taken to the old collection no longer sees later changes.
		/// </summary>
		private void AddAtStartInternalSelection(HmIDCollection ids)
		{
			int[] temparray = new int[m_currentSelectionInternal.Count];
			m_currentSelectionInternal.CopyTo(temparray);
			m_currentSelectionInternal = new HmIDCollection(ids.Count);
			m_currentSelectionInternal.AddRange(ids);
			m_currentSelectionInternal.AddRange(temparray);
		}

		/// <summary>
		/// Appends to the existing collection in place.
		/// </summary>
		private void AddAtEndInternalSelection(HmIDCollection ids)
		{
			m_currentSelectionInternal.AddRange(ids);
		}

		private Syrofen.Domain.ModelingObjects.Dynamic.PondOutletStructureElementManager PondOutletStructureElementManager
		{
			get
			{
				if (m_PondOutletStructureElementManager == null)
				{
					m_PondOutletStructureElementManager = (PondOutletStructureElementManager) DomainDataSet.DomainElementManager((int)DomainElementType.PondOutletStructureElementManager);
				}
				return m_PondOutletStructureElementManager;
			}
		}

		private Syrofen.Domain.ModelingObjects.Dynamic.OutfallElementManager OutfallElementManager
		{
			get
			{
				if (m_OutfallElementManager == null)
				{
					m_OutfallElementManager = (OutfallElementManager) DomainDataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
				}
				return m_OutfallElementManager;
			}
		}

		/// <summary>
		/// Resolves the pump element manager from the domain data set on first access and reuses it
		/// afterwards.
		/// </summary>
		private Syrofen.Domain.ModelingObjects.Dynamic.StandardPumpElementManager StandardPumpElementManager
		{
			get
			{
				if (m_StandardPumpElementManager == null)
				{
					m_StandardPumpElementManager = (StandardPumpElementManager) DomainDataSet.DomainElementManager((int)DomainElementType.StandardPumpElementManager);
				}
				return m_StandardPumpElementManager;
			}
		}

	}
}
