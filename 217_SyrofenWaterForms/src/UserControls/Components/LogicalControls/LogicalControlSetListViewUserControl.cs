/*
 * Shows logical control sets in a list view bound to an editor model, with a tool strip for new,
 * edit, delete, duplicate and rename. Tool strip clicks are dispatched on each button's Tag
 * string. Most actions raise EditStarted before working on the editor model and EditFinished
 * afterwards, so a host can bracket the change. Button enablement is recomputed from the model
 * position and the list selection whenever either changes, and the whole tool strip is disabled
 * while an item label is edited in place. InitializeBindings attaches the editor model that
 * SetProperPosition and every position check read.
 */
using System;
using System.Collections.Generic;

using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Framework.Adapting;

namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
    public class LogicalControlSetListViewUserControl : SyrofenUserControl
    {
        private Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlLogicalControlSet;
        private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripLogicalControlSet;
        private System.Windows.Forms.ToolStripButton toolStripButtonNew;
        private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
        private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
        private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
        private System.Windows.Forms.ToolStripButton toolStripButtonRename;
        /// <summary>
        /// InitializeComponent never assigns this container, so Dispose only forwards to the base
        /// class here.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// EditStarted and EditFinished are raised as a pair around toolbar actions; EditFinished
        /// is also raised alone after an in-place label edit.
        /// </summary>
        public event EventHandler EditStarted;
        public event EventHandler EditFinished;
        /// <summary>
        /// Raised only around opening the report, inside the "Report" case of the toolbar handler.
        /// </summary>
        public event EventHandler ReportStarted;
        public event EventHandler ReportFinished;

        public LogicalControlSetListViewUserControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogicalControlSetListViewUserControl));
            this.listViewControlLogicalControlSet = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.toolStripLogicalControlSet = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripLogicalControlSet.SuspendLayout();
            this.SuspendLayout();
            // 
            // listViewControlLogicalControlSet
            // 
            this.listViewControlLogicalControlSet.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewControlLogicalControlSet, "listViewControlLogicalControlSet");
            this.listViewControlLogicalControlSet.ListViewLargeImageList = null;
            this.listViewControlLogicalControlSet.ListViewModel = null;
            this.listViewControlLogicalControlSet.ListViewSmallImageList = null;
            this.listViewControlLogicalControlSet.Name = "listViewControlLogicalControlSet";
            this.listViewControlLogicalControlSet.OverrideDoubleClick = false;
            this.listViewControlLogicalControlSet.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLogicalControlSet, ((bool)(resources.GetObject("listViewControlLogicalControlSet.ShowHelp"))));
            this.listViewControlLogicalControlSet.MenuRequested += new Syrofen.Framework.Windows.Forms.Components.ListViewControlMenuRequestedHandler(this.listViewControlLogicalControlSet_MenuRequested);
            this.listViewControlLogicalControlSet.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.listViewControlLogicalControlSet_ConfirmDeleteRequested);
            // 
            // toolStripLogicalControlSet
            // 
            this.toolStripLogicalControlSet.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripLogicalControlSet.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonEdit,
            this.toolStripButtonDelete,
            this.toolStripButtonDuplicate,
            this.toolStripButtonRename});
            resources.ApplyResources(this.toolStripLogicalControlSet, "toolStripLogicalControlSet");
            this.toolStripLogicalControlSet.Name = "toolStripLogicalControlSet";
            this.toolStripLogicalControlSet.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripLogicalControlSet_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Tag = "New";
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Tag = "Edit";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Tag = "Duplicate";
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Tag = "Rename";
            // 
            // LogicalControlSetListViewUserControl
            // 
            this.Controls.Add(this.listViewControlLogicalControlSet);
            this.Controls.Add(this.toolStripLogicalControlSet);
            this.Name = "LogicalControlSetListViewUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.toolStripLogicalControlSet.ResumeLayout(false);
            this.toolStripLogicalControlSet.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Initialization

        #region Custom event handlers

        void listViewControlLogicalControlSet_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The list view control's standard prompt returns a bool that is used directly as the
            // cancel flag for the pending delete.
            e.Cancel = listViewControlLogicalControlSet.StandardStoredConfirmationUndoDeletePromptHandler();

        }

        #endregion

        protected override void InitializeBindings()
        {
            // Detaches any earlier model before the editor model is assigned and bound, so the
            // list shows the editor model's items.
            listViewControlLogicalControlSet.UnbindToListViewModel();
            listViewControlLogicalControlSet.ListViewModel = null;
            listViewControlLogicalControlSet.ListViewModel = LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel;
            listViewControlLogicalControlSet.BindToListViewModel();

            // Multi-selection lets Delete act on several items; Duplicate and Rename are enabled
            // only for exactly one selected item.
            listViewControlLogicalControlSet.ListView.MultiSelect = true;
            InitializeHelpEx(this, "80003");

            toolStripButtonNew.Enabled = true;
            // Initial enablement looks only at the model position, not at the selection count that
            // UpdateToolbarStatus also checks. For example, position 0 enables Delete, Duplicate
            // and Rename, and position -1 disables all three.
            toolStripButtonDelete.Enabled = listViewControlLogicalControlSet.ListViewModel.Position > -1;
            toolStripButtonDuplicate.Enabled = toolStripButtonDelete.Enabled;
            // Edit is never enabled by this control.
            toolStripButtonEdit.Enabled = false;
            toolStripButtonRename.Enabled = toolStripButtonDelete.Enabled;
        }

        protected override void InitializeEvents()
        {
            listViewControlLogicalControlSet.PositionChanged += new PositionChangeHandler(listViewControlLogicalControlSet_PositionChanged);
            listViewControlLogicalControlSet.ListView.SelectedIndexChanged += new EventHandler(HandleListViewSelectedIndexChanged);
            listViewControlLogicalControlSet.ListView.BeforeLabelEdit += new LabelEditEventHandler(ListView_BeforeLabelEdit);
            listViewControlLogicalControlSet.ListView.AfterLabelEdit += new LabelEditEventHandler(ListView_AfterLabelEdit);
        }


        protected override void InitializeText()
        {
        }

        protected override void InitializeVisually()
        {
            // The ImageIndex values assigned below follow this Add order: new 0, edit 1, duplicate
            // 2, delete 3, rename 4.
            ImageList imageList = new ImageList();
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["edit"]);
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["duplicate"]);
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rename"]);
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["report"]);
            imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);
            toolStripLogicalControlSet.ImageList = imageList;
            toolStripButtonNew.ImageIndex = 0;
            toolStripButtonEdit.ImageIndex = 1;
            toolStripButtonDuplicate.ImageIndex = 2;
            toolStripButtonDelete.ImageIndex = 3;
            toolStripButtonRename.ImageIndex = 4;

            toolStripButtonNew.ToolTipText =
                Syrofen.Support.Support.TextManager.Current["toolBarButtonNew"];
            toolStripButtonEdit.ToolTipText =
                Syrofen.Support.Support.TextManager.Current["toolBarButtonEdit"];
            toolStripButtonDuplicate.ToolTipText =
                Syrofen.Support.Support.TextManager.Current["toolBarButtonDuplicate"];
            toolStripButtonDelete.ToolTipText =
                Syrofen.Support.Support.TextManager.Current["toolBarButtonDelete"];
            toolStripButtonRename.ToolTipText =
                Syrofen.Support.Support.TextManager.Current["toolBarButtonRename"];

            // This list holds a single image, the control set icon, which the list view uses for
            // its items.
            ImageList listViewIL = new ImageList();
            listViewIL.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["controlset"]);
            listViewControlLogicalControlSet.ListView.SmallImageList = listViewIL;
        }

        protected override void DisposeEvents()
        {
            listViewControlLogicalControlSet.PositionChanged -= new PositionChangeHandler(listViewControlLogicalControlSet_PositionChanged);
        }

        protected override void RefreshBoundControls()
        {
        }

        #endregion

        /// <summary>
        /// Updates the status of the toolbar buttons based on the position.
        /// </summary>
        /// <param name="position">The position.</param>
        private void UpdateToolbarStatus(int position)
        {
            // Delete needs a position and at least one selected item, while Duplicate and Rename
            // need exactly one. For example, position 2 with three items selected enables Delete
            // but disables Duplicate and Rename.
            toolStripButtonNew.Enabled = true;
            toolStripButtonDelete.Enabled = position > -1 &&
                listViewControlLogicalControlSet.ListView.SelectedItems.Count > 0;
            toolStripButtonDuplicate.Enabled = position > -1 &&
                listViewControlLogicalControlSet.ListView.SelectedItems.Count == 1;
            toolStripButtonEdit.Enabled = false;
            toolStripButtonRename.Enabled = toolStripButtonDuplicate.Enabled;
        }

        #region Private Properties

        private LogicalControlSetListViewUserControlModel LogicalControlSetListViewUserControlModel
        {
            // The cast throws if the base UserControlModel is of another type.
            get { return (LogicalControlSetListViewUserControlModel)UserControlModel; }
        }

        #endregion

        #region Event Handlers

        private void toolStripLogicalControlSet_ItemClicked(object sender,
            ToolStripItemClickedEventArgs e)
        {
            // Syncs the list selection with the model position before an action reads the model's
            // ElementId or the selected items.
            SetProperPosition();
            bool edited = false;

            switch ((string)e.ClickedItem.Tag)
            {
                case "New":
                    if (EditStarted != null)
                        EditStarted(this, EventArgs.Empty);
                    edited = true;
                    // The new element is added through the editor model, not through the list
                    // view.
                    LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.AddNew();
                    break;
                case "Edit":
                    if (EditStarted != null)
                        EditStarted(this, EventArgs.Empty);
                    edited = true;
                    // Edit only raises the events and resyncs the selection; no editing happens in
                    // this control.
                    SetProperPosition();
                    break;
                case "Duplicate":
                    if (EditStarted != null)
                        EditStarted(this, EventArgs.Empty);
                    edited = true;

                    // Copies the element identified by the current ElementId, then reselects so
                    // list and model agree after the copy.
                    LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.Copy(LogicalControlSetListViewUserControlModel.LogicalControlSetListViewEditorModel.ElementId);
                    SetProperPosition();
                    break;
                case "Delete":
                    if (EditStarted != null)
                        EditStarted(this, EventArgs.Empty);
                    edited = true;

                    listViewControlLogicalControlSet.DeleteSelectedItems();
                    // If the deletion leaves the position at -1 while items remain,
                    // SetProperPosition moves the position to the last item.
                    SetProperPosition();
                    break;
                case "Rename":
                    // Rename raises no events here; EditFinished follows from
                    // ListView_AfterLabelEdit once the label edit ends.
                    listViewControlLogicalControlSet.RenameFocusedItem();
                    break;
                case "Report":
                    if (EditStarted != null)
                        EditStarted(this, EventArgs.Empty);
                    edited = true;

                    if (ReportStarted != null)
                        ReportStarted(this, EventArgs.Empty);
                    // The Graphics object lives only for the report call, and its MeasureString is
                    // handed over as the text-measuring delegate.
                    using (System.Drawing.Graphics g = this.CreateGraphics())
                        LogicalControlSetListViewUserControlModel.OpenReport(this, g.MeasureString);
                    if (ReportFinished != null)
                        ReportFinished(this, EventArgs.Empty);

                    break;
                default:
                    //do nothing.
                    break;
            }

            // The edited flag keeps EditFinished to cases that raised EditStarted, so Rename and
            // unknown tags raise neither event.
            if (edited && EditFinished != null)
                EditFinished(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the properposition of the list.
        /// </summary>
        public void SetProperPosition()
        {
            // Only check individual items just as an extra safety precaution
             if (listViewControlLogicalControlSet.ListViewModel.Position > -1 &&
                    listViewControlLogicalControlSet.ListViewModel.Position < listViewControlLogicalControlSet.ListView.Items.Count)
             {
                // Selects and focuses the item at the model position so the highlighted row
                // matches the model.
                listViewControlLogicalControlSet.ListView.Items[listViewControlLogicalControlSet.ListViewModel.Position].Selected = true;
                listViewControlLogicalControlSet.ListView.Items[listViewControlLogicalControlSet.ListViewModel.Position].Focused = true;
             }
             else if (listViewControlLogicalControlSet.ListViewModel.Position == -1 &&
                listViewControlLogicalControlSet.ListViewModel.Count > 0)
             {
                 // With no position but items present, the last item becomes current and the
                 // method calls itself again. For example, Count 5 sets Position 4, and the second
                 // call takes the first branch when the list view shows at least five items;
                 // otherwise neither branch matches and it returns.
                 listViewControlLogicalControlSet.ListViewModel.Position = listViewControlLogicalControlSet.ListViewModel.Count - 1;
                 SetProperPosition();
             }
        }

        private void listViewControlLogicalControlSet_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // The event arguments carry the new position directly.
            UpdateToolbarStatus(apea.Position);
        }

        private void HandleListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            // Selection changes alter the selected count, so the buttons are recomputed using the
            // model's current position.
            int position = listViewControlLogicalControlSet.ListViewModel.Position;
            UpdateToolbarStatus(position);
        }

        private void ListView_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Both the strip and every item are disabled so no toolbar action can run while a
            // label is being edited.
            toolStripLogicalControlSet.Enabled = false;
            for (int x = 0; x < this.toolStripLogicalControlSet.Items.Count; x++)
            {
                toolStripLogicalControlSet.Items[x].Enabled = false;
            }
        }

        private void ListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Re-enables every item, Edit included, until the next position or selection change
            // recomputes them through UpdateToolbarStatus.
            toolStripLogicalControlSet.Enabled = true;
            for (int x = 0; x < this.toolStripLogicalControlSet.Items.Count; x++)
            {
                toolStripLogicalControlSet.Items[x].Enabled = true;
            }
            if (EditFinished != null)
                EditFinished(this, EventArgs.Empty);
        }

        private void listViewControlLogicalControlSet_MenuRequested(object aobject, ListViewControlMenuEventArgs e)
        {
            // A one-item menu gets NewControlSet_Click. Removing the handler before adding it
            // keeps repeated menu requests from attaching it more than once.
            if (e.ContextMenu.MenuItems.Count == 1)
            {
                e.ContextMenu.MenuItems[0].Click -= new EventHandler(this.NewControlSet_Click);
                e.ContextMenu.MenuItems[0].Click += new EventHandler(this.NewControlSet_Click);
            }
            // With an item current and four menu entries, the last two entries are removed before
            // the menu is shown.
            if (listViewControlLogicalControlSet.ListViewModel.Position > -1 &&
                e.ContextMenu.MenuItems.Count == 4)
            {
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
                e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
            }
        }


        private void NewControlSet_Click(object sender, EventArgs e)
        {
            // The edited flag is set unconditionally, so both EditStarted and EditFinished are
            // raised on every click.
            bool edited = false;

            if (EditStarted != null)
                EditStarted(this, EventArgs.Empty);
            edited = true;

            if (edited && EditFinished != null)
                EditFinished(this, EventArgs.Empty);
        }

        #endregion

        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            // Opens the help table of contents at the given topic, with this control as owner.
            HtmlHelp.ShowHelp(
                this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC, "81020");
        }
    }
}
