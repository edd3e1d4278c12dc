/*
 * Shows the rows of an IListViewEditorModel in a details-view ListViewEx and keeps the two in step
 * in both directions. BindToListViewModel, run on Load, subscribes to the model's events and
 * builds columns and items from its column definitions, after which model events drive incremental
 * item updates, focus changes and header relabelling. User actions in the list (selection,
 * checkbox clicks, label edits, header clicks, Delete, context menu) are turned into model calls
 * such as setting Position, SetCheckedAt, SetRowLabelAt, ApplySortFilter and RemoveIndices. The
 * flags UpdatingListView and m_shouldProcessSelectedIndexChanged mute list view events while the
 * control itself changes the list, so those changes are not written back to the model. The model
 * must be assigned before Load or before an explicit BindToListViewModel call, and disposing the
 * control also disposes the model.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using SortOrder = Syrofen.Support.Support.SortOrder;

namespace Syrofen.Framework.Windows.Forms.Components
{
	using Application = System.Windows.Forms.Application;
    public class ListViewControl : UserControl
    {
        #region Public Events

        [Category("Syrofen")]
        public event ItemsChangedEventHandler ItemsChanged;

        [Category("Syrofen")]
        public event PositionChangeHandler PositionChanged;

        [Category("Syrofen")]
        public event FormatChangeHandler FormatChanged;

        [Category("Syrofen")]
        public event SelectionEditedEventHandler SelectionEdited;

        [Category("Syrofen")]
        public event ListViewControlMenuRequestedHandler MenuRequested;

        [Category("Syrofen")]
        public event CancelEventHandler ConfirmDeleteRequested;

        #endregion Public Events

        #region Fields

        /// <summary>
        /// While false, SelectedIndexChanged does not copy the selection into the model position;
        /// it is cleared around programmatic selection clears and item removal.
        /// </summary>
        protected bool                m_shouldProcessSelectedIndexChanged = true;
        private IListViewEditorModel  m_listViewEditorModel;
        private bool                  m_boolOverrideDoubleClick;
        private ImageList             m_listViewLargeImageList;
        private ImageList             m_listViewSmallImageList;
        protected ListViewEx          m_listView;

        private SortOrder             m_lastSort = SortOrder.Ascending;

        private Container components;
        /// <summary>
        /// Column definitions whose field is unitized, filled by InitializeListViewColumns and
        /// emptied on unbind.
        /// </summary>
        private IHmIDToObjectDictionary m_dictionaryUnitizedFields;

        private delegate void DelayedItemCheckInvoker(int itemindex, bool itemChecked);

        /// <summary>
        /// Set when the selection changed while the list view lacked focus; the next Enter then
        /// pushes the selection into the model position.
        /// </summary>
        private bool m_shouldUpdatePosition;
        /// <summary>
        /// True only while a mouse-up is pushing the position into the model, so the resulting
        /// PositionChanged does not force a selection in multi-select mode.
        /// </summary>
        private bool m_handlingPositionChangeOnMouseUp;
        /// <summary>
        /// True while the control itself fills or updates items, so ItemCheck events raised by that
        /// work are ignored.
        /// </summary>
        private bool m_updatingListView;
        private bool m_bIsBoundToListViewModel;
        private ProcessAnimationForm m_processanimationform;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds the child list view, turns the Properties context menu item on by default and
        /// switches on double buffering to reduce flicker during bulk updates.
        /// </summary>
        public ListViewControl() {
            InitializeComponent();
            IncludeEditContextMenuItem = true;
            ControlLibrary.SetDoubleBuffering(ListView, true);
        }

        #endregion Constructors

        #region Public Properties

        [Category("Syrofen")]
        public IListViewEditorModel ListViewModel 
        {
          // Setting the model does not bind to it; BindToListViewModel must run afterwards, which
          // Load does once.
          get { return m_listViewEditorModel; }
          set 
          { 
              m_listViewEditorModel = value; 
          }
        }

        public bool OverrideDoubleClick
        {
            get { return m_boolOverrideDoubleClick; }
            set { m_boolOverrideDoubleClick = value; }
        }

        /// <summary>
        /// Reads and writes go straight to the model's Position; with no model the getter returns
        /// -1 and the setter does nothing.
        /// </summary>
        public int Position 
        {
            get 
            {
                if (ListViewModel != null)
                {
                    return ListViewModel.Position;
                }

                return -1;
            }
            set 
            { 
                if (ListViewModel != null)
                {
                    ListViewModel.Position = value;
                }
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Invalidates, paints at once and refreshes the control and its children; the trace line
        /// names the model for debugging.
        /// </summary>
        public virtual void FullRefresh()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug1, ListViewModel, "FullRefresh");

            this.Invalidate();
            this.Update();
            this.Refresh();
        }

        /// <summary>
        /// Rebuilds every column header from the model's definitions, so changed unit labels and
        /// widths show up, without touching the items.
        /// </summary>
        public void RefreshUnitizedColumns()
        {
            ListView.Columns.Clear();

            InitializeListViewColumns();
            FullRefresh();
        }

        /// <summary>
        /// Rewrites one cell from the model, doing nothing when the row or column is out of range.
        /// Column 0 holds the row label; any other column shows the value of the column definition
        /// at the same index, so a call with (3, 2) shows definition 2's value for row 3.
        /// </summary>
        public void RefreshListView(int aintPosition, int aintColumnIndex)
        {
            if (aintPosition < 0 || aintPosition > ListView.Items.Count - 1)
            {
                return;
            }

            if (aintColumnIndex < 0 || aintColumnIndex > ListView.Columns.Count - 1)
            {
                return;
            }
            
            if (aintColumnIndex == 0)
            {
                ListView.Items[aintPosition].SubItems[0].Text = ListViewModel.GetRowLabelAt(aintPosition);
            }
            else
            {
                ListView.Items[aintPosition].SubItems[aintColumnIndex].Text = 
                        ((ColumnDefinition)ListViewModel.ColumnDefinitions[aintColumnIndex]).GetValueAt(aintPosition).ToString();
            }
        }
        
        /// <summary>
        /// Binds once: a missing model or an existing binding returns early. It subscribes to model
        /// events, copies the model's capabilities into list view settings, then rebuilds columns
        /// and items.
        /// </summary>
        public virtual void BindToListViewModel()
        {
            if (ListViewModel == null)
            {
                return;
            }

            if (IsBoundToListViewModel) {
                return;
            }

            IsBoundToListViewModel = true;

            AddEventHandlers();

            ListView.AllowColumnReorder = ListViewModel.SupportsColumnReordering;
            ListView.CheckBoxes = ListViewModel.SupportsCheckBoxes;
            // Header clicks are only enabled when the model can sort; m_listView_ColumnClick does
            // the sorting.
            ListView.HeaderStyle = (ListViewModel.SupportsSorting) ? ColumnHeaderStyle.Clickable : ColumnHeaderStyle.Nonclickable;
            ListView.LabelEdit = ListViewModel.SupportsRowLabelEditing;

            ListViewLibrary.SetLabelTipStyle(ListView);
            UpdateListView();
        }

        /// <summary>
        /// Writes a tab-separated table to the clipboard, one line per row, with the last column
        /// ending the line instead of taking a tab. Values come from the model's column
        /// definitions, so hidden formatting in the list view is not copied; with useSelection only
        /// selected row indices are written.
        /// </summary>
        public void CopyToClipboard(bool includeHeaders, bool useSelection)
        {
            StringBuilder sb = new StringBuilder();
            string columnSeparator = "\t";
            if (includeHeaders)
            {
                // All but the last header get a trailing tab; the last one ends the header line.
                for (int i = 0; i < ListViewModel.ColumnDefinitions.Count - 1; i++)
                {
                    ColumnDefinition cd = ((ColumnDefinition)ListViewModel.ColumnDefinitions[i]);
                    sb.Append(cd.Label + columnSeparator);
                }
                sb.AppendLine(((ColumnDefinition)ListViewModel.ColumnDefinitions[ListViewModel.ColumnDefinitions.Count - 1]).Label);
            }

            if (useSelection)
            {
                // SelectedIndices are list view positions and are used directly as model row
                // indices, which relies on list and model rows being in the same order.
                for (int selectionIndex = 0; selectionIndex < ListView.SelectedIndices.Count; selectionIndex++)
                {
                    int itemIndex = ListView.SelectedIndices[selectionIndex];
                    for (int j = 0; j < ListViewModel.ColumnDefinitions.Count - 1; j++)
                    {
                        ColumnDefinition cd = ((ColumnDefinition)ListViewModel.ColumnDefinitions[j]);
                        sb.Append(cd.GetValueAt(itemIndex).ToString() + columnSeparator);
                    }
                    sb.AppendLine(((ColumnDefinition)ListViewModel.ColumnDefinitions[ListViewModel.ColumnDefinitions.Count - 1]).GetValueAt(itemIndex).ToString());
                }
            }
            else
            {
                for (int i = 0; i < ListViewModel.Count; i++)
                {
                    for (int j = 0; j < ListViewModel.ColumnDefinitions.Count - 1; j++)
                    {
                        ColumnDefinition cd = ((ColumnDefinition)ListViewModel.ColumnDefinitions[j]);
                        sb.Append(cd.GetValueAt(i).ToString() + columnSeparator);
                    }
                    sb.AppendLine(((ColumnDefinition)ListViewModel.ColumnDefinitions[ListViewModel.ColumnDefinitions.Count - 1]).GetValueAt(i).ToString());
                }
            }
            Clipboard.SetText(sb.ToString(), TextDataFormat.Text);
        }

        /// <summary>
        /// Undoes the binding: unsubscribes from the model, forgets unitized columns and removes
        /// the column headers, so a later BindToListViewModel rebuilds everything.
        /// </summary>
        public void UnbindToListViewModel() 
        {
            if (ListViewModel == null)
            {
                return;
            }
            
            RemoveEventHandlers();
            UnitizedColumns.Clear();
            ListView.Columns.Clear();

            IsBoundToListViewModel = false;
        }

        #region Inner Classes       ////////////////////////////////////////
        
        /// <summary>
        /// Asks the user to confirm a delete and returns true when the answer is anything but Yes,
        /// so the result can serve as a cancel flag.
        /// </summary>
        public bool StandardStoredConfirmationDeletePromptHandler()
        {
            return (MessageBoxLibrary.ShowDeleteConfirmationResponseMessageBox(this) != DialogResult.Yes); 
        }

        /// <summary>
        /// Same pattern for undoing a delete: true means the user did not answer Yes.
        /// </summary>
        public bool StandardStoredConfirmationUndoDeletePromptHandler()
        {
            return (MessageBoxLibrary.ShowDeleteUndoConfirmationResponseMessageBox(this) != DialogResult.Yes); 
        }

        #endregion Inner Classes

        #endregion Public Methods

        #region Protected Properties

        protected bool IsBoundToListViewModel
        {
            get { return m_bIsBoundToListViewModel; }
            set { m_bIsBoundToListViewModel = value; }
        }

        protected bool UpdatingListView
        {
            get { return m_updatingListView; }
            set { m_updatingListView = value; }
        }

        #endregion Protected Properties

        #region Private Methods

        /// <summary>
        /// The first binding happens here, so a model assigned after Load needs an explicit
        /// BindToListViewModel call.
        /// </summary>
        private void ListViewControl_Load(object sender, EventArgs e)
        {
		    BindToListViewModel();
        }

        /// <summary>
        /// Override point for subclasses that subscribe to more than the model's events;
        /// RemoveEventHandlers must mirror it.
        /// </summary>
        protected virtual void AddEventHandlers()
        {
            AddListViewModelEventHandlers();
        }

        /// <summary>
        /// Subscribes this control to the model's item, position and format notifications;
        /// RemoveListViewModelEventHandlers removes the same three.
        /// </summary>
        protected virtual void AddListViewModelEventHandlers()
        {
            if (ListViewModel != null)
            {
                ListViewModel.ItemsChanged += new ItemsChangedEventHandler(HandleListViewModel_ItemsChanged);
                ListViewModel.PositionChanged += new PositionChangeHandler(HandleListViewModel_PositionChanged);
                ListViewModel.FormatChanged += new FormatChangeHandler(HandleListViewModel_FormatChanged);
            }
        }

        protected virtual void RemoveEventHandlers()
        {
            RemoveListViewModelEventHandlers();
        }
        
        protected virtual void RemoveListViewModelEventHandlers()
        {
            if (ListViewModel != null)
            {
                ListViewModel.ItemsChanged -= new ItemsChangedEventHandler(HandleListViewModel_ItemsChanged);
                ListViewModel.PositionChanged -= new PositionChangeHandler(HandleListViewModel_PositionChanged);
                ListViewModel.FormatChanged -= new FormatChangeHandler(HandleListViewModel_FormatChanged);
            }
        }

        /// <summary>
        /// Clears the selection without the model position following it. The flag is restored only
        /// if it was true on entry, so a call nested inside another suppressed section leaves it
        /// false.
        /// </summary>
        protected virtual void ListViewSelectedItemsClear() {
            bool currentShouldProcessSelectedIndexChanged = m_shouldProcessSelectedIndexChanged;
            m_shouldProcessSelectedIndexChanged = false;
            try {
                ListView.SelectedItems.Clear();
            } finally {
                if (currentShouldProcessSelectedIndexChanged) {
                    m_shouldProcessSelectedIndexChanged = true;
                }
            }
        }

        /// <summary>
        /// Applies a model item notification to the list view, then always forwards it through
        /// ItemsChanged.
        /// </summary>
        protected virtual void HandleListViewModel_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            switch (e.ItemChangeType) {
                case ItemChangeType.ItemsModified:
                    ListViewItemsChangedEventArgs args;
                    if (e is ListViewItemsChangedEventArgs) {
                        args = (e as ListViewItemsChangedEventArgs);
                    } else {
                        // Plain ItemsChanged args carry no attribute flags, so checks, labels and
                        // fields are all refreshed; images are refreshed only when the model sends
                        // ListViewItemsChangedEventArgs with ImageChanged.
                        args = new ListViewItemsChangedEventArgs(e.ItemChangeType, e.ItemIndices, ListViewItemAttributeChangeType.CheckChanged | ListViewItemAttributeChangeType.LabelChanged | ListViewItemAttributeChangeType.FieldsChanged);
                    }
                    UpdateListViewItems(args);
                    break;
                case ItemChangeType.ItemsAdded:
                    // The selection is cleared quietly, and new rows are appended to the end of
                    // the list in the order the model gives their indices.
                    ListViewSelectedItemsClear();
                    AppendListViewItems(e.ItemIndices);
                    break;
                case ItemChangeType.ItemsRemoved:
                    // Indices are copied and sorted ascending so they can be removed from the
                    // highest down; removing {2, 5, 7} as 7, 5, 2 keeps each remaining index
                    // pointing at the intended row.
                    int[] removeIndices = new int[e.ItemIndices.Count];
                    e.ItemIndices.CopyTo(removeIndices, 0);
                    Array.Sort(removeIndices);
                    ListView.BeginUpdate();
                    m_shouldProcessSelectedIndexChanged = false;
                    try {
                        // clear the selection state before we remove the selected items
                        // this is necessary to prevent an odd behavior in MultiSelect lists when only some items are selected and one is removed
                        if (ListView.MultiSelect) {
                            ListView.SelectedItems.Clear();
                        }

                        // remove the items
                        for (int i = removeIndices.Length - 1; i >= 0; --i)
                        {
					        int index = removeIndices[i];
					        ListView.Items.RemoveAt(index);
                        }
                    } finally {
                        ListView.EndUpdate();    
                        // Selection processing is switched back on unconditionally once removal
                        // finishes.
                        m_shouldProcessSelectedIndexChanged = true;    
                    }

                    break;
                case ItemChangeType.ItemsReset:
                    // A reset rebuilds columns and all items from scratch.
                    UpdateListView();
                    break;
                default:
                    break;
            }

            OnItemsChanged(sender, e);
        }

        /// <summary>
        /// Brings the model's current row into view and gives it focus, selecting it only when
        /// ShouldSelectOnPositionChanged allows. An out-of-range position changes nothing in the
        /// list, but the event is still forwarded.
        /// </summary>
        private void HandleListViewModel_PositionChanged(object sender, PositionEventArgs e)
        {
            if (e.Position > -1 && e.Position < ListView.Items.Count)
            {
                ListViewItem li = ListView.Items[e.Position];
                li.EnsureVisible();
                li.Focused = true;
                
                if (ShouldSelectOnPositionChanged())
                {
                    li.Selected = true;
                    li.Focused = true;
                }
            }
            
            OnPositionChanged(sender, e);
        }

        /// <summary>
        /// A single-select list always follows the model position. A multi-select list only selects
        /// the row when nothing is selected and the change did not come from the user's own
        /// mouse-up, so an existing multi-row selection is left alone.
        /// </summary>
        private bool ShouldSelectOnPositionChanged()
        {
            if (m_listView.MultiSelect == false)
            {
                return true;
            }

            return m_listView.SelectedIndices.Count == 0 && m_handlingPositionChangeOnMouseUp == false;
        }

        /// <summary>
        /// Repaints and relabels the headers so new display units appear, then forwards the
        /// notification.
        /// </summary>
        private void HandleListViewModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            this.Refresh();
            UpdateUnitizedColumns();

            if (FormatChanged != null)
            {
                FormatChanged(aobject, afea);
            }
        }

        /// <summary>
        /// Relabels every column, not only unitized ones; GetUnitizedLabel returns the plain label
        /// for other columns. It expects one header per column definition, in the same order.
        /// </summary>
        private void UpdateUnitizedColumns()
        {
            for (int cdIndex = 0; cdIndex < ListViewModel.ColumnDefinitions.Count; cdIndex++)
            {
                ColumnDefinition cd = (ColumnDefinition)ListViewModel.ColumnDefinitions[cdIndex];

                this.ListView.Columns[cdIndex].Text = GetUnitizedLabel(cd);
            }
        }

        private IHmIDToObjectDictionary UnitizedColumns
        {
            get { return m_dictionaryUnitizedFields; }
        }

        /// <summary>
        /// Raises ItemsChanged only when someone has subscribed.
        /// </summary>
        protected void OnItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            if (ItemsChanged != null)
            {
                ItemsChanged(sender, e);
            }
        }

        protected void OnPositionChanged(object sender, PositionEventArgs e)
        {
            if(PositionChanged != null)
            {
                PositionChanged(sender, e);
            }
        }

        /// <summary>
        /// Builds one header per column definition and replaces the existing headers in one batch.
        /// UpdatingListView stays set throughout so check events raised meanwhile are ignored.
        /// </summary>
        protected void InitializeListViewColumns()
        {
            UpdatingListView = true;
            try {
                // setup the columns for the item list
                ColumnHeader[] columns = new ColumnHeader[ListViewModel.ColumnDefinitions.Count];
                int index = 0;
                // The unitized map is recreated on each rebuild, so it always matches the current
                // definitions.
                m_dictionaryUnitizedFields = new HmIDToObjectHashtable(ListViewModel.ColumnDefinitions.Count);
                foreach (ColumnDefinition column in ListViewModel.ColumnDefinitions)
                {
                    ColumnHeader header = new ColumnHeader();
                    header.Text = column.Label;

                    // if this column's value is unit aware then add a unit label to its header
                    if(column.FieldDefinition is IUnitizedFieldDefinition)
                    {
                        header.Text = GetUnitizedLabel(column);

                        // save the unitized fields so we can keep it up to date
                        UnitizedColumns.Add((index + 1), column);
                    }
                    
                    // A Width of -1 means the width is derived from the font: 10 characters at an
                    // 8.25 point font gives (int)82.5 = 82 pixels.
                    header.Width = (column.Width != -1) ? column.Width : 
                                   (int)(column.WidthInCharacters * this.Font.Size);
                    
                    // Alignment values outside the three cases keep the header's default
                    // alignment.
                    switch(column.HorizontalAlignment)
                    {
                        case ColumnDefinitionHorizontalAlignment.Left:
                            header.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
                            break;
                        case ColumnDefinitionHorizontalAlignment.Center:
                            header.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
                            break;
                        case ColumnDefinitionHorizontalAlignment.Right:
                            header.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
                            break;
                    }

                    columns[index] = header;
                    index++;
                }

                ListView.BeginUpdate();
                if (ListView.Columns.Count > 0) {
                    ListView.Columns.Clear();
                }
                ListView.Columns.AddRange(columns);
                ListView.EndUpdate();
            } finally {
                UpdatingListView = false;
            }
        }

        /// <summary>
        /// Appends the localized display-unit suffix to the column label when the field is
        /// unitized, its display unit is neither unitless nor none, and formatting does not switch
        /// unit text off; otherwise the label is returned unchanged.
        /// </summary>
        private string GetUnitizedLabel(ColumnDefinition acd)
        {
            string label = acd.Label;

            IUnitizedFieldDefinition ufd = acd.FieldDefinition as IUnitizedFieldDefinition;
            if(ufd != null && ufd.DisplayUnit != Unit.UnitlessUnit && ufd.DisplayUnit != Unit.None )
            {
                bool showDisplayUnitText = true;
                if (ufd is IUnitizedFieldDefinitionWithFormatting) {
                    showDisplayUnitText = ((IUnitizedFieldDefinitionWithFormatting)ufd).ShowDisplayUnitText;
                }

                if (showDisplayUnitText == true)
                {
                    // The suffix comes from a localized format string filled with the unit's
                    // label, so its position and brackets depend on the text resources.
                    label += TextManager.Current["hfwfc.UnitizedFieldDefinitionDisplayLabelFormat", ufd.DisplayUnitLabel];
                }
            }

            return label;
        }

        /// <summary>
        /// Rewrites only the attributes the change flags name for each listed row, reading the new
        /// values from the model. Any label edit in progress is cancelled first so it cannot
        /// overwrite the refreshed text.
        /// </summary>
        private void UpdateListViewItems(ListViewItemsChangedEventArgs e)
        {
            ListViewLibrary.CancelLabelEdit(ListView);

            if(e.ItemIndices.Count > 1)
            {
                // The wait cursor is shown for more than one row; painting is suspended only above
                // 20 rows, so small batches avoid the extra BeginUpdate/EndUpdate work.
                Cursor.Current = Cursors.WaitCursor;
            }

            bool multipleItemsChanging = e.ItemIndices.Count > 20;
            bool hasNewImageIndexes = (e.ItemAttributeChangeType & ListViewItemAttributeChangeType.ImageChanged) == ListViewItemAttributeChangeType.ImageChanged;
            bool hasNewCheckedValues = (e.ItemAttributeChangeType & ListViewItemAttributeChangeType.CheckChanged) == ListViewItemAttributeChangeType.CheckChanged;
            bool hasNewLabels = (e.ItemAttributeChangeType & ListViewItemAttributeChangeType.LabelChanged) == ListViewItemAttributeChangeType.LabelChanged;
            bool hasNewSubItems = (e.ItemAttributeChangeType & ListViewItemAttributeChangeType.FieldsChanged) == ListViewItemAttributeChangeType.FieldsChanged;

            if(multipleItemsChanging) {
                ListView.BeginUpdate();
            }

            UpdatingListView = true;
            try 
            {
                for(int i = 0; i < e.ItemIndices.Count; ++i)
                {
                    int itemIndex = (int)e.ItemIndices[i];
                    ListViewItem item = ListView.Items[itemIndex];

                    if(hasNewImageIndexes)
                    {
                        item.ImageIndex = ListViewModel.GetIndexOfImageAt(itemIndex);
                    }

                    if(hasNewCheckedValues)
                    {
                        item.Checked = ListViewModel.GetCheckedAt(itemIndex);
                    }

                    if(hasNewLabels || hasNewSubItems)
                    {
                        for(int j = 0; j < ListView.Columns.Count; ++j)
                        {
                            // Column 0 carries the row label; every other column maps to the
                            // column definition at the same index.
                            int subItemIndex = this.ListView.Columns[j].Index;
                            if (subItemIndex == 0) 
                            {
                                if (hasNewLabels) 
                                {
                                    item.SubItems[subItemIndex].Text = ListViewModel.GetRowLabelAt(itemIndex);
                                }

                            }
                            else if (hasNewSubItems) 
                            {
                                item.SubItems[subItemIndex].Text = 
                                        ((ColumnDefinition)ListViewModel.ColumnDefinitions[subItemIndex]).GetValueAt(itemIndex).ToString();
                            }
                        }
                    }
                }
            }
            finally
            {
                // Flags, painting and cursor are restored in finally, so an exception from the
                // model leaves the list usable.
                UpdatingListView = false;

                if(multipleItemsChanging) {
                    ListView.EndUpdate();
                }

                if(e.ItemIndices.Count > 1)
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Creates one list item per model index and adds them all in a single AddRange at the end
        /// of the list, while painting is suspended and check events are ignored.
        /// </summary>
        protected virtual void AppendListViewItems(IList aindices)
        {
            ListViewLibrary.CancelLabelEdit(ListView);

            UpdatingListView = true;
            try 
            {
                ListViewItem[] newItems = new ListViewItem[aindices.Count];
                // One buffer is reused for every row and overwritten column by column before each
                // ListViewItem is built from it.
                string[] subitems = new string[ListViewModel.ColumnDefinitions.Count + 1];

                Cursor.Current = Cursors.WaitCursor;
                ListView.BeginUpdate();

                bool supportsCheckBoxes = ListViewModel.SupportsCheckBoxes;
                for(int i = 0; i < aindices.Count; ++i)
                {
                    int itemIndex = (int)aindices[i];

                    for(int j = 0; j < ListView.Columns.Count; ++j)
                    {
                        int subItemIndex = this.ListView.Columns[j].Index;
                        if (subItemIndex == 0)
                        {
                            subitems[0] = ListViewModel.GetRowLabelAt(itemIndex);
                        } 
                        else 
                        {
                            subitems[subItemIndex] = ((ColumnDefinition)ListViewModel.ColumnDefinitions[subItemIndex]).GetValueAt(itemIndex).ToString();
                        }
                    }

                    var item = new ListViewItem(subitems);
                    newItems[i] = item;
                    
                    if(supportsCheckBoxes) {
                        // Checked is set while UpdatingListView is true, so m_listView_ItemCheck
                        // ignores it and nothing is written back to the model.
                        item.Checked = ListViewModel.GetCheckedAt(itemIndex);
                    }

                    item.ImageIndex = ListViewModel.GetIndexOfImageAt(itemIndex);
                }

                ListView.Items.AddRange(newItems);
                ListView.EndUpdate();

                Cursor.Current = Cursors.Default;
            }
            finally
            {
                UpdatingListView = false;
            }
        }

        /// <summary>
        /// Fully rebuilds the list from the model: clears items, rebuilds headers, appends rows 0
        /// to Count-1, then focuses and selects the model's current row if it is in range.
        /// PositionChanged is raised at the end even when the position is -1.
        /// </summary>
        protected virtual void UpdateListView()
        {
            int[] itemIndices = new int[ListViewModel.Count];
            for(int i = 0; i < ListViewModel.Count; ++i)
            {
                itemIndices[i] = i;
            }

            ListView.BeginUpdate();
            ListView.Items.Clear();
            ListView.EndUpdate();

            InitializeListViewColumns();
            AppendListViewItems(itemIndices);

            if(ListViewModel.Position != -1 && ListViewModel.Position < ListViewModel.Count)
            {
                ListViewItem li = ListView.Items[ListViewModel.Position];
                li.Focused = true;
                li.Selected = true;
                li.Focused = true;
                li.EnsureVisible();
            }

            OnPositionChanged(ListViewModel, new PositionEventArgs(ListViewModel.Position));
        }

        /// <summary>
        /// Raises SelectionEdited with the model's current position, not the clicked item's index.
        /// </summary>
        private void OnSelectionEdited(object sender)
        {
            if (SelectionEdited != null)
            {
                SelectionEdited(sender, new SelectionEditedEventArgs(ListViewModel.Position));
            }
        }

        /// <summary>
        /// When checkboxes are shown, double-click does nothing unless OverrideDoubleClick is set;
        /// otherwise it asks to edit properties if CanEditProperties allows it.
        /// </summary>
        internal void ListView_DoubleClickEvent(Object sender, EventArgs e)
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, "ListView_DoubleClickEvent");
            
            if (ListView.CheckBoxes == true && OverrideDoubleClick == false)
            {
                return;
            }

            if (CanEditProperties())
            {
                OnSelectionEdited(ListViewModel);
            }
        }

        /// <summary>
        /// A null label means the edit ended without a new text. The edit is also cancelled when
        /// the model rejects the new label, so the list view keeps the old text.
        /// </summary>
        private void m_listView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if(e.Label == null || ListViewModel.SetRowLabelAt(e.Item, e.Label) == false)
            {
              e.CancelEdit = true;
            }
        }

        /// <summary>
        /// Sorts the model by the clicked column, for ISelectableTableEditorModel only. One
        /// LastSort value is shared by all columns and flips after each sort, so the first click
        /// sorts ascending, the next descending, even when the second click is on a different
        /// column.
        /// </summary>
        private void m_listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (ListViewModel is ISelectableTableEditorModel)
            {
                bool sortAnimate = false;

                // Above 1000 rows a progress form is shown while the sort runs.
                if(this.ListViewModel.Count > 1000) 
                {
                    StartAnimation(TextManager.Current["ListViewModelSort"]);
                    sortAnimate = true;
                }

                ISelectableTableEditorModel stem = (ISelectableTableEditorModel)ListViewModel;
                TableEditorSortContext sc = new TableEditorSortContext((ColumnDefinition)ListViewModel.ColumnDefinitions[e.Column], LastSort);
                // The sort context is replaced, not extended, so only the clicked column is sorted
                // on.
                stem.SortContext = new TableEditorSortContext[] {sc};
                stem.ApplySortFilter();
                
                if (LastSort == SortOrder.Ascending)
                {
                    LastSort = SortOrder.Descending;
                }
                else
                {
                    LastSort = SortOrder.Ascending;
                }

                if (sortAnimate)
                {
                    StopAnimation();
                }

                this.Invalidate();
                this.Update();
                this.Refresh();
            }
        }

        /// <summary>
        /// Ignores checks made by the control itself, and otherwise passes the new state to
        /// DoDelayedItemCheck after the current event has finished.
        /// </summary>
        private void m_listView_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (UpdatingListView)
            {
                return;
            }

            bool itemChecked = (e.NewValue == CheckState.Checked);
            //Delay setting the checked state until after the system has a chance to repaint the control. Otherwise the system calls OnItemCheck again for some reason after
            // the method exits. 
            BeginInvoke(new DelayedItemCheckInvoker(DoDelayedItemCheck), new object[] { e.Index, itemChecked });
        }

        /// <summary>
        /// Writes the checked state to the model only when it differs, so an unchanged value does
        /// not trigger a model notification and row refresh.
        /// </summary>
        private void DoDelayedItemCheck(int itemindex, bool itemChecked)
        {
            // check if item there already so to not cause refresh of unchanged items and overhead
            if (ListViewModel.GetCheckedAt(itemindex) != itemChecked)
            {
                ListViewModel.SetCheckedAt(itemindex, itemChecked);    
            }   
        }

        /// <summary>
        /// Marks the position update as caused by a mouse-up for the length of the call, so
        /// ShouldSelectOnPositionChanged can leave a multi-row selection alone.
        /// </summary>
        protected void UpdateEditorModelPositionOnMouseUp()
        {
            m_handlingPositionChangeOnMouseUp = true;
            try {
                UpdateEditorModelPosition();
            } finally {
                m_handlingPositionChangeOnMouseUp = false;   
            }
        }

        /// <summary>
        /// Copies the list view's current row into the model. Multi-select uses the focused item,
        /// or -1 when none; single-select uses the selected item only when exactly one is selected,
        /// and otherwise leaves the position unchanged.
        /// </summary>
        protected virtual void UpdateEditorModelPosition()
        {
            if (ListView.MultiSelect)
            {
                ListViewItem focusedItem = m_listView.FocusedItem;

                int newPosition = focusedItem == null ? -1 : focusedItem.Index;

                ListViewModel.Position = newPosition;
            }
            else if(ListView.SelectedItems.Count == 1)
            {
                int selectedIndex = ListView.SelectedIndices[0];

                ListViewModel.Position = selectedIndex;
            }
        }

        /// <summary>
        /// Pushes the selection into the model only while the list view has focus; otherwise it
        /// records a pending update for m_listView_Enter.
        /// </summary>
        protected virtual void m_listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(!m_shouldProcessSelectedIndexChanged)
            {
                return;
            }

            if (ListView.Focused) {
                UpdateEditorModelPosition();
            } else {
                m_shouldUpdatePosition = true;
            }
        }

        /// <summary>
        /// Applies a selection change made while the list lacked focus, then clears the pending
        /// flag in every case.
        /// </summary>
        private void m_listView_Enter(object sender, EventArgs e)
        {
            if (m_shouldUpdatePosition)
            {
                UpdateEditorModelPosition();
            }

            m_shouldUpdatePosition = false;
        }

        /// <summary>
        /// F2 starts renaming the focused row when CanRename allows it.
        /// </summary>
        private void m_listView_KeyUp(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.F2)
            {
                RenameFocusedItem();
            } 
        }

        /// <summary>
        /// Delete removes the selected rows after confirmation; Space sends the focused item's
        /// current checked state through m_listView_ItemCheck.
        /// </summary>
        private void m_listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete) {
                DeleteSelectedItems();
            } else if(e.KeyCode == Keys.Space) {
                if(ListView.FocusedItem != null) {
                    ListViewItem focusedItem = ListView.FocusedItem;  
                    if(focusedItem != null) {
                        // call our handler directly, which can toggle the value properly without changing the "MultiSelect" property
                        m_listView_ItemCheck(this, new ItemCheckEventArgs(focusedItem.Index, focusedItem.Checked ? CheckState.Checked : CheckState.Unchecked, CheckState.Indeterminate));
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new model row and, if the count grew and label editing is supported, starts
        /// editing the focused item's label.
        /// </summary>
        public void HandleClickMenuAdd(object sender, EventArgs e)
        {
            int count = ListViewModel.Count;
            ListViewModel.AddNew();
            if (ListViewModel.Count > count &&
                (ListView.FocusedItem != null) &&
                (ListViewModel.SupportsRowLabelEditing))
            {
                ListView.FocusedItem.BeginEdit();
            }
        }

        public void HandleClickMenuDelete(object sender, EventArgs e)
        {
            DeleteSelectedItems();
        }
        
        public void HandleClickMenuRename(object sender, EventArgs e)
        {
            RenameFocusedItem();
        }

        internal void HandleClickMenuEdit(object sender, EventArgs e)
        {
            OnSelectionEdited(ListViewModel);
        }

        /// <summary>
        /// Renaming needs model support for row labels, a focused item and at least one selected
        /// item.
        /// </summary>
        private bool CanRename()
        {
            return ListViewModel.SupportsRowLabelEditing &&
                   (ListView.FocusedItem != null) &&
                   (ListView.SelectedIndices.Count > 0);
        }

        private SortOrder LastSort
        {
            get { return m_lastSort; }
            set { m_lastSort = value; }
        }
        /// <summary>
        /// When set, it alone decides whether properties can be edited, given the model's position.
        /// </summary>
        public CanEditDelegate CanEditDelegate { get; set; }

        /// <summary>
        /// Without a delegate, editing needs a model that is not an
        /// ISynchronizableElementEditorModel, allows edits, and has a focused and a selected item.
        /// </summary>
        private bool CanEditProperties()
        {
            if (CanEditDelegate == null)
            {
                return ListViewModel is ISynchronizableElementEditorModel == false &&
                       ListViewModel.AllowEdit &&
                       ListView.FocusedItem != null &&
                       ListView.SelectedIndices.Count > 0;
            }

            return CanEditDelegate(ListViewModel.Position);
        }

        public bool IncludeEditContextMenuItem { get; set; }

        /// <summary>
        /// Deleting needs a model that allows removal and at least one selected row.
        /// </summary>
        private bool CanDelete()
        {
            bool canDelete = (ListViewModel.AllowRemove && 
                             (ListView.SelectedIndices.Count > 0));
            return canDelete;
        }

        public virtual void RenameFocusedItem()
        {
            if(CanRename())
            {
                ListView.FocusedItem.BeginEdit();
            }
        }

        /// <summary>
        /// Asks ConfirmDeleteRequested before removing, shows a wait cursor while the model removes
        /// the selected indices, and resets the cursor in finally even when the delete is
        /// cancelled. Focus is then returned to the list view.
        /// </summary>
        public void DeleteSelectedItems()
        {
            if(CanDelete())
            {
                try {
                    if (ListView.SelectedIndices.Count >= 0 && OnConfirmDeleteRequested() == false) {
                        return;
                    }

                    this.Cursor = Cursors.WaitCursor; 

                    ListViewModel.RemoveIndices(ListView.SelectedIndices);
                }
                finally {
                    this.Cursor = Cursors.Default;
                }
                if (ListView.Focused == false) {
                    ListView.Focus();
                }
            }
        }

        /// <summary>
        /// Syncs the model position first, then a left click sends the clicked item's current
        /// checked state through the check handler and a right click builds the context menu for
        /// the focused item.
        /// </summary>
        internal void ListView_MouseUpEvent(Object sender, MouseEventArgs e)
        {
            UpdateEditorModelPositionOnMouseUp();

            ListViewItem item = ListView.FocusedItem;
            
            switch(e.Button) 
            {
                case MouseButtons.Left:
                    Point clientP = PointToClient(Control.MousePosition);
                    item = ListView.GetItemAt(clientP.X, clientP.Y);
                    if (item != null)
                    {
                        // call our handler directly, which can toggle the value properly without changing the "MultiSelect" property
                        m_listView_ItemCheck(this, new ItemCheckEventArgs(item.Index, item.Checked ? CheckState.Checked : CheckState.Unchecked, CheckState.Indeterminate));
                    }
                    break;
                case MouseButtons.Right:
                    HandleListViewContextMenu(item);
                    break;
            }
        }

        /// <summary>
        /// Builds the context menu from what the current state allows; with no item or a negative
        /// model position the list view gets no menu. New only appears when nothing is selected,
        /// and a separator goes before Properties only when earlier items exist.
        /// </summary>
        protected virtual void HandleListViewContextMenu(ListViewItem aitem)
        {          
          if (aitem == null || this.ListViewModel.Position < 0)
          {
            ListView.ContextMenu = null;
            return;
          }

          ContextMenu menu = new ContextMenu();
          if (this.ListViewModel.AllowNew && ListView.SelectedIndices.Count == 0) {
              menu.MenuItems.Add(TextManager.Current["hfwfc.menu.New"], 
                    new EventHandler(HandleClickMenuAdd));
          }
          if (CanDelete())
          {
            menu.MenuItems.Add(TextManager.Current["hfwfc.menu.Delete"], 
                                new EventHandler(HandleClickMenuDelete));
          }
          
          if (CanRename())
          {
            menu.MenuItems.Add(TextManager.Current["hfwfc.menu.Rename"],
                                new EventHandler(HandleClickMenuRename));
          }
          
          if (IncludeEditContextMenuItem && CanEditProperties()) {
            if (menu.MenuItems.Count > 0)
            {
                menu.MenuItems.Add("-");
            }
            menu.MenuItems.Add(TextManager.Current["hfwfc.menu.Properties"], new EventHandler(HandleClickMenuEdit));
          }

          // Subscribers to MenuRequested may change the menu; whatever mea.ContextMenu holds
          // afterwards is assigned to the list view.
          ListViewControlMenuEventArgs mea = new ListViewControlMenuEventArgs(menu);

          OnListViewControlMenuRequested(this, mea);
          ListView.ContextMenu = mea.ContextMenu;
          
        }
        
        private void OnListViewControlMenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
          if (MenuRequested != null)
          {
            MenuRequested(aobject, e);
          }

        }
        #endregion Private Methods

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListViewControl));
            this.m_listView = new Syrofen.Framework.Windows.Forms.Components.ListViewEx();
            this.SuspendLayout();
            // 
            // m_listView
            // 
            resources.ApplyResources(this.m_listView, "m_listView");
            this.m_listView.HideSelection = false;
            this.m_listView.MultiSelect = false;
            this.m_listView.Name = "m_listView";
            this.m_listView.UseCompatibleStateImageBehavior = false;
            this.m_listView.View = System.Windows.Forms.View.Details;
            this.m_listView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.m_listView_AfterLabelEdit);
            this.m_listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.m_listView_ColumnClick);
            this.m_listView.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.m_listView_ColumnWidthChanged);
            this.m_listView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.m_listView_ItemCheck);
            this.m_listView.SelectedIndexChanged += new System.EventHandler(this.m_listView_SelectedIndexChanged);
            this.m_listView.DoubleClick += new System.EventHandler(this.ListView_DoubleClickEvent);
            this.m_listView.Enter += new System.EventHandler(this.m_listView_Enter);
            this.m_listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_listView_KeyDown);
            this.m_listView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_listView_KeyUp);
            this.m_listView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListView_MouseUpEvent);
            // 
            // ListViewControl
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.m_listView);
            this.Name = "ListViewControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ListViewControl_Load);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code

        #region Public Properties

        /// <summary>
        /// The list view inside this control, exposed so callers can change its settings directly.
        /// </summary>
        [Category("Syrofen")]
        public ListView ListView
        {
            get { return m_listView; }
        }

        /// <summary>
        /// Setting the property also hands the image list to the list view; GetIndexOfImageAt
        /// values index into it.
        /// </summary>
        [Category("Syrofen")]
        public ImageList ListViewSmallImageList 
        { 
            get { return m_listViewSmallImageList; } 
            set 
            { 
                m_listViewSmallImageList = value;
                ListView.SmallImageList = m_listViewSmallImageList;
            }
        }

        [Category("Syrofen")]
        public ImageList ListViewLargeImageList
        {
            get { return m_listViewLargeImageList; } 
            set 
            { 
                m_listViewLargeImageList = value;
                ListView.LargeImageList = m_listViewLargeImageList;
            }
        }
        #endregion 
        
        #region Protected Methods

        /// <summary>
        /// Unsubscribes from the model and disposes it together with designer components, so one
        /// model must not be shared with another owner that outlives this control.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                RemoveEventHandlers();
                if(ListViewModel != null)
                {
                    ListViewModel.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion Protected Methods


        /// <summary>
        /// Shows a centred progress form only if none is open, then pumps messages so it paints
        /// before the long operation blocks the UI thread.
        /// </summary>
        private void StartAnimation(string currentTask)
        {
            if (m_processanimationform == null)
            {
                m_processanimationform = new ProcessAnimationForm(null, currentTask);
                m_processanimationform.StartPosition = FormStartPosition.CenterScreen;

                ShowAnimationForm();
                
                m_processanimationform.Cursor = Cursors.WaitCursor;
                Application.DoEvents();
                Cursor.Current = Cursors.WaitCursor;
            }
        }

        /// <summary>
        /// Closes the progress form, restores the cursor and clears the field so the next
        /// StartAnimation creates a new form.
        /// </summary>
        private void StopAnimation()
        {
            if(m_processanimationform != null)
            {
                m_processanimationform.Close();
                Cursor.Current = Cursors.Default;
                Application.DoEvents();
                m_processanimationform = null;
            }
        }

        private void ShowAnimationForm()
        {
            // The currently active form is passed as owner, so the progress form is shown over it.
            FormLibrary.Show(m_processanimationform, Form.ActiveForm, FormStartPosition.CenterScreen);
        }

        #region Private Methods

        /// <summary>
        /// Returns true to go ahead: either nobody subscribes, or no handler set Cancel.
        /// </summary>
        private bool OnConfirmDeleteRequested() {
            if (ConfirmDeleteRequested != null) {
                CancelEventArgs args = new CancelEventArgs();
                ConfirmDeleteRequested(this, args);
                return !args.Cancel;
            }
            return true;
        }

        #endregion Private Methods

        /// <summary>
        /// Saves a resized column's width into its definition, so a later InitializeListViewColumns
        /// restores the user's width instead of recomputing it.
        /// </summary>
        private void m_listView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e) {
            if (this.ListViewModel != null) {
                ColumnDefinition columnDef =
                    (ColumnDefinition)ListViewModel.ColumnDefinitions[e.ColumnIndex];
                columnDef.Width = this.ListView.Columns[e.ColumnIndex].Width;
            }
        }
    }
}
