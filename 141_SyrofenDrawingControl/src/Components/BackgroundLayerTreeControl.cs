/*
 * Shows background layers in a tree with a toolbar and a "new" drop-down, and turns clicks and
 * tree events into calls on two models: the user control model for adding, editing and shifting
 * layers, and the tree editor model for deleting, copying, expanding and rebuilding nodes. Toolbar
 * clicks are dispatched on each item's Tag string, and most of them end by raising
 * TreeNodeSelectionEdited. Tree view events mark the project dirty or update which buttons are
 * enabled, then re-raise through this control's own events. InitializeEvents and most handlers
 * cast the tree model to BackgroundLayerTreeEditorModel, so they rely on InitializeBindings having
 * assigned it. Button enabled states are recomputed in RefreshControls and again whenever the
 * selection changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Adapting;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;
using Syrofen.Maps.Domain;
using Syrofen.Maps;
using Syrofen.Drawing.Domain;
using System.Drawing;

namespace Syrofen.Drawing.Control.Components
{
	/// <summary>
	///		This custom control shows the background layers in a tree.
	/// </summary>
	public class BackgroundLayerTreeControl : SyrofenDockingUserControl
	{
		#region Events

		// Tree Node Events
		public event TreeNodeAddedEventHandler TreeNodeAdded;
		public event TreeNodeRemovedEventHandler TreeNodeRemoved;
		public event TreeNodeChangedEventHandler TreeNodeChanged;
		public event SelectionEditedEventHandler TreeNodeSelectionEdited;
		/// <summary>
		/// These four layer events are filled by forwarding the tree editor model's events of the
		/// same kind, which InitializeEvents subscribes to.
		/// </summary>
		public event BackgroundLayerAddedDelegate BackgroundLayerAdded;
		public event BackgroundLayerRemovedDelegate BackgroundLayerRemoved;
		public event BackgroundLayerVirtualMapRefreshDelegate BackgroundLayerVirtualMapRefresh;
		public event BackgroundLayerVirtualMapResetDelegate BackgroundLayerVirtualMapReset;

		#endregion

		#region Fields (3) 

		/// <summary>
		/// InitializeComponent does not create this container, so InitializeVisually creates it; it
		/// owns the image lists and is disposed in Dispose.
		/// </summary>
		protected System.ComponentModel.IContainer components;

		private TreeViewControlEx treeViewControl;
		private ContextMenu contextMenuNew;
		private MenuItem menuItemFile;
		private MenuItem menuItemBingMap;
		private MenuItem menuItemFolder;
		private MenuItem menuItemSeparator;
		private bool m_cancelNextEdit = false;
		private ToolStripEx toolStrip1;
		private ToolStripDropDownButton toolStripButtonNew;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripButton toolStripButtonRename;
		private ToolStripSeparator toolStripSeparator;
		private ToolStripButton toolStripButtonEdit;
		private ToolStripButton toolStripButtonShiftUp;
		private ToolStripButton toolStripButtonShiftDown;
        private ToolStripButton toolStripButtonExpand;
        private ToolStripButton toolStripButtonContract;
        private ToolStripButton toolStripButtonHelp;
        private ToolStripMenuItem toolStripMenuItemNewFile;
        private ToolStripMenuItem toolStripMenuItemNewBingMap;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItemNewFolder;
		#endregion Fields 

		#region Constructors (1) 

		public BackgroundLayerTreeControl()
		{
			// This call is required by the designer.
			InitializeComponent();
		}

		#endregion Constructors 

		#region Properties (2) 

		private BackgroundLayerTreeUserControlModel BackgroundLayerTreeControlModel
		{
			// Throws InvalidCastException if the assigned UserControlModel is of any other type.
			get { return (BackgroundLayerTreeUserControlModel)this.UserControlModel; }
		}

		private bool CancelNextEdit
		{
			get { return m_cancelNextEdit; }
			set { m_cancelNextEdit = value; }
		}

		#endregion Properties 

		#region Public Methods (1) 

		/// <summary>
		/// Builds the tree through the tree control; nothing in this class calls it, so the host
		/// decides when it runs.
		/// </summary>
		public void DoLazyInitialization()
		{
			treeViewControl.InitializeTree();
		}

		/// <summary>
		/// Rebuilds the nodes through the editor model before storing the flag; if the cast throws,
		/// the flag keeps its previous value.
		/// </summary>
		public void RefreshTreeNodes(bool cancelNextEdit)
		{
			((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).RefreshTreeNodes();
			CancelNextEdit = cancelNextEdit;
		}

		#endregion Public Methods 

		#region Non-Public Methods (13)
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            // Managed cleanup runs only when disposing: events are detached first, then the model
            // and the container holding the image lists are disposed, and finally the base
            // releases its own resources.
            if (disposing)
            {
                DisposeEvents();

                if (this.UserControlModel != null)
                    this.UserControlModel.Dispose();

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundLayerTreeControl));
            this.contextMenuNew = new System.Windows.Forms.ContextMenu();
            this.menuItemFile = new System.Windows.Forms.MenuItem();
            this.menuItemBingMap = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator = new System.Windows.Forms.MenuItem();
            this.menuItemFolder = new System.Windows.Forms.MenuItem();
            this.treeViewControl = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.toolStrip1 = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemNewFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemNewBingMap = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemNewFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShiftUp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShiftDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonExpand = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonContract = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuNew
            // 
            this.contextMenuNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFile,
            this.menuItemBingMap,
            this.menuItemSeparator,
            this.menuItemFolder});
            // 
            // menuItemFile
            // 
            this.menuItemFile.Index = 0;
            resources.ApplyResources(this.menuItemFile, "menuItemFile");
            this.menuItemFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            // 
            // menuItemBingMap
            // 
            this.menuItemBingMap.Index = 1;
            resources.ApplyResources(this.menuItemBingMap, "menuItemBingMap");
            this.menuItemBingMap.Click += new System.EventHandler(this.menuItemAddBingMap_Click);
            // 
            // menuItemSeparator
            // 
            this.menuItemSeparator.Index = 2;
            resources.ApplyResources(this.menuItemSeparator, "menuItemSeparator");
            // 
            // menuItemFolder
            // 
            this.menuItemFolder.Index = 3;
            resources.ApplyResources(this.menuItemFolder, "menuItemFolder");
            this.menuItemFolder.Click += new System.EventHandler(this.menuItemAddFolder_Click);
            // 
            // BackgroundLayerTreeControl.treeViewControl
            // 
            this.treeViewControl.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControl.CustomDrageEffects = DragDropEffects.Move;
            resources.ApplyResources(this.treeViewControl, "treeViewControl");
            this.treeViewControl.EditAfterAdd = true;
            this.treeViewControl.Name = "treeViewControl";
            this.treeViewControl.ReflectChildOrder = true;
            this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControl, ((bool)(resources.GetObject("treeViewControl.ShowHelp"))));
            this.treeViewControl.TreeModel = null;
            this.treeViewControl.TreeViewImageList = null;
            this.treeViewControl.TreeNodeMenuRequested += treeViewControl_TreeNodeMenuRequested;
            this.treeViewControl.TreeNodeRemoved += new TreeNodeRemovedEventHandler(this.treeViewControl_TreeNodeRemoved);
            this.treeViewControl.TreeNodeChanged += new TreeNodeChangedEventHandler(this.treeViewControl_TreeNodeChanged);
            this.treeViewControl.TreeNodeAdded += new TreeNodeAddedEventHandler(this.treeViewControl_TreeNodeAdded);
            this.treeViewControl.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(this.treeViewControl_TreeNodeSelectionChanged);
            this.treeViewControl.TreeNodeSelectionEdited += new TreeNodeSelectionEditedEventHandler(this.treeViewControl_TreeNodeSelectionEdited);

            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripSeparator,
            this.toolStripButtonEdit,
            this.toolStripButtonShiftUp,
            this.toolStripButtonShiftDown,
            this.toolStripButtonExpand,
            this.toolStripButtonContract,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip1_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemNewFile,
            this.toolStripMenuItemNewBingMap,
            this.toolStripMenuItem1,
            this.toolStripMenuItemNewFolder});
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Tag = "New";
            // 
            // toolStripMenuItemNewFile
            // 
            this.toolStripMenuItemNewFile.Name = "toolStripMenuItemNewFile";
            resources.ApplyResources(this.toolStripMenuItemNewFile, "toolStripMenuItemNewFile");
            this.toolStripMenuItemNewFile.Click += new System.EventHandler(this.menuItemAddFile_Click);
            // 
            // toolStripMenuItemNewBingMap
            // 
            this.toolStripMenuItemNewBingMap.Name = "toolStripMenuItemNewBingMap";
            resources.ApplyResources(this.toolStripMenuItemNewBingMap, "toolStripMenuItemNewBingMap");
            this.toolStripMenuItemNewBingMap.Click += new System.EventHandler(this.menuItemAddBingMap_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // toolStripMenuItemNewFolder
            // 
            this.toolStripMenuItemNewFolder.Name = "toolStripMenuItemNewFolder";
            resources.ApplyResources(this.toolStripMenuItemNewFolder, "toolStripMenuItemNewFolder");
            this.toolStripMenuItemNewFolder.Click += new System.EventHandler(this.menuItemAddFolder_Click);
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
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            // 
            // toolStripButtonEdit
            // 
            this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
            this.toolStripButtonEdit.Name = "toolStripButtonEdit";
            this.toolStripButtonEdit.Tag = "Edit";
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
            // toolStripButtonContract
            // 
            this.toolStripButtonContract.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonContract, "toolStripButtonContract");
            this.toolStripButtonContract.Name = "toolStripButtonContract";
            this.toolStripButtonContract.Tag = "Collapse";
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            //
            // BackgroundLayerTreeControl
            //
            this.Controls.Add(this.treeViewControl);
            this.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this, "$this");
            this.Name = "BackgroundLayerTreeControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		/// <summary>
		/// Every later cast of TreeModel to BackgroundLayerTreeEditorModel depends on the model
		/// assigned here.
		/// </summary>
		protected override void InitializeBindings()
		{
			// Create new Tree Model.
			this.treeViewControl.TreeModel = BackgroundLayerTreeControlModel.NewTreeEditorModel();
            // Same help topic number that the Help toolbar button opens.
            this.InitializeHelpEx(this, "35001");
		}

		protected override void InitializeVisually()
		{
			// Created here so that both image lists below have an owner that Dispose releases.
			if (components == null)
				components = new System.ComponentModel.Container();

			ImageList imageListToolStrip = new ImageList(components);
			// This list is replaced further down by the model's list; both are owned by
			// components.
			this.treeViewControl.TreeViewImageList = new ImageList(components);
			this.toolStrip1.ImageList = imageListToolStrip;

			// Each icon's position in the list must match the ImageIndex set right after it: new
			// 0, delete 1, rename 2, edit 3, shiftup 4, shiftdown 5, expandall 6, collapseall 7,
			// help 8. Reordering the Add calls without the indices shows wrong icons.
			imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["new"]);
			this.toolStripButtonNew.ImageIndex = 0;
			imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
			this.toolStripButtonDelete.ImageIndex = 1;
			imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
			this.toolStripButtonRename.ImageIndex = 2;
			imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
			this.toolStripButtonEdit.ImageIndex = 3;
			imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["shiftup"]);
			this.toolStripButtonShiftUp.ImageIndex = 4;
			imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["shiftdown"]);
			this.toolStripButtonShiftDown.ImageIndex = 5;
			imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["expandall"]);
			this.toolStripButtonExpand.ImageIndex = 6;
			imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["collapseall"]);
			this.toolStripButtonContract.ImageIndex = 7;
            imageListToolStrip.Images.Add((Icon)GraphicResourceManager.Current["help"]);
            this.toolStripButtonHelp.ImageIndex = 8;

            this.treeViewControl.TreeViewImageList = BackgroundLayerTreeControlModel.GetImageList( components );

            // The control starts enabled only when a current project exists.
            this.RefreshControls(this.DockingUserControlModel.HasCurrentProject());
		}

		protected override void InitializeEvents()
		{
			base.InitializeEvents();

			// Model-level changes drive tree rebuilds; the editor model's layer events are
			// re-raised by the forwarding methods at the end of the class.
			BackgroundLayerTreeControlModel.ElementsChanged += new BackgroundLayerTreeUserControlModel.BackgroundLayerEventHandler(BackgroundLayerTreeControlModel_ElementsChanged);
			((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).BackgroundLayerAdded += new BackgroundLayerAddedDelegate(BackgroundLayerTreeControl_BackgroundLayerAdded);
			((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).BackgroundLayerRemoved += new BackgroundLayerRemovedDelegate(BackgroundLayerTreeControl_BackgroundLayerRemoved);
			((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).BackgroundLayerVirtualMapRefresh += new BackgroundLayerVirtualMapRefreshDelegate(BackgroundLayerTreeControl_BackgroundLayerRefreshVirtualMap);
            ((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).BackgroundLayerVirtualMapReset += new BackgroundLayerVirtualMapResetDelegate(BackgroundLayerTreeControl_BackgroundLayerResetVirtualMap);
		}

		protected override void InitializeText()
		{
			this.toolStripButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
			this.toolStripButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
			this.toolStripButtonRename.ToolTipText = TextManager.Current["toolBarButtonRename"];
			this.toolStripButtonEdit.ToolTipText = TextManager.Current["toolBarButtonEdit"];
			this.toolStripButtonShiftUp.ToolTipText = TextManager.Current["toolBarButtonShiftUp"];
			this.toolStripButtonShiftDown.ToolTipText = TextManager.Current["toolBarButtonShiftDown"];
			this.toolStripButtonContract.ToolTipText = TextManager.Current["CollapseAll"];
			this.toolStripButtonExpand.ToolTipText = TextManager.Current["ExpandAll"];
            this.toolStripButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
		}

		/// <summary>
		/// Every toolbar item first gets the same state, and then the selected node's type sets the
		/// per-button states. Example: with enabled true and a folder selected, Edit, Rename,
		/// Delete, both shifts, Expand and Collapse turn off, leaving only New and Help on.
		/// </summary>
		protected override void RefreshControls(bool enabled)
		{
			if (this.treeViewControl.Enabled != enabled)
				this.treeViewControl.Enabled = enabled;
			if (this.toolStrip1.Enabled != enabled)
				this.toolStrip1.Enabled = enabled;

			for (int i = 0; i < this.toolStrip1.Items.Count; i++)
                this.toolStrip1.Items[i].Enabled = enabled;

			var treeNode = this.treeViewControl.TreeModel.SelectedNodeModel;
			if (treeNode != null)
			{
				// These buttons are set from the node type alone, whatever the value of enabled.
				bool editEnable = treeNode.Type != (int)BackgroundLayerTreeNodeType.Folder;

				this.toolStripButtonEdit.Enabled = editEnable;
				this.toolStripButtonRename.Enabled = editEnable;
				this.toolStripButtonDelete.Enabled = editEnable;
				this.toolStripButtonShiftUp.Enabled = editEnable;
				this.toolStripButtonShiftDown.Enabled = editEnable;
				this.toolStripButtonExpand.Enabled = editEnable;
				this.toolStripButtonContract.Enabled = editEnable;

                // Virtual map definition mementos can be edited but not reordered.
                if (treeNode.Identifier is IBackgroundLayerVirtualMapDefinitionDataMemento)
				{
					this.toolStripButtonShiftUp.Enabled = false;
					this.toolStripButtonShiftDown.Enabled = false;
				}
			}

            // The new-map entry is offered only while the definition is inactive; with no
            // definition, the menu item keeps its previous state.
            if (this.BackgroundLayerTreeControlModel.BingMapsBackgroundDefinition != null)
                toolStripMenuItemNewBingMap.Enabled = !this.BackgroundLayerTreeControlModel.BingMapsBackgroundDefinition.Active;

			base.RefreshControls(enabled);
		}

		protected override void DisposeEvents()
		{
			base.DisposeEvents();
		}

		private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Dispatches on the Tag strings assigned in InitializeComponent; a tag with no
			// matching case does nothing here but still reaches the event below.
			switch ((string)e.ClickedItem.Tag)
			{
				case "New":
					// New item clicked, shouldnt need to do anything here
					break;
				case "Edit":
					// Reuses the edit handler, which itself raises TreeNodeSelectionEdited for
					// File and MapControl nodes, so for those nodes subscribers receive the event
					// twice: once there and once below.
					treeViewControl_TreeNodeSelectionEdited(sender, 
                                    new TreeNodeSelectionEditedEventArgs(this.treeViewControl.TreeModel.SelectedNodeModel));
					break;
				case "Rename":
					if (this.treeViewControl.TreeView.SelectedNode != null)
						this.treeViewControl.TreeView.SelectedNode.BeginEdit();
					break;
				// Passes the current selection, which may be null, straight to the editor model.
				case "Delete":
					((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).RemoveElement(this.treeViewControl.TreeModel.SelectedNodeModel);
					break;
				case "Refresh":
					((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).RefreshTreeNodes();
					break;
				case "Expand":
					((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).ExpandAll(); 
					break;
				case "Collapse":
					((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).CollapseAll(); 
					break;
                case "ShiftUp":
					BackgroundLayerTreeControlModel.ShiftUp();
					break;
				case "ShiftDown":
                	BackgroundLayerTreeControlModel.ShiftDown();
					break;
                case "Help":
                    this.HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TriPane, 35001);
                    break;
			}
			// Every tag except Rename raises TreeNodeSelectionEdited, including New and Help;
			// Rename only starts in-place label editing.
			if ((string)e.ClickedItem.Tag != "Rename")
				this.OnTreeNodeSelectionEdited();
		}

		#region Event Handlers

		private void treeViewControl_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
		{
			// This assumes any selected node is a BackgroundLayerTreeNodeModel. Folders
			// and other node types fall through both checks and do nothing.
			BackgroundLayerTreeNodeModel treeNode = (BackgroundLayerTreeNodeModel)this.treeViewControl.TreeModel.SelectedNodeModel;
			if (treeNode == null)
				return;
			
			// File nodes open shapefile properties, and MapControl nodes open the map properties
			// with the three flags shown. The two checks are independent ifs, but a node has one
			// Type, so at most one branch runs.
			if (treeNode.Type == (int)BackgroundLayerTreeNodeType.File)
			{
				this.BackgroundLayerTreeControlModel.EditShapefileProperties();
				OnTreeNodeSelectionEdited();
			}
			if (treeNode.Type == (int)BackgroundLayerTreeNodeType.MapControl)
			{
				this.BackgroundLayerTreeControlModel.OpenBingMapProperties(false, false, true);			
				OnTreeNodeSelectionEdited();
			}
		}

		/// <summary>
		/// Recomputes button states for a new selection and always notifies the active selection
		/// change, even when nothing is selected.
		/// </summary>
		private void treeViewControl_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
		{
			if (this.treeViewControl.TreeModel.SelectedNodeModel != null)
			{
				ITreeNodeModel treeNode = this.treeViewControl.TreeModel.SelectedNodeModel;

				// The Folder rule is the same as in RefreshControls, but here Expand and Collapse
				// are decided separately, from the whole tree.
				bool editEnable = treeNode.Type != (int)BackgroundLayerTreeNodeType.Folder;
				this.toolStripButtonEdit.Enabled = editEnable;
				this.toolStripButtonRename.Enabled = editEnable;
				this.toolStripButtonDelete.Enabled = editEnable;
				this.toolStripButtonShiftUp.Enabled = editEnable
					;
				this.toolStripButtonShiftDown.Enabled = editEnable;

				// Expand and Collapse enable
				ITreeNodeModel[] rootModels = this.treeViewControl.TreeModel.GetRootTreeNodeModels();
				bool hasChildren = false;
				// Stops at the first root that has children. Example: roots A (none) and B (some)
				// give true after two checks, whatever node is selected.
				for (int i = 0; i < rootModels.Length; i++)
				{
					if (this.treeViewControl.TreeModel.GetHasChildren(rootModels[i]))
					{
						hasChildren = true;
						break;
					}
				}
				this.toolStripButtonExpand.Enabled = hasChildren;
				this.toolStripButtonContract.Enabled = hasChildren;

				// New File and New Folder follow the tree model's AllowNew for the selection; the
				// new-map entry is not touched here.
				this.toolStripMenuItemNewFile.Enabled = this.treeViewControl.TreeModel.AllowNew(e.Selection);
				this.toolStripMenuItemNewFolder.Enabled = this.treeViewControl.TreeModel.AllowNew(e.Selection);

                // Checks IBackgroundLayerVirtualMapsDefinitionData, a different type from the
                // memento tested in RefreshControls.
                if (e.Selection != null && e.Selection.Identifier is IBackgroundLayerVirtualMapsDefinitionData)
				{
					this.toolStripButtonShiftUp.Enabled = false;
					this.toolStripButtonShiftDown.Enabled = false;
				}
			}

			this.NotifyActiveSelectionChanged();
		}

		private void menuItemAddFile_Click(object sender, System.EventArgs e)
		{
			// The selection, null if nothing is selected, becomes the parent for the new file; the
			// cast throws for node models of other types.
			BackgroundLayerTreeNodeModel treeNode = (BackgroundLayerTreeNodeModel)this.treeViewControl.TreeModel.SelectedNodeModel;
			this.BackgroundLayerTreeControlModel.AddFile(treeNode);
		}
		private void menuItemAddBingMap_Click(object sender, System.EventArgs e)
		{
			BackgroundLayerTreeNodeModel treeNode = (BackgroundLayerTreeNodeModel)this.treeViewControl.TreeModel.SelectedNodeModel;
			this.BackgroundLayerTreeControlModel.AddBingMap(treeNode);
		}

		private void menuItemAddFolder_Click(object sender, System.EventArgs e)
		{
			BackgroundLayerTreeNodeModel treeNode = (BackgroundLayerTreeNodeModel)this.treeViewControl.TreeModel.SelectedNodeModel;
			this.BackgroundLayerTreeControlModel.AddFolder(treeNode);
		}

		private BackgroundLayerTreeNodeModel CreateNodeModel(BackgroundLayerTreeNodeModel aparentNode, object aelement)
		{
			BackgroundLayerTreeNodeModel treeNode = null;

			return treeNode;
		}

		private void UpdateActiveStatus(BackgroundLayerTreeNodeModel treenode)
		{
			ITreeNodeModel[] children = treenode.GetChildren();
			if (children == null)
				return;

			for (int i = 0; i < children.Length; i++)
			{
				UpdateActiveStatus((BackgroundLayerTreeNodeModel)children[i]);
			}
		}


		private void OnTreeNodeChanged(object sender, TreeNodeChangedEventArgs e)
		{
			if (TreeNodeChanged != null)
				TreeNodeChanged(sender, e);
		}

		private void treeViewControl_TreeNodeChanged(object aobject, TreeNodeChangedEventArgs e)
		{
			switch (e.TreeNodeChangedType)
			{
				case TreeNodeChangedType.Moved:
					// The last entry of NodePath is the node itself. Example: the path [root,
					// folder, layer] yields layer.
					BackgroundLayerTreeNodeModel node = (BackgroundLayerTreeNodeModel)e.NodePath[e.NodePath.Length - 1];
					this.UpdateActiveStatus(node);
					// Both Moved and ValueChanged mark the project dirty; other change types are
					// only forwarded below.
					this.BackgroundLayerTreeControlModel.MakeCurrentProjectDirty();
					break;
				case TreeNodeChangedType.ValueChanged:
					this.BackgroundLayerTreeControlModel.MakeCurrentProjectDirty();
					this.NotifyActiveSelectionChanged();
					break;
			}
			this.OnTreeNodeChanged(aobject, e);
		}

		private void OnTreeNodeAdded(object sender, TreeNodeAddedEventArgs e)
		{
			if (TreeNodeAdded != null)
				TreeNodeAdded(sender, e);
		}

		private void OnTreeNodeSelectionEdited()
		{
			if (TreeNodeSelectionEdited != null)
				TreeNodeSelectionEdited(this, new SelectionEditedEventArgs(SelectionEditedType.SelectionEdit));
		}

		private void treeViewControl_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
		{
			// Throws if the added node model is not a BackgroundLayerTreeNodeModel; types without
			// a case, such as MapControl, are ignored.
			BackgroundLayerTreeNodeModel nodeModel = (BackgroundLayerTreeNodeModel)e.NewNodeModel;

			switch ((BackgroundLayerTreeNodeType)nodeModel.Type)
			{
				case BackgroundLayerTreeNodeType.File:
					Cursor.Current = Cursors.WaitCursor;
					this.OnTreeNodeAdded(aobject, e);
					Cursor.Current = Cursors.Default;
					break;
				// After a virtual maps node is added, the new-map entry stays disabled until the
				// removed handler re-enables it.
				case BackgroundLayerTreeNodeType.VirtualMaps:
					Cursor.Current = Cursors.WaitCursor;
					this.OnTreeNodeAdded(aobject, e);
					this.toolStripMenuItemNewBingMap.Enabled = false;
					Cursor.Current = Cursors.Default;
					break;
				// Folder additions are not forwarded to TreeNodeAdded subscribers, unlike File and
				// VirtualMaps.
				case BackgroundLayerTreeNodeType.Folder:
					Cursor.Current = Cursors.WaitCursor;
					Cursor.Current = Cursors.Default;
					break;
			}
		}

		private void OnTreeNodeRemoved(object sender, TreeNodeRemovedEventArgs e)
		{
			if (TreeNodeRemoved != null)
				TreeNodeRemoved(sender, e);
		}

		private void treeViewControl_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
		{
			// As in the Moved case, the removed node is the last entry of NodePath.
			BackgroundLayerTreeNodeModel nodeModel = (BackgroundLayerTreeNodeModel)e.NodePath[e.NodePath.Length - 1];
			if (nodeModel.Identifier is IBackgroundLayerVirtualMapsDefinitionData)
			{
				toolStripMenuItemNewBingMap.Enabled = true;
			}
			// Unlike additions, every removal is forwarded, folders included.
			Cursor.Current = Cursors.WaitCursor;
			this.OnTreeNodeRemoved(aobject, e);
			Cursor.Current = Cursors.Default;
		}

		private void treeViewControl_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
		{
			// Rename context menu for openable items based on tree node type
			if (e.Node is BackgroundLayerTreeNodeModel)
			{
				// For File and MapControl, the last item of the tree's default menu is relabelled
				// Edit, which requires that menu to be non-empty.
				switch (e.Node.Type)
				{
					case (int)BackgroundLayerTreeNodeType.Folder:
						break;
					case (int)BackgroundLayerTreeNodeType.File:
					case (int)BackgroundLayerTreeNodeType.MapControl:
						e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = TextManager.Current["frameworkWinFormsEdit"];
						break;
				}
			}

            // Copy and Paste are inserted at positions 1 and 2 for every node that is not a Bing
            // map node, including nodes of other model types.
            if(!(e.Node is BackgroundLayerBingMapTreeNodeModel) )
            {
            	e.ContextMenu.MenuItems.Add(1, new MenuItem(TextManager.Current["BackgroundLayerCopy"], HandleClickCopy));
            	e.ContextMenu.MenuItems.Add(2, new MenuItem(TextManager.Current["BackgroundLayerPaste"], HandleClickPaste));
            }
		}

		private void BackgroundLayerTreeControlModel_ElementsChanged(object sender, BackgroundLayerEventArgs e)
		{
			// ElementAdded is ignored; only removals rebuild the tree nodes.
			switch (e.ElementSymbolgyChangeType)
			{
				case BackgroundLayerChangeType.ElementAdded:
					break;
				case BackgroundLayerChangeType.ElementRemoved:
					((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).RefreshTreeNodes();
					break;
			}
		}

		private void BackgroundLayerTreeControl_BackgroundLayerAdded(BackgroundLayerChangedEventArgs e)
		{
			// Forwards the editor model's argument unchanged; with no subscriber, nothing happens.
			if (BackgroundLayerAdded != null)
				BackgroundLayerAdded(e);
		}

		private void BackgroundLayerTreeControl_BackgroundLayerRemoved(BackgroundLayerChangedEventArgs e)
		{
			if (BackgroundLayerRemoved != null)
				BackgroundLayerRemoved(e);
        }

		private void HandleClickCopy(object sender, System.EventArgs e)
		{
			// Reads the model from the tree view's selected node Tag rather than from
			// TreeModel.SelectedNodeModel, so it requires a selected node whose Tag holds a
			// BackgroundLayerTreeNodeModel.
			BackgroundLayerTreeNodeModel backgroundLayerTreeNodeModel = (BackgroundLayerTreeNodeModel)treeViewControl.TreeView.SelectedNode.Tag;
			((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).CopyModel(backgroundLayerTreeNodeModel);
		}

		private void HandleClickPaste(object sender, System.EventArgs e)
		{
			// Same requirement as Copy: a selected node whose Tag is a
			// BackgroundLayerTreeNodeModel, passed to the editor model as the paste target.
			BackgroundLayerTreeNodeModel backgroundLayerTreeNodeModel = (BackgroundLayerTreeNodeModel)treeViewControl.TreeView.SelectedNode.Tag;
			((BackgroundLayerTreeEditorModel)this.treeViewControl.TreeModel).PasteModel(backgroundLayerTreeNodeModel);
		}

		#endregion Event Handlers

		// refresh/reset virtual map

		private void BackgroundLayerTreeControl_BackgroundLayerRefreshVirtualMap()
		{
			// Re-raises the editor model's refresh notification, which carries no arguments.
			if (BackgroundLayerVirtualMapRefresh != null)
				BackgroundLayerVirtualMapRefresh();
		}

		private void BackgroundLayerTreeControl_BackgroundLayerResetVirtualMap(IVirtualMaps virtualMaps)
		{
			// Passes the editor model's virtual maps object through to subscribers unchanged.
			if (BackgroundLayerVirtualMapReset != null)
				BackgroundLayerVirtualMapReset(virtualMaps);
		}

		#endregion Non-Public Methods 
    }
}
