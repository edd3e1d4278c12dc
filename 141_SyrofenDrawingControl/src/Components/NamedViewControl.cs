using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.Drawing.Control.Components
{
	/// <summary>
	/// Docked panel that shows the named-view tree, keeps the toolbar in step with the selected
	/// node, and passes that node to the property editor through the user control model.
	/// </summary>
	public class NamedViewControl : SyrofenDockingUserControl, IMessageHandler
	{
		private ToolStripEx toolStripNamedViewManager;
		private System.Windows.Forms.ToolStripDropDownButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripButton toolStripButtonRename;
		private System.Windows.Forms.ToolStripButton toolStripButtonExecute;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonShiftUp;
		private System.Windows.Forms.ToolStripButton toolStripButtonShiftDown;
		private System.Windows.Forms.ToolStripButton toolStripButtonExpand;
		private System.Windows.Forms.ToolStripButton toolStripButtonCollapse;
		private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemNamedView;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFolder;
		private System.Windows.Forms.ToolStripButton toolStripButtonUpdate;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NamedViewControl()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Clears the property editor before the tree events are detached so nothing stays
				// bound to an element of a panel that is going away.
				NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
				DisposeEvents();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
				
		#region Windows Form Designer generated code
		TreeViewControlEx treeViewControlNamedView;
		private Syrofen.Mapping.Support.IFeatureManager m_featureManager = null;
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NamedViewControl));
			this.treeViewControlNamedView = new TreeViewControlEx();
			this.toolStripNamedViewManager = new ToolStripEx();
			this.toolStripButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripMenuItemNamedView = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItemFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonExecute = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonShiftUp = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonShiftDown = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonExpand = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonCollapse = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonUpdate = new System.Windows.Forms.ToolStripButton();
			this.toolStripNamedViewManager.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeViewControlNamedView
			// 
			this.treeViewControlNamedView.BackColor = System.Drawing.SystemColors.Window;
			this.treeViewControlNamedView.CustomDrageEffects = DragDropEffects.Move;
			resources.ApplyResources(this.treeViewControlNamedView, "treeViewControlNamedView");
			this.treeViewControlNamedView.EditAfterAdd = true;
			this.treeViewControlNamedView.Name = "treeViewControlNamedView";
			this.treeViewControlNamedView.ReflectChildOrder = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControlNamedView, ((bool)(resources.GetObject("treeViewControlNamedView.ShowHelp"))));
			this.treeViewControlNamedView.TreeModel = null;
			this.treeViewControlNamedView.TreeViewImageList = null;
			this.treeViewControlNamedView.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControlNamedView_ConfirmDeleteRequested);
			this.treeViewControlNamedView.TreeNodeSelectionEdited += new Syrofen.Framework.Adapting.TreeNodeSelectionEditedEventHandler(this.treeViewControlNamedView_TreeNodeSelectionEdited);
			// 
			// toolStripNamedViewManager
			// 
			this.toolStripNamedViewManager.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripNamedViewManager.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripButtonExecute,
            this.toolStripButtonUpdate,
            this.toolStripSeparator1,
            this.toolStripButtonShiftUp,
            this.toolStripButtonShiftDown,
            this.toolStripButtonExpand,
            this.toolStripButtonCollapse,
            this.toolStripButtonHelp});
			resources.ApplyResources(this.toolStripNamedViewManager, "toolStripNamedViewManager");
			this.toolStripNamedViewManager.Name = "toolStripNamedViewManager";
			this.toolStripNamedViewManager.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripNamedViewManager_ItemClicked);
			// 
			// toolStripButtonNew
			// 
			this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemNamedView,
            this.toolStripMenuItem1,
            this.toolStripMenuItemFolder});
			resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
			this.toolStripButtonNew.Name = "toolStripButtonNew";
			this.toolStripButtonNew.Tag = "New";
			// 
			// toolStripMenuItemNamedView
			// 
			this.toolStripMenuItemNamedView.Name = "toolStripMenuItemNamedView";
			resources.ApplyResources(this.toolStripMenuItemNamedView, "toolStripMenuItemNamedView");
			this.toolStripMenuItemNamedView.Click += new System.EventHandler(this.HandleNewNamedView);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// toolStripMenuItemFolder
			// 
			this.toolStripMenuItemFolder.Name = "toolStripMenuItemFolder";
			resources.ApplyResources(this.toolStripMenuItemFolder, "toolStripMenuItemFolder");
			this.toolStripMenuItemFolder.Click += new System.EventHandler(this.HandleNewFolder);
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
			// toolStripButtonExecute
			// 
			this.toolStripButtonExecute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonExecute, "toolStripButtonExecute");
			this.toolStripButtonExecute.Name = "toolStripButtonExecute";
			this.toolStripButtonExecute.Tag = "Execute";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripButtonShiftUp
			// 
			this.toolStripButtonShiftUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonShiftUp, "toolStripButtonShiftUp");
			this.toolStripButtonShiftUp.Name = "toolStripButtonShiftUp";
			this.toolStripButtonShiftUp.Tag = "ShiftUp";
			// 
			// toolStripButtonShiftDown
			// 
			this.toolStripButtonShiftDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonShiftDown, "toolStripButtonShiftDown");
			this.toolStripButtonShiftDown.Name = "toolStripButtonShiftDown";
			this.toolStripButtonShiftDown.Tag = "ShiftDown";
			// 
			// toolStripButtonExpand
			// 
			this.toolStripButtonExpand.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonExpand, "toolStripButtonExpand");
			this.toolStripButtonExpand.Name = "toolStripButtonExpand";
			this.toolStripButtonExpand.Tag = "Expand";
			// 
			// toolStripButtonCollapse
			// 
			this.toolStripButtonCollapse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonCollapse, "toolStripButtonCollapse");
			this.toolStripButtonCollapse.Name = "toolStripButtonCollapse";
			this.toolStripButtonCollapse.Tag = "Collapse";
			// 
			// toolStripButtonHelp
			// 
			this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
			this.toolStripButtonHelp.Name = "toolStripButtonHelp";
			this.toolStripButtonHelp.Tag = "Help";
			// 
			// toolStripButtonUpdate
			// 
			this.toolStripButtonUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonUpdate, "toolStripButtonUpdate");
			this.toolStripButtonUpdate.Name = "toolStripButtonUpdate";
			this.toolStripButtonUpdate.Tag = "Update";
			// 
			// NamedViewControl
			// 
			this.Controls.Add(this.treeViewControlNamedView);
			this.Controls.Add(this.toolStripNamedViewManager);
			this.Name = "NamedViewControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.toolStripNamedViewManager.ResumeLayout(false);
			this.toolStripNamedViewManager.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The stored-prompt handler's result is used directly as the cancel flag, so a true result
		/// stops the delete.
		/// </summary>
		void treeViewControlNamedView_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = treeViewControlNamedView.StandardStoredConfirmationDeletePromptHandler();
		}

		/// <summary>
		/// The controls start disabled; they are enabled later, when a project change reports an
		/// open project.
		/// </summary>
		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			base.LoadUserControl(amodelUserControl);
			RefreshControls(false);
			// FeatureManager must be set here before any node is added or a view is executed,
			// since those handlers call it without a null check.
			FeatureManager = NamedViewManagerUserControlModel.FeatureManager;
		}

		public override void UnloadUserControl()
		{
			// Commits the model's pending state with Ok() on unload, so leaving the panel keeps
			// edits instead of discarding them.
			if (this.NamedViewManagerUserControlModel != null)
			{
				this.NamedViewManagerUserControlModel.Ok();
			}
			base.UnloadUserControl();
		}

		public IFeatureManager FeatureManager
		{
			get
			{
				return m_featureManager;
			}
			set
			{
				m_featureManager = value;
			}
		}

		protected override void InitializeBindings()
		{
			// The tree model must be assigned before InitializeTree, which builds the nodes from
			// it; the button refresh comes last so it sees the loaded selection.
			treeViewControlNamedView.TreeModel = NamedViewManagerUserControlModel.NamedViewTreeEditorModel;
			treeViewControlNamedView.InitializeTree();
			// Help context 9000 is the same id the Help button opens, so F1 and the button show
			// the same page.
			base.InitializeHelpEx(this, "9000");
			RefreshBoundControls();
		}

		protected override void InitializeEvents()
		{
			treeViewControlNamedView.TreeNodeAdded +=new TreeNodeAddedEventHandler(treeViewControlNamedView_TreeNodeAdded);
			treeViewControlNamedView.TreeNodeRemoved +=new TreeNodeRemovedEventHandler(treeViewControlNamedView_TreeNodeRemoved);
			treeViewControlNamedView.TreeNodeChanged += new TreeNodeChangedEventHandler(treeViewControlNamedView_TreeNodeChanged);
			treeViewControlNamedView.TreeNodeSelectionChanged +=new TreeNodeSelectionChangedEventHandler(treeViewControlNamedView_TreeNodeSelectionChanged);
			treeViewControlNamedView.TreeNodeMenuRequested +=new TreeNodeMenuRequestedHandler(treeViewControlNamedView_TreeNodeMenuRequested);
			
			// Double-click is hooked on the inner TreeView because the wrapper exposes no
			// double-click event of its own.
			treeViewControlNamedView.TreeView.DoubleClick += new EventHandler(treeViewControlNamedView_DoubleClick);
			base.InitializeEvents();
		}

		protected override void InitializeText()
		{
			toolStripButtonNew.ToolTipText = TextManager.Current["toolTipNew"];
			toolStripButtonDelete.ToolTipText = TextManager.Current["toolTipDelete"];
			toolStripButtonRename.ToolTipText = TextManager.Current["toolTipRename"];
			toolStripButtonShiftUp.ToolTipText = TextManager.Current["toolTipShiftUp"];
			toolStripButtonShiftDown.ToolTipText = TextManager.Current["toolTipShiftDown"];
			toolStripButtonExpand.ToolTipText = TextManager.Current["toolTipExpand"];
			toolStripButtonCollapse.ToolTipText = TextManager.Current["toolTipCollapse"];
			toolStripButtonExecute.ToolTipText = TextManager.Current["toolTipGoToView"];
			toolStripButtonUpdate.ToolTipText = TextManager.Current["toolTipUpdate"];
			toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];
		}

		protected override void InitializeVisually()
		{
			ImageList toolbarImages = new ImageList();
			toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["folderclosed"]);
			toolbarImages.Images.Add((Icon)GraphicResourceManager.Current["namedview"]);
			treeViewControlNamedView.TreeViewImageList = toolbarImages;

			ImageList toolbarImage = new ImageList();
			toolbarImage.Images.Add((Icon)GraphicResourceManager.Current["new"]);
			toolbarImage.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
			toolbarImage.Images.Add((Icon)GraphicResourceManager.Current["zoomcenter"]);
			toolbarImage.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
			toolbarImage.Images.Add((Icon)GraphicResourceManager.Current["help"]);
			toolbarImage.Images.Add((Icon)GraphicResourceManager.Current["shiftup"]);
			toolbarImage.Images.Add((Icon)GraphicResourceManager.Current["shiftdown"]);
			toolbarImage.Images.Add((Icon)GraphicResourceManager.Current["expandall"]);
			toolbarImage.Images.Add((Icon)GraphicResourceManager.Current["collapseall"]);
			toolbarImage.Images.Add((Icon)GraphicResourceManager.Current["namedview"]);
			toolStripNamedViewManager.ImageList = toolbarImage;

			// Each index is a position in the image list built above, so reordering those Add
			// calls changes which icon every button shows; Update uses the last entry, the
			// named-view icon.
			toolStripButtonNew.ImageIndex = 0;
			toolStripButtonDelete.ImageIndex = 1;
			toolStripButtonExecute.ImageIndex = 2;
			toolStripButtonRename.ImageIndex = 3;
			toolStripButtonHelp.ImageIndex = 4;
			toolStripButtonShiftUp.ImageIndex = 5;
			toolStripButtonShiftDown.ImageIndex = 6;
			toolStripButtonExpand.ImageIndex = 7;
			toolStripButtonCollapse.ImageIndex = 8;
			toolStripButtonUpdate.ImageIndex = 9;

			// With no selection yet, only New and Help are usable.
			toolStripButtonNew.Enabled = true;
			toolStripButtonDelete.Enabled = false;
			toolStripButtonShiftUp.Enabled = false;
			toolStripButtonExecute.Enabled = false;
			toolStripButtonUpdate.Enabled = false;
			toolStripButtonRename.Enabled = false;
			toolStripButtonShiftDown.Enabled = false;
			toolStripButtonExpand.Enabled = false;
			toolStripButtonCollapse.Enabled = false;
			toolStripButtonHelp.Enabled = true;
		}

        protected override void DisposeEvents()
        {
            // The tree may already be disposed when this control disposes, and its TreeView would
            // then no longer be usable. Removing a freshly created delegate works because
            // delegates compare equal by target and method.
            if (!treeViewControlNamedView.IsDisposed)
            {
                treeViewControlNamedView.TreeNodeAdded -= new TreeNodeAddedEventHandler(treeViewControlNamedView_TreeNodeAdded);
                treeViewControlNamedView.TreeNodeRemoved -= new TreeNodeRemovedEventHandler(treeViewControlNamedView_TreeNodeRemoved);
                treeViewControlNamedView.TreeNodeChanged -= new TreeNodeChangedEventHandler(treeViewControlNamedView_TreeNodeChanged);
                treeViewControlNamedView.TreeNodeSelectionChanged -= new TreeNodeSelectionChangedEventHandler(treeViewControlNamedView_TreeNodeSelectionChanged);
                treeViewControlNamedView.TreeNodeMenuRequested -= new TreeNodeMenuRequestedHandler(treeViewControlNamedView_TreeNodeMenuRequested);

                treeViewControlNamedView.TreeView.DoubleClick -= new EventHandler(treeViewControlNamedView_DoubleClick);
            }

            base.DisposeEvents();
        }

        protected override void RefreshBoundControls()
        {
            // When the panel is disabled the buttons keep whatever state RefreshControls or
            // ProjectClosed gave them.
            if(!Enabled) return;
            
            // With no model or no selection the buttons are left as they were, not reset.
            if (treeViewControlNamedView.TreeModel != null && treeViewControlNamedView.TreeModel.SelectedNodeModel != null)
            {
                toolStripButtonNew.Enabled = treeViewControlNamedView.TreeModel.AllowNew(treeViewControlNamedView.TreeModel.SelectedNodeModel) && Enabled;
                toolStripButtonDelete.Enabled = treeViewControlNamedView.TreeModel.AllowRemove(treeViewControlNamedView.TreeModel.SelectedNodeModel) && Enabled;
                // Assumes every node in this tree derives from NamedViewTreeNodeModelBase; any
                // other node type throws an InvalidCastException here.
                toolStripButtonShiftUp.Enabled = ((NamedViewTreeNodeModelBase)treeViewControlNamedView.TreeModel.SelectedNodeModel).AllowShiftUp();
                toolStripButtonShiftDown.Enabled = ((NamedViewTreeNodeModelBase)treeViewControlNamedView.TreeModel.SelectedNodeModel).AllowShiftDown();
                toolStripButtonExpand.Enabled = ((NamedViewTreeNodeModelBase)treeViewControlNamedView.TreeModel.SelectedNodeModel).AllowExpandAll();
                toolStripButtonCollapse.Enabled = ((NamedViewTreeNodeModelBase)treeViewControlNamedView.TreeModel.SelectedNodeModel).AllowCollapseAll();
                toolStripButtonExecute.Enabled = ((NamedViewTreeNodeModelBase)treeViewControlNamedView.TreeModel.SelectedNodeModel).AllowExecute() && Enabled;
                // Update applies only where Execute does, to a node that holds a saved view
                // window.
                toolStripButtonUpdate.Enabled = toolStripButtonExecute.Enabled;
                toolStripButtonRename.Enabled = treeViewControlNamedView.TreeModel.AllowLabelEdit(treeViewControlNamedView.TreeModel.SelectedNodeModel) && Enabled;
                toolStripButtonHelp.Enabled = true;
            }
        }

        protected override void RefreshControls(bool enabled)
        {
            base.RefreshControls(enabled);
            toolStripNamedViewManager.Enabled = enabled;
            // Setting this.Enabled matters: RefreshBoundControls and SetupToolbarState read it to
            // decide what may be enabled.
            this.Enabled = enabled;
            treeViewControlNamedView.Enabled = enabled;
        }

        /// <summary>
        /// Sets the buttons from the selected node's type rather than from the model's Allow
        /// checks. The root cannot be deleted, renamed, moved or executed; folders cannot be
        /// executed or updated; an unrecognised type or no selection disables every button, Help
        /// included.
        /// </summary>
        private void SetupToolbarState()
		{
            NamedViewTreeNodeModelBase model = (NamedViewTreeNodeModelBase)this.NamedViewManagerUserControlModel.NamedViewTreeEditorModel.SelectedNodeModel;

			if (model is NamedViewRootTreeNodeModel)
			{
				toolStripButtonNew.Enabled = true;
				toolStripButtonDelete.Enabled = false;
				toolStripButtonRename.Enabled = false;
				toolStripButtonExecute.Enabled = false;
				toolStripButtonUpdate.Enabled = false;
				toolStripButtonShiftUp.Enabled = false;
				toolStripButtonShiftDown.Enabled = false;
				toolStripButtonExpand.Enabled = Enabled;
				toolStripButtonCollapse.Enabled = Enabled;
				toolStripButtonHelp.Enabled = true;;
			}
			else if (model is NamedViewTreeNodeModel)
			{
				toolStripButtonNew.Enabled = Enabled;
				toolStripButtonDelete.Enabled = Enabled;
				toolStripButtonRename.Enabled = Enabled;
				toolStripButtonExecute.Enabled = Enabled;
				toolStripButtonUpdate.Enabled = Enabled;
				toolStripButtonShiftUp.Enabled = Enabled;
				toolStripButtonShiftDown.Enabled = Enabled;
				toolStripButtonExpand.Enabled = Enabled;
				toolStripButtonCollapse.Enabled = Enabled;
				toolStripButtonHelp.Enabled = true;
			}
			else if (model is NamedViewFolderTreeNodeModel)
			{
				toolStripButtonNew.Enabled = Enabled;
				toolStripButtonDelete.Enabled = Enabled;
				toolStripButtonRename.Enabled = Enabled;
				toolStripButtonExecute.Enabled = false;
				toolStripButtonUpdate.Enabled = false;
				toolStripButtonShiftUp.Enabled = Enabled;
				toolStripButtonShiftDown.Enabled = Enabled;
				toolStripButtonExpand.Enabled = Enabled;
				toolStripButtonCollapse.Enabled = Enabled;
				toolStripButtonHelp.Enabled = true;
			}
			else
			{
				toolStripButtonNew.Enabled = false;
				toolStripButtonDelete.Enabled = false;
				toolStripButtonRename.Enabled = false;
				toolStripButtonExecute.Enabled = false;
				toolStripButtonUpdate.Enabled = false;
				toolStripButtonShiftUp.Enabled = false;
				toolStripButtonShiftDown.Enabled = false;
				toolStripButtonExpand.Enabled = false;
				toolStripButtonCollapse.Enabled = false;
				toolStripButtonHelp.Enabled = false;
			}
		}

		private NamedViewManagerUserControlModel NamedViewManagerUserControlModel
		{
			get
			{
				return (NamedViewManagerUserControlModel)base.UserControlModel;
			}
		}

		/// <summary>
		/// Adds a named view. With a view selected, the new entry becomes its sibling under the
		/// same parent; with a folder or the root selected, it becomes a child. Nothing happens
		/// when there is no selection.
		/// </summary>
		private void HandleNewNamedView(object aobject, System.EventArgs e)
		{
			if (treeViewControlNamedView.TreeModel.SelectedNodeModel != null)
			{
				NamedViewTreeNodeModelBase selectedTreeModel = (NamedViewTreeNodeModelBase)treeViewControlNamedView.TreeModel.SelectedNodeModel;

				if (selectedTreeModel.Type == (int)NamedViewNodeType.View)
				{
					treeViewControlNamedView.TreeModel.AddElement(selectedTreeModel.Parent, (int)NamedViewNodeType.View);
				}
				else
				{
					treeViewControlNamedView.TreeModel.AddElement(selectedTreeModel, (int)NamedViewNodeType.View);
				}

				if (treeViewControlNamedView.TreeModel.SelectedNodeModel != null)
				{
					// The editor is built for selectedTreeModel, the node captured before
					// AddElement ran, not for the new node.
					if (selectedTreeModel != null && selectedTreeModel.NamedViewElementManager != null && selectedTreeModel.NamedViewElement != null)
					{
						NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(NamedViewManagerUserControlModel.NewNamedViewElementPropertyGridEditorModel(selectedTreeModel));
					}
					else
					{
						NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
					}
				}
				else
				{
					NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
				}

				// Puts the new node straight into label editing, matching EditAfterAdd on the
				// tree, so the user names it at once.
				if(treeViewControlNamedView.TreeView.SelectedNode != null) 
                    treeViewControlNamedView.TreeView.SelectedNode.BeginEdit();
			}
		}

		/// <summary>
		/// Same placement rules as HandleNewNamedView, but adds a folder.
		/// </summary>
		private void HandleNewFolder(object aobject, System.EventArgs e)
		{
			if (treeViewControlNamedView.TreeModel.SelectedNodeModel != null)
			{
				NamedViewTreeNodeModelBase selectedTreeModel = (NamedViewTreeNodeModelBase)treeViewControlNamedView.TreeModel.SelectedNodeModel;

				if (selectedTreeModel.Type == (int)NamedViewNodeType.View)
				{
					treeViewControlNamedView.TreeModel.AddElement(selectedTreeModel.Parent, (int)NamedViewNodeType.Folder);
				}
				else
				{
					treeViewControlNamedView.TreeModel.AddElement(selectedTreeModel, (int)NamedViewNodeType.Folder);
				}

				if (treeViewControlNamedView.TreeModel.SelectedNodeModel != null)
				{
					if (selectedTreeModel != null && selectedTreeModel.NamedViewElementManager != null && selectedTreeModel.NamedViewElement != null)
					{
						NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(NamedViewManagerUserControlModel.NewNamedViewElementPropertyGridEditorModel(selectedTreeModel));
					}
					else
					{
						NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
					}
				}
				else
				{
					NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
				}

				if (treeViewControlNamedView.TreeView.SelectedNode != null) 
                    treeViewControlNamedView.TreeView.SelectedNode.BeginEdit();
			}
		}

		private void treeViewControlNamedView_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
		{
			// Keeps the child controls disabled if the panel itself is disabled.
			if (!Enabled) RefreshControls(false);

			RefreshBoundControls();

			if (e.Selection != null)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "treeViewControlNamedView_TreeNodeSelectionChanged", e.Selection.ToString());
				NamedViewTreeNodeModelBase currentSelectionTreeNodeModel = (NamedViewTreeNodeModelBase)e.Selection;

				if (currentSelectionTreeNodeModel != null && currentSelectionTreeNodeModel.NamedViewElementManager != null && currentSelectionTreeNodeModel.NamedViewElement != null)
				{
					NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(NamedViewManagerUserControlModel.NewNamedViewElementPropertyGridEditorModel(currentSelectionTreeNodeModel));
				}
				else
				{
					NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
				}
			}
			else
			{
				NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
			}
			
			// Listeners are told about the selection change even when the editor was only cleared.
			NotifyActiveSelectionChanged();
		}

		private void treeViewControlNamedView_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "treeViewControlNamedView_TreeNodeAdded", e.NewNodeModel.ToString());

			bool isDirty = treeViewControlNamedView.TreeModel.IsDirty;

			NamedViewTreeNodeModelBase newTreeNodeModel = (NamedViewTreeNodeModelBase)e.NewNodeModel;

			// A new named view starts as the drawing window that is currently shown, so creating
			// it saves the current view at once. Folders carry no window.
			if (newTreeNodeModel.Type == (int)NamedViewNodeType.View)
			{
				GeometryPoint loweLeft = GeometryPoint.Empty;
				GeometryPoint upperRight = GeometryPoint.Empty;

				FeatureManager.GetCurrentViewWindow(out loweLeft, out upperRight);

				newTreeNodeModel.NamedViewElement.LowerLeftX = loweLeft.X;
				newTreeNodeModel.NamedViewElement.LowerLeftY = loweLeft.Y;
				newTreeNodeModel.NamedViewElement.UpperRightX = upperRight.X;
				newTreeNodeModel.NamedViewElement.UpperRightY = upperRight.Y;
			}

			// Set it to changed by default (Dirty)
			((NamedViewTreeEditorModel)treeViewControlNamedView.TreeModel).TreeChanged(newTreeNodeModel, TreeNodeChangedType.Reset);
		}

		/// <summary>
		/// The removed node may be the one being edited, so the editor is cleared whatever was
		/// removed.
		/// </summary>
		private void treeViewControlNamedView_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "treeViewControlNamedView_TreeNodeRemoved");
			NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
			NotifyActiveSelectionChanged();
		}

		private void toolStripNamedViewManager_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "toolBarNamedViewManager_ButtonClick");
			NamedViewTreeEditorModel editor = (NamedViewTreeEditorModel)treeViewControlNamedView.TreeModel;

			switch ((string)e.ClickedItem.Tag)
			{
				// New is a drop-down; its work is done by the Named View and Folder menu items, so
				// the button click itself does nothing.
				case "New":
					break;
				case "Delete":
					treeViewControlNamedView.DeleteSelectedNode();
					break;
				case "ShiftUp":
				    NamedViewManagerUserControlModel.NamedViewTreeEditorModel.ShiftUp();
					break;
				case "ShiftDown":
					NamedViewManagerUserControlModel.NamedViewTreeEditorModel.ShiftDown();
					break;
				case "Expand":
					NamedViewManagerUserControlModel.NamedViewTreeEditorModel.ExpandAll();
					break;
				case "Collapse":
					NamedViewManagerUserControlModel.NamedViewTreeEditorModel.CollapseAll();
					break;
				// Rename requires both a model selection and a visible tree node, and the model
				// must allow label editing for that node.
				case "Rename":
					if (treeViewControlNamedView.TreeModel.SelectedNodeModel != null && treeViewControlNamedView.TreeView.SelectedNode != null)
					{
						if (treeViewControlNamedView.TreeModel.AllowLabelEdit(treeViewControlNamedView.TreeModel.SelectedNodeModel))
						{
                            treeViewControlNamedView.TreeView.SelectedNode.BeginEdit();
                        }
                    }
					break;
				case "Execute":
					HandleSelectInDrawing();
					break;
                case "Update":
                    HandleUpdate(this, EventArgs.Empty);
					break;
				case "Help":
					HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.Search, 9000);
					break;
				default:
					TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "toolBarNamedViewManager_ButtonClick", "Default button");
					break;
			}
		}

		/// <summary>
		/// Goes to the view only when the selection is a named view, not a folder or the root; used
		/// by the button and by double-click.
		/// </summary>
		private void HandleSelectInDrawing()
		{
			if (treeViewControlNamedView.TreeModel.SelectedNodeModel is NamedViewTreeNodeModel)
				HandleSelectInDrawing(this, EventArgs.Empty);
		}

		/// <summary>
		/// Moves the drawing to the stored corners. This overload is also the context-menu handler
		/// and does not check the node type, only that it has an element.
		/// </summary>
		private void HandleSelectInDrawing(object aobject, System.EventArgs e)
		{
			if (treeViewControlNamedView.TreeModel.SelectedNodeModel != null)
			{
				NamedViewElement namedView = ((NamedViewTreeNodeModelBase)treeViewControlNamedView.TreeModel.SelectedNodeModel).NamedViewElement;
				if (namedView != null)
				{
					GeometryPoint lowerLeft = new GeometryPoint(namedView.LowerLeftX, namedView.LowerLeftY);
					GeometryPoint upperRight = new GeometryPoint(namedView.UpperRightX, namedView.UpperRightY);

					FeatureManager.SetCurrentViewWindow(lowerLeft, upperRight);
				}
			}
		}

		/// <summary>
		/// Overwrites the selected view's corners with the current drawing window and marks the
		/// model dirty so the change is saved. It expects a node with an element to be selected;
		/// the button and menu item that call it are offered only in that case.
		/// </summary>
		private void HandleUpdate(object aobject, System.EventArgs e)
		{
			NamedViewElement namedView = ((NamedViewTreeNodeModelBase)treeViewControlNamedView.TreeModel.SelectedNodeModel).NamedViewElement;

			GeometryPoint lowerLeft = GeometryPoint.Empty;
			GeometryPoint upperRight = GeometryPoint.Empty;

			FeatureManager.GetCurrentViewWindow(out lowerLeft, out upperRight);

			namedView.LowerLeftX = lowerLeft.X;
			namedView.LowerLeftY = lowerLeft.Y;
			namedView.UpperRightX = upperRight.X;
			namedView.UpperRightY = upperRight.Y;

			NotifyActiveSelectionChanged();
			NamedViewManagerUserControlModel.MakeDirty();
		}

		private void treeViewControlNamedView_DoubleClick(object sender, EventArgs e)
		{
			HandleSelectInDrawing();
		}

		private void treeViewControlNamedView_TreeNodeChanged(object aobject, TreeNodeChangedEventArgs e)
		{
			if (treeViewControlNamedView.TreeModel.SelectedNodeModel != null)
			{
				NamedViewTreeNodeModelBase currentSelectionTreeNodeModel = (NamedViewTreeNodeModelBase)treeViewControlNamedView.TreeModel.SelectedNodeModel;

				if (currentSelectionTreeNodeModel != null && currentSelectionTreeNodeModel.NamedViewElementManager != null && currentSelectionTreeNodeModel.NamedViewElement !=null)
				{
					// Clearing the editor and notifying before setting a new one makes listeners
					// rebind even when the same element stays selected, so its changed values are
					// shown.
					NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
				    NotifyActiveSelectionChanged();
				    NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(NamedViewManagerUserControlModel.NewNamedViewElementPropertyGridEditorModel(currentSelectionTreeNodeModel));
				}
				else
				{
					NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
				}
			}
			else
			{
				NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
			}

			// After a change, for example a rename or a move, the buttons are set by node type
			// rather than by the Allow checks.
			SetupToolbarState();

			NotifyActiveSelectionChanged();
		}

		/// <summary>
		/// Adds Go To View and Update to the context menu of nodes that can be executed.
		/// </summary>
		private void treeViewControlNamedView_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
		{
			NamedViewTreeNodeModelBase nodeModel = (NamedViewTreeNodeModelBase)e.Node;

			if (nodeModel.AllowExecute())
			{
                // Hooks the last existing menu entry so that using it reports the selection as
                // edited. This needs the menu the tree supplies to have at least one item.
                e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Click += new EventHandler(HandleNamedViewEdited);
                e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["menuTextGoToView"], new EventHandler(HandleSelectInDrawing)));
				e.ContextMenu.MenuItems.Add("-");
                e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["menuTextUpdate"], new EventHandler(HandleUpdate)));
			}
		}

		protected override void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
		{
			// Every toolbar item, Help included, is disabled when the project closes; they come
			// back through a later project change.
			for (int i = 0; i < toolStripNamedViewManager.Items.Count; i++)
				toolStripNamedViewManager.Items[i].Enabled = false;

			base.HandleProjectEventChannel_ProjectClosed(sender, e);
		}

		protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
		{
			// The panel is enabled only while a project exists and is open.
			RefreshControls(e.Project != null && e.Project.IsOpen);
			base.HandleProjectEventChannel_ProjectChanged(sender, e);
		}

		/// <summary>
		/// Besides updating the editor as a selection change does, editing the selection also moves
		/// the drawing to that view when it is a named view.
		/// </summary>
		private void treeViewControlNamedView_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
		{
			if (!Enabled) RefreshControls(false);
			TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "treeViewControlNamedView_TreeNodeSelectionChanged", e.TreeNodeModel.ToString());

			RefreshBoundControls();

			if (e.TreeNodeModel != null)
			{
				NamedViewTreeNodeModelBase currentSelectionTreeNodeModel = (NamedViewTreeNodeModelBase)e.TreeNodeModel;

				if (currentSelectionTreeNodeModel != null && currentSelectionTreeNodeModel.NamedViewElementManager != null && currentSelectionTreeNodeModel.NamedViewElement != null)
				{
					NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(NamedViewManagerUserControlModel.NewNamedViewElementPropertyGridEditorModel(currentSelectionTreeNodeModel));
				}
				else
				{
					NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
				}
			}
			else
			{
				NamedViewManagerUserControlModel.SetActiveSelectionEditorModel(null);
			}

		    HandleSelectInDrawing();
        }

		private void HandleNamedViewEdited(object sender, EventArgs e)
		{
			NotifyActiveSelectionEdited();
		}

		public void ShowWarning(string astringMessage)
		{
			MessageBoxLibrary.ShowWarning(TextManager.Current["invalidSQLMessage"] +  astringMessage, TextManager.Current["NamedViewBuilderError"]);
		}
	}
}
