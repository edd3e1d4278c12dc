/*
 * A tabbed editor window that lists demand data for junctions, hydrants, tanks and surge tanks in
 * grids, with a further tab that shows only text. The form casts its FormModel to a demand control
 * center model and keeps one current pair, a table editor model and the grid bound to it, in
 * TableModel and CurrentFlexGridControl. Most toolbar, menu and status bar code reads that pair,
 * and ResetCache swaps it on a tab change while carrying the sort and filter contexts across. Both
 * bulk-add paths follow one order: commit, save and blank sort and filter, detach the grid, add,
 * restore, then ResetCache. Map picks hide the form and subscribe to SelectionEnded, and the
 * handler unsubscribes itself and shows the form again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Forms.DemandControlCenter
{
	/// <summary>
	/// Demand Control Center Form
	/// </summary>
	public class DemandControlCenterForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm, Syrofen.Framework.Application.IUserInterface
	{
		#region Controls

		private System.Windows.Forms.ImageList m_imageList;
		private System.Windows.Forms.StatusBar statusBarDCC;
		/// <summary>
		/// The three panels are rewritten together by UpdateStatusBar: General is cleared, Filter
		/// shows a flag with a tooltip that lists the active filters, and Sorted does the same for
		/// the sort columns.
		/// </summary>
		private System.Windows.Forms.StatusBarPanel statusBarPanelGeneral;
		private System.Windows.Forms.StatusBarPanel statusBarPanelFilter;
		private System.Windows.Forms.StatusBarPanel statusBarPanelSorted;
		/// <summary>
		/// Buttons are told apart in m_toolBar_ButtonClick by their string Tag, not by reference,
		/// so changing a Tag in the designer code changes which case of that switch runs.
		/// </summary>
		private System.Windows.Forms.ToolBar toolBarDCC;
		private System.Windows.Forms.ToolBarButton toolBarButtonNew;
		private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep1;
		private System.Windows.Forms.ToolBarButton toolBarButtonReport;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep2;
		private System.Windows.Forms.ToolBarButton toolBarButtonZoomTo;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep3;
		private System.Windows.Forms.ToolBarButton toolBarButtonFind;
		private System.Windows.Forms.ToolBarButton toolBarButtonSep4;
		private System.Windows.Forms.ToolBarButton toolBarButtonOptions;
		/// <summary>
		/// contextMenuNew_Popup reaches these items by position, 0 to 2, so reordering them changes
		/// which item it hides or renames.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenuNew;
		/// <summary>
		/// Several methods rewrite the caption of MenuItems[1] of this menu to show whether a
		/// filter is active, so the Filter submenu has to stay at index 1.
		/// </summary>
		private System.Windows.Forms.ContextMenu contextMenuOptions;
		private System.Windows.Forms.MenuItem menuItemAddToElementLabel;
		private System.Windows.Forms.MenuItem menuItemAddNewElement;
		private System.Windows.Forms.MenuItem menuItemNewSep;
		private System.Windows.Forms.MenuItem menuItemSort;
		private System.Windows.Forms.MenuItem menuItemSortSep;
		private System.Windows.Forms.MenuItem menuItemSortCustom;
		private System.Windows.Forms.MenuItem menuItemSortSep1;
		private System.Windows.Forms.MenuItem menuItemSortReset;
		private System.Windows.Forms.MenuItem menuItemFilter;
		private System.Windows.Forms.MenuItem menuItemFilterFilter;
		private System.Windows.Forms.MenuItem menuItemFilterSep1;
		private System.Windows.Forms.MenuItem menuItemFilterReset;
		private System.Windows.Forms.MenuItem menuItemApplySortFilter;
		/// <summary>
		/// The constructor binds only this grid. The other grids get a model only when their tab is
		/// selected and ResetCache runs.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlJunction;
		private System.Windows.Forms.TabControl tabControlDCC;
		private System.Windows.Forms.TabPage tabPageJunction;
		private System.Windows.Forms.TabPage tabPageCustomer;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.TabPage tabPageHydrants;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlHydrants;
		private System.Windows.Forms.TabPage tabPageTanks;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlTanks;
		private System.Windows.Forms.MenuItem menuItemAddAllDemandNodes;
		private System.Windows.Forms.ToolBarButton toolBarButtonSelectionSet;
		private System.Windows.Forms.ContextMenu contextMenuSelectionSet;
		private System.Windows.Forms.MenuItem menuItemCreateSelectionSet;
		private System.Windows.Forms.MenuItem menuItemAddToSelectionSet;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.MenuItem menuItemRemovefromSelectionSet;
		private System.Windows.Forms.MenuItem menuItemFilterCurrentSelection;
		private System.Windows.Forms.MenuItem menuItemFilterSep2;
		private System.Windows.Forms.ToolBarButton toolBarButtonQuery;
		private System.Windows.Forms.MenuItem menuItemFilterBySelection;
		private System.Windows.Forms.TabPage tabPageSurgeTanks;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlSurgeTanks;
		/// <summary>
		/// Owns designer components such as m_imageList and is disposed in Dispose when disposing
		/// is true.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label customerText;

		#endregion

		#region public DemandControlCenterForm(Syrofen.Framework.Application.SyrofenFormModel aformModel)

		/// <summary>
		/// Constructor for the DemandControlCenter Form
		/// </summary>
		/// <param name="aformModel">The demand control center form model.</param>
		public DemandControlCenterForm(Syrofen.Framework.Application.SyrofenFormModel aformModel)
			: base(aformModel)
		{
			// Begin is called on the form model before the designer code runs and before the
			// junction table model is read below.
			DemandControlCenterFormModel.Begin();

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Cancel is the default result. buttonOK_Click and buttonCancel_Click both overwrite
			// it with OK before closing.
			DialogResult = DialogResult.Cancel;

			// The junction grid and TableModel get the same model, because the tab control starts
			// at SelectedIndex 0, the junction page.
			flexGridControlJunction.TableModel = DemandControlCenterFormModel.JunctionDemandControlCenterTableEditorModel;
			TableModel = DemandControlCenterFormModel.JunctionDemandControlCenterTableEditorModel;
			// Rows are loaded here, before UpdateStatusBar reads Count through UpdateToolbarState.
			TableModel.Refresh();

			// This must be set before UpdateStatusBar. When CurrentFlexGridControl is null,
			// UpdateToolbarState disables the five row-dependent buttons.
			CurrentFlexGridControl = flexGridControlJunction;

			//initialize the status bar
			UpdateStatusBar();
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only when disposing is true. The base class disposal
			// runs in both cases.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DemandControlCenterForm));
			this.flexGridControlJunction = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.toolBarDCC = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.contextMenuNew = new System.Windows.Forms.ContextMenu();
			this.menuItemAddToElementLabel = new System.Windows.Forms.MenuItem();
			this.menuItemAddNewElement = new System.Windows.Forms.MenuItem();
			this.menuItemNewSep = new System.Windows.Forms.MenuItem();
			this.menuItemAddAllDemandNodes = new System.Windows.Forms.MenuItem();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSelectionSet = new System.Windows.Forms.ToolBarButton();
			this.contextMenuSelectionSet = new System.Windows.Forms.ContextMenu();
			this.menuItemCreateSelectionSet = new System.Windows.Forms.MenuItem();
			this.menuItemAddToSelectionSet = new System.Windows.Forms.MenuItem();
			this.menuItemRemovefromSelectionSet = new System.Windows.Forms.MenuItem();
			this.toolBarButtonZoomTo = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonFind = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep4 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonOptions = new System.Windows.Forms.ToolBarButton();
			this.contextMenuOptions = new System.Windows.Forms.ContextMenu();
			this.menuItemSort = new System.Windows.Forms.MenuItem();
			this.menuItemSortCustom = new System.Windows.Forms.MenuItem();
			this.menuItemSortSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemSortReset = new System.Windows.Forms.MenuItem();
			this.menuItemFilter = new System.Windows.Forms.MenuItem();
			this.menuItemFilterCurrentSelection = new System.Windows.Forms.MenuItem();
			this.menuItemFilterBySelection = new System.Windows.Forms.MenuItem();
			this.menuItemFilterSep2 = new System.Windows.Forms.MenuItem();
			this.menuItemFilterFilter = new System.Windows.Forms.MenuItem();
			this.menuItemFilterSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemFilterReset = new System.Windows.Forms.MenuItem();
			this.menuItemSortSep = new System.Windows.Forms.MenuItem();
			this.menuItemApplySortFilter = new System.Windows.Forms.MenuItem();
			this.toolBarButtonQuery = new System.Windows.Forms.ToolBarButton();
			this.m_imageList = new System.Windows.Forms.ImageList(this.components);
			this.statusBarDCC = new System.Windows.Forms.StatusBar();
			this.statusBarPanelGeneral = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelFilter = new System.Windows.Forms.StatusBarPanel();
			this.statusBarPanelSorted = new System.Windows.Forms.StatusBarPanel();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.tabControlDCC = new System.Windows.Forms.TabControl();
			this.tabPageJunction = new System.Windows.Forms.TabPage();
			this.tabPageHydrants = new System.Windows.Forms.TabPage();
			this.flexGridControlHydrants = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageTanks = new System.Windows.Forms.TabPage();
			this.flexGridControlTanks = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageSurgeTanks = new System.Windows.Forms.TabPage();
			this.flexGridControlSurgeTanks = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.tabPageCustomer = new System.Windows.Forms.TabPage();
			this.customerText = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneral)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFilter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).BeginInit();
			this.tabControlDCC.SuspendLayout();
			this.tabPageJunction.SuspendLayout();
			this.tabPageHydrants.SuspendLayout();
			this.tabPageTanks.SuspendLayout();
			this.tabPageSurgeTanks.SuspendLayout();
			this.tabPageCustomer.SuspendLayout();
			this.SuspendLayout();
			// 
			// flexGridControlJunction
			// 
			this.flexGridControlJunction.AllowGlobalEdit = true;
			this.flexGridControlJunction.AllowQueryBasedFiltering = false;
			this.flexGridControlJunction.ApplicationModel = null;
			this.flexGridControlJunction.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlJunction, "flexGridControlJunction");
			this.flexGridControlJunction.IsDockingWindow = false;
			this.flexGridControlJunction.Name = "flexGridControlJunction";
			this.flexGridControlJunction.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Junction;
			this.flexGridControlJunction.RefreshAfterGlobalEdit = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlJunction, ((bool)(resources.GetObject("flexGridControlJunction.ShowHelp"))));
			this.flexGridControlJunction.SupportsColumnTooltips = false;
			this.flexGridControlJunction.TableModel = null;
			this.flexGridControlJunction.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlDCC_ItemsChanged);
			this.flexGridControlJunction.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlJunction_FlexGridColumnMenuRequested);
			this.flexGridControlJunction.BeforeGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlJunction_BeforeGlobalEdit);
			this.flexGridControlJunction.GlobalEditExecuted += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlJunction_GlobalEditExecuted);
			this.flexGridControlJunction.AfterGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlJunction_AfterGlobalEdit);
			// 
			// toolBarDCC
			// 
			resources.ApplyResources(this.toolBarDCC, "toolBarDCC");
			this.toolBarDCC.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete,
            this.toolBarButtonSep1,
            this.toolBarButtonReport,
            this.toolBarButtonSep2,
            this.toolBarButtonSelectionSet,
            this.toolBarButtonZoomTo,
            this.toolBarButtonSep3,
            this.toolBarButtonFind,
            this.toolBarButtonSep4,
            this.toolBarButtonOptions,
            this.toolBarButtonQuery});
			this.toolBarDCC.Name = "toolBarDCC";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarDCC, ((bool)(resources.GetObject("toolBarDCC.ShowHelp"))));
			this.toolBarDCC.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.m_toolBar_ButtonClick);
			this.toolBarDCC.ButtonDropDown += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarDCC_ButtonDropDown);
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
            this.menuItemAddToElementLabel,
            this.menuItemAddNewElement,
            this.menuItemNewSep,
            this.menuItemAddAllDemandNodes});
			this.contextMenuNew.Popup += new System.EventHandler(this.contextMenuNew_Popup);
			// 
			// menuItemAddToElementLabel
			// 
			this.menuItemAddToElementLabel.Index = 0;
			resources.ApplyResources(this.menuItemAddToElementLabel, "menuItemAddToElementLabel");
			this.menuItemAddToElementLabel.Click += new System.EventHandler(this.menuItemAddToElementLabel_Click);
			// 
			// menuItemAddNewElement
			// 
			this.menuItemAddNewElement.Index = 1;
			resources.ApplyResources(this.menuItemAddNewElement, "menuItemAddNewElement");
			this.menuItemAddNewElement.Click += new System.EventHandler(this.menuItemAddNewElement_Click);
			// 
			// menuItemNewSep
			// 
			this.menuItemNewSep.Index = 2;
			resources.ApplyResources(this.menuItemNewSep, "menuItemNewSep");
			// 
			// menuItemAddAllDemandNodes
			// 
			this.menuItemAddAllDemandNodes.Index = 3;
			resources.ApplyResources(this.menuItemAddAllDemandNodes, "menuItemAddAllDemandNodes");
			this.menuItemAddAllDemandNodes.Click += new System.EventHandler(this.menuItemAddAllDemandNodes_Click);
			// 
			// toolBarButtonDelete
			// 
			this.toolBarButtonDelete.Name = "toolBarButtonDelete";
			this.toolBarButtonDelete.Tag = "Delete";
			// 
			// toolBarButtonSep1
			// 
			this.toolBarButtonSep1.Name = "toolBarButtonSep1";
			this.toolBarButtonSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonReport
			// 
			this.toolBarButtonReport.Name = "toolBarButtonReport";
			this.toolBarButtonReport.Tag = "Report";
			// 
			// toolBarButtonSep2
			// 
			this.toolBarButtonSep2.Name = "toolBarButtonSep2";
			this.toolBarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSelectionSet
			// 
			this.toolBarButtonSelectionSet.DropDownMenu = this.contextMenuSelectionSet;
			this.toolBarButtonSelectionSet.Name = "toolBarButtonSelectionSet";
			this.toolBarButtonSelectionSet.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonSelectionSet.Tag = "SelectionSet";
			resources.ApplyResources(this.toolBarButtonSelectionSet, "toolBarButtonSelectionSet");
			// 
			// contextMenuSelectionSet
			// 
			this.contextMenuSelectionSet.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemCreateSelectionSet,
            this.menuItemAddToSelectionSet,
            this.menuItemRemovefromSelectionSet});
			this.contextMenuSelectionSet.Popup += new System.EventHandler(this.contextMenuSelectionSet_Popup);
			// 
			// menuItemCreateSelectionSet
			// 
			this.menuItemCreateSelectionSet.Index = 0;
			resources.ApplyResources(this.menuItemCreateSelectionSet, "menuItemCreateSelectionSet");
			this.menuItemCreateSelectionSet.Click += new System.EventHandler(this.menuItemCreateSelectionSet_Click);
			// 
			// menuItemAddToSelectionSet
			// 
			this.menuItemAddToSelectionSet.Index = 1;
			resources.ApplyResources(this.menuItemAddToSelectionSet, "menuItemAddToSelectionSet");
			this.menuItemAddToSelectionSet.Click += new System.EventHandler(this.menuItemAddToSelectionSet_Click);
			// 
			// menuItemRemovefromSelectionSet
			// 
			this.menuItemRemovefromSelectionSet.Index = 2;
			resources.ApplyResources(this.menuItemRemovefromSelectionSet, "menuItemRemovefromSelectionSet");
			this.menuItemRemovefromSelectionSet.Click += new System.EventHandler(this.menuItemRemovefromSelectionSet_Click);
			// 
			// toolBarButtonZoomTo
			// 
			this.toolBarButtonZoomTo.Name = "toolBarButtonZoomTo";
			this.toolBarButtonZoomTo.Tag = "ZoomIn";
			// 
			// toolBarButtonSep3
			// 
			this.toolBarButtonSep3.Name = "toolBarButtonSep3";
			this.toolBarButtonSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonFind
			// 
			this.toolBarButtonFind.Name = "toolBarButtonFind";
			this.toolBarButtonFind.Tag = "Find";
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
            this.menuItemSortSep,
            this.menuItemApplySortFilter});
			this.contextMenuOptions.Popup += new System.EventHandler(this.contextMenuOptions_Popup);
			// 
			// menuItemSort
			// 
			this.menuItemSort.Index = 0;
			this.menuItemSort.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSortCustom,
            this.menuItemSortSep1,
            this.menuItemSortReset});
			resources.ApplyResources(this.menuItemSort, "menuItemSort");
			// 
			// menuItemSortCustom
			// 
			this.menuItemSortCustom.Index = 0;
			resources.ApplyResources(this.menuItemSortCustom, "menuItemSortCustom");
			this.menuItemSortCustom.Click += new System.EventHandler(this.menuItemSortCustom_Click);
			// 
			// menuItemSortSep1
			// 
			this.menuItemSortSep1.Index = 1;
			resources.ApplyResources(this.menuItemSortSep1, "menuItemSortSep1");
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
            this.menuItemFilterCurrentSelection,
            this.menuItemFilterBySelection,
            this.menuItemFilterSep2,
            this.menuItemFilterFilter,
            this.menuItemFilterSep1,
            this.menuItemFilterReset});
			resources.ApplyResources(this.menuItemFilter, "menuItemFilter");
			// 
			// menuItemFilterCurrentSelection
			// 
			this.menuItemFilterCurrentSelection.Index = 0;
			resources.ApplyResources(this.menuItemFilterCurrentSelection, "menuItemFilterCurrentSelection");
			this.menuItemFilterCurrentSelection.Click += new System.EventHandler(this.menuItemFilterCurrentSelection_Click);
			// 
			// menuItemFilterBySelection
			// 
			this.menuItemFilterBySelection.Index = 1;
			resources.ApplyResources(this.menuItemFilterBySelection, "menuItemFilterBySelection");
			this.menuItemFilterBySelection.Click += new System.EventHandler(this.menuItemFilterBySelection_Click);
			// 
			// menuItemFilterSep2
			// 
			this.menuItemFilterSep2.Index = 2;
			resources.ApplyResources(this.menuItemFilterSep2, "menuItemFilterSep2");
			// 
			// menuItemFilterFilter
			// 
			this.menuItemFilterFilter.Index = 3;
			resources.ApplyResources(this.menuItemFilterFilter, "menuItemFilterFilter");
			this.menuItemFilterFilter.Click += new System.EventHandler(this.menuItemFilterFilter_Click);
			// 
			// menuItemFilterSep1
			// 
			this.menuItemFilterSep1.Index = 4;
			resources.ApplyResources(this.menuItemFilterSep1, "menuItemFilterSep1");
			// 
			// menuItemFilterReset
			// 
			this.menuItemFilterReset.Index = 5;
			resources.ApplyResources(this.menuItemFilterReset, "menuItemFilterReset");
			this.menuItemFilterReset.Click += new System.EventHandler(this.menuItemFilterReset_Click);
			// 
			// menuItemSortSep
			// 
			this.menuItemSortSep.Index = 2;
			resources.ApplyResources(this.menuItemSortSep, "menuItemSortSep");
			// 
			// menuItemApplySortFilter
			// 
			this.menuItemApplySortFilter.Index = 3;
			resources.ApplyResources(this.menuItemApplySortFilter, "menuItemApplySortFilter");
			this.menuItemApplySortFilter.Click += new System.EventHandler(this.menuItemApplySortFilter_Click);
			// 
			// toolBarButtonQuery
			// 
			this.toolBarButtonQuery.Name = "toolBarButtonQuery";
			this.toolBarButtonQuery.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonQuery.Tag = "Query";
			// 
			// m_imageList
			// 
			this.m_imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.m_imageList, "m_imageList");
			this.m_imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// statusBarDCC
			// 
			resources.ApplyResources(this.statusBarDCC, "statusBarDCC");
			this.statusBarDCC.Name = "statusBarDCC";
			this.statusBarDCC.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanelGeneral,
            this.statusBarPanelFilter,
            this.statusBarPanelSorted});
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarDCC, ((bool)(resources.GetObject("statusBarDCC.ShowHelp"))));
			this.statusBarDCC.ShowPanels = true;
			this.statusBarDCC.SizingGrip = false;
			// 
			// statusBarPanelGeneral
			// 
			this.statusBarPanelGeneral.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			resources.ApplyResources(this.statusBarPanelGeneral, "statusBarPanelGeneral");
			// 
			// statusBarPanelFilter
			// 
			resources.ApplyResources(this.statusBarPanelFilter, "statusBarPanelFilter");
			// 
			// statusBarPanelSorted
			// 
			resources.ApplyResources(this.statusBarPanelSorted, "statusBarPanelSorted");
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// tabControlDCC
			// 
			resources.ApplyResources(this.tabControlDCC, "tabControlDCC");
			this.tabControlDCC.Controls.Add(this.tabPageJunction);
			this.tabControlDCC.Controls.Add(this.tabPageHydrants);
			this.tabControlDCC.Controls.Add(this.tabPageTanks);
			this.tabControlDCC.Controls.Add(this.tabPageSurgeTanks);
			this.tabControlDCC.Controls.Add(this.tabPageCustomer);
			this.tabControlDCC.Name = "tabControlDCC";
			this.tabControlDCC.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlDCC, ((bool)(resources.GetObject("tabControlDCC.ShowHelp"))));
			this.tabControlDCC.SelectedIndexChanged += new System.EventHandler(this.tabControlDCC_SelectedIndexChanged);
			// 
			// tabPageJunction
			// 
			this.tabPageJunction.Controls.Add(this.flexGridControlJunction);
			resources.ApplyResources(this.tabPageJunction, "tabPageJunction");
			this.tabPageJunction.Name = "tabPageJunction";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageJunction, ((bool)(resources.GetObject("tabPageJunction.ShowHelp"))));
			// 
			// tabPageHydrants
			// 
			this.tabPageHydrants.Controls.Add(this.flexGridControlHydrants);
			resources.ApplyResources(this.tabPageHydrants, "tabPageHydrants");
			this.tabPageHydrants.Name = "tabPageHydrants";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageHydrants, ((bool)(resources.GetObject("tabPageHydrants.ShowHelp"))));
			// 
			// flexGridControlHydrants
			// 
			this.flexGridControlHydrants.AllowGlobalEdit = true;
			this.flexGridControlHydrants.AllowQueryBasedFiltering = false;
			this.flexGridControlHydrants.ApplicationModel = null;
			this.flexGridControlHydrants.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlHydrants, "flexGridControlHydrants");
			this.flexGridControlHydrants.IsDockingWindow = false;
			this.flexGridControlHydrants.Name = "flexGridControlHydrants";
			this.flexGridControlHydrants.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Junction;
			this.flexGridControlHydrants.RefreshAfterGlobalEdit = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlHydrants, ((bool)(resources.GetObject("flexGridControlHydrants.ShowHelp"))));
			this.flexGridControlHydrants.SupportsColumnTooltips = false;
			this.flexGridControlHydrants.TableModel = null;
			this.flexGridControlHydrants.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlDCC_ItemsChanged);
			this.flexGridControlHydrants.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlJunction_FlexGridColumnMenuRequested);
			this.flexGridControlHydrants.BeforeGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlHydrants_BeforeGlobalEdit);
			this.flexGridControlHydrants.GlobalEditExecuted += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlHydrants_GlobalEditExecuted);
			this.flexGridControlHydrants.AfterGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlHydrants_AfterGlobalEdit);
			// 
			// tabPageTanks
			// 
			this.tabPageTanks.Controls.Add(this.flexGridControlTanks);
			resources.ApplyResources(this.tabPageTanks, "tabPageTanks");
			this.tabPageTanks.Name = "tabPageTanks";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageTanks, ((bool)(resources.GetObject("tabPageTanks.ShowHelp"))));
			// 
			// flexGridControlTanks
			// 
			this.flexGridControlTanks.AllowGlobalEdit = true;
			this.flexGridControlTanks.AllowQueryBasedFiltering = false;
			this.flexGridControlTanks.ApplicationModel = null;
			this.flexGridControlTanks.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlTanks, "flexGridControlTanks");
			this.flexGridControlTanks.IsDockingWindow = false;
			this.flexGridControlTanks.Name = "flexGridControlTanks";
			this.flexGridControlTanks.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Junction;
			this.flexGridControlTanks.RefreshAfterGlobalEdit = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlTanks, ((bool)(resources.GetObject("flexGridControlTanks.ShowHelp"))));
			this.flexGridControlTanks.SupportsColumnTooltips = false;
			this.flexGridControlTanks.TableModel = null;
			this.flexGridControlTanks.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlDCC_ItemsChanged);
			this.flexGridControlTanks.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlJunction_FlexGridColumnMenuRequested);
			this.flexGridControlTanks.BeforeGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlTanks_BeforeGlobalEdit);
			this.flexGridControlTanks.GlobalEditExecuted += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlTanks_GlobalEditExecuted);
			this.flexGridControlTanks.AfterGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlTanks_AfterGlobalEdit);
			// 
			// tabPageSurgeTanks
			// 
			this.tabPageSurgeTanks.Controls.Add(this.flexGridControlSurgeTanks);
			resources.ApplyResources(this.tabPageSurgeTanks, "tabPageSurgeTanks");
			this.tabPageSurgeTanks.Name = "tabPageSurgeTanks";
			// 
			// flexGridControlSurgeTanks
			// 
			this.flexGridControlSurgeTanks.AllowGlobalEdit = true;
			this.flexGridControlSurgeTanks.AllowQueryBasedFiltering = false;
			this.flexGridControlSurgeTanks.ApplicationModel = null;
			this.flexGridControlSurgeTanks.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlSurgeTanks, "flexGridControlSurgeTanks");
			this.flexGridControlSurgeTanks.IsDockingWindow = false;
			this.flexGridControlSurgeTanks.Name = "flexGridControlSurgeTanks";
			this.flexGridControlSurgeTanks.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Junction;
			this.flexGridControlSurgeTanks.RefreshAfterGlobalEdit = true;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlSurgeTanks, ((bool)(resources.GetObject("flexGridControlSurgeTanks.ShowHelp"))));
			this.flexGridControlSurgeTanks.SupportsColumnTooltips = false;
			this.flexGridControlSurgeTanks.TableModel = null;
			this.flexGridControlSurgeTanks.ItemsChanged += new Syrofen.Framework.Adapting.ItemsChangedEventHandler(this.flexGridControlDCC_ItemsChanged);
			this.flexGridControlSurgeTanks.FlexGridColumnMenuRequested += new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuRequestedHandler(this.flexGridControlSurgeTanks_FlexGridColumnMenuRequested);
			this.flexGridControlSurgeTanks.BeforeGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlSurgeTanks_BeforeGlobalEdit);
			this.flexGridControlSurgeTanks.GlobalEditExecuted += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlSurgeTanks_GlobalEditExecuted);
			this.flexGridControlSurgeTanks.AfterGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlSurgeTanks_AfterGlobalEdit);
			// 
			// tabPageCustomer
			// 
			this.tabPageCustomer.Controls.Add(this.customerText);
			resources.ApplyResources(this.tabPageCustomer, "tabPageCustomer");
			this.tabPageCustomer.Name = "tabPageCustomer";
			// 
			// customerText
			// 
			resources.ApplyResources(this.customerText, "customerText");
			this.customerText.Name = "customerText";
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// DemandControlCenterForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.tabControlDCC);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.statusBarDCC);
			this.Controls.Add(this.toolBarDCC);
			this.MinimizeBox = false;
			this.Name = "DemandControlCenterForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelGeneral)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelFilter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelSorted)).EndInit();
			this.tabControlDCC.ResumeLayout(false);
			this.tabPageJunction.ResumeLayout(false);
			this.tabPageHydrants.ResumeLayout(false);
			this.tabPageTanks.ResumeLayout(false);
			this.tabPageSurgeTanks.ResumeLayout(false);
			this.tabPageCustomer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		#endregion

		#region public void Cancel()
		/// <summary>
		/// Cancel() method.
		/// </summary>
		public void Cancel()
		{
			// Cancellation goes entirely to the form model. Unlike SyrofenForm_Closing, no grid is
			// ended or committed here.
			DemandControlCenterFormModel.Cancel();
		}

		#endregion

		#region public override object OwnerWindow
		/// <summary>
		/// Gets the form's owner
		/// </summary>
		public override object OwnerWindow
		{
			// The form is its own owner window, so anything shown with this interface as owner is
			// parented to this form.
			get
			{
				return this;
			}
		}

        #endregion

        #region protected override void LockDownForm(bool aenabled)

		/// <summary>
		/// Locks down the form.
		/// </summary>
		/// <param name="aenabled">Bool that determins whether locked down form is enabled. </param>
		protected override void LockDownForm(bool aenabled)
		{
			// The base lockdown runs first. The owner window and the form's own controls are then
			// set to match the aenabled flag.
			base.LockDownForm (aenabled);

			// The owner comes from IdahoInterface when the model has one, and otherwise from the
			// model's own OwnerWindow.
			if (DemandControlCenterFormModel.IdahoInterface != null)
			{
				// The owner's state is the opposite of aenabled: a locked-down form (false)
				// re-enables its owner, and an enabled form disables it.
				if (!aenabled)
				{
					Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow
						(DemandControlCenterFormModel.IdahoInterface.OwnerWindow);
				}
				else
				{
					Framework.Windows.Forms.Library.FormLibrary.DisableOwnerWindow
						(DemandControlCenterFormModel.IdahoInterface.OwnerWindow);
				}
			}
			else
			{
				// This branch mirrors the one above but uses the model's OwnerWindow directly.
				if (!aenabled)
				{
					Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(DemandControlCenterFormModel.OwnerWindow);
				}
				else
				{
					Framework.Windows.Forms.Library.FormLibrary.DisableOwnerWindow(DemandControlCenterFormModel.OwnerWindow);
				}
			}

			//modify form control collection as well:
			this.SetControlStatus( this.Controls, aenabled );
		}

		#endregion

        #region protected override void InitializeBindings()

		/// <summary>
		/// Initializes the form bindings.
		/// </summary>
		protected override void InitializeBindings()
		{
            // The help topic for buttonHelp depends on the model's IsDemandControlCenter flag, so
            // the same form serves two help pages.
            if (DemandControlCenterFormModel.IsDemandControlCenter)
            {
                InitializeHelpEx(buttonHelp, "9008");
            }
            else
            {
                InitializeHelpEx(buttonHelp, "9017");
            }
		}

		#endregion

        #region protected override void InitializeEvents()

		/// <summary>
		/// Initializes the form events.
		/// </summary>
		protected override void InitializeEvents()
		{
            // All four grids send PostCellFormatting to Grid_QueryCellInfo, which colours column 0
            // by the current filter state. DisposeEvents has to remove the same four
            // subscriptions.
            this.flexGridControlJunction.PostCellFormatting += new DataGridViewCellFormattingEventHandler(this.Grid_QueryCellInfo);
            this.flexGridControlHydrants.PostCellFormatting += new DataGridViewCellFormattingEventHandler(this.Grid_QueryCellInfo);
            this.flexGridControlTanks.PostCellFormatting += new DataGridViewCellFormattingEventHandler(this.Grid_QueryCellInfo);
            this.flexGridControlSurgeTanks.PostCellFormatting += new DataGridViewCellFormattingEventHandler(this.Grid_QueryCellInfo);
		}

		#endregion

        #region protected override void DisposeEvents()

		/// <summary>
		/// Disposes the form events.
		/// </summary>
		protected override void DisposeEvents()
		{
            // Removing with a new delegate instance works because delegates compare equal when
            // they have the same target and method.
            this.flexGridControlJunction.PostCellFormatting -= new DataGridViewCellFormattingEventHandler(this.Grid_QueryCellInfo);
            this.flexGridControlHydrants.PostCellFormatting -= new DataGridViewCellFormattingEventHandler(this.Grid_QueryCellInfo);
            this.flexGridControlTanks.PostCellFormatting -= new DataGridViewCellFormattingEventHandler(this.Grid_QueryCellInfo);
            this.flexGridControlSurgeTanks.PostCellFormatting -= new DataGridViewCellFormattingEventHandler(this.Grid_QueryCellInfo);
		}

		#endregion

        #region protected override void RefreshBoundControls(object aoSender, EventArgs aea)

		/// <summary>
		/// Refreshes the bound controls.
		/// </summary>
		/// <param name="aoSender">The object sending the refresh event.</param>
		/// <param name="aea">The F EventArgs parameter.</param>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
		}

		#endregion

        #region protected override void InitializeText()

		/// <summary>
		/// Initializes form control text
		/// </summary>
		protected override void InitializeText()
		{
			// The window title comes from the model's Label. The tooltips, tab captions and menu
			// texts come from TextManager keys.
			this.Text = FormModel.Label;
			this.toolBarButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonNew"];
			this.toolBarButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonDelete"];
			this.toolBarButtonReport.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonReport"];
			this.toolBarButtonZoomTo.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonZoomTo"];
			this.toolBarButtonFind.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonFind"];
			this.toolBarButtonOptions.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarButtonOptions"];
			this.toolBarButtonSelectionSet.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolBarDCCSelectionSets"];
            this.toolBarButtonQuery.ToolTipText = Syrofen.Support.Support.TextManager.Current["tooltipQuery"];
			// The junction tab caption comes from the form model rather than a text key, so it can
			// differ between the model types.
			this.tabPageJunction.Text = DemandControlCenterFormModel.JunctionTabLabel;
			this.tabPageHydrants.Text = Syrofen.Support.Support.TextManager.Current["tabPageHydrants"];
			this.tabPageTanks.Text = Syrofen.Support.Support.TextManager.Current["tabPageTanks"];
			this.tabPageSurgeTanks.Text = Syrofen.Support.Support.TextManager.Current["tabPageSurgeTanks"];
			this.tabPageCustomer.Text = Syrofen.Support.Support.TextManager.Current["tabPageCustomer"];
			// The customer tab holds no grid, only this label, and its text is set from a text
			// key.
			this.customerText.Text = Syrofen.Support.Support.TextManager.Current["DCC_CustomerText"];
			this.menuItemAddToElementLabel.Text = Syrofen.Support.Support.TextManager.Current["menuItemAddToElementLabel"];
			this.menuItemAddNewElement.Text = Syrofen.Support.Support.TextManager.Current["menuItemAddNewElement"];
			this.menuItemAddAllDemandNodes.Text = Syrofen.Support.Support.TextManager.Current["menuItemAddAllDemandNodes"];
			this.menuItemCreateSelectionSet.Text = Syrofen.Support.Support.TextManager.Current["menuItemCreateSelectionSet"];
			this.menuItemAddToSelectionSet.Text = Syrofen.Support.Support.TextManager.Current["menuItemAddToSelectionSet"];
			this.menuItemRemovefromSelectionSet.Text = Syrofen.Support.Support.TextManager.Current["menuItemRemovefromSelectionSet"];
			this.menuItemSort.Text = Syrofen.Support.Support.TextManager.Current["menuItemSort"];
			this.menuItemSortCustom.Text = Syrofen.Support.Support.TextManager.Current["menuItemSortCustom"];
			this.menuItemSortReset.Text = Syrofen.Support.Support.TextManager.Current["menuItemSortReset"];
			this.menuItemFilter.Text = Syrofen.Support.Support.TextManager.Current["menuItemFilter"];
			this.menuItemFilterCurrentSelection.Text = Syrofen.Support.Support.TextManager.Current["menuItemFilterCurrentSelection"];
			this.menuItemFilterBySelection.Text = Syrofen.Support.Support.TextManager.Current["menuItemFilterBySelection"];
			this.menuItemFilterFilter.Text = Syrofen.Support.Support.TextManager.Current["menuItemFilterFilter"];
			this.menuItemFilterReset.Text = Syrofen.Support.Support.TextManager.Current["menuItemFilterReset"];
			this.menuItemApplySortFilter.Text = Syrofen.Support.Support.TextManager.Current["menuItemApplySortFilter"];
			this.buttonOK.Text = Syrofen.Support.Support.TextManager.Current["buttonOK"];
			this.buttonClose.Text = Syrofen.Support.Support.TextManager.Current["buttonClose"];
			this.buttonHelp.Text = Syrofen.Support.Support.TextManager.Current["buttonHelp"];

		}

		#endregion

        #region protected override void InitializeVisually()

		/// <summary>
		/// Initializes form control
		/// </summary>
		protected override void InitializeVisually()
		{
            // The icon is chosen by the runtime type of FormModel: the unit variant gets its own
            // icon and every other model gets the default one.
            if (FormModel is Syrofen.Water.Forms.Application.DemandControlCenter.UnitDemandControlCenterFormModel)
            {
               
                    Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["unitdemandcontrolcenter"];
            
            }
            else
            {
               
                Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["demandcontrolcenter"];
            
            }
			// The order in which images are added fixes their indexes, and the ImageIndex values
			// assigned below depend on it: new 0, delete 1, report 2, zoom 3, find 4, options 5,
			// selection sets 6, query 7.
			ImageList imageList = new ImageList();
			imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
			imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
			imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["report"]);
			imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["zoomin"]);
			imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["find"]);
			imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["options"]);
			imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["selectionsets"]);
            imageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["query"]);

			// This list replaces any image list on the toolbar. Adding or removing an image shifts
			// the indexes of every image after it.
			toolBarDCC.ImageList = imageList;
			toolBarButtonNew.ImageIndex = 0;
			toolBarButtonDelete.ImageIndex = 1;
			toolBarButtonReport.ImageIndex = 2;
			toolBarButtonZoomTo.ImageIndex = 3;
			toolBarButtonFind.ImageIndex = 4;
			toolBarButtonOptions.ImageIndex = 5;
			toolBarButtonSelectionSet.ImageIndex = 6;
            toolBarButtonQuery.ImageIndex = 7;

            // The query menu is built once here for the tab selected at load and rebuilt later
            // whenever the tab or the selection sets change.
            this.toolBarButtonQuery.DropDownMenu = GetAvailableQueriesContextMenu();

            // Remove the tank tab for elements that don't support it.
            if (!DemandControlCenterFormModel.SupportsElementType(DomainElementType.IdahoTankElementManager))
            {
                // Removing pages does not disturb the tab logic, because SelectedTabKind compares
                // page references rather than indexes.
                tabControlDCC.TabPages.Remove(tabPageTanks);
            }

            // Remove hydrants tab if needed.
            if (!DemandControlCenterFormModel.SupportsElementType(DomainElementType.IdahoHydrantElementManager))
            {
                tabControlDCC.TabPages.Remove(tabPageHydrants);
            }

            // Remove surge tanks tab if needed.
            if (!DemandControlCenterFormModel.SupportsElementType(DomainElementType.SurgeTank))
            {
                tabControlDCC.TabPages.Remove(tabPageSurgeTanks);
            }
		}
        #endregion

        /// <summary>
        /// For resetting the filters
        /// </summary>
        private void ResetFilter()
        {
            // The filter context is cleared to an empty array rather than null, so later length
            // checks see zero filters, and then the model's ResetSortFilter runs.
            Syrofen.Water.Forms.EditorModel.DemandControlCenter.DemandControlCenterTableEditorModelBase model = TableModel;
            model.FilterContext = new Framework.Adapting.TableEditorFilterContext[0];

            // The wait cursor is restored in finally. The refresh and caption update after it are
            // skipped if ResetSortFilter throws.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                model.ResetSortFilter();

                // FilteredOnSelection is not cleared by the steps above, so a selection filter is
                // run again through the form model after the reset.
                if (TableModel.FilteredOnSelection)
                {
                    DemandControlCenterFormModel.FilterOnSelection(TableModel, true);
                }

                // The status bar is updated inside the try block so it reflects the reset before
                // the cursor returns.
                UpdateStatusBar();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // The model is refreshed first and then the grid redraws from it.
            TableModel.Refresh();
            CurrentFlexGridControl.FullRefresh();

            #region Update context menu

            // The same active-filter test and caption update appear in UpdateStatusBar,
            // menuItemFilterFilter_Click and both column menu handlers, and these copies have to
            // stay in step.
            Syrofen.Framework.Adapting.TableEditorFilterContext[] filterContext = TableModel.FilterContext;
            bool filterActive = (filterContext != null && filterContext.Length > 0) ||
                                (TableModel.FilteredOnSelection || TableModel.FilteredOnQuery);
            // The filterMenuItemCaption text takes the filterActiveCaption text as its argument
            // when any filter is active, and an empty string otherwise.
            contextMenuOptions.MenuItems[1].Text = Syrofen.Support.Support.TextManager.Current["filterMenuItemCaption", filterActive ? Syrofen.Support.Support.TextManager.Current["filterActiveCaption"] : string.Empty];

            #endregion
        }

        /// <summary>
        /// Updates the status bar members.
        /// </summary>
        private void UpdateStatusBar()
        {
            #region Filter

            // update filter
            Framework.Adapting.TableEditorFilterContext[] filterContext = TableModel.FilterContext;
            // Because && binds tighter than ||, this is (non-null and non-empty) ||
            // FilteredOnSelection || FilteredOnQuery. For example, a null context with
            // FilteredOnQuery true still counts as filtered.
            bool filter = filterContext != null &&
                filterContext.Length > 0 || TableModel.FilteredOnSelection || TableModel.FilteredOnQuery;
            // The flag text appears only when filtered, but the tooltip is rebuilt from the
            // context array whatever that flag is.
            statusBarPanelFilter.Text = filter ? Syrofen.Support.Support.TextManager.Current["statusBarFiltered"] : String.Empty;
            statusBarPanelFilter.ToolTipText = string.Empty;
            if (filterContext != null)
            {
                for (int i = 0; i < filterContext.Length; ++i)
                {
                    // The first entry is preceded by the statusBarActiveFilters text and later
                    // entries by a comma, each on a new line. Two filters give: header, then the
                    // first filter and a comma, then the second filter.
                    statusBarPanelFilter.ToolTipText += (i > 0 ? "," : Syrofen.Support.Support.TextManager.Current["statusBarActiveFilters"]);

                    // Query based
                    if (filterContext[i].IsQueryBased)
                    {
                        // Query-based filters show their SQL. Other filters show column label,
                        // operator text and value.
                        statusBarPanelFilter.ToolTipText += "\n" + filterContext[i].SQLString;
                    }
                        // Custom filter
                    else
                    {
                        // The operator's enum name is used as a TextManager key, so each
                        // ComparisonOperator value needs a matching text entry.
                        statusBarPanelFilter.ToolTipText +=
                            "\n" +
                            filterContext[i].ColumnDefinition.Label +
                            " " +
                            Syrofen.Support.Support.TextManager.Current[filterContext[i].ComparisonOperator.ToString()] +
                            " " +
                            filterContext[i].Value;
                    }
                }
            }
            // The general panel is blanked on every update. No code in this form writes to it.
            statusBarPanelGeneral.Text = string.Empty;

            // update sort
            Syrofen.Framework.Adapting.TableEditorSortContext[] sortContext = TableModel.SortContext;
            // Sorting counts as active only when the context has at least one entry. An empty
            // array or null leaves the Sorted panel blank.
            bool sort = sortContext != null && sortContext.Length > 0;
            statusBarPanelSorted.Text = sort ? Syrofen.Support.Support.TextManager.Current["statusBarSorted"] : String.Empty;
            statusBarPanelSorted.ToolTipText = string.Empty;
            if (sortContext != null)
            {
                for (int i = 0; i < sortContext.Length; ++i)
                {
                    // Each sort column adds its label and the text for its SortOrder name,
                    // lowercased and used as a key, in parentheses. Entries are separated the same
                    // way as the filter tooltip.
                    statusBarPanelSorted.ToolTipText += (i > 0 ? "," : Syrofen.Support.Support.TextManager.Current["statusBarSortedBy"]) + "\n" +
                        sortContext[i].ColumnDefinition.Label + " (" + Syrofen.Support.Support.TextManager.Current[sortContext[i].SortOrder.ToString().ToLowerInvariant()] + ")";
                }
            }
            #region Update context menu

            bool filterActive = (filterContext != null && filterContext.Length > 0) ||
                                (TableModel.FilteredOnSelection || TableModel.FilteredOnQuery);
            // The Options menu's Filter caption is refreshed here too, so every caller of
            // UpdateStatusBar also keeps that caption current.
            contextMenuOptions.MenuItems[1].Text = Syrofen.Support.Support.TextManager.Current["filterMenuItemCaption", filterActive ? Syrofen.Support.Support.TextManager.Current["filterActiveCaption"] : string.Empty];

            #endregion
            
            // Button enablement is refreshed at the end, so an add, delete or reset that changes
            // the row count updates the toolbar.
            UpdateToolbarState();
            #endregion
        }

        /// <summary>
        /// Method to Update the toolbar
        /// </summary>
        private void UpdateToolbarState ()
        {
            // CurrentFlexGridControl is null on the customer tab after ResetCache, and then all
            // five row-dependent buttons are disabled.
            if (CurrentFlexGridControl != null)
            {
                // Delete, Report, SelectionSet, Find and ZoomTo need at least one row. New,
                // Options and Query are not changed here.
                toolBarButtonDelete.Enabled = CurrentFlexGridControl.TableModel.Count > 0;
                toolBarButtonReport.Enabled = CurrentFlexGridControl.TableModel.Count > 0;
                toolBarButtonSelectionSet.Enabled = CurrentFlexGridControl.TableModel.Count > 0;
                toolBarButtonFind.Enabled = CurrentFlexGridControl.TableModel.Count > 0;
                toolBarButtonZoomTo.Enabled = CurrentFlexGridControl.TableModel.Count > 0;
            }
            else
            {
                toolBarButtonDelete.Enabled = false;
                toolBarButtonReport.Enabled = false;
                toolBarButtonSelectionSet.Enabled = false;
                toolBarButtonFind.Enabled = false;
                toolBarButtonZoomTo.Enabled = false;
            }
        }

        /// <summary>
        /// Displayed the FindForm.
        /// </summary>
        /// <returns>Id of the site to find or -1.</returns>
        private int FindElement()
        {
            // The search dialog is limited to the single element type of the current table model.
            HmIDCollection ids = new HmIDCollection(new int[] { TableModel.ElementTypeID });
            Syrofen.Framework.Application.DomainElementSearchFormModel searchFormModel;
            searchFormModel = new Syrofen.Framework.Application.DomainElementSearchFormModel(ids);
            Framework.Windows.Forms.Grid.Forms.DomainElementSearchForm searchForm = new Framework.Windows.Forms.Grid.Forms.DomainElementSearchForm(searchFormModel);

            // -1 means nothing was chosen. The Find case in m_toolBar_ButtonClick acts only on ids
            // above 0.
            int selectedItemId = -1;
            if (Framework.Windows.Forms.Library.FormLibrary.ShowDialog(searchForm, this, false) == DialogResult.OK)
            {
                selectedItemId = searchFormModel.SelectedItem;
            }

            // The search form is disposed after its model has been read, whether the dialog
            // returned OK or not.
            searchForm.Dispose();
            return selectedItemId;
        }
        /// <summary>
        /// Clears the table model cache.
        /// </summary>
        private void ResetCache()
        {
            // The parameterless overload passes true, so the saved sort and filter are put back
            // onto the newly selected model.
            ResetCache(true);
        }

        /// <summary>
        /// Gets the kind of the selected tab: 0 junctions, 1 hydrants, 2 tanks, 3 surge tanks,
        /// 4 customers, regardless of which tabs were removed.
        /// </summary>
        private int SelectedTabKind()
        {
            // The kind is found by comparing page references, so it stays the same after
            // InitializeVisually removes tabs. With the tanks page removed, the surge tank page
            // still gives 3. Any page that matches none of the four, including a null selection,
            // gives 4.
            TabPage page = tabControlDCC.SelectedTab;
            if (page == tabPageJunction) return 0;
            if (page == tabPageHydrants) return 1;
            if (page == tabPageTanks) return 2;
            if (page == tabPageSurgeTanks) return 3;
            return 4;
        }

        /// <summary>
        /// Clears the table model cache.
        /// </summary>
        /// <param name="applySortFilter"></param>
        private void ResetCache(bool applySortFilter)
        {
            // Commit
            CurrentFlexGridControl.TableModel.Commit();

            // Store sort filter
            Syrofen.Framework.Adapting.TableEditorSortContext[] sortContext = TableModel.SortContext;
            // Sort and filter are read from the model of the previous tab before the switch below
            // replaces TableModel, so they move to the new tab's model when applySortFilter is
            // true.
            Syrofen.Framework.Adapting.TableEditorFilterContext[] filterContext = TableModel.FilterContext;

            // Create & set new empty table model
            CurrentFlexGridControl.TableModel = DemandControlCenterFormModel.NewEmptyTableModel();

            // Set last table model
            switch (SelectedTabKind())
            {
                // Each grid tab selects its own model from the form model and its own grid, which
                // keeps the TableModel and CurrentFlexGridControl pair in step.
                case 0: // Junctions
                    {
                        TableModel = DemandControlCenterFormModel.JunctionDemandControlCenterTableEditorModel;
                        CurrentFlexGridControl = flexGridControlJunction;
                    }
                    break;
                case 1: // Hydrants
                    {
                        TableModel = DemandControlCenterFormModel.HydrantsDemandControlCenterTableEditorModel;
                        CurrentFlexGridControl = flexGridControlHydrants;
                    }
                    break;
                case 2: // Tanks
                    {
                        // The property name is used as it stands on the form model.
                        TableModel = DemandControlCenterFormModel.TankDrmandControlCenterTableEditorModel;
                        CurrentFlexGridControl = flexGridControlTanks;
                    }
                    break;
                case 3: // Surge tank
                    {
                        TableModel = DemandControlCenterFormModel.SurgeTankDemandControlCenterTableEditorModel;
                        CurrentFlexGridControl = flexGridControlSurgeTanks;
                    }
                    break;
                default:// Customers
                    {
                        // On the customer tab both halves of the pair are null. UpdateToolbarState
                        // and GetAvailableQueriesContextMenu check for this case.
                        TableModel = null;
                        CurrentFlexGridControl = null;
                    }
                    break;
            }

            // Rebinding, sorting and filtering are skipped when no grid tab is selected.
            if (TableModel != null)
            {
                try
                {
                    // The grid is hidden and its updates are suspended while it is rebound and
                    // re-sorted. The finally block shows it again even if a step throws.
                    this.CurrentFlexGridControl.Visible = false;
                    this.CurrentFlexGridControl.BeginUpdate();
                    this.CurrentFlexGridControl.TableModel = TableModel;

                    // With applySortFilter false, the new model keeps whatever sort and filter
                    // contexts it already had.
                    if (applySortFilter)
                    {
                        // Set sort & filter
                        TableModel.SortContext = sortContext;
                        TableModel.FilterContext = filterContext;
                    }

                    // Apply sort filter
                    if (TableModel.FilteredOnSelection == false)
                    {
                        TableModel.ApplySortFilter();
                    }
                    else
                    {
                        DemandControlCenterFormModel.FilterOnSelection(TableModel, false);
                    }

                    TableModel.Refresh();
                    CurrentFlexGridControl.FullRefresh();
                }
                finally
                {
                    this.CurrentFlexGridControl.EndUpdate();
                    this.CurrentFlexGridControl.Visible = true;
                }
            }

            // The status bar is updated after the swap so its flags and tooltips describe the new
            // tab's model.
            UpdateStatusBar();
        }

        /// <summary>
        /// Ask whether to continue the operation.
        /// </summary>
        /// <param name="question">The question message</param>
        /// <param name="caption">The question caption</param>
        /// <returns>The answer to the question.</returns>
        private DialogResult AskContinueQuestion(string question, string caption)
        {
            // The second button is the default, so pressing Enter picks it rather than the first.
            return Framework.Windows.Forms.Library.MessageBoxLibrary.ShowQuestion(this, question, caption, MessageBoxDefaultButton.Button2);
        }
        /// <summary>
        /// Gets a context menu containing the queries available based on the
        /// active table contents.
        /// </summary>
        /// <returns>The context menu.</returns>
        private ContextMenu GetAvailableQueriesContextMenu()
        {
            // A new menu is built on each call. Callers assign it to
            // toolBarButtonQuery.DropDownMenu, so it reflects the tab and the selection sets at
            // the time of the call.
            ContextMenu contextMenu = new ContextMenu();
            // Kind 4 is the customer tab, which has no table model. An empty menu is returned
            // before TableModel.ElementTypeID would be read.
            if (SelectedTabKind() == 4)
            {
                return contextMenu;
            }

            int currentMenuItemCount = 0;
            
            // Populate the selection sets.
            HmIDCollection ids = DemandControlCenterFormModel.SelectionSetManager.ElementIDs();

            // Each selection set becomes an item labelled with the set element's Label and tagged
            // with its int id. HandleMenuItemExecuteSelectionSet_Click casts that Tag back to int.
            for (int i = 0; i < ids.Count; i++)
            {
                IModelingElement modelingElement = DemandControlCenterFormModel.SelectionSetManager.Element(ids[i]);
                Framework.Windows.Forms.Components.TaggedMenuItem contextMenuItem =
                    new Framework.Windows.Forms.Components.TaggedMenuItem(modelingElement.Label, new System.EventHandler(HandleMenuItemExecuteSelectionSet_Click));
                contextMenuItem.Tag = ids[i];
                contextMenu.MenuItems.Add(contextMenuItem);
            }

            currentMenuItemCount = contextMenu.MenuItems.Count;
            // A separator follows the selection sets only when there is at least one of them.
            if (currentMenuItemCount > 0)
            {
                contextMenu.MenuItems.Add("-");
            }
            
            // This should equal the original count we had.
            currentMenuItemCount = contextMenu.MenuItems.Count;

            // Populate custom queries menu item.
            Framework.Windows.Forms.Components.TaggedMenuItem menuItemCustomQueries =
                new Framework.Windows.Forms.Components.TaggedMenuItem(Syrofen.Support.Support.TextManager.Current["CustomQueriesSelectByAttribute"]);
            // The array holds exactly one id, the current table's element type. The loop therefore
            // adds one submenu item, and the check below always passes.
            int[] supportedTypes = new int[] { TableModel.ElementTypeID };

            for(int i = 0; i < supportedTypes.Length; i++)
            {
                // The item text is the text entry for the type's standard name followed by "...".
                // The Tag carries the type id, which HandleCustomQuery reads.
                string menuItemText = Syrofen.Support.Support.TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(supportedTypes[i])]  + "...";

                Framework.Windows.Forms.Components.TaggedMenuItem menuItemCustomQuery =
                    new Framework.Windows.Forms.Components.TaggedMenuItem(menuItemText, new EventHandler(HandleCustomQuery));
                menuItemCustomQuery.Tag = supportedTypes[i];
                menuItemCustomQueries.MenuItems.Add(menuItemCustomQuery);
            }

            if(supportedTypes.Length > 0 && menuItemCustomQueries.MenuItems.Count > 0)
            {
                contextMenu.MenuItems.Add(menuItemCustomQueries);
                contextMenu.MenuItems.Add("-");
            }
            

            // Populate the available parameterized queries.
            currentMenuItemCount = contextMenu.MenuItems.Count;
            // QueryElementManagers is read at indexes 0, 1 and 2, one menu section each. A
            // parentId of -1 starts at the root nodes.
            AppendAvailableQueryMenuItems(contextMenu, null, DemandControlCenterFormModel.QueryElementManagers[0], -1);

            // Add separator if added any...
            if (contextMenu.MenuItems.Count > currentMenuItemCount)
            {
                // A separator is added only when the section above added items, so empty sections
                // do not produce two separators in a row.
                contextMenu.MenuItems.Add("-");
            }

            // Populate the available drawing queries
            currentMenuItemCount = contextMenu.MenuItems.Count;
            AppendAvailableQueryMenuItems(contextMenu, null, DemandControlCenterFormModel.QueryElementManagers[1], -1);
            
            // Add separator if added any...
            if (contextMenu.MenuItems.Count > currentMenuItemCount)
            {
                contextMenu.MenuItems.Add("-");
            }

            // Populate the available drawing queries
            currentMenuItemCount = contextMenu.MenuItems.Count;
            // The last section gets no trailing separator.
            AppendAvailableQueryMenuItems(contextMenu, null, DemandControlCenterFormModel.QueryElementManagers[2], -1);

            return contextMenu;
        }

        /// <summary>
        /// Fills the given context menu with the available parameterized and drawing queries.
        /// </summary>
        /// <param name="contextMenu">A reference to the context menu containing the menu items used to filter.</param>
        /// <param name="subMenu">Use null for the first iteration.</param>
        /// <param name="queryElementManager">A reference to the query element manager to process.</param>
        /// <param name="parentId">Use -1 for the first iteration.</param>
        private void AppendAvailableQueryMenuItems(ContextMenu contextMenu, MenuItem subMenu, Framework.Manager.QueryElementManager queryElementManager, int parentId)
        {
            // Add the queries.
            foreach (Framework.Support.IQueryElementNodeModel nodeModel in queryElementManager.NodesWithParentId(parentId))
            {
                // Nodes are walked depth-first by parent id. Each query node stores its node model
                // in Tag, which the click handler for its type casts back.
                switch (nodeModel.QueryNodeType)
                {
                    case Framework.Manager.QueryNodeType.ParameterizedQuery:
                        Framework.Windows.Forms.Components.TaggedMenuItem parameterizedMenuItem
                            = new Framework.Windows.Forms.Components.TaggedMenuItem(nodeModel.Label, new System.EventHandler(HandleMenuItemExecuteQuery_Click));
                        parameterizedMenuItem.Tag = nodeModel;

                        // Add the menu item or the sub menu item
                        if (subMenu != null)
                        {
                            subMenu.MenuItems.Add(parameterizedMenuItem);
                        }
                        else
                        {
                            contextMenu.MenuItems.Add(parameterizedMenuItem);
                        }
                        break;
                    case Framework.Manager.QueryNodeType.DrawingQuery:
                        Framework.Windows.Forms.Components.TaggedMenuItem drawingMenuItem
                            = new Framework.Windows.Forms.Components.TaggedMenuItem(nodeModel.Label, new System.EventHandler(HandleDrawingMenuItemExecuteQuery_Click));
                        drawingMenuItem.Tag = nodeModel;

                        // Add the menu item or the sub menu item
                        if (subMenu != null)
                        {
                            subMenu.MenuItems.Add(drawingMenuItem);
                        }
                        else
                        {
                            contextMenu.MenuItems.Add(drawingMenuItem);
                        }
                        break;
                    case Framework.Manager.QueryNodeType.Folder:
                        MenuItem subMenuItem = new MenuItem(nodeModel.Label);
                        // The folder's children are gathered into its own submenu first, by
                        // recursing with the folder's Id as the new parent.
                        AppendAvailableQueryMenuItems(contextMenu, subMenuItem, queryElementManager, nodeModel.Id);

                        // A folder is added only when it ended up with items. A folder holding
                        // only an empty folder therefore disappears too, because the inner one
                        // adds nothing.
                        if (subMenuItem.MenuItems.Count > 0)
                        {
                            if (subMenu != null)
                            {
                                subMenu.MenuItems.Add(subMenuItem);
                            }
                            else
                            {
                                contextMenu.MenuItems.Add(subMenuItem);
                            }
                        }
                        break;
                    default:
                        // Any other node type throws, and this aborts the whole menu build,
                        // including the sections that follow.
                        throw new NotSupportedException("Invalid node type.");
                }
            }
        }

        /// <summary>
        /// Enable/Disable the tab pages & grid controls.
        /// </summary>
        /// <param name="ctrls">Page collection</param>
        /// <param name="enabled">status</param>
        private void SetControlStatus (Control.ControlCollection ctrls, bool enabled)
        {
            // Recurses depth-first through every descendant and sets each one to the same value.
            // This includes toolBarDCC, whose state tabControlDCC_SelectedIndexChanged otherwise
            // decides.
            for (int i = 0; i < ctrls.Count; ++i)
            {
                ctrls[i].Enabled = enabled;
                SetControlStatus(ctrls[i].Controls, enabled);
            }
        }
        #region Properties

        /// <summary>
        /// Gets the Demand Control Center form model.
        /// </summary>
        private Water.Forms.Application.DemandControlCenter.DemandControlCenterFormModelBase DemandControlCenterFormModel
        {
            get
            {
                // This is cast on every access. A model that is not a
                // DemandControlCenterFormModelBase fails at the constructor's first line, which
                // reads this property.
                return (Water.Forms.Application.DemandControlCenter.DemandControlCenterFormModelBase)FormModel;
            }
        }

        /// <summary>
        /// Gets the FlexGridControl of the current tab.
        /// </summary>
        private Framework.Windows.Forms.Grid.Components.FlexGridControl CurrentFlexGridControl
        {
            get
            {
                // The grid of the selected tab, or null on the customer tab.
                return m_flexGridCurrent;
            }
            set
            {
                m_flexGridCurrent = value;
            }
        }

        /// <summary>
        /// The model of the selected tab, or null on the customer tab. The constructor and
        /// ResetCache always set it together with CurrentFlexGridControl.
        /// </summary>
        private Syrofen.Water.Forms.EditorModel.DemandControlCenter.DemandControlCenterTableEditorModelBase TableModel
        {
            get
            {
                return m_tableModelCurrent;
            }
            set
            {
                m_tableModelCurrent = value;
            }
        }
        #endregion

        #region Member variables

        /// <summary>
        /// Backing fields for TableModel and CurrentFlexGridControl, written only through those
        /// properties.
        /// </summary>
        Water.Forms.EditorModel.DemandControlCenter.DemandControlCenterTableEditorModelBase m_tableModelCurrent;
        Framework.Windows.Forms.Grid.Components.FlexGridControl m_flexGridCurrent;
        /// <summary>
        /// Guards the two toolbar handlers against re-entry while one of them is running, for
        /// example while a menu it showed is still open.
        /// </summary>
        bool m_boolHandlingEvent;

        /// <summary>
        /// Gets or sets a value indicating whether we're handling an event.
        /// </summary>
        private bool HandlingEvent
        {
            get
            {
                return m_boolHandlingEvent;
            }
            set
            {
                m_boolHandlingEvent = value;
            }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the toolbar drop down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Button event args.</param>
        private void toolBarDCC_ButtonDropDown(object sender, ToolBarButtonClickEventArgs e)
        {
            // A second toolbar event that arrives while one is being handled is dropped, not
            // queued. The finally block clears the guard even when the action throws.
            if (!HandlingEvent)
            {
                HandlingEvent = true;
                try
                {
                    // Pending grid edits are committed before the drop-down menu opens.
                    TableModel.Commit();

                    // Only the selection set drop-down is shown explicitly here, at the button's
                    // bottom-left corner.
                    if ((string)e.Button.Tag == "SelectionSet")
                    {
                        // Display the selection set context menu.
                        ((ContextMenu)e.Button.DropDownMenu).Show(this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));
                    }
               }
                finally
                {
                    HandlingEvent = false;
                }
            }
        }

        /// <summary>
        /// Handles the toolbar.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Button event args.</param>
        private void m_toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // This uses the same re-entry guard as toolBarDCC_ButtonDropDown, so a click and a
            // drop-down on the same toolbar cannot overlap.
            if (!HandlingEvent)
            {
                HandlingEvent = true;
                try
                {
                    // Commit any changes.
                    TableModel.Commit();

                    // The cases match the Tag strings set in the designer code. The zoom button's
                    // Tag is "ZoomIn".
                    switch ((string)e.Button.Tag)
                    {
                        case "New":
                            {
                                // Adds a row through the current model. This is the same call as
                                // the "Add to..." menu item.
                                TableModel.AddEx();
                            }
                            break;
                        case "Delete":
                            {
                                CurrentFlexGridControl.DeleteSelectedItems();
                            }
                            break;
                        case "Report":
                            {
                                // A Graphics is created only so its MeasureString can be passed to
                                // the report, and it is disposed once OpenReport returns or
                                // throws.
                                System.Drawing.Graphics graphics = CreateGraphics();
                                try
                                {
                                    DemandControlCenterFormModel.OpenReport(TableModel, graphics.MeasureString, this);
                                }
                                finally
                                {
                                    graphics.Dispose();
                                }
                            }
                            break;
                        case "ZoomIn":
                            {
                                // Zooms to the element of the grid's current row.
                                DemandControlCenterFormModel.ZoomIn(TableModel.GetCurrentId());
                            }
                            break;
                        case "Find":
                            {
                                int id = FindElement();
                                // The message appears only when the search returned an element
                                // that is not in the current, possibly filtered, table. The label
                                // in the message comes from
                                // JunctionDemandControlCenterTableEditorModel.
                                if (id > 0 && !TableModel.SelectPositionWithId(id))
                                {
                                    Framework.Windows.Forms.Library.MessageBoxLibrary.ShowInfo(this,
                                        Syrofen.Support.Support.TextManager.Current["DCC_FindElementNotFound", DemandControlCenterFormModel.JunctionDemandControlCenterTableEditorModel.GetDisplayLabel(id)], FormModel.ApplicationDescription.Label);
                                }

                                // Focus returns to the grid so the row selected by the search is
                                // ready for keyboard use.
                                if (CurrentFlexGridControl != null)
                                {
                                    CurrentFlexGridControl.Focus();
                                    CurrentFlexGridControl.Select();
                                }
                            }
                            break;
                        case "Options":
                        case "SelectionSet":
                        // A click on the main part of these buttons opens their drop-down menu.
                        // The query menu is rebuilt first so it matches the current tab.
                        case "Query":
                            {
                                // Update the queries available.
                                toolBarButtonQuery.DropDownMenu = GetAvailableQueriesContextMenu();

                                // Move this here just in case of an exception that would
                                // cause he pushed state to remain.
                                e.Button.Pushed = true;

                                // GetContextMenu gives the ContextMenu that holds the drop-down,
                                // which is then shown at the button's bottom-left corner.
                                e.Button.DropDownMenu.GetContextMenu().Show(this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));

                                // Turn off the pushed effect
                                e.Button.Pushed = false;
                            }
                            break;
                        default:
                            {
                                break;
                            }
                    }

                    // Update toolbar state.
                    UpdateToolbarState();
                }
                finally
                {
                    HandlingEvent = false;
                }
            }
        }


        /// <summary>
        /// Every grid sends ItemsChanged here. The status bar is updated only for removed, added or
        /// reset rows, but the project is marked dirty for every change type.
        /// </summary>
        private void flexGridControlDCC_ItemsChanged(object aobject, Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            switch (e.ItemChangeType)
            {
                case Syrofen.Framework.Adapting.ItemChangeType.ItemsRemoved:
                case Syrofen.Framework.Adapting.ItemChangeType.ItemsAdded:
                case Syrofen.Framework.Adapting.ItemChangeType.ItemsReset:
                    UpdateStatusBar();
                    break;
            }

            DemandControlCenterFormModel.DirtyTheProject();
        }

        /// <summary>
        /// Handles the context menu new pop up.
        /// </summary>
        /// <param name="sender">The context menu.</param>
        /// <param name="e">Empty event args.</param>
        private void contextMenuNew_Popup(object sender, EventArgs e)
        {
            // "Add Demands to..."
            contextMenuNew.MenuItems[0].Visible = TableModel.Count > 0 && TableModel.Position > -1;

            // "Add New ...: Element"
            contextMenuNew.MenuItems[1].Visible = true;

            // Separator
            contextMenuNew.MenuItems[2].Visible = true;

            // The caption is formatted with the current row's label, and only when the item is
            // visible, which needs a non-empty table and a row position above -1.
            if (contextMenuNew.MenuItems[0].Visible)
            {
                contextMenuNew.MenuItems[0].Text = Syrofen.Support.Support.TextManager.Current["AddDemandToElement", TableModel.GetDisplayLabel()];
            }
        }
                
        /// <summary>
        /// Handles the sort custom menu item clicked event.
        /// </summary>
        /// <param name="sender">The sort custom menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemSortCustom_Click(object sender, EventArgs e)
        {
            // Opens the custom sort form for the current model only. The other tabs' models are
            // not touched.
            Framework.Windows.Forms.Grid.Library.FilterSortFormLibrary.OpenCustomSortForm(TableModel, this);
        }

        /// <summary>
        /// Handles the sort reset menu item clicked event.
        /// </summary>
        /// <param name="sender">The sort reset menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemSortReset_Click(object sender, EventArgs e)
        {
            // The sort is cleared to an empty array. The filter context is left as it is and
            // applied again with the empty sort.
            Framework.Adapting.ISelectableTableEditorModel model = TableModel;
            model.SortContext = new Syrofen.Framework.Adapting.TableEditorSortContext[0];

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                model.ApplySortFilter();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            // The model is refreshed after the cursor is restored, outside the try block.
            TableModel.Refresh();
        }
        /// <summary>
        /// Handles the filter filter menu item clicked event.
        /// </summary>
        /// <param name="sender">The filter reset menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemFilterFilter_Click(object sender, EventArgs e)
        {
            // The filter editor gets a new Syrofen form model created under the name
            // "CustomFilter" and owned by this form.
            Framework.Windows.Forms.Grid.Forms.FilterEditorForm form =
                new Syrofen.Framework.Windows.Forms.Grid.Forms.FilterEditorForm(Framework.Windows.Forms.Library.ControlLibrary.NewSyrofenFormModel("CustomFilter", this));

            // The column to filter on is preset from the grid's current cell. With no current
            // cell, X is -1 and becomes 0. A current cell in column 3 presets
            // ColumnDefinitions[3].
            int colLimit = CurrentFlexGridControl.GridCurrentCellAddress.X;
            if (colLimit <= -1)
            {
                colLimit = 0;
            }

            // The editor works on a FilteringTableEditorModel that wraps TableModel with the
            // chosen column and an empty string.
            Syrofen.Framework.Adapting.ITableEditorModel filtertablemodel = new Syrofen.Framework.Adapting.FilteringTableEditorModel(TableModel,
                (Syrofen.Framework.Adapting.ColumnDefinition)TableModel.ColumnDefinitions[colLimit],
                string.Empty);
            form.TableEditorModel = filtertablemodel;

            if (Framework.Windows.Forms.Library.FormLibrary.ShowDialog(form, this, false) == DialogResult.OK)
            {
                Cursor.Current = Cursors.WaitCursor;
                // The wrapper is committed only on OK. A cancelled dialog leaves the current
                // filter unchanged.
                filtertablemodel.Commit();
                Cursor.Current = Cursors.Default;

                TableModel.Refresh();
                // Update context menu
                Syrofen.Framework.Adapting.TableEditorFilterContext[] filterContext = TableModel.FilterContext;
                bool filterActive = (filterContext != null && filterContext.Length > 0) ||
                                    (TableModel.FilteredOnSelection || TableModel.FilteredOnQuery);
                // Only the menu caption is refreshed here. The status bar panels are left as they
                // were.
                contextMenuOptions.MenuItems[1].Text = Syrofen.Support.Support.TextManager.Current["filterMenuItemCaption", filterActive ? Syrofen.Support.Support.TextManager.Current["filterActiveCaption"] : string.Empty];
            }

            // The editor is disposed in both branches, after any commit.
            form.Dispose();
        }

        /// <summary>
        /// Handles the filter reset menu item clicked event.
        /// </summary>
        /// <param name="sender">The filter reset menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemFilterReset_Click(object sender, EventArgs e)
        {
            DialogResult answer =
                MessageBox.Show(ParentForm,
                    Syrofen.Support.Support.TextManager.Current["filteringResetFilterPrompt"],
                    Syrofen.Support.Support.TextManager.Current["filteringResetFilterCaption"],
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Only Yes resets. This handler also serves the reset item that the column header
            // menus build, so resetting from there asks the same question.
            if (answer == DialogResult.Yes)
            {
                ResetFilter();
            }
        }

        /// <summary>
        /// Handles the apply sort filter quick menu item clicked event.
        /// </summary>
        /// <param name="sender">The apply sort filter quick menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemApplySortFilter_Click(object sender, EventArgs e)
        {
            // Applies the model's existing sort and filter contexts again without changing them.
            Framework.Adapting.ISelectableTableEditorModel model = TableModel;

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                model.ApplySortFilter();

                // A selection filter is run again after ApplySortFilter, the same way ResetCache
                // handles it.
                if (TableModel.FilteredOnSelection == true)
                {
                    DemandControlCenterFormModel.FilterOnSelection(TableModel, false);
                }

                UpdateStatusBar();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            TableModel.Refresh();
        }

        /// <summary>
        /// Handles the form closing event
        /// </summary>
        /// <param name="sender">The object sending the event.</param>
        /// <param name="e">Events arguments.</param>
        protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            #region Commit

            // Each grid that has a model ends its cell edit and then commits, so a value still in
            // edit is saved. Grids never visited keep the null model from the designer and are
            // skipped.
            if (flexGridControlJunction.TableModel != null)
            {
                flexGridControlJunction.GridEndEdit();
                flexGridControlJunction.TableModel.Commit();
            }
            if (flexGridControlHydrants.TableModel != null)
            {
                flexGridControlHydrants.GridEndEdit();
                flexGridControlHydrants.TableModel.Commit();
            }
            if (flexGridControlTanks.TableModel != null)
            {
                flexGridControlTanks.GridEndEdit();
                flexGridControlTanks.TableModel.Commit();
            }
            if (flexGridControlSurgeTanks.TableModel != null)
            {
                flexGridControlSurgeTanks.GridEndEdit();
                flexGridControlSurgeTanks.TableModel.Commit();
            }

            #endregion

            // Ok is called on every close after the commits, whatever DialogResult was set. Form
            // settings are saved before the base closing logic runs.
            DemandControlCenterFormModel.Ok();
            base.SaveFormSettings ();
			base.SyrofenForm_Closing( sender, e );
		}

		/// <summary>
		/// Handles the form load event
		/// </summary>
		/// <param name="sender">The object sending the event.</param>
		/// <param name="e">Events arguments.</param>
		protected override void SyrofenForm_Load (object sender, EventArgs e)
		{
			// Saved settings are loaded before the base load handler runs.
			base.LoadFormSettings ();
			base.SyrofenForm_Load (sender, e);
		}
		
        /// <summary>
        /// Handles the context "Add to..." clicked event.
        /// </summary>
        /// <param name="sender">The "Add to..." menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemAddToElementLabel_Click(object sender, EventArgs e)
        {
            // Same action as the New toolbar button: add a row through the current model.
            TableModel.AddEx();
        }

        /// <summary>
        /// Handles the context "Add New ... element" clicked event.
        /// </summary>
        /// <param name="sender">The "Add New ... element" menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemAddNewElement_Click(object sender, EventArgs e)
        {
            // The tab kind, not the TabControl index, goes to ElementTypeIDForIndex, so removed
            // tabs do not shift the element type.
            int elementTypeId = 
                DemandControlCenterFormModel.ElementTypeIDForIndex(SelectedTabKind());

            // Prepare the application for the select.
            this.Hide();

            // Create and initialize multi pick model.
            Syrofen.Mapping.Application.MultiPickAssistWithQueriesFormModel formModel = 
                DemandControlCenterFormModel.NewMultiPickAssistWithQueriesFormModel(elementTypeId);
            // Parameterized queries are turned off for this pick.
            formModel.SupportsParameterizedQueries = false;
            // This subscribes to SelectionEnded each time the menu item is used. The handler
            // removes its own subscription when the selection ends.
            DemandControlCenterFormModel.MultipleSelect.SelectionEnded += new Syrofen.Mapping.Support.MultiSelectExSelectionEndedEventHandler(MultipleSelect_SelectionEnded);
            Syrofen.Mapping.Forms.MultiPickAssistWithQueriesForm form = 
                new Syrofen.Mapping.Forms.MultiPickAssistWithQueriesForm(formModel);
            // The form hides, and the pick form opens owned by the model's owner window, which is
            // enabled so the user can pick on it. Processing continues in
            // MultipleSelect_SelectionEnded.
            Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show(form, DemandControlCenterFormModel.OwnerWindow);
            Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(DemandControlCenterFormModel.OwnerWindow);
            DemandControlCenterFormModel.BeginSelection();
        }

        /// <summary>
        /// Handles the selection ended event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The e MultiSelectExSelectionEndedEventArgs parameter.</param>
        private void MultipleSelect_SelectionEnded(object sender, Syrofen.Mapping.Support.MultiSelectExSelectionEndedEventArgs e)
        {
            // The handler shows the form and unsubscribes first, so each subscription made by
            // menuItemAddNewElement_Click handles one selection.
            this.Show();
            DemandControlCenterFormModel.MultipleSelect.SelectionEnded -= new Syrofen.Mapping.Support.MultiSelectExSelectionEndedEventHandler(MultipleSelect_SelectionEnded);

            // Finish and disable selection.
            HmIDCollection ids = DemandControlCenterFormModel.EndSelection(e);
            // Disabling the owner reverses the EnableOwnerWindow call made before the pick.
            Framework.Windows.Forms.Library.FormLibrary.DisableOwnerWindow(DemandControlCenterFormModel.OwnerWindow);

            // The check uses e.Ids and e.Cancelled, while the demands are added to the ids
            // returned by EndSelection.
            if (e.Cancelled == false && e.Ids.Count > 0)
            {
                Syrofen.Water.Forms.Application.DemandControlCenter.DemandElementFormModel formModel 
                    = DemandControlCenterFormModel.DemandElementFormModel;
                
                // Prompt for demand.
                DemandElementEditorForm demandForm = new DemandElementEditorForm(formModel);

                if (Framework.Windows.Forms.Library.FormLibrary.ShowDialog(demandForm, this, false) == DialogResult.OK)
                {
                    double demand = formModel.DemandElementEditorModel.Demand;
                    int multiplierPatternId = formModel.DemandElementEditorModel.PatternID;

                    // The unit values stay 0 unless the demand form is in unit demand mode.
                    double unitDemand = 0;
                    int unitLoad = 0;
                    
                    if (formModel.IsUnitDemand)
                    {
                        unitDemand = formModel.UnitDemandElementEditorModel.UnitDemand;
                        unitLoad = formModel.UnitDemandElementEditorModel.UnitLoad;
                    }
                                        
                    // Set up progress.
                    Syrofen.Support.User.IProgressIndicator progressIndicator = new Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, this);
                    // The progress window is shown and painted before the commit, and it is passed
                    // to AddDemands.
                    Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show((Form)progressIndicator, this);
                    ((Form)progressIndicator).Refresh();
                    TableModel.Commit();

                    // Store sort filter
                    Syrofen.Framework.Adapting.TableEditorSortContext[] sortContext = TableModel.SortContext;
                    Syrofen.Framework.Adapting.TableEditorFilterContext[] filterContext = TableModel.FilterContext;

                    // Blank filter
                    TableModel.SortContext = new Syrofen.Framework.Adapting.TableEditorSortContext[0];
                    TableModel.FilterContext = new Syrofen.Framework.Adapting.TableEditorFilterContext[0];

                    TableModel.ApplySortFilter();
                    CurrentFlexGridControl.TableModel = DemandControlCenterFormModel.NewEmptyTableModel();
                    CurrentFlexGridControl.FullRefresh();

                    // Add demands.                
                    DemandControlCenterFormModel.AddDemands(progressIndicator, ids, demand, multiplierPatternId, unitDemand, unitLoad);
                    // Repaints the form after the add and before the sort and filter are restored.
                    this.Refresh();

                    // Reset the cached patterns. Important!
                    TableModel.ResetPatternCache();

                    // Restore sort filter
                    TableModel.SortContext = sortContext;
                    // The saved contexts go back onto the model. ResetCache then rebinds the grid
                    // and applies them.
                    TableModel.FilterContext = filterContext;

                    // Reset the cache.
                    ResetCache();
                }

                // The demand form is disposed whether it returned OK or not.
                demandForm.Dispose();
            }
            
            // Refresh anyway because the current grid cell address may be changed.
            CurrentFlexGridControl.FullRefresh();
        }

        /// <summary>
        /// Handles the tab selected index changed event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The e EventArgs parameter.</param>
        private void tabControlDCC_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Kind 4 is the customer tab. It has no grid, so the toolbar is disabled there and
            // the cache is not rebuilt.
            if (SelectedTabKind() != 4)
            {
                // Grid tabs rebuild the cache and enable the toolbar. The customer tab, kind 4,
                // disables the whole toolbar instead.
                ResetCache();
                toolBarDCC.Enabled = true;
            }
            else
            {
                toolBarDCC.Enabled = false;
            }

            // The query menu is rebuilt for the new tab, and is empty on the customer tab.
            toolBarButtonQuery.DropDownMenu = GetAvailableQueriesContextMenu();
            UpdateToolbarState();
        }

        /// <summary>
        /// Handles the Add All Demand Nodes context menu item clicked event.
        /// </summary>
        /// <param name="sender">The Add All Demand Nodes menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemAddAllDemandNodes_Click(object sender, EventArgs e)
        {
            // Set up progress.
            Syrofen.Support.User.IProgressIndicator progressIndicator = new Syrofen.Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, this);
            // The progress window is shown before the element type check below.
            Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show((Form)progressIndicator, this);
            ((Form)progressIndicator).Refresh();

            // Add all demand nodes.
            int elementTypeId = DemandControlCenterFormModel.ElementTypeIDForIndex(SelectedTabKind());
            // A non-positive element type id skips the whole add.
            if (elementTypeId > 0)
            {
                TableModel.Commit();

                // Store sort filter
                Syrofen.Framework.Adapting.TableEditorSortContext[] sortContext = TableModel.SortContext;
                Syrofen.Framework.Adapting.TableEditorFilterContext[] filterContext = TableModel.FilterContext;

                // Blank filter
                TableModel.SortContext = new Syrofen.Framework.Adapting.TableEditorSortContext[0];
                TableModel.FilterContext = new Syrofen.Framework.Adapting.TableEditorFilterContext[0];

                // The blank sort and filter are applied before the bulk add, so that every new row
                // is visible. The saved sort and filter are put back after the add, and ResetCache
                // applies them.
                TableModel.ApplySortFilter();

                // The grid is detached from the model while AddDemands adds every element of the
                // type.
                CurrentFlexGridControl.TableModel = DemandControlCenterFormModel.NewEmptyTableModel();
                CurrentFlexGridControl.FullRefresh();                

                DemandControlCenterFormModel.AddDemands(progressIndicator, elementTypeId);
                // After the add, the saved sort and filter are put back and ResetCache rebinds the
                // grid and applies them.
                TableModel.SortContext = sortContext;
                TableModel.FilterContext = filterContext;
                ResetCache();
            }
        }

        /// <summary>
        /// Handles the Create Selection Set... context menu item clicked event.
        /// </summary>
        /// <param name="sender">The Create Selection Set... menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemCreateSelectionSet_Click(object sender, EventArgs e)
        {
            // The query menu is rebuilt so a new set shows up in it right away.
            DemandControlCenterFormModel.CreateDomainSelectionSet(TableModel);
            toolBarButtonQuery.DropDownMenu = GetAvailableQueriesContextMenu();
        }

        /// <summary>
        /// Handles the Add To Selection Set... context menu item clicked event.
        /// </summary>
        /// <param name="sender">The Add To Selection Set... menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemAddToSelectionSet_Click(object sender, EventArgs e)
        {
            // Adding needs at least one existing selection set. Otherwise a warning is shown and
            // nothing is added.
            if (DemandControlCenterFormModel.SelectionSetManager.Count > 0)
            {
                DemandControlCenterFormModel.AddToDomainSelectionSet(TableModel);
            }
            else
            {
                ShowWarning(Syrofen.Support.Support.TextManager.Current["DCC_NoSelectionSetsAvailable"]);
            }
            // The menu is rebuilt in both branches, which keeps it in line with the set manager.
            toolBarButtonQuery.DropDownMenu = GetAvailableQueriesContextMenu();
        }

        /// <summary>
        /// Handles the Remove from Selection Set context menu item clicked event.
        /// </summary>
        /// <param name="sender">The Remove from Selection Set menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void menuItemRemovefromSelectionSet_Click(object sender, EventArgs e)
        {
            // Removal follows the same rule as adding: with no selection sets, a warning is shown
            // instead.
            if (DemandControlCenterFormModel.SelectionSetManager.Count > 0)
            {
                DemandControlCenterFormModel.RemoveFromSelectionSet(TableModel);                
            }
            else
            {
                ShowWarning(Syrofen.Support.Support.TextManager.Current["DCC_NoSelectionSetsAvailable"]);
            }
            toolBarButtonQuery.DropDownMenu = GetAvailableQueriesContextMenu();
        }

        /// <summary>
        /// Handles the OK button clicked event.
        /// </summary>
        /// <param name="sender">The OK button.</param>
        /// <param name="e">Generic empty event args.</param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Close raises the closing logic, which commits the grids and calls Ok on the model.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Handles the Cancel button clicked event.
        /// </summary>
        /// <param name="sender">The Cancel button.</param>
        /// <param name="e">Generic empty event args.</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // This button also reports OK. Only a close through the window frame leaves the Cancel
            // set in the constructor.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }                

        /// <summary>
        /// Handles the form load
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Generic empty event args.</param>
        private void DCCReportForm_Load(object sender, EventArgs e)
        {
            // Stop the moving ball
            Framework.Windows.Forms.Support.AnimationFormManager.Current.StopAnimation();
        }

        /// <summary>
        /// Each grid's global edit events forward to the three shared handlers below, which act on
        /// the current TableModel.
        /// </summary>
        private void flexGridControlJunction_BeforeGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleBeforeGlobalEdit(e);
        }

        private void flexGridControlJunction_GlobalEditExecuted(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleGlobalEditExecuted(e);
        }

        private void flexGridControlJunction_AfterGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleAfterGlobalEdit(e);
        }

        private void flexGridControlHydrants_GlobalEditExecuted(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleGlobalEditExecuted(e);
        }

        private void flexGridControlHydrants_BeforeGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleBeforeGlobalEdit(e);
        }

        private void flexGridControlHydrants_AfterGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleAfterGlobalEdit(e);
        }

        private void flexGridControlTanks_BeforeGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleBeforeGlobalEdit(e);
        }

        private void flexGridControlTanks_GlobalEditExecuted(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleGlobalEditExecuted(e);
        }

        private void flexGridControlTanks_AfterGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleAfterGlobalEdit(e);
        }

        private void HandleBeforeGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            // Starts the animation and then gives the model a new progress indicator and a message
            // handler bound to this form, before the global edit begins.
            Framework.Windows.Forms.Support.AnimationFormManager.Current.StartAnimation(Syrofen.Support.Support.TextManager.Current["DCC_GlobalEdit"], this);
            DemandControlCenterFormModel.SetProgressIndicator(
                new Framework.Windows.Forms.Forms.ProgressIndicatorForm(true, this), new Framework.Windows.Forms.Library.WinFormMessageHandler(this));
        }

        private void HandleGlobalEditExecuted(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            // Repaints the form and the animation while the edit runs.
            this.Refresh();
            Framework.Windows.Forms.Support.AnimationFormManager.Current.Refresh();
        }

        private void HandleAfterGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            // Commits the edit into the current model and then stops the animation started in
            // HandleBeforeGlobalEdit.
            TableModel.Commit();
            Framework.Windows.Forms.Support.AnimationFormManager.Current.StopAnimation();
        }

        private void contextMenuOptions_Popup(object sender, EventArgs e)
        {
            // The current-selection filter item is enabled only when the model reports a current
            // selection. The separator is made visible in both branches.
            if (DemandControlCenterFormModel.HasCurrentSelection())
            {
                menuItemFilterCurrentSelection.Enabled = true;
                menuItemFilterSep2.Visible = true;
            }
            else
            {
                menuItemFilterCurrentSelection.Enabled = false;
                menuItemFilterSep2.Visible = true;
            }
        }

        private void menuItemFilterCurrentSelection_Click(object sender, EventArgs e)
        {
            // Filters the current model on the current selection, then updates the status bar so
            // the Filtered flag appears.
            DemandControlCenterFormModel.FilterOnSelection(TableModel, false);
            UpdateStatusBar();
        }

        /// <summary>
        /// Handles the Query Cell Info for coloring the filter column
        /// </summary>
        /// <param name="sender">The sender. (Grid Control)</param>
        /// <param name="e">Query Cell Info.</param>
        private void Grid_QueryCellInfo(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only column 0 is coloured, and row 0 is excluded. The test reads TableModel, not the
            // sender's model, and matches the filter test in UpdateStatusBar.
            if (e.ColumnIndex == 0 && e.RowIndex > 0)
            {
                Syrofen.Framework.Adapting.TableEditorFilterContext[] filterContext = TableModel.FilterContext;
                bool filter = filterContext != null &&
                              filterContext.Length > 0 || TableModel.FilteredOnSelection || TableModel.FilteredOnQuery;
                // Blue shows that some filter is active and black that none is.
                e.CellStyle.ForeColor = filter ? Color.Blue : Color.Black;
            }
        }

        /// <summary>
        /// Handles the flexGridColumnHeader right clicked event.
        /// </summary>
        /// <param name="aobject">Sender</param>
        /// <param name="e">FlexGridColumnMenuEventArgs</param>
        private void flexGridControlJunction_FlexGridColumnMenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuEventArgs e)
        {
            // The clicked column decides which item of the grid's header menu is treated as the
            // filter menu. Tables with five columns use one map and all others use a second one.
            // For example, column 2 of a five-column table picks item 4.
            int mainMenuIndex = -1;
            if( TableModel.ColumnDefinitions.Count == 5 )
            {
                switch (e.Column)
                {
                    case 0:
                    case 1:
                    case 4:
                        mainMenuIndex = 1;
                        break;
                    case 2:
                        mainMenuIndex = 4;
                        break;
                    case 3:
                        mainMenuIndex = 3;
                        break;
                }
            }
            else
            {
                // In this handler, column 4 of a table that does not have five columns maps to
                // index 3, the same as columns 3 and 5.
                switch (e.Column)
                {
                    case 0:
                    case 1:
                    case 6:
                        mainMenuIndex = 1;
                        break;
                    case 2:
                        mainMenuIndex = 4;
                        break;
                    case 4:
                        mainMenuIndex = 3;
                        break;
                    case 3:
                    case 5:
                        mainMenuIndex = 3;
                        break;
                }
            }
            Syrofen.Framework.Adapting.TableEditorFilterContext[] filterContext = TableModel.FilterContext;
            bool filterActive = (filterContext != null && filterContext.Length > 0) ||
                                (TableModel.FilteredOnSelection || TableModel.FilteredOnQuery);
            string headerText = Syrofen.Support.Support.TextManager.Current["filterMenuItemCaption", filterActive ? Syrofen.Support.Support.TextManager.Current["filterActiveCaption"] : string.Empty];

            // The chosen item is cast to ToolStripMenuItem and its caption is set to the filter
            // text used elsewhere in the form.
            System.Windows.Forms.ToolStripMenuItem mainMenu = (ToolStripMenuItem)e.ContextMenuStrip.Items[mainMenuIndex];
            mainMenu.Text = headerText;

            // The third item from the end gets the quickDCCFilter caption. With six drop-down
            // items, index 3 is renamed and index 5 is replaced below.
            mainMenu.DropDownItems[mainMenu.DropDownItems.Count - 3].Text = Syrofen.Support.Support.TextManager.Current["quickDCCFilter"];
            System.Windows.Forms.ToolStripMenuItem lastMenuItem = (ToolStripMenuItem)mainMenu.DropDownItems[mainMenu.DropDownItems.Count - 1];
            string lastMenuItemText = lastMenuItem.Text;
            // The last item is replaced by a new item with the same text that calls
            // menuItemFilterReset_Click, so resetting goes through this form's prompt and
            // ResetFilter.
            mainMenu.DropDownItems.RemoveAt(mainMenu.DropDownItems.Count - 1);
            mainMenu.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem(lastMenuItemText, null, new EventHandler(this.menuItemFilterReset_Click)));

            Syrofen.Framework.Adapting.ColumnDefinition columnDefinition =
                (Syrofen.Framework.Adapting.ColumnDefinition)TableModel.ColumnDefinitions[e.Column];
            // A statistics item is offered only for domain fields that support statistics.
            if (columnDefinition.FieldDefinition is Syrofen.Framework.Adapting.IDomainFieldDefinition &&
                ((Syrofen.Framework.Adapting.IDomainFieldDefinition)columnDefinition.FieldDefinition).SupportsStatistics)
            {
                System.Windows.Forms.ToolStripMenuItem statMenuItem =
                    new System.Windows.Forms.ToolStripMenuItem(Syrofen.Support.Support.TextManager.Current["statisticsMenuCaption"], null, ((object sender, EventArgs e2) => { this.HandleGetStatistics(sender, e2, e.Column); }));
                // The statistics item is inserted at position 1 after the lookup above, so
                // mainMenuIndex refers to the strip before this insertion. The lambda captures the
                // column index.
                e.ContextMenuStrip.Items.Insert(1, statMenuItem);
            }
        }

        private void HandleGetStatistics(object sender, EventArgs e, int columnIndex)
        {
            Syrofen.Framework.Adapting.ColumnDefinition columnDefinition =
                (Syrofen.Framework.Adapting.ColumnDefinition)TableModel.ColumnDefinitions[columnIndex];

            // Six statistic types are requested in this order, and the result array is read back
            // in the same order.
            Syrofen.Domain.StatisticType[] statTypeFilter =
                    {
                        Syrofen.Domain.StatisticType.Mean,
                        Syrofen.Domain.StatisticType.Count,
                        Syrofen.Domain.StatisticType.Maximum,
                        Syrofen.Domain.StatisticType.Minimum,
                        Syrofen.Domain.StatisticType.StandardDeviation,
                        Syrofen.Domain.StatisticType.Sum
                    };

            double[] statListRaw =
                TableModel.GetStatistics(statTypeFilter,
                (Syrofen.Framework.Adapting.IDomainFieldDefinition)columnDefinition.FieldDefinition);

            // A 0 is placed in front, so positions 1 to 6 hold mean, count, maximum, minimum,
            // standard deviation and sum. A raw result of 2.5, 4, 5, 1, 1.7, 10 becomes 0, 2.5, 4,
            // 5, 1, 1.7, 10.
            double[] statList = { 0, statListRaw[0], statListRaw[1], statListRaw[2], statListRaw[3], statListRaw[4], statListRaw[5] };

            Syrofen.Framework.Application.StatisticsEditorFormModel formModel =
                    DemandControlCenterFormModel.NewStatisticsEditorFormModel(statList, columnDefinition);
            Syrofen.Framework.Windows.Forms.Forms.StatisticsEditorForm form =
                new Syrofen.Framework.Windows.Forms.Forms.StatisticsEditorForm(formModel);
            Syrofen.Framework.Windows.Forms.Library.FormLibrary.ShowDialog(form, this, true);

        }


        private void HandleMenuItemExecuteSelectionSet_Click(object sender, EventArgs e)
        {
			// The Tag is the selection set id that GetAvailableQueriesContextMenu stored as an
			// int.
			Framework.Windows.Forms.Components.TaggedMenuItem menuItem = (Framework.Windows.Forms.Components.TaggedMenuItem)sender;

            this.Cursor = Cursors.WaitCursor;
            Framework.Windows.Forms.Support.AnimationFormManager.Current.StartAnimation(Syrofen.Support.Support.TextManager.Current["MultiPick_ExecutingQuery"], this);
            try
            {
                // The query runs against the current table model. The finally block restores the
                // cursor, refreshes the grid and stops the animation even if the query throws.
                DemandControlCenterFormModel.ExecuteAndPublishQueryResults(TableModel, (int) menuItem.Tag, this, false);
            }
            finally
            {
                this.Cursor = Cursors.Default;
                CurrentFlexGridControl.FullRefresh();
                Framework.Windows.Forms.Support.AnimationFormManager.Current.StopAnimation();
            }

        }

        /// <summary>
        /// Handles the Query Builder Menu Item.
        /// </summary>
        /// <param name="sender">The sender. (TaggedMenuItem)</param>
        /// <param name="e">The Events.</param>
        private void HandleCustomQuery(object sender, EventArgs e)
        {
            // The Tag is the element type id set in GetAvailableQueriesContextMenu.
            Framework.Windows.Forms.Components.TaggedMenuItem tmi = sender as Framework.Windows.Forms.Components.TaggedMenuItem;
            int queryTypeId = (int)tmi.Tag;

            // An empty query element for that type is filled in by the query builder dialog.
            Syrofen.Framework.Manager.DomainQueryElement customQueryElement = new Syrofen.Framework.Manager.DomainQueryElement();
            customQueryElement.DomainElementTypeId = queryTypeId;

            // Construct query builder.
            Syrofen.Framework.Application.QueryBuilderFormModel queryBuilderFormModel =
                DemandControlCenterFormModel.NewQueryBuilderFormModel(customQueryElement);
            Syrofen.Framework.Windows.Forms.Forms.QueryBuilderForm queryBuilderForm = new Syrofen.Framework.Windows.Forms.Forms.QueryBuilderForm(queryBuilderFormModel);

            // Ask for input.
            if (Framework.Windows.Forms.Library.FormLibrary.ShowDialog(queryBuilderForm, DemandControlCenterFormModel.OwnerWindow, false) == DialogResult.OK)
            {
                // Execute
                this.Cursor = Cursors.WaitCursor;
                Framework.Windows.Forms.Support.AnimationFormManager.Current.StartAnimation(Syrofen.Support.Support.TextManager.Current["MultiPick_ExecutingQuery"], this);
                try
                {
                    DemandControlCenterFormModel.ExecuteAndPublishQueryResults(TableModel, customQueryElement, this, false);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                    CurrentFlexGridControl.FullRefresh();
                    Framework.Windows.Forms.Support.AnimationFormManager.Current.StopAnimation();
                }
            }
            queryBuilderForm.Dispose();
        }

        /// <summary>
        /// Executes the selected parametarized query.
        /// </summary>
        /// <param name="sender">The query menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void HandleMenuItemExecuteQuery_Click(object sender, EventArgs e)
        {         
            // The animation starts before the try block, and the finally block stops it along with
            // restoring the cursor and refreshing the grid.
            Cursor.Current = Cursors.WaitCursor;
            Framework.Windows.Forms.Support.AnimationFormManager.Current.StartAnimation(Syrofen.Support.Support.TextManager.Current["MultiPick_ExecutingQuery"], this);
			Framework.Windows.Forms.Components.TaggedMenuItem tmi = sender as Framework.Windows.Forms.Components.TaggedMenuItem;
            // The Tag is the node model stored by AppendAvailableQueryMenuItems, read here as an
            // IQueryElement.
            Syrofen.Framework.Support.IQueryElement mapQueryElement = tmi.Tag as Syrofen.Framework.Support.IQueryElement;
            try
            {
                DemandControlCenterFormModel.ExecuteAndPublishQueryResults(TableModel, mapQueryElement, this, false); 
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                CurrentFlexGridControl.FullRefresh();
                Framework.Windows.Forms.Support.AnimationFormManager.Current.StopAnimation();
            }
        }

        /// <summary>
        /// Executes the selected drawing query.
        /// </summary>
        /// <param name="sender">The query menu item.</param>
        /// <param name="e">Generic empty event args.</param>
        private void HandleDrawingMenuItemExecuteQuery_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
			Framework.Windows.Forms.Components.TaggedMenuItem tmi = sender as Framework.Windows.Forms.Components.TaggedMenuItem;
            Mapping.Support.DrawingQueryElement mapQueryElement = tmi.Tag as Mapping.Support.DrawingQueryElement;
            try
            {
                // This form is made the model's owner window for the run. The finally block calls
                // ResetOwnerWindow, so the two calls stay paired even if the query throws.
                DemandControlCenterFormModel.SetOwnerWindow(this);
                DemandControlCenterFormModel.ExecuteAndPublishQueryResults(TableModel, mapQueryElement, this, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                DemandControlCenterFormModel.ResetOwnerWindow();
                CurrentFlexGridControl.FullRefresh();
            }
        }


        /// <summary>
        /// Uses the same pick sequence as menuItemAddNewElement_Click, but the element type comes
        /// from the current model rather than the tab kind.
        /// </summary>
        private void menuItemFilterBySelection_Click(object sender, EventArgs e)
        {
            // Get element type id.
            int demandsType = TableModel.ElementTypeID;

            // Prepare the application for the select.
            this.Hide();

            // Create and initialize multi pick model.
            Syrofen.Mapping.Application.MultiPickAssistWithQueriesFormModel formModel =
                DemandControlCenterFormModel.NewMultiPickAssistWithQueriesFormModel(demandsType);
            // Parameterized queries are turned off, as in the add-element pick. Processing
            // continues in FilterBySelection_SelectionEnded.
            formModel.SupportsParameterizedQueries = false;
            // This subscription follows the same pattern as the add-element pick: the handler
            // removes its own subscription when the selection ends.
            DemandControlCenterFormModel.MultipleSelect.SelectionEnded += new Syrofen.Mapping.Support.MultiSelectExSelectionEndedEventHandler(FilterBySelection_SelectionEnded);
            Syrofen.Mapping.Forms.MultiPickAssistWithQueriesForm form =
                new Syrofen.Mapping.Forms.MultiPickAssistWithQueriesForm(formModel);
            Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show(form, DemandControlCenterFormModel.OwnerWindow);
            Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(DemandControlCenterFormModel.OwnerWindow);
            DemandControlCenterFormModel.BeginSelection();
        }

        /// <summary>
        /// Handles the selection ended event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The e MultiSelectExSelectionEndedEventArgs parameter.</param>
        private void FilterBySelection_SelectionEnded(object sender, Syrofen.Mapping.Support.MultiSelectExSelectionEndedEventArgs e)
        {
            // The handler unsubscribes first, then clears the existing filter before showing the
            // form, so a cancelled pick still clears it.
            DemandControlCenterFormModel.MultipleSelect.SelectionEnded -= new Syrofen.Mapping.Support.MultiSelectExSelectionEndedEventHandler(FilterBySelection_SelectionEnded);
            ResetFilter();

            this.Show();

            // Finish and disable selection.
            Syrofen.Support.Support.HmIDCollection ids = DemandControlCenterFormModel.EndSelection(e);
            Framework.Windows.Forms.Library.FormLibrary.DisableOwnerWindow(DemandControlCenterFormModel.OwnerWindow);

            // The model is filtered on the picked ids only when the pick was not cancelled and
            // EndSelection returned a collection.
            if (e.Cancelled == false && ids != null)
            {
                TableModel.FilterOnSelection(ids);
            }

            // Refresh no matter what.
            CurrentFlexGridControl.FullRefresh();
        }

        /// <summary>
        /// Handles the context menu selection set pop up.
        /// </summary>
        /// <param name="sender">The context menu.</param>
        /// <param name="e">Empty event args.</param>
        private void contextMenuSelectionSet_Popup(object sender, EventArgs e)
        {
            // Adding to or removing from a set needs existing selection sets. The create item
            // stays enabled in every case.
            this.menuItemAddToSelectionSet.Enabled = DemandControlCenterFormModel.HasSelectionSets;
            this.menuItemRemovefromSelectionSet.Enabled = DemandControlCenterFormModel.HasSelectionSets;
        }

        /// <summary>
        /// The surge tank grid's global edit events go to the same shared handlers as the other
        /// grids.
        /// </summary>
        void flexGridControlSurgeTanks_AfterGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleAfterGlobalEdit(e);
        }

        void flexGridControlSurgeTanks_BeforeGlobalEdit(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleBeforeGlobalEdit(e);
        }

        /// <summary>
        /// Handles the flexGridColumnHeader right clicked event.
        /// </summary>
        /// <param name="aobject">Sender</param>
        /// <param name="e">FlexGridColumnMenuEventArgs</param>
        private void flexGridControlSurgeTanks_FlexGridColumnMenuRequested(object aobject, Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridColumnMenuEventArgs e)
        {
            // The maps match the junction handler's except for column 4 in tables without five
            // columns, which picks index 4 here.
            int mainMenuIndex = -1;
            if (TableModel.ColumnDefinitions.Count == 5)
            {
                switch (e.Column)
                {
                    case 0:
                    case 1:
                    case 4:
                        mainMenuIndex = 1;
                        break;
                    case 2:
                        mainMenuIndex = 4;
                        break;
                    case 3:
                        mainMenuIndex = 3;
                        break;
                }
            }
            else
            {
                switch (e.Column)
                {
                    case 0:
                    case 1:
                    case 6:
                        mainMenuIndex = 1;
                        break;
                    case 2:
                    case 4:
                        mainMenuIndex = 4;
                        break;
                    case 3:
                    case 5:
                        mainMenuIndex = 3;
                        break;
                }
            }
            Syrofen.Framework.Adapting.TableEditorFilterContext[] filterContext = TableModel.FilterContext;
            bool filterActive = (filterContext != null && filterContext.Length > 0) ||
                                (TableModel.FilteredOnSelection || TableModel.FilteredOnQuery);
            string headerText = Syrofen.Support.Support.TextManager.Current["filterMenuItemCaption", filterActive ? Syrofen.Support.Support.TextManager.Current["filterActiveCaption"] : string.Empty];

            System.Windows.Forms.ToolStripMenuItem mainMenu = (ToolStripMenuItem)e.ContextMenuStrip.Items[mainMenuIndex];
            mainMenu.Text = headerText;

            // The same relabelling and reset-item replacement as in the junction handler, applied
            // to the filter submenu picked above.
            mainMenu.DropDownItems[mainMenu.DropDownItems.Count - 3].Text = Syrofen.Support.Support.TextManager.Current["quickDCCFilter"];
            System.Windows.Forms.ToolStripMenuItem lastMenuItem = (ToolStripMenuItem)mainMenu.DropDownItems[mainMenu.DropDownItems.Count - 1];
            string lastMenuItemText = lastMenuItem.Text;
            mainMenu.DropDownItems.RemoveAt(mainMenu.DropDownItems.Count - 1);
            mainMenu.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem(lastMenuItemText, null, new EventHandler(this.menuItemFilterReset_Click)));

            Syrofen.Framework.Adapting.ColumnDefinition columnDefinition =
                (Syrofen.Framework.Adapting.ColumnDefinition)TableModel.ColumnDefinitions[e.Column];
            if (columnDefinition.FieldDefinition is Syrofen.Framework.Adapting.IDomainFieldDefinition &&
                ((Syrofen.Framework.Adapting.IDomainFieldDefinition)columnDefinition.FieldDefinition).SupportsStatistics)
            {
                // The statistics item is built and inserted the same way as in the junction
                // handler, at position 1.
                System.Windows.Forms.ToolStripMenuItem statMenuItem =
                    new System.Windows.Forms.ToolStripMenuItem(Syrofen.Support.Support.TextManager.Current["statisticsMenuCaption"], null, ((object sender, EventArgs e2) => { this.HandleGetStatistics(sender, e2, e.Column); }));
                e.ContextMenuStrip.Items.Insert(1, statMenuItem);
            }
        }

        /// <summary>
        /// Forwards to the shared refresh handler, like the other grids.
        /// </summary>
        void flexGridControlSurgeTanks_GlobalEditExecuted(Syrofen.Framework.Adapting.GlobalEditEventArgs e)
        {
            HandleGlobalEditExecuted(e);
        }

        #endregion       

    }
}
