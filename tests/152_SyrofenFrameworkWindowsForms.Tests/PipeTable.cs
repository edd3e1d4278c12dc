/*
 * Serves as an in-memory table model for the grid tests, holding pipes with a label and a
 * diameter. Its two columns are PipeField instances, and each reads or writes the pipe at a row
 * index in Pipes according to its name. The grid sorts by setting SortContext and calling
 * ApplySortFilter, which reorders Pipes in place and raises BeforeSortAndFilter, ItemsChanged and
 * AfterSortAndFilter. RemoveIndices deletes rows and reports them through ItemsChanged. Most of
 * the other editor members return fixed answers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using SortOrder = Syrofen.Support.Support.SortOrder;

namespace Syrofen.Framework.Windows.Forms.Grid.Tests
{
    /// <summary>
    /// A made table for the grid: pipes with a label and a diameter, held in memory. It sorts on
    /// the column its sort context names and tells the grid when its rows change.
    /// </summary>
    internal sealed class PipeTable : ITableEditorModel, ISelectableTableEditorModel
    {
        public sealed class Pipe
        {
            public string Label;
            public double Diameter;
        }

        /// <summary>
        /// A field is chosen by name alone: "Label" maps to Pipe.Label, and any other name maps to
        /// Diameter.
        /// </summary>
        private sealed class PipeField : FieldDefinitionBase
        {
            private readonly PipeTable m_table;
            private readonly string m_name;

            public PipeField(PipeTable table, string name) : base(table)
            {
                m_table = table;
                m_name = name;
            }

            public override string Name { get { return m_name; } }
            protected override string DefaultLabel { get { return m_name; } }
            public override FieldDataType FieldDataType { get { return m_name == "Label" ? FieldDataType.Text : FieldDataType.Real; } }

            /// <summary>
            /// The position is an index into Pipes, so after a sort it refers to the reordered
            /// list.
            /// </summary>
            public override object GetValueAt(int aposition)
            {
                Pipe pipe = m_table.Pipes[aposition];
                return m_name == "Label" ? pipe.Label : pipe.Diameter;
            }

            public override void SetValueAt(int aposition, object avalue)
            {
                Pipe pipe = m_table.Pipes[aposition];
                if (m_name == "Label")
                    pipe.Label = Convert.ToString(avalue, CultureInfo.InvariantCulture);
                else
                    pipe.Diameter = Convert.ToDouble(avalue, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The list is public so tests can read the table's state directly after grid actions.
        /// </summary>
        public readonly List<Pipe> Pipes = new List<Pipe>();
        private readonly IList m_columns = new ArrayList();
        /// <summary>
        /// A position of -1 means no current row.
        /// </summary>
        private int m_position = -1;

        /// <summary>
        /// The arguments come in label and diameter pairs. For example, ("P-3", 0.3, "P-1", 0.1)
        /// gives two pipes. Each diameter must be a boxed double, because unboxing an int throws
        /// InvalidCastException.
        /// </summary>
        public PipeTable(params object[] labelsAndDiameters)
        {
            for (int i = 0; i < labelsAndDiameters.Length; i += 2)
                Pipes.Add(new Pipe { Label = (string)labelsAndDiameters[i], Diameter = (double)labelsAndDiameters[i + 1] });
            m_columns.Add(new ColumnDefinition(new PipeField(this, "Label"), 10));
            m_columns.Add(new ColumnDefinition(new PipeField(this, "Diameter"), 10));
        }

        public event FormatChangeHandler FormatChanged;
        public event ItemsChangedEventHandler ItemsChanged;
        public event PositionChangeHandler PositionChanged;
        public event EventHandler BeforeSortAndFilter;
        public event EventHandler AfterSortAndFilter;

        public IList ColumnDefinitions { get { return m_columns; } }
        /// <summary>
        /// Row labels start at one, so index 0 is labelled "1".
        /// </summary>
        public string GetRowLabelAt(int aindex) { return (aindex + 1).ToString(CultureInfo.InvariantCulture); }
        public int Count { get { return Pipes.Count; } }

        public int Position
        {
            get { return m_position; }
            set
            {
                // Setting the same position again raises no PositionChanged.
                if (m_position == value) return;
                m_position = value;
                if (PositionChanged != null) PositionChanged(this, new PositionEventArgs(value));
            }
        }

        public TableEditorSortContext[] SortContext { get; set; }
        public TableEditorFilterContext[] FilterContext { get; set; }

        public void ApplySortFilter()
        {
            if (BeforeSortAndFilter != null) BeforeSortAndFilter(this, EventArgs.Empty);
            // Only the first sort context is used. Without one, the method only raises its events.
            if (SortContext != null && SortContext.Length > 0)
            {
                TableEditorSortContext context = SortContext[0];
                IPositioningFieldDefinition field = context.ColumnDefinition.FieldDefinition;
                // The sort works on a copy because the comparison looks up each pipe's index in
                // the unchanged Pipes list: GetValueAt takes a position, not a pipe. For example,
                // P-3, P-1, P-2 sorted on Label becomes P-1, P-2, P-3.
                List<Pipe> sorted = new List<Pipe>(Pipes);
                Comparison<Pipe> compare = delegate(Pipe a, Pipe b)
                {
                    return Comparer.Default.Compare(field.GetValueAt(Pipes.IndexOf(a)), field.GetValueAt(Pipes.IndexOf(b)));
                };
                sorted.Sort(compare);
                // Descending order is the ascending result reversed.
                if (context.SortOrder == SortOrder.Descending) sorted.Reverse();
                // Clearing and refilling keeps the same list instance that tests and fields hold.
                Pipes.Clear();
                Pipes.AddRange(sorted);
            }
            // ItemsModified is raised on every call, with an empty list, whether or not a sort
            // happened.
            if (ItemsChanged != null) ItemsChanged(this, new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
            if (AfterSortAndFilter != null) AfterSortAndFilter(this, EventArgs.Empty);
        }

        public void ApplySortFilter(DomainQueryElement queryElement) { ApplySortFilter(); }
        public bool IsSelectable(IFieldDefinition fieldDefinition) { return true; }
        public void OnAfterGlobalEdit(IDomainFieldDefinition dfd) { }
        public bool AllowSaveSortAsDefault { get { return false; } }
        public bool ApplyDefaultSort() { return false; }

        public bool SupportsSorting { get { return true; } }
        public bool SupportsColumnReordering { get { return false; } }
        public bool SupportsRowReordering { get { return false; } }
        public bool SupportsRowHeightResizing { get { return false; } }
        public bool SupportsColumnLabelEditing { get { return false; } }
        public bool SupportsColumnWidthResizing { get { return true; } }
        public bool AllowRemove { get { return true; } }
        public bool AllowEdit { get { return true; } }
        public bool AllowNew { get { return false; } }
        public bool IsDirty { get { return false; } }
        public string Label { get { return "Pipes"; } }

        public int AddNew() { throw new NotSupportedException(); }
        /// <summary>
        /// Indices are sorted and removed from the highest down, so earlier removals do not shift
        /// later ones. For example, {1, 3} removes 3 and then 1. The event receives the indices as
        /// they were passed in.
        /// </summary>
        public void RemoveIndices(IList aindices)
        {
            List<int> rows = new List<int>();
            foreach (object row in aindices) rows.Add((int)row);
            rows.Sort();
            for (int i = rows.Count - 1; i >= 0; i--) Pipes.RemoveAt(rows[i]);
            if (ItemsChanged != null) ItemsChanged(this, new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, aindices));
        }
        public string Validate() { return null; }
        public int Commit() { return 0; }
        public void BeginEdit() { }
        public void EndEdit() { }
        public void CancelEdit() { }
        public void Dispose() { }
    }
}
