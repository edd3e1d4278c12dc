/*
 * Shows the domain element types held by a DomainElementTypeManager as a checkbox list with one
 * label column. Rows are read straight from the manager through ElementAt. Ticking a row writes
 * Checked onto that element, and Commit hands the changes back to the manager. Validate rejects
 * selections that contain no other type. Each row label is the localized standard name for the
 * element's id. All editing features except checkboxes are reported as unsupported.
 */
using System.Collections;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;

using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;

using Syrofen.UserDataExtensions.Domain;

namespace Syrofen.UserDataExtensions.EditorModel
{
    /// <summary>
    /// Summary description for DomainElementTypeListViewEditorModel.
    /// </summary>
    public class DomainElementTypeListViewEditorModel : DisconnectedElementEditorModelBase, IListViewEditorModel, ITableEditorModel
    {
        /// <summary>
        /// Created lazily by ColumnDefinitions, so it is never null once read through that
        /// property.
        /// </summary>
        private IList m_listColumnDefinitions;
        /// <summary>
        /// Type id of the element being edited; Validate compares a single checked type against it.
        /// </summary>
        private int m_intDomainElementTypeId;

        public DomainElementTypeListViewEditorModel(IDisconnectedElementManager amanager,
            NumericPresentationManager anpm,
            int aintDomainElementTypeId)
            : base("DomainElementTypeListViewEditorModel", amanager, anpm)
        {
            // Runs before the type id is stored, so column setup must not read
            // DomainElementTypeId.
            InitializeColumnDefinitions();
            m_intDomainElementTypeId = aintDomainElementTypeId;
        }

        /// <summary>
        /// Returns a localized message when the selection is invalid, or null when it is valid. It
        /// counts checked types, but a selection of exactly one type that differs from this model's
        /// own id counts as zero. Example with own id 3: checked {} gives the message; {5} is reset
        /// to 0 and gives the message; {3} or {5, 7} returns null.
        /// </summary>
        public override string Validate()
        {
            int intNumCoillectionElements = 0;
            IList elements = DomainElementTypeManager.Elements();
            // Count only sets the initial capacity; the list grows as ids are added.
            IList listContainTypeIds = new ArrayList(Count);
            for (int i = 0; i < elements.Count; i++)
            {
                if (((DomainElementTypeElement)elements[i]).Checked)
                {
                    listContainTypeIds.Add(((DomainElementTypeElement)elements[i]).Id);
                    intNumCoillectionElements++;
                }
            }

            if ((listContainTypeIds.Count == 1) && ((int)listContainTypeIds[0] != DomainElementTypeId))
            {
                intNumCoillectionElements = 0;
            }

            if (intNumCoillectionElements == 0)
            {
                return Syrofen.Support.Support.TextManager.Current["ValidateMessageNoDomainElements"];
            }

            return null;
        }

        public override int Commit()
        {
            // Returns whatever the manager's commit reports.
            return DomainElementTypeManager.Commit();
        }

        #region IListViewEditorModel members

        public bool GetCheckedAt(int aposition)
        {
            return ((DomainElementTypeElement)ElementAt(aposition)).Checked;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            // Every row uses image index 0.
            return 0;
        }

        public bool SetRowLabelAt(int aposition,
            string alabel)
        {
            // Label edits are always refused, which matches SupportsRowLabelEditing returning
            // false.
            return false;
        }

        public bool SetCheckedAt(int aposition,
            bool aboolchecked)
        {
            ((DomainElementTypeElement)ElementAt(aposition)).Checked = aboolchecked;
            // Always reports success; the new state lives only on the element until Commit.
            return true;
        }

        public string GetRowLabelAt(int aindex)
        {
            // The element id is mapped to a standard type name key, and that key is then looked up
            // in the current text resources.
            return Syrofen.Support.Support.TextManager.Current[StandardDomainElementTypeName.
                GetStandardDomainElementTypeName(((DomainElementTypeElement)ElementAt(aindex)).Id)];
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
            get
            {
                return false;
            }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        #endregion

        #region ITableEditorModel members

        public IList ColumnDefinitions
        {
            get
            {
                // Created on first access; the constructor's column setup is normally that first
                // access.
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList(1);
                }
                return m_listColumnDefinitions;
            }
        }

        public bool SupportsColumnWidthResizing { get { return false; } }
        public bool SupportsColumnLabelEditing { get { return false; } }
        public bool SupportsRowHeightResizing { get { return false; } }
        #endregion


        protected override void InitializeFieldDefinitions()
        {
            IField field = null;
            field = DomainElementTypeManager.Field(FieldNames.LabelFieldName);
            // The label field is added first and the id field second; InitializeColumnDefinitions
            // later finds the label field by name.
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            field = DomainElementTypeManager.Field(FieldNames.IdFieldName);
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            return;
        }

        /// <summary>
        /// Override when the Editor is not single item editor.
        /// </summary>
        protected override object ElementAt(int aiIndex)
        {
            return DomainElementTypeManager.ElementAt(aiIndex);
        }

        private void InitializeColumnDefinitions()
        {
            // The list has a single column, showing the label field.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(FieldNames.LabelFieldName), 25));
        }

        private DomainElementTypeManager DomainElementTypeManager
        {
            // A direct cast, so an element manager of any other type throws InvalidCastException
            // on first use.
            get { return ((DomainElementTypeManager)ElementManager); }
        }

        private int DomainElementTypeId
        {
            get { return m_intDomainElementTypeId; }
        }
    }
}
