/*
 * A read-only list view editor model over the import elements of a UDXImportElementManager, where
 * the user can only tick rows. Each row is labelled with its element's Label and shows four
 * read-only columns: label, name, domain element type and references. The checkbox state is stored
 * on the UDXImportElement itself, not in the model. The row icon is picked from the element's
 * IsNew and IsShared flags. Editing, adding, removing, reordering, sorting and label editing all
 * report false; column width resizing is the only layout change supported.
 */
namespace Syrofen.UserDataExtensions.EditorModel
{
    using System.Collections;
    using System.Data;
    using System.Windows.Forms;

    using Syrofen.Support.Support;
    using Syrofen.Framework.Support;
    using Syrofen.Support.User;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework;
    using Syrofen.UserDataExtensions.Domain;


    /// <summary>
    /// An <see cref="IEditorModel"/> for interacting with <see cref="UserDataExtensions.Domain.UDXImportElement"/> objects via <see cref="UDXImportElementManager"/>.
    /// </summary>
    public class ImportListViewEditorModel : DisconnectedElementEditorModelBase, IListViewEditorModel
    {
        #region Private members

        IList m_listColumnDefinitions = null;

        #endregion
        
        #region Private Constants

        /// <summary>
        /// Indexes into the row image list, one per combination of new or committed and shared or
        /// not.
        /// </summary>
        private const int NewFieldIconIndex = 0;
        private const int SharedFieldIconIndex = 1;
        private const int CommittedFieldIconIndex = 2;
        private const int CommittedSharedFieldIndex = 3;
        #endregion

        #region Lifecycle

        public ImportListViewEditorModel(IDisconnectedElementManager amanager, NumericPresentationManager anpm) 
            : base("ImportListViewEditorModel", amanager, anpm)
        {
            this.InitializeColumnDefinitions();
        }

        #endregion

        #region Public Methods
        
        public bool GetCheckedAt(int aposition)
        {
            return this.ImportElement(aposition).Checked;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            // Decision table: new and shared gives 1, committed and shared gives 3, new only gives
            // 0, committed only gives 2. The order matters, because the plain IsNew test further
            // down would also match a new shared element.
            if (this.ImportElement(aposition).IsNew && this.ImportElement(aposition).IsShared) 
            {
                return ImportListViewEditorModel.SharedFieldIconIndex;
            }
            if (!this.ImportElement(aposition).IsNew && this.ImportElement(aposition).IsShared) 
            {
                return ImportListViewEditorModel.CommittedSharedFieldIndex;
            }
            if(this.ImportElement(aposition).IsNew) 
            {
                return ImportListViewEditorModel.NewFieldIconIndex;
            }
            return ImportListViewEditorModel.CommittedFieldIconIndex;
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            // Returning false rejects the edit, which matches SupportsRowLabelEditing being false.
            return false;
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            // The flag is written straight onto the element, so GetCheckedAt reads it back from
            // the same place; the call always reports success.
            this.ImportElement(aposition).Checked = aboolchecked;
            return true;
        }


        public string GetRowLabelAt(int aindex)
        {
            return this.ImportElement(aindex).Label;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Indicates whether editing is allowed.
        /// </summary>
        public override bool AllowEdit
        {
            // The getter always returns false, so the value forwarded to the base setter never
            // changes what this property reports; AllowNew and AllowRemove below behave the same
            // way.
            get { return false; }
            set { base.AllowEdit = value; }
        }
        
        /// <summary>
        /// Indicates whether elements can be added to the underlying ElementCollection.
        /// </summary>
        public override bool AllowNew
        {
            get { return false; }
            set { base.AllowNew = value; }
        }

        /// <summary>
        /// Indicates whether elements can be removed from the underlying ElementCollection.
        /// </summary>
        public override bool AllowRemove
        {
            get { return false; }
            set { base.AllowRemove = value; }
        }

        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }

        public bool SupportsCheckBoxes
        {
            get { return true; }
        }
        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        public IList ColumnDefinitions
        {
            get
            {
                if (m_listColumnDefinitions == null)
                {
                    // The capacity of 1 is smaller than the four columns added; the ArrayList
                    // grows to fit.
                    m_listColumnDefinitions = new ArrayList(1);
                }
                return m_listColumnDefinitions;
            }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        #endregion

        #region UserDataExtension Protected overrides

        protected override void InitializeFieldDefinitions()
        {
            IField field = null;

            field = UDXImportElementManager.Field(FieldNames.LabelFieldName);
            this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((FieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

            field = UDXImportElementManager.Field(FieldNames.NameFieldName);
            this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((FieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
             
            field = UDXImportElementManager.Field(FieldNames.DomainElementTypeFieldName);
            this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((FieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;

            field = UDXImportElementManager.Field(FieldNames.ReferencesFieldName);
            this.FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            ((FieldDefinition)this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        protected override object ElementAt(int aiIndex)
        {
            // The hook the base class uses to read rows, returning the typed import element.
            return ImportElement(aiIndex);
        }

        #endregion

        #region Private Methods

        private UDXImportElement ImportElement(int aintPosition)
        {
            // A direct cast, so an element of another type throws InvalidCastException.
            return (UDXImportElement)UDXImportElementManager.ElementAt(aintPosition);
        }


        private void InitializeColumnDefinitions()
        {
            // Columns appear in the same order as the field definitions, each with a width of 20.
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(FieldNames.LabelFieldName), 20));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(FieldNames.NameFieldName), 20));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(FieldNames.DomainElementTypeFieldName), 20));
            this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed(FieldNames.ReferencesFieldName), 20));
        }

        #endregion

        private UDXImportElementManager UDXImportElementManager
        {
            get
            {
                // A manager of another type passed to the constructor throws InvalidCastException
                // here.
                return (UDXImportElementManager)ElementManager;
            }
        }
    }
}
