/*
 * Shows a tree of storm event groups above a toolbar, and turns clicks on toolbar buttons and menu
 * items into calls on the application control model or into public events for the owning form.
 * InitializeBindings gives the tree its editor model and icons, and shows the New-menu entries for
 * the group types that model has roots for, so it must run before any add, select or library call
 * that uses TreeModel. Every tree change or selection change calls SetupToolbar, which works out
 * which buttons are enabled from the selected node. Library actions ask listeners to commit the
 * selected node, call the control model and then raise follow-up events. Import, export and
 * connect detach the tree's selection handler while they run and reattach it in a finally block.
 */
using System;

namespace Syrofen.StormSewer.Components.StormEvents
{
   /// <summary>
   /// Forwards events from the inner TreeViewControlEx to its own public events, so owners
   /// subscribe here rather than to the inner tree.
   /// </summary>
   public class IDFStormEventsTreeViewControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl
   {
      /// <summary>
      /// This event is called when the TreeNode's Selection is changed.
      /// </summary>
      public event Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;
      
      /// <summary>
      /// This event is Raised when a TreeNode has been removed from the tree.
      /// </summary>
      public event Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler TreeNodeRemoved;

      /// <summary>
      /// This event is raised when the user presses the report button while a tree node is selected.
      /// </summary>
      public event Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler TreeNodeReported;

      /// <summary>
      /// This event is raised to ask whether results are available.
      /// </summary>
      public event HasResultsDelegate HasResults;

      /// <summary>
      /// This event is called when a storm event group is about to be synchronized.
      /// </summary>
      public event Syrofen.StormSewer.Support.StormEvents.BeforeSynchronizationDelegate BeforeSynchronization;

      /// <summary>
      /// This event is called after the storm event group is synchronized.
      /// </summary>
      public event EventHandler AfterSynchronization;

      /// <summary>
      /// This event is called after a storm event group has been synchronized.
      /// </summary>
      public event Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler SynchronizationCompleted;

      /// <summary>
      /// This event is raised after a TreeNode has been successfully imported.
      /// </summary>
      public event Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler TreeNodeImported;
      
      /// <summary>
      /// This event is raised when the data of the selected node should be committed.
      /// </summary>
      public event Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler TreeNodeCommitRequested;

      /// <summary>
      /// This event is raised when the user clicks on the toolstrip items.
      /// </summary>
      public event EventHandler ToolbarClicked;
      
      /// <summary>
      /// The inner tree. Its TreeModel is null from InitializeComponent until InitializeBindings
      /// assigns the editor model, so members that read TreeModel must not run before then.
      /// </summary>
      private Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx treeViewControlStormEvents;
      private System.Windows.Forms.ToolStrip toolStripStormEvents;
      private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonNew;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTimeDepth;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTimeIntensity;
      private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemUserDefinedTable;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemHydro35;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemIDFTableEquation;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemIDFCurveEquation;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemIDFPolynomialEquation;
      private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
      private System.Windows.Forms.ToolStripButton toolStripButtonRename;
      private System.Windows.Forms.ToolStripButton toolStripButtonReport;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
      private System.Windows.Forms.ToolStripButton toolStripButtonImport;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
      private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButtonSynchronize;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemBrowseLibrary;
      private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSynchFromLibrary;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSynchToLibrary;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemImportFromLibrary;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExportToLibrary;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemConnectToLibrary;
      /// <summary>
      /// Declared public, unlike the other menu items, so code outside this class can reach this
      /// New-menu entry directly.
      /// </summary>
      public System.Windows.Forms.ToolStripMenuItem uKStandardToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem rainFileToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem australianRainfallAndRunoff2016ToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem floodEstimationHandbookUnitedKingdomToolStripMenuItem;


      /// <summary>
      /// Designer container released in Dispose. InitializeComponent never assigns it, so it can be
      /// null, and Dispose checks for that.
      /// </summary>
      private System.ComponentModel.Container components;

      public IDFStormEventsTreeViewControl()
      {
         // Builds only the designer layout and the resource-driven properties. Model-dependent
         // setup happens later in the overridden Initialize methods.
         InitializeComponent();
      }

