/*
 * Supplies a grid model for the X, Y and Elev points of a breakline, built over an object list
 * manager. Field definitions come from the supported attribute map under those three keys. Column
 * definitions are created lazily from them the first time ColumnDefinitions is read while empty.
 * Rows can be added and removed but not reordered or sorted, and rows are labelled from 1.
 */
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.EditorModel.Components.Breaklines
{
    public class BreaklinePointsTableEditorModel : DisconnectedObjectEditorModelBase, ITableEditorModel, IFlexGridTableEditorModel
    {
        #region Constructors...

        public BreaklinePointsTableEditorModel(IObjectListManager amanager, NumericPresentationManager anpm)
            : base("BreaklinePointsTableEditorModel", amanager, anpm)
        {
        }
        #endregion

        public void ResetColumns(bool supportsSingleHeaderColumn)
        {
            // Emptying the column list makes the next read of ColumnDefinitions rebuild it from
            // the field definitions recreated below.
            FieldDefinitions.Clear();
            ColumnDefinitions.Clear();
            InitializeFieldDefinitions();

            if (supportsSingleHeaderColumn)
            {
                ColumnDefinitions.RemoveAt(0);
                ColumnDefinitions.RemoveAt(1);
            }
        }

        #region ITableEditorModel Members

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public string GetRowLabelAt(int aindex)
        {
            // Labels are one-based, so index 0 shows as "1".
            return (aindex + 1).ToString();
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        /// <summary>
        /// Backing list for ColumnDefinitions; an empty list is treated as not yet built.
        /// </summary>
        private ArrayList m_ColumnDefinitions = new ArrayList();
        public IList ColumnDefinitions
        {
            get
            {
                // Building here depends on the field definitions already existing, since columns
                // are looked up by field name.
                if (m_ColumnDefinitions.Count == 0)
                {
                    InitializeColumnDefinitions();
                }
                return m_ColumnDefinitions;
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
            get { return true; }
        }

        #endregion

        #region IFlexGridTableEditorModel Members

        public override bool AllowNew
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return true; }
        }

        public int RowHeaderColumnWidthInCharacters
        {
            get { return 5; }
        }
        #endregion

        #region Overridden...

        protected override void InitializeFieldDefinitions()
        {
            // The map must hold fields under the keys X, Y and Elev, and they become definitions
            // in that order.
            System.Collections.IDictionary supportedAttributesMap = SupportedAttributeMap();

            IField field = (IField)supportedAttributesMap["X"];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));

            field = (IField)supportedAttributesMap["Y"];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));

            field = (IField)supportedAttributesMap["Elev"];
            FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field));
        }

        private void InitializeColumnDefinitions()
        {
            m_ColumnDefinitions.Clear();
            // Elev gets a wider column (17) than X and Y (12).
            m_ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("X"), 12));
            m_ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Y"), 12));
            m_ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Elev"), 17));
        }
        #endregion
    }
}
