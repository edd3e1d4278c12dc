/*
 * Shows graphs and graph folders in a dockable tree panel, with a toolbar and a context menu to
 * create, open, rename, delete, sort and select graphs in the drawing. Most graph work is left to
 * the host. User actions are raised as this control's events: SelectionEdited, NewGraphRequested
 * and AddToGraphRequested. Folder creation, expand, collapse and sort go straight to the
 * GraphListViewUserControlModel. The tree is bound to that model's GraphTreeEditorModel in
 * InitializeBindings, and the code that casts TreeModel to GraphTreeEditorModel depends on that
 * binding. Open graph forms are tracked in m_openedGraphForms from RegisterGraphForm until the
 * form closes, and edits made here mark the current project dirty.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Adapting;

using Syrofen.Support.Support;

using DomainLibraryObjects = Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public class GraphListViewUserControl : SyrofenDockingUserControl
    {
        #region Event definitions
        /// <summary>
        /// Raised to open or edit a graph. Double-click, the Open button and the View menu item
        /// pass the graph's position in the GraphElementManager; a tree selection edit passes an
        /// element ID.
        /// </summary>
        public event SelectionEditedEventHandler SelectionEdited;
        /// <summary>
        /// Raised when a new graph of a given chart type is wanted. A handler that sets Cancel
        /// makes OnNewGraphRequested delete the tree's selected node.
        /// </summary>
        public event GraphRequestedEventHandler NewGraphRequested;
        public event ItemsChangedEventHandler DeleteGraphRequested;
        /// <summary>
        /// Raised with the chosen graph's GraphElement from the Add To toolbar button or the
        /// matching context-menu item.
        /// </summary>
        public event GraphRequestedEventHandler AddToGraphRequested;
        #endregion

        private ContextMenu contextMenuNew;
        private MenuItem menuItemNewLineSeries;
        private MenuItem menuItemNewBarChart;
        private MenuItem menuItemNewScatterPlot;
        private ToolStripEx toolStripGraphs;
        private ToolStripSplitButton toolStripSplitButtonNew;
        private ToolStripButton toolStripButtonDelete;
        private ToolStripButton toolStripButtonRename;
        private ToolStripButton toolStripButtonOpen;
        private ToolStripButton toolStripButtonAddTo;
        private ToolStripButton toolStripButtonHelp;
        private ToolStripMenuItem lineToolStripMenuItem;
        private ToolStripMenuItem barToolStripMenuItem;
        private ToolStripMenuItem scatterToolStripMenuItem;
        private ToolStripButton toolStripButtonSelectInDrawing;
        private ToolStripSeparator toolStripSeparator1;
        private TreeViewControlEx treeViewControlEx;
        private ToolStripMenuItem newFolderToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton toolStripButtonExpandAll;
        private ToolStripButton toolStripButtonCollapseAll;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton toolStripButtonSort;
        private ToolStripSeparator toolStripSeparator2;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Stores a key (form) and value (GraphElement) pair that
        /// represents a graph that is currently open for editing.
        /// </summary>
        IDictionary m_openedGraphForms = new Hashtable();

        #region Constructors
        public GraphListViewUserControl()
		{
			InitializeComponent();
			// The toolbar and tree start disabled. InitializeVisually later enables them only if a
			// project is open.
			RefreshControls(false);
        }
        #endregion

        #region Properties
        public GraphListViewUserControlModel GraphListViewUserControlModel
        {
            // Yields null when the user control model is of another type. The members below
            // dereference it directly, so they assume it is a GraphListViewUserControlModel.
            get { return this.UserControlModel as GraphListViewUserControlModel; }
        }
        #endregion

        #region Event handlers
        protected void OnSelectionEdited(object aobject, SelectionEditedEventArgs e)
        {
            if (SelectionEdited != null)
            {
                // The wait cursor covers only the handler calls and is reset afterwards. With no
                // subscribers, nothing happens and the cursor is left alone.
                Cursor.Current = Cursors.WaitCursor;
                SelectionEdited(aobject, e);
                Cursor.Current = Cursors.Default;
            }
        }

        protected void OnNewGraphRequested(object aobject, GraphRequestedEventArgs e)
        {
            if (NewGraphRequested != null)
            {
                NewGraphRequested(aobject, e);

                // Restore the treenodemodel
                if (e.Cancel)
                {
                    // The confirmation handler is attached once more for just this delete. It is
                    // detached in finally even if the delete throws, which leaves the subscription
                    // made in InitializeComponent in place.
                    this.treeViewControlEx.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControlEx_ConfirmDeleteRequested);
                    try
                    {
                        this.treeViewControlEx.DeleteSelectedNode();
                    }
                    finally
                    {
                        this.treeViewControlEx.ConfirmDeleteRequested -= new System.ComponentModel.CancelEventHandler(this.treeViewControlEx_ConfirmDeleteRequested);
                    }
                            
                }
            }
        }

        private void treeViewControlEx_ConfirmDeleteRequested(object sender, CancelEventArgs e)
        {
            // Cancel takes the result of the tree's stored-confirmation prompt, so a true result
            // stops the node deletion.
            e.Cancel = treeViewControlEx.StandardStoredConfirmationDeletePromptHandler();                    
        }

        protected void OnAddToGraphRequested(object aobject, GraphRequestedEventArgs e)
        {
            if (AddToGraphRequested != null)
            {
                AddToGraphRequested(aobject, e);
            }
        }

        protected void OnDeleteGraphRequested(object aobject, ItemsChangedEventArgs e)
        {
            if (DeleteGraphRequested != null)
            {
                DeleteGraphRequested(aobject, e);
            }
        }
        #endregion

        #region Public Methods
        public void RegisterGraphForm(Form form, GraphElement element)
        {
            // Registering the same form again replaces its element but attaches a second Closed
            // handler. The second form_Closed call then finds no entry and does nothing.
            m_openedGraphForms[form] = element;
            form.Closed += new EventHandler(form_Closed);
        }

        public int AddGraph()
        {
            // Requires a selected node, because its Type is read without a null check.
            GraphTreeNodeModelBase selectedNodeModel = (GraphTreeNodeModelBase)this.treeViewControlEx.TreeModel.SelectedNodeModel;
            int identifier;
            // When a graph is selected, its parent is used as the target, so a graph node is never
            // passed as the parent. For example, selecting a graph inside folder F adds the new
            // graph to F.
            if (selectedNodeModel.Type == (int)GraphTreeNodeType.Graph)
            {
                identifier = this.GraphListViewUserControlModel.GraphTreeEditorModel.AddGraph(selectedNodeModel.Parent, 
                    (int)GraphTreeNodeType.Graph);
            }
            else
            {
                identifier = this.GraphListViewUserControlModel.GraphTreeEditorModel.AddGraph(selectedNodeModel, 
                    (int)GraphTreeNodeType.Graph);
            }    
        
            return identifier;
        }

        /// <summary>
        /// Use this method when the targeted folder for a graph is the current selected folder.
        /// </summary>
        public int AddGraph(GraphElement element)
        {
            return AddGraph(element, false);
        }

        /// <summary>
        /// Use this method when the targeted folder for a graph is the root level
        /// </summary>
        public int AddGraph(GraphElement element, bool isRoot)
        {
            // The project is marked dirty before the add, so the flag is set even if the add
            // fails.
            MakeDirty();
            GraphTreeNodeModelBase selectedNodeModel = null;
            if (!isRoot)
                selectedNodeModel = (GraphTreeNodeModelBase)this.treeViewControlEx.TreeModel.SelectedNodeModel;
            // When isRoot is set or nothing is selected, the first root node model becomes the
            // target. This assumes the tree has at least one root.
            if (selectedNodeModel == null)
                selectedNodeModel = (GraphTreeNodeModelBase)this.treeViewControlEx.TreeModel.GetRootTreeNodeModels()[0];

            // A selected graph redirects the add to its parent folder, matching the parameterless
            // AddGraph.
            if (selectedNodeModel.Type == (int)GraphTreeNodeType.Graph)
                return this.GraphListViewUserControlModel.GraphTreeEditorModel.AddGraph(element, selectedNodeModel.Parent);
            else
                return this.GraphListViewUserControlModel.GraphTreeEditorModel.AddGraph(element, selectedNodeModel);
        }

        public int AddGraph(GraphElement element, GraphTreeNodeModelBase parent)
        {
            // Unlike the other overloads, this one does not mark the project dirty. It uses parent
            // as given, even if parent is a graph node; only null falls back to the first root.
            GraphTreeNodeModelBase selectedNodeModel = parent;
            if (selectedNodeModel == null)
                selectedNodeModel = (GraphTreeNodeModelBase)this.treeViewControlEx.TreeModel.GetRootTreeNodeModels()[0];
            return this.GraphListViewUserControlModel.GraphTreeEditorModel.AddGraph(element, selectedNodeModel);
        }

        public void RemoveGraph(int index)
        {
            // The removal goes through the list-view editor model, not the tree model used by
            // AddGraph. The single index is wrapped in an ArrayList because RemoveIndices is given
            // a list.
            MakeDirty();
            this.GraphListViewUserControlModel.GraphListViewEditorModel.RemoveIndices(new ArrayList(new int[1]{index}));
        }
  
        public void DoLazyInitialization()
        {
            // Tree content is built only when the host calls this, not in the constructor or the
            // initialization hooks shown here.
            treeViewControlEx.InitializeTree();
        }

        public Form GetForm(GraphElement element)
        {
            // Scans the open forms linearly and compares elements by reference. If one element is
            // registered with several forms, whichever the Hashtable yields first is returned;
            // null means no open form.
            IDictionaryEnumerator e = m_openedGraphForms.GetEnumerator();
            while (e.MoveNext())
            {
                if (e.Value == element)
                {
                    return e.Key as Form;
                }
            }

            return null;
        }
        #endregion

         #region Protected & Private Methods

        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
            // Button states are recomputed after the base load, so they follow the selection of
            // the newly loaded model.
            RefreshToolbarButtonStates();
        }

        /// <summary>
		/// Provides a hook to initialize the databinding of the control.
		/// </summary>
		protected override void InitializeBindings()
		{
            //Set TooltipText and Helpprovider - set these first!
            this.InitializeHelpEx(this, "35081");

            // InitializeEvents, DisposeEvents and the handlers that cast TreeModel to
            // GraphTreeEditorModel all rely on this assignment.
            this.treeViewControlEx.TreeModel = this.GraphListViewUserControlModel.GraphTreeEditorModel;

			base.InitializeBindings ();
		}
        
        /// <summary>
        /// Provides a hook to initialize the visual elements of the control.
        /// </summary>
        protected override void InitializeVisually()
        {
            // InitializeComponent does not create the container, so it is created here. The
            // toolbar image list is owned by it and is disposed with components in Dispose.
            if (components == null)
                components = new System.ComponentModel.Container();
            
            System.Windows.Forms.ImageList toolbarImageList = new System.Windows.Forms.ImageList(components);
            this.toolStripGraphs.ImageList = toolbarImageList;
            toolbarImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
            // Each ImageIndex is taken right after its image is added, so Count - 1 is that
            // image's index. The first add gives 1 - 1 = 0 for New, and the second gives 2 - 1 = 1
            // for Delete.
            this.toolStripSplitButtonNew.ImageIndex = toolbarImageList.Images.Count - 1;
            toolbarImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
            this.toolStripButtonDelete.ImageIndex = toolbarImageList.Images.Count - 1;
            toolbarImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rename"]);
            this.toolStripButtonRename.ImageIndex = toolbarImageList.Images.Count - 1;
            toolbarImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["graph"]);
            this.toolStripButtonOpen.ImageIndex = toolbarImageList.Images.Count - 1;
            toolbarImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);
            this.toolStripButtonHelp.ImageIndex = toolbarImageList.Images.Count - 1;
            toolbarImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["selectindrawing"]);
            this.toolStripButtonSelectInDrawing.ImageIndex = toolbarImageList.Images.Count - 1;
            toolbarImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["selectionadd"]);
            this.toolStripButtonAddTo.ImageIndex = toolbarImageList.Images.Count - 1;
            toolbarImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["expandall"]);
            this.toolStripButtonExpandAll.ImageIndex = toolbarImageList.Images.Count - 1;
            toolbarImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["collapseall"]);
            this.toolStripButtonCollapseAll.ImageIndex = toolbarImageList.Images.Count - 1;
            toolbarImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["Sort"]);
            this.toolStripButtonSort.ImageIndex = toolbarImageList.Images.Count - 1;

            // Tree image indices follow the order of adding: folderclosed is 0, graph is 1 and
            // graphmanager16 is 2.
            System.Windows.Forms.ImageList treeViewImageList = new System.Windows.Forms.ImageList();
            treeViewImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["folderclosed"]);
            treeViewImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["graph"]);
            treeViewImageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["graphmanager16"]);
            this.treeViewControlEx.TreeViewImageList = treeViewImageList;

            // The toolbar and tree are enabled only when a project is currently open.
            RefreshControls(DockingUserControlModel.HasCurrentProject());
        }

        /// <summary>
        /// The tree model is cast to GraphTreeEditorModel first, so TreeModel must already be
        /// bound. DisposeEvents removes exactly this set of handlers.
        /// </summary>
        protected override void InitializeEvents()
        {
            ((GraphTreeEditorModel)this.treeViewControlEx.TreeModel).NewGraphRequested += new GraphRequestedEventHandler(GraphListViewUserControl_NewGraphRequested);

            this.treeViewControlEx.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(treeViewControlEx_TreeNodeAdded);
            this.treeViewControlEx.TreeNodeChanged += new TreeNodeChangedEventHandler(treeViewControlEx_TreeNodeChanged);
            this.treeViewControlEx.TreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(treeViewControlEx_TreeNodeRemoved);
            this.treeViewControlEx.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(treeViewcontrolEx_TreeNodeSelectionChanged);
            this.treeViewControlEx.TreeNodeSelectionEdited += new TreeNodeSelectionEditedEventHandler(treeViewControlEx_TreeNodeSelectionEdited);
            this.treeViewControlEx.TreeView.DoubleClick += new EventHandler(treeViewControlNamedView_DoubleClick);
            this.treeViewControlEx.TreeNodeMenuRequested += new TreeNodeMenuRequestedHandler(treeViewControlEx_TreeNodeMenuRequested);

            base.InitializeEvents();
        }

        /// <summary>
        /// Mirrors InitializeEvents handler for handler. Any handler added there must also be
        /// removed here, or the tree model and tree keep referring to this control.
        /// </summary>
        protected override void DisposeEvents()
        {
            ((GraphTreeEditorModel)this.treeViewControlEx.TreeModel).NewGraphRequested -= new GraphRequestedEventHandler(GraphListViewUserControl_NewGraphRequested);

            this.treeViewControlEx.TreeNodeAdded -= new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(treeViewControlEx_TreeNodeAdded);
            this.treeViewControlEx.TreeNodeChanged -= new TreeNodeChangedEventHandler(treeViewControlEx_TreeNodeChanged);
            this.treeViewControlEx.TreeNodeRemoved -= new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(treeViewControlEx_TreeNodeRemoved);
            this.treeViewControlEx.TreeNodeSelectionChanged -= new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(treeViewcontrolEx_TreeNodeSelectionChanged);
            this.treeViewControlEx.TreeNodeSelectionEdited -= new TreeNodeSelectionEditedEventHandler(treeViewControlEx_TreeNodeSelectionEdited);
            this.treeViewControlEx.TreeView.DoubleClick -= new EventHandler(treeViewControlNamedView_DoubleClick);
            this.treeViewControlEx.TreeNodeMenuRequested -= new TreeNodeMenuRequestedHandler(treeViewControlEx_TreeNodeMenuRequested);
            
            base.DisposeEvents();            
        }

        #region Disposable
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
                // Events are unhooked before the user control model is disposed. The control
                // disposes that model itself, so it acts as its owner.
                DisposeEvents();
				if (UserControlModel != null)
				{
					UserControlModel.Dispose();
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }
        #endregion
        protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
        {
            // The args are cast to ChangedProjectEventArgs. When there was no previous project,
            // the method returns early, and the base handler is skipped as well.
            if (((ChangedProjectEventArgs)e).OldProject == null)
                return;

            this.treeViewControlEx.Refresh();

            base.HandleProjectEventChannel_ProjectChanged(sender, e);
        }

        protected override void InitializeText()
        {
            // Texts are looked up by TextManager key, and the keys are used exactly as they stand.
            // The context menu built for graph nodes reuses three of these keys:
            // toolBarButtonView, tooltipAddToGraph and Selection_SelectInDrawing.
            toolStripButtonSelectInDrawing.ToolTipText = Syrofen.Support.Support.TextManager.Current["Selection_SelectInDrawing"];
            toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonDelete"];
            toolStripSplitButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonNew"];
            toolStripButtonOpen.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonView"];
            toolStripButtonRename.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonRename"];
            this.toolStripButtonHelp.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipHelp"];

            lineToolStripMenuItem.Text = Syrofen.Support.Support.TextManager.Current["menuitemNewLineSeries"];
            barToolStripMenuItem.Text = Syrofen.Support.Support.TextManager.Current["menuitemNewBarChart"];
            scatterToolStripMenuItem.Text = Syrofen.Support.Support.TextManager.Current["menuitemNewScatterPlot"];
            toolStripButtonAddTo.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipAddToGraph"];
            newFolderToolStripMenuItem.Text = Syrofen.Support.Support.TextManager.Current["GraphFolderLabel"];
            toolStripButtonExpandAll.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonExpandAll"];
            toolStripButtonCollapseAll.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButonCollapseAll"];
            toolStripButtonSort.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonSort"];
        }

        protected override void RefreshControls(bool enabled)
        {
            if (toolStripGraphs.Enabled != enabled)
                toolStripGraphs.Enabled = enabled;

            // Every toolbar item first gets the same state, including separators and the sort and
            // expand buttons.
            foreach (ToolStripItem item in toolStripGraphs.Items)
                item.Enabled = enabled;

            base.RefreshControls(enabled);
            // Runs after all items were set, so the selection-dependent buttons can be switched
            // off again for the current node.
            this.RefreshToolbarButtonStates();
            // The tree is enabled last, together with the toolbar.
            this.treeViewControlEx.Enabled = enabled;
        }

        private void RefreshToolbarButtonStates()
        {
            // When the control itself is disabled, the states set by RefreshControls are left
            // unchanged.
            if (!this.Enabled)
                return;

            ITreeEditorModel model = this.treeViewControlEx.TreeModel;
            TreeNodeModelBaseEx node = model != null ? (TreeNodeModelBaseEx)model.SelectedNodeModel : null;

            // Open and Add To both follow the node's AllowOpen flag. The node is cast to
            // GraphTreeNodeModelBase, so the selected model must be of that type.
            if ((model != null) && (node != null))
            {
                toolStripButtonDelete.Enabled = node.AllowRemove && this.Enabled;
                toolStripButtonRename.Enabled = node.AllowLabelEdit && this.Enabled;
                toolStripButtonOpen.Enabled = ((GraphTreeNodeModelBase)node).AllowOpen && this.Enabled;
                toolStripButtonAddTo.Enabled = ((GraphTreeNodeModelBase)node).AllowOpen && this.Enabled;
            }
            
            toolStripButtonSelectInDrawing.Enabled = this.Enabled;
            // With no selection, the four node-dependent buttons are switched off. Select in
            // Drawing stays enabled and does nothing without a selected node.
            if (node == null)
            {
                toolStripButtonDelete.Enabled = false;
                toolStripButtonRename.Enabled = false;
                toolStripButtonOpen.Enabled = false;
                toolStripButtonAddTo.Enabled = false;
            }
        }        
        # endregion

        #region Private event Handler Methods
        /// <summary>
        /// The Tag strings set here are what toolStripGraphs_ItemClicked switches on, so New,
        /// Delete, Rename, Open, AddTo, SelectInDrawing and Help must keep them. Expand All,
        /// Collapse All and Sort have no Tag and act through their own Click handlers; their
        /// ItemClicked falls to the default case. The old ContextMenu items and the split button's
        /// drop-down items share the same click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphListViewUserControl));
            this.treeViewControlEx = new TreeViewControlEx();
            this.newFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuNew = new System.Windows.Forms.ContextMenu();
            this.menuItemNewLineSeries = new System.Windows.Forms.MenuItem();
            this.menuItemNewBarChart = new System.Windows.Forms.MenuItem();
            this.menuItemNewScatterPlot = new System.Windows.Forms.MenuItem();
            this.toolStripGraphs = new ToolStripEx();
            this.toolStripSplitButtonNew = new System.Windows.Forms.ToolStripSplitButton();
            this.lineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.barToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scatterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonOpen = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddTo = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSelectInDrawing = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCollapseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSort = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripGraphs.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeViewControlEx
            // 
            this.treeViewControlEx.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlEx.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            resources.ApplyResources(this.treeViewControlEx, "treeViewControlEx");
            this.treeViewControlEx.EditAfterAdd = true;
            this.treeViewControlEx.Name = "treeViewControlEx";
            this.treeViewControlEx.ReflectChildOrder = false;
            this.treeViewControlEx.TreeModel = null;
            this.treeViewControlEx.TreeViewImageList = null;
            this.treeViewControlEx.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControlEx_ConfirmDeleteRequested);
            this.treeViewControlEx.Load += new System.EventHandler(this.listViewControl_Load);
            // 
            // newFolderToolStripMenuItem
            // 
            this.newFolderToolStripMenuItem.Name = "newFolderToolStripMenuItem";
            resources.ApplyResources(this.newFolderToolStripMenuItem, "newFolderToolStripMenuItem");
            this.newFolderToolStripMenuItem.Click += new System.EventHandler(this.menuItemNewFolder_Click);
            // 
            // contextMenuNew
            // 
            this.contextMenuNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNewLineSeries,
            this.menuItemNewBarChart,
            this.menuItemNewScatterPlot});
            // 
            // menuItemNewLineSeries
            // 
            this.menuItemNewLineSeries.Index = 0;
            resources.ApplyResources(this.menuItemNewLineSeries, "menuItemNewLineSeries");
            this.menuItemNewLineSeries.Click += new System.EventHandler(this.menuItemNewLineSeries_Click);
            // 
            // menuItemNewBarChart
            // 
            this.menuItemNewBarChart.Index = 1;
            resources.ApplyResources(this.menuItemNewBarChart, "menuItemNewBarChart");
            this.menuItemNewBarChart.Click += new System.EventHandler(this.menuItemNewBarChart_Click);
            // 
            // menuItemNewScatterPlot
            // 
            this.menuItemNewScatterPlot.Index = 2;
            resources.ApplyResources(this.menuItemNewScatterPlot, "menuItemNewScatterPlot");
            this.menuItemNewScatterPlot.Click += new System.EventHandler(this.menuItemNewScatterPlot_Click);
            // 
            // toolStripGraphs
            // 
            this.toolStripGraphs.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripGraphs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripSeparator4,
            this.toolStripButtonOpen,
            this.toolStripButtonAddTo,
            this.toolStripButtonSelectInDrawing,
            this.toolStripSeparator1,
            this.toolStripButtonExpandAll,
            this.toolStripButtonCollapseAll,
            this.toolStripSeparator5,
            this.toolStripButtonSort,
            this.toolStripSeparator2,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripGraphs, "toolStripGraphs");
            this.toolStripGraphs.Name = "toolStripGraphs";
            this.toolStripGraphs.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripGraphs_ItemClicked);
            // 
            // toolStripSplitButtonNew
            // 
            this.toolStripSplitButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lineToolStripMenuItem,
            this.barToolStripMenuItem,
            this.scatterToolStripMenuItem,
            this.toolStripSeparator3,
            this.newFolderToolStripMenuItem});
            resources.ApplyResources(this.toolStripSplitButtonNew, "toolStripSplitButtonNew");
            this.toolStripSplitButtonNew.Name = "toolStripSplitButtonNew";
            this.toolStripSplitButtonNew.Tag = "New";
            // 
            // lineToolStripMenuItem
            // 
            this.lineToolStripMenuItem.Name = "lineToolStripMenuItem";
            resources.ApplyResources(this.lineToolStripMenuItem, "lineToolStripMenuItem");
            this.lineToolStripMenuItem.Click += new System.EventHandler(this.menuItemNewLineSeries_Click);
            // 
            // barToolStripMenuItem
            // 
            this.barToolStripMenuItem.Name = "barToolStripMenuItem";
            resources.ApplyResources(this.barToolStripMenuItem, "barToolStripMenuItem");
            this.barToolStripMenuItem.Click += new System.EventHandler(this.menuItemNewBarChart_Click);
            // 
            // scatterToolStripMenuItem
            // 
            this.scatterToolStripMenuItem.Name = "scatterToolStripMenuItem";
            resources.ApplyResources(this.scatterToolStripMenuItem, "scatterToolStripMenuItem");
            this.scatterToolStripMenuItem.Click += new System.EventHandler(this.menuItemNewScatterPlot_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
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
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonOpen
            // 
            this.toolStripButtonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonOpen, "toolStripButtonOpen");
            this.toolStripButtonOpen.Name = "toolStripButtonOpen";
            this.toolStripButtonOpen.Tag = "Open";
            // 
            // toolStripButtonAddTo
            // 
            this.toolStripButtonAddTo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonAddTo, "toolStripButtonAddTo");
            this.toolStripButtonAddTo.Name = "toolStripButtonAddTo";
            this.toolStripButtonAddTo.Tag = "AddTo";
            // 
            // toolStripButtonSelectInDrawing
            // 
            this.toolStripButtonSelectInDrawing.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSelectInDrawing, "toolStripButtonSelectInDrawing");
            this.toolStripButtonSelectInDrawing.Name = "toolStripButtonSelectInDrawing";
            this.toolStripButtonSelectInDrawing.Tag = "SelectInDrawing";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonExpandAll
            // 
            this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonExpandAll, "toolStripButtonExpandAll");
            this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
            this.toolStripButtonExpandAll.Click += new System.EventHandler(this.toolStripButtonExpandAll_Click);
            // 
            // toolStripButtonCollapseAll
            // 
            this.toolStripButtonCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonCollapseAll, "toolStripButtonCollapseAll");
            this.toolStripButtonCollapseAll.Name = "toolStripButtonCollapseAll";
            this.toolStripButtonCollapseAll.Click += new System.EventHandler(this.toolStripButtonCollapseAll_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Tag = "Help";
            // 
            // toolStripButtonSort
            // 
            this.toolStripButtonSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSort, "toolStripButtonSort");
            this.toolStripButtonSort.Name = "toolStripButtonSort";
            this.toolStripButtonSort.Click += new System.EventHandler(this.toolStripButtonSort_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // GraphListViewUserControl
            // 
            this.Controls.Add(this.treeViewControlEx);
            this.Controls.Add(this.toolStripGraphs);
            this.Name = "GraphListViewUserControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.toolStripGraphs.ResumeLayout(false);
            this.toolStripGraphs.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        /// <summary>
        /// When a registered graph form closes, its element's caches are updated and the entry is
        /// dropped. Remove on a key that is missing has no effect.
        /// </summary>
        void form_Closed(object sender, EventArgs e)
        {
            if (m_openedGraphForms.Contains(sender))
                ((GraphElement)m_openedGraphForms[sender]).UpdateCaches();
            m_openedGraphForms.Remove(sender);
        }

        #region tree stuff
        private void treeViewControlEx_TreeNodeAdded(object aobject, Syrofen.Framework.Adapting.TreeNodeAddedEventArgs e)
        {
        }

        private void treeViewControlEx_TreeNodeChanged(object aobject, Syrofen.Framework.Adapting.TreeNodeChangedEventArgs e)
        {
            // NotifyActiveSelectionChanged is called once more here when the selected node has
            // both a GraphElementManager and a GraphElement. The call below runs in every case.
            if (this.treeViewControlEx.TreeModel.SelectedNodeModel != null)
            {
                GraphTreeNodeModelBase gtnm = (GraphTreeNodeModelBase)this.treeViewControlEx.TreeModel.SelectedNodeModel;
                if (gtnm != null && gtnm.GraphElementManager != null && gtnm.GraphElement != null)
                    NotifyActiveSelectionChanged();
            }

            NotifyActiveSelectionChanged();
        }

        private void treeViewControlEx_TreeNodeRemoved(object aobject, Syrofen.Framework.Adapting.TreeNodeRemovedEventArgs e)
        {
        }

        private void treeViewcontrolEx_TreeNodeSelectionChanged(object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
        {
            // Listeners are told about the new selection before the button states are recomputed
            // from it.
            NotifyActiveSelectionChanged();
            
            // Only refresh the toolbar buttons as the listview is costly to refresh
            RefreshControls(Enabled);
        }

        private void treeViewControlEx_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
        {
            // The node's Identifier is an index into the GraphElementManager, and the ID of that
            // element is what is passed. Double-click and Open pass a position instead.
            OnSelectionEdited(aobject,
                new SelectionEditedEventArgs(((GraphTreeEditorModel)treeViewControlEx.TreeModel).GraphElementManager.
                ElementAt((int)e.TreeNodeModel.Identifier).ID));
        }

        private void treeViewControlNamedView_DoubleClick(object aobject, EventArgs e)
        {
            // Requires a selection, because gtnm is dereferenced directly.
            GraphTreeNodeModelBase gtnm = (GraphTreeNodeModelBase)this.treeViewControlEx.TreeModel.SelectedNodeModel;
            
            // Double-clicking a folder or the root does nothing; only graph nodes raise
            // SelectionEdited.
            if (gtnm.Type == (int)GraphTreeNodeType.Graph)
            {
                int index = ((GraphTreeEditorModel)this.treeViewControlEx.TreeModel).GraphElementManager.PositionOfGraphElement(gtnm.GraphElement);
                OnSelectionEdited(aobject, new SelectionEditedEventArgs(index));
            }
        }

        /// <summary>
        /// Menu event handler for the treeview based upon selection
        /// </summary>
        private void treeViewControlEx_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
        {
            // Only graph nodes get the extra items. Each TaggedMenuItem carries the clicked node
            // in Tag, so the handlers act on that node rather than on the current selection. Each
            // Tag is set just after its Add, when Count - 1 is the index of the new item.
            if (e.Node != null && e.Node.Type == (int)GraphTreeNodeType.Graph)
            {
                e.ContextMenu.MenuItems.Add(new MenuItem("-"));
                e.ContextMenu.MenuItems.Add(new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["toolBarButtonView"],
                    new EventHandler(this.HandleOpenGraph)));
                ((TaggedMenuItem)e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1]).Tag = e.Node;
                
                e.ContextMenu.MenuItems.Add(new MenuItem("-"));
                e.ContextMenu.MenuItems.Add(new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["tooltipAddToGraph"],
                    new EventHandler(this.HandelAddToGraph)));
                ((TaggedMenuItem)e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1]).Tag = e.Node;

                e.ContextMenu.MenuItems.Add(new TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["Selection_SelectInDrawing"],
                    new EventHandler(this.HandleSelectInDrawing)));
                ((TaggedMenuItem)e.ContextMenu.MenuItems[e.ContextMenu.MenuItems.Count - 1]).Tag = e.Node;
            }
        }

        private void HandleSelectInDrawing(object sender, EventArgs e)
        {
            GraphTreeEditorModel treeModel = (GraphTreeEditorModel)treeViewControlEx.TreeModel;
            GraphTreeNodeModelBase gtnm = (GraphTreeNodeModelBase)((TaggedMenuItem)sender).Tag;
            // Uses the node stored on the menu item, not the tree's current selection.
            this.SelectGraphElementsInDrawing(gtnm);
        }

        private void HandelAddToGraph(object sender, System.EventArgs e)
        {
            GraphTreeEditorModel treeModel = (GraphTreeEditorModel)treeViewControlEx.TreeModel;
            GraphTreeNodeModelBase gtnm = (GraphTreeNodeModelBase)((TaggedMenuItem)sender).Tag;
            // This control, not the menu item, is passed as the sender of AddToGraphRequested.
            OnAddToGraphRequested(this, new GraphRequestedEventArgs(gtnm.GraphElement));
        }

        private void HandleOpenGraph(object sender, System.EventArgs e)
        {
            GraphTreeEditorModel treeModel = (GraphTreeEditorModel)treeViewControlEx.TreeModel;
            GraphTreeNodeModelBase gtnm = (GraphTreeNodeModelBase)((TaggedMenuItem)sender).Tag;
            // The node's GraphElement is turned into its position in the GraphElementManager, the
            // value SelectionEdited carries for opening a graph.
            int index = treeModel.GraphElementManager.PositionOfGraphElement(gtnm.GraphElement);
            OnSelectionEdited(this, new SelectionEditedEventArgs(index));
        }
        #endregion

        private void listViewControl_PositionChanged(object aobject, PositionEventArgs apea)
        {
            // Listeners are notified first, then the button states follow the new position.
            NotifyActiveSelectionChanged();

            this.RefreshToolbarButtonStates();
        }

        private void toolStripGraphs_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            GraphListViewEditorModel lvModel = this.GraphListViewUserControlModel.GraphListViewEditorModel;
            GraphTreeEditorModel tvModel = (GraphTreeEditorModel)this.treeViewControlEx.TreeModel;
            // The selected node is read once, before the switch. It may be null, and the cases
            // that dereference it require a selection.
            GraphTreeNodeModelBase gtnm = (GraphTreeNodeModelBase)this.treeViewControlEx.TreeModel.SelectedNodeModel;

            // Items without a Tag give a null string and fall to the default case.
            switch ((string)e.ClickedItem.Tag)
            {
                case "New":
                    // While the item reports Pressed, nothing is raised. Otherwise a scatter chart
                    // is requested as the default, and the project is marked dirty even if a
                    // handler cancelled.
                    if (e.ClickedItem.Pressed)
                        break;
                    OnNewGraphRequested(this, new GraphRequestedEventArgs(ChartType.Scatter));
                    MakeDirty();
                    break;
                case "Open":
                    // The type is compared exactly, so only GraphTreeNodeModel instances are
                    // opened, not folders, the root or subclasses.
                    if (gtnm.GetType() != typeof(GraphTreeNodeModel))
                        break;
                    int index = tvModel.GraphElementManager.PositionOfGraphElement(gtnm.GraphElement);
                    OnSelectionEdited(this, new SelectionEditedEventArgs(index));
                    break;
                case "AddTo":
                    if (gtnm.GetType() != typeof(GraphTreeNodeModel))
                        break;
                    OnAddToGraphRequested(this, new GraphRequestedEventArgs(gtnm.GraphElement));
                    break;
                case "Rename":
                    // Rename and Delete are refused only for the root node model. Rename puts the
                    // tree's selected node into label edit and marks the project dirty when the
                    // edit starts.
                    if (gtnm.GetType() == typeof(RootNodeModel))
                        break;
                    this.treeViewControlEx.TreeView.SelectedNode.BeginEdit();
                    MakeDirty();
                    break;
                case "Delete":
                    if (gtnm.GetType() == typeof(RootNodeModel))
                        break;
                    // DeleteSelectedNode raises ConfirmDeleteRequested, which is handled by the
                    // stored-confirmation prompt.
                    this.treeViewControlEx.DeleteSelectedNode();
                    MakeDirty();
                    break;
                case "SelectInDrawing":
                    this.SelectGraphElementsInDrawing();
                    break;
                case "Help":
                    // Opens the same help topic number that InitializeBindings registers with
                    // InitializeHelpEx.
                    HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, 35081);
                    break;
                default:
                    break;    
            }
        }

        /// <summary>
        /// The current project must be a ProjectBase reached through an IProjectApplicationModel. A
        /// null project fails with a NullReferenceException, and any other type makes the cast
        /// throw.
        /// </summary>
        private void MakeDirty()
        {
            ((ProjectBase)((IProjectApplicationModel)this.GraphListViewUserControlModel.AppModel).ProjectManager.CurrentProject).MakeDirty();
        }

        private void SelectGraphElementsInDrawing()
        {
            // The "as" cast gives null for a missing or different selection, and the overload then
            // does nothing.
            GraphTreeNodeModelBase selectedNode = this.treeViewControlEx.TreeModel.SelectedNodeModel as GraphTreeNodeModelBase;
            SelectGraphElementsInDrawing(selectedNode);
            
        }

        private void SelectGraphElementsInDrawing(GraphTreeNodeModelBase selectedNode)
        {
            // A null node or a folder node selects nothing in the drawing.
            if (selectedNode == null)
                return;

            if (selectedNode.Type == (int)GraphTreeNodeType.Graph)
            {
                IDictionary element = new System.Collections.Generic.Dictionary<int, HmIDCollection>();

                // Element IDs are grouped by their element type. For example, {10 to type 3, 11 to
                // type 3, 12 to type 5} becomes 3 to [10, 11] and 5 to [12].
                IDictionary selectedElementIds = selectedNode.GraphElement.SelectedElementIDsElementTypeIDs;
                foreach (int elementID in selectedElementIds.Keys)
                {
                    // The dictionary values must be boxed ints, or this unboxing cast throws.
                    int elementType = (int)selectedElementIds[elementID];
                    if (!element.Contains(elementType))
                    {
                        HmIDCollection idCollection = new HmIDCollection();
                        idCollection.Add(elementID);
                        element.Add(elementType, idCollection);
                    }
                    else
                    {
                        ((HmIDCollection)element[elementType]).Add(elementID);
                    }
                }

                // One SelectionSetItem is made per element type, in the order in which the
                // dictionary enumerates its keys.
                SelectionSetItemCollection selectionSetCollection = new SelectionSetItemCollection();

                foreach (int elementType in element.Keys)
                {
                    selectionSetCollection.Add(new SelectionSetItem(elementType, (HmIDCollection)element[elementType]));
                }

                // The new selection is created against the current project, the same project that
                // MakeDirty reaches.
                this.GraphListViewUserControlModel.SelectionInteraction.CreateSelection(selectionSetCollection, (IDomainProject)((IProjectApplicationModel)this.GraphListViewUserControlModel.AppModel).ProjectManager.CurrentProject);
            }
        }

        private void SelectGraphElementsInDrawing(ListView.SelectedListViewItemCollection collection)
        {
        }

        private void GraphListViewUserControl_NewGraphRequested(object sender, GraphRequestedEventArgs e)
        {
            // Requests from the tree model go through OnNewGraphRequested, so a cancel deletes the
            // selected node here too.
            OnNewGraphRequested(sender, e);
        }

        private void menuItemNewLineSeries_Click(object sender, System.EventArgs e)
        {
            // Shared by the ContextMenu item and the split-button drop-down item, so sender is
            // whichever menu item was clicked.
            this.OnNewGraphRequested(sender, new GraphRequestedEventArgs(ChartType.Line));
        }

        private void menuItemNewBarChart_Click(object sender, System.EventArgs e)
        {
            this.OnNewGraphRequested(sender, new GraphRequestedEventArgs(ChartType.Bar));
        }

        private void menuItemNewScatterPlot_Click(object sender, System.EventArgs e)
        {
            this.OnNewGraphRequested(sender, new GraphRequestedEventArgs(ChartType.Scatter));
        }

        private void menuItemNewFolder_Click(object sender, System.EventArgs e)
        {
            GraphTreeNodeModelBase gtnm = (GraphTreeNodeModelBase)this.treeViewControlEx.TreeModel.SelectedNodeModel;
            if (gtnm == null)
                return;

            // A new folder goes next to a selected graph, in its parent, or inside a selected
            // folder or the root.
            if (gtnm.Type == (int)GraphTreeNodeType.Graph)
                this.GraphListViewUserControlModel.GraphTreeEditorModel.AddElement(gtnm.Parent, (int)GraphTreeNodeType.Folder);
            else
                this.GraphListViewUserControlModel.GraphTreeEditorModel.AddElement(gtnm, (int)GraphTreeNodeType.Folder);

            // Whatever node is selected after the add is put into label edit. The null check
            // covers a tree with no selection.
            if (this.treeViewControlEx.TreeView.SelectedNode != null)
                this.treeViewControlEx.TreeView.SelectedNode.BeginEdit();
        }
        #endregion

        private void listViewControl_Load(object sender, EventArgs e)
        {
        }

        private void toolStripButtonExpandAll_Click(object sender, EventArgs e)
        {
            // BeginUpdate holds repainting while the model expands every node. The finally ensures
            // EndUpdate runs even if expanding throws.
            this.treeViewControlEx.TreeView.BeginUpdate();
            try
            {
                this.GraphListViewUserControlModel.GraphTreeEditorModel.ExpandAll();
            }
            finally
            {
                this.treeViewControlEx.TreeView.EndUpdate();
            }
        }

        private void toolStripButtonCollapseAll_Click(object sender, EventArgs e)
        {
            // Holds repainting the same way while the model collapses every node.
            this.treeViewControlEx.TreeView.BeginUpdate();
            try
            {
                this.GraphListViewUserControlModel.GraphTreeEditorModel.CollapseAll();
            }
            finally
            {
                this.treeViewControlEx.TreeView.EndUpdate();
            }
        }

        private void toolStripButtonSort_Click(object sender, EventArgs e)
        {
            // Sorting is left to the user control model, unlike expand and collapse, which go to
            // the GraphTreeEditorModel.
            this.GraphListViewUserControlModel.ApplySort();
        }
    }
}
