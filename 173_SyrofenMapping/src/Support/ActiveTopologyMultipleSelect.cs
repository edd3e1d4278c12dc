/*
 * Keeps a multiple-element selection over a node-and-link network, where choosing a node also
 * selects every link attached to it, and selecting links adds a node once all of its links are
 * selected. The constructor sorts element types into node and link lists and reads each link's
 * start and stop node from the data set to build link-to-node and node-to-links maps. It then
 * splits incoming items of certain base types by each element's actual type and stores the result
 * both as the live selection and as a saved copy. Each add or remove call returns only the ids it
 * changed, folds them into pending turn-off and turn-on maps, and pushes the whole selection to
 * the domain selection channel. EndSelection or CancelSelection finishes the session once, raising
 * the ended events with the live selection or, after a cancel, with the saved copy.
 */
using System;
using System.Collections;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Implements both the typed select interfaces and the id-only pick interfaces; only the typed
	/// forms do work, and the id-only forms throw NotSupportedException.
	/// </summary>
	public class ActiveTopologyMultipleSelect : IMultipleSelectEx, IMultipleSelect, IMultiplePickWithValidElementTypes, IMultiplePick
	{

		#region Constructor

		/// <summary>
		/// The order of the calls matters: CacheTopology reads the link types that
		/// CacheDomainElementTypes fills, and FixupSelection needs the element-to-type map that the
		/// same call stores. A null currentSelection gives an empty live selection and an empty
		/// saved copy.
		/// </summary>
		public ActiveTopologyMultipleSelect(IDomainDataSet domainDataSet, SelectionSetItemCollection currentSelection, DomainSelectionEventChannel domainSelectionEventChannel)
		{
			m_eventChannelDomainSelection = domainSelectionEventChannel;

			m_domainDataSet = domainDataSet;

			CacheDomainElementTypes();

			CacheTopology();

			// Create internal structures.
			SelectionSetItemCollection fixedUpSelection = FixupSelection(currentSelection);
			InitializeInternalSelection(fixedUpSelection);
			// The saved copy is a clone built apart from the live Hashsets, so CancelSelection can
			// restore this starting state after any later adds and removes.
			m_currentSelectionMemento = (fixedUpSelection == null) ? new SelectionSetItemCollection() : (SelectionSetItemCollection)fixedUpSelection.Clone();

			// Publishes the starting selection at once, so listeners see the fixed-up state before
			// any add or remove.
			DomainSelectionEventChannel.NotifySelectionChanged(ConvertToSelectionSetItemCollection(CurrentSelectionInternal));
		}

		#endregion

		#region MultiSelectEx Implementations

		/// <summary>
		/// Wraps the single id in a one-item collection so it takes the same cascading path as
		/// AddElements; the return holds every id this call added, cascaded nodes and links
		/// included.
		/// </summary>
		public SelectionSetItemCollection AddElement(int elementTypeId, int id)
		{
			HmIDCollection cHmIDIds = new HmIDCollection(1);
			cHmIDIds.Add(id);

			return AddElementsImpl(elementTypeId, cHmIDIds);
		}

		#endregion

		#region Operations

		/// <summary>
		/// Wraps the single id so it takes the same path as RemoveElements; the return holds every
		/// id deselected, including end nodes dropped when a link is removed.
		/// </summary>
		public SelectionSetItemCollection RemoveElement(int elementTypeId, int id)
		{
			HmIDCollection cHmIDIds = new HmIDCollection(1);
			cHmIDIds.Add(id);

			return RemoveElementsImpl(elementTypeId, cHmIDIds);
		}

		/// <summary>
		/// Raised by MakeSelectionCompleted with per-type items; the flag in its arguments is true
		/// only for a cancelled session.
		/// </summary>
		public event MultiSelectExSelectionEndedEventHandler SelectionEnded;

		public event EventHandler SelectionCleared;


		public SelectionSetItemCollection AddElements(int elementTypeId, HmIDCollection ids)
		{
			return AddElementsImpl(elementTypeId, ids);
		}

		public SelectionSetItemCollection RemoveElements(int elementTypeId, HmIDCollection ids)
		{
			return RemoveElementsImpl(elementTypeId, ids);
		}

		public SelectionSetItemCollection CurrentSelection()
		{
			return ConvertToSelectionSetItemCollection(CurrentSelectionInternal);
		}

		public SelectionSetItemCollection CurrentElementsToTurnOff()
		{
			return ConvertToSelectionSetItemCollection(ElementsToTurnOffMap);
		}

		public SelectionSetItemCollection CurrentElementsToTurnOn()
		{
			return ConvertToSelectionSetItemCollection(ElementsToTurnOnMap);
		}

		#endregion

		#region SelectionStyle Operations

		public event MultiSelectSelectionStyleChangedEventHandler SelectionStyleChanged;

		#endregion

		#region Properties

		/// <summary>
		/// The id-only interface forms carry no element type, so they throw; callers must use the
		/// overloads that take elementTypeId.
		/// </summary>
		HmIDCollection IMultipleSelect.AddElements(HmIDCollection ids)
		{
			throw new NotSupportedException();
		}

		HmIDCollection IMultipleSelect.RemoveElements(HmIDCollection ids)
		{
			throw new NotSupportedException();
		}


		/// <summary>
		/// The setter raises SelectionStyleChanged only when the value differs, so assigning the
		/// current style raises nothing.
		/// </summary>
		public MultiSelectSelectionStyle SelectionStyle
		{
			get
			{
				return m_multiSelectSelectionStyle;
			}
			set
			{
				if (m_multiSelectSelectionStyle != value)
				{
					m_multiSelectSelectionStyle = value;
					OnSelectionStyleChanged();
				}
			}
		}



		/// <summary>
		/// Built on first read from every domain element type, whatever its shape, and cached;
		/// later reads return the same array instance, so a caller that writes into it changes what
		/// other callers see.
		/// </summary>
		public int[] ValidElementTypes
		{
			get
			{
				if (m_ValidElementTypes == null)
				{
					IDomainDataSetType domainDataSetType = DomainDataSet.DomainDataSetType();

					DomainElementTypeCollection domainElementTypeCollection = domainDataSetType.DomainElementTypes();
					m_ValidElementTypes = new int[domainElementTypeCollection.Count];
					for (int i = 0; i < domainElementTypeCollection.Count; i++)
					{
						m_ValidElementTypes[i] = domainElementTypeCollection[i].Id;
					}
				}
				return m_ValidElementTypes;
			}
		}


		public bool SupportsSelectionStyle
		{
			get
			{
				return m_boolSupportsSelectionStyle;
			}
			set
			{
				m_boolSupportsSelectionStyle = value;
			}
		}


		public bool SupportsInvertSelection
		{
			get
			{
				return m_boolSupportsInvertSelection;
			}
			set
			{
				m_boolSupportsInvertSelection = value;
			}
		}

		public bool SupportsClearSelection
		{
			get { return m_boolSupportsClearSelection; }
			set { m_boolSupportsClearSelection = value; }
		}

		#endregion

		#region IMultiPickExBase Implementation

		public event InteractionModeChangedEventHandler InteractionModeChanged;


		public event MultiPickSelectionModeChangedEventHandler SelectionModeChanged;


		#endregion

		#region IMultipleSelectImplementations

		/// <summary>
		/// The pick interface's SelectionEnded is routed to a private event, separate from the
		/// public SelectionEnded; its handlers receive one flat id list without element types.
		/// </summary>
		event MultiPickSelectionEndedEventHandler IMultiplePick.SelectionEnded
		{
			add
			{
				MultiPickSelectionEnded += value;
			}
			remove
			{
				MultiPickSelectionEnded -= value;
			}
		}

		#endregion


		#region Properties

		/// <summary>
		/// Raises InteractionModeChanged only when the value differs.
		/// </summary>
		public InteractionMode InteractionMode
		{
			get
			{
				return m_interactionMode;
			}
			set
			{
				if (m_interactionMode != value)
				{
					m_interactionMode = value;
					OnInteractionModeChanged();
				}
			}
		}

		/// <summary>
		/// Raises SelectionModeChanged only when the value differs.
		/// </summary>
		public MultiPickSelectionMode SelectionMode
		{
			get
			{
				return m_multiPickSelectionMode;
			}
			set
			{
				if (m_multiPickSelectionMode != value)
				{
					m_multiPickSelectionMode = value;
					OnSelectionModeChanged();
				}
			}
		}

		#endregion

		#region MultiPick Implementations

		HmIDCollection IMultiplePick.CurrentSelection()
		{
			throw new NotSupportedException();
		}

		HmIDCollection IMultiplePick.AddElement(int id)
		{
			throw new NotSupportedException();
		}

		HmIDCollection IMultiplePick.RemoveElement(int id)
		{
			throw new NotSupportedException();
		}
		#endregion

		#region Operations

		/// <summary>
		/// Iterates a fresh copy from CurrentSelection, so removing ids does not disturb the
		/// enumeration. Each item goes through RemoveElements, so every item triggers its own
		/// NotifySelectionChanged and turn-on update. Removing a link also drops its end nodes, and
		/// later items whose ids are already gone are skipped by the IsSelected checks.
		/// </summary>
		public void ClearSelection()
		{
			SelectionSetItemCollection curSelectionSetItems = CurrentSelection();
			for (int i = 0; i < curSelectionSetItems.Count; i++)
			{
				SelectionSetItem selectionSetItem = curSelectionSetItems[i];
				RemoveElements(selectionSetItem.ElementTypeId, selectionSetItem.Ids);
			}

			// SelectionCleared fires after the loop even when nothing was selected.
			OnSelectionCleared();
		}

		public void EndSelection()
		{
			MakeSelectionCompleted();
		}

		/// <summary>
		/// Restores the live selection from the saved copy and drops all pending turn-off and
		/// turn-on entries before finishing. If the session already ended, these restoring steps
		/// still run, but MakeSelectionCompleted raises no event.
		/// </summary>
		public void CancelSelection()
		{
			m_cancelled = true;

			InitializeInternalSelection(m_currentSelectionMemento);
			ElementsToTurnOffMap.Clear();
			ElementsToTurnOnMap.Clear();

			MakeSelectionCompleted();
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

		#region properties

		protected System.Collections.IList NodeTypes
		{
			get
			{
				return m_nodeTypes;
			}
		}

		protected System.Collections.IList LinkTypes
		{
			get
			{
				return m_linkTypes;
			}
		}

		protected IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet;
			}
		}

		protected DomainSelectionEventChannel DomainSelectionEventChannel
		{
			get
			{
				return m_eventChannelDomainSelection;
			}
		}

		protected IHmIDToObjectDictionary CurrentSelectionInternal
		{
			get
			{
				return m_currentSelectionInternal;
			}
		}

		protected IHmIDToDoubleDictionary LinkIDToStartNodeIDMap
		{
			get
			{
				return m_linkIdToStartNodeIdMap;
			}
		}

		protected IHmIDToDoubleDictionary LinkIDToStopNodeIDMap
		{
			get
			{
				return m_linkIdToStopNodeIdMap;
			}
		}

		protected IHmIDToObjectDictionary NodeIDToAttachedLinksMap
		{
			get
			{
				return m_nodeIdToAttachedLinksMap;
			}
		}

		protected IHmIDToObjectDictionary ElementIDToElementTypeIDMap
		{
			get
			{
				return m_elementIdToElementTypeIdMap;
			}
			set
			{
				m_elementIdToElementTypeIdMap = value;
			}
		}
		
		protected IHmIDToObjectDictionary ElementsToTurnOffMap
		{
			get
			{
				return m_elementsToTurnOffMap;
			}
		}

		protected IHmIDToObjectDictionary ElementsToTurnOnMap
		{
			get
			{
				return m_elementsToTurnOnMap;
			}
		}

		#endregion

		#region helper

		/// <summary>
		/// Returns false when the type has no set yet, so callers may ask about any type without
		/// creating entries.
		/// </summary>
		protected bool IsSelected(int elementTypeId, int id)
		{
			Hashset hsIds = null;
			if (CurrentSelectionInternal.Contains(elementTypeId))
			{
				hsIds = CurrentSelectionInternal[elementTypeId] as Hashset;
			}

			if (hsIds == null)
			{
				return false;
			}
			return hsIds.Contains(id);
		}

		/// <summary>
		/// Selecting a node selects each attached link, and each of those may in turn add its other
		/// end node. Example: for a chain A, link 1, N, link 2, B, where A and B have no other
		/// links, adding N adds links 1 and 2, and each link then finds its far node fully covered,
		/// so A and B are added too.
		/// </summary>
		protected virtual void AddNode(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
		{
			if (IsSelected(elementTypeId, id))
			{
				return;
			}

			// AddElement marks the node selected before its links are visited, so when a link's
			// check reaches this node again, the IsSelected guard stops the recursion.
			AddElement(elementTypeId, id, ref ssitemCollection);
			#region If a node is selected, select all the connected pipes
			HmIDCollection attachedLinks = NodeIDToAttachedLinksMap[id] as HmIDCollection;
			if (attachedLinks != null)
			{
				for (int i = 0; i < attachedLinks.Count; i++)
				{
					AddLink((int)ElementIDToElementTypeIDMap[attachedLinks[i]], attachedLinks[i], ref ssitemCollection);
				}
			}
			#endregion
		}

		/// <summary>
		/// The link is added first and then each end node is tested; a node is added only when
		/// every link attached to it is selected. Example: node 5 has links 10 and 11. Adding 10
		/// leaves 5 out because 11 is not selected; adding 11 then finds both selected and calls
		/// AddNode(5), whose own cascade finds 10 and 11 already selected.
		/// </summary>
		protected virtual void AddLink(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
		{
			if (IsSelected(elementTypeId, id))
			{
				return;
			}

			AddElement(elementTypeId, id, ref ssitemCollection);

			#region promote to the node only when all links attached to the node are selected

			// Check the from node.
			if (LinkIDToStartNodeIDMap.Contains(id))
			{
				// Zero stands for no node here; the test below skips the node when its id or its
				// type was not found.
				int startNodeId = 0;

				if (LinkIDToStartNodeIDMap.Contains(id))
				{
					startNodeId = (int)LinkIDToStartNodeIDMap[id];
				}

				int startNodeElementTypeId = 0;

				if (ElementIDToElementTypeIDMap.Contains(startNodeId))
				{
					startNodeElementTypeId = (int)ElementIDToElementTypeIDMap[startNodeId];
				}

				// A node id or type id of zero or below is never added through this path.
				if (startNodeId > 0 && startNodeElementTypeId > 0 && !IsSelected(startNodeElementTypeId, startNodeId))
				{
					if (AreAllAttachedLinksSelected(startNodeId))
					{
						AddNode(startNodeElementTypeId, startNodeId, ref ssitemCollection);
					}
				}
			}

			// Check the to node.
			if (LinkIDToStopNodeIDMap.Contains(id))
			{
				int toNodeId = 0;

				if (LinkIDToStopNodeIDMap.Contains(id))
				{
					toNodeId = (int)LinkIDToStopNodeIDMap[id];
				}

				int toNodeElementTypeId = 0;

				if (ElementIDToElementTypeIDMap.Contains(toNodeId))
				{
					toNodeElementTypeId = (int)ElementIDToElementTypeIDMap[toNodeId];
				}

				// Same test as for the start node, applied to the stop node.
				if (toNodeId > 0 && toNodeElementTypeId > 0 && !IsSelected(toNodeElementTypeId, toNodeId))
				{
					if (AreAllAttachedLinksSelected(toNodeId))
					{
						AddNode(toNodeElementTypeId, toNodeId, ref ssitemCollection);
					}
				}
			}

			#endregion
		}

		/// <summary>
		/// Polygons have no topology maps, so only the element itself is added.
		/// </summary>
		protected virtual void AddPolygon(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
		{
			if (IsSelected(elementTypeId, id))
			{
				return;
			}

			AddElement(elementTypeId, id, ref ssitemCollection);
		}


		/// <summary>
		/// Removes only the node itself; links attached to it stay selected.
		/// </summary>
		protected virtual void RemoveNode(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
		{
			if (!IsSelected(elementTypeId, id))
			{
				return;
			}

			RemoveElement(elementTypeId, id, ref ssitemCollection);
		}

		/// <summary>
		/// Both end nodes are deselected whatever the state of their other links. Example: with
		/// node 5 selected through links 10 and 11, removing link 10 deselects node 5 while link 11
		/// stays selected.
		/// </summary>
		protected virtual void RemoveLink(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
		{
			if (!IsSelected(elementTypeId, id))
			{
				return;
			}

			RemoveElement(elementTypeId, id, ref ssitemCollection);

			if(LinkIDToStartNodeIDMap.Contains(id))
			{
				int startNodeId = (int)LinkIDToStartNodeIDMap[id];
				
				// Retrieve the start node's element type Id.
				if (ElementIDToElementTypeIDMap.Contains(startNodeId))
				{
					int startNodeElementTypeId = (int)ElementIDToElementTypeIDMap[startNodeId];

					RemoveNode(startNodeElementTypeId, startNodeId, ref ssitemCollection);
				}			
			}

			if(LinkIDToStopNodeIDMap.Contains(id))
			{
				int toNodeId = (int)LinkIDToStopNodeIDMap[id];
				
				// Retrieve the stop node's element type Id.
				if (ElementIDToElementTypeIDMap.Contains(toNodeId))
				{
					int toNodeElementTypeId = (int)ElementIDToElementTypeIDMap[toNodeId];

					RemoveNode(toNodeElementTypeId, toNodeId, ref ssitemCollection);
				}
			}
		}

		protected virtual void RemovePolygon(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
		{
			if (!IsSelected(elementTypeId, id))
			{
				return;
			}

			RemoveElement(elementTypeId, id, ref ssitemCollection);
		}

		#endregion

		#region CacheDomainElementTypes

		/// <summary>
		/// Sorts element types by shape: directed-node, point and reference-node shapes count as
		/// nodes, and polyline shapes count as links. Any other shape falls in neither list, so
		/// AddElementsImpl and RemoveElementsImpl treat it as a polygon.
		/// </summary>
		private void CacheDomainElementTypes()
		{
			IDomainDataSetType domainDataSetType = DomainDataSet.DomainDataSetType();

			// Get the data types.
			DomainElementTypeCollection domainElementTypes = domainDataSetType.DomainElementTypes();

			for (int i = 0; i < domainElementTypes.Count; i++)
			{
				IDomainElementType domainElementType = domainElementTypes[i];
				DomainElementShapeType elementShapeType = domainElementType.DomainElementShapeType();
				int elementTypeId = domainElementType.Id;

				switch (elementShapeType)
				{
					case DomainElementShapeType.DirectedNode:
					case DomainElementShapeType.Point:
					case DomainElementShapeType.ReferenceNode:
						NodeTypes.Add(elementTypeId);
						break;

					case DomainElementShapeType.Polyline:
						LinkTypes.Add(elementTypeId);
						break;
				}
			}

			// Replaces the field's initial empty table with the data set's element-id-to-type map,
			// used for every type lookup of a link or node id.
			ElementIDToElementTypeIDMap = DomainDataSet.DomainElementTypeIDs();
		}

		/// <summary>
		/// Builds the topology maps from an alternative of the active scenario, fetched through
		/// AlternativeManager, reading two node-id fields for each link type.
		/// </summary>
		private void CacheTopology()
		{
			int activeScenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
			IScenario activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioId);
			int topologyAlternativeID = activeScenario.AlternativeID(2);
			IAlternative topologyAlternative = (IAlternative)DomainDataSet.AlternativeManager("HMIDataSetTopology").Element(topologyAlternativeID);

			string[] getFieldNames = new string[] { "HMITopologyStartNodeID", "HMITopologyStopNodeID" };

			foreach (int linkElementTypeId in LinkTypes)
			{
				IAlternativeRecordDataReader descriptor = topologyAlternative.AlternativeRecord(linkElementTypeId).GetDataReader(getFieldNames);
				IHmIDToObjectDictionary linkStartNodeIDs = (IHmIDToObjectDictionary)descriptor.GetValues("HMITopologyStartNodeID");
				IHmIDToObjectDictionary linkStopNodeIDs = (IHmIDToObjectDictionary)descriptor.GetValues("HMITopologyStopNodeID");
				// Both value maps are taken out before the reader is closed and disposed, and only
				// those maps are used afterwards.
				descriptor.Close();
				descriptor.Dispose();

				// Goes through the linkStartNodeIDs.
				IHmIDToObjectDictionaryEnumerator linkStartNodeIDsEnumerator = linkStartNodeIDs.GetEnumerator();
				// Example: link 10 with start node 1 and stop node 2 yields start map 10 to 1,
				// stop map 10 to 2, and attached-link lists node 1: [10] and node 2: [10]. A link
				// whose two ends are the same node is listed twice for it, and a link whose value
				// is null gets no entry.
				while (linkStartNodeIDsEnumerator.MoveNext())
				{
					// Cache the link id and node id.
					if (linkStartNodeIDsEnumerator.Value != null)
					{
						int linkId = linkStartNodeIDsEnumerator.Int32Key;
						int nodeId = (int)linkStartNodeIDsEnumerator.Value;
						LinkIDToStartNodeIDMap[linkId] = nodeId;

						if (!NodeIDToAttachedLinksMap.Contains(nodeId))
						{
							NodeIDToAttachedLinksMap[nodeId] = new HmIDCollection();
						}
						((HmIDCollection)NodeIDToAttachedLinksMap[nodeId]).Add(linkId);
					}
				}

				// Goes through the linkStopNodeIDs.
				IHmIDToObjectDictionaryEnumerator linkStopNodeIDsEnumerator = linkStopNodeIDs.GetEnumerator();
				while (linkStopNodeIDsEnumerator.MoveNext())
				{
					// Cache the link id and node id.
					if (linkStopNodeIDsEnumerator.Value != null)
					{
						int linkId = linkStopNodeIDsEnumerator.Int32Key;
						int nodeId = (int)linkStopNodeIDsEnumerator.Value;
						LinkIDToStopNodeIDMap[linkId] = nodeId;

						if (!NodeIDToAttachedLinksMap.Contains(nodeId))
						{
							NodeIDToAttachedLinksMap[nodeId] = new HmIDCollection();
						}
						((HmIDCollection)NodeIDToAttachedLinksMap[nodeId]).Add(linkId);
					}
				}
			}
		}

		#endregion

		#region fire events

		/// <summary>
		/// Converts the live selection separately for each event, so the two kinds of listeners
		/// receive independent collections.
		/// </summary>
		private void OnSelectionCompleted()
		{
			if (SelectionEnded != null)
			{
				SelectionEnded(this, new MultiSelectExSelectionEndedEventArgs(ConvertToSelectionSetItemCollection(CurrentSelectionInternal), false));
			}

			OnMultiPickSelectionEnded(ConvertToSelectionSetItemCollection(CurrentSelectionInternal), false);
		}

		/// <summary>
		/// A cancelled session reports the saved starting selection, not the live one, with the
		/// cancel flag set.
		/// </summary>
		private void OnSelectionCancelled()
		{
			if (SelectionEnded != null)
			{
				SelectionEnded(this, new MultiSelectExSelectionEndedEventArgs(m_currentSelectionMemento, true));
			}

			OnMultiPickSelectionEnded(m_currentSelectionMemento, true);
		}

		private void OnInteractionModeChanged()
		{
			if (InteractionModeChanged != null)
			{
				InteractionModeChanged(this, new InteractionModeChangedEventArgs(this.InteractionMode));
			}
		}

		private void OnSelectionStyleChanged()
		{
			if (SelectionStyleChanged != null)
			{
				SelectionStyleChanged(this, new MultiSelectSelectionStyleChangedEventArgs(SelectionStyle));
			}
		}

		private void OnSelectionModeChanged()
		{
			if (SelectionModeChanged != null)
			{
				SelectionModeChanged(this, new MultiPickSelectionModeChangedEventArgs(SelectionMode));
			}
		}

		private void OnSelectionCleared()
		{
			if (SelectionCleared != null)
			{
				SelectionCleared(this, EventArgs.Empty);
			}
		}

		#endregion

		#region InitializeMapSelection

		/// <summary>
		/// Clears first, so a cancel replaces the current state rather than merging into it. Ids
		/// are copied into new Hashsets, so the caller's collections are not shared with the live
		/// selection.
		/// </summary>
		private void InitializeInternalSelection(SelectionSetItemCollection currentSelection)
		{
			CurrentSelectionInternal.Clear();
			
			if (currentSelection == null)
				return;
			
			for (int i = 0; i < currentSelection.Count; i++)
			{
				SelectionSetItem sSItem = currentSelection[i];
				
				Hashset hsIds = new Hashset(sSItem.Ids.Count);
				hsIds.AddAll(sSItem.Ids);

				CurrentSelectionInternal.Add(sSItem.ElementTypeId, hsIds);

			}

		}

		/// <summary>
		/// Builds fresh collections on each call, so callers get a snapshot they can alter without
		/// touching the live sets. A type whose set has been emptied by removals still yields an
		/// item with no ids.
		/// </summary>
		private SelectionSetItemCollection ConvertToSelectionSetItemCollection(IHmIDToObjectDictionary selection)
		{
			SelectionSetItemCollection selectionSet = new SelectionSetItemCollection();

			// The selection set item collection is blank.
			if (selection == null)
			{
				return selectionSet;
			}

			IHmIDToObjectDictionaryEnumerator selectionEnumerator = selection.GetEnumerator();
			while (selectionEnumerator.MoveNext())
			{
				Hashset hsIds = (Hashset)selectionEnumerator.Value;

				HmIDCollection cHmIDIds = new HmIDCollection(hsIds.Count);

				// Copy the contents from hsIds to HmIDCollection.
				IEnumerator hsIdsEnumerator = hsIds.GetEnumerator();
				while (hsIdsEnumerator.MoveNext())
				{
					cHmIDIds.Add((int)hsIdsEnumerator.Current);
				}

				// Then pass cHmIDIds in.
				SelectionSetItem item = new SelectionSetItem(selectionEnumerator.Int32Key, cHmIDIds);
				selectionSet.Add(item);
			}

			return selectionSet;
		}

		#endregion

		#region FixSelectionSetItemCollection

		// Special case: when the SelectionSetItem contains elements of a base element type,
		// separate these elements into items of their own element type.
		private SelectionSetItemCollection FixupSelection(SelectionSetItemCollection items)
		{
			// Items of other types pass through as the same objects. For an item of a type that
			// IsBaseElementType accepts, each id is regrouped by the type the element-id map gives
			// it, and ids with no mapping are dropped. Example: an item of type 20 with ids 101,
			// 102 and 103, where 101 and 103 map to type 7 and 102 maps to type 9, becomes a
			// type-7 item with 101 and 103 and a type-9 item with 102.
			if (items == null)
			{
				return null;
			}

			SelectionSetItemCollection fixedItems = new SelectionSetItemCollection();

			for (int i = 0; i < items.Count; i++)
			{
				SelectionSetItem item = items[i];
				int elementTypeId = item.ElementTypeId;

				if (!IsBaseElementType(elementTypeId))
				{
					fixedItems.Add(item);
				}
				else
				{

					HmIDCollection ids = item.Ids;
					IHmIDToObjectDictionary fixedItemMap = new HmIDToObjectHashtable();

					// Determine all element type ids.
					for (int j = 0; j < ids.Count; ++j)
					{
						int id = ids[j];

						object actualElementTypeIdObj = ElementIDToElementTypeIDMap[id];

						if (actualElementTypeIdObj != null)
						{
							int actualElementTypeId = (int)actualElementTypeIdObj;

							if (!fixedItemMap.Contains(actualElementTypeId))
							{
								fixedItemMap.Add(actualElementTypeId, new SelectionSetItem(actualElementTypeId, new HmIDCollection()));
							}

							HmIDCollection fixedItemIds = ((SelectionSetItem)fixedItemMap[actualElementTypeId]).Ids;
							fixedItemIds.Add(id);
						}
					}

					// Construct the result SelectionSetItemCollection out of fixedItemMap.
					IHmIDToObjectDictionaryEnumerator fixedItemMapEnumerator = fixedItemMap.GetEnumerator();
					while (fixedItemMapEnumerator.MoveNext())
					{
						fixedItems.Add((SelectionSetItem)fixedItemMapEnumerator.Value);
					}

				}
			}

			return fixedItems;
		}

		/// <summary>
		/// Recognises a fixed set of five type ids; every other id is kept as its own type by
		/// FixupSelection.
		/// </summary>
		private bool IsBaseElementType(int elementTypeId)
		{
			if (elementTypeId == 57 || elementTypeId == 50
				|| elementTypeId == 21 || elementTypeId == 20
				|| elementTypeId == 22)
			{
				return true;
			}
			return false;
		}

		#endregion

		#region Private Operations

		/// <summary>
		/// The completed flag makes this one-shot: after the first EndSelection or CancelSelection,
		/// further calls raise no ended events.
		/// </summary>
		private void MakeSelectionCompleted()
		{
			if (m_selectionCompleted)
			{
				return;
			}

			m_selectionCompleted = true;

			if (Cancelled)
			{
				OnSelectionCancelled();
			}
			else
			{
				OnSelectionCompleted();
			}

		}


		#endregion

		#region AddElements and  RemoveElementsImpl

		/// <summary>
		/// Dispatch depends on the cached shape lists: node types cascade to links, link types may
		/// add nodes, and every other type is added alone. The returned collection lists only the
		/// ids newly added in this call, grouped by type, and the same collection feeds the
		/// turn-off map.
		/// </summary>
		private SelectionSetItemCollection AddElementsImpl(int elementTypeId, HmIDCollection ids)
		{
			SelectionSetItemCollection ssItemCollection;
			if (IsNodeType(elementTypeId))
			{
				AddNodes(elementTypeId, ids, out ssItemCollection);
			}
			else if (IsLinkType(elementTypeId))
			{
				AddLinks(elementTypeId, ids, out ssItemCollection);
			}
			else
			{
				AddPolygons(elementTypeId, ids, out ssItemCollection);
			}

			TurnOffElements(ssItemCollection);

			DomainSelectionEventChannel.NotifySelectionChanged(ConvertToSelectionSetItemCollection(CurrentSelectionInternal));

			return ssItemCollection;
		}

		/// <summary>
		/// Counterpart of AddElementsImpl: the ids deselected in this call, grouped by type, feed
		/// the turn-on map and are returned.
		/// </summary>
		private SelectionSetItemCollection RemoveElementsImpl(int elementTypeId, HmIDCollection ids)
		{
			SelectionSetItemCollection ssitemCollection;
			if (IsNodeType(elementTypeId))
			{
				RemoveNodes(elementTypeId, ids, out ssitemCollection);
			}
			else if (IsLinkType(elementTypeId))
			{
				RemoveLinks(elementTypeId, ids, out ssitemCollection);
			}
			else
			{
				RemovePolygons(elementTypeId, ids, out ssitemCollection);
			}

			TurnOnElements(ssitemCollection);

			DomainSelectionEventChannel.NotifySelectionChanged(ConvertToSelectionSetItemCollection(CurrentSelectionInternal));

			return ssitemCollection;
		}

		#endregion

		#region  Type Verification Functions  - IsNodeType, IsLinkType

		private bool IsNodeType(int elementTypeId)
		{
			return NodeTypes.Contains(elementTypeId);
		}

		private bool IsLinkType(int elementTypeId)
		{
			return LinkTypes.Contains(elementTypeId);
		}

		#endregion

		#region AddNodes, AddLinks, AddPolygons

		/// <summary>
		/// The result is created before the null check, so null ids give an empty collection rather
		/// than null, and the caller's turn-off and notify steps still run.
		/// </summary>
		private void AddNodes(int elementTypeId, HmIDCollection ids, out SelectionSetItemCollection ssitemCollection)
		{
			ssitemCollection = new SelectionSetItemCollection();
			if (ids == null)
			{
				return;
			}
			for (int i = 0; i < ids.Count; ++i)
			{
				AddNode(elementTypeId, ids[i], ref ssitemCollection);
			}
		}

		private void AddLinks(int elementTypeId, HmIDCollection ids, out SelectionSetItemCollection ssitemCollection)
		{
			ssitemCollection = new SelectionSetItemCollection();
			if (ids == null)
			{
				return;
			}
			for (int i = 0; i < ids.Count; ++i)
			{
				AddLink(elementTypeId, ids[i], ref ssitemCollection);
			}
		}
		private void AddPolygons(int elementTypeId, HmIDCollection ids, out SelectionSetItemCollection ssitemCollection)
		{
			ssitemCollection = new SelectionSetItemCollection();
			if (ids == null)
			{
				return;
			}
			for (int i = 0; i < ids.Count; ++i)
			{
				AddPolygon(elementTypeId, ids[i], ref ssitemCollection);
			}
		}

		#endregion

		#region RemoveNodes, RemoveLinks, RemovePolygons

		private void RemoveNodes(int elementTypeId, HmIDCollection ids, out SelectionSetItemCollection ssitemCollection)
		{
			ssitemCollection = new SelectionSetItemCollection();
			if (ids == null)
			{
				return;
			}
			for (int i = 0; i < ids.Count; ++i)
			{
				RemoveNode(elementTypeId, ids[i], ref ssitemCollection);
			}
		}

		private void RemoveLinks(int elementTypeId, HmIDCollection ids, out SelectionSetItemCollection ssitemCollection)
		{
			ssitemCollection = new SelectionSetItemCollection();
			if (ids == null)
			{
				return;
			}
			for (int i = 0; i < ids.Count; ++i)
			{
				RemoveLink(elementTypeId, ids[i], ref ssitemCollection);
			}
		}

		private void RemovePolygons(int elementTypeId, HmIDCollection ids, out SelectionSetItemCollection ssitemCollection)
		{
			ssitemCollection = new SelectionSetItemCollection();
			if (ids == null)
			{
				return;
			}
			for (int i = 0; i < ids.Count; ++i)
			{
				RemovePolygon(elementTypeId, ids[i], ref ssitemCollection);
			}
		}

		#endregion

		#region  AreAllAttachedLinksSelected

		// Get all attached links to node. Check if all of them are currently selected.
		private bool AreAllAttachedLinksSelected(int nodeId)
		{
			// A node with no entry in the attached-links map counts as fully covered, so the
			// method returns true. Each attached link needs an entry in the element-id map, since
			// a missing one cannot be unboxed to int.
			HmIDCollection attachedLinks = NodeIDToAttachedLinksMap[nodeId] as HmIDCollection;
			if (attachedLinks != null)
			{
				for (int i = 0; i < attachedLinks.Count; i++)
				{
					if (!IsSelected((int)ElementIDToElementTypeIDMap[attachedLinks[i]], attachedLinks[i]))
					{
						return false;
					}
				}
			}

			return true;
		}

		#endregion

		#region AddElement & RemoveElement

		/// <summary>
		/// Adds the id to its type's set, creating the set on first use, then records the id in the
		/// per-call result, either extending that type's item or appending a new one. An id that is
		/// already selected changes nothing, so each id appears at most once per result.
		/// </summary>
		private void AddElement(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
		{
			if (!IsSelected(elementTypeId, id))
			{
				if (!CurrentSelectionInternal.Contains(elementTypeId))
				{
					CurrentSelectionInternal[elementTypeId] = new Hashset();
				}

				((Hashset)CurrentSelectionInternal[elementTypeId]).Add(id);


				#region updates the selection set item collection

				// If found, add id to the SelectionSetItem
				bool found = false;
				for (int i = 0; i < ssitemCollection.Count; i++)
				{
					SelectionSetItem ssItem = ssitemCollection[i];
					if (ssItem.ElementTypeId == elementTypeId)
					{
						ssItem.Ids.Add(id);
						found = true;
						break;
					}
				}

				// If ssitem of this element type doesn't exist, create one
				if (!found)
				{
					SelectionSetItem ssItem = new SelectionSetItem(elementTypeId, new HmIDCollection());
					ssItem.Ids.Add(id);
					ssitemCollection.Add(ssItem);
				}

				#endregion
			}


		}

		/// <summary>
		/// Mirrors AddElement: the removed id is recorded in the per-call result the same way, and
		/// the possibly empty Hashset stays in the live selection.
		/// </summary>
		private void RemoveElement(int elementTypeId, int id, ref SelectionSetItemCollection ssitemCollection)
		{
			// There is not point of removing the element when it's not selected already.
			if (IsSelected(elementTypeId, id))
			{
				Hashset currentSelectedElements = CurrentSelectionInternal[elementTypeId] as Hashset;

				if (currentSelectedElements.Contains(id))
				{
					currentSelectedElements.Remove(id);
				}

				#region updates the SelectionSetItemCollection
				// If found, add id to the SelectionSetItem
				bool found = false;
				for (int i = 0; i < ssitemCollection.Count; i++)
				{
					SelectionSetItem ssItem = ssitemCollection[i];
					if (ssItem.ElementTypeId == elementTypeId)
					{
						ssItem.Ids.Add(id);
						found = true;
						break;
					}
				}

				// If ssitem of this element type doesn't exist, create one
				if (!found)
				{
					SelectionSetItem ssItem = new SelectionSetItem(elementTypeId, new HmIDCollection());
					ssItem.Ids.Add(id);
					ssitemCollection.Add(ssItem);
				}

				#endregion
			}


		}

		#endregion

		#region TurnOffElements, TurnOnElements

		/// <summary>
		/// Pending display changes are kept as a net difference from the start or the last cancel:
		/// an added id that was queued for turn-on just leaves the turn-on set, and any other added
		/// id joins the turn-off set. Example: removing id 8 queues it for turn-on; adding 8 again
		/// removes it from that set and leaves the turn-off set without it.
		/// </summary>
		private void TurnOffElements(SelectionSetItemCollection ssitemCollection)
		{
			if (ssitemCollection == null)
				return;

			for (int i = 0; i < ssitemCollection.Count; i++)
			{
				int ssItemElementTypeId = ssitemCollection[i].ElementTypeId;
				HmIDCollection ssItemIds = ssitemCollection[i].Ids;

				Hashset turnOffElements = ElementsToTurnOffMap[ssItemElementTypeId] as Hashset;
				Hashset turnOnElements = ElementsToTurnOnMap[ssItemElementTypeId] as Hashset;

				if (turnOffElements == null)
				{
					turnOffElements = new Hashset(ssItemIds.Count);
					ElementsToTurnOffMap[ssItemElementTypeId] = turnOffElements;
				}

				if (turnOnElements == null)
				{
					turnOffElements.AddAll(ssItemIds);
				}
				else
				// Also remove the ids in ssItemIds from turnOnElements.
				{
					for (int x = 0; x < ssItemIds.Count; x++)
					{
						if (!turnOnElements.Remove(ssItemIds[x]))
						{
							turnOffElements.Add(ssItemIds[x]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Mirror of TurnOffElements: a removed id that was pending turn-off just leaves that set,
		/// and any other removed id joins the turn-on set. The type's turn-on set is created even
		/// when no id ends up in it.
		/// </summary>
		private void TurnOnElements(SelectionSetItemCollection ssitemCollection)
		{
			if (ssitemCollection == null)
				return;

			for (int i = 0; i < ssitemCollection.Count; i++)
			{
				int ssItemElementTypeId = ssitemCollection[i].ElementTypeId;
				HmIDCollection ssItemIds = ssitemCollection[i].Ids;

				Hashset currentTurnOffElements = ElementsToTurnOffMap[ssItemElementTypeId] as Hashset;
				Hashset currentTurnOnElements = ElementsToTurnOnMap[ssItemElementTypeId] as Hashset;
				if (currentTurnOnElements == null)
				{
					currentTurnOnElements = new Hashset(ssItemIds.Count);
					ElementsToTurnOnMap[ssItemElementTypeId] = currentTurnOnElements;
				}
				// This would be the normal case when first initializing the display.
				if (currentTurnOffElements == null)
				{
					currentTurnOnElements.AddAll(ssItemIds);
				}
				else
				{
					for (int x = 0; x < ssItemIds.Count; x++)
					{
						if (!currentTurnOffElements.Remove(ssItemIds[x]))
						{
							currentTurnOnElements.Add(ssItemIds[x]);
						}
					}
				}
			}
		}
		#endregion

		#region OnMultiPickSelectionEnded

		/// <summary>
		/// Flattens the ids of every item into one list, losing the element types; an id present
		/// under two types appears twice. Does nothing when no handler is attached.
		/// </summary>
		private void OnMultiPickSelectionEnded(SelectionSetItemCollection items, bool cancelled)
		{
			if (MultiPickSelectionEnded == null)
			{
				return;
			}
			// Construct a HmIDCollection from items.
			HmIDCollection ids = new HmIDCollection();
			if (items != null)
			{
				for (int i = 0; i < items.Count; i++)
				{
					ids.AddRange(items[i].Ids);
				}
			}
			MultiPickSelectionEnded(this, new MultiPickSelectionEndedEventArgs(ids, cancelled));
		}

		private  event MultiPickSelectionEndedEventHandler MultiPickSelectionEnded;
		#endregion


		private IDomainDataSet m_domainDataSet;

		private DomainSelectionEventChannel m_eventChannelDomainSelection;

		/// <summary>
		/// Element type id to a Hashset of selected ids of that type; read and written by every
		/// add, remove and cancel.
		/// </summary>
		private IHmIDToObjectDictionary m_currentSelectionInternal = new HmIDToObjectHashtable();

		/// <summary>
		/// Selection as fixed up at construction; restored by CancelSelection and reported when a
		/// session is cancelled.
		/// </summary>
		private SelectionSetItemCollection m_currentSelectionMemento;

		/// <summary>
		/// Per element type, ids added since the start or the last cancel that were not pending
		/// turn-on.
		/// </summary>
		private IHmIDToObjectDictionary m_elementsToTurnOffMap = new HmIDToObjectHashtable();

		/// <summary>
		/// Per element type, ids removed since the start or the last cancel that were not pending
		/// turn-off.
		/// </summary>
		private IHmIDToObjectDictionary m_elementsToTurnOnMap = new HmIDToObjectHashtable();

		System.Collections.IList m_nodeTypes = new System.Collections.ArrayList();
		System.Collections.IList m_linkTypes = new System.Collections.ArrayList();

		/// <summary>
		/// Link id to its start node id, filled by CacheTopology for link types only.
		/// </summary>
		private IHmIDToDoubleDictionary m_linkIdToStartNodeIdMap = new HmIDToDoubleHashtable();
		private IHmIDToDoubleDictionary m_linkIdToStopNodeIdMap = new HmIDToDoubleHashtable();
		/// <summary>
		/// Node id to the HmIDCollection of its attached link ids, with one entry for each link end
		/// that touches the node.
		/// </summary>
		private IHmIDToObjectDictionary m_nodeIdToAttachedLinksMap = new HmIDToObjectHashtable();

		bool m_cancelled = false;

		InteractionMode m_interactionMode;

		private bool m_boolSupportsSelectionStyle = true;
		private bool m_boolSupportsInvertSelection;

		MultiSelectSelectionStyle m_multiSelectSelectionStyle;

		int[] m_ValidElementTypes = null;

		MultiPickSelectionMode m_multiPickSelectionMode;

		/// <summary>
		/// Set by MakeSelectionCompleted and never reset, so each instance finishes one session.
		/// </summary>
		bool m_selectionCompleted;

		private bool m_boolSupportsClearSelection = true;

		private IHmIDToObjectDictionary m_elementIdToElementTypeIdMap = new HmIDToObjectHashtable();

	}
}
