/*
 * Shows an ITableEditorModel in a virtual-mode DataGridViewDB: the grid holds no data, and the
 * CellValueNeeded, CellFormatting and CellValuePushed handlers read and write the model's column
 * definitions by grid row and column index, with row index Count used as an extra new-row line.
 * Assigning TableModel lays out columns and rows once per model and subscribes to its item,
 * position, format and sort/filter events; those handlers repaint, rebuild or move the grid, while
 * entering a cell moves the model's Position back, guarded by m_isUpdatingPosition. Selection
 * lives in the grid's cell, row and list-view selection managers, picked by m_selectionMode, which
 * mouse, key and menu handlers switch; copy, paste, delete, value reset and global edit all act on
 * that selection. Right clicks build context menus for column headers, row headers, cells and
 * empty space, and most grid events are passed on to this control's own subscribers.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using System.Runtime.CompilerServices;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Grid.Library;
using Syrofen.Support.Units;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SortOrder = Syrofen.Support.Support.SortOrder;

namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
    /// <summary>
    /// Grid column i shows TableModel.ColumnDefinitions[i] and grid row r shows model item r, so
    /// the two lists must keep the same order; the ColumnDisplayIndexChanged handler reorders the
    /// definitions to keep this after a column drag. When the model allows editing and new items,
    /// one more row follows the items as the new-row line, labelled "*", and a value written there
    /// first calls AddNew on the model.
    /// </summary>
    public class FlexGridControl : UserControl
    {

        #region Constructors

        /// <summary>
        /// Each step uses what the one before it made: InitializeGridControl creates m_gridControl,
        /// the style templates copy Grid.DefaultCellStyle, and the grid handlers must be attached
        /// before any layout raises grid events. This constructor leaves TableModel null, so
        /// InitializeGrid returns at once and the grid stays empty until a model is assigned.
        /// </summary>
        public FlexGridControl()
        {
            this.CausesValidation = false;

            InitializeComponent();
            InitializeGridControl();
            InitializeCustomGridCellTypes();
            InitializeCustomGridCellStyles();
            InitializeGridEventHandlers(); // Before calling InitializeGrid
            InitializeGrid();

            BorderStyle = BorderStyle.Fixed3D;
        }


        /// <summary>
        /// A null model behaves like the parameterless constructor: the setter finds no previous
        /// model, stores null and lays nothing out.
        /// </summary>
        public FlexGridControl(ITableEditorModel atablemodel)
            : this()
        { 
            // The base constructor has already run InitializeGrid while no model was set, which
            // returns at once; assigning through the TableModel setter lays out the grid and
            // subscribes to the model events here.
            TableModel = atablemodel; 
        }

        #endregion



        #region Initialization

        /// <summary>
        /// Creates the grid through the overridable NewDataGridViewControl and docks it over the
        /// whole control; the BeginInit/EndInit and SuspendLayout/ResumeLayout pairs let these
        /// settings apply as one batch, and ResumeLayout(false) skips an immediate layout pass.
        /// </summary>
        private void InitializeGridControl()
        {
            NewDataGridViewControl();
            ((System.ComponentModel.ISupportInitialize)(m_gridControl)).BeginInit();
            this.SuspendLayout();
            m_gridControl.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            m_gridControl.Dock = DockStyle.Fill;
            m_gridControl.Location = new System.Drawing.Point(0, 0);
            m_gridControl.Name = "m_gridControl";
            m_gridControl.Size = new System.Drawing.Size(150, 150);
            m_gridControl.TabIndex = 0;

            // With AutoScaleMode.Dpi and a 96 DPI design base, WinForms scales the control on
            // screens of other DPI; each scale passes through ScaleControl, which keeps a running
            // factor that InitializeGridLayout uses for the row height.
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(m_gridControl);
            this.Name = "FlexGridControl";
            ((System.ComponentModel.ISupportInitialize)m_gridControl).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Subclasses may create a derived grid here; the override must assign m_gridControl,
        /// because every member below reaches the grid through it or through Grid, starting with
        /// the lines right after this call.
        /// </summary>
        protected virtual void NewDataGridViewControl()
        {
            m_gridControl = new DataGridViewDB();
        }

        private void InitializeComponent()
        {
        }

        #endregion


        #region Dispose

        /// <summary>
        /// Releases the model as well as the grid: DisposeGrid calls TableModel.Dispose, so a model
        /// handed to this control is disposed with it and cannot stay in use by a control that
        /// outlives this one. RemoveEventHandlers runs on both the disposing and the finalizer path
        /// and returns at once when no model was ever set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeGrid();
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // DisposeGrid does not clear m_tablemodel, so this unsubscribes from the same, now
            // disposed, model; removing handlers that were already removed has no effect.
            RemoveEventHandlers();

            base.Dispose(disposing);
        }

        #endregion



        #region Events

        #region ItemsChanged

        /// <summary>
        /// Raised at the end of HandleTableModel_ItemsChanged with this control as sender, after
        /// the grid has been repainted or rebuilt, so subscribers see a grid that already matches
        /// the model. It is not raised when that handler returns early for a missing window handle,
        /// a blocked dimension change or a re-entrant call.
        /// </summary>
        [Category("Syrofen")]
        public event ItemsChangedEventHandler ItemsChanged;

        #endregion

        #region PositionChanged

        /// <summary>
        /// Raised by HandleTableModel_PositionChanged after it has moved the current cell, passing
        /// the model's sender and arguments unchanged; it is skipped only while this control is
        /// itself setting the model's Position.
        /// </summary>
        [Category("Syrofen")]
        public event PositionChangeHandler PositionChanged;

        #endregion

        #region FormatChanged

        /// <summary>
        /// Raised after HandleTableModel_FormatChanged has run FullRefresh, with the model's sender
        /// and arguments passed through.
        /// </summary>
        [Category("Syrofen")]
        public event FormatChangeHandler FormatChanged;

        #endregion


        #region FlexGridRowMenuRequested

        /// <summary>
        /// Occurs when the popup menu is selected to appear on the row header
        /// </summary>
        [Category("Syrofen")]
        public event FlexGridRowMenuRequestedHandler FlexGridRowMenuRequested;

        #endregion

        #region FlexGridCellMenuRequested

        /// <summary>
        /// Occurs when the contect menu has been requested to be displayed for a grid cell on the grid
        /// </summary>
        [Category("Syrofen")]
        public event FlexGridRowMenuRequestedHandler FlexGridCellMenuRequested;

        #endregion

        #region FlexGridRowHeaderDoubleClick

        /// <summary>
        /// Occurs when a table member is requested to be opened by the user
        /// </summary>
        [Category("Syrofen")]
        public event FlexGridRowHeaderActionHandler FlexGridRowHeaderDoubleClick;

        #endregion

        #region FlexGridRowHeaderEnterKeyPressed

        /// <summary>
        /// Occurs when a table member is requested to be opened by the user
        /// </summary>
        [Category("Syrofen")]
        public event FlexGridRowHeaderActionHandler FlexGridRowHeaderEnterKeyPressed;

        #endregion

        #region FlexGridColumnMenuRequested

        /// <summary>
        /// Occurs when the column menu has been requested to be displayed for a grid colum
        /// </summary>
        [Category("Syrofen")]
        public event FlexGridColumnMenuRequestedHandler FlexGridColumnMenuRequested;

        #endregion

        #region BeforeSortFilter

        /// <summary>
        /// Occurs before the table editor model is sorted or filtered
        /// </summary>
        [Category("Syrofen")]
        public event EventHandler BeforeSortAndFilter;

        /// <summary>
        /// The model's BeforeSortAndFilter and AfterSortAndFilter are subscribed only for
        /// ISelectableTableEditorModel models; these handlers re-raise them with this control as
        /// sender instead of the model.
        /// </summary>
        private void HandleTableModel_BeforeSortAndFilter(object sender, EventArgs e) 
        { 
            OnBeforeSortAndFilter(); 
        }

        private void OnBeforeSortAndFilter() 
        {
            if(BeforeSortAndFilter != null)
            {
                BeforeSortAndFilter(this, EventArgs.Empty); 
            }
        } 
 
        #endregion

        #region AfterSortFilter

        /// <summary>
        /// Occurs after the table editor model has been sorted or filtered
        /// </summary>
        [Category("Syrofen")]
        public event EventHandler AfterSortAndFilter;

        private void HandleTableModel_AfterSortAndFilter(object sender, EventArgs e) 
        { 
            OnAfterSortAndFilter(); 
        }

        private void OnAfterSortAndFilter() 
        { 
            if(AfterSortAndFilter != null)
            { 
                AfterSortAndFilter(this, EventArgs.Empty); 
            } 
        } 
 
        #endregion

        #region BeforeGlobalEdit

        /// <summary>
        /// HandleGlobalEdit raises this before anything is committed and then reads the args'
        /// Continue flag; when the flag reads false afterward, the global edit stops before the
        /// model commit and before the dialog opens. It is not raised at all when a choice column
        /// has no choices.
        /// </summary>
        [Category("Syrofen")]
        public event GlobalEditEventHandler BeforeGlobalEdit;

        /// <summary>
        /// The global-edit raisers pass only the event args; GlobalEditEventHandler delegates carry
        /// no sender.
        /// </summary>
        private void OnBeforeGlobalEdit(GlobalEditEventArgs e)
        {
            if(BeforeGlobalEdit != null)
            {
                BeforeGlobalEdit(e);
            }
        }

        #endregion

        #region OnGlobalEditExecuted

        /// <summary>
        /// Occurs after the global edit has been executed
        /// </summary>
        [Category("Syrofen")]
        public event GlobalEditEventHandler GlobalEditExecuted;

        /// <summary>
        /// Invokes the global edit executed event
        /// </summary>
        /// <param name="e"></param>
        private void OnGlobalEditExecuted(GlobalEditEventArgs e)
        {
            // Raised only after the user confirms the global edit dialog, just before the edit
            // model's Commit and inside its try block, so an exception thrown by a subscriber is
            // shown as a warning and the commit is skipped.
            if(GlobalEditExecuted != null)
            {
                GlobalEditExecuted(e);
            }
        }

        #endregion

        #region AfterGlobalEdit

        /// <summary>
        /// Raised last in HandleGlobalEdit whenever Continue was true, whether the dialog was
        /// confirmed, cancelled or the commit failed, and after the model's own OnAfterGlobalEdit
        /// for domain fields.
        /// </summary>
        [Category("Syrofen")]
        public event GlobalEditEventHandler AfterGlobalEdit;

        private void OnAfterGlobalEdit(GlobalEditEventArgs e)
        {
            if(AfterGlobalEdit != null)
            {
                AfterGlobalEdit(e);
            }
        }

        #endregion

        #region BeforePaste

        /// <summary>
        /// Occurs before the clipboard data is pasted into the table model
        /// </summary>
        [Category("Syrofen")]
        public event EventHandler BeforePaste;

        /// <summary>
        /// Raised only when a paste will run (clipboard text present, model editable, at least one
        /// column), after m_isBatchEditingRange is set and before the feature context changes.
        /// </summary>
        private void OnBeforePaste()
        {
            if(BeforePaste != null)
            {
                BeforePaste(this, EventArgs.Empty);
            }
        }

        #endregion

        #region AfterPaste

        /// <summary>
        /// Occurs after the clipboard data is pasted into the table model
        /// </summary>
        [Category("Syrofen")]
        public event EventHandler AfterPaste;

        /// <summary>
        /// Raised after the paste has finished and the grid has been repainted through
        /// HandleTableModel_ItemsChanged; an exception from the paste leaves PasteFromClipboard
        /// after its finally block, so this is then not raised.
        /// </summary>
        private void OnAfterPaste()
        {
            if(AfterPaste != null)
            {
                AfterPaste(this, EventArgs.Empty);
            }
        }

        #endregion


        #region ConfirmDeleteRequested

        /// <summary>
        /// Occurs just before a delete action happens
        /// </summary>
        [Category("Syrofen")]
        public event CancelEventHandler ConfirmDeleteRequested;

        /// <summary>
        /// Returns true to go ahead. With no subscriber the delete proceeds; otherwise one
        /// CancelEventArgs is shared by all subscribers and only its final Cancel value counts, so
        /// a later subscriber can clear what an earlier one set.
        /// </summary>
        private bool OnConfirmDeleteRequested()
        {
            if (ConfirmDeleteRequested != null)
            {
                CancelEventArgs acancelEventArgs = new CancelEventArgs();
                ConfirmDeleteRequested(this, acancelEventArgs);
                return !acancelEventArgs.Cancel;
            }
            return true; 
        }

        #endregion

        #region PostCellFormatting

        /// <summary>
        /// Raised as the last step of HandleGrid_CellFormatting, after the value and read-only
        /// colours are set, so subscribers can override them. It is skipped for colour-picker
        /// columns and for the early returns on a missing model, no columns, or a row or column
        /// beyond the model.
        /// </summary>
        [Category("Syrofen")]
        public event DataGridViewCellFormattingEventHandler PostCellFormatting;

        #endregion

        #region GridCellToolTipTextNeeded

        /// <summary>
        /// Exposes the DataGridView.CellToolTipTextNeeded event
        /// </summary>
        [Category("Syrofen")]
        public event DataGridViewCellToolTipTextNeededEventHandler GridCellToolTipTextNeeded;

        /// <summary>
        /// The built-in tooltip text is set before this runs, so subscribers may replace it; the
        /// 288-character cut in HandleGrid_CellToolTipTextNeeded still applies to their text
        /// afterward.
        /// </summary>
        private void OnGridCellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if(GridCellToolTipTextNeeded != null)
            {
                GridCellToolTipTextNeeded(sender, e);
            }
        } 
 
        #endregion

        #region GridCellValidating

        /// <summary>
        /// Exposes the DataGridView.CellValidating event
        /// </summary>
        [Category("Syrofen")]
        public event DataGridViewCellValidatingEventHandler GridCellValidating;

        /// <summary>
        /// Runs after the combo-box checks in HandleGrid_CellValidating, which may already have
        /// cancelled the edit; subscribers can still set e.Cancel.
        /// </summary>
        private void OnGridCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if(GridCellValidating != null)
            {
                GridCellValidating(sender, e);
            }
        }

        #endregion

        #region GridCellValueChanged

        [Category("Syrofen")]
        public event DataGridViewCellEventHandler GridCellValueChanged;

        /// <summary>
        /// Runs after a boolean column has had its whole row invalidated.
        /// </summary>
        private void OnGridCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if(GridCellValueChanged != null)
            {
                GridCellValueChanged(sender, e);
            }
        }

        #endregion

        #region GridCellPainting

        [Category("Syrofen")]
        public event DataGridViewCellPaintingEventHandler GridCellPainting;

        /// <summary>
        /// Reached after the built-in drawing for every cell except the top-left corner and when no
        /// model is set, including cells already drawn here and marked Handled; subscribers can
        /// check e.Handled before drawing.
        /// </summary>
        private void OnGridCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if(GridCellPainting != null)
            {
                GridCellPainting(sender, e);
            }
        } 
 
        #endregion

        #region GridCellEndEdit

        /// <summary>
        /// Exposes the DataGridView.CellEndEdit event
        /// </summary>
        [Category("Syrofen")]
        public event DataGridViewCellEventHandler GridCellEndEdit;

        private void OnGridCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if(GridCellEndEdit != null)
            {
                GridCellEndEdit(sender, e);
            }
        }

        #endregion

        #region GridCellClick

        [Category("Syrofen")]
        public event DataGridViewCellEventHandler GridCellClick;

        private void OnGridCellClick(object sender, DataGridViewCellEventArgs e)
        {
            if(GridCellClick != null)
            {
                GridCellClick(sender, e);
            }
        }

        #endregion

        #region GridCellMouseClick

        [Category("Syrofen")]
        public event DataGridViewCellMouseEventHandler GridCellMouseClick;

        private void OnGridCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if(GridCellMouseClick != null)
            {
                GridCellMouseClick(sender, e);
            }
        }

        #endregion

        #region GridCurrentCellBecameDirty

        [Category("Syrofen")]
        public event DataGridViewCellEventHandler GridCurrentCellBecameDirty;

        /// <summary>
        /// Raised only when the current cell has become dirty, not when it turns clean, and not
        /// while a combo box is reloading its data source.
        /// </summary>
        private void OnGridCurrentCellBecameDirty(object sender, DataGridViewCellEventArgs e)
        {
            if(GridCurrentCellBecameDirty != null)
            {
                GridCurrentCellBecameDirty(sender, e);
            }
        } 
 
        #endregion

        #region OnGridEmptySpaceMenuRequested

        /// <summary>
        /// HandleGrid_MouseDown raises this on a right click outside any cell or header, with an
        /// empty ContextMenu in the args that subscribers fill; the menu is shown at the click
        /// point only when there is a subscriber.
        /// </summary>
        [Category("Syrofen")]
        public event FlexGridEmptySpaceMenuRequestedHandler GridEmptySpaceClick;

        #endregion

        #region GridSelectionChanged

        [Category("Syrofen")]
        public event RangeChangedEventHandler GridSelectionChanged;

        /// <summary>
        /// Protected so subclasses can raise it; both RangeChanged handlers call it with the
        /// selection manager as sender after repainting. List-view selection changes do not reach
        /// it, since only the cell and row managers are subscribed.
        /// </summary>
        protected void OnGridSelectionChanged(object sender, RangeChangedEventArgs e)
        {
            if(GridSelectionChanged != null)
            {
                GridSelectionChanged(sender, e);
            }
        }

        #endregion

        #endregion
        
        #region Grid Functions

        /// <summary>
        /// Executes a global edit on the column indicated by the column definition
        /// </summary>
        /// <param name="colDef"></param>
        public void GlobalEditColumn(ColumnDefinition colDef)
        {
            // Uses the rows of the active selection; GetIDsForSelection returns null for a
            // non-domain model, selection mode None or an empty selection, and that null is passed
            // on as the edit's SelectedIDs.
            GlobalEditColumn(colDef, GetIDsForSelection(GetActiveSelection()));
        }

        public void GlobalEditColumn(ColumnDefinition colDef, HmIDCollection selectedIDs)
        {
            HandleGlobalEdit(this, EventArgs.Empty, colDef, selectedIDs);
        }

        /// <summary>
        /// Applies a filter to the column indicated by the index
        /// </summary>
        /// <param name="colIndex"></param>
        public void QuickFilterColumn(int colIndex)
        {
            // Opens the quick-filter dialog for the column even when the context menu would offer
            // the query-based filter; AllowQueryBasedFiltering is not consulted here.
            HandleQuickFilter(this, EventArgs.Empty, colIndex);
        }

        /// <summary>
        /// Selects the column in the grid indicated by the index
        /// </summary>
        /// <param name="colIndex"></param>
        public void SelectColumn(int colIndex)
        {
            // Reuses the column-select menu action: when the grid has rows, it switches to cell
            // selection and selects the column from row 0 to the last grid row.
            HandleGrid_RightClickColumnSelect(this, EventArgs.Empty, colIndex);
        }

        /// <summary>
        /// Reads the row selection manager whatever the current selection mode is, so in cell mode
        /// it returns whatever rows that manager still holds (ChangeSelectionMode and
        /// ClearSelection empty it). Each range expands inclusively: ranges 2..4 and 7..7 give 2,
        /// 3, 4, 7; overlapping ranges would repeat indices.
        /// </summary>
        public virtual ArrayList GetSelectedRows()
        {
            ArrayList indexes = new ArrayList();

            SelectionRangeList ranges = ((RowSelectionManager)(Grid.RowSelectionManager)).GetSelectedRanges();

            foreach (SelectionRange range in ranges)
            {
                for (int i = range.R1; i <= range.R2; i++)
                {
                    indexes.Add(i);
                }
            }

            return indexes;
        }

        public void SetRowHeadersVisible(bool visible)
        {
            Grid.RowHeadersVisible = visible;
        }


        /// <summary>
        /// Moves the current cell from code. With maintainSelection,
        /// m_gridRegisterSelectionOnCellChange is cleared so HandleGrid_CurrentCellChanged leaves
        /// the selection managers untouched; with ensureVisible the target is scrolled into view
        /// before the move.
        /// </summary>
        public void SelectGridCell(Int32 columnIndex, Int32 rowIndex, bool maintainSelection, bool ensureVisible)
        {
            if (maintainSelection)
            {
                m_gridRegisterSelectionOnCellChange = false;
            }

            if (ensureVisible)
            {
                EnsureVisible(columnIndex, rowIndex);
            }

           Grid.SetCurrentCell(columnIndex, rowIndex);
           // Set back to true after the move in every case, even if it was false before; a
           // SetCurrentCell that throws skips this line and leaves registration off.
           m_gridRegisterSelectionOnCellChange = true;
        }


        /// <summary>
        /// Maps selected grid rows to element IDs of an IDomainElementEditorModel, one per row in
        /// range order: rows 0..1 and 5..5 give ElementIdAt(0), ElementIdAt(1), ElementIdAt(5).
        /// Returns null, not an empty collection, for another model type or a null or empty range
        /// list. Column bounds are ignored, so a cell range adds every row it spans.
        /// </summary>
        public HmIDCollection GetIDsForSelection(SelectionRangeList rangeList)
        {
            if (!(TableModel is IDomainElementEditorModel))
            {
                return null;
            }

            if (rangeList == null || rangeList.Count == 0)
            {
                return null;
            }

            HmIDCollection selectedIDs = null;

            IDomainElementEditorModel elementModel = (IDomainElementEditorModel)TableModel;

            selectedIDs = new HmIDCollection(rangeList.RowCount);


            foreach (SelectionRange range in rangeList)
            {
                for (int rIdx = range.R1; rIdx <= range.R2; rIdx++)
                {
                    selectedIDs.Add(elementModel.ElementIdAt(rIdx));
                }
            }
            return selectedIDs;
        }

        /// <summary>
        /// Enable the column freezing controls (via context menu) and vertical scroll bar offsets. Unfreezes
        /// the columns and resets scroll bar offsets when the grid is first initialized
        /// </summary>
        public void EnableColumnFreezing()
        {
            // Only sets the flag that ColumnsFreezable returns; BuildRightClickMenu reads it to
            // decide whether to offer the freeze item, and nothing in this class turns it off
            // again.
            m_columnsFreezable = true;
        }

        /// <summary>
        /// Sets the column that should be locked (frozen) in place when scrolling horizontally. Any number of columns
        /// after this column will also be frozen. Will have no effect if ColumnsFreezable property is false.
        /// </summary>
        /// <param name="columnIndex">The index of the column to use as the last frozen column</param>
        public void SetFrozenColumnIndex(int columnIndex)
        {
            // Only records the index and freezes nothing. GridRefresh, the ItemsReset rebuild and
            // PostColumnHeaderClickGridReset read it to freeze that column again after they
            // unfreeze or recreate the columns; -1 means no frozen column.
            m_frozenColumnIndex = columnIndex;
        }
        
        /// <summary>
        /// Freezes or unfreezes a given column
        /// </summary>
        /// <param name="columnIndex">Index of the column that should be frozen or unfrozen</param>
        /// <param name="frozen">If true, freeze column. If false, unfreeze column.</param>
        public void SetColumnFreeze(int columnIndex, bool frozen)
        {
            SetColumnFreeze(columnIndex, frozen, true);
        }

        /// <summary>
        /// Freezes or unfreezes a given column
        /// </summary>
        /// <param name="columnIndex">Index of the column that should be frozen or unfrozen</param>
        /// <param name="frozen">If true, freeze column. If false, unfreeze column.</param>
        /// <param name="refresh">Refresh the flex grid if the column freeze index is changed</param>
        public void SetColumnFreeze(int columnIndex, bool frozen, bool refresh)
        {
            // Nothing happens on a grid with no columns. Unfreezing always acts on column 0,
            // whatever columnIndex is, and never refreshes; freezing an index inside the grid
            // freezes that column, which the DataGridView extends to the columns displayed to its
            // left. An index past the last column freezes the last one when it does not exceed
            // m_frozenColumnIndex: with m_frozenColumnIndex 7 and five columns, 7 freezes column
            // 4. A negative index with frozen true does nothing.
            if (Grid.Columns.Count > 0)
            {
                if (!frozen)
                {
                    Grid.Columns[0].Frozen = false;
                    return;
                }
                else if (columnIndex >= 0 && columnIndex < Grid.Columns.Count)
                {
                    Grid.Columns[columnIndex].Frozen = frozen;
                    if (refresh)
                    {
                        FullRefresh();
                    }
                }
                else if (columnIndex <= m_frozenColumnIndex && columnIndex >= Grid.Columns.Count)
                {
                    Grid.Columns[Grid.Columns.Count - 1].Frozen = frozen;
                    if (refresh)
                    {
                        FullRefresh();
                    }
                }
            }
        }



        /// <summary>
        /// Sets text for the permanent column header cell on the upper-left corner of the grid. Text is right-aligned by default.
        /// </summary>
        /// <param name="value">Text to display in the top-left header of the grid</param>
        /// <param name="alignment">An alignment value from DataGridViewContentAlignment</param>
        public void SetTopLeftHeaderValue(object value, DataGridViewContentAlignment alignment)
        {
            Grid.TopLeftHeaderCell.Style.Alignment = alignment;
            Grid.TopLeftHeaderCell.Value = value;
        }

        /// <summary>
        /// Commits to a state where the user can begin typing into the active cell
        /// </summary>
        /// <param name="selectAll">If TRUE, the control will be in edit mode and have the contents of 
        /// the cell highlighted so the first typing action will overwrite the cell;
        /// if FALSE, the cell will be in edit mode but no text will be selected so keystrokes 
        /// will append to whatever is already in the cell, acting like the cursor was just 
        /// clicked into the cell</param>
        public void GridBeginEdit(bool selectAll)
        {
            Grid.BeginEdit(selectAll);
        }

        /// <summary>
        /// Returns a rect representing the area of the passed cell for display calculations.
        /// </summary>
        /// <param name="columnIndex">Zero-based index of the column the cell belongs to</param>
        /// <param name="rowIndex">Zero-based index of the row the cell belongs to</param>
        /// <param name="cutOverflow">Truncates displayed text if greater than the displayable cell size</param>
        /// <returns>A rect representing the area of the passed cell for display calculations.</returns>
        public Rectangle GridGetCellDisplayRectangle(Int32 columnIndex, Int32 rowIndex, Boolean cutOverflow)
        {
            return Grid.GetCellDisplayRectangle(columnIndex, rowIndex, cutOverflow);
        }

        /// <summary>
        /// Redraws the grid
        /// </summary>
        public void GridRefresh()
        {
            // Unfreezes the columns around Refresh, then freezes the saved index again, which runs
            // FullRefresh when that index lies inside the grid. With no frozen column the saved -1
            // makes the final call do nothing, so the grid ends unfrozen as it began.
            Int32 iTemp = m_frozenColumnIndex;
            
            SetColumnFreeze(0, false);
            Grid.Refresh();
            SetColumnFreeze(iTemp, true);

        }

        /// <summary>
        /// Updates the value of the selected cell
        /// </summary>
        /// <param name="columnIndex">Zero-based index of the column the cell belongs to</param>
        /// <param name="rowIndex">Zero-based index of the row the cell belongs to</param>
        public void RefreshCell(Int32 columnIndex, Int32 rowIndex)
        {
            // In virtual mode the grid stores no values, so invalidating the cell makes its next
            // paint ask CellValueNeeded and CellFormatting for the model value again.
            Grid.InvalidateCell(columnIndex, rowIndex);
        }


        /// <summary>
        /// Commits any edits made in a cell
        /// </summary>
        public void GridEndEdit()
        {
            EndEditingInCurrentCell();
        }


        /// <summary>
        /// Copies the selected rows/columns to the clipboard
        /// </summary>
        /// <param name="includeHeaders">UI behavior for how to handle the inclusion of headers.
        /// Use UI.DontIncludeHeaders to not include headers, UI.IncludeHeaders to include headers
        /// if the whole grid is selected, and UI.SmartIncludeHeaders to only include headers in the
        /// clipboard if the selection is more than one cell and the whole grid is not selected</param>
        public Boolean CopyToClipboard(FlexGridControlCopyBehaviors includeHeaders)
        {
            // Only the first three members are told apart; Delimited, IncludeAll and
            // CopyToClipboard take the default and copy without headers.
            switch (includeHeaders)
            {
                case FlexGridControlCopyBehaviors.DontIncludeHeaders:
                    return CopyToClipboard(false);

                case FlexGridControlCopyBehaviors.IncludeHeaders:
                    return CopyToClipboard(true);

                case FlexGridControlCopyBehaviors.SmartIncludeHeaders:
                    // A single-cell or empty selection is widened to the whole grid and copied
                    // with headers; Grid_NumCellsSelected returns 1 in selection mode None, so
                    // with no mode set the entire grid is copied. A multi-cell selection gets
                    // headers only when it covers every cell: a 3 by 2 block in a 10 by 4 grid
                    // copies without them.
                    if (Grid_NumCellsSelected() <= 1)
                    {
                        HandleGrid_SelectAll();
                        return CopyToClipboard(true);
                    }
                    else if (AllCellsSelected())
                    {
                        return CopyToClipboard(true);
                    }
                    else
                    {
                        return CopyToClipboard(false);
                    }

                default:
                    return CopyToClipboard(false);

            }
        }

        /// <summary>
        /// Copies the selected rows/columns to the clipboard
        /// </summary>
        /// <param name="includeHeaders">true to include header row/s; false to exclude the header rows</param>
        public Boolean CopyToClipboard(bool includeHeaders)
        {
            // TabularClipboardCopy takes the active selection, which is null in selection mode
            // None, together with the model rather than the grid's cells; ParentForm is passed as
            // the owner window.
            TabularClipboardCopy copy = new TabularClipboardCopy();
            copy.CopyToClipboard(GetActiveSelection(), TableModel, includeHeaders, ParentForm);
            return false;
        }


        /// <summary>
        /// Pastes tabular data from the Windows clipboard into the grid starting in the upper left corner cell
        /// of the current selection if the clipboard data is compatible
        /// </summary>
        public Boolean PasteFromClipboard()
        {
            // Does nothing unless the clipboard holds text, the model allows editing and there is
            // at least one column; TableModel is read here without a null check, so a model must
            // be set.
            if (Clipboard.ContainsText() && TableModel.AllowEdit && TableModel.ColumnDefinitions.Count > 0)
            {
                // While true, HandleTableModel_PositionChanged does not move the grid's current
                // cell and HandleGrid_CellEnter leaves column ReadOnly alone, so the row-by-row
                // writes of the paste neither scroll nor restyle the grid.
                m_isBatchEditingRange = true;
                OnBeforePaste();

                try
                {
                    // The feature context is switched only from GeneralEditing, and the finally
                    // block resets it only if it still reads PasteIntoFlexTable, so a context set
                    // by an outer caller survives the paste.
                    if ((Guid)ContextManager.Context == FeatureTrackingGUIDs.GeneralEditing)
                    {
                        ContextManager.Context = FeatureTrackingGUIDs.PasteIntoFlexTable;
                    }
                    TabularClipboardCopy copy = new TabularClipboardCopy();
                    // The paste starts at the current cell address, X being the column and Y the
                    // row; the context-menu Paste first moves the current cell to the
                    // right-clicked cell.
                    copy.PasteFromClipboard(Grid.CurrentCellAddress, TableModel, ParentForm);
                }
                finally
                {
                    m_isBatchEditingRange = false;

                    if ((Guid)ContextManager.Context == FeatureTrackingGUIDs.PasteIntoFlexTable)
                    {
                        ContextManager.ResetContext();
                    }
                }

                ArrayList changedindices = new ArrayList();

                // An empty index list sends HandleTableModel_ItemsChanged down the whole-grid
                // Invalidate branch, since its single-row case needs exactly one index, and raises
                // ItemsChanged for subscribers.
                HandleTableModel_ItemsChanged(this, new ItemsChangedEventArgs(ItemChangeType.ItemsModified, changedindices));

                OnAfterPaste();
            }

            return false;
        }


        /// <summary>
        /// Retrieves the selected ranges from the active selection manager
        /// </summary>
        /// <returns>The current selection range list if available, null otherwise</returns>
        public SelectionRangeList GetActiveSelection()
        {
            // Returns null when the selection mode is None, so callers such as GetIDsForSelection
            // and TabularClipboardCopy receive null instead of an empty list.
            SelectionManager sm = GetSelectionManager();
            if (sm != null)
            {
                return sm.GetSelectedRanges();
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Retrieves the selected ranges from the active selection manager
        /// </summary>
        /// <returns>The current selection range list if available, null otherwise</returns>
        public SelectionRangeList GetOrganizedActiveSelection()
        {
            // Returns null for mode None or an empty selection, otherwise a new list. Each manager
            // range is first passed to OrganizeSelectionRange, then its bounds are copied into a
            // fresh range of the same kind, RowSelectionRange or plain SelectionRange, so the
            // returned list and its ranges are separate objects from the manager's.
            SelectionManager sm = GetSelectionManager();
            SelectionRangeList organizedSelection = new SelectionRangeList();

            if (sm == null)
            {
                return null;
            }

            SelectionRangeList selectionToOrganize = sm.GetSelectedRanges();
            if (sm != null && selectionToOrganize.Count > 0)
            {
                //Fetch selection ranges, reorganized in NW to SE fashion
                foreach (SelectionRange sr in selectionToOrganize)
                {
                    sm.OrganizeSelectionRange(sr);
                    if (sr is RowSelectionRange)
                    {
                        organizedSelection.Add(new RowSelectionRange(sr.R1, sr.R2, sr.C1, sr.C2));
                    }
                    else
                    {
                        organizedSelection.Add(new SelectionRange(sr.R1, sr.R2, sr.C1, sr.C2));
                    }
                }

                return organizedSelection;
            }

            return null;
        }


        /// <summary>
        /// Determines whether the cell at the given indices is part of the selection
        /// </summary>
        /// <param name="columnIndex">Zero-based index of the column the cell is in</param>
        /// <param name="rowIndex">Zero-based index of the row the cell is in</param>
        public Boolean IsCellSelected(Int32 columnIndex, Int32 rowIndex)
        {
            // IsSelected takes the row first, so the arguments are swapped here.
            return IsSelected(rowIndex, columnIndex);
        }


        /// <summary>
        /// Unlocks the CommitOnLeave lock in the table editor model and will commit any changes when the user
        /// leaves the table
        /// </summary>
        public void MakeCommitOnLeave()
        {
            // Once set, the flag stays set for the control's life; HandleGrid_Leave then commits
            // the whole model each time the grid loses focus.
            m_boolCommitOnLeave = true;
        }

        /// <summary>
        /// Refreshes the grid
        /// </summary>
        public void FullRefresh()
        {
            // Ends any edit first so the editor's pending text is pushed into the model before
            // repainting; UpdateColumnHeaders then re-reads labels and unit suffixes, and
            // Invalidate followed by Refresh repaints at once, with every visible cell asking the
            // model for its value again.
            EndEditingInCurrentCell();
            UpdateColumnHeaders();

            Grid.Invalidate();
            Grid.Refresh();
        }

        /// <summary>
        /// Updates the flexgrid in case the underlying datasource is changed externally or the records were not refreshed properly. 
        /// </summary>
        public void ForceRefreshIfNeeded()
        {
            //If the grid row count and the table model count are different force a refresh.
            if (Grid.RowCount != TableModel.Count)
            {
                // With the new-row line the grid holds Count + 1 rows, so a model that allows
                // editing and new items always takes this full reset path (11 rows against 10
                // items); other models reset only when the counts drift apart.
                HandleTableModel_ItemsChanged(TableModel, new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
                return;
            }
            // Counts match, so only a repaint is needed.
            FullRefresh();
        }
        
        
        public void ResizeHeaderRow()
        {
        }


        /// <summary>
        /// Redraws the current cell without a full table refresh
        /// </summary>
        public void RefreshCurrentCell()
        {
            // Commits the editor into the model before invalidating, so the repaint shows the
            // stored value rather than the typed text.
            Grid.EndEdit();
            Grid.InvalidateCell(Grid.CurrentCellAddress.X, Grid.CurrentCellAddress.Y);
        }

        public void HighlightRow(int arowIndex)
        {
        }

        public void EnableDetailListViewAppearance()
        {
        }

        /// <summary>
        /// Displays a prompt asking the user to confirm deletion of selected items
        /// </summary>
        /// <returns>Returns false in the event the message box result is yes; otherwise true</returns>
        public bool StandardStoredConfirmationDeletePromptHandler()
        {
            // The result reads as a cancel flag: true for any answer other than Yes. Assigned to
            // the Cancel of ConfirmDeleteRequested's args, it lets only a Yes go on to
            // RemoveIndices in DeleteSelectedItems.
            return MessageBoxLibrary.ShowDeleteConfirmationResponseMessageBox(this) != DialogResult.Yes;
        }

        /// <summary>
        /// Deletes the selected row(s)
        /// </summary>
        public void DeleteSelectedItems()
        {
            Point addr = Grid.CurrentCellAddress;
            
            if (TableModel == null)
            {
                return;
            }

            //Cancel the edit if has been initiated
            if (Grid.IsCurrentCellInEditMode)
            {
                // Cancelling rather than committing keeps a half-typed value out of a row that may
                // be about to be removed.
                Grid.CancelEdit();
            } 

            ArrayList indexes = new ArrayList();
            
            // Selected rows come from the row selection manager even in cell mode; the list may
            // hold -1 and the new-row index Count, both removed below.
            indexes = GetSelectedRows();

            if (!TableModel.AllowRemove)
            {
                return;
            }

            //Removes invalid Table Model indices (could have happened through add new)
            if (indexes.Contains(-1))
            {
                // ArrayList.Remove drops only the first -1 it finds.
                indexes.Remove(-1);
            }
            
            if (indexes.Count > 0)
            {
                bool deleteConfirmationPrompt = true;

                // Any subscriber that cancels stops the delete before the model is touched.
                if (!OnConfirmDeleteRequested()) { return; }
                
                if (deleteConfirmationPrompt)
                {
                    // The new-row line has no model item: with 10 items and rows 8 to 10 selected,
                    // 10 is dropped and items 8 and 9 are removed.
                    if (indexes.Contains(TableModel.Count))
                    {
                        indexes.Remove(TableModel.Count);
                    }

                    // The model's pending edit is cancelled when its current item is among those
                    // being removed.
                    if (indexes.Contains(TableModel.Position))
                    {
                        TableModel.CancelEdit();
                    }

                    if (indexes.Count > 0)
                    {
                        // Selection is cleared after removal, which also sets mode None.
                        TableModel.RemoveIndices(indexes);
                        ClearSelection();
                    }
                }
            }
            else
            {
                // With no selected rows the model's current item is deleted instead, unless
                // Position is -1 or points at the new-row line, which equals Count.
                if (TableModel.Position != -1 && TableModel.Position < TableModel.Count)
                {
                    bool deleteConfirmationPrompt = true;

                    if (!OnConfirmDeleteRequested()) { return; }

                    if (deleteConfirmationPrompt)
                    {
                        TableModel.RemoveIndices(new int[] { TableModel.Position });
                        ClearSelection();
                    }
                }
            }
        }

        /// <summary>
        /// Used as a wrapper DataGridView.BeginUpdate()
        /// </summary>
        public void BeginUpdate()
        {
            Grid.BeginUpdate();
        }

        /// <summary>
        /// Used as a wrapper to DataGridView.EndUpdate()
        /// </summary>
        public void EndUpdate()
        {
            Grid.EndUpdate();
        }


        /// <summary>
        /// Select the rows in the grid that match the provided element id
        /// </summary>
        /// <param name="ids">IDs to match to select rows</param>
        public void SelectRowsFromElementIDs(ElementIdentifier[] ids)
        {
            SelectRowsFromElementIDs(ids, true);
        }


        /// <summary>
        /// Select the rows in the grid that match the provided element id
        /// </summary>
        /// <param name="ids">IDs to match to select rows</param>
        /// <param name="restrictByElementType">If the grid contains more than one element type than
        /// selection will be restricted to specified element type, if set to true.</param>
        public void SelectRowsFromElementIDs(ElementIdentifier[] ids, bool restrictByElementType)
        {
            // Null or empty input leaves the selection unchanged.
            if (ids == null || ids.Length == 0)
            {
                return;
            }

            // TableModel must be an IDomainElementEditorModel; the cast throws otherwise.
            int gridElementTypeId = ((IDomainElementEditorModel)TableModel).ElementTypeID;
            // Switching to row mode empties the cell and row managers first, unless a resize
            // cursor shows or SelectGridCell has suspended registration, so the previous selection
            // is replaced rather than extended.
            ChangeSelectionMode(FlexGridControl.SelectionMode.Row);
            SelectionManager sm = GetSelectionManager();

            // The count only sizes the dictionary; it counts the identifiers that pass the same
            // type test used in the next loop.
            int count = 1;
            foreach (ElementIdentifier id in ids)
            {
                if (id.ElementTypeID == gridElementTypeId || !restrictByElementType)
                {
                    count++;
                }
            }

            IDictionary<int, ElementIdentifier> intersectionDictionary =
                DictionaryLibrary.NewDictionary<int, ElementIdentifier>(count);
            foreach (ElementIdentifier id in ids)
            {
                if (id.ElementTypeID == gridElementTypeId || !restrictByElementType)
                {
                    // Keyed by ID alone, so two passing identifiers with the same ID make Add
                    // throw ArgumentException, and from here on rows match on ID without looking
                    // at element type.
                    intersectionDictionary.Add(id.ID, id);
                }
            }

            // Matching rows are handed to the builder in ascending row order and the batch is
            // completed once at the end; with matches at rows 2, 3 and 7 it receives 2, 3, 7. The
            // new-row line is never scanned because the loop stops before Count.
            RowBatchRangeBuilder rbr = new RowBatchRangeBuilder((RowSelectionManager)sm);

            for (int rIdx = 0; rIdx < TableModel.Count; rIdx++)
            {
                if (intersectionDictionary.ContainsKey(((IDomainElementEditorModel) TableModel).ElementIdAt(rIdx)))
                {
                    rbr.RegisterItem(rIdx);
                }
            }
            rbr.CompleteBatchBuild();
            
        }

        #endregion

        #region Grid Properties
        /// <summary>
        /// Getter for whether or not columns in this grid are freezable
        /// </summary>
        public Boolean ColumnsFreezable
        {
            get { return m_columnsFreezable; }
        }

        public DataGridViewSelectedRowCollection SelectedRows
        {
            get { return Grid.SelectedRows; }
        }

        /// <summary>
        /// Gets current address for the row and column the grid's active cell is residing in
        /// </summary>
        public Point GridCurrentCellAddress
        {
            get { return Grid.CurrentCellAddress; }
        }

        /// <summary>
        /// Gets the number of columns in the grid
        /// </summary>
        public int ColumnCount
        {
            get { return( m_gridControl.ColumnCount ); }
        }

        /// <summary>
        /// Gets the number of rows in the grid
        /// </summary>
        public int RowCount
        {
            // Counts include the new-row line when present, so this can be one more than
            // TableModel.Count.
            get { return( m_gridControl.RowCount ); }
        }

        public bool SupportsColumnTooltips { get; set; }
        #endregion

        #region Properties

        /// <summary>
        /// Used for Dock Style Forms that care about whether or not they are docked
        /// </summary>
        public bool IsDockingWindow
        {
            // Read by AddEventHandlers when a model is assigned, so it must be set before
            // TableModel to keep this control from subscribing to its form's Closing event.
            get { return m_boolIsDockingWindow; }
            set { m_boolIsDockingWindow = value; }
        }

        public ITableEditorModel TableModel
        {
            get { return m_tablemodel; }
            
            set
            {
                // Every assignment, even of the same model, unsubscribes from the old model and
                // clears IsLayedOut so the grid is laid out again. Assigning null after a model
                // unsubscribes but lays nothing out, so the grid keeps its old columns and row
                // count.
                if (m_tablemodel != null)
                {
                    RemoveEventHandlers();
                    IsLayedOut = false;
                }

                m_tablemodel = value;
                InitializeGrid();
            }
        }
        
        public IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
            set { m_applicationModel = value; }
        }
        
        public DataGridViewDB Grid
        {
            get { return m_gridControl; }
        }

        public bool AllowQueryBasedFiltering 
        {
            // When true the column menu's filter item opens the query builder through
            // HandleQueryFilter; otherwise it opens the per-column quick filter.
            get { return m_allowQueryBasedFiltering; }
            set { m_allowQueryBasedFiltering = value; }
        }

        /// <summary>
        /// Targetted model type for query builder
        /// </summary>
        public ModelingElementType QueryModelingElementType
        {
            // Used only by HandleQueryFilter, and only for models that are not
            // FlexTableEditorModel, where the query builder is told whether this equals
            // DomainElement.
            get { return m_queryModelingElementType; }
            set { m_queryModelingElementType = value; }
        }

        /// <summary>
        /// Indicates whether the grid should show the global edit 
        /// context menu
        ///</summary>
        public bool AllowGlobalEdit
        {
            // Checked by ColumnDefinitionSupportsGlobalEdit, so false hides the global edit item
            // in both the column header and the cell menus; it does not block GlobalEditColumn.
            get { return m_boolAllowGlobalEdit; }
            set { m_boolAllowGlobalEdit = value; }
        }

        public bool RefreshAfterGlobalEdit
        {
            // When true, a confirmed and committed global edit is followed by FullRefresh;
            // otherwise no refresh is made by HandleGlobalEdit.
            get { return m_boolRefreshAfterGlobalEdit; }
            set { m_boolRefreshAfterGlobalEdit = value; }
        }

        public SelectionMode GridSelectionMode
        {
            // Read-only from outside; mouse, keyboard and menu handlers change the mode, and
            // ClearSelection resets it to None.
            get { return m_selectionMode; }
        }

        public bool ListViewMode
        {
            get
            {
                return Grid.ListViewMode;
            }
            set
            {
                Grid.ListViewMode = value;
            }
        }

        #endregion





        #region Private Methods

        /// <summary>
        /// Control+A is swallowed here and reaches neither the grid nor the form; selecting
        /// everything goes through the top-left header click, which calls HandleGrid_SelectAll.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control |Keys.A))
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// If the grid has no current cell yet, (0,0) is made current first, so scrolling a cell
        /// into view can also move the current cell. Index -1 stands for the first column or row.
        /// </summary>
        private void EnsureVisible(int columnIndex, int rowIndex)
        {
            if (Grid.CurrentCellAddress.X == -1 || Grid.CurrentCellAddress.Y == -1)
            {
                Grid.SetCurrentCell(0,0);
            }

            if (columnIndex == -1)
            {
                columnIndex = 0;
            }

            EnsureVisibleColumn(columnIndex);


            if (rowIndex == -1)
            {
                rowIndex = 0;
            }

            EnsureVisibleRow(rowIndex);
        }

        /// <summary>
        /// Scrolls only as far as needed. With rows 10 to 14 fully shown, row 20 sets the first row
        /// to 20 - 5 + 1 = 16, leaving it at the bottom, and row 3 sets it to 3; rows already
        /// shown, or outside the grid, leave the scroll position alone. When no row fits fully, the
        /// target becomes the first row.
        /// </summary>
        private void EnsureVisibleRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= Grid.RowCount) { return; }

            int displayedRowCount = Grid.DisplayedRowCount(false);
            int firstDisplayedIndex = Grid.FirstDisplayedScrollingRowIndex;

            if (displayedRowCount == 0 || rowIndex < firstDisplayedIndex)
            {
                Grid.FirstDisplayedScrollingRowIndex = rowIndex;
            }
            else if (rowIndex >= firstDisplayedIndex + displayedRowCount)
            {
                Grid.FirstDisplayedScrollingRowIndex = rowIndex - displayedRowCount + 1;
            }
        }

        /// <summary>
        /// Same rule for columns, counting only fully displayed columns: with columns 2 to 4 shown,
        /// column 6 makes column 6 - 3 + 1 = 4 the first.
        /// </summary>
        private void EnsureVisibleColumn(int columnIndex)
        {
            if (columnIndex < 0 || columnIndex >= Grid.ColumnCount) { return; }

            int displayedColumnCount = Grid.DisplayedColumnCount(false);
            int firstDisplayedIndex = Grid.FirstDisplayedScrollingColumnIndex;

            if (displayedColumnCount == 0 || columnIndex < firstDisplayedIndex)
            {
                Grid.FirstDisplayedScrollingColumnIndex = columnIndex;
            }
            else if (columnIndex >= firstDisplayedIndex + displayedColumnCount)
            {
                Grid.FirstDisplayedScrollingColumnIndex = columnIndex - displayedColumnCount + 1;
            }
        }

        /// <summary>
        /// Builds one arrow per sorted column, keyed by column index and holding three points:
        /// base-left, tip, base-right. A sort context whose field matches no column is skipped, and
        /// when two contexts hit the same column the first one wins.
        /// </summary>
        private Hashtable FindSortArrowCoordinates(ISelectableTableEditorModel tableModel)
        {
            Hashtable coordinates = new Hashtable();

            foreach(TableEditorSortContext context in tableModel.SortContext)
            {
                int index = -1;
                // Columns are matched by FieldDefinition reference; if several definitions share
                // the field, the last one's index is used.
                foreach (ColumnDefinition col in TableModel.ColumnDefinitions)
                {
                    if (context.ColumnDefinition.FieldDefinition == col.FieldDefinition)
                    {
                        index = TableModel.ColumnDefinitions.IndexOf(col);
                    }
                }

                if (index != -1)
                {
                    // The header cell's on-screen rectangle (row -1); for a header not on screen
                    // it is empty, which puts every point of the arrow at the left edge.
                    Rectangle rect = Grid.GetCellDisplayRectangle(index, -1, false);
                    Int32 x;
                    Int32 margin = Convert.ToInt16(rect.Height / 2.5);
                    Int32 xMargin = 3;
                    // Arrows sit on the header's vertical middle, 3 pixels in from its right edge;
                    // Math.Max keeps each x from crossing the header's left edge in narrow
                    // columns.
                    Int32 centerline = (rect.Top + rect.Bottom)/2;
                    Int32 yAbove, yBelow;
                    // Ascending points up. For a header with Left 100, Right 200, Top 0 and Bottom
                    // 20, the middle is 10, the base runs from (187,13) to (197,13) and the tip is
                    // (192,7).
                    if (context.SortOrder == SortOrder.Ascending)
                    {
                        x = 10;

                        yAbove = centerline - 3;
                        yBelow = centerline + 3;

                        Point corner1 = new Point(Math.Max(rect.Right - xMargin - x, rect.Left), yBelow);
                        Point corner2 = new Point(Math.Max(rect.Right - xMargin, rect.Left), yBelow);
                        Point corner3 = new Point(Math.Max((corner1.X + corner2.X) / 2, rect.Left), yAbove);

                        // If the key value doesn't exist, just add it
                        if (!coordinates.ContainsKey(index))
                        {
                            coordinates.Add(index, new Point[] { corner1, corner3, corner2 });
                        }
                    }
                    // Descending points down and is one pixel narrower: with the same header the
                    // top edge runs from (188,8) to (197,8) and the tip is (192,13), the midpoint
                    // 192.5 truncated by integer division.
                    if (context.SortOrder == SortOrder.Descending)
                    {
                        x = 9;

                        yAbove = centerline - 2;
                        yBelow = centerline + 3;

                        Point corner1 = new Point(Math.Max(rect.Right - xMargin - x, rect.Left), yAbove);
                        Point corner2 = new Point(Math.Max(rect.Right - xMargin, rect.Left), yAbove);
                        Point corner3 = new Point(Math.Max((corner1.X + corner2.X) / 2, rect.Left), yBelow);

                        // If the key value doesn't exist, just add it
                        if (!coordinates.ContainsKey(index))
                        {
                            coordinates.Add(index, new Point[]{ corner1, corner3, corner2});
                        }
                    }
                }
            }

            return coordinates;
        }

        /// <summary>
        /// Global edit needs a domain field that supports setting values, an editable model,
        /// AllowGlobalEdit, and a model that is an ISelectableTableEditorModel; enumerated fields
        /// are accepted only when they are also choice fields.
        /// </summary>
        private bool ColumnDefinitionSupportsGlobalEdit(ColumnDefinition acolumndef)
        {
            if (acolumndef.FieldDefinition is IDomainFieldDefinition
                && TableModel.AllowEdit && AllowGlobalEdit
                && ((IDomainFieldDefinition)acolumndef.FieldDefinition).SupportsSetValues)
            {
                if (acolumndef.FieldDefinition.FieldDataType != FieldDataType.Enumerated)
                {
                    if ((TableModel is ISelectableTableEditorModel))
                    {
                        return true;
                    }
                }
                else if (acolumndef.FieldDefinition is IChoiceFieldDefinition
                         && TableModel is ISelectableTableEditorModel)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins red, green and blue with the current culture's list separator and a space: the
        /// colour (255,128,0) gives "255, 128, 0" where the separator is a comma and "255; 128; 0"
        /// where it is a semicolon.
        /// </summary>
        private string GetRGBFormattedString(Color color)
        {
            string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            string result = string.Format("{1}{0} {2}{0} {3}",sep, color.R, color.G, color.B);

            return result;
        }
        #endregion


        #region Event Handlers
        /// <summary>
        /// Unsubscribes from the model when the hosting form closes; AddEventHandlers hooks this
        /// only when the control is not a docking window.
        /// </summary>
        private void FlexGridControl_Closing(object sender, CancelEventArgs e)
        {
            if (TableModel != null)
            {
                RemoveEventHandlers();
            }
        }

        /// <summary>
        /// Repaints with fresh headers before passing the change on, so FormatChanged subscribers
        /// see the new format already drawn.
        /// </summary>
        private void HandleTableModel_FormatChanged(object aobject, FormatChangeEventArgs e)
        {
            FullRefresh();
            OnFormatChanged(aobject, e);
        }

        /// <summary>
        /// Moves the current cell of the grid to the position of the table model
        /// </summary>
        protected virtual void HandleTableModel_PositionChanged(object sender, PositionEventArgs e)
        {
            // Positions set by UpdatePositionForRowIndex come back here while m_isUpdatingPosition
            // is true and are ignored, so the grid does not chase its own change; the return also
            // skips PositionChanged for subscribers.
            if (m_isUpdatingPosition)
            {
                return;
            }

            // Only a real item position moves the grid, and not during a paste or value reset,
            // whose row-by-row Position changes would otherwise scroll through every row.
            if (e.Position > -1 && !m_isBatchEditingRange)
            {
                int position = e.Position;
                // Needs an existing current cell on another row; the column is kept, so current
                // cell (3,2) and position 5 give (3,5).
                if (Grid.CurrentCellAddress.X != -1 && position != Grid.CurrentCellAddress.Y)
                {
                    // If the model has grown past the grid's rows, the rows are rebuilt first so
                    // the target row exists.
                    if (Grid.Rows.Count <= e.Position)
                    {
                        InitializeGridRows();
                    }
                    Grid.SetCurrentCell(Math.Max(0, Grid.CurrentCellAddress.X), e.Position);
                }
            }

            OnPositionChanged(sender, e);
        }

        /// <summary>
        /// Updates the grid after the items of the table model have changed
        /// </summary>
        protected virtual void HandleTableModel_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            // Re-entry guard: change notifications that arrive while the grid is being updated are
            // dropped; the finally block clears the guard even when a step throws.
            if (m_handlingItemsChanged)
            {
                return;
            }

            m_handlingItemsChanged = true;
            try
            {
                switch (e.ItemChangeType)
                {
                    case ItemChangeType.ItemsModified:
                        // Edits to existing items need no resizing: the dirty flag is cleared, the
                        // changed row or the whole grid is repainted, and an open editor reloads
                        // the cell value and stays in edit mode.
                        bool wasEditing = false;
                        if (Grid.IsCurrentCellInEditMode)
                        {
                            wasEditing = true;
                        }
                        Grid.NotifyCurrentCellDirty(false);
                        // Exactly one int index inside the grid repaints only that row; an empty
                        // list, several indices or an index past the last row repaint everything.
                        // ItemIndices must not be null on this path.
                        if (e.ItemIndices.Count == 1 && e.ItemIndices[0] is int && (int)e.ItemIndices[0] < Grid.Rows.Count)
                        {
                            Grid.InvalidateRow((int)e.ItemIndices[0]);
                        }
                        else
                        {
                            Grid.Invalidate();
                        }
                        // RefreshEdit reloads the open editor from the cell's current value, and
                        // BeginEdit(true) reopens it with its text selected if it was open before.
                        Grid.RefreshEdit();
                        if (wasEditing)
                        {
                            Grid.BeginEdit(true);
                        }
                        break;

                    case ItemChangeType.ItemsAdded:
                    case ItemChangeType.ItemsRemoved:
                        // Row count changes: the current cell address is kept while the dirty flag
                        // and the selection are cleared.
                        Point priorAddress = Grid.CurrentCellAddress;
                        Grid.NotifyCurrentCellDirty(false);
                        ClearSelection();
                        // Without a window handle BeginInvoke cannot post, so the handler stops
                        // here, also skipping ItemsChanged.
                        if (!IsHandleCreated)
                        {
                            return;
                        }
                        // The row rebuild is posted to run later on the UI thread; the
                        // InitializeGridCurrentCell call below therefore clamps against the old
                        // row count, and InitializeGridRows repeats the clamping after resizing.
                        RedimensionGrid redimension = new RedimensionGrid(InitializeGridRows);
                        BeginInvoke(redimension);
                        InitializeGridCurrentCell(priorAddress);
                        break;

                    case ItemChangeType.ItemsReset:
                        // When the grid refuses dimension changes the reset is skipped entirely,
                        // including the ItemsChanged notification.
                        if (!Grid.IsDimensionChangeAllowed)
                        {
                            return;
                        }
                        ((System.ComponentModel.ISupportInitialize)m_gridControl).BeginInit();
                        try
                        {
                            Grid.SuspendLayout();
                            // Scroll offset and frozen columns are saved, and columns unfrozen so
                            // they can be cleared and recreated; both are restored after the
                            // rebuild.
                            int scrollOffset = Grid.HorizontalScrollingOffset;
                            if (m_frozenColumnIndex != -1)
                            {
                                SetColumnFreeze(0, false, false);
                            }

                            Point currentAddress = new Point(Grid.CurrentCellAddress.X, Grid.CurrentCellAddress.Y);
                            ClearSelection();
                            Grid.NotifyCurrentCellDirty(false);

                            // SetCurrentCell(-1,-1) can throw when the grid will not let the
                            // current cell go; the flag records whether it worked, and only then
                            // is the current cell restored afterward.
                            bool currentCellReset = false;
                            try
                            {
                                Grid.SetCurrentCell(-1, -1);
                                currentCellReset = true;
                            }
                            catch
                            {
                            }

                            // Rows go first, then columns are recreated from the model;
                            // InitializeGridColumns may set RowHeadersWidth from the model, so the
                            // width in use before the reset is put back.
                            Grid.RowCount = 0;
                            int rowHeadersWidth = Grid.RowHeadersWidth;
                            InitializeGridColumns();
                            Grid.RowHeadersWidth = rowHeadersWidth;
                            InitializeGridRows();

                            if (currentCellReset)
                            {
                                try
                                {
                                    Grid.SetCurrentCell(-1, -1);
                                    // A saved address without a column or row, such as (-1,-1),
                                    // becomes (0,0); any other address is clamped by
                                    // InitializeGridCurrentCell.
                                    if (currentAddress.X == -1 || currentAddress.Y == -1)
                                    {
                                        InitializeGridCurrentCell(new Point(0, 0));
                                    }
                                    else
                                    {
                                        InitializeGridCurrentCell(currentAddress);
                                    }
                                }
                                catch
                                {
                                }
                            }

                            if (m_frozenColumnIndex != -1)
                            {
                                SetColumnFreeze(m_frozenColumnIndex, true, false);
                            }
                            Grid.HorizontalScrollingOffset = scrollOffset;
                        }
                        finally
                        {
                            ((System.ComponentModel.ISupportInitialize)m_gridControl).EndInit();
                            // Runs even if the rebuild throws: EndInit pairs the BeginInit above,
                            // ReadOnly follows the model's AllowEdit, and layout resumes.
                            Grid.ReadOnly = !TableModel.AllowEdit;
                            Grid.Refresh();
                            Grid.Invalidate();
                            Grid.ResumeLayout();
                        }
                        break;

                    default:
                        Grid.Invalidate();
                        break;
                }

                OnItemsChanged(this, e);
            }
            finally
            {
                m_handlingItemsChanged = false;
            }
        }

        /// <summary>
        /// Clamps an address into the grid. It returns without moving when the grid has no columns
        /// or rows or the column or row is negative, so (-1,-1) leaves the current cell alone. If
        /// either coordinate was past the end, both go to 0: (4,12) in a 6-column, 10-row grid
        /// gives (0,0), not (4,9).
        /// </summary>
        private void InitializeGridCurrentCell(Point currentAddress)
        {
            int colIndex = Math.Min(currentAddress.X, Grid.ColumnCount - 1);
            if (colIndex < 0)
            {
                return;
            }

            int rowIndex = Math.Min(currentAddress.Y, Grid.RowCount - 1);
            if (rowIndex < 0)
            {
                return;
            }

            if (currentAddress.X > Grid.ColumnCount - 1 || currentAddress.Y > Grid.RowCount - 1)
            {
                rowIndex = 0;
                colIndex = 0;
            }

            Grid.SetCurrentCell(colIndex, rowIndex);
        }

        /// <summary>
        /// Virtual-mode value source. Indices beyond the model are left empty; when the model
        /// allows new items, row Count is the new-row line and gets placeholder values.
        /// </summary>
        private void HandleGrid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (TableModel == null)
            {
                return;
            }

            if (e.ColumnIndex >= TableModel.ColumnDefinitions.Count)
            {
                return;
            }

            // Tests AllowNew alone, while InitializeGridRows adds the new-row line only when the
            // model also allows editing; without AllowEdit the grid has Count rows and never asks
            // for row Count.
            if (e.RowIndex >= (TableModel.AllowNew ? TableModel.Count + 1 : TableModel.Count))
            {
                return;
            }

            if (TableModel.AllowNew && e.RowIndex == TableModel.Count)
            {
                HandleGridQueryNewRowInfo(e);
                return;
            }

            HandleGridQueryCellInfo(e);
        }

        /// <summary>
        /// The new-row line shows false for boolean columns and empty text for the rest; no model
        /// value is read.
        /// </summary>
        private void HandleGridQueryNewRowInfo(DataGridViewCellValueEventArgs e)
        {
            ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];
            object value;
            if (acolumndef.FieldDataType == FieldDataType.Boolean)
            {
                value = false;
            }
            else
            {
                value = "";
            }
            UpdateGridCellInfo(e, acolumndef, value);
        }

        private void HandleGridQueryCellInfo(DataGridViewCellValueEventArgs e)
        {
            ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];
            IFieldDefinition field = acolumndef.FieldDefinition;
            object value = null;
            // Collection columns skip GetValueAt and pass null; UpdateGridCellInfo builds their
            // text from the collection count instead.
            if (field.FieldDataType != FieldDataType.Collection)
            {
                value = acolumndef.GetValueAt(e.RowIndex);
            }
            UpdateGridCellInfo(e, acolumndef, value);
        }

        /// <summary>
        /// Converts the value of the table model into the value displayed by the grid cell
        /// </summary>
        private void UpdateGridCellInfo(DataGridViewCellValueEventArgs e, ColumnDefinition acolumndef, object avalue)
        {
            // The checks run in a fixed order and the first match sets e.Value: choice, colour,
            // collection, boolean, date-time, then plain text.
            IFieldDefinition field = acolumndef.FieldDefinition;

            // Choice cells carry the raw model value; HandleGrid_CellFormatting later swaps in the
            // display text from the choice list. A null value leaves e.Value unset.
            if (field is IChoiceFieldDefinition)
            {
                if (avalue != null)
                {
                    e.Value = avalue;
                }
                return;
            }

            if (field is IColorFieldDefinition)
            {
                // Colour cells read the model value again rather than using avalue; the new-row
                // line has no model item and shows empty text.
                if (e.RowIndex == TableModel.Count)
                {
                    e.Value = string.Empty;
                    return;
                }
                DrawingColor drawingColor = (DrawingColor)acolumndef.GetValueAt(e.RowIndex);
                ColorDisplayFormat displayFormat = ((IColorFieldDefinition)field).ColorDisplayFormat;
                // KnownColor columns show no text, leaving the colour to the cell background set
                // in HandleGrid_CellFormatting; Argb shows the colour's ARGB string, and any other
                // format the Name of the converted Color.
                if (displayFormat == ColorDisplayFormat.KnownColor)
                {
                    e.Value = string.Empty;
                    return;
                }
                if (displayFormat == ColorDisplayFormat.Argb)
                {
                    e.Value = drawingColor.ToARGBString();
                    return;
                }
                Color color = ColorLibrary.ToColor(drawingColor);
                e.Value = color.Name;
                return;
            }

            if (field.FieldDataType == FieldDataType.Collection)
            {
                // Only ICollectionFieldDefinition fields get text. A
                // CollectionDomainFieldDefinition supplies its own report text; other collections
                // show a count, where -1 means no count and shows the generic collection text. A
                // count of 1 uses the singular item word and any other count, 0 included, the
                // plural.
                if (field is ICollectionFieldDefinition)
                {
                    if (!(field is CollectionDomainFieldDefinition))
                    {
                        int count = ((ICollectionFieldDefinition)field).CollectionCountAt(e.RowIndex);
                        if (count == -1)
                        {
                            e.Value = TextManager.Current["propertyGridCollection"];
                            return;
                        }
                        string itemText = count == 1 ? TextManager.Current["propertyGridItem"] : TextManager.Current["propertyGridItems"];
                        string countText = TextManager.Current["hfwfsc.FlexGridControlUpdateGridCellInfoCountItems", count.ToString(), itemText];
                        e.Value = TextManager.Current["propertyGridCollectionWithCount"] + countText;
                        return;
                    }

                    e.Value = ((CollectionDomainFieldDefinitionBase)field).GetTabularReportDisplayValue(e.RowIndex);
                }
                return;
            }

            // A boolean value becomes "True" or "False", matching the TrueValue and FalseValue
            // that ConfigureColumn sets on check-box columns; null and "(N/A)" show unchecked.
            if (field.FieldDataType == FieldDataType.Boolean)
            {
                if (avalue != null && avalue.ToString() != "(N/A)")
                {
                    e.Value = avalue.ToString();
                    return;
                }
                e.Value = false;
                return;
            }

            if (field.FieldDataType == FieldDataType.DateTime)
            {
                // DateTime values are formatted by the field's DateTimeFormat in the current
                // culture: Date uses the short date pattern, Time the long time pattern, any other
                // format the default ToString. A value of another type is shown through its own
                // ToString.
                if (avalue is DateTime)
                {
                    DateTimeFormat format = ((IDateTimeFieldDefinition)field).Format;
                    if (format == DateTimeFormat.Date)
                    {
                        e.Value = ((DateTime)avalue).ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                        return;
                    }
                    if (format == DateTimeFormat.Time)
                    {
                        e.Value = ((DateTime)avalue).ToString(CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern);
                        return;
                    }
                    e.Value = avalue.ToString();
                    return;
                }
                e.Value = avalue == null ? string.Empty : avalue.ToString();
                return;
            }

            e.Value = avalue == null ? string.Empty : avalue.ToString();
        }

        private void HandleGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Prepares the editing control for the current cell, taking the column from
            // CurrentCellAddress.X: text-button editors get the column's alignment, combo editors
            // their choices and value, colour pickers their starting colour.
            Control editingControl = e.Control;

            if (editingControl is DataGridViewTextButtonEditingControl)
            {
                int colIndex = Grid.CurrentCellAddress.X;
                ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[colIndex];
                ((DataGridViewTextButtonEditingControl)editingControl).TextBoxAlignment = acolumndef.HorizontalAlignment;
                return;
            }

            if (editingControl is IDataGridViewComboBoxEditingControl)
            {
                IDataGridViewComboBoxEditingControl comboControl = (IDataGridViewComboBoxEditingControl)editingControl;
                // DataGridView reuses one editing control for cells of the same type, so each
                // handler is removed before being added, keeping one subscription however many
                // times editing starts.
                comboControl.DropDownShowing -= new EventHandler<DropDownShowingEventArgs>(FlexGridControl_DropDownShowing);
                comboControl.SelectionChangeCommitted -= new EventHandler<EventArgs>(FlexGridControl_SelectionChangeCommitted);
                comboControl.EditingControlLostFocus -= new EventHandler<EventArgs>(FlexGridControl_EditingControlLostFocus);
                comboControl.DropDownShowing += new EventHandler<DropDownShowingEventArgs>(FlexGridControl_DropDownShowing);
                comboControl.SelectionChangeCommitted += new EventHandler<EventArgs>(FlexGridControl_SelectionChangeCommitted);
                comboControl.EditingControlLostFocus += new EventHandler<EventArgs>(FlexGridControl_EditingControlLostFocus);

                // A combo with a button enables it from the Enabled state of the column's first
                // extra command.
                if (editingControl is DataGridViewComboButtonEditingControl)
                {
                    int colIndex = Grid.CurrentCellAddress.X;
                    ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[colIndex];
                    ((DataGridViewComboButtonEditingControl)editingControl).EnableButton(acolumndef.ExtraEditCommands[0].Enabled);
                    ((DataGridViewComboButtonEditingControl)editingControl).Update();
                }

                UpdateComboEditingControl();
                return;
            }

            if (editingControl is DataGridViewColorPickerEditingControl)
            {
                int colIndex = Grid.CurrentCellAddress.X;
                int rowIndex = Grid.CurrentCellAddress.Y;
                editingControl.BackColor = SystemColors.Control;
                ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[colIndex];
                // The model gives either DrawingColor values or text colours for this column; the
                // new-row line has no model item and starts with no colour.
                Color color = Color.Empty;
                if (rowIndex < TableModel.Count)
                {
                    object colorValue = acolumndef.GetValueAt(rowIndex);
                    if (colorValue is DrawingColor)
                    {
                        color = ColorLibrary.ToColor((DrawingColor)colorValue);
                    }
                    else
                    {
                        // Text colour values are parsed; the cast requires the value to be a
                        // string.
                        color = ColorLibrary.ParseColor((string)colorValue);
                    }
                }
                ((DataGridViewColorPickerEditingControl)editingControl).SetColor(color);
                ((DataGridViewColorPickerEditingControl)editingControl).ButtonClick -= new EventHandler<ColorPicker.ColorPickerEventArgs>(HandleColorPickerControl_ButtonClick);
                ((DataGridViewColorPickerEditingControl)editingControl).ButtonClick += new EventHandler<ColorPicker.ColorPickerEventArgs>(HandleColorPickerControl_ButtonClick);
            }
        }

        /// <summary>
        /// Opens a ColorDialog; on OK the picked colour is written into the editor as "R, G, B"
        /// text with the culture's list separator and the args are marked handled, while Cancel
        /// leaves them unchanged.
        /// </summary>
        private void HandleColorPickerControl_ButtonClick(object sender, ColorPicker.ColorPickerEventArgs e)
        {
            ColorDialog colorDialog = new ColorDialog();
            DialogResult result = colorDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                string colorText = GetRGBFormattedString(colorDialog.Color);
                e.Handled = true;
                e.Text = colorText;
            }
        }

        /// <summary>
        /// Commits free-typed combo text when focus leaves the editor. Pick-only combos return
        /// here, since their value arrives through SelectionChangeCommitted.
        /// </summary>
        private void FlexGridControl_EditingControlLostFocus(object sender, EventArgs e)
        {
            if (Grid.EditingControl is IDataGridViewComboBoxEditingControl)
            {
                int colIndex = Grid.CurrentCellAddress.X;
                int rowIndex = Grid.CurrentCellAddress.Y;
                IDataGridViewComboBoxEditingControl comboControl = (IDataGridViewComboBoxEditingControl)Grid.EditingControl;
                if (comboControl.PickOnly)
                {
                    return;
                }

                ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[colIndex];
                object oldValue = null;
                if (rowIndex < TableModel.Count)
                {
                    oldValue = acolumndef.GetValueAt(rowIndex);
                }

                IChoiceFieldDefinition choiceField = (IChoiceFieldDefinition)acolumndef.FieldDefinition;
                // Typed text is mapped to a choice value by display member; text that matches no
                // choice is stored as typed. On the new-row line the old value is null, so any
                // text is written and SetPushedCellValue adds a new item.
                IList choices = choiceField.GetChoicesAt(rowIndex);
                object newValue = Syrofen.Framework.Windows.Forms.Library.TableModelLibrary.GetChoiceListValueForDisplayValue(choices, comboControl.Text, choiceField.ChoiceDisplayMember, choiceField.ChoiceValueMember);
                if (newValue == null)
                {
                    newValue = comboControl.Text;
                }

                // Writes only when the value differs, compared with Equals, so leaving an
                // unchanged combo writes nothing.
                if (oldValue == null || !oldValue.Equals(newValue))
                {
                    SetPushedCellValue(rowIndex, colIndex, newValue);
                }
            }
        }

        /// <summary>
        /// A choice picked from the list is written to the model at once, before the cell edit
        /// ends, when it differs from the stored value; the button's enabled state is then re-read
        /// from the first extra command.
        /// </summary>
        private void FlexGridControl_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (Grid.EditingControl is IDataGridViewComboBoxEditingControl)
            {
                int colIndex = Grid.CurrentCellAddress.X;
                int rowIndex = Grid.CurrentCellAddress.Y;
                IDataGridViewComboBoxEditingControl comboControl = (IDataGridViewComboBoxEditingControl)Grid.EditingControl;
                ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[colIndex];

                object oldValue = null;
                if (rowIndex < TableModel.Count)
                {
                    oldValue = acolumndef.GetValueAt(rowIndex);
                }

                if (oldValue == null || !oldValue.Equals(comboControl.SelectedValue))
                {
                    SetPushedCellValue(rowIndex, colIndex, comboControl.SelectedValue);
                }

                if (Grid.EditingControl is DataGridViewComboButtonEditingControl)
                {
                    ((DataGridViewComboButtonEditingControl)Grid.EditingControl).EnableButton(acolumndef.ExtraEditCommands[0].Enabled);
                    ((DataGridViewComboButtonEditingControl)Grid.EditingControl).Update();
                }
            }
        }

        /// <summary>
        /// Choices are reloaded every time the list opens, so each row's choice list reflects the
        /// current model state.
        /// </summary>
        private void FlexGridControl_DropDownShowing(object sender, EventArgs e)
        {
            UpdateComboEditingControl();
        }

        /// <summary>
        /// Loads the choices and the selected value of the current cell into the combo box editing control
        /// </summary>
        private void UpdateComboEditingControl()
        {
            // The new-row line uses the column's DefaultChoices and no selected value, having no
            // item to ask; other rows use their own choice list and stored value.
            IDataGridViewComboBoxEditingControl comboControl = Grid.EditingControl as IDataGridViewComboBoxEditingControl;
            if (comboControl == null)
            {
                return;
            }

            int colIndex = Grid.CurrentCellAddress.X;
            ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[colIndex];
            IFieldDefinition field = acolumndef.FieldDefinition;
            if (!(field is IChoiceFieldDefinition))
            {
                return;
            }

            IChoiceFieldDefinition choiceField = field as IChoiceFieldDefinition;
            int rowIndex = Grid.CurrentCellAddress.Y;
            object choices;
            if (rowIndex == TableModel.Count)
            {
                choices = acolumndef.DefaultChoices;
            }
            else
            {
                choices = choiceField.GetChoicesAt(rowIndex);
            }

            comboControl.InitializeDataSource(choices, choiceField.ChoiceDisplayMember, choiceField.ChoiceValueMember);

            object selectedValue = null;
            if (rowIndex != TableModel.Count)
            {
                selectedValue = acolumndef.GetValueAt(rowIndex);
            }
            comboControl.InitializeSelectedValue(selectedValue);
        }

        private void HandleGrid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            SetPushedCellValue(e.RowIndex, e.ColumnIndex, e.Value);
        }

        /// <summary>
        /// Writes a value entered in the grid back into the table model
        /// </summary>
        private void SetPushedCellValue(int rowIndex, int colIndex, object value)
        {
            // Single path for grid edits into the model: CellValuePushed, combo commits and colour
            // text all arrive here with a grid row and column. Writing to row Count, the new-row
            // line, first adds an item when the model allows it; without AllowNew the value is
            // dropped.
            if (TableModel.ColumnDefinitions.Count == 0)
            {
                return;
            }

            try
            {
                if (rowIndex == TableModel.Count)
                {
                    if (!TableModel.AllowNew)
                    {
                        return;
                    }

                    // Position is set to Count as read after AddNew, and only when the grid allows
                    // dimension changes.
                    TableModel.AddNew();
                    if (Grid.IsDimensionChangeAllowed)
                    {
                        TableModel.Position = TableModel.Count;
                    }
                }

                if (colIndex >= 0 && rowIndex >= 0)
                {
                    // Makes rowIndex the model's Position before writing, through the guarded path
                    // so HandleTableModel_PositionChanged does not move the grid back.
                    UpdatePositionForRowIndex(rowIndex, false);

                    if (colIndex >= TableModel.ColumnDefinitions.Count)
                    {
                        return;
                    }

                    ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[colIndex];
                    // Collection columns and read-only columns are never written from the grid.
                    if (acolumndef.FieldDefinition is ICollectionFieldDefinition)
                    {
                        return;
                    }

                    if (acolumndef.ColumnReadOnly)
                    {
                        return;
                    }

                    // Choice values are written as given, null included; colour fields are not
                    // written here at all; every other field turns null into empty text before
                    // SetValueAt.
                    if (acolumndef.FieldDefinition is IChoiceFieldDefinition)
                    {
                        acolumndef.SetValueAt(rowIndex, value);
                    }
                    else if (!(acolumndef.FieldDefinition is IColorFieldDefinition))
                    {
                        object newValue = value;
                        if (value == null)
                        {
                            newValue = "";
                        }
                        acolumndef.SetValueAt(rowIndex, newValue);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the model are written to the trace and not rethrown, so a
                // rejected value produces no error dialog in the grid.
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "HandleSaveCellInfo", ex.ToString());
            }
        }

        /// <summary>
        /// Sets the model's Position from a grid row under m_isUpdatingPosition, so
        /// HandleTableModel_PositionChanged ignores the echo. A row at or past Count, such as the
        /// new-row line, sets -1: with 10 items, row 10 gives Position -1.
        /// </summary>
        protected virtual void UpdatePositionForRowIndex(int arowindex, bool ensureFocused)
        {
            // Nothing happens without a model or when the position already matches, so moving
            // within one row costs no PositionChanged round trip.
            if (TableModel == null || TableModel.Position == arowindex)
            {
                return;
            }

            lock (this)
            {
                m_isUpdatingPosition = true;
                try
                {
                    if (arowindex < TableModel.Count)
                    {
                        TableModel.Position = arowindex;
                    }
                    else
                    {
                        TableModel.Position = -1;
                    }
                }
                finally
                {
                    m_isUpdatingPosition = false;
                }
            }
        }

        /// <summary>
        /// A toggled check box repaints its whole row, not only its own cell, before subscribers
        /// hear of the change.
        /// </summary>
        private void HandleGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex >= 0)
            {
                ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];
                FieldDataType dataType = acolumndef.FieldDefinition.FieldDataType;
                if (dataType == FieldDataType.Boolean && e.RowIndex >= 0)
                {
                    Grid.InvalidateRow(e.RowIndex);
                }
            }

            OnGridCellValueChanged(this, e);
        }

        private void HandleGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            OnGridCellEndEdit(this, e);
        }

        /// <summary>
        /// Paints the current cell border, the selection, the row header labels and the sort arrows of the column headers
        /// </summary>
        private void HandleGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Custom drawing in four parts, each able to mark the cell handled: the current cell
            // frame, selection colours, row header labels, and column headers with sort arrows.
            // The top-left corner is left to the grid.
            if (TableModel == null)
            {
                return;
            }

            if (e.RowIndex == -1 && e.ColumnIndex == -1)
            {
                return;
            }

            // The current cell is painted in full and then given a 1-pixel frame, solid in the
            // menu text colour when the grid has focus and dashed grey otherwise.
            if (e.RowIndex == Grid.CurrentCellAddress.Y && e.ColumnIndex == Grid.CurrentCellAddress.X && Grid.Enabled)
            {
                e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                Rectangle cellRect = Grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                // DrawRectangle covers one pixel past its width and height, so shrinking by 2
                // keeps the frame inside the cell.
                cellRect.Width -= 2;
                cellRect.Height -= 2;

                Pen pen;
                if (Grid.Focused)
                {
                    pen = new Pen(SystemBrushes.MenuText, 1f);
                }
                else
                {
                    pen = new Pen(SystemBrushes.GrayText, 1f);
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                }
                e.Graphics.DrawRectangle(pen, cellRect);
                e.Handled = true;
            }

            // Selected cells swap in the selection colours for the grid's own painting; in cell
            // mode the row headers of selected rows keep their normal colours.
            if (IsSelected(e.RowIndex, e.ColumnIndex) && Grid.Enabled)
            {
                if (e.ColumnIndex != -1 || m_selectionMode != SelectionMode.Cell)
                {
                    e.CellStyle.BackColor = e.CellStyle.SelectionBackColor;
                    e.CellStyle.ForeColor = e.CellStyle.SelectionForeColor;
                }
            }

            // Row headers draw their own label: "*" on the new-row line, otherwise the model's row
            // label, left aligned, vertically centred and unwrapped. The selected look is used
            // only in row and list-view modes.
            if (e.ColumnIndex == -1 && e.RowIndex >= 0)
            {
                bool rowSelected = false;
                SelectionManager sm = GetSelectionManager();
                if (sm is RowSelectionManager || sm is ListViewSelectionManager)
                {
                    if (GetSelectionManager().InRange(e.RowIndex, -1))
                    {
                        rowSelected = true;
                    }
                }

                e.PaintBackground(e.ClipBounds, rowSelected);

                string rowLabel = e.RowIndex == TableModel.Count ? "*" : TableModel.GetRowLabelAt(e.RowIndex);
                Color labelColor;
                if (rowSelected)
                {
                    labelColor = e.CellStyle.SelectionForeColor;
                }
                else
                {
                    labelColor = e.CellStyle.ForeColor;
                }

                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Near;
                format.FormatFlags = StringFormatFlags.NoWrap;

                Rectangle rowHeaderRect = Grid.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
                // GetCellDisplayRectangle returns an empty rectangle for a header not shown on
                // screen; the label is then skipped and the cell is not marked handled.
                if (rowHeaderRect.X == 0 && rowHeaderRect.Y == 0)
                {
                    System.Console.WriteLine("Row header " + rowLabel + "at top left of grid");
                    return;
                }

                // Filtered tables show their row labels in blue
                labelColor = IsFiltered() ? Color.Blue : labelColor;
                // A disabled grid draws the label in grey instead of the blue or selection colour.
                e.Graphics.DrawString(rowLabel, e.CellStyle.Font, Grid.Enabled ? new SolidBrush(labelColor) : new SolidBrush(SystemColors.GrayText), rowHeaderRect, format);
                e.Handled = true;
            }

            // Column headers always paint their background in the selected state before the
            // content.
            if (e.RowIndex == -1 && e.ColumnIndex >= 0)
            {
                e.PaintBackground(e.ClipBounds, true);
                e.PaintContent(e.ClipBounds);
                if (!Grid.Enabled)
                {
                    e.CellStyle.ForeColor = SystemColors.GrayText;
                }

                if (TableModel.SupportsSorting)
                {
                    ISelectableTableEditorModel selectableModel = TableModel as ISelectableTableEditorModel;
                    if (selectableModel != null && selectableModel.SortContext != null)
                    {
                        SolidBrush arrowBrush = new SolidBrush(SystemColors.ButtonShadow);
                        SolidBrush backgroundBrush = new SolidBrush(SystemColors.Control);
                        // Arrows are drawn for every sorted column in the coordinate table, not
                        // only the one being painted; each arrow's background is cleared first and
                        // the triangle then filled.
                        Hashtable coordinates = FindSortArrowCoordinates(selectableModel);
                        if (coordinates.Count > 0)
                        {
                            foreach (int sortColumnIndex in coordinates.Keys)
                            {
                                Rectangle headerRect = Grid.GetCellDisplayRectangle(sortColumnIndex, -1, false);
                                Point[] arrow = (Point[])coordinates[sortColumnIndex];
                                if (arrow.Length == 3)
                                {
                                    Point corner1 = arrow[0];
                                    Point corner2 = arrow[1];
                                    Point corner3 = arrow[2];
                                    // arrow holds base-left, tip, base-right, so the local names
                                    // corner2 and corner3 here are the tip and base-right; a base
                                    // lower than the tip means the arrow points up.
                                    bool pointsUp = corner1.Y > corner2.Y;
                                    if (pointsUp)
                                    {
                                        // For the ascending example, base (187,13) to (197,13)
                                        // with tip (192,7): the cleared rectangle starts at
                                        // (186,6) and is 13 wide and 9 high, its width capped at
                                        // the header width less 1.
                                        e.Graphics.FillRectangle(backgroundBrush, new Rectangle(Math.Max(corner1.X - 1, headerRect.Left), corner2.Y - 1, Math.Min(corner3.X - corner1.X + 3, headerRect.Right - headerRect.Left - 1), corner3.Y - corner2.Y + 3));
                                    }
                                    else
                                    {
                                        // For the descending example, top (188,8) to (197,8) with
                                        // tip (192,13): the cleared rectangle starts at (186,6)
                                        // and is 13 wide and 9 high.
                                        e.Graphics.FillRectangle(backgroundBrush, new Rectangle(Math.Max(corner1.X - 2, headerRect.Left), corner1.Y - 2, Math.Min(corner3.X - corner1.X + 4, headerRect.Right - headerRect.Left - 1), corner2.Y - corner3.Y + 4));
                                    }
                                    e.Graphics.FillPolygon(arrowBrush, arrow);
                                }
                            }
                        }
                    }
                }
                e.Handled = true;
            }
            else if (!Grid.Enabled)
            {
                e.CellStyle.ForeColor = SystemColors.GrayText;
            }

            OnGridCellPainting(this, e);
        }

        /// <summary>
        /// Sets the display value and the read only colors of a cell
        /// </summary>
        private void HandleGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Fills in display text for choice cells and read-only colours for the rest. Row
            // Count, the new-row line, is formatted; rows past it and columns beyond the model are
            // left alone.
            if (TableModel == null)
            {
                return;
            }

            if (TableModel.ColumnDefinitions.Count == 0)
            {
                return;
            }

            if (e.RowIndex > TableModel.Count)
            {
                return;
            }

            if (e.ColumnIndex >= TableModel.ColumnDefinitions.Count)
            {
                return;
            }

            ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];

            // Colour-picker columns show the colour itself as the cell background and stop here,
            // skipping read-only colours and PostCellFormatting; the new-row line keeps the
            // default background.
            if (Grid.Columns[e.ColumnIndex] is DataGridViewColorPickerColumn)
            {
                if (e.RowIndex == TableModel.Count)
                {
                    return;
                }

                if (acolumndef.FieldDefinition is IColorFieldDefinition)
                {
                    DrawingColor drawingColor = (DrawingColor)acolumndef.GetValueAt(e.RowIndex);
                    e.CellStyle.BackColor = ColorLibrary.ToColor(drawingColor);
                    return;
                }

                // Picker columns without a colour field hold colour text, which is parsed here.
                Color color = ColorLibrary.ParseColor((string)acolumndef.GetValueAt(e.RowIndex));
                e.CellStyle.BackColor = color;
                return;
            }

            // Looks up the display text of the stored value in the row's choice list. Editable
            // combos fall back to the raw value's text; pick-only combos show nothing for a value
            // not in the list. The new-row line and an empty model use DefaultChoices and show
            // empty text.
            if (acolumndef.FieldDefinition is IChoiceFieldDefinition)
            {
                IChoiceFieldDefinition choiceField = (IChoiceFieldDefinition)acolumndef.FieldDefinition;
                object value = null;
                object choices;
                object displayValue = null;
                if (e.RowIndex == TableModel.Count || TableModel.Count == 0)
                {
                    choices = acolumndef.DefaultChoices;
                }
                else
                {
                    choices = choiceField.GetChoicesAt(e.RowIndex);
                    value = acolumndef.GetValueAt(e.RowIndex);
                    displayValue = Syrofen.Framework.Windows.Forms.Library.TableModelLibrary.GetChoiceListDisplayValue(choices as IList, value, choiceField.ChoiceDisplayMember, choiceField.ChoiceValueMember);
                    if (!choiceField.PickOnly && displayValue == null && value != null)
                    {
                        displayValue = value.ToString();
                    }
                }
                e.Value = displayValue == null ? string.Empty : displayValue;
            }

            // Collections are always shown read-only; the new-row line follows the column's
            // default, and item rows also honour per-row read-only state. Read-only cells get
            // ColorLibrary's read-only colours, editable ones the window background with the
            // existing foreground.
            bool readOnly = false;
            if (acolumndef.FieldDataType == FieldDataType.Collection)
            {
                readOnly = true;
            }
            else if (e.RowIndex == TableModel.Count)
            {
                readOnly = !TableModel.AllowEdit || acolumndef.DefaultReadOnly;
            }
            else
            {
                readOnly = !TableModel.AllowEdit || acolumndef.ColumnReadOnly || acolumndef.GetReadOnlyAt(e.RowIndex);
            }

            if (readOnly)
            {
                e.CellStyle.BackColor = ColorLibrary.HighReadOnlyBackColor;
                e.CellStyle.ForeColor = ColorLibrary.HighReadOnlyForeColor;
            }
            else
            {
                e.CellStyle.BackColor = SystemColors.Window;
            }

            if (PostCellFormatting != null)
            {
                PostCellFormatting(this, e);
            }
        }

        /// <summary>
        /// False in selection mode None, which has no manager.
        /// </summary>
        private bool IsSelected(int rowIndex, int colIndex)
        {
            SelectionManager sm = GetSelectionManager();
            return sm != null && sm.InRange(rowIndex, colIndex);
        }

        /// <summary>
        /// Returns the selection manager for the current selection mode
        /// </summary>
        protected virtual SelectionManager GetSelectionManager()
        {
            // None, and any other value, has no manager; callers must handle null.
            switch (m_selectionMode)
            {
                case SelectionMode.Cell:
                    return Grid.CellSelectionManager;
                case SelectionMode.Row:
                    return Grid.RowSelectionManager;
                case SelectionMode.ListView:
                    return Grid.ListViewSelectionManager;
                case SelectionMode.None:
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Row selections repaint the whole grid, since row header labels and every cell of a row
        /// change colour.
        /// </summary>
        private void RowSelectionManager_RangeChanged(object sender, RangeChangedEventArgs e)
        {
            Grid.Invalidate();
            OnGridSelectionChanged(sender, e);
        }

        /// <summary>
        /// Cell selection changes repaint the whole grid only when a multi-cell range is or was
        /// selected; moving a single-cell selection to another single cell skips it, as does a
        /// change with no previous range. In any mode other than cell the grid is repainted.
        /// </summary>
        private void CellSelectionRange_RangeChanged(object sender, RangeChangedEventArgs e)
        {
            SelectionRangeList previousRanges = e.PreviousRangeList;
            SelectionRange previousRange = previousRanges != null && previousRanges.Count > 0 ? previousRanges[0] : null;
            SelectionManager sm = GetSelectionManager() as CellSelectionManager;
            SelectionRange currentRange = null;

            if (sm != null)
            {
                // Requires the cell manager to hold at least one range after a change.
                currentRange = sm.GetSelectedRanges()[0];
                // Only repaint when more than a single cell is or was selected
                if (previousRange != null && (previousRange.CellCount != 1 || currentRange.CellCount != 1))
                {
                    Grid.Invalidate();
                }
            }
            else
            {
                Grid.Invalidate();
            }

            OnGridSelectionChanged(sender, e);
        }

        /// <summary>
        /// Ignored while the cursor shows a resize arrow, so dragging a divider keeps the current
        /// mode. Otherwise the cell and row managers are emptied, unless SelectGridCell has
        /// suspended registration, and the new mode is set; the list-view manager is not emptied
        /// here.
        /// </summary>
        protected virtual void ChangeSelectionMode(SelectionMode selectionMode)
        {
            if (Grid.Cursor == Cursors.SizeWE || Grid.Cursor == Cursors.SizeNS)
            {
                return;
            }

            if (m_gridRegisterSelectionOnCellChange)
            {
                Grid.CellSelectionManager.Clear();
                Grid.RowSelectionManager.Clear();
            }

            m_selectionMode = selectionMode;
        }

        /// <summary>
        /// Afterwards GetSelectionManager returns null until a handler picks a mode again.
        /// </summary>
        protected virtual void ClearSelection()
        {
            Grid.RowSelectionManager.Clear();
            Grid.CellSelectionManager.Clear();
            m_selectionMode = SelectionMode.None;
            Grid.Invalidate();
        }

        /// <summary>
        /// Turns keyboard and code-driven moves into selection: a current cell outside column 0
        /// forces cell mode, while column 0 keeps whatever mode is set, so row header clicks that
        /// move to column 0 stay in row mode. The new cell is registered with the live Control and
        /// Shift state and the mouse-down flag.
        /// </summary>
        protected virtual void HandleGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            if (!m_gridRegisterSelectionOnCellChange)
            {
                return;
            }

            if (Grid.CurrentCellAddress.X != 0 && m_selectionMode != SelectionMode.Cell)
            {
                ChangeSelectionMode(SelectionMode.Cell);
            }

            SelectionManager sm = GetSelectionManager();
            if (sm != null)
            {
                sm.RegisterItem(new SelectionProcessInfo(Grid.CurrentCellAddress.Y, Grid.CurrentCellAddress.X, (Control.ModifierKeys & Keys.Control) != 0, (Control.ModifierKeys & Keys.Shift) != 0, m_mouseIsDown));
            }
        }

        /// <summary>
        /// Chooses the selection mode from where the left button went down: a column header ends
        /// editing and sets mode None, a row header sets row mode, any cell sets cell mode. The
        /// top-left corner is ignored.
        /// </summary>
        protected virtual void HandleGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                return;
            }

            // Recorded as (row, column) for left and right presses alike; HandleGrid_CellMouseUp
            // begins editing only if the release is on this same cell.
            QueuedEditCell = new Pair(e.RowIndex, e.ColumnIndex);

            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            bool rowModeEntered = false;

            if (e.ColumnIndex == -1 && e.RowIndex == -1)
            {
                return;
            }

            if (e.RowIndex == -1)
            {
                if (Grid.IsCurrentCellInEditMode)
                {
                    EndEditingInCurrentCell();
                }

                if (m_selectionMode != SelectionMode.None)
                {
                    ChangeSelectionMode(SelectionMode.None);
                }
                return;
            }

            // Set for presses on a row, header included, and passed as the last RegisterItem
            // argument while the button is held; HandleGrid_MouseUp clears it.
            m_mouseIsDown = true;

            if (e.ColumnIndex == -1)
            {
                if (Grid.IsCurrentCellInEditMode)
                {
                    EndEditingInCurrentCell();
                }

                if (m_selectionMode != SelectionMode.Row)
                {
                    ChangeSelectionMode(SelectionMode.Row);
                    rowModeEntered = true;
                }
            }
            else if (m_selectionMode != SelectionMode.Cell)
            {
                ChangeSelectionMode(SelectionMode.Cell);
            }

            // The press is registered only in cell mode or when row mode was just entered, and not
            // while a resize cursor shows; a further press while already in row mode registers
            // nothing here.
            if ((m_selectionMode == SelectionMode.Cell || rowModeEntered) && Cursor.Current != Cursors.SizeNS && Cursor.Current != Cursors.SizeWE)
            {
                GetSelectionManager().RegisterItem(new SelectionProcessInfo(e.RowIndex, e.ColumnIndex, (Control.ModifierKeys & Keys.Control) != 0, (Control.ModifierKeys & Keys.Shift) != 0, false));
            }
        }

        private void HandleGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            OnGridCellClick(this, e);
        }

        /// <summary>
        /// Colour cells get no tooltip. Choice, string-colour and single-command non-boolean cells
        /// get their full display text from the model; other cells keep the grid's default tooltip.
        /// </summary>
        private void HandleGrid_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (TableModel == null)
            {
                return;
            }

            if (e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];
                if (acolumndef.FieldDefinition is IColorFieldDefinition)
                {
                    e.ToolTipText = string.Empty;
                }
                else if (acolumndef.FieldDefinition is IChoiceFieldDefinition
                    || acolumndef.FieldDefinition is IStringColorFieldDefinition
                    || (acolumndef.FieldDataType != FieldDataType.Boolean && acolumndef.ExtraEditCommands.Count == 1))
                {
                    e.ToolTipText = Syrofen.Framework.Windows.Forms.Library.TableModelLibrary.GetCellDisplayValue(TableModel, acolumndef, e.RowIndex);
                }
            }

            OnGridCellToolTipTextNeeded(this, e);

            // Text over 288 characters is cut to its first 256 plus "...": a 300-character tip
            // becomes 259, while one of exactly 288 is kept whole.
            if (e.ToolTipText != null && e.ToolTipText.Length > 288)
            {
                StringBuilder toolTip = new StringBuilder(e.ToolTipText.Substring(0, 256), 259);
                toolTip.Append("...");
                e.ToolTipText = toolTip.ToString();
            }
        }

        /// <summary>
        /// A pick-only combo with nothing picked, or a free-text combo left empty, cancels the edit
        /// so the stored value returns; validation itself is not failed, so focus may still move.
        /// </summary>
        private void HandleGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (Grid.EditingControl != null && Grid.EditingControl is IDataGridViewComboBoxEditingControl)
            {
                IDataGridViewComboBoxEditingControl comboControl = (IDataGridViewComboBoxEditingControl)Grid.EditingControl;
                if (comboControl.PickOnly)
                {
                    if (comboControl.SelectedIndex == -1)
                    {
                        Grid.CancelEdit();
                    }
                }
                else if (comboControl.Text == "")
                {
                    Grid.CancelEdit();
                }
            }

            OnGridCellValidating(this, e);
        }

        /// <summary>
        /// Having any handler stops the DataGridView from showing its default data-error dialog;
        /// the error is only written to the console.
        /// </summary>
        private void HandleGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            System.Console.WriteLine("dataError");
        }

        /// <summary>
        /// Skipped while a combo editor is reloading its data source, which can toggle the dirty
        /// state.
        /// </summary>
        private void HandleGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (Grid.EditingControl is IDataGridViewComboBoxEditingControl)
            {
                IDataGridViewComboBoxEditingControl comboControl = (IDataGridViewComboBoxEditingControl)Grid.EditingControl;
                if (comboControl.IsUpdatingDataSource)
                {
                    return;
                }
            }

            Point address = Grid.CurrentCellAddress;
            if (Grid.IsCurrentCellDirty)
            {
                OnGridCurrentCellBecameDirty(this, new DataGridViewCellEventArgs(address.X, address.Y));
            }

            // Check boxes are committed immediately
            if (Grid.Columns[address.X] is DataGridViewCheckBoxColumn)
            {
                // Check-box clicks are committed at once, so CellValuePushed writes the new value
                // without leaving the cell.
                Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }

            // Marks the new-row line dirty; HandleGrid_CellLeave commits it when that cell is
            // left.
            if (address.Y == TableModel.Count)
            {
                m_newRowDirty = true;
            }
        }

        /// <summary>
        /// Committing on leave pushes the new row's value, which adds an item when the model allows
        /// new items; the flag is cleared first so the commit happens once.
        /// </summary>
        private void HandleGrid_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (TableModel == null)
            {
                return;
            }

            if (e.RowIndex == TableModel.Count && m_newRowDirty)
            {
                m_newRowDirty = false;
                Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Any double click with no column under it raises FlexGridRowHeaderDoubleClick unless a
        /// resize cursor shows; HitTest reports row -1 for the top-left corner and for empty space,
        /// so subscribers can receive -1.
        /// </summary>
        private void HandleGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hitTest = Grid.HitTest(e.X, e.Y);
            if (hitTest.ColumnIndex == -1 && Grid.Cursor != Cursors.SizeNS && Grid.Cursor != Cursors.SizeWE && FlexGridRowHeaderDoubleClick != null)
            {
                FlexGridRowHeaderDoubleClick(sender, new FlexGridRowEventArgs(hitTest.RowIndex));
            }
        }

        /// <summary>
        /// Keeps definitions in grid order after a drag: the definition is moved from the column's
        /// Index to its new DisplayIndex and the model committed, so dragging column 1 to display
        /// position 3 removes definition 1 and inserts it at 3. m_ignoreReorder then drops any
        /// further DisplayIndexChanged events until the next mouse press or header release.
        /// </summary>
        private void HandleGrid_ColumnReorder(object sender, DataGridViewColumnEventArgs e)
        {
            if (!m_ignoreReorder)
            {
                DataGridViewColumn column = e.Column;
                ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[column.Index];
                TableModel.ColumnDefinitions.RemoveAt(column.Index);
                TableModel.ColumnDefinitions.Insert(column.DisplayIndex, acolumndef);
                TableModel.Commit();
                m_ignoreReorder = true;
            }
        }

        /// <summary>
        /// Stores the new row header width, in pixels and in characters, on the model's row header
        /// column when the model provides one.
        /// </summary>
        private void HandleGrid_RowHeadersWidthChanged(object sender, EventArgs e)
        {
            if (TableModel is IFlexGridTableEditorModelEx)
            {
                ColumnDefinition rowHeaderColumn = ((IFlexGridTableEditorModelEx)TableModel).RowHeaderColumnDefinition;
                if (rowHeaderColumn != null)
                {
                    rowHeaderColumn.Width = Grid.RowHeadersWidth;
                    rowHeaderColumn.WidthInCharacters = GetCharacterWidthFromPixelWidth(rowHeaderColumn);
                }
            }
        }

        /// <summary>
        /// Selects a whole column as a cell range when the grid has rows. The mode is set directly,
        /// without ChangeSelectionMode's clearing, and the current cell moves to row 0 of the
        /// column.
        /// </summary>
        protected virtual void HandleGrid_RightClickColumnSelect(object sender, EventArgs e, int colIndex)
        {
            if (RowCount == 0)
            {
                return;
            }

            m_selectionMode = SelectionMode.Cell;
            SelectionManager sm = GetSelectionManager();
            Grid.SetCurrentCell(colIndex, 0);

            SelectionProcessInfo first = new SelectionProcessInfo(0, colIndex, false, false, false);
            // Registering row 0 and then the last row with Shift spans the column; with 10 items
            // plus the new-row line the range covers rows 0 to 10.
            sm.RegisterItem(first);

            SelectionProcessInfo last = new SelectionProcessInfo(Grid.RowCount - 1, colIndex, false, true, false);
            sm.RegisterItem(last);
        }

        /// <summary>
        /// Click-to-edit for non-text columns: releasing the left button, without Shift, on the
        /// same cell that was pressed and is now current opens the editor. Text box columns start
        /// editing on a keystroke or F2 instead.
        /// </summary>
        private void HandleGrid_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            if (e.ColumnIndex == -1)
            {
                return;
            }

            if (Grid.Columns[e.ColumnIndex] is DataGridViewTextBoxColumn)
            {
                return;
            }

            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                return;
            }

            // Starts editing when the mouse is released on the cell it was pressed on
            if (e.ColumnIndex == Grid.CurrentCellAddress.X && e.RowIndex == Grid.CurrentCellAddress.Y
                && QueuedEditCell != null && (int)QueuedEditCell.First == e.RowIndex && (int)QueuedEditCell.Second == e.ColumnIndex)
            {
                Grid.BeginEdit(true);
            }

            // Cleared only when the release reaches this line; the early returns keep the last
            // press until the next one replaces it.
            QueuedEditCell = null;
        }

        private void HandleGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            OnGridCellMouseClick(this, e);
        }

        /// <summary>
        /// Double-clicking a divider fits the width to the rows now on screen; Handled stops the
        /// grid's own auto-size.
        /// </summary>
        private void HandleGrid_ColumnDividerDoubleClick(object sender, DataGridViewColumnDividerDoubleClickEventArgs e)
        {
            if (e.ColumnIndex == -1)
            {
                SetRowHeaderColumnWidthToFitVisibleHeaders();
                e.Handled = true;
            }
            else
            {
                SetColumnWidthToFitVisible(e.ColumnIndex);
                e.Handled = true;
            }

            Grid.Invalidate();
        }

        /// <summary>
        /// Finishes a mouse gesture for any button but the right: the selection manager commits its
        /// pending transaction, a left click in a check-box cell ends the edit so the value is
        /// stored, and a press that began on a column header is completed.
        /// </summary>
        private void HandleGrid_MouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                return;
            }

            m_mouseIsDown = false;

            SelectionManager sm = GetSelectionManager();
            if (sm != null)
            {
                sm.CommitTransaction();
            }

            if (e.Button == MouseButtons.Left && e.ColumnIndex > -1 && e.RowIndex > -1 && Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                Grid.EndEdit();
            }

            if (m_clickHoldInColumn)
            {
                m_clickHoldInColumn = false;
                HandleGrid_PostColumnHeaderClick(this, e);
            }
        }

        /// <summary>
        /// A release over a different column than the one pressed, as after a drag reorder,
        /// rebuilds the grid from the model's new column order and turns double buffering back on.
        /// The reorder flag and the pressed column are reset whatever happens.
        /// </summary>
        private void HandleGrid_PostColumnHeaderClick(object sender, MouseEventArgs e)
        {
            try
            {
                DataGridView.HitTestInfo hitTest = Grid.HitTest(e.X, e.Y);
                if (hitTest.ColumnIndex != m_currentColumnClicked)
                {
                    PostColumnHeaderClickGridReset();
                    Grid.SetDoubleBuffering(true);
                }
            }
            finally
            {
                m_ignoreReorder = false;
                m_currentColumnClicked = -1;
            }
        }

        /// <summary>
        /// Rebuilds the columns and rows of the grid while keeping the current cell, frozen columns and scroll position
        /// </summary>
        protected virtual void PostColumnHeaderClickGridReset()
        {
            // Same rebuild as the ItemsReset branch of HandleTableModel_ItemsChanged, except that
            // the saved address is restored as is, so a saved (-1,-1) leaves no current cell
            // instead of selecting (0,0).
            if (!Grid.IsDimensionChangeAllowed)
            {
                return;
            }

            ((System.ComponentModel.ISupportInitialize)m_gridControl).BeginInit();
            try
            {
                Grid.SuspendLayout();
                int scrollOffset = Grid.HorizontalScrollingOffset;
                if (m_frozenColumnIndex != -1)
                {
                    SetColumnFreeze(0, false, false);
                }

                Point currentAddress = new Point(Grid.CurrentCellAddress.X, Grid.CurrentCellAddress.Y);
                ClearSelection();
                Grid.NotifyCurrentCellDirty(false);

                bool currentCellReset = false;
                try
                {
                    Grid.SetCurrentCell(-1, -1);
                    currentCellReset = true;
                }
                catch
                {
                }

                Grid.RowCount = 0;
                int rowHeadersWidth = Grid.RowHeadersWidth;
                InitializeGridColumns();
                Grid.RowHeadersWidth = rowHeadersWidth;
                InitializeGridRows();

                if (currentCellReset)
                {
                    try
                    {
                        InitializeGridCurrentCell(currentAddress);
                    }
                    catch
                    {
                    }
                }

                if (m_frozenColumnIndex != -1)
                {
                    SetColumnFreeze(m_frozenColumnIndex, true, false);
                }
                Grid.HorizontalScrollingOffset = scrollOffset;
            }
            finally
            {
                ((System.ComponentModel.ISupportInitialize)m_gridControl).EndInit();
                Grid.ReadOnly = !TableModel.AllowEdit;
                Grid.Refresh();
                Grid.Invalidate();
                Grid.ResumeLayout();
            }
        }

        /// <summary>
        /// Shows the context menus on right click and handles the selection on left click
        /// </summary>
        protected virtual void HandleGrid_MouseDown(object sender, MouseEventArgs e)
        {
            // Right clicks build and show context menus; left clicks prepare row, column-header
            // and select-all actions; middle clicks are ignored, and nothing happens without a
            // model.
            if (TableModel == null)
            {
                return;
            }

            if (e.Button == MouseButtons.Middle)
            {
                return;
            }

            // A new press ends any reorder suppression left over from a column drag.
            if (m_ignoreReorder)
            {
                m_ignoreReorder = false;
            }

            DataGridView.HitTestInfo hitTest = Grid.HitTest(e.X, e.Y);

            if (e.Button == MouseButtons.Right && Grid.Cursor != Cursors.SizeNS && Grid.Cursor != Cursors.SizeWE)
            {
                // Both menu properties are cleared first so no menu from an earlier click is
                // shown.
                Grid.ContextMenu = null;
                Grid.ContextMenuStrip = null;

                if (hitTest.Type == DataGridViewHitTestType.None)
                {
                    if (GridEmptySpaceClick != null)
                    {
                        ContextMenu emptySpaceMenu = new ContextMenu();
                        FlexGridMenuEventArgs emptySpaceArgs = new FlexGridMenuEventArgs(emptySpaceMenu, hitTest.RowIndex, hitTest.ColumnIndex);
                        GridEmptySpaceClick(this, emptySpaceArgs);
                        Grid.ContextMenu = emptySpaceMenu;
                        emptySpaceMenu.Show(Grid, new Point(e.X, e.Y));
                    }
                    return;
                }

                if (hitTest.RowIndex == -1 && hitTest.ColumnIndex == -1)
                {
                    return;
                }

                // Column header menu
                if (hitTest.RowIndex == -1)
                {
                    // Column header: the menu is built, the current cell moves to that column on
                    // its current row (row 0 when there is none) unless already there, and
                    // subscribers may change the menu before it is shown.
                    ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[hitTest.ColumnIndex];
                    ContextMenuStrip columnMenu = BuildRightClickMenu(acolumndef, hitTest.ColumnIndex);
                    FlexGridColumnMenuEventArgs columnMenuArgs = new FlexGridColumnMenuEventArgs(columnMenu, hitTest.RowIndex, hitTest.ColumnIndex);

                    if (RowCount > 0 && Grid.CurrentCellAddress.X != hitTest.ColumnIndex)
                    {
                        Grid.SetCurrentCell(hitTest.ColumnIndex, Math.Max(0, Grid.CurrentCellAddress.Y));
                    }

                    OnFlexGridColumnMenuRequested(this, columnMenuArgs);
                    Grid.ContextMenuStrip = columnMenu;
                    columnMenu.Show(Grid, new Point(e.X, e.Y));
                    return;
                }

                // Row header menu
                if (hitTest.ColumnIndex == -1)
                {
                    // Row header: selection switches to row mode. A right click inside an existing
                    // row selection keeps it, so the menu applies to every selected row; a click
                    // outside it, or coming from cell mode, moves the current cell to column 0 of
                    // that row and registers it.
                    ContextMenu rowMenu = new ContextMenu();
                    FlexGridMenuEventArgs rowMenuArgs = new FlexGridMenuEventArgs(rowMenu, hitTest.RowIndex, hitTest.ColumnIndex);
                    SelectionManager previousManager = GetSelectionManager();

                    if (m_selectionMode != SelectionMode.Row)
                    {
                        ChangeSelectionMode(SelectionMode.Row);
                    }

                    if (previousManager != null)
                    {
                        // A row manager with no ranges, or a list-view manager, falls through both
                        // branches and registers nothing.
                        if (previousManager is RowSelectionManager && previousManager.GetSelectedRanges().Count > 0)
                        {
                            if (!previousManager.InRange(hitTest.RowIndex, hitTest.ColumnIndex))
                            {
                                Grid.SetCurrentCell(0, hitTest.RowIndex);
                            }
                        }
                        else if (previousManager is CellSelectionManager)
                        {
                            // If the current cell already sits at column 0 of the clicked row it
                            // is not moved and the click is registered on the earlier cell
                            // manager; otherwise it moves there. Either way the row manager then
                            // registers the current cell.
                            if (Grid.CurrentCellAddress.X == 0 && Grid.CurrentCellAddress.Y == hitTest.RowIndex)
                            {
                                previousManager.RegisterItem(new SelectionProcessInfo(hitTest.RowIndex, hitTest.ColumnIndex, (Control.ModifierKeys & Keys.Control) != 0, (Control.ModifierKeys & Keys.Shift) != 0, m_mouseIsDown));
                            }
                            else
                            {
                                Grid.SetCurrentCell(0, hitTest.RowIndex);
                            }

                            SelectionManager rowManager = GetSelectionManager();
                            if (rowManager != null)
                            {
                                rowManager.RegisterItem(new SelectionProcessInfo(Grid.CurrentCellAddress.Y, Grid.CurrentCellAddress.X, (Control.ModifierKeys & Keys.Control) != 0, (Control.ModifierKeys & Keys.Shift) != 0, m_mouseIsDown));
                            }
                        }
                    }
                    else
                    {
                        Grid.SetCurrentCell(0, hitTest.RowIndex);
                        SelectionManager rowManager = GetSelectionManager();
                        if (rowManager != null)
                        {
                            rowManager.RegisterItem(new SelectionProcessInfo(Grid.CurrentCellAddress.Y, Grid.CurrentCellAddress.X, (Control.ModifierKeys & Keys.Control) != 0, (Control.ModifierKeys & Keys.Shift) != 0, m_mouseIsDown));
                        }
                    }

                    OnFlexGridRowMenuRequested(this, rowMenuArgs);
                    Grid.ContextMenu = rowMenu;
                    rowMenu.Show(Grid, new Point(e.X, e.Y));
                    return;
                }

                // Cell menu
                SelectionManager cellManager = GetSelectionManager();
                // Cell: a right click outside the current selection switches to cell mode and
                // makes that cell current, while one inside keeps the selection so menu actions
                // cover all of it. In mode None the grid is focused and the clicked cell made
                // current.
                if (cellManager != null)
                {
                    if (!cellManager.InRange(hitTest.RowIndex, hitTest.ColumnIndex))
                    {
                        if (m_selectionMode != SelectionMode.Cell)
                        {
                            ChangeSelectionMode(SelectionMode.Cell);
                        }
                        Grid.SetCurrentCell(hitTest.ColumnIndex, hitTest.RowIndex);
                    }
                }
                else
                {
                    if (!Grid.Focused)
                    {
                        Grid.Focus();
                    }
                    ChangeSelectionMode(SelectionMode.Cell);
                    Grid.SetCurrentCell(hitTest.ColumnIndex, hitTest.RowIndex);
                }

                // No cell menu is shown while a cell editor is open.
                if (Grid.EditingControl == null)
                {
                    ContextMenu cellMenu = new ContextMenu();
                    cellMenu.MenuItems.Add(new MenuItem(TextManager.Current["flexGridCopy"], new EventHandler(ContextMenuCopy)));
                    cellMenu.MenuItems.Add(new MenuItem(TextManager.Current["flexGridCopyWithHeaders"], new EventHandler(ContexMenuCopyWithHeaders)));

                    if (TableModel.AllowEdit)
                    {
                        // Paste and global edit appear only for an editable model; global edit
                        // also needs ColumnDefinitionSupportsGlobalEdit and an
                        // ISelectableDomainTableEditorModel, and acts on the current selection.
                        cellMenu.MenuItems.Add(new MenuItem(TextManager.Current["flexGridPaste"],
                            delegate(object menuSender, EventArgs menuArgs) { ContextMenuPaste(menuSender, menuArgs, hitTest); }));

                        ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[hitTest.ColumnIndex];
                        if (ColumnDefinitionSupportsGlobalEdit(acolumndef) && TableModel is ISelectableDomainTableEditorModel)
                        {
                            cellMenu.MenuItems.Add(new MenuItem("-"));
                            cellMenu.MenuItems.Add(new MenuItem(TextManager.Current["globalEditMenuItemCaption"],
                                delegate(object menuSender, EventArgs menuArgs) { HandleSelectionGlobalEdit(menuSender, menuArgs, hitTest.ColumnIndex); }));
                        }
                    }

                    FlexGridMenuEventArgs cellMenuArgs = new FlexGridMenuEventArgs(cellMenu, hitTest.RowIndex, hitTest.ColumnIndex);
                    OnFlexGridCellMenuRequested(this, cellMenuArgs);
                    Grid.ContextMenu = cellMenuArgs.ContextMenu;
                    cellMenu.Show(Grid, new Point(e.X, e.Y));
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                // A left click on a row header makes column 0 of that row current;
                // HandleGrid_CurrentCellChanged then registers it in the current mode.
                if (hitTest.ColumnIndex == -1 && hitTest.RowIndex >= 0 && Grid.Cursor != Cursors.SizeNS)
                {
                    Grid.SetCurrentCell(0, hitTest.RowIndex);
                }

                // A left press on a column header turns off double buffering and remembers the
                // column, so the release can tell a click from a drag onto another column.
                if (hitTest.RowIndex == -1 && hitTest.ColumnIndex >= 0 && Grid.Cursor != Cursors.SizeWE)
                {
                    Grid.SetDoubleBuffering(false);
                    m_clickHoldInColumn = true;
                    m_currentColumnClicked = hitTest.ColumnIndex;
                }

                if (hitTest.Type == DataGridViewHitTestType.TopLeftHeader && Grid.Cursor != Cursors.SizeWE)
                {
                    HandleGrid_SelectAll();
                }
            }
        }

        /// <summary>
        /// Runs a global edit on the elements of the current selection
        /// </summary>
        private void HandleSelectionGlobalEdit(object sender, EventArgs e, int columnIndex)
        {
            // The model's SelectedIds are replaced with the IDs of the selected rows for the
            // length of the edit, and the old value is put back in finally even if the edit
            // throws. For a model that is not an ISelectableDomainTableEditorModel the edit gets
            // null IDs.
            HmIDCollection previousIds = null;
            try
            {
                ISelectableDomainTableEditorModel domainModel = TableModel as ISelectableDomainTableEditorModel;
                if (domainModel != null)
                {
                    previousIds = domainModel.SelectedIds;
                    domainModel.SelectedIds = GetIDsForSelection(GetActiveSelection());
                }

                HandleGlobalEdit(sender, e, (ColumnDefinition)TableModel.ColumnDefinitions[columnIndex], domainModel == null ? null : domainModel.SelectedIds);
            }
            finally
            {
                if (TableModel is ISelectableDomainTableEditorModel)
                {
                    ((ISelectableDomainTableEditorModel)TableModel).SelectedIds = previousIds;
                }
            }
        }

        private void ContexMenuCopyWithHeaders(object sender, EventArgs e)
        {
            CopyToClipboard(true);
        }

        /// <summary>
        /// Moves the current cell to the right-clicked cell so the paste starts there.
        /// </summary>
        private void ContextMenuPaste(object sender, EventArgs e, DataGridView.HitTestInfo hitTestInfo)
        {
            Grid.SetCurrentCell(hitTestInfo.ColumnIndex, hitTestInfo.RowIndex);
            PasteFromClipboard();
        }

        private void ContextMenuCopy(object sender, EventArgs e)
        {
            CopyToClipboard(false);
        }

        /// <summary>
        /// Moves the table model to the entered row and sets the read only state of the entered column
        /// </summary>
        private void HandleGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Keeps the model in step with the grid: entering a cell makes its row the model's
            // Position, then sets the whole column's ReadOnly from that row's state.
            if (TableModel == null)
            {
                return;
            }

            UpdatePositionForRowIndex(e.RowIndex, true);

            ColumnDefinition acolumndef = null;
            try
            {
                // An out-of-range column shows the exception message in a message box instead of
                // throwing.
                acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[e.ColumnIndex];
            }
            catch (ArgumentOutOfRangeException ex)
            {
                MessageBox.Show(ex.Message);
            }

            // On the new-row line the column follows its default read-only setting, and
            // collections stay read-only.
            if (e.RowIndex == TableModel.Count)
            {
                Grid.Columns[e.ColumnIndex].ReadOnly = !TableModel.AllowEdit || acolumndef.DefaultReadOnly;
                if (acolumndef.FieldDataType == FieldDataType.Collection)
                {
                    Grid.Columns[e.ColumnIndex].ReadOnly = true;
                }
            }
            else if (e.RowIndex < TableModel.Count && acolumndef != null)
            {
                // Item rows: collection columns are left editable here, while other columns
                // combine model, per-row and column read-only state.
                bool readOnly = false;
                if (acolumndef.FieldDataType == FieldDataType.Collection)
                {
                    readOnly = false;
                }
                else
                {
                    readOnly = !TableModel.AllowEdit || acolumndef.GetReadOnlyAt(e.RowIndex) || acolumndef.ColumnReadOnly;
                }

                // During a paste or value reset column ReadOnly is left alone, since the batch
                // passes through many cells.
                if (!m_isBatchEditingRange)
                {
                    Grid.Columns[e.ColumnIndex].ReadOnly = readOnly;
                }
            }
        }

        /// <summary>
        /// Executes the extra edit command of the current column
        /// </summary>
        private void HandleGrid_CellButtonClicked(object sender, EventArgs e)
        {
            // Runs the first extra command of the current column for the current cell; nothing
            // happens when the column has none.
            int colIndex = Grid.CurrentCellAddress.X;
            int rowIndex = Grid.CurrentCellAddress.Y;
            ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[colIndex];

            if (acolumndef.ExtraEditCommands.Count > 0)
            {
                // Ending the edit first sends the editor's text to the model before the command
                // runs; on the new-row line an item is added so the command has one to act on.
                Grid.EndEdit();

                if (TableModel.AllowNew && rowIndex == TableModel.Count)
                {
                    TableModel.AddNew();
                }

                ICommandItem commandItem = acolumndef.ExtraEditCommands[0];
                if (commandItem is IShowFormCommandItem)
                {
                    ((IShowFormCommandItem)commandItem).ParentForm = FindForm();
                }

                commandItem.Execute();
                // RefreshEdit reloads the editor from the model after the command, and editing
                // resumes only if this control's form is still the active form.
                Grid.RefreshEdit();

                if (FindForm() == Form.ActiveForm)
                {
                    Grid.BeginEdit(true);
                }
            }
        }


        /// <summary>
        /// Stops on an empty choice list, raises BeforeGlobalEdit, commits pending model edits,
        /// builds an edit model carrying the active filter's SQL and the selected IDs, and shows
        /// the dialog. On OK the edit is committed inside a feature context; afterward the model
        /// and AfterGlobalEdit subscribers are told, on OK and cancel alike.
        /// </summary>
        private void HandleGlobalEdit(object sender, EventArgs e, ColumnDefinition colDef, HmIDCollection selectedIDs)
        {

            if (colDef.FieldDefinition is IChoiceFieldDefinition && ((IChoiceFieldDefinition)colDef.FieldDefinition).Choices.Count <= 0)
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current["hfwfsc.NoSupportElementsAvailableForGlobalEdit", colDef.Label], TextManager.Current["hfwfsc.GlobalEditTitle"]);
                return;
            }

            GlobalEditEventArgs globalEditEventArgs = new GlobalEditEventArgs(colDef);
            OnBeforeGlobalEdit(globalEditEventArgs);
            if (globalEditEventArgs.Continue)
            {

                // Pending model edits are committed before the dialog opens.
                TableModel.Commit();

                ISelectableTableEditorModel ismodel = (ISelectableTableEditorModel)TableModel;
                TableEditorFilterContext[] ctx = ismodel.FilterContext;
                string whereClause = string.Empty;
                // Only the first filter context's SQL is passed on, empty when no filter is set.
                if (ctx != null && ctx.Length != 0)
                {
                    whereClause = ctx[0].SQLString;
                }

                // The model must be both an ISelectableTableEditorModel and an
                // IGlobalEditTableEditorModel; the casts throw otherwise.
                GlobalEditEditorModel globalEditEditorModel = ((IGlobalEditTableEditorModel)TableModel).NewGlobalEditEditorModel(colDef.FieldDefinition);




                globalEditEditorModel.MessageQuestionHandler = new WinFormMessageHandler(ParentForm);

                globalEditEditorModel.SqlWhereClause = whereClause;
                // Null IDs come from the column header menu and from GlobalEditColumn when nothing
                // is selected.
                globalEditEditorModel.SelectedIDs = selectedIDs;


                GlobalEditEditorForm ef = new GlobalEditEditorForm(globalEditEditorModel);
                DateTime startExec = DateTime.Now;
                object caller = this;
                // For FlexTableEditorModel the dialog is owned by the project's owner window,
                // otherwise by this control.
                if (this.TableModel is FlexTableEditorModel)
                {
                    caller = (((FlexTableEditorModel)TableModel).ContextProject as IProject).ProjectManager.ApplicationModel.UserInterface.OwnerWindow;
                }


                if (FormLibrary.ShowDialog(ef, caller, true) == DialogResult.OK)
                {
                    try
                    {
                        // Same context handling as the paste: switched only from GeneralEditing,
                        // and reset in finally only if it still reads FlexTableGlobalEdit.
                        if ((Guid)ContextManager.Context == FeatureTrackingGUIDs.GeneralEditing)
                        {
                            ContextManager.Context = FeatureTrackingGUIDs.FlexTableGlobalEdit;
                        }
                        startExec = DateTime.Now;
                        Cursor = Cursors.WaitCursor;
                        OnGlobalEditExecuted(globalEditEventArgs);
                        globalEditEditorModel.Commit();
                        Grid.ClearSelection();
                        if (RefreshAfterGlobalEdit)
                        {
                            FullRefresh();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBoxLibrary.ShowWarning(ex.Message, TextManager.Current["hfwfsc.GlobalEditTitle"]);
                    }
                    finally
                    {
                        if ((Guid)ContextManager.Context == FeatureTrackingGUIDs.FlexTableGlobalEdit)
                        {
                            ContextManager.ResetContext();
                        }

                        Cursor = Cursors.Default;
                    }
                }
                // We want to pass the event to call all the subscribers after the global edit takes place.  
                // That way, we can run code that need to be executed after global edit without having to 
                // subscribe to the global edit form
                System.Console.WriteLine("Global edit time: " + DateTime.Now.Subtract(startExec).TotalMilliseconds);

                if (colDef.FieldDefinition is IDomainFieldDefinition)
                {
                    ismodel.OnAfterGlobalEdit((IDomainFieldDefinition)colDef.FieldDefinition);
                }
                OnAfterGlobalEdit(globalEditEventArgs);
            }
        }


        private void HandleSortDescending(object sender, EventArgs e, int colIndex)
        {
            ApplySort(SortOrder.Descending, colIndex);
        }

        private void HandleSortAscending(object sender, EventArgs e, int colIndex)
        {
            ApplySort(SortOrder.Ascending, colIndex);
        }

        /// <summary>
        /// Edits the column label in a dialog limited to 255 characters. An empty answer on a
        /// FlexTableUIColumnDefinition stores null; other definitions store the text, empty
        /// included. FullRefresh runs whether or not the dialog was confirmed.
        /// </summary>
        private void HandleEditColumnLabel(object sender, EventArgs e, ColumnDefinition colDef)
        {
            string msg = TextManager.Current["editColumnLabel", colDef.ShortLabel];
            InputBoxForm ib = new InputBoxForm(msg, TextManager.Current["label"], colDef.Label, 255, null);

            if (ib.ShowDialog(this) == DialogResult.OK)
            {
                if (colDef is FlexTableUIColumnDefinition && ib.InputText.Length == 0)
                {
                    colDef.Label = null;
                }
                else
                {
                    colDef.Label = ib.InputText;
                }
            }

            FullRefresh();
        }

        /// <summary>
        /// Applies the model's current sort and filter contexts, then repaints; the wait cursor is
        /// restored even if applying throws, in which case the refresh is skipped.
        /// </summary>
        private void HandleApplySortFilter(object aobject, EventArgs e)
        {
            ISelectableTableEditorModel stableeditormodel = (ISelectableTableEditorModel)TableModel;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                stableeditormodel.ApplySortFilter();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            FullRefresh();
        }


        /// <summary>
        /// Opens the numeric format editor for a unitized column, with a form model from the field
        /// itself when it provides one, else one created through the nearest parent user control or
        /// form.
        /// </summary>
        private void HandleClickedMenuUnits(object sender, EventArgs e, ColumnDefinition colDef, int colIndex)
        {
            IUnitizedFieldDefinition unitizedFieldDefinition = (IUnitizedFieldDefinition)colDef.FieldDefinition;
            NumericFormatterFormModel formModel = null;

            if (unitizedFieldDefinition is INumericFormatterFormModelProvider)
                formModel = ((INumericFormatterFormModelProvider)unitizedFieldDefinition).FormModel();
            else
                formModel = (NumericFormatterFormModel)NewSyrofenFormModel("NumericFormatter", this, typeof(NumericFormatterFormModel), new object[] { unitizedFieldDefinition.NumericFormatterEditorModel() });

            FormLibrary.ShowNumericFormatterEditorForm(formModel, null);
        }

        /// <summary>
        /// Creates a form model through the closest parent user control or form
        /// </summary>
        private SyrofenFormModel NewSyrofenFormModel(string astringName, Control acontrol, Type atypeFormModel, object[] aarrayArgs)
        {
            // Walks up the parent chain to the first SyrofenUserControl or SyrofenForm; the final
            // cast assumes one of these is always found.
            for (; acontrol != null; acontrol = acontrol.Parent)
            {
                // The first match wins, so a qualifying user control nested inside a qualifying
                // form answers before the form.
                if ((acontrol as SyrofenUserControl) != null || (acontrol as SyrofenForm) != null)
                {
                    break;
                }
            }

            if ((acontrol as SyrofenUserControl) != null)
            {
                return ((SyrofenUserControl)acontrol).NewFormModel(astringName, atypeFormModel, aarrayArgs);
            }
            return ((SyrofenForm)acontrol).NewFormModel(astringName, atypeFormModel, aarrayArgs);
        }






        /// <summary>
        /// Intended to select all of the cells in the grid.
        /// </summary>
        protected virtual void HandleGrid_SelectAll()
        {
            // Nothing is selected in an empty grid. Otherwise cell mode is set and (0,0) and then
            // the last cell with Shift are registered: 10 rows including the new-row line and 4
            // columns give rows 0 to 9 and columns 0 to 3. The current cell does not move.
            if (Grid.RowCount == 0 || Grid.ColumnCount == 0) { return; }

            ChangeSelectionMode(SelectionMode.Cell);
            SelectionManager sm = GetSelectionManager();

            SelectionProcessInfo parameters = new SelectionProcessInfo(0, 0, false, false, false);
            sm.RegisterItem(parameters);

            SelectionProcessInfo parameters1 = new SelectionProcessInfo(Grid.RowCount - 1, Grid.ColumnCount - 1, false, true, false);
            sm.RegisterItem(parameters1);
        }








        /// <summary>
        /// Replaces the whole sort context with this one column, so any earlier sort columns are
        /// dropped; no refresh is made here.
        /// </summary>
        private void ApplySort(SortOrder sortOrder, int colIndex)
        {
            ((ISelectableTableEditorModel)TableModel).SortContext = new TableEditorSortContext[] { new TableEditorSortContext((ColumnDefinition)TableModel.ColumnDefinitions[colIndex], sortOrder) };
            Cursor.Current = Cursors.WaitCursor;

            ((ISelectableTableEditorModel)TableModel).ApplySortFilter();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Lays out the grid once per model and subscribes on every call; the TableModel setter
        /// unsubscribes first, so assignments through it never hook a model twice.
        /// </summary>
        private void InitializeGrid()
        {
            if (TableModel == null)
            {
                return;
            }

            if (!IsLayedOut)
            {
                InitializeGridLayout();
            }
            AddEventHandlers();
        }

        // Detect for when a hi-res monitor makes the control bigger, so the positions of the gridview
        // rows and columns need to be adjusted accordingly.
        protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            m_currentScaleFactor.Width *= factor.Width;
            m_currentScaleFactor.Height *= factor.Height;
        }

        /// <summary>
        /// Lays out the grid given the underlying table editor model
        /// </summary>
        private void InitializeGridLayout()
        {
            try
            {
                SuspendLayout();
                
                // Using fixed font size.
                Grid.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
                
                // At scale 1 rows are 18 pixels; at 1.25 the product 22.5 rounds to even, giving
                // 22.
                double currentRowHeight = 18 * m_currentScaleFactor.Height;
                
                Grid.RowTemplate.Height = (int)Math.Round(currentRowHeight);

                Grid.AllowUserToOrderColumns = TableModel.SupportsColumnReordering;
                Grid.AutoGenerateColumns = false;
                Grid.MultiSelect = true;
                Grid.AllowUserToAddRows = false;
                // Virtual mode: the grid stores no values and relies on CellValueNeeded and
                // CellValuePushed. The new-row line is an extra row added through RowCount, not
                // the grid's own new row, so AllowUserToAddRows is false.
                Grid.VirtualMode = true;
                Grid.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
                Grid.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
                Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
                Grid.EnableHeadersVisualStyles = false;
                Grid.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
                InitializeGridColumns();
                InitializeGridRows();
   
                Grid.ReadOnly = !TableModel.AllowEdit;

                Grid.BackgroundColor = SystemColors.Control;

            }
            finally
            {
                // No matter what happens here. We should always resume the layout.
                ResumeLayout(true);
            }

            // Set only after a layout that did not throw, so a failed layout is tried again on the
            // next InitializeGrid.
            IsLayedOut = true;
        }

        /// <summary>
        /// Called on each model assignment after layout. The form's Closing is hooked only when a
        /// Form is already the top-level control, so a control not yet on a form when the model is
        /// set gets no Closing handler.
        /// </summary>
        private void AddEventHandlers()
        {
            TableModel.FormatChanged += new FormatChangeHandler(HandleTableModel_FormatChanged);
            TableModel.ItemsChanged += new ItemsChangedEventHandler(HandleTableModel_ItemsChanged);
            TableModel.PositionChanged += new PositionChangeHandler(HandleTableModel_PositionChanged);

            if(TableModel is ISelectableTableEditorModel)
            {
                ((ISelectableTableEditorModel)TableModel).BeforeSortAndFilter += new EventHandler(HandleTableModel_BeforeSortAndFilter);
                ((ISelectableTableEditorModel)TableModel).AfterSortAndFilter += new EventHandler(HandleTableModel_AfterSortAndFilter);
            }

            if (!IsDockingWindow && TopLevelControl is Form)
            {
                ((Form)(TopLevelControl)).Closing += new CancelEventHandler(FlexGridControl_Closing);
            }

        }

        /// <summary>
        /// Delegates compare by target and method, so these new instances remove the earlier
        /// subscriptions; removing one never added, such as Closing for a docking window, has no
        /// effect.
        /// </summary>
        private void RemoveEventHandlers()
        {
            if (TableModel == null)
            {
                return;
            }

            TableModel.FormatChanged -= new FormatChangeHandler(HandleTableModel_FormatChanged);
            TableModel.ItemsChanged -= new ItemsChangedEventHandler(HandleTableModel_ItemsChanged);
            TableModel.PositionChanged -= new PositionChangeHandler(HandleTableModel_PositionChanged);

            if (TableModel is ISelectableTableEditorModel)
            {
                ((ISelectableTableEditorModel)TableModel).BeforeSortAndFilter -= new EventHandler(HandleTableModel_BeforeSortAndFilter);
                ((ISelectableTableEditorModel)TableModel).AfterSortAndFilter -= new EventHandler(HandleTableModel_AfterSortAndFilter);
            }

            if (TopLevelControl is Form)
            {
                ((Form)TopLevelControl).Closing -= new CancelEventHandler(FlexGridControl_Closing);
            }
        }

        /// <summary>
        /// Called once from the constructor, before any model is set. An override that does not
        /// call this base method leaves the grid without the value, painting, selection and mouse
        /// handling below.
        /// </summary>
        protected virtual void InitializeGridEventHandlers()
        {
            Grid.CellPainting += new DataGridViewCellPaintingEventHandler(this.HandleGrid_CellPainting);            
            Grid.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.HandleGrid_RowPostPaint);
            Grid.CellValueNeeded += new DataGridViewCellValueEventHandler(this.HandleGrid_CellValueNeeded);
            Grid.CellValuePushed += new DataGridViewCellValueEventHandler(this.HandleGrid_CellValuePushed);
            Grid.DataError += new DataGridViewDataErrorEventHandler(this.HandleGrid_DataError);
            Grid.CellFormatting += new DataGridViewCellFormattingEventHandler(this.HandleGrid_CellFormatting);
            Grid.CellValueChanged += new DataGridViewCellEventHandler(this.HandleGrid_CellValueChanged);
            Grid.CurrentCellDirtyStateChanged += new EventHandler(this.HandleGrid_CurrentCellDirtyStateChanged);
            // CellMouseUp gets two handlers, run in subscription order: HandleGrid_MouseUp
            // finishes the selection gesture before HandleGrid_CellMouseUp decides whether to open
            // the editor.
            Grid.CellMouseUp += new DataGridViewCellMouseEventHandler(this.HandleGrid_MouseUp);
            Grid.CellEnter += new DataGridViewCellEventHandler(this.HandleGrid_CellEnter);
            Grid.CellMouseDown += new DataGridViewCellMouseEventHandler(this.HandleGrid_CellMouseDown);
            Grid.CellMouseClick += new DataGridViewCellMouseEventHandler(this.HandleGrid_CellMouseClick);
            Grid.CellMouseUp += new DataGridViewCellMouseEventHandler(this.HandleGrid_CellMouseUp);
            Grid.MouseDown += new MouseEventHandler(this.HandleGrid_MouseDown);
            Grid.CellLeave += new DataGridViewCellEventHandler(this.HandleGrid_CellLeave);
            Grid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.HandleGrid_EditingControlShowing);
            Grid.RowUnshared += new DataGridViewRowEventHandler(this.HandleGrid_RowUnshared);
            Grid.ColumnWidthChanged += new DataGridViewColumnEventHandler(Grid_ColumnWidthChanged);
            Grid.RowHeightChanged += new DataGridViewRowEventHandler(this.Grid_RowHeightChanged);
            Grid.CurrentCellChanged += new EventHandler(this.HandleGrid_CurrentCellChanged);
            // Only the cell and row managers' RangeChanged events are hooked; list-view selection
            // changes neither repaint the grid nor raise GridSelectionChanged through these
            // handlers.
            Grid.CellSelectionManager.RangeChanged += new RangeChangedEventHandler(this.CellSelectionRange_RangeChanged);
            Grid.RowSelectionManager.RangeChanged += new RangeChangedEventHandler(this.RowSelectionManager_RangeChanged);
            Grid.KeyDown += new KeyEventHandler(this.HandleGrid_KeyDown);
            Grid.ColumnDividerDoubleClick += new DataGridViewColumnDividerDoubleClickEventHandler(this.HandleGrid_ColumnDividerDoubleClick);
            Grid.RowHeadersWidthChanged += new EventHandler(HandleGrid_RowHeadersWidthChanged);
            Grid.ColumnDisplayIndexChanged += new DataGridViewColumnEventHandler(HandleGrid_ColumnReorder);
            Grid.MouseDoubleClick += new MouseEventHandler(HandleGrid_MouseDoubleClick);
            Grid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(HandleGrid_PostColumnHeaderClick);
            Grid.CellToolTipTextNeeded += new DataGridViewCellToolTipTextNeededEventHandler(HandleGrid_CellToolTipTextNeeded);

            Grid.CellValidating += new DataGridViewCellValidatingEventHandler(HandleGrid_CellValidating);
            Grid.CellEndEdit += new DataGridViewCellEventHandler(HandleGrid_CellEndEdit);
            Grid.CellClick += new DataGridViewCellEventHandler(HandleGrid_CellClick);
            Grid.Leave += new EventHandler(HandleGrid_Leave);
        }

        /// <summary>
        /// Fits a column to the rows on screen, partly shown ones included. Each text width gets 6
        /// pixels of padding over a 5-pixel floor, button columns add 20, the header's preferred
        /// width sets a minimum and the control's width a maximum: texts of 40 and 62 pixels in a
        /// combo-button column give 68 + 20 = 88.
        /// </summary>
        private void SetColumnWidthToFitVisible(int columnIndex)
        {
            DataGridViewColumn column = Grid.Columns[columnIndex];
            ColumnDefinition colDefinition = TableModel.ColumnDefinitions[columnIndex] as ColumnDefinition;
            float currentWidth;
            float maxWidth = 5F;

            int firstRow = Grid.FirstDisplayedScrollingRowIndex;
            for (int rIdx = 0; rIdx < Grid.DisplayedRowCount(true); rIdx++)
            {
                currentWidth = GetPrefferedTextWidth(colDefinition, firstRow);
                maxWidth = Math.Max(maxWidth, currentWidth + 6);
                firstRow++;
            }

            // Adds extra room for drop-down buttons
            if (column is DataGridViewComboButtonColumn || column is DataGridViewTextButtonColumn)
            {
                maxWidth += 20;
            }

            // Use the preferred width of header cell if that is larger
            maxWidth = Math.Max(maxWidth, column.HeaderCell.PreferredSize.Width);
            
            // Column shouldn't be any larger than the visible grid
            maxWidth = Math.Min(maxWidth, this.Width);
            column.Width = (int)maxWidth;
        }

        /// <summary>
        /// Returns the text width of the given rowIndex within the specified column.
        /// </summary>
        /// <returns>Returns the width of the text value in pixels.</returns>
        private float GetPrefferedTextWidth(ColumnDefinition acolumndef, int rowIndex)
        {
            string stringValue = Syrofen.Framework.Windows.Forms.Library.TableModelLibrary.GetCellDisplayValue(TableModel, acolumndef, rowIndex);
            return TextRenderer.MeasureText(stringValue, Grid.Font).Width;
        }

        /// <summary>
        /// Fits the row header to the labels of the rows on screen, the new-row line counting as 0:
        /// the widest label plus 10, at most the control width less 10, so a 35-pixel widest label
        /// gives 45.
        /// </summary>
        private void SetRowHeaderColumnWidthToFitVisibleHeaders()
        {
            float currentWidth;
            float maxWidth = 5;

            int firstRow = Grid.FirstDisplayedScrollingRowIndex;
            for (int rIdx = 0; rIdx < Grid.DisplayedRowCount(true); rIdx++)
            { 
                if(firstRow >= TableModel.Count)
                {
                    currentWidth = 0; 
                }
                else
                {
                    currentWidth = TextRenderer.MeasureText(TableModel.GetRowLabelAt(firstRow), Grid.Font).Width;
                } 
                maxWidth = Math.Max(maxWidth, currentWidth);
                firstRow++;
            }
            maxWidth = Math.Min(maxWidth + 10, Width - 10);
            Grid.RowHeadersWidth = (int)maxWidth;
        }

        /// <summary>
        /// Delete removes selected rows in row mode or blanks selected cells in cell mode;
        /// Control+C copies without headers; Control+V pastes; Shift+Tab registers the cell before
        /// the current one; Enter in row mode raises FlexGridRowHeaderEnterKeyPressed.
        /// </summary>
        private void HandleGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (GetSelectionManager() is RowSelectionManager)
                {
                    if (GetSelectedRows().Count != 0)
                    {
                        DeleteSelectedItems();
                    }
                }
                else if (GetSelectionManager() is CellSelectionManager
                    && ((CellSelectionManager)GetSelectionManager()).GetSelectedRanges().Count != 0)
                    {
                        // Delete in cell mode resets values rather than removing items.
                        ResetSelectedValues();
                    }
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                CopyToClipboard(false);
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                PasteFromClipboard();
            }

            else if (e.Modifiers == Keys.Shift && e.KeyCode == Keys.Tab)
            {
                SelectionManager sm = GetSelectionManager();
                if (sm != null)
                {
                    int row = Grid.CurrentCellAddress.Y;
                    // At column 0 the previous row is used, with column -1: current (0,5)
                    // registers row 4, column -1, and current (3,5) registers row 5, column 2.
                    if ((Grid.CurrentCellAddress.X == 0))
                    {
                        row--;
                    }
                    sm.RegisterItem(new SelectionProcessInfo(row, Grid.CurrentCellAddress.X - 1, false, false, m_mouseIsDown));
                }

            }

            else if (GetSelectionManager() is RowSelectionManager)
            {
                // Raised for the current row, or row 0 when there is no current cell.
                if (e.KeyCode == Keys.Return)
                {
                    if (FlexGridRowHeaderEnterKeyPressed != null)
                    {
                        FlexGridRowHeaderEnterKeyPressed(sender, new FlexGridRowEventArgs(Math.Max(0, Grid.CurrentCellAddress.Y)));
                    }
                }
            }
        } // End of key down

        /// <summary>
        /// Blanks every resettable cell of the first selected range to its type's empty value in
        /// one batch. Ranges over 100 rows show a progress form and pump messages between rows so
        /// the user can cancel; the finally block commits, ends the batch and restores the flags,
        /// Position and an empty selection whether the loop finished, was cancelled or threw.
        /// </summary>
        private void ResetSelectedValues()
        {
            if (!(TableModel.AllowEdit))
            {
                return;
            }
            bool useThreads = false;
            EndEditingInCurrentCell();

            // Each write moves the model's Position, so the original position is saved and put
            // back at the end.
            int TableModelPositionStorage = TableModel.Position;
            EyeCandyProgressForm progress = null;

            try
            {
                if (TableModel is IBatchEditorModel)
                {
                    ((IBatchEditorModel)(TableModel)).BeginBatch(ItemChangeType.ItemsModified, TextManager.Current["flexGrid_BatchDeleteSelection"]);
                }

                m_isBatchEditingRange = true;

                CellSelectionManager sm = GetSelectionManager() as CellSelectionManager;
                
                SelectionRangeList selectedRanges = sm.GetSelectedRanges();

                // An empty selection returns at once, but the finally block still commits the
                // model and ends the batch.
                if (selectedRanges.Count == 0)
                {
                    return;
                }

                // Only the first range is reset; further ranges in the list are left as they are.
                SelectionRange range = selectedRanges[0];

                //Only show a progress form if the selection exceeds a certain height
                if (range.RowCount > 100)
                {
                    // 101 rows or more take the progress path; 100 rows do not.
                    useThreads = true;
                }

                if (useThreads)
                {
                    // A failure reported by the progress process sets m_canceled, which stops the
                    // loop once the current row is done.
                    m_canceled = false;
                    //Instantiate the ProcessInProgress class (motivational object for the progress bar)
                    m_process = new GenericProcessInProgress("ClearingSelectedRange", TextManager.Current["ClearingSelectedRange"],true);
                    m_process.ProgressDescription = TextManager.Current["ClearingSelectedRange"];

                    //Let the process know if the thread that is staging the progress throws... cancel it
                    m_process.ProcessFailed +=  delegate(object sender, ExceptionEventArgs e)
                                                {
                                                    m_canceled = true;
                                                    m_process.ProgressDescription = TextManager.Current["cancelling"];
                                                };
                    progress = new EyeCandyProgressForm(m_process, this);
                    progress.UseDoEvents = false;
                }

                for (int R = range.R1; R <= range.R2; R++)
                {
                    for (int C = range.C1; C <= range.C2; C++)
                    {
                        ColumnDefinition cd = TableModel.ColumnDefinitions[C] as ColumnDefinition;

                        //Resets the selection into whatever the default type global edit would set
                        if (CanResetValue(cd, R))
                        {
                                ResetFieldDefinitionValue(cd, R);
                        }
                    }

                    if (useThreads)
                    {
                        if (m_canceled)
                        {
                            return;
                        }
                        else
                        {
                            m_process.ProgressValue = MathLibrary.ComputePercentage(R, range.RowCount);
                            // DoEvents lets the progress form repaint and the cancel arrive while
                            // the loop runs on the UI thread.
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                }
            }
            finally
            {
                // On the progress path the forms tracked by FormManager are closed and an
                // animation runs while the model commits.
                if (useThreads)
                {
                    FormManager.Current.CloseAll();
                    AnimationFormManager.Current.StartAnimation(TextManager.Current["ResetSelectionPleaseWait"], this);
                }
                TableModel.Commit();

                if (TableModel is IBatchEditorModel)
                {
                    ((IBatchEditorModel)(TableModel)).EndBatch();
                }

                m_isBatchEditingRange = false;
                TableModel.Position = TableModelPositionStorage;
                ClearSelection();

                if (useThreads)
                {
                    AnimationFormManager.Current.StopAnimation();
                }
            }
        }


        /// <summary>
        /// Only writable Integer, Real, Text, Boolean and DateTime cells are reset; choice columns,
        /// read-only columns or cells, and every other data type are skipped.
        /// </summary>
        private bool CanResetValue(ColumnDefinition cd, int R)
        {
            if (cd.ColumnReadOnly)
            {
                return false;
            }

            if (cd.FieldDefinition is IChoiceFieldDefinition)
            {
                return false;
            }

            if (cd.FieldDefinition.GetReadOnlyAt(R)) { return false; }

            switch (cd.FieldDataType)
            {
                case FieldDataType.Integer:
                case FieldDataType.Real:
                case FieldDataType.Text:
                case FieldDataType.Boolean:
                case FieldDataType.DateTime:    
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Moves Position to R before writing; the caller's m_isBatchEditingRange keeps the grid's
        /// current cell from following. The reset value depends on type: 0.0 for Real, 0 for
        /// Integer, false for Boolean, and empty text for Text and DateTime.
        /// </summary>
        private void ResetFieldDefinitionValue(ColumnDefinition cd, int R)
        {
            TableModel.Position = R;
            object obj = string.Empty;

            if (cd.FieldDataType == FieldDataType.Real)
            {
                obj = (double)0;
            }
            else if (cd.FieldDataType == FieldDataType.Integer)
            {
                obj = 0;
            }
            else if(cd.FieldDataType == FieldDataType.Boolean)
            {
                obj = false;
            }

            cd.SetValueAt(R, obj);
        }

        /// <summary>
        /// Commits any open cell edit into the model when focus leaves the grid, and commits the
        /// model itself after MakeCommitOnLeave.
        /// </summary>
        private void HandleGrid_Leave(object sender, EventArgs e)
        {
            Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            if (ShouldCommitOnLeave && TableModel != null)
            {
                TableModel.Commit();
            }
        }


        /// <summary>
        /// Paints the content of the row header after the row has been painted, clipped to the row header cell
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleGrid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // The clip is narrowed to the row header cell, overflow cut, while the header's
            // content background and foreground are painted, then the previous clip is put back so
            // later painting of the row is not clipped.
            RectangleF clp = e.Graphics.ClipBounds;

            e.Graphics.SetClip(Grid.GetCellDisplayRectangle(-1, e.RowIndex, true));

            e.PaintHeader(DataGridViewPaintParts.ContentBackground);
            e.PaintHeader(DataGridViewPaintParts.ContentForeground);
            
            e.Graphics.SetClip(clp);
        }


        /// <summary>
        /// Recreates one grid column per model definition in the same order. Header auto-sizing is
        /// off during the rebuild, and m_boolInitializingColumns keeps Grid_ColumnWidthChanged from
        /// writing the new widths back as if a user had changed them.
        /// </summary>
        private void InitializeGridColumns()
        {
            Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

            //This lock is here to ensure that no other thread can enter into the redrawl space so that columns don't
            //get screwed up
            lock (this)
            {
                // ReadOnly is lifted while the columns are built and restored afterward.
                bool oldReadOnlyStatus = Grid.ReadOnly;
                Grid.ReadOnly = false;
                m_boolInitializingColumns = true;
                if (Grid.Columns.Count != 0)
                {
                    Grid.Columns.Clear();
                }

                if (TableModel.ColumnDefinitions.Count == 0)
                {
                    return;
                }

                //Freezes the layout until the end of the method - UI does not refresh until after each has been populated
                try
                {
                    SuspendLayout();
                    for (int colIndex = 0; colIndex < TableModel.ColumnDefinitions.Count; colIndex++)
                    {
                        DataGridViewColumn col = new DataGridViewColumn();
                        ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[colIndex];

                        // Choice fields become combo columns; every other field gets a column
                        // chosen by its data type.
                        if (acolumndef.FieldDefinition is IChoiceFieldDefinition)
                        {
                            col = ConfigureChoiceFieldColumn(acolumndef);
                        }
                        else
                        {
                            col = ConfigureColumn(acolumndef);
                        }

                        col.FillWeight = 1;

                        Grid.Columns.Add(col);

                        //Sorting is done by the table model, not by the datagridview
                        col.SortMode = DataGridViewColumnSortMode.NotSortable;
                        col.DefaultCellStyle.WrapMode = DataGridViewTriState.False;

                        SetHeaderText(colIndex);
                        col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

                        //Updates the column width based on the character widths of the column
                        int widthInPixels = GetPixelWidthFromCharacterWidth(acolumndef.WidthInCharacters, col);
                        // Width is the character width converted with this column's font plus 5
                        // pixels, and is stored back on the definition: 10 characters at 6.5
                        // pixels each give 65 + 5 = 70.
                        col.Width = widthInPixels + 5;
                        acolumndef.Width = col.Width;

                        SetColumnAlignment(acolumndef, col);
                    }

                    if (TableModel is IFlexGridTableEditorModel)
                    {
                        int rowHeaderWidthInCharacters = ((IFlexGridTableEditorModel)TableModel).RowHeaderColumnWidthInCharacters;
                        // The row header uses the model's character width, with 0 treated as 1
                        // character.
                        Grid.RowHeadersWidth = GetPixelWidthFromCharacterWidth(rowHeaderWidthInCharacters == 0 ? 1 : rowHeaderWidthInCharacters);
                    }
                }
                finally
                {
                    // No matter what happens here. We should always resume the layout
                    m_boolInitializingColumns = false;
                    Grid.ReadOnly = oldReadOnlyStatus;
                    ResumeLayout(true);
                }

                // Header height auto-sizing comes back on once every header is set.
                Grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            } //End of lock
        }

        /// <summary>
        /// Alignment values other than Left, Center and Right leave the column's default alignment.
        /// </summary>
        private void SetColumnAlignment(ColumnDefinition acolumndef, DataGridViewColumn acol)
        {
            switch (acolumndef.HorizontalAlignment)
            {
                case ColumnDefinitionHorizontalAlignment.Left:
                    acol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    break;
                case ColumnDefinitionHorizontalAlignment.Center:
                    acol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    break;
                case ColumnDefinitionHorizontalAlignment.Right:
                    acol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resizes the virtual grid to the model: Count rows, plus the new-row line when the model
        /// allows both editing and new items. Selection is cleared, and the previous current cell
        /// is restored within the new bounds and scrolled into view.
        /// </summary>
        protected virtual void InitializeGridRows()
        {
            if (Grid.ColumnCount == 0)
            {
                return;
            }

            Point priorAddress = Grid.CurrentCellAddress;

            Grid.Rows.Clear();
            if (TableModel.AllowEdit && TableModel.AllowNew)
            {
                Grid.RowCount = TableModel.Count + 1;
            }
            else
            {
                Grid.RowCount = TableModel.Count;
            }

            ClearSelection();

            InitializeGridCurrentCell(priorAddress);

            if (Grid.CurrentCell != null)
            {
                //EnsureVisible uses the current cell address
                EnsureVisible(Grid.CurrentCell.ColumnIndex, Grid.CurrentCell.RowIndex);
            }
        }

        /// <summary>
        /// Converts characters to pixels with the average character width of a sample text in the
        /// column's font: a 20-character sample measuring 130 pixels gives 6.5 per character, so 10
        /// characters become 65 pixels, truncated toward zero.
        /// </summary>
        private int GetPixelWidthFromCharacterWidth(int awidthInCharacters, DataGridViewColumn acol)
        {
            Font font1 = acol.InheritedStyle.Font;
            Font font = new Font(font1.FontFamily, font1.Size, font1.Style, font1.Unit);

            Graphics g = Grid.CreateGraphics();
            string sample = TextManager.Current["hfwfsc.FlexGridControlPixelWidthFromCharacterWidthSampleString"];
            SizeF msi = g.MeasureString(sample, font);
            float pixelsPerCharacter = msi.Width / sample.Length;
            return (int)(awidthInCharacters * pixelsPerCharacter);

        }

        /// <summary>
        /// Same conversion, measured with the row header font.
        /// </summary>
        private int GetPixelWidthFromCharacterWidth(int awidthInCharacters)
        {
            Font font1 = Grid.RowHeadersDefaultCellStyle.Font;
            Font font = new Font(font1.FontFamily, font1.Size, font1.Style, font1.Unit);

            Graphics g = Grid.CreateGraphics();
            string sample = TextManager.Current["hfwfsc.FlexGridControlPixelWidthFromCharacterWidthSampleString"];
            SizeF msi = g.MeasureString(sample, font);
            float pixelsPerCharacter = msi.Width / sample.Length;
            return (int)(awidthInCharacters * pixelsPerCharacter);
        }

        /// <summary>
        /// CellTemplates hands these to ConfigureColumn; the check-box template is centred here, so
        /// every check-box column built from it is centred.
        /// </summary>
        private void InitializeCustomGridCellTypes()
        {
            m_cellTemplates = new Dictionary<string, DataGridViewCell>();
            m_cellTemplates.Add("TextBox", new DataGridViewTextBoxCell());
            m_cellTemplates.Add("ComboBox", new DataGridViewComboNoButtonCell());
            m_cellTemplates.Add("CheckBox", new DataGridViewCheckBoxCell());

            // Small hack, but apply styles to elements wherever they are created (properties or flextable editors)
            m_cellTemplates["CheckBox"].Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Copies Grid.DefaultCellStyle, so it must run after the grid exists.
        /// </summary>
        private void InitializeCustomGridCellStyles()
        {
            m_styleTemplates = new Dictionary<string, DataGridViewCellStyle>();

            DataGridViewCellStyle readOnlyCellStyle = new DataGridViewCellStyle(Grid.DefaultCellStyle);
            readOnlyCellStyle.BackColor = ColorLibrary.HighReadOnlyBackColor;
            readOnlyCellStyle.ForeColor = ColorLibrary.HighReadOnlyForeColor;

            m_styleTemplates.Add("ReadOnly", readOnlyCellStyle);

            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle(Grid.DefaultCellStyle);
                       
            m_styleTemplates.Add("Default", defaultCellStyle);
        }


        /// <summary>
        /// A choice column is a combo without a button, honouring PickOnly; exactly one extra edit
        /// command gives a combo with a button wired to HandleGrid_CellButtonClicked. With two or
        /// more commands the buttonless combo is returned without a ValueType set.
        /// </summary>
        private DataGridViewColumn ConfigureChoiceFieldColumn(ColumnDefinition acolumndef)
        {

            IChoiceFieldDefinition ifield = (IChoiceFieldDefinition)acolumndef.FieldDefinition;


            DataGridViewColumn col = new DataGridViewComboNoButtonColumn(ifield.PickOnly);
            
            if (acolumndef.ExtraEditCommands.Count > 0)
            {
                if (acolumndef.ExtraEditCommands.Count == 1)
                {
                    col = new DataGridViewComboButtonColumn(ifield.PickOnly);
                    ((DataGridViewComboButtonColumn)col).ButtonClickHandler = new EventHandler<ComboButton.ComboButtonEventArgs>(this.HandleGrid_CellButtonClicked);
                    col.ValueType = (typeof(Object));
                    ICommandItem item = acolumndef.ExtraEditCommands[0];
                }

                return col;
            }

            col.ValueType = (typeof(Object));

            return col;
        }

        /// <summary>
        /// Booleans get a check-box column whose true and false values are the strings "True" and
        /// "False", matching the text UpdateGridCellInfo supplies. For the listed types, colour
        /// fields get a colour picker, single-command fields a text box with a button (flagged for
        /// collections), and the rest a plain text box; unlisted types keep the bare
        /// DataGridViewColumn.
        /// </summary>
        private DataGridViewColumn ConfigureColumn(ColumnDefinition acolumndef)
        {
            DataGridViewColumn col = new DataGridViewColumn();
            switch (acolumndef.FieldDataType)
            {
                case FieldDataType.Boolean:
                    col = new DataGridViewCheckBoxColumn();
                    col.CellTemplate = CellTemplates["CheckBox"];
                    ((DataGridViewCheckBoxColumn)col).ThreeState = false;
                    ((DataGridViewCheckBoxColumn)col).TrueValue = "True";
                    ((DataGridViewCheckBoxColumn)col).FalseValue = "False";
                    break;
                case FieldDataType.Integer:
                case FieldDataType.Real:
                case FieldDataType.DateTime:
                case FieldDataType.Text:
                case FieldDataType.Enumerated:
                case FieldDataType.Collection:
                    if (acolumndef.FieldDefinition is IStringColorFieldDefinition || acolumndef.FieldDefinition is IColorFieldDefinition)
                    {
                        col = new DataGridViewColorPickerColumn();
                    }
                    else if (acolumndef.ExtraEditCommands.Count == 1)
                    {

                        col = new DataGridViewTextButtonColumn(acolumndef.FieldDataType == FieldDataType.Collection);
                        ((DataGridViewTextButtonColumn)col).ButtonClickHandler = new EventHandler<TextButton.TextButtonEventArgs>(this.HandleGrid_CellButtonClicked);
                        ICommandItem item = acolumndef.ExtraEditCommands[0];
                    }
                    else
                    {
                        col = new DataGridViewTextBoxColumn();
                        col.CellTemplate = CellTemplates["TextBox"];
                    }
                    break;
            }
            return col;
        }

        /// <summary>
        /// Updates the column headers of the grid based on an underlying full data modification to the
        /// column labels
        /// </summary>
        private void UpdateColumnHeaders()
        {
            for (int colIndex = 0; colIndex < Grid.ColumnCount; colIndex++)
            {
                SetHeaderText(colIndex);
            }
        }

        /// <summary>
        /// Changes the header text on a specific column for the grid
        /// </summary>
        /// <param name="columnIndex"></param>
        private void SetHeaderText(int columnIndex)
        {
            // Header text is the label, with the display unit added through a text template for
            // unitized fields whose unit is neither unitless, percent nor None and whose
            // definition does not turn unit text off; it is assigned only when it differs.
            if (columnIndex >= TableModel.ColumnDefinitions.Count) { return; }

            ColumnDefinition acolumndef = (ColumnDefinition)TableModel.ColumnDefinitions[columnIndex];
            string labelHeader = acolumndef.Label;

            if (acolumndef.FieldDefinition is IUnitizedFieldDefinition)
            {
                IUnitizedFieldDefinition uFieldDefinition = (IUnitizedFieldDefinition)acolumndef.FieldDefinition;

                Unit displayUnit = uFieldDefinition.DisplayUnit;

                if (displayUnit != Unit.UnitlessUnit && displayUnit != Unit.UnitlessPercent && displayUnit != Unit.None)
                {
                    bool showDisplayUnitText = true;

                    if (uFieldDefinition is IUnitizedFieldDefinitionWithFormatting)
                    {
                        showDisplayUnitText = ((IUnitizedFieldDefinitionWithFormatting)uFieldDefinition).ShowDisplayUnitText;
                    }

                    if (showDisplayUnitText)
                    {
                        labelHeader = TextManager.Current["hfwfsc.FlexGridControlLabelAndDisplayUnit", labelHeader, displayUnit.ToString()];
                    }
                }
            }
            if (Grid.Columns[columnIndex].HeaderText != labelHeader)
            {
                Grid.Columns[columnIndex].HeaderText = labelHeader;
            }
        }

        /// <summary>
        /// Inside a Form the Closing handler unsubscribes instead, so only controls outside one
        /// remove handlers here; the model is disposed either way.
        /// </summary>
        private void DisposeGrid()
        {
            if (TableModel == null)
            {
                return;
            }

            if (!(TopLevelControl is Form))
            {
                RemoveEventHandlers();
            }

            TableModel.Dispose();
         }

        /// <summary>
        /// A resized row that is off screen is scrolled to the top, and the grid and any open
        /// editor are repainted.
        /// </summary>
        private void Grid_RowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            if (IsOffScreen(e.Row.Index))
            {
                Grid.FirstDisplayedScrollingRowIndex = e.Row.Index;
            }

            Grid.Invalidate();
            if (Grid.EditingControl != null)
            {
                Grid.EditingControl.Invalidate();
            }
        }
        
        /// <summary>
        /// Used to query DataGridView of whether this row is offscreen
        /// </summary>
        /// <param name="rowIndex"></param>
        private bool IsOffScreen(int rowIndex)
        {
            // With first row 10 and 5 rows fully shown, rows 10 to 14 count as on screen and row
            // 15 as off.
            Int32 iFirstRow = Grid.FirstDisplayedScrollingRowIndex;
            Int32 iRowCount = Grid.DisplayedRowCount(false);

            return ((rowIndex < iFirstRow) || (rowIndex > (iFirstRow + iRowCount - 1)));
        }

        /// <summary>
        /// Stores a column width set in the grid on its definition, in pixels and characters;
        /// widths set while columns are being built are ignored.
        /// </summary>
        private void Grid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (m_boolInitializingColumns)
            {
                return;
            }

            // Adjust the column widths in the model if there is a change
            ColumnDefinition colDef = TableModel.ColumnDefinitions[e.Column.Index] as ColumnDefinition;

            if (colDef != null)
            {
                colDef.Width = e.Column.Width;
                colDef.WidthInCharacters = GetCharacterWidthFromPixelWidth(colDef);
            }

            Grid.Invalidate();
            if (Grid.EditingControl != null)
            {
                Grid.EditingControl.Invalidate();
            }
        }

        /// <summary>
        /// Inverse of GetPixelWidthFromCharacterWidth, measured with the grid font and truncated:
        /// 70 pixels at 6.5 per character give 10, so a 10-character column keeps its width through
        /// the 5-pixel padding.
        /// </summary>
        private int GetCharacterWidthFromPixelWidth(ColumnDefinition acolumndef)
        {
            Font font1 = Grid.Font;

            Graphics g = Grid.CreateGraphics();
            string sample = TextManager.Current["hfwfsc.FlexGridControlPixelWidthFromCharacterWidthSampleString"];
            SizeF msi = g.MeasureString(sample, font1);
            float pixelsPerCharacter = msi.Width / sample.Length;
            return (int)(acolumndef.Width / pixelsPerCharacter);
        }

        protected virtual int Grid_NumCellsSelected()
        {
            SelectionManager manager = GetSelectionManager();

            if (manager is ListViewSelectionManager)
            {
                SelectionRange listSelection = manager.GetSelectedRanges()[0];
                return listSelection.CellCount;
            }
            if (manager is CellSelectionManager)
            {
                SelectionRange cellSelection = manager.GetSelectedRanges()[0];
                return cellSelection.CellCount;
            }
            else if (manager is RowSelectionManager)
            {
                return GetSelectedRows().Count * Grid.Columns.Count;
            }
            else
            {
                return 1;
            }
        }

        private void HandleGrid_RowUnshared(object sender, DataGridViewRowEventArgs e)
        {
            m_unsharedCounter++;
        }
        #endregion

        private bool IsFiltered()
        {
            return ((TableModel is ISelectableTableEditorModel)
                    && (((ISelectableTableEditorModel)TableModel).FilterContext != null
                    &&  ((ISelectableTableEditorModel)TableModel).FilterContext.Length > 0));
        }

        #region OnItemsChanged

        private void OnItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            if(ItemsChanged != null)
            { 
                ItemsChanged(sender, e); 
            }
        }

        #endregion 

        #region OnPositionChanged
        protected void OnPositionChanged(object sender, PositionEventArgs e)
        {
            if (PositionChanged != null)
            {
                PositionChanged(sender, e);
            }
        }
        #endregion

        #region OnFormatChanged
        private void OnFormatChanged(object sender, FormatChangeEventArgs e)
        {
            if (FormatChanged != null)
            {
                FormatChanged(sender, e);
            }
        }
        #endregion

        #region OnFlexGridRowMenuRequested
        protected void OnFlexGridRowMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            if (FlexGridRowMenuRequested != null)
            {
                FlexGridRowMenuRequested(aobject, e);
            }
        }
        #endregion

        #region OnFlexGridCellMenuRequested
        private void OnFlexGridCellMenuRequested(object aobject, FlexGridMenuEventArgs e)
        {
            if (FlexGridCellMenuRequested != null)
            {
                FlexGridCellMenuRequested(aobject, e);
            }
        }
        #endregion

        #region OnFlexGridColumnMenuRequested
        protected void OnFlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
        {
            if (FlexGridColumnMenuRequested != null)
            {
                FlexGridColumnMenuRequested(aobject, e);
            }
        }
        #endregion

        /// <summary>
        /// Builds the context menu of a column header
        /// </summary>
        /// <param name="acolumndef"></param>
        /// <param name="colIndex"></param>
        protected System.Windows.Forms.ContextMenuStrip BuildRightClickMenu( ColumnDefinition acolumndef, int colIndex)
        {
            ContextMenuStrip menu = new ContextMenuStrip();

            #region Units
            if (acolumndef.FieldDefinition is IUnitizedFieldDefinition)
            {
                menu.Items.Add(new ToolStripMenuItem(TextManager.Current["unitsMenuItemCaption"], null, 
                    delegate(object sender, EventArgs e)  {HandleClickedMenuUnits(sender, e, acolumndef, colIndex);}));
            }
            #endregion

            #region GlobalEdit
            if (ColumnDefinitionSupportsGlobalEdit(acolumndef))
            {
                menu.Items.Add(new ToolStripMenuItem(TextManager.Current["globalEditMenuItemCaption"], null,
                   delegate(object sender, EventArgs e) {HandleGlobalEdit(sender, e, acolumndef, null);}));
               
            }
            #endregion

            #region ColumnLabel
            if (TableModel.SupportsColumnLabelEditing)
            {
                menu.Items.Add(new ToolStripMenuItem(TextManager.Current["editColumnLabelMenuItemCaption"],
                    ((Icon)GraphicResourceManager.Current["rename"]).ToBitmap(),
                    delegate(object sender, EventArgs e) {HandleEditColumnLabel(sender, e, acolumndef);}));
            }
            #endregion

            #region Sorting
            if (TableModel.SupportsSorting && TableModel is ISelectableTableEditorModel && ((ISelectableTableEditorModel)TableModel).IsSelectable(acolumndef.FieldDefinition) && acolumndef.FieldDefinition.FieldDataType != FieldDataType.Collection)
            {
                if (menu.Items.Count > 0)
                {
                    menu.Items.Add(new ToolStripSeparator());
                }
                ToolStripMenuItem sortMenu = new ToolStripMenuItem(TextManager.Current["sortMenuItemCaption"], ((Icon)GraphicResourceManager.Current["Sort"]).ToBitmap()
                    , new ToolStripMenuItem(TextManager.Current["sortAscendingMenuItemCaption"], null, delegate(object sender, EventArgs e)  {HandleSortAscending(sender, e, colIndex);})
                    , new ToolStripMenuItem(TextManager.Current["sortDescendingMenuItemCaption"], null, delegate(object sender, EventArgs e) {HandleSortDescending(sender, e, colIndex);})
                    , new ToolStripSeparator()
                    , new ToolStripMenuItem(TextManager.Current["sortCustomMenuItemCaption"], null, new EventHandler(HandleCustomSort))
                    , new ToolStripMenuItem(TextManager.Current["sortResetMenuItemCaption"], null, new EventHandler(HandleResetSort)));

                

                TableEditorFilterContext[] filterContext = ((ISelectableTableEditorModel)(TableModel)).FilterContext;
                bool filterApplied = filterContext != null && filterContext.Length != 0;

                ToolStripMenuItem filterMenu = new ToolStripMenuItem(TextManager.Current["filterMenuItemCaption", filterApplied ? TextManager.Current["filterActiveCaption"] : string.Empty], null
                    , AllowQueryBasedFiltering ? new ToolStripMenuItem(TextManager.Current["filter"], null, delegate(object sender, EventArgs e) { HandleQueryFilter(sender, e, colIndex); })
                     : new ToolStripMenuItem(TextManager.Current["filter"], null, delegate(object sender, EventArgs e) { HandleQuickFilter(sender, e, colIndex); })
                    , new ToolStripSeparator()
                    , new ToolStripMenuItem(TextManager.Current["filterResetMenuItemCaption"], null, new EventHandler(HandleResetFilter)));

                filterMenu.Tag = "Filter";

                menu.Items.AddRange(new ToolStripItem[] { sortMenu, filterMenu });
                menu.Items.Add(new ToolStripMenuItem(TextManager.Current["hfwfsc.ApplySortFilter"], null, new EventHandler(HandleApplySortFilter)));
            }
            #endregion

            #region Option Separator
            if (menu.Items.Count > 0)
            {
                menu.Items.Add(new ToolStripSeparator());
            }
            #endregion
            
            #region ColumnFreeze
            if (ColumnsFreezable && colIndex >= 0 && Grid.Columns.Count > 0 && colIndex < Grid.Columns.Count)
            {
                String freezeCaption = Grid.Columns[colIndex].Frozen ? TextManager.Current["unfreezeColumns"] 
                                                                    : TextManager.Current["freezeColumn"];
                menu.Items.Add(new ToolStripMenuItem(freezeCaption, 
                                                        ((Icon)GraphicResourceManager.Current["FreezeColumn"]).ToBitmap(), 
                                                        delegate(object sender, EventArgs e) {HandleColumn_ToggleFreeze(sender, e, colIndex);}));
                menu.Items.Add(new ToolStripSeparator());
            }
            #endregion

            #region Column Selection

            AddSelectColumnOption(colIndex, menu);
            
            #endregion
            return menu;
        }

        /// <summary>
        /// Allows subclasses to override this behavior
        /// </summary>
        /// <param name="colIndex"></param>
        /// <param name="menu"></param>
        protected virtual void AddSelectColumnOption(int colIndex, ContextMenuStrip menu)
        {
            menu.Items.Add(new ToolStripMenuItem(TextManager.Current["selectColumn"], null, delegate(object sender, EventArgs e) { HandleGrid_RightClickColumnSelect(sender, e, colIndex); }));
        }

        private void HandleColumn_ToggleFreeze(object sender, EventArgs e, int columnIndex)
        {
            if (!Grid.Columns[columnIndex].Frozen)
            {
                SetColumnFreeze(columnIndex, true);
                SetFrozenColumnIndex(columnIndex);
            }
            else
            {
                SetColumnFreeze(0, false);
                SetFrozenColumnIndex(-1);
            }
        }

        protected virtual bool AllCellsSelected()
        {
            if(GetSelectionManager() == null) { return false; }

            SelectionRangeList selRange = GetSelectionManager().GetSelectedRanges();
            if (selRange == null || selRange.Count < 1 || selRange[0] == null)
            {
                return false;
            }

            SelectionRange range = selRange[0];
            return (range.R1 == 0 && range.C1 == 0
                           && range.R2 == Grid.RowCount - 1 && range.C2 == Grid.ColumnCount - 1);
        }

        private void EndEditingInCurrentCell()
        {
            try
            {
                Grid.EndEdit();
            }
            catch (NullReferenceException ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        private Dictionary<string, DataGridViewCell> CellTemplates
        {
            get
            {
                return m_cellTemplates;
            }
        }

        private bool ShouldCommitOnLeave
        {
            get { return m_boolCommitOnLeave; }
        }

        private bool IsLayedOut
        {
            get { return m_boolIsLayedOut; }
            set { m_boolIsLayedOut = value; }
        }

        private Pair QueuedEditCell
        {
            get;
            set;
        }

        private void HandleResetFilter(object sender, EventArgs e)
        {
            if (MessageBox.Show(ParentForm,
                    TextManager.Current["filteringResetFilterPrompt"],
                    TextManager.Current["filteringResetFilterCaption"],
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ISelectableTableEditorModel tem = (ISelectableTableEditorModel)TableModel;
                tem.FilterContext = new TableEditorFilterContext[0];

                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    tem.ApplySortFilter();
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }

                FullRefresh();
            }
        }


        private void HandleQuickFilter(object sender, EventArgs e, Int32 colIndex)
        {
            FilterEditorForm feFilter =
                    new FilterEditorForm(new PreInitializedSyrofenFormModel("CustomFilter"));

            ITableEditorModel tem = new FilteringTableEditorModel(TableModel,
                                       (ColumnDefinition)TableModel.ColumnDefinitions[colIndex], string.Empty);

            feFilter.TableEditorModel = tem;

            if(feFilter.ShowDialog() == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                tem.Commit();
                Cursor.Current = Cursors.Default;
                FullRefresh();
            }
        }

        private void HandleQueryFilter(object sender, EventArgs e, Int32 colIndex)
        {
            ISelectableTableEditorModel ismodel = (ISelectableTableEditorModel)(TableModel);
            TableEditorFilterContext[] ctx = ismodel.FilterContext;

            DomainQueryElement dqe = new DomainQueryElement();
            dqe.DomainElementTypeId = ((IDomainElementEditorModel)(TableModel)).ElementTypeID;

            // If this is an AlternativeRecordTableEditorModelBase, we need to specifically set queries so that they are
            // always internally stored as alternative specific and not as hydraulic element queries
            if(TableModel is AlternativeRecordTableEditorModelBase)
            {
                AlternativeRecordTableEditorModelBase arm = (AlternativeRecordTableEditorModelBase)TableModel;
                dqe.AlternativeId = arm.AlternativeId;
                dqe.AlternativeTypeId = arm.AlternativeTypeId;
            }

            QueryBuilderFormModel fm = null;
            if(TableModel is FlexTableEditorModel)
            {
                fm = new QueryBuilderFormModel(dqe, null,
                        ((FlexTableEditorModel)TableModel).ContextProject, ((FlexTableEditorModel)TableModel).ContextProject.ScenarioManager.ActiveScenarioID);
            }
            else
            {
                fm = new QueryBuilderFormModel(dqe, null, QueryModelingElementType == ModelingElementType.DomainElement);
            }

            QueryBuilderForm qsf = new QueryBuilderForm(fm);
            qsf.StartPosition = FormStartPosition.CenterParent;

            // We know there is only going to be one, since we do not combine filters
            if (ctx != null && ctx.Length == 1 && ctx[0].IsQueryBased)
            {
                dqe.SQLStatement = ctx[0].SQLString;
            }

            ColumnDefinition selColDef = (ColumnDefinition)TableModel.ColumnDefinitions[colIndex];
            Int32 position = 0;
            for (Int32 i = 0; i < fm.QueryFieldListViewEditorModel.Fields.Count; i++)
            {
                IField f = fm.QueryFieldListViewEditorModel.GetFieldAt(i);
                if (f.Name.Equals(selColDef.FieldDefinition.Name))
                {
                    position = i;
                    break;
                }
            }

            fm.QueryFieldListViewEditorModel.Position = position;

            if (FormLibrary.ShowDialog(qsf, this, true) == DialogResult.OK)
            {
                if (fm.QueryElement.SQLStatement != null
                    && fm.QueryElement.SQLStatement != ""
                    && fm.QueryElement.SQLStatement != String.Empty)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    FilteringTableEditorModel tem = new FilteringTableEditorModel(TableModel, fm.QueryElement);
                    tem.Commit();
                    Cursor.Current = Cursors.Default;

                    FullRefresh();
                }
            }
        }

        private void HandleResetSort(object sender, EventArgs e)
        {
            ISelectableTableEditorModel tem = (ISelectableTableEditorModel)TableModel;
            tem.SortContext = new TableEditorSortContext[0];

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                tem.ApplySortFilter();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            FullRefresh();
        }

        private void HandleCustomSort(object sender, EventArgs e)
        {
            FilterSortFormLibrary.OpenCustomSortForm(TableModel, this);
        }
        #region Fields

        private delegate void RedimensionGrid();

        private bool m_handlingItemsChanged = false;
        protected bool m_mouseIsDown = false;
        private int m_unsharedCounter = 0;
        protected bool m_isUpdatingPosition = false;
        private bool m_boolIsDockingWindow = false;
        private bool m_boolCommitOnLeave = false;
        private ITableEditorModel m_tablemodel = null;
        private bool m_boolIsLayedOut = false;

        private Dictionary<string, DataGridViewCell> m_cellTemplates;

        private Dictionary<string, DataGridViewCellStyle> m_styleTemplates;
        protected SelectionMode m_selectionMode = SelectionMode.None;
        private bool m_isBatchEditingRange = false;
        private bool m_allowQueryBasedFiltering = false;
        private IApplicationModel m_applicationModel = null;
        private ModelingElementType m_queryModelingElementType = ModelingElementType.DomainElement;
        private bool m_boolAllowGlobalEdit = true;
        protected bool m_gridRegisterSelectionOnCellChange = true;

        private SizeF m_currentScaleFactor = new SizeF(1, 1);
        private bool m_boolRefreshAfterGlobalEdit = false;

        private bool m_newRowDirty = false;

        private bool m_boolInitializingColumns = false;

        private bool m_ignoreReorder = false;
        private int m_currentColumnClicked = -1;
        private bool m_clickHoldInColumn = false;
        private bool m_columnsFreezable = false;

        private Int32 m_frozenColumnIndex = -1;

        private IProcessInProgress m_process = null;
        private Boolean m_canceled = false;
 
        #endregion

        #region WinFormComponents
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected DataGridViewDB m_gridControl;
        #endregion

        public enum FlexGridControlCopyBehaviors
        {
            DontIncludeHeaders,
            IncludeHeaders,
            SmartIncludeHeaders,
            Delimited = 3,
            IncludeAll = 4,
            // The copy the energy costs grid (217) asks for, which copies the selection without headers.
            CopyToClipboard = 21701,
        }

        public enum SelectionMode
        {
            Cell,
            Row,
            ListView,
            None,
        }
    }
}
