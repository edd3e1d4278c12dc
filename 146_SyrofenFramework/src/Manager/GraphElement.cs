/*
 * Holds one node of a graph tree together with what it charts: the selected scenario ids, a map
 * from selected element id to element type id, and per-element-type maps of available elements,
 * checked elements, checked fields and element managers. UpdateOptions fills the per-type maps
 * from the caller, and UpdateCaches and CheckedElementsList later filter out elements that no
 * longer exist in their data set. Setting Updated to false drops the element and manager maps and
 * raises a flag, so the next UpdateOptions call takes fresh maps. ReadElement and WriteElement
 * persist the node as named attributes on an XML storage stream, and the read side skips
 * attributes by version. Chart type, series label format, collapsed tree nodes, a byte settings
 * stream and observed data series are stored with the node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// A graph tree node whose per-type maps are all keyed by boxed int element type ids; the
	/// selected-elements map instead maps element id to element type id.
	/// </summary>
	public class GraphElement : ElementListManagerElementBase
	{
		#region Constructor
		
		
		/// <summary>
		/// The settings stream starts as an empty MemoryStream. It receives a copy of the manager's
		/// default settings when the manager has any, and its position is left at the end of those
		/// bytes.
		/// </summary>
		public GraphElement(int id, GraphElementManager manager, NumericPresentationManager npm, IDomainDataSet domainDataSet) : base(id, manager)
		{
			m_domainDataSet = domainDataSet;
			m_npm = npm;

			if (manager.DefaultSettings != null)
			{
				SettingsStream.Write(manager.DefaultSettings, 0, manager.DefaultSettings.Length);
			}
		}


		#endregion

		#region Overridden Functions

		/// <summary>
		/// Updates any time the selected scenario id's selected element id's, chosen element id's, or chosen field names change
		/// </summary>
		public void UpdateOptions(HmIDCollection selectedScenarioIDs, IDictionary selectedElements, IDictionary checkedElements, IDictionary selectedFields, IDictionary elementManagers)
		{
			// only save the latest most complete scenario list
			if (IsNewElement || m_SelectedScenarioIDs == null)
			{
				// Keeps the fuller list. For example, if 3 ids are stored and 2 arrive, the 3 are
				// kept; if 3 or more arrive, they replace the stored list.
				if (m_SelectedScenarioIDs == null || selectedScenarioIDs.Count >= m_SelectedScenarioIDs.Count)
				{
					m_SelectedScenarioIDs = selectedScenarioIDs;
				}
			}
			// The available map is replaced when the flag set by SetSelectedElementIdsTypeIds or
			// by Updated = false is raised, and the flag is then lowered.
			if(m_ElementTypeAvailableElementsMap == null || m_flagUpdateSelectedElements)
			{
				m_ElementTypeAvailableElementsMap = selectedElements;
				m_flagUpdateSelectedElements = false;
			}
			// Once ReadElement has cleared IsNewElement, the checked elements, checked fields and
			// managers maps are taken from the caller only while they are null.
			if(m_ElementTypeCheckedElementsMap == null || IsNewElement)
			{
				m_ElementTypeCheckedElementsMap = checkedElements;
			}
			if(m_ElementTypeCheckedFieldsMap == null || IsNewElement)
			{
				m_ElementTypeCheckedFieldsMap = selectedFields;
			}
			if(m_ElementTypeManagersMap == null || IsNewElement)
			{
				m_ElementTypeManagersMap = elementManagers;
			}

			// Updated is set without the clearing that the Updated setter does for false.
			m_Updated = true;
		}

		/// <summary>
		/// Updates the selectedIDS and grosslyaddedIDS caches
		/// </summary>
		public void UpdateCaches()
		{
			#region Get SelectedIDs

			// Runs only when a selected map already exists. It rebuilds that map from scratch as
			// element id to element type id, using only the checked elements that still exist.
			if(m_SelectedElementIdsTypeIdsMap != null && m_ElementTypeCheckedElementsMap != null)
			{
				m_SelectedElementIdsTypeIdsMap = new Hashtable();

				IDictionaryEnumerator enumerator = m_ElementTypeCheckedElementsMap.GetEnumerator();
				IList arrayKeysToRemove = new ArrayList(m_ElementTypeCheckedElementsMap.Count);

				while(enumerator.MoveNext())
				{
					IList modelingElements = (IList)enumerator.Value;
					HmIDCollection invalidIndexLog = new HmIDCollection(modelingElements.Count);
					// check for invalid modeling elements
					for(int i=0; i<modelingElements.Count; i++)
					{
						IModelingElement element = (IModelingElement)modelingElements[i];

						// Ids of zero or below, and ids the element's data set no longer has, are
						// counted as invalid.
						if(element.Id > 0 && element.Manager.DomainDataSet.Exists(element.Id))
						{
							// Hashtable.Add throws if the same element id appears in more than one
							// checked list.
							m_SelectedElementIdsTypeIdsMap.Add(element.Id, element.Manager.DomainDataSet.DomainElementTypeID(element.Id));
						}
						else
						{
							invalidIndexLog.Add(i);
						}
					}
					// Only lists in which every element is invalid are marked. Lists with some
					// valid entries keep their invalid ones, and an empty list matches too (0 ==
					// 0).
					if(invalidIndexLog.Count == modelingElements.Count)
					{
						// Keys are collected here and the lists are cleared after enumeration,
						// because the map is being enumerated at this point.
						arrayKeysToRemove.Add((int)enumerator.Key);
					}
				}

				// Clearing empties the list objects but keeps their keys in the checked map.
				for(int i=0; i<arrayKeysToRemove.Count; i++)
				{
					((IList)m_ElementTypeCheckedElementsMap[arrayKeysToRemove[i]]).Clear();
				}
			}

			#endregion
		}

		/// <summary>
		/// Updates any time the selected scenario id's change
		/// </summary>
		public void UpdateScenario(HmIDCollection selectedScenarioIDs)
		{
			// Replaces the list unconditionally, unlike UpdateOptions, which keeps the longer
			// list.
			m_SelectedScenarioIDs = selectedScenarioIDs;
		}

		/// <summary>
		/// Updates any time chosen field names change
		/// </summary>
		public void UpdateCheckedFields(IDictionary fields)
		{
			// Assigns the map as given. The CheckedFields getter later prunes result fields from
			// it in place.
			m_ElementTypeCheckedFieldsMap = fields;
		}

		/// <summary>
		/// Gives each selected element's type a checked-fields entry, taken from the manager's
		/// default map, when the type has none yet. Existing entries are left alone. The selected
		/// map must be non-null.
		/// </summary>
		public void InitializeCheckedFieldsToDefault()
		{
			IDictionaryEnumerator selectedIdTypesEnum = SelectedElementIDsElementTypeIDs.GetEnumerator();
			while(selectedIdTypesEnum.MoveNext())
			{
				int elementType = (int) selectedIdTypesEnum.Value;
                int elementID   = (int) selectedIdTypesEnum.Key;
				// Reading CheckedFields also prunes stale result fields from the map before the
				// null test.
				if(CheckedFields == null)
				{
					m_ElementTypeCheckedFieldsMap = new Hashtable();
				}
				if(!m_ElementTypeCheckedFieldsMap.Contains(elementType))
				{
					m_ElementTypeCheckedFieldsMap[elementType] = GraphElementManager.DomainManagerSelectedFieldsMap[elementType];
				}
			}
		}

		/// <summary>
		/// Flattens all checked lists into one list of the elements that still exist. The checked
		/// map must not be null.
		/// </summary>
		public IList CheckedElementsList()
		{
			IList selectedElementsList = new ArrayList();
			IDictionaryEnumerator checkedListsEnum = m_ElementTypeCheckedElementsMap.GetEnumerator();
			while(checkedListsEnum.MoveNext())
			{
				IList checkedList = (IList)checkedListsEnum.Value;
				for(int i=0; i<checkedList.Count; i++)
				{
					IModelingElement aModelingElement = (IModelingElement) checkedList[i];
					// Domain elements are checked against their data set, and any other modeling
					// element is checked against that data set's scenario manager.
					if(aModelingElement is IDomainElement)
					{
						if(aModelingElement.Manager.DomainDataSet.Exists(aModelingElement.Id))
						{
							selectedElementsList.Add(checkedList[i]);
						}
					}
					else 
					{
						// Only the scenario manager is consulted here, whatever kind of element
						// this is.
						IModelingElementManager eltMgr = aModelingElement.Manager.DomainDataSet.ScenarioManager;

						if(eltMgr.Exists(aModelingElement.Id))
						{
							selectedElementsList.Add(checkedList[i]);
						}
					}
				}
			}
			return selectedElementsList;
		}

		/// <summary>
		/// Updates any time the graph tree changes
		/// </summary>
		public void SetSelectedElementIdsTypeIds(IDictionary selectedElementIdsTypeIds)
		{
			// Raising the flag makes the next UpdateOptions call replace the available-elements
			// map.
			m_SelectedElementIdsTypeIdsMap = selectedElementIdsTypeIds;
			m_flagUpdateSelectedElements = true;
		}

		/// <summary>
		/// This reads the node from storage.
		/// Elements are not read and linked together as this takes place later on in the update process.
		/// </summary>
		public virtual void ReadElement(IStorageReadStream astream, int aiVersion)
		{
            // The stream must be an XML read stream, or the cast throws.
            IStorageXmlReadStream sarXmlReadStream = (IStorageXmlReadStream)astream;

            // Version gates: ChartType, Expanded, ElementTypeId and observed data need version 2
            // or later, SeriesLabelFormat needs 3, IsDetailedLabels needs 5, and the Id, ParentId
            // and node type attributes need 7. For example, a version 3 node keeps its constructor
            // id, parent -1 and the default IsDetailedLabels of true.
            if (aiVersion > 1)
            {
                // ChartType is assigned to the field directly, so reading it does not regenerate
                // the series label format that is read next.
                ReadChartType(sarXmlReadStream);
            }
            if (aiVersion > 2)
            {
                ReadSeriesLabelFormat(sarXmlReadStream);
            }
			ReadLabel(sarXmlReadStream);
            if (aiVersion > 6)
            {
                int id = ID;
                // When no Id attribute is stored, the current id is kept.
                ID = sarXmlReadStream.ReadIntAttribute("Id", id);
                ParentID = sarXmlReadStream.ReadIntAttribute("ParentId", -1);
                GraphTreeNodeType = (GraphTreeNodeType)sarXmlReadStream.ReadIntAttribute("GraphTreeNodeType", (int)GraphTreeNodeType.Graph);
            }
            if (aiVersion > 1)
            {
                Expanded = sarXmlReadStream.ReadBooleanAttribute("Expanded", false);
            }
            else
            {
                Expanded = false;
            }
			if (aiVersion > 1)
			{
				ReadElementType(sarXmlReadStream);
			}
			// The scenario, element, field, settings and tree state attributes are read for every
			// version.
			ReadScenarios(sarXmlReadStream);
			ReadElements(sarXmlReadStream);
			ReadFields(sarXmlReadStream);
			ReadSettings(sarXmlReadStream);
			ReadTreeState(sarXmlReadStream);
			if (aiVersion > 4)
			{
				this.IsDetailedLabels = sarXmlReadStream.ReadBooleanAttribute("IsDetailedLabels", false);
			}

            if (aiVersion > 1)
            {
                ReadObservedData(sarXmlReadStream, aiVersion);
            }    
            // Clearing IsNewElement stops later UpdateOptions calls from replacing the scenario
            // list and the checked maps once they are set.
            IsNewElement = false;
		}

		/// <summary>
		/// This writes the node to storage.
		/// </summary>
		public virtual void WriteElement(IStorageWriteStream astream)
		{
			// Always writes the full attribute set that ReadElement accepts at version 7 or later,
			// whatever version the node was read from.
			IStorageXmlWriteStream sxws = (IStorageXmlWriteStream) astream;

            sxws.WriteAttribute("Id", ID);
            sxws.WriteAttribute("ParentId", ParentID);
            sxws.WriteAttribute("GraphTreeNodeType", (int)GraphTreeNodeType);
            sxws.WriteAttribute("Expanded", Expanded);

            // Reading SeriesLabelFormat regenerates it when it is empty, so a format is always
            // written.
            WriteChartType(sxws);
            WriteSeriesLabelFormat(sxws);
            WriteLabel(sxws);
			WriteElementType(sxws);
			WriteScenarios(sxws);
			WriteElements(sxws);
			WriteFields(sxws);
			WriteSettings(sxws);
			WriteTreeState(sxws);
			sxws.WriteAttribute("IsDetailedLabels", this.IsDetailedLabels);
            WriteObservedData(sxws);
		}

		/// <summary>
		/// Shares rather than duplicates the source's maps, lists and selections: both nodes then
		/// point at the same dictionary and list objects. Label, Id, ParentID, Expanded and the
		/// settings stream are not copied.
		/// </summary>
		public virtual void Copy(GraphElement source)
		{
			// Observed data items from the source are appended after any items this node already
			// has.
			CopyObservedData(source);
			this.m_SelectedScenarioIDs			= source.SelectedScenarioIDs;
			this.m_SelectedElementIdsTypeIdsMap = source.SelectedElementIDsElementTypeIDs;
			// This reads through the CheckedFields getter, so the source's field map is pruned
			// first.
			this.m_ElementTypeCheckedFieldsMap	= source.CheckedFields;
			this.m_SelectedFieldNames			= source.SelectedFieldNames;
			this.m_ElementTypeAvailableElementsMap     =	source.AvailableElements;
			this.m_ElementTypeCheckedElementsMap	   =	source.CheckedElements;
			this.m_ElementTypeManagersMap			   =	source.ElementManagers;
			this.m_Updated						=	source.Updated;
			this.m_CollapsedNodes				=	source.CollapsedNodes;
			this.m_elementTypeId				=	source.ElementTypeId;
			this.m_SeriesLabelFormat			= source.SeriesLabelFormat;
			this.m_chartType					= source.ChartType;
			this.m_IsDetailedLabels				= source.IsDetailedLabels;
		}

		/// <summary>
		/// If the graph tree is changed then this function must be called or the new tree
		/// nodes will not be listed on the graph
		/// </summary>
		public void AddSelectedElements(IDictionary selectedElementIDsElementTypeIDs)
		{
			// Each entry's value is used as the element type key of the per-type maps, and its key
			// is passed to the manager's Element lookup. Entries whose key is already selected are
			// skipped.
			IDictionaryEnumerator enumer = selectedElementIDsElementTypeIDs.GetEnumerator();
			int iSelectedElementID;
			int iAddedElementTypeID;
			while(enumer.MoveNext())
			{
				iSelectedElementID = (int)enumer.Value;
				iAddedElementTypeID = (int)enumer.Key;

				if(!SelectedElementIDsElementTypeIDs.Contains(iAddedElementTypeID))
				{
					SelectedElementIDsElementTypeIDs[enumer.Key] = enumer.Value;
					if (!AvailableElements.Contains(iSelectedElementID))
					{
						AvailableElements[iSelectedElementID] = new ArrayList();
					}
					if (!CheckedElements.Contains(iSelectedElementID))
					{
						CheckedElements[iSelectedElementID] = new ArrayList();
					}
					if (!CheckedFields.Contains(iSelectedElementID))
					{
						// A type seen for the first time takes its checked fields from the
						// manager's default field map.
						CheckedFields[iSelectedElementID] = GraphElementManager.DomainManagerSelectedFieldsMap[iSelectedElementID];
					}
					// ElementManagers must hold a manager for the type, or the call on the next
					// line throws.
					IModelingElementManager elementManager = (IModelingElementManager)ElementManagers[iSelectedElementID];
					IModelingElement modelingElement = elementManager.Element(iAddedElementTypeID);
					((IList)AvailableElements[iSelectedElementID]).Add(modelingElement);
					((IList)CheckedElements[iSelectedElementID]).Add(modelingElement);
				}
				// The event fires once for each entry processed, including entries that were
				// skipped as already selected.
				OnSelectedElementsChanged();
			}
		}

		/// <summary>
		/// The checked map must hold a list for domainElementType. Returns true as soon as an
		/// element with the given id is found.
		/// </summary>
		public bool IsElementSelected(int domainElementType, int elementId)
		{
			IList list = (IList)CheckedElements[domainElementType];
			for(int i=0; i<list.Count; i++)
			{
				IModelingElement checkedElement = (IModelingElement)list[i];
				if(checkedElement.Id == elementId)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Loops through and updates elements in the graph tree that were replaced during the schema update process.
		/// </summary>
		public void UpdateElementsThatWereReplacedDuringSchemaUpdate(IDataSourceSchemaUpdateResults schemaUpdateResults)
		{
			// Does nothing unless the schema update reports changed element ids.
			if((schemaUpdateResults == null) || !schemaUpdateResults.ElementIdsWereChanged)
			{
				return;
			}

			IDictionaryEnumerator enumer             = SelectedElementIDsElementTypeIDs.GetEnumerator();
			IDictionary           newIDsElementTypes = new Hashtable(SelectedElementIDsElementTypeIDs.Count);

			while(enumer.MoveNext())
			{
				int oldElementTypeId = (int)enumer.Value;
				int oldElementId     = (int)enumer.Key;

				// An element's id is remapped only when its type id changes. For example, an entry
				// 42 → type 5 that maps to type 7 is stored under the id the results give for (7,
				// 42). An entry whose type is unchanged keeps id 42 and type 5.
				int newElementTypeId = DomainElementTypeLibrary.UpdateElementTypeID(oldElementTypeId);

				if(newElementTypeId != oldElementTypeId)
				{
					oldElementId = schemaUpdateResults.GetNewElementIdForOldElementId(newElementTypeId, oldElementId);
				}

				// If two old ids map to the same new id, the later one overwrites the earlier.
				newIDsElementTypes[oldElementId] = newElementTypeId;
			}

			// A new map replaces the old one, so other holders of the old map, such as a node made
			// by Copy, are not updated.
			SelectedElementIDsElementTypeIDs = newIDsElementTypes;
		}

		#endregion

		#region Events

		// During profile tree element selection, ID's are added to the selectedElementIds
		// so the system needs to know of any changes.
		public event System.EventHandler				SelectedElementsChanged;

		#endregion


		#region Public Properties

		public bool IsNewElement
		{
			get { return m_boolisNew; }
			set { m_boolisNew = value; }
		}

		public string SeriesLabelFormat
		{
			get
			{
				// An empty format means the default for the current chart type is built lazily on
				// read.
				if(m_SeriesLabelFormat.Length == 0)
				{
					RefreshSeriesLabelFormat();
				}
				return m_SeriesLabelFormat;
			}
			set { m_SeriesLabelFormat = value; }
		}

		public IList CollapsedNodes
		{
			get
			{
				// The list is created lazily, so the getter never returns null.
				if(m_CollapsedNodes == null)
				{
					m_CollapsedNodes = new ArrayList();
				}
				return m_CollapsedNodes;
			}
		}

		/// <summary>
		/// A one-shot value: the first read returns true and resets the field, and every later read
		/// returns false.
		/// </summary>
		public bool InitialFieldsTreeCollapsedState
		{
			get
			{
				bool initial = m_InitialFieldsTreeCollapsedState;
				m_InitialFieldsTreeCollapsedState = false;
				return initial;
			}
		}

		public GraphElementManager GraphElementManager
		{
			get
			{
				// The cast requires the base manager to be a GraphElementManager.
				return (GraphElementManager)this.m_manager;
			}
		}

		public ObservedDataElementManager ObservedDataElementManager
		{
			get
			{
				// Created lazily with an initial count of 10 series. ReadElement and Copy fill it
				// through this getter.
				if (m_ObservedDataElementManager == null)
				{
					m_ObservedDataElementManager = new ObservedDataElementManager(INITIAL_OBSERVED_DATA_SERIES, NumericPresentationManager);
				}
				return m_ObservedDataElementManager;
			}
		}
		#endregion

		#region Private Properties
		#endregion

		#region Public Properties

		/// <summary>
		/// This is the name of the element that will be dislayed in the elementlistmanager.list control
		/// </summary>
		public override string Label
		{
			get
			{
				return m_Label;
			}
			set
			{
				m_Label = value;
			}
		}

		/// <summary>
		/// Whether the node is expanded or not
		/// Only used when saving and loading.
		/// </summary>
		public bool Expanded
		{
			get
			{
				return m_boolExpanded;
			}
			set
			{
				m_boolExpanded = value;
			}
		}

        public GraphTreeNodeType GraphTreeNodeType
        {
            get
            {
                return m_graphTreeNodeType;
            }
            set
            {
                m_graphTreeNodeType = value;
            }
        }

        public int ParentID
        {
            get
            {
                return m_intParentId;
            }
            set
            {
                m_intParentId = value;
            }
        }

        public string Path
        {
            get
            {
                // Rebuilt on every read by walking the parent chain.
                return GetPath();
            }
        }

		public bool IsDetailedLabels
		{
			get { return m_IsDetailedLabels; }
			set { m_IsDetailedLabels = value; }
		}

		/// <summary>
		/// The scenario id's that were selected when this node is saved
		/// </summary>
		public HmIDCollection SelectedScenarioIDs
		{
			get
			{
				return m_SelectedScenarioIDs;
			}
		}

		/// <summary>
		/// All of the elements and their element types that are selected on the profile tree.
		/// </summary>
		public IDictionary SelectedElementIDsElementTypeIDs
		{
			set
			{
				m_SelectedElementIdsTypeIdsMap = value;
			}
			get
			{
				return m_SelectedElementIdsTypeIdsMap;
			}
		}
		
		public IDictionary ElementManagers
		{
			get
			{
				return m_ElementTypeManagersMap;
			}
		}

		/// <summary>
		/// The field names to display for each element type id.
		/// These field names are loaded from the saved file.
		/// </summary>
		public IDictionary SelectedFieldNames
		{
			get
			{
				if(m_SelectedFieldNames == null)
				{
					m_SelectedFieldNames = new Hashtable();
				}
				return m_SelectedFieldNames;
			}
		}

		/// <summary>
		/// The elements display on the graph.
		/// </summary>
		public IDictionary CheckedElements
		{
			set
			{
				m_ElementTypeCheckedElementsMap = value;
			}
			get
			{
				return m_ElementTypeCheckedElementsMap;
			}
		}
		
		/// <summary>
		/// All of the available elements
		/// </summary>
		public IDictionary AvailableElements
		{
			get
			{
				return m_ElementTypeAvailableElementsMap;
			}
		}

		/// <summary>
		/// The fields to display on the graph.
		/// </summary>
		public IDictionary CheckedFields
		{
			get
			{
				// Reading this property also mutates the map. Result fields whose id is no longer
				// among their record type's field types are removed from each FieldCollection.
				// Null collections and non-result fields are left as they are.
				if(m_ElementTypeCheckedFieldsMap != null)
				{
					IDictionaryEnumerator enumer = m_ElementTypeCheckedFieldsMap.GetEnumerator();
					while(enumer.MoveNext())
					{
						FieldCollection fields = (FieldCollection)enumer.Value;
						if(fields != null)
						{
							// Removal is done after the scan, because a collection cannot be
							// changed while it is being enumerated.
							FieldCollection toRemove = new FieldCollection(fields.Count);
							foreach(IField f in fields)
							{
								if(!CheckIfFieldExists(f))
								{
									toRemove.Add(f);
								}
							}
							foreach(IField f in toRemove)
							{
								fields.Remove(f);
							}
						}
					}
				}

				return m_ElementTypeCheckedFieldsMap;
			}
		}

		/// <summary>
		/// Whether this node has been updated.
		/// Use the GraphElementMananger to set all nodes to updated or not updated.
		/// </summary>
		public bool Updated
		{
			get
			{
				return m_Updated;
			}
			set
			{
				// Setting false drops the available, checked and manager maps and raises the
				// refresh flag. The next UpdateOptions call therefore reloads all three, because
				// each of them is null.
				if(!value)
				{
					m_ElementTypeAvailableElementsMap      = null;
					m_ElementTypeCheckedElementsMap     = null;
					m_ElementTypeManagersMap	    = null;

					m_flagUpdateSelectedElements = true;
				}

				m_Updated = value;
			}
		}

		public bool SelectedElementsUpdated
		{
			get
			{
				return m_flagUpdateSelectedElements;
			}
		}


		/// <summary>
		/// The settings saved to this node by the user.  The settings vary by chart type.
		/// </summary>
		public System.IO.Stream SettingsStream
		{
			get
			{
				return m_SettingStream;
			}
			set
			{
				m_SettingStream = value;
			}
		}

		/// <summary>
		/// The chart type.
		/// </summary>
		public Syrofen.Framework.Adapting.ChartType ChartType
		{
			get
			{
				return m_chartType;
			}
			set
			{
				Syrofen.Framework.Adapting.ChartType oldType = m_chartType;
				m_chartType = value;
				// A change of chart type overwrites any stored or custom series label format with
				// the default for the new type.
				if(oldType != m_chartType)
				{
					RefreshSeriesLabelFormat();
				}
			}
		}

		public int ElementTypeId
		{
			get
			{
				return m_elementTypeId;
			}
			set
			{
				m_elementTypeId = value;
			}
		}

		public IDomainDataSet DomainDataSet
		{
			get
			{
				return m_domainDataSet;
			}
			set
			{
				m_domainDataSet = value;
			}
		}

		private NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return m_npm;
			}
		}

		#endregion

		#region Private functions

		// Builds the node path by prefixing the labels of the parent nodes
		private string GetPath()
		{
			// Walks up through ParentID, prefixing each parent's label and a directory separator.
			// For example, A (id 1, parent -1) ← B (id 2, parent 1) ← C gives "A\B\C" on Windows.
			if (GraphElementManager != null)
			{
				string path = Label;
				List<GraphElement> nodes = new List<GraphElement>(GraphElementManager.Count);

				for (int ni = 0; ni < GraphElementManager.Count; ni++)
				{
					nodes.Add((GraphElement)GraphElementManager.ElementAt(ni));
				}

				// The g.ID != -1 test stops a root, whose ParentID is -1, from matching a node
				// whose own ID is -1.
				GraphElement parent = nodes.Find(g => (g.ID == ParentID) && (g.ID != -1));
				while (parent != null)
				{
					path = parent.Label + System.IO.Path.DirectorySeparatorChar + path;
					parent = nodes.Find(g => (g.ID == parent.ParentID) && (g.ID != -1));
				}

				return path;
			}
			return Label;
		}

		private bool CheckedElementsContains(IList checkedElements, int id, int elementTypeID)
		{
			// An empty checked list counts as containing every id, so WriteElements then saves all
			// selected elements.
			if(checkedElements.Count == 0)
			{
				return true;
			}
			for(int i=0; i<checkedElements.Count; i++)
			{
				IModelingElement aModelingElement = (IModelingElement) checkedElements[i];

				if(aModelingElement.Id == id)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Returns true for any field that is not a result field. A result field counts as existing
		/// only if its record type still lists a field type with the same id.
		/// </summary>
		private bool CheckIfFieldExists(IField field)
		{
			if(field is IResultField)
			{

				IResultField rfield = field as IResultField;
				IResultRecordType rrtype = rfield.ResultRecordType;
				FieldTypeCollection fieldTypes = rrtype.FieldTypes();
				foreach(IFieldType it in fieldTypes)
				{
					IResultFieldType rit = (IResultFieldType) it;
					if(rit.Id == field.Id)
					{
						return true;
					}
				}

				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads the chart type in from storage
		/// </summary>
		public void ReadChartType(IStorageXmlReadStream aisxws)
		{
			// Defaults to a line chart when the attribute is absent.
			m_chartType = (Syrofen.Framework.Adapting.ChartType)(aisxws.ReadIntAttribute("ChartType", (int)Syrofen.Framework.Adapting.ChartType.Line));
		}

		/// <summary>
		/// Reads the series label format from storage
		/// </summary>
		public void ReadSeriesLabelFormat(IStorageXmlReadStream aisxws)
		{
			// Assigned through the property. An empty value makes the getter rebuild the default
			// format later.
			SeriesLabelFormat = aisxws.ReadStringAttribute("SeriesLabelFormat", String.Empty);
		}

		/// <summary>
		/// Reads label attribute from storage
		/// </summary>
		public void ReadLabel(IStorageXmlReadStream aisxws)
		{
			this.Label = aisxws.ReadStringAttribute("Label", String.Empty);
		}

		/// <summary>
		/// Reads in the element type from storage
		/// </summary>
		public void ReadElementType(IStorageXmlReadStream aisxws)
		{
			this.ElementTypeId = aisxws.ReadIntAttribute("ElementTypeId", -1);
		}

		/// <summary>
		/// Reads in the selected scenario ids from storage
		/// </summary>
		public void ReadScenarios(IStorageXmlReadStream aisxws)
		{
			// Each id is stored as its own indexed attribute, "SelectedScenarioIDs_0" through
			// "SelectedScenarioIDs_{count-1}". The loop reads them with no default value.
			int selectedScenarioIDsCount = aisxws.ReadIntAttribute("SelectedScenarioIDs_Count", 0);
			m_SelectedScenarioIDs = new HmIDCollection(selectedScenarioIDsCount);
			for (int i = 0; i < selectedScenarioIDsCount; i++)
			{
				int selectedScenarioID = aisxws.ReadIntAttribute("SelectedScenarioIDs_" + i.ToString(CultureInfo.InvariantCulture));
				m_SelectedScenarioIDs.Add(selectedScenarioID);
			}
		}

		/// <summary>
		/// Reads in the selected elements from storage
		/// </summary>
		public void ReadElements(IStorageXmlReadStream aisxws)
		{
			int selectedElementsCount = aisxws.ReadIntAttribute("SelectedElements_Count", 0);
			// Rebuilds the element id → element type id map from indexed key/value attribute
			// pairs. A repeated key makes Hashtable.Add throw.
			m_SelectedElementIdsTypeIdsMap = new Hashtable();
			for (int i = 0; i < selectedElementsCount; i++)
			{
				int elementIDKey = aisxws.ReadIntAttribute("SelectedElements_Key_" + i.ToString(CultureInfo.InvariantCulture));
				int elementTypeValue = aisxws.ReadIntAttribute("SelectedElements_Value_" + i.ToString(CultureInfo.InvariantCulture));
				m_SelectedElementIdsTypeIdsMap.Add(elementIDKey, elementTypeValue);
			}
		}

		/// <summary>
		/// Reads in the checked fields from storage
		/// </summary>
		public void ReadFields(IStorageXmlReadStream aisxws)
		{
			int idCount = aisxws.ReadIntAttribute("SelectedFields_Count", 0);
			m_SelectedFieldNames = new Hashtable();

			for (int i = 0; i < idCount; i++)
			{
				// Stored type ids are passed through the schema update before use. Names go into
				// SelectedFieldNames as strings; the checked-fields map is not touched here.
				int elementTypeId = DomainElementTypeLibrary.UpdateElementTypeID(
                    aisxws.ReadIntAttribute("SelectedFields_ElementTypeID_" + i.ToString(CultureInfo.InvariantCulture)));
				// If two stored entries map to the same type id, only the first entry's names are
				// read and the later entries are skipped.
				if (m_SelectedFieldNames[elementTypeId] == null)
				{
					m_SelectedFieldNames[elementTypeId] = new ArrayList();
					int nameCount = aisxws.ReadIntAttribute("SelectedFields_FieldName_Count_" + i.ToString(CultureInfo.InvariantCulture));
					ArrayList nameList = new ArrayList();
					for (int j = 0; j < nameCount; j++)
					{
						// Name attributes are keyed as "SelectedFields_FieldName{j}_{i}", with the
						// name index first and the entry index second, matching WriteFields.
						nameList.Add(aisxws.ReadStringAttribute("SelectedFields_FieldName" + j.ToString(CultureInfo.InvariantCulture) + "_" + i.ToString(CultureInfo.InvariantCulture)));
					}
					m_SelectedFieldNames[elementTypeId] = nameList;
				}
			}
		}

		/// <summary>
		/// Reads in the scenario/element tree settings from storage
		/// </summary>
		public void ReadSettings(IStorageXmlReadStream aisxws)
		{
			// Each char must be in 0-255, or Convert.ToByte throws OverflowException. Non-empty
			// settings replace whatever the stream already holds, such as the manager's default
			// settings; an empty value leaves the stream as it is.
			string settings = aisxws.ReadStringAttribute("Settings", String.Empty);
			// Writing starts at the front, so bytes that are read overwrite the default settings
			// copied in by the constructor.
			SettingsStream.Position = 0;
			for (int i = 0; i < settings.Length; i++)
			{
				SettingsStream.WriteByte(Convert.ToByte(settings[i]));
			}
			// SetLength cuts off leftover default bytes. For example, 10 default bytes followed by
			// 4 read chars leave a stream of length 4.
			if (settings.Length > 0)
			{
				SettingsStream.SetLength(settings.Length);
			}
		}

		public void ReadTreeState(IStorageXmlReadStream aisxws)
		{
			int collapsedNodesCount = aisxws.ReadIntAttribute("CollapsedNodes_Count", 0);
			// Replaces any existing list with the stored node strings.
			m_CollapsedNodes = new ArrayList(collapsedNodesCount);
			for (int i = 0; i < collapsedNodesCount; i++)
			{
				string collapsedNode = aisxws.ReadStringAttribute("CollapsedNodes_" + i.ToString(CultureInfo.InvariantCulture));
				CollapsedNodes.Add(collapsedNode);
			}
		}

		/// <summary>
		/// Writes the label attribute to storage
		/// </summary>
		public void WriteLabel(IStorageXmlWriteStream aisxws)
		{
			aisxws.WriteAttribute("Label", Label);
		}

		/// <summary>
		/// Writes the element type id attribute to storage
		/// </summary>
		public void WriteElementType(IStorageXmlWriteStream aisxws)
		{
			aisxws.WriteAttribute("ElementTypeId", ElementTypeId);
		}

		/// <summary>
		/// Writes the chart type to storage
		/// </summary>
		public void WriteChartType(IStorageXmlWriteStream aisxws)
		{
			aisxws.WriteAttribute("ChartType", (int)ChartType);
		}

		/// <summary>
		/// Writes the series label format to storage
		/// </summary>
		public void WriteSeriesLabelFormat(IStorageXmlWriteStream aisxws)
		{
			aisxws.WriteAttribute("SeriesLabelFormat", SeriesLabelFormat);
		}

		/// <summary>
		/// Writes the selected scenarios  to storage
		/// </summary>
		public void WriteScenarios(IStorageXmlWriteStream aisxws)
		{
			// A null scenario list is written as a count of 0.
			int selectedScenarioIDsCount = m_SelectedScenarioIDs == null ? 0 : m_SelectedScenarioIDs.Count;
			aisxws.WriteAttribute("SelectedScenarioIDs_Count", selectedScenarioIDsCount);
			for (int i = 0; i < selectedScenarioIDsCount; i++)
			{
				aisxws.WriteAttribute("SelectedScenarioIDs_" + i.ToString(CultureInfo.InvariantCulture), m_SelectedScenarioIDs[i]);
			}
		}

		/// <summary>
		/// Writes the selected elements to storage
		/// Only saves the checked elements
		/// </summary>
		public void WriteElements(IStorageXmlWriteStream aisxws)
		{
			// When the selected map is null, nothing is written, and ReadElements then reads a
			// count of 0.
			if(m_SelectedElementIdsTypeIdsMap != null)
			{
				// Loop through and save all of the selected and checked elements
				IList checkedElementIdsList = new ArrayList();
				if(m_ElementTypeCheckedElementsMap != null)
				{
					// Only existing checked elements are used to filter, so a checked element that
					// has been deleted drops its selection from the file.
					checkedElementIdsList = CheckedElementsList();
				}
				IDictionaryEnumerator enumer = m_SelectedElementIdsTypeIdsMap.GetEnumerator();
				int count = 0;
				int aiKey;
				int aiValue;
				// The first pass only counts matches, so the count attribute agrees with the
				// number of entries the second pass writes.
				while(enumer.MoveNext())
				{
					aiKey	   = (int) enumer.Key;
					aiValue = (int) enumer.Value;
					if (CheckedElementsContains(checkedElementIdsList, aiKey, aiValue))
					{
						count++;
					}
				}

				aisxws.WriteAttribute("SelectedElements_Count", count);

				enumer = m_SelectedElementIdsTypeIdsMap.GetEnumerator();
				count = 0;
				while(enumer.MoveNext())
				{
					aiKey = (int) enumer.Key;
					aiValue = (int) enumer.Value;
					if (CheckedElementsContains(checkedElementIdsList, aiKey, aiValue))
					{
						// Entries are renumbered from 0 with no gaps, as ReadElements expects,
						// even when some selected elements are skipped.
						aisxws.WriteAttribute("SelectedElements_Key_" + count.ToString(CultureInfo.InvariantCulture), (int)enumer.Key);
						aisxws.WriteAttribute("SelectedElements_Value_" + count.ToString(CultureInfo.InvariantCulture), (int)enumer.Value);
						count++;
					}
				}
			}
		}

		/// <summary>
		/// Writes the checked fields to storage
		/// </summary>
		public void WriteFields(IStorageXmlWriteStream aisxws)
		{
			// Live checked fields win. Without them, the names read from the file are written back
			// unchanged, so a loaded node that was never updated keeps its field choices.
			if (m_ElementTypeCheckedFieldsMap != null)
			{
				aisxws.WriteAttribute("SelectedFields_Count", m_ElementTypeCheckedFieldsMap.Count);
				IDictionaryEnumerator enumer = m_ElementTypeCheckedFieldsMap.GetEnumerator();
				int count = 0;
				while (enumer.MoveNext())
				{
					aisxws.WriteAttribute("SelectedFields_ElementTypeID_" + count.ToString(CultureInfo.InvariantCulture), (int)enumer.Key);
					// Each value must be a FieldCollection, and only the field names are saved.
					aisxws.WriteAttribute("SelectedFields_FieldName_Count_" + count.ToString(CultureInfo.InvariantCulture), ((FieldCollection)enumer.Value).Count);
					for (int i = 0; i < ((FieldCollection)enumer.Value).Count; i++)
					{
						aisxws.WriteAttribute("SelectedFields_FieldName" + i.ToString(CultureInfo.InvariantCulture) + "_" + count.ToString(CultureInfo.InvariantCulture), ((FieldCollection)enumer.Value)[i].Name);
					}
					count++;
				}
			}
			else
			{
				int j = 0;
				int iFieldCount = m_SelectedFieldNames == null ? 0 : m_SelectedFieldNames.Count;
				if (m_SelectedFieldNames != null)
				{
					IDictionaryEnumerator idict = m_SelectedFieldNames.GetEnumerator();
					while (idict.MoveNext())
					{
						int elementType = (int)idict.Key;
						IList arrayOfName = (IList)idict.Value;
						aisxws.WriteAttribute("SelectedFields_ElementTypeID_" + j.ToString(CultureInfo.InvariantCulture), elementType);
						aisxws.WriteAttribute("SelectedFields_FieldName_Count_" + j.ToString(CultureInfo.InvariantCulture), arrayOfName.Count);
						for (int i = 0; i < arrayOfName.Count; i++)
						{
							aisxws.WriteAttribute("SelectedFields_FieldName" + i.ToString(CultureInfo.InvariantCulture) + "_" + j.ToString(CultureInfo.InvariantCulture), (string)arrayOfName[i]);
						}
						j++;
					}
				}
				// This branch writes the count after the entries, with the same value and layout
				// as the first branch.
				aisxws.WriteAttribute("SelectedFields_Count", iFieldCount);
			}
		}

		/// <summary>
		/// Writes the settings to storage
		/// </summary>
		public void WriteSettings(IStorageXmlWriteStream aisxws)
		{
			// Each byte becomes one char in the range 0–255, which ReadSettings converts back with
			// Convert.ToByte. The stream position is left at the end.
			SettingsStream.Position = 0;
			byte[] bytes = new byte[SettingsStream.Length];
			SettingsStream.Read(bytes, 0, (int)SettingsStream.Length);
			StringBuilder builder = new StringBuilder(bytes.Length);
			for (int count = 0; count < bytes.Length; count++)
			{
				builder.Append(Convert.ToChar(bytes[count]));
			}
			aisxws.WriteAttribute("Settings", builder.ToString());
		}

		public void WriteTreeState(IStorageXmlWriteStream aisxws)
		{
			// Reading through the getter creates an empty list if none exists, so a count of 0 is
			// written.
			aisxws.WriteAttribute("CollapsedNodes_Count", CollapsedNodes.Count);
			for (int i = 0; i < CollapsedNodes.Count; i++)
			{
				aisxws.WriteAttribute("CollapsedNodes_" + i.ToString(CultureInfo.InvariantCulture), (string)CollapsedNodes[i]);
			}
		}

		private void CopyObservedData(GraphElement source)
		{
			int sourceCount = source.ObservedDataElementManager.Count;
			ObservedDataElement observedDataItem = null;
			for (int i = 0; i < sourceCount; i++)
			{
				observedDataItem = (ObservedDataElement)source.ObservedDataElementManager.ElementAt(i);
				// The same item objects are added to both managers; the items are not duplicated.
				this.ObservedDataElementManager.Add(observedDataItem);
			}
		}

		private void ReadObservedData(IStorageXmlReadStream aisxws, int version)
		{
			// The version is passed on so the observed data manager can apply its own version
			// rules.
			this.ObservedDataElementManager.Read(aisxws, version);
		}

		private void WriteObservedData(IStorageXmlWriteStream aisxws)
		{
			this.ObservedDataElementManager.Write(aisxws);
		}

		private void OnSelectedElementsChanged()
		{
			// No handler attached means no call is made.
			if(SelectedElementsChanged != null)
			{
				SelectedElementsChanged(this, new EventArgs());
			}
		}

		private void RefreshSeriesLabelFormat()
		{
			// Profile charts leave the element label out of the default format; every other chart
			// type includes it first.
			if(m_chartType == Syrofen.Framework.Adapting.ChartType.Profile)
			{
				m_SeriesLabelFormat = GraphSeriesLabelFormatParameterNames.ScenarioLabel + " - " + GraphSeriesLabelFormatParameterNames.FieldLabel;
			}
			else
			{
				m_SeriesLabelFormat = GraphSeriesLabelFormatParameterNames.ElementLabel + " - " + GraphSeriesLabelFormatParameterNames.ScenarioLabel + " - " + GraphSeriesLabelFormatParameterNames.FieldLabel;
			}
		}

		#endregion

		#region Member fields

		/// <summary>
		/// True until ReadElement runs. While true, UpdateOptions keeps replacing the scenario list
		/// and the checked maps.
		/// </summary>
		private bool							m_boolisNew = true;
		/// <summary>
		/// Kept as true when a stored node is older than version 5.
		/// </summary>
		private bool							m_IsDetailedLabels		= true;

		private string							m_Label;
		private string							m_SeriesLabelFormat = String.Empty;
		/// <summary>
		/// Holds raw settings bytes, round-tripped through a string of 0–255 chars by WriteSettings
		/// and ReadSettings.
		/// </summary>
		private System.IO.Stream				m_SettingStream = new System.IO.MemoryStream();
		private HmIDCollection					m_SelectedScenarioIDs;
		/// <summary>
		/// -1 is the default used when no ElementTypeId attribute is stored.
		/// </summary>
		private int								m_elementTypeId = -1;
		/// <summary>
		/// Maps element id → element type id, both as boxed ints.
		/// </summary>
		private IDictionary						m_SelectedElementIdsTypeIdsMap;
		/// <summary>
		/// Maps element type id → list of field name strings, as read from storage. It is written
		/// back only while the checked-fields map is null.
		/// </summary>
		private IDictionary						m_SelectedFieldNames;
		private IDictionary						m_ElementTypeAvailableElementsMap;
		/// <summary>
		/// Maps element type id → list of IModelingElement. It is emptied by Updated = false and
		/// filtered by UpdateCaches.
		/// </summary>
		private IDictionary						m_ElementTypeCheckedElementsMap;
		/// <summary>
		/// Maps element type id → FieldCollection, and is pruned whenever CheckedFields is read.
		/// </summary>
		private IDictionary						m_ElementTypeCheckedFieldsMap;
		private IDictionary						m_ElementTypeManagersMap;
		private IList							m_CollapsedNodes;
		private bool							m_Updated;
		/// <summary>
		/// When raised, the next UpdateOptions call replaces the available-elements map.
		/// </summary>
		private bool							m_flagUpdateSelectedElements;
		private bool							m_InitialFieldsTreeCollapsedState = true;


		private Syrofen.Framework.Adapting.ChartType m_chartType = Syrofen.Framework.Adapting.ChartType.Line;
        private GraphTreeNodeType m_graphTreeNodeType = GraphTreeNodeType.Graph;
        /// <summary>
        /// -1 marks a root node and ends the walk in GetPath.
        /// </summary>
        private int m_intParentId = -1;
        private bool m_boolExpanded;

		private ObservedDataElementManager m_ObservedDataElementManager;
		const int INITIAL_OBSERVED_DATA_SERIES = 10;

		private NumericPresentationManager m_npm;
		private IDomainDataSet m_domainDataSet;

		#endregion
	}
}
