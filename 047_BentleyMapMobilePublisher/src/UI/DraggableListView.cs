/*
 * A ListView whose items the user reorders either by dragging them or by stepping the selection
 * one place up or down, raising DragDropped after each reorder. Dragging an item starts a Move
 * drag; while it hovers, the insertion mark snaps to the nearest item and shows before or after it
 * depending on which half of the item the pointer is over. On drop, the mark's position becomes
 * the target index, and the selected items are moved by inserting clones and removing the
 * originals.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace Bentley.Map.Mobile.Publisher.UI
{
    internal class DraggableListView : System.Windows.Forms.ListView
    {
        private class ListViewIndexComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                // Sorting by current Index keeps any sort pass from changing the order the user
                // arranged.
                return ((ListViewItem)x).Index - ((ListViewItem)y).Index;
            }
        }

        public event EventHandler DragDropped;

        public DraggableListView()
        {
            this.ListViewItemSorter = new ListViewIndexComparer();
            this.InsertionMark.Color = Color.DarkGray;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            if(this.SelectedItems.Count == 0)
                return;

            // The index is -1 when no mark is shown, for example after the drag left the control.
            int targetIndex = this.InsertionMark.Index;

            if (targetIndex == -1)
                return;

            // A mark after item 3 means inserting at position 4.
            if (this.InsertionMark.AppearsAfterItem)
                targetIndex++;

            MoveSelectedItems(targetIndex);
        }

        /// <summary>
        /// The clones are inserted before the originals are removed, so targetIndex refers to
        /// positions in the unchanged list. Inserting them last-first at one index keeps their
        /// order: inserting C, B, then A at 2 leaves A, B, C starting at 2.
        /// </summary>
        public void MoveSelectedItems(int targetIndex)
        {
            //Collect Selected Items
            ArrayList sortedSelectedItems = new ArrayList(this.SelectedItems.Count);
            foreach(ListViewItem item in this.SelectedItems)
                sortedSelectedItems.Add(item.Clone());

            //Note: This must be in reverse order!!!!!
            for(int x = sortedSelectedItems.Count - 1; x >= 0; x--)
            {
                ListViewItem clonedItem = (ListViewItem)sortedSelectedItems[x];
                this.Items.Insert(targetIndex, clonedItem);
            }

            //Remove Selected Items Who's Copies were Moved
            foreach(ListViewItem item in this.SelectedItems)
                this.Items.Remove(item);

            //Set Selected
            for(int x = sortedSelectedItems.Count - 1; x >= 0; x--)
            {
                ((ListViewItem)sortedSelectedItems[x]).Selected = true;
            }

            OnDragDropped(System.EventArgs.Empty);
        }

        /// <summary>
        /// i is the step, -1 up or +1 down. The selection is walked from its first item when moving
        /// up and from its last when moving down. An item already at the edge, or blocked by an
        /// item stuck there, stays put and pushes the edge inward. For example, moving up with
        /// indexes 0, 1 and 3 selected keeps 0 and 1 in place and moves 3 to 2.
        /// </summary>
        public void MoveSelectedItems(bool up)
        {
            int i = (up ? -1 : 1);
            int first = 0;
            if(!up)
                first = this.Items.Count - 1;


            int target = first;
            ArrayList clones = new ArrayList();
            ArrayList toRemove = new ArrayList();
            for(int x = (up ? 0 : SelectedItems.Count - 1); up ? x < SelectedItems.Count : x >= 0; x += -i)
            {
                ListViewItem item = SelectedItems[x];
                //Can We Move Up?
                if(item.Index == target)
                {
                    //Can't Move at all, Fix Target
                    target = target - i;
                }
                else
                {
                    //Move One Space
                    toRemove.Add(item);
                    clones.Add(item.Clone());
                }
            }
            for(int x = 0; x < clones.Count; x++)
            {
                // The new index is read before removal. Moving down, removing item k shifts later
                // items back, so inserting at k+1 places the clone after its former neighbour.
                int index = ((ListViewItem)toRemove[x]).Index + i;
                Items.Remove((ListViewItem)toRemove[x]);
                Items.Insert(index, (ListViewItem)clones[x]);
                ((ListViewItem)clones[x]).Selected = true;
            }

            OnDragDropped(System.EventArgs.Empty);
        }

        private void OnDragDropped(EventArgs e)
        {
            if(this.DragDropped != null)
            {
                this.DragDropped(this, e);
            }
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            // Accepts whatever effect the drag source allows, which is Move for drags started by
            // OnItemDrag.
            drgevent.Effect = drgevent.AllowedEffect;
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver(drgevent);

            // Drag coordinates arrive in screen space and must be converted before hit-testing
            // items.
            System.Drawing.Point p = this.PointToClient(new System.Drawing.Point(drgevent.X, drgevent.Y));
            int targetIndex = this.InsertionMark.NearestIndex(p);
            if(targetIndex > -1)
            {
                Rectangle itemBounds = this.GetItemRect(targetIndex);
                // The pointer in the lower half of an item puts the mark after that item.
                if(p.Y > itemBounds.Top + (itemBounds.Height / 2))
                    this.InsertionMark.AppearsAfterItem = true;
                else
                    this.InsertionMark.AppearsAfterItem = false;

                //Do Scrolling
                int scrollUp = targetIndex - 1;
                // Bringing the neighbouring item into view scrolls the list, so the user can drag
                // past the visible edge.
                int scrollDown = targetIndex + 1;

                if(scrollUp > -1 && !this.InsertionMark.AppearsAfterItem)
                    this.EnsureVisible(scrollUp);

                if(scrollDown < this.Items.Count && this.InsertionMark.AppearsAfterItem)
                    this.EnsureVisible(scrollDown);

            }
            // Assigned even when -1, which hides the mark when no item is near.
            this.InsertionMark.Index = targetIndex;
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);
            // Clearing the mark makes a later OnDragDrop without a new DragOver do nothing.
            this.InsertionMark.Index = -1;
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            // The drop logic moves the current SelectedItems, not the dragged data carried by the
            // drag.
            this.DoDragDrop(e.Item, DragDropEffects.Move);
        }
    }
}
