/*
 * Edits a list of observed data series in a Windows Forms control. The left panel's list view
 * selects a series, and the right panel shows that series' field editors and a grid of its rows.
 * InitializeBindings attaches the list view, the field definition controls and the grid to the
 * editor model reached through UserControlModel. InitializeEvents then subscribes to that model's
 * item, position, field and format events, and each handler refreshes the bound controls and
 * toolbar button states. Toolbar and context menu commands add, rename and delete series, and add,
 * delete, load, copy, paste or graph rows, marking the project dirty where the code calls
 * MakeDirty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Adapting;

using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.Components
{
    /// <summary>
    /// Derives its lifecycle hooks (text, visuals, events, bindings, refresh) from
    /// SyrofenUserControl and overrides each one to wire up the series list and the row grid.
    /// </summary>
    public class ObservedDataControl : Syrofen.Framework.Windows.Forms.Components.SyrofenUserControl
    {
        #region Windows Forms runtime interface support

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Hosts the series list view and its toolbar.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Hosts the seven field definition controls, the row grid and the grid toolbar.
        /// </summary>
        private System.Windows.Forms.Panel panel2;

        /// <summary>
        /// Its buttons carry the Tag strings "New", "Delete", "Load", "Copy", "Paste" and "Graph",
        /// which toolBarGrid_ButtonClick switches on.
        /// </summary>
        private System.Windows.Forms.ToolBar toolBarGrid;
        /// <summary>
        /// Its buttons carry the Tag strings "New", "Delete", "Rename" and "Help", which
        /// toolBarListView_ButtonClick switches on.
        /// </summary>
        private System.Windows.Forms.ToolBar toolBarListView;
        private System.Windows.Forms.ToolBarButton toolBarButtonListViewNew;
        private System.Windows.Forms.ToolBarButton toolBarButtonListViewDelete;
        private System.Windows.Forms.ToolBarButton toolBarButtonListViewRename;
        private System.Windows.Forms.ToolBarButton toolBarButtonListViewHelp;
        private System.Windows.Forms.ToolBarButton toolBarButtonGridNew;
        private System.Windows.Forms.ToolBarButton toolBarButtonGridDelete;
        private System.Windows.Forms.ToolBarButton toolBarButtonGridLoad;
        private System.Windows.Forms.ToolBarButton toolBarButtonGridCopy;
        private System.Windows.Forms.ToolBarButton toolBarButtonGridPaste;
        private System.Windows.Forms.ToolBarButton toolBarButtonGridGraph;

        /// <summary>
        /// Its ListViewModel stays null until InitializeBindings assigns the editor model, and the
        /// event wiring casts that model.
        /// </summary>
        private ListViewControl listViewObservedDataElements;
        private System.Windows.Forms.MenuItem menuItemUnits;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        /// <summary>
        /// Each field definition control has no field definition until InitializeBindings looks one
        /// up by name in the editor model.
        /// </summary>
        FieldDefinitionControl fdcTimeFromStart;
        FieldDefinitionControl fdcYDimension;
        FieldDefinitionControl fdcYUnit;
        FieldDefinitionControl fdcYFormatter;
        FieldDefinitionControl fdcShowSeriesLine;
        FieldDefinitionControl fdcPlotMissingValues;
        FieldDefinitionControl fdcShowSeriesAsLine;
        /// <summary>
        /// Shows the table model of the currently selected series, which is swapped in again
        /// whenever the list position changes or a file is imported.
        /// </summary>
        private FlexGridControl flexGridControl;


        /// <summary>
        /// Initializes a new instance of the <see cref="ObservedDataControl"/> class. 
        /// </summary>
        public ObservedDataControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only a true disposing call releases the components container, which owns
            // errorProvider1; the base call runs in both cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObservedDataControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.listViewObservedDataElements = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.toolBarListView = new System.Windows.Forms.ToolBar();
            this.toolBarButtonListViewNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonListViewDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonListViewRename = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonListViewHelp = new System.Windows.Forms.ToolBarButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.fdcPlotMissingValues = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcShowSeriesLine = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcYFormatter = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcYUnit = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcYDimension = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcTimeFromStart = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.flexGridControl = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.toolBarGrid = new System.Windows.Forms.ToolBar();
            this.toolBarButtonGridNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonGridDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonGridLoad = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonGridCopy = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonGridPaste = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonGridGraph = new System.Windows.Forms.ToolBarButton();
            this.menuItemUnits = new System.Windows.Forms.MenuItem();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.fdcShowSeriesAsLine = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listViewObservedDataElements);
            this.panel1.Controls.Add(this.toolBarListView);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel1, ((bool)(resources.GetObject("panel1.ShowHelp"))));
            // 
            // listViewObservedDataElements
            // 
            this.listViewObservedDataElements.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.listViewObservedDataElements, "listViewObservedDataElements");
            this.listViewObservedDataElements.ListViewLargeImageList = null;
            this.listViewObservedDataElements.ListViewModel = null;
            this.listViewObservedDataElements.ListViewSmallImageList = null;
            this.listViewObservedDataElements.Name = "listViewObservedDataElements";
            this.listViewObservedDataElements.OverrideDoubleClick = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewObservedDataElements, ((bool)(resources.GetObject("listViewObservedDataElements.ShowHelp"))));
            // 
            // toolBarListView
            // 
            resources.ApplyResources(this.toolBarListView, "toolBarListView");
            this.toolBarListView.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonListViewNew,
            this.toolBarButtonListViewDelete,
            this.toolBarButtonListViewRename,
            this.toolBarButtonListViewHelp});
            this.toolBarListView.Divider = false;
            this.toolBarListView.Name = "toolBarListView";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarListView, ((bool)(resources.GetObject("toolBarListView.ShowHelp"))));
            this.toolBarListView.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarListView_ButtonClick);
            // 
            // toolBarButtonListViewNew
            // 
            this.toolBarButtonListViewNew.Name = "toolBarButtonListViewNew";
            this.toolBarButtonListViewNew.Tag = "New";
            // 
            // toolBarButtonListViewDelete
            // 
            this.toolBarButtonListViewDelete.Name = "toolBarButtonListViewDelete";
            this.toolBarButtonListViewDelete.Tag = "Delete";
            // 
            // toolBarButtonListViewRename
            // 
            this.toolBarButtonListViewRename.Name = "toolBarButtonListViewRename";
            this.toolBarButtonListViewRename.Tag = "Rename";
            // 
            // toolBarButtonListViewHelp
            // 
            this.toolBarButtonListViewHelp.Name = "toolBarButtonListViewHelp";
            this.toolBarButtonListViewHelp.Tag = "Help";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.fdcShowSeriesAsLine);
            this.panel2.Controls.Add(this.fdcPlotMissingValues);
            this.panel2.Controls.Add(this.fdcShowSeriesLine);
            this.panel2.Controls.Add(this.fdcYFormatter);
            this.panel2.Controls.Add(this.fdcYUnit);
            this.panel2.Controls.Add(this.fdcYDimension);
            this.panel2.Controls.Add(this.fdcTimeFromStart);
            this.panel2.Controls.Add(this.flexGridControl);
            this.panel2.Controls.Add(this.toolBarGrid);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            this.helpProviderSyrofenForm.SetShowHelp(this.panel2, ((bool)(resources.GetObject("panel2.ShowHelp"))));
            // 
            // fdcPlotMissingValues
            // 
            this.fdcPlotMissingValues.BackColor = System.Drawing.SystemColors.Control;
            this.fdcPlotMissingValues.FieldDefinition = null;
            this.fdcPlotMissingValues.FieldDefinitionName = null;
            this.fdcPlotMissingValues.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcPlotMissingValues, "fdcPlotMissingValues");
            this.fdcPlotMissingValues.Name = "fdcPlotMissingValues";
            this.fdcPlotMissingValues.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcPlotMissingValues, ((bool)(resources.GetObject("fdcPlotMissingValues.ShowHelp"))));
            this.fdcPlotMissingValues.StandardCheckBox = false;
            this.fdcPlotMissingValues.SupportsTooltips = false;
            // 
            // fdcShowSeriesLine
            // 
            this.fdcShowSeriesLine.BackColor = System.Drawing.SystemColors.Control;
            this.fdcShowSeriesLine.FieldDefinition = null;
            this.fdcShowSeriesLine.FieldDefinitionName = null;
            this.fdcShowSeriesLine.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcShowSeriesLine, "fdcShowSeriesLine");
            this.fdcShowSeriesLine.Name = "fdcShowSeriesLine";
            this.fdcShowSeriesLine.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcShowSeriesLine, ((bool)(resources.GetObject("fdcShowSeriesLine.ShowHelp"))));
            this.fdcShowSeriesLine.StandardCheckBox = false;
            this.fdcShowSeriesLine.SupportsTooltips = false;
            // 
            // fdcYFormatter
            // 
            this.fdcYFormatter.BackColor = System.Drawing.SystemColors.Control;
            this.fdcYFormatter.FieldDefinition = null;
            this.fdcYFormatter.FieldDefinitionName = null;
            this.fdcYFormatter.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcYFormatter, "fdcYFormatter");
            this.fdcYFormatter.Name = "fdcYFormatter";
            this.fdcYFormatter.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcYFormatter, ((bool)(resources.GetObject("fdcYFormatter.ShowHelp"))));
            this.fdcYFormatter.StandardCheckBox = false;
            this.fdcYFormatter.SupportsTooltips = false;
            // 
            // fdcYUnit
            // 
            this.fdcYUnit.BackColor = System.Drawing.SystemColors.Control;
            this.fdcYUnit.FieldDefinition = null;
            this.fdcYUnit.FieldDefinitionName = null;
            this.fdcYUnit.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcYUnit, "fdcYUnit");
            this.fdcYUnit.Name = "fdcYUnit";
            this.fdcYUnit.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcYUnit, ((bool)(resources.GetObject("fdcYUnit.ShowHelp"))));
            this.fdcYUnit.StandardCheckBox = false;
            this.fdcYUnit.SupportsTooltips = false;
            // 
            // fdcYDimension
            // 
            this.fdcYDimension.BackColor = System.Drawing.SystemColors.Control;
            this.fdcYDimension.FieldDefinition = null;
            this.fdcYDimension.FieldDefinitionName = null;
            this.fdcYDimension.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcYDimension, "fdcYDimension");
            this.fdcYDimension.Name = "fdcYDimension";
            this.fdcYDimension.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcYDimension, ((bool)(resources.GetObject("fdcYDimension.ShowHelp"))));
            this.fdcYDimension.StandardCheckBox = false;
            this.fdcYDimension.SupportsTooltips = false;
            // 
            // fdcTimeFromStart
            // 
            this.fdcTimeFromStart.BackColor = System.Drawing.SystemColors.Control;
            this.fdcTimeFromStart.FieldDefinition = null;
            this.fdcTimeFromStart.FieldDefinitionName = null;
            this.fdcTimeFromStart.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcTimeFromStart, "fdcTimeFromStart");
            this.fdcTimeFromStart.Name = "fdcTimeFromStart";
            this.fdcTimeFromStart.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcTimeFromStart, ((bool)(resources.GetObject("fdcTimeFromStart.ShowHelp"))));
            this.fdcTimeFromStart.StandardCheckBox = false;
            this.fdcTimeFromStart.SupportsTooltips = false;
            // 
            // flexGridControl
            // 
            this.flexGridControl.AllowGlobalEdit = true;
            this.flexGridControl.AllowQueryBasedFiltering = false;
            this.flexGridControl.ApplicationModel = null;
            this.flexGridControl.IsDockingWindow = false;
            resources.ApplyResources(this.flexGridControl, "flexGridControl");
            this.flexGridControl.Name = "flexGridControl";
            this.flexGridControl.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControl, ((bool)(resources.GetObject("flexGridControl.ShowHelp"))));
            this.flexGridControl.SupportsColumnTooltips = false;
            this.flexGridControl.TableModel = null;
            this.flexGridControl.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.flexGridControl_PositionChanged);
            // 
            // toolBarGrid
            // 
            resources.ApplyResources(this.toolBarGrid, "toolBarGrid");
            this.toolBarGrid.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonGridNew,
            this.toolBarButtonGridDelete,
            this.toolBarButtonGridLoad,
            this.toolBarButtonGridCopy,
            this.toolBarButtonGridPaste,
            this.toolBarButtonGridGraph});
            this.toolBarGrid.Name = "toolBarGrid";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarGrid, ((bool)(resources.GetObject("toolBarGrid.ShowHelp"))));
            this.toolBarGrid.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarGrid_ButtonClick);
            // 
            // toolBarButtonGridNew
            // 
            this.toolBarButtonGridNew.Name = "toolBarButtonGridNew";
            this.toolBarButtonGridNew.Tag = "New";
            // 
            // toolBarButtonGridDelete
            // 
            resources.ApplyResources(this.toolBarButtonGridDelete, "toolBarButtonGridDelete");
            this.toolBarButtonGridDelete.Name = "toolBarButtonGridDelete";
            this.toolBarButtonGridDelete.Tag = "Delete";
            // 
            // toolBarButtonGridLoad
            // 
            this.toolBarButtonGridLoad.Name = "toolBarButtonGridLoad";
            this.toolBarButtonGridLoad.Tag = "Load";
            // 
            // toolBarButtonGridCopy
            // 
            this.toolBarButtonGridCopy.Name = "toolBarButtonGridCopy";
            this.toolBarButtonGridCopy.Tag = "Copy";
            // 
            // toolBarButtonGridPaste
            // 
            this.toolBarButtonGridPaste.Name = "toolBarButtonGridPaste";
            this.toolBarButtonGridPaste.Tag = "Paste";
            // 
            // toolBarButtonGridGraph
            // 
            resources.ApplyResources(this.toolBarButtonGridGraph, "toolBarButtonGridGraph");
            this.toolBarButtonGridGraph.Name = "toolBarButtonGridGraph";
            this.toolBarButtonGridGraph.Tag = "Graph";
            // 
            // menuItemUnits
            // 
            this.menuItemUnits.Index = -1;
            resources.ApplyResources(this.menuItemUnits, "menuItemUnits");
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            resources.ApplyResources(this.errorProvider1, "errorProvider1");
            // 
            // fdcShowSeriesAsLine
            // 
            this.fdcShowSeriesAsLine.BackColor = System.Drawing.SystemColors.Control;
            this.fdcShowSeriesAsLine.FieldDefinition = null;
            this.fdcShowSeriesAsLine.FieldDefinitionName = null;
            this.fdcShowSeriesAsLine.InputBackColor = System.Drawing.Color.Empty;
            resources.ApplyResources(this.fdcShowSeriesAsLine, "fdcShowSeriesAsLine");
            this.fdcShowSeriesAsLine.Name = "fdcShowSeriesAsLine";
            this.fdcShowSeriesAsLine.ReadOnlyDelegate = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.fdcShowSeriesAsLine, ((bool)(resources.GetObject("fdcShowSeriesAsLine.ShowHelp"))));
            this.fdcShowSeriesAsLine.StandardCheckBox = false;
            this.fdcShowSeriesAsLine.SupportsTooltips = false;
            // 
            // ObservedDataControl
            // 
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "ObservedDataControl";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            resources.ApplyResources(this, "$this");
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region SyrofenUserControl Overrides

        /// <summary>
        /// The base load runs first so that UserControlModel is in place before the button states
        /// and help setup read from it.
        /// </summary>
        public override void LoadUserControl( Syrofen.Framework.Application.SyrofenContainerControlModel amodelUserControl )
        {
            base.LoadUserControl( amodelUserControl );
            // This dereferences flexGridControl.TableModel, so the grid must already have a table
            // model at this point.
            RefreshListViewToolbarButtonStates();
            // Uses the same help identifier "9002" that the list toolbar's Help button opens.
            InitializeHelpEx( this, "9002" );
        }

        #endregion

        #region Text Initializers and Modifiers

        /// <summary>
        /// Sets tooltips from the text manager; every key takes an empty argument array. The grid's
        /// New button uses the "insert" key, while the list's New button uses "new".
        /// </summary>
        protected override void InitializeText()
        {
            // Grid toolbar tooltips.
            toolBarButtonGridDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["delete", new string[0]];
            toolBarButtonGridGraph.ToolTipText = Syrofen.Support.Support.TextManager.Current["graph", new string[0]];
            toolBarButtonGridLoad.ToolTipText = Syrofen.Support.Support.TextManager.Current["load", new string[0]];
            toolBarButtonGridNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["insert", new string[0]];
            toolBarButtonGridCopy.ToolTipText = Syrofen.Support.Support.TextManager.Current["copy", new string[0]];
            toolBarButtonGridPaste.ToolTipText = Syrofen.Support.Support.TextManager.Current["paste", new string[0]];

            // List view toolbar tooltips.
            toolBarButtonListViewRename.ToolTipText = Syrofen.Support.Support.TextManager.Current["rename", new string[0]];
            toolBarButtonListViewDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["delete", new string[0]];
            toolBarButtonListViewNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["new", new string[0]];
            toolBarButtonListViewHelp.ToolTipText = Syrofen.Support.Support.TextManager.Current["help", new string[0]];
        }

        #endregion

        #region Visual Initializers and Modifiers

        /// <summary>
        /// Builds one image list shared by both toolbars. The order of the Add calls fixes the
        /// indexes used below: 0 new, 1 delete, 2 rename, 3 open, 4 graph, 5 help, 6 copy, 7 paste.
        /// Inserting or reordering an image shifts every later index.
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList imageList = new ImageList();
            imageList.Images.Add( ( Icon ) Syrofen.Support.Support.GraphicResourceManager.Current["new"] );
            imageList.Images.Add( ( Icon ) Syrofen.Support.Support.GraphicResourceManager.Current["delete"] );
            imageList.Images.Add( ( Icon ) Syrofen.Support.Support.GraphicResourceManager.Current["rename"] );
            imageList.Images.Add( ( Icon ) Syrofen.Support.Support.GraphicResourceManager.Current["open"] );
            imageList.Images.Add( ( Icon ) Syrofen.Support.Support.GraphicResourceManager.Current["graph"] );
            imageList.Images.Add( ( Icon ) Syrofen.Support.Support.GraphicResourceManager.Current["help"] );
            imageList.Images.Add( ( Icon ) Syrofen.Support.Support.GraphicResourceManager.Current["copy"] );
            imageList.Images.Add( ( Icon ) Syrofen.Support.Support.GraphicResourceManager.Current["paste"] );

            //------------------------
            // GridToolBar
            toolBarGrid.ImageList = imageList;
            // The grid toolbar's Load button takes the "open" icon at index 3.
            toolBarButtonGridNew.ImageIndex = 0;
            toolBarButtonGridDelete.ImageIndex = 1;
            toolBarButtonGridLoad.ImageIndex = 3;
            toolBarButtonGridCopy.ImageIndex = 6;
            toolBarButtonGridPaste.ImageIndex = 7;
            toolBarButtonGridGraph.ImageIndex = 4;

            //------------------------
            // ListViewToolBar
            toolBarListView.ImageList = imageList;
            // Index 2 (rename) and index 5 (help) are used only by the list toolbar.
            toolBarButtonListViewNew.ImageIndex = 0;
            toolBarButtonListViewDelete.ImageIndex = 1;
            toolBarButtonListViewRename.ImageIndex = 2;
            toolBarButtonListViewHelp.ImageIndex = 5;
        }
        #endregion

        #region Event Handling Methods
        /// <summary>
        /// Casts listViewObservedDataElements.ListViewModel, which is null until InitializeBindings
        /// sets it, so the bindings must be in place before this runs or the subscription throws.
        /// </summary>
        protected override void InitializeEvents()
        {
            (( ObservedDataListViewEditorModel ) listViewObservedDataElements.ListViewModel).ItemsChanged += new ItemsChangedEventHandler( this.ObservedDataListViewUserControl_ItemsChanged );
            // The menu, label-edit and position events of the list control drive the context menu,
            // renaming and grid switching.
            listViewObservedDataElements.MenuRequested += new ListViewControlMenuRequestedHandler( this.listViewObservedDataElements_MenuRequested );
            listViewObservedDataElements.ListView.AfterLabelEdit += new LabelEditEventHandler( this.ListView_AfterLabelEdit );
            listViewObservedDataElements.PositionChanged += new PositionChangeHandler( this.listViewObservedDataElements_PositionChanged );
            (( ChoiceFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "YDimension" )).ValueSet += new EventHandler( this.YDimension_ValueSet );
            (( ChoiceFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "YFormatterId" )).ValueSet += new EventHandler( this.YFormatter_ValueSet );
            // YDimension and YFormatterId value changes and model format changes all end in a
            // units or defaults refresh followed by RefreshBoundControls.
            ObservedDataListViewEditorModel.FormatChanged += new FormatChangeHandler(ObservedDataEditorModel_FormatChanged);
            base.InitializeEvents();
        }

        /// <summary>
        /// Removes exactly the handlers added in InitializeEvents. Removing works with fresh
        /// delegate instances because delegates compare equal by target and method.
        /// </summary>
        protected override void DisposeEvents()
        {
            (( ObservedDataListViewEditorModel ) listViewObservedDataElements.ListViewModel).ItemsChanged -= new ItemsChangedEventHandler( this.ObservedDataListViewUserControl_ItemsChanged );
            listViewObservedDataElements.MenuRequested -= new ListViewControlMenuRequestedHandler( this.listViewObservedDataElements_MenuRequested );
            listViewObservedDataElements.ListView.AfterLabelEdit -= new LabelEditEventHandler( this.ListView_AfterLabelEdit );
            listViewObservedDataElements.PositionChanged -= new PositionChangeHandler( this.listViewObservedDataElements_PositionChanged );
            (( ChoiceFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "YDimension" )).ValueSet -= new EventHandler( this.YDimension_ValueSet );
            (( ChoiceFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "YFormatterId" )).ValueSet -= new EventHandler( this.YFormatter_ValueSet );
            ObservedDataListViewEditorModel.FormatChanged -= new FormatChangeHandler(ObservedDataEditorModel_FormatChanged);
            // The base teardown runs after this control's own subscriptions are removed, mirroring
            // InitializeEvents, where the base call also comes last.
            base.DisposeEvents();
        }

        #endregion

        #region Data Binding Methods

        /// <summary>
        /// Binds the list view first, because the grid and the enabled check read the editor
        /// model's table model and Position.
        /// </summary>
        protected override void InitializeBindings()
        {
            listViewObservedDataElements.ListViewModel = ObservedDataListViewEditorModel;
            listViewObservedDataElements.BindToListViewModel();
            fdcTimeFromStart.FieldDefinition = ( IBindingFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "TimeFromStart" );
            // After YDimension is bound, its combo box is widened to 1.75 times its width, and its
            // drop-down gets the same value: a 100 px box becomes 175 px with a 175 px drop-down.
            // For YFormatter, DropDownWidth is read before the widening, so a 100 px box becomes
            // 175 px with a 100 px drop-down.
            fdcYDimension.FieldDefinition = ( IBindingFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "YDimension" );
            (( ComboBox ) fdcYDimension.ActiveInputControl).DropDownWidth = (int)(fdcYDimension.ActiveInputControl.Width*1.75);
            (( ComboBox ) fdcYDimension.ActiveInputControl).Width = (int)(fdcYDimension.ActiveInputControl.Width*1.75);
            // The combo box casts assume that both YDimension and YFormatterId bind to a ComboBox
            // as their active input control.
            fdcYFormatter.FieldDefinition = ( IBindingFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "YFormatterId" );
            (( ComboBox ) fdcYFormatter.ActiveInputControl).DropDownWidth = fdcYFormatter.ActiveInputControl.Width;
            (( ComboBox ) fdcYFormatter.ActiveInputControl).Width = (int)(fdcYFormatter.ActiveInputControl.Width*1.75);
            fdcYUnit.FieldDefinition = ( IBindingFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "YUnit" );
            fdcShowSeriesLine.FieldDefinition = ( IBindingFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "ShowSeriesLine" );
            fdcShowSeriesAsLine.FieldDefinition = ( IBindingFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "ShowSeriesAsLine" );
            fdcPlotMissingValues.FieldDefinition = ( IBindingFieldDefinition ) ObservedDataListViewEditorModel.FieldDefinitionNamed( "PlotMissingValues" );
            // The grid shows the table model of whichever series the editor model currently points
            // at.
            flexGridControl.TableModel = ObservedDataListViewEditorModel.ObservedDataTableEditorModel;
            // A Position of -1 means no series is selected, so the grid is disabled until one is.
            flexGridControl.Enabled = (ObservedDataListViewEditorModel.Position > -1);
            flexGridControl.FullRefresh();
        }

        /// <summary>
        /// Skips re-reading the field controls while hidden, but the base refresh always runs.
        /// </summary>
        protected override void RefreshBoundControls()
        {
            // Hidden field controls keep stale values until the next refresh while visible.
            if (this.Visible)
            {
                fdcTimeFromStart.RefreshControls();
                fdcYDimension.RefreshControls();
                fdcYFormatter.RefreshControls();
                fdcYUnit.RefreshControls();
                fdcShowSeriesLine.RefreshControls();
                fdcShowSeriesAsLine.RefreshControls();
                fdcPlotMissingValues.RefreshControls();
            }
            base.RefreshBoundControls();
        }
        #endregion

        /// <summary>
        /// Flags the application's current project as changed. It casts UserControlModel to
        /// ObservedDataListViewUserControlModel and the current project to ProjectBase.
        /// </summary>
        private void MakeDirty()
        {
            ProjectBase projectBase = ( ProjectBase ) (( ObservedDataListViewUserControlModel ) UserControlModel).AppModel.ProjectManager.CurrentProject;
            projectBase.MakeDirty();
        }
        /// <summary>
        /// Series-level buttons depend on whether any series exists. Copy and Graph depend on the
        /// grid having rows. Grid Delete also needs a selected row. With one series and an empty
        /// table, list Delete and Rename and grid New, Load and Paste are enabled, while grid Copy,
        /// Graph and Delete are disabled.
        /// </summary>
        private void RefreshListViewToolbarButtonStates()
        {
            // A null list model counts as empty rather than failing.
            bool bContainsData =
                ( listViewObservedDataElements.ListViewModel != null &&
                listViewObservedDataElements.ListViewModel.Count > 0 );

            toolBarButtonListViewDelete.Enabled = bContainsData;
            toolBarButtonListViewRename.Enabled = bContainsData;

            toolBarButtonGridNew.Enabled = bContainsData;
            toolBarButtonGridLoad.Enabled = bContainsData;
            toolBarButtonGridPaste.Enabled = bContainsData;

            // Unlike the list model, the grid's TableModel is dereferenced without a null check.
            toolBarButtonGridCopy.Enabled = flexGridControl.TableModel.Count > 0;
            toolBarButtonGridGraph.Enabled = flexGridControl.TableModel.Count > 0;
            toolBarButtonGridDelete.Enabled = ( flexGridControl.TableModel.Position > -1 ) && ( flexGridControl.TableModel.Count > 0 );
        }

        /// <summary>
        /// Re-reads and casts the model on every access, so it always follows the current
        /// UserControlModel.
        /// </summary>
        private ObservedDataListViewEditorModel ObservedDataListViewEditorModel
        {
            get { return (( ObservedDataListViewUserControlModel ) UserControlModel).ObservedDataListViewEditorModel; }
        }

        #region Event Handlers

        #region ListView Event Handlers

        /// <summary>
        /// Runs on every change to the series collection.
        /// </summary>
        private void ObservedDataListViewUserControl_ItemsChanged( object aobject, ItemsChangedEventArgs e )
        {
            // The list is refreshed and the buttons recomputed for every change type, including
            // modifications and sorts.
            this.listViewObservedDataElements.Refresh(); // Required so that the label is updated properly
            RefreshListViewToolbarButtonStates();
            // Modifications and sorts stop here; additions, removals and other change types also
            // refresh the bound field controls.
            if( e.ItemChangeType != ItemChangeType.ItemsModified && e.ItemChangeType != ItemChangeType.Sort )
            {
                // Only the last added index gets defaults: ItemIndices [3, 4] applies defaults to
                // series 4.
                if( e.ItemChangeType == ItemChangeType.ItemsAdded )
                {
                    // Force a default formatter and unit set for the new item
                    ObservedDataListViewEditorModel.RefreshFormatterAndUnitDefaults( ( int ) e.ItemIndices[e.ItemIndices.Count - 1] );
                }
                RefreshBoundControls();
            }
        }

        /// <summary>
        /// Commits a label edit through the list model, using the first selected index. A null
        /// label, meaning the edit was abandoned, or a refusal from SetRowLabelAt cancels the edit
        /// so the old label stays.
        /// </summary>
        private void ListView_AfterLabelEdit( object sender, LabelEditEventArgs e )
        {
            if( e.Label == null || ! listViewObservedDataElements.ListViewModel.SetRowLabelAt( listViewObservedDataElements.ListView.SelectedIndices[0], e.Label ) )
                e.CancelEdit = true;
        }

        /// <summary>
        /// Context menu Rename goes through this wrapper so the project is marked dirty. New and
        /// Delete in the menu call the list control directly.
        /// </summary>
        private void HandleClickMenuRename( object sender, EventArgs e )
        {
            listViewObservedDataElements.HandleClickMenuRename( sender, e );
            MakeDirty();
        }
        #endregion

        /// <summary>
        /// Focuses the list first so that pending edits in other controls lose focus before the
        /// command runs.
        /// </summary>
        private void toolBarListView_ButtonClick( object sender, ToolBarButtonClickEventArgs e )
        {
            listViewObservedDataElements.Select();
            switch ((string)e.Button.Tag)
            {
                // Pushed is cleared after adding so the button does not stay visually pressed.
                case "New":
                    ObservedDataListViewEditorModel.AddObservedData();
                    e.Button.Pushed = false;
                    MakeDirty();
                    break;
                // Rename is ignored when nothing is selected.
                case "Rename":
                    if (listViewObservedDataElements.ListView.SelectedItems.Count > 0)
                    {
                        listViewObservedDataElements.RenameFocusedItem();
                        MakeDirty();
                    }
                    break;
                // Commit writes pending edits into the model before the selected series are
                // deleted.
                case "Delete":
                    e.Button.Pushed = true;
                    listViewObservedDataElements.Select(); // Makes certain that data bindings on all controls are refreshed with the Commit
                    listViewObservedDataElements.ListViewModel.Commit();
                    listViewObservedDataElements.DeleteSelectedItems();
                    e.Button.Pushed = false;
                    MakeDirty();
                    break;
                // Opens the reference help topic "9002", the same one registered in
                // LoadUserControl.
                case "Help":
                    HtmlHelp.ShowHelp( this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.Reference, "9002" );
                    break;
            }
        }

        /// <summary> Handles the change in position of the ListViewControl; cascades to grid </summary>
        private void listViewObservedDataElements_PositionChanged( object aobject, PositionEventArgs apea )
        {
            // Field controls are refreshed for the newly selected series first. The grid is then
            // rebound, because each series has its own table model, and the grid buttons are
            // recomputed against that model.
            RefreshBoundControls();

            flexGridControl.TableModel = ObservedDataListViewEditorModel.ObservedDataTableEditorModel;
            // Disabled when the new position is -1, meaning no series is selected.
            flexGridControl.Enabled = (apea.Position > -1);
            flexGridControl.FullRefresh();
            toolBarButtonGridDelete.Enabled = ( flexGridControl.TableModel.Position > -1 ) && ( flexGridControl.TableModel.Count > 0 );
            toolBarButtonGridGraph.Enabled = flexGridControl.TableModel.Count > 0;
            toolBarButtonGridCopy.Enabled = flexGridControl.TableModel.Count > 0;
        }


        /// <summary>
        /// Row commands act on the grid's current table model, cast to
        /// ObservedDataTableEditorModel.
        /// </summary>
        private void toolBarGrid_ButtonClick( object sender, ToolBarButtonClickEventArgs e )
        {
            ObservedDataTableEditorModel observedDataTableEditorModel = ( ObservedDataTableEditorModel ) flexGridControl.TableModel;
            switch ( ( string ) e.Button.Tag )
            {
                // Adds a row to the current table and flags it through the table model's own
                // MakeDirty, not the project-level helper.
                case "New":
                    ( (ObservedDataTableEditorModel)flexGridControl.TableModel ).AddObservedDataTableRow();
                    observedDataTableEditorModel.MakeDirty();
                    break;
                // Deletes the grid's selected rows and flags the table model as changed.
                case "Delete":
                    flexGridControl.DeleteSelectedItems();
                    observedDataTableEditorModel.MakeDirty();
                    break;
                // Asks for a .txt or .csv file, then shows a time format dialog. Both dialogs must
                // return OK before anything is imported.
                case "Load":
                    Syrofen.ProjectWiseFacade.OpenFileWrapper launcher = new Syrofen.ProjectWiseFacade.OpenFileWrapper();
                    launcher.AddExtension = true;
                    launcher.CheckFileExists = true;
                    launcher.CheckPathExists = true;
                    launcher.DefaultExt = "txt";
                    // The two filter fragments are passed as arguments to the localized filter
                    // text.
                    launcher.Filter = Syrofen.Support.Support.TextManager.Current["hdcc.ObservedDataControlOpenFilterTabDelimitedFileCommaDelimitedFile", new string[] { "(*.txt)|*.txt|", "(*.csv)|*.csv" }];
                    launcher.ReadOnlyChecked = false;
                    launcher.ShowHelp = false;
                    launcher.ShowReadOnly = false;
                    launcher.Title = Syrofen.Support.Support.TextManager.Current["hdwfc.LoadObservedDataTitle", new string[0]];
                    if( launcher.ShowPrompt(this, false ) == DialogResult.OK)
                    {
                        // The time format form gets a new model from the user control model before
                        // the import runs.
                        ObservedDataTimeFormatForm observedDataTimeFormatForm = new ObservedDataTimeFormatForm( (( ObservedDataListViewUserControlModel ) UserControlModel).NewObservedDataTimeFormatFormModel() );
                        if( FormLibrary.ShowDialog( observedDataTimeFormatForm, this, true ) == DialogResult.OK )
                        {
                            try
                            {
                                string fileName = launcher.FileProxy.LocalFileName;
                                // Path.GetExtension keeps the leading dot and the file's own
                                // casing, and the string switch compares exactly. A file named
                                // "DATA.TXT" therefore matches neither case and nothing is
                                // imported, although the grid is still rebound and refreshed.
                                switch( Path.GetExtension( fileName ) )
                                {
                                    case ".txt":
                                        ObservedDataListViewEditorModel.Import( ObservedDataImportType.TabDelimited, fileName );
                                        break;
                                    case ".csv":
                                        ObservedDataListViewEditorModel.Import( ObservedDataImportType.CommaDelimited, fileName );
                                        break;
                                }
                                // The grid is rebound after import, because the import may have
                                // replaced the selected series' table model.
                                flexGridControl.TableModel = ObservedDataListViewEditorModel.ObservedDataTableEditorModel;
                                flexGridControl.FullRefresh();
                                RefreshListViewToolbarButtonStates();
                            }
                            catch( Exception exception )
                            {
                                // Any import failure becomes a warning box titled with the
                                // application label; the grid and buttons keep their previous
                                // state.
                                MessageBoxLibrary.ShowWarning( exception.Message, UserControlModel.ApplicationDescription.Label );
                            }
                        }
                    }
                    break;
                // Copies the grid contents to the clipboard in delimited form.
                case "Copy":
                    flexGridControl.CopyToClipboard( FlexGridControl.FlexGridControlCopyBehaviors.Delimited );
                    break;
                // Pastes clipboard contents into the grid.
                case "Paste":
                    flexGridControl.PasteFromClipboard();
                    break;
                // Graphs the selected series' rows in a viewer form, titled with the editor
                // model's label; nothing is shown when the table is empty.
                case "Graph":
                    if( observedDataTableEditorModel.Count > 0 )
                    {
                        GraphModelBase graphModelBase = observedDataTableEditorModel.NewGraphModel();
                        GenericGraphViewerFormModel genericGraphViewerFormModel = new GenericGraphViewerFormModel( "ObservedDataGraph", ObservedDataListViewEditorModel.Label, graphModelBase );
                        GenericGraphViewerForm genericGraphViewerForm = new GenericGraphViewerForm( genericGraphViewerFormModel );
                        FormLibrary.ShowDialog( genericGraphViewerForm, this, false );
                    }
                    break;
            }
        }

        /// <summary>
        /// A new Y dimension resets the formatter and unit defaults for the current series, then
        /// the fields are redisplayed.
        /// </summary>
        private void YDimension_ValueSet( object sender, EventArgs e )
        {
            ObservedDataListViewEditorModel.RefreshFormatterAndUnitDefaults();
            RefreshBoundControls();
        }

        /// <summary>
        /// A new formatter refreshes the available units, then the fields are redisplayed.
        /// </summary>
        private void YFormatter_ValueSet( object sender, EventArgs e )
        {
            ObservedDataListViewEditorModel.RefreshUnitsOnFormatterChanged();
            RefreshBoundControls();
        }

        /// <summary>
        /// Rebuilds the context menu from scratch on every request, so no items carry over from the
        /// list control's default menu.
        /// </summary>
        private void listViewObservedDataElements_MenuRequested( object aobject, ListViewControlMenuEventArgs e )
        {
            e.ContextMenu.MenuItems.Clear();
            e.ContextMenu.MenuItems.Add( Syrofen.Support.Support.TextManager.Current["hfwfc.menu.New", new string[0]], new EventHandler( listViewObservedDataElements.HandleClickMenuAdd ) );
            e.ContextMenu.MenuItems.Add( Syrofen.Support.Support.TextManager.Current["hfwfc.menu.Delete", new string[0]], new EventHandler( listViewObservedDataElements.HandleClickMenuDelete ) );
            e.ContextMenu.MenuItems.Add( Syrofen.Support.Support.TextManager.Current["hfwfc.menu.Rename", new string[0]], new EventHandler( this.HandleClickMenuRename ) );
        }

        /// <summary>
        /// Same refresh as a formatter change, triggered by the model's own format change event.
        /// </summary>
        private void ObservedDataEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            ObservedDataListViewEditorModel.RefreshUnitsOnFormatterChanged();
            RefreshBoundControls();
        }

        /// <summary>
        /// Keeps the grid buttons in step with row selection; the new position arrives in the event
        /// arguments, and the row count is read from the table model.
        /// </summary>
        private void flexGridControl_PositionChanged(object aobject, PositionEventArgs apea)
        {
            toolBarButtonGridDelete.Enabled = (apea.Position > -1) && (flexGridControl.TableModel.Count > 0);
            toolBarButtonGridGraph.Enabled = flexGridControl.TableModel.Count > 0;
            toolBarButtonGridCopy.Enabled = flexGridControl.TableModel.Count > 0;
        }
        #endregion
    }
}
