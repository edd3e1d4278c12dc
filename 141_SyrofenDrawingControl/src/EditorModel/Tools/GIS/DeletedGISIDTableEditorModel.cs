/*
 * Lists model elements that still have entries in the project's deleted GIS ID map, and lets the
 * user drop those entries or bring the elements back. RetrieveAllElementIDs supplies the rows;
 * sorting and filtering run over that list after non-positive ids are removed.
 * RestoreElements(ids) works in three steps, and the order matters. ProcessSelectedRows groups the
 * chosen ids by element type in SelectionSetItems, adding or creating end nodes for links.
 * RestoreElements() then undoes a grouped remove per type, and DisplayMessage reports the counts.
 * Whenever rows are removed or restored, m_unfilteredCount is recomputed from the full deleted-ID
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Syrofen.Domain; 
using Syrofen.Domain.ModelingObjects; 
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager; 
using Syrofen.Framework.Support;  
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;

using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Control.Support.Tools.GIS;

using StringTable = Syrofen.Support.Support.TextManager;

namespace Syrofen.Drawing.Control.EditorModel.Tools.GIS
{
    public class DeletedGISIDTableEditorModel : GraphicalDomainElementEditorModelBase, ITableEditorModel, IFlexTableWrapperedEditorModel
    {
        #region Members

        /// <summary>
        /// Built on first use by CreateFieldIDToFieldMap and then cached; its keys match the field
        /// names used by InitializeColumnDefinitions.
        /// </summary>
        private IDictionary m_fieldIDToFieldMap;
        private IList m_listColumnDefinitions;
        /// <summary>
        /// Number of distinct element ids in the deleted GIS ID map; it ignores the selection and
        /// any filter. RemoveIndices and RestoreElements refresh it.
        /// </summary>
        private int m_unfilteredCount;

        #endregion

        #region Constructors

        public DeletedGISIDTableEditorModel(
            string aname,
            int elementTypeID,
            NumericPresentationManager anpm,
            DomainElementEventChannel achannel,
            UndoManager aundomanager,
            IDomainProject aprojectDomain,
            IApplicationModel aapplicationmodel,
            IMessageHandler messageHandler,
            IGraphicalParentFormUIModel parentFormUIModel) : base(aname, elementTypeID, null, anpm, achannel, aundomanager, aprojectDomain, aapplicationmodel, parentFormUIModel)
        {
            // The initial count is taken from the element id list as it stands after the base
            // constructor. Column definitions are built last because they look up field
            // definitions by name.
            m_unfilteredCount = ElementIds.Count;
            MessageHandler = messageHandler;
            SelectionSetItems = new Dictionary<int, SelectionSetItem>();
            InitializeColumnDefinitions();
        }
        #endregion

        #region ITableEditorModel Members

        /// <summary>
        /// Commits the collection of adapted domain elements' changes.
        /// </summary>
        public override int Commit()
        {
            return base.Commit();
        }

        /// <summary>
        /// Returns a label value for a row with index aindex.
        /// </summary>
        /// <param name="aindex">Row to get value from.</param>
        /// <returns>Translated Label value at row index aindex.</returns>
        public string GetRowLabelAt(int aindex)
        {
            // Reads the row's value through the "Label" definition's positioning interface, so the
            // label is fetched by row index rather than by element id.
            IPositioningFieldDefinition positionField = FieldDefinitionNamed("Label") as IPositioningFieldDefinition;
            return StringTable.Current["hfe.FlexTableEditorModelElementIDElementValue", new string[] { ElementIdAt(aindex).ToString(), positionField.GetValueAt(aindex).ToString() }];

        }

        #endregion

        #region IFlexTableWrapperedEditorModel Members
        public void InitializeUsingWrapper(IFlexGridTableEditorModel tableModel)
        {
            
        }
        #endregion

        /// <summary>
        /// Drops every GIS ID link for each chosen row and then reports those ids as removed. Rows
        /// whose id is zero or negative are skipped. For example, if indices {0, 2} map to ids 15
        /// and -1, only element 15 loses its links.
        /// </summary>
        public override void RemoveIndices(IList aindices)
        {
            if (aindices.Count == 0)
                return;

            // Capacity is the number of indices, but only the ids that pass the check below are
            // added.
            HmIDCollection deletedIDs = new HmIDCollection(aindices.Count);

            IDomainDataSetGISIDLinks links = Project.DomainDataSet as IDomainDataSetGISIDLinks;

            for (int i = 0; i < aindices.Count; i++)
            {
                int id = ElementIdAt((int)aindices[i]);
                if (id > 0)
                {
                    links.DeleteAllGISIDs(id);
                    deletedIDs.Add(id);
                }
            }

            // Recounted from the map itself, because one element may appear under several deleted
            // GIS IDs.
            m_unfilteredCount = RetrieveAllElementIDs().Count;

            // Raised with element type 0, so the HandleElementsChanged override below clears its
            // stored type both during and after the call.
            HandleElementsChanged(this, new DomainElementsChangedEventArgs(
                   0, ElementChangeType.ElementsRemoved, deletedIDs, new HmIDCollection(), Project));            
        }

        /// <summary>
        /// A null argument means "restore the current row only": a one-item collection is built
        /// from the element at Position.
        /// </summary>
        public void RestoreElements(HmIDCollection ids)
        {
            if (ids == null)
            {
                ids = new HmIDCollection();
                ids.Add(ElementIdAt(Position));
            }

            IList<string> createdNodes = new List<string>(ids.Count);
            IList<string> restoredNodes = new List<string>(ids.Count);

            // This must run before RestoreElements(), because it fills SelectionSetItems, which
            // that method walks. It also creates or queues the missing end nodes of links.
            ProcessSelectedRows(ids, createdNodes, restoredNodes);

            SelectionSetItemCollection restoredItems = RestoreElements();

            DisplayMessage(createdNodes, restoredNodes, restoredItems);

            m_unfilteredCount = RetrieveAllElementIDs().Count;

            // An empty list is passed with ItemsModified, so listeners refresh the whole table.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
        }

        /// <summary>
        /// Returns true if some link among the ids refers to a start or stop node that is neither
        /// in the ids nor present in the dataset. Ids not available in the GIS ID links are
        /// ignored. The loop stops at the first link that finds such a node.
        /// </summary>
        public bool HasMissingNodes(HmIDCollection ids)
        {
            IDomainDataSetGISIDLinks links = Project.DomainDataSet as IDomainDataSetGISIDLinks;

            ReferenceField startNodeIDField = new ReferenceField(Project.DomainDataSet.FieldManager.DomainElementField(
                "HMITopologyStartNodeID", 2, 21) as IEditField);
            ReferenceField toNodeIDField = new ReferenceField(Project.DomainDataSet.FieldManager.DomainElementField(
                "HMITopologyStopNodeID", 2, 21) as IEditField);

            bool result = false;

            for (int index = 0; index < ids.Count; index++)
            {
                int id = ids[index];

                if (links.IsElementAvailable(id))
                {
                    int elementType = Project.DomainDataSet.DomainElementTypeID(id);
                    if (IsLinkType(elementType))
                    {
                        int currentNodeID;

                        currentNodeID = (int)startNodeIDField.GetValue(id);
                        // A node that is itself being restored counts as present, even though it
                        // does not exist yet.
                        if (!ids.Contains(currentNodeID))
                        {
                            if (!Project.DomainDataSet.Exists(currentNodeID))
                            {
                                result |= true;
                            }
                        }

                        currentNodeID = (int)toNodeIDField.GetValue(id);
                        if (!ids.Contains(currentNodeID))
                        {
                            if (!Project.DomainDataSet.Exists(currentNodeID))
                            {
                                result |= true;
                            }
                        }
                    }

                    // The check sits inside the availability branch, so the loop only ends after
                    // an available element.
                    if (result)
                    {
                        break;
                    }
                }
            }

            return result;
        }
        #region Properties

        /// <summary>
        /// The table is read-only except for removal. Users may sort it and resize column widths,
        /// but nothing else.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        public override bool AllowRemove
        {
            get { return true; }
        }

        public int UnfilteredCount
        {
            get { return m_unfilteredCount; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return true; }
        }

        public IList ColumnDefinitions
        {
            get
            {
                // Created lazily, because the constructor fills this list through the getter.
                if (m_listColumnDefinitions == null) m_listColumnDefinitions = new ArrayList();
                return m_listColumnDefinitions;
            }
        }

        /// <summary>
        /// Maps an element type id to the ids queued for restore. ProcessSelectedRows and CheckNode
        /// fill it, and RestoreElements() reads it.
        /// </summary>
        public IDictionary<int, SelectionSetItem> SelectionSetItems
        {
            get;
            private set;
        }

        private IMessageHandler MessageHandler
        {
            get;
            set;
        }

        #endregion

        #region TableEditorModelBase Overrides

        /// <summary>
        /// With no sort and no filter, the rows are the selected ids (non-positive ones removed)
        /// or, if there is no selection, every deleted-GIS element. Otherwise the same base list
        /// goes through GISIDsFilterSortLibrary's data view.
        /// </summary>
        protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
        {
            if (sortContexts.Count == 0 && filterContexts.Count == 0)
                return new GenericHmIDDelayedCollection(SelectedIds != null? RemoveInvalidIDs(SelectedIds) : RetrieveAllElementIDs());
            else
            {
                GISIDsFilterSortLibrary sortFilterConnector =
                    new GISIDsFilterSortLibrary(SelectedIds != null ? RemoveInvalidIDs(SelectedIds) : RetrieveAllElementIDs());

                // The filter's own id list is also stripped of zero and negative ids, so it stays
                // consistent with the base list.
                filterContexts.IdsToFilter = RemoveInvalidIDs(filterContexts.IdsToFilter);

                return sortFilterConnector.SelectElementIDsWithDataView(filterContexts, sortContexts);
            }
           
        }

        #endregion

        #region ElementEditorModelBase overrides
        /// <summary>
        /// Initializes the collection of field definitions.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Defines five fields in this order: element id, label, element type derived from the
            // element id, GIS ID count, and the GIS ID list.
            IField field = null;
            field = Project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.AdditionalDataSetType, 0);
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            field = Project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.AdditionalDataSetType, 0);
            FieldDefinitions.Add(new GISIDDomainFieldDefinition(this, field, field.Name, string.Empty));

            // The element-type column is computed by wrapping the ElementID field rather than by
            // reading a stored field.
            field = new GISIDElementTypeField(Project.DomainDataSet, Project.DomainDataSet.FieldManager.ModelingElementField("ElementID",
                ModelingElementType.AdditionalDataSetType, 0));
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));
            
            field = Project.DomainDataSet.FieldManager.ModelingElementField("HMIModelingElementGISIDsCount", ModelingElementType.AdditionalDataSetType, 0);
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, 0));

            field = Project.DomainDataSet.FieldManager.ModelingElementField("GISIDs", ModelingElementType.AdditionalDataSetType, 0);
            FieldDefinitions.Add(new GISIDDomainFieldDefinition(this, field, field.Name, string.Empty));

            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
        }

        /// <summary>
        /// The undo action is built for the element type of the row being edited, as looked up from
        /// EditId.
        /// </summary>
        protected override IUndoableAction NewUndoableModifyAction()
        {
            int domainDataSetType = Project.DomainDataSet.DomainElementTypeID(EditId);
            IDomainElementManager domainElementManager = Project.DomainDataSet.DomainElementManager(domainDataSetType);

            return new UndoableGISIDModifyAction(this, domainDataSetType, EditId,
                domainElementManager, DomainElementEventChannel, Project);
        }

        #region Low-level element editor internals.

        protected override void InitializeElementIds()
        {
            // The dictionary is only ensured to exist and left empty; the rows come solely from
            // the deleted GIS ID map.
            if (SupportedDomainElementTypes == null)
                SupportedDomainElementTypes = new Dictionary<int, IDomainElementManager>();

            ElementIds = RetrieveAllElementIDs();
        }

        protected override bool ShouldHandleElementsChanged(int elementTypeId)
        {
            // Change notifications are handled only when their element type equals this model's
            // ElementTypeID. The HandleElementsChanged override sets that type for the length of
            // each call.
            return ElementTypeID == elementTypeId;
        }

        #endregion

        #endregion

        protected override string HasCalculationMessagesNowFieldName { get { return null; } }

        public override IDictionary FieldIDToFieldMap
        {
            get
            {
                if (m_fieldIDToFieldMap == null)
                    m_fieldIDToFieldMap = CreateFieldIDToFieldMap();
                return m_fieldIDToFieldMap;
            }
        }


        #region Private Methods

        /// <summary>
        /// Keeps only the strictly positive ids, in their original order; null gives null. For
        /// example, [4, 0, -3, 8] becomes [4, 8].
        /// </summary>
        private HmIDCollection RemoveInvalidIDs(HmIDCollection selectedIDs)
        {
            if (selectedIDs == null)
                return null;

            HmIDCollection ids = new HmIDCollection(selectedIDs.Count);

            for (int i = 0; i < selectedIDs.Count; i++)
            {
                if (selectedIDs[i] > 0)
                    ids.Add(selectedIDs[i]);
            }

            return ids;
        }

        /// <summary>
        /// Restores everything queued in SelectionSetItems as one "mass restore" composite, by
        /// undoing a remove action per element type. It also sorts the ids for the summary:
        /// link-type ids go into the second item, and all others into the first.
        /// </summary>
        private SelectionSetItemCollection RestoreElements()
        {
            SelectionSetItemCollection restoredItems = new SelectionSetItemCollection();
            restoredItems.Add(new SelectionSetItem(20, new HmIDCollection()));
            restoredItems.Add(new SelectionSetItem(21, new HmIDCollection()));
            CompositeUndoableAction restoreGroupAction = Project.UndoManager.NewCompositeUndoableAction("mass restore");

            foreach (KeyValuePair<int, SelectionSetItem> pair in SelectionSetItems)
            {
                // Each type group is first announced as removed from this table, using that
                // group's type id, so the rows leave the list before the elements return.
                HandleElementsChanged(this, new DomainElementsChangedEventArgs(
                   pair.Key, ElementChangeType.ElementsRemoved, pair.Value.Ids, new HmIDCollection(), Project));

                IDomainElementManager de = Project.DomainDataSet.DomainElementManager(pair.Key);
                UndoableDomainElementRemoveAction undoableNewElementAction = new UndoableDomainElementRemoveAction(pair.Key, de,
                    ((IDomainApplicationModel)ApplicationModel).DomainElementEventChannel, Project, pair.Value.Ids);

                restoreGroupAction.AddAction(undoableNewElementAction); 
                if (IsLinkType(pair.Key))
                    restoredItems[1].Ids.AddRange(pair.Value.Ids);
                else
                    restoredItems[0].Ids.AddRange(pair.Value.Ids);
            }

            // Undoing the grouped remove actions brings back all queued types in a single step.
            restoreGroupAction.UndoAction();

            return restoredItems;
        }

        /// <summary>
        /// For each link among the ids, checks both end nodes: the start node against the first
        /// geometry point and the stop node against the last. Every id, link or not, is then added
        /// to SelectionSetItems under its own element type.
        /// </summary>
        private void ProcessSelectedRows(HmIDCollection ids, IList<string> createdNodes, IList<string> restoredNodes)
        {
            ReferenceField startNodeIDField = new ReferenceField(Project.DomainDataSet.FieldManager.DomainElementField(
                "HMITopologyStartNodeID", 2, 21) as IEditField);
            ReferenceField toNodeIDField = new ReferenceField(Project.DomainDataSet.FieldManager.DomainElementField(
                "HMITopologyStopNodeID", 2, 21) as IEditField);

            IGeometryPolylineField geom = Project.DomainDataSet.FieldManager.DomainElementField(
                    "HMIGeometry", 1, 21) as IGeometryPolylineField;

            for (int index = 0; index < ids.Count; index++)
            {
                int id = ids[index];
                int elementType = Project.DomainDataSet.DomainElementTypeID(id);

                if (IsLinkType(elementType))
                {
                    GeometryPoint[] points = geom.GetPoints(id);

                    CheckNode(ids, startNodeIDField, elementType, id, points[0], restoredNodes, createdNodes);
 
                    CheckNode(ids, toNodeIDField, elementType, id, points[points.Length - 1], restoredNodes, createdNodes);	
                }

                if (!SelectionSetItems.ContainsKey(elementType))
                    SelectionSetItems.Add(elementType, new SelectionSetItem(elementType, new HmIDCollection()));
                SelectionSetItems[elementType].Ids.Add(ids[index]);
            }
        }

        /// <summary>
        /// The message treats the first restored item as nodes and the second as links. The node
        /// total it reports is pre-existing nodes plus newly added ones, each counted by label. No
        /// message is shown when MessageHandler is null.
        /// </summary>
        private void DisplayMessage(IList<string> createdNodes, IList<string> restoredNodes, SelectionSetItemCollection restoredItems)
        {
            int totalRestoredCount = restoredItems[0].Ids.Count + restoredItems[1].Ids.Count;
            int restoredNodeCount = restoredItems[0].Ids.Count;
            int restoredLinkCount = restoredItems[1].Ids.Count;
            int preExistingNodeCount = restoredNodes.Count;
            int newlyAddedNodeCount = createdNodes.Count;

            if (MessageHandler != null)
                MessageHandler.ShowWarning(StringTable.Current["DGISID_Summary", new string[] {totalRestoredCount.ToString(), restoredLinkCount.ToString(), 
                        restoredNodeCount.ToString(), (preExistingNodeCount + newlyAddedNodeCount).ToString(), preExistingNodeCount.ToString(), newlyAddedNodeCount.ToString()}]);
       }
            
       

        /// <summary>
        /// Handles one end of a link. If the node is among the ids or already exists, nothing
        /// happens. If the deleted map still knows the node, it is queued for restore once and its
        /// label is recorded. Otherwise a new node is built at the link's end point.
        /// </summary>
        private void CheckNode (HmIDCollection ids, ReferenceField nodeIDField, int linkElementTypeID, int linkID, GeometryPoint point, 
            IList<string> restoredNodes, IList<string> createdNodes)
        {
            int nodeID = (int)nodeIDField.GetValue(linkID);
            IDomainDataSetGISIDLinks links = Project.DomainDataSet as IDomainDataSetGISIDLinks;

            if (!ids.Contains(nodeID))
            {
                if (!Project.DomainDataSet.Exists(nodeID))
                {
                    if (links.IsElementAvailable(nodeID))
                    {
                        int nodeElementType = Project.DomainDataSet.DomainElementTypeID(nodeID);

                        if (!SelectionSetItems.ContainsKey(nodeElementType))
                            SelectionSetItems.Add(nodeElementType, new SelectionSetItem(nodeElementType, new HmIDCollection()));
                        // A node shared by two selected links is queued and reported only once.
                        if (!SelectionSetItems[nodeElementType].Ids.Contains(nodeID))
                        {
                            SelectionSetItems[nodeElementType].Ids.Add(nodeID);

                            IField labelField = Project.DomainDataSet.FieldManager.ModelingElementField("Label",
                                ModelingElementType.AdditionalDataSetType, 0);
                            string label = (string)labelField.GetValue(nodeID);
                            restoredNodes.Add(label);
                        }
                    }
                    else
                    {
                        createdNodes.Add(AddNewLinkNode(nodeIDField, linkID, linkElementTypeID, point));
                    }
                }
            }
        }

        /// <summary>
        /// Picks the node type that matches the link type, creates the node at the given point, and
        /// points the link's start or stop field at the new id. Returns the new node's label.
        /// </summary>
        private string AddNewLinkNode(ReferenceField nodeIDField, int linkID, int elementTypeID, GeometryPoint point)
        {
            string label = null;
            DomainElementType nodeTypeElement = GetDefaultNodeElementType((DomainElementType)elementTypeID);

            int newNodeId = AddNodeAt(point, nodeTypeElement, linkID, out label);
            nodeIDField.SetValue(linkID, newNodeId);

            return label;
        }

        /// <summary>
        /// Builds the node only if a label generator exists for the node type. It then sets the
        /// next generated label and the point geometry, and copies the link's active-topology flag.
        /// With no matching generator, it returns 0 and leaves the label empty.
        /// </summary>
        private int AddNodeAt(GeometryPoint point, DomainElementType elementType, int linkID, out string label)
        {
            label = string.Empty;

            ElementLabelGeneratorManager labelGeneratorManager = ((ILabeledElementDomainProject)Project).ElementLabelGeneratorManager;
            ElementLabelGenerator labelGenerator = null;
            foreach (ElementLabelGenerator labelGeneratorElement in labelGeneratorManager.Elements())
            {
                if (labelGeneratorElement.ElementTypeId == (int)elementType)
                {
                    labelGenerator = labelGeneratorElement;
                    break;
                }
            }

            if (labelGenerator != null)
            {
                
                string nextLabel = string.Empty;
                nextLabel = labelGenerator.NextElementLabel();

                IDomainElementManager newNodeManager = Project.DomainDataSet.DomainElementManager((int)elementType);

                int id = newNodeManager.Add();
                IEditField newLabelField = newNodeManager.ModelingElementField("Label") as IEditField;
                newLabelField.SetValue(id, nextLabel);
                IGeometryPointField geom =   newNodeManager.DomainElementField
                ("HMIGeometry", "HmiDataSetGeometry")
                as IGeometryPointField;
                geom.SetPoint(id, point);

                IField activeTopologyField = Project.DomainDataSet.FieldManager.DomainElementField(
                    "HMIActiveTopologyIsActive", 3, 21);
                bool activeTopologyValue = (bool)activeTopologyField.GetValue(linkID);

                IEditField activeTopologyNewField = newNodeManager.DomainElementField(
                        "HMIActiveTopologyIsActive", "HMIActiveTopology")
                        as IEditField;

                activeTopologyNewField.SetValue(id, activeTopologyValue);

                label = nextLabel;
                return id;
            }
            else return 0;
        }

        /// <summary>
        /// Maps each supported link type to the node type created for it. The FMHMILink and
        /// FMHMILinkMatrix choices fall back to FMHMIPipeSystemNode when their preferred type is
        /// not in the dataset. Any other type throws InvalidOperationException carrying the type's
        /// name.
        /// </summary>
        private DomainElementType GetDefaultNodeElementType(DomainElementType pipeType)
        {
            DomainElementType type;
            switch (pipeType)
            {
                case DomainElementType.FMHMILink:
                    type = DomainElementType.FMHMINode;
                    if (!Project.DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)type))
                        type = DomainElementType.FMHMIPipeSystemNode;
                    break;
                case DomainElementType.FMHMIPipeSystemLink:
                    type = DomainElementType.FMHMIConnectionNode;
                    break;
                case DomainElementType.FMHMIDistributionSystemLink:
                    type = DomainElementType.FMHMIDistributionSystemJunction;
                    break;
                case DomainElementType.FMHMISystemValveLink:
                    type = (DomainElementType)13;
                    break;
                case DomainElementType.FMHMIPipeElement:
                    type = (DomainElementType)55;
                    break;
                case DomainElementType.FMHMILinkMatrix:
                    type = (DomainElementType)1;
                    if (!Project.DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)type))
                        type = DomainElementType.FMHMIPipeSystemNode;
                    break;
                case DomainElementType.DETAPSLink:
                    type = DomainElementType.DETAPSNode;
                    break;
                default:
                    throw new InvalidOperationException(pipeType.ToString());
            }
            return type;
        }

        private bool IsLinkType(int elementTypeID)
        {
            return IsLinkDomainType(Project.DomainDataSet, elementTypeID);
        }

        /// <summary>
        /// Flattens the map of deleted GIS IDs to element id lists into one list without
        /// duplicates, keeping first-seen order. For example, {A: [5, 7], B: [7, 9]} gives [5, 7,
        /// 9].
        /// </summary>
        private HmIDCollection RetrieveAllElementIDs()
        {
            IDomainDataSetGISIDLinks links = Project.DomainDataSet as IDomainDataSetGISIDLinks;
            IDictionary idMap = links.GetDeletedGISIDToElementIDsMap();

            HmIDCollection ids = new HmIDCollection();
            // Used only as a set, for fast duplicate checks.
            IDictionary<int, int> oidMap =
                DictionaryLibrary.NewDictionary<int, int>(1000);

            foreach (DictionaryEntry idPair in idMap)
            {
                HmIDCollection listIds = (HmIDCollection)idPair.Value;
                for (int i = 0; i < listIds.Count; ++i)
                {
                    if (!oidMap.ContainsKey(listIds[i]))
                    {
                        ids.Add(listIds[i]);
                        oidMap.Add(listIds[i], listIds[i]);
                    }
                }
            }

            return ids;
        }

        /// <summary>
        /// Column widths are given in the same order as the field definitions, and the names must
        /// match the keys in CreateFieldIDToFieldMap.
        /// </summary>
        private void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("ElementID"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("GISIDElementType"), 20));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("HMIModelingElementGISIDsCount"), 15));
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("GISIDs"), 25));
        }

        private IDictionary CreateFieldIDToFieldMap()
        {
            IDictionary map = new Hashtable();
            map.Add("ElementID", Project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.AdditionalDataSetType, 0));
            map.Add("Label", Project.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.AdditionalDataSetType, 0));
            map.Add("GISIDElementType", new GISIDElementTypeField(Project.DomainDataSet, Project.DomainDataSet.FieldManager.ModelingElementField("ElementID", ModelingElementType.AdditionalDataSetType, 0)));
            map.Add("HMIModelingElementGISIDsCount", Project.DomainDataSet.FieldManager.ModelingElementField("HMIModelingElementGISIDsCount", ModelingElementType.AdditionalDataSetType, 0));
            map.Add("GISIDs", Project.DomainDataSet.FieldManager.ModelingElementField("GISIDs", ModelingElementType.AdditionalDataSetType, 0));
            return map;
        }
        #endregion

        #region Private properties

        private IDictionary<int, IDomainElementManager> SupportedDomainElementTypes { get; set; }

        #endregion

         #region Private static methods

        /// <summary>
        /// Determines whether the specified domainType is a link domain element type within
        /// the specified dataset.
        /// </summary>
        /// <param name="dataSet"><see cref="IDomainDataSet"/> to check for existence of
        /// specified <paramref name="domainType"/>.</param>
        /// <param name="domainType">Domain type to check.</param>
        /// <returns><see langword="true"/> if specified <paramref name="domainType"/>
        /// is a link type within the specified <paramref name="dataSet"/>, 
        /// <see langword="false"/> otherwise.</returns>
        private static bool IsLinkDomainType(IDomainDataSet dataSet, int domainType)
        {
            DomainElementShapeType shapeType = GetShapeType(dataSet, domainType);
            return shapeType == DomainElementShapeType.Polyline || shapeType == DomainElementShapeType.Polyline;
        }

        /// <summary>
        /// Returns -1 cast to the shape enum for a type the dataset does not define, so such a type
        /// is never treated as a link.
        /// </summary>
        private static DomainElementShapeType GetShapeType(IDomainDataSet dataSet, int domainType)
        {
            if (!dataSet.DomainDataSetType().DomainElementTypeExists(domainType))
                return (DomainElementShapeType)(-1);

            return dataSet.DomainDataSetType().DomainElementType(domainType).DomainElementShapeType();
        }

        #endregion

        #region NotificationModel

        /// <summary>
        /// Stores the event's element type in the base field while the base handler runs, then
        /// resets it to 0 in finally, even if the handler throws.
        /// </summary>
        protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
        {
            m_elementTypeID = e.ElementTypeID;

            try
            {
                base.HandleElementsChanged(asender, e);
            }
            finally
            {
                m_elementTypeID = 0;
            }
        }

        #endregion
    }
}
