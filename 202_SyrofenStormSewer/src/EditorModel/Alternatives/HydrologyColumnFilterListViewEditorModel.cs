/*
 * Read-only list model offering the hydrology column filters: one Filter column whose row labels
 * come from the filter element manager's Filter field. GetFilterType turns a selected row into the
 * HydrologyColumnFilterType that the record table model's FilterColumns expects, and a negative
 * position (no selection) yields All. Checking, label editing, reordering, resizing and sorting
 * are all refused.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.StormSewer.Support.Alternatives;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.EditorModel.Alternatives
{
    public class HydrologyColumnFilterListViewEditorModel : DisconnectedObjectEditorModelBase, IListViewEditorModel
    {

        #region Fields

        private IList m_listColumnDefinitions; 

        #endregion


        #region Construction

        public HydrologyColumnFilterListViewEditorModel(IObjectListManager amanager, NumericPresentationManager anpm) : 
            base("HydrologyColumnFilterListViewEditorModel", amanager, anpm)
        {
            // Rows cannot be added, edited or removed; the filter list is fixed by the element
            // manager.
            AllowNew = false;
            AllowEdit = false;
            AllowRemove = false;

            // Runs after the base constructor, because FieldDefinitionNamed("Filter") needs the
            // definition that InitializeFieldDefinitions adds.
            InitializeColumnDefinitions();
        }
        #endregion


        #region IListViewEditorModel

        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        /// <summary>
        /// Returns false and changes nothing, as does SetRowLabelAt.
        /// </summary>
        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        /// <summary>
        /// Reads the Filter value at the row index through the positioning field definition; a
        /// non-string value makes the cast throw.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            IPositioningFieldDefinition pfd = (IPositioningFieldDefinition)FieldDefinitionNamed("Filter");
            return (string)pfd.GetValueAt(aindex);
        }

        public HydrologyColumnFilterType GetFilterType(int position)
        {
            // The following is so that the HydrologyAlternativeRecordTableEditorModel is initialized
            // with all the column definitions.
            if (position < 0)
                return HydrologyColumnFilterType.All;

            // The element at a row must be a HydrologyColumnFilterElement, or the cast throws
            // InvalidCastException.
            HydrologyColumnFilterElement element = (HydrologyColumnFilterElement)ElementAt(position);
            return element.FilterType;
        }
        #endregion


        #region ListViewEditorModelBase Overrides

        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }

        /// <summary>
        /// Lazily created and filled once by the constructor with the single Filter column.
        /// </summary>
        public IList ColumnDefinitions
        {
            get
            {
                if (m_listColumnDefinitions == null)
                {
                    m_listColumnDefinitions = new ArrayList();
                }
                return m_listColumnDefinitions;
            }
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
            get { return false; }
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
            get { return false; }
        }

        #endregion

        #region DisconnectedElementEditorModelBase Overrides

        /// <summary>
        /// Adds the manager's Filter field as the only field definition, named after the field
        /// itself.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            // Hydrology filter field
            IField field = FilterManager.Field("Filter");
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
        }

        #endregion

        #region Private

        private void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Filter"),15));
        }


        /// <summary>
        /// Casts the base element manager, so constructing this model with any other
        /// IObjectListManager fails when field definitions are built.
        /// </summary>
        private HydrologyColumnFilterElementManager FilterManager
        {
            get { return (HydrologyColumnFilterElementManager)ElementManager; }
        }


        #endregion

    }
}
