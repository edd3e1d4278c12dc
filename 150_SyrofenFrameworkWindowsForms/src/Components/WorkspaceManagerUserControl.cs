/*
 * Hosts a workspace tree and a toolbar whose buttons act on the tree's selected node.
 * InitializeBindings attaches the tree editor model from the control model. InitializeVisually
 * builds the toolbar and tree image lists, then sets the first enabled state from whether a
 * project is open. Project open, change and close handlers route through RefreshControls, which
 * asks RefreshToolbarstate for per-button state using the model's Allow checks on the selected
 * node. Toolbar clicks are dispatched on each item's Tag string, and context menus for workspace
 * nodes get a Duplicate submenu that copies into the first or second root node.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public class WorkspaceManagerUserControl : SyrofenDockingUserControl
	{
		/// <summary>
		/// Tree bound to the model's workspace tree editor model; every action below reads its
		/// TreeModel and SelectedNodeModel.
		/// </summary>
		private TreeViewControlEx treeViewControlWorkspaceManager;
		private ContextMenu contextMenuNew;
		private MenuItem menuItemNewFolder;
		private MenuItem menuItemNewPropertyGridCustomization;
		private ToolStripEx toolStripWorkspace;
		/// <summary>
		/// Drop-down whose two items carry their own Click handlers, so its "New" tag has no work
		/// to do in toolStripWorkspace_ItemClicked.
		/// </summary>
		private ToolStripDropDownButton toolStripButtonNew;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripButton toolStripButtonRename;
		private ToolStripButton toolStripButtonDuplicate;
		private ToolStripSeparator toolStripSep1;
		private ToolStripButton toolStripButtonMakeActive;
		private ToolStripButton toolStripButtonEdit;
		private ToolStripSeparator toolStripSep2;
		private ToolStripButton toolStripButtonHelp;
		private ToolStripMenuItem toolStripMenuItemNewFolder;
		private ToolStripMenuItem toolStripMenuItemNewPropertyGridCustomization;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public WorkspaceManagerUserControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (WorkspaceManagerUserControl));
			this.contextMenuNew = new ContextMenu();
			this.menuItemNewFolder = new MenuItem();
			this.menuItemNewPropertyGridCustomization = new MenuItem();
			this.treeViewControlWorkspaceManager = new TreeViewControlEx();
			this.toolStripWorkspace = new ToolStripEx();
			this.toolStripButtonNew = new ToolStripDropDownButton();
			this.toolStripMenuItemNewFolder = new ToolStripMenuItem();
			this.toolStripMenuItemNewPropertyGridCustomization = new ToolStripMenuItem();
			this.toolStripButtonDelete = new ToolStripButton();
			this.toolStripButtonRename = new ToolStripButton();
			this.toolStripButtonDuplicate = new ToolStripButton();
			this.toolStripSep1 = new ToolStripSeparator();
			this.toolStripButtonMakeActive = new ToolStripButton();
			this.toolStripButtonEdit = new ToolStripButton();
			this.toolStripSep2 = new ToolStripSeparator();
			this.toolStripButtonHelp = new ToolStripButton();
			this.toolStripWorkspace.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuNew
			// 
			this.contextMenuNew.MenuItems.AddRange(new MenuItem[] {
                                                                      this.menuItemNewFolder,
                                                                      this.menuItemNewPropertyGridCustomization});
			// 
			// menuItemNewFolder
			// 
			this.menuItemNewFolder.Index = 0;
			resources.ApplyResources(this.menuItemNewFolder, "menuItemNewFolder");
			this.menuItemNewFolder.Click += new System.EventHandler(this.menuItemNewFolder_Click);
			// 
			// menuItemNewPropertyGridCustomization
			// 
			this.menuItemNewPropertyGridCustomization.Index = 1;
			resources.ApplyResources(this.menuItemNewPropertyGridCustomization, "menuItemNewPropertyGridCustomization");
			this.menuItemNewPropertyGridCustomization.Click += new System.EventHandler(this.menuItemNewPropertyGridCustomization_Click);
			// 
			// treeViewControlWorkspaceManager
			// 
			this.treeViewControlWorkspaceManager.BackColor = System.Drawing.SystemColors.Window;
			this.treeViewControlWorkspaceManager.CustomDrageEffects = DragDropEffects.Move;
			resources.ApplyResources(this.treeViewControlWorkspaceManager, "treeViewControlWorkspaceManager");
			this.treeViewControlWorkspaceManager.EditAfterAdd = true;
			this.treeViewControlWorkspaceManager.Name = "treeViewControlWorkspaceManager";
			this.treeViewControlWorkspaceManager.ReflectChildOrder = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControlWorkspaceManager, ((bool)(resources.GetObject("treeViewControlWorkspaceManager.ShowHelp"))));
			this.treeViewControlWorkspaceManager.TreeModel = null;
			this.treeViewControlWorkspaceManager.TreeViewImageList = null;
			this.treeViewControlWorkspaceManager.TreeNodeMenuRequested += new TreeNodeMenuRequestedHandler(this.treeViewControlWorkspaceManager_TreeNodeMenuRequested);
			this.treeViewControlWorkspaceManager.BeforeTreeNodeRemoved += new TreeNodeRemovedEventHandler(this.treeViewControlWorkspaceManager_BeforeTreeNodeRemoved);
			this.treeViewControlWorkspaceManager.TreeNodeRemoved += new TreeNodeRemovedEventHandler(this.treeViewControlWorkspaceManager_TreeNodeRemoved);
			this.treeViewControlWorkspaceManager.DropElementStarted += new System.EventHandler(this.treeViewControlWorkspaceManager_DropElementStarted);
			this.treeViewControlWorkspaceManager.TreeNodeChanged += new TreeNodeChangedEventHandler(this.treeViewControlWorkspaceManager_TreeNodeChanged);
			this.treeViewControlWorkspaceManager.TreeNodeAdded += new TreeNodeAddedEventHandler(this.treeViewControlWorkspaceManager_TreeNodeAdded);
			this.treeViewControlWorkspaceManager.TreeNodeMoved += new TreeNodeMovedEventHandler(this.treeViewControlWorkspaceManager_TreeNodeMoved);
			this.treeViewControlWorkspaceManager.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(this.treeViewControlWorkspaceManager_TreeNodeSelectionChanged);
			this.treeViewControlWorkspaceManager.DropElementFinished += new System.EventHandler(this.treeViewControlWorkspaceManager_DropElementFinished);
			this.treeViewControlWorkspaceManager.TreeNodeSelectionEdited += new TreeNodeSelectionEditedEventHandler(this.treeViewControlWorkspaceManager_TreeNodeSelectionEdited);
			this.treeViewControlWorkspaceManager.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControlWorkspaceManager_ConfirmDeleteRequested);
			// 
			// toolStripWorkspace
			// 
			this.toolStripWorkspace.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStripWorkspace.Items.AddRange(new ToolStripItem[] {
                                                                           this.toolStripButtonNew,
                                                                           this.toolStripButtonDelete,
                                                                           this.toolStripButtonRename,
                                                                           this.toolStripButtonDuplicate,
                                                                           this.toolStripSep1,
                                                                           this.toolStripButtonMakeActive,
                                                                           this.toolStripButtonEdit,
                                                                           this.toolStripSep2,
                                                                           this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripWorkspace, "toolStripWorkspace");
			this.toolStripWorkspace.Name = "toolStripWorkspace";
			this.toolStripWorkspace.ItemClicked += new ToolStripItemClickedEventHandler(this.toolStripWorkspace_ItemClicked);
			// 
			// toolStripButtonNew
			// 
			this.toolStripButtonNew.DisplayStyle = ToolStripItemDisplayStyle.Image;
			this.toolStripButtonNew.DropDownItems.AddRange(new ToolStripItem[] {
                                                                                   this.toolStripMenuItemNewFolder,
                                                                                   this.toolStripMenuItemNewPropertyGridCustomization});
			resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
			this.toolStripButtonNew.Name = "toolStripButtonNew";
			this.toolStripButtonNew.Tag = "New";
			// 
			// toolStripMenuItemNewFolder
			// 
			this.toolStripMenuItemNewFolder.Name = "toolStripMenuItemNewFolder";
			resources.ApplyResources(this.toolStripMenuItemNewFolder, "toolStripMenuItemNewFolder");
			this.toolStripMenuItemNewFolder.Click += new System.EventHandler(this.menuItemNewFolder_Click);
			// 
			// toolStripMenuItemNewPropertyGridCustomization
			// 
			this.toolStripMenuItemNewPropertyGridCustomization.Name = "toolStripMenuItemNewPropertyGridCustomization";
			resources.ApplyResources(this.toolStripMenuItemNewPropertyGridCustomization, "toolStripMenuItemNewPropertyGridCustomization");
			this.toolStripMenuItemNewPropertyGridCustomization.Click += new System.EventHandler(this.menuItemNewPropertyGridCustomization_Click);
			// 
			// toolStripButtonDelete
			// 
			this.toolStripButtonDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
			this.toolStripButtonDelete.Name = "toolStripButtonDelete";
			this.toolStripButtonDelete.Tag = "Delete";
			// 
			// toolStripButtonRename
			// 
			this.toolStripButtonRename.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
			this.toolStripButtonRename.Name = "toolStripButtonRename";
			this.toolStripButtonRename.Tag = "Rename";
			// 
			// toolStripButtonDuplicate
			// 
			this.toolStripButtonDuplicate.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
			this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
			this.toolStripButtonDuplicate.Tag = "Duplicate";
			// 
			// toolStripSep1
			// 
			this.toolStripSep1.Name = "toolStripSep1";
			resources.ApplyResources(this.toolStripSep1, "toolStripSep1");
			// 
			// toolStripButtonMakeActive
			// 
			this.toolStripButtonMakeActive.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonMakeActive, "toolStripButtonMakeActive");
			this.toolStripButtonMakeActive.Name = "toolStripButtonMakeActive";
			this.toolStripButtonMakeActive.Tag = "MakeActive";
			// 
			// toolStripButtonEdit
			// 
			this.toolStripButtonEdit.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
			this.toolStripButtonEdit.Name = "toolStripButtonEdit";
			this.toolStripButtonEdit.Tag = "Edit";
			// 
			// toolStripSep2
			// 
			this.toolStripSep2.Name = "toolStripSep2";
			resources.ApplyResources(this.toolStripSep2, "toolStripSep2");
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Tag = "Help";
			// 
			// WorkspaceManagerUserControl
			// 
			this.Controls.Add(this.treeViewControlWorkspaceManager);
			this.Controls.Add(this.toolStripWorkspace);
			this.Name = "WorkspaceManagerUserControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.toolStripWorkspace.ResumeLayout(false);
			this.toolStripWorkspace.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void treeViewControlWorkspaceManager_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The handler's bool result becomes Cancel, so a true return stops the node from being
			// deleted.
			e.Cancel = this.treeViewControlWorkspaceManager.StandardStoredConfirmationDeletePromptHandler();
		}

		/// <summary>
		/// Refreshing only recomputes which toolbar buttons are enabled for the current selection.
		/// </summary>
		public override void RefreshUserControl()
		{
			RefreshToolbarstate();
		}

		protected override void InitializeBindings()
		{
			// The model must be assigned before InitializeTree runs, and RefreshToolbarstate
			// dereferences it, so toolbar refreshes depend on this binding having happened.
			this.treeViewControlWorkspaceManager.TreeModel = WorkspaceManagerUserControlModel.WorkspaceManagerTreeEditorModel;
			this.treeViewControlWorkspaceManager.InitializeTree();

			// Same help topic identifier that the Help toolbar button opens.
			InitializeHelpEx(this, "45004");
		}

		protected override void InitializeEvents()
		{
			base.InitializeEvents();
		}

		protected override void DisposeEvents()
		{
			base.DisposeEvents();
		}

		protected override void InitializeText()
		{
		}
		protected override void InitializeVisually()
		{
			// Set up Toolbar Image List
			ImageList workspaceToolbarImageList = new ImageList();
			// The order of these Add calls fixes the indices 0 to 6 assigned to the buttons below;
			// reordering one without the other shows wrong icons. Each resource is cast to Icon,
			// so a non-Icon entry throws InvalidCastException.
			workspaceToolbarImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]); // new
			workspaceToolbarImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["delete"]); // delete
			workspaceToolbarImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["rename"]); // rename
			workspaceToolbarImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["duplicate"]); // duplicate
			workspaceToolbarImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["customizationscurrent"]); // make active
			workspaceToolbarImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["edit"]); // edit
			workspaceToolbarImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]); // help

			this.toolStripWorkspace.ImageList = workspaceToolbarImageList;

			// Indices match the insertion order above, for example index 4 is the
			// "customizationscurrent" image used for Make Active.
			toolStripButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonRename.ImageIndex = 2;
			toolStripButtonDuplicate.ImageIndex = 3;
			toolStripButtonMakeActive.ImageIndex = 4;
			toolStripButtonEdit.ImageIndex = 5;
			toolStripButtonHelp.ImageIndex = 6;


			ImageList workspaceTreeImageList = new ImageList();
			workspaceTreeImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["customizations"]); // Customizations
			workspaceTreeImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["folderclosed"]); // folder
			workspaceTreeImageList.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["customizationsprotected"]); // protected customizations

			this.treeViewControlWorkspaceManager.TreeViewImageList = workspaceTreeImageList;

			// Ensure that the form is initially read-only until 
			// a project has been opened.
			RefreshControls(DockingUserControlModel.HasCurrentProject());
		}

		protected override void HandleProjectEventChannel_ProjectOpened(object sender, Syrofen.Framework.Application.ProjectEventArgs e)
		{
			RefreshControls(true);
			base.HandleProjectEventChannel_ProjectOpened(sender, e);			
		}

		protected override void HandleProjectEventChannel_ProjectChanged(object sender, Syrofen.Framework.Application.ProjectEventArgs e)
		{
			// A null project or one that is not open counts as no project, so the toolbar is
			// disabled.
			RefreshControls(e.Project != null && e.Project.IsOpen);
			base.HandleProjectEventChannel_ProjectChanged(sender,e);
		}

		protected override void HandleProjectEventChannel_ProjectClosed(object sender, Syrofen.Framework.Application.ProjectEventArgs e)
		{
			RefreshControls(false);

			base.HandleProjectEventChannel_ProjectClosed(sender, e);
		}
		/// <summary>
		/// Enabling the strip alone would leave buttons enabled even when they don't apply to the
		/// selection, so the enabled path defers to RefreshToolbarstate. The disabled path turns
		/// off every item, Help included.
		/// </summary>
		protected override void RefreshControls(bool enabled)
		{
			this.toolStripWorkspace.Enabled = enabled;

			if (enabled)
			{
				RefreshToolbarstate();
			}
			else
			{
				// The toolbar should reflect the enabled state of the control.
				for (int buttonIndex = 0; buttonIndex < toolStripWorkspace.Items.Count; buttonIndex++)
				{
					// Help is disabled here too; RefreshToolbarstate sets it back to true when the
					// control is enabled again.
					this.toolStripWorkspace.Items[buttonIndex].Enabled = enabled;					
				}
			}

			base.RefreshControls(enabled);
		}

		private void RefreshToolbarstate()
		{
			ITreeEditorModel model = this.treeViewControlWorkspaceManager.TreeModel;
			// With no selected node, every button except Help is disabled. Duplicate, Make Active
			// and Edit all share the AllowEdit check.
			ITreeNodeModel node = model.SelectedNodeModel;

			this.toolStripButtonNew.Enabled=(node != null && model.AllowNew(node));
			this.toolStripButtonDelete.Enabled=(node != null && model.AllowRemove(node));
			this.toolStripButtonRename.Enabled=(node != null && model.AllowLabelEdit(node));
			this.toolStripButtonDuplicate.Enabled=(node != null && model.AllowEdit(node));
			this.toolStripButtonMakeActive.Enabled=(node != null && model.AllowEdit(node));
			this.toolStripButtonEdit.Enabled=(node != null && model.AllowEdit(node));
			this.toolStripButtonHelp.Enabled = true;
		}

		#region TreeView Event Handling

		/// <summary>
		/// Direct cast, so a UserControlModel of any other type throws InvalidCastException on
		/// first use.
		/// </summary>
		private WorkspaceManagerUserControlModel WorkspaceManagerUserControlModel
		{
			get
			{
				return (WorkspaceManagerUserControlModel)this.UserControlModel;
			}
		}

		private void treeViewControlWorkspaceManager_DropElementStarted(object sender, System.EventArgs e)
		{
		}

		private void treeViewControlWorkspaceManager_TreeNodeMoved(object sender, TreeNodeMovedEventArgs e)
		{
		}

		private void treeViewControlWorkspaceManager_DropElementFinished(object sender, System.EventArgs e)
		{
		}

		private void treeViewControlWorkspaceManager_TreeNodeAdded(object sender, TreeNodeAddedEventArgs e)
		{
		}

		private void treeViewControlWorkspaceManager_TreeNodeChanged(object sender, TreeNodeChangedEventArgs e)
		{
		}

		private void treeViewControlWorkspaceManager_TreeNodeMenuRequested(object sender, TreeNodeMenuEventArgs e)
		{
			bool canDuplicate = ((Syrofen.Framework.EditorModel.WorkspaceManagerTreeEditorModel)this.treeViewControlWorkspaceManager.TreeModel).AllowDuplicate(e.Node);

			if (this.treeViewControlWorkspaceManager.TreeModel.AllowEdit(e.Node))
			{
				// Relabels the last item already in the supplied menu, so it expects the menu to
				// hold at least one item.
				e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count-1].Text = TextManager.Current["TreeViewEdit"];
			}

			// Only workspace nodes get the Duplicate submenu, with one entry for each target root.
			if (e.Node.Type == (uint)Syrofen.Framework.Manager.WorkspaceManagerNodeType.Workspace)
			{
				MenuItem menuDuplicate = new MenuItem(TextManager.Current["DuplicateMenuItem"]);

				menuDuplicate.MenuItems.Add(TextManager.Current["DuplicateAsProjectWorkspace"], new EventHandler(this.HandleDuplicateAsProjectWorkspace));
				menuDuplicate.MenuItems.Add(TextManager.Current["DuplicateAsSharedWorkspace"], new EventHandler(this.HandleDuplicateAsSharedWorkspace));

				// The separator is added only when items precede it, which keeps a menu from
				// starting with a separator.
				if (e.ContextMenu.MenuItems.Count > 0)
				{
					e.ContextMenu.MenuItems.Add("-");	
				}

				e.ContextMenu.MenuItems.Add(menuDuplicate);
			}
		}

		private void HandleDuplicateAsProjectWorkspace(object sender, System.EventArgs e)
		{
			// Chose the root node that corresponds to the project
			// workspace manager. 
			ITreeNodeModel selectedNode = this.treeViewControlWorkspaceManager.TreeModel.SelectedNodeModel;
			// Copy takes the destination parent first and the node to copy second, matching the
			// toolbar Duplicate case. Index 0 is the project root, so GetRootTreeNodeModels must
			// return the roots in that order.
			ITreeNodeModel[] rootNodes = this.treeViewControlWorkspaceManager.TreeModel.GetRootTreeNodeModels();

			((WorkspaceManagerTreeEditorModel)this.treeViewControlWorkspaceManager.TreeModel).Copy(rootNodes[0], selectedNode);
		}


		private void HandleDuplicateAsSharedWorkspace(object sender, System.EventArgs e)
		{
			// Chose the root node that corresponds to the shared
			// workspace manager. 
			ITreeNodeModel selectedNode = this.treeViewControlWorkspaceManager.TreeModel.SelectedNodeModel;
			// Index 1 is the shared root, so at least two roots must exist or the array access
			// throws.
			ITreeNodeModel[] rootNodes = this.treeViewControlWorkspaceManager.TreeModel.GetRootTreeNodeModels();

			((WorkspaceManagerTreeEditorModel)this.treeViewControlWorkspaceManager.TreeModel).Copy(rootNodes[1], selectedNode);
		}

		private void treeViewControlWorkspaceManager_BeforeTreeNodeRemoved(object sender, TreeNodeRemovedEventArgs e)
		{
		}

		private void treeViewControlWorkspaceManager_TreeNodeRemoved(object sender, TreeNodeRemovedEventArgs e)
		{
		}

		private void treeViewControlWorkspaceManager_TreeNodeSelectionChanged(object sender, TreeNodeSelectionChangedEventArgs e)
		{
			// The toolbar is updated before listeners are notified, so they see the new button
			// state.
			RefreshToolbarstate();
			
			NotifyActiveSelectionChanged();
		}

		private void treeViewControlWorkspaceManager_TreeNodeSelectionEdited(object sender, TreeNodeSelectionEditedEventArgs e)
		{
			RefreshToolbarstate();
			
			// Only editable nodes open the customization form. The wait cursor covers building the
			// form model and the form.
			if (this.treeViewControlWorkspaceManager.TreeModel.AllowEdit(e.TreeNodeModel))
			{
				Cursor.Current = Cursors.WaitCursor;

				SyrofenFormModel formModel = WorkspaceManagerUserControlModel.NewCustomizationFormModel();
				WorkspacePropertyGridCustomizationForm form = new WorkspacePropertyGridCustomizationForm(formModel);

				FormLibrary.ShowDialog(form, this, true);

			}
			// Runs after the dialog call returns, and also when the node was not editable.
			NotifyActiveSelectionChanged();
		}

		#endregion
		
		#region Popup Event Handling

		private void menuItemNewFolder_Click(object sender, System.EventArgs e)
		{
			ITreeNodeModel selectedNode = this.treeViewControlWorkspaceManager.TreeModel.SelectedNodeModel;

			// Folders can only be added to a folder node.
			if (selectedNode.Type == (uint)Syrofen.Framework.Manager.WorkspaceManagerNodeType.Workspace)
			{
				// New folders go beside a selected workspace. For example, with workspace W
				// selected under folder F, the folder is added under F.
				selectedNode = ((WorkspaceManagerTreeNodeModelBase)selectedNode).Parent;
			}

			this.treeViewControlWorkspaceManager.TreeModel.AddElement(selectedNode, (int)Syrofen.Framework.Manager.WorkspaceManagerNodeType.Folder);
		}

		private void menuItemNewPropertyGridCustomization_Click(object sender, System.EventArgs e)
		{
			ITreeNodeModel selectedNode = this.treeViewControlWorkspaceManager.TreeModel.SelectedNodeModel;

			// PropertyGridCustomizations can only be added to a folder node.
			if (selectedNode.Type == (uint)Syrofen.Framework.Manager.WorkspaceManagerNodeType.Workspace)
			{
				selectedNode = ((WorkspaceManagerTreeNodeModelBase)selectedNode).Parent;
			}

			// Despite the menu's name, this adds a node of the Workspace type, again lifted to the
			// parent when a workspace is selected.
			this.treeViewControlWorkspaceManager.TreeModel.AddElement(selectedNode, (int)Syrofen.Framework.Manager.WorkspaceManagerNodeType.Workspace);
		}


		#endregion

		private void toolStripWorkspace_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Tags are the strings set in InitializeComponent. Separators have no Tag, so their
			// null value matches no case.
			string toolItemTag = (string)e.ClickedItem.Tag;
			switch (toolItemTag)
			{
				// The drop-down opens its own item list, so nothing happens here.
				case "New":
					// Show Menu
					break;
				case "Delete":
					this.treeViewControlWorkspaceManager.DeleteSelectedNode();
					break;
				case "Rename":
					if (this.treeViewControlWorkspaceManager.TreeView.SelectedNode!= null)
					{
						// Starts in-place label editing on the underlying WinForms node; the
						// result comes back through the tree control's events.
						this.treeViewControlWorkspaceManager.TreeView.SelectedNode.BeginEdit();	
					}
					break;
				case "Duplicate":
					// Copies the selected node into its own parent, so the duplicate appears next
					// to the original.
					this.WorkspaceManagerUserControlModel.WorkspaceManagerTreeEditorModel.Copy(
						((WorkspaceManagerTreeNodeModelBase)this.treeViewControlWorkspaceManager.TreeModel.SelectedNodeModel).Parent, 
						this.treeViewControlWorkspaceManager.TreeModel.SelectedNodeModel);
					break;
				case "MakeActive":
					// Rechecks AllowEdit at click time instead of relying only on the button's
					// enabled state.
					if (this.WorkspaceManagerUserControlModel.WorkspaceManagerTreeEditorModel.AllowEdit(this.WorkspaceManagerUserControlModel.WorkspaceManagerTreeEditorModel.SelectedNodeModel))
					{
						this.WorkspaceManagerUserControlModel.WorkspaceManagerTreeEditorModel.SetActiveWorkspace(
							this.WorkspaceManagerUserControlModel.WorkspaceManagerTreeEditorModel.SelectedNodeModel);					
					}
					break;
				case "Edit":
					// Reuses the selection-edited handler with synthesized arguments, so Edit
					// behaves exactly like editing the node in the tree.
					this.treeViewControlWorkspaceManager_TreeNodeSelectionEdited(this, new TreeNodeSelectionEditedEventArgs(this.treeViewControlWorkspaceManager.TreeModel.SelectedNodeModel));
					break;
				case "Help":
					HtmlHelp.ShowHelp(
						this,
						HtmlHelp.HelpWindowType.TopicOnly,
						"45004"
						);
					break;
			}
		}

	}
}
