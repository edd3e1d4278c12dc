/*
 * Hosts a tree of tooltip customization folders and workspaces, with a toolbar and node context
 * menus for creating, removing, renaming, duplicating, activating and editing entries. The tree's
 * model comes from the user control model in InitializeBindings, and every toolbar button's
 * enabled state is recomputed from that model's Allow* answers for the selected node. Project
 * open, change and close events enable or disable the whole toolbar through RefreshControls.
 * Selection changes refresh the toolbar and notify listeners. Editing a node opens a modal editor
 * built from a fresh form model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Adapting;
using WorkspaceTreeNodeTypes = Syrofen.Framework.Manager.WorkspaceManagerNodeType;

namespace Syrofen.Mapping.Forms.Components
{
	/// <summary>
	/// Tree view control for managing tooltip customizations.
	/// </summary>
	public class TooltipCustomizationTreeViewControl : SyrofenDockingUserControl
	{
		/// <summary>
		/// Shows the tree editor model; the toolbar and menu handlers read and change it through
		/// this control's TreeModel.
		/// </summary>
		private TreeViewControlEx treeViewControlTooltips;
		private System.Windows.Forms.ContextMenu contextMenuNew;
		/// <summary>
		/// The context-menu items and the toolbar drop-down items share the same two Click
		/// handlers, so both paths create elements the same way.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItemNewFolder;
		private System.Windows.Forms.MenuItem menuItemNewTooltipCustomization;
		private ToolStripEx toolStripWorkspace;
		private System.Windows.Forms.ToolStripDropDownButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripButton toolStripButtonRename;
		private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
		private System.Windows.Forms.ToolStripSeparator toolStripSep1;
		private System.Windows.Forms.ToolStripButton toolStripButtonMakeActive;
		private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
		private System.Windows.Forms.ToolStripSeparator toolStripSep2;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewFolder;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNewTooltipsCustomization;
		 
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public TooltipCustomizationTreeViewControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container exists only when the designer added components to it;
			// without the null check, disposing a control that has none would throw.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.Framework.Windows.Forms.Components.WorkspaceManagerUserControl));
            this.contextMenuNew = new System.Windows.Forms.ContextMenu();
            this.menuItemNewFolder = new System.Windows.Forms.MenuItem();
            this.menuItemNewTooltipCustomization = new System.Windows.Forms.MenuItem();
            this.treeViewControlTooltips = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.toolStripWorkspace = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemNewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNewTooltipsCustomization = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonMakeActive = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripWorkspace.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuNew
            // 
            this.contextMenuNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNewFolder,
            this.menuItemNewTooltipCustomization});
            // 
            // menuItemNewFolder
            // 
            this.menuItemNewFolder.Index = 0;
            resources.ApplyResources(this.menuItemNewFolder, "menuItemNewFolder");
            this.menuItemNewFolder.Click += new System.EventHandler(this.menuItemNewFolder_Click);
            // 
            // menuItemNewTooltipCustomization
            // 
            this.menuItemNewTooltipCustomization.Index = 1;
            resources.ApplyResources(this.menuItemNewTooltipCustomization, "menuItemNewPropertyGridCustomization");
            this.menuItemNewTooltipCustomization.Click += new System.EventHandler(this.menuItemNewTooltipsCustomization_Click);
            // 
            // treeViewControlTooltips
            // 
            this.treeViewControlTooltips.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlTooltips.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            resources.ApplyResources(this.treeViewControlTooltips, "treeViewControlWorkspaceManager");
            this.treeViewControlTooltips.EditAfterAdd = true;
            this.treeViewControlTooltips.Name = "treeViewControlWorkspaceManager";
            this.treeViewControlTooltips.ReflectChildOrder = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControlTooltips, ((bool)(resources.GetObject("treeViewControlWorkspaceManager.ShowHelp"))));
            this.treeViewControlTooltips.TreeModel = null;
            this.treeViewControlTooltips.TreeViewImageList = null;
            this.treeViewControlTooltips.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControlTooltips_TreeNodeMenuRequested);
            this.treeViewControlTooltips.BeforeTreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControlTooltips_BeforeTreeNodeRemoved);
            this.treeViewControlTooltips.TreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControlTooltips_TreeNodeRemoved);
            this.treeViewControlTooltips.DropElementStarted += new System.EventHandler(this.treeViewControlTooltips_DropElementStarted);
            this.treeViewControlTooltips.TreeNodeChanged += new Syrofen.Framework.Adapting.TreeNodeChangedEventHandler(this.treeViewControlTooltips_TreeNodeChanged);
            this.treeViewControlTooltips.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(this.treeViewControlTooltips_TreeNodeAdded);
            this.treeViewControlTooltips.TreeNodeMoved += new Syrofen.Framework.Adapting.TreeNodeMovedEventHandler(this.treeViewControlTooltips_TreeNodeMoved);
            this.treeViewControlTooltips.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControlTooltips_TreeNodeSelectionChanged);
            this.treeViewControlTooltips.DropElementFinished += new System.EventHandler(this.treeViewControlTooltips_DropElementFinished);
            this.treeViewControlTooltips.TreeNodeSelectionEdited += new Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventHandler(this.treeViewControlTooltips_TreeNodeSelectionEdited);
            this.treeViewControlTooltips.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControlWorkspaceManager_ConfirmDeleteRequested);
            // 
            // toolStripWorkspace
            // 
            this.toolStripWorkspace.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripWorkspace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.toolStripWorkspace.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripWorkspace_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemNewFolder,
            this.toolStripMenuItemNewTooltipsCustomization});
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
            // toolStripMenuItemNewTooltipsCustomization
            // 
            this.toolStripMenuItemNewTooltipsCustomization.Name = "toolStripMenuItemNewPropertyGridCustomization";
            resources.ApplyResources(this.toolStripMenuItemNewTooltipsCustomization, "toolStripMenuItemNewPropertyGridCustomization");
            this.toolStripMenuItemNewTooltipsCustomization.Click += new System.EventHandler(this.menuItemNewTooltipsCustomization_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripButtonRename
            // 
            this.toolStripButtonRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonRename, "toolStripButtonRename");
            this.toolStripButtonRename.Name = "toolStripButtonRename";
            this.toolStripButtonRename.Tag = "Rename";
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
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
            this.toolStripButtonMakeActive.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonMakeActive, "toolStripButtonMakeActive");
            this.toolStripButtonMakeActive.Name = "toolStripButtonMakeActive";
            this.toolStripButtonMakeActive.Tag = "MakeActive";
            this.toolStripButtonMakeActive.Visible = true;
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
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
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // TooltipCustomizationTreeViewControl
            // 
            this.Controls.Add(this.treeViewControlTooltips);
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

		#region Framework Overrides

		/// <summary>
		///	Prompts for confirmation before deleting a node.
		/// </summary>
		private void treeViewControlWorkspaceManager_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A true result from the prompt handler sets Cancel, which stops the node from being
			// removed.
			e.Cancel = treeViewControlTooltips.StandardStoredConfirmationDeletePromptHandler();
		}
    
		/// <summary>
        /// Refreshes the toolbar state.
		/// </summary>
        public override void RefreshUserControl()
		{
            RefreshToolbarstate();
		}

		/// <summary>
		/// Disposes the user control model.
		/// </summary>
		public override void UnloadUserControl()
		{
			// The model may be unset if the control was never bound, so it is disposed only when
			// present.
			if (UserControlModel != null)
			{
                UserControlModel.Dispose();
			}
		}
     
		#endregion

		#region Initialization

		protected override void InitializeBindings()
		{
            // The model must be assigned before InitializeTree, which builds the visible nodes
            // from it.
            treeViewControlTooltips.TreeModel = TooltipsCustomizationUserControlModel.TooltipsCustomizationTreeEditorModel;
			treeViewControlTooltips.InitializeTree();

            // The Help button passes the same topic id, so the two should be changed together.
            InitializeHelpEx(this, "75006");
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
			// Init external imagelist for toolbar buttons
			ImageList ddibuttons = new ImageList();
            // Insertion order defines the image indexes the toolbar buttons use below, from 0
            // (new) to 6 (help); inserting or reordering an icon shifts every later index.
            ddibuttons.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            ddibuttons.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
            ddibuttons.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rename"]);
            ddibuttons.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["duplicate"]);
		    ddibuttons.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["prototypecurrent"]);
            ddibuttons.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["edit"]);
            ddibuttons.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);
            toolStripWorkspace.ImageList = ddibuttons;

            // Set the toolstripbutton images
            toolStripButtonNew.ImageIndex = 0;
			// Each index points at the icon added at that position in ddibuttons.
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonRename.ImageIndex = 2;
			toolStripButtonDuplicate.ImageIndex = 3;
			toolStripButtonMakeActive.ImageIndex = 4;
			toolStripButtonEdit.ImageIndex = 5;
			toolStripButtonHelp.ImageIndex = 6;

			ImageList treeViewImageList = new ImageList();
            // The tree images sit at fixed positions: 0 customization, 1 closed folder, 2 active
            // customization, so reordering them changes which icon a node shows.
            treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["tooltipcustomization"]);
            treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["folderclosed"]);
		    treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["tooltipcustomizationactive"]);
            treeViewControlTooltips.TreeViewImageList = treeViewImageList;

            // Sets the starting enabled state from whether a project is already open, because no
            // project event may fire before the control is shown.
            RefreshControls(DockingUserControlModel.HasCurrentProject());
		}
        #endregion

        #region Project Events
        protected override void HandleProjectEventChannel_ProjectOpened(object sender, ProjectEventArgs e)
        {
            RefreshControls(true);
            base.HandleProjectEventChannel_ProjectOpened(sender, e);
        }

        protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
        {
            // A changed project only counts as usable when it exists and is open; a null or closed
            // project disables the toolbar.
            RefreshControls(e.Project != null && e.Project.IsOpen);
            base.HandleProjectEventChannel_ProjectChanged(sender, e);
        }

        protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
        {
            RefreshControls(false);

            base.HandleProjectEventChannel_ProjectClosed(sender, e);
        }
        #endregion

        #region Control Enable/Disable
        protected override void RefreshControls(bool enabled)
        {
            // Enabling the strip alone does not restore each item's state, so the enabled branch
            // recomputes the items from the selection.
            toolStripWorkspace.Enabled = enabled;
            if (enabled)
            {
                RefreshToolbarstate();
            }
            else
            {
                // When disabling, each item is disabled one by one as well, so no stale per-item
                // state is left if the strip is later enabled before the toolbar is recomputed.
                for (int i = 0; i < toolStripWorkspace.Items.Count; i++)
                {
                    toolStripWorkspace.Items[i].Enabled = enabled;
                }
            }
            base.RefreshControls(enabled);
        }
        #endregion

		private void RefreshToolbarstate()
		{
			// Every button except Help depends on the selected node; with nothing selected, each
			// of them is disabled.
			ITreeEditorModel treeEditorModel = treeViewControlTooltips.TreeModel;
			ITreeNodeModel treeNodeModel = treeEditorModel.SelectedNodeModel;

			// New
			toolStripButtonNew.Enabled = treeNodeModel != null ? treeEditorModel.AllowNew(treeNodeModel) : false;

			// Delete
			toolStripButtonDelete.Enabled = treeNodeModel != null ? treeEditorModel.AllowRemove(treeNodeModel) : false;

			// Rename
			toolStripButtonRename.Enabled = treeNodeModel != null ? treeEditorModel.AllowLabelEdit(treeNodeModel) : false;

            // Duplicate
            toolStripButtonDuplicate.Enabled = treeNodeModel != null ? ((TooltipsCustomizationTreeEditorModel)treeEditorModel).AllowDuplicate(treeNodeModel) : false;

			// Make Current
			toolStripButtonMakeActive.Enabled = treeNodeModel != null ? treeEditorModel.AllowEdit(treeNodeModel) : false;

			// Edit
			toolStripButtonEdit.Enabled = treeNodeModel != null ? treeEditorModel.AllowEdit(treeNodeModel) : false;

			// Help is always available.
			toolStripButtonHelp.Enabled = true;
		}

		/// <summary>
		/// Any other model type throws InvalidCastException here, so this control needs a
		/// TooltipsCustomizationTreeViewUserControlModel.
		/// </summary>
		private TooltipsCustomizationTreeViewUserControlModel TooltipsCustomizationUserControlModel
		{
			get { return (TooltipsCustomizationTreeViewUserControlModel) UserControlModel; }
		}

		#region TreeEditor Model Control Event Handlers

		private void treeViewControlTooltips_DropElementStarted(object sender, System.EventArgs e)
		{
		}

        private void treeViewControlTooltips_TreeNodeMoved(object sender, TreeNodeMovedEventArgs e)
        {
        }

		private void treeViewControlTooltips_DropElementFinished(object sender, System.EventArgs e)
		{
		}

		private void treeViewControlTooltips_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
		{
        }

		private void treeViewControlTooltips_TreeNodeChanged(object aobject, TreeNodeChangedEventArgs e)
		{
        }

		private void treeViewControlTooltips_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
	{
			// The edit check, the duplicate check and the reset check all go through the
			// tooltip-specific tree editor model.
			bool allowDuplicate = ((TooltipsCustomizationTreeEditorModel)treeViewControlTooltips.TreeModel).AllowDuplicate(e.Node);
			if(treeViewControlTooltips.TreeModel.AllowEdit(e.Node))
			{
				// We need to swap out the edit item with our particular customization editor.
				e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = TextManager.Current["TreeViewEdit"];
			}

            //Add dynamic node duplication patterns
            if (e.Node.Type == (int)WorkspaceTreeNodeTypes.Workspace)
            {
                // Only workspace nodes get the duplicate submenu and the make-active item; folders
                // keep just the menu the tree control built.
                MenuItem duplicateMenu = new MenuItem(TextManager.Current["DuplicateMenuItem"]);

                // Both duplicate entries act on the selected node, so they depend on the tree
                // having already selected the node whose menu was opened.
                duplicateMenu.MenuItems.Add(TextManager.Current["DuplicateAsProjectWorkspace"], HandleDuplicateAsProjectWorkspace);
                duplicateMenu.MenuItems.Add(TextManager.Current["DuplicateAsSharedWorkspace"], HandleDuplicateAsSharedWorkspace);

                // The separator is added only when earlier items exist, so the menu never starts
                // with a separator.
                if (e.ContextMenu.MenuItems.Count > 0)
                    e.ContextMenu.MenuItems.Add("-");

                e.ContextMenu.MenuItems.Add(duplicateMenu);

                e.ContextMenu.MenuItems.Add("-");

                MenuItem make_active = new MenuItem(TextManager.Current["MakeActiveMenuItem"], HandleMakeTooltipActive);

                e.ContextMenu.MenuItems.Add(make_active);
            }

			// Finally, add to the bottom of the tree node menu a reset to factory defaults
            bool allowedResetToFactoryDefaults = ((TooltipsCustomizationTreeEditorModel)treeViewControlTooltips.TreeModel).AllowResetToFactory(e.Node);
            // The reset entry is added last, after any workspace items, and only when the model
            // allows a factory reset for this node.
            if (allowedResetToFactoryDefaults)
            {
                e.ContextMenu.MenuItems.Add(new MenuItem("-"));
                e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["menuItemResetToFactoryDefaults"], HandleResetToFactoryDefaults));
            }
	}

		/// <summary>
		/// The reset needs a node selected in the tree model, not just the node whose menu was
		/// opened.
		/// </summary>
		private void HandleResetToFactoryDefaults(object sender, System.EventArgs e)
		{
			ITreeNodeModel selectedTreeNodeModel = treeViewControlTooltips.TreeModel.SelectedNodeModel;
            // Because && short-circuits, the question box appears only for a workspace node, and
            // the predefined tooltips are reset only after a Yes. The node's Identifier is cast to
            // int and passed as the key.
            if (selectedTreeNodeModel != null
                && selectedTreeNodeModel is TooltipsCustomizationWorkspaceTreeNodeModel
                && MessageBoxLibrary.ShowQuestion(this, TextManager.Current["ResetTooltipsDefaults_Question"], TextManager.Current["ResetTooltipsDefaults_Title"], MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.Yes)
			{
				((Syrofen.Mapping.Support.TooltipsCustomizationManager)TooltipsCustomizationUserControlModel.MappingApplicationModel.TooltipsPredefinedWorkspaceManager).ResetPredefinedTooltips((int)selectedTreeNodeModel.Identifier);
			}
		}

        private void HandleDuplicateAsProjectWorkspace(object sender, System.EventArgs e)
        {
            // Copies the selected node under the first root node, which the menu labels as the
            // project destination.
            ITreeNodeModel sourceNode = treeViewControlTooltips.TreeModel.SelectedNodeModel;
            ITreeNodeModel[] rootNodes = treeViewControlTooltips.TreeModel.GetRootTreeNodeModels();
            ((TooltipsCustomizationTreeEditorModel)treeViewControlTooltips.TreeModel).Copy(rootNodes[0], sourceNode);
        }

        private void HandleDuplicateAsSharedWorkspace(object sender, System.EventArgs e)
        {
            // Same as the project variant, but the copy goes under the second root node, which the
            // menu labels as the shared destination.
            ITreeNodeModel sourceNode = treeViewControlTooltips.TreeModel.SelectedNodeModel;
            ITreeNodeModel[] rootNodes = treeViewControlTooltips.TreeModel.GetRootTreeNodeModels();
            ((TooltipsCustomizationTreeEditorModel)treeViewControlTooltips.TreeModel).Copy(rootNodes[1], sourceNode);
        }

		private void treeViewControlTooltips_BeforeTreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
		{
		}

		private void treeViewControlTooltips_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
		{
		}

		private void treeViewControlTooltips_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
		{
			// The toolbar is recomputed before NotifyActiveSelectionChanged, so its state matches
			// the new selection by the time other parts of the program are told about it.
			RefreshToolbarstate();
            NotifyActiveSelectionChanged();
		}

		private void treeViewControlTooltips_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
		{
			// The Edit toolbar button also reaches this method, with event args built for the
			// selected node, so the double-click path and the toolbar path stay the same.
			RefreshToolbarstate();

			// Launch the customization editor for the selected node.
			if(treeViewControlTooltips.TreeModel.AllowEdit(e.TreeNodeModel))
			{
                // Show the tooltips editor dialog
                SyrofenFormModel formModel = TooltipsCustomizationUserControlModel.NewCustomizationFormModel();

                // The dialog opens modally, so the tree is not refreshed until the editor closes;
                // the form model is created new on each edit.
                TooltipsDefinitionEditorForm dlg = new TooltipsDefinitionEditorForm(formModel);
				FormLibrary.ShowDialog(dlg, this, true);
			}
            NotifyActiveSelectionChanged();
		}
		#endregion
		#region Toolbar Events

		private void menuItemNewFolder_Click(object sender, System.EventArgs e)
		{
			// A workspace cannot contain children, so when one is selected the new element goes
			// into its parent instead. For example, selecting customization C inside folder F adds
			// the new folder to F, next to C.
			ITreeNodeModel parentNodeModel = treeViewControlTooltips.TreeModel.SelectedNodeModel;
            if (parentNodeModel.Type == (int)WorkspaceTreeNodeTypes.Workspace)
				parentNodeModel = ((TooltipsCustomizationTreeNodeModelBase)parentNodeModel).Parent;
			// The tree control may open the label editor on the new node, because EditAfterAdd is
			// set in InitializeComponent.
			treeViewControlTooltips.TreeModel.AddElement(parentNodeModel, (int)WorkspaceTreeNodeTypes.Folder);
		}

		private void menuItemNewTooltipsCustomization_Click(object sender, System.EventArgs e)
		{
			// Follows the same parent rule as new folders, so a new customization becomes a
			// sibling of a selected workspace.
			ITreeNodeModel parentNodeModel = treeViewControlTooltips.TreeModel.SelectedNodeModel;
            if (parentNodeModel.Type == (int)WorkspaceTreeNodeTypes.Workspace)
                parentNodeModel = ((TooltipsCustomizationTreeNodeModelBase)parentNodeModel).Parent;
			treeViewControlTooltips.TreeModel.AddElement(parentNodeModel, (int)WorkspaceTreeNodeTypes.Workspace);
		}

		private void HandleMakeTooltipActive(object sender, System.EventArgs e)
		{
			MakeSelectedTooltipCustomizationActive();
		}

		/// <summary>
		/// Shared by the toolbar button and the context menu item. It uses the same AllowEdit check
		/// that enables the toolbar button, so both paths accept the same nodes.
		/// </summary>
		private void MakeSelectedTooltipCustomizationActive()
		{
			if (TooltipsCustomizationUserControlModel.TooltipsCustomizationTreeEditorModel.SelectedNodeModel == null)
			{
				return;
			}

			if (!TooltipsCustomizationUserControlModel.TooltipsCustomizationTreeEditorModel.AllowEdit(TooltipsCustomizationUserControlModel.TooltipsCustomizationTreeEditorModel.SelectedNodeModel))
			{
				return;
			}

			TooltipsCustomizationUserControlModel.TooltipsCustomizationTreeEditorModel.SetActiveWorkspace(TooltipsCustomizationUserControlModel.TooltipsCustomizationTreeEditorModel.SelectedNodeModel);

			// Marks the project as modified after the active workspace changes, so the new active
			// workspace counts as an unsaved change.
			TooltipsCustomizationUserControlModel.TooltipsCustomizationTreeEditorModel.MakeProjectDirty();
		}

		private void toolStripWorkspace_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Buttons are told apart by the Tag strings set in InitializeComponent; changing a Tag
			// without changing its case label silently disables that button's action.
			switch((string)e.ClickedItem.Tag)
			{
				// The New button only opens its drop-down; the items in it create elements through
				// their own Click handlers.
				case "New":
					break;

				case "Delete":
					treeViewControlTooltips.TreeModel.RemoveElement(treeViewControlTooltips.TreeModel.SelectedNodeModel);
					break;
            
				case "Rename":
					// Renaming uses the Windows Forms label editor on the selected visual node,
					// and the null check covers an empty selection.
					if (treeViewControlTooltips.TreeView.SelectedNode != null)
					{
						treeViewControlTooltips.TreeView.SelectedNode.BeginEdit();
					}
					break;
            
				case "Duplicate":
					// The copy goes into the selected node's own parent, so the duplicate appears
					// as its sibling. The cast needs the selection to be a
					// TooltipsCustomizationTreeNodeModelBase.
					TooltipsCustomizationUserControlModel.TooltipsCustomizationTreeEditorModel.Copy(((TooltipsCustomizationTreeNodeModelBase)treeViewControlTooltips.TreeModel.SelectedNodeModel).Parent, treeViewControlTooltips.TreeModel.SelectedNodeModel);
					break;                

                case "MakeActive":
                    MakeSelectedTooltipCustomizationActive();
                    break;

				case "Edit":
					treeViewControlTooltips_TreeNodeSelectionEdited(this, new Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventArgs(treeViewControlTooltips.TreeModel.SelectedNodeModel));
					break;

				case "Help":
                    // Opens the topic-only help window for the same topic id that
                    // InitializeBindings registers.
                    HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "75006");
					break;
			}
		} 

		#endregion
    }
}
