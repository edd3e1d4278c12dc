/*
 * Shows the element ids of a chosen "drawing navigator set" in a virtual grid, and lets the user
 * run a query from a context menu, step and zoom through the rows, copy or remove them, and
 * highlight them in the drawing. The combo box's selected item is the current set;
 * RefreshCollectionTableEditorModel loads its ids into the grid model. RefreshControls then
 * enables the buttons from that model's count, and HandleElementsCountUpdate writes the status
 * text. Project events set CanRefresh, which gates the set combo, the query button and any drawing
 * refresh. Every handler attached in InitializeEvents is detached in DisposeEvents, which the
 * designer's Dispose calls before disposing the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using System.Globalization;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Mapping.Forms.Components
{
	public partial class DrawingNavigatorUserControl : DrawingNavigationUserControlBase
	{
        #region Private members

        /// <summary>
        /// Recomputed by each project event as "project is non-null and open". It starts false, so
        /// the set combo and query button stay disabled until an open project is reported.
        /// </summary>
        private bool m_CanRefresh;

        #endregion
        #region Constructor

        public DrawingNavigatorUserControl()
        {
            // Builds the designer controls first; every control used below must exist before it is
            // touched.
            InitializeComponent();
            // Starts with all buttons disabled, because no model or grid rows exist yet.
            RefreshControls(false);

            // These hooks go on the grid's inner ListView rather than through the designer. Enter
            // and double-click both zoom to the selected row's element.
            flexGridControl.ListView.KeyDown += new KeyEventHandler(Grid_KeyDown);
            flexGridControl.ListView.DoubleClick += new EventHandler(Grid_DoubleClick);
        }

        #endregion
        #region Public methods

        public override void LoadUserControl(SyrofenContainerControlModel usercontrolmodel)
        {
            // The base load runs first, so the model and grid binding are in place before the
            // buttons are re-enabled from their state.
            base.LoadUserControl(usercontrolmodel);
            RefreshControls(true);
        }

        public override void UnloadUserControl()
        {
            base.UnloadUserControl();
        }

        public override void RefreshUserControl()
        {
            // The set list and grid are rebuilt before RefreshControls, so the enabled state is
            // computed from the new row count.
            RefreshBoundControls();
            RefreshControls(true);
        }

        #endregion
        #region Properties

        public override bool SupportsActiveSelectionChanged
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region Event Handlers

        protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
        {
            // Set before the base handler and before the early return below, so later refreshes
            // see the new project state even when this handler exits early.
            CanRefresh = e.Project != null && e.Project.IsOpen;

            // The old rows are dropped before the base handler runs. The null check covers a
            // change that arrives before InitializeBindings has created the grid model.
            if (flexGridControl.ListViewModel != null)
            {
                ((DrawingNavigatorTableEditorModel)flexGridControl.ListViewModel).Reset();
            }

            base.HandleProjectEventChannel_ProjectChanged(sender, e);

            // The cast requires e to be a ChangedProjectEventArgs; any other argument type throws
            // InvalidCastException here.
            if (((ChangedProjectEventArgs)e).OldProject == null)  //existing model - working project may not be named yet so model's database is null
            {
                return;
            }

            // With an open project, the sets and grid are reloaded. Otherwise the combo is
            // emptied, which makes CurrentSearchResultsSet null and disables set-dependent buttons
            // on the next RefreshControls.
            if (CanRefresh)
            {
                RefreshUserControl();
            }
            else
            {
                comboBoxDrawingNavigatorSets.Items.Clear();
            }

        }

        protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
        {
            // Uses the same rule as the other project events. Closing usually leaves CanRefresh
            // false unless the reported project is still open.
            CanRefresh = e.Project != null && e.Project.IsOpen;

            base.HandleProjectEventChannel_ProjectClosed(sender, e);

            // A closed project that is not the manager's current project leaves this view alone. A
            // null project falls through to the clearing branch.
            if (e.Project != null && e.Project != e.Project.ProjectManager.CurrentProject)
            {
                return;
            }

            if (CanRefresh)
            {
                RefreshUserControl();
            }
            else
            {
                // Unlike the project-changed handler, this casts the grid model without a null
                // check, so it assumes InitializeBindings has already run.
                comboBoxDrawingNavigatorSets.Items.Clear();
                ((DrawingNavigatorTableEditorModel)flexGridControl.ListViewModel).Reset();
            }

        }

        protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
        {
            // The open state is recorded before the base handler, so any refresh it triggers sees
            // the new value.
            CanRefresh = e.Project != null && e.Project.IsOpen;

            base.HandleProjectEventChannel_ProjectOpened(sender, e);

            // e.Project is dereferenced here without a null check. Only the manager's current
            // project causes a reload.
            if (e.Project != e.Project.ProjectManager.CurrentProject)
            {
                return;
            }

            // Reloads even when CanRefresh is false. HandleRefreshDrawing still refuses to touch
            // the drawing in that case.
            RefreshUserControl();
        }

        #endregion
        #region Protected methods

        protected override void InitializeBindings()
        {
            // The first grid model is built with a null query element;
            // RefreshCollectionTableEditorModel replaces it when a drawing query set is selected.
            flexGridControl.ListViewModel = (IListViewEditorModel)DrawingNavigatorUserControlModel.GetDrawingNavigatorTableEditorModel(null);
            flexGridControl.BindToListViewModel();
            // The help topic number matches the one the Help button passes to HtmlHelp.ShowHelp.
            InitializeHelpEx(this, "35052");

            base.InitializeBindings();
        }

        protected override void InitializeEvents()
        {
            // Each subscription here has a matching removal in DisposeEvents. Adding one without
            // the other leaves the handler attached to the model after disposal.
            base.InitializeEvents();
            DrawingNavigatorUserControlModel.DrawingNavigatorSetsItemsChanged += Handle_DrawingNavigatorSetsItemsChanged;
            DrawingNavigatorUserControlModel.DomainElementEventChannel.ElementsChanged += DomainElementEventChannel_ElementsChanged;

            // The sort/filter hook is tied to the current grid model instance.
            // RefreshCollectionTableEditorModel moves it whenever it swaps that model.
            if (flexGridControl.ListViewModel != null)
            {
                ((ISelectableTableEditorModel)flexGridControl.ListViewModel).AfterSortAndFilter += DrawingNavigatorUserControl_AfterSortAndFilter;
            }

            flexGridControl.MenuRequested += FlexGridControl_MenuRequested;

        }

        protected override void DisposeEvents()
        {
            // The sort/filter handler is removed from whichever model is bound at dispose time.
            // This works because the model swap moves the subscription along with the model.
            base.DisposeEvents();
            DrawingNavigatorUserControlModel.DrawingNavigatorSetsItemsChanged -= Handle_DrawingNavigatorSetsItemsChanged;
            DrawingNavigatorUserControlModel.DomainElementEventChannel.ElementsChanged -= DomainElementEventChannel_ElementsChanged;

            if (flexGridControl.ListViewModel != null)
            {
                ((ISelectableTableEditorModel)flexGridControl.ListViewModel).AfterSortAndFilter -= DrawingNavigatorUserControl_AfterSortAndFilter;
            }

            flexGridControl.MenuRequested -= FlexGridControl_MenuRequested;
        }

        protected override void InitializeVisually()
        {
            // components may still be null if this runs before the designer container exists, so
            // one is created to own the image list.
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            // Image order matters: each Add fixes an index, and the ImageIndex assignments below
            // rely on it. For example, "zoomin" is added first and so is index 0 for ZoomTo.
            // Inserting or reordering an icon shifts every later button.
            ImageList imageList1 = new ImageList(components);
            imageList1.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["zoomin"]);
            imageList1.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["zoomnext"]);
            imageList1.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["zoomprevious"]);
            imageList1.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["selectindrawing"]);
            imageList1.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);
            imageList1.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["compute"]);
            imageList1.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["copy"]);
            imageList1.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["remove"]);
            imageList1.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["afterdraw"]);
            imageList1.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["refresh"]);

            // Both tool strips share the one image list, so the Reexecute button on the second
            // strip can use index 5.
            this.toolStripNavigation.ImageList = imageList1;
            this.toolStripRefresh.ImageList = imageList1;
            this.toolStripButtonZoomTo.ImageIndex = 0;
            this.toolStripButtonNext.ImageIndex = 1;
            this.toolStripButtonPrevious.ImageIndex = 2;
            this.toolStripButtonSelect.ImageIndex = 3;
            this.toolStripButtonHelp.ImageIndex = 4;
            this.toolStripButtonReexecute.ImageIndex = 5;
            this.toolStripButtonCopy.ImageIndex = 6;
            this.toolStripButtonRemove.ImageIndex = 7;
            this.toolStripButtonAfterDraw.ImageIndex = 8;
            this.toolStripButtonRefresh.ImageIndex = 9;

            // Buttons are enabled only when a project is current; otherwise they stay in the
            // disabled state set by the constructor.
            RefreshControls(DockingUserControlModel.HasCurrentProject());
        }

        protected override void InitializeText()
        {
            // Tooltips come from the text manager by key. The Remove key is also used by
            // FlexGridControl_MenuRequested to relabel the grid's context menu.
            this.toolStripButtonNext.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonNext"];
            this.toolStripButtonPrevious.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonPrevious"];
            this.toolStripButtonZoomTo.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonZoomTo"];
            this.toolStripButtonSelect.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipSelectInDrawing"];
            this.toolStripButtonReexecute.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonReExecute"];
            this.toolStripButtonHelp.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipHelp"];
            this.toolStripButtonCopy.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonCopyResultsToClipboard"];
            this.toolStripButtonRemove.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonRemoveElementFromResults"];
            this.toolStripButtonAfterDraw.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonAfterDrawInDrawing"];
            this.toolStripButtonRefresh.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonRefreshDrawing"];
        }

        /// <summary>
        /// enabled is a master switch; each button then adds its own condition on the current set
        /// or the grid model's row count.
        /// </summary>
        protected override void RefreshControls(bool enabled)
        {
            base.RefreshControls(enabled);
            this.toolStripButtonHelp.Enabled = enabled;
            this.menuButtonSelectQuery.Enabled = enabled;
            
            // CanRefresh can only narrow the result. With enabled true but no open project, the
            // query button ends up disabled.
            if(menuButtonSelectQuery.Enabled)
            {
                menuButtonSelectQuery.Enabled = CanRefresh;
            }

            // Re-execution needs a set that can recompute its own ids, so it is available only for
            // IDynamicElementIdSet sets.
            this.toolStripButtonReexecute.Enabled = (enabled && CurrentSearchResultsSet is IDynamicElementIdSet);
            this.toolStripButtonSelect.Enabled = enabled && CollectionTableEditorModel != null;
            
            // For example, a loaded grid with 0 rows gives false, which disables ZoomTo, Previous,
            // Next, Copy, Refresh and the zoom combo together.
            bool existResults = (enabled && CollectionTableEditorModel != null && CollectionTableEditorModel.Count > 0);
            this.toolStripButtonZoomTo.Enabled = existResults;
            this.toolStripButtonPrevious.Enabled = (this.toolStripButtonZoomTo.Enabled);
            this.toolStripButtonNext.Enabled = (this.toolStripButtonZoomTo.Enabled);
            this.toolStripButtonCopy.Enabled = (existResults);
            this.toolStripButtonRefresh.Enabled = (existResults);
            // Remove also needs a dynamic set that still holds at least one id.
            this.toolStripButtonRemove.Enabled = (enabled && CurrentSearchResultsSet is IDynamicElementIdSet && CurrentSearchResultsSet.ElementIds.Count > 0);
            this.comboBoxZoom.Enabled = (existResults);
            this.comboBoxDrawingNavigatorSets.Enabled = enabled;
            
            // Like the query button, the set combo stays disabled while CanRefresh is false, even
            // when enabled is true.
            if(comboBoxDrawingNavigatorSets.Enabled)
            {
                comboBoxDrawingNavigatorSets.Enabled = CanRefresh;
            }
        }

        protected override void RefreshBoundControls()
        {
            // The base refresh runs first. The set repopulation then also reloads the grid through
            // RefreshCollectionTableEditorModel.
            base.RefreshBoundControls();

            RefreshDrawingNavigatorSetsControl();
        }

        protected override void ZoomToSelectedElement(bool zoomOnly)
        {
            // An empty grid has no element to zoom to, so every zoom path stops here.
            if (CollectionTableEditorModel.Count == 0)
            {
                return;
            }
            // zoomOnly is true only from Enter in the zoom combo, which calls the base ZoomTo.
            // Grid Enter, double-click and the navigation buttons pass false to zoom to the
            // current row's element id.
            if (zoomOnly)
            {
                ZoomTo();
            }
            else
            {
                ZoomToElement(CurrentlySelectedID);
            }
        }

        #endregion
        #region Private methods

        private void HandleMenuItemExecuteQuery_Click(object sender, EventArgs e)
        {
            // The wait cursor is not reset in this method.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // Buttons are disabled for the duration of the query.
            RefreshControls(false);
            // The sender must be a TaggedMenuItem built by AppendAvailableQueryMenuItems, whose
            // Tag holds the query element.
            TaggedMenuItem menuItem = sender as TaggedMenuItem;
            IQueryElement query = menuItem.Tag as IQueryElement;

            DrawingNavigatorQuerySet resultsSet = new DrawingNavigatorQuerySet(query);

            // The model receives the new query set before Execute reads CurrentSearchResultsSet
            // from the combo.
            DrawingNavigatorUserControlModel.ReplaceSearchResults(resultsSet);

            // Pending window messages are processed here, between handing the set to the model and
            // running Execute.
            System.Windows.Forms.Application.DoEvents();

            Execute();
        }

        private void menuButtonSelectQuery_Click(object sender, EventArgs e)
        {
            // The menu is rebuilt on each click, so it lists the queries that exist at that
            // moment.
            menuButtonSelectQuery.ContextMenu = GetAvailableQueriesContextMenu();
            System.Drawing.Point menuLocation = menuButtonSelectQuery.Location;
            // Places the menu at the button's right edge. For example, a button at (10, 5) with
            // width 24 gives (34, 5).
            menuLocation.Offset(menuButtonSelectQuery.Width, 0);

            menuButtonSelectQuery.ContextMenu.Show(this, menuLocation);
        }

        private void Grid_DoubleClick(object sender, EventArgs e)
        {
            ZoomToSelectedElement(false);
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ZoomToSelectedElement(false);
            }
        }

        private void comboBoxDrawingNavigatorSets_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Execute();
        }

        private void toolStripButtonSelect_Click(object sender, EventArgs e)
        {
            // The check state is toggled here because the strip's ItemClicked handler deliberately
            // skips the "Select" tag. The highlight update then follows the new state.
            toolStripButtonSelect.Checked = !toolStripButtonSelect.Checked;
            HandleSelectElementInDrawing();
        }

        private void toolStripButtonAfterDraw_Click(object sender, EventArgs e)
        {
            // The after-draw button uses the same pattern as Select: the Click event toggles, and
            // ItemClicked ignores the "AfterDraw" tag.
            toolStripButtonAfterDraw.Checked = !toolStripButtonAfterDraw.Checked;
            HandleAfterDrawInDrawing();
        }

        private void toolStripNavigation_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The designer wires this handler to both tool strips. It dispatches on the Tag
            // strings set there, so a tag that matches no case does nothing.
            string tag = (string)e.ClickedItem.Tag;

            switch (tag)
            {
                // A Position left pointing past the end after rows were removed is rejected before
                // zooming.
                case "ZoomTo":
                    {
                        //selecting an item that was removed results in an exception
                        if (flexGridControl.Position >= CollectionTableEditorModel.Count)
                        {
                            break;
                        }
                        ZoomToSelectedElement(false);
                    }
                    break;
                case "Next":
                    {
                        if (0 == CollectionTableEditorModel.Count)
                        {
                            break;
                        }
                        // For example, with 5 rows, Position 4 gives 5, which is not less than 5,
                        // so nothing moves. With no selection (Position -1) it gives 0, which
                        // selects the first row.
                        int nextPosition = flexGridControl.Position;
                        ++nextPosition;
                        if (nextPosition >= CollectionTableEditorModel.Count)
                        {
                            break;
                        }
                        flexGridControl.SelectPositions(new HmIDCollection(nextPosition), true);
                        ZoomToSelectedElement(false);
                    }
                    break;
                case "Previous":
                    {
                        if (0 == CollectionTableEditorModel.Count)
                        {
                            break;
                        }
                        // For example, Position 0 gives -1 and stops. With no selection, -1 gives
                        // -2, so Previous does nothing until a row is selected.
                        int previousPosition = flexGridControl.Position;
                        --previousPosition;
                        if (previousPosition < 0)
                        {
                            break;
                        }
                        flexGridControl.SelectPositions(new HmIDCollection(previousPosition), true);
                        ZoomToSelectedElement(false);
                    }
                    break;
                case "Copy":
                    {
                        // The position is saved because the copy clears it.
                        int selectedPosition = flexGridControl.Position;
                        flexGridControl.CopyToClipboard(true, false);    //sets the position to -1
                        //restore the position
                        if (selectedPosition > 0 && selectedPosition <= CollectionTableEditorModel.Count)
                        {
                            // A saved position is restored only when it is from 1 to Count, so a
                            // saved 0 or -1 is not put back.
                            flexGridControl.Position = selectedPosition;
                        }
                    }
                    break;
                case "AfterDraw":
                case "Select":
                    {
                        //already handled in the click event
                    }
                    break;
                case "Refresh":
                    {
                        // Re-sends the Select and AfterDraw highlights for the current rows and
                        // refreshes the grid.
                        HandleRefreshDrawing();
                    }
                    break;

                case "Remove":
                    {
                        int selectedPosition = flexGridControl.Position;
                        // Lock on this object while the selected rows are deleted and the grid is
                        // refreshed.
                        lock (this)
                        {
                            if (flexGridControl.ListViewModel.Count > 0)
                            {
                                flexGridControl.DeleteSelectedItems();
                                flexGridControl.FullRefresh();
                                ISelectableTableEditorModel listViewTableModel = (ISelectableTableEditorModel)flexGridControl.ListViewModel;
                                // Sort and filter are reapplied only when at least one context
                                // exists and neither is an empty array. For example, one sort
                                // context with a null filter reapplies; a zero-length sort array
                                // skips it.
                                if (listViewTableModel.SortContext != null || listViewTableModel.FilterContext != null)
                                {
                                    if ((listViewTableModel.SortContext == null || listViewTableModel.SortContext.Length != 0) &&
                                        (listViewTableModel.FilterContext == null || listViewTableModel.FilterContext.Length != 0))
                                    {
                                        ((ISelectableTableEditorModel)flexGridControl.ListViewModel).ApplySortFilter();
                                    }
                                }
                                // The status text is updated after deletion, so it shows the
                                // reduced count.
                                HandleElementsCountUpdate();
                            }
                        }
                        // Zooms to whichever row is now selected; on an empty grid
                        // ZoomToSelectedElement returns without zooming.
                        ZoomToSelectedElement(false);
                    }
                    break;
                case "Reexecute":
                    {
                        Execute();
                    }
                    break;
                case "Help":
                    {
                        // Opens the same help topic number registered in InitializeBindings.
                        HtmlHelp.ShowHelp(this, Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, 35052);
                    }
                    break;
            }
        }

        private void Execute()
        {
            // A dynamic set has the model recompute its ids, passing this control's model. Any
            // other set is reloaded into the grid from its stored ids, and the drawing highlights
            // are re-sent.
            if (CurrentSearchResultsSet is IDynamicElementIdSet)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                DrawingNavigatorUserControlModel.UpdateDynamicSearchResultsSet(CurrentSearchResultsSet as IDynamicElementIdSet, UserControlModel as DrawingNavigationUserControlModelBase);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            else
            {
                RefreshCollectionTableEditorModel();
                HandleRefreshDrawing();
            }
            // The grid is fully refreshed on both branches.
            flexGridControl.FullRefresh();
        }

        private void HandleSelectElementInDrawing()
        {
            // When checked, every id in the grid model is selected in the drawing. When unchecked,
            // an empty collection is sent, which clears the selection.
            if (toolStripButtonSelect.Checked)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                DrawingNavigatorUserControlModel.SelectElementsInDrawing(((DrawingNavigatorTableEditorModel)CollectionTableEditorModel).HmIDCollection);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            else
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                DrawingNavigatorUserControlModel.SelectElementsInDrawing(new HmIDCollection());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void HandleAfterDrawInDrawing()
        {
            // Follows the same pattern as HandleSelectElementInDrawing, but updates the after-draw
            // elements.
            if (toolStripButtonAfterDraw.Checked)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                DrawingNavigatorUserControlModel.UpdateAfterDrawElementsInDrawing(((DrawingNavigatorTableEditorModel)CollectionTableEditorModel).HmIDCollection);
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            else
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                DrawingNavigatorUserControlModel.UpdateAfterDrawElementsInDrawing(new HmIDCollection());
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void HandleElementsCountUpdate()
        {
            int count = 0;

            // With no set, the count stays 0.
            if (CurrentSearchResultsSet != null)
            {
                count = CurrentSearchResultsSet.ElementIds.Count;
            }

            ISelectableTableEditorModel listViewTableModel = (ISelectableTableEditorModel)flexGridControl.ListViewModel;
            // && binds tighter than ||: the set's own count is used when there are no contexts at
            // all, or when either context is an empty array. Otherwise the model's collection
            // count is shown; for example, a filter showing 3 of 10 ids reports 3.
            if (listViewTableModel.SortContext == null && listViewTableModel.FilterContext == null ||
                (listViewTableModel.SortContext != null && listViewTableModel.SortContext.Length == 0) ||
                (listViewTableModel.FilterContext != null && listViewTableModel.FilterContext.Length == 0))
            {
                StatusLabel = Syrofen.Support.Support.TextManager.Current["networkNavigatorElementsCount", count.ToString(CultureInfo.InvariantCulture)];
            }
            else
            {
                StatusLabel = Syrofen.Support.Support.TextManager.Current["networkNavigatorElementsCount", ((SelectableHmIDCollectionReadOnlyTableEditorModelBase)listViewTableModel).HmIDCollection.Count.ToString(CultureInfo.InvariantCulture)];
            }
        }

        private void HandleRefreshDrawing()
        {
            // Without an open project the drawing is left alone and the grid is not refreshed
            // either.
            if (CanRefresh == false)
            {
                return;
            }

           // Only toggles that are on are re-sent, so the drawing follows the grid's current ids
           // after a reload or removal.
           if (toolStripButtonSelect.Checked)
            {
                HandleSelectElementInDrawing();
            }

            if (toolStripButtonAfterDraw.Checked)
            {
                HandleAfterDrawInDrawing();
            }

             flexGridControl.FullRefresh();
        }

        private void comboBoxZoom_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter in the zoom combo passes zoomOnly true.
                ZoomToSelectedElement(true);
            }
        }

        private void flexGridControl_ItemsChanged(object aobject, ItemsChangedEventArgs e)
        {
            ItemChangeType itemChangeType = e.ItemChangeType;
            // Only ItemsModified reloads the control; every other change type from the grid is
            // ignored here.
            switch (itemChangeType)
            {
                case ItemChangeType.ItemsModified:
                    {
                        RefreshUserControl();
                    }
                    break;
            }
        }
        
        private void Handle_DrawingNavigatorSetsItemsChanged(object aobject, DrawingNavigatorSetsItemsChangedEventArgs e)
        {
            switch (e.ItemChangeType)
            {
                // Added or modified sets rebuild the whole control through RefreshUserControl.
                case ItemChangeType.ItemsAdded:
                case ItemChangeType.ItemsModified:
                    {
                        RefreshUserControl();
                    }
                    break;
                case ItemChangeType.ItemsReset:
                    {
                        // A reset repopulates the combo and grid and re-enables buttons, without
                        // calling the base RefreshBoundControls.
                        RefreshDrawingNavigatorSetsControl();
                        RefreshControls(true);
                    }
                    break;
                case ItemChangeType.ItemsRemoved:
                    {
                        // With no selection, RefreshDrawingNavigatorSetsControl takes index 0, so
                        // the first remaining set is shown instead of a removed one.
                        comboBoxDrawingNavigatorSets.SelectedItem = null;
                        RefreshUserControl();
                    }
                    break;
            }
            // Runs after any of the cases above, including change types that no case handles.
            if (e.ShouldRefreshHighlight)
            {
                HandleRefreshDrawing();
            }
        }

        private void DrawingNavigatorUserControl_AfterSortAndFilter(object sender, EventArgs e)
        {
            // Keeps the status count in line with the rows the current sort and filter show.
            HandleElementsCountUpdate();
        }

        private void DomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {

            ElementChangeType elementChangeType;

            // Only changes to this control's own domain data set matter; other data sets are
            // ignored.
            if (CurrentDomainDataSet == e.Project.DomainDataSet)
            {
                elementChangeType = e.ElementChangeType;
                switch (elementChangeType)
                {
                    case ElementChangeType.ElementsModified:
                        {
                            // The combo displays each set's "Label". A null AttributeIds is
                            // treated as "any attribute may have changed", so the list is rebuilt.
                            IDomainElementManager elementManager = e.Project.DomainDataSet.DomainElementManager(e.ElementTypeID);
                            IField labelField = elementManager.DomainElementField("Label");
                            if (e.AttributeIds == null || e.AttributeIds.Contains(labelField.Id))
                            {
                                RefreshDrawingNavigatorSetsControl();
                                RefreshControls(true);
                            }
                        }
                        break;
                    case ElementChangeType.HighlightColor:
                    case ElementChangeType.FillPatternColor:
                    case ElementChangeType.ElementsReset:
                        {
                            // Colour changes and resets reload the sets while keeping the user's
                            // sort, filter and row position.
                            RefreshOnElementsChanged();
                        }
                        break;
                    // Removed elements are left alone; other change types fall through with no
                    // action.
                    case ElementChangeType.ElementsRemoved:
                        return;
                }
            }
        }

        private void HandleQueryResults(HmIDCollection ids, string errorMessage)
        {
            // The model receives the ids and the error text before the buttons and drawing are
            // refreshed from the new state.
            DrawingNavigatorUserControlModel.PostExecuteQuery(ids, errorMessage);
            
            RefreshControls(true);
            HandleRefreshDrawing();

            // Restores the cursor that HandleMenuItemExecuteQuery_Click set to WaitCursor.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        private void FlexGridControl_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            // Only a grid menu with exactly one item is relabelled, using the text of the Remove
            // button's tooltip.
            if (e.ContextMenu.MenuItems.Count == 1)
            {
                MenuItem menuItem = e.ContextMenu.MenuItems[0];
                menuItem.Text = Syrofen.Support.Support.TextManager.Current["toolBarButtonRemoveElementFromResults"];
            }
        }

        private void RefreshOnElementsChanged()
        {
            // Sort, filter and position are captured from the current model before
            // RefreshDrawingNavigatorSetsControl can replace it, then applied to whichever model
            // is bound afterwards.
            TableEditorSortContext[] sortContext = null;
            TableEditorFilterContext[] filterContext = null;
            int lastPosition = -1;
            if (flexGridControl.ListViewModel != null)
            {
                sortContext = ((ISelectableTableEditorModel)flexGridControl.ListViewModel).SortContext;
                filterContext = ((ISelectableTableEditorModel)flexGridControl.ListViewModel).FilterContext;
                lastPosition = flexGridControl.ListViewModel.Position;
            }

            // Redraw is suspended during the reload. The finally block resumes it even if the
            // refresh throws.
            flexGridControl.ListView.BeginUpdate();
            try
            {
                RefreshDrawingNavigatorSetsControl();
                RefreshControls(true);
                // Sort and filter are reapplied only when one of them is non-empty.
                if ((sortContext != null && sortContext.Length > 0) || (filterContext != null && filterContext.Length > 0))
                {
                    ((ISelectableTableEditorModel)CollectionTableEditorModel).SortContext = sortContext;
                    ((ISelectableTableEditorModel)CollectionTableEditorModel).FilterContext = filterContext;

                    ((ISelectableTableEditorModel)CollectionTableEditorModel).ApplySortFilter();
                    // For example, a last position of 7 is restored when the new grid has 10 rows,
                    // but not when it has 5.
                    if (lastPosition != CollectionTableEditorModel.Position && lastPosition < CollectionTableEditorModel.Count)
                    {
                        CollectionTableEditorModel.Position = lastPosition;
                    }
                }
            }
            finally
            {
                flexGridControl.ListView.EndUpdate();
            }
        }

        private void AppendAvailableQueryMenuItems(ContextMenu contextMenu, MenuItem subMenu, QueryElementManager queryElementManager, int parentId)
        {
            // Lists the children of one parent node. Queries become menu items, and folders
            // recurse with their own Id as the parent.
            System.Collections.IList queryItems = queryElementManager.NodesWithParentId(parentId);
            foreach (IQueryElementNodeModel queryElement in queryItems)
            {
                switch (queryElement.QueryNodeType)
                {
                    case QueryNodeType.DomainQuery:
                    case QueryNodeType.PreDefined:
                        {
                            // The query element is stored in Tag, which
                            // HandleMenuItemExecuteQuery_Click reads back.
                            TaggedMenuItem menuItem = new TaggedMenuItem(queryElement.Label, HandleMenuItemExecuteQuery_Click);
                            menuItem.Tag = queryElement;
                            if (subMenu != null)
                            {
                                subMenu.MenuItems.Add(menuItem);
                            }
                            else
                            {
                                contextMenu.MenuItems.Add(menuItem);
                            }
                        }
                        break;
                    case QueryNodeType.Folder:
                        {
                            MenuItem folderSubMenu = new MenuItem(queryElement.Label);
                            // The folder is filled first and attached only if it gained items, so
                            // empty folders, including folders holding only empty folders, never
                            // appear.
                            AppendAvailableQueryMenuItems(contextMenu, folderSubMenu, queryElementManager, queryElement.Id);
                            if (folderSubMenu.MenuItems.Count > 0)
                            {
                                if (subMenu != null)
                                {
                                    subMenu.MenuItems.Add(folderSubMenu);
                                }
                                else
                                {
                                    contextMenu.MenuItems.Add(folderSubMenu);
                                }
                            }
                        }
                        break;
                    default:
                        // Any node type other than the three handled here aborts the whole menu
                        // build with NotSupportedException.
                        throw new NotSupportedException("Invalid node type.");
                }
            }
        }

        private ContextMenu GetAvailableQueriesContextMenu()
        {
            ContextMenu contextMenu = new ContextMenu();
            int menuItemStartCount = 0;

            // Groups are added in order: project, then shared, then predefined, each from the root
            // parent id -1.
            AppendAvailableQueryMenuItems(contextMenu, null, DrawingNavigatorUserControlModel.ProjectQueryManager, -1);
            // A separator follows a group only if that group added items. For example, 2 project
            // queries give count 2 > 0, so "-" is added (count 3); if shared then adds nothing, 3
            // is not > 3 and no second separator appears.
            if (contextMenu.MenuItems.Count > menuItemStartCount)
            {
                contextMenu.MenuItems.Add("-");     //add spacing
            }

            menuItemStartCount = contextMenu.MenuItems.Count;
            AppendAvailableQueryMenuItems(contextMenu, null, DrawingNavigatorUserControlModel.SharedQueryManager, -1);
            if (contextMenu.MenuItems.Count > menuItemStartCount)
            {
                contextMenu.MenuItems.Add("-");     //add spacing
            }

            menuItemStartCount = contextMenu.MenuItems.Count;
            AppendAvailableQueryMenuItems(contextMenu, null, DrawingNavigatorUserControlModel.PredefinedQueryManager, -1);

            return contextMenu;
        }

        /// <summary>
        /// Repopulates the query sets and maintains the current selected query.
        /// </summary>
        private void RefreshDrawingNavigatorSetsControl()
        {
            // Returns before a model is loaded, leaving the combo and grid unchanged.
            if (DrawingNavigatorUserControlModel == null)
            {
                return;
            }

            // BeginUpdate holds off redrawing the combo until EndUpdate below.
            comboBoxDrawingNavigatorSets.BeginUpdate();
            // The current index is kept to restore the selection; with no selection, index 0 picks
            // the first set.
            int index = (comboBoxDrawingNavigatorSets.SelectedItem == null) ? 0 : comboBoxDrawingNavigatorSets.SelectedIndex;

            comboBoxDrawingNavigatorSets.Items.Clear();
            foreach(IElementIdSet drawingNavigatorSets in DrawingNavigatorUserControlModel.GetAvailableDrawingNavigatorSets())
            {
                comboBoxDrawingNavigatorSets.Items.Add(drawingNavigatorSets);
            }

            if (comboBoxDrawingNavigatorSets.Items.Count > 0)
            {
                // Clamps to the last set. For example, a previous index of 4 with 3 sets gives
                // Min(4, 2) = 2.
                comboBoxDrawingNavigatorSets.SelectedIndex = Math.Min(index, comboBoxDrawingNavigatorSets.Items.Count - 1);
            }

            comboBoxDrawingNavigatorSets.EndUpdate();
            // Reloads the grid for whichever set is now selected. A programmatic SelectedIndex
            // change does not raise SelectionChangeCommitted, so Execute is not run from here.
            RefreshCollectionTableEditorModel();

        }

        private void RefreshCollectionTableEditorModel()
        {
            IElementIdSet elementIdSet = CurrentSearchResultsSet;
            // With no selected set, the grid is reset to an empty collection.
            HmIDCollection newIds = elementIdSet == null ? new HmIDCollection() : elementIdSet.ElementIds;

            // A drawing query set gets a freshly built grid model for its query. The old model's
            // sort/filter subscription and binding are removed first, and moved to the new model.
            if (elementIdSet is DrawingNavigatorQuerySet && ((DrawingNavigatorQuerySet)elementIdSet).Element is DrawingQueryElement)    //reset the column types
            {
                if (flexGridControl.ListViewModel != null)
                {
                    ((ISelectableTableEditorModel)flexGridControl.ListViewModel).AfterSortAndFilter -= DrawingNavigatorUserControl_AfterSortAndFilter;
                    flexGridControl.UnbindToListViewModel();
                }

                flexGridControl.ListViewModel = null;
                flexGridControl.ListViewModel = (IListViewEditorModel)DrawingNavigatorUserControlModel.GetDrawingNavigatorTableEditorModel(((DrawingNavigatorQuerySet)elementIdSet).Element as DrawingQueryElement);
                ((ISelectableTableEditorModel)flexGridControl.ListViewModel).AfterSortAndFilter += DrawingNavigatorUserControl_AfterSortAndFilter;
                flexGridControl.BindToListViewModel();
            }

            (CollectionTableEditorModel as SelectableHmIDCollectionReadOnlyTableEditorModelBase).ResetEditorModel(newIds);
            // The grid's position follows the model's position whenever one is set.
            if (CollectionTableEditorModel.Position != -1)
            {
                flexGridControl.Position = CollectionTableEditorModel.Position;
            }

            // Buttons are re-enabled only when the control itself is enabled. The status count is
            // updated either way.
            if (Enabled) RefreshControls(true);
            HandleElementsCountUpdate();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gives the base class the zoom combo used by its ZoomTo.
        /// </summary>
        protected override ComboBox ZoomComboBox
        {
            get
            {
                return comboBoxZoom;
            }
        }

        private DrawingNavigatorUserControlModel DrawingNavigatorUserControlModel
        {
            get
            {
                // A hard cast: a model of any other type throws InvalidCastException. It is null
                // before a model is loaded.
                return (DrawingNavigatorUserControlModel)UserControlModel;
            }
        }

        private ITableEditorModel CollectionTableEditorModel
        {
            get
            {
                // Always the grid's current model, so it changes whenever
                // RefreshCollectionTableEditorModel swaps the model.
                return flexGridControl.ListViewModel;
            }
        }

        private int CurrentlySelectedID
        {
            get
            {
                // The element id of the grid model's current row, used when zooming to a single
                // element.
                return ((DrawingNavigatorTableEditorModel)CollectionTableEditorModel).ElementId;
            }
        }

        private IElementIdSet CurrentSearchResultsSet
        {
            get
            {
                // Null when the combo is empty or nothing is selected, which disables
                // set-dependent buttons.
                return (comboBoxDrawingNavigatorSets.SelectedItem as IElementIdSet);
            }
        }

        private bool CanRefresh
        {
            get
            {
                return m_CanRefresh;
            }
            set
            {
                m_CanRefresh = value;
            }
        }

        private string StatusLabel
        {
            // Write-only; it sets the bottom status label's text.
            set
            {
                labelStatus.Text = value;
            }
        }

        #endregion
    }
}
