/*
 * Adapts FlexGridControl so that selection goes through the grid's list-view selection manager
 * rather than its cell or row selection managers. In list view mode, a left mouse down moves the
 * current cell. HandleGrid_CurrentCellChanged then registers that cell, with the Control, Shift
 * and mouse-button state, with the manager returned by GetSelectionManager. The manager's
 * RangeChanged event, subscribed in InitializeGridEventHandlers, repaints the grid and raises
 * position and selection notifications. Any selection mode other than None is forced to ListView,
 * and several base handlers are overridden with empty bodies.
 */
namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
   public class FlexGridControlListView : FlexGridControl
   {
      /// <summary>
      /// Gets the index of the selected rows.
      /// </summary>
      public override System.Collections.ArrayList GetSelectedRows()
      {
         // Each selected range contributes only its R1 value, so a range covering several rows
         // adds a single entry; when the mode is None there is no manager and the list comes back
         // empty.
         System.Collections.ArrayList selectedRows = new System.Collections.ArrayList();
         SelectionManager selManager = this.GetSelectionManager();
         if (selManager == null)
         {
            return selectedRows;
         }

         SelectionRangeList selectedRanges = selManager.GetSelectedRanges();
         foreach(SelectionRange selectedRange in selectedRanges)
         {
            selectedRows.Add(selectedRange.R1);
         }

         return selectedRows;
      }

      /// <summary>
      /// Handles when the position changes in the table model.  
      /// </summary>
      /// <param name="sender"> object data type </param>
      /// <param name="e"> EventArgs data type </param>
      protected override void HandleTableModel_PositionChanged(object sender, Syrofen.Framework.Adapting.PositionEventArgs e)
      {
         // While m_isUpdatingPosition is set, the notification is dropped entirely, including the
         // base handler.
         if (m_isUpdatingPosition)
         {
            return;
         }

         // A position of -1 means the table model has no current row, so selection and the current
         // cell are cleared before the base handler runs and no stale highlight is left.
         if (e.Position == -1)
         {
            this.ClearSelection();
            this.Grid.SetCurrentCell(-1, -1);
         }

         base.HandleTableModel_PositionChanged(sender, e);
      }

      protected override void AddSelectColumnOption(int colIndex, System.Windows.Forms.ContextMenuStrip amenu)
      {
         // Instead of adding a select-column item, this only removes one trailing separator from a
         // non-empty menu, so the menu does not end on a separator.
         if(amenu != null && amenu.Items.Count > 0 && amenu.Items[amenu.Items.Count -1] is System.Windows.Forms.ToolStripSeparator)
         {
            amenu.Items.RemoveAt(amenu.Items.Count -1);
         }
      }

      protected override void NewDataGridViewControl()
      {
         m_gridControl = new DataGridViewDBListView();
      }

      protected override void ClearSelection()
      {
         // The list-view manager is cleared here because the base clear is not relied on to reach
         // it.
         this.Grid.ListViewSelectionManager.Clear();
         base.ClearSelection();
      }

      /// <summary>
      /// Returns the selection manager of the listview
      /// </summary>
      /// <returns>A selection manager</returns>
      protected override SelectionManager GetSelectionManager()
      {
         // Besides returning the manager, this call normalizes state: any mode other than None is
         // rewritten to ListView, so every caller that fetches the manager also fixes the mode.
         if (m_selectionMode == SelectionMode.None)
         {
            return null;
         }

         this.m_selectionMode = SelectionMode.ListView;
         return this.Grid.ListViewSelectionManager;
      }

      protected override void ChangeSelectionMode(SelectionMode selectionMode)
      {
         // All three managers are cleared only when selection is registered on cell change, which
         // is also the only path from HandleGrid_CurrentCellChanged into this method.
         if (this.m_gridRegisterSelectionOnCellChange)
         {
            this.Grid.CellSelectionManager.Clear();
            this.Grid.RowSelectionManager.Clear();
            this.Grid.ListViewSelectionManager.Clear();
         }

         // Any requested mode other than None collapses to ListView; for example, a request for
         // row selection still yields ListView.
         if (selectionMode == SelectionMode.None)
         {
            this.m_selectionMode = SelectionMode.None;
         }
         else
         {
            this.m_selectionMode = SelectionMode.ListView;
         }
      }

      protected override void HandleGrid_CurrentCellChanged(object sender, System.EventArgs e)
      {
         if (!this.m_gridRegisterSelectionOnCellChange)
         {
            return;
         }

         // The mode switch happens only when at least one coordinate is set. After
         // InitializeGridRows sets (-1, -1), the switch is skipped, but an item with row -1 is
         // still registered below.
         if (this.Grid.CurrentCellAddress.X != -1 || this.Grid.CurrentCellAddress.Y != -1)
         {
            this.ChangeSelectionMode(SelectionMode.ListView);
         }

         SelectionManager selManager = this.GetSelectionManager();
         if(selManager != null)
         {
            // Y is the row and X the column. The modifier keys are read from the live keyboard
            // state, so Control or Shift held during the change lets the manager toggle or extend
            // the selection.
            selManager.RegisterItem(new SelectionProcessInfo(this.Grid.CurrentCellAddress.Y, this.Grid.CurrentCellAddress.X, (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) != 0, (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) != 0, m_mouseIsDown));
         }
      }

      protected override void HandleGrid_CellMouseDown(object sender, System.Windows.Forms.DataGridViewCellMouseEventArgs e)
      {
      }

      protected override void HandleGrid_RightClickColumnSelect(object sender, System.EventArgs e, int colIndex)
      {
      }

      protected override void PostColumnHeaderClickGridReset()
      {
      }

      protected override void HandleGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
      {
         System.Windows.Forms.DataGridView.HitTestInfo hitTest = this.Grid.HitTest(e.X, e.Y);

         if (ListViewMode)
         {
            if (this.TableModel == null)
            {
               return;
            }
            
            // A resize cursor means the press starts a row or column border drag, so neither
            // selection nor a menu is handled.
            if(this.Grid.Cursor == System.Windows.Forms.Cursors.SizeNS || this.Grid.Cursor == System.Windows.Forms.Cursors.SizeWE)
            {
               return;
            }

            switch (e.Button)
            {
               case System.Windows.Forms.MouseButtons.Left:
                  // A click on a column header (row -1) does not move the current cell. A click on
                  // a row header has column -1, which is clamped to column 0.
                  if (hitTest.RowIndex == -1)
                  {
                     return;
                  }

                  this.Grid.SetCurrentCell(System.Math.Max(0, hitTest.ColumnIndex), hitTest.RowIndex);
                  break;
               case System.Windows.Forms.MouseButtons.Right:
                  // Both menu properties are reset so that a menu from an earlier right click is
                  // not kept.
                  this.Grid.ContextMenu = null;
                  this.Grid.ContextMenuStrip = null;
                  System.Windows.Forms.ContextMenu contextMenu = new System.Windows.Forms.ContextMenu();

                  // The top-left corner cell hits neither a row nor a column, so no menu is shown;
                  // this also keeps the two header branches below mutually exclusive.
                  if (hitTest.RowIndex == -1 && hitTest.ColumnIndex == -1)
                  {
                     return;
                  }

                  if (hitTest.RowIndex == -1)
                  {
                     Syrofen.Framework.Adapting.ColumnDefinition columnDefinition = (Syrofen.Framework.Adapting.ColumnDefinition)this.TableModel.ColumnDefinitions[hitTest.ColumnIndex];
                     System.Windows.Forms.ContextMenuStrip popupMenu = this.BuildRightClickMenu(columnDefinition, hitTest.ColumnIndex);
                     FlexGridColumnMenuEventArgs flexGridColumnMenuEventArgs = new FlexGridColumnMenuEventArgs(popupMenu, hitTest.RowIndex, hitTest.ColumnIndex);
                     // The current cell moves to the clicked column only when rows exist, keeping
                     // the current row, or row 0 if there is none.
                     if (this.RowCount > 0)
                     {
                        if (this.Grid.CurrentCellAddress.X != hitTest.ColumnIndex)
                        {
                           this.Grid.SetCurrentCell(hitTest.ColumnIndex, System.Math.Max(0, this.Grid.CurrentCellAddress.Y));
                        }
                     }

                     // The event is raised before the menu is attached and shown, so handlers can
                     // still change its items.
                     this.OnFlexGridColumnMenuRequested(this, flexGridColumnMenuEventArgs);
                     this.Grid.ContextMenuStrip = popupMenu;
                     popupMenu.Show(this.Grid, new System.Drawing.Point(e.X, e.Y));
                  }

                  if (hitTest.ColumnIndex == -1)
                  {
                     // Row headers use the older ContextMenu type created above, unlike the
                     // ContextMenuStrip built for column headers.
                     FlexGridMenuEventArgs row = new FlexGridMenuEventArgs(contextMenu, hitTest.RowIndex, hitTest.ColumnIndex);

                     if (this.RowCount > 0)
                     {
                        if (this.Grid.CurrentCellAddress.Y != hitTest.RowIndex)
                        {
                           this.Grid.SetCurrentCell(System.Math.Max(0, this.Grid.CurrentCellAddress.X), hitTest.RowIndex);
                        }
                     }

                     this.OnFlexGridRowMenuRequested(this, row);
                     this.Grid.ContextMenu = contextMenu;
                     contextMenu.Show(this.Grid, new System.Drawing.Point(e.X, e.Y));
                  }

                  break;
            }
         }
      }

      protected override void HandleGrid_SelectAll()
      {
      }

      /// <summary>
      /// Initializes event handlers for the grid control
      /// </summary>
      protected override void InitializeGridEventHandlers()
      {
         base.InitializeGridEventHandlers();
         // The handler is added after the base subscriptions, so list-view range changes drive the
         // position and selection events.
         this.Grid.ListViewSelectionManager.RangeChanged += new RangeChangedEventHandler(this.ListViewSelectionManager_RangeChanged);
      }

      /// <summary>
      /// Raises the PositionChanged event for the FlexGrid.
      /// </summary>
      private void ListViewSelectionManager_RangeChanged(object sender, RangeChangedEventArgs e)
      {
         // Invalidating repaints the selection highlight, which the list-view manager does not
         // draw itself.
         this.Grid.Invalidate();

         //This is to avoid getting an extra position changed even notifaction from TabularGridControl.RowIndexChanged
         if (this.TableModel.Position != e.RowIndex)
         {
            OnPositionChanged(sender, new Syrofen.Framework.Adapting.PositionEventArgs(e.RowIndex));
         }
         // Selection-changed is raised on every range change, even when the position notification
         // was skipped.
         OnGridSelectionChanged(sender, e);
      }

      /// <summary>
      /// Initializes the rows and columns in the grid.
      /// </summary>
      protected override void InitializeGridRows()
      {
         base.InitializeGridRows();
         // After rows are rebuilt, the current cell is cleared, so no row appears selected until
         // the user picks one.
         this.Grid.SetCurrentCell(-1, -1);
      }

      /// <summary>
      /// Returns the number of cells selected.
      /// </summary>
      /// <returns>Returns the number of cells selected.</returns>
      protected override int Grid_NumCellsSelected()
      {
         SelectionManager selManager = this.GetSelectionManager();
         if(selManager == null)
         {
            return 0;
         }

         // Only the first range is counted; with no ranges the count is zero.
         SelectionRangeList selRanges = selManager.GetSelectedRanges();
         if(selRanges.Count == 0)
         {
            return 0;
         }

         SelectionRange selRange = selRanges[0];
         
         return selRange.CellCount;
      }

      /// <summary>
      /// The list view never reports all cells as selected.  
      /// </summary>
      /// <returns>Always false</returns>
      protected override bool AllCellsSelected()
      {
         return false;
      }
   }
}
