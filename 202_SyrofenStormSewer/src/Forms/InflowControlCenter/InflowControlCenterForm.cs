/*
 * Hosts an editor window that lists model elements of several node and catchment kinds, one grid
 * per tab, lets the user add or initialize inflow loads on them, and edits the hydrograph
 * collection of the current row in a side grid. The constructor keeps only the tabs that the form
 * model reports as supported, tags each page with its element type id and loads the first page.
 * LoadTabPage binds a table model to a tab's grid on the first visit and records this in
 * LoadedMap. It also sets CurrentFlexGridControl and TableModel, the shared state that nearly
 * every handler reads afterwards. Bulk inflow operations commit, save and clear the sort and
 * filter, swap in an empty table model and call the form model. They then reload the tab and
 * restore the saved sort and filter. Status bar, toolbar and menu states are recomputed from
 * TableModel's sort, filter, count and position after each change.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Support;
using SyrofenFrameworkApplication = Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using static Syrofen.Framework.Windows.Forms.Support.HtmlHelp;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.Application.InflowControlCenter;
using Syrofen.StormSewer.EditorModel.InflowControlCenter;

#endregion

namespace Syrofen.StormSewer.Forms.InflowControlCenter
{
	/// <summary>
	/// The Inflow Control Center Form.
	/// </summary> 
	public class InflowControlCenterForm : SyrofenForm
	{
		#region Windows Form Designer generated code

		private System.Windows.Forms.ToolBarButton toolBarButtonHydrographNew;
		private System.Windows.Forms.MenuItem menuItemInitializeHydrographLoadsAllElements;
		private System.Windows.Forms.MenuItem menuItemInitializeFixedLoadsAllElements;
		private System.Windows.Forms.MenuItem menuItemInitializePatternLoadsAllElements;
		private System.Windows.Forms.MenuItem menuItemSep7;
		private System.Windows.Forms.MenuItem menuItemAddPatternLoads;
		private System.Windows.Forms.MenuItem menuItemSep1;
		private System.Windows.Forms.MenuItem menuItemAddFixedLoad;
		private System.Windows.Forms.MenuItem menuItemAddHydrographLoad;
		private System.Windows.Forms.MenuItem menuItemAddInflows;
		private System.Windows.Forms.MenuItem menuItemSep2;		
		private System.Windows.Forms.ToolBarButton toolBarButtonHydrographDelete;
		private System.Windows.Forms.ToolBarButton toolBarButtonSelectionSet;
		private System.Windows.Forms.ToolBarButton toolBarButtonOptions;
		private System.Windows.Forms.ToolBarButton toolBarButtonReport;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep2;
		private System.Windows.Forms.MenuItem menuItemCreateSelectionSet;		
		private System.Windows.Forms.ToolBarButton toolBarButtonZoom;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep3;		
		private System.Windows.Forms.MenuItem menuItemAddtoSelectionSet;
		private System.Windows.Forms.MenuItem menuItemRemovefromSelectionSet;
		private System.Windows.Forms.MenuItem menuItemInitializeHydrographLoadsSelection;
		private System.Windows.Forms.MenuItem menuItemInitializePatternLoadsSelection;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep1;
		private System.Windows.Forms.Panel panelOuter;
		private System.Windows.Forms.TabControl tabControlControlCenter;
		private System.Windows.Forms.TabPage tabPageManhole;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlManhole;
		private System.Windows.Forms.TabPage tabPagePond;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlPond;
		private System.Windows.Forms.TabPage tabPageCatchbasin;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlCatchBasin;
		private System.Windows.Forms.TabPage tabPageWetWell;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlWetWell;
		private System.Windows.Forms.TabPage tabPageCatchment;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlCatchment;
		private System.Windows.Forms.TabPage tabPageOutfall;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlOutfall;
		private System.Windows.Forms.TabPage tabPageCrossSection;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlCrossSection;
		private System.Windows.Forms.TabPage tabPagePressureJunction;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlPressureJunction;
		private System.Windows.Forms.TabPage tabPageHeadwall;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlHeadwall;
		private System.Windows.Forms.Splitter splitterVeritcal;
		private System.Windows.Forms.Panel panelRight;		
		/// <summary>
		/// Despite its prefix, this is a CollectionFieldDefinitionControl, not a FlexGridControl.
		/// It shows the InflowHydrographList collection of the row that is current in the bound
		/// element grid, and UpdateHydrographLoad re-points it whenever that row changes.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl flexGridControlHydrograph;
		private System.Windows.Forms.ToolBar toolBarHydrograph;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		private System.Windows.Forms.MenuItem menuItemSep3;
		private System.Windows.Forms.MenuItem menuItemSort;
		private System.Windows.Forms.MenuItem menuItemSortCustom;
		private System.Windows.Forms.MenuItem menuItemSep4;
		private System.Windows.Forms.MenuItem menuItemSortReset;	
		private System.Windows.Forms.MenuItem menuItemFilterReset;
		private System.Windows.Forms.MenuItem menuItemApplySortFilter;
		private System.Windows.Forms.ToolBarButton toolBarButtonHelp;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep5;
		private System.Windows.Forms.MenuItem menuItemSep5;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep4;
		private System.Windows.Forms.ToolBarButton toolBarButtonFind;
		private System.Windows.Forms.MenuItem menuItemFilterCustom;
		private System.Windows.Forms.MenuItem menuItemFilter;
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBar toolBarControlCenter;
		private System.Windows.Forms.StatusBarPanel statusBarPanelSorted;
		private System.Windows.Forms.StatusBar statusBarStatus;
		private System.Windows.Forms.StatusBarPanel statusBarPanelPrimary;
		private System.Windows.Forms.StatusBarPanel statusBarPanelFilter;
		private System.Windows.Forms.MenuItem menuItemInitializeFixedLoadsSelection;
		/// <summary>
		/// Drop-down of the New toolbar button. Its fifteen items are ordered by the Index values
		/// set in InitializeComponent, and contextMenuNew_Popup shows or hides them each time the
		/// menu opens.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenuNew;
		private System.Windows.Forms.ContextMenu contextMenuSelectionSet;
		private System.Windows.Forms.ContextMenu contextMenuOptions;
		/// <summary>
		/// First entry of the Filter submenu. contextMenuOptions_Popup enables it only while the
		/// form model reports a current selection.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItemCurrentSelection;
		private System.Windows.Forms.MenuItem menuItemCurSelSep1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItemItemHydrograph;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Construction and Destruction		

		/// <summary>
		/// Context in which element type support is checked.
		/// </summary>
		private const int ElementContext = 13;

		/// <summary>
		/// Builds the designer controls, then rebuilds the tab list from the supported element
		/// types and tags every page with its element type id. It then loads whichever page ends up
		/// at index 0 and fills the status bar for that page's model.
		/// </summary>
		public InflowControlCenterForm(SyrofenFormModel formModel)
			: base (formModel)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			#region Initialize Tab pages
			
			// Detached while the tab list is cleared and refilled, because Clear and Add can
			// change SelectedIndex and would otherwise run LoadTabPage on pages whose Tag is not
			// set yet. The finally block reattaches it even if a support query throws.
			tabControlControlCenter.SelectedIndexChanged -= new EventHandler(tabControlControlCenter_SelectedIndexChanged);

			try
			{
				//Show only supported element types.
				tabControlControlCenter.TabPages.Clear();

				// The pages are added in this order, so this order sets the tab order the user
				// sees and which page sits at index 0 for the first load. It differs from the
				// order in which the designer added them.
				if (ControlCenterFormModel.SupportsElementType(
					(int)DomainElementType.ManholeElementManager, ElementContext))
					tabControlControlCenter.TabPages.Add(tabPageManhole);

				if (ControlCenterFormModel.SupportsElementType(
					(int)DomainElementType.CatchBasinElementManager, ElementContext))
					tabControlControlCenter.TabPages.Add(tabPageCatchbasin);

				if (ControlCenterFormModel.SupportsElementType(
					(int)DomainElementType.CrossSectionNodeElementManager, ElementContext))
					tabControlControlCenter.TabPages.Add(tabPageCrossSection);

				if (ControlCenterFormModel.SupportsElementType(
					(int)DomainElementType.OutfallElementManager, ElementContext))
					tabControlControlCenter.TabPages.Add(tabPageOutfall);

				if (ControlCenterFormModel.SupportsElementType(
					(int)DomainElementType.WetWellElementManager, ElementContext))
					tabControlControlCenter.TabPages.Add(tabPageWetWell);

				if (ControlCenterFormModel.SupportsElementType(
					(int)DomainElementType.CatchmentElementManager, ElementContext))
					tabControlControlCenter.TabPages.Add(tabPageCatchment);

				if (ControlCenterFormModel.SupportsElementType(
					(int)DomainElementType.PondElementManager, ElementContext))
					tabControlControlCenter.TabPages.Add(tabPagePond);

				// The pressure junction page needs a second check besides element-type support,
				// and its Tag is set only inside this branch, so it is tagged only when it is
				// actually shown.
				if (ControlCenterFormModel.SupportsElementType(
					(int)DomainElementType.PressureJunctionElementManager, ElementContext) &&
					ControlCenterFormModel.SupportsPressureJunction)
				{
					tabControlControlCenter.TabPages.Add(tabPagePressureJunction);
					tabPagePressureJunction.Tag = (int)DomainElementType.PressureJunctionElementManager;
				}

				// The headwall page is not placed in the tab control by InitializeComponent, so
				// this Add is the only way it appears.
				if (ControlCenterFormModel.SupportsElementType(
					(int)DomainElementType.Headwall, ElementContext))
					tabControlControlCenter.TabPages.Add(tabPageHeadwall);
			}
			finally
			{
				tabControlControlCenter.SelectedIndexChanged += new EventHandler(tabControlControlCenter_SelectedIndexChanged);
			}
			//Set the tags to correspond to the element type.
			tabPageManhole.Tag = (int)DomainElementType.ManholeElementManager;
			// The remaining Tags are set after the pages are added but before LoadTabPage and
			// InitializeText run, because both unbox Tag as int and switch on it.
			tabPageCatchbasin.Tag = (int)DomainElementType.CatchBasinElementManager;
			tabPageOutfall.Tag = (int)DomainElementType.OutfallElementManager;
			tabPageCrossSection.Tag = (int)DomainElementType.CrossSectionNodeElementManager;
			tabPageWetWell.Tag = (int)DomainElementType.WetWellElementManager;
			tabPageCatchment.Tag = (int)DomainElementType.CatchmentElementManager;
			tabPagePond.Tag = (int)DomainElementType.PondElementManager;
			tabPageHeadwall.Tag= (int)DomainElementType.Headwall;

			#endregion

			// Selects and binds the first supported page. TableModel stays null until this has
			// run, so UpdateStatusBar, which reads TableModel, has to follow it.
			LoadTabPage( 0 );
			UpdateStatusBar();
		}

		#endregion
		#region Destruction

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion 

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InflowControlCenterForm));
			this.toolBarButtonHydrographNew = new System.Windows.Forms.ToolBarButton();
			this.menuItemInitializeHydrographLoadsAllElements = new System.Windows.Forms.MenuItem();
			this.menuItemInitializeFixedLoadsAllElements = new System.Windows.Forms.MenuItem();
			this.menuItemInitializePatternLoadsAllElements = new System.Windows.Forms.MenuItem();
			this.menuItemSep7 = new System.Windows.Forms.MenuItem();
			this.menuItemAddPatternLoads = new System.Windows.Forms.MenuItem();
			this.menuItemSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemAddFixedLoad = new System.Windows.Forms.MenuItem();
			this.menuItemAddHydrographLoad = new System.Windows.Forms.MenuItem();
			this.menuItemAddInflows = new System.Windows.Forms.MenuItem();
			this.menuItemSep2 = new System.Windows.Forms.MenuItem();
			this.toolBarButtonHydrographDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSelectionSet = new System.Windows.Forms.ToolBarButton();
			this.contextMenuSelectionSet = new System.Windows.Forms.ContextMenu();
			this.menuItemCreateSelectionSet = new System.Windows.Forms.MenuItem();
			this.menuItemAddtoSelectionSet = new System.Windows.Forms.MenuItem();
			this.menuItemRemovefromSelectionSet = new System.Windows.Forms.MenuItem();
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
			this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonZoom = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep3 = new System.Windows.Forms.ToolBarButton();
			this.menuItemInitializeHydrographLoadsSelection = new System.Windows.Forms.MenuItem();
			this.menuItemInitializePatternLoadsSelection = new System.Windows.Forms.MenuItem();
			this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
			this.panelOuter = new System.Windows.Forms.Panel();
			this.tabControlControlCenter = new System.Windows.Forms.TabControl();
			this.tabPageManhole = new System.Windows.Forms.TabPage();
			this.flexGridControlManhole = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPagePond = new System.Windows.Forms.TabPage();
			this.flexGridControlPond = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageCatchbasin = new System.Windows.Forms.TabPage();
			this.flexGridControlCatchBasin = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageWetWell = new System.Windows.Forms.TabPage();
			this.flexGridControlWetWell = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageCatchment = new System.Windows.Forms.TabPage();
			this.flexGridControlCatchment = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageOutfall = new System.Windows.Forms.TabPage();
			this.flexGridControlOutfall = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageCrossSection = new System.Windows.Forms.TabPage();
			this.flexGridControlCrossSection = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPagePressureJunction = new System.Windows.Forms.TabPage();
			this.flexGridControlPressureJunction = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.splitterVeritcal = new System.Windows.Forms.Splitter();
			this.panelRight = new System.Windows.Forms.Panel();
			this.flexGridControlHydrograph = new Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl();
			this.toolBarHydrograph = new System.Windows.Forms.ToolBar();
			this.tabPageHeadwall = new System.Windows.Forms.TabPage();
			this.flexGridControlHeadwall = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep5 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonFind = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.contextMenuNew = new System.Windows.Forms.ContextMenu();
			this.menuItemInitializeFixedLoadsSelection = new System.Windows.Forms.MenuItem();
			this.toolBarControlCenter = new System.Windows.Forms.ToolBar();
			this.statusBarPanelSorted = new System.Windows.Forms.StatusBarPanel();
			this.statusBarStatus = new System.Windows.Forms.StatusBar();
			this.statusBarPanelPrimary = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelFilter = new System.Windows.Forms.StatusBarPanel();
			this.menuItemItemHydrograph = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.panelOuter.SuspendLayout();
			this.tabControlControlCenter.SuspendLayout();
			this.tabPageManhole.SuspendLayout();
			this.tabPagePond.SuspendLayout();
			this.tabPageCatchbasin.SuspendLayout();
			this.tabPageWetWell.SuspendLayout();
			this.tabPageCatchment.SuspendLayout();
			this.tabPageOutfall.SuspendLayout();
			this.tabPageCrossSection.SuspendLayout();
			this.tabPagePressureJunction.SuspendLayout();
			this.panelRight.SuspendLayout();
			this.tabPageHeadwall.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPrimary)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFilter)).BeginInit();
			this.SuspendLayout();
			// 
			// toolBarButtonHydrographNew
			// 
			this.toolBarButtonHydrographNew.Name = "toolBarButtonHydrographNew";
			this.toolBarButtonHydrographNew.Tag = "New";
			resources.ApplyResources(this.toolBarButtonHydrographNew, "toolBarButtonHydrographNew");
			// 
			// menuItemInitializeHydrographLoadsAllElements
			// 
			this.menuItemInitializeHydrographLoadsAllElements.Index = 7;
			resources.ApplyResources(this.menuItemInitializeHydrographLoadsAllElements, "menuItemInitializeHydrographLoadsAllElements");
			this.menuItemInitializeHydrographLoadsAllElements.Click += new System.EventHandler(this.menuItemInitializeHydrographLoadsAllElements_Click);
			// 
			// menuItemInitializeFixedLoadsAllElements
			// 
			this.menuItemInitializeFixedLoadsAllElements.Index = 6;
			resources.ApplyResources(this.menuItemInitializeFixedLoadsAllElements, "menuItemInitializeFixedLoadsAllElements");
			this.menuItemInitializeFixedLoadsAllElements.Click += new System.EventHandler(this.menuItemInitializeFixedLoadsAllElements_Click);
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
			// menuItemAddPatternLoads
			// 
			this.menuItemAddPatternLoads.Index = 2;
			resources.ApplyResources(this.menuItemAddPatternLoads, "menuItemAddPatternLoads");
			this.menuItemAddPatternLoads.Click += new System.EventHandler(this.menuItemAddPatternLoads_Click);
			// 
			// menuItemSep1
			// 
			this.menuItemSep1.Index = 3;
			resources.ApplyResources(this.menuItemSep1, "menuItemSep1");
			// 
			// menuItemAddFixedLoad
			// 
			this.menuItemAddFixedLoad.Index = 0;
			resources.ApplyResources(this.menuItemAddFixedLoad, "menuItemAddFixedLoad");
			this.menuItemAddFixedLoad.Click += new System.EventHandler(this.menuItemAddFixedLoad_Click);
			// 
			// menuItemAddHydrographLoad
			// 
			this.menuItemAddHydrographLoad.Index = 1;
			resources.ApplyResources(this.menuItemAddHydrographLoad, "menuItemAddHydrographLoad");
			this.menuItemAddHydrographLoad.Click += new System.EventHandler(this.menuItemAddHydrographLoad_Click);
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
			// toolBarButtonHydrographDelete
			// 
			this.toolBarButtonHydrographDelete.Name = "toolBarButtonHydrographDelete";
			this.toolBarButtonHydrographDelete.Tag = "Delete";
			resources.ApplyResources(this.toolBarButtonHydrographDelete, "toolBarButtonHydrographDelete");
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
			// toolBarButtonZoom
			// 
			resources.ApplyResources(this.toolBarButtonZoom, "toolBarButtonZoom");
			this.toolBarButtonZoom.Name = "toolBarButtonZoom";
			this.toolBarButtonZoom.Tag = "Zoom";
			// 
			// toolBarButtonSep3
			// 
			this.toolBarButtonSep3.Name = "toolBarButtonSep3";
			this.toolBarButtonSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// menuItemInitializeHydrographLoadsSelection
			// 
			this.menuItemInitializeHydrographLoadsSelection.Index = 11;
			resources.ApplyResources(this.menuItemInitializeHydrographLoadsSelection, "menuItemInitializeHydrographLoadsSelection");
			this.menuItemInitializeHydrographLoadsSelection.Click += new System.EventHandler(this.menuItemInitializeHydrographLoadsSelection_Click);
			// 
			// menuItemInitializePatternLoadsSelection
			// 
			this.menuItemInitializePatternLoadsSelection.Index = 12;
			resources.ApplyResources(this.menuItemInitializePatternLoadsSelection, "menuItemInitializePatternLoadsSelection");
			this.menuItemInitializePatternLoadsSelection.Click += new System.EventHandler(this.menuItemInitializePatternLoadsSelection_Click);
			// 
			// toolBarButtonSep1
			// 
			this.toolBarButtonSep1.Name = "toolBarButtonSep1";
			this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// panelOuter
			// 
			this.panelOuter.Controls.Add(this.tabControlControlCenter);
			this.panelOuter.Controls.Add(this.splitterVeritcal);
			this.panelOuter.Controls.Add(this.panelRight);
			resources.ApplyResources(this.panelOuter, "panelOuter");
			this.panelOuter.Name = "panelOuter";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelOuter, ((bool)(resources.GetObject("panelOuter.ShowHelp"))));
			// 
			// tabControlControlCenter
			// 
			this.tabControlControlCenter.Controls.Add(this.tabPageManhole);
			this.tabControlControlCenter.Controls.Add(this.tabPagePond);
			this.tabControlControlCenter.Controls.Add(this.tabPageCatchbasin);
			this.tabControlControlCenter.Controls.Add(this.tabPageWetWell);
			this.tabControlControlCenter.Controls.Add(this.tabPageCatchment);
			this.tabControlControlCenter.Controls.Add(this.tabPageOutfall);
			this.tabControlControlCenter.Controls.Add(this.tabPageCrossSection);
			this.tabControlControlCenter.Controls.Add(this.tabPagePressureJunction);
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
			// tabPagePond
			// 
			this.tabPagePond.Controls.Add(this.flexGridControlPond);
			resources.ApplyResources(this.tabPagePond, "tabPagePond");
			this.tabPagePond.Name = "tabPagePond";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPagePond, ((bool)(resources.GetObject("tabPagePond.ShowHelp"))));
			// 
			// flexGridControlPond
			// 
			this.flexGridControlPond.AllowGlobalEdit = true;
			this.flexGridControlPond.AllowQueryBasedFiltering = false;
			this.flexGridControlPond.ApplicationModel = null;
			this.flexGridControlPond.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlPond.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlPond, "flexGridControlPond");
			this.flexGridControlPond.IsDockingWindow = false;
			this.flexGridControlPond.ListViewMode = false;
			this.flexGridControlPond.Name = "flexGridControlPond";
			this.flexGridControlPond.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlPond.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlPond, ((bool)(resources.GetObject("flexGridControlPond.ShowHelp"))));
			this.flexGridControlPond.SupportsColumnTooltips = false;
			this.flexGridControlPond.TableModel = null;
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
			// tabPageCatchment
			// 
			this.tabPageCatchment.Controls.Add(this.flexGridControlCatchment);
			resources.ApplyResources(this.tabPageCatchment, "tabPageCatchment");
			this.tabPageCatchment.Name = "tabPageCatchment";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageCatchment, ((bool)(resources.GetObject("tabPageCatchment.ShowHelp"))));
			// 
			// flexGridControlCatchment
			// 
			this.flexGridControlCatchment.AllowGlobalEdit = true;
			this.flexGridControlCatchment.AllowQueryBasedFiltering = false;
			this.flexGridControlCatchment.ApplicationModel = null;
			this.flexGridControlCatchment.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlCatchment.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlCatchment, "flexGridControlCatchment");
			this.flexGridControlCatchment.IsDockingWindow = false;
			this.flexGridControlCatchment.ListViewMode = false;
			this.flexGridControlCatchment.Name = "flexGridControlCatchment";
			this.flexGridControlCatchment.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlCatchment.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCatchment, ((bool)(resources.GetObject("flexGridControlCatchment.ShowHelp"))));
			this.flexGridControlCatchment.SupportsColumnTooltips = false;
			this.flexGridControlCatchment.TableModel = null;
			// 
			// tabPageOutfall
			// 
			this.tabPageOutfall.Controls.Add(this.flexGridControlOutfall);
			resources.ApplyResources(this.tabPageOutfall, "tabPageOutfall");
			this.tabPageOutfall.Name = "tabPageOutfall";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageOutfall, ((bool)(resources.GetObject("tabPageOutfall.ShowHelp"))));
			// 
			// flexGridControlOutfall
			// 
			this.flexGridControlOutfall.AllowGlobalEdit = true;
			this.flexGridControlOutfall.AllowQueryBasedFiltering = false;
			this.flexGridControlOutfall.ApplicationModel = null;
			this.flexGridControlOutfall.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlOutfall.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlOutfall, "flexGridControlOutfall");
			this.flexGridControlOutfall.IsDockingWindow = false;
			this.flexGridControlOutfall.ListViewMode = false;
			this.flexGridControlOutfall.Name = "flexGridControlOutfall";
			this.flexGridControlOutfall.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlOutfall.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlOutfall, ((bool)(resources.GetObject("flexGridControlOutfall.ShowHelp"))));
			this.flexGridControlOutfall.SupportsColumnTooltips = false;
			this.flexGridControlOutfall.TableModel = null;
			// 
			// tabPageCrossSection
			// 
			this.tabPageCrossSection.Controls.Add(this.flexGridControlCrossSection);
			resources.ApplyResources(this.tabPageCrossSection, "tabPageCrossSection");
			this.tabPageCrossSection.Name = "tabPageCrossSection";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageCrossSection, ((bool)(resources.GetObject("tabPageCrossSection.ShowHelp"))));
			// 
			// flexGridControlCrossSection
			// 
			this.flexGridControlCrossSection.AllowGlobalEdit = true;
			this.flexGridControlCrossSection.AllowQueryBasedFiltering = false;
			this.flexGridControlCrossSection.ApplicationModel = null;
			this.flexGridControlCrossSection.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlCrossSection.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlCrossSection, "flexGridControlCrossSection");
			this.flexGridControlCrossSection.IsDockingWindow = false;
			this.flexGridControlCrossSection.ListViewMode = false;
			this.flexGridControlCrossSection.Name = "flexGridControlCrossSection";
			this.flexGridControlCrossSection.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlCrossSection.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCrossSection, ((bool)(resources.GetObject("flexGridControlCrossSection.ShowHelp"))));
			this.flexGridControlCrossSection.SupportsColumnTooltips = false;
			this.flexGridControlCrossSection.TableModel = null;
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
			// splitterVeritcal
			// 
			resources.ApplyResources(this.splitterVeritcal, "splitterVeritcal");
			this.splitterVeritcal.Name = "splitterVeritcal";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterVeritcal, ((bool)(resources.GetObject("splitterVeritcal.ShowHelp"))));
			this.splitterVeritcal.TabStop = false;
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
			((Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl)(this.flexGridControlHydrograph)).CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.flexGridControlHydrograph, "flexGridControlHydrograph");
			this.flexGridControlHydrograph.Name = "flexGridControlHydrograph";
			((Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl)(this.flexGridControlHydrograph)).NoCollectionDisplayText = "<No Collection>";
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
			// tabPageHeadwall
			// 
			this.tabPageHeadwall.Controls.Add(this.flexGridControlHeadwall);
			resources.ApplyResources(this.tabPageHeadwall, "tabPageHeadwall");
			this.tabPageHeadwall.Name = "tabPageHeadwall";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageHeadwall, ((bool)(resources.GetObject("tabPageHeadwall.ShowHelp"))));
			// 
			// flexGridControlHeadwall
			// 
			this.flexGridControlHeadwall.AllowGlobalEdit = true;
			this.flexGridControlHeadwall.AllowQueryBasedFiltering = false;
			this.flexGridControlHeadwall.ApplicationModel = null;
			this.flexGridControlHeadwall.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlHeadwall.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlHeadwall, "flexGridControlHeadwall");
			this.flexGridControlHeadwall.IsDockingWindow = false;
			this.flexGridControlHeadwall.ListViewMode = false;
			this.flexGridControlHeadwall.Name = "flexGridControlHeadwall";
			this.flexGridControlHeadwall.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
			this.flexGridControlHeadwall.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlHeadwall, ((bool)(resources.GetObject("flexGridControlHeadwall.ShowHelp"))));
			this.flexGridControlHeadwall.SupportsColumnTooltips = false;
			this.flexGridControlHeadwall.TableModel = null;
			// 
			// toolBarButtonDelete
			// 
			resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
			this.toolBarButtonDelete.Name = "toolBarButtonDelete";
			this.toolBarButtonDelete.Tag = "Delete";
			// 
			// toolBarButtonHelp
			// 
			this.toolBarButtonHelp.Name = "toolBarButtonHelp";
			this.toolBarButtonHelp.Tag = "Help";
			// 
			// toolBarButtonSep5
			// 
			this.toolBarButtonSep5.Name = "toolBarButtonSep5";
			this.toolBarButtonSep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSep4
			// 
			this.toolBarButtonSep4.Name = "toolBarButtonSep4";
			this.toolBarButtonSep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonFind
			// 
			resources.ApplyResources(this.toolBarButtonFind, "toolBarButtonFind");
			this.toolBarButtonFind.Name = "toolBarButtonFind";
			this.toolBarButtonFind.Tag = "Find";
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
																							this.menuItemAddFixedLoad,
																							this.menuItemAddHydrographLoad,
																							this.menuItemAddPatternLoads,
																							this.menuItemSep1,
																							this.menuItemAddInflows,
																							this.menuItemSep2,
																							this.menuItemInitializeFixedLoadsAllElements,
																							this.menuItemInitializeHydrographLoadsAllElements,
																							this.menuItemInitializePatternLoadsAllElements,
																							this.menuItemSep7,
																							this.menuItemInitializeFixedLoadsSelection,
																							this.menuItemInitializeHydrographLoadsSelection,
																							this.menuItemInitializePatternLoadsSelection,
																							this.menuItem2,
																							this.menuItemItemHydrograph});
			this.contextMenuNew.Popup += new System.EventHandler(this.contextMenuNew_Popup);
			// 
			// menuItemInitializeFixedLoadsSelection
			// 
			this.menuItemInitializeFixedLoadsSelection.Index = 10;
			resources.ApplyResources(this.menuItemInitializeFixedLoadsSelection, "menuItemInitializeFixedLoadsSelection");
			this.menuItemInitializeFixedLoadsSelection.Click += new System.EventHandler(this.menuItemInitializeFixedLoadsSelection_Click);
			// 
			// toolBarControlCenter
			// 
			resources.ApplyResources(this.toolBarControlCenter, "toolBarControlCenter");
			this.toolBarControlCenter.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																									this.toolBarButtonNew,
																									this.toolBarButtonDelete,
																									this.toolBarButtonSep1,
																									this.toolBarButtonReport,
																									this.toolBarButtonSep2,
																									this.toolBarButtonSelectionSet,
																									this.toolBarButtonZoom,
																									this.toolBarButtonSep3,
																									this.toolBarButtonFind,
																									this.toolBarButtonSep4,
																									this.toolBarButtonOptions,
																									this.toolBarButtonSep5,
																									this.toolBarButtonHelp});
			this.toolBarControlCenter.Divider = false;
			this.toolBarControlCenter.Name = "toolBarControlCenter";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarControlCenter, ((bool)(resources.GetObject("toolBarControlCenter.ShowHelp"))));
			this.toolBarControlCenter.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarControlCenter_ButtonClick);
			// 
			// statusBarPanelSorted
			// 
			resources.ApplyResources(this.statusBarPanelSorted, "statusBarPanelSorted");
			// 
			// statusBarStatus
			// 
			resources.ApplyResources(this.statusBarStatus, "statusBarStatus");
			this.statusBarStatus.Name = "statusBarStatus";
			this.statusBarStatus.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																								this.statusBarPanelPrimary,
																								this.statusBarPanelFilter,
																								this.statusBarPanelSorted});
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarStatus, ((bool)(resources.GetObject("statusBarStatus.ShowHelp"))));
			this.statusBarStatus.ShowPanels = true;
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
			// menuItemItemHydrograph
			// 
			this.menuItemItemHydrograph.Index = 14;
			resources.ApplyResources(this.menuItemItemHydrograph, "menuItemItemHydrograph");
			this.menuItemItemHydrograph.Click += new System.EventHandler(this.menuItemItemHydrograph_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 13;
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// InflowControlCenterForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelOuter);
			this.Controls.Add(this.toolBarControlCenter);
			this.Controls.Add(this.statusBarStatus);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "InflowControlCenterForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.panelOuter.ResumeLayout(false);
			this.tabControlControlCenter.ResumeLayout(false);
			this.tabPageManhole.ResumeLayout(false);
			this.tabPagePond.ResumeLayout(false);
			this.tabPageCatchbasin.ResumeLayout(false);
			this.tabPageWetWell.ResumeLayout(false);
			this.tabPageCatchment.ResumeLayout(false);
			this.tabPageOutfall.ResumeLayout(false);
			this.tabPageCrossSection.ResumeLayout(false);
			this.tabPagePressureJunction.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			this.panelRight.PerformLayout();
			this.tabPageHeadwall.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelPrimary)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFilter)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Overrides

		protected override void InitializeBindings()
		{
			// Wires context help for the whole form to the help id of the form model.
			InitializeHelpEx( this, FormModel.HelpId );
		}

		protected override  void InitializeEvents()
		{
		}

		protected override void DisposeEvents()
		{			
		}

		protected override void InitializeText()
		{
			// The window caption is looked up by the form model's name in the current text table.
			this.Text = TextManager.Current[FormModel.Name];

			// Only pages currently in the tab control get a title, so the loop covers just the
			// supported ones. Each Tag is mapped to a standard element-type name, and that name is
			// the text key.
			for (int i = 0; i < this.tabControlControlCenter.TabPages.Count; i++)
			{
				TabPage tabPage = this.tabControlControlCenter.TabPages[i];
				// Each page still in the tab control must already hold an int Tag; the constructor
				// guarantees this before InitializeText can run.
				int tag = (int)tabPage.Tag;
				tabPage.Text = TextManager.Current[ StandardDomainElementTypeName.GetStandardDomainElementTypeName(tag)];
			}

			this.toolBarButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
			this.toolBarButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
			this.toolBarButtonReport.ToolTipText = TextManager.Current["toolBarButtonReport"];
			this.toolBarButtonSelectionSet.ToolTipText = TextManager.Current["toolBarICCSelectionSets"];
			this.toolBarButtonZoom.ToolTipText = TextManager.Current["toolBarButtonZoomTo"];
			this.toolBarButtonFind.ToolTipText = TextManager.Current["toolBarButtonFind"];
			this.toolBarButtonOptions.ToolTipText = TextManager.Current["toolBarButtonOptions"];
			this.toolBarButtonHelp.ToolTipText = TextManager.Current["toolBarButtonHelp"];
			this.menuItemCurrentSelection.Text = TextManager.Current["menuItemFilterCurrentSelection"];
			this.menuItemItemHydrograph.Text = TextManager.Current["HydrographImportLoadControlCenterMenuItem"];
			// A MenuItem whose text is a single hyphen is drawn as a separator line, so these
			// texts keep the separators whatever the resources hold.
			this.menuItemSep1.Text = "-";
			this.menuItemSep2.Text = "-";
			this.menuItemSep3.Text = "-";
			this.menuItemSep4.Text = "-";
			this.menuItemSep5.Text = "-";
			this.menuItemSep7.Text = "-";
		}

		protected override void InitializeVisually()
		{
			// The order of the images in this list defines the ImageIndex values assigned below.
			// For example, the fifth image added, at index 4, is the zoom icon used by
			// toolBarButtonZoom.
			ImageList imageListCenter = new ImageList();
			imageListCenter.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["new"]);
			imageListCenter.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["delete"]);
			imageListCenter.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["report"]);
			imageListCenter.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["selectionsets"]);
			imageListCenter.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["zoomin"]);
			imageListCenter.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["find"]);
			imageListCenter.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["options"]);
			imageListCenter.Images.Add((System.Drawing.Icon)GraphicResourceManager.Current["help"]);
			this.toolBarControlCenter.ImageList = imageListCenter;
			this.toolBarButtonNew.ImageIndex = 0;
			this.toolBarButtonDelete.ImageIndex = 1;
			this.toolBarButtonReport.ImageIndex = 2;
			this.toolBarButtonSelectionSet.ImageIndex = 3;
			this.toolBarButtonZoom.ImageIndex = 4;
			this.toolBarButtonFind.ImageIndex = 5;
			this.toolBarButtonOptions.ImageIndex = 6;
			this.toolBarButtonHelp.ImageIndex = 7;

			//Hydrograph
			this.toolBarHydrograph.ImageList = imageListCenter;
			// The hydrograph toolbar shares the same list and reuses its new and delete images at
			// indices 0 and 1.
			this.toolBarButtonHydrographNew.ImageIndex = 0;
			this.toolBarButtonHydrographDelete.ImageIndex = 1;

			// Application icon
			this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current["inflowcontrolcenter"];
		}

		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
		}

		#region Load/Save Settings

		protected override void LoadSettings()
		{
			// Restores stored form settings; SyrofenForm_Load calls this before the base load
			// handler.
			LoadFormSettings();
		}

		protected override void SaveSettings()
		{
			// Persists form settings; SyrofenForm_Closing calls this after the base closing
			// handler.
			SaveFormSettings();
		}	
		#endregion

		/// <summary>
		/// Maintains a list of tab pages by element type which have been initialized with table editor models.
		/// </summary>
		private IHmIDToObjectDictionary LoadedMap
		{
			get
			{
				// Created on first access and sized by the page count at that moment. It maps an
				// element-type id to true once that type's grid has a table model bound, and
				// RemoveFromLoadedMap removes an entry to force a rebind.
				if (m_loaded == null)
				{
					m_loaded = new HmIDToObjectHashtable(this.tabControlControlCenter.TabPages.Count);
				}
				return m_loaded;
			}
		}

		/// <summary>
		/// Maintains a list of tab pages by element type which have event handlers attached for current selection events.
		/// </summary>
		private IHmIDToObjectDictionary EventMap
		{
			get
			{
				if (m_eventMap == null)
				{
					m_eventMap = new HmIDToObjectHashtable(this.tabControlControlCenter.TabPages.Count);
				}
				return m_eventMap;
			}
		}
		/// <summary>
		/// Loads table model, hydrograph and timeseries grids based upon the selected tab.
		/// </summary>
		/// <param name="index"></param>
		private void LoadTabPage(int index)
		{
			// Before leaving the current grid, any pending hydrograph edits for a selected row are
			// closed out and the outgoing table model is committed, so switching tabs or reloading
			// keeps those edits. On the constructor's first call, CurrentFlexGridControl is null
			// and this step is skipped.
			if (CurrentFlexGridControl != null && CurrentFlexGridControl.TableModel.Position > -1)
			{
				this.flexGridControlHydrograph.HandleLeave();
				CurrentFlexGridControl.TableModel.Commit();
			}

			FlexGridControl flexGridControlTemp = null;
			// If the index differs from the selected one, setting SelectedTab raises
			// SelectedIndexChanged, whose handler calls LoadTabPage for the same page. The
			// LoadedMap check below then stops the outer call from binding that grid a second
			// time.
			this.tabControlControlCenter.SelectedTab = this.tabControlControlCenter.TabPages[index];
			// The Tag, an element-type id, chooses the grid. Each case then reassigns the id from
			// the matching page, which yields the same value.
			int iTabPagetag = ((int)this.tabControlControlCenter.SelectedTab.Tag);

			// Update the element table on the tab page.
			switch (iTabPagetag)
			{
				case (int)DomainElementType.ManholeElementManager:
					flexGridControlTemp = this.flexGridControlManhole;
					iTabPagetag = (int)tabPageManhole.Tag;
					break;
				case (int)DomainElementType.CatchBasinElementManager:
					flexGridControlTemp = this.flexGridControlCatchBasin;
					iTabPagetag = (int)tabPageCatchbasin.Tag;
					break;
				case (int)DomainElementType.CrossSectionNodeElementManager:
					flexGridControlTemp = this.flexGridControlCrossSection;
					iTabPagetag = (int)tabPageCrossSection.Tag;
					break;
				case (int)DomainElementType.OutfallElementManager:
					flexGridControlTemp = this.flexGridControlOutfall;
					iTabPagetag = (int)tabPageOutfall.Tag;
					break;
				case (int)DomainElementType.WetWellElementManager:
					flexGridControlTemp = this.flexGridControlWetWell;
					iTabPagetag = (int)tabPageWetWell.Tag;
					break;
				case (int)DomainElementType.CatchmentElementManager:
					flexGridControlTemp = this.flexGridControlCatchment;
					iTabPagetag = (int)tabPageCatchment.Tag;
					break;
				case (int)DomainElementType.PondElementManager:
					flexGridControlTemp = this.flexGridControlPond;
					iTabPagetag = (int)tabPagePond.Tag;
					break;
				case (int)DomainElementType.PressureJunctionElementManager:
					flexGridControlTemp = this.flexGridControlPressureJunction;
					iTabPagetag = (int)tabPagePressureJunction.Tag;
					break;
				case (int)DomainElementType.Headwall:
					flexGridControlTemp = this.flexGridControlHeadwall;
					iTabPagetag = (int)tabPageHeadwall.Tag;
					break;
			}
			// A Tag that matches no case leaves flexGridControlTemp null, and nothing is bound.
			// CurrentFlexGridControl and TableModel then keep their previous values.
			if (flexGridControlTemp != null && iTabPagetag > 0 )
			{
				// A grid is bound once per element type. It is bound again only after
				// RemoveFromLoadedMap has dropped its id or when its table model is null.
				if (!LoadedMap.Contains((int)this.tabControlControlCenter.TabPages[index].Tag) || flexGridControlTemp.TableModel == null)
				{
					try
					{
						// Hidden while the new table model is attached and the grid rebuilds. The
						// finally block shows it again even if fetching the model throws.
						flexGridControlTemp.Visible = false;

						// Update the TableModel when not initialized.
						flexGridControlTemp.TableModel = ControlCenterFormModel.ControlCenterTableModelFor( iTabPagetag );
						// Recorded right after the model is assigned, so a re-entrant call sees
						// this type as loaded.
						LoadedMap[iTabPagetag] = true;

						// Tell grid to set itself up
						flexGridControlTemp.FullRefresh();

						// Attached only when a model is newly bound, so the handlers join the
						// model and grid once per binding.
						flexGridControlTemp.TableModel.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(TableModel_PositionChanged);
						flexGridControlTemp.TableModel.ItemsChanged +=new Syrofen.Framework.Adapting.ItemsChangedEventHandler(TableModel_ItemsChanged);
						flexGridControlTemp.BeforeGlobalEdit+=new Syrofen.Framework.Adapting.GlobalEditEventHandler(CurrentFlexGridControl_BeforeGlobalEdit);
						flexGridControlTemp.AfterGlobalEdit +=new GlobalEditEventHandler(CurrentFlexGridControl_AfterGlobalEdit);
						flexGridControlTemp.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(CurrentFlexGridControl_FlexGridColumnMenuRequested);
					}
					finally
					{
						flexGridControlTemp.Visible = true;
					}
				}

				// The chosen grid and its model become the shared state that every other handler
				// works on. The cast requires the form model to return
				// ControlCenterTableEditorModelBase table models.
				CurrentFlexGridControl = flexGridControlTemp;
				TableModel = (ControlCenterTableEditorModelBase)CurrentFlexGridControl.TableModel;
				// Points the hydrograph grid at the row that is current in the newly shown table.
				UpdateHydrographLoad(TableModel.Position);
			}
		}

		private void RemoveFromLoadedMap( int elementTypeID )
		{
			// Detaches the current grid's handlers and drops the element type from LoadedMap, so
			// the next LoadTabPage fetches and binds a fresh model. It acts on
			// CurrentFlexGridControl, so callers must invoke it while that grid still holds the
			// old model.
			CurrentFlexGridControl.TableModel.PositionChanged -= new Syrofen.Framework.Adapting.PositionChangeHandler(this.TableModel_PositionChanged);
			CurrentFlexGridControl.BeforeGlobalEdit -= new GlobalEditEventHandler(this.CurrentFlexGridControl_BeforeGlobalEdit);
			CurrentFlexGridControl.AfterGlobalEdit -= new GlobalEditEventHandler(this.CurrentFlexGridControl_AfterGlobalEdit);
			CurrentFlexGridControl.FlexGridColumnMenuRequested -=new FlexGridColumnMenuRequestedHandler(CurrentFlexGridControl_FlexGridColumnMenuRequested);
			LoadedMap.Remove(elementTypeID);
		}

		/// <summary>
		/// Updates the hydrograph grid when a position change occurs.
		/// </summary>
		/// <param name="position"></param>
		private void UpdateHydrographLoad(int position)
		{
			// The hydrograph field definition is read from the current table model. The position
			// argument is used only for the enabled state below.
			CollectionDomainFieldDefinition collectionDomainFieldDefinition =
				(CollectionDomainFieldDefinition)TableModel.FieldDefinitionNamed("InflowHydrographList");
			// Set to null first, so the following assignment always changes the property, even
			// when the definition is the same object as before.
			flexGridControlHydrograph.CollectionDomainFieldDefinition = null;
			flexGridControlHydrograph.CollectionDomainFieldDefinition = collectionDomainFieldDefinition;
			flexGridControlHydrograph.RefeshControls();

			//Update Enabled State for Hydrograph Editor Grid
			flexGridControlHydrograph.Enabled = !TableModel.HasHydrographLoad(TableModel.ElementIdAt(position));
			// The hydrograph editor and its toolbar are enabled only when HasHydrographLoad is
			// false for the row's element id. Delete also needs at least one collection row: an
			// enabled grid with 0 rows leaves only New active.
			toolBarHydrograph.Enabled = flexGridControlHydrograph.Enabled;
			toolBarButtonHydrographNew.Enabled = flexGridControlHydrograph.Enabled;
			toolBarButtonHydrographDelete.Enabled = (flexGridControlHydrograph.Enabled && flexGridControlHydrograph.CollectionTableModel.Count > 0);
		}

		private void UpdateToolbarState()
		{
			// Row-specific buttons (delete and zoom) need a current position and at least one row,
			// while report, selection sets and find need only rows. With no grid bound, all five
			// are disabled; New, Options and Help are never changed here.
			if (CurrentFlexGridControl != null)
			{
				toolBarButtonDelete.Enabled = (CurrentFlexGridControl.TableModel.Position > -1 && CurrentFlexGridControl.TableModel.Count > 0);
				toolBarButtonReport.Enabled = (CurrentFlexGridControl.TableModel.Count > 0);
				toolBarButtonSelectionSet.Enabled = (CurrentFlexGridControl.TableModel.Count > 0);
				toolBarButtonFind.Enabled = (CurrentFlexGridControl.TableModel.Count > 0);
				toolBarButtonZoom.Enabled = (CurrentFlexGridControl.TableModel.Position > -1 && CurrentFlexGridControl.TableModel.Count > 0);
			}
			else
			{
				toolBarButtonDelete.Enabled = false;
				toolBarButtonReport.Enabled = false;
				toolBarButtonSelectionSet.Enabled = false;
				toolBarButtonFind.Enabled = false;
				toolBarButtonZoom.Enabled = false;
			}
		}

		private int FindElement()
		{
			// Find
			DomainElementSearchFormModel domainElementSearchFormModel =
				new DomainElementSearchFormModel(new HmIDCollection(new int[] { TableModel.ElementTypeID }));
			// The search dialog is limited to the element type of the current table.
			DomainElementSearchForm domainElementSearchForm = new DomainElementSearchForm(domainElementSearchFormModel);

			// This -1 remains when the dialog is not confirmed, and the Find case treats only ids
			// above 0 as found. The dialog is disposed in both outcomes.
			int foundId = -1;
			if (FormLibrary.ShowDialog(domainElementSearchForm, this, false) == DialogResult.OK)
			{
				foundId = domainElementSearchFormModel.SelectedItem;
			}
			domainElementSearchForm.Dispose();
			return foundId;
		}

		private void AddInflows(InflowTypeEnum inflowType)
		{
			// Created before the Tag check. It is shown explicitly only in the selected-elements
			// branch below, and it is passed to the form model in both add branches.
			IProgressIndicator progress = new ProgressIndicatorForm(true, this);
			int iSelectedTabTag = (int)this.tabControlControlCenter.SelectedTab.Tag;

			// Tags are element-type ids; a value of 0 or below skips the whole operation.
			if (iSelectedTabTag > 0)
			{
				// Pending grid edits are committed before the model is swapped out, so they reach
				// the form model before it adds inflows.
				TableModel.Commit();

				// Sort and filter are saved, then cleared and applied as empty, so the current
				// model shows every row while it is released. They are put back on the reloaded
				// model at the end.
				TableEditorSortContext[] tableEditorSortContext =  TableModel.SortContext;
				TableEditorFilterContext[] tableEditorFilterContext = TableModel.FilterContext;

				TableModel.SortContext = new TableEditorSortContext[0];
				TableModel.FilterContext = new TableEditorFilterContext[0];
				TableModel.ApplySortFilter();

				// Unhooks the handlers and forgets the binding, so LoadTabPage below binds a fresh
				// model that includes the new inflows.
				RemoveFromLoadedMap((int)this.tabControlControlCenter.SelectedTab.Tag);

				//clear the grid after commit
				CurrentFlexGridControl.TableModel = ControlCenterFormModel.NewEmptyTableModel();
				// The grid shows an empty model while the form model changes the elements.
				CurrentFlexGridControl.FullRefresh();
				// The all-elements menu handlers set OverrideHasSelectedElements, which forces
				// this branch. Otherwise the selection is used whenever the form model reports
				// selected elements of this type.
				if (!ControlCenterFormModel.HasSelectedElements((int)this.tabControlControlCenter.SelectedTab.Tag) || OverrideHasSelectedElements)
				{
					ControlCenterFormModel.AddInflows(progress, iSelectedTabTag, (int)inflowType);
				}
				else
				{
					// A selection that yields no ids adds nothing, and only Done is called on the
					// indicator.
					HmIDCollection SelectedIds = ControlCenterFormModel.SelectedElementIds(iSelectedTabTag);
					if (SelectedIds.Count > 0)
					{
						// Shown and repainted before the selection-based call; the all-elements
						// branch hands the indicator over without showing it here.
						FormLibrary.Show((Form)progress, this);
						((Form)progress).Refresh();
						ControlCenterFormModel.AddInflows(progress, iSelectedTabTag, SelectedIds, (int)inflowType);
					}
					else
					{
						progress.Done();
					}
				}

				this.Refresh();
				// Reloads the same index. Because RemoveFromLoadedMap dropped the type, a new
				// table model is fetched and the handlers are attached again.
				LoadTabPage(this.tabControlControlCenter.SelectedIndex);
				CurrentFlexGridControl.FullRefresh();
				// The saved sort and filter go onto the new model and are applied, restoring the
				// view the user had before the bulk add.
				TableModel.SortContext = tableEditorSortContext;
				TableModel.FilterContext = tableEditorFilterContext;
				TableModel.ApplySortFilter();
			}
		}


		private void ResetFilter()
		{
			// Clears the column filters and resets the model's sort and filter state. If the model
			// is still flagged as filtered on selection afterwards, the selection filter is
			// applied again through the form model.
			ControlCenterTableEditorModelBase tableEditorModel = TableModel;
			tableEditorModel.FilterContext = new TableEditorFilterContext[0];
			// The wait cursor is replaced by the default cursor in the finally block, even if the
			// reset throws.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				tableEditorModel.ResetSortFilter();
				if (TableModel.FilteredOnSelection)
				{
					ControlCenterFormModel.FilterOnSelection(TableModel, true);
				}
				UpdateStatusBar();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			// The rows are refreshed and the grid rebuilt only after the cursor has been restored.
			TableModel.Refresh();
			CurrentFlexGridControl.FullRefresh();

			// Set Filter menu element
			TableEditorFilterContext[] filterContexts = TableModel.FilterContext;
			// The Options menu's Filter item (index 1) gets an active marker when any column
			// filter, selection filter or query filter remains.
			bool filterActive = ((filterContexts != null && filterContexts.Length > 0) || TableModel.FilteredOnSelection || TableModel.FilteredOnQuery);
			contextMenuOptions.MenuItems[1].Text = TextManager.Current["filterMenuItemCaption",
																					(filterActive ? TextManager.Current["filterActiveCaption"] : string.Empty)];
		}

		private void UpdateStatusBar()
		{
			// Needs TableModel to be set, because it reads filters and sort from it on every call.
			TableEditorFilterContext[] filterContexts = TableModel.FilterContext;
			bool filterActive = ((TableModel.FilteredOnSelection || TableModel.FilteredOnQuery) ||
				(filterContexts != null && filterContexts.Length > 0));
			// The Filtered text appears for column filters, a selection filter or a query filter
			// alike.
			statusBarPanelFilter.Text = filterActive ? TextManager.Current["statusBarFiltered"] : string.Empty;
			statusBarPanelFilter.ToolTipText = string.Empty;
			if (filterContexts != null)
			{
				// Create tool tip for each filter context
				for (int i = 0; i < filterContexts.Length; i++)
				{
					// The tooltip starts with a heading for the first filter and puts a comma
					// before each later one, each followed by one line. For example, two column
					// filters give heading, line, comma, line.
					statusBarPanelFilter.ToolTipText += i > 0 ? "," : TextManager.Current["statusBarActiveFilters"];
					// Query-based filters show their SQL text; the others show the column label,
					// the localized operator and the value.
					if (filterContexts[i].IsQueryBased)
					{
						statusBarPanelFilter.ToolTipText +=  "\n" + filterContexts[i].SQLString;
					}
					else
					{
						statusBarPanelFilter.ToolTipText += "\n" + filterContexts[i].ColumnDefinition.Label
							+ " "
							+ TextManager.Current[filterContexts[i].ComparisonOperator.ToString()]
							+ " "
							+ filterContexts[i].Value;
					}
				}
			}
			// A selection filter adds its own line to the tooltip after any column filters.
			if (TableModel.FilteredOnSelection)
			{
				if (string.IsNullOrEmpty(statusBarPanelFilter.Text))
				{
					statusBarPanelFilter.Text = filterActive ? TextManager.Current["statusBarFiltered"] : string.Empty;
				}
				statusBarPanelFilter.ToolTipText += "\n" + TextManager.Current["CurrentSelectionFiltertext"];
			}

			// The primary panel is blanked on every update.
			statusBarPanelPrimary.Text = string.Empty;
			TableEditorSortContext[] sortContexts = TableModel.SortContext;
			// The sort tooltip is built like the filter tooltip, with one line per sort key
			// showing the column label and the localized sort order.
			bool sorted = (sortContexts != null && sortContexts.Length > 0);
			statusBarPanelSorted.Text = sorted ? TextManager.Current["statusBarSorted"] : string.Empty;
			statusBarPanelSorted.ToolTipText = string.Empty;
			if (sortContexts != null)
			{
				// Create tool tip for each sort context
				for (int i = 0; i < sortContexts.Length; i++)
				{
					statusBarPanelSorted.ToolTipText += i > 0 ? "," : TextManager.Current["statusBarSortedBy"];
					statusBarPanelSorted.ToolTipText += "\n"
						+ sortContexts[i].ColumnDefinition.Label
						+ " ("
						+ TextManager.Current[sortContexts[i].SortOrder.ToString()]
						+ ")";
				}
			}
			// Same rule as filterActive, used here to set the Filter caption in the Options menu.
			bool filterActive2 = ((filterContexts != null && filterContexts.Length > 0) || TableModel.FilteredOnSelection || TableModel.FilteredOnQuery);
			contextMenuOptions.MenuItems[1].Text = TextManager.Current["filterMenuItemCaption", (filterActive2 ? TextManager.Current["filterActiveCaption"] : string.Empty)];

			// Toolbar states follow, so every status bar refresh also refreshes the buttons.
			UpdateToolbarState();
		}

		#endregion Overrides

		#region Properties
		private ControlCenterFormModelBase ControlCenterFormModel
		{
			// An as-cast, so it yields null when the form was given any other model type.
			get
			{ return FormModel as ControlCenterFormModelBase; }
		}
		/// <summary>
		/// Backing field of LoadedMap, created on first access.
		/// </summary>
		private IHmIDToObjectDictionary m_loaded;
		private IHmIDToObjectDictionary m_eventMap;

		/// <summary>
		/// The grid of the tab bound last by LoadTabPage; null until the first successful load.
		/// </summary>
		private FlexGridControl CurrentFlexGridControl
		{
			get
			{ return m_currentFlexGridControl; }
			set
			{ m_currentFlexGridControl = value; }
		}
		private FlexGridControl m_currentFlexGridControl;

		/// <summary>
		/// The table model of CurrentFlexGridControl cast to the control center base type;
		/// LoadTabPage sets it together with the grid.
		/// </summary>
		private ControlCenterTableEditorModelBase TableModel
		{
			get
			{ return m_tableModel; }
			set
			{ m_tableModel = value; }
		}
		private ControlCenterTableEditorModelBase m_tableModel;

		/// <summary>
		/// True only during the all-elements initialize handlers, so AddInflows ignores any
		/// selection. Those handlers reset it in finally blocks.
		/// </summary>
		bool OverrideHasSelectedElements
		{
			get
			{ return m_boolOverrideHasSelectedElements; }
			set
			{ m_boolOverrideHasSelectedElements = value; }
		}
		bool m_boolOverrideHasSelectedElements = false;

		#endregion

		#region Event Handlers

		private void tabControlControlCenter_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Binds the newly selected tab, then refreshes the toolbar and status bar for its
			// model.
			LoadTabPage(this.tabControlControlCenter.SelectedIndex);
			UpdateToolbarState();
			UpdateStatusBar();
		}

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			// Settings are loaded before the base load handler runs.
			LoadSettings();
			base.SyrofenForm_Load(sender, e);
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Open hydrograph edits are closed out first, then the form model's Ok runs before the
			// base closing handler. Settings are saved last.
			flexGridControlHydrograph.HandleLeave();
			ControlCenterFormModel.Ok();
			base.SyrofenForm_Closing (sender, e);
			SaveSettings();
		}

		private void TableModel_PositionChanged(object aobject, PositionEventArgs apea)
		{
			//Commit hydrograph if entered for outgoing position
			if (TableModel != null && TableModel.Position > -1)
			{
				// Closes out edits in the hydrograph grid before it is pointed at the new row.
				this.flexGridControlHydrograph.HandleLeave();
			}

			UpdateToolbarState();
			// Uses the new position carried by the event, not a value read again from the model.
			UpdateHydrographLoad(apea.Position);
		}

		private void TableModel_ItemsChanged(object aobject, ItemsChangedEventArgs e)
		{
			// Only additions, removals and resets change what the status bar reports, so only
			// these refresh it; other change types are ignored.
			switch (e.ItemChangeType) 
			{
				case ItemChangeType.ItemsAdded:
				case ItemChangeType.ItemsRemoved:
				case ItemChangeType.ItemsReset:
					UpdateStatusBar();
					break;
			}
		}

		private void menuItemAddFixedLoad_Click(object sender, System.EventArgs e)
		{
			// NewInflowType selects the load type that AddEx creates for the current element. The
			// grid is then fully rebuilt, the current position is written back to the model and
			// focus returns to the grid.
			TableModel.NewInflowType = (int)InflowTypeEnum.FixedLoadType;
			TableModel.AddEx();
			CurrentFlexGridControl.FullRefresh();
			TableModel.Position = TableModel.Position;
			CurrentFlexGridControl.Select();
			CurrentFlexGridControl.Focus();
		}

		private void menuItemAddHydrographLoad_Click(object sender, System.EventArgs e)
		{
			// Same sequence as the fixed load handler, using the hydrograph load type.
			TableModel.NewInflowType = (int)InflowTypeEnum.HydrographLoadType;
			TableModel.AddEx();
			CurrentFlexGridControl.FullRefresh();
			TableModel.Position = TableModel.Position;
			CurrentFlexGridControl.Select();
			CurrentFlexGridControl.Focus();
		}

		private void menuItemAddPatternLoads_Click(object sender, System.EventArgs e)
		{
			// Same sequence as the fixed load handler, using the pattern load type.
			TableModel.NewInflowType = (int)InflowTypeEnum.InflowPatternType;
			TableModel.AddEx();
			CurrentFlexGridControl.FullRefresh();
			TableModel.Position = TableModel.Position;
			CurrentFlexGridControl.Select();
			CurrentFlexGridControl.Focus();
		}
	
		private void menuItemItemHydrograph_Click(object sender, System.EventArgs e)
		{
			// Lets the user pick one existing CSV file, or any file, for a hydrograph import.
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckFileExists = true;
			openFileDialog.CheckPathExists = true;
			// csv is the default file extension
			openFileDialog.DefaultExt = "csv"; 
			openFileDialog.Multiselect = false;  
			//Only csv files
			openFileDialog.Filter = "Comma Delimited Files (*.csv)|*.csv|All files (*.*) |*.*"; 

			if(openFileDialog.ShowDialog() == DialogResult.OK)
			{	
				ProgressIndicatorForm progress = new ProgressIndicatorForm(true, this);
				try 
				{
					// The progress form is shown over this form during the import and closed in
					// the finally block, even if the import throws.
					progress.Show(this);
					ControlCenterFormModel.ImportHydrographs(progress, openFileDialog.FileNames );
					// After the import, the column filters are cleared and the grid rebuilt, so
					// imported loads show up.
					ResetFilter();
				}
				finally
				{
					progress.Close();
				}
			}
		}

		private void menuItemAddInflows_Click(object sender, System.EventArgs e)
		{
			// The Tag is captured before the form hides.
			int iSelectedTabTag = (int)this.tabControlControlCenter.SelectedTab.Tag;

			// The form hides while the user picks elements in the owner window;
			// MultipleSelect_FixedLoadSelectionEnded shows it again.
			base.Hide();

			MultiPickAssistWithQueriesFormModel multiPickAssistWithQueriesFormModel =
				ControlCenterFormModel.NewMultiPickAssitWithQueriesFormModel(iSelectedTabTag);
			// Subscribed here and removed at the start of the handler, so each pick session
			// reaches the handler once.
			ControlCenterFormModel.MultipleSelect.SelectionEnded += new MultiSelectExSelectionEndedEventHandler(MultipleSelect_FixedLoadSelectionEnded);

			MultiPickAssistWithQueriesForm multiPickAssistWithQueriesForm = 
				new MultiPickAssistWithQueriesForm(multiPickAssistWithQueriesFormModel);
			FormLibrary.Show(multiPickAssistWithQueriesForm, ControlCenterFormModel.OwnerWindow);
			// The owner window is enabled so picks can be made there; the end handler disables it
			// again.
			FormLibrary.EnableOwnerWindow(ControlCenterFormModel.OwnerWindow);
			ControlCenterFormModel.BeginSelection();
		}

		private void MultipleSelect_FixedLoadSelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
		{
			// Unsubscribing first stops a later selection session from calling this handler a
			// second time.
			ControlCenterFormModel.MultipleSelect.SelectionEnded -= new MultiSelectExSelectionEndedEventHandler(MultipleSelect_FixedLoadSelectionEnded);
			HmIDCollection SelectedIds = null;
			if (!e.Cancelled)
			{
				// EndSelection returns the picked ids. On cancel, SelectedIds stays null and the
				// editor below is skipped.
				SelectedIds = ControlCenterFormModel.EndSelection(e);
			}
			else
			{
				ControlCenterFormModel.CancelSelection();
			}
			ControlCenterFormModel.LockParent();

			// The form reappears and the owner window is disabled again, reversing the steps in
			// menuItemAddInflows_Click.
			this.Show();
			FormLibrary.DisableOwnerWindow(ControlCenterFormModel.OwnerWindow);
			// The editor opens only for a completed pick with at least one id.
			if (!e.Cancelled && e.Ids.Count > 0)
			{
				InflowElementEditorFormModel inflowElementEditorFormModel = ControlCenterFormModel.InflowElementEditorFormModel((int)this.tabControlControlCenter.SelectedTab.Tag);
				
				// The editor form type comes from the model and must have a public constructor
				// that takes a single SyrofenFormModel.
				System.Reflection.ConstructorInfo ci = inflowElementEditorFormModel.InflowElementFormType.GetConstructor( new Type[] {  typeof(Syrofen.Framework.Application.SyrofenFormModel ) } );
				
				// If the type lacks that constructor, GetConstructor returns null and this line
				// throws.
				Form inflowElementForm = (Form)ci.Invoke(new object[] { inflowElementEditorFormModel });

				// On OK, the same commit, save, clear, swap and reload sequence as in AddInflows
				// runs. Here the ids come from the pick and the settings from the editor model.
				if (FormLibrary.ShowDialog(inflowElementForm, this, false) == DialogResult.OK)
				{
					InflowTypeEnum inflowType =	(InflowTypeEnum)inflowElementEditorFormModel.InflowElementEditorModel.InflowType;
					double load = inflowElementEditorFormModel.InflowElementEditorModel.FixedLoad;
					IProgressIndicator progress = new ProgressIndicatorForm(true, this);
					FormLibrary.Show((Form)progress, this);
					((Form)progress).Refresh();

					TableModel.Commit();

					TableEditorSortContext[] tableEditorSortContext =  TableModel.SortContext;
					TableEditorFilterContext[] tableEditorFilterContext = TableModel.FilterContext;

					TableModel.SortContext = new TableEditorSortContext[0];
					TableModel.FilterContext = new TableEditorFilterContext[0];
					TableModel.ApplySortFilter();

					RemoveFromLoadedMap((int)this.tabControlControlCenter.SelectedTab.Tag);

					//clear the grid after commit
					CurrentFlexGridControl.TableModel = ControlCenterFormModel.NewEmptyTableModel();
					CurrentFlexGridControl.FullRefresh();

					// Receives the picked ids and the whole editor model instead of a bare inflow
					// type.
					ControlCenterFormModel.AddInflows(progress, (int)this.tabControlControlCenter.SelectedTab.Tag, SelectedIds, inflowElementEditorFormModel);

					this.Refresh();
					LoadTabPage(this.tabControlControlCenter.SelectedIndex);
					CurrentFlexGridControl.FullRefresh();
					TableModel.SortContext = tableEditorSortContext;
					TableModel.FilterContext = tableEditorFilterContext;
					TableModel.ApplySortFilter();
				}
				// The editor form is disposed whether or not it was confirmed.
				inflowElementForm.Dispose();
			}
		}

		private void menuItemInitializeFixedLoadsAllElements_Click(object sender, System.EventArgs e)
		{
			// Makes AddInflows cover all elements of the tab even when some are selected. The
			// finally block clears the flag even if adding throws.
			OverrideHasSelectedElements = true;
			try
			{
				AddInflows(InflowTypeEnum.FixedLoadType);
			}
			finally
			{
				OverrideHasSelectedElements = false;
			}
		}
		
		private void menuItemInitializeHydrographLoadsAllElements_Click(object sender, System.EventArgs e)
		{
			OverrideHasSelectedElements = true;
			try
			{
				//Commit hydrograph if entered for outgoing position
				if (TableModel != null && TableModel.Position > -1)
				{
					// Hydrograph edits for the current row are closed out before the model is
					// rebuilt.
					this.flexGridControlHydrograph.HandleLeave();
				}

				// Afterwards the hydrograph grid is pointed at the current row of the freshly
				// loaded model.
				AddInflows(InflowTypeEnum.HydrographLoadType);

				//Update the hydrograph.
				UpdateHydrographLoad(CurrentFlexGridControl.TableModel.Position);
			}
			finally
			{
				OverrideHasSelectedElements = false;
			}
		}

		private void menuItemInitializePatternLoadsAllElements_Click(object sender, System.EventArgs e)
		{
			OverrideHasSelectedElements = true;
			try
			{
				AddInflows(InflowTypeEnum.InflowPatternType);
			}
			finally
			{
				OverrideHasSelectedElements = false;
			}
		}

		private void menuItemInitializeFixedLoadsSelection_Click(object sender, System.EventArgs e)
		{
			// Without the override, AddInflows uses the tab's selected elements when there are
			// any, and otherwise all elements.
			AddInflows(InflowTypeEnum.FixedLoadType);
		}
		private void menuItemInitializeHydrographLoadsSelection_Click(object sender, System.EventArgs e)
		{
			//Commit hydrograph if entered for outgoing position
			if (TableModel != null && TableModel.Position > -1)
			{
				// Hydrograph edits are closed out before AddInflows replaces the model, and the
				// grid is re-pointed afterwards.
				this.flexGridControlHydrograph.HandleLeave();
			}

			AddInflows(InflowTypeEnum.HydrographLoadType);

			//Update the hydrograph.
			UpdateHydrographLoad(CurrentFlexGridControl.TableModel.Position);
		}
		private void menuItemInitializePatternLoadsSelection_Click(object sender, System.EventArgs e)
		{
			AddInflows(InflowTypeEnum.InflowPatternType);
		}
		private void menuItemCreateSelectionSet_Click(object sender, System.EventArgs e)
		{
			// The selection-set actions hand the whole current table model to the form model.
			ControlCenterFormModel.CreateDomainSelectionSet(TableModel);
		}

		private void menuItemAddtoSelectionSet_Click(object sender, System.EventArgs e)
		{
			ControlCenterFormModel.AddToDomainSelectionSet(TableModel);
		}

		private void menuItemRemovefromSelectionSet_Click(object sender, System.EventArgs e)
		{
			ControlCenterFormModel.RemoveFromSelectionSet(TableModel);
		}

		private void menuItemSortCustom_Click(object sender, System.EventArgs e)
		{
			// The sort editor works on a wrapper around the current model, and committing the
			// wrapper on OK applies the new sort. The status bar is updated even when the dialog
			// is cancelled.
			CustomSortEditorForm customSortEditorForm = new CustomSortEditorForm(ControlLibrary.NewSyrofenFormModel("CustomSort", this));
			ITableEditorModel tableEditorModel = new CustomSortTableEditorModel(TableModel);
			customSortEditorForm.TableEditorModel = tableEditorModel;
			if (FormLibrary.ShowDialog(customSortEditorForm, this, false) == DialogResult.OK)
			{
				Cursor.Current = Cursors.WaitCursor;
				tableEditorModel.Commit();
				Cursor.Current = Cursors.Default;
			}
			customSortEditorForm.Dispose();
			UpdateStatusBar();
		}

		private void menuItemSortReset_Click(object sender, System.EventArgs e)
		{
			// Clears every sort key and applies the result, leaving the filters as they are.
			ISelectableTableEditorModel selectableTableEditorModel = TableModel;
			selectableTableEditorModel.SortContext = new TableEditorSortContext[0];
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				selectableTableEditorModel.ApplySortFilter();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			TableModel.Refresh();
			UpdateStatusBar();
		}

		private void menuItemFilterCustom_Click(object sender, System.EventArgs e)
		{
			FilterEditorForm filterEditorForm = new FilterEditorForm(ControlLibrary.NewSyrofenFormModel("CustomFilter", this));

			// Set primary filter column - quick & dirty way to exact element label column
			int currentColumnForFilterMenu = CurrentFlexGridControl.GridCurrentCellAddress.X;
			// The grid column index is one ahead of the definition index, and columns 0 or below
			// fall back to 1. For example, a current cell in grid column 3 preselects definition
			// 2, while column 0 preselects definition 0.
			if (currentColumnForFilterMenu <= 0)
			{
				currentColumnForFilterMenu = 1;
			}

			ITableEditorModel tableEditorModel = new FilteringTableEditorModel(TableModel, (ColumnDefinition)TableModel.ColumnDefinitions[currentColumnForFilterMenu - 1], string.Empty);
			filterEditorForm.TableEditorModel = tableEditorModel;
			// On OK, the wrapper's commit applies the filter and the table is refreshed.
			if (FormLibrary.ShowDialog(filterEditorForm, this, false) == DialogResult.OK)
			{
				Cursor.Current = Cursors.WaitCursor;
				tableEditorModel.Commit();
				Cursor.Current = Cursors.Default;
				TableModel.Refresh();
			}
			filterEditorForm.Dispose();
			UpdateStatusBar();
		}
				
		private void menuItemFilterReset_Click(object sender, System.EventArgs e)
		{
			// Asks for confirmation before resetting. The column menu's rebuilt reset item also
			// calls this handler, so it asks too.
			if (MessageBox.Show(this.ParentForm, TextManager.Current["filteringResetFilterPrompt"],
					TextManager.Current["filteringResetFilterCaption"],
					MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				ResetFilter();
			}
		}

		private void menuItemApplySortFilter_Click(object sender, System.EventArgs e)
		{
			// Applies the model's current sort and filter contexts again without changing them.
			ISelectableTableEditorModel selectableTableEditorModel = TableModel;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				selectableTableEditorModel.ApplySortFilter();
			}
			finally
			{	
				Cursor.Current = Cursors.Default;
			}
			TableModel.Refresh();
			UpdateStatusBar();
		}

		private void toolBarControlCenter_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The Tag strings set in InitializeComponent choose the action; a button with any
			// other Tag throws.
			string buttonType = (string)e.Button.Tag;
			switch (buttonType)
			{
				case "New":
				case "SelectionSet":
				case "Options":
					// Drop-down buttons also open their menu below the button on a plain click,
					// drawn pressed until Show returns.
					e.Button.Pushed = true;
					e.Button.DropDownMenu.GetContextMenu().Show(this, new System.Drawing.Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
					e.Button.Pushed = false;
					break;
				case "Delete":
					// Deletes the selected rows, then points the hydrograph grid at whatever row
					// is current afterwards.
					CurrentFlexGridControl.DeleteSelectedItems();
					UpdateHydrographLoad(CurrentFlexGridControl.TableModel.Position);
					break;
				case "Report":
					// The position is saved around Commit and written back, so the same row stays
					// current for the report.
					int iCurrentPosition = CurrentFlexGridControl.TableModel.Position;
					CurrentFlexGridControl.TableModel.Commit();
					CurrentFlexGridControl.TableModel.Position = iCurrentPosition;
					using (Graphics graphics = this.CreateGraphics())
					{
						// The form's Graphics is lent to the report for measuring strings and is
						// disposed once OpenReport returns.
						ControlCenterFormModel.OpenReport((int)tabControlControlCenter.SelectedTab.Tag, TableModel, new MeasureStringDelegate(graphics.MeasureString));
					}
					break;
				case "Zoom":
					ControlCenterFormModel.ZoomIn(TableModel.GetCurrentId());
					break;
				case "Find":
					int nFoundId = FindElement();
					// An id above 0 that cannot be selected in the current table produces a
					// not-found message naming its label.
					if (nFoundId > 0 && !TableModel.SelectPositionWithId(nFoundId))
					{
						MessageBoxLibrary.ShowInfo(this, TextManager.Current["ICC_FindElementNotFound", TableModel.GetDisplayLabel(nFoundId)], FormModel.ApplicationDescription.Label);					
					}
					if (CurrentFlexGridControl != null)
					{
						CurrentFlexGridControl.Focus();
						CurrentFlexGridControl.Select();
					}
					break;
				case "Help":
					HtmlHelp.ShowHelp(this, Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly, "40020");
					break;
				default:
					throw new System.IndexOutOfRangeException(e.Button.Tag + " not found.");
			}
			// Runs after every handled button, since deletes and commits can change the count and
			// position.
			UpdateToolbarState();
		}

		private void toolBarHydrograph_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// This toolbar also uses New and Delete tags, but unknown tags are ignored here,
			// unlike on the main toolbar.
			string buttonType = (string)e.Button.Tag;
			switch (buttonType)
			{
				case "New":
					flexGridControlHydrograph.AddNew();
					break;
				case "Delete":
					flexGridControlHydrograph.FlexGridControl.DeleteSelectedItems();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Updates states for menuItemAddFixedLoad, menuItemAddHydrographLoad, menuItemAddInflowPatternLoad AND menuItemAddInflows.
		/// </summary>
		private void contextMenuNew_Popup(object sender, System.EventArgs e)
		{
			//Update menu state and caption with the current selected element.
			//Disable if there are no elements in the current table.
			if (TableModel.Count > 0 && TableModel.Position > -1 )
			{
				// The element-specific add items are captioned with the current row's label and
				// shown only while a row is current. The pattern item additionally needs
				// pattern-load support for the tab's element type.
				menuItemAddFixedLoad.Text = TextManager.Current["AddFixedLoadToElement", TableModel.GetDisplayLabel()];
				menuItemAddHydrographLoad.Text = TextManager.Current["AddHydrographLoadToElement", TableModel.GetDisplayLabel()];
				menuItemAddPatternLoads.Text = TextManager.Current["AddPatternLoadToElement", TableModel.GetDisplayLabel()];
				menuItemAddFixedLoad.Visible = true;
				menuItemAddHydrographLoad.Visible = true;
				menuItemAddPatternLoads.Visible = ControlCenterFormModel.SupportsPatternLoad( (int)tabControlControlCenter.SelectedTab.Tag);

				menuItemSep1.Visible = true; // Used when the focus is switched to the all elements context
			}
			else
			{
				//Hide Element Specific Menus when there are no elements in the current selection and set it to visible when the focus is switched to Current selection context menu.
				menuItemAddFixedLoad.Visible = false;
				menuItemAddHydrographLoad.Visible = false;
				menuItemAddPatternLoads.Visible = false;
				menuItemSep1.Visible = false;
			}

			//Update Process Selection context menu which is a separate context menu when there are selected elements.
			if (ControlCenterFormModel.HasSelectedElements((int)tabControlControlCenter.SelectedTab.Tag))
			{
				// The selection items appear only when the tab's type has selected elements. The
				// all-elements items are shown in both branches, with pattern loads again
				// depending on support.
				menuItemInitializeFixedLoadsSelection.Visible = true;
				menuItemInitializeHydrographLoadsSelection.Visible = true;
				menuItemInitializePatternLoadsSelection.Visible =  ControlCenterFormModel.SupportsPatternLoad((int)tabControlControlCenter.SelectedTab.Tag);
				menuItemSep7.Visible = true; // Used when the focus is switched to the all elements context
				
				//if selection state is present update all elements menu.
				menuItemInitializeFixedLoadsAllElements.Visible = true;
				menuItemInitializeHydrographLoadsAllElements.Visible = true;
				menuItemInitializePatternLoadsAllElements.Visible = ControlCenterFormModel.SupportsPatternLoad((int)tabControlControlCenter.SelectedTab.Tag);
			}
			else 
			{
				//Update all elements context menu 
				menuItemInitializeFixedLoadsAllElements.Visible = true;
				menuItemInitializeHydrographLoadsAllElements.Visible = true;
				menuItemInitializePatternLoadsAllElements.Visible = ControlCenterFormModel.SupportsPatternLoad((int)tabControlControlCenter.SelectedTab.Tag);
				
				//Clear out the selection context menu
				menuItemInitializeFixedLoadsSelection.Visible = false;
				menuItemInitializeHydrographLoadsSelection.Visible = false;
				menuItemInitializePatternLoadsSelection.Visible =  false;
				menuItemSep7.Visible = false; // Used when the focus is switched to the all elements context
			}	
		}

		private void CurrentFlexGridControl_BeforeGlobalEdit(GlobalEditEventArgs e)
		{
			//Don't allow global edits on the inflow type column
			if (e.ColumnDefinition.FieldDefinition.Name == "InflowType")
			{
				// Setting Continue to false cancels the global edit for that column; every other
				// column proceeds.
				e.Continue = false;
			}
			else
			{
				e.Continue = true;
			}
		}

		private void CurrentFlexGridControl_AfterGlobalEdit(GlobalEditEventArgs e)
		{
			if (TableModel != null)
			{
				// After each global edit the model's sort and filter are reset and the rows
				// reloaded; the status bar is not updated here.
				TableModel.ResetSortFilter();
				TableModel.Refresh();
			}
		}

		private void CurrentFlexGridControl_FlexGridColumnMenuRequested(object aobject, FlexGridColumnMenuEventArgs e)
		{
			// Date-time columns leave the grid's column menu untouched.
			if (((ColumnDefinition)TableModel.ColumnDefinitions[e.Column]).FieldDataType == FieldDataType.DateTime)
				return;

			// resetMenuIndex is the position of the Filter item in the grid's column menu. It
			// depends on the column and on whether the table has exactly five column definitions,
			// and -1 means no change.
			int resetMenuIndex = -1;
			// Total hackery - unfortunately, flex menu build module doesn't have insight to which column -- assume this is driven by InflowControlCenter tables 
			// (e.g., Manhole) not the HydrographControl
			if (TableModel.ColumnDefinitions.Count == 5)
			{ 
				// For example, in a five-column table the time series column puts the Filter item
				// at 4 and the load column at 1.
				switch (e.Column)
				{
					case (int)ICCTableEditorContext.ColumnName:
					case (int)ICCTableEditorContext.ColumnDescription:
					case (int)ICCTableEditorContext.ColumnLoad:
						resetMenuIndex = 1;
						break;
					case (int)ICCTableEditorContext.ColumnTimeSeries:
						resetMenuIndex = 4;
						break;
					case (int)ICCTableEditorContext.ColumnLoggedOffset:
					case (int)ICCTableEditorContext.ColumnBaseLoad:
						resetMenuIndex = 3;
						break;
				}
			}
			else
			{
				// In other tables the load column maps to 3 and base load to 4.
				switch (e.Column)
				{
					case (int)ICCTableEditorContext.ColumnName:
					case (int)ICCTableEditorContext.ColumnDescription:
					case (int)ICCTableEditorContext.ColumnColor:
						resetMenuIndex = 1;
						break;
					case (int)ICCTableEditorContext.ColumnTimeSeries:
					case (int)ICCTableEditorContext.ColumnBaseLoad:
						resetMenuIndex = 4;
						break;
					case (int)ICCTableEditorContext.ColumnLoad:
					case (int)ICCTableEditorContext.ColumnLoggedOffset:
						resetMenuIndex = 3;
						break;
				}
			}

			// Columns not listed in either switch keep the menu unchanged.
			if (resetMenuIndex < 0)
				return;

			// Set Filter menu element
			TableEditorFilterContext[] filterContexts = TableModel.FilterContext;
			bool filterActive = ((filterContexts != null && filterContexts.Length > 0) || TableModel.FilteredOnSelection || TableModel.FilteredOnQuery);
			string filterMenu = TextManager.Current["filterMenuItemCaption", (filterActive ? TextManager.Current["filterActiveCaption"] : string.Empty)];

			// The Filter item gets the same caption as in the Options menu, marked while a filter
			// is active.
			e.ContextMenuStrip.Items[resetMenuIndex].Text = filterMenu;

			// Reset menu element index is off by one if sorting is showing -- decided to leave this as is and arbitrarily fix the menu...
			ToolStripMenuItem filterMenuToolStrip = ((ToolStripMenuItem)e.ContextMenuStrip.Items[resetMenuIndex]);
			// The last entry of the Filter submenu is swapped for an item with the same text that
			// calls menuItemFilterReset_Click. Resetting from the column menu therefore asks for
			// confirmation and runs ResetFilter.
			int count = filterMenuToolStrip.DropDownItems.Count;
			ToolStripMenuItem resetMenu = ((ToolStripMenuItem)filterMenuToolStrip.DropDownItems[count - 1]);
			string resetAllText = resetMenu.Text;
			filterMenuToolStrip. DropDownItems.RemoveAt(filterMenuToolStrip.DropDownItems.Count - 1);
			filterMenuToolStrip.DropDownItems.Add(new ToolStripMenuItem(resetAllText, null, new EventHandler(menuItemFilterReset_Click)));
		}

		private void flexGridControlHydrograph_PositionChanged(object aobject, PositionEventArgs apea)
		{
			//Update hydrograph on position change
			toolBarHydrograph.Enabled = flexGridControlHydrograph.Enabled;
			// Same enabled rule as UpdateHydrographLoad, checked again when the hydrograph row
			// moves, so Delete follows the collection's row count.
			toolBarButtonHydrographNew.Enabled = flexGridControlHydrograph.Enabled;
			toolBarButtonHydrographDelete.Enabled = (flexGridControlHydrograph.Enabled && flexGridControlHydrograph.CollectionTableModel.Count > 0);
		}

		private void menuItemCurrentSelection_Click(object sender, System.EventArgs e)
		{
			// Passes false here, while ResetFilter passes true when it applies the selection
			// filter again.
			ControlCenterFormModel.FilterOnSelection(TableModel, false);
			UpdateStatusBar();
			
		}

		private void contextMenuOptions_Popup(object sender, System.EventArgs e)
		{
			// Filtering on the current selection is offered only while the form model reports a
			// current selection.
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
		#endregion
	}
}