      protected override void Dispose( bool disposing )
      {
         // The designer container is released only on managed disposal. The base call runs in both
         // cases so the base control still cleans up.
         if ( disposing && (components != null) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IDFStormEventsTreeViewControl));
         this.treeViewControlStormEvents = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
         this.toolStripStormEvents = new System.Windows.Forms.ToolStrip();
         this.toolStripDropDownButtonNew = new System.Windows.Forms.ToolStripDropDownButton();
         this.toolStripMenuItemTimeDepth = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemTimeIntensity = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripMenuItemUserDefinedTable = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemHydro35 = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemIDFTableEquation = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemIDFCurveEquation = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemIDFPolynomialEquation = new System.Windows.Forms.ToolStripMenuItem();
         this.rainFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.uKStandardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.australianRainfallAndRunoff2016ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
         this.toolStripButtonRename = new System.Windows.Forms.ToolStripButton();
         this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripDropDownButtonSynchronize = new System.Windows.Forms.ToolStripDropDownButton();
         this.toolStripMenuItemBrowseLibrary = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripMenuItemSynchFromLibrary = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemSynchToLibrary = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemImportFromLibrary = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemExportToLibrary = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemConnectToLibrary = new System.Windows.Forms.ToolStripMenuItem();
         this.floodEstimationHandbookUnitedKingdomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripStormEvents.SuspendLayout();
         this.SuspendLayout();
         // 
         // treeViewControlStormEvents
         // 
         this.treeViewControlStormEvents.BackColor = System.Drawing.SystemColors.Window;
         this.treeViewControlStormEvents.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
         resources.ApplyResources(this.treeViewControlStormEvents, "treeViewControlStormEvents");
         this.treeViewControlStormEvents.EditAfterAdd = true;
         this.treeViewControlStormEvents.Name = "treeViewControlStormEvents";
         this.treeViewControlStormEvents.ReflectChildOrder = false;
         this.treeViewControlStormEvents.TreeModel = null;
         this.treeViewControlStormEvents.TreeViewImageList = null;
         this.treeViewControlStormEvents.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(this.treeViewControlStormEvents_TreeNodeSelectionChanged);
         this.treeViewControlStormEvents.TreeNodeAdded += new Syrofen.Framework.Adapting.TreeNodeAddedEventHandler(this.treeViewControlStormEvents_TreeNodeAdded);
         this.treeViewControlStormEvents.TreeNodeRemoved += new Syrofen.Framework.Adapting.TreeNodeRemovedEventHandler(this.treeViewControlStormEvents_TreeNodeRemoved);
         this.treeViewControlStormEvents.TreeNodeChanged += new Syrofen.Framework.Adapting.TreeNodeChangedEventHandler(this.treeViewControlStormEvents_TreeNodeChanged);
         this.treeViewControlStormEvents.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControlStormEvents_TreeNodeMenuRequested);
         this.treeViewControlStormEvents.ConfirmDeleteRequested += new System.ComponentModel.CancelEventHandler(this.treeViewControlStormEvents_ConfirmDeleteRequested);
         this.treeViewControlStormEvents.Enter += new System.EventHandler(this.treeViewControlStormEvents_Enter);
         // 
         // toolStripStormEvents
         // 
         this.toolStripStormEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.toolStripStormEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonNew,
            this.toolStripButtonDelete,
            this.toolStripButtonRename,
            this.toolStripButtonReport,
            this.toolStripSeparator1,
            this.toolStripButtonImport,
            this.toolStripSeparator2,
            this.toolStripDropDownButtonSynchronize});
         resources.ApplyResources(this.toolStripStormEvents, "toolStripStormEvents");
         this.toolStripStormEvents.Name = "toolStripStormEvents";
         this.toolStripStormEvents.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripStormEvents_ItemClicked);
         // 
         // toolStripDropDownButtonNew
         // 
         this.toolStripDropDownButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripDropDownButtonNew.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemTimeDepth,
            this.toolStripMenuItemTimeIntensity,
            this.toolStripMenuItem1,
            this.toolStripMenuItemUserDefinedTable,
            this.toolStripMenuItemHydro35,
            this.toolStripMenuItemIDFTableEquation,
            this.toolStripMenuItemIDFCurveEquation,
            this.toolStripMenuItemIDFPolynomialEquation,
            this.rainFileToolStripMenuItem,
            this.uKStandardToolStripMenuItem,
            this.australianRainfallAndRunoff2016ToolStripMenuItem,
            this.floodEstimationHandbookUnitedKingdomToolStripMenuItem});
         resources.ApplyResources(this.toolStripDropDownButtonNew, "toolStripDropDownButtonNew");
         this.toolStripDropDownButtonNew.Name = "toolStripDropDownButtonNew";
         // 
         // toolStripMenuItemTimeDepth
         // 
         this.toolStripMenuItemTimeDepth.Name = "toolStripMenuItemTimeDepth";
         resources.ApplyResources(this.toolStripMenuItemTimeDepth, "toolStripMenuItemTimeDepth");
         this.toolStripMenuItemTimeDepth.Click += new System.EventHandler(this.menuItemTimeDepth_Click);
         // 
         // toolStripMenuItemTimeIntensity
         // 
         this.toolStripMenuItemTimeIntensity.Name = "toolStripMenuItemTimeIntensity";
         resources.ApplyResources(this.toolStripMenuItemTimeIntensity, "toolStripMenuItemTimeIntensity");
         this.toolStripMenuItemTimeIntensity.Click += new System.EventHandler(this.menuItemTimeIntensity_Click);
         // 
         // toolStripMenuItem1
         // 
         this.toolStripMenuItem1.Name = "toolStripMenuItem1";
         resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
         // 
         // toolStripMenuItemUserDefinedTable
         // 
         this.toolStripMenuItemUserDefinedTable.Name = "toolStripMenuItemUserDefinedTable";
         resources.ApplyResources(this.toolStripMenuItemUserDefinedTable, "toolStripMenuItemUserDefinedTable");
         this.toolStripMenuItemUserDefinedTable.Click += new System.EventHandler(this.menuItemIDFTable_Click);
         // 
         // toolStripMenuItemHydro35
         // 
         this.toolStripMenuItemHydro35.Name = "toolStripMenuItemHydro35";
         resources.ApplyResources(this.toolStripMenuItemHydro35, "toolStripMenuItemHydro35");
         this.toolStripMenuItemHydro35.Click += new System.EventHandler(this.menuItemHydro35_Click);
         // 
         // toolStripMenuItemIDFTableEquation
         // 
         this.toolStripMenuItemIDFTableEquation.Name = "toolStripMenuItemIDFTableEquation";
         resources.ApplyResources(this.toolStripMenuItemIDFTableEquation, "toolStripMenuItemIDFTableEquation");
         this.toolStripMenuItemIDFTableEquation.Click += new System.EventHandler(this.menuItemTableEquation_Click);
         // 
         // toolStripMenuItemIDFCurveEquation
         // 
         this.toolStripMenuItemIDFCurveEquation.Name = "toolStripMenuItemIDFCurveEquation";
         resources.ApplyResources(this.toolStripMenuItemIDFCurveEquation, "toolStripMenuItemIDFCurveEquation");
         this.toolStripMenuItemIDFCurveEquation.Click += new System.EventHandler(this.menuItemIDFCurveEquation_Click);
         // 
         // toolStripMenuItemIDFPolynomialEquation
         // 
         this.toolStripMenuItemIDFPolynomialEquation.Name = "toolStripMenuItemIDFPolynomialEquation";
         resources.ApplyResources(this.toolStripMenuItemIDFPolynomialEquation, "toolStripMenuItemIDFPolynomialEquation");
         this.toolStripMenuItemIDFPolynomialEquation.Click += new System.EventHandler(this.menuItemIDFLogPolynomial_Click);
         // 
         // rainFileToolStripMenuItem
         // 
         this.rainFileToolStripMenuItem.Name = "rainFileToolStripMenuItem";
         resources.ApplyResources(this.rainFileToolStripMenuItem, "rainFileToolStripMenuItem");
         this.rainFileToolStripMenuItem.Click += new System.EventHandler(this.rainFileToolStripMenuItem_Click);
         // 
         // uKStandardToolStripMenuItem
         // 
         resources.ApplyResources(this.uKStandardToolStripMenuItem, "uKStandardToolStripMenuItem");
         this.uKStandardToolStripMenuItem.Name = "uKStandardToolStripMenuItem";
         this.uKStandardToolStripMenuItem.Click += new System.EventHandler(this.uKStandardToolStripMenuItem_Click);
         // 
         // australianRainfallAndRunoff2016ToolStripMenuItem
         // 
         this.australianRainfallAndRunoff2016ToolStripMenuItem.Name = "australianRainfallAndRunoff2016ToolStripMenuItem";
         resources.ApplyResources(this.australianRainfallAndRunoff2016ToolStripMenuItem, "australianRainfallAndRunoff2016ToolStripMenuItem");
         this.australianRainfallAndRunoff2016ToolStripMenuItem.Click += new System.EventHandler(this.australianRainfallAndRunoff2016ToolStripMenuItem_Click);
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
         // toolStripButtonReport
         // 
         this.toolStripButtonReport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
         this.toolStripButtonReport.Name = "toolStripButtonReport";
         this.toolStripButtonReport.Tag = "Report";
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
         // 
         // toolStripButtonImport
         // 
         this.toolStripButtonImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         resources.ApplyResources(this.toolStripButtonImport, "toolStripButtonImport");
         this.toolStripButtonImport.Name = "toolStripButtonImport";
         this.toolStripButtonImport.Tag = "Import";
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
         // 
         // toolStripDropDownButtonSynchronize
         // 
         this.toolStripDropDownButtonSynchronize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.toolStripDropDownButtonSynchronize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemBrowseLibrary,
            this.toolStripMenuItem2,
            this.toolStripMenuItemSynchFromLibrary,
            this.toolStripMenuItemSynchToLibrary,
            this.toolStripMenuItemImportFromLibrary,
            this.toolStripMenuItemExportToLibrary,
            this.toolStripMenuItemConnectToLibrary});
         resources.ApplyResources(this.toolStripDropDownButtonSynchronize, "toolStripDropDownButtonSynchronize");
         this.toolStripDropDownButtonSynchronize.Name = "toolStripDropDownButtonSynchronize";
         this.toolStripDropDownButtonSynchronize.Tag = "Synchronize";
         // 
         // toolStripMenuItemBrowseLibrary
         // 
         this.toolStripMenuItemBrowseLibrary.Name = "toolStripMenuItemBrowseLibrary";
         resources.ApplyResources(this.toolStripMenuItemBrowseLibrary, "toolStripMenuItemBrowseLibrary");
         this.toolStripMenuItemBrowseLibrary.Click += new System.EventHandler(this.menuItemBrowseEngineeringLibrary_Click);
         // 
         // toolStripMenuItem2
         // 
         this.toolStripMenuItem2.Name = "toolStripMenuItem2";
         resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
         // 
         // toolStripMenuItemSynchFromLibrary
         // 
         this.toolStripMenuItemSynchFromLibrary.Name = "toolStripMenuItemSynchFromLibrary";
         resources.ApplyResources(this.toolStripMenuItemSynchFromLibrary, "toolStripMenuItemSynchFromLibrary");
         this.toolStripMenuItemSynchFromLibrary.Click += new System.EventHandler(this.menuItemSynchFromLibrary_Click);
         // 
         // toolStripMenuItemSynchToLibrary
         // 
         this.toolStripMenuItemSynchToLibrary.Name = "toolStripMenuItemSynchToLibrary";
         resources.ApplyResources(this.toolStripMenuItemSynchToLibrary, "toolStripMenuItemSynchToLibrary");
         this.toolStripMenuItemSynchToLibrary.Click += new System.EventHandler(this.menuItemSyncToLibrary_Click);
         // 
         // toolStripMenuItemImportFromLibrary
         // 
         this.toolStripMenuItemImportFromLibrary.Name = "toolStripMenuItemImportFromLibrary";
         resources.ApplyResources(this.toolStripMenuItemImportFromLibrary, "toolStripMenuItemImportFromLibrary");
         this.toolStripMenuItemImportFromLibrary.Click += new System.EventHandler(this.menuItemImportFromLibrary_Click);
         // 
         // toolStripMenuItemExportToLibrary
         // 
         this.toolStripMenuItemExportToLibrary.Name = "toolStripMenuItemExportToLibrary";
         resources.ApplyResources(this.toolStripMenuItemExportToLibrary, "toolStripMenuItemExportToLibrary");
         this.toolStripMenuItemExportToLibrary.Click += new System.EventHandler(this.menuItemExportToLibrary_Click);
         // 
         // toolStripMenuItemConnectToLibrary
         // 
         this.toolStripMenuItemConnectToLibrary.Name = "toolStripMenuItemConnectToLibrary";
         resources.ApplyResources(this.toolStripMenuItemConnectToLibrary, "toolStripMenuItemConnectToLibrary");
         this.toolStripMenuItemConnectToLibrary.Click += new System.EventHandler(this.menuItemConnectToLibrary_Click);
         // 
         // floodEstimationHandbookUnitedKingdomToolStripMenuItem
         // 
         this.floodEstimationHandbookUnitedKingdomToolStripMenuItem.Name = "floodEstimationHandbookUnitedKingdomToolStripMenuItem";
         resources.ApplyResources(this.floodEstimationHandbookUnitedKingdomToolStripMenuItem, "floodEstimationHandbookUnitedKingdomToolStripMenuItem");
         this.floodEstimationHandbookUnitedKingdomToolStripMenuItem.Click += new System.EventHandler(this.floodEstimationHandbookUnitedKingdomToolStripMenuItem_Click);
         // 
         // IDFStormEventsTreeViewControl
         // 
         this.Controls.Add(this.treeViewControlStormEvents);
         this.Controls.Add(this.toolStripStormEvents);
         this.Name = "IDFStormEventsTreeViewControl";
         resources.ApplyResources(this, "$this");
         this.toolStripStormEvents.ResumeLayout(false);
         this.toolStripStormEvents.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion

      /// <summary>
      /// Lets the tree's stored confirmation prompt decide whether a delete goes ahead.
      /// </summary>
      void treeViewControlStormEvents_ConfirmDeleteRequested(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // Whatever the prompt handler returns becomes Cancel, so a true result stops the deletion
         // under CancelEventArgs rules.
         e.Cancel = this.treeViewControlStormEvents.StandardStoredConfirmationDeletePromptHandler();
      }

      public void SelectNodeByID( int id )
      {
         // Selection by id is handled by the control model, not by the tree control. The control
         // model decides what the id matches.
         IDFStormEventsTreeViewControlModel.SelectNodeByID( id );
      }
     
      /// <summary>
      /// Runs the base load first, because the check below reads UserControlModel, which comes from
      /// that load.
      /// </summary>
      public override void LoadUserControl( Syrofen.Framework.Application.SyrofenContainerControlModel amodelUserControl )
      {
         base.LoadUserControl (amodelUserControl);

         // Only for this one product value is the New drop-down trimmed. Other products keep every
         // entry.
         if ( UserControlModel.ApplicationDescription.HmiProduct == (int)Syrofen.Support.Support.HmiProductBeta.Declivit )
         {
            // With the designer order, three calls to RemoveAt(0) remove Time-Depth,
            // Time-Intensity and the separator after them. Each removal shifts the rest up, so
            // index 0 names the next item each time. Entries removed here no longer appear, even
            // if InitializeBindings later sets them visible.
            this.toolStripDropDownButtonNew.DropDown.Items.RemoveAt(0);
            this.toolStripDropDownButtonNew.DropDown.Items.RemoveAt( 0 );
            this.toolStripDropDownButtonNew.DropDown.Items.RemoveAt( 0 );
         }
      }

      /// <summary>
      /// Counts only top-level nodes, so a tree with only root folders still counts as having
      /// nodes.
      /// </summary>
      public bool HasNodes()
      {
         return (this.treeViewControlStormEvents.TreeView.Nodes.Count > 0);
      }
      
      /// <summary>
      /// Returns the number of direct children of the selected node. Grandchildren are not counted,
      /// and the result is 0 when nothing is selected.
      /// </summary>
      public int ChildrenCount()
      {
         if ( this.treeViewControlStormEvents.TreeView.SelectedNode != null )
         {
            return this.treeViewControlStormEvents.TreeView.SelectedNode.Nodes.Count;
         }
         else
         {
            return 0;
         }
      }
      
      /// <summary>
      /// Adds a new element of the given group type under that type's root node. The cast requires
      /// TreeModel to be the storm-events editor model assigned in InitializeBindings.
      /// </summary>
      public Syrofen.Framework.Adapting.ITreeNodeModel AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType groupType )
      {
         // The group type's integer value does two jobs: it picks the root node from the editor
         // model and it is the element kind passed to AddElement.
         if (this.treeViewControlStormEvents.TreeModel.AddElement(((Syrofen.StormSewer.EditorModel.StormEvents.IDFStormEventsTreeViewEditorModel)treeViewControlStormEvents.TreeModel).GetRootTreeNodeModel((int)groupType), (int)groupType ) == true)
         {
            // Returns whatever node the tree model reports as selected after a successful add, not
            // a value returned by AddElement itself. A failed add returns null.
            return this.treeViewControlStormEvents.TreeModel.SelectedNodeModel;
         }
         else
         {
            return null;
         }
      }
      
      /// <summary>
      /// Order matters: the image list and the model are set before InitializeTree builds the
      /// nodes, and SetupToolbar runs last so the toolbar state matches the freshly built tree.
      /// </summary>
      protected override void InitializeBindings()
      {
         // Tree icons are addressed by position, so the order folder, curve, synced curve fixes
         // their indexes at 0, 1 and 2. Inserting an icon would shift every later one.
         System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
         imageList.Images.Add( (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "folderclosed" ]);
         imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "rainfallcurve" ]);
         imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "rainfallcurvesynced" ]);
          
         this.treeViewControlStormEvents.TreeViewImageList = imageList;
         this.treeViewControlStormEvents.TreeModel = IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel;
         // Builds the visible nodes from the model just assigned. Calling it before TreeModel is
         // set would leave nothing to build from.
         this.treeViewControlStormEvents.InitializeTree();

         // Shows a New-menu entry only for group types that have a root node in the editor model.
         // Entries whose type has no root keep the visibility they got from the resources.
         foreach ( Syrofen.Framework.Adapting.ITreeNodeModel model in IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.GetRootTreeNodeModels() )
         {
            switch ( (int)model.Identifier )
            {
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.Depth: 
                  toolStripMenuItemTimeDepth.Visible = true;             
                  break;
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.Intensity:
                  toolStripMenuItemTimeIntensity.Visible = true;
                  break;
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.IdfTable:
                  toolStripMenuItemUserDefinedTable.Visible = true;
                  break; 
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.Hydro35:
                  toolStripMenuItemHydro35.Visible = true;
                  break; 
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.TableEquation:
                  toolStripMenuItemIDFTableEquation.Visible = true;
                  break; 
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.IdfCurveEquation:
                  toolStripMenuItemIDFCurveEquation.Visible = true;
                  break;
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.IdfLogPolynomial:
                  toolStripMenuItemIDFPolynomialEquation.Visible = true;
                  break;
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.RainFile:
                  rainFileToolStripMenuItem.Visible = true;
                  break;
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.UKStandard:
                  uKStandardToolStripMenuItem.Visible = true;
                  break;
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.AustralianRainfall:
                  australianRainfallAndRunoff2016ToolStripMenuItem.Visible = true;
                  break;
               case (int)Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.FloodEstimationUK:
                  floodEstimationHandbookUnitedKingdomToolStripMenuItem.Visible = true;
                  break;
               // Root identifiers with no matching menu entry are ignored.
               default:
                  break;
            }
         }

             
         // No node is selected yet at this point in the normal case, so this mainly disables the
         // selection-dependent buttons.
         SetupToolbar();
      }
      
      protected override void InitializeEvents()
      {
         // Pairs with DisposeEvents. Subscribing twice without disposing would make each
         // synchronization run the handler twice.
         IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.AfterSynchronization += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(IDFStormEventsTreeViewEditorModel_AfterSynchronization);
      }
      
      protected override void DisposeEvents()
      {
         // Removing with a new delegate instance works because C# delegates compare equal when
         // they have the same target and method.
         IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.AfterSynchronization -= new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(IDFStormEventsTreeViewEditorModel_AfterSynchronization);
      }
      
      protected override void InitializeText()
      {
         // Sets tooltips for the image-only toolbar buttons and text for the menu items from the
         // text manager. Separators get no text.
         this.toolStripDropDownButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolTipNewStormEventGroup" ];
         this.toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolTipDelete" ];
         this.toolStripButtonRename.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolTipRename" ];
         this.toolStripButtonReport.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolTipReport" ];
         this.toolStripDropDownButtonSynchronize.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolTipEngineeringLibraries" ];
         this.toolStripButtonImport.ToolTipText = Syrofen.Support.Support.TextManager.Current[ "toolBarButtonImport" ];
         this.toolStripMenuItemTimeDepth.Text = Syrofen.Support.Support.TextManager.Current[ "menuItemTimeDepth" ];
         this.toolStripMenuItemTimeIntensity.Text = Syrofen.Support.Support.TextManager.Current[ "menuItemTimeIntensity" ];
         this.toolStripMenuItemBrowseLibrary.Text = Syrofen.Support.Support.TextManager.Current[ "menuItemBrowseEngineeringLibrary" ];
         this.toolStripMenuItemExportToLibrary.Text = Syrofen.Support.Support.TextManager.Current[ "menuItemExportToLibrary" ];
         this.toolStripMenuItemConnectToLibrary.Text = Syrofen.Support.Support.TextManager.Current[ "supportelementConnectTo" ];
         this.toolStripMenuItemHydro35.Text = Syrofen.Support.Support.TextManager.Current["menuItemHydro35"];
         this.toolStripMenuItemIDFCurveEquation.Text = Syrofen.Support.Support.TextManager.Current["menuItemIDFCurveEquation"];
         this.toolStripMenuItemIDFPolynomialEquation.Text = Syrofen.Support.Support.TextManager.Current["menuItemIDFLogPolynomial"];
         this.toolStripMenuItemUserDefinedTable.Text = Syrofen.Support.Support.TextManager.Current["menuItemIDFTable"];
         this.toolStripMenuItemImportFromLibrary.Text = Syrofen.Support.Support.TextManager.Current["menuItemImportFromLibrary"];
         this.toolStripMenuItemSynchFromLibrary.Text = Syrofen.Support.Support.TextManager.Current["menuItemSynchFromLibrary"];
         this.toolStripMenuItemSynchToLibrary.Text = Syrofen.Support.Support.TextManager.Current["menuItemSyncToLibrary"];
         this.toolStripMenuItemIDFTableEquation.Text = Syrofen.Support.Support.TextManager.Current["menuItemTableEquation"]; ;
         this.rainFileToolStripMenuItem.Text = Syrofen.Support.Support.TextManager.Current["menuItemRainFile"];
         this.uKStandardToolStripMenuItem.Text = Syrofen.Support.Support.TextManager.Current["menuItemUKStandard"];
         this.australianRainfallAndRunoff2016ToolStripMenuItem.Text = Syrofen.Support.Support.TextManager.Current["menuItemAustralianRainfall"];
         this.floodEstimationHandbookUnitedKingdomToolStripMenuItem.Text = Syrofen.Support.Support.TextManager.Current["menuItemFloodEstimationUK"];
      }
      
      /// <summary>
      /// Sets the toolbar icons separately from the tree icons set in InitializeBindings.
      /// </summary>
      protected override void InitializeVisually()
      {
         System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
         imageList.Images.Add( (System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "new" ]);
         imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "delete" ]);
         imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "rename" ]);
         imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "report" ]);
         imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "engineeringlibrary" ]);
         imageList.Images.Add((System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current[ "import" ]);

         // The ImageIndex values below must match the order of the Add calls above: new 0, delete
         // 1, rename 2, report 3, engineering library 4, import 5.
         this.toolStripStormEvents.ImageList = imageList;
         this.toolStripDropDownButtonNew.ImageIndex = 0;
         this.toolStripButtonDelete.ImageIndex = 1;
         this.toolStripButtonRename.ImageIndex = 2;
         this.toolStripButtonReport.ImageIndex = 3;
         this.toolStripDropDownButtonSynchronize.ImageIndex = 4;
         this.toolStripButtonImport.ImageIndex = 5;
      }
      
      /// <summary>
      /// Intentionally left empty: toolbar state is kept current by SetupToolbar instead.
      /// </summary>
      protected override void RefreshBoundControls()
      {         
      }
      
      /// <summary>
      /// Every On... helper raises its event only when at least one handler is attached, so raising
      /// with no subscribers does nothing.
      /// </summary>
      private void OnTreeNodeSelectionChanged( Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e )
      {
         if ( TreeNodeSelectionChanged != null )
         {
            TreeNodeSelectionChanged( this, e );
         }
      }

      private void OnTreeNodeRemoved( Syrofen.Framework.Adapting.TreeNodeRemovedEventArgs e )
      {
         if ( TreeNodeRemoved != null )
         {
            TreeNodeRemoved( this, e );
         }
      }

      private void OnTreeNodeReported( Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e )
      {
         if ( TreeNodeReported != null )
         {
            TreeNodeReported( this, e );
         }
      }

      private void OnTreeNodeImported(Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
      {
         if (TreeNodeImported != null)
         {
            TreeNodeImported(this, e);
         }
      }

      private void OnToolbarClicked()
      {
         if ( ToolbarClicked != null )
         {
            ToolbarClicked(this, EventArgs.Empty);
         }
      }

      private void OnTreeNodeCommitRequested( Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
      {
         if ( TreeNodeCommitRequested != null)
         {
            TreeNodeCommitRequested( this, e );
         }
      }
      
      /// <summary>
      /// With no subscriber this yields false. With one or more, the delegate's return value is
      /// used, which for a multicast delegate is the last handler's result.
      /// </summary>
      private bool OnHasResults()
      {
         return (this.HasResults != null && this.HasResults());
      }
     
      private void OnBeforeSynchronization( Syrofen.StormSewer.Support.StormEvents.BeforeSynchronizationEventArgs e )
      {
         if ( this.BeforeSynchronization != null )
         {
            this.BeforeSynchronization( this, e );
         }
      }

      private void OnAfterSynchronization()
      {
         if ( AfterSynchronization != null )
         {
            AfterSynchronization( this, EventArgs.Empty );
         }
      }
      
      private void OnSynchronizationCompleted( Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
      {
         if (SynchronizationCompleted != null)
         {
            SynchronizationCompleted( this, e );
         }
      }
      
      /// <summary>
      /// Recomputes which buttons are enabled from the currently selected node model. It is called
      /// after every tree or library change so the toolbar never reflects an outdated selection.
      /// </summary>
      private void SetupToolbar()
      {
         Syrofen.Framework.Adapting.ITreeNodeModel selectedNodeModel = treeViewControlStormEvents.TreeModel.SelectedNodeModel;
         // This cast succeeds for null, but throws if the selected model is not an
         // IDFStormEventTreeNodeModelBase.
         Syrofen.StormSewer.EditorModel.StormEvents.IDFStormEventTreeNodeModelBase model = (Syrofen.StormSewer.EditorModel.StormEvents.IDFStormEventTreeNodeModelBase)selectedNodeModel;

         // Delete requires a selection that the model allows to be removed and that has no
         // children. For example, a group folder that still holds events stays undeletable until
         // it is empty.
         this.toolStripButtonDelete.Enabled = (selectedNodeModel != null && treeViewControlStormEvents.TreeModel.AllowRemove( selectedNodeModel ) && !(treeViewControlStormEvents.TreeModel.GetHasChildren( selectedNodeModel)));
         // Rename is decided by the model alone, and the model also receives null when nothing is
         // selected. The export and connect items below reuse this result, so this line must stay
         // before them.
         this.toolStripButtonRename.Enabled = treeViewControlStormEvents.TreeModel.AllowLabelEdit( selectedNodeModel);
         // Report needs a selected leaf that has a parent, so root folders cannot be reported.
         // Thanks to short-circuit evaluation, model.Parent is read only when a node is selected.
         this.toolStripButtonReport.Enabled = (selectedNodeModel != null && !treeViewControlStormEvents.TreeModel.GetHasChildren( selectedNodeModel ) && model.Parent != null);
         // Import is decided by the node's own CanImport flag.
         this.toolStripButtonImport.Enabled = (selectedNodeModel != null && ((Syrofen.StormSewer.EditorModel.StormEvents.IDFStormEventTreeNodeModelBase)selectedNodeModel).CanImport);

         this.toolStripMenuItemBrowseLibrary.Enabled = true;
         // Synchronizing in either direction is allowed only when the selected node is already
         // connected to a library element. Both items use the same test.
         this.toolStripMenuItemSynchToLibrary.Enabled = (selectedNodeModel != null && ((Syrofen.Framework.Adapting.ISynchronizableTreeEditorModel)treeViewControlStormEvents.TreeModel).IsSupportElementConnected((Syrofen.Framework.Adapting.ISynchronizableTreeNodeModel)selectedNodeModel));
         this.toolStripMenuItemSynchFromLibrary.Enabled = (selectedNodeModel != null && ((Syrofen.Framework.Adapting.ISynchronizableTreeEditorModel)treeViewControlStormEvents.TreeModel).IsSupportElementConnected((Syrofen.Framework.Adapting.ISynchronizableTreeNodeModel)selectedNodeModel));
         this.toolStripMenuItemImportFromLibrary.Enabled = true;         
         // Export and connect follow the Rename button's state, so they are enabled exactly when a
         // selected node allows label editing.
         this.toolStripMenuItemExportToLibrary.Enabled = (selectedNodeModel != null && toolStripButtonRename.Enabled);
         this.toolStripMenuItemConnectToLibrary.Enabled = (selectedNodeModel != null  && toolStripButtonRename.Enabled);
      }
     
      /// <summary>
      /// Typed view of the base class's UserControlModel. The cast throws if a different model type
      /// was loaded.
      /// </summary>
      private Syrofen.StormSewer.Application.StormEvents.IDFStormEventsTreeViewControlModel IDFStormEventsTreeViewControlModel
      {
         get
         {
            return (Syrofen.StormSewer.Application.StormEvents.IDFStormEventsTreeViewControlModel)UserControlModel;
         }
      }

      /// <summary>
      /// Handles clicks on top-level toolbar items. Items inside drop-downs raise their own Click
      /// handlers instead.
      /// </summary>
      private void toolStripStormEvents_ItemClicked( object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e )
      {
         // Owners hear about the click before the action runs, for every top-level item clicked.
         OnToolbarClicked();

         // Items are told apart by the string in Tag. Items whose Tag is null cast to null and
         // match no case, so only the event raised above happens for them.
         switch ( (string)e.ClickedItem.Tag )
         {
            case ( "New" ):
               ( (System.Windows.Forms.ToolStripDropDownButton)e.ClickedItem ).ShowDropDown();
               break;

            case ( "Delete" ):
               treeViewControlStormEvents.DeleteSelectedNode();
               break;

            case ( "Rename" ):
               // Starts in-place label editing on the selected node. Without a selection the click
               // does nothing.
               if ( treeViewControlStormEvents.TreeView.SelectedNode != null )
               {
                  treeViewControlStormEvents.TreeView.SelectedNode.BeginEdit();
               }
               break;

            case ( "Report" ):
               // The event carries the selected model and null as its second argument. The Report
               // button is enabled only while a parented leaf is selected.
               Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs eNodeSelection = new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs(this.treeViewControlStormEvents.TreeModel.SelectedNodeModel, null);
               OnTreeNodeReported( eNodeSelection );
               break;

            case ( "EngineeringLibraries" ):
               ( (System.Windows.Forms.ToolStripDropDownButton)e.ClickedItem ).ShowDropDown();
               break;

            case ( "Import" ):
               // Only signals the owner with the selected node. The import itself is not done
               // here.
               OnTreeNodeImported( new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs( this.treeViewControlStormEvents.TreeModel.SelectedNodeModel, null ) );
               break;
          }
      }
      
      /// <summary>
      /// Left empty, so the tree shows no node context menu from this control.
      /// </summary>
      private void treeViewControlStormEvents_TreeNodeMenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuEventArgs e)
      {         
      }

      private void treeViewControlStormEvents_TreeNodeSelectionChanged( object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e )
      {
         // While the editor model is synchronizing, selection changes are not forwarded to owners,
         // but the toolbar still refreshes. The cast requires the tree model to implement
         // ISynchronizableTreeEditorModel.
         if ( !((Syrofen.Framework.Adapting.ISynchronizableTreeEditorModel)treeViewControlStormEvents.TreeModel).IsSynchronizing )
         {
            OnTreeNodeSelectionChanged( e );
         }
         SetupToolbar(); 
      }
      
      /// <summary>
      /// Each New-menu handler below adds a group of one fixed type. The result of
      /// AddStormEventGroup is ignored, so a failed add gives no feedback here.
      /// </summary>
      private void menuItemHydro35_Click( object sender, EventArgs e)
      {
         this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.Hydro35);
      }

      private void menuItemIDFTable_Click( object sender, EventArgs e)
      {
         this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.IdfTable);
      }

      private void menuItemTableEquation_Click( object sender, EventArgs e)
      {
         this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.TableEquation);
      }

      private void menuItemIDFCurveEquation_Click( object sender, EventArgs e)
      {
         this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.IdfCurveEquation);
      }

      private void menuItemIDFLogPolynomial_Click( object sender, EventArgs e)
      {
         this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.IdfLogPolynomial);
      }

      private void menuItemTimeDepth_Click( object sender, System.EventArgs e )
      {
          this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.Depth);
      }

      private void menuItemTimeIntensity_Click( object sender, System.EventArgs e )
      {
          this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.Intensity);
      }
    
      /// <summary>
      /// Owners are told about the removal first. The toolbar is then recomputed from the new
      /// selection.
      /// </summary>
      private void treeViewControlStormEvents_TreeNodeRemoved(object aobject, Syrofen.Framework.Adapting.TreeNodeRemovedEventArgs e)
      {
         OnTreeNodeRemoved(e);
         SetupToolbar();
         
         // Once the last top-level node is gone, the selection is cleared so no later action acts
         // on a removed node.
         if (!HasNodes())
         {
            this.treeViewControlStormEvents.TreeModel.SelectedNodeModel = null;
         }
      }

      private void treeViewControlStormEvents_TreeNodeAdded(object aobject, Syrofen.Framework.Adapting.TreeNodeAddedEventArgs e)
      {
         SetupToolbar();
      }

      /// <summary>
      /// A changed node can change what is removable, renamable or connected, so the toolbar is
      /// recomputed.
      /// </summary>
      private void treeViewControlStormEvents_TreeNodeChanged(object aobject, Syrofen.Framework.Adapting.TreeNodeChangedEventArgs e)
      {
         SetupToolbar();
      }

      private void menuItemBrowseEngineeringLibrary_Click( object sender, System.EventArgs e)
      {
         // Browsing is handed to the control model. The toolbar is refreshed afterwards because
         // browsing may change what is connected.
         IDFStormEventsTreeViewControlModel.BrowseEngineeringLibrary();
         SetupToolbar();
      }
      
      private void menuItemSynchFromLibrary_Click( object sender, System.EventArgs e)
      {
         // Listeners are asked to commit the selected node before the model synchronizes, so edits
         // not yet committed are part of what gets synchronized.
         this.OnTreeNodeCommitRequested( new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs(this.treeViewControlStormEvents.TreeModel.SelectedNodeModel));
         this.IDFStormEventsTreeViewControlModel.SynchronizeFromLibrary();
         // AfterSynchronization is raised by this control after the model call returns. It is
         // separate from the editor model's own AfterSynchronization, handled further below.
         this.OnAfterSynchronization();
         SetupToolbar();
      }

      private void menuItemSyncToLibrary_Click( object sender, System.EventArgs e)
      {
         // The same order as synchronizing from the library: commit, then the model call, then the
         // event, then the toolbar.
         this.OnTreeNodeCommitRequested( new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs(this.treeViewControlStormEvents.TreeModel.SelectedNodeModel));
         this.IDFStormEventsTreeViewControlModel.SynchronizeToLibrary();
         this.OnAfterSynchronization();
         SetupToolbar();
      }

      /// <summary>
      /// Imports a storm event group chosen from the engineering library. Selection forwarding and
      /// default data are switched off for the duration.
      /// </summary>
      private void menuItemImportFromLibrary_Click( object sender, System.EventArgs e)
      {
         // The current AddDefaultData setting is saved so that the finally block can restore it,
         // even if the import throws.
         bool isDefaultSet = IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.AddDefaultData;

         try
         {
            // The tree's selection handler is detached so that selection changes during the import
            // are neither forwarded to owners nor trigger toolbar updates one by one.
            this.treeViewControlStormEvents.TreeNodeSelectionChanged -= new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(treeViewControlStormEvents_TreeNodeSelectionChanged);
            // Default data is turned off so that imported groups are not filled with default
            // content in addition to the library data.
            IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.AddDefaultData = false;
                                                   
            Syrofen.Domain.IEngineeringReference engineerRef = null;
            if (treeViewControlStormEvents.TreeModel.SelectedNodeModel == null || !HasNodes())
            {
               engineerRef = this.IDFStormEventsTreeViewControlModel.SelectEngineeringReference(new string[] {"StormEventGroupLibrary"});
            }
            else
            {
               engineerRef = this.IDFStormEventsTreeViewControlModel.SelectEngineeringReference(new string[] { "StormEventGroupLibrary" });
            }

            // A null reference means nothing was chosen, so the import is skipped and only the
            // toolbar refresh below runs.
            if (engineerRef != null)
            {
               Syrofen.StormSewer.Support.StormEvents.BeforeSynchronizationEventArgs args = new Syrofen.StormSewer.Support.StormEvents.BeforeSynchronizationEventArgs(engineerRef);
               // Listeners can veto the import by clearing AllowImport and can supply the Message
               // shown below.
               this.OnBeforeSynchronization(args);
               if (args.AllowImport)
               {
                  this.IDFStormEventsTreeViewControlModel.ImportFromLibrary(engineerRef);
                  // Listeners are asked to commit after the import, using whatever node is
                  // selected once the import is done, and only then is AfterSynchronization
                  // raised.
                  this.OnTreeNodeCommitRequested(new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs(this.treeViewControlStormEvents.TreeModel.SelectedNodeModel, null));
                  this.OnAfterSynchronization();
               }
               else
               {
                  // A vetoed import only shows the listener's message as a warning, using the
                  // application label as the caption. Nothing in the tree changes.
                  Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(args.Message, UserControlModel.ApplicationDescription.Label);
               }
            }
            // Runs whether or not a reference was chosen, but is skipped if anything above throws.
            SetupToolbar();

         }
         finally
         {
            IDFStormEventsTreeViewControlModel.IDFStormEventsTreeViewEditorModel.AddDefaultData = isDefaultSet;
            // Reattaching with a new delegate instance matches the removal at the top, since C#
            // delegates with the same target and method compare equal.
            this.treeViewControlStormEvents.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(treeViewControlStormEvents_TreeNodeSelectionChanged);
         }
      }
      
      /// <summary>
      /// Exports the selected node to the library and puts the selection back afterwards.
      /// </summary>
      private void menuItemExportToLibrary_Click( object sender, System.EventArgs e)
      {         
         // The selection is saved before the export so that it can be restored, since the export
         // may change the tree's selection.
         Syrofen.Framework.Adapting.ITreeNodeModel selectedNodeModel = this.treeViewControlStormEvents.TreeModel.SelectedNodeModel;
         Syrofen.StormSewer.EditorModel.StormEvents.IDFStormEventTreeNodeModelBase model = (Syrofen.StormSewer.EditorModel.StormEvents.IDFStormEventTreeNodeModelBase)this.treeViewControlStormEvents.TreeModel.SelectedNodeModel;
         // The node is committed before the export, so the exported data includes pending edits.
         // The menu item is enabled only while a node is selected.
         this.OnTreeNodeCommitRequested( new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs( model ) );
                  
         this.treeViewControlStormEvents.TreeNodeSelectionChanged -= new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(treeViewControlStormEvents_TreeNodeSelectionChanged);
         
         try
         {
            // DialogResult.Yes is passed as a fixed answer rather than coming from a dialog shown
            // here.
            IDFStormEventsTreeViewControlModel.ExportToLibrary( model, System.Windows.Forms.DialogResult.Yes );
         }
         finally
         {
            this.treeViewControlStormEvents.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(treeViewControlStormEvents_TreeNodeSelectionChanged);
            // The handler is reattached before the saved selection is put back, so any selection
            // event the restore raises reaches
            // treeViewControlStormEvents_TreeNodeSelectionChanged.
            this.treeViewControlStormEvents.TreeModel.SelectedNodeModel = selectedNodeModel;           
         }
          
         SetupToolbar();
      }

      /// <summary>
      /// Handles the editor model's own synchronization event, which is raised by the model rather
      /// than by this control. The sender must be a TreeEditorModelBase, or the cast throws.
      /// </summary>
      private void IDFStormEventsTreeViewEditorModel_AfterSynchronization( object aobject, Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs e )
      {
         // Only a selected group node is marked as synced. Any other selection skips straight to
         // the completion event.
         if ( ( (Syrofen.Framework.Adapting.TreeEditorModelBase)aobject ).SelectedNodeModel is Syrofen.StormSewer.EditorModel.StormEvents.IDFStormEventGroupTreeNodeModel )
         {
            ( (Syrofen.StormSewer.EditorModel.StormEvents.IDFStormEventGroupTreeNodeModel)( (Syrofen.Framework.Adapting.TreeEditorModelBase)aobject ).SelectedNodeModel ).IsSynced = true;
         }
         // Completion is raised after the group is marked, so owners see the updated IsSynced
         // flag.
         this.OnSynchronizationCompleted( e );
      }
      /// <summary>
      /// Connects the selected node to a library reference chosen with the current element as a
      /// template.
      /// </summary>
      private void menuItemConnectToLibrary_Click( object sender, System.EventArgs e)
      {
         // Unlike the other library items, this one raises ToolbarClicked itself, since drop-down
         // items do not pass through toolStripStormEvents_ItemClicked.
         OnToolbarClicked();

         // The node is captured before the selection handler is detached, so the completion event
         // names the node that was selected when the user clicked.
         Syrofen.Framework.Adapting.ITreeNodeModel selectedNodeModel = treeViewControlStormEvents.TreeModel.SelectedNodeModel;
         Syrofen.StormSewer.EditorModel.StormEvents.IDFStormEventTreeNodeModelBase selectedModel = (Syrofen.StormSewer.EditorModel.StormEvents.IDFStormEventTreeNodeModelBase)treeViewControlStormEvents.TreeModel.SelectedNodeModel;
         this.treeViewControlStormEvents.TreeNodeSelectionChanged -= new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(treeViewControlStormEvents_TreeNodeSelectionChanged);
         
         try
         {
            // Null means no reference was chosen. Then nothing happens apart from reattaching the
            // handler in the finally block.
            Syrofen.Domain.IEngineeringReference eng = IDFStormEventsTreeViewControlModel.SelectEngineeringReferenceFromCurrentAsTemplate();
            if (eng != null)
            {
               IDFStormEventsTreeViewControlModel.ConnectToLibrary( eng );
               // The toolbar is refreshed right after connecting, so the synchronize items reflect
               // the new connection before owners are notified.
               SetupToolbar();
               OnSynchronizationCompleted( new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventArgs( selectedNodeModel ) );
            }
         }
         finally
         {
            // Reattached in finally so that a failed connect does not leave the tree without its
            // selection handler.
            this.treeViewControlStormEvents.TreeNodeSelectionChanged += new Syrofen.Framework.Adapting.TreeNodeSelectionChangedEventHandler(treeViewControlStormEvents_TreeNodeSelectionChanged);
         }
      }

      /// <summary>
      /// Entering the tree counts as a toolbar interaction, so owners get ToolbarClicked on focus
      /// as well.
      /// </summary>
      private void treeViewControlStormEvents_Enter(object sender, System.EventArgs e)
      {
         OnToolbarClicked();
      }

      /// <summary>
      /// The remaining New-menu handlers work like the ones above, each adding a group of a single
      /// fixed type.
      /// </summary>
      private void uKStandardToolStripMenuItem_Click(object sender, System.EventArgs e)
      {
         this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.UKStandard);
      }

      private void rainFileToolStripMenuItem_Click(object sender, System.EventArgs e)
      {
         this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.RainFile);
      }

      private void australianRainfallAndRunoff2016ToolStripMenuItem_Click(object sender, System.EventArgs e)
      {
         this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.AustralianRainfall);
      }

      private void floodEstimationHandbookUnitedKingdomToolStripMenuItem_Click(object sender, System.EventArgs e)
      {
         this.AddStormEventGroup(Syrofen.StormSewer.Support.StormEvents.IDFStormEventTreeNodeType.FloodEstimationUK);
      }
   }
}
