/*
 * Hosts a tabbed grid editor for sanitary loads on network elements, with one tab per element type
 * that the form model supports for the sanitary loading alternative. LoadTabPage binds each tab's
 * grid to a table model from the form model the first time the tab is shown, then records that
 * grid and model in two fields that the toolbar, menu and status-bar code reads. A right-hand
 * collection grid shows the "SanitaryInflowHydrographCurve" field of the current row and is
 * rebound whenever the row position changes. Bulk operations save and clear sort and filter,
 * unbind the tab, swap in an empty table model and let the form model write the loads. They then
 * reload the tab and restore the saved sort and filter. Closing flushes the hydrograph grid, calls
 * Ok on the form model and saves the form settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Library;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application.InflowControlCenter;
using Syrofen.StormSewer.Application.SanitaryLoadsControlCenter;
using Syrofen.StormSewer.EditorModel.InflowControlCenter;
using Syrofen.StormSewer.EditorModel.SanitaryLoadsControlCenter;
using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Forms.SanitaryLoadsControlCenter
{
	public class SanitaryLoadControlCenterForm : SyrofenForm 
	{
		private ToolBarButton toolBarButtonSep1;
		private ToolBarButton toolBarButtonReport;
		private ToolBarButton toolBarButtonSep2;
		private ToolBarButton toolBarButtonDelete;
		private ToolBarButton toolBarButtonZoomIn;
		private ToolBarButton toolBarButtonSep3;
		private ToolBarButton toolBarButtonFind;
		private ToolBarButton toolBarButtonSelectionSet;
		private ToolBarButton toolBarButtonNew;
		/// <summary>
		/// Main toolbar; toolBarControlCenter_ButtonClick picks each button's action from its
		/// string Tag, so every clickable button needs a Tag that the switch handles.
		/// </summary>
		private ToolBar toolBarSanitaryLoad;
		private ToolBarButton toolBarButtonSep4;
		private ToolBarButton toolBarButtonOptions;
		private ToolBarButton toolBarButtonSep5;
		private ToolBarButton toolBarButtonHelp;
		private StatusBar statusBarData;
		private ToolBarButton toolBarButtonHydrographNew;
		private ToolBarButton toolBarButtonHydrographDelete;
		private Panel panelOuter;
		private Panel panelLeft;
		private TabControl tabControlControlCenter;
		private TabPage tabPageManhole;
		private FlexGridControl flexGridControlManhole;
		private TabPage tabPageWetWell;
		private FlexGridControl flexGridControlWetWell;
		private TabPage tabPageCatchbasin;
		private FlexGridControl flexGridControlCatchBasin;
		private TabPage tabPagePressureJunction;
		private FlexGridControl flexGridControlPressureJunction;
		private Splitter splitterVertical;
		private Panel panelRight;
		/// <summary>
		/// Right-hand grid showing the rows of one collection field of the current element;
		/// UpdateHydrographLoad assigns the field and decides whether it is editable.
		/// </summary>
		private CollectionFieldDefinitionControl flexGridControlHydrograph;
		private ToolBar toolBarHydrograph;
        private ContextMenu contextMenuNew;
        private MenuItem menuItemAddHydrographLoad;
        private MenuItem menuItemAddUnitLoad;
        private MenuItem menuItemAddPatternLoad;
        private MenuItem menuItemSep1;
        private MenuItem menuItemAddInflows;
        private MenuItem menuItemSep2;
        private MenuItem menuItemInitializeHydrographLoadsAllElements;
        private MenuItem menuItemInitializeUnitLoadsAllElements;
        private MenuItem menuItemInitializePatternLoadsAllElements;
        private MenuItem menuItemSep7;
        private MenuItem menuItemInitializeHydrographLoadsSelection;
        private MenuItem menuItemInitializeUnitLoadsSelection;
        private MenuItem menuItemInitializePatternLoadsSelection;
        private ContextMenu contextMenuSelectionSet;
        private MenuItem menuItemCreateSelectionSet;
        private MenuItem menuItemAddtoSelectionSet;
        private MenuItem menuItemRemovefromSelectionSet;
        private ContextMenu contextMenuOptions;
        private MenuItem menuItemSort;
        private MenuItem menuItemSortCustom;
        private MenuItem menuItemSep4;
        private MenuItem menuItemSortReset;
        private MenuItem menuItemFilter;
        private MenuItem menuItemFilterCustom;
        private MenuItem menuItemSep5;
        private MenuItem menuItemFilterReset;
        private MenuItem menuItemSep3;
        private MenuItem menuItemApplySortFilter;
        private StatusBarPanel statusBarPanelPrimary;
        private StatusBarPanel statusBarPanelFilter;
        private StatusBarPanel statusBarPanelSorted;
        private MenuItem menuItemCurrentSelection;
        private MenuItem menuItemCurSelSep1;
        private TabPage tabPagePropConn;
        private Label labelPropConn;
        private MenuItem menuItem1;
        private MenuItem menuItemImportHydrographs;
		/// <summary>
		/// Container for designer-created components; Dispose releases it when disposing is true.
		/// </summary>
		private System.ComponentModel.Container components;

		#region Private Members
        /// <summary>
        /// Keyed by element type ID; an entry means that type's grid already has its table model
        /// and event handlers. RemoveFromLoadedMap deletes the entry so that the next LoadTabPage
        /// binds a fresh model.
        /// </summary>
        IHmIDToObjectDictionary m_loaded;
        /// <summary>
        /// Created on demand by EventMap, sized to the tab count at first access.
        /// </summary>
        IHmIDToObjectDictionary m_eventMap;
        /// <summary>
        /// Grid of the selected tab. It is null until LoadTabPage binds a grid, and it keeps the
        /// previous grid when the property connection tab is selected because that tab binds none.
        /// </summary>
        private FlexGridControl m_currentFlexGridControl ;
        /// <summary>
        /// Table model of the current grid, cast from the grid's TableModel in LoadTabPage; most
        /// handlers dereference it without a null check.
        /// </summary>
        private Syrofen.StormSewer.EditorModel.InflowControlCenter.ControlCenterTableEditorModelBase m_tableModel ;
        /// <summary>
        /// True only while one of the "all elements" initialize handlers runs, so that AddInflows
        /// processes every element even when elements are selected.
        /// </summary>
        private bool m_boolOverrideHasSelectedElements = false;
		#endregion Private Members

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="SanitaryLoadControlCenterForm"/> class.
		/// </summary>
		public SanitaryLoadControlCenterForm(SyrofenFormModel formModel):base(formModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // The handler is detached while pages are cleared and re-added so that these changes
            // do not trigger LoadTabPage; the finally block reattaches it even if setup throws.
            tabControlControlCenter.SelectedIndexChanged -= new EventHandler(tabControlControlCenter_SelectedIndexChanged);
		    try
		    {
			    // Replaces the designer's string tag with int element type IDs; InitializeText,
			    // LoadTabPage and AddInflows cast Tag straight to int, so every page that is added
			    // must carry an int tag.
			    tabPageManhole.Tag = (int)DomainElementType.ManholeElementManager;
			    tabPageCatchbasin.Tag = (int)DomainElementType.CatchBasinElementManager;
			    tabPageWetWell.Tag = (int)DomainElementType.WetWellElementManager;
			    // This page starts as the outfall tab. The pressure junction check below retags
			    // it, so when both types are supported the page carries the pressure junction ID.
			    tabPagePressureJunction.Tag = (int)DomainElementType.OutfallElementManager;
			    tabPagePropConn.Tag = (int)DomainElementType.PropertyConnectionElementManager;

			    // Removes the designer's pages so that only supported types are shown, in the
			    // fixed order manhole, catch basin, wet well, outfall or pressure junction,
			    // property connection.
			    tabControlControlCenter.TabPages.Clear();
			    if (ControlCenterFormModel.SupportsElementType((int)DomainElementType.ManholeElementManager, (int)AlternativeType.SanitaryLoadingAlternative))
			        tabControlControlCenter.TabPages.Add(tabPageManhole);
			    if (ControlCenterFormModel.SupportsElementType((int)DomainElementType.CatchBasinElementManager, (int)AlternativeType.SanitaryLoadingAlternative))
			        tabControlControlCenter.TabPages.Add(tabPageCatchbasin);
			    if (ControlCenterFormModel.SupportsElementType((int)DomainElementType.WetWellElementManager, (int)AlternativeType.SanitaryLoadingAlternative))
			        tabControlControlCenter.TabPages.Add(tabPageWetWell);
			    if (ControlCenterFormModel.SupportsElementType((int)DomainElementType.OutfallElementManager, (int)AlternativeType.SanitaryLoadingAlternative))
			        tabControlControlCenter.TabPages.Add(tabPagePressureJunction);
			    if (ControlCenterFormModel.SupportsElementType((int)DomainElementType.PressureJunctionElementManager, (int)AlternativeType.SanitaryLoadingAlternative))
			    {
			        tabPagePressureJunction.Tag = (int)DomainElementType.PressureJunctionElementManager;
			        tabControlControlCenter.TabPages.Add(tabPagePressureJunction);
			    }
			    if (ControlCenterFormModel.SupportsElementType((int)DomainElementType.PropertyConnectionElementManager, (int)AlternativeType.SanitaryLoadingAlternative))
			        tabControlControlCenter.TabPages.Add(tabPagePropConn);

			    // Binds the first visible page; indexing TabPages[0] needs at least one page to
			    // have been added above.
			    LoadTabPage(0);
		    }
		    finally
		    {
                tabControlControlCenter.SelectedIndexChanged += new EventHandler(tabControlControlCenter_SelectedIndexChanged);
		    }
			// Runs after the tab handler is reattached and reads the TableModel that LoadTabPage
			// set.
			UpdateStatusBar();
		}
		#endregion Constructors

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on an explicit dispose, not when called from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion Dispose
		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SanitaryLoadControlCenterForm));
            this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonZoomIn = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep3 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonFind = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSelectionSet = new System.Windows.Forms.ToolBarButton();
            this.contextMenuSelectionSet = new System.Windows.Forms.ContextMenu();
            this.menuItemCreateSelectionSet = new System.Windows.Forms.MenuItem();
            this.menuItemAddtoSelectionSet = new System.Windows.Forms.MenuItem();
            this.menuItemRemovefromSelectionSet = new System.Windows.Forms.MenuItem();
            this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
            this.contextMenuNew = new System.Windows.Forms.ContextMenu();
            this.menuItemAddHydrographLoad = new System.Windows.Forms.MenuItem();
            this.menuItemAddUnitLoad = new System.Windows.Forms.MenuItem();
            this.menuItemAddPatternLoad = new System.Windows.Forms.MenuItem();
            this.menuItemSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemAddInflows = new System.Windows.Forms.MenuItem();
            this.menuItemSep2 = new System.Windows.Forms.MenuItem();
            this.menuItemInitializeHydrographLoadsAllElements = new System.Windows.Forms.MenuItem();
            this.menuItemInitializeUnitLoadsAllElements = new System.Windows.Forms.MenuItem();
            this.menuItemInitializePatternLoadsAllElements = new System.Windows.Forms.MenuItem();
            this.menuItemSep7 = new System.Windows.Forms.MenuItem();
            this.menuItemInitializeHydrographLoadsSelection = new System.Windows.Forms.MenuItem();
            this.menuItemInitializeUnitLoadsSelection = new System.Windows.Forms.MenuItem();
            this.menuItemInitializePatternLoadsSelection = new System.Windows.Forms.MenuItem();
            this.toolBarSanitaryLoad = new System.Windows.Forms.ToolBar();
            this.toolBarButtonSep4 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonOptions = new System.Windows.Forms.ToolBarButton();
            this.contextMenuOptions = new System.Windows.Forms.ContextMenu();
            this.menuItemSort = new System.Windows.Forms.MenuItem();
            this.menuItemSortCustom = new System.Windows.Forms.MenuItem();
            this.menuItemSep4 = new System.Windows.Forms.MenuItem();
            this.menuItemSortReset = new System.Windows.Forms.MenuItem();
            this.menuItemFilter = new System.Windows.Forms.MenuItem();
            this.menuItemCurrentSelection = new System.Windows.Forms.MenuItem();
            this.menuItemCurSelSep1 = new System.Windows.Forms.MenuItem();
            this.menuItemFilterCustom = new System.Windows.Forms.MenuItem();
            this.menuItemSep5 = new System.Windows.Forms.MenuItem();
            this.menuItemFilterReset = new System.Windows.Forms.MenuItem();
            this.menuItemSep3 = new System.Windows.Forms.MenuItem();
            this.menuItemApplySortFilter = new System.Windows.Forms.MenuItem();
            this.toolBarButtonSep5 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
            this.statusBarData = new System.Windows.Forms.StatusBar();
            this.statusBarPanelPrimary = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelFilter = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanelSorted = new System.Windows.Forms.StatusBarPanel();
            this.toolBarButtonHydrographNew = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonHydrographDelete = new System.Windows.Forms.ToolBarButton();
            this.panelOuter = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.tabControlControlCenter = new System.Windows.Forms.TabControl();
            this.tabPageManhole = new System.Windows.Forms.TabPage();
            this.flexGridControlManhole = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageWetWell = new System.Windows.Forms.TabPage();
            this.flexGridControlWetWell = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPageCatchbasin = new System.Windows.Forms.TabPage();
            this.flexGridControlCatchBasin = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPagePressureJunction = new System.Windows.Forms.TabPage();
            this.flexGridControlPressureJunction = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.tabPagePropConn = new System.Windows.Forms.TabPage();
            this.labelPropConn = new System.Windows.Forms.Label();
            this.splitterVertical = new System.Windows.Forms.Splitter();
            this.panelRight = new System.Windows.Forms.Panel();
            this.flexGridControlHydrograph = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
            this.toolBarHydrograph = new System.Windows.Forms.ToolBar();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemImportHydrographs = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPrimary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFilter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).BeginInit();
            this.panelOuter.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.tabControlControlCenter.SuspendLayout();
            this.tabPageManhole.SuspendLayout();
            this.tabPageWetWell.SuspendLayout();
            this.tabPageCatchbasin.SuspendLayout();
            this.tabPagePressureJunction.SuspendLayout();
            this.tabPagePropConn.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBarButtonSep1
            // 
            this.toolBarButtonSep1.Name = "toolBarButtonSep1";
            this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonReport
            // 
            resources.ApplyResources(this.toolBarButtonReport, "toolBarButtonReport");
            this.toolBarButtonReport.Name = "toolBarButtonReport";
            this.toolBarButtonReport.Tag = "Report";
            // 
            // toolBarButtonSep2
            // 
            this.toolBarButtonSep2.Name = "toolBarButtonSep2";
            this.toolBarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonDelete
            // 
            resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            this.toolBarButtonDelete.Tag = "Delete";
            // 
            // toolBarButtonZoomIn
            // 
            resources.ApplyResources(this.toolBarButtonZoomIn, "toolBarButtonZoomIn");
            this.toolBarButtonZoomIn.Name = "toolBarButtonZoomIn";
            this.toolBarButtonZoomIn.Tag = "ZoomIn";
            // 
            // toolBarButtonSep3
            // 
            this.toolBarButtonSep3.Name = "toolBarButtonSep3";
            this.toolBarButtonSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonFind
            // 
            resources.ApplyResources(this.toolBarButtonFind, "toolBarButtonFind");
            this.toolBarButtonFind.Name = "toolBarButtonFind";
            this.toolBarButtonFind.Tag = "Find";
            // 
            // toolBarButtonSelectionSet
            // 
            this.toolBarButtonSelectionSet.DropDownMenu = this.contextMenuSelectionSet;
            resources.ApplyResources(this.toolBarButtonSelectionSet, "toolBarButtonSelectionSet");
            this.toolBarButtonSelectionSet.Name = "toolBarButtonSelectionSet";
            this.toolBarButtonSelectionSet.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonSelectionSet.Tag = "SelectionSet";
            // 
            // contextMenuSelectionSet
            // 
            this.contextMenuSelectionSet.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCreateSelectionSet,
            this.menuItemAddtoSelectionSet,
            this.menuItemRemovefromSelectionSet});
            // 
            // menuItemCreateSelectionSet
            // 
            this.menuItemCreateSelectionSet.Index = 0;
            resources.ApplyResources(this.menuItemCreateSelectionSet, "menuItemCreateSelectionSet");
            this.menuItemCreateSelectionSet.Click += new System.EventHandler(this.menuItemCreateSelectionSet_Click);
            // 
            // menuItemAddtoSelectionSet
            // 
            this.menuItemAddtoSelectionSet.Index = 1;
            resources.ApplyResources(this.menuItemAddtoSelectionSet, "menuItemAddtoSelectionSet");
            this.menuItemAddtoSelectionSet.Click += new System.EventHandler(this.menuItemAddtoSelectionSet_Click);
            // 
            // menuItemRemovefromSelectionSet
            // 
            this.menuItemRemovefromSelectionSet.Index = 2;
            resources.ApplyResources(this.menuItemRemovefromSelectionSet, "menuItemRemovefromSelectionSet");
            this.menuItemRemovefromSelectionSet.Click += new System.EventHandler(this.menuItemRemovefromSelectionSet_Click);
            // 
            // toolBarButtonNew
            // 
            this.toolBarButtonNew.DropDownMenu = this.contextMenuNew;
            this.toolBarButtonNew.Name = "toolBarButtonNew";
            this.toolBarButtonNew.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonNew.Tag = "New";
            // 
            // contextMenuNew
            // 
            this.contextMenuNew.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddHydrographLoad,
            this.menuItemAddUnitLoad,
            this.menuItemAddPatternLoad,
            this.menuItemSep1,
            this.menuItemAddInflows,
            this.menuItemSep2,
            this.menuItemInitializeHydrographLoadsAllElements,
            this.menuItemInitializeUnitLoadsAllElements,
            this.menuItemInitializePatternLoadsAllElements,
            this.menuItemSep7,
            this.menuItemInitializeHydrographLoadsSelection,
            this.menuItemInitializeUnitLoadsSelection,
            this.menuItemInitializePatternLoadsSelection,
            this.menuItem1,
            this.menuItemImportHydrographs});
            this.contextMenuNew.Popup += new System.EventHandler(this.contextMenuNew_Popup);
            // 
            // menuItemAddHydrographLoad
            // 
            this.menuItemAddHydrographLoad.Index = 0;
            resources.ApplyResources(this.menuItemAddHydrographLoad, "menuItemAddHydrographLoad");
            this.menuItemAddHydrographLoad.Click += new System.EventHandler(this.menuItemAddHydrographLoad_Click);
            // 
            // menuItemAddUnitLoad
            // 
            this.menuItemAddUnitLoad.Index = 1;
            resources.ApplyResources(this.menuItemAddUnitLoad, "menuItemAddUnitLoad");
            this.menuItemAddUnitLoad.Click += new System.EventHandler(this.menuItemAddUnitLoad_Click);
            // 
            // menuItemAddPatternLoad
            // 
            this.menuItemAddPatternLoad.Index = 2;
            resources.ApplyResources(this.menuItemAddPatternLoad, "menuItemAddPatternLoad");
            this.menuItemAddPatternLoad.Click += new System.EventHandler(this.menuItemAddPatternLoad_Click);
            // 
            // menuItemSep1
            // 
            this.menuItemSep1.Index = 3;
            resources.ApplyResources(this.menuItemSep1, "menuItemSep1");
            // 
            // menuItemAddInflows
            // 
            this.menuItemAddInflows.Index = 4;
            resources.ApplyResources(this.menuItemAddInflows, "menuItemAddInflows");
            this.menuItemAddInflows.Click += new System.EventHandler(this.menuItemAddInflows_Click);
            // 
            // menuItemSep2
            // 
            this.menuItemSep2.Index = 5;
            resources.ApplyResources(this.menuItemSep2, "menuItemSep2");
            // 
            // menuItemInitializeHydrographLoadsAllElements
            // 
            this.menuItemInitializeHydrographLoadsAllElements.Index = 6;
            resources.ApplyResources(this.menuItemInitializeHydrographLoadsAllElements, "menuItemInitializeHydrographLoadsAllElements");
            this.menuItemInitializeHydrographLoadsAllElements.Click += new System.EventHandler(this.menuItemInitializeHydrographLoadsAllElements_Click);
            // 
            // menuItemInitializeUnitLoadsAllElements
            // 
            this.menuItemInitializeUnitLoadsAllElements.Index = 7;
            resources.ApplyResources(this.menuItemInitializeUnitLoadsAllElements, "menuItemInitializeUnitLoadsAllElements");
            this.menuItemInitializeUnitLoadsAllElements.Click += new System.EventHandler(this.menuItemInitializeUnitLoadsAllElements_Click);
            // 
            // menuItemInitializePatternLoadsAllElements
            // 
            this.menuItemInitializePatternLoadsAllElements.Index = 8;
            resources.ApplyResources(this.menuItemInitializePatternLoadsAllElements, "menuItemInitializePatternLoadsAllElements");
            this.menuItemInitializePatternLoadsAllElements.Click += new System.EventHandler(this.menuItemInitializePatternLoadsAllElements_Click);
            // 
            // menuItemSep7
            // 
            this.menuItemSep7.Index = 9;
            resources.ApplyResources(this.menuItemSep7, "menuItemSep7");
            // 
            // menuItemInitializeHydrographLoadsSelection
            // 
            this.menuItemInitializeHydrographLoadsSelection.Index = 10;
            resources.ApplyResources(this.menuItemInitializeHydrographLoadsSelection, "menuItemInitializeHydrographLoadsSelection");
            this.menuItemInitializeHydrographLoadsSelection.Click += new System.EventHandler(this.menuItemInitializeHydrographLoadsSelection_Click);
            // 
            // menuItemInitializeUnitLoadsSelection
            // 
            this.menuItemInitializeUnitLoadsSelection.Index = 11;
            resources.ApplyResources(this.menuItemInitializeUnitLoadsSelection, "menuItemInitializeUnitLoadsSelection");
            this.menuItemInitializeUnitLoadsSelection.Click += new System.EventHandler(this.menuItemInitializeUnitLoadsSelection_Click);
            // 
            // menuItemInitializePatternLoadsSelection
            // 
            this.menuItemInitializePatternLoadsSelection.Index = 12;
            resources.ApplyResources(this.menuItemInitializePatternLoadsSelection, "menuItemInitializePatternLoadsSelection");
            this.menuItemInitializePatternLoadsSelection.Click += new System.EventHandler(this.menuItemInitializePatternLoadsSelection_Click);
            // 
            // toolBarSanitaryLoad
            // 
            resources.ApplyResources(this.toolBarSanitaryLoad, "toolBarSanitaryLoad");
            this.toolBarSanitaryLoad.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete,
            this.toolBarButtonSep1,
            this.toolBarButtonReport,
            this.toolBarButtonSep2,
            this.toolBarButtonSelectionSet,
            this.toolBarButtonZoomIn,
            this.toolBarButtonSep3,
            this.toolBarButtonFind,
            this.toolBarButtonSep4,
            this.toolBarButtonOptions,
            this.toolBarButtonSep5,
            this.toolBarButtonHelp});
            this.toolBarSanitaryLoad.Divider = false;
            this.toolBarSanitaryLoad.Name = "toolBarSanitaryLoad";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarSanitaryLoad, ((bool)(resources.GetObject("toolBarSanitaryLoad.ShowHelp"))));
            this.toolBarSanitaryLoad.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarControlCenter_ButtonClick);
            // 
            // toolBarButtonSep4
            // 
            this.toolBarButtonSep4.Name = "toolBarButtonSep4";
            this.toolBarButtonSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonOptions
            // 
            this.toolBarButtonOptions.DropDownMenu = this.contextMenuOptions;
            this.toolBarButtonOptions.Name = "toolBarButtonOptions";
            this.toolBarButtonOptions.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.toolBarButtonOptions.Tag = "Options";
            // 
            // contextMenuOptions
            // 
            this.contextMenuOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSort,
            this.menuItemFilter,
            this.menuItemSep3,
            this.menuItemApplySortFilter});
            this.contextMenuOptions.Popup += new System.EventHandler(this.contextMenuOptions_Popup);
            // 
            // menuItemSort
            // 
            this.menuItemSort.Index = 0;
            this.menuItemSort.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSortCustom,
            this.menuItemSep4,
            this.menuItemSortReset});
            resources.ApplyResources(this.menuItemSort, "menuItemSort");
            // 
            // menuItemSortCustom
            // 
            this.menuItemSortCustom.Index = 0;
            resources.ApplyResources(this.menuItemSortCustom, "menuItemSortCustom");
            this.menuItemSortCustom.Click += new System.EventHandler(this.menuItemSortCustom_Click);
            // 
            // menuItemSep4
            // 
            this.menuItemSep4.Index = 1;
            resources.ApplyResources(this.menuItemSep4, "menuItemSep4");
            // 
            // menuItemSortReset
            // 
            this.menuItemSortReset.Index = 2;
            resources.ApplyResources(this.menuItemSortReset, "menuItemSortReset");
            this.menuItemSortReset.Click += new System.EventHandler(this.menuItemSortReset_Click);
            // 
            // menuItemFilter
            // 
            this.menuItemFilter.Index = 1;
            this.menuItemFilter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCurrentSelection,
            this.menuItemCurSelSep1,
            this.menuItemFilterCustom,
            this.menuItemSep5,
            this.menuItemFilterReset});
            resources.ApplyResources(this.menuItemFilter, "menuItemFilter");
            // 
            // menuItemCurrentSelection
            // 
            this.menuItemCurrentSelection.Index = 0;
            resources.ApplyResources(this.menuItemCurrentSelection, "menuItemCurrentSelection");
            this.menuItemCurrentSelection.Click += new System.EventHandler(this.menuItemCurrentSelection_Click);
            // 
            // menuItemCurSelSep1
            // 
            this.menuItemCurSelSep1.Index = 1;
            resources.ApplyResources(this.menuItemCurSelSep1, "menuItemCurSelSep1");
            // 
            // menuItemFilterCustom
            // 
            this.menuItemFilterCustom.Index = 2;
            resources.ApplyResources(this.menuItemFilterCustom, "menuItemFilterCustom");
            this.menuItemFilterCustom.Click += new System.EventHandler(this.menuItemFilterCustom_Click);
            // 
            // menuItemSep5
            // 
            this.menuItemSep5.Index = 3;
            resources.ApplyResources(this.menuItemSep5, "menuItemSep5");
            // 
            // menuItemFilterReset
            // 
            this.menuItemFilterReset.Index = 4;
            resources.ApplyResources(this.menuItemFilterReset, "menuItemFilterReset");
            this.menuItemFilterReset.Click += new System.EventHandler(this.menuItemFilterReset_Click);
            // 
            // menuItemSep3
            // 
            this.menuItemSep3.Index = 2;
            resources.ApplyResources(this.menuItemSep3, "menuItemSep3");
            // 
            // menuItemApplySortFilter
            // 
            this.menuItemApplySortFilter.Index = 3;
            resources.ApplyResources(this.menuItemApplySortFilter, "menuItemApplySortFilter");
            this.menuItemApplySortFilter.Click += new System.EventHandler(this.menuItemApplySortFilter_Click);
            // 
            // toolBarButtonSep5
            // 
            this.toolBarButtonSep5.Name = "toolBarButtonSep5";
            this.toolBarButtonSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonHelp
            // 
            this.toolBarButtonHelp.Name = "toolBarButtonHelp";
            this.toolBarButtonHelp.Tag = "Help";
            // 
            // statusBarData
            // 
            resources.ApplyResources(this.statusBarData, "statusBarData");
            this.statusBarData.Name = "statusBarData";
            this.statusBarData.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelPrimary,
            this.statusBarPanelFilter,
            this.statusBarPanelSorted});
            this.helpProviderSyrofenForm.SetShowHelp(this.statusBarData, ((bool)(resources.GetObject("statusBarData.ShowHelp"))));
            this.statusBarData.ShowPanels = true;
            // 
            // statusBarPanelPrimary
            // 
            this.statusBarPanelPrimary.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            resources.ApplyResources(this.statusBarPanelPrimary, "statusBarPanelPrimary");
            // 
            // statusBarPanelFilter
            // 
            resources.ApplyResources(this.statusBarPanelFilter, "statusBarPanelFilter");
            // 
            // statusBarPanelSorted
            // 
            resources.ApplyResources(this.statusBarPanelSorted, "statusBarPanelSorted");
            // 
            // toolBarButtonHydrographNew
            // 
            this.toolBarButtonHydrographNew.Name = "toolBarButtonHydrographNew";
            this.toolBarButtonHydrographNew.Tag = "New";
            resources.ApplyResources(this.toolBarButtonHydrographNew, "toolBarButtonHydrographNew");
            // 
            // toolBarButtonHydrographDelete
            // 
            this.toolBarButtonHydrographDelete.Name = "toolBarButtonHydrographDelete";
            this.toolBarButtonHydrographDelete.Tag = "Delete";
            resources.ApplyResources(this.toolBarButtonHydrographDelete, "toolBarButtonHydrographDelete");
            // 
            // panelOuter
            // 
            this.panelOuter.Controls.Add(this.panelLeft);
            this.panelOuter.Controls.Add(this.splitterVertical);
            this.panelOuter.Controls.Add(this.panelRight);
            resources.ApplyResources(this.panelOuter, "panelOuter");
            this.panelOuter.Name = "panelOuter";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelOuter, ((bool)(resources.GetObject("panelOuter.ShowHelp"))));
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.tabControlControlCenter);
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelLeft, ((bool)(resources.GetObject("panelLeft.ShowHelp"))));
            // 
            // tabControlControlCenter
            // 
            this.tabControlControlCenter.Controls.Add(this.tabPageManhole);
            this.tabControlControlCenter.Controls.Add(this.tabPageWetWell);
            this.tabControlControlCenter.Controls.Add(this.tabPageCatchbasin);
            this.tabControlControlCenter.Controls.Add(this.tabPagePressureJunction);
            this.tabControlControlCenter.Controls.Add(this.tabPagePropConn);
            resources.ApplyResources(this.tabControlControlCenter, "tabControlControlCenter");
            this.tabControlControlCenter.Name = "tabControlControlCenter";
            this.tabControlControlCenter.SelectedIndex = 0;
            this.helpProviderSyrofenForm.SetShowHelp(this.tabControlControlCenter, ((bool)(resources.GetObject("tabControlControlCenter.ShowHelp"))));
            this.tabControlControlCenter.SelectedIndexChanged += new System.EventHandler(this.tabControlControlCenter_SelectedIndexChanged);
            // 
            // tabPageManhole
            // 
            this.tabPageManhole.Controls.Add(this.flexGridControlManhole);
            resources.ApplyResources(this.tabPageManhole, "tabPageManhole");
            this.tabPageManhole.Name = "tabPageManhole";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageManhole, ((bool)(resources.GetObject("tabPageManhole.ShowHelp"))));
            this.tabPageManhole.Tag = "1";
            // 
            // flexGridControlManhole
            // 
            this.flexGridControlManhole.AllowGlobalEdit = true;
            this.flexGridControlManhole.AllowQueryBasedFiltering = false;
            this.flexGridControlManhole.ApplicationModel = null;
            this.flexGridControlManhole.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlManhole.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlManhole, "flexGridControlManhole");
            this.flexGridControlManhole.IsDockingWindow = false;
            this.flexGridControlManhole.ListViewMode = false;
            this.flexGridControlManhole.Name = "flexGridControlManhole";
            this.flexGridControlManhole.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlManhole.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlManhole, ((bool)(resources.GetObject("flexGridControlManhole.ShowHelp"))));
            this.flexGridControlManhole.SupportsColumnTooltips = false;
            this.flexGridControlManhole.TableModel = null;
            // 
            // tabPageWetWell
            // 
            this.tabPageWetWell.Controls.Add(this.flexGridControlWetWell);
            resources.ApplyResources(this.tabPageWetWell, "tabPageWetWell");
            this.tabPageWetWell.Name = "tabPageWetWell";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageWetWell, ((bool)(resources.GetObject("tabPageWetWell.ShowHelp"))));
            // 
            // flexGridControlWetWell
            // 
            this.flexGridControlWetWell.AllowGlobalEdit = true;
            this.flexGridControlWetWell.AllowQueryBasedFiltering = false;
            this.flexGridControlWetWell.ApplicationModel = null;
            this.flexGridControlWetWell.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlWetWell.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlWetWell, "flexGridControlWetWell");
            this.flexGridControlWetWell.IsDockingWindow = false;
            this.flexGridControlWetWell.ListViewMode = false;
            this.flexGridControlWetWell.Name = "flexGridControlWetWell";
            this.flexGridControlWetWell.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlWetWell.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlWetWell, ((bool)(resources.GetObject("flexGridControlWetWell.ShowHelp"))));
            this.flexGridControlWetWell.SupportsColumnTooltips = false;
            this.flexGridControlWetWell.TableModel = null;
            // 
            // tabPageCatchbasin
            // 
            this.tabPageCatchbasin.Controls.Add(this.flexGridControlCatchBasin);
            resources.ApplyResources(this.tabPageCatchbasin, "tabPageCatchbasin");
            this.tabPageCatchbasin.Name = "tabPageCatchbasin";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPageCatchbasin, ((bool)(resources.GetObject("tabPageCatchbasin.ShowHelp"))));
            // 
            // flexGridControlCatchBasin
            // 
            this.flexGridControlCatchBasin.AllowGlobalEdit = true;
            this.flexGridControlCatchBasin.AllowQueryBasedFiltering = false;
            this.flexGridControlCatchBasin.ApplicationModel = null;
            this.flexGridControlCatchBasin.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlCatchBasin.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlCatchBasin, "flexGridControlCatchBasin");
            this.flexGridControlCatchBasin.IsDockingWindow = false;
            this.flexGridControlCatchBasin.ListViewMode = false;
            this.flexGridControlCatchBasin.Name = "flexGridControlCatchBasin";
            this.flexGridControlCatchBasin.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlCatchBasin.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCatchBasin, ((bool)(resources.GetObject("flexGridControlCatchBasin.ShowHelp"))));
            this.flexGridControlCatchBasin.SupportsColumnTooltips = false;
            this.flexGridControlCatchBasin.TableModel = null;
            // 
            // tabPagePressureJunction
            // 
            this.tabPagePressureJunction.Controls.Add(this.flexGridControlPressureJunction);
            resources.ApplyResources(this.tabPagePressureJunction, "tabPagePressureJunction");
            this.tabPagePressureJunction.Name = "tabPagePressureJunction";
            this.helpProviderSyrofenForm.SetShowHelp(this.tabPagePressureJunction, ((bool)(resources.GetObject("tabPagePressureJunction.ShowHelp"))));
            // 
            // flexGridControlPressureJunction
            // 
            this.flexGridControlPressureJunction.AllowGlobalEdit = true;
            this.flexGridControlPressureJunction.AllowQueryBasedFiltering = false;
            this.flexGridControlPressureJunction.ApplicationModel = null;
            this.flexGridControlPressureJunction.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlPressureJunction.CausesValidation = false;
            resources.ApplyResources(this.flexGridControlPressureJunction, "flexGridControlPressureJunction");
            this.flexGridControlPressureJunction.IsDockingWindow = false;
            this.flexGridControlPressureJunction.ListViewMode = false;
            this.flexGridControlPressureJunction.Name = "flexGridControlPressureJunction";
            this.flexGridControlPressureJunction.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
            this.flexGridControlPressureJunction.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlPressureJunction, ((bool)(resources.GetObject("flexGridControlPressureJunction.ShowHelp"))));
            this.flexGridControlPressureJunction.SupportsColumnTooltips = false;
            this.flexGridControlPressureJunction.TableModel = null;
            // 
            // tabPagePropConn
            // 
            this.tabPagePropConn.BackColor = System.Drawing.SystemColors.Control;
            this.tabPagePropConn.Controls.Add(this.labelPropConn);
            resources.ApplyResources(this.tabPagePropConn, "tabPagePropConn");
            this.tabPagePropConn.Name = "tabPagePropConn";
            // 
            // labelPropConn
            // 
            resources.ApplyResources(this.labelPropConn, "labelPropConn");
            this.labelPropConn.Name = "labelPropConn";
            // 
            // splitterVertical
            // 
            resources.ApplyResources(this.splitterVertical, "splitterVertical");
            this.splitterVertical.Name = "splitterVertical";
            this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
            this.splitterVertical.TabStop = false;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.flexGridControlHydrograph);
            this.panelRight.Controls.Add(this.toolBarHydrograph);
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            this.helpProviderSyrofenForm.SetShowHelp(this.panelRight, ((bool)(resources.GetObject("panelRight.ShowHelp"))));
            // 
            // flexGridControlHydrograph
            // 
            this.flexGridControlHydrograph.CollectionDomainFieldDefinition = null;
            resources.ApplyResources(this.flexGridControlHydrograph, "flexGridControlHydrograph");
            this.flexGridControlHydrograph.Name = "flexGridControlHydrograph";
            this.flexGridControlHydrograph.NoCollectionDisplayText = "<No Collection>";
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlHydrograph, ((bool)(resources.GetObject("flexGridControlHydrograph.ShowHelp"))));
            this.flexGridControlHydrograph.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.flexGridControlHydrograph_PositionChanged);
            // 
            // toolBarHydrograph
            // 
            resources.ApplyResources(this.toolBarHydrograph, "toolBarHydrograph");
            this.toolBarHydrograph.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonHydrographNew,
            this.toolBarButtonHydrographDelete});
            this.toolBarHydrograph.Divider = false;
            this.toolBarHydrograph.Name = "toolBarHydrograph";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarHydrograph, ((bool)(resources.GetObject("toolBarHydrograph.ShowHelp"))));
            this.toolBarHydrograph.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarHydrograph_ButtonClick);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 13;
            resources.ApplyResources(this.menuItem1, "menuItem1");
            // 
            // menuItemImportHydrographs
            // 
            this.menuItemImportHydrographs.Index = 14;
            resources.ApplyResources(this.menuItemImportHydrographs, "menuItemImportHydrographs");
            this.menuItemImportHydrographs.Click += new System.EventHandler(this.menuItemImportHydrographs_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelOuter);
            this.Controls.Add(this.statusBarData);
            this.Controls.Add(this.toolBarSanitaryLoad);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SanitaryLoadControlCenterForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPrimary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFilter)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).EndInit();
            this.panelOuter.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.tabControlControlCenter.ResumeLayout(false);
            this.tabPageManhole.ResumeLayout(false);
            this.tabPageWetWell.ResumeLayout(false);
            this.tabPageCatchbasin.ResumeLayout(false);
            this.tabPagePressureJunction.ResumeLayout(false);
            this.tabPagePropConn.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}		
		#endregion Windows Forms Designer generated code
		#region Overrides
		#region Initialization
		/// <summary>
		/// Sets only the help context for the form, using the same topic ID that the Help toolbar
		/// button opens.
		/// </summary>
		protected override void InitializeBindings()
		{
			InitializeHelpEx(this, "40042");
		}
		
		/// <summary>
		/// Initialize the event handlers.
		/// </summary>
		protected override void InitializeEvents()
		{
		}

		/// <summary>
		/// Unsubscribes to all events. Called by Dispose().
		/// </summary>
		protected override void DisposeEvents()
		{
		}

		/// <summary>
		/// Initializes all text.
		/// </summary>
		protected override void InitializeText()
		{
			// The window title is looked up in TextManager by the form model's name.
			this.Text = TextManager.Current[FormModel.Name];

			//Initialize the tab headers
			for (int i=0; i < tabControlControlCenter.TabPages.Count; i++)
			{
				// Each header comes from the standard name of the page's element type, so
				// retagging the shared page to pressure junction also changes its label.
				TabPage tp = tabControlControlCenter.TabPages[i];
				int elementTypeID = (int)tp.Tag;
				// Casting Tag to int throws if any page still holds the designer's string tag.
				tp.Text = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(elementTypeID)];
			}

			// The selection set and zoom buttons use text keys that differ from their button
			// names.
			toolBarButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
			toolBarButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
			toolBarButtonReport.ToolTipText = TextManager.Current["toolBarButtonReport"];
			toolBarButtonSelectionSet.ToolTipText = TextManager.Current["toolBarICCSelectionSets"];
			toolBarButtonZoomIn.ToolTipText = TextManager.Current["toolBarButtonZoomTo"];
			toolBarButtonFind.ToolTipText = TextManager.Current["toolBarButtonFind"];
			toolBarButtonOptions.ToolTipText = TextManager.Current["toolBarButtonOptions"];
			toolBarButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
			menuItemCurrentSelection.Text = TextManager.Current["menuItemFilterCurrentSelection"];
			menuItemImportHydrographs.Text = TextManager.Current["HydrographImportLoadControlCenterMenuItem"];
		    // WinForms draws a MenuItem whose text is "-" as a separator line, so these items
		    // become dividers after the resource text is replaced.
		    menuItemSep1.Text = menuItemSep2.Text = menuItemSep3.Text = menuItemSep4.Text = menuItemSep5.Text = menuItemSep7.Text = "-";
		}

		/// <summary>
		/// Initializes the visual states of controls, sets up images, images lists, etc.
		/// </summary>
		protected override void InitializeVisually()
		{
			// One image list serves both toolbars; the ImageIndex values below follow this Add
			// order: new 0, delete 1, report 2, selection sets 3, zoom 4, find 5, options 6, help
			// 7.
			ImageList imageList = new ImageList();
			imageList.Images.Add(GraphicResourceManager.Current["new"] as Icon);
			imageList.Images.Add(GraphicResourceManager.Current["delete"] as Icon);
			imageList.Images.Add(GraphicResourceManager.Current["report"] as Icon);
			imageList.Images.Add(GraphicResourceManager.Current["selectionsets"] as Icon);
			imageList.Images.Add(GraphicResourceManager.Current["zoomin"] as Icon);
			imageList.Images.Add(GraphicResourceManager.Current["find"] as Icon);
			imageList.Images.Add(GraphicResourceManager.Current["options"] as Icon);
			imageList.Images.Add(GraphicResourceManager.Current["help"] as Icon);
			// Inserting or reordering an image above shifts every index that follows it.
			toolBarSanitaryLoad.ImageList = imageList;

			toolBarButtonNew.ImageIndex = 0;
			toolBarButtonDelete.ImageIndex = 1;

			toolBarButtonReport.ImageIndex = 2;
			toolBarButtonSelectionSet.ImageIndex = 3;
			toolBarButtonZoomIn.ImageIndex = 4;
			toolBarButtonFind.ImageIndex = 5;
			toolBarButtonOptions.ImageIndex = 6;
			toolBarButtonHelp.ImageIndex = 7;

			// The hydrograph toolbar reuses the same list and needs only entries 0 and 1.
			toolBarHydrograph.ImageList = imageList;
			toolBarButtonHydrographNew.ImageIndex = 0;
			toolBarButtonHydrographDelete.ImageIndex = 1;

			// The form icon is taken from the shared graphic resources rather than from the
			// designer resources.
			this.Icon = GraphicResourceManager.Current["loadcontrolcenter"] as Icon;
		}
		#endregion Initialization

		/// <summary>
		/// Left empty, so nothing is redrawn through the base class refresh path.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
		}

		/// <summary>
		/// Form settings are restored from SyrofenForm_Load before the base load runs.
		/// </summary>
		protected override void LoadSettings( )
		{
			LoadFormSettings();
		}

		/// <summary>
		/// Called from SyrofenForm_Closing after the base closing logic.
		/// </summary>
		protected override void SaveSettings( )
		{
			SaveFormSettings();
		}
		#endregion Overrides

        #region Private Properties
        /// <summary>
        /// Created on first use with a capacity equal to the tab count at that moment, which is the
        /// count after the constructor's filtering.
        /// </summary>
        private IHmIDToObjectDictionary LoadedMap
        {
            get
            {
                if (m_loaded == null) {
                    m_loaded = new HmIDToObjectHashtable(tabControlControlCenter.TabPages.Count);
                }
                return m_loaded;
            }
        }
        private IHmIDToObjectDictionary EventMap
        {
            get
            {
                if (m_eventMap == null)
                {
                    m_eventMap = new HmIDToObjectHashtable(tabControlControlCenter.TabPages.Count);
                }
                return m_eventMap;
            }
        }
        /// <summary>
        /// Delete and zoom need a current row (Position above -1) and at least one row, while
        /// report, selection set and find need rows only. For example, a filter that leaves zero
        /// rows disables all five buttons. New, Options and Help are never changed here.
        /// </summary>
        private void UpdateToolbarState()
        {
            // With no grid bound yet, all five buttons are disabled.
            if (CurrentFlexGridControl != null)
            {
                toolBarButtonDelete.Enabled =
                    CurrentFlexGridControl.TableModel.Position > -1 &&
                    CurrentFlexGridControl.TableModel.Count > 0;
                toolBarButtonReport.Enabled =
                    CurrentFlexGridControl.TableModel.Count > 0;
                toolBarButtonSelectionSet.Enabled =
                    CurrentFlexGridControl.TableModel.Count > 0;
                toolBarButtonFind.Enabled =
                    CurrentFlexGridControl.TableModel.Count > 0;
                toolBarButtonZoomIn.Enabled =
                    CurrentFlexGridControl.TableModel.Position > -1 &&
                    CurrentFlexGridControl.TableModel.Count > 0;
            }
            else
            {
                toolBarButtonDelete.Enabled = false;
                toolBarButtonReport.Enabled = false;
                toolBarButtonSelectionSet.Enabled = false;
                toolBarButtonFind.Enabled = false;
                toolBarButtonZoomIn.Enabled = false;
            }
        }
        /// <summary>
        /// Makes the tab at index the selected one and, if its element type has no entry in
        /// LoadedMap, binds its grid to a table model from the form model. Every call ends with the
        /// grid and its model as current and the hydrograph grid rebound to the current row.
        /// </summary>
        private void LoadTabPage(int index)
        {
            // Before leaving the outgoing grid, pending hydrograph edits are flushed and its model
            // is committed, but only when a row is current.
            if(CurrentFlexGridControl != null)
            {
                if (CurrentFlexGridControl.TableModel.Position > -1)
                {
                    flexGridControlHydrograph.HandleLeave();
                    CurrentFlexGridControl.TableModel.Commit();
                }
            }
            FlexGridControl fgc = null;
            // From the tab handler this reselects the page that is already selected; from the
            // constructor and the bulk operations it performs the actual selection.
            tabControlControlCenter.SelectedTab = tabControlControlCenter.TabPages[index];
            int elementTypeID = (int)tabControlControlCenter.SelectedTab.Tag;

            // Maps the tag to its grid; outfall and pressure junction share one grid, and property
            // connection leaves fgc null, so nothing is bound and the previous grid and model stay
            // current.
            switch ((DomainElementType)elementTypeID)
            {
                case DomainElementType.ManholeElementManager:
                    fgc = flexGridControlManhole;
                    // Reads the ID back from the page's own tag, which equals the selected tag for
                    // the matched case.
                    elementTypeID = (int)tabPageManhole.Tag;
                    break;
                case DomainElementType.CatchBasinElementManager:
                    fgc = flexGridControlCatchBasin;
                    elementTypeID = (int)tabPageCatchbasin.Tag;
                    break;
                case DomainElementType.WetWellElementManager:
                    fgc = flexGridControlWetWell;
                    elementTypeID = (int)tabPageWetWell.Tag;
                    break;
                case DomainElementType.OutfallElementManager:
                case DomainElementType.PressureJunctionElementManager:
                    fgc = flexGridControlPressureJunction;
                    elementTypeID = (int)tabPagePressureJunction.Tag;
                    break;
                case DomainElementType.PropertyConnectionElementManager:
                    break;
            }
            
            // Binding and rebinding happen only for the grid-backed types; the property connection
            // page only shows its label.
            if ((fgc != null) && (elementTypeID > 0))
            {
                // The lookup uses the selected page's tag, the same key that is stored below, so
                // each type is bound once until RemoveFromLoadedMap clears it.
                if(!LoadedMap.Contains((int)tabControlControlCenter.TabPages[index].Tag))
                {
                    try{
                        // The grid is hidden while its model is assigned and fully refreshed;
                        // finally shows it again even if the form model or refresh throws.
                        fgc.Visible = false;
                        fgc.TableModel = ControlCenterFormModel.ControlCenterTableModelFor( elementTypeID );
                        // The type is marked as loaded right after the model is assigned, before
                        // the refresh and the handler subscriptions.
                        LoadedMap[elementTypeID] = true;
                        fgc.SuspendLayout();
                        fgc.FullRefresh();
                        fgc.ResumeLayout(true);
                        // These four subscriptions pair with the four removals in
                        // RemoveFromLoadedMap; a type reloaded after removal subscribes once again
                        // on the new model.
                        fgc.TableModel.PositionChanged += TableModel_PositionChanged;
                        fgc.BeforeGlobalEdit += CurrentFlexGridControl_BeforeGlobalEdit;
                        fgc.AfterGlobalEdit += new GlobalEditEventHandler(flexGridControl_AfterGlobalEdit);
                        fgc.FlexGridColumnMenuRequested += CurrentFlexGridControl_FlexGridColumnMenuRequested;
                    } finally 
                    {
                        fgc.Visible = true;
                    }
                }
                // Runs for loaded and newly bound tabs alike, so switching back to an earlier tab
                // restores its grid and model as current.
                CurrentFlexGridControl = fgc;
                TableModel = (Syrofen.StormSewer.EditorModel.InflowControlCenter.ControlCenterTableEditorModelBase)fgc.TableModel;
                // Shows the hydrograph curve for whichever row the model is positioned on,
                // including -1 when no row is current.
                UpdateHydrographLoad(TableModel.Position);
            }
           
        }
        /// <summary>
        /// Detaches handlers from CurrentFlexGridControl rather than from the grid of
        /// elementTypeID, so the current grid must belong to that type; both callers pass the
        /// selected tab's tag.
        /// </summary>
        private void RemoveFromLoadedMap(int elementTypeID)
        {
            // Must run before the grid gets its empty model; otherwise this unsubscribes from the
            // wrong model and the old model keeps calling TableModel_PositionChanged.
            CurrentFlexGridControl.TableModel.PositionChanged -= TableModel_PositionChanged;
            CurrentFlexGridControl.BeforeGlobalEdit -= CurrentFlexGridControl_BeforeGlobalEdit;
            // Removing a new delegate instance works because delegates compare equal when their
            // target and method match.
            CurrentFlexGridControl.AfterGlobalEdit -= new GlobalEditEventHandler(flexGridControl_AfterGlobalEdit);
            CurrentFlexGridControl.FlexGridColumnMenuRequested -= CurrentFlexGridControl_FlexGridColumnMenuRequested;
            LoadedMap.Remove(elementTypeID);
        }
        /// <summary>
        /// Binds the collection grid to the model's "SanitaryInflowHydrographCurve" field and sets
        /// the enabled state of the grid and its toolbar from the element at position.
        /// </summary>
        private void UpdateHydrographLoad(int position)
        {
            CollectionDomainFieldDefinition defn = (CollectionDomainFieldDefinition)TableModel.FieldDefinitionNamed("SanitaryInflowHydrographCurve");
            // The definition is cleared and reassigned on every call, so the control is rebound on
            // each position change even when the definition object is unchanged.
            flexGridControlHydrograph.CollectionDomainFieldDefinition = null;
            flexGridControlHydrograph.CollectionDomainFieldDefinition = defn;
            flexGridControlHydrograph.RefeshControls();
            // The grid is enabled only when HasHydrographLoad returns false for the element ID at
            // position.
            flexGridControlHydrograph.Enabled = !TableModel.HasHydrographLoad(TableModel.ElementIdAt(position));
            toolBarHydrograph.Enabled = flexGridControlHydrograph.Enabled;
            toolBarButtonHydrographNew.Enabled = flexGridControlHydrograph.Enabled;
            // Delete additionally needs at least one row in the collection; New needs only the
            // grid to be enabled.
            toolBarButtonHydrographDelete.Enabled = toolBarButtonHydrographNew.Enabled && flexGridControlHydrograph.CollectionTableModel.Count > 0;
        }
        /// <summary>
        /// Opens an element search limited to the current table's element type. It returns the
        /// chosen ID on OK and -1 otherwise, and the dialog is disposed by the using block.
        /// </summary>
        private int FindElement()
        {
            HmIDCollection domainTypeIds = new HmIDCollection(new int[] { TableModel.ElementTypeID });
            DomainElementSearchFormModel model = new DomainElementSearchFormModel(domainTypeIds);
            using (DomainElementSearchForm search = new DomainElementSearchForm(model))
            {
                int selected = -1;
                if (FormLibrary.ShowDialog(search, this, false) == DialogResult.OK)
                {
                    selected = model.SelectedItem;
                }
                return selected;
            }
        }
        /// <summary>
        /// Adds loads of inflowType through the form model to every element of the selected tab's
        /// type, or to the selected ones only when a selection exists and
        /// OverrideHasSelectedElements is false. The tab is then rebuilt from a fresh table model
        /// with the earlier sort and filter.
        /// </summary>
        private void AddInflows(LoadDefinitionEnum inflowType)
        {
            // The indicator is created before any check; it is shown only when loads are actually
            // added, and Done is called instead when the selection turns out empty.
            IProgressIndicator progressIndicator = new ProgressIndicatorForm(true, this);
            int elementTypeID = (int)tabControlControlCenter.SelectedTab.Tag;
            if (elementTypeID > 0)
            {
                // Pending grid edits are committed before the sort and filter are cleared and the
                // model is dropped.
                TableModel.Commit();
                TableEditorSortContext[] oldSort = TableModel.SortContext;
                TableEditorFilterContext[] oldFilter = TableModel.FilterContext;

                // Empty sort and filter arrays are applied so that the model is unsorted and
                // unfiltered before it is unbound.
                TableModel.SortContext = new TableEditorSortContext[0];
                TableModel.FilterContext = new TableEditorFilterContext[0];
                TableModel.ApplySortFilter();

                // Unbinding before the empty model is assigned keeps the handler removal on the
                // old model and makes LoadTabPage below bind a fresh one.
                RemoveFromLoadedMap((int)tabControlControlCenter.SelectedTab.Tag);
                CurrentFlexGridControl.TableModel = ControlCenterFormModel.NewEmptyTableModel();
                CurrentFlexGridControl.FullRefresh();
                // All elements are processed when nothing is selected or the override is set. For
                // example, an "all elements" handler run with 12 elements selected sets the
                // override and takes this branch, while the selection handlers take the else
                // branch.
                if (!ControlCenterFormModel.HasSelectedElements((int)tabControlControlCenter.SelectedTab.Tag) || OverrideHasSelectedElements )
                {
                    FormLibrary.Show((Form)progressIndicator, this);
                    ((Form)progressIndicator).Refresh();
                    ControlCenterFormModel.AddInflows(progressIndicator, elementTypeID, (int)inflowType);
                }
                else
                {
                    HmIDCollection paramIDs = ControlCenterFormModel.SelectedElementIds(elementTypeID);
                    // A selection that yields no IDs adds nothing.
                    if (paramIDs.Count > 0)
                    {
                        FormLibrary.Show((Form)progressIndicator, this);
                        ((Form)progressIndicator).Refresh();
                        ControlCenterFormModel.AddInflows(progressIndicator, elementTypeID, paramIDs, (int)inflowType);

                    }
                    else
                    {
                        progressIndicator.Done();
                    }

                }
                // LoadTabPage finds no LoadedMap entry for the type, binds a new model from
                // ControlCenterTableModelFor and resubscribes the handlers; the saved sort and
                // filter are then applied to that new model.
                Refresh();
                LoadTabPage(tabControlControlCenter.SelectedIndex);
                CurrentFlexGridControl.FullRefresh();
                TableModel.SortContext = oldSort;
                TableModel.FilterContext = oldFilter;
                TableModel.ApplySortFilter();
            }
        }
        /// <summary>
        /// Fills the filter and sort panels and their tooltips from the current table model,
        /// renames the Options filter item and refreshes the toolbar buttons.
        /// </summary>
        private void UpdateStatusBar()
        {
            TableEditorFilterContext[] context = TableModel.FilterContext;
            // A table counts as filtered when it has any filter context, a selection filter or a
            // query filter.
            bool bIsFiltered = (context != null && context.Length > 0) || TableModel.FilteredOnSelection || TableModel.FilteredOnQuery;
            statusBarPanelFilter.Text = bIsFiltered ? TextManager.Current["statusBarFiltered"] : string.Empty;
            statusBarPanelFilter.ToolTipText = string.Empty;
            if (context != null)
            {
                for (int i = 0; i < context.Length; i++)
                {
                    // The first filter line is preceded by the "active filters" heading and every
                    // later one by a comma, each entry on a new line. For example, two filters
                    // give heading, newline, A op 5, comma, newline, B op 2.
                    statusBarPanelFilter.ToolTipText += (i > 0 ? "," : TextManager.Current["statusBarActiveFilters"]);
                    // Query-based filters show their SQL; the others show column label, localized
                    // operator and value.
                    if (context[i].IsQueryBased)
                    {
                        statusBarPanelFilter.ToolTipText += "\n" + context[i].SQLString;
                    }
                    else
                    {
                        statusBarPanelFilter.ToolTipText +=
                            "\n" + context[i].ColumnDefinition.Label + " " + TextManager.Current[context[i].ComparisonOperator.ToString()] + " " + context[i].Value;
                    }
                }
            }
            // A selection filter adds its own tooltip line. bIsFiltered is already true here, so
            // the empty-text check can only set the "filtered" caption.
            if (TableModel.FilteredOnSelection)
            {
                if (String.IsNullOrEmpty(statusBarPanelFilter.Text))
                {
                    statusBarPanelFilter.Text = bIsFiltered  ? TextManager.Current["statusBarFiltered"] : string.Empty;
                }
                statusBarPanelFilter.ToolTipText += "\n" + TextManager.Current["CurrentSelectionFiltertext"];
            }

            statusBarPanelPrimary.Text = string.Empty;

            // Each sort column adds a line "label (order)", with the order localized, and the
            // first line is preceded by the "sorted by" heading.
            TableEditorSortContext[] sortContext = TableModel.SortContext;
            bool isSorted = (sortContext != null && sortContext.Length > 0);
            statusBarPanelSorted.Text = isSorted ? TextManager.Current["statusBarSorted"] : string.Empty;
            statusBarPanelSorted.ToolTipText = string.Empty;
            if (sortContext != null)
            {

                for (int ord = 0; ord < sortContext.Length; ord++)
                {
                    statusBarPanelSorted.ToolTipText += (ord > 0 ? "," : TextManager.Current["statusBarSortedBy"])
                        + "\n" + sortContext[ord].ColumnDefinition.Label + " (" + TextManager.Current[sortContext[ord].SortOrder.ToString()] + ")";
                }
            }
            bIsFiltered = (context != null && context.Length > 0) || TableModel.FilteredOnSelection || TableModel.FilteredOnQuery;
            // MenuItems[1] is the Filter item in the Options menu; its caption is given the
            // active-filter marker when any kind of filter applies.
            contextMenuOptions.MenuItems[1].Text = TextManager.Current["filterMenuItemCaption", bIsFiltered ? TextManager.Current["filterActiveCaption"] : string.Empty];
            UpdateToolbarState();
        }
        /// <summary>
        /// Clears the filter context and calls ResetSortFilter under a wait cursor; a table still
        /// filtered on the selection then has FilterOnSelection reapplied with true. The model and
        /// grid are refreshed and the Filter caption is recomputed afterwards.
        /// </summary>
        private void ResetFilter()
        {

            ControlCenterTableEditorModelBase tableModel = TableModel;
            tableModel.FilterContext = new TableEditorFilterContext[0];
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                tableModel.ResetSortFilter();
                if (TableModel.FilteredOnSelection)    
                {
                    ControlCenterFormModel.FilterOnSelection(TableModel, true);
                }
                UpdateStatusBar();
            }
            finally
            {
                // Restored in finally so that a failing reset does not leave the wait cursor on.
                Cursor.Current = Cursors.Default;
            }
            // The refresh and caption update run outside the try, after the status bar has already
            // been updated.
            TableModel.Refresh();
            CurrentFlexGridControl.FullRefresh();

            TableEditorFilterContext[] context = TableModel.FilterContext;
            bool bIsFiltered = (context != null && context.Length > 0) || TableModel.FilteredOnSelection || TableModel.FilteredOnQuery;
            contextMenuOptions.MenuItems[1].Text = TextManager.Current["filterMenuItemCaption", bIsFiltered ? TextManager.Current["filterActiveCaption"] : string.Empty];
        }

        /// <summary>
        /// An as cast, so this is null when the form was built with a form model of another type.
        /// </summary>
        private SanitaryLoadControlCenterFormModel ControlCenterFormModel
        {
            get { return FormModel as SanitaryLoadControlCenterFormModel; }
        }
        private FlexGridControl CurrentFlexGridControl
        {
            get
            {
                return m_currentFlexGridControl ;
            }
            set { m_currentFlexGridControl = value; }
        }
        private ControlCenterTableEditorModelBase TableModel
        {
            get { return m_tableModel; }
            set { m_tableModel = value; }
        }
        /// <summary>
        /// Set and cleared only by the three "all elements" handlers, inside try and finally.
        /// </summary>
        private bool OverrideHasSelectedElements
        {
            get { return m_boolOverrideHasSelectedElements; }
            set { m_boolOverrideHasSelectedElements = value; }
        }
        #endregion Private Properties
        #region Event  Handling

        /// <summary>
        /// The new tab is bound first because the toolbar and status bar read its model.
        /// </summary>
        private void tabControlControlCenter_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadTabPage(tabControlControlCenter.SelectedIndex);
            UpdateToolbarState();
            UpdateStatusBar();
        }
		
		/// <summary>
		/// Settings are loaded before the base load handler runs.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			LoadSettings( );

			base.SyrofenForm_Load(sender, e);
		}
		
		/// <summary>
		/// Order: flush pending hydrograph edits, call Ok on the form model, run the base closing
		/// logic, then save the form settings.
		/// </summary>
		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) 
        {
		    flexGridControlHydrograph.HandleLeave();
		    ControlCenterFormModel.Ok();
			base.SyrofenForm_Closing(sender, e);
			SaveSettings();
		}

        /// <summary>
        /// Raised by the current table model; the hydrograph grid's edits for the old row are
        /// flushed before it is rebound to the new position.
        /// </summary>
        void TableModel_PositionChanged(object aobject, PositionEventArgs apea)
        {
            UpdateToolbarState();
            flexGridControlHydrograph.HandleLeave();
            UpdateHydrographLoad(apea.Position);
        }

        /// <summary>
        /// NewInflowType must be set before AddEx so that the new row gets the pattern type. AddEx
        /// returns the new row's position, which is applied after FullRefresh so that the grid
        /// already holds the row, and the grid then takes focus.
        /// </summary>
        private void menuItemAddPatternLoad_Click(object sender, EventArgs e)
        {
            TableModel.NewInflowType = (int)LoadDefinitionEnum.SanitaryPatternLoadType;
            int newpos = TableModel.AddEx();
            CurrentFlexGridControl.FullRefresh();
            TableModel.Position = newpos;
            CurrentFlexGridControl.Select();
            CurrentFlexGridControl.Focus();
        }

        /// <summary>
        /// Same sequence as the pattern load handler, creating a unit load row.
        /// </summary>
        private void menuItemAddUnitLoad_Click(object sender, EventArgs e)
        {
            TableModel.NewInflowType = (int)LoadDefinitionEnum.SanitaryUnitLoadType;
            int newpos = TableModel.AddEx();
            CurrentFlexGridControl.FullRefresh();
            TableModel.Position = newpos;
            CurrentFlexGridControl.Select();
            CurrentFlexGridControl.Focus();
        }

        /// <summary>
        /// Same sequence as the pattern load handler, creating a hydrograph row.
        /// </summary>
        private void menuItemAddHydrographLoad_Click(object sender, EventArgs e)
        {
            TableModel.NewInflowType = (int)LoadDefinitionEnum.SanitaryHydrographType;
            int newpos = TableModel.AddEx();
            CurrentFlexGridControl.FullRefresh();
            TableModel.Position = newpos;
            CurrentFlexGridControl.Select();
            CurrentFlexGridControl.Focus();
        }

        /// <summary>
        /// Lets the user pick one CSV file, imports it through the form model with a modeless
        /// progress window and then clears the filter and refreshes the grid. finally closes the
        /// progress window even when the import throws.
        /// </summary>
        private void menuItemImportHydrographs_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;
            fileDialog.DefaultExt = "csv";
            fileDialog.Multiselect = false;
            fileDialog.Filter = "Comma Delimited Files (*.csv)|*.csv|All files (*.*) |*.*";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                ProgressIndicatorForm progressIndicator = new ProgressIndicatorForm(true, this);
                try
                {
                    progressIndicator.Show(this);
                    // Multiselect is false, so FileNames holds exactly the one chosen file.
                    ControlCenterFormModel.ImportHydrographs(progressIndicator, fileDialog.FileNames);
                    ResetFilter();
                }
                finally
                {
                    progressIndicator.Close();
                }
            }
        }
        /// <summary>
        /// Starts an interactive selection of elements of the selected tab's type. This form is
        /// hidden and a multi-pick form is shown owned by the owner window, which is enabled during
        /// the selection; MultipleSelect_PatternLoadSelectionEnded continues the work.
        /// </summary>
        private void menuItemAddInflows_Click(object sender, EventArgs e)
        {
            int elementTypeID = (int)tabControlControlCenter.SelectedTab.Tag;
            Hide();
			MultiPickAssistWithQueriesFormModel formModel = ControlCenterFormModel.NewMultiPickAssitWithQueriesFormModel(elementTypeID);
            // Any earlier subscription of this handler is removed before it is added, so it runs
            // once per selection however often the menu item is used.
            ControlCenterFormModel.MultipleSelect.SelectionEnded -= MultipleSelect_PatternLoadSelectionEnded;
            ControlCenterFormModel.MultipleSelect.SelectionEnded += MultipleSelect_PatternLoadSelectionEnded;

			MultiPickAssistWithQueriesForm form = new MultiPickAssistWithQueriesForm(formModel);
            FormLibrary.Show(form, ControlCenterFormModel.OwnerWindow);
            FormLibrary.EnableOwnerWindow(ControlCenterFormModel.OwnerWindow);
			ControlCenterFormModel.BeginSelection();
        }
		
		/// <summary>
		/// Ends the selection started by menuItemAddInflows_Click: this form is shown again and the
		/// owner window disabled. When elements were picked, the load editor opens and, on OK, its
		/// settings are applied to all picked elements.
		/// </summary>
		private void MultipleSelect_PatternLoadSelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
		{
			Show();
			HmIDCollection selectedIDs = ControlCenterFormModel.EndSelection(e);
            FormLibrary.DisableOwnerWindow(ControlCenterFormModel.OwnerWindow);
			// The check uses e.Ids, while the IDs passed to the form model come from EndSelection.
			if (!e.Cancelled && e.Ids.Count > 0) 
			{
                InflowElementEditorFormModel fm = ControlCenterFormModel.InflowElementEditorFormModel((int)tabControlControlCenter.SelectedTab.Tag);
                SanitaryLoadElementForm form = new SanitaryLoadElementForm(fm);
                if (FormLibrary.ShowDialog(form, this, false) == DialogResult.OK) 
                {
                    SanitaryLoadElementEditorModel editor = (SanitaryLoadElementEditorModel)fm.InflowElementEditorModel;
                    // The editor supplies the load type together with the pattern, base flow, unit
                    // load and unit count values passed on to AddInflows.
                    LoadDefinitionEnum inflowType = (LoadDefinitionEnum)editor.LoadDefinition;
                    int patternId = editor.PatternID;
                    double baseFlow = editor.BaseFlow;
                    int unitLoadId = editor.UnitLoadID;
                    double unitLoadCount = editor.UnitLoadCount;

                    IProgressIndicator progressIndicator = new ProgressIndicatorForm(true, this);

                    FormLibrary.Show((Form)progressIndicator, this);
                    ((Form)progressIndicator).Refresh();
                    // The same commit, clear, unbind, swap, reload and restore sequence as the
                    // private AddInflows method, but without the selection check, because the
                    // picked IDs are used directly.
                    TableModel.Commit();

					//Remember the current sort and filter context
				    TableEditorSortContext[] sortContext = TableModel.SortContext;
					TableEditorFilterContext[] filterContext = TableModel.FilterContext;

				    TableModel.SortContext = new TableEditorSortContext[0];
				    TableModel.FilterContext = new TableEditorFilterContext[0];
					TableModel.ApplySortFilter();

                    // Unbinding must precede the empty-model swap for the same reason as in
                    // AddInflows.
                    RemoveFromLoadedMap( (int)tabControlControlCenter.SelectedTab.Tag );
                    CurrentFlexGridControl.TableModel = ControlCenterFormModel.NewEmptyTableModel();
                    CurrentFlexGridControl.FullRefresh();
        
        			ControlCenterFormModel.AddInflows(progressIndicator, (int)tabControlControlCenter.SelectedTab.Tag, selectedIDs, (int)inflowType,
                                                      patternId, baseFlow, unitLoadId, unitLoadCount);
                    Refresh(); 
                    LoadTabPage(tabControlControlCenter.SelectedIndex);
        			CurrentFlexGridControl.FullRefresh();
                    
					//Reapply sort and filter contexts
                    TableModel.SortContext = sortContext;
                    TableModel.FilterContext = filterContext;
                    TableModel.ApplySortFilter();
                }
                // Reached whether the dialog returned OK or not; a cancelled or empty selection
                // never creates the form.
                form.Dispose();
			}
		}


        /// <summary>
        /// Initializes hydrograph loads on every element of the tab. The override is reset in
        /// finally so that an exception cannot leave later selection-based calls processing all
        /// elements.
        /// </summary>
        private void menuItemInitializeHydrographLoadsAllElements_Click(object sender, EventArgs e)
        {
            OverrideHasSelectedElements = true;
            try
            {
                // Hydrograph grid edits are flushed only when a row is current.
                if ((TableModel != null && TableModel.Position > -1))
                {
                    flexGridControlHydrograph.HandleLeave();
                }
                AddInflows( LoadDefinitionEnum.SanitaryHydrographType);
                // After the reload the hydrograph grid is rebound to the fresh model's position.
                UpdateHydrographLoad(CurrentFlexGridControl.TableModel.Position);
            }
            finally
            {
                OverrideHasSelectedElements = false;
            }
        }

        /// <summary>
        /// Same as the hydrograph version without the hydrograph grid flush and rebind.
        /// </summary>
        private void menuItemInitializeUnitLoadsAllElements_Click(object sender, EventArgs e)
        {
            OverrideHasSelectedElements = true;
            try
            {
                AddInflows(LoadDefinitionEnum.SanitaryUnitLoadType);
            }
            finally
            {
                OverrideHasSelectedElements = false;
            }
        }

        /// <summary>
        /// Same as the unit load version but for pattern loads.
        /// </summary>
        private void menuItemInitializePatternLoadsAllElements_Click(object sender, EventArgs e)
        {
            OverrideHasSelectedElements = true;
            try
            {
                AddInflows(LoadDefinitionEnum.SanitaryPatternLoadType);
            }
            finally
            {
                OverrideHasSelectedElements = false;
            }
        }

        /// <summary>
        /// Uses the selected elements because the override stays false; contextMenuNew_Popup shows
        /// this item only when the tab's type has selected elements.
        /// </summary>
        private void menuItemInitializeHydrographLoadsSelection_Click(object sender, EventArgs e)
        {
            if ((TableModel != null && TableModel.Position > -1))
            {
                flexGridControlHydrograph.HandleLeave();
            }
            AddInflows(LoadDefinitionEnum.SanitaryHydrographType);
            UpdateHydrographLoad(CurrentFlexGridControl.TableModel.Position);
        }

        /// <summary>
        /// Selection-based unit loads; with no selection AddInflows falls back to all elements.
        /// </summary>
        private void menuItemInitializeUnitLoadsSelection_Click(object sender, EventArgs e)
        {
            AddInflows(LoadDefinitionEnum.SanitaryUnitLoadType);
        }

        /// <summary>
        /// Selection-based pattern loads, with the same fallback as the unit load version.
        /// </summary>
        private void menuItemInitializePatternLoadsSelection_Click(object sender, EventArgs e)
        {
            AddInflows(LoadDefinitionEnum.SanitaryPatternLoadType);
        }

        /// <summary>
        /// The whole table model is passed and the form model determines which rows it uses.
        /// </summary>
        private void menuItemCreateSelectionSet_Click(object sender, EventArgs e)
        {
            ControlCenterFormModel.CreateDomainSelectionSet(TableModel);
        }

        private void menuItemAddtoSelectionSet_Click(object sender, EventArgs e)
        {
            ControlCenterFormModel.AddToDomainSelectionSet(TableModel);
        }

        private void menuItemRemovefromSelectionSet_Click(object sender, EventArgs e)
        {
            ControlCenterFormModel.RemoveFromSelectionSet(TableModel);
        }
        /// <summary>
        /// The status bar is updated after the dialog closes, whether or not the sort changed.
        /// </summary>
        private void menuItemSortCustom_Click(object sender, EventArgs e)
        {
            FilterSortFormLibrary.OpenCustomSortForm(TableModel, this);
            UpdateStatusBar();
        }

        /// <summary>
        /// Clears only the sort; the filter context is left in place and reapplied with the empty
        /// sort.
        /// </summary>
        private void menuItemSortReset_Click(object sender, EventArgs e)
        {
            ISelectableTableEditorModel tableModel = TableModel;
            tableModel.SortContext = new TableEditorSortContext[0];
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                tableModel.ApplySortFilter();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            TableModel.Refresh();
            UpdateStatusBar();
        }


        /// <summary>
        /// Builds a filter editor for the column of the current cell. ColumnDefinitions is indexed
        /// with col - 1, and col is raised to at least 1, so cell column 3 uses definition 2 and
        /// cell column 0 uses definition 0.
        /// </summary>
        private void menuItemFilterCustom_Click(object sender, EventArgs e)
        {
            FilterEditorForm form = new FilterEditorForm(ControlLibrary.NewSyrofenFormModel("CustomFilter", this)); 
            int col = CurrentFlexGridControl.GridCurrentCellAddress.X;
            if (col <= 0) 
            {
                col = 1;
            }
			ITableEditorModel model =
                new FilteringTableEditorModel( TableModel, (ColumnDefinition)TableModel.ColumnDefinitions[col - 1], string.Empty);
            form.TableEditorModel = model;
            // Commits the filtering model and refreshes the table only on OK; the form is disposed
            // and the status bar updated either way.
            if (FormLibrary.ShowDialog(form, this, false) == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                model.Commit();
                Cursor.Current = Cursors.Default;
                TableModel.Refresh();
            }
            form.Dispose();
            UpdateStatusBar();
        }

        /// <summary>
        /// Resets only after the user answers Yes; the column header menus also route their reset
        /// item here.
        /// </summary>
        private void menuItemFilterReset_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(ParentForm, Syrofen.Support.Support.TextManager.Current["filteringResetFilterPrompt"],
                                Syrofen.Support.Support.TextManager.Current["filteringResetFilterCaption"], MessageBoxButtons.YesNo,
                                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ResetFilter();
            }
        }

        /// <summary>
        /// Reapplies the current sort and filter contexts unchanged, for example after edits that
        /// changed values.
        /// </summary>
        private void menuItemApplySortFilter_Click(object sender, EventArgs e)
        {
            ISelectableTableEditorModel tableModel = TableModel;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                tableModel.ApplySortFilter();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            TableModel.Refresh();
            UpdateStatusBar();
        }

        private void toolBarControlCenter_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // The Tag strings come from the designer; an unknown tag throws
            // IndexOutOfRangeException.
            string Tag = (string)e.Button.Tag;
            switch (Tag)
            {
                case "New":
                case "SelectionSet":
                case "Options":
                    // The drop-down buttons show their menu at the button's bottom-left corner,
                    // with the button held pushed while the menu is open.
                    e.Button.Pushed = true;
                    ((ContextMenu)e.Button.DropDownMenu).Show(this, new Point(e.Button.Rectangle.Left,
                                                                               e.Button.Rectangle.Bottom));
                    e.Button.Pushed = false;
                    break;
                case "Delete":
                    CurrentFlexGridControl.DeleteSelectedItems();
                    break;
                case "Report":
                	//Make sure the settings get persisted first
                	int currPosition = CurrentFlexGridControl.TableModel.Position;
                    CurrentFlexGridControl.TableModel.Commit();
                    //the commit resets thePosition to -1 which is not what we want
                    CurrentFlexGridControl.TableModel.Position = currPosition;
                    using (Graphics g = CreateGraphics())
                    {
                        // g.MeasureString is passed as a text measuring callback; the Graphics
                        // object is disposed when the using block ends.
                        ControlCenterFormModel.OpenReport(TableModel.ElementTypeID, TableModel,
                                                          g.MeasureString);
                    }
                    break;
                case "ZoomIn":
                    ControlCenterFormModel.ZoomIn(TableModel.GetCurrentId());
                    break;
                case "Find":
                    int foundElementId = FindElement();
					// A cancelled search returns -1 and skips the message; a found ID that the
					// filtered table cannot position on produces the not-found message with the
					// element's label.
					if (foundElementId > 0 && !TableModel.SelectPositionWithId(foundElementId))
                    {
                		MessageBoxLibrary.ShowInfo(this, TextManager.Current["ICC_FindElementNotFound", 
                		                            TableModel.GetDisplayLabel(foundElementId)], 
                		                           FormModel.ApplicationDescription.Label);
                    }
                    if (CurrentFlexGridControl != null)
                    {
                        CurrentFlexGridControl.Focus();
                        CurrentFlexGridControl.Select();

                    }
                    break;
                case "Help":
                    HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "40042");
                    break;
                default:
                    throw new IndexOutOfRangeException(e.Button.Tag + " not found.");
            }
            // Runs after every action because deletion, find or a report commit can change the row
            // count or position.
            UpdateToolbarState();

        }

        /// <summary>
        /// Tags other than "New" and "Delete" are ignored here.
        /// </summary>
        private void toolBarHydrograph_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            string Tag = (string)e.Button.Tag;
            switch (Tag)
            {
                case "New":
                    flexGridControlHydrograph.AddNew();
                    break;
                case "Delete":
                    flexGridControlHydrograph.FlexGridControl.DeleteSelectedItems();
                    break;
            }
        }

        /// <summary>
        /// Per-element add items appear only when the table has rows and a current row, with
        /// captions naming that element. Selection-based initialize items appear only when the
        /// tab's type has selected elements, and all-elements items appear in both cases.
        /// </summary>
        private void contextMenuNew_Popup(object sender, EventArgs e)
        {
            if((TableModel.Count>0)&& (TableModel.Position>-1))
            {
                menuItemAddPatternLoad.Text = TextManager.Current["AddPatternLoadToElement", TableModel.GetDisplayLabel()];
                menuItemAddHydrographLoad.Text = TextManager.Current["AddSanitaryHydrographToElement", TableModel.GetDisplayLabel()];
                menuItemAddUnitLoad.Text = TextManager.Current["AddUnitLoadToElement", TableModel.GetDisplayLabel()];
                menuItemAddPatternLoad.Visible = menuItemAddHydrographLoad.Visible = menuItemAddUnitLoad.Visible = menuItemSep1.Visible = true;
            }
            else
            {
                menuItemAddPatternLoad.Visible = menuItemAddHydrographLoad.Visible = menuItemAddUnitLoad.Visible = menuItemSep1.Visible = false;
            }
            if (ControlCenterFormModel.HasSelectedElements((int)tabControlControlCenter.SelectedTab.Tag))
            {
                menuItemInitializePatternLoadsSelection.Visible = 
                    menuItemInitializeHydrographLoadsSelection.Visible = 
                    menuItemInitializeUnitLoadsSelection.Visible = 
                	menuItemSep7.Visible = 
                    true;
            	menuItemInitializeUnitLoadsAllElements.Visible = 
            		menuItemInitializePatternLoadsAllElements.Visible = 
            		menuItemInitializeHydrographLoadsAllElements.Visible = 
            	    true;
            } else {
                menuItemInitializeUnitLoadsAllElements.Visible = 
            		menuItemInitializePatternLoadsAllElements.Visible = 
            		menuItemInitializeHydrographLoadsAllElements.Visible = 
                    true;
            	menuItemInitializeUnitLoadsSelection.Visible = 
                    menuItemInitializePatternLoadsSelection.Visible = 
                    menuItemInitializeHydrographLoadsSelection.Visible = 
                	menuItemSep7.Visible = 
                    false;
            }
        }

        /// <summary>
        /// Global edit is refused for the "InflowType" column and allowed for every other column;
        /// in both cases the model's position is set to -1 before the edit proceeds.
        /// </summary>
        private void CurrentFlexGridControl_BeforeGlobalEdit(GlobalEditEventArgs e)
        {
            if (e.ColumnDefinition.FieldDefinition.Name == "InflowType")
            {
                e.Continue = false;
            }
            else
            {
                e.Continue = true;
            }
            CurrentFlexGridControl.TableModel.Position = -1;
        }
		/// <summary>
		/// Handles the AfterGlobalEdit event of the flexGridControl control.
		/// </summary>
		/// <param name="e">Event args.</param>
		void flexGridControl_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			// After a global edit the sort and filter are reset and the table refreshed; nothing
			// happens when no model is bound.
			if (TableModel != null)
			{
				TableModel.ResetSortFilter();
				TableModel.Refresh();
				
			}
		}

        /// <summary>
        /// Adjusts the grid's column header menu. Boolean columns are left untouched; otherwise the
        /// column picks a menu entry: 0, 1 and 7 use entry 1, 4 and 6 use entry 4, and 2, 3 and 5
        /// use entry 3.
        /// </summary>
        private void CurrentFlexGridControl_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
        {
            ColumnDefinition def = (ColumnDefinition)TableModel.ColumnDefinitions[e.Column];
            if (def.FieldDataType == FieldDataType.Boolean)
            {
                return;
            }
            int targetMenuIndex = -1;
            switch (e.Column) {
                case 0:
                case 1:
                case 7:
                    targetMenuIndex = 1;
                    break;
                case 4:
                case 6:
                    targetMenuIndex = 4;
                    break;
                case 2:
                case 3:
                case 5:
                    targetMenuIndex = 3;
                    break;
            }
            TableEditorFilterContext[] context = TableModel.FilterContext;
            bool bIsFiltered = (context != null && context.Length > 0) || TableModel.FilteredOnSelection || TableModel.FilteredOnQuery;
            string sFilterText = TextManager.Current["filterMenuItemCaption", bIsFiltered ? TextManager.Current["filterActiveCaption"] : string.Empty];
            // The chosen entry gets the filter caption with the active marker whenever any kind of
            // filter applies.
            e.ContextMenuStrip.Items[targetMenuIndex].Text = sFilterText;
            System.Windows.Forms.ToolStripMenuItem subMenu = e.ContextMenuStrip.Items[targetMenuIndex] as System.Windows.Forms.ToolStripMenuItem;
            // The last item of that submenu is replaced by a new item with the same text wired to
            // menuItemFilterReset_Click, so a reset from the column menu asks for confirmation and
            // runs ResetFilter.
            System.Windows.Forms.ToolStripMenuItem resetMenu = subMenu.DropDownItems[subMenu.DropDownItems.Count - 1] as ToolStripMenuItem;
            string sResetMenuText = resetMenu.Text;
            subMenu.DropDownItems.RemoveAt(subMenu.DropDownItems.Count - 1);
            subMenu.DropDownItems.Add(new ToolStripMenuItem(sResetMenuText, null, menuItemFilterReset_Click));
        }

        /// <summary>
        /// Keeps the hydrograph toolbar in step with the grid's enabled state; Delete also needs at
        /// least one collection row.
        /// </summary>
        private void flexGridControlHydrograph_PositionChanged(object aobject, PositionEventArgs apea)
        {
            toolBarHydrograph.Enabled = flexGridControlHydrograph.Enabled;
            toolBarButtonHydrographNew.Enabled = flexGridControlHydrograph.Enabled;
            toolBarButtonHydrographDelete.Enabled = toolBarButtonHydrographNew.Enabled && flexGridControlHydrograph.CollectionTableModel.Count > 0;
        }
	        private void menuItemCurrentSelection_Click(object sender, EventArgs e)
        {
            // Passes false, while ResetFilter passes true when it reapplies a selection filter.
            ControlCenterFormModel.FilterOnSelection(TableModel, false);
            UpdateStatusBar();
        }

        /// <summary>
        /// The current-selection filter item is enabled only when the form model reports a current
        /// selection; its separator is made visible in both branches.
        /// </summary>
        private void contextMenuOptions_Popup(object sender, EventArgs e)
        {
            if (ControlCenterFormModel.HasCurrentSelection())
            {
                menuItemCurrentSelection.Enabled = true;
                menuItemCurSelSep1.Visible = true;
            }
            else
            {
                menuItemCurrentSelection.Enabled = false;
                menuItemCurSelSep1.Visible = true;
            }
        }
		#endregion Event  Handling

	}
}
