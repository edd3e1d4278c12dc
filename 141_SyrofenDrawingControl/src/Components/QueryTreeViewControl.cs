/*
 * Shows the project's queries and query folders as a tree, with a toolbar and context menu to add,
 * delete, rename, edit and run them. Tree events keep the host model's property-grid editor model
 * in step with the selected node. Running a query is asynchronous: a handler sets the wait cursor
 * and calls ExecuteQuery with a result callback, and that callback groups the returned element ids
 * by element type into selection set items. It then hands them to the parent-supplied
 * FeatureManager and resets the cursor. LoadUserControl subscribes to element-availability events
 * and UnloadUserControl removes that subscription. The IsAddingNode flag mutes edit notifications
 * while a new query is being set up.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Drawing.Control.Adapting;

namespace Syrofen.Drawing.Control.Components
{
  /// <summary>
  /// Summary description for QueryTreeViewControl.
  /// </summary>
  public class QueryTreeViewControl : SyrofenDockingUserControl, IMessageHandler
  {
    #region Constructors

    /// <summary>
    /// Builds the designer layout first, because treeViewControlQuery only exists after
    /// InitializeComponent, and then hooks double-click on the inner TreeView.
    /// </summary>
    public QueryTreeViewControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // A double-click runs the default select-in-drawing action on the selected node.
      treeViewControlQuery.TreeView.DoubleClick += new EventHandler(HandleTreeView_DoubleClick);
    }
    #endregion

    #region Disposal

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Managed teardown clears the active selection editor model, which the selection handlers
      // otherwise keep set. It then unhooks the tree events and disposes designer components
      // before the base cleanup.
      if (disposing)
      {
        // The property casts UserControlModel, so it is null when no model is loaded and the
        // editor model is left alone.
        if (QueryManagerUserControlModel != null)
          QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
        DisposeEvents();
        if(components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }
    #endregion

    #region Initializing

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(QueryTreeViewControl));
      this.treeViewControlQuery = new TreeViewControlEx();
      this.toolStripQueryManager = new ToolStripEx();
      this.toolStripDropDownButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
      this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonEdit = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonExpandAll = new System.Windows.Forms.ToolStripButton();
      this.toolStripButtonCollapseAll = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripSplitButtonExecute = new System.Windows.Forms.ToolStripSplitButton();
      this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
      this.toolStripQueryManager.SuspendLayout();
      this.SuspendLayout();
      // 
      // treeViewControlQuery
      // 
      this.treeViewControlQuery.BackColor = System.Drawing.SystemColors.Window;
      this.treeViewControlQuery.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
      resources.ApplyResources(this.treeViewControlQuery, "treeViewControlQuery");
      this.treeViewControlQuery.EditAfterAdd = true;
      this.treeViewControlQuery.Name = "treeViewControlQuery";
      this.treeViewControlQuery.ReflectChildOrder = true;
      this.treeViewControlQuery.TreeModel = null;
      this.treeViewControlQuery.TreeViewImageList = null;
      this.treeViewControlQuery.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControlQuery_ConfirmDeleteRequested);
      // 
      // toolStripQueryManager
      // 
      this.toolStripQueryManager.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStripQueryManager.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            toolStripDropDownButtonNew,
            toolStripButtonDelete,
            toolStripButtonRename,
            toolStripButtonEdit,
            toolStripSeparator2,
            toolStripButtonExpandAll,
            toolStripButtonCollapseAll,
            toolStripSeparator3,
            toolStripSplitButtonExecute,
            toolStripSeparator,
            toolStripButtonHelp});
      resources.ApplyResources(this.toolStripQueryManager, "toolStripQueryManager");
      this.toolStripQueryManager.Name = "toolStripQueryManager";
      this.toolStripQueryManager.ItemClicked += new ToolStripItemClickedEventHandler(this.toolStripQueryManager_ItemClicked);
      // 
      // toolStripDropDownButtonNew
      // 
      this.toolStripDropDownButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripDropDownButtonNew, "toolStripDropDownButtonNew");
      this.toolStripDropDownButtonNew.Name = "toolStripDropDownButtonNew";
      this.toolStripDropDownButtonNew.Tag = "New";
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
      // toolStripButtonEdit
      // 
      this.toolStripButtonEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonEdit, "toolStripButtonEdit");
      this.toolStripButtonEdit.Name = "toolStripButtonEdit";
      this.toolStripButtonEdit.Tag = "Edit";
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // toolStripButtonExpandAll
      // 
      this.toolStripButtonExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonExpandAll, "toolStripButtonExpandAll");
      this.toolStripButtonExpandAll.Name = "toolStripButtonExpandAll";
      this.toolStripButtonExpandAll.Tag = "ExpandAll";
      // 
      // toolStripButtonCollapseAll
      // 
      this.toolStripButtonCollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonCollapseAll, "toolStripButtonCollapseAll");
      this.toolStripButtonCollapseAll.Name = "toolStripButtonCollapseAll";
      this.toolStripButtonCollapseAll.Tag = "CollapseAll";
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // toolStripSplitButtonExecute
      // 
      this.toolStripSplitButtonExecute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripSplitButtonExecute, "toolStripSplitButtonExecute");
      this.toolStripSplitButtonExecute.Name = "toolStripSplitButtonExecute";
      this.toolStripSplitButtonExecute.Tag = "Execute";
      // 
      // toolStripSeparator
      // 
      this.toolStripSeparator.Name = "toolStripSeparator";
      resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
      // 
      // toolStripButtonHelp
      // 
      this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
      this.toolStripButtonHelp.Name = "toolStripButtonHelp";
      this.toolStripButtonHelp.Tag = "Help";
      // 
      // QueryTreeViewControl
      // 
      this.Controls.Add(this.treeViewControlQuery);
      this.Controls.Add(this.toolStripQueryManager);
      this.Name = "QueryTreeViewControl";
      resources.ApplyResources(this, "$this");
      this.toolStripQueryManager.ResumeLayout(false);
      this.toolStripQueryManager.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion


    /// <summary>
    /// The delete is cancelled when the tree's stored confirmation prompt handler returns true.
    /// </summary>
    private void treeViewControlQuery_ConfirmDeleteRequested(object sender, CancelEventArgs e)
    {
      e.Cancel = treeViewControlQuery.StandardStoredConfirmationDeletePromptHandler();
    }

    /// <summary>
    /// This method is called when the owner switches (or starts) the UserControlModel.
    /// </summary>
    /// <param name="amodelUserControl"></param>
    public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
    {
      // The base call comes first because the QueryManagerUserControlModel property below reads
      // the base's UserControlModel.
      base.LoadUserControl(amodelUserControl);

      // UnloadUserControl removes this handler with a new delegate to the same method, which
      // delegate equality matches.
      if (QueryManagerUserControlModel != null)
        QueryManagerUserControlModel.DomainElementAvailabilityEventChannel.ElementAvailabilityChanged += new DomainElementAvailabilityChangeHandler(HandleDomainElementAvailabilityChanged);

      // The control starts disabled; HandleProjectEventChannel_ProjectChanged enables it once an
      // open project is reported.
      RefreshControls(false);
    }

    /// <summary>
    /// Events for any project other than this model's DomainProject are ignored; otherwise every
    /// tree node is visited with a visitor built from the event arguments. This handler is attached
    /// only when the model is non-null, so the dereference here relies on that.
    /// </summary>
    private void HandleDomainElementAvailabilityChanged(object sender, DomainElementAvailabilityChangedEventArgs e)
    {
      if (this.QueryManagerUserControlModel.DomainProject != e.Project)
        return;

      // The traverser walks the whole tree of treeViewControlQuery, not just the selected branch.
      TreeViewNodeTraverser traverser = new TreeViewNodeTraverser();
      traverser.Traverse(this.treeViewControlQuery, new TreeNodeAvailabilityStatusVisitor(e));
    }

    /// <summary>
    /// Calls Ok on the model and drops the availability subscription before the base unloads.
    /// </summary>
    public override void UnloadUserControl()
    {
      if (QueryManagerUserControlModel != null)
      {
        QueryManagerUserControlModel.Ok();
        QueryManagerUserControlModel.DomainElementAvailabilityEventChannel.ElementAvailabilityChanged -= new DomainElementAvailabilityChangeHandler(HandleDomainElementAvailabilityChanged);
      }
      base.UnloadUserControl();
    }

    #region Public Properties

    /// <summary>
    /// Gets/sets an interface to a feature manager so that queries can be exected.  This property is set by the parent control.
    /// </summary>
    public IFeatureManager FeatureManager
    {
      // Null until the parent sets it. Every query-execution handler checks for null and then does
      // nothing, so queries cannot run before this is assigned.
      get { return m_featureManager; }
      set { m_featureManager = value; }
    }
    #endregion Public Properties

    #region Initialization and disposal methods.

    /// <summary>
    /// Sets bindings.
    /// </summary>
    protected override void InitializeBindings()
    {
      // The tree model must be assigned before InitializeTree so the tree is built from the query
      // manager's editor model.
      treeViewControlQuery.TreeModel = QueryManagerUserControlModel.QueryTreeEditorModel;
      
      treeViewControlQuery.InitializeTree();

      // NewInsertMenu appends items, so running this binding step twice would duplicate the New
      // dropdown entries.
      NewInsertMenu();

      // The help id "9009" is the same topic number that the toolbar Help button opens.
      InitializeHelpEx(this, "9009");

      RefreshBoundControls();
    }

    /// <summary>
    /// Add delegate.
    /// </summary>
    protected override void InitializeEvents()
    {
      // Each of these subscriptions is removed with a matching delegate in DisposeEvents.
      treeViewControlQuery.TreeNodeAdded += new TreeNodeAddedEventHandler(treeViewControlQuery_TreeNodeAdded);
      treeViewControlQuery.TreeNodeRemoved += new TreeNodeRemovedEventHandler(treeViewControlQuery_TreeNodeRemoved);
      treeViewControlQuery.TreeNodeChanged += new TreeNodeChangedEventHandler(treeViewControlQuery_TreeNodeChanged);
      treeViewControlQuery.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(treeViewControlQuery_TreeNodeSelectionChanged);
      treeViewControlQuery.TreeNodeMenuRequested += new TreeNodeMenuRequestedHandler(treeViewControlQuery_TreeNodeMenuRequested);

      base.InitializeEvents();
    }

    /// <summary>
    /// Set labels and tooltip values.
    /// </summary>
    protected override void InitializeText()
    {
      // Tooltip texts are looked up by key in the current TextManager.
      toolStripDropDownButtonNew.ToolTipText = TextManager.Current["toolTipNew"];
      toolStripButtonDelete.ToolTipText = TextManager.Current["toolTipDelete"];
      toolStripButtonRename.ToolTipText = TextManager.Current["toolTipRename"];
      toolStripButtonEdit.ToolTipText = TextManager.Current["toolTipEdit"];
      toolStripSplitButtonExecute.ToolTipText = TextManager.Current["toolTipExecuteQuery"];
      toolStripButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];

      // The expand and collapse tooltips are set after the others but come from the same
      // TextManager lookup.
      toolStripButtonExpandAll.ToolTipText = TextManager.Current["toolTipExpand"];
      toolStripButtonCollapseAll.ToolTipText = TextManager.Current["toolTipCollapse"];
    }

    /// <summary>
    /// Initializes any image lists needed for display.
    /// </summary>
    protected override void InitializeVisually()
    {
      // Adding order sets each image's index in the tree image list: 0 queries, 1 query, 2 closed
      // folder, 3 protected query, 4 unavailable. Reordering these calls changes which index names
      // which icon.
      ImageList imagelist = new ImageList();
      imagelist.Images.Add((Icon) GraphicResourceManager.Current["queries"]);
      imagelist.Images.Add((Icon) GraphicResourceManager.Current["query"]);
      imagelist.Images.Add((Icon) GraphicResourceManager.Current["folderclosed"]);
      imagelist.Images.Add((Icon) GraphicResourceManager.Current["queryprotected"]);
      imagelist.Images.Add((Icon) GraphicResourceManager.Current["unavailable"]);  
      treeViewControlQuery.TreeViewImageList = imagelist;

      // Toolbar images get their indices from adding order, and the ImageIndex values set below
      // depend on it.
      ImageList imageListQueryManager = new ImageList();
      imageListQueryManager.Images.Add((Icon) GraphicResourceManager.Current["new"]);
      imageListQueryManager.Images.Add((Icon) GraphicResourceManager.Current["delete"]);
      imageListQueryManager.Images.Add((Icon) GraphicResourceManager.Current["edit"]);
      imageListQueryManager.Images.Add((Icon) GraphicResourceManager.Current["rename"]);
      imageListQueryManager.Images.Add((Icon) GraphicResourceManager.Current["help"]);
      imageListQueryManager.Images.Add((Icon) GraphicResourceManager.Current["selectindrawing"]);
      imageListQueryManager.Images.Add((Icon) GraphicResourceManager.Current["expandall"]);
      imageListQueryManager.Images.Add((Icon) GraphicResourceManager.Current["collapseall"]);
      toolStripQueryManager.ImageList = imageListQueryManager;




      // The indices follow the Add order above rather than the toolbar order; for example, Edit
      // uses 2 and Rename uses 3 because "edit" was added before "rename".
      toolStripDropDownButtonNew.ImageIndex = 0;
      toolStripButtonDelete.ImageIndex = 1;
      toolStripButtonEdit.ImageIndex = 2;
      toolStripButtonRename.ImageIndex = 3;
      toolStripButtonHelp.ImageIndex = 4;
      toolStripSplitButtonExecute.ImageIndex = 5;
      toolStripButtonExpandAll.ImageIndex = 6;
      toolStripButtonCollapseAll.ImageIndex = 7;

      // Only New starts enabled; Delete, Edit, Execute and Rename wait for RefreshBoundControls to
      // judge a selection. Expand, Collapse and Help keep their designer state.
      toolStripDropDownButtonNew.Enabled = true;
      toolStripButtonDelete.Enabled = false;
      toolStripButtonEdit.Enabled = false;
      toolStripSplitButtonExecute.Enabled = false;
      toolStripButtonRename.Enabled = false;

      // The Execute split button's dropdown offers four variants, each wired to its own handler. A
      // click on the button face goes through toolStripQueryManager_ItemClicked instead.
      toolStripSplitButtonExecute.DropDownItems.Add(TextManager.Current["menuTextSelectInDrawing"], null, new EventHandler(this.HandleSelectInDrawing));
      toolStripSplitButtonExecute.DropDownItems.Add(TextManager.Current["AddToSelection"], null, new EventHandler(HandleAddToSelection));
      toolStripSplitButtonExecute.DropDownItems.Add(TextManager.Current["RemoveFromSelection"], null, new EventHandler(HandleRemoveFromSelection));
      toolStripSplitButtonExecute.DropDownItems.Add(TextManager.Current["selectionMenuSelectInCurrentSelection"], null, new EventHandler(HandleSelectInCurrentSelection));
    }
    #endregion

    #region Disposing Things

    protected override void DisposeEvents()
    {
      // The guard skips unsubscribing when the tree has already been disposed, for example when
      // child controls were torn down first.
      if (!treeViewControlQuery.IsDisposed)
      {
      treeViewControlQuery.TreeNodeAdded -= new TreeNodeAddedEventHandler(treeViewControlQuery_TreeNodeAdded);
      treeViewControlQuery.TreeNodeRemoved -= new TreeNodeRemovedEventHandler(treeViewControlQuery_TreeNodeRemoved);
      treeViewControlQuery.TreeNodeChanged -= new TreeNodeChangedEventHandler(treeViewControlQuery_TreeNodeChanged);
      treeViewControlQuery.TreeNodeSelectionChanged -= new TreeNodeSelectionChangedEventHandler(treeViewControlQuery_TreeNodeSelectionChanged);
      treeViewControlQuery.TreeNodeMenuRequested -= new TreeNodeMenuRequestedHandler(treeViewControlQuery_TreeNodeMenuRequested);
      }

      // The base unhooks its own events after this control's tree events are removed.
      base.DisposeEvents();
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Runs only when there is a tree model and a selected node; otherwise the buttons keep their
    /// previous state. Each button is on only if the tree model allows that action on the selection
    /// and this control is Enabled. The Execute test casts the selection to QueryTreeNodeModelBase,
    /// so every node model must be of that type.
    /// </summary>
    protected override void RefreshBoundControls()
    {
      if (treeViewControlQuery.TreeModel != null && treeViewControlQuery.TreeModel.SelectedNodeModel != null)
      {
        toolStripDropDownButtonNew.Enabled = treeViewControlQuery.TreeModel.AllowNew(treeViewControlQuery.TreeModel.SelectedNodeModel) && Enabled;
        toolStripButtonDelete.Enabled = treeViewControlQuery.TreeModel.AllowRemove(treeViewControlQuery.TreeModel.SelectedNodeModel) && Enabled;
        toolStripButtonEdit.Enabled = treeViewControlQuery.TreeModel.AllowEdit(treeViewControlQuery.TreeModel.SelectedNodeModel) && Enabled;
        toolStripSplitButtonExecute.Enabled = ((QueryTreeNodeModelBase) treeViewControlQuery.TreeModel.SelectedNodeModel).AllowExecute() && Enabled;
        toolStripButtonRename.Enabled = treeViewControlQuery.TreeModel.AllowLabelEdit(treeViewControlQuery.TreeModel.SelectedNodeModel) && Enabled;
      }
    }

    /// <summary>
    /// This method enables/disables the control based on whether we are given
    /// a valid project instance.
    /// </summary>
    /// <param name="enabled"></param>
    protected override void RefreshControls(bool enabled)
    {
      // Sets the strip and all its items to the same state before RefreshBoundControls can narrow
      // it. For example, with enabled true and a folder selected whose AllowExecute is false,
      // Execute is switched off again.
      toolStripQueryManager.Enabled = enabled;
      foreach (ToolStripItem toolStripItem in this.toolStripQueryManager.Items)
        toolStripItem.Enabled = enabled;

      // Enabled must be set before RefreshBoundControls, which ANDs every button with it; when it
      // is false every bound button stays off.
      Enabled = enabled;

      base.RefreshControls(enabled);
      RefreshBoundControls();
    }

    /// <summary>
    /// Fills the New dropdown with Query, a separator and Folder, in that order.
    /// </summary>
    private void NewInsertMenu()
    {
      toolStripDropDownButtonNew.DropDownItems.Add(new ToolStripMenuItem(TextManager.Current["QueryManagerQuery"], null, new EventHandler(this.HandleNewQuery)));
      toolStripDropDownButtonNew.DropDownItems.Add(new ToolStripSeparator());
      toolStripDropDownButtonNew.DropDownItems.Add(new ToolStripMenuItem(TextManager.Current["QueryManagerFolder"], null, new EventHandler(this.HandleNewFolder)));
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Hard cast of the base model: a null model yields null, and a model of another type throws
    /// InvalidCastException.
    /// </summary>
    private QueryManagerUserControlModel QueryManagerUserControlModel
    {
      get { return (QueryManagerUserControlModel) UserControlModel; }
    }

    /// <summary>
    /// True only while treeViewControlQuery_TreeNodeAdded runs. It keeps label changes raised
    /// during setup of a new query from calling NotifyActiveSelectionEdited.
    /// </summary>
    private bool IsAddingNode
    {
      get { return m_boolIsAddingNode; }
      set { m_boolIsAddingNode = value; }
    }
    #endregion Private Properties

    #region TreeView event handlers

    /// <summary>
    /// Adds a query node (QueryNodeType.File) relative to the selection and does nothing when there
    /// is no selection.
    /// </summary>
    private void HandleNewQuery(object aobject, EventArgs e)
    {
      if (this.treeViewControlQuery.TreeModel.SelectedNodeModel != null)
      {
        QueryTreeNodeModelBase aqueryTreeNodeModel = (QueryTreeNodeModelBase) treeViewControlQuery.TreeModel.SelectedNodeModel;
        // QueryElementManager may be null, as the checks further down allow.
        if (aqueryTreeNodeModel.QueryElementManager != null &&
          aqueryTreeNodeModel.QueryElementManager.QueryElementManagerType == QueryElementManagerType.DynamicViewsFile)
          return;
        
        // When a query or drawing query is selected, the new query becomes its sibling under the
        // same parent; any other node, such as a folder, receives it as a child.
        if (aqueryTreeNodeModel.Type == (int)QueryNodeType.File || aqueryTreeNodeModel.Type == (int)QueryNodeType.DrawingQuery)
        {
          this.treeViewControlQuery.TreeModel.AddElement(aqueryTreeNodeModel.Parent, (int)QueryNodeType.File);
        }
        else
        {
          this.treeViewControlQuery.TreeModel.AddElement(aqueryTreeNodeModel, (int)QueryNodeType.File);
        }

        // The editor model is built from the node captured before AddElement, not from the tree's
        // current selection; SelectedNodeModel is only checked for null.
        if (treeViewControlQuery.TreeModel.SelectedNodeModel != null)
        {
          if (aqueryTreeNodeModel != null &&
            aqueryTreeNodeModel.QueryElementManager != null &&
            aqueryTreeNodeModel.QueryElement != null)
          {
            QueryManagerUserControlModel.SetActiveSelectionEditorModel(
              new QueryElementPropertyGridEditorModel(
              aqueryTreeNodeModel.QueryElementManager, null,
              aqueryTreeNodeModel.QueryElement.Id));
          }
          else
          {
            QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
          }
        }
        else
        {
          QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
        }

        // Listeners hear of the selection change on every path past the initial null check.
        NotifyActiveSelectionChanged();
      }
    }

    /// <summary>
    /// Same placement rules as HandleNewQuery, but it adds a QueryNodeType.Folder node.
    /// </summary>
    private void HandleNewFolder(object aobject, EventArgs e)
    {
      if (treeViewControlQuery.TreeModel.SelectedNodeModel != null)
      {
        QueryTreeNodeModelBase queryTreeNodeModel = (QueryTreeNodeModelBase) treeViewControlQuery.TreeModel.SelectedNodeModel;
        // As for new queries, a selection owned by a DynamicViewsFile manager blocks the add.
        if (queryTreeNodeModel.QueryElementManager != null &&
          queryTreeNodeModel.QueryElementManager.QueryElementManagerType == QueryElementManagerType.DynamicViewsFile)
          return;
        
        if (queryTreeNodeModel.Type == (int)QueryNodeType.File || queryTreeNodeModel.Type == (int)QueryNodeType.DrawingQuery)
        {
          treeViewControlQuery.TreeModel.AddElement(queryTreeNodeModel.Parent, (int)QueryNodeType.Folder);
        }
        else
        {
          treeViewControlQuery.TreeModel.AddElement(queryTreeNodeModel, (int)QueryNodeType.Folder);
        }

        // As in HandleNewQuery, the editor model comes from the node captured before the add.
        if (treeViewControlQuery.TreeModel.SelectedNodeModel != null)
        {
          if (queryTreeNodeModel != null &&
            queryTreeNodeModel.QueryElementManager != null &&
            queryTreeNodeModel.QueryElement != null)
          {
            QueryManagerUserControlModel.SetActiveSelectionEditorModel(
              new QueryElementPropertyGridEditorModel(
              queryTreeNodeModel.QueryElementManager, null,
              queryTreeNodeModel.QueryElement.Id));
          }
          else
          {
            QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
          }
        }
        else
        {
          QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
        }
        NotifyActiveSelectionChanged();
      }
    }

    /// <summary>
    /// Refreshes toolbar state first, then replaces the editor model for the new selection. Nodes
    /// without a QueryElementManager or QueryElement get a null editor model, and so does an empty
    /// selection.
    /// </summary>
    private void treeViewControlQuery_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
    {
      RefreshBoundControls();
      if (e.Selection != null)
      {
        TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "treeViewControlQuery_TreeNodeSelectionChanged", e.Selection.ToString());
        // Hard cast; a selection that is not a QueryTreeNodeModelBase throws here.
        QueryTreeNodeModelBase selectedNodeModel = (QueryTreeNodeModelBase) e.Selection;
        if (selectedNodeModel != null &&
          selectedNodeModel.QueryElementManager != null &&
          selectedNodeModel.QueryElement != null)
        {
          QueryManagerUserControlModel.SetActiveSelectionEditorModel(
            new QueryElementPropertyGridEditorModel(
            selectedNodeModel.QueryElementManager, null,
            selectedNodeModel.QueryElement.Id));
        }
        else
        {
          QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
        }
      }
      else
      {
        QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
      }
      NotifyActiveSelectionChanged();
    }

    /// <summary>
    /// Opens the query builder modally only for query nodes (QueryNodeType.File). The editor model
    /// is rebuilt afterwards whatever the dialog returned. A null argument, which HandleEditQuery
    /// can pass through its "as" cast, just clears the editor model.
    /// </summary>
    private void EditQuery(QueryTreeNodeModelBase aqueryTreeNodeModel)
    {
      if (aqueryTreeNodeModel != null)
      {
        if (aqueryTreeNodeModel.Type == (int)QueryNodeType.File)
        {
          
          // The builder is bound to the active scenario of the project's data set, so
          // DomainProject and its DomainDataSet must be non-null here.
          QueryBuilderFormModel querryBuildForm = this.QueryManagerUserControlModel.NewQueryBuilderFormModel((DomainQueryElement) aqueryTreeNodeModel.QueryElement, QueryManagerUserControlModel.DomainProject, QueryManagerUserControlModel.DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
          QueryBuilderForm queryBuilderForm = new QueryBuilderForm(querryBuildForm);
          FormLibrary.ShowDialog(queryBuilderForm, this);
        }
        if (aqueryTreeNodeModel.QueryElementManager != null &&
          aqueryTreeNodeModel.QueryElement != null)
        {
          QueryManagerUserControlModel.SetActiveSelectionEditorModel(
            new QueryElementPropertyGridEditorModel(
            aqueryTreeNodeModel.QueryElementManager, null,
            aqueryTreeNodeModel.QueryElement.Id));
        }
        else
        {
          QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
        }
      }
      else
      {
        QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
      }
    }

    /// <summary>
    /// Handles the setup of a newly added query; folders pass through with nothing but the flag
    /// toggle. A query needs two dialogs: the element type selector and then the query builder.
    /// Cancelling either one removes the node again.
    /// </summary>
    private void treeViewControlQuery_TreeNodeAdded(object aobject, TreeNodeAddedEventArgs e)
    {
      TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "treeViewControlQuery_TreeNodeAdded", e.NewNodeModel.ToString());
      IsAddingNode = true;
      // The dirty state is captured before any dialog so an abandoned add can restore it.
      bool wasDirty = treeViewControlQuery.TreeModel.IsDirty;

      QueryTreeNodeModelBase aqueryTreeNodeModel = (QueryTreeNodeModelBase) e.NewNodeModel;

      if (aqueryTreeNodeModel.Type == (int)QueryNodeType.File)
      {
        SyrofenFormModel formModel = this.QueryManagerUserControlModel.NewQueryDomainElementTypeSelectorEditorFormModel((DomainQueryElement) aqueryTreeNodeModel.QueryElement);
        QueryDomainElementTypeSelectorForm filePropertiesDialog = new QueryDomainElementTypeSelectorForm(formModel);

        // ok records whether the type selector was accepted; it is read after the dialog is
        // disposed.
        bool ok = false;

        filePropertiesDialog.StartPosition = FormStartPosition.CenterParent;

        if (FormLibrary.ShowDialog(filePropertiesDialog, this.QueryManagerUserControlModel.OwnerWindow, false) == DialogResult.OK)
        {
          ok = true;
        }
        // The type selector is disposed here, after its result has been read into ok.
        filePropertiesDialog.Dispose();

        if (ok)
        {
          // Label derivation: the element's DomainElementTypeId maps to a standard type name key,
          // TextManager localises it, and GetNewLabel builds the node label from that text.
          aqueryTreeNodeModel.Label = ((QueryTreeNodeModel) aqueryTreeNodeModel).GetNewLabel(
            TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(((DomainQueryElement) aqueryTreeNodeModel.QueryElement).DomainElementTypeId)]);

          // Not the cross you would want to bear, but bridge needed to get file labels properly
          ((QueryTreeEditorModel) treeViewControlQuery.TreeModel).TreeChanged(aqueryTreeNodeModel, TreeNodeChangedType.LabelChanged);

          // The query builder opens for the element whose type was just chosen, in the active
          // scenario.
          QueryBuilderFormModel qbModel = this.QueryManagerUserControlModel.NewQueryBuilderFormModel((DomainQueryElement) aqueryTreeNodeModel.QueryElement, QueryManagerUserControlModel.DomainProject, QueryManagerUserControlModel.DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
          QueryBuilderForm dform = new
            QueryBuilderForm(qbModel);
          
          // Only Cancel undoes the add; any other result keeps the new node.
          if (FormLibrary.ShowDialog(dform, this) == DialogResult.Cancel)
          {
            treeViewControlQuery.TreeModel.RemoveElement(aqueryTreeNodeModel);
            // If the tree was clean before the add, ResetDirty(false) clears the flag that the add
            // and removal raised.
            if (!wasDirty)
            {
              ((QueryTreeEditorModel) treeViewControlQuery.TreeModel).ResetDirty(false);
            }
          }
        }
        else
        {
          // Rejecting the type selector removes the node and restores the clean state the same
          // way.
          treeViewControlQuery.TreeModel.RemoveElement(aqueryTreeNodeModel);
          if (!wasDirty)
          {
            ((QueryTreeEditorModel) treeViewControlQuery.TreeModel).ResetDirty(false);
          }
        }
      }

      // Cleared once the dialogs are done, which re-enables edit notifications in
      // treeViewControlQuery_TreeNodeChanged.
      IsAddingNode = false;
    }

    /// <summary>
    /// Any removal clears the editor model, whichever node was removed.
    /// </summary>
    private void treeViewControlQuery_TreeNodeRemoved(object aobject, TreeNodeRemovedEventArgs e)
    {
      TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "treeViewControlQuery_TreeNodeRemoved");
      QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
    }
    #endregion

    #region Toolbar event handlers

    /// <summary>
    /// Dispatches on the Tag strings set in InitializeComponent, so a Tag and its case label must
    /// match exactly. Separators have no Tag, and a null string falls to the default branch.
    /// </summary>
    private void toolStripQueryManager_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "toolBarQueryManager_ButtonClick");

      switch ((string) e.ClickedItem.Tag)
      {
        // Clicking the New button face only opens its dropdown; the items there do the adding.
        case ("New"):

          ((ToolStripDropDownButton) e.ClickedItem).ShowDropDown();

          break;

        // Deletes only when the tree model allows removal and the user confirms with Yes; the
        // prompt includes the node's label.
        case ("Delete"):

          if (treeViewControlQuery.TreeModel.AllowRemove(treeViewControlQuery.TreeModel.SelectedNodeModel))
          {
            if (MessageBoxLibrary.ShowQuestion(this, TextManager.Current["deleteItemQuestion",
              treeViewControlQuery.TreeModel.GetLabel(treeViewControlQuery.TreeModel.SelectedNodeModel)], TextManager.Current["deleteItemQuestionCaption"]) == DialogResult.Yes)
            {
              treeViewControlQuery.TreeModel.RemoveElement(treeViewControlQuery.TreeModel.SelectedNodeModel);
            }
          }
          break;

        // Only query nodes open the builder here. Unlike EditQuery, this path does not rebuild the
        // editor model afterwards.
        case ("Edit"):
          if (treeViewControlQuery.TreeModel.SelectedNodeModel != null)
          {
            QueryTreeNodeModelBase aqueryTreeNodeModel = (QueryTreeNodeModelBase) treeViewControlQuery.TreeModel.SelectedNodeModel;

            if (aqueryTreeNodeModel.Type == (int)QueryNodeType.File)
            {

              QueryBuilderFormModel querryBuildForm = this.QueryManagerUserControlModel.NewQueryBuilderFormModel((DomainQueryElement) aqueryTreeNodeModel.QueryElement, QueryManagerUserControlModel.DomainProject, QueryManagerUserControlModel.DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
              QueryBuilderForm queryBuilderForm = new QueryBuilderForm(querryBuildForm);
              FormLibrary.ShowDialog(queryBuilderForm, this);
            }
          }
          break;

        // Renaming needs a selection in both the model and the TreeView; BeginEdit starts in-place
        // label editing on the view node.
        case ("Rename"):
          if (treeViewControlQuery.TreeModel.SelectedNodeModel != null && treeViewControlQuery.TreeView.SelectedNode != null)
          {
            if (treeViewControlQuery.TreeModel.AllowLabelEdit(treeViewControlQuery.TreeModel.SelectedNodeModel))
            {
              treeViewControlQuery.TreeView.SelectedNode.BeginEdit();
            }
          }

          break;

        // Runs select-in-drawing only when the item is not reported as pressed. The four dropdown
        // variants run through their own handlers.
        case ("Execute"):
          if (!e.ClickedItem.Pressed)
            HandleSelectInDrawing();
          break;

        // Opens the help table of contents at topic 9009.
        case ("Help"):
          HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TOC, 9009);
          break;

        // Expand and collapse go through the query tree editor model rather than the TreeView
        // directly.
        case ("ExpandAll"):
          this.QueryManagerUserControlModel.QueryTreeEditorModel.ExpandAll();
          break;

        case ("CollapseAll"):
          this.QueryManagerUserControlModel.QueryTreeEditorModel.CollapseAll();
          break;

        // Reached by separators and any item whose Tag has no case; it only writes a trace line.
        default:
          TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "toolBarQueryManager_ButtonClick", "Default button");
          break;
      }
    }

    #endregion

    #region Context menu event handlers

    /// <summary>
    /// Lets the toolbar and double-click reuse the event-handler form with this control as sender.
    /// </summary>
    private void HandleSelectInDrawing()
    {
      HandleSelectInDrawing(this, EventArgs.Empty);
    }

    /// <summary>
    /// Adds the selected query's results to the current drawing selection. It requires an
    /// executable selection and a FeatureManager; otherwise nothing happens. The wait cursor set
    /// here is reset in the result callback's finally block.
    /// </summary>
    void HandleAddToSelection(object sender, EventArgs e)
    {
      if (((QueryTreeNodeModelBase)treeViewControlQuery.TreeModel.SelectedNodeModel).AllowExecute())
      {
        if (FeatureManager != null)
        {
          IQueryElementNodeModel queryElement = ((QueryTreeNodeModelBase)treeViewControlQuery.TreeModel.SelectedNodeModel).QueryElement;
          Cursor = Cursors.WaitCursor;
          QueryManagerUserControlModel.ExecuteQuery(queryElement, this, new QueryResultsDelegate(HandleAddToSelectionQueryResults));
        }
      }
    }

    /// <summary>
    /// Same guard and flow as HandleAddToSelection; the callback removes the results from the
    /// selection.
    /// </summary>
    void HandleRemoveFromSelection(object sender, EventArgs e)
    {
      if (((QueryTreeNodeModelBase)treeViewControlQuery.TreeModel.SelectedNodeModel).AllowExecute())
      {
        if (FeatureManager != null)
        {
          IQueryElementNodeModel queryElement = ((QueryTreeNodeModelBase)treeViewControlQuery.TreeModel.SelectedNodeModel).QueryElement;
          Cursor = Cursors.WaitCursor;
          QueryManagerUserControlModel.ExecuteQuery(queryElement, this, new QueryResultsDelegate(HandleRemoveFromSelectionQueryResults));
        }
      }
    }

    /// <summary>
    /// Same guard and flow; the callback narrows the existing selection to the query results.
    /// </summary>
    void HandleSelectInCurrentSelection(object sender, EventArgs e)
    {
      if (((QueryTreeNodeModelBase)treeViewControlQuery.TreeModel.SelectedNodeModel).AllowExecute())
      {
        if (FeatureManager != null)
        {
          IQueryElementNodeModel queryElement = ((QueryTreeNodeModelBase)treeViewControlQuery.TreeModel.SelectedNodeModel).QueryElement;
          Cursor = Cursors.WaitCursor;
          QueryManagerUserControlModel.ExecuteQuery(queryElement, this, new QueryResultsDelegate(HandleSelectInCurrentSelectionResults));
        }
      }
    }

    /// <summary>
    /// Context-menu Properties raises NotifyActiveSelectionEdited for the current selection.
    /// </summary>
    void HandleQueryProperties(object aobject, EventArgs e)
    {
      NotifyActiveSelectionEdited();
    }

    /// <summary>
    /// The "as" cast yields null for other node types, which EditQuery handles by clearing the
    /// editor model.
    /// </summary>
    void HandleEditQuery(object aobject, EventArgs e)
    {
      EditQuery(treeViewControlQuery.TreeModel.SelectedNodeModel as QueryTreeNodeModelBase);
    }

    /// <summary>
    /// Default execution path, used by the toolbar, the dropdown, the context menu and
    /// double-click. Unlike the other variants, it also records a feature-tracking mark carrying
    /// the query label before executing.
    /// </summary>
    void HandleSelectInDrawing(object aobject, EventArgs e)
    {
      if (((QueryTreeNodeModelBase)treeViewControlQuery.TreeModel.SelectedNodeModel).AllowExecute())
      {
        if (FeatureManager != null)
        {
          IQueryElementNodeModel queryElement = ((QueryTreeNodeModelBase) treeViewControlQuery.TreeModel.SelectedNodeModel).QueryElement;
          Cursor = Cursors.WaitCursor;
          QueryManagerUserControlModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ExecuteQuery, "Query Type", queryElement.Label);
          QueryManagerUserControlModel.ExecuteQuery(queryElement, this, new QueryResultsDelegate(HandleQueryResults));
        }
      }
    }

    /// <summary>
    /// Groups the ids by element type and adds them to the selection. For example, ids [10, 11,
    /// 20], where 10 and 20 are type 5 and 11 is type 7, become {5: [10, 20], 7: [11]}, giving two
    /// SelectionSetItems. A null ids does nothing but reset the cursor.
    /// </summary>
    private void HandleAddToSelectionQueryResults(HmIDCollection ids, string errorMessage)
    {
      try
      {
        if (ids != null)
        {
          IHmIDToObjectDictionary dictionary = new HmIDToObjectHashtable(ids.Count);

          for (int id = 0; id < ids.Count; id++)
          {
            int domainElementID = ids[id];
            int domainElementTypeId = QueryManagerUserControlModel.DomainElementTypeId(domainElementID);

            if (!dictionary.Contains(domainElementTypeId))
            {
              // Each per-type collection is sized to the full result count, the most any single
              // type can hold.
              dictionary[domainElementTypeId] = new HmIDCollection(ids.Count);
            }
            ((HmIDCollection)dictionary[domainElementTypeId]).Add(domainElementID);
          }

          SelectionSetItemCollection selectionsetitems = new SelectionSetItemCollection();
          IHmIDToObjectDictionaryEnumerator enumerator = dictionary.GetEnumerator();

          while (enumerator.MoveNext())
          {
            selectionsetitems.Add(new SelectionSetItem((int) enumerator.Key, (HmIDCollection) enumerator.Value));
          }

          // The feature manager changes the drawing selection first, then the model notifies
          // listeners with the same items.
          this.FeatureManager.AddToSelection(selectionsetitems, QueryManagerUserControlModel.DomainProject);
          QueryManagerUserControlModel.NotifySelectionChanged(selectionsetitems);
        }
      }
      finally
      {
        Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Same grouping as HandleAddToSelectionQueryResults, but the items are removed from the
    /// selection.
    /// </summary>
    private void HandleRemoveFromSelectionQueryResults(HmIDCollection ids, string errorMessage)
    {
      try
      {
        if (ids != null)
        {
          IHmIDToObjectDictionary dictionary = new HmIDToObjectHashtable(ids.Count);

          for (int id = 0; id < ids.Count; id++)
          {
            int domainElementID = ids[id];
            int domainElementTypeId = QueryManagerUserControlModel.DomainElementTypeId(domainElementID);

            if (!dictionary.Contains(domainElementTypeId))
            {
              dictionary[domainElementTypeId] = new HmIDCollection(ids.Count);
            }
            ((HmIDCollection)dictionary[domainElementTypeId]).Add(domainElementID);
          }

          SelectionSetItemCollection selectionsetitems = new SelectionSetItemCollection();
          IHmIDToObjectDictionaryEnumerator enumerator = dictionary.GetEnumerator();

          while (enumerator.MoveNext())
          {
            selectionsetitems.Add(new SelectionSetItem((int) enumerator.Key, (HmIDCollection) enumerator.Value));
          }

          this.FeatureManager.RemoveFromSelection(selectionsetitems, QueryManagerUserControlModel.DomainProject);
          QueryManagerUserControlModel.NotifySelectionChanged(selectionsetitems);
        }
      }
      finally
      {
        Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Same grouping; the results replace the selection through SelectElements and listeners are
    /// notified.
    /// </summary>
    private void HandleQueryResults(HmIDCollection ids, string errorMessage)
    {
      try
      {
        if (ids != null)
        {

          IHmIDToObjectDictionary dictionary = new HmIDToObjectHashtable(ids.Count);

          for (int id = 0; id < ids.Count; id++)
          {
            int domainElementID = ids[id];
            int domainElementTypeId = QueryManagerUserControlModel.DomainElementTypeId(domainElementID);

            if (!dictionary.Contains(domainElementTypeId))
            {
              dictionary[domainElementTypeId] = new HmIDCollection(ids.Count);
            }
            ((HmIDCollection)dictionary[domainElementTypeId]).Add(domainElementID);
          }

          SelectionSetItemCollection selectionsetitems = new SelectionSetItemCollection();
          IHmIDToObjectDictionaryEnumerator enumerator = dictionary.GetEnumerator();

          while (enumerator.MoveNext())
          {
            selectionsetitems.Add(new SelectionSetItem((int) enumerator.Key, (HmIDCollection) enumerator.Value));
          }

          FeatureManager.SelectElements(QueryManagerUserControlModel.DomainProject, selectionsetitems, true);
          QueryManagerUserControlModel.NotifySelectionChanged(selectionsetitems);
        }
      }
      finally
      {
        Cursor = Cursors.Default;
      }
    }
    
    /// <summary>
    /// Groups with a generic Dictionary instead of the hashtable; the result is the same per-type
    /// split. The early return on null still runs the finally block, so the cursor is reset. Unlike
    /// the other callbacks, this one does not call NotifySelectionChanged.
    /// </summary>
    void HandleSelectInCurrentSelectionResults(HmIDCollection ids, string errorMessage)
    {
      try
      {
        if (ids == null)
            return;

        IDictionary<int, HmIDCollection> dict = new Dictionary<int, HmIDCollection>();
        for (int i = 0; i < ids.Count; i++)
        {
            int typeId = QueryManagerUserControlModel.DomainElementTypeId(ids[i]);
            if (!dict.ContainsKey(typeId))
                dict.Add(typeId, new HmIDCollection());
            dict[typeId].Add(ids[i]);
        }

        SelectionSetItemCollection items = new SelectionSetItemCollection();
        foreach (KeyValuePair<int, HmIDCollection> pair in dict)
        {
            items.Add(new SelectionSetItem(pair.Key, pair.Value));
        }
        // items is passed by ref, so the feature manager may replace it; the value is not read
        // afterwards.
        this.FeatureManager.SelectInCurrentSelection(ref items, QueryManagerUserControlModel.DomainProject);
      }
      finally
      {
        Cursor = Cursors.Default;
      }
    }


    /// <summary>
    /// Only LabelChanged is acted on; ExpandedChanged and every other change type return at once.
    /// </summary>
    private void treeViewControlQuery_TreeNodeChanged(object aobject, TreeNodeChangedEventArgs e)
    {
      TreeNodeChangedType atreeNodeChangedType = e.TreeNodeChangedType;

      switch (atreeNodeChangedType)
      {
        case TreeNodeChangedType.ExpandedChanged:
        default:
          return;
        case TreeNodeChangedType.LabelChanged:
          // For a selection with an element, the editor model is cleared, an edit is notified
          // unless a node is being added, and a fresh editor model is set. Outside an add, a
          // rename therefore notifies an edit twice: once here and once after the block.
          if (treeViewControlQuery.TreeModel.SelectedNodeModel != null)
          {
            QueryTreeNodeModelBase selectedNodeModel = (QueryTreeNodeModelBase) treeViewControlQuery.TreeModel.SelectedNodeModel;
            if (selectedNodeModel != null &&
              selectedNodeModel.QueryElementManager != null &&
              selectedNodeModel.QueryElement != null)
            {
              QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
              if (!IsAddingNode)
              {
                NotifyActiveSelectionEdited();
              }
              QueryManagerUserControlModel.SetActiveSelectionEditorModel(
                new QueryElementPropertyGridEditorModel(
                selectedNodeModel.QueryElementManager, null,
                selectedNodeModel.QueryElement.Id));
            }
            else
            {
              QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
            }
          }
          else
          {
            QueryManagerUserControlModel.SetActiveSelectionEditorModel(null);
          }
          if (!IsAddingNode)
          {
            NotifyActiveSelectionEdited();
          }
          break;
      }
    }

    /// <summary>
    /// Rewrites the tree's context menu per node. Editable nodes lose the last default item and
    /// gain Properties, Edit, a separator and the four select actions. Non-editable query and
    /// drawing-query nodes get a replacement menu without Edit, and all other nodes keep the tree's
    /// default menu.
    /// </summary>
    void treeViewControlQuery_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
    {
      QueryTreeNodeModelBase aqueryTreeNodeModel = (QueryTreeNodeModelBase) e.Node;

      if (aqueryTreeNodeModel.AllowEdit())
      {
        // RemoveAt(Count - 1) needs the incoming menu to have at least one item.
        e.ContextMenu.MenuItems.RemoveAt(e.ContextMenu.MenuItems.Count - 1);
        e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["TreeViewProperties"], new EventHandler(this.HandleQueryProperties)));
        e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["TreeViewEdit"], new EventHandler(this.HandleEditQuery)));
        e.ContextMenu.MenuItems.Add("-");
        e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["menuTextSelectInDrawing"], new EventHandler(this.HandleSelectInDrawing)));
        e.ContextMenu.MenuItems.Add(TextManager.Current["AddToSelection"], new EventHandler(HandleAddToSelection));
        e.ContextMenu.MenuItems.Add(TextManager.Current["RemoveFromSelection"], new EventHandler(HandleRemoveFromSelection));
        e.ContextMenu.MenuItems.Add(TextManager.Current["selectionMenuSelectInCurrentSelection"], new EventHandler(HandleSelectInCurrentSelection));
      }
      else
      {
        if (aqueryTreeNodeModel.QueryElement != null)
        {
          if (aqueryTreeNodeModel.QueryElement.QueryNodeType == QueryNodeType.File ||
            aqueryTreeNodeModel.QueryElement.QueryNodeType == QueryNodeType.DrawingQuery)
          {
            // The whole default menu is dropped here, not just its last item.
            e.ContextMenu.MenuItems.Clear();
            e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["TreeViewProperties"], new EventHandler(this.HandleQueryProperties)));
            e.ContextMenu.MenuItems.Add("-");
            e.ContextMenu.MenuItems.Add(new MenuItem(TextManager.Current["menuTextSelectInDrawing"], new EventHandler(this.HandleSelectInDrawing)));
            e.ContextMenu.MenuItems.Add(TextManager.Current["AddToSelection"], new EventHandler(HandleAddToSelection));
            e.ContextMenu.MenuItems.Add(TextManager.Current["RemoveFromSelection"], new EventHandler(HandleRemoveFromSelection));
            e.ContextMenu.MenuItems.Add(TextManager.Current["selectionMenuSelectInCurrentSelection"], new EventHandler(HandleSelectInCurrentSelection));
          }
        }
      }
    }

    /// <summary>
    /// Ignored when the TreeView has no selected node; otherwise it runs the default
    /// select-in-drawing query.
    /// </summary>
    private void HandleTreeView_DoubleClick(object sender, EventArgs e)
    {
      if (this.treeViewControlQuery.TreeView.SelectedNode == null)
        return;

      this.HandleSelectInDrawing();
    }

    #endregion

    #region IMessageHandler Members

    /// <summary>
    /// This control is passed to ExecuteQuery as the message handler, and warnings are shown with
    /// the localised invalid-SQL text before the message.
    /// </summary>
    public void ShowWarning(string astringMessage)
    {
      MessageBoxLibrary.ShowWarning(TextManager.Current["invalidSQLMessage"] + astringMessage,
        TextManager.Current["QueryBuilderError"]);
    }

    #endregion

    #region Project Events
    /// <summary>
    /// This implementation enables of disables the control based on containment
    /// status.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    override protected void HandleProjectEventChannel_ProjectClosed(object sender, ProjectEventArgs e)
    {
      // After the base handler runs, the five action buttons stay on only if the event's project
      // is non-null and still open. Expand, Collapse and Help are not touched.
      base.HandleProjectEventChannel_ProjectClosed(sender, e);
      bool enabled = (e.Project != null && e.Project.IsOpen);

      toolStripDropDownButtonNew.Enabled = enabled;
      toolStripButtonDelete.Enabled = enabled;
      toolStripButtonEdit.Enabled = enabled;
      toolStripSplitButtonExecute.Enabled = enabled;
      toolStripButtonRename.Enabled = enabled;
    }
    #endregion

    #region Project Events
    protected override void HandleProjectEventChannel_ProjectChanged(object sender, ProjectEventArgs e)
    {
      // Controls are refreshed before the base handler; an open, non-null project enables them and
      // anything else disables them.
      RefreshControls(e.Project != null && e.Project.IsOpen);
      base.HandleProjectEventChannel_ProjectChanged(sender, e);
    }
    #endregion

    #region Fields

    private ToolStripEx toolStripQueryManager;
    private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonNew;
    private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
    private System.Windows.Forms.ToolStripButton toolStripButtonRename;
    private System.Windows.Forms.ToolStripButton toolStripButtonEdit;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripButton toolStripButtonExpandAll;
    private System.Windows.Forms.ToolStripButton toolStripButtonCollapseAll;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonExecute;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
    private System.Windows.Forms.ToolStripButton toolStripButtonHelp;
    /// <summary>
    /// The query tree; its TreeModel is assigned in InitializeBindings, and its events are hooked
    /// in InitializeEvents and the constructor.
    /// </summary>
    private TreeViewControlEx treeViewControlQuery;
    /// <summary>
    /// Designer container; it is only disposed in Dispose.
    /// </summary>
    private System.ComponentModel.Container components = null;
    private IFeatureManager m_featureManager = null;
    /// <summary>
    /// Backing field of IsAddingNode; false except while treeViewControlQuery_TreeNodeAdded runs.
    /// </summary>
    private bool m_boolIsAddingNode = false;

    #endregion
  }
}
