/*
 * Edits a working list of sort entries (a column plus an ascending or descending order) for a
 * wrapped table editor model, and shows that list as a two-column table whose cells are pick
 * lists. The constructor copies the wrapped model's current sort entries. It then builds a column
 * field and an order field, and both hold the same list, so their SetValueAt calls change entries
 * in place. InsertNew, AddNew and RemoveIndices reshape the list and raise item-change events.
 * Commit writes the list back to the wrapped model and calls ApplySortFilter. The wrapped model is
 * cast to ISelectableTableEditorModel in the constructor and in Commit, so it must implement that
 * interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Custom sort editor model that allows the users to choose columns to sort
    /// and whether to sort in ascending or descending order.
    /// </summary>
    public class CustomSortTableEditorModel : ElementEditorModelBase, ITableEditorModel
    {
        #region Private Fields
        /// <summary>
        /// Current row; it starts at 0 even when the list is empty, and it is clamped after
        /// removals.
        /// </summary>
        private int position;
        private ITableEditorModel tableEditorModel;
        /// <summary>
        /// Gets exactly two entries from InitializeFieldDefinitions: the column picker first and
        /// the order picker second.
        /// </summary>
        private IList columnDefinitions=new ArrayList();
        /// <summary>
        /// Working copy of the sort entries; the same instance is passed to both field definitions,
        /// and it reaches the wrapped model only through Commit.
        /// </summary>
        private ArrayList sortContexts = new ArrayList();
        #endregion

        #region Constructor
        public CustomSortTableEditorModel(ITableEditorModel tableEditorModel)
            : base("CustomSortTableEditorModel",null)
        {            
            this.tableEditorModel = tableEditorModel;            
            // Each entry is copied into a new object, so order changes made here do not touch the
            // wrapped model's entries before Commit.
            InitializeSortContexts();
            InitializeFieldDefinitions();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Of these capability flags, only column width resizing is reported as supported.
        /// </summary>
        public bool SupportsSorting
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public IList ColumnDefinitions 
        {
            get { return this.columnDefinitions; }
        }

        public string GetRowLabelAt(int aindex)
        {
            // Row labels are the zero-based index in invariant culture, so row 3 is labelled "3".
            return aindex.ToString(CultureInfo.InvariantCulture);
        }

        public int InsertNew()
        {
            // When there is a current row, the new entry goes at that index and pushes the others
            // down. Position stays the same, so it now points at the new entry; otherwise the
            // entry is appended.
            if (Position > -1)
            {
                SortContexts.Insert(Position, NewTableEditorSortContext());
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList(new int[] { Position })));
                return Position;
            }
            else
            {
                return AddNew();
            }
        }

        public int AddNew()
        {
            // ArrayList.Add returns the old Count, which is the new entry's index; the event is
            // raised before Position moves to it.
            int index = SortContexts.Add(NewTableEditorSortContext());            
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, new ArrayList(new int[] { index })));            
            Position = index;            
            return index;
        }

        public override int Position 
        {
            get { return this.position; } 
            set
            {
                // OnPositionChanged fires only when the value really changes.
                if (this.position != value)
                {
                    this.position = value;
                    OnPositionChanged(Position);
                }
            }
        }

        public bool AllowRemove
        {
            get { return true; }
        }

        public bool AllowEdit
        {
            get { return true; }
        }

        public bool AllowNew
        {
            get { return true; }
        }

        public int Count
        {
            get { return SortContexts.Count; }
        }

        public void RemoveIndices(IList indices)
        {
            // The indices are sorted ascending and removed from the highest down, so each removal
            // leaves the lower indices still valid; for example {1,3} removes 3 and then 1.
            int[] indiceArray = new int[indices.Count];
            indices.CopyTo(indiceArray, 0);
            Array.Sort(indiceArray);

            for (int i = indiceArray.Length - 1; i >= 0; i--)
            {
                this.SortContexts.RemoveAt(indiceArray[i]);
            }

            // Position is clamped to the last remaining row: with 5 rows, position 4, removing 3
            // and 4 leaves Count 3, so newPosition is 2; removing every row gives -1. The field
            // holds the clamped value while ItemsRemoved is raised, then is restored so that the
            // property setter can detect the change and raise OnPositionChanged.
            int oldPosition = position;
            int newPosition = Math.Min(Position, Count - 1);
            position = newPosition;

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsRemoved, indiceArray));
            position = oldPosition;
            Position = newPosition;           
        }

        public int Commit()
        {
            // Replaces the wrapped model's sort entries with a typed array of the working list,
            // reapplies its sort, and returns the number of entries.
            ISelectableTableEditorModel te= (ISelectableTableEditorModel) TableEditorModel;
            te.SortContext = (TableEditorSortContext[])this.SortContexts.ToArray(typeof(TableEditorSortContext)); ;
            te.ApplySortFilter();
            return SortContexts.Count;
        }

        public bool IsDirty
        {
            // Cell edits go straight into the working list, so the edit-session methods below do
            // nothing and the model always reports itself dirty.
            get { return true; }
        }

        public void BeginEdit()
        {

        }

        public void EndEdit()
        {

        }

        public void CancelEdit()
        {

        }
        #endregion

        #region Protected Interface
        protected override void InitializeFieldDefinitions()
        {
            // Each field is registered in FieldDefinitions and wrapped in a ColumnDefinition of
            // width 15.
            IFieldDefinition columnFieldDefinition = this.NewColumnFieldDefinition();
            FieldDefinitions.Add(columnFieldDefinition);
            ColumnDefinitions.Add(new ColumnDefinition(columnFieldDefinition, 15));

            IFieldDefinition orderFieldDefinition = this.NewOrderFieldDefinition();
            FieldDefinitions.Add(orderFieldDefinition);
            ColumnDefinitions.Add(new ColumnDefinition(orderFieldDefinition, 15));
        }

        protected override string LabelKey
        {
            get { return string.Empty; }
        }

        protected override bool IsEditStatusModified()
        {
            return false;
        }

        #endregion

        #region Private Methods
        private TableEditorSortContext NewTableEditorSortContext()
        {
            // New entries use index 0 of the wrapped model's columns, sorted ascending, so the
            // wrapped model needs at least one column.
            return new TableEditorSortContext((ColumnDefinition)TableEditorModel.ColumnDefinitions[0], SortOrder.Ascending);
        }

        private IFieldDefinition NewColumnFieldDefinition()
        {
            IList selectableColumns = new ArrayList();

            // Offers only columns that the wrapped model reports as selectable and whose data type
            // is not LongBinary.
            for (int i = 0; i < TableEditorModel.ColumnDefinitions.Count; i++)
            {
                ColumnDefinition cd = (ColumnDefinition)TableEditorModel.ColumnDefinitions[i];
                if (((ISelectableTableEditorModel)TableEditorModel).IsSelectable(cd.FieldDefinition)
                    && cd.FieldDataType != FieldDataType.LongBinary)
                selectableColumns.Add(TableEditorModel.ColumnDefinitions[i]);
            }

            return new CustomSortColumnFieldDefinition(this, selectableColumns, SortContexts);
        }

        private IFieldDefinition NewOrderFieldDefinition()
        {
            return new CustomSortOrderFieldDefinition(this, SortContexts);
        }

        private void InitializeSortContexts()
        {
            // A null SortContext leaves the working list empty.
            TableEditorSortContext[] sortContext = ((ISelectableTableEditorModel)TableEditorModel).SortContext;
            if (sortContext != null)
            {
                for (int i = 0; i < sortContext.Length; i++)
                {
                    TableEditorSortContext tes = sortContext[i];
                    SortContexts.Add(new TableEditorSortContext(tes.ColumnDefinition,tes.SortOrder));
                }
            }
        }

        private ITableEditorModel TableEditorModel
        {
            get { return tableEditorModel; }
        }

        private ArrayList SortContexts
        {
            get { return sortContexts; }
        }
        #endregion
    }

    /// <summary>
    /// Both custom-sort fields are pick-only enumerated lists whose choices do not depend on the
    /// row, since GetChoicesAt ignores its position.
    /// </summary>
    public abstract class CustomSortFieldDefinitionBase : FieldDefinitionBase, IChoiceFieldDefinition 
    {
        private IList sortContexts;

        public abstract string ChoiceDisplayMember { get;}
        public abstract IList Choices { get;}
        public abstract string ChoiceValueMember  { get;}

        public IList GetChoicesAt(int aiPosition)
        {
            return Choices;
        }

        public bool PickOnly
        {
            get { return true; }
        }

        public CustomSortFieldDefinitionBase(IEditorModel model, IList sortContexts)
            : base(model)
        {
            this.sortContexts = sortContexts;
        }

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Enumerated; }
        }

        protected IList SortContexts
        {
            get { return sortContexts; }
        }
    }

    /// <summary>
    /// Pairs a SortOrder with a display label; both values are fixed at construction.
    /// </summary>
    public class SortOrderEnum
    {
        SortOrder sortOrder;
        String label;

        public SortOrderEnum(SortOrder sortOrder, String label)
        {
            this.sortOrder = sortOrder;
            this.label = label;
        }

        public SortOrder  Value
        {
            get { return sortOrder; }
        }

        public String Label
        {
            get { return label; }
        }
    }

    public class CustomSortOrderFieldDefinition : CustomSortFieldDefinitionBase
    {
        private IList choices;

        public CustomSortOrderFieldDefinition(IEditorModel model, IList sortContexts)
            : base(model, sortContexts)
        {
        }

        public override string Name
        {
            get { return "SortOrder"; }
        }

        public override string ChoiceDisplayMember
        {
            // Choices are DictionaryEntry(SortOrder, localized text): "Value" shows the text, and
            // "Key" stores the enum that SetValueAt casts back.
            get { return "Value"; }
        }

        public override string ChoiceValueMember
        {
            get { return "Key"; }
        }

        public override IList Choices
        {
            get
            {
                // Built once on first access, with the text taken from TextManager.Current at that
                // moment.
                if (choices == null)
                {
                    choices = new ArrayList(2);
                    choices.Add(new DictionaryEntry(SortOrder.Ascending, TextManager.Current["customSortAscending"]));
                    choices.Add(new DictionaryEntry(SortOrder.Descending, TextManager.Current["customSortDescending"]));
                }
                return choices;
            }
        }

        public override object GetValueAt(int position)
        {
            // Reads the order straight from the shared entry at that row.
            return ((TableEditorSortContext)SortContexts[position]).SortOrder;
        }

        public override void SetValueAt(int position, object value)
        {
            ((TableEditorSortContext)SortContexts[position]).SortOrder = (SortOrder)value;
        }

        protected override string DefaultLabel
        {
            get { return TextManager.Current["customsortOrder"]; }
        }
    }

    public class CustomSortColumnFieldDefinition : CustomSortFieldDefinitionBase
    {
        private IList choices;
        private IList columnDefinitions;
        private IDictionary columnDefNames;

        public CustomSortColumnFieldDefinition(IEditorModel model, IList columnDefinitions, IList sortContexts)
            : base(model,sortContexts)
        {
            this.columnDefinitions = columnDefinitions;            
        }

        public override string Name
        {
            get { return "SortColumn"; }
        }

        /// <summary>
        /// Here the entry roles are reversed from the order field: Key holds the label that is
        /// shown and Value holds the field name that is stored.
        /// </summary>
        public override string ChoiceDisplayMember
        {
            get { return "Key"; }
        }

        public override string ChoiceValueMember
        {
            get { return "Value"; }
        }

        public override IList Choices
        {
            get
            {
                // Built once. It lists the selectable columns first, then any column already used
                // by an existing sort entry but missing from that list, so existing entries still
                // have a matching choice. Hashtable.Add throws if two columns share a field name.
                if (choices == null)
                {
                    choices = new ArrayList(columnDefinitions.Count);                    
                    columnDefNames = new Hashtable(columnDefinitions.Count);

                    for (int i = 0; i < columnDefinitions.Count; i++)
                    {
                        ColumnDefinition cd = (ColumnDefinition)columnDefinitions[i];
                        choices.Add(new DictionaryEntry(cd.FieldDefinition.Label, cd.FieldDefinition.Name));
                        columnDefNames.Add(cd.FieldDefinition.Name, cd);
                    }

                    for (int i = 0; i < SortContexts.Count; i++)
                    {
                        TableEditorSortContext sc = (TableEditorSortContext)(SortContexts[i]);
                        if (!columnDefNames.Contains(sc.ColumnDefinition.FieldDefinition.Name))
                        {
                            ColumnDefinition cd = sc.ColumnDefinition;
                            choices.Add(new DictionaryEntry(cd.FieldDefinition.Label, cd.FieldDefinition.Name));
                            columnDefNames.Add(cd.FieldDefinition.Name, cd);
                        }
                    }
                }
                return choices;
            }
        }       

        public override object GetValueAt(int position)
        {
            // Yields the field name, matching the stored value member of Choices.
            return ((TableEditorSortContext)SortContexts[position]).ColumnDefinition.FieldDefinition.Name;
        }

        /// <summary>
        /// The name is resolved through columnDefNames, which is filled only by Choices, so Choices
        /// must be read before any SetValueAt; an unknown name yields a null column.
        /// </summary>
        public override void SetValueAt(int position, object value)
        {
            ((TableEditorSortContext)SortContexts[position]).ColumnDefinition = (ColumnDefinition)columnDefNames[(string)value];                   
        }

        protected override string DefaultLabel
        {
            get { return TextManager.Current["customsortColumn"]; }
        }
    }
}
