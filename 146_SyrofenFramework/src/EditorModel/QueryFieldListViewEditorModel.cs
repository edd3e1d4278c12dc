using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// Manage a list view to select available fields for a query editor.
    /// </summary>
    public class QueryFieldListViewEditorModel : ElementEditorModelBase, IListViewEditorModel, IDisconnectedElementEditorModelInternal, IElementEditorModel
    {
        #region Constructors

        public QueryFieldListViewEditorModel(IDomainElementManager amanager, NumericPresentationManager anpm) : 
            this(amanager.SupportedFields(), amanager.SupportedResultFields(), anpm) { }

        public QueryFieldListViewEditorModel(ISupportElementManager amanager, NumericPresentationManager anpm) :
            this(amanager.SupportedFields(), new FieldCollection(), anpm) { }

        public QueryFieldListViewEditorModel(FieldCollection afields, FieldCollection afieldsResults, NumericPresentationManager anpm) 
            : base("QueryFieldListViewEditorModel", anpm)
        {
            // The filtered field list must exist before the label field definition, which is built
            // over Fields.
            m_collectionFields = InitializeFilteredFieldCollection(afields, afieldsResults);
            m_listColumnDefinitions = new ArrayList(1);
            InitializeFieldDefinitionsImpl();
            // The column definition looks up the "Label" definition, so it must be created after
            // InitializeFieldDefinitionsImpl.
            InitializeColumnDefinitions();
        }
        #endregion Constructors

        #region Methods (16)

        // Public Methods (13) 

        public string NameAt(int aintIndex)
        {
            return ((IField)Fields[aintIndex]).Name;
        }

        /// <summary>
        /// Add is no supported.
        /// </summary>
        /// <returns>index of the object added.</returns>
        public int AddNew()
        {
            throw new NotSupportedException("Add is not supported.");
        }

        /// <summary>
        /// Remove is not supported.
        /// </summary>
        /// <param name="aindices">list of indiecs of the IModelElements to remove.</param>
        public void RemoveIndices(IList aindices)
        {
            throw new NotSupportedException("Remove is not supported.");
        }

        /// <summary>
        /// This action does not support Begin/End/CancelEdit.
        /// </summary>
        public void BeginEdit()
        { }

        /// <summary>
        /// Does nothing.  Saving does not require any code.  
        /// </summary>
        public void EndEdit()
        { }

        /// <summary>
        /// Nothing.
        /// </summary>
        public void CancelEdit()
        { }

        /// <summary>
        /// Commit changes.
        /// </summary>
        /// <returns>Error code</returns>
        public int Commit()
        {
            return 0;
        }

        public int GetPositionOfField(IField field)
        {
            for (int i = 0; i < Fields.Count; i++)
            {
                // Matching is by field Id, not by reference. The result is -1 when the field is
                // not in the list.
                if (field.Id == ((IField)Fields[i]).Id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Get a row's label
        /// </summary>
        /// <param name="aindex">index to get</param>
        /// <returns>row label</returns>
        public virtual string GetRowLabelAt(int aindex)
        {
            IField field = Fields[aindex] as IField;

            string label = field.Label;

            if (!(field is IUnitizedField))
            {
                return label;
            }

            // A unitized field must also be an IDomainField here. The formatter name is lowercased
            // before the lookup.
            string numericFormatterName = ((IDomainField)field).FieldType.NumericFormatterName.ToLowerInvariant();
            string unitLabel = NumericPresentationManager[numericFormatterName].DisplayUnitLabel;

            // When the display unit label is empty, the plain label is shown without a unit
            // suffix.
            if (unitLabel == string.Empty)
            {
                return label;
            }

            return TextManager.Current["hfe.QueryAvailableFieldListViewLabel", label, unitLabel];
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        /// <summary>
        /// Get the index of an image.
        /// </summary>
        /// <param name="aposition">position</param>
        /// <returns>index</returns>
        public int GetIndexOfImageAt(int aposition)
        {
            // Result fields get image 1 and all other fields get image 0.
            if (Fields[aposition] is IResultField)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        public IField GetFieldAt(int aposition)
        {
            return (IField)Fields[aposition];
        }

        public void MakeDirty()
        {}

        // Protected Methods (2) 

        protected override void InitializeFieldDefinitions()
        { }

        /// <summary>
        /// Implementation of InitializeFieldDefinitions.
        /// </summary>
        protected void InitializeFieldDefinitionsImpl()
        {
            IAttributeDefinition aad = new DisconnectedAttributeDefinition("Label", typeof(string), null,
                Unit.None, ChoiceValidaterFactory.Current.None(), "Label", null, null, string.Empty);

            IField field = new FieldCollectionLabelField(aad, typeof(IField), "Label", Fields);
            FieldDefinition fieldDefintionLabelField = FieldDefinition.NewFieldDefinition(this, field, field.Name);
            FieldDefinitions.Add(fieldDefintionLabelField);
        }

        /// <summary>
        /// Returns false all the time because this object has no state.  It is a facade over the library.
        /// </summary>
        /// <returns>IsEditStatusModified</returns>
        protected override bool IsEditStatusModified()
        {
            return false;
        }

        /// <summary>
        /// Filters results by FieldValueType, etc..
        /// </summary>
        /// <param name="acollection">FieldCollection to filter</param>
        /// <param name="acollectionResults">Fields to filter</param>
        /// <returns>IList filtered field collection</returns>
        protected IList InitializeFilteredFieldCollection(FieldCollection acollection, FieldCollection acollectionResults)
        {
            // The capacity covers both collections, even though filtering may drop some entries.
            IList list = new ArrayList(acollection.Count + acollectionResults.Count);

            for (int i = 0; i < acollection.Count; i++)
            {
                IField field = acollection[i];

                if (IsValidDataType(field.FieldDataType))
                {
                    list.Add(field);
                }
            }

            // Result fields are appended after plain fields, then the whole list is sorted by
            // label, so the two groups end up interleaved.
            for (int i = 0; i < acollectionResults.Count; i++)
            {
                // Every entry in the results collection must implement IResultField, or this cast
                // throws.
                IResultField field = (IResultField)acollectionResults[i];

                if (IsValidDataType(field.FieldDataType))
                {
                    list.Add(field);
                }
            }


            ((ArrayList)list).Sort(new GraphFieldComparer());
            return list;
        }

        /// <summary>
        /// Determine whether this field should be added as an option on the query.
        /// </summary>
        /// <param name="fieldDataType">Field data type to test</param>
        /// <returns>Boolean indicating whether FieldDataValue should be added.</returns>
        protected virtual bool IsValidDataType(FieldDataType fieldDataType)
        {
            // Guid and Text fields are never offered for queries. Derived classes can override
            // this to change the filter.
            if (fieldDataType == FieldDataType.Guid || fieldDataType == FieldDataType.Text)
            {
                return false;
            }

            return true;
        }
        // Private Methods (1) 

        private void InitializeColumnDefinitions()
        {
            // A single Label column with width 25.
            ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Label"), 25));
        }
        #endregion Methods

        #region Properties

        private IDomainElementManager m_managerDomainElement;

        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        private int m_intPosition = -1;

        #endregion Properties

        #region Methods (1)
        #region IDisconnectedElementEditorModel Members

        void IDisconnectedElementEditorModelInternal.NotifyValueSet(FieldDefinitionBase fieldDefinitionBase)
        {
            NotifyValueSet(fieldDefinitionBase);
        }
        #endregion
        #endregion Methods

        #region Properties (2)

        private IDomainElementManager DomainElementManager { get { return m_managerDomainElement; } }

        public IList Fields { get { return m_collectionFields; } }

        #region IListViewEditorModel Members

        private IList m_collectionFields;
        private IList m_listColumnDefinitions;

        #region IPositionControlling Members

        public override int Position
        {
            get { return m_intPosition; }
            set
            {
                // The position event is raised only when the value actually changes.
                if (m_intPosition != value)
                {
                    m_intPosition = value;
                    OnPositionChanged(m_intPosition);
                }
            }
        }

        #endregion

        #endregion IListViewEditorModel Members

        #region IListViewEditorModel Members

        #region ILabeled Members

        /// <summary>
        /// Label.
        /// </summary>
        protected override string LabelKey
        {
            get
            {
                return Name;
            }
        }

        #endregion

        #region IListViewEditorModel Members

        /// <summary>
        /// Frameworks require MutableList. Always returns false.
        /// </summary>
        public bool AllowRemove
        {
            get { return false; }
        }

        /// <summary>
        /// This is a virtual list.  You may not edit the contents.  ELements added/removed through modification of the model do not support undo/redo.
        /// </summary>
        public virtual bool AllowEdit
        {
            get { return false; }
        }


        /// <summary>
        /// This is a virtual list.  You may not edit the contents.  ELements added/removed through modification of the model do not support undo/redo.
        /// </summary>
        public bool AllowNew
        {
            get { return false; }
        }

        /// <summary>
        /// Count.
        /// </summary>
        public int Count
        {
            get { return Fields.Count; }
        }

        /// <summary>
        /// Is dirty.  This is a facade over the field list and never has unsaved changes.
        /// </summary>
        public bool IsDirty
        {
            get { return false; }
        }

        /// <summary>
        /// No sorting.
        /// </summary>
        public bool SupportsSorting
        {
            get { return false; }
        }

        /// <summary>
        /// No column reordering.
        /// </summary>
        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// No row reordering.
        /// </summary>
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        /// <summary>
        /// No row height resizing.
        /// </summary>
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        /// <summary>
        /// No editing and composition of list column labels.
        /// </summary>
        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Column width resizing.
        /// </summary>
        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        /// <summary>
        /// Column definitions.
        /// </summary>
        public IList ColumnDefinitions
        {
            get { return m_listColumnDefinitions; }
        }

        /// <summary>
        ///  No check boxes available.
        /// </summary>
        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        /// <summary>
        /// No row label editing.
        /// </summary>
        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }
        #endregion
        #endregion
        #endregion Properties
    }
}
