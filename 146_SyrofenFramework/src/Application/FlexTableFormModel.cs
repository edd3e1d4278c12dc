#region


using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// Defines a form model for displaying the FlexTableView form to the user.
    /// </summary>
    public class FlexTableFormModel : SyrofenFormModel
    {
        #region data members

        /// <summary>
        /// Model of the associated table editor.
        /// </summary>
        private ITableEditorModel m_tablemodel;

        /// <summary>
        /// Flex table definition event channel, used to notify a definition
        /// is edited, renamed, deleted, or duplicated.
        /// </summary>
        private FlexTableDefinitionEventChannel m_flexTableDefinitionEventChannel;

        /// <summary>
        /// SelectionSet Interaction object
        /// </summary>
        private ISelectionSetInteraction m_selectionSetInteraction;
        
        /// <summary>
        /// Global SelectionInteraction object
        /// </summary>
        private ISelectionInteraction m_selectionInteraction;


        /// <summary>
        /// Test to determine how the flex table should mark design time options.
        /// </summary>
        private string m_stringDurationFieldName;

        /// <summary>
        /// Indicates this model supports flextables based on pipe
        /// AND node criteria in a flextable.  It does not support
        /// other mixed criteria such as valve, junction, or reservoir.
        /// </summary>
        private bool m_boolSupportsPipeNodeFlexTable;

        #endregion
        #region constructors

        /// <summary>
        /// Initializes a FlexTableFormModel object with the applicationmodel, a TableEditorModel
        /// and its owner.
        /// </summary>
        /// <param name="applicationmodel">
        /// Model of the container window.
        /// </param>
        /// <param name="flexTableDefinitionEventChannel">
        /// Flex table definition event channel.
        /// </param>
        /// <param name="aselectionSetInteraction">
        /// SelectionSetInteraction object.
        /// </param>
        public FlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
            ISelectionSetInteraction aselectionSetInteraction, string ahelpId, ISelectionInteraction selectionInteraction, bool supportsPipeNodeFlexTable)
            : this(applicationmodel, tablemodel, flexTableDefinitionEventChannel,
            aselectionSetInteraction, ahelpId,
            selectionInteraction, null, supportsPipeNodeFlexTable)
        {
        }

        /// <summary>
        /// Starts empty but is overwritten by the constructor, so it holds null if a null help ID
        /// is passed.
        /// </summary>
        private string m_helpId = string.Empty;

        /// <summary>
        /// Initializes a FlexTableFormModel object with the applicationmodel, a TableEditorModel
        /// and its owner.
        /// </summary>
        /// <param name="applicationmodel">
        /// Model of the container window.
        /// </param>
        /// <param name="flexTableDefinitionEventChannel">
        /// Flex table definition event channel.
        /// </param>
        /// <param name="aselectionSetInteraction">
        /// SelectionSetInteraction object.
        /// </param>
        /// <param name="selectionInteraction">
        /// Selection Interaction object
        /// </param>
        /// <param name="supportsPipeNodeFlexTable">
        /// Indicates this model supports flextables based on pipe
        /// AND node criteria in a flextable.  It does not support
        /// other mixed criteria such as valve, junction, or reservoir.
        /// </param>
        /// <param name="durationFieldName">
        /// This is an optional feature that will allow a model to define
        /// it's own design time option.  This can be left null if not needed.
        /// Really it will be passed in when the pre-existing common field does
        /// not work for you so you can define how to treat the status of those
        /// flextables that have no live, valid, subject elements.
        /// </param>
        public FlexTableFormModel(IApplicationModel applicationmodel, ITableEditorModel tablemodel, FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
            ISelectionSetInteraction aselectionSetInteraction, string ahelpId, ISelectionInteraction selectionInteraction, string durationFieldName, bool supportsPipeNodeFlexTable)
            : base("FlexTableFormModel", applicationmodel)
        {
            // The table model must implement IDomainElementEditorModel, because the selection and
            // notification commands cast it to that type.
            m_tablemodel = tablemodel;
            m_flexTableDefinitionEventChannel = flexTableDefinitionEventChannel;
            m_selectionSetInteraction = aselectionSetInteraction;
            m_selectionInteraction = selectionInteraction;
            m_helpId = ahelpId;
            m_stringDurationFieldName = durationFieldName;
            m_boolSupportsPipeNodeFlexTable = supportsPipeNodeFlexTable;
        }

        #region properties

        /// <summary>
        /// Returns the model associated with the TableEditor
        /// object this instance.
        /// </summary>
        public ITableEditorModel TableEditorModel
        {
            get { return m_tablemodel; }
        }

        /// <summary>
        /// Returns the application model.
        /// </summary>
        public IApplicationModel FlexTableApplicationModel
        {
            get { return ApplicationModel; }
        }

        /// <summary>
        /// Flex table definition event channel.
        /// </summary>
        public FlexTableDefinitionEventChannel FlexTableDefinitionEventChannel
        {
            get { return m_flexTableDefinitionEventChannel; }
        }

        #endregion

        #region selection set commands

        public ISelectionSetManager CurrentSelectionSetManager
        {
            // Fails with an invalid cast if the associated project is not an IDomainProject.
            get { return ((IDomainProject)CurrentProject).SelectionSetManager; }
        }

        /// <summary>
        /// Returns the query element manager for the current selected project
        /// </summary>
        public Syrofen.Framework.Manager.QueryElementManager CurrentProjectQueryManager
        {
            get { return ((IDomainProject)CurrentProject).ProjectQueryManager; }
        }

        public bool IsCurrentProjectAssociated
        {
            // Compares against the project that is current in the application, which can differ
            // from the project this form is associated with.
            get { return this.IsAssociatedProject(ProjectApplicationModel.ProjectManager.CurrentProject); }
        }

        #endregion
        #endregion

        #region SyrofenFormModel overrides

        /// <summary>
        /// Gets the form model's associated help id.
        /// </summary>
        public override string HelpId
        {
            get { return m_helpId; }
        }

        #endregion

        #region properties

        public string DurationFieldName
        {
            get { return m_stringDurationFieldName; }
        }

        #endregion

        #region properties

        public IProject CurrentProject
        {
            get
            {
                // This is the project the form is associated with, not necessarily the
                // application's current project.
                return AssociatedProject;
            }
        }

        public bool SupportsFlexTableTimeStatus
        {
            get
            {
                // Only the WaterGEMS_Server product turns off time status; every other product
                // supports it.
                HmiProductBeta hmiProductBeta = (HmiProductBeta)ApplicationDescription.HmiProduct;
                if (hmiProductBeta == HmiProductBeta.WaterGEMS_Server)
                {
                    return false;
                }
                return true;
            }
        }

        public bool SupportsPipeNodeFlexTable
        {
            get { return m_boolSupportsPipeNodeFlexTable; }
        }
        #endregion //properties

        #region selection set commands

        public void LoadSelectionSetContextMenu(ISelectionSetContextMenu contextMenu)
        {
            contextMenu.LoadContextMenu(CurrentProject as IDomainProject, TableEditorModel, SelectionSetInteraction);
        }
        public void CreateDomainSelectionSet()
        {
            // These commands act on every row in the table, not only the rows the user has
            // highlighted.
            CreateDomainSelectionSet(GetSelectionSetCollection());
        }

        public void AddToDomainSelectionSet()
        {
            AddToDomainSelectionSet(GetSelectionSetCollection());
        }

        public void RemoveFromDomainSelectionSet()
        {
            RemoveFromDomainSelectionSet(GetSelectionSetCollection());
        }

        /// <summary>
        /// Selection Interaction Commands
        /// </summary>
        public void CreateSelection()
        {
            // The rows are grouped by element type first, because the selection interaction takes
            // one item for each type.
            SelectionInteraction.CreateSelection(
                GetSelectionSetItemCollection(),
                CurrentProject as IDomainProject);
        }
        public void AddToSelection()
        {
            SelectionInteraction.AddToSelection(
                GetSelectionSetItemCollection(),
                CurrentProject as IDomainProject);
        }
        public void RemoveFromSelection()
        {
            SelectionInteraction.RemoveFromSelection(
                GetSelectionSetItemCollection(),
                CurrentProject as IDomainProject);
        }
        #endregion

        #region queries

        public FilterByQuerySelectorFormModel NewFilterByQuerySelectorFormModel(int domainElementTypeId, IQueryElementNodeModel queryElement)
        {
            return new FilterByQuerySelectorFormModel(domainElementTypeId, queryElement, DomainApplicationModel);
        }

        /// <summary>
        /// To notify element manager the elements have been changed externally.
        /// </summary>
        /// <param name="elementTypeId">
        /// Domain element type id
        /// </param>
        /// <param name="ahmidCollectionAttributeId">
        /// Collection of attribute ID that changed. Depending on the parameter, the resulting UI refresh
        /// should be different. If this parameter is NULL, all columns will be updated.
        /// </param>
        public void NotifyElementsChanged(int elementTypeId, HmIDCollection ahmidCollectionAttributeId)
        {
            ((DomainApplicationModel)this.ApplicationModel).DomainElementEventChannel.NotifyElementsModified(
                elementTypeId, GetSelectionSetCollection(), ahmidCollectionAttributeId, (IDomainProject)CurrentProject);
        }
        #endregion

        #region Other Member

        /// <summary>
        /// Gets collection of element IDs on the flex table.
        /// </summary>
        private HmIDCollection GetSelectionSetCollection()
        {
            IDomainElementEditorModel idata = (IDomainElementEditorModel)TableEditorModel;
            // Sized to the row count; the IDs follow the table's row order and are not
            // deduplicated.
            HmIDCollection aids = new HmIDCollection(idata.Count);
            for (int i = 0; i < idata.Count; i++)
            {
                aids.Add(idata.ElementIdAt(i));
            }
            return aids;
        }

        /// <summary>
        /// Gets the SelectionSetItemCollection for the selected element ids.
        /// </summary>
        private SelectionSetItemCollection GetSelectionSetItemCollection()
        {
            IDomainElementEditorModel idata = (IDomainElementEditorModel)TableEditorModel;
            IHmIDToObjectDictionary itemCollectionInformation = new HmIDToObjectHashtable(idata.Count);
            IDomainDataSet idds = (CurrentProject as IDomainProject).DomainDataSet;
            for (int i = 0; i < idata.Count; i++)
            {
                // The type lookup runs once per row, so large tables cost one data set lookup per
                // element.
                int intId = idata.ElementIdAt(i);
                int intDomainId = idds.DomainElementTypeID(intId);
                // The first row of a type creates that type's ID list; later rows of the same type
                // are appended to it.
                if (!itemCollectionInformation.Contains(intDomainId))
                {
                    itemCollectionInformation.Add(intDomainId, new HmIDCollection());
                }
                HmIDCollection ahmIdCollection = (HmIDCollection)itemCollectionInformation[intDomainId];
                ahmIdCollection.Add(intId);
            }
            SelectionSetItemCollection selectionSetItemCollection =
                new SelectionSetItemCollection();
            // Item order follows the hashtable's enumeration, not the table's row order.
            IHmIDToObjectDictionaryEnumerator ienum = itemCollectionInformation.GetEnumerator();
            while (ienum.MoveNext())
            {
                SelectionSetItem aselectionSetItem = new SelectionSetItem(ienum.Int32Key, (HmIDCollection)ienum.Value);
                selectionSetItemCollection.Add(aselectionSetItem);
            }
            return selectionSetItemCollection;
        }

        /// <summary>
        /// Creates a domain selection set with the selected flextable
        /// element list.
        /// </summary>
        private void CreateDomainSelectionSet(HmIDCollection aids)
        {
            SelectionSetInteraction.CreateDomainSelectionSet(aids, (IDomainProject)CurrentProject);
        }
        /// <summary>
        /// Add selected flextable element list to the current domain selection set
        /// </summary>
        private void AddToDomainSelectionSet(HmIDCollection aids)
        {
            SelectionSetInteraction.AddToDomainSelectionSet(aids, (IDomainProject)CurrentProject);
        }
        /// <summary>
        /// Remove selected flextable elements from the current domain selection set.
        /// </summary>
        private void RemoveFromDomainSelectionSet(HmIDCollection aids)
        {
            SelectionSetInteraction.RemoveFromDomainSelectionSet(aids, (IDomainProject)CurrentProject);
        }

        #endregion

        /// <summary>
        /// Return the global SelectionSetInteraction object.
        /// </summary>
        private ISelectionSetInteraction SelectionSetInteraction
        {
            get { return m_selectionSetInteraction; }
        }

        /// <summary>
        /// Return the global SelectionInteraction object.
        /// </summary>
        private ISelectionInteraction SelectionInteraction
        {
            get { return m_selectionInteraction; }
        }
    }
}
