using System;
using System.Collections.Generic;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.Water.Forms.Support.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Support.Mixed;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.LogicalControls
{
    /// <summary>
    /// Editor Model for a list of logical controls that are allowed to be checked. Often used
    /// as an inclusion or exclusion list.
    /// </summary>
    public class LogicalControlCollectionListViewEditorModel :
        SelectableCollectionElementTableEditorModelBase, IListViewEditorModel, IFlexGridTableEditorModel, IAddRemoveListViewEditorModel
    {
        private ISupportElementManager m_managerLogicalControls;
        private LogicalControlsModelingElementManagerWrapper m_wrapperControls;
        private IField m_fieldDescription;
        /// <summary>
        /// Static, so list view mode is shared by every instance, and switching it on one list
        /// changes row labels and sorting for all of them.
        /// </summary>
        private static bool m_boolIsListView = false;
        private IField m_fieldLabelField;
        private IField m_fieldControlTypeField;
        /// <summary>
        /// Static like the list view flag; while set, every instance returns bare descriptions as
        /// row labels.
        /// </summary>
        private static bool m_boolIsReporting = false;
        private IDictionary<int, string> m_mapControlDescription;
        /// <summary>
        /// While true, OnItemsChanged is held back so a batch add raises one change event at the
        /// end instead of one per item.
        /// </summary>
        private bool m_boolIsBatchAdding = false;
        
        public LogicalControlCollectionListViewEditorModel(ICollectionFieldListManager aicflm, 
            string stringName, NumericPresentationManager anpm, ISupportElementManager logicalControlManager)
            : base(aicflm, stringName, anpm)
        {
            LogicalControlManager = logicalControlManager;
        }

        #region IAddRemoveListViewEditorModel implementation
        /// <summary>
        /// Add source element at index
        /// </summary>
        /// <param name="source">source EditorModel</param>
        /// <param name="index">index position</param>
        public void Add(IAddRemoveListViewEditorModel source, int index)
        {
            // Fields
            IPositioningFieldDefinition fieldLabelFieldDef = source.FieldDefinitionNamed("Label") as IPositioningFieldDefinition;
            // The first supported field of the collection is taken as the logical control id
            // field.
            IEditField fieldLogicalControlID = this.CollectionFieldListManager.SupportedFields()[0] as IEditField;

            IsBatchAdding = true;
            try
            {
                // Add
                int id = CollectionAddNew();
                // Source must be a LogicalControlSetElementListViewEditorModel; any other
                // IAddRemoveListViewEditorModel fails this cast.
                fieldLogicalControlID.SetValue(id, ((LogicalControlSetElementListViewEditorModel)source).LogicalControlIdAt(index));
            }
            finally
            {
                IsBatchAdding = false;
                // Raised in finally after the flag is cleared, so listeners are told even when the
                // add throws partway.
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
            }
        }

        /// <summary>
        /// Add a range of elemensts.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="indices"></param>
        public void AddRange(IAddRemoveListViewEditorModel source, int[] indices)
        {
            // Fields
            IPositioningFieldDefinition fieldLabelFieldDef = source.FieldDefinitionNamed("Label") as IPositioningFieldDefinition;
            IEditField fieldLogicalControlID = this.CollectionFieldListManager.SupportedFields()[0] as IEditField;

            // Add
            IsBatchAdding = true;
            try
            {
                for (int i = 0; i < indices.Length; i++)
                {
                    int id = CollectionAddNew();
                    fieldLogicalControlID.SetValue(id, ((LogicalControlSetElementListViewEditorModel)source).LogicalControlIdAt(indices[i]));
                }
            }
            finally
            {
                // All rows of the batch are added before the single change event goes out; rows
                // added before a failure stay in place.
                IsBatchAdding = false;
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
            }
        }

        /// <summary>
        /// Remove the item at the given index
        /// </summary>
        /// <param name="index"></param>
        public void Remove(int index)
        {
            // Create a list and delegate to remove range.
            IList list = new ArrayList();
            list.Add(index);
            this.RemoveIndices(list);
        }

        /// <summary>
        /// Remove the list of items at each given index
        /// </summary>
        /// <param name="indices"></param>
        public void RemoveRange(int[] indices)
        {
            // Convert to an ArrayList and delegate to remove range.
            this.RemoveIndices(new ArrayList(indices));
        }

        /// <summary>
        /// Fetches the selected items and returns their key ids.
        /// </summary>
        /// <param name="elements"></param>
        /// <returns></returns>
        public int[] SelectIndices(SelectionSetItemCollection elements)
        {
            // Always returns an empty array whatever selection it is given.
            return new int[0];
        }
        #endregion

        /// <summary>
        /// Refreshes the collection to reflect any changed facility labels.
        /// </summary>
        public void Refresh()
        {
            // Clear the data description cache.
            DescriptionMap.Clear();

            // See if any controls in the current collection have been deleted, and if so, delete them
            // so we don't end up with a None control showing up.
            IList indicesToRemove = new ArrayList(this.Count);
            IPositioningFieldDefinition logicalControlField = (IPositioningFieldDefinition)FieldDefinitionNamed("LogicalControlCollection_IdahoLogicalControlID");
            for (int i = 0; i < this.Count; ++i)
            {
                object logicalControlID = logicalControlField.GetValueAt(i);
                // A non-int value, such as DBNull, counts as an undefined row and is removed along
                // with rows whose control was deleted.
                if (logicalControlID is int && logicalControlID != DBNull.Value)
                {
                    int id = (int)logicalControlField.GetValueAt(i);
                    if (!LogicalControlManager.Exists(id))
                    {
                        // We can't remove them now because that will affect which elements could 
                        // potentially be in the collection and this will get us off of track.
                        indicesToRemove.Add(i);
                    } // if exists
                }
                else
                {
                    indicesToRemove.Add(i);
                } // if defined
            } // foreach logicalControlField

            // Remove the elements that are no longer in the element manager.
            if (indicesToRemove.Count > 0)
            {
                // Indices are collected first and removed together, because removing inside the
                // loop would shift later rows and skip entries.
                RemoveIndices(indicesToRemove);
            }

            // EndEdit and then BeginEdit must run in this order: the first clears the bookkeeping
            // and the second reloads the data after the removals.
            EndEdit(); // Reset bookkeeping used in GetValueAt
            BeginEdit(); // Pick up loaded data.
        }

        #region IFlexGridTableEditorModel Members

        /// <summary>
        /// Releases all resources used by this <see cref="ElementEditorModelBase"/>
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Returns the row label of the logical control at the given index.
        /// </summary>
        /// <param name="aintIndex">index of the row</param>
        /// <returns></returns>
        public override string GetRowLabelAt(int aintIndex)
        {
            // Return the description field value for each of the controls.


            try
            {
                // Any failure while building the label is swallowed and gives an empty label, so
                // one bad row never breaks drawing of the grid.
                if (aintIndex > -1 && aintIndex < this.Count)
                {
                    if (aintIndex >= this.Count)
                    {
                        return string.Empty;
                    }

                    // Get the control id for the string and the label from the container and return it.
                    object oid = LogicalControlId.GetValue(ElementIdAt(aintIndex));

                    if (oid == null || oid == DBNull.Value)
                    {
                        return string.Empty;
                    }

                    int id = (int)oid;
                    // Ids of 0 or below give an empty label.
                    if (id > 0)
                    {
                        string description = string.Empty;
                        // DescriptionMap is never filled in this class, so the lookup succeeds
                        // only if entries are added elsewhere; otherwise the expanded description
                        // field is read every time.
                        if (DescriptionMap.ContainsKey(id))
                        {
                            description = DescriptionMap[id];
                        }
                        else
                        {
                            // Need to use the expanded description field now.
                            description = (string)DescriptionField.GetValue(id);
                        }

                        // Reporting wins over list view: it returns the description even when
                        // IsListView is false.
                        if (IsReporting)
                        {
                            return description;
                        }

                        // In details mode the label is "LC" plus the id in invariant culture, for
                        // example id 12 gives "LC12" in any locale.
                        string rowlabel = string.Concat("LC", id.ToString(System.Globalization.CultureInfo.InvariantCulture));

                        if (IsListView)
                        {
                            rowlabel = description;
                        }

                        return rowlabel;
                    }
                    
                }
            }
            catch
            {
            }

            return string.Empty;
        }

        /// <summary>
        /// This element is not checkable
        /// </summary>
        /// <param name="aposition">position of item</param>
        /// <returns>false for logicalcontrol elements</returns>
        public bool GetCheckedAt(int aposition)
        {
            // Logical Controls are not checkable
            return false; 
        }

        /// <summary>
        /// Provide an image for each row.
        /// </summary>
        /// <param name="aposition">aposition</param>
        /// <returns>image id</returns>
        public int GetIndexOfImageAt(int aposition)
        {
            // Always return index 0 of the ImagetList.
            return 0;
        }

        /// <summary>
        /// Cannot set the facility no name is directly in the ListViewItem taken from the facility collection
        /// </summary>
        /// <param name="aposition">aposition</param>
        /// <param name="alabel">alabel</param>
        /// <returns>false always</returns>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        /// <summary>
        /// Cannot set the facility no name is directly in the ListViewItem taken from the facility collection
        /// </summary>
        /// <param name="aposition">aposition</param>
        /// <param name="aboolchecked">aboolchecked</param>
        /// <returns></returns>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            // Logical controls are never checkable.
            return false;
        }

        #endregion

        #region IAddRemoveListViewEditorModel Members

        /// <summary>
        /// Returns a list of Il ids that have not been used by this model.
        /// </summary>
        /// <param name="usedIds"></param>
        /// <returns></returns>
        public HmIDCollection GetUnUsedIds(HmIDCollection usedIds)
        {
            // Builds the ids of all controls not already used, keeping the manager's order. The
            // check is a linear IndexOf for each id, so the cost grows with the product of both
            // counts.
            HmIDCollection allIds = LogicalControlManager.ElementIDs();
            HmIDCollection unusedIds = new HmIDCollection(allIds.Count);
            for (int i=0; i<allIds.Count; i++)
            {
                int id = allIds[i];
                if (usedIds.IndexOf(id) == -1)
                {
                    unusedIds.Add(id);
                }
            }
            return unusedIds;
        }

        #endregion

        #region Public Properties

        public override bool AllowNew
        {
            get
            {
                return false;
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return false;
            }
        }

        public bool SupportsRowLabelEditing
        {
            get
            {
                // Facilities are cannot be renamed from the grid view.
                return false;
            }
        }

        public bool SupportsCheckBoxes
        {
            get
            {
                // Facility Elements are never checked - checking is based on whether or not that facility is in this list.
                return false;
            }
        }

        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public override bool SupportsSorting
        {
            // Sorting is turned off in list view.
            get { return !IsListView; }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the model manager that contains the actual logical control data and metadata.
        /// </summary>
        public ISupportElementManager LogicalControlManager
        {
            get { return m_managerLogicalControls; }
            set { m_managerLogicalControls = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is being viewed in list view or details mode.
        /// </summary>
        public static bool IsListView
        {
            get { return m_boolIsListView; }
            set { m_boolIsListView = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not this control is being used for reporting (like the summary form).
        /// </summary>
        public static bool IsReporting
        {
            get { return m_boolIsReporting; }
            set { m_boolIsReporting = value; }
        }

        /// <summary>
        /// Gets the field used to label the controls.
        /// </summary>
        public IField LabelField
        {
            get
            {
                if (m_fieldLabelField == null)
                {
                    m_fieldLabelField = LogicalControlManager.ModelingElementField("Label");
                }
                return m_fieldLabelField;
            }
        }

        /// <summary>
        /// Gets the field used for displaying the kind of control.
        /// </summary>
        public IField ControlTypeField
        {
            get
            {
                if (m_fieldControlTypeField == null)
                {
                    m_fieldControlTypeField = LogicalControlManager.SupportElementField("ControlType");
                }
                return m_fieldControlTypeField;
            }
        }

        /// <summary>
        /// Gets the field used to get a description of the control.
        /// </summary>
        public IField DescriptionField
        {
            get
            {
                if (m_fieldDescription == null)
                {
                    m_fieldDescription = LogicalControlManager.SupportElementField("IdahoControl_ExpandedDescription");
                }
                return m_fieldDescription;
            }
        }

        /// <summary>
        /// Must implement the OnItemsChanged so that the LogicalControlSetCollectionFieldDefinition knows
        /// when to show the EditLogicalControlSetFormButton enabled
        /// </summary>
        /// <param name="e"></param>
        protected override void OnItemsChanged(ItemsChangedEventArgs e)
        {
            // Events raised while IsBatchAdding is set are dropped, not queued; Add and AddRange
            // raise one event themselves once the batch is done.
            if (!IsBatchAdding)
            {
                base.OnItemsChanged(e);
            }
        }
        #endregion

        /// <summary>
        /// Must be implemented by derived classes to return a list of field definitions.
        /// Used in the base class constructors.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // The id column is read only and pick only, with SetSupportsSetValues turned off, so
            // rows change only through Add, AddRange and the remove calls.
            IEditField field = (IEditField)CollectionFieldListManager.Field("LogicalControlCollection_IdahoLogicalControlID");

            /* ID */
            FieldDefinitions.Add(new ChoiceDomainFieldDefinition(this, field, field.Name, field.DefaultValue));
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetDescriptionList);
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
            ((ChoiceDomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SupportsNoPositionChoicesDelegate = true;
            ((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
        }

        /// <summary>
        /// If you change this method be sure to review the control that uses this method.
        /// There should be a call to a methodd on this model that returns the column widths.
        /// </summary>
        /// <remarks>
        /// The width is set to 100 because the actual description being used. These used to 
        /// Use the "Label" property on ILogicalControl which was always "LC" + ID
        /// </remarks>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("LogicalControlCollection_IdahoLogicalControlID"), 100));
        }
        
        #region Private Methods
        /// <summary>
        /// Delegate to help build the description list.
        /// </summary>
        /// <param name="afd"></param>
        /// <param name="aintId"></param>
        /// <returns></returns>
        private IList GetDescriptionList(IFieldDefinition afd, int aintId)
        {
            if (m_wrapperControls == null)
            {
                // The wrapper is made once and reused, and both display and value use the expanded
                // description field. The false, null and 54 are passed as the wrapper expects;
                // their meaning is defined in the wrapper.
                m_wrapperControls = new LogicalControlsModelingElementManagerWrapper(LogicalControlManager, false, null, "IdahoControl_ExpandedDescription", 54);
            }
            return m_wrapperControls.GetChoices(afd, aintId, DescriptionField, DescriptionField);
        }

        /// <summary>
        /// Gets the control id with the given key.
        /// </summary>
        private IField LogicalControlId
        {
            get
            {
                return CollectionFieldListManager.Field("LogicalControlCollection_IdahoLogicalControlID");
            }
        }

        private IDictionary<int, string> DescriptionMap
        {
            get
            {
                if (m_mapControlDescription == null)
                {
                    m_mapControlDescription = new Dictionary<int, string>();
                }
                return m_mapControlDescription;
            }
        }

        private bool IsBatchAdding
        {
            get { return m_boolIsBatchAdding; }
            set { m_boolIsBatchAdding = value; }
        }
        #endregion
        #region IFlexGridTableEditorModel Members

        public int RowHeaderColumnWidthInCharacters
        {
            get { return 10; }
        }

        #endregion
    }
}
