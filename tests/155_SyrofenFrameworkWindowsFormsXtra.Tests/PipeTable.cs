/*
 * In-memory table model that the report tests bind to a report section. A list of column names and
 * an array of row arrays are held as given. Each name gets one column definition, wrapping a field
 * that reads and writes cells by row position and column index. The first column is reported as
 * text and all others as real numbers. Rows are labelled by their 1-based position. Sorting,
 * filtering, reordering and editing are all reported as unsupported: the sort and edit calls do
 * nothing, and adding or removing rows throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Tests
{
    /// <summary>
    /// A made table for the reports: pipes with a label and numeric columns, held in memory.
    /// </summary>
    internal sealed class PipeTable : ITableEditorModel, ISelectableTableEditorModel
    {
        /// <summary>
        /// Field bound to one column index of the owning table; Name and DefaultLabel both read the
        /// same entry of the names array, so a column's label always equals its name.
        /// </summary>
        private sealed class PipeField : FieldDefinitionBase
        {
            private readonly PipeTable m_table;
            private readonly int m_column;

            public PipeField(PipeTable table, int column) : base(table)
            {
                m_table = table;
                m_column = column;
            }

            public override string Name { get { return m_table.m_names[m_column]; } }
            protected override string DefaultLabel { get { return m_table.m_names[m_column]; } }
            /// <summary>
            /// The type is chosen by position only, not by the values the rows hold: column 0 is
            /// Text and every other column is Real.
            /// </summary>
            public override FieldDataType FieldDataType { get { return m_column == 0 ? FieldDataType.Text : FieldDataType.Real; } }
            /// <summary>
            /// Reads row first, then column; a row array shorter than the names array throws
            /// IndexOutOfRangeException for the missing columns.
            /// </summary>
            public override object GetValueAt(int aposition) { return m_table.m_rows[aposition][m_column]; }
            /// <summary>
            /// Writes straight into the row array held in the list; those are the same array
            /// objects the caller passed in, so the caller sees the change.
            /// </summary>
            public override void SetValueAt(int aposition, object avalue) { m_table.m_rows[aposition][m_column] = avalue; }
        }

        private readonly string[] m_names;
        private readonly List<object[]> m_rows = new List<object[]>();
        private readonly IList m_columns = new ArrayList();

        /// <summary>
        /// The first name is the label column; every row gives a label and a value per other column.
        /// </summary>
        public PipeTable(string[] names, params object[][] rows)
        {
            // The names array is kept, not copied, so the caller changing it later changes Name
            // and DefaultLabel.
            m_names = names;
            m_rows.AddRange(rows);
            // One column per name, the label column included, so a table with names Label,
            // Diameter, Length has three columns.
            for (int i = 0; i < names.Length; i++)
                m_columns.Add(new ColumnDefinition(new PipeField(this, i), 12));
        }

        /// <summary>
        /// These events are declared for the interfaces but nothing in this class raises them.
        /// </summary>
        public event FormatChangeHandler FormatChanged;
        public event ItemsChangedEventHandler ItemsChanged;
        public event PositionChangeHandler PositionChanged;
        public event EventHandler BeforeSortAndFilter;
        public event EventHandler AfterSortAndFilter;

        public IList ColumnDefinitions { get { return m_columns; } }
        /// <summary>
        /// Row labels are 1-based and culture-neutral: index 0 gives "1", index 2 gives "3".
        /// </summary>
        public string GetRowLabelAt(int aindex) { return (aindex + 1).ToString(CultureInfo.InvariantCulture); }
        public int Count { get { return m_rows.Count; } }
        /// <summary>
        /// Plain storage: setting Position does not raise PositionChanged.
        /// </summary>
        public int Position { get; set; }
        public TableEditorSortContext[] SortContext { get; set; }
        public TableEditorFilterContext[] FilterContext { get; set; }
        /// <summary>
        /// Both sort/filter calls are no-ops, so rows stay in constructor order whatever
        /// SortContext or FilterContext hold.
        /// </summary>
        public void ApplySortFilter() { }
        public void ApplySortFilter(DomainQueryElement queryElement) { }
        public bool AllowSaveSortAsDefault { get { return false; } }
        public bool ApplyDefaultSort() { return false; }
        public bool IsSelectable(IFieldDefinition fieldDefinition) { return false; }
        public void OnAfterGlobalEdit(IDomainFieldDefinition dfd) { }
        public bool SupportsSorting { get { return false; } }
        public bool SupportsColumnReordering { get { return false; } }
        public bool SupportsRowReordering { get { return false; } }
        public bool SupportsRowHeightResizing { get { return false; } }
        public bool SupportsColumnLabelEditing { get { return false; } }
        public bool SupportsColumnWidthResizing { get { return false; } }
        public bool AllowRemove { get { return false; } }
        public bool AllowEdit { get { return false; } }
        public bool AllowNew { get { return false; } }
        public bool IsDirty { get { return false; } }
        public string Label { get { return "Pipes"; } }
        /// <summary>
        /// Matches AllowNew and AllowRemove being false: adding or removing rows throws
        /// NotSupportedException.
        /// </summary>
        public int AddNew() { throw new NotSupportedException(); }
        public void RemoveIndices(IList aindices) { throw new NotSupportedException(); }
        /// <summary>
        /// Nothing is ever invalid or pending: Validate gives null and Commit reports 0.
        /// </summary>
        public string Validate() { return null; }
        public int Commit() { return 0; }
        public void BeginEdit() { }
        public void EndEdit() { }
        public void CancelEdit() { }
        public void Dispose() { }
    }
}
