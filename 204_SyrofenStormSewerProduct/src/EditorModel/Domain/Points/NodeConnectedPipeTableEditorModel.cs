/*
 * Presents a read-only table in which each listed node row is followed by one row for each pipe
 * entering it and then one row for each pipe leaving it, so row positions and element ids no
 * longer match one to one. InitializeConnectedLinkIds rebuilds a set of maps between positions,
 * element ids and pipe labels whenever the node id set changes: on first load, on UpdateElementIDs
 * and after sorting and filtering. Each column gets a value delegate that checks the row's element
 * type against the leaf node types gathered in ValidElementTypeIDs, so node columns are blank on
 * pipe rows and pipe columns are blank on node rows. Change events for pipes are turned into row
 * positions, or into a full reset when pipe labels change, because those labels are cached per
 * position.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Domain.Points
{
    public class NodeConnectedPipeTableEditorModel : StormSewerElementEditorModelBase, INodeConnectedLinkTableEditorModel, ITableEditorModel
    {
        #region Member Variables

        /// <summary>
        /// Backs NodePipeIDs and is created on first access.
        /// </summary>
        private IDictionary<int, HmIDCollection> m_adjustedIDs;
        /// <summary>
        /// Element id to row position; a pipe listed under two nodes keeps the last position
        /// written for it.
        /// </summary>
        private IDictionary<int, int> m_positionMap;
        /// <summary>
        /// Row position to the node or pipe id shown in that row.
        /// </summary>
        private IDictionary<int, int> m_elementIDMap;
        /// <summary>
        /// Pipe id to the listed nodes it appears under; GetNodeIDs reads it.
        /// </summary>
        private IDictionary<int, List<int>> m_linkIdMap;
        /// <summary>
        /// Row position to the direction-worded label text of that pipe row.
        /// </summary>
        private IDictionary<int, string> m_linkLabelMap;
        /// <summary>
        /// Pipe id to every row position it occupies; HandleElementsChanged reads it to refresh the
        /// right rows.
        /// </summary>
        private IDictionary<int, List<int>> m_linkPositionMap;
        private string _notApplicable;
        private IDictionary<int, int> m_validElementTypeIDs;

        #endregion

        #region Constructor

        public NodeConnectedPipeTableEditorModel(int elementTypeID, IModelingElementManager manager, Framework.Manager.NumericPresentationManager npm,
            DomainElementEventChannel achannel, UndoManager aundoManager, Framework.Application.IDomainProject project,
            Framework.Application.IApplicationModel aapplicationModel, IGraphicalParentFormUIModel parentFormUIModel)
            : base("NodeConnectedPipeTableModel", elementTypeID, manager, npm, achannel, aundoManager, project, aapplicationModel, parentFormUIModel, true)
        {
        }

        #endregion

        #region Public Methods

        public override string GetRowLabelAt(int aintPosition)
        {
            // ElementIdAt maps the position through ElementIDMap. Only rows whose element type is
            // a leaf node type get the base label, so pipe rows get an empty row header.
            int id = ElementIdAt(aintPosition);
            return ValidElementTypeIDs.ContainsKey(Manager.DomainDataSet.DomainElementTypeID(id)) ?
                base.GetRowLabelAt(aintPosition) : String.Empty;
        }

        /// <summary>
        /// Turns a set of ids that may include pipes into node ids. Each pipe of the base link type
        /// is replaced by every listed node it was placed under in LinkIDMap, other ids are kept as
        /// they are, and duplicates are dropped. For example, with pipe 6 listed under nodes 10 and
        /// 20, the input [6, 10] gives 10 and 20. A pipe that is missing from LinkIDMap contributes
        /// nothing.
        /// </summary>
        public HmIDCollection GetNodeIDs(HmIDCollection ids)
        {
            HmIDCollection nodeIds = new HmIDCollection();
            foreach (int id in ids)
            {
                if (Manager.DomainDataSet.DomainElementTypeID(id) == (int)DomainElementType.BaseLinkElementManager)
                {
                    List<int> nodeIdList;
                    if (LinkIDMap.TryGetValue(id, out nodeIdList))
                    {
                        foreach (int nodeId in nodeIdList)
                        {
                            if (!nodeIds.Contains(nodeId))
                            {
                                nodeIds.Add(nodeId);
                            }
                        }
                    }
                }
                else if (!nodeIds.Contains(id))
                {
                    nodeIds.Add(id);
                }
            }
            return nodeIds;
        }

        /// <summary>
        /// Returns the same total as GetCount, node ids plus pipe rows. The two trace lines log
        /// that total and also the manager's count plus pipe rows.
        /// </summary>
        public int GetUnfilteredCount()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetUnfilteredCount", $"Count:  {GetCount()}");
            TraceLibrary.WriteLine(HmTraceLevel.Release, this, "GetUnfilteredCount", $"Count:  {Manager.Count + LinkCount}");
            return ElementIds.Count + LinkCount;
        }

        public override void UpdateElementIDs(HmIDCollection ids)
        {
            // The maps are rebuilt for the new ids before the base update, so Count and
            // ElementIdAt already reflect the new set when the base code runs.
            InitializeConnectedLinkIds(ids);
            base.UpdateElementIDs(ids);
        }

        public override bool IsSelectable(IFieldDefinition fd)
        {
            // Each listed column is filled only on pipe rows, or is the segmentation type label,
            // and none of them can be selected; every other column follows the base rule.
            switch (fd.Name)
            {
                case "PipeLabel":
                    return false;
                case "DerivedPhysicalLinkResults_UnifiedRise":
                    return false;
                case "Physical_ConduitShapeLabel":
                    return false;
                case "Physical_UpstreamInvert":
                    return false;
                case "Physical_DownstreamInvert":
                    return false;
                case "DerivedConduitSizeResults_CatalogPipeSize":
                    return false;
                case "DomainElementTypeLabel":
                    return false;
                default:
                    return base.IsSelectable(fd);
            }
        }

        /// <summary>
        /// Positions are not node indexes here: ElementIDMap, filled by InitializeConnectedLinkIds,
        /// turns a position into either a node id or a pipe id.
        /// </summary>
        public override int ElementIdAt(int aposition)
        {
            int id = -1;
            ElementIDMap.TryGetValue(aposition, out id);
            return id;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The table only mirrors nodes and their pipes, so adding, editing and removing rows are
        /// all disabled; InitializeFieldDefinitions also makes every column read-only.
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
            get { return false; }
        }

        /// <summary>
        /// Includes the interleaved pipe rows, so it exceeds ElementIds.Count whenever a listed
        /// node has a connected pipe of the base link type.
        /// </summary>
        public override int Count
        {
            get { return GetCount(); }
        }

        public IDictionary<int, HmIDCollection> NodePipeIDs
        {
            get
            {
                return m_adjustedIDs ?? (m_adjustedIDs = new Dictionary<int, HmIDCollection>());
            }
        }

        #endregion


        #region Protected Methods

        /// <summary>
        /// No per-element result columns are added through this hook; it returns no columns and no
        /// widths.
        /// </summary>
        protected override FieldCollection ElementResultsFields(out int[] columnWidths)
        {
            columnWidths = new int[0];
            return new FieldCollection();
        }

        protected override void InitializeElementIds()
        {
            //Find the leaf domain element types of the current type.
            if (ValidElementTypeIDs.Count == 0)
            {
                IDomainElementType currentType = Manager.DomainDataSet.DomainDataSetType().DomainElementType(ElementTypeID);
                HmIDCollection subtypes = currentType.SubElementTypes();
                // A type without subtypes is itself the only leaf; otherwise the recursion
                // collects the leaves below it. Because of the Count check this runs once per
                // instance, as nothing here clears the set.
                if (subtypes.Count == 0)
                {
                    ValidElementTypeIDs.Add(currentType.Id, currentType.Id);
                }
                else
                {
                    AddSubDomainElementTypes(subtypes);
                }
            }
            // Node ids come straight from the manager, and the pipe rows are then interleaved
            // after each node.
            ElementIds = Manager.ElementIDs();
            InitializeConnectedLinkIds(ElementIds);
        }

        protected override void InitializeFieldDefinitions()
        {
            // Columns created through the NewFieldDefinition overrides get node-only delegates;
            // the columns added explicitly below set their own delegates.
            InitializeStandardFieldDefinitions(FieldCollection);
            IntializeSupportedResultFieldDefinitions(((IDomainElementManager)Manager).SupportedResultFields());
            InitializeUserDataExtensionFieldDefinitions();

            IField field = null;

            // The id column gets a default of 0 and no value delegate, unlike the other explicit
            // columns.
            field = Manager.ModelingElementField("ElementID");
            FieldDefinitions.Add(
              new DomainFieldDefinition(this, field, field.Name, 0));

            // Label shows a value only on node rows, through GetNodeLabel.
            field = Manager.ModelingElementField("Label");
            FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue));
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = GetNodeLabel;

            //Add Pipe Label field.
            field = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, (int)DomainElementType.BaseLinkElementManager);
            // PipeLabel is built on the link label field but reads its text through GetLabelValue,
            // which is keyed by row position, so a pipe listed under two nodes can show incoming
            // and outgoing wording separately.
            var pipeLabelFieldDefinition = new Adapting.Domain.Points.DomainFieldDefinitionFacade(this, field, "PipeLabel", ((IEditField)field).DefaultValue);
            FieldDefinitions.Add(pipeLabelFieldDefinition);

            ((Adapting.Domain.Points.DomainFieldDefinitionFacade)FieldDefinitions[FieldDefinitions.Count - 1]).GetLabelValueDelegate = GetLabelValue;

            // Rise, shape label and the two inverts are pipe columns: GetLinkValue leaves them
            // blank on node rows. Rise and the inverts are formatted with the numeric formatter
            // named by each field's type.
            field = Manager.DomainDataSet.FieldManager.ResultField(
                "DerivedPhysicalLinkResults_UnifiedRise", "GravityDerivedEngine", "DerivedPhysicalLinkResults");
            UnitizedResultNonTimeVariantFieldDefinition pipeRiseFieldDefinition = new UnitizedResultNonTimeVariantFieldDefinition(
                this, field as IResultNonTimeVariantField, Manager.DomainDataSet.ScenarioManager,
                NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]);
            pipeRiseFieldDefinition.GetValueDelegate = GetLinkValue;
            FieldDefinitions.Add(pipeRiseFieldDefinition);

            field = Manager.DomainDataSet.FieldManager.DomainElementField("Physical_ConduitShapeLabel", "Physical", "Conduit");
            DomainFieldDefinition shapeLabelFieldDefinition = new DomainFieldDefinition(this, field, field.Name, ((IEditField)field).DefaultValue);
            shapeLabelFieldDefinition.GetValueDelegate = GetLinkValue;
            FieldDefinitions.Add(shapeLabelFieldDefinition);

            field = Manager.DomainDataSet.FieldManager.DomainElementField("Physical_UpstreamInvert", "Physical", "Conduit");
            UnitizedDomainFieldDefinition upstreamInvertFieldDefinition = new UnitizedDomainFieldDefinition(this, field, field.Name,
                ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]);
            upstreamInvertFieldDefinition.GetValueDelegate = GetLinkValue;
            FieldDefinitions.Add(upstreamInvertFieldDefinition);

            field = Manager.DomainDataSet.FieldManager.DomainElementField("Physical_DownstreamInvert", "Physical", "Conduit");
            UnitizedDomainFieldDefinition downstreamInvertFieldDefinition = new UnitizedDomainFieldDefinition(this, field, field.Name,
         ((IEditField)field).DefaultValue, NumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName]);
            downstreamInvertFieldDefinition.GetValueDelegate = GetLinkValue;
            FieldDefinitions.Add(downstreamInvertFieldDefinition);

            // Catalog size is a text result read by GetDisplaySizeValue, which also blanks the
            // localized not-applicable text.
            field = Manager.DomainDataSet.FieldManager.ResultField(
                "DerivedConduitSizeResults_CatalogPipeSize", "GravityDerivedEngine", "DerivedConduitSizeResults");
            NonUnitizedResultNonTimeVariantFieldDefinition pipeSizeFieldDefinition = new NonUnitizedResultNonTimeVariantFieldDefinition(
                this, field as IResultNonTimeVariantField, Manager.DomainDataSet.ScenarioManager);
            pipeSizeFieldDefinition.GetValueDelegate = GetDisplaySizeValue;
            FieldDefinitions.Add(pipeSizeFieldDefinition);

            //Flex Table Node Segmentation
            if (ElementTypeID == (int)DomainElementType.SegmentationFlexTable)
            {
                // Only the segmentation flex table gets the element type label column, filled on
                // node rows by GetElementTypeLabelValue.
                field = ((IFieldManagerEx)Manager.DomainDataSet.FieldManager).FlexTableField("DomainElementTypeLabel");
                FieldDefinitions.Add(new DomainFieldDefinition(this, field, field.Name, String.Empty));
                ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).GetValueDelegate = GetElementTypeLabelValue;
            }

            // Every column, including the ones from the standard setup, is forced read-only. The
            // cast requires each definition to derive from FieldDefinitionBase, or it throws.
            foreach (IFieldDefinition fieldDef in FieldDefinitions)
            {
                ((FieldDefinitionBase)fieldDef).ReadOnly = true;
            }
        }

        protected override void InitializeSupportedGeometryFieldDefinitions()
        {
            base.InitializeSupportedGeometryFieldDefinitions();
        }

        protected override IFieldDefinition NewFieldDefinition(IEditField afieldEdit, params object[] aobjectParams)
        {
            // Attribute columns created this way get GetNodeValue, so they show values only on
            // node rows; columns of type ObjectIDReferenceCollection keep what the base set.
            IFieldDefinition fieldDef = base.NewFieldDefinition(afieldEdit, aobjectParams);
            if ((fieldDef is DomainFieldDefinition) && (fieldDef.FieldDataType != FieldDataType.ObjectIDReferenceCollection))
            {
                ((DomainFieldDefinition)fieldDef).GetValueDelegate = GetNodeValue;
            }
            return fieldDef;
        }

        protected override IFieldDefinition NewFieldDefinition(IField @field)
        {
            // Same delegate rule as the overload above, for columns built straight from a field.
            IFieldDefinition fieldDef = base.NewFieldDefinition(@field);
            if ((fieldDef is DomainFieldDefinition) && (fieldDef.FieldDataType != FieldDataType.ObjectIDReferenceCollection))
            {
                ((DomainFieldDefinition)fieldDef).GetValueDelegate = GetNodeValue;
            }
            return fieldDef;
        }

        protected override IFieldDefinition NewResultFieldDefinition(IResultField aresultField)
        {
            // Result columns get GetNodeResult, which also checks whether the active scenario has
            // results.
            IFieldDefinition fieldDef = base.NewResultFieldDefinition(aresultField);
            if (fieldDef is ResultFieldDefinitionBase)
            {
                ((ResultFieldDefinitionBase)fieldDef).GetValueDelegate = GetNodeResult;
            }
            return fieldDef;
        }

        protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
        {
            // The base sorts and filters only the node ids; the maps are then rebuilt in that
            // order so each pipe row still follows its node. The direct cast throws if the base
            // returns a different collection type.
            HmIDCollection elementIds = (HmIDCollection) base.SortAndFilterElementIdsImpl(sortContexts, filterContexts);
            InitializeConnectedLinkIds(elementIds);
            return elementIds as IHmIDDelayedCollection;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks the subtype tree depth first and records only leaf type ids, so a branch type is
        /// never added itself. Dictionary.Add throws if the same leaf id is reached twice.
        /// </summary>
        private void AddSubDomainElementTypes(HmIDCollection elementTypeIDs)
        {
            foreach (int typeID in elementTypeIDs)
            {
                IDomainElementType subtype = Manager.DomainDataSet.DomainDataSetType().DomainElementType(typeID);
                HmIDCollection subSubdomtypes = subtype.SubElementTypes();
                if (subSubdomtypes.Count == 0)
                {
                    ValidElementTypeIDs.Add(typeID, typeID);
                }
                else
                {
                    AddSubDomainElementTypes(subSubdomtypes);
                }
            }
        }

        private int GetCount()
        {
            return ElementIds.Count + LinkCount;
        }

        private void InitializeConnectedLinkIds(HmIDCollection elementIds)
        {
            InitializeConnectedLinkIds(elementIds, 0);
        }

        /// <summary>
        /// Lays out the rows: each node takes the next position, followed by its incoming pipes and
        /// then its outgoing pipes. All maps and LinkCount are reset first so the layout always
        /// matches the given ids. Example with nodes [10, 20], pipe 5 into 10 and pipe 6 from 10
        /// into 20: positions 0→10, 1→5, 2→6, 3→20, 4→6. LinkPositionMap[6] is [2, 4],
        /// PositionMap[6] is 4 because the last write wins, LinkIDMap[6] is [10, 20] and LinkCount
        /// is 3.
        /// </summary>
        private void InitializeConnectedLinkIds(HmIDCollection elementIds, int startPosition)
        {
            ElementIDMap.Clear();
            LinkIDMap.Clear();
            PositionMap.Clear();
            LinkPositionMap.Clear();
            LinkLabelMap.Clear();
            LinkCount = 0;
            // The link label field is looked up once and read for each pipe to build the in and
            // out row text.
            IField labelField = Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link, (int)DomainElementType.BaseLinkElementManager);
            // Positions start at startPosition, which the one-argument overload sets to 0.
            int position = startPosition;
            for (int i = 0; i < elementIds.Count; i++)
            {
                //Add the element Id.
                PositionMap[elementIds[i]] = position;
                ElementIDMap[position++] = elementIds[i];
                //Get incoming links.
                HmIDCollection incomingIDs = ((IDomainDataSetSearch)Manager.DomainDataSet).GetIncomingLinkIDsToNode(elementIds[i]);
                foreach (int incomingID in incomingIDs)
                {
                    //Check the link type again here incase pipe segmentation.
                    if (Manager.DomainDataSet.DomainElementTypeID(incomingID) == (int)DomainElementType.BaseLinkElementManager)
                    {
                        // A pipe is reached from both of its end nodes when both are listed, so
                        // its positions are kept in a list rather than as one value.
                        if (!LinkPositionMap.ContainsKey(incomingID))
                        {
                            LinkPositionMap.Add(incomingID, new List<int>());
                        }
                        LinkPositionMap[incomingID].Add(position);
                        PositionMap[incomingID] = position;
                        // The label is stored per position with direction wording, since the same
                        // pipe shows as incoming under one node and outgoing under the other.
                        LinkLabelMap[position] = TextManager.Current["ConduitInLabel",
                            (string)labelField.GetValue(incomingID)];
                        // The post-increment gives this row the current position and moves on to
                        // the next one.
                        ElementIDMap[position++] = incomingID;
                        LinkCount++;

                        // LinkIDMap is rebuilt along with the other maps and records each listed
                        // node that a pipe appears under.
                        if (!LinkIDMap.ContainsKey(incomingID)) { LinkIDMap[incomingID] = new List<int>(); }
                        LinkIDMap[incomingID].Add(elementIds[i]);
                    }
                }
                //Get outgoing links.
                HmIDCollection outgoingIDs = ((IDomainDataSetSearch)Manager.DomainDataSet).GetOutcomingLinkIDsFromNode(elementIds[i]);
                // Outgoing pipes get the same bookkeeping as incoming ones, with the outgoing
                // label text, and come after all incoming rows of this node.
                foreach (int outgoingID in outgoingIDs)
                {
                    //Check the link type again here incase pipe segmentation.
                    if (Manager.DomainDataSet.DomainElementTypeID(outgoingID) == (int)DomainElementType.BaseLinkElementManager)
                    {
                        if (!LinkPositionMap.ContainsKey(outgoingID))
                        {
                            LinkPositionMap.Add(outgoingID, new List<int>());
                        }
                        LinkPositionMap[outgoingID].Add(position);
                        PositionMap[outgoingID] = position;
                        LinkLabelMap[position] = TextManager.Current["ConduitOutLabel",
                            (string)labelField.GetValue(outgoingID)];
                        ElementIDMap[position++] = outgoingID;
                        LinkCount++;

                        if (!LinkIDMap.ContainsKey(outgoingID)) { LinkIDMap[outgoingID] = new List<int>(); }
                        LinkIDMap[outgoingID].Add(elementIds[i]);
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as any field's id is among the changed attribute ids; an empty field
        /// collection gives false.
        /// </summary>
        private bool CheckAttributeIds(HmIDCollection attributeIds, FieldCollection fields)
        {
            foreach (IField field in fields)
            {
                if (attributeIds.Contains(field.Id))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Number of pipe rows built by the last layout; a pipe listed under two nodes counts
        /// twice.
        /// </summary>
        private int LinkCount { get; set; }

        private IDictionary<int, int> ElementIDMap
        {
            get
            {
                return m_elementIDMap ?? (m_elementIDMap = new Dictionary<int, int>());
            }
        }

        private IDictionary<int, int> PositionMap
        {
            get
            {
                return m_positionMap ?? (m_positionMap = new Dictionary<int, int>());
            }
        }

        private IDictionary<int, List<int>> LinkIDMap
        {
            get
            {
                return m_linkIdMap ?? (m_linkIdMap = new Dictionary<int, List<int>>());
            }
        }

        private IDictionary<int, string> LinkLabelMap
        {
            get
            {
                return m_linkLabelMap ?? (m_linkLabelMap = new Dictionary<int, string>());
            }
        }

        private IDictionary<int, List<int>> LinkPositionMap
        {
            get
            {
                return m_linkPositionMap ?? (m_linkPositionMap = new Dictionary<int, List<int>>());
            }
        }

        /// <summary>
        /// Localized not-applicable text, fetched once and then cached; GetDisplaySizeValue
        /// compares sizes against it.
        /// </summary>
        private string NotApplicable
        {
            get
            {
                return _notApplicable ?? (_notApplicable = TextManager.Current["notApplicable"]);
            }
        }

        /// <summary>
        /// Used as a set of leaf node type ids, with key and value equal. Membership here is what
        /// tells node rows from pipe rows in every value delegate.
        /// </summary>
        private IDictionary<int, int> ValidElementTypeIDs
        {
            get
            {
                return m_validElementTypeIDs ?? (m_validElementTypeIDs = new Dictionary<int, int>());
            }
        }

        #endregion

        #region Private EventHandlers

        /// <summary>
        /// Checks the row element's type, so a pipe row gets an empty label instead of its own
        /// label.
        /// </summary>
        private object GetNodeLabel(IFieldDefinition aifd, int aintIdOrPosition)
        {
            return ValidElementTypeIDs.ContainsKey(Manager.DomainDataSet.DomainElementTypeID(aintIdOrPosition)) ?
                ((DomainFieldDefinition)aifd).GetAttribute().GetValue(aintIdOrPosition) : String.Empty;
        }

        /// <summary>
        /// Opposite of GetNodeLabel: node rows are blank, and any other row reads either the result
        /// field or the attribute value of that element.
        /// </summary>
        private object GetLinkValue(IFieldDefinition aifd, int aintIdOrPosition)
        {
            if (ValidElementTypeIDs.ContainsKey(Manager.DomainDataSet.DomainElementTypeID(aintIdOrPosition)))
            {
                return String.Empty;
            }
            else
            {
                return aifd is ResultFieldDefinitionBase ? ((ResultFieldDefinitionBase)aifd).GetResultField().GetValue(aintIdOrPosition) :
                ((DomainFieldDefinition)aifd).GetAttribute().GetValue(aintIdOrPosition);
            }
        }

        /// <summary>
        /// Node rows return their value, with NaN results replaced by the localized short
        /// not-available text. Other rows return false for boolean columns, so such a column still
        /// gets a boolean, and an empty string otherwise.
        /// </summary>
        private object GetNodeValue(IFieldDefinition aifd, int aintIdOrPosition)
        {
            if (ValidElementTypeIDs.ContainsKey(Manager.DomainDataSet.DomainElementTypeID(aintIdOrPosition)))
            {
                if (aifd is ResultFieldDefinitionBase)
                {
                    var value = (((ResultFieldDefinitionBase)aifd).GetResultField()).GetValue(aintIdOrPosition);
                    return ((value is double) && double.IsNaN((double)value)) ? TextManager.Current["notAvailable_short"] : value;
                }
                else
                {
                    return ((DomainFieldDefinition)aifd).GetAttribute().GetValue(aintIdOrPosition);
                }
            }
            else
            {
                if (aifd.FieldDataType == FieldDataType.Boolean)
                {
                    return false;
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// The result field is first asked whether the active scenario has results; if not, node
        /// rows show the short not-available text instead of a value.
        /// </summary>
        private object GetNodeResult(IFieldDefinition aifd, int aintIdOrPosition)
        {
            if (ValidElementTypeIDs.ContainsKey(Manager.DomainDataSet.DomainElementTypeID(aintIdOrPosition)))
            {
                IResultField resultField = ((ResultFieldDefinitionBase)aifd).GetResultField();
                if (resultField.HasResults(Manager.DomainDataSet.ScenarioManager.ActiveScenarioID))
                {
                    var value = (((ResultFieldDefinitionBase)aifd).GetResultField()).GetValue(aintIdOrPosition);
                    return ((value is double) && double.IsNaN((double)value)) ? TextManager.Current["notAvailable_short"] : value;
                }
                else
                {
                    return TextManager.Current["notAvailable_short"];
                }
            }
            else
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Node rows are blank. Pipe rows show the size text, except that the localized
        /// not-applicable text is shown as blank. The cast requires the result value to be a string
        /// or null.
        /// </summary>
        private object GetDisplaySizeValue(IFieldDefinition aifd, int aintIdOrPosition)
        {
            if (ValidElementTypeIDs.ContainsKey(Manager.DomainDataSet.DomainElementTypeID(aintIdOrPosition)))
            {
                return String.Empty;
            }
            else
            {
                string size = (string)((ResultFieldDefinitionBase)aifd).GetResultField().GetValue(aintIdOrPosition);
                return size == NotApplicable ? String.Empty : size;
            }
        }

        /// <summary>
        /// Keyed by position instead of id, because a pipe under two nodes has two rows with
        /// different wording; the id argument is not read.
        /// </summary>
        private object GetLabelValue(IFieldDefinition aifd, int position, int id)
        {
            return LinkLabelMap.ContainsKey(position) ? LinkLabelMap[position] : String.Empty;
        }

        /// <summary>
        /// Only modification events are handled; other change types are not passed on by this
        /// override.
        /// </summary>
        protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e)
        {
            if (e.ElementChangeType == ElementChangeType.ElementsModified)
            {
                // Edits to node elements go to the base handler unchanged.
                if (ValidElementTypeIDs.ContainsKey(e.ElementTypeID))
                {
                    base.HandleElementsChanged(asender, e);
                }
                else if (e.ElementTypeID == (int)DomainElementType.BaseLinkElementManager)
                {
                    //Check if link labels have changed
                    IField labelField =
                        Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Link,
                            (int)DomainElementType.BaseLinkElementManager);
                    // Pipe labels are cached as text per position in LinkLabelMap, so a label edit
                    // rebuilds the maps and resets every row instead of refreshing single cells.
                    if (e.AttributeIds.Contains(labelField.Id))
                    {
                        InitializeConnectedLinkIds(ElementIds);
                        OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
                    }
                    else
                    {
                        //Check if link changed.
                        FieldCollection fields = new FieldCollection();
                        // The watched conduit fields: an edit to any of them refreshes the
                        // affected pipe rows, while edits to other link fields are ignored.
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("Physical_ConduitShapeLabel", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("Physical_UpstreamInvert", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("Physical_DownstreamInvert", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("Physical_HasConduitShapeLabelChanged", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("ConduitType", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("ConduitShape", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("CatalogPipeType_CatalogPipeID", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("CatalogPipeType_CatalogPipeSize", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("ConduitRise", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("ConduitSpan", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("ConduitDiameter", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("TrapezoidalChannelType_BaseWidth", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("TrapezoidalChannelType_LeftSideSlope", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("TrapezoidalChannelType_RightSideSlope", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("RectTriangleChannelType_RectTriangleTriangleHeight", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("ElevationWidthCurve", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("Physical_UseLocalConduitShapeLabel", "Physical", "Conduit"));
                        fields.Add(
                          Manager.DomainDataSet.FieldManager.DomainElementField("IrregularChannelCollection", "Physical", "Conduit"));

                        if (CheckAttributeIds(e.AttributeIds, fields))
                        {
                            // The list holds row positions, not element ids, and takes every
                            // position of each changed pipe, so a pipe listed under two nodes
                            // refreshes both rows; pipes not in the table add nothing.
                            ArrayList elementIdList = new ArrayList();
                            foreach (int id in e.ElementIds)
                            {
                                List<int> positions;
                                if (LinkPositionMap.TryGetValue(id, out positions))
                                {
                                    elementIdList.AddRange(positions);
                                }
                            }
                            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, elementIdList));
                        }
                    }
                }
            }
        }

        // For display purpose, only return the actual label value if this is a Flex Table Node Segmentation EditorModel
        private object GetElementTypeLabelValue(
            IFieldDefinition aifd,
            int aintIdOrPosition)
        {
            // Node rows show the element type label and pipe rows an empty string.
            if (ValidElementTypeIDs.ContainsKey(Manager.DomainDataSet.DomainElementTypeID(aintIdOrPosition)))
            {
                return ((DomainFieldDefinition)aifd).GetAttribute().GetValue(aintIdOrPosition);
            }
            else
            {
                return String.Empty;
            }
        }

        #endregion
    }
}
