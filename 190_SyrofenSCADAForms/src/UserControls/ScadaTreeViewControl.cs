/*
 * Hosts the SCADA data source tree and its toolbar, turning toolbar clicks into calls on the
 * control's ScadaTreeViewControlModel and re-raising the inner tree's events to outside
 * subscribers. Bindings, text and visuals are set through the base class's Initialize overrides,
 * and the tree is bound to the model's ScadaTreeModel before the toolbar state is first worked
 * out. Each selection, addition and removal recomputes which toolbar buttons are enabled.
 * Duplication raises BeforeTreeNodeCopied and AfterTreeNodeCopied around the model's Copy and sets
 * the IsCopy flag for the same span, so node-added events raised meanwhile reach subscribers as
 * TreeNodeCopiedEventArgs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;
using Syrofen.SCADA.Forms.Application;
using Syrofen.SCADA.Forms.EditorModel;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Library;

namespace Syrofen.SCADA.Forms.UserControls
{
	public partial class ScadaTreeViewControl : SyrofenUserControl
	{
		#region Constructor

		public ScadaTreeViewControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Initialization

		protected override void InitializeBindings()
		{
			// The tree must be bound first, because UpdateToolbarState reads
			// treeViewControlSignals.TreeModel; if the model has no selected node yet, the four
			// selection-dependent buttons start disabled.
			treeViewControlSignals.InitializeTree(ScadaTreeViewControlModel.ScadaTreeModel);
			UpdateToolbarState(treeViewControlSignals.TreeModel.SelectedNodeModel);
		}

		protected override void InitializeText()
		{
			toolStripDropDownButtonNewDatasource.ToolTipText = TextManager.Current["tooltipNew"];
			toolStripButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
			toolStripButtonDuplicate.ToolTipText = TextManager.Current["tooltipDuplicate"];
			toolStripButtonEditDatasource.ToolTipText = TextManager.Current["tooltipEdit"];
			toolStripButtonRename.ToolTipText = TextManager.Current["tooltipRename"];
			toolStripButtonSCADALog.ToolTipText = TextManager.Current["tooltipSCADALog"];

			// Menu item captions are looked up by each item's designer Name, whereas the tooltips
			// above use fixed keys.
			citectSourceToolStripMenuItem.Text = TextManager.Current[citectSourceToolStripMenuItem.Name];
			databaseSourceToolStripMenuItem.Text = TextManager.Current[databaseSourceToolStripMenuItem.Name];
			oPCHistoricalSourceToolStripMenuItem.Text = TextManager.Current[oPCHistoricalSourceToolStripMenuItem.Name];
			oPCRealtimeSourceToolStripMenuItem.Text = TextManager.Current[oPCRealtimeSourceToolStripMenuItem.Name];
		}

		protected override void InitializeVisually()
		{
			// Toolbar images
			ImageList toolbarImageList = new ImageList();
			// The ImageIndex values set below are positions in this list, so inserting or
			// reordering an Add here shifts which icon each button shows.
			toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
			toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["edit"]);
			toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["scadasignal"]);
			toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
			toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["rename"]);
			toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["duplicate"]);
			toolbarImageList.Images.Add((Icon)GraphicResourceManager.Current["log"]);
			toolStripSignals.ImageList = toolbarImageList;

			// Toolbar image indexes
			toolStripDropDownButtonNewDatasource.ImageIndex = 0;
			toolStripButtonEditDatasource.ImageIndex = 1;
			toolStripButtonDelete.ImageIndex = 3;
			toolStripButtonRename.ImageIndex = 4;
			toolStripButtonDuplicate.ImageIndex = 5;
			toolStripButtonSCADALog.ImageIndex = 6;

			// Tree images
			ImageList treeImageList = new ImageList();
			// The tree takes its icons from this two-entry list, at indexes 0 and 1 in the order
			// added.
			treeImageList.Images.Add((Icon)GraphicResourceManager.Current["scadadatasource"]);
			treeImageList.Images.Add((Icon)GraphicResourceManager.Current["scadasignal"]);
			treeViewControlSignals.TreeViewImageList = treeImageList;

			// The Citect entry is removed from the drop-down, not just hidden, unless the
			// application description marks a water product.
			if (!GetIsWaterProduct())
			{
				toolStripDropDownButtonNewDatasource.DropDownItems.Remove(citectSourceToolStripMenuItem);
			}
		}

		private bool GetIsWaterProduct()
		{
			return SCADAFormsLibrary.GetIsWaterProduct(ScadaTreeViewControlModel.ApplicationDescription);
		}

		#endregion

		#region Events

		private void OnBeforeTreeNodeRemoved(object sender, TreeNodeRemovedEventArgs e)
		{
			if (BeforeTreeNodeRemoved != null)
			{
				BeforeTreeNodeRemoved(sender, e);
			}
		}
		public event TreeNodeRemovedEventHandler BeforeTreeNodeRemoved;

		private void OnTreeNodeAdded(object sender, TreeNodeAddedEventArgs e)
		{
			// With no subscribers nothing is raised and the copy check is skipped.
			if (TreeNodeAdded == null)
				return;

			// During duplication IsCopy is true, so the addition is re-raised with
			// TreeNodeCopiedEventArgs built from the same parent path and new node.
			if (IsCopy)
			{
				TreeNodeAdded(sender, new TreeNodeCopiedEventArgs(e.ParentPath, e.NewNodeModel));
				return;
			}

			TreeNodeAdded(sender, e);
		}
		public event TreeNodeAddedEventHandler TreeNodeAdded;

		private void OnTreeNodeChanged(object sender, TreeNodeChangedEventArgs e)
		{
			if (TreeNodeChanged != null)
			{
				TreeNodeChanged(sender, e);
			}
		}
		public event TreeNodeChangedEventHandler TreeNodeChanged;

		private void OnTreeNodeMenuRequested(object sender, TreeNodeMenuEventArgs e)
		{
			// Menu changes apply only to editable nodes, and the supplied menu must already hold
			// at least two items, since positions are counted from its end.
			if (e.Node != null && ScadaTreeViewControlModel.ScadaTreeModel.AllowEdit(e.Node))
			{
				if (e.Node is IScadaDatasourceTreeNodeModel)
				{
					// For a data source, Duplicate goes in before the last two items and the last
					// item is relabelled; with five items it is inserted at index 3, making six,
					// and index 5 gets the EditDatasource text.
					e.ContextMenu.MenuItems.Add(e.ContextMenu.MenuItems.Count - 2,
						new MenuItem(TextManager.Current["tooltipDuplicate"], toolStripButtonDuplicate_Click));
					e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1].Text = TextManager.Current["EditDatasource"];
				}
				else
				{
					// Other editable nodes lose the last two items, so a five-item menu keeps its
					// first three.
					e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
					e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
				}
			}

			// Subscribers receive the menu after these changes.
			if (TreeNodeMenuRequested != null)
			{
				TreeNodeMenuRequested(sender, e);
			}
		}
		public event TreeNodeMenuRequestedHandler TreeNodeMenuRequested;

		private void OnTreeNodeRemoved(object sender, TreeNodeRemovedEventArgs e)
		{
			if (TreeNodeRemoved != null)
			{
				TreeNodeRemoved(sender, e);
			}

			// The toolbar is refreshed after subscribers run, from whatever node the tree model
			// has selected once the removal is done.
			UpdateToolbarState(treeViewControlSignals.TreeModel.SelectedNodeModel);
		}
		public event TreeNodeRemovedEventHandler TreeNodeRemoved;

		private void OnTreeNodeSelectionChanged(object sender, TreeNodeSelectionChangedEventArgs e)
		{
			if (TreeNodeSelectionChanged != null)
			{
				TreeNodeSelectionChanged(sender, e);
			}
		}
		public event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;

		private void OnTreeNodeSelectionEdited(object sender, TreeNodeSelectionEditedEventArgs e)
		{
			if (TreeNodeSelectionEdited != null)
			{
				TreeNodeSelectionEdited(sender, e);
			}
		}
		public event TreeNodeSelectionEditedEventHandler TreeNodeSelectionEdited;

		private void OnBeforeTreeNodeCopied()
		{
			if (BeforeTreeNodeCopied != null)
			{
				BeforeTreeNodeCopied(this, EventArgs.Empty);
			}
		}
		public event EventHandler BeforeTreeNodeCopied;

		private void OnAfterTreeNodeCopied(ITreeNodeModel node)
		{
			if (AfterTreeNodeCopied != null)
			{
				// The node selected after copying is passed on wrapped in a selection-changed
				// argument.
				AfterTreeNodeCopied(this, new TreeNodeSelectionChangedEventArgs(node));
			}
		}
		public event TreeNodeSelectionChangedEventHandler AfterTreeNodeCopied;

		#endregion

		#region Helper Methods

		private void UpdateToolbarState(ITreeNodeModel treeNodeModel)
		{
			// Without a node the four selection-dependent buttons are disabled; New and SCADA log
			// are never changed here.
			if (treeNodeModel == null)
			{
				toolStripButtonDelete.Enabled = false;
				toolStripButtonEditDatasource.Enabled = false;
				toolStripButtonRename.Enabled = false;
				toolStripButtonDuplicate.Enabled = false;
				return;
			}

			// Each button follows the tree model's permission for this particular node.
			toolStripButtonEditDatasource.Enabled = treeViewControlSignals.TreeModel.AllowEdit(treeNodeModel);
			toolStripButtonDelete.Enabled = treeViewControlSignals.TreeModel.AllowRemove(treeNodeModel);
			toolStripButtonRename.Enabled = treeViewControlSignals.TreeModel.AllowLabelEdit(treeNodeModel);
			toolStripButtonDuplicate.Enabled = (treeNodeModel.Type != 4);
		}

		#endregion

		#region Private Properties

		private ScadaTreeViewControlModel ScadaTreeViewControlModel
		{
			get
			{
				// Yields null when UserControlModel is of some other type.
				return UserControlModel as ScadaTreeViewControlModel;
			}
		}

		private bool IsCopy
		{
			// True only inside toolStripButtonDuplicate_Click; OnTreeNodeAdded reads it to choose
			// the event argument type.
			get; set;
		}

		#endregion

		#region Event Handlers

		private void databaseSourceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ScadaTreeViewControlModel.AddDatabaseSource();
		}

		private void citectSourceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ScadaTreeViewControlModel.AddCitectDatasource();
		}

		private void oPCHistoricalSourceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ScadaTreeViewControlModel.AddOpcHistoricalSource();
		}

		private void oPCRealtimeSourceToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ScadaTreeViewControlModel.AddOpcRealTimeSource();
		}

		private void treeViewControlSignals_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
		{
			// The new node drives the toolbar state before subscribers are told.
			UpdateToolbarState(e.NewNodeModel);
			OnTreeNodeAdded(aobject, e);
		}

		private void treeViewControlSignals_TreeNodeChanged(object aobject, TreeNodeChangedEventArgs e)
		{
			OnTreeNodeChanged(aobject, e);
		}

		private void treeViewControlSignals_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
		{
			OnTreeNodeMenuRequested(aobject, e);
		}

		private void treeViewControlSignals_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
		{
			OnTreeNodeRemoved(aobject, e);
		}

		private void treeViewControlSignals_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
		{
			// The toolbar follows the new selection before subscribers are told.
			UpdateToolbarState(e.Selection);
			OnTreeNodeSelectionChanged(aobject, e);
		}

		private void treeViewControlSignals_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
		{
			OnTreeNodeSelectionEdited(aobject, e);
		}

		private void treeViewControlSignals_BeforeTreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
		{
			OnBeforeTreeNodeRemoved(aobject, e);
		}

		private void toolStripButtonEditDatasource_Click(object sender, EventArgs e)
		{
			// Raises the same event the inner tree's edit raises, but with this control as sender
			// and the current selection.
			OnTreeNodeSelectionEdited(this, new TreeNodeSelectionEditedEventArgs(treeViewControlSignals.TreeModel.SelectedNodeModel));
		}

		private void toolStripButtonDelete_Click(object sender, EventArgs e)
		{
			treeViewControlSignals.DeleteSelectedNode();
		}

		private void toolStripButtonRename_Click(object sender, EventArgs e)
		{
			// Both a selected TreeView node and the model's label-edit permission are required
			// before in-place editing starts.
			if (treeViewControlSignals.TreeView.SelectedNode != null &&
				treeViewControlSignals.TreeModel.AllowLabelEdit(treeViewControlSignals.TreeModel.SelectedNodeModel))
			{
				treeViewControlSignals.TreeView.SelectedNode.BeginEdit();
			}
		}

		private void toolStripButtonDuplicate_Click(object sender, EventArgs e)
		{
			// The flag is set before BeforeTreeNodeCopied so every addition during Copy is
			// reported as a copy; this handler is also reached from the data source context menu
			// item.
			IsCopy = true;

			try
			{
				OnBeforeTreeNodeCopied();

				ScadaTreeViewControlModel.ScadaTreeModel.Copy(treeViewControlSignals.TreeModel.SelectedNodeModel);
			}
			finally
			{
				// Inside finally, so after-copy subscribers run and the flag is cleared even when
				// Copy throws; the node passed is the model's selection after copying.
				OnAfterTreeNodeCopied(ScadaTreeViewControlModel.ScadaTreeModel.SelectedNodeModel);
				IsCopy = false;
			}
		}

		private void toolStripButtonSCADALog_Click(object sender, EventArgs e)
		{
			// The feature use is recorded before the log opens.
			SyrofenContainerControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ScadaLog);
			EventLogger.Instance.OpenLogInNotePad();
		}

		private void treeViewControlSignals_ConfirmDeleteRequested(object sender, CancelEventArgs e)
		{
			// The prompt handler's result becomes Cancel directly, so a true result stops the
			// deletion.
			e.Cancel = treeViewControlSignals.StandardStoredConfirmationDeletePromptHandler();
		}

		#endregion
	}
}
