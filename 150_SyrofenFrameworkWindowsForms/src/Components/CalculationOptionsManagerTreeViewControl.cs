/*
 * A docking panel that lists calculation options in a tree, with a toolbar for new, delete,
 * duplicate, rename and help. InitializeBindings hands the tree its editor model from the panel's
 * user control model. InitializeVisually then loads the icons and sets which buttons are enabled
 * for the current selection. After that, each selection change re-runs the editor model's
 * AllowRemove, AllowLabelEdit and AllowCopy checks and passes the change on through the base class
 * notifications. Toolbar clicks are dispatched on each button's Tag string, and right-clicks on
 * childless nodes get a rebuilt context menu with Rename and Properties entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Framework = Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Components
{
	using Support = Syrofen.Support.Support;

	public class CalculationOptionsManagerTreeViewControl : SyrofenDockingUserControl
	{
		private TreeViewControl treeViewControlCalculationOptions;
        private ToolStripEx toolStripCalculationOptionsManager;
        private ToolStripButton toolStripButtonNew;
        private ToolStripButton toolStripButtonDuplicate;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripButton toolStripButtonRename;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripButton toolStripButtonHelp;
		/// <summary>
		/// Owns the image lists built in InitializeVisually; it is created there only if still null
		/// and is disposed with the control.
		/// </summary>
		private System.ComponentModel.Container components;

		public CalculationOptionsManagerTreeViewControl()
		{
			InitializeComponent();
		}
        
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		
        private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CalculationOptionsManagerTreeViewControl));
            this.treeViewControlCalculationOptions = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
            this.toolStripCalculationOptionsManager = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripCalculationOptionsManager.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewControlCalculationOptions
            // 
            this.treeViewControlCalculationOptions.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlCalculationOptions.CustomDrageEffects = DragDropEffects.Move;
            resources.ApplyResources(this.treeViewControlCalculationOptions, "treeViewControlCalculationOptions");
            this.treeViewControlCalculationOptions.EditAfterAdd = true;
            this.treeViewControlCalculationOptions.Name = "treeViewControlCalculationOptions";
            this.treeViewControlCalculationOptions.ReflectChildOrder = true;
            this.treeViewControlCalculationOptions.TreeModel = null;
            this.treeViewControlCalculationOptions.TreeViewImageList = null;
            this.treeViewControlCalculationOptions.ConfirmDeleteRequested += new CancelEventHandler(treeViewControlCalculationOptions_ConfirmDeleteRequested);
            this.treeViewControlCalculationOptions.TreeNodeMenuRequested += new TreeNodeMenuRequestedHandler(treeViewControlCalculationOptions_TreeNodeMenuRequested);
            this.treeViewControlCalculationOptions.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(treeViewControlCalculationOptions_TreeNodeSelectionChanged);
            this.treeViewControlCalculationOptions.TreeNodeSelectionEdited += new TreeNodeSelectionEditedEventHandler(treeViewControlCalculationOptions_TreeNodeSelectionEdited);
            // 
            // toolStripCalculationOptionsManager
            // 
            this.toolStripCalculationOptionsManager.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripCalculationOptionsManager.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonDuplicate,
            this.toolStripButtonRename,
            this.toolStripSeparator,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripCalculationOptionsManager, "toolStripCalculationOptionsManager");
            this.toolStripCalculationOptionsManager.Name = "toolStripCalculationOptionsManager";
            this.toolStripCalculationOptionsManager.ItemClicked += new ToolStripItemClickedEventHandler(this.toolStripCalculationOptionsManager_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Tag = "Insert";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Tag = "Duplicate";
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Tag = "Rename";
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // CalculationOptionsManagerTreeViewControl
            // 
            this.Controls.Add(this.treeViewControlCalculationOptions);
            this.Controls.Add(this.toolStripCalculationOptionsManager);
            this.Name = "CalculationOptionsManagerTreeViewControl";
            resources.ApplyResources(this, "$this");
            this.toolStripCalculationOptionsManager.ResumeLayout(false);
            this.toolStripCalculationOptionsManager.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		void treeViewControlCalculationOptions_ConfirmDeleteRequested(object sender, CancelEventArgs e)
		{
			// The delete is cancelled exactly when the tree control's stored confirmation prompt
			// handler returns true.
			e.Cancel = treeViewControlCalculationOptions.StandardStoredConfirmationDeletePromptHandler();
		}

        public void DoLazyInitialization()
		{
            // Builds the tree from whatever TreeModel is assigned at the time of the call.
            treeViewControlCalculationOptions.InitializeTree();
        }

        public void SelectCalculationOptions(string numericalEngineTypeName, int id)
        {
            ((CalculationOptionsManagerTreeViewEditorModel)treeViewControlCalculationOptions.TreeModel).SelectCalculationOptions(numericalEngineTypeName, id);
            // Raises the same edited notification as the Properties menu item, so the newly
            // selected options are handled as if the user asked to edit them.
            NotifyActiveSelectionEdited();
        }
        #region override

        protected override void InitializeBindings()
		{
            // Binding the model here gives InitializeVisually and the event handlers a non-null
            // TreeModel to read from.
            treeViewControlCalculationOptions.TreeModel = CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel;

            // Help topic 9007 is the same topic the toolbar Help button opens.
            InitializeHelpEx(this, "9007");

        }

		protected override void InitializeEvents()
		{
            base.InitializeEvents();
		}

        protected override void InitializeText()
        {
            // Tooltips are looked up by key in the current text manager, so they follow its active
            // language.
            this.toolStripButtonNew.ToolTipText = Support.TextManager.Current["toolBarButtonNew"];
            this.toolStripButtonDelete.ToolTipText = Support.TextManager.Current["toolBarButtonDelete"];
            this.toolStripButtonRename.ToolTipText = Support.TextManager.Current["toolBarButtonRename"];
            this.toolStripButtonHelp.ToolTipText = Support.TextManager.Current["tooltipHelp"];

            this.toolStripButtonDuplicate.ToolTipText = Support.TextManager.Current["tooltipDuplicate"];
        }

        protected override void InitializeVisually()
        {
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            ImageList imageListToolBar = new ImageList(components);
            // Images are added in a fixed order; the ImageIndex values set below depend on that
            // order.
            imageListToolBar.Images.Add((Icon)Support.GraphicResourceManager.Current["new"]);
            imageListToolBar.Images.Add((Icon)Support.GraphicResourceManager.Current["delete"]);
            imageListToolBar.Images.Add((Icon)Support.GraphicResourceManager.Current["edit"]);
            imageListToolBar.Images.Add((Icon)Support.GraphicResourceManager.Current["rename"]);
            imageListToolBar.Images.Add((Icon)Support.GraphicResourceManager.Current["help"]);
            imageListToolBar.Images.Add((Icon)Support.GraphicResourceManager.Current["duplicate"]);
            toolStripCalculationOptionsManager.ImageList = imageListToolBar;

            // Indices map to the list above: 0 new, 1 delete, 3 rename, 4 help, 5 duplicate.
            toolStripButtonNew.ImageIndex = 0;
            toolStripButtonDelete.ImageIndex = 1;
            toolStripButtonRename.ImageIndex = 3;
            toolStripButtonHelp.ImageIndex = 4;
            toolStripButtonDuplicate.ImageIndex = 5;

            ImageList treeImageList = new ImageList(components);
            // Tree icons are stored in this order, current options first, then options, then the
            // closed folder.
            treeImageList.Images.Add((Icon)Support.GraphicResourceManager.Current["calculationoptionscurrent"]);
            treeImageList.Images.Add((Icon)Support.GraphicResourceManager.Current["calculationoptions"]);
            treeImageList.Images.Add((Icon)Support.GraphicResourceManager.Current["folderclosed"]);
            treeViewControlCalculationOptions.TreeViewImageList = treeImageList;
            
			// Enablement uses the same three checks as the selection-changed handler, applied to
			// the existing selection, so the toolbar is correct before the user selects anything.
			toolStripButtonDelete.Enabled = CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.AllowRemove(
                CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.SelectedNodeModel);

            toolStripButtonRename.Enabled = CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.AllowLabelEdit(
                CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.SelectedNodeModel);

            toolStripButtonDuplicate.Enabled = CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.AllowCopy(
                CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.SelectedNodeModel);

            Refresh();
            // Enables or disables the panel depending on whether a project is open.
            RefreshControls(DockingUserControlModel.HasCurrentProject());
        }

        protected override void DisposeEvents()
        {
            base.DisposeEvents();
        }

        protected override void RefreshControls(bool enabled)
        {
            // Adds nothing to the base behaviour.
            base.RefreshControls(enabled);
        }

        #endregion

        private CalculationOptionsManagerTreeViewUserControlModel CalculationOptionsManagerUserControlModel
        {
            // Assumes the base model is a CalculationOptionsManagerTreeViewUserControlModel; any
            // other type fails the cast on first access.
            get { return (CalculationOptionsManagerTreeViewUserControlModel)DockingUserControlModel; }
        }

		private void treeViewControlCalculationOptions_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
		{
            // Each button tracks whether the editor model permits its action on the newly selected
            // node.
            toolStripButtonDelete.Enabled = CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.AllowRemove(e.Selection);
            toolStripButtonRename.Enabled = CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.AllowLabelEdit(e.Selection);
            toolStripButtonDuplicate.Enabled = CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.AllowCopy(e.Selection);

            // Lets the base class pass the selection change on to its listeners.
            NotifyActiveSelectionChanged();
        }

        private void treeViewControlCalculationOptions_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
        {
            NotifyActiveSelectionEdited();
        }

        private void treeViewControlCalculationOptions_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
		{
			
            // Only childless nodes get a rebuilt menu; nodes with children keep the menu the tree
            // control supplied.
            if (!treeViewControlCalculationOptions.TreeModel.GetHasChildren(e.Node))
            {
                MenuItem menuItem = null;
                // Removes everything after the first item. For example, a menu of [A, B, C]
                // becomes [A].
                while (e.ContextMenu.MenuItems.Count > 1)
                {
                    e.ContextMenu.MenuItems.RemoveAt(1);
                }
                // If the node may not be removed, the remaining first item goes as well. A
                // removable leaf therefore ends with [A, Rename, -, Properties], and a
                // non-removable one with [Rename, -, Properties].
                if (!treeViewControlCalculationOptions.TreeModel.AllowRemove(e.Node))
                {
                    e.ContextMenu.MenuItems.Clear();
                }
                menuItem = new MenuItem(
                    Support.TextManager.Current["toolBarButtonRename"],
                    new EventHandler(HandleRename));
                e.ContextMenu.MenuItems.Add(menuItem);

                // A "-" caption makes this entry a separator line.
                e.ContextMenu.MenuItems.Add("-");

                menuItem = new MenuItem(
                    Support.TextManager.Current["TreeViewProperties"],
                    new EventHandler(HandleProperties));
                e.ContextMenu.MenuItems.Add(menuItem);
            }
		}

        private void toolStripCalculationOptionsManager_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Captured once so Duplicate and Rename check the selection as it was at the moment of
            // the click.
            ITreeNodeModel treeNodeModel = treeViewControlCalculationOptions.TreeModel.SelectedNodeModel;
            switch (e.ClickedItem.Tag.ToString())
            {
                case "Insert":
                    // Casts the selected node to CalculationOptionsTreeNodeModelBase so its Parent
                    // can be read.
                    CalculationOptionsTreeNodeModelBase newtreeNodeModel = (CalculationOptionsTreeNodeModelBase)(treeViewControlCalculationOptions.TreeModel.SelectedNodeModel);
                    // A top-level node receives the new element itself; for any other node the
                    // element is added to its parent, making it a sibling of the selection.
                    if (newtreeNodeModel.Parent == null)
                    {
                        treeViewControlCalculationOptions.TreeModel.AddElement(newtreeNodeModel, 1);
                    }
                    else
                    {
                        treeViewControlCalculationOptions.TreeModel.AddElement(newtreeNodeModel.Parent, 1);
                    }
                    break;
                case "Duplicate":
                    // The copy is re-checked against the model even though the button is only
                    // enabled when AllowCopy holds.
                    if (CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.AllowCopy(treeNodeModel))
                    {
                        CalculationOptionsManagerUserControlModel.CalculationOptionsManagerTreeViewEditorModel.Copy(treeNodeModel);
                    }
                    break;
                case "Edit":
                    NotifyActiveSelectionEdited();
                    break;
                case "Rename":
                    // Needs both permission from the model and an actual TreeNode selected,
                    // because BeginEdit starts in-place label editing on that node.
                    if (treeViewControlCalculationOptions.TreeModel.AllowLabelEdit(treeNodeModel) && treeViewControlCalculationOptions.TreeView.SelectedNode != null)
                    {
                        treeViewControlCalculationOptions.TreeView.SelectedNode.BeginEdit();
                    }
                    break;
                case "Delete":
                    // Three outcomes: removable and inactive options are removed; removable but
                    // active options produce an information message instead; non-removable nodes
                    // are left alone.
                    if (treeViewControlCalculationOptions.TreeModel.AllowRemove(treeNodeModel) && !((CalculationOptionsTreeNodeModelBase)treeViewControlCalculationOptions.TreeModel.SelectedNodeModel).IsActive())
                    {
                        treeViewControlCalculationOptions.TreeModel.RemoveElement(treeViewControlCalculationOptions.TreeModel.SelectedNodeModel);
                    }
                    else if (treeViewControlCalculationOptions.TreeModel.AllowRemove(treeNodeModel) && ((CalculationOptionsTreeNodeModelBase)treeViewControlCalculationOptions.TreeModel.SelectedNodeModel).IsActive())
                    {
                        // The message box title is the application's label.
                        Framework.Windows.Forms.Library.MessageBoxLibrary.ShowInfo(this, Support.TextManager.Current["calcOptionsDeleteNotAllowed"], UserControlModel.ApplicationDescription.Label);
                    }
                    break;
                case "Help":
                    // Opens topic 9007 as a topic-only help window.
                    HtmlHelp.ShowHelp(this, Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, 9007);
                    break;
                default: break;
            }
        }

        private void HandleRename(object sender, EventArgs e)
        {
            // Applies the same checks as the toolbar Rename case, so both entry points behave the
            // same.
            ITreeNodeModel treeNodeModel = treeViewControlCalculationOptions.TreeModel.SelectedNodeModel;
            if (treeViewControlCalculationOptions.TreeModel.AllowLabelEdit(treeNodeModel) && treeViewControlCalculationOptions.TreeView.SelectedNode != null)
            {
                treeViewControlCalculationOptions.TreeView.SelectedNode.BeginEdit();
            }

        }

        private void HandleProperties(object sender, EventArgs e)
        {
            // Properties only signals an edit of the current selection; whatever handles that
            // notification opens the editor.
            NotifyActiveSelectionEdited();
        }


	}
}
