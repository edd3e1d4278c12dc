/*
 * Provides the shared behavior of both column-picker lists: a read-only, single-column list view
 * whose rows are FlexTableColumnPickerElement entries held by a
 * FlexTableColumnPickerElementManager. Each row stores in ElementPosition an index into the
 * manager's full field set (AllAvailableFields), and labels, images and consistency checks all
 * find their field through that index. The two AddNewRange overloads add rows either by moving
 * them from another picker's manager or from raw field indices, and each first chooses which field
 * collection the manager exposes. Subclasses fill the list in InitializeFieldList and may override
 * Sort and ChangeColumnOrder, which do nothing here.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Framework.EditorModel
{
    public abstract class
        FlexTableColumnPickerListViewEditorModelBase : ListManagerEditorModelBase,
            IListViewEditorModel
    {
        #region Constructor

        /// <summary>
        /// Stores the table element, the event channel and the control model, then builds the field
        /// definitions; the Label definition is looked up among the list manager's supported
        /// fields.
        /// </summary>
        public FlexTableColumnPickerListViewEditorModelBase(
            FlexTableColumnPickerElementManager aftColumnPickerManager, FlexTableManagerElement aflexTableElement,
            FlexTableColumnPickerControlModel aflexTableColumnPickerControlModel,
            FlexTableDefinitionEventChannel aflexTableDefinitionEventChannel)
            : base(aftColumnPickerManager, "FlexTableColumnPickerListViewEditorModel", null)
        {
            m_flexTableElement = aflexTableElement;
            m_flexTableDefinitionEventChannel = aflexTableDefinitionEventChannel;
            m_aflexTableColumnPickerControlModel = aflexTableColumnPickerControlModel;
            InitializeFieldDefinitions();
        }

        #endregion

        #region IListViewEditorModel

        public int ItemCount
        {
            get { return this.ListManager.Count; }
        }

        public FlexTableColumnPickerElementManager FlexTableColumnPickerElementManager
        {
            get { return (FlexTableColumnPickerElementManager) ListManager; }
        }

        /// <summary>
        /// Moves rows from asourceMgr into this list. positions are row indices in the source, and
        /// each source row's ElementPosition is copied into this manager's CurrentElementPos before
        /// its Add call.
        /// </summary>
        public virtual int AddNewRange(int[] positions, FlexTableColumnPickerElementManager asourceMgr, bool afirePositionEvent)
        {
            System.Collections.IList added = new System.Collections.ArrayList();

            // With filtering supported, this list exposes the same kind of collection as the
            // source: its solver subset when the source is filtered and its full set otherwise.
            // When that cached set is null, it falls back to the selected table type's fields.
            if (SupportsFieldFiltering)
            {
                if (asourceMgr.IsFiltered)
                {
                    if (asourceMgr.SolverAvailableFields != null)
                    {
                        this.FlexTableColumnPickerElementManager.FlexTableColumnDefinitionCollection =
                            asourceMgr.SolverAvailableFields;
                    }
                    else
                    {
                        this.FlexTableColumnPickerElementManager.FlexTableColumnDefinitionCollection =
                            this.m_flexTableElement.GetAvailableFields(this.m_aflexTableColumnPickerControlModel
                                .SelectedTableType);
                    }
                }
                else
                {
                    if (asourceMgr.AllAvailableFields != null)
                    {
                        this.FlexTableColumnPickerElementManager.FlexTableColumnDefinitionCollection =
                            asourceMgr.AllAvailableFields;
                    }
                    else
                    {
                        this.FlexTableColumnPickerElementManager.FlexTableColumnDefinitionCollection =
                            this.m_flexTableElement.GetAvailableFields(this.m_aflexTableColumnPickerControlModel
                                .SelectedTableType);
                    }
                }
            }
            else
            {
                this.FlexTableColumnPickerElementManager.FlexTableColumnDefinitionCollection =
                    this.m_flexTableElement.GetAvailableFields(this.m_aflexTableColumnPickerControlModel
                        .SelectedTableType);
            }

            System.Collections.IList lstAdded = new System.Collections.ArrayList();

            for (int i = 0; i < positions.Length; i++)
            {
                this.FlexTableColumnPickerElementManager.CurrentElementPos =
                    ((FlexTableColumnPickerElement) asourceMgr.ElementAt(positions[i])).ElementPosition;
                int position = ListManager.Add();
                lstAdded.Add(position);
            }

            // position is the backing value of Position, and it points at the last row while
            // ItemsAdded is raised. Example: 3 rows plus 2 added gives Count 5 and newPPs 4; a
            // list that is still empty gives -1.
            int currentPos = this.position;
            int newPPs = this.Count - 1;
            this.position = newPPs;
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, lstAdded));
            this.position = newPPs;

            // When firing is requested, the earlier backing value is put back before the Position
            // property is set to the last row, so the setter moves from the old position to the
            // new one.
            if (afirePositionEvent == true)
            {
                this.position = currentPos;
                this.Position = newPPs;
            }
            return this.Position;
        }

        /// <summary>
        /// Adds rows from raw indices into the selected table type's available fields and ignores
        /// any solver filtering; each entry must be a boxed int, or the cast throws.
        /// </summary>
        public virtual int AddNewRange(ArrayList positions, bool afirePositionEvent)
        {
            System.Collections.IList added = new System.Collections.ArrayList();

            this.FlexTableColumnPickerElementManager.FlexTableColumnDefinitionCollection =
                this.m_flexTableElement.GetAvailableFields(this.m_aflexTableColumnPickerControlModel.SelectedTableType);

            System.Collections.IList lstAdded = new System.Collections.ArrayList();

            for (int i = 0; i < positions.Count; i++)
            {
                this.FlexTableColumnPickerElementManager.CurrentElementPos = (int) positions[i];
                int position = ListManager.Add();
                lstAdded.Add(position);
            }

            int currentPos = this.position;
            int newPPs = this.Count - 1;
            this.position = newPPs;
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsAdded, lstAdded));
            this.position = newPPs;

            if (afirePositionEvent == true)
            {
                this.position = currentPos;
                this.Position = newPPs;
            }
            return this.Position;
        }

        public virtual void Sort()
        {
        }

        /// <summary>
        /// Returns the first row whose label equals the field's label, so it compares labels and
        /// not field identity; returns -1 when no row matches.
        /// </summary>
        public virtual int GetPositionOfField(IField @field)
        {
            for (int i = 0;
                i < ((FlexTableColumnPickerElementManager) ListManager).Count;
                i++)
            {
                if ((((FlexTableColumnPickerElementManager) ListManager).ElementAt(i))
                        .Label == @field.Label)
                {
                    return i;
                }
            }
            return -1;
        }

        public virtual void ChangeColumnOrder(int[] positions, bool decrease)
        {
        }

        #endregion

        #region Accessors

        /// <summary>
        /// The list has exactly one field definition, Label, and it is marked read-only.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            this.FieldDefinitions.Clear();
            this.FieldDefinitions.Add(this.NewLabelFieldDefinition());
            ((FieldDefinitionBase) this.FieldDefinitions[this.FieldDefinitions.Count - 1]).ReadOnly = true;
        }

        protected IFieldDefinition NewLabelFieldDefinition()
        {
            IField field = this.FieldNamed("Label");
            return new DomainFieldDefinition(this, field, field.Name, string.Empty);
        }

        #endregion

        #region Manipulation

        /// <summary>
        /// Returns the first supported field whose name compares equal, or null when there is none.
        /// </summary>
        protected IField FieldNamed(string name)
        {
            FieldCollection fields = ListManager.SupportedFields();
            for (int i = 0; i < fields.Count; i++)
            {
                if (fields[i].Name.CompareTo(name) == 0)
                    return fields[i];
            }
            return null;
        }

        #endregion

        #region Interface

        // Permissions
        public override bool AllowRemove
        {
            // None of these permissions allow generic editing; rows change only through the
            // picker's own add, remove and reorder methods.
            get { return false; }
        }

        public override bool AllowEdit
        {
            get { return false; }
        }

        public override bool AllowNew
        {
            get { return false; }
        }

        public bool GetCheckedAt(int aposition)
        {
            return false;
        }

        /// <summary>
        /// Returns image 1 for result fields and read-only domain fields and 0 for all others,
        /// reading the field from the full set through the row's ElementPosition.
        /// </summary>
        public int GetIndexOfImageAt(int aposition)
        {
            FlexTableColumnPickerElementManager fieldMgr = (FlexTableColumnPickerElementManager) ListManager;
            FlexTableColumnPickerElement element = (FlexTableColumnPickerElement) fieldMgr.ElementAt(aposition);
            FlexTableColumnDefinition def = fieldMgr.AllAvailableFields[element.ElementPosition];

            if ((def.Field is IResultField) || (def.Field is DomainElementReadOnlyFieldBase))
            {
                return 1;
            }

            return 0;
        }

        public bool SetRowLabelAt(int aposition, string alabel)
        {
            return false;
        }

        public bool SupportsRowLabelEditing
        {
            get { return false; }
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return false;
        }

        public bool SupportsCheckBoxes
        {
            get { return false; }
        }

        public bool SupportsRowReordering
        {
            get { return false; }
        }

        public bool SupportsColumnReordering
        {
            get { return false; }
        }

        /// <summary>
        /// Throws InvalidOperationException when the row's own label differs from the label of the
        /// definition its ElementPosition points to, which shows the row is out of step with the
        /// full field set.
        /// </summary>
        public string GetRowLabelAt(int aindex)
        {
            FlexTableColumnPickerElement element =
                (FlexTableColumnPickerElement) FlexTableColumnPickerElementManager.ElementAt(aindex);

            if (this.FlexTableColumnPickerElementManager.AllAvailableFields[element.ElementPosition].Label !=
                ((FlexTableColumnPickerElementManager) ListManager).ElementAt(aindex).Label)
            {
                throw new InvalidOperationException();
            }

            return this.FlexTableColumnPickerElementManager.AllAvailableFields[element.ElementPosition].Label;
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        // custom column definitions
        public IList ColumnDefinitions
        {
            get
            {
                // Built on first access and then cached: one Label column with the width value 25.
                if (columndefinitions == null)
                {
                    columndefinitions = new System.Collections.ArrayList();
                    columndefinitions.Add(new ColumnDefinition(
                        this.FieldDefinitionNamed("Label"), 25));
                }
                return columndefinitions;
            }
        }

        // settings
        public bool SupportsColumnWidthResizing
        {
            get { return true; }
        }

        public bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

        // UI hints
        public bool SupportsRowHeightResizing
        {
            get { return false; }
        }

        #endregion
        /// <summary>
        /// The table element that supplies the available and selected fields for each table type.
        /// </summary>
        protected FlexTableManagerElement m_flexTableElement;
        private System.Collections.IList columndefinitions;
        private FlexTableDefinitionEventChannel m_flexTableDefinitionEventChannel;

        protected FlexTableColumnPickerControlModel
            m_aflexTableColumnPickerControlModel;

        protected FlexTableColumnPickerControlModel ControlModel
        {
            get { return m_aflexTableColumnPickerControlModel; }
        }

        protected bool SupportsFieldFiltering
        {
            // Read from the control model on every access rather than cached.
            get { return this.ControlModel.SupportsFieldFiltering(); }
        }

        /// <summary>
        /// Implementations clear and refill the list; addingFlexTable marks a new table, and both
        /// implementations here compute the solver subset only when it is supported and
        /// domainDataSet is non-null.
        /// </summary>
        public abstract void InitializeFieldList(bool addingFlexTable, bool supportsFilterByActiveSolver,
            IDomainDataSet domainDataSet);


    }
}
