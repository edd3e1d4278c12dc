using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Application
{
    /// <summary>
    /// A model which wrapps <see cref="IFormModel"/> for FlexTableForms in HAMMDesigner
    /// </summary>
    public class FlexTableFormModel : SyrofenFormModel
    {
        /// <summary>
        /// The tables's <see cref="ITableEditorModel"/>.
        /// </summary>
        private ITableEditorModel m_tablemodel;
        /// <summary>
        /// The model's <see cref="FlexTableDefinitionEventChannel"/>.
        /// </summary>
        private FlexTableDefinitionEventChannel m_flexTableDefinitionEventChannel;
        /// <summary>
        /// The models's <see cref="ISelectionSetInteraction"/>.
        /// </summary>
        private ISelectionSetInteraction m_selectionSetInteraction;
        /// <summary>
        /// Where users can optionally implement functionality related to Selections. This provides a toggle
        /// for a generic create/ipdate/append/remove functionality.
        /// </summary>
        private ISelectionInteraction m_selectionInteraction;
        /// <summary>
        /// A string representing a duration-based field (or the typename of such a field). (Used in the
        /// copy-on-clipboard feature.)
        /// </summary>
        private string m_stringDurationFieldName;
        private bool m_boolSupportsPipeNodeFlexTable;
        private bool m_boolSupportsMultipleElementsFlexTable;
        private bool m_boolSupportsNodeConnectedPipeFlexTable;
        private FlexTableManagerElement m_flexTableElement;
        /// <summary>Initializes a new instance of the <see cref="FlexTableFormModel"/> class.</summary>
        /// <param name="applicationmodel"></param>
        /// <param name="tablemodel"></param>
        /// <param name="aselectionSetInteraction"></param>
        /// <param name="ahelpId"></param>
        /// <param name="selectionInteraction"></param>
        public FlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel,
                                  FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
                                  ISelectionSetInteraction aselectionSetInteraction, string ahelpId,
                                  ISelectionInteraction selectionInteraction, 
                                  bool supportsPipeNodeFlexTable,
                                  FlexTableManagerElement flexTableElement)
            : this(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId,
                    selectionInteraction, null, supportsPipeNodeFlexTable, false, false, flexTableElement) { }
        /// <summary>Initializes a new instance of the <see cref="FlexTableFormModel"/> class.</summary>
        /// <param name="applicationmodel"></param>
        /// <param name="tablemodel"></param>
        /// <param name="aselectionSetInteraction"></param>
        /// <param name="ahelpId"></param>
        /// <param name="durationFieldName">A string representing a duration-based field (or the typename of such a
        /// field). (Used in the copy-on-clipboard feature.)</param>
        /// <param name="selectionInteraction"></param>
        public FlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel,
                                  FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
                                  ISelectionSetInteraction aselectionSetInteraction, string ahelpId,
                                  ISelectionInteraction selectionInteraction, string durationFieldName,
                                  bool supportsPipeNodeFlexTable,
                                  FlexTableManagerElement flexTableElement)
            : this(applicationmodel, tablemodel, flexTableDefinitionEventChannel, aselectionSetInteraction, ahelpId,
                   selectionInteraction, durationFieldName, supportsPipeNodeFlexTable, false, false, flexTableElement) { }

        string m_helpId = string.Empty;
        /// <summary>Initializes a new instance of the <see cref="FlexTableFormModel"/> class.</summary>
        /// <param name="applicationmodel"></param>
        /// <param name="tablemodel"></param>
        /// <param name="aselectionSetInteraction"></param>
        /// <param name="ahelpId"></param>
        /// <param name="durationFieldName">A string representing a duration-based field (or the typename of such a
        /// field). (Used in the copy-on-clipboard feature.)</param>
        /// <param name="selectionInteraction"></param>
        public FlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel,
                                  FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
                                  ISelectionSetInteraction aselectionSetInteraction, string ahelpId,
                                  ISelectionInteraction selectionInteraction, string durationFieldName,
                                  bool supportsPipeNodeFlexTable,
                                  bool supportsMultipleElementsFlexTable,
                                  bool supportsNodeConnectedPipeFlexTable,
                                  FlexTableManagerElement flexTableElement)
            : base("FlexTableFormModel", applicationmodel)
        {
            // initialize models
            m_tablemodel = tablemodel;
            m_flexTableDefinitionEventChannel = flexTableDefinitionEventChannel;
            // initialize model associations
            m_selectionSetInteraction = aselectionSetInteraction;
            m_selectionInteraction = selectionInteraction;
            // set internal data
            m_helpId = ahelpId;
            m_stringDurationFieldName = durationFieldName;
            m_boolSupportsPipeNodeFlexTable = supportsPipeNodeFlexTable;
            m_boolSupportsMultipleElementsFlexTable = supportsMultipleElementsFlexTable;
            m_boolSupportsNodeConnectedPipeFlexTable = supportsNodeConnectedPipeFlexTable;
            m_flexTableElement = flexTableElement;
        }

        /// <summary>Gets the tableEditorModel.</summary>
        /// <value>The tableEditorModel.</value>
        public ITableEditorModel TableEditorModel { get { return m_tablemodel; } }

        /// <summary>
        /// The <see cref="IApplicationModel"/> for operations on anything but the <see cref="IFormModel"/>.
        /// </summary>
        public IApplicationModel FlexTableApplicationModel { get { return ApplicationModel; } }
        /// <summary>
        /// Readonly property indicating whether or not EPS is enabled in HAMMDesignerV3
        /// </summary>
        public virtual bool SupportsEPS
        {
            // This is false for any application model that does not implement
            // IMappingApplicationModelCore. The "as" cast cannot yield null here, because the "is"
            // check short-circuits first.
            get { return ApplicationModel is IMappingApplicationModelCore && (ApplicationModel as IMappingApplicationModelCore).SupportsEPS; }
        }
        /// <summary>
        /// Gets the model's <see cref="FlexTableDefinitionEventChannel"/>.
        /// </summary>
        public FlexTableDefinitionEventChannel FlexTableDefinitionEventChannel { get { return m_flexTableDefinitionEventChannel; } }
        /// <summary>Gets the CurrentProject's SelectionSetManager.</summary>
        /// <value>The CurrentProject's SelectionSetManager.</value>
        public ISelectionSetManager CurrentSelectionSetManager { get { return ((IDomainProject)CurrentProject).SelectionSetManager; } }
        /// <summary>Gets the CurrentProject's query manager.</summary>
        /// <value>The CurrentProject's query manager.</value>
        public QueryElementManager CurrentProjectQueryManager { get { return ((IDomainProject)CurrentProject).ProjectQueryManager; } }
        /// <summary>Gets a value indicating whether [is current project associated].</summary>
        /// <value>
        /// 	<c>true</c> if [is current project associated]; otherwise, <c>false</c>.
        /// </value>
        public bool IsCurrentProjectAssociated { get { return IsAssociatedProject(ProjectApplicationModel.ProjectManager.CurrentProject); } }
        /// <summary>
        /// Get additional help information if available 
        /// </summary>
        public override string HelpId
        {
            get
            {
                return m_helpId;
            }
        }
        /// <summary>
        /// A string representing a duration-based field (or the typename of such a field). (Used in the
        /// copy-on-clipboard feature.)
        /// </summary>
        public string DurationFieldName { get { return m_stringDurationFieldName; } }

        /// <summary>Gets the current project.</summary>
        /// <value>The current project.</value>
        public IProject CurrentProject { get { return AssociatedProject; } }

        /// <summary>
        /// Indicates whether this implementation supports time status calculations.
        /// </summary>
        public virtual bool SupportsFlexTableTimeStatus
        {
            get
            {
                // The product value is cast to HmiProductBeta. Only the two listed products
                // disable time status, and every other value, including unknown ones, returns
                // true.
                switch ((HmiProductBeta)ApplicationDescription.HmiProduct)
                {
                    case HmiProductBeta.FastFRA:
                    case HmiProductBeta.FastTunnel:
                        return false;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether supports pipe node flex tables.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supports pipe node flex tables; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsPipeNodeFlexTable { get { return m_boolSupportsPipeNodeFlexTable; } }

        /// <summary>
        /// Gets a value indicating whether this instance supports node connected pipe flex tables.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supports node connected pipe flex tables; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsNodeConnectedPipeFlexTable { get { return m_boolSupportsNodeConnectedPipeFlexTable; } }

        /// <summary>
        /// Gets a value indicating whether this instance is supports multiple elements flex table.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is supports multiple elements flex table; otherwise, <c>false</c>.
        /// </value>
        public bool SupportsMultipleElementsFlexTable { get { return m_boolSupportsMultipleElementsFlexTable; } }

        /// <summary>
        /// Gets the flex table element.
        /// </summary>
        /// <value>The flex table element.</value>
        public FlexTableManagerElement FlexTableElement { get { return m_flexTableElement; } }

        /// <summary>Populate a contextMenu with the available context menu items for this class.</summary>
        /// <param name="contextMenu">The SelectionSetContextMenu to load with context menu items (which correspond
        /// to whatever this Presenter supports).</param>
        public virtual void LoadSelectionSetContextMenu(ISelectionSetContextMenu contextMenu)
        {
            // If CurrentProject is not an IDomainProject, the menu receives null for the project.
            contextMenu.LoadContextMenu(CurrentProject as IDomainProject, TableEditorModel, SelectionSetInteraction);
        }

        /// <summary>
        /// Creates a SelectionSet from the selected node IDs
        /// </summary>
        public void CreateDomainSelectionSet()
        {
            // All shown rows are used, not just highlighted rows, because
            // GetSelectionSetCollection walks every index up to Count.
            CreateDomainSelectionSet(GetSelectionSetCollection());
        }

        /// <summary>
        /// Adds the selection to a SelectionSet from the selected node IDs.
        /// </summary>
        public void AddToDomainSelectionSet()
        {
            AddToDomainSelectionSet(GetSelectionSetCollection());
        }

        /// <summary>
        /// Removes the selection to a SelectionSet from the selected node IDs.
        /// </summary>
        public void RemoveFromDomainSelectionSet()
        {
            RemoveFromDomainSelectionSet(GetSelectionSetCollection());
        }

        /// <summary>
        /// Replaces the current selection with the one built from the selection IDs
        /// </summary>
        public void CreateSelection()
        {
            // This goes through the item collection grouped by type, while the selection-set
            // methods above pass the flat id list.
            SelectionInteraction.CreateSelection(GetSelectionSetItemCollection(), CurrentProject as IDomainProject);
        }

        /// <summary>
        /// Replaces the current selection with the selection formed from the passed in Ids
        /// </summary>
        /// <param name="ids"></param>
        public void CreateSelection(IList ids)
        {
            // The ids passed in must be ints, because the grouping loop unboxes each entry as int.
            // Any other element type throws when enumerated.
            SelectionInteraction.CreateSelection(GetSelectionSetItemCollection(ids), CurrentProject as IDomainProject);
        }

        /// <summary>
        /// Adds to the currently selected items from the selection IDs
        /// </summary>
        public void AddToSelection()
        {
            SelectionInteraction.AddToSelection(GetSelectionSetItemCollection(), CurrentProject as IDomainProject);
        }
        public void AddToSelection(IList ids)
        {
            SelectionInteraction.AddToSelection(GetSelectionSetItemCollection(ids), CurrentProject as IDomainProject);
        }
        /// <summary>
        /// Removes from the currently selected items the ids corresponding to the selection IDs
        /// </summary>
        public void RemoveFromSelection()
        {
            SelectionInteraction.RemoveFromSelection(GetSelectionSetItemCollection(), CurrentProject as IDomainProject);
        }

        /// <summary>
        /// Removes from the currently selected items the ids corresponding to the current selection IDs
        /// </summary>
        public void RemoveFromSelection(IList ids)
        {
            SelectionInteraction.RemoveFromSelection(GetSelectionSetItemCollection(ids), CurrentProject as IDomainProject);
        }

        /// <summary>
        /// Adds Selection IDs to the current selection as long as the IDs exists in the current selection
        /// </summary>
        public void SelectInCurrentSelection()
        {
            SelectionSetItemCollection selectionItems = GetSelectionSetItemCollection();
            // The collection is passed by ref, so the interaction may replace it. The updated
            // value is not used after this call.
            SelectionInteraction.SelectInCurrentSelection(ref selectionItems, CurrentProject as IDomainProject);
        }

        /// <summary>
        /// Adds the passed in ids of the current selection as long as they exist in the current selection
        /// </summary>
        public void SelectInCurrentSelection(IList ids)
        {
            SelectionSetItemCollection selectionItems = GetSelectionSetItemCollection(ids);
            // As above, any replacement made through the ref parameter is discarded when the
            // method returns.
            SelectionInteraction.SelectInCurrentSelection(ref selectionItems, CurrentProject as IDomainProject);
        }

        /// <summary>
        /// Creates a query selector based on the passed in domain element.
        /// </summary>
        /// <param name="domainElementTypeId">The domain element type ID.</param>
        /// <param name="queryElement">The query element.</param>
        /// <returns>FilterByQuerySelectorFormModel.</returns>
        public FilterByQuerySelectorFormModel NewFilterByQuerySelectorFormModel(int domainElementTypeId, IQueryElementNodeModel queryElement)
        {
            // The query selector is built on the domain application model, not on this form's own
            // application model.
            return new FilterByQuerySelectorFormModel(domainElementTypeId, queryElement, DomainApplicationModel);
        }

        /// <summary>
        /// Calls into interface methods to notify elements changed and commit active transaction.
        /// </summary>
        /// <param name="elementTypeId"></param>
        /// <param name="ahmidCollectionAttributeId"></param>
        public void NotifyElementsChanged(int elementTypeId, HmIDCollection ahmidCollectionAttributeId)
        {
            ((DomainApplicationModel)ApplicationModel).DomainElementEventChannel.NotifyElementsModified(elementTypeId,
                GetSelectionSetCollection(), ahmidCollectionAttributeId, (IDomainProject)CurrentProject);
        }

        /// <summary>
        /// Returns the collection of ids corresponding to the current selection in the table editor
        /// </summary>
        /// <returns></returns>
        protected virtual HmIDCollection GetSelectionSetCollection()
        {
            // The table editor model must also implement IDomainElementEditorModel. Otherwise this
            // cast throws InvalidCastException.
            var domainElementEditorModel = (IDomainElementEditorModel) TableEditorModel;
            // The capacity is set to the row count, because every row contributes exactly one id.
            var ids = new HmIDCollection(domainElementEditorModel.Count);

            // add elements ids in selection order
            for (int i = 0; i < domainElementEditorModel.Count; i++)
            {
                ids.Add(domainElementEditorModel.ElementIdAt(i));
            }

            return ids;
        }

        /// <summary>
        /// Gets the selection set item collection.
        /// </summary>
        /// <returns></returns>
        protected virtual SelectionSetItemCollection GetSelectionSetItemCollection()
        {
            var domainElementEditorModel = (IDomainElementEditorModel) TableEditorModel;
            // The dictionary and data set created here are not used further. The work happens in
            // the overload that takes an id list.
            IHmIDToObjectDictionary selectionDictionary = new HmIDToObjectHashtable(domainElementEditorModel.Count);
            IDomainDataSet domainDataSet = (CurrentProject as IDomainProject).DomainDataSet;
            List<int> elementIds = new List<int>();

            // Ids are taken in table row order, from 0 to Count - 1. An empty table gives an empty
            // list, and the overload then returns an empty collection.
            for (int i = 0; i < domainElementEditorModel.Count; i++)
            {
                elementIds.Add(domainElementEditorModel.ElementIdAt(i));
            }
            return GetSelectionSetItemCollection(elementIds);
        }


        /// <summary>
        /// Gets the selection set item collection.
        /// </summary>
        /// <returns></returns>
        protected virtual SelectionSetItemCollection GetSelectionSetItemCollection(IList elementIds)
        {
            // Get an unsorted HmiDToObjectHashtable with an inital size determined by the number of 
            // non-null items in the flextable
            IHmIDToObjectDictionary selectionDictionary = new HmIDToObjectHashtable(((IDomainElementEditorModel)TableEditorModel).Count);
            // CurrentProject is cast with "as". If the associated project is not an
            // IDomainProject, this dereference throws a NullReferenceException.
            IDomainDataSet domainDataSet = (CurrentProject as IDomainProject).DomainDataSet;

            // Add IDs to dictionary ordered by Domain Element Type
            foreach (int id in elementIds)
            {
                int typeId = domainDataSet.DomainElementTypeID(id);
                // A bucket is created only the first time a type is seen. Later ids of the same
                // type are appended to that same collection.
                if (!selectionDictionary.Contains(typeId))
                {
                    selectionDictionary.Add(typeId, new HmIDCollection());
                }
                HmIDCollection idCollection = (HmIDCollection)selectionDictionary[typeId];
                idCollection.Add(id);
            }

            // Add IDs from Hashtable to SelectionSetItemCollection
            SelectionSetItemCollection selectionItems = new SelectionSetItemCollection();
            // The buckets are enumerated in hashtable order, so the order of the types in the
            // result is not guaranteed. Only the order of ids within each type is kept.
            IHmIDToObjectDictionaryEnumerator en = selectionDictionary.GetEnumerator();
            while (en.MoveNext())
            {
                // Each item pairs one element type id with all of its ids. This gives one
                // SelectionSetItem per distinct type.
                SelectionSetItem item = new SelectionSetItem(en.Int32Key, (HmIDCollection)en.Value);
                selectionItems.Add(item);
            }

            return selectionItems;
        }

        /// <summary>
        /// Creates the domain selection set.
        /// </summary>
        /// <param name="aids">The ids.</param>
        protected virtual void CreateDomainSelectionSet(HmIDCollection aids)
        {
            SelectionSetInteraction.CreateDomainSelectionSet(aids, (IDomainProject)CurrentProject);
        }

        /// <summary>
        /// Adds the selection to a domain selection set.
        /// </summary>
        /// <param name="aids">The ids.</param>
        protected virtual void AddToDomainSelectionSet(HmIDCollection aids)
        {
            SelectionSetInteraction.AddToDomainSelectionSet(aids, (IDomainProject)CurrentProject);
        }

        /// <summary>
        /// Removes the from domain selection set.
        /// </summary>
        /// <param name="aids">The ids.</param>
        protected virtual void RemoveFromDomainSelectionSet(HmIDCollection aids)
        {
            SelectionSetInteraction.RemoveFromDomainSelectionSet(aids, (IDomainProject)CurrentProject);
        }

        /// <summary>
        /// This returns the interaction supplied at construction. A null argument makes the
        /// selection-set methods throw.
        /// </summary>
        private ISelectionSetInteraction SelectionSetInteraction
        {
            get{return m_selectionSetInteraction;}
        }

        /// <summary>
        /// This returns the interaction supplied at construction. A null argument makes every
        /// selection method throw.
        /// </summary>
        private ISelectionInteraction SelectionInteraction
        {
            get { return m_selectionInteraction; }
        }
    }
}
