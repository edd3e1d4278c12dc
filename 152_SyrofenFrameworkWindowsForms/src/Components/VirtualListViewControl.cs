/*
 * Shows a table editor model in a virtual-mode list view, building each row on demand and keeping
 * the model's current position in step with the list selection. Model item-change notifications
 * resize the virtual list and refresh it, and list selection events write the position back to the
 * model before being raised again as this control's own events. A right-click on a column header
 * builds a fresh menu of units, sort and filter entries. Which entries appear depends on the
 * column's field definition and on whether the model is an ISelectableTableEditorModel. The
 * clicked header column is stored in _lastColumnIndex, which the menu item handlers read later
 * when an item is clicked. Selection clears made by code turn off the inherited
 * m_shouldProcessSelectedIndexChanged flag so the range-change handler ignores them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Windows.Forms.Grid.Library;
using Syrofen.Framework.Windows.Forms.Grid.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{

    #region VirtualListViewControl

    /// <summary>
    /// Extends listview virtual;  contians several extensions specific to Syrofen
    /// </summary>
    public class VirtualListViewControl : ListViewControlEx
    {
        #region Fields

        /// <summary>
        /// Visibility seen at the last VisibleChanged, so the virtual list is resized only on a
        /// hidden-to-visible transition; it starts false, so the first show also resizes.
        /// </summary>
        private bool m_lastVisible;
        /// <summary>
        /// Header column under the last context-menu request, set in HandleListViewContextMenu;
        /// values of -1 or less mean the click was not on a header. The units, sort and filter
        /// handlers read it when their menu item is clicked, after the menu has closed.
        /// </summary>
        private int _lastColumnIndex;

        #endregion

        #region Events

        /// <summary>
        /// Raised with the freshly built header menu before it is attached, so subscribers can add
        /// or remove items; a menu left empty or set to null means no context menu is shown.
        /// </summary>
        [Category("Syrofen")]
        public event ListViewControlMenuRequestedHandler HeaderMenuRequested;

        /// <summary>
        /// Relayed from the model's event; it is subscribed only when the model implements
        /// ISelectableTableEditorModel.
        /// </summary>
        [Category("Syrofen")]
        public event EventHandler BeforeSortAndFilter;

        /// <summary>
        /// Relayed from the model like BeforeSortAndFilter, and only for
        /// ISelectableTableEditorModel models.
        /// </summary>
        [Category("Syrofen")]
        public event EventHandler AfterSortAndFilter;

        /// <summary>
        /// Raised after the control has filled e.Item from the model, so subscribers can restyle or
        /// replace the row; placeholder rows returned early do not raise it.
        /// </summary>
        public event RetrieveVirtualItemEventHandler RetrieveVirtualItem;

        /// <summary>
        /// Raised only for ranges that become selected while selection processing is on, after the
        /// model position has been updated.
        /// </summary>
        public event ListViewVirtualItemsSelectionRangeChangedEventHandler VirtualItemsSelectionRangeChanged;

        /// <summary>
        /// Raised from every list item selection change with all selected indices, and once more by
        /// SelectPositions for its whole batch.
        /// </summary>
        public event SelectionChangeHandler SelectionChanged;

        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Finds all the positions with feature ID's in the provided collection of feature IDs
        /// selects those that are found, and clears all previously selected fatures if
        /// clearSelection is true.
        /// </summary>
        /// <param name="positions">FeatureIDs to select</param>
        /// <param name="clearSelection">Determines whether or not to clear previously selected items</param>
        public void SelectPositions(HmIDCollection positions, bool clearSelection)
        {
            // The clear goes through ListViewSelectedItemsClear so the range-change handler
            // ignores it.
            if (clearSelection)
            {
                ListViewSelectedItemsClear();
            }

            // An empty collection selects nothing, raises no event and scrolls nowhere; this also
            // keeps positions[0] from being read when there is no element.
            if (positions.Count > 0)
            {
                for (int i = 0; i < positions.Count; i++)
                {
                    // Positions are row indices into the virtual list, so each must be below
                    // VirtualListSize.
                    ListView.SelectedIndices.Add(positions[i]);
                }

                OnSelectionChanged(new SelectionChangeEventArgs(positions));

                // Scrolls to the first entry of the collection, which is not necessarily the
                // lowest index.
                ListView.Items[positions[0]].EnsureVisible();
            }
        }

        public override void FullRefresh()
        {
            // Passing false writes the model position only when it needs adjusting: with Count 10
            // and Position 4, nothing is written. With Count 3 and Position 5, it becomes 2.
            UpdateListView(false);
            base.FullRefresh();
        }

        #endregion

        #region Protected

        protected override void AddEventHandlers()
        {
            // Each subscription here has a matching removal in RemoveEventHandlers; keep the two
            // lists paired so a handler is never attached twice.
            base.AddEventHandlers();
            m_listView.ItemSelectionChanged += ListView_ItemSelectionChanged;
            m_listView.RetrieveVirtualItem += ListtView_RetrieveVirtualItem;
            m_listView.VirtualItemsSelectionRangeChanged += m_listView_VirtualItemsSelectionRangeChanged;
        }

        protected override void AddListViewModelEventHandlers()
        {
            base.AddListViewModelEventHandlers();
            // The type test is made when subscribing; the removal repeats the same test, so
            // handlers must be removed before the model is replaced.
            if (ListViewModel is ISelectableTableEditorModel)
            {
                ((ISelectableTableEditorModel)ListViewModel).BeforeSortAndFilter += HandleTableModel_BeforeSortAndFilter;
                ((ISelectableTableEditorModel)ListViewModel).AfterSortAndFilter += HandleTableModel_AfterSortAndFilter;
            }
        }

        protected override void RemoveEventHandlers()
        {
            base.RemoveEventHandlers();
            m_listView.ItemSelectionChanged -= ListView_ItemSelectionChanged;
            m_listView.RetrieveVirtualItem -= ListtView_RetrieveVirtualItem;
            m_listView.VirtualItemsSelectionRangeChanged -= m_listView_VirtualItemsSelectionRangeChanged;
        }

        protected override void RemoveListViewModelEventHandlers()
        {
            base.RemoveListViewModelEventHandlers();
            if (ListViewModel is ISelectableTableEditorModel)
            {
                ((ISelectableTableEditorModel)ListViewModel).BeforeSortAndFilter -= HandleTableModel_BeforeSortAndFilter;
                ((ISelectableTableEditorModel)ListViewModel).AfterSortAndFilter -= HandleTableModel_AfterSortAndFilter;
            }
        }

        /// <summary>
        /// update the listview using the model
        /// </summary>
        protected override void UpdateListView()
        {
            // Forcing means the position is always written back to the model, even when it is
            // unchanged.
            UpdateListView(true);
        }

        /// <summary>
        /// Quietly clears the selection, creates columns if there are none, and sizes the virtual
        /// list to the model. It then reselects the model's position and makes that position valid.
        /// The list must be resized before ListView.Items is indexed.
        /// </summary>
        private void UpdateListView(bool forcePositionChange)
        {
            ListViewSelectedItemsClear();

            if (ListView.Columns.Count == 0)
            {
                InitializeListViewColumns();
            }

            SetVirtualListSize();

            int newPosition = 0;
            if (ListViewModel.Count == 0)
            {
                // An empty model has no current row, shown as -1.
                newPosition = -1;
            }
            else
            {
                // The row is selected and scrolled into view only when the position is a valid
                // index into the resized list.
                if (ListViewModel.Position != -1 && ListViewModel.Position < ListView.Items.Count)
                {
                    ListViewItem item = ListView.Items[ListViewModel.Position];
                    item.Focused = true;
                    item.Selected = true;
                    item.Focused = true;
                    item.EnsureVisible();
                }

                // Clamps to the last row: Count 5 and Position 7 gives 4. Position -1 with Count 5
                // stays -1 because -1 < 5.
                newPosition = ListViewModel.Position < ListViewModel.Count ? ListViewModel.Position : ListViewModel.Count - 1;
            }

            if (forcePositionChange || ListViewModel.Position != newPosition)
            {
                ListViewModel.Position = newPosition;
            }
        }

        protected override void UpdateEditorModelPosition()
        {
            // With multi-select, the focused item defines the position, or -1 when nothing has
            // focus.
            if (ListView.MultiSelect)
            {
                ListViewItem focusedItem = m_listView.FocusedItem;
                int newPosition = focusedItem == null ? -1 : focusedItem.Index;
                ListViewModel.Position = newPosition;
            }
            else
            {
                // In single-select mode, only exactly one selected index updates the model; with
                // none selected, the position is left as it was.
                if (ListView.SelectedIndices.Count == 1)
                {
                    int newPosition = ListView.SelectedIndices[0];
                    ListViewModel.Position = newPosition;
                }
            }
        }

        protected override void ListViewSelectedItemsClear()
        {
            //  Hack!; turn off selection processing temporarily to avoid procesing selection
            //  changed events.

            bool lastProcessValue = m_shouldProcessSelectedIndexChanged;
            m_shouldProcessSelectedIndexChanged = false;
            try
            {
                ListView.SelectedIndices.Clear();
            }
            finally
            {
                // Only a flag that was true before is restored, so a nested call made while
                // processing is already off leaves it off.
                if (lastProcessValue)
                {
                    m_shouldProcessSelectedIndexChanged = true;
                }
            }
        }

        protected override void HandleListViewContextMenu(ListViewItem aitem)
        {
            // Read before branching and stored, so the later menu handlers act on the same column
            // that produced the menu.
            int selectedColumn = ((ListViewEx)ListView).Header.ColumnIndex;
            this._lastColumnIndex = selectedColumn;

            // With no item or no current model row, a header click still gets the header menu and
            // any other click removes the context menu. Otherwise a header click takes precedence
            // over the item menu.
            if (aitem == null || ListViewModel.Position < 0)
            {
                if (selectedColumn > -1)
                {
                    HandleHeaderRightClick(selectedColumn);
                }
                else
                {
                    ListView.ContextMenu = null;
                }
            }
            else
            {
                if (selectedColumn > -1)
                {
                    HandleHeaderRightClick(selectedColumn);
                }
                else
                {
                    // A click that is not on a header, with a current row, gets the base class
                    // item menu.
                    base.HandleListViewContextMenu(aitem);
                }
            }

        }

        #endregion

        #region Private

        private void SetVirtualListSize()
        {
            // A null or empty model gives a zero-length virtual list, so the list asks for no
            // rows.
            if( ListViewModel != null && ListViewModel.Count > 0 )
            {
                ((ListViewEx)ListView).VirtualListSize = ListViewModel.Count;
            }
            else
            {
                ((ListViewEx)ListView).VirtualListSize = 0;
            }
        }

        private void OnRetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Copying to the subscribers is not needed here; the null test only avoids invoking a
            // delegate that has no handlers.
            if (RetrieveVirtualItem != null)
            {
                RetrieveVirtualItem(sender, e);
            }
        }

        private void OnVirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            if (VirtualItemsSelectionRangeChanged != null)
            {
                VirtualItemsSelectionRangeChanged(sender, e);
            }
        }

        private void OnSelectionChanged(SelectionChangeEventArgs e)
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(e);
            }
        }

        /// <summary>
        /// displays a context menu for the column header with units, sorting and filtering
        /// items as appropriate.
        /// </summary>
        /// <returns> reports if it was able to show the header's right click menu.</returns>
        private bool HandleHeaderRightClick(int columnIndex)
        {
            //  Build Context Menu
            ColumnDefinition fieldColumn = (ColumnDefinition)ListViewModel.ColumnDefinitions[columnIndex];
            // A new menu is built for each right-click, so entries reflect the model's current
            // sorting and filter state.
            ContextMenu listViewContextMenu = new ContextMenu();

            // Uses _lastColumnIndex, which equals columnIndex on the path through
            // HandleListViewContextMenu because that method stores it first.
            if (((ColumnDefinition)ListViewModel.ColumnDefinitions[_lastColumnIndex]).FieldDefinition is IUnitizedFieldDefinition)
            {                    
                listViewContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["unitsMenuItemCaption"], HandleClickedMenuUnits));
            }

            // Sort and filter entries need sorting support, an ISelectableTableEditorModel that
            // accepts this column's field, and a field that is not a geometry.
            if (ListViewModel.SupportsSorting && ListViewModel is ISelectableTableEditorModel &&
                   ((ISelectableTableEditorModel)ListViewModel).IsSelectable(fieldColumn.FieldDefinition) &&
                   fieldColumn.FieldDefinition.FieldDataType != FieldDataType.Geometry)
            {
                if (listViewContextMenu.MenuItems.Count > 0)
                {
                    // A separator is added only when the units item is already there.
                    listViewContextMenu.MenuItems.Add(new MenuItem("-"));
                }

                MenuItem sortMenuItem =
                    new MenuItem(TextManager.Current["sortMenuItemCaption"],
                        new MenuItem[]{
                        new MenuItem(TextManager.Current["sortAscendingMenuItemCaption"], HandleSortAscending),
                        new MenuItem(TextManager.Current["sortDescendingMenuItemCaption"],HandleSortDescending),
                        new MenuItem("-"),
                        new MenuItem(TextManager.Current["sortCustomMenuItemCaption"],HandleCustomSort),
                        new MenuItem(TextManager.Current["sortResetMenuItemCaption"],HandleResetSort)});

                TableEditorFilterContext[] filters = ((ISelectableTableEditorModel)ListViewModel).FilterContext;
                // A null or empty filter array counts as no active filter; otherwise the filter
                // caption gets the active marker.
                bool isFiltering = filters != null && filters.Length > 0;

                MenuItem filterMenuItem = new MenuItem(
                    TextManager.Current["filterMenuItemCaption", isFiltering ? TextManager.Current["filterActiveCaption"] : string.Empty],
                        new MenuItem[]{
                        new MenuItem(TextManager.Current["filter"],  HandleQuickFilter),
                        new MenuItem("-"),
                        new MenuItem(TextManager.Current["filterResetMenuItemCaption"], HandleResetFilter)});

                listViewContextMenu.MenuItems.AddRange(new MenuItem[] { sortMenuItem, filterMenuItem });

                // The apply entry reapplies whatever sort and filter contexts the model holds,
                // such as ones set through the custom sort form.
                listViewContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["hfwfsc.ApplySortFilter"], HandleApplySortFilter));
            }

            //  Raise ContextMenu Event
            ListViewHeaderMenuEventArgs eventArgs = new ListViewHeaderMenuEventArgs(listViewContextMenu, columnIndex);
            // Subscribers see the menu before it is attached and may change it.
            OnHeaderMenuRequested(this, eventArgs);

            // Returns true only when a non-empty menu was attached to the list.
            return ShowHeaderRightClickMenu(eventArgs);
        }

        private void HandleClickedMenuUnits(object sender, EventArgs e)
        {                       
            // A value of -1 means no header column was recorded, so there is nothing to format.
            if (_lastColumnIndex == -1)
            {
                return;
            }

            ColumnDefinition cd = (ColumnDefinition)ListViewModel.ColumnDefinitions[_lastColumnIndex];
            //  Use the column definition to get the unitized configuration model.
            IUnitizedFieldDefinition unitizedFieldDefinition = (IUnitizedFieldDefinition)cd.FieldDefinition;
            // The unit formatting model comes from the field definition and is passed as the only
            // constructor argument of the form model.
            NumericFormatterEditorModel numericFormatterEditorModel = unitizedFieldDefinition.NumericFormatterEditorModel();

            object formModel = NewSyrofenFormModel(
                  "NumericFormatter",
                  this,
                  typeof(NumericFormatterFormModel),
                  new object[] { numericFormatterEditorModel });
            
            FormLibrary.ShowNumericFormatterEditorForm((NumericFormatterFormModel)formModel, null);
        }

        private SyrofenFormModel NewSyrofenFormModel(
            string astringName, 
            System.Windows.Forms.Control acontrol, 
            Type atypeFormModel, 
            object[] aarrayArgs)
        {
            // Walks up the parent chain to the nearest SyrofenUserControl or SyrofenForm, since
            // only those can create a form model.
            while (acontrol != null &&
                !(acontrol is SyrofenUserControl) &&
                !(acontrol is SyrofenForm))
            {
                acontrol = acontrol.Parent;
            }

            // The walk stops at the nearest qualifying ancestor, so a SyrofenUserControl inside a
            // SyrofenForm creates the form model rather than the form.
            if( acontrol is SyrofenUserControl )
            {
                return ((SyrofenUserControl)acontrol).NewFormModel(astringName, atypeFormModel, aarrayArgs);
            }
            else
            {
                return ((SyrofenForm)acontrol).NewFormModel(astringName, atypeFormModel, aarrayArgs);
            }
        }

        private bool ShowHeaderRightClickMenu(ListViewHeaderMenuEventArgs e)
        {
            // Cleared first, so an earlier header menu does not remain when the new one is null or
            // empty.
            ListView.ContextMenu = null;
            if (e.ContextMenu != null && e.ContextMenu.MenuItems.Count > 0)
            {
                ListView.ContextMenu = e.ContextMenu;
                return true;
            }
            else
            {
                return false;
            }
        }

        private void OnBeforeSortAndFilter()
        {
            if (BeforeSortAndFilter != null)
            {
                BeforeSortAndFilter(this, EventArgs.Empty);
            }
        }

        private void OnAfterSortAndFilter()
        {
            if (AfterSortAndFilter != null)
            {
                AfterSortAndFilter(this, EventArgs.Empty);
            }
        }

        void m_listView_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            // Skipped while ListViewSelectedItemsClear runs, so clearing by code does not move the
            // model position.
            if ( !m_shouldProcessSelectedIndexChanged )
            {
                return;
            }

            // Only ranges becoming selected update the position; deselection ranges are dropped.
            if (!e.IsSelected)
            {
                return;
            }

            UpdateEditorModelPosition();
            OnVirtualItemsSelectionRangeChanged(sender, e);
        }

        void ListView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Takes a snapshot of every selected index, not just the item in e, so subscribers get
            // the whole current selection.
            HmIDCollection positions = new HmIDCollection(ListView.SelectedIndices.Count);
            for (int i = 0; i < ListView.SelectedIndices.Count; i++)
            {
                positions.Add(ListView.SelectedIndices[i]);
            }

            UpdateEditorModelPosition();

            OnSelectionChanged(new SelectionChangeEventArgs(positions));
        }

        /// <summary>
        /// Virtual mode requires e.Item to be set for every requested index, so each early exit
        /// still supplies a blank row.
        /// </summary>
        private void ListtView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            if (ListViewModel == null)
            {
                // With no model, the blank row has one empty cell per list column.
                string[] substrings = new string[ListView.Columns.Count];
                for (int i = 0; i < substrings.Length; ++i)
                {
                    substrings[i] = string.Empty;
                }

                e.Item = new ListViewItem(substrings);
                return;
            }

            // An index at or beyond the model count gets a blank row sized to the model's column
            // definitions; this can happen while the list size lags behind the model.
            if (ListViewModel.Count == 0 || e.ItemIndex >= ListViewModel.Count)
            {
                string[] substrings = new string[ListViewModel.ColumnDefinitions.Count];
                for (int i = 0; i < substrings.Length; ++i)
                {
                    substrings[i] = string.Empty;
                }

                e.Item = new ListViewItem(substrings);
                return;
            }

            if (ListView.Columns.Count != ListViewModel.ColumnDefinitions.Count)
            {
                // Columns are rebuilt when their count differs from the model's, so the subitem
                // array below matches the definitions.
                InitializeListViewColumns();
            }

            string[] subitems = new string[ListView.Columns.Count];
            for (int columnIndex = 0; columnIndex < ListView.Columns.Count; columnIndex++)
            {
                // The column's Index selects both the model column definition and the subitem slot
                // it fills.
                int realIndex = ListView.Columns[columnIndex].Index;
                object value = ((ColumnDefinition)ListViewModel.ColumnDefinitions[realIndex]).GetValueAt(e.ItemIndex);
                if (value != null)
                {
                    // A null value becomes an empty cell, so every slot in subitems is filled.
                    subitems[realIndex] = value.ToString();
                }
                else
                {
                    subitems[realIndex] = string.Empty;
                }
            }

            ListViewItem item = new ListViewItem(subitems);

            if (ListViewModel.SupportsCheckBoxes)
            {
                // The checked state is read from the model only when the model supports check
                // boxes.
                item.Checked = ListViewModel.GetCheckedAt(e.ItemIndex);
            }

            if (ListViewSmallImageList != null && ListViewSmallImageList.Images.Count > 0)
            {
                // The image index is set only when the small image list has images to index into.
                item.ImageIndex = ListViewModel.GetIndexOfImageAt(e.ItemIndex);
            }

            e.Item = item;
            OnRetrieveVirtualItem(sender, e);
        }

        protected override void HandleListViewModel_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            // ItemsModified repaints through the base refresh without touching selection or
            // position. ItemsAdded only resizes the list and clears the selection. PositionChanged
            // forces a rebuild with a position write, then repaints. ItemsReset runs this class's
            // non-forcing FullRefresh.
            switch (e.ItemChangeType)
            {
                case ItemChangeType.ItemsModified:
                    base.FullRefresh();
                    break;

                case ItemChangeType.ItemsAdded:
                    SetVirtualListSize();
                    ListViewSelectedItemsClear();
                    break;

                case ItemChangeType.PositionChanged:
                    UpdateListView();
                    Refresh();
                    break;

                case ItemChangeType.ItemsReset:
                    FullRefresh();
                    break;
            }

            // Every change type, including those not handled above, is passed on to the base
            // class.
            base.OnItemsChanged(sender, e);
        }

        #endregion

        #region MenuItems

        /// <summary>
        /// This method raises the HeaderMenuRequested event which gives clients a chance
        /// to add their own context menu to the existing one.
        /// </summary>
        /// <param name="sender">Raising object</param>
        /// <param name="e">Context menu</param>
        private void OnHeaderMenuRequested(object sender, ListViewHeaderMenuEventArgs e)
        {
            if (HeaderMenuRequested != null)
            {
                HeaderMenuRequested(sender, e);
            }
        }

        /// <summary>
        /// defines the filter operation for selecting records
        /// </summary>
        private void HandleQuickFilter(object sender, EventArgs e)
        {
            FilterEditorForm fef = new FilterEditorForm(new PreInitializedSyrofenFormModel("FilterEditorForm"));

            int currentColumn = _lastColumnIndex;
            // The filtering model wraps ListViewModel for the recorded header column.
            ITableEditorModel fim = new FilteringTableEditorModel(ListViewModel, (ColumnDefinition)ListViewModel.ColumnDefinitions[currentColumn], String.Empty);

            fef.TableEditorModel = fim;

            // Changes are committed only when the dialog returns OK; cancelling discards them.
            if (fef.ShowDialog() == DialogResult.OK)
            {                
                Cursor.Current = Cursors.WaitCursor;
                fim.Commit();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Handles the event when a user clicks the menu item to reset the filter.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void HandleResetFilter(object sender, EventArgs e)
        {
            // The filter is reset only when the user answers Yes.
            DialogResult result = MessageBox.Show(ParentForm, TextManager.Current["filteringResetFilterPrompt"], TextManager.Current["filteringResetFilterCaption"], MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                ISelectableTableEditorModel selectableTableEditorModel = (ISelectableTableEditorModel)ListViewModel;
                // An empty array, not null, clears the filter before the model reapplies its sort
                // and filter.
                selectableTableEditorModel.FilterContext = new TableEditorFilterContext[0];
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    selectableTableEditorModel.ApplySortFilter();
                }
                finally
                {
                    // The finally restores the cursor even when ApplySortFilter throws.
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Handles the event when a user clicks the menu item to apply the sort and filter.
        /// </summary>
        /// <param name="aobject">The object that raised the event.</param>
        /// <param name="e">The event arguments.</param>
        private void HandleApplySortFilter(object aobject, EventArgs e)
        {
            // Casts without a type test; the menu offers this item only when the model is an
            // ISelectableTableEditorModel.
            ISelectableTableEditorModel selectableTableEditorModel = (ISelectableTableEditorModel)ListViewModel;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                selectableTableEditorModel.ApplySortFilter();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void HandleSortAscending(object sender, EventArgs e)
        {
            ApplySort(Syrofen.Support.Support.SortOrder.Ascending);
        }

        private void HandleSortDescending(object sender, EventArgs e)
        {
            ApplySort(Syrofen.Support.Support.SortOrder.Descending);
        }

        private void HandleCustomSort(object sender, EventArgs e)
        {
            // The custom sort form gets the model and this control.
            FilterSortFormLibrary.OpenCustomSortForm(ListViewModel, this);            
        }

        private void HandleResetSort(object sender, EventArgs e)
        {
            ISelectableTableEditorModel selectableTableEditorModel = (ISelectableTableEditorModel)ListViewModel;
            // An empty sort array clears all sorting, and the filter is then reapplied with it.
            selectableTableEditorModel.SortContext = new TableEditorSortContext[0];
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                selectableTableEditorModel.ApplySortFilter();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void ApplySort(Syrofen.Support.Support.SortOrder sortOrder)
        {
            int currentColumn = _lastColumnIndex;
            ISelectableTableEditorModel selectableTableEditorModel = (ISelectableTableEditorModel)ListViewModel;

            // Replaces the whole sort context with a single-column sort, so any earlier
            // multi-column sort is dropped.
            selectableTableEditorModel.SortContext = new TableEditorSortContext[]{new TableEditorSortContext(
                (ColumnDefinition)ListViewModel.ColumnDefinitions[currentColumn], sortOrder)};

            Cursor.Current = Cursors.WaitCursor;
            selectableTableEditorModel.ApplySortFilter();
            Cursor.Current = Cursors.Default;
        }

        #endregion

        #endregion

        #region Event Handlers

        /// <summary>
        /// The model's notification is relayed to this control's subscribers with this control as
        /// sender.
        /// </summary>
        private void HandleTableModel_BeforeSortAndFilter(object sender, EventArgs e)
        {
            OnBeforeSortAndFilter();
        }

        private void HandleTableModel_AfterSortAndFilter(object sender, EventArgs e)
        {
            OnAfterSortAndFilter();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// default constructor
        /// </summary>
        public VirtualListViewControl()
            : base()
        {
            // Turns on virtual mode and full-row selection and hooks VisibleChanged on the inner
            // list.
            InitializeComponent();
        }

        #endregion

        #region Visibility

        private void m_listView_VisibleChanged(object sender, EventArgs e)
        {
            // The virtual list size is reset only when the control goes from hidden to visible.
            if (Visible && !m_lastVisible)
            {
                SetVirtualListSize();
            }

            m_lastVisible = Visible;
        }

        #endregion

        #region component designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Designer components are disposed only on the disposing path, before the base
                // class cleans up.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            m_listView.FullRowSelect = true;
            m_listView.VirtualMode = true;
            m_listView.VisibleChanged += new System.EventHandler(this.m_listView_VisibleChanged);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VirtualListViewControl";
            this.ResumeLayout(false);

        }

     
        #endregion
        private System.ComponentModel.IContainer components = null;
    }

    #endregion
}
