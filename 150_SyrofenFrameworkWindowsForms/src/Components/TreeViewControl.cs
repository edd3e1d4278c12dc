/*
 * Shows an ITreeEditorModel as a WinForms tree and keeps the two in step in both directions. Model
 * events for add, remove, move, change and selection are handled by finding the matching TreeNode
 * along the model's path of node models, patching or rebuilding that part of the tree, and then
 * re-raising the event to this control's subscribers. User actions go the other way: selection,
 * label edits, check boxes, expand state, context-menu commands, the Delete key and drag-and-drop
 * are passed to the model, which decides what is allowed. Children are loaded lazily, since a
 * collapsed node holds a placeholder child with a null Tag until it is expanded or a path search
 * passes through it. Boolean flags shared between handlers (clearing, adding, moving, just
 * activated) keep selection changes made by the control itself from being fed back to the model.
 * Most handlers use TreeModel without a null check, so a model should be set and initialized
 * before the user interacts with the tree.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Every TreeNode built here carries its ITreeNodeModel in Tag, except lazy-load placeholders
	/// whose Tag is null; GetTreeNodeModel, FindNode and EnsureGetChildNodes all rely on this.
	/// </summary>
	public class TreeViewControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Category groups these members under one heading in the designer's property grid. Add,
		/// remove, move and change events are re-raised after the tree has been patched, selection
		/// after the tree selection has been synced, and before-remove is passed straight through.
		/// </summary>
		[Category("Syrofen")]
		public event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;
		[Category("Syrofen")]
		public event TreeNodeSelectionEditedEventHandler TreeNodeSelectionEdited;
		[Category("Syrofen")]
		public event TreeNodeAddedEventHandler TreeNodeAdded;
		[Category("Syrofen")]
		public event TreeNodeRemovedEventHandler TreeNodeRemoved;
		[Category("Syrofen")]
		public event TreeNodeMovedEventHandler TreeNodeMoved;
		[Category("Syrofen")]
		public event TreeNodeChangedEventHandler TreeNodeChanged;
		/// <summary>
		/// Raised on right-click with the menu built from the model's permissions; a handler may
		/// replace TreeNodeMenuEventArgs.ContextMenu, and whatever it holds afterwards becomes the
		/// tree's context menu.
		/// </summary>
		[Category("Syrofen")]
		public event TreeNodeMenuRequestedHandler TreeNodeMenuRequested;
		[Category("Syrofen")]
		public event TreeNodeRemovedEventHandler BeforeTreeNodeRemoved;
		/// <summary>
		/// These two bracket the model's DropElement call and are raised only when a drop passes
		/// ShouldAllowDrop.
		/// </summary>
		public event EventHandler DropElementStarted;
		public event EventHandler DropElementFinished;
		/// <summary>
		/// Raised by DeleteSelectedNode after the model allows removal; a subscriber setting Cancel
		/// aborts the delete, and with no subscriber the delete goes ahead without a prompt.
		/// </summary>
		[Category("Syrofen")]
		public event CancelEventHandler ConfirmDeleteRequested;

		/// <summary>
		/// Effects offered when a drag starts and reported on DragEnter; defaults to Move.
		/// </summary>
		private DragDropEffects	m_drageEffects		= DragDropEffects.Move;
		/// <summary>
		/// When true, a node that becomes selected as a result of an add command goes straight into
		/// label editing.
		/// </summary>
		private bool			m_boolEditAfterAdd	= true;
		private bool			m_reflectChildOrder;
		private bool			m_boolIsAddingNode;
		/// <summary>
		/// Guards EnsureGetChildNodes so a nested call while it is filling a node returns without
		/// doing anything.
		/// </summary>
		private bool			m_boolIsInEnsureGetChildNodes;
		private bool			m_boolIsMovingNode;
		/// <summary>
		/// Set once the tree has first become visible; BeforeExpand only moves the selection after
		/// that.
		/// </summary>
		private bool			m_boolWasControlDrawn;
		private TreeViewEx			m_treeView;
		private ImageList			m_treeViewImageList;
		private ITreeEditorModel	m_treeEditorModel;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Node under the drag pointer and the time the pointer first reached it, used by DragOver
		/// to expand a node after a one-second hover; reset on drag enter, leave and drop.
		/// </summary>
		private DateTime m_dragOverTimeStamp;
		private System.Windows.Forms.TreeNode m_dragOverNode;
		/// <summary>
		/// Time of a click that activated the tree; together with m_justActivated it lets
		/// AfterSelect ignore selections within 100 ms of that click.
		/// </summary>
		private DateTime m_activatedTimeStamp = DateTime.MinValue;
// ReSharper disable InconsistentNaming
		protected bool m_justActivated;
// ReSharper restore InconsistentNaming
	    private bool clearing;
	    /// <summary>
	    /// Tracks whether the six model handlers are attached, so AddEventHandlers and
	    /// RemoveEventHandlers never subscribe or unsubscribe twice.
	    /// </summary>
	    private bool eventsregistered;
	    /// <summary>
	    /// Set by InitializeTree and cleared only by DeinitializeTree; while it is set, further
	    /// InitializeTree calls do nothing.
	    /// </summary>
	    private bool m_bIsTreeInitialized = false;

		#region Constructors
		public TreeViewControl()
		{
			InitializeComponent();
			// Label editing is on for the whole tree; BeforeLabelEdit still asks the model node by
			// node.
			TreeView.LabelEdit = true;
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the two selection events are cleared here; DeinitializeTree then detaches from
			// the model and disposes it, so once assigned the model's lifetime ends with this
			// control.
			if( disposing )
			{
				TreeNodeSelectionEdited = null;
				TreeNodeSelectionChanged = null;

				DeinitializeTree();

				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeViewControl));
			this.m_treeView = new Syrofen.Framework.Windows.Forms.Components.TreeViewEx();
			this.SuspendLayout();
			// 
			// m_treeView
			// 
			this.m_treeView.AllowDrop = true;
			resources.ApplyResources(this.m_treeView, "m_treeView");
			this.m_treeView.HideSelection = false;
			this.m_treeView.LabelEdit = true;
			this.m_treeView.Name = "m_treeView";
			this.m_treeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_treeView_AfterCheck);
			this.m_treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.m_treeView_AfterCollapse);
			this.m_treeView.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.m_treeView_GiveFeedback);
			this.m_treeView.DragLeave += new System.EventHandler(this.m_treeView_DragLeave);
			this.m_treeView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.m_treeView_AfterLabelEdit);
			this.m_treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.m_treeView_BeforeExpand);
			this.m_treeView.DoubleClick += new System.EventHandler(this.m_treeView_DoubleClick);
			this.m_treeView.VisibleChanged += new System.EventHandler(this.m_treeView_VisibleChanged);
			this.m_treeView.Enter += new System.EventHandler(this.m_treeView_Enter);
			this.m_treeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.m_treeView_DragDrop);
			this.m_treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_treeView_AfterSelect);
			this.m_treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_treeView_MouseDown);
			this.m_treeView.DragEnter += new System.Windows.Forms.DragEventHandler(this.m_treeView_DragEnter);
			this.m_treeView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.m_treeView_KeyUp);
			this.m_treeView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.m_treeView_BeforeLabelEdit);
			this.m_treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_treeView_KeyDown);
			this.m_treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.m_treeView_AfterExpand);
			this.m_treeView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.m_treeView_ItemDrag);
			this.m_treeView.DragOver += new System.Windows.Forms.DragEventHandler(this.m_treeView_DragOver);
			this.m_treeView.Click += new System.EventHandler(this.m_treeView_Click);
			// 
			// TreeViewControl
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.m_treeView);
			this.Name = "TreeViewControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.TreeViewControl_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Initialization waits for Load so a model assigned through TreeModel before the control
		/// is shown gets wired up; without a model InitializeTree returns at once.
		/// </summary>
		private void TreeViewControl_Load(object sender, EventArgs e)
		{
			InitializeTree();
		}

		#region Public section
		/// <summary>
		/// Passing null clears the tree, drops the selection subscribers, and detaches and disposes
		/// the current model. A non-null model replaces the reference without disposing the old one
		/// and is only wired up when no tree is currently initialized, so DeinitializeTree must run
		/// first to swap one model for another.
		/// </summary>
		public void InitializeTree( ITreeEditorModel treeModel )
		{
			if( treeModel == null )
			{
				TreeView.Nodes.Clear();

				TreeNodeSelectionEdited = null;
				TreeNodeSelectionChanged = null;

				if( TreeModel != null )
				{
					RemoveEventHandlers();
					TreeModel.Dispose();
				}
			}

			TreeModel = treeModel;

			InitializeTree();
		}

		/// <summary>
		/// Attaches to the model's events, mirrors its check-box support and builds the root level.
		/// The flag turns repeated calls, such as the one from Load after an explicit call, into
		/// no-ops.
		/// </summary>
		public void InitializeTree()
		{
			if( TreeModel == null ) return;;
			if( m_bIsTreeInitialized ) return;

			m_bIsTreeInitialized = true;
			if( TreeModel == null ) return;

			AddEventHandlers();

			TreeView.CheckBoxes = TreeModel.SupportsCheckBoxes;

			UpdateTreeView();
		}

		/// <summary>
		/// Detaches from the model, disposes it and empties the tree; the TreeModel reference
		/// itself is kept.
		/// </summary>
		public void DeinitializeTree()
		{
			if( TreeModel != null )
			{
				RemoveEventHandlers();
				TreeModel.Dispose();
			}

			TreeView.Nodes.Clear();

			m_bIsTreeInitialized = false;
		}

		/// <summary>
		/// Shows the standard delete confirmation and returns true for any answer other than Yes.
		/// </summary>
		public bool StandardStoredConfirmationDeletePromptHandler()
		{
			DialogResult dialogResult = MessageBoxLibrary.ShowDeleteConfirmationResponseMessageBox( this );

			return ( dialogResult != DialogResult.Yes );
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// All six handlers are attached under one flag, so RemoveEventHandlers has to run while
		/// TreeModel still refers to the model that was subscribed.
		/// </summary>
		private void AddEventHandlers()
		{
			if( !EventsRegistered )
			{
				TreeModel.TreeNodeAdded				+= HandleTreeNodeAdded;
				TreeModel.TreeNodeRemoved			+= HandleTreeNodeRemoved;
				TreeModel.TreeNodeMoved				+= HandleTreeNodeMoved;
				TreeModel.TreeNodeChanged			+= HandleTreeNodeChanged;
				TreeModel.TreeNodeSelectionChanged	+= HandleTreeNodeSelectionChanged;
				TreeModel.BeforeTreeNodeRemoved		+= HandleBeforeTreeNodeRemoved;

				EventsRegistered = true;
			}
		}

		private void RemoveEventHandlers()
		{
			if( EventsRegistered )
			{
				TreeModel.TreeNodeAdded				-= HandleTreeNodeAdded;
				TreeModel.TreeNodeRemoved			-= HandleTreeNodeRemoved;
				TreeModel.TreeNodeMoved				-= HandleTreeNodeMoved;
				TreeModel.TreeNodeChanged			-= HandleTreeNodeChanged;
				TreeModel.TreeNodeSelectionChanged	-= HandleTreeNodeSelectionChanged;
				TreeModel.BeforeTreeNodeRemoved		-= HandleBeforeTreeNodeRemoved;

				EventsRegistered = false;
			}
		}

		#endregion
 
		#region Public Properties
		/// <summary>
		/// Plain setter: it neither detaches the old model nor subscribes to the new one;
		/// InitializeTree does that.
		/// </summary>
		[Category("Syrofen")]
		public ITreeEditorModel TreeModel
		{
			get
			{
				return m_treeEditorModel;
			}
			set
			{
				m_treeEditorModel = value;
			}
		}

		[Category("Syrofen")]
		public TreeView TreeView
		{
			get
			{
				return m_treeView;
			}
		}

		[Category("Syrofen")]
		public ImageList TreeViewImageList
		{
			get
			{
				return m_treeViewImageList;
			}
			// Hands the list straight to the inner tree, so the indexes returned by
			// GetIndexOfImage and GetIndexOfSelectedImage refer to this list.
			set
			{
				m_treeViewImageList = value;
				TreeView.ImageList = m_treeViewImageList;
			}
		}

		[Category("Syrofen")]
		public DragDropEffects CustomDrageEffects
		{
			get
			{
				return m_drageEffects;
			}
			set
			{
				m_drageEffects = value;
			}
		}

		[Category("Syrofen")]
		public bool EditAfterAdd
		{
			get
			{
				return m_boolEditAfterAdd;
			}
			set
			{
				m_boolEditAfterAdd = value;
			}
		}

		/// <summary>
		/// When using UpdateTreeView the root nodes of a ITreeEditorModel will always be ordered as they
		/// are presented in the ITreeEditorModel. As long ReflectChildOrder is false only the children of the
		/// root nodes will have their order reflect the order that the the ITreeEditorModel presented them in
		/// when UpdateTreeView was called. When this value is true the entire tree will always be ordered as the
		/// ITreeEditorModel presents it and when anything changes this ordering will be reflected AFTER changes 
		/// are made to the ITreeEditorModel.
		/// </summary>
		[Category("Syrofen")]
		public bool ReflectChildOrder
		{
			// Read by the add and move handlers: when true they rebuild the affected parent, or
			// the whole tree, from the model; when false they splice a single node in at the end
			// of its parent.
			get
			{
				return m_reflectChildOrder;
			}
			set
			{
				m_reflectChildOrder = value;
			}
		}

		/// <summary>
		/// Set while ranges of nodes are added so BeforeExpand does not move the selection for
		/// expansions caused by building the tree.
		/// </summary>
		private bool IsAddingNode
		{
			get
			{
				return m_boolIsAddingNode;
			}
			set
			{
				m_boolIsAddingNode = value;
			}
		}

		private bool IsInEnsureGetChildNodes
		{
			get
			{
				return m_boolIsInEnsureGetChildNodes;
			}
			set
			{
				m_boolIsInEnsureGetChildNodes = value;
			}
		}

		/// <summary>
		/// Set for the whole move handler, including the re-raised event, for the same BeforeExpand
		/// check.
		/// </summary>
		private bool IsMovingNode
		{
			get
			{
				return m_boolIsMovingNode;
			}
			set
			{
				m_boolIsMovingNode = value;
			}
		}

		private bool WasControlDrawn
		{
			get
			{
				return m_boolWasControlDrawn;
			}
		}

		#endregion // Public Properties

		#region Private methods
		/// <summary>
		/// Rebuilds one TreeNode from its model: existing children are dropped, then text, colour,
		/// images and check state are read from TreeModel. A node with children gets them built at
		/// once and is expanded when the model says it starts expanded; otherwise it gets a single
		/// placeholder child so the expand glyph shows. Initially expanded children recurse through
		/// GetNodes, so a deeply expanded model is built in one pass.
		/// </summary>
		private void InitializeTreeNode(TreeNode atreenode, ITreeNodeModel atreeNodeModel)
		{
			if( atreenode.Nodes.Count > 0 )
			{
				// Clearing suppresses AfterSelect handling while removing children can move the
				// selection.
				Clearing = true;
				atreenode.Nodes.Clear();
				Clearing = false;
			}

			atreenode.Tag = atreeNodeModel;
			atreenode.Text = TreeModel.GetLabel(atreeNodeModel);
			// The colour is only set when the node model itself also implements
			// ITreeEditorModelEx; otherwise a reused node keeps its current colour.
			if( atreeNodeModel is ITreeEditorModelEx )
			{
				atreenode.ForeColor = ( atreeNodeModel as ITreeEditorModelEx ).GetForeColor( atreeNodeModel );
			}

			atreenode.ImageIndex = TreeModel.GetIndexOfImage(atreeNodeModel);
			atreenode.SelectedImageIndex = TreeModel.GetIndexOfSelectedImage(atreeNodeModel);
			if( TreeModel.SupportsCheckBoxes )
			{
				atreenode.Checked = TreeModel.GetChecked( atreeNodeModel );
			}

			if( TreeModel.GetHasChildren(atreeNodeModel) )
			{
				if( TreeModel.GetInitiallyExpanded(atreeNodeModel) )
				{
					TreeNode[] childNodes = GetNodes(TreeModel.GetChildTreeNodeModels(atreeNodeModel));
					try
					{
						IsAddingNode = true;
						atreenode.Nodes.AddRange(childNodes);
					}
					finally
					{
						IsAddingNode = false;
					}
					atreenode.Expand();
				}
				else
				{
					// Placeholder with a null Tag; EnsureGetChildNodes recognises it by that null
					// Tag and swaps it for the real children.
					TreeNode dummy = new TreeNode();
					atreenode.Nodes.Add(dummy);
					atreenode.Collapse();
				}
			}
		}

		private TreeNode NewTreeNode(ITreeNodeModel atreeNodeModel)
		{
			TreeNode newTreeNode = new TreeNode();
			InitializeTreeNode(newTreeNode, atreeNodeModel);
			return newTreeNode;
		}

		/// <summary>
		/// Builds one fully initialized node per model, in the model's order; an empty array yields
		/// an empty array.
		/// </summary>
		private TreeNode[] GetNodes(ITreeNodeModel[] anodeModels)
		{
			TreeNode[] returnvalue = new TreeNode[anodeModels.Length];

			for (int index = 0; index < anodeModels.Length; index++)
			{
				returnvalue[index] = NewTreeNode(anodeModels[index]);
			}

			return returnvalue;
		}

		/// <summary>
		/// Discards the whole tree and rebuilds the root level, then selects the first root. When
		/// there are no roots and nothing is selected, the model's selection is cleared to match
		/// the empty tree. Any exception is traced and swallowed, and EndUpdate always runs so the
		/// tree repaints.
		/// </summary>
		private void UpdateTreeView()
		{
			try
			{
				TreeView.BeginUpdate();

				Clearing = true;
				TreeView.Nodes.Clear();
				Clearing = false;

				TreeNode[] nodes = GetNodes(TreeModel.GetRootTreeNodeModels());
				try
				{
					IsAddingNode = true;
					TreeView.Nodes.AddRange(nodes);
				}
				finally
				{
					IsAddingNode = false;
				}

				if( nodes.Length > 0 )
				{
					// Setting SelectedNode raises AfterSelect, which, unless the activation window
					// suppresses it, reports the first root to the model as its selection.
					TreeView.SelectedNode = nodes[0];
				}
				else if( TreeView.SelectedNode == null && TreeModel.SelectedNodeModel != null )
				{
					TreeModel.SelectedNodeModel = null;
				}

			}
			catch (Exception ex)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "UpdateTreeView", ex.ToString() );
				return;
			}
			finally
			{
				TreeView.EndUpdate();
			}
		}

		/// <summary>
		/// Walks a path of node models from a root downwards, matching each step with CompareTo
		/// against the Tag of the nodes at that level. Each intermediate match has its lazy
		/// children loaded first so the next level can be searched. Example: path [A, B] finds root
		/// A, loads A's children if A still holds its placeholder, then returns A's child that
		/// matches B. An empty path returns null.
		/// </summary>
		private TreeNode FindNode(ITreeNodeModel[] anodeModels)
		{
			TreeNodeCollection treenodecollection = TreeView.Nodes;

			if( anodeModels.Length == 0 ) return null;

			for( int index = 0; index < anodeModels.Length; index++ )
			{
				ITreeNodeModel target = anodeModels[index];

				foreach( TreeNode node in treenodecollection )
				{
					if( target.CompareTo(GetTreeNodeModel(node)) == 0 )
					{
						if( index == anodeModels.Length - 1 )
						{
							return node;
						}
						else
						{
							EnsureGetChildNodes(node);
							treenodecollection = node.Nodes;
						}
						break;
					}
					else if( node == treenodecollection[treenodecollection.Count - 1] )
					{
						return null;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Asks the model for the path from a root to this node model and searches along it.
		/// </summary>
		private TreeNode FindNode(ITreeNodeModel asearchNodeModel)
		{
			return FindNode(TreeModel.GetNodeModelPath(asearchNodeModel));
		}

		private ITreeNodeModel GetTreeNodeModel(TreeNode anode)
		{
			if( anode != null )
				return (ITreeNodeModel)anode.Tag;
			else
				return null;
		}

		/// <summary>
		/// Each raiser checks for subscribers and forwards the sender it was given, so events
		/// relayed from the model keep the model as sender.
		/// </summary>
		private void OnTreeNodeSelectionChanged(object sender, TreeNodeSelectionChangedEventArgs e)
		{
			if( TreeNodeSelectionChanged != null )
				TreeNodeSelectionChanged(sender, e);
		}
		
		/// <summary>
		/// Wraps the node model in event args; EditSelectedNode, the Properties menu item and
		/// double-click all reach here with the model as sender.
		/// </summary>
		private void OnTreeNodeSelectionEdited(object sender, ITreeNodeModel atreeNodeModel)
		{
			if( TreeNodeSelectionEdited != null )
				TreeNodeSelectionEdited(sender, new TreeNodeSelectionEditedEventArgs(atreeNodeModel));
		}
		
		private void OnTreeNodeAdded(object sender, TreeNodeAddedEventArgs e)
		{
			if( TreeNodeAdded != null )
				TreeNodeAdded(sender, e);
		}
		
		private void OnTreeNodeRemoved(object sender, TreeNodeRemovedEventArgs e)
		{
			if( TreeNodeRemoved != null )
				TreeNodeRemoved(sender, e);
		}
		
		private void OnTreeNodeMoved(object sender, TreeNodeMovedEventArgs e)
		{
			if( TreeNodeMoved != null )
				TreeNodeMoved(sender, e);
		}
		
		private void OnTreeNodeChanged(object sender, TreeNodeChangedEventArgs e)
		{
			if( TreeNodeChanged != null )
				TreeNodeChanged(sender, e);
		}

		private void OnTreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
		{
			if (TreeNodeMenuRequested != null)
				TreeNodeMenuRequested(aobject, e);
		}

		private void OnBeforeTreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
		{
			if( BeforeTreeNodeRemoved != null )
				BeforeTreeNodeRemoved(aobject, e);
		}

		private void OnDropElementStarted()
		{
			if (DropElementStarted != null)
				DropElementStarted(this, EventArgs.Empty);
		}

		private void OnDropElementFinished()
		{
			if (DropElementFinished != null)
				DropElementFinished(this, EventArgs.Empty);
		}

		/// <summary>
		/// Syncs the tree to a selection made in the model, where a null selection clears the
		/// tree's selection. SelectedNode is only assigned when it differs from the node found.
		/// </summary>
		private void HandleTreeNodeSelectionChanged(object sender, TreeNodeSelectionChangedEventArgs e)
		{
			TreeNode treenode = (e.Selection == null) ? null : FindNode(e.Selection);

			if( TreeView.SelectedNode != treenode )
			{
				TreeView.SelectedNode = treenode;
			}

			OnTreeNodeSelectionChanged(sender, e);
		}

		private void HandleBeforeTreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
		{
			OnBeforeTreeNodeRemoved(aobject, e);
		}

		/// <summary>
		/// In reflect mode the parent is rebuilt from the model so the new node lands in model
		/// order, or the whole tree is rebuilt when the parent lookup returns null; the new node is
		/// then found again and selected. Otherwise a fresh node is appended to the parent, or at
		/// root level when the parent lookup returns null. In both cases the selection is scrolled
		/// into view before the event is re-raised.
		/// </summary>
		private void HandleTreeNodeAdded(object sender, TreeNodeAddedEventArgs e)
		{
			TreeView.BeginUpdate();

			IsAddingNode = true;

			try
			{
				TreeNode parent = FindNode(e.ParentPath);

				if( ReflectChildOrder )
				{
					if( parent == null )
						UpdateTreeView();
					else
						InitializeTreeNode(parent, (ITreeNodeModel)parent.Tag);

					TreeView.SelectedNode = FindNode(e.NewNodeModel);
				}
				else
				{
					TreeNode newtreenode = NewTreeNode(e.NewNodeModel);
					if( parent == null )
						TreeView.Nodes.Add(newtreenode);
					else
						parent.Nodes.Add(newtreenode);

					TreeView.SelectedNode = newtreenode;
				}
			}
			finally
			{
				TreeView.EndUpdate();

				IsAddingNode = false;
			}

			if( TreeView.SelectedNode != null )
				TreeView.SelectedNode.EnsureVisible();

			OnTreeNodeAdded(sender, e);
		}

		/// <summary>
		/// Removing the TreeNode lets the tree pick a new selection, which is scrolled into view;
		/// the event is re-raised even when no node was found.
		/// </summary>
		private void HandleTreeNodeRemoved(object sender, TreeNodeRemovedEventArgs e)
		{
			TreeView.BeginUpdate();

			try
			{
				TreeNode removedtreenode = FindNode(e.NodePath);
				// FindNode returns null when the removed path is not present in the tree, and
				// there is then nothing to remove.
				if( removedtreenode != null )
					removedtreenode.Remove();
			}
			finally
			{
				TreeView.EndUpdate();
			}

			if( TreeView.SelectedNode != null )
				TreeView.SelectedNode.EnsureVisible();

			OnTreeNodeRemoved(sender, e);
		}

		/// <summary>
		/// Reflect mode rebuilds both parents, or the whole tree if either is not found, and
		/// reselects the moved node by lookup. Otherwise the old node is removed and a new one
		/// built from the model is appended under the new parent, so the moved node's expansion
		/// comes from the model rather than from the old node.
		/// </summary>
		private void HandleTreeNodeMoved(object sender, TreeNodeMovedEventArgs e)
		{
			IsMovingNode = true;
			try
			{
				TreeView.BeginUpdate();
				try
				{
					if( ReflectChildOrder )
					{

						TreeNode oldParent			= FindNode(e.OldParentPath);

						TreeNode newParent			= FindNode(e.NewParentPath);
								
						if(
							( oldParent == null ) ||
							( newParent == null )
							)
						{
							UpdateTreeView();
						}
						else
						{
							InitializeTreeNode(oldParent, (ITreeNodeModel)oldParent.Tag);
							InitializeTreeNode(newParent, (ITreeNodeModel)newParent.Tag);
						}

						TreeView.SelectedNode = FindNode(e.NodeModel);
					}
					else
					{
						TreeNode oldnode			= FindNode(e.OldPath);
						if( oldnode != null )
							oldnode.Remove();
						TreeNode newnode			= NewTreeNode(e.NodeModel);
						TreeNode parent				= FindNode(e.NewParentPath);

						if( parent == null )
							TreeView.Nodes.Add(newnode);
						else
							parent.Nodes.Add(newnode);

						TreeView.SelectedNode		= newnode;
					}
				}
				finally
				{
					TreeView.EndUpdate();
				}

				if( TreeView.SelectedNode != null )
					TreeView.SelectedNode.EnsureVisible();

				OnTreeNodeMoved(sender, e);
			}
			finally
			{
				IsMovingNode = false;
			}
		}

		/// <summary>
		/// A Reset re-reads a node and its subtree from the model, or rebuilds the whole tree for
		/// an empty path or a path that finds no node. Other change types patch single attributes
		/// in place; All covers label, colour, check state and images but not expansion, which only
		/// ExpandedChanged applies.
		/// </summary>
		private void HandleTreeNodeChanged(object sender, TreeNodeChangedEventArgs e)
		{
			if( e.TreeNodeChangedType == TreeNodeChangedType.Reset )
			{
				if( e.NodePath.Length == 0 )
				{
					UpdateTreeView();
				}
				else
				{
					TreeNode treenode	= FindNode(e.NodePath);
					if( treenode == null )
					{
						UpdateTreeView();
					}
					else
					{
						try
						{
							TreeView.BeginUpdate();
							InitializeTreeNode(treenode, (ITreeNodeModel)treenode.Tag);
						}
						catch( Exception ex )
						{
							TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "HandleTreeNodeChanged", ex.ToString() );
						}
						finally
						{
							TreeView.EndUpdate();
						}
					}
				}
			}
			else
			{
				TreeNode treenode			= FindNode(e.NodePath);
				ITreeNodeModel treenodemodel= GetTreeNodeModel(treenode);
                if (e.TreeNodeChangedType == TreeNodeChangedType.LabelChanged ||
                    e.TreeNodeChangedType == TreeNodeChangedType.All)
				{
                    if ( treenodemodel is ITreeEditorModelEx )
                    {
                        treenode.ForeColor = (treenodemodel as ITreeEditorModelEx).GetForeColor(treenodemodel);
                    }
					treenode.Text			= TreeModel.GetLabel(treenodemodel);
				}
				if( e.TreeNodeChangedType == TreeNodeChangedType.CheckChanged
                    || e.TreeNodeChangedType == TreeNodeChangedType.All)
				{
					treenode.Checked		= TreeModel.GetChecked(treenodemodel);
				}
				if( e.TreeNodeChangedType == TreeNodeChangedType.ImageChanged ||
                    e.TreeNodeChangedType == TreeNodeChangedType.All)
				{
					treenode.ImageIndex			= TreeModel.GetIndexOfImage(treenodemodel);
					treenode.SelectedImageIndex	= TreeModel.GetIndexOfSelectedImage(treenodemodel);
				}
				// Re-applies the model's initial-expanded state; expanding a node that holds a
				// placeholder passes through BeforeExpand, which loads its children.
				if( e.TreeNodeChangedType == TreeNodeChangedType.ExpandedChanged )
				{
					if( TreeModel.GetInitiallyExpanded(treenodemodel) )
						treenode.Expand();
					else
						treenode.Collapse();
				}

			}
			OnTreeNodeChanged(sender, e);
		}

		/// <summary>
		/// The tree is hidden while every node expands, and each expansion passes through
		/// BeforeExpand, which loads placeholder children and may move the selection. The selection
		/// before and after is therefore compared and reported. Visibility, EndUpdate and the
		/// cursor are restored in finally even if expansion throws.
		/// </summary>
		public void ExpandAll()
		{
			TreeNode previouslySelectedNode = null;

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				previouslySelectedNode = TreeView.SelectedNode;
				TreeView.Visible = false;

				TreeView.BeginUpdate();
				TreeView.ExpandAll();
			}
			finally
			{
				TreeView.EndUpdate();
				TreeView.Visible = true;

				HandleTreeNodeChangeAfterExpandCollapse(previouslySelectedNode);

				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Collapsing an ancestor of the selected node can move the selection, so the selection
		/// before and after is compared and reported as in ExpandAll.
		/// </summary>
		public void CollapseAll()
		{
			TreeNode previouslySelectedNode = null;

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				previouslySelectedNode = TreeView.SelectedNode;

				TreeView.BeginUpdate();
				TreeView.CollapseAll();
			}
			finally
			{
				TreeView.EndUpdate();

				HandleTreeNodeChangeAfterExpandCollapse(previouslySelectedNode);

				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Checks the model's AllowRemove, then the ConfirmDeleteRequested subscribers, then
		/// removes through the model. This method does not remove the TreeNode; that happens in
		/// HandleTreeNodeRemoved when the model reports the removal. If no node is selected
		/// afterwards, the model's selection is cleared.
		/// </summary>
		public void DeleteSelectedNode()
		{
			if( TreeView.SelectedNode == null )
				return;

			ITreeNodeModel removenodemodel = GetTreeNodeModel(TreeView.SelectedNode);
			if( TreeModel.AllowRemove( removenodemodel ) )
			{
				try
				{
					if ( !OnConfirmDeleteRequested() )
						return;

					Cursor.Current = Cursors.WaitCursor;
					TreeModel.RemoveElement(removenodemodel);
					if( TreeView.SelectedNode == null )
					{
						TreeModel.SelectedNodeModel = null;
					}
					
					// Instead of reselecting the element, keeping the focus on the tree
					// maintains a more well behaved selection.
					if( !TreeView.Focused )
						TreeView.Focus();
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// Raises TreeNodeSelectionEdited for the selected node, or null if none, without the
		/// AllowEdit check that double-click makes.
		/// </summary>
		public void EditSelectedNode()
		{
			HandleClickEdit(null, null);
		}
		#endregion

		#region Menu and Input Handlers

		/// <summary>
		/// The menu item carries its ICommandItem, and what happens next is up to that command.
		/// </summary>
		private void HandleClickMenuItem(object sender, System.EventArgs e)
		{
			CommandMenuItem menuitem = (CommandMenuItem)sender;
			menuitem.CommandItem.Execute();
		}

		/// <summary>
		/// The selection is captured first because a command that makes the model add a node ends
		/// in HandleTreeNodeAdded, which selects the new node.
		/// </summary>
		private void HandleClickAddMenuItem(object sender, System.EventArgs e)
		{
			TreeNode priortreenode = TreeView.SelectedNode;

			HandleClickMenuItem(sender, e);

			// If the command changed the selection, the newly selected element is put into label editing.
			if( ( priortreenode != TreeView.SelectedNode ) &&
				( TreeView.SelectedNode != null ) &&
				EditAfterAdd )
			{
				TreeView.SelectedNode.BeginEdit();
			}
		}

		private void HandleClickDelete(object sender, System.EventArgs e)
		{
			DeleteSelectedNode();
		}

		private void HandleClickEdit(object sender, System.EventArgs e)
		{
			OnTreeNodeSelectionEdited(TreeModel, GetTreeNodeModel(TreeView.SelectedNode));
		}

		/// <summary>
		/// Right-click has already selected the node under the pointer, so this edits that node.
		/// </summary>
		private void HandleClickRename(object sender, System.EventArgs e)
		{
			TreeView.SelectedNode.BeginEdit();
		}

		/// <summary>
		/// Raises TreeNodeSelectionChanged with the new selection first and the previous one second
		/// when they differ after an expand or collapse. Example: A selected before and nothing
		/// after gives (null, A); A before and after, compared by Identifier, gives no event.
		/// </summary>
		private void HandleTreeNodeChangeAfterExpandCollapse(TreeNode previouslySelectedNode)
		{
			if( previouslySelectedNode == null )
			{
				if( TreeView.SelectedNode == null )
					return;

				OnTreeNodeSelectionChanged(
					this,
					new TreeNodeSelectionChangedEventArgs(
						(ITreeNodeModel)TreeView.SelectedNode.Tag,
						null));
			}
			else
			{
				if( TreeView.SelectedNode == null )
				{
					OnTreeNodeSelectionChanged(
						this,
						new TreeNodeSelectionChangedEventArgs(
							null,
							(ITreeNodeModel)previouslySelectedNode.Tag));

					return;
				}

				if( ( (ITreeNodeModel)TreeView.SelectedNode.Tag ).Identifier.Equals(
					( (ITreeNodeModel)previouslySelectedNode.Tag ).Identifier ) )
				{
					return;
				}

				OnTreeNodeSelectionChanged(
					this,
					new TreeNodeSelectionChangedEventArgs(
						(ITreeNodeModel)TreeView.SelectedNode.Tag,
						(ITreeNodeModel)previouslySelectedNode.Tag));
			}
		}

		/// <summary>
		/// Builds the add entries of the context menu. A plain command becomes one item, and a
		/// composite becomes a submenu of its children. A composite child becomes a nested submenu
		/// whose own children are all added as clickable items, so the menu goes at most two
		/// submenu levels deep. Only leaf items get HandleClickAddMenuItem; submenu headers have no
		/// handler.
		/// </summary>
		private void AppendMenuItemForAdd(ICommandItem acommandItem, System.Windows.Forms.ContextMenu acontextmenu)
		{
			if( acommandItem is ICompositeCommandItem )
			{
				ICompositeCommandItem compositecommanditem	= (ICompositeCommandItem)acommandItem;
				CommandMenuItem[] commandmenuitems			= new CommandMenuItem[compositecommanditem.CommandItems.Count];
				for( int index = 0; index < compositecommanditem.CommandItems.Count; index++ )
				{
					ICommandItem mightbecommanditem = compositecommanditem.CommandItems[index];

					if( mightbecommanditem is ICompositeCommandItem )
					{
						commandmenuitems[index] = new CommandMenuItem( mightbecommanditem.Label );

						ICompositeCommandItem icompositecommanditem
							= (ICompositeCommandItem)mightbecommanditem;

						for( int index2 = 0; index2 < icompositecommanditem.CommandItems.Count; index2++ )
						{
							ICommandItem anothercommanditem = icompositecommanditem.CommandItems[index2];
							CommandMenuItem innercommandmenuitem
								= new CommandMenuItem( anothercommanditem.Label
									, new System.EventHandler(HandleClickAddMenuItem));
							innercommandmenuitem.CommandItem = anothercommanditem;
							commandmenuitems[index].MenuItems.Add( innercommandmenuitem );
						}
					}
					else
					{
						commandmenuitems[index] = new CommandMenuItem(mightbecommanditem.Label, new System.EventHandler(HandleClickAddMenuItem));
						commandmenuitems[index].CommandItem = mightbecommanditem;
					}
				}

				acontextmenu.MenuItems.Add(acommandItem.Label, commandmenuitems);
			}
			else
			{
				CommandMenuItem newmenuitem = new CommandMenuItem(acommandItem.Label, new System.EventHandler(HandleClickAddMenuItem));
				newmenuitem.CommandItem		= acommandItem;
				acontextmenu.MenuItems.Add(newmenuitem);
			}

		}

		/// <summary>
		/// Right-click selects the node under the pointer before building the menu, because the
		/// menu handlers act on SelectedNode. Clicking empty space removes the menu. Entries appear
		/// only as the model allows them, and Properties is set off by a separator when other
		/// entries come before it.
		/// </summary>
		private void m_treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			MouseButtons mousebuttons = e.Button;

			if( mousebuttons == MouseButtons.Right )
			{
				TreeNode atreenode = TreeView.GetNodeAt(e.X, e.Y);
				ITreeNodeModel atreenodemodel = GetTreeNodeModel(atreenode);

				if( atreenode == null )
				{
					TreeView.ContextMenu = null;
					return;
				}

				TreeView.SelectedNode = atreenode;

				ContextMenu contextmenu = new ContextMenu();

				if( TreeModel.AllowNew( atreenodemodel ) )
					AppendMenuItemForAdd(TreeModel.CommandItemForAdd(GetTreeNodeModel(atreenode)), contextmenu);

				if( TreeModel.AllowRemove( atreenodemodel ) )
					contextmenu.MenuItems.Add(TextManager.Current["TreeViewDelete"],	new System.EventHandler(HandleClickDelete));

				if( TreeModel.AllowLabelEdit( atreenodemodel ) )
					contextmenu.MenuItems.Add(TextManager.Current["TreeViewRename"],	new System.EventHandler(HandleClickRename));

				if( TreeModel.AllowEdit( atreenodemodel ) )
				{
					if( contextmenu.MenuItems.Count > 0 )
					{
						contextmenu.MenuItems.Add("-");
					}
					contextmenu.MenuItems.Add(TextManager.Current["TreeViewProperties"],new System.EventHandler(HandleClickEdit));
				}

				TreeNodeMenuEventArgs treenodemenueventargs = new TreeNodeMenuEventArgs(contextmenu, atreenodemodel);
				OnTreeNodeMenuRequested(this, treenodemenueventargs);

				TreeView.ContextMenu = treenodemenueventargs.ContextMenu;
			}			
		}

		/// <summary>
		/// Cancels the edit when the model refuses label editing for the selected node.
		/// </summary>
		private void m_treeView_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if( !TreeModel.AllowLabelEdit(GetTreeNodeModel(TreeView.SelectedNode)) )
			{
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// A null Label means the edit ended without new text; that case, and a SetLabel that
		/// returns false, cancel the edit so the node keeps its previous text.
		/// </summary>
		private void m_treeView_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if( e.Label == null || !TreeModel.SetLabel(GetTreeNodeModel(e.Node), e.Label) )
			{
				e.CancelEdit = true;
			}
		}

		/// <summary>
		/// F2 starts editing on key release; the model can still refuse it in BeforeLabelEdit.
		/// </summary>
		private void m_treeView_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F2 && TreeView.SelectedNode != null)
			{
				TreeView.SelectedNode.BeginEdit();
			}
		}

		private void m_treeView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Delete)
				DeleteSelectedNode();
		}
		
		/// <summary>
		/// Returns true to go ahead: always when there are no subscribers, otherwise only if no
		/// subscriber set Cancel.
		/// </summary>
		private bool OnConfirmDeleteRequested()
		{
			if ( ConfirmDeleteRequested != null )
			{
				CancelEventArgs e = new CancelEventArgs();
				ConfirmDeleteRequested( this, e );
				
				return !e.Cancel;
			}

			return true;
		}

		#endregion

		#region Drag and Drop Handlers
		/// <summary>
		/// Drags start only when the model supports drag-and-drop. The drag data is the TreeNode
		/// itself, which DragOver and DragDrop read back under its type name.
		/// </summary>
		private void m_treeView_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			if( TreeModel.SupportsDragDrop )
			{
				// This is necessary because the default behavior for the right button is to send multiple
				// click/item-drag events for the single right-button-down event.
				TreeView.SelectedNode = (TreeNode)e.Item;
				DoDragDrop(e.Item, CustomDrageEffects);
			}
		}

		/// <summary>
		/// Finds the node under the drop point, checks it with ShouldAllowDrop, and passes the
		/// source and target models to the model's DropElement between the start and finish events.
		/// The tree itself is not changed here; it follows the model's events.
		/// </summary>
		private void m_treeView_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "m_treeView_DragDrop" );

			m_dragOverNode = null;

			// if has necessary data type
			// unload data, check validity of drop
			// if valid, drop; else none
			TreeView atreeview = (TreeView)sender;
			if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
			{
				Point pt = atreeview.PointToClient(new Point(e.X, e.Y));
				TreeNode targetnode = atreeview.GetNodeAt(pt);
				TreeNode sourcenode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");

				if( !ShouldAllowDrop(sourcenode, targetnode) ) return;

				OnDropElementStarted();
				TreeModel.DropElement(
					GetTreeNodeModel( sourcenode ),
					GetTreeNodeModel( targetnode ) );
				OnDropElementFinished();
			}
		}

		/// <summary>
		/// Chooses the target node and the effect while dragging. When the pointer is in the top
		/// half of the first row, the previous visible node becomes the target and is scrolled into
		/// view, which scrolls the tree up. Example: ItemHeight 16 and pointer Y 5 gives 5 &lt; 8,
		/// so the node above the top row becomes the target. Hovering on one collapsed node for
		/// more than 1000 ms expands it.
		/// </summary>
		private void m_treeView_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			Point pt = TreeView.PointToClient(new Point(e.X, e.Y));
			TreeNode targetnode = TreeView.GetNodeAt(pt);

			if( targetnode == null )
			{
				e.Effect = DragDropEffects.None;
				return;
			}

			if( pt.Y < TreeView.ItemHeight / 2 )
			{
				TreeNode parent = targetnode.PrevVisibleNode;
				if( parent != null )
					targetnode = parent;
			}

			if( m_dragOverNode != targetnode )
			{
				m_dragOverNode = targetnode;
				m_dragOverTimeStamp = DateTime.Now;
			}
			else
			{
				TimeSpan timeSpan = DateTime.Now - m_dragOverTimeStamp;
				if( !m_dragOverNode.IsExpanded && ( timeSpan.TotalMilliseconds > 1000 ) )
				{
					m_dragOverNode.Expand();
				}
			}

			targetnode.EnsureVisible();

			TreeNode node = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
			if( node != null && ShouldAllowDrop(node, targetnode) )
			{
				e.Effect = e.AllowedEffect;
				return;
			}

			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Clears hover tracking and starts with the configured effects; DragOver then narrows them
		/// for each position.
		/// </summary>
		private void m_treeView_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "m_treeView_DragEnter" );

			m_dragOverNode = null;
			e.Effect = CustomDrageEffects;
		}

		private void m_treeView_DragLeave(object sender, EventArgs e)
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "m_treeView_DragLeave" );
			m_dragOverNode = null;
		}

		/// <summary>
		/// Rejects a drop onto the source's own parent, and onto the source or anything beneath it,
		/// by walking from the target up to the root. Example: source A and target C at A/B/C give
		/// ancestors C, B, A, and A equals the source, so the drop is refused. A null target is
		/// refused for a root source and otherwise left to the model's AllowDrop, which decides all
		/// remaining cases.
		/// </summary>
		private bool ShouldAllowDrop(TreeNode asourcenode, TreeNode atargetnode)
		{
			if( asourcenode.Parent == atargetnode )
				return false;

			TreeNode ancestor = atargetnode;

			while (ancestor != null)
			{
				if (asourcenode.Equals(ancestor))
					return false;

				// Special case to prevent a Collector Graph Node from being deep-copied.
				if( ( asourcenode.Tag is GraphTreeNodeModelBase )
					&& ( ancestor.Tag is GraphTreeNodeModelBase )
					&& ancestor.Tag is GraphTreeNodeModel )
				{
					return false;
				}

				ancestor = ancestor.Parent;
			}

			return TreeModel.AllowDrop(
				GetTreeNodeModel(asourcenode),
				GetTreeNodeModel(atargetnode));
		}
		#endregion

		/// <summary>
		/// Double-click opens the editor only if the model allows editing the selected node.
		/// </summary>
		private void m_treeView_DoubleClick(object sender, System.EventArgs e)
		{
			if (TreeView.SelectedNode == null) return;

			if (TreeModel.AllowEdit(GetTreeNodeModel(TreeView.SelectedNode)))
			{
				OnTreeNodeSelectionEdited(TreeModel, GetTreeNodeModel(TreeView.SelectedNode));
			}
		}

		/// <summary>
		/// Pushes the tree's selection to the model, or null when nothing is selected.
		/// </summary>
		protected void UpdateSelectedNodeModel()
		{
			TreeModel.SelectedNodeModel = GetTreeNodeModel(TreeView.SelectedNode);
		}

		#region Events
		/// <summary>
		/// Marks a click that lands while the tree is not focused as an activation and records its
		/// time; AfterSelect and Enter read this flag.
		/// </summary>
		protected virtual void m_treeView_Click(object sender, System.EventArgs e)
		{
			m_justActivated		 = !TreeView.Focused;
			if( m_justActivated )
			{
				m_activatedTimeStamp = DateTime.Now;
			}
		}

		/// <summary>
		/// Does nothing while Clearing is set. Otherwise the selection goes to the model unless a
		/// click activated the tree less than 100 ms ago. Example: activation at t and AfterSelect
		/// at t+40 ms is ignored, while at t+150 ms it is passed on; Enter, which reads the same
		/// flag, can report the ignored one.
		/// </summary>
		protected virtual void m_treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if( !Clearing )
			{
				if( TreeModel.Label != null )
				{
					TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "m_treeView_AfterSelect", TreeModel.Label.ToString(System.Globalization.CultureInfo.InvariantCulture) );
				}
				else
				{
					TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "m_treeView_AfterSelect", TreeModel.ToString() );
				}

				if( !m_justActivated ||
					DateTime.Now.Subtract(m_activatedTimeStamp).TotalMilliseconds > 100 )
				{
					UpdateSelectedNodeModel();
				}
			}
		}

		/// <summary>
		/// Reports the selection once after an activating click, then clears the flag so later
		/// selections take the normal path in AfterSelect.
		/// </summary>
		private void m_treeView_Enter(object sender, System.EventArgs e)
		{
			if( m_justActivated )
			{
				UpdateSelectedNodeModel();
			}

			m_justActivated = false;
		}


		/// <summary>
		/// Check box changes, like the expand and collapse handlers below, are written back to the
		/// model for the node concerned.
		/// </summary>
		private void m_treeView_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeModel.SetChecked(GetTreeNodeModel(e.Node), e.Node.Checked);
		}

		private void m_treeView_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeModel.SetExpanded(GetTreeNodeModel(e.Node), e.Node.IsExpanded);
		}

		/// <summary>
		/// Replaces a placeholder child, recognised as a first child with a null Tag, with the real
		/// children from the model; nodes already loaded and nodes without children are left alone.
		/// The new children are built before the placeholder is cleared.
		/// </summary>
		private void EnsureGetChildNodes(TreeNode anode)
		{
			if (IsInEnsureGetChildNodes)
			{
				return;
			}
			IsInEnsureGetChildNodes = true;
			try
			{
				if (anode != null && anode.Nodes != null && anode.Nodes.Count > 0 && anode.Nodes[0].Tag == null)
				{
					//anode was previously collapsed 							
					TreeNode[] childNodes = GetNodes(TreeModel.GetChildTreeNodeModels(GetTreeNodeModel(anode)));
					anode.Nodes.Clear();
					try
					{
						IsAddingNode = true;
						anode.Nodes.AddRange(childNodes);
					}
					finally
					{
						IsAddingNode = false;
					}
				}
			}
			finally
			{
				IsInEnsureGetChildNodes = false;
			}
		}

		/// <summary>
		/// Every expansion, by the user or by code, loads placeholder children here under a wait
		/// cursor.
		/// </summary>
		private void m_treeView_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;

			// This is a hack to have the selection show up first at the time that the 
			// first node is expanded.
			if(
				WasControlDrawn &&
				!IsAddingNode &&
				!IsMovingNode &&
				( TreeView.SelectedNode != null ) &&
				( TreeView.SelectedNode != e.Node ) )
			{
				TreeView.SelectedNode = e.Node;
			}

			EnsureGetChildNodes(e.Node);
			Cursor.Current = Cursors.Default;
		}

		private void m_treeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeModel.SetExpanded(GetTreeNodeModel(e.Node), e.Node.IsExpanded);
		}

		private void m_treeView_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			TraceLibrary.WriteLine( HmTraceLevel.Debug, this, "m_treeView_GiveFeedback" );
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Sets the one-way flag the first time the tree becomes visible; nothing resets it.
		/// </summary>
		private void m_treeView_VisibleChanged(object sender, EventArgs e)
		{
			if( !m_boolWasControlDrawn && m_treeView.Visible )
			{
				m_boolWasControlDrawn = true;
			}
		}
		#endregion
		#region Miscellaneous private members

		/// <summary>
		/// Collapses every expanded sibling before and after the node, leaving the node itself as
		/// it is.
		/// </summary>
		private void CollapseSiblings(TreeNode anode)
		{
			//collapse the previous siblings
			for (TreeNode aSibling = anode.PrevNode; aSibling != null; aSibling = aSibling.PrevNode)
			{
				if (aSibling.IsExpanded)
					aSibling.Collapse();
			}

			//collapse the next siblings
			for (TreeNode aSibling = anode.NextNode; aSibling != null; aSibling = aSibling.NextNode)
			{
				if (aSibling.IsExpanded)
					aSibling.Collapse();
			}
		}

		/// <summary>
		/// Derived classes can read this, for example in an overridden m_treeView_AfterSelect, to
		/// skip selections caused by clearing nodes.
		/// </summary>
		protected bool Clearing
		{
			get
			{
				return clearing;
			}
			set
			{
				clearing = value;
			}
		}

		private bool EventsRegistered
		{
			get
			{
				return eventsregistered;
			}
			set
			{
				eventsregistered = value;
			}
		}
		#endregion
	}
}
