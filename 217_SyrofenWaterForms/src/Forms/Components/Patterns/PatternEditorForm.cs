/*
 * Hosts a pattern editor window. A tree on the left selects a pattern, the upper right shows that
 * pattern's fields together with one of several point or multiplier grids, and the lower right
 * charts the selected data. Selecting a tree node moves the form model's pattern editor model to
 * that element and brings the panel for its category to the front. Edits then flow through
 * CommitAll, ValidateInput, RefreshBoundControls and RefreshGraph. The flags AllowRefreshGraph,
 * ShouldRefresh and ShouldValidate suppress nested redraws, control refreshes and validation while
 * tree synchronization, reports or a guarded redraw are in progress. InitializeBindings and
 * InitializeEvents attach models and handlers, and DisposeEvents detaches those handlers at most
 * once.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Support.Support;
using Syrofen.Water.Forms;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components.Patterns;
using Syrofen.Water.Forms.EditorModel.Collections.Components.Patterns;
using Syrofen.Water.Forms.UserControls.Components.Patterns;
using Syrofen.Framework.Windows.Forms.Steema.Components;

namespace Syrofen.Water.Forms.Forms.Components.Patterns
{
	/// <summary>
	/// Every model-dependent member reaches the model through the PatternEditorFormModel cast, so
	/// the form is only usable when it is built with a model of that type.
	/// </summary>
	public class PatternEditorForm : SyrofenForm
	{
		#region fields
		/// <summary>
		/// Container disposed by Dispose when it is not null; InitializeComponent never assigns it.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Backs AllowRefreshGraph and starts false. Guarded handlers set it to true around their
		/// own RefreshGraph call and clear it afterwards, so any handler reached while it is true
		/// skips its redraw. Reports and tree synchronization hold it true for their whole span.
		/// </summary>
		private bool m_boolAllowRefreshGraph = false;
		/// <summary>
		/// Backs IsLoading, which is true only while LoadSettings restores the window and panel
		/// geometry.
		/// </summary>
		private bool m_boolIsLoading;
		/// <summary>
		/// Backs ShouldRefresh and starts true. It is cleared between SynchronizationStarted and
		/// SynchronizationCompleted, and during that time RefreshBoundControls returns at once.
		/// </summary>
		private bool m_boolShouldRefresh = true;
		/// <summary>
		/// Backs ShouldValidate and starts true. Only
		/// HandleCollectionFieldDefinitionControlPositionChanged clears it, and only for the length
		/// of its RefreshGraph call; while it is false ValidateInput does nothing.
		/// </summary>
		private bool m_boolShouldValidate = true;

		/// <summary>
		/// InitializeBindings assigns this grid the same monthly multiplier table model object as
		/// flexGridControlMonthly, so both grids present one model.
		/// </summary>
		protected FlexGridControl flexGridControlValveRelativeClosureMonthly;
		protected System.Windows.Forms.TabPage tabPageValveRelativeClosureMonthlyPattern;
		/// <summary>
		/// InitializeBindings assigns this grid the same daily multiplier table model object as
		/// flexGridControlDaily.
		/// </summary>
		protected FlexGridControl flexGridControlValveRelativeClosureDaily;
		protected System.Windows.Forms.TabPage tabPageValveRelativeClosureDailyPattern;
		protected System.Windows.Forms.Button buttonClose;
		protected System.Windows.Forms.Button buttonHelp;
		protected System.Windows.Forms.Splitter splitterVertical;
		protected System.Windows.Forms.Splitter splitterHorizontal;
		protected System.Windows.Forms.Panel panelRightBottom;
		/// <summary>
		/// Chart used when tabControlPatterns is on index 0, the hourly tab. RefreshGraph hides it
		/// whenever the daily or monthly chart is shown.
		/// </summary>
		protected LineChartControl chartControlPattern;
		/// <summary>
		/// Chart used for tabControlPatterns indexes 1 and 2, the daily and monthly tabs; it
		/// receives the form model's DailyGraphModel or MonthlyMultiplierGraphModel.
		/// </summary>
		protected DailyMonthlyPatternChartControl dailyMonthlyPatternChartControl;
		protected System.Windows.Forms.Panel panelPatternUI;
		protected System.Windows.Forms.Panel panelRightTop;
		/// <summary>
		/// Outer tab control in the top-right panel, holding the pattern, library and notes pages.
		/// </summary>
		protected System.Windows.Forms.TabControl tabControlPattern;
		protected System.Windows.Forms.TabPage tabPagePattern;
		protected FieldDefinitionControl fieldDefinitionControlStartingMultiplier;
		protected FieldDefinitionControl fieldDefinitionControlStartTime;
		protected FieldDefinitionControl fieldDefinitionControlPatternType;
		/// <summary>
		/// Its SelectedIndex follows the order the pages were added (0 hourly, 1 daily, 2 monthly).
		/// Every graph method switches on this index to pick a chart and a graph model.
		/// </summary>
		protected System.Windows.Forms.TabControl tabControlPatterns;
		protected System.Windows.Forms.TabPage tabPageHourlyPattern;
		protected System.Windows.Forms.Panel panelPatternStandard;
		/// <summary>
		/// Point grid for patterns whose tree category is none of the four special ones. It is also
		/// the control GetPatternCurveTableEditorModel checks and falls back on.
		/// </summary>
		protected CollectionFieldDefinitionControl collectionFieldDefinitionControlPatterns;
		protected System.Windows.Forms.ToolBar toolBarHourlyPattern;
		/// <summary>
		/// The Tag strings "New" and "Delete" set in InitializeComponent are what HandleButtonClick
		/// switches on. Every toolbar's button pair uses these same two tags.
		/// </summary>
		protected System.Windows.Forms.ToolBarButton toolBarButtonNew;
		protected System.Windows.Forms.ToolBarButton toolBarButtonDelete;
		protected System.Windows.Forms.TabPage tabPageDailyPattern;
		protected FlexGridControl flexGridControlDaily;
		protected System.Windows.Forms.TabPage tabPageMonthlyPattern;
		protected FlexGridControl flexGridControlMonthly;
		protected FieldDefinitionControl fieldDefinitionControlPatternStartingMultiplierGateOpening;
		protected FieldDefinitionControl fieldDefinitionControlPatternStartingMultiplerValveClosure;
		/// <summary>
		/// Holds a single page whose turbine, pump and valve panels are all added to the same page.
		/// The tree selection handler brings one of them to the front. InitializeBindings removes
		/// that page when the tree control reports no transient pattern support.
		/// </summary>
		protected System.Windows.Forms.TabControl tabControlOperationalPatterns;
		protected System.Windows.Forms.TabPage tabPageOperationalPattern;
		protected System.Windows.Forms.Panel panelPatternOperationalTurbine;
		protected CollectionFieldDefinitionControl collectionFieldDefinitionControlOperationalTurbine;
		protected System.Windows.Forms.ToolBar toolBarOperationalTurbine;
		protected System.Windows.Forms.ToolBarButton toolBarButtonNewTurbine;
		protected System.Windows.Forms.Panel panelPatternOperationalPump;
		protected CollectionFieldDefinitionControl collectionFieldDefinitionControlOperationalPump;
		protected System.Windows.Forms.ToolBar toolBarOperationalPump;
		protected System.Windows.Forms.ToolBarButton toolBarButtonNewPump;
		protected System.Windows.Forms.ToolBarButton toolBarButtonDeletePump;
		protected System.Windows.Forms.Panel panelPatternOperationalValve;
		protected CollectionFieldDefinitionControl collectionFieldDefinitionControlOperationalValve;
		protected System.Windows.Forms.ToolBar toolBarOperationalValve;
		protected System.Windows.Forms.ToolBarButton toolBarButtonNewValve;
		protected System.Windows.Forms.ToolBarButton toolBarButtonDeleteValve;
		protected System.Windows.Forms.TabControl tabControlValveRelativeClosurePatterns;
		protected System.Windows.Forms.TabPage tabPageValveRelativeClosurePattern;
		protected System.Windows.Forms.Panel panelPatternValveRelativeClosure;
		protected CollectionFieldDefinitionControl collectionFieldDefinitionControlValveRelativeClosure;
		protected System.Windows.Forms.ToolBar toolBarValveRelativeClosure;
		protected System.Windows.Forms.ToolBarButton toolBarButtonNewValveRelativeClosure;
		protected System.Windows.Forms.ToolBarButton toolBarButtonDeleteValveRelativeClosure;
		protected System.Windows.Forms.TabPage tabPageLibrary;
		/// <summary>
		/// Shows the tree model's SynchronizationDetails, which InitializeBindings binds to it.
		/// </summary>
		protected ListViewControl listViewControlLibrary;
		protected System.Windows.Forms.TabPage tabPageNotes;
		protected NotesFieldDefinitionControl notesFieldDefinitionControlNotes;
		protected System.Windows.Forms.Panel panelLeft;
		/// <summary>
		/// Raises the selection, toolbar, report and synchronization events that
		/// InitializeComponent wires to this form.
		/// </summary>
		protected PatternTreeViewUserControl patternTreeViewUserControl;
		/// <summary>
		/// ValidateInput writes its message, icon and tooltip here.
		/// </summary>
		protected System.Windows.Forms.StatusBarPanel statusBarPanelErrors;
		protected System.Windows.Forms.StatusBar statusBarErrors;
		protected System.Windows.Forms.ToolBarButton toolBarButtonDeleteTurbine;
		#endregion

		#region constructors

		/// <summary>
		/// Builds the controls only; no form model reaches the base, so the model-dependent
		/// overrides have nothing to cast.
		/// </summary>
		public PatternEditorForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hands the model to the base form before the controls are created; PatternEditorFormModel
		/// later reads it back through FormModel.
		/// </summary>
		public PatternEditorForm(SyrofenFormModel aformModel)
			: base(aformModel)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the container only on an explicit dispose, then lets the base form dispose the
		/// rest. Event handlers are detached separately, in DisposeEvents.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Creates every control and nests them: the tree in the left panel, the tab controls in
		/// the top-right panel, and both charts in the bottom-right panel, with the two splitters
		/// between the panels. It applies layout and help flags from the form's resources and wires
		/// the close button, tab change, toolbar clicks and tree events. Layout stays suspended
		/// until the end so it is computed once. All other handlers are attached later in
		/// InitializeEvents.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatternEditorForm));
			this.flexGridControlValveRelativeClosureMonthly = new FlexGridControl();
			this.tabPageValveRelativeClosureMonthlyPattern = new System.Windows.Forms.TabPage();
			this.flexGridControlValveRelativeClosureDaily = new FlexGridControl();
			this.tabPageValveRelativeClosureDailyPattern = new System.Windows.Forms.TabPage();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.splitterVertical = new System.Windows.Forms.Splitter();
			this.splitterHorizontal = new System.Windows.Forms.Splitter();
			this.panelRightBottom = new System.Windows.Forms.Panel();
			this.chartControlPattern = new LineChartControl();
			this.dailyMonthlyPatternChartControl = new DailyMonthlyPatternChartControl();
			this.panelPatternUI = new System.Windows.Forms.Panel();
			this.panelRightTop = new System.Windows.Forms.Panel();
			this.tabControlPattern = new System.Windows.Forms.TabControl();
			this.tabPagePattern = new System.Windows.Forms.TabPage();
			this.fieldDefinitionControlStartingMultiplier = new FieldDefinitionControl();
			this.fieldDefinitionControlStartTime = new FieldDefinitionControl();
			this.fieldDefinitionControlPatternType = new FieldDefinitionControl();
			this.tabControlPatterns = new System.Windows.Forms.TabControl();
			this.tabPageHourlyPattern = new System.Windows.Forms.TabPage();
			this.panelPatternStandard = new System.Windows.Forms.Panel();
			this.collectionFieldDefinitionControlPatterns = new CollectionFieldDefinitionControl();
			this.toolBarHourlyPattern = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.tabPageDailyPattern = new System.Windows.Forms.TabPage();
			this.flexGridControlDaily = new FlexGridControl();
			this.tabPageMonthlyPattern = new System.Windows.Forms.TabPage();
			this.flexGridControlMonthly = new FlexGridControl();
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening = new FieldDefinitionControl();
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure = new FieldDefinitionControl();
			this.tabControlOperationalPatterns = new System.Windows.Forms.TabControl();
			this.tabPageOperationalPattern = new System.Windows.Forms.TabPage();
			this.panelPatternOperationalTurbine = new System.Windows.Forms.Panel();
			this.collectionFieldDefinitionControlOperationalTurbine = new CollectionFieldDefinitionControl();
			this.toolBarOperationalTurbine = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNewTurbine = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDeleteTurbine = new System.Windows.Forms.ToolBarButton();
			this.panelPatternOperationalPump = new System.Windows.Forms.Panel();
			this.collectionFieldDefinitionControlOperationalPump = new CollectionFieldDefinitionControl();
			this.toolBarOperationalPump = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNewPump = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDeletePump = new System.Windows.Forms.ToolBarButton();
			this.panelPatternOperationalValve = new System.Windows.Forms.Panel();
			this.collectionFieldDefinitionControlOperationalValve = new CollectionFieldDefinitionControl();
			this.toolBarOperationalValve = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNewValve = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDeleteValve = new System.Windows.Forms.ToolBarButton();
			this.tabControlValveRelativeClosurePatterns = new System.Windows.Forms.TabControl();
			this.tabPageValveRelativeClosurePattern = new System.Windows.Forms.TabPage();
			this.panelPatternValveRelativeClosure = new System.Windows.Forms.Panel();
			this.collectionFieldDefinitionControlValveRelativeClosure = new CollectionFieldDefinitionControl();
			this.toolBarValveRelativeClosure = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNewValveRelativeClosure = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDeleteValveRelativeClosure = new System.Windows.Forms.ToolBarButton();
			this.tabPageLibrary = new System.Windows.Forms.TabPage();
			this.listViewControlLibrary = new ListViewControl();
			this.tabPageNotes = new System.Windows.Forms.TabPage();
			this.notesFieldDefinitionControlNotes = new NotesFieldDefinitionControl();
			this.panelLeft = new System.Windows.Forms.Panel();
			this.patternTreeViewUserControl = new PatternTreeViewUserControl();
			this.statusBarPanelErrors = new System.Windows.Forms.StatusBarPanel();
			this.statusBarErrors = new System.Windows.Forms.StatusBar();
			this.tabPageValveRelativeClosureMonthlyPattern.SuspendLayout();
			this.tabPageValveRelativeClosureDailyPattern.SuspendLayout();
			this.panelRightBottom.SuspendLayout();
			this.panelPatternUI.SuspendLayout();
			this.panelRightTop.SuspendLayout();
			this.tabControlPattern.SuspendLayout();
			this.tabPagePattern.SuspendLayout();
			this.tabControlPatterns.SuspendLayout();
			this.tabPageHourlyPattern.SuspendLayout();
			this.panelPatternStandard.SuspendLayout();
			this.tabPageDailyPattern.SuspendLayout();
			this.tabPageMonthlyPattern.SuspendLayout();
			this.tabControlOperationalPatterns.SuspendLayout();
			this.tabPageOperationalPattern.SuspendLayout();
			this.panelPatternOperationalTurbine.SuspendLayout();
			this.panelPatternOperationalPump.SuspendLayout();
			this.panelPatternOperationalValve.SuspendLayout();
			this.tabControlValveRelativeClosurePatterns.SuspendLayout();
			this.tabPageValveRelativeClosurePattern.SuspendLayout();
			this.panelPatternValveRelativeClosure.SuspendLayout();
			this.tabPageLibrary.SuspendLayout();
			this.tabPageNotes.SuspendLayout();
			this.panelLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelErrors)).BeginInit();
			this.SuspendLayout();
			// 
			// flexGridControlValveRelativeClosureMonthly
			// 
			this.flexGridControlValveRelativeClosureMonthly.AllowGlobalEdit = true;
			this.flexGridControlValveRelativeClosureMonthly.AllowQueryBasedFiltering = false;
			this.flexGridControlValveRelativeClosureMonthly.ApplicationModel = null;
			this.flexGridControlValveRelativeClosureMonthly.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlValveRelativeClosureMonthly.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlValveRelativeClosureMonthly, "flexGridControlValveRelativeClosureMonthly");
			this.flexGridControlValveRelativeClosureMonthly.IsDockingWindow = false;
			this.flexGridControlValveRelativeClosureMonthly.Name = "flexGridControlValveRelativeClosureMonthly";
			this.flexGridControlValveRelativeClosureMonthly.QueryModelingElementType = ModelingElementType.DomainElement;
			this.flexGridControlValveRelativeClosureMonthly.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlValveRelativeClosureMonthly, ((bool)(resources.GetObject("flexGridControlValveRelativeClosureMonthly.ShowHelp"))));
			this.flexGridControlValveRelativeClosureMonthly.SupportsColumnTooltips = false;
			this.flexGridControlValveRelativeClosureMonthly.TableModel = null;
			// 
			// tabPageValveRelativeClosureMonthlyPattern
			// 
			this.tabPageValveRelativeClosureMonthlyPattern.Controls.Add(this.flexGridControlValveRelativeClosureMonthly);
			resources.ApplyResources(this.tabPageValveRelativeClosureMonthlyPattern, "tabPageValveRelativeClosureMonthlyPattern");
			this.tabPageValveRelativeClosureMonthlyPattern.Name = "tabPageValveRelativeClosureMonthlyPattern";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageValveRelativeClosureMonthlyPattern, ((bool)(resources.GetObject("tabPageValveRelativeClosureMonthlyPattern.ShowHelp"))));
			// 
			// flexGridControlValveRelativeClosureDaily
			// 
			this.flexGridControlValveRelativeClosureDaily.AllowGlobalEdit = true;
			this.flexGridControlValveRelativeClosureDaily.AllowQueryBasedFiltering = false;
			this.flexGridControlValveRelativeClosureDaily.ApplicationModel = null;
			this.flexGridControlValveRelativeClosureDaily.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlValveRelativeClosureDaily.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlValveRelativeClosureDaily, "flexGridControlValveRelativeClosureDaily");
			this.flexGridControlValveRelativeClosureDaily.IsDockingWindow = false;
			this.flexGridControlValveRelativeClosureDaily.Name = "flexGridControlValveRelativeClosureDaily";
			this.flexGridControlValveRelativeClosureDaily.QueryModelingElementType = ModelingElementType.DomainElement;
			this.flexGridControlValveRelativeClosureDaily.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlValveRelativeClosureDaily, ((bool)(resources.GetObject("flexGridControlValveRelativeClosureDaily.ShowHelp"))));
			this.flexGridControlValveRelativeClosureDaily.SupportsColumnTooltips = false;
			this.flexGridControlValveRelativeClosureDaily.TableModel = null;
			// 
			// tabPageValveRelativeClosureDailyPattern
			// 
			this.tabPageValveRelativeClosureDailyPattern.Controls.Add(this.flexGridControlValveRelativeClosureDaily);
			resources.ApplyResources(this.tabPageValveRelativeClosureDailyPattern, "tabPageValveRelativeClosureDailyPattern");
			this.tabPageValveRelativeClosureDailyPattern.Name = "tabPageValveRelativeClosureDailyPattern";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageValveRelativeClosureDailyPattern, ((bool)(resources.GetObject("tabPageValveRelativeClosureDailyPattern.ShowHelp"))));
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// splitterVertical
			// 
			resources.ApplyResources(this.splitterVertical, "splitterVertical");
			this.splitterVertical.Name = "splitterVertical";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterVertical, ((bool)(resources.GetObject("splitterVertical.ShowHelp"))));
			this.splitterVertical.TabStop = false;
			// 
			// splitterHorizontal
			// 
			resources.ApplyResources(this.splitterHorizontal, "splitterHorizontal");
			this.splitterHorizontal.Name = "splitterHorizontal";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterHorizontal, ((bool)(resources.GetObject("splitterHorizontal.ShowHelp"))));
			this.splitterHorizontal.TabStop = false;
			// 
			// panelRightBottom
			// 
			this.panelRightBottom.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelRightBottom.Controls.Add(this.chartControlPattern);
			this.panelRightBottom.Controls.Add(this.dailyMonthlyPatternChartControl);
			resources.ApplyResources(this.panelRightBottom, "panelRightBottom");
			this.panelRightBottom.Name = "panelRightBottom";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelRightBottom, ((bool)(resources.GetObject("panelRightBottom.ShowHelp"))));
			// 
			// chartControlPattern
			// 
			this.chartControlPattern.AllowZoomAndScrollAndDrags = true;
			this.chartControlPattern.ClearSeriesOnInitialization = false;
			resources.ApplyResources(this.chartControlPattern, "chartControlPattern");
			this.chartControlPattern.FactorySettingsStream = null;
			this.chartControlPattern.GraphModel = null;
			this.chartControlPattern.IsAddExtraSpaceToAxis = true;
			this.chartControlPattern.IsComponentGraph = true;
			this.chartControlPattern.IsDetailedLabels = false;
			this.chartControlPattern.IsLegendVisible = true;
			this.chartControlPattern.IsStepWiseFormat = false;
			this.chartControlPattern.IsVerticalAxisAlwaysAboveZero = false;
			this.chartControlPattern.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
			this.chartControlPattern.MergeChart = false;
			this.chartControlPattern.Name = "chartControlPattern";
			this.chartControlPattern.OverrideUserSettings = false;
			this.chartControlPattern.SettingsStream = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.chartControlPattern, ((bool)(resources.GetObject("chartControlPattern.ShowHelp"))));
			// 
			// dailyMonthlyPatternChartControl
			// 
			this.dailyMonthlyPatternChartControl.AllowZoomAndScrollAndDrags = true;
			this.dailyMonthlyPatternChartControl.ClearSeriesOnInitialization = false;
			resources.ApplyResources(this.dailyMonthlyPatternChartControl, "dailyMonthlyPatternChartControl");
			this.dailyMonthlyPatternChartControl.FactorySettingsStream = null;
			this.dailyMonthlyPatternChartControl.GraphModel = null;
			this.dailyMonthlyPatternChartControl.IsAddExtraSpaceToAxis = true;
			this.dailyMonthlyPatternChartControl.IsComponentGraph = true;
			this.dailyMonthlyPatternChartControl.IsDetailedLabels = false;
			this.dailyMonthlyPatternChartControl.IsLegendVisible = true;
			this.dailyMonthlyPatternChartControl.IsStepWiseFormat = false;
			this.dailyMonthlyPatternChartControl.IsVerticalAxisAlwaysAboveZero = false;
			this.dailyMonthlyPatternChartControl.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
			this.dailyMonthlyPatternChartControl.MergeChart = false;
			this.dailyMonthlyPatternChartControl.Name = "dailyMonthlyPatternChartControl";
			this.dailyMonthlyPatternChartControl.OverrideUserSettings = false;
			this.dailyMonthlyPatternChartControl.SettingsStream = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.dailyMonthlyPatternChartControl, ((bool)(resources.GetObject("dailyMonthlyPatternChartControl.ShowHelp"))));
			// 
			// panelPatternUI
			// 
			resources.ApplyResources(this.panelPatternUI, "panelPatternUI");
			this.panelPatternUI.Controls.Add(this.panelRightBottom);
			this.panelPatternUI.Controls.Add(this.splitterHorizontal);
			this.panelPatternUI.Controls.Add(this.panelRightTop);
			this.panelPatternUI.Controls.Add(this.splitterVertical);
			this.panelPatternUI.Controls.Add(this.panelLeft);
			this.panelPatternUI.Name = "panelPatternUI";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelPatternUI, ((bool)(resources.GetObject("panelPatternUI.ShowHelp"))));
			// 
			// panelRightTop
			// 
			this.panelRightTop.Controls.Add(this.tabControlPattern);
			resources.ApplyResources(this.panelRightTop, "panelRightTop");
			this.panelRightTop.Name = "panelRightTop";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelRightTop, ((bool)(resources.GetObject("panelRightTop.ShowHelp"))));
			// 
			// tabControlPattern
			// 
			this.tabControlPattern.Controls.Add(this.tabPagePattern);
			this.tabControlPattern.Controls.Add(this.tabPageLibrary);
			this.tabControlPattern.Controls.Add(this.tabPageNotes);
			resources.ApplyResources(this.tabControlPattern, "tabControlPattern");
			this.tabControlPattern.Name = "tabControlPattern";
			this.tabControlPattern.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlPattern, ((bool)(resources.GetObject("tabControlPattern.ShowHelp"))));
			// 
			// tabPagePattern
			// 
			this.tabPagePattern.Controls.Add(this.fieldDefinitionControlStartingMultiplier);
			this.tabPagePattern.Controls.Add(this.fieldDefinitionControlStartTime);
			this.tabPagePattern.Controls.Add(this.fieldDefinitionControlPatternType);
			this.tabPagePattern.Controls.Add(this.tabControlPatterns);
			this.tabPagePattern.Controls.Add(this.fieldDefinitionControlPatternStartingMultiplierGateOpening);
			this.tabPagePattern.Controls.Add(this.fieldDefinitionControlPatternStartingMultiplerValveClosure);
			this.tabPagePattern.Controls.Add(this.tabControlOperationalPatterns);
			this.tabPagePattern.Controls.Add(this.tabControlValveRelativeClosurePatterns);
			resources.ApplyResources(this.tabPagePattern, "tabPagePattern");
			this.tabPagePattern.Name = "tabPagePattern";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPagePattern, ((bool)(resources.GetObject("tabPagePattern.ShowHelp"))));
			// 
			// fieldDefinitionControlStartingMultiplier
			// 
			this.fieldDefinitionControlStartingMultiplier.FieldDefinition = null;
			this.fieldDefinitionControlStartingMultiplier.FieldDefinitionName = null;
			this.fieldDefinitionControlStartingMultiplier.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlStartingMultiplier, "fieldDefinitionControlStartingMultiplier");
			this.fieldDefinitionControlStartingMultiplier.Name = "fieldDefinitionControlStartingMultiplier";
			this.fieldDefinitionControlStartingMultiplier.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlStartingMultiplier, ((bool)(resources.GetObject("fieldDefinitionControlStartingMultiplier.ShowHelp"))));
			this.fieldDefinitionControlStartingMultiplier.StandardCheckBox = false;
			this.fieldDefinitionControlStartingMultiplier.SupportsTooltips = false;
			this.fieldDefinitionControlStartingMultiplier.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlStartingMultiplier.UseDropdownButton = false;
			this.fieldDefinitionControlStartingMultiplier.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlStartTime
			// 
			this.fieldDefinitionControlStartTime.FieldDefinition = null;
			this.fieldDefinitionControlStartTime.FieldDefinitionName = null;
			this.fieldDefinitionControlStartTime.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlStartTime, "fieldDefinitionControlStartTime");
			this.fieldDefinitionControlStartTime.Name = "fieldDefinitionControlStartTime";
			this.fieldDefinitionControlStartTime.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlStartTime, ((bool)(resources.GetObject("fieldDefinitionControlStartTime.ShowHelp"))));
			this.fieldDefinitionControlStartTime.StandardCheckBox = false;
			this.fieldDefinitionControlStartTime.SupportsTooltips = false;
			this.fieldDefinitionControlStartTime.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlStartTime.UseDropdownButton = false;
			this.fieldDefinitionControlStartTime.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlPatternType
			// 
			this.fieldDefinitionControlPatternType.FieldDefinition = null;
			this.fieldDefinitionControlPatternType.FieldDefinitionName = null;
			this.fieldDefinitionControlPatternType.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlPatternType, "fieldDefinitionControlPatternType");
			this.fieldDefinitionControlPatternType.Name = "fieldDefinitionControlPatternType";
			this.fieldDefinitionControlPatternType.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPatternType, ((bool)(resources.GetObject("fieldDefinitionControlPatternType.ShowHelp"))));
			this.fieldDefinitionControlPatternType.StandardCheckBox = false;
			this.fieldDefinitionControlPatternType.SupportsTooltips = false;
			this.fieldDefinitionControlPatternType.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPatternType.UseDropdownButton = false;
			this.fieldDefinitionControlPatternType.UseExtraEditButton2 = false;
			// 
			// tabControlPatterns
			// 
			resources.ApplyResources(this.tabControlPatterns, "tabControlPatterns");
			this.tabControlPatterns.Controls.Add(this.tabPageHourlyPattern);
			this.tabControlPatterns.Controls.Add(this.tabPageDailyPattern);
			this.tabControlPatterns.Controls.Add(this.tabPageMonthlyPattern);
			this.tabControlPatterns.Name = "tabControlPatterns";
			this.tabControlPatterns.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlPatterns, ((bool)(resources.GetObject("tabControlPatterns.ShowHelp"))));
			this.tabControlPatterns.SelectedIndexChanged += new System.EventHandler(this.tabControlPatterns_SelectedIndexChanged);
			// 
			// tabPageHourlyPattern
			// 
			this.tabPageHourlyPattern.Controls.Add(this.panelPatternStandard);
			resources.ApplyResources(this.tabPageHourlyPattern, "tabPageHourlyPattern");
			this.tabPageHourlyPattern.Name = "tabPageHourlyPattern";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageHourlyPattern, ((bool)(resources.GetObject("tabPageHourlyPattern.ShowHelp"))));
			// 
			// panelPatternStandard
			// 
			this.panelPatternStandard.Controls.Add(this.collectionFieldDefinitionControlPatterns);
			this.panelPatternStandard.Controls.Add(this.toolBarHourlyPattern);
			resources.ApplyResources(this.panelPatternStandard, "panelPatternStandard");
			this.panelPatternStandard.Name = "panelPatternStandard";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelPatternStandard, ((bool)(resources.GetObject("panelPatternStandard.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlPatterns
			// 
			this.collectionFieldDefinitionControlPatterns.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlPatterns, "collectionFieldDefinitionControlPatterns");
			this.collectionFieldDefinitionControlPatterns.Name = "collectionFieldDefinitionControlPatterns";
			this.collectionFieldDefinitionControlPatterns.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlPatterns, ((bool)(resources.GetObject("collectionFieldDefinitionControlPatterns.ShowHelp"))));
			// 
			// toolBarHourlyPattern
			// 
			resources.ApplyResources(this.toolBarHourlyPattern, "toolBarHourlyPattern");
			this.toolBarHourlyPattern.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.toolBarButtonNew,
			this.toolBarButtonDelete});
			this.toolBarHourlyPattern.Divider = false;
			this.toolBarHourlyPattern.Name = "toolBarHourlyPattern";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarHourlyPattern, ((bool)(resources.GetObject("toolBarHourlyPattern.ShowHelp"))));
			this.toolBarHourlyPattern.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarHourlyPattern_ButtonClick);
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.Name = "toolBarButtonNew";
			this.toolBarButtonNew.Tag = "New";
			// 
			// toolBarButtonDelete
			// 
			this.toolBarButtonDelete.Name = "toolBarButtonDelete";
			this.toolBarButtonDelete.Tag = "Delete";
			// 
			// tabPageDailyPattern
			// 
			this.tabPageDailyPattern.Controls.Add(this.flexGridControlDaily);
			resources.ApplyResources(this.tabPageDailyPattern, "tabPageDailyPattern");
			this.tabPageDailyPattern.Name = "tabPageDailyPattern";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageDailyPattern, ((bool)(resources.GetObject("tabPageDailyPattern.ShowHelp"))));
			// 
			// flexGridControlDaily
			// 
			this.flexGridControlDaily.AllowGlobalEdit = true;
			this.flexGridControlDaily.AllowQueryBasedFiltering = false;
			this.flexGridControlDaily.ApplicationModel = null;
			this.flexGridControlDaily.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlDaily.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlDaily, "flexGridControlDaily");
			this.flexGridControlDaily.IsDockingWindow = false;
			this.flexGridControlDaily.Name = "flexGridControlDaily";
			this.flexGridControlDaily.QueryModelingElementType = ModelingElementType.DomainElement;
			this.flexGridControlDaily.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlDaily, ((bool)(resources.GetObject("flexGridControlDaily.ShowHelp"))));
			this.flexGridControlDaily.SupportsColumnTooltips = false;
			this.flexGridControlDaily.TableModel = null;
			// 
			// tabPageMonthlyPattern
			// 
			this.tabPageMonthlyPattern.Controls.Add(this.flexGridControlMonthly);
			resources.ApplyResources(this.tabPageMonthlyPattern, "tabPageMonthlyPattern");
			this.tabPageMonthlyPattern.Name = "tabPageMonthlyPattern";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageMonthlyPattern, ((bool)(resources.GetObject("tabPageMonthlyPattern.ShowHelp"))));
			// 
			// flexGridControlMonthly
			// 
			this.flexGridControlMonthly.AllowGlobalEdit = true;
			this.flexGridControlMonthly.AllowQueryBasedFiltering = false;
			this.flexGridControlMonthly.ApplicationModel = null;
			this.flexGridControlMonthly.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlMonthly.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlMonthly, "flexGridControlMonthly");
			this.flexGridControlMonthly.IsDockingWindow = false;
			this.flexGridControlMonthly.Name = "flexGridControlMonthly";
			this.flexGridControlMonthly.QueryModelingElementType = ModelingElementType.DomainElement;
			this.flexGridControlMonthly.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlMonthly, ((bool)(resources.GetObject("flexGridControlMonthly.ShowHelp"))));
			this.flexGridControlMonthly.SupportsColumnTooltips = false;
			this.flexGridControlMonthly.TableModel = null;
			// 
			// fieldDefinitionControlPatternStartingMultiplierGateOpening
			// 
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening.FieldDefinition = null;
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening.FieldDefinitionName = null;
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlPatternStartingMultiplierGateOpening, "fieldDefinitionControlPatternStartingMultiplierGateOpening");
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening.Name = "fieldDefinitionControlPatternStartingMultiplierGateOpening";
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPatternStartingMultiplierGateOpening, ((bool)(resources.GetObject("fieldDefinitionControlPatternStartingMultiplierGateOpening.ShowHelp"))));
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening.StandardCheckBox = false;
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening.SupportsTooltips = false;
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening.UseDropdownButton = false;
			this.fieldDefinitionControlPatternStartingMultiplierGateOpening.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlPatternStartingMultiplerValveClosure
			// 
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure.FieldDefinition = null;
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure.FieldDefinitionName = null;
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlPatternStartingMultiplerValveClosure, "fieldDefinitionControlPatternStartingMultiplerValveClosure");
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure.Name = "fieldDefinitionControlPatternStartingMultiplerValveClosure";
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlPatternStartingMultiplerValveClosure, ((bool)(resources.GetObject("fieldDefinitionControlPatternStartingMultiplerValveClosure.ShowHelp"))));
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure.StandardCheckBox = false;
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure.SupportsTooltips = false;
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure.UseDropdownButton = false;
			this.fieldDefinitionControlPatternStartingMultiplerValveClosure.UseExtraEditButton2 = false;
			// 
			// tabControlOperationalPatterns
			// 
			resources.ApplyResources(this.tabControlOperationalPatterns, "tabControlOperationalPatterns");
			this.tabControlOperationalPatterns.Controls.Add(this.tabPageOperationalPattern);
			this.tabControlOperationalPatterns.Name = "tabControlOperationalPatterns";
			this.tabControlOperationalPatterns.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlOperationalPatterns, ((bool)(resources.GetObject("tabControlOperationalPatterns.ShowHelp"))));
			// 
			// tabPageOperationalPattern
			// 
			this.tabPageOperationalPattern.Controls.Add(this.panelPatternOperationalTurbine);
			this.tabPageOperationalPattern.Controls.Add(this.panelPatternOperationalPump);
			this.tabPageOperationalPattern.Controls.Add(this.panelPatternOperationalValve);
			resources.ApplyResources(this.tabPageOperationalPattern, "tabPageOperationalPattern");
			this.tabPageOperationalPattern.Name = "tabPageOperationalPattern";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageOperationalPattern, ((bool)(resources.GetObject("tabPageOperationalPattern.ShowHelp"))));
			// 
			// panelPatternOperationalTurbine
			// 
			this.panelPatternOperationalTurbine.Controls.Add(this.collectionFieldDefinitionControlOperationalTurbine);
			this.panelPatternOperationalTurbine.Controls.Add(this.toolBarOperationalTurbine);
			resources.ApplyResources(this.panelPatternOperationalTurbine, "panelPatternOperationalTurbine");
			this.panelPatternOperationalTurbine.Name = "panelPatternOperationalTurbine";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelPatternOperationalTurbine, ((bool)(resources.GetObject("panelPatternOperationalTurbine.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlOperationalTurbine
			// 
			this.collectionFieldDefinitionControlOperationalTurbine.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlOperationalTurbine, "collectionFieldDefinitionControlOperationalTurbine");
			this.collectionFieldDefinitionControlOperationalTurbine.Name = "collectionFieldDefinitionControlOperationalTurbine";
			this.collectionFieldDefinitionControlOperationalTurbine.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlOperationalTurbine, ((bool)(resources.GetObject("collectionFieldDefinitionControlOperationalTurbine.ShowHelp"))));
			// 
			// toolBarOperationalTurbine
			// 
			resources.ApplyResources(this.toolBarOperationalTurbine, "toolBarOperationalTurbine");
			this.toolBarOperationalTurbine.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.toolBarButtonNewTurbine,
			this.toolBarButtonDeleteTurbine});
			this.toolBarOperationalTurbine.Divider = false;
			this.toolBarOperationalTurbine.Name = "toolBarOperationalTurbine";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarOperationalTurbine, ((bool)(resources.GetObject("toolBarOperationalTurbine.ShowHelp"))));
			this.toolBarOperationalTurbine.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarOperationalTurbine_ButtonClick);
			// 
			// toolBarButtonNewTurbine
			// 
			this.toolBarButtonNewTurbine.Name = "toolBarButtonNewTurbine";
			this.toolBarButtonNewTurbine.Tag = "New";
			// 
			// toolBarButtonDeleteTurbine
			// 
			this.toolBarButtonDeleteTurbine.Name = "toolBarButtonDeleteTurbine";
			this.toolBarButtonDeleteTurbine.Tag = "Delete";
			// 
			// panelPatternOperationalPump
			// 
			this.panelPatternOperationalPump.Controls.Add(this.collectionFieldDefinitionControlOperationalPump);
			this.panelPatternOperationalPump.Controls.Add(this.toolBarOperationalPump);
			resources.ApplyResources(this.panelPatternOperationalPump, "panelPatternOperationalPump");
			this.panelPatternOperationalPump.Name = "panelPatternOperationalPump";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelPatternOperationalPump, ((bool)(resources.GetObject("panelPatternOperationalPump.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlOperationalPump
			// 
			this.collectionFieldDefinitionControlOperationalPump.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlOperationalPump, "collectionFieldDefinitionControlOperationalPump");
			this.collectionFieldDefinitionControlOperationalPump.Name = "collectionFieldDefinitionControlOperationalPump";
			this.collectionFieldDefinitionControlOperationalPump.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlOperationalPump, ((bool)(resources.GetObject("collectionFieldDefinitionControlOperationalPump.ShowHelp"))));
			// 
			// toolBarOperationalPump
			// 
			resources.ApplyResources(this.toolBarOperationalPump, "toolBarOperationalPump");
			this.toolBarOperationalPump.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.toolBarButtonNewPump,
			this.toolBarButtonDeletePump});
			this.toolBarOperationalPump.Divider = false;
			this.toolBarOperationalPump.Name = "toolBarOperationalPump";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarOperationalPump, ((bool)(resources.GetObject("toolBarOperationalPump.ShowHelp"))));
			this.toolBarOperationalPump.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarOperationalPump_ButtonClick);
			// 
			// toolBarButtonNewPump
			// 
			this.toolBarButtonNewPump.Name = "toolBarButtonNewPump";
			this.toolBarButtonNewPump.Tag = "New";
			// 
			// toolBarButtonDeletePump
			// 
			this.toolBarButtonDeletePump.Name = "toolBarButtonDeletePump";
			this.toolBarButtonDeletePump.Tag = "Delete";
			// 
			// panelPatternOperationalValve
			// 
			this.panelPatternOperationalValve.Controls.Add(this.collectionFieldDefinitionControlOperationalValve);
			this.panelPatternOperationalValve.Controls.Add(this.toolBarOperationalValve);
			resources.ApplyResources(this.panelPatternOperationalValve, "panelPatternOperationalValve");
			this.panelPatternOperationalValve.Name = "panelPatternOperationalValve";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelPatternOperationalValve, ((bool)(resources.GetObject("panelPatternOperationalValve.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlOperationalValve
			// 
			this.collectionFieldDefinitionControlOperationalValve.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlOperationalValve, "collectionFieldDefinitionControlOperationalValve");
			this.collectionFieldDefinitionControlOperationalValve.Name = "collectionFieldDefinitionControlOperationalValve";
			this.collectionFieldDefinitionControlOperationalValve.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlOperationalValve, ((bool)(resources.GetObject("collectionFieldDefinitionControlOperationalValve.ShowHelp"))));
			// 
			// toolBarOperationalValve
			// 
			resources.ApplyResources(this.toolBarOperationalValve, "toolBarOperationalValve");
			this.toolBarOperationalValve.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.toolBarButtonNewValve,
			this.toolBarButtonDeleteValve});
			this.toolBarOperationalValve.Divider = false;
			this.toolBarOperationalValve.Name = "toolBarOperationalValve";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarOperationalValve, ((bool)(resources.GetObject("toolBarOperationalValve.ShowHelp"))));
			this.toolBarOperationalValve.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarOperationalValve_ButtonClick);
			// 
			// toolBarButtonNewValve
			// 
			this.toolBarButtonNewValve.Name = "toolBarButtonNewValve";
			this.toolBarButtonNewValve.Tag = "New";
			// 
			// toolBarButtonDeleteValve
			// 
			this.toolBarButtonDeleteValve.Name = "toolBarButtonDeleteValve";
			this.toolBarButtonDeleteValve.Tag = "Delete";
			// 
			// tabControlValveRelativeClosurePatterns
			// 
			resources.ApplyResources(this.tabControlValveRelativeClosurePatterns, "tabControlValveRelativeClosurePatterns");
			this.tabControlValveRelativeClosurePatterns.Controls.Add(this.tabPageValveRelativeClosurePattern);
			this.tabControlValveRelativeClosurePatterns.Name = "tabControlValveRelativeClosurePatterns";
			this.tabControlValveRelativeClosurePatterns.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlValveRelativeClosurePatterns, ((bool)(resources.GetObject("tabControlValveRelativeClosurePatterns.ShowHelp"))));
			// 
			// tabPageValveRelativeClosurePattern
			// 
			this.tabPageValveRelativeClosurePattern.Controls.Add(this.panelPatternValveRelativeClosure);
			resources.ApplyResources(this.tabPageValveRelativeClosurePattern, "tabPageValveRelativeClosurePattern");
			this.tabPageValveRelativeClosurePattern.Name = "tabPageValveRelativeClosurePattern";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageValveRelativeClosurePattern, ((bool)(resources.GetObject("tabPageValveRelativeClosurePattern.ShowHelp"))));
			// 
			// panelPatternValveRelativeClosure
			// 
			this.panelPatternValveRelativeClosure.Controls.Add(this.collectionFieldDefinitionControlValveRelativeClosure);
			this.panelPatternValveRelativeClosure.Controls.Add(this.toolBarValveRelativeClosure);
			resources.ApplyResources(this.panelPatternValveRelativeClosure, "panelPatternValveRelativeClosure");
			this.panelPatternValveRelativeClosure.Name = "panelPatternValveRelativeClosure";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelPatternValveRelativeClosure, ((bool)(resources.GetObject("panelPatternValveRelativeClosure.ShowHelp"))));
			// 
			// collectionFieldDefinitionControlValveRelativeClosure
			// 
			this.collectionFieldDefinitionControlValveRelativeClosure.CollectionDomainFieldDefinition = null;
			resources.ApplyResources(this.collectionFieldDefinitionControlValveRelativeClosure, "collectionFieldDefinitionControlValveRelativeClosure");
			this.collectionFieldDefinitionControlValveRelativeClosure.Name = "collectionFieldDefinitionControlValveRelativeClosure";
			this.collectionFieldDefinitionControlValveRelativeClosure.NoCollectionDisplayText = "<No Collection>";
			this.helpProviderSyrofenForm.SetShowHelp(this.collectionFieldDefinitionControlValveRelativeClosure, ((bool)(resources.GetObject("collectionFieldDefinitionControlValveRelativeClosure.ShowHelp"))));
			// 
			// toolBarValveRelativeClosure
			// 
			resources.ApplyResources(this.toolBarValveRelativeClosure, "toolBarValveRelativeClosure");
			this.toolBarValveRelativeClosure.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
			this.toolBarButtonNewValveRelativeClosure,
			this.toolBarButtonDeleteValveRelativeClosure});
			this.toolBarValveRelativeClosure.Divider = false;
			this.toolBarValveRelativeClosure.Name = "toolBarValveRelativeClosure";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarValveRelativeClosure, ((bool)(resources.GetObject("toolBarValveRelativeClosure.ShowHelp"))));
			this.toolBarValveRelativeClosure.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarValveRelativeClosure_ButtonClick);
			// 
			// toolBarButtonNewValveRelativeClosure
			// 
			this.toolBarButtonNewValveRelativeClosure.Name = "toolBarButtonNewValveRelativeClosure";
			this.toolBarButtonNewValveRelativeClosure.Tag = "New";
			// 
			// toolBarButtonDeleteValveRelativeClosure
			// 
			this.toolBarButtonDeleteValveRelativeClosure.Name = "toolBarButtonDeleteValveRelativeClosure";
			this.toolBarButtonDeleteValveRelativeClosure.Tag = "Delete";
			// 
			// tabPageLibrary
			// 
			this.tabPageLibrary.Controls.Add(this.listViewControlLibrary);
			resources.ApplyResources(this.tabPageLibrary, "tabPageLibrary");
			this.tabPageLibrary.Name = "tabPageLibrary";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageLibrary, ((bool)(resources.GetObject("tabPageLibrary.ShowHelp"))));
			// 
			// listViewControlLibrary
			// 
			this.listViewControlLibrary.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.listViewControlLibrary, "listViewControlLibrary");
			this.listViewControlLibrary.ListViewLargeImageList = null;
			this.listViewControlLibrary.ListViewModel = null;
			this.listViewControlLibrary.ListViewSmallImageList = null;
			this.listViewControlLibrary.Name = "listViewControlLibrary";
			this.listViewControlLibrary.OverrideDoubleClick = false;
			this.listViewControlLibrary.Position = -1;
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlLibrary, ((bool)(resources.GetObject("listViewControlLibrary.ShowHelp"))));
			// 
			// tabPageNotes
			// 
			this.tabPageNotes.Controls.Add(this.notesFieldDefinitionControlNotes);
			resources.ApplyResources(this.tabPageNotes, "tabPageNotes");
			this.tabPageNotes.Name = "tabPageNotes";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageNotes, ((bool)(resources.GetObject("tabPageNotes.ShowHelp"))));
			// 
			// notesFieldDefinitionControlNotes
			// 
			resources.ApplyResources(this.notesFieldDefinitionControlNotes, "notesFieldDefinitionControlNotes");
			this.notesFieldDefinitionControlNotes.FieldDefinition = null;
			this.notesFieldDefinitionControlNotes.Name = "notesFieldDefinitionControlNotes";
			this.notesFieldDefinitionControlNotes.NotesLabel = "<label>";
			this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControlNotes, ((bool)(resources.GetObject("notesFieldDefinitionControlNotes.ShowHelp"))));
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.patternTreeViewUserControl);
			resources.ApplyResources(this.panelLeft, "panelLeft");
			this.panelLeft.Name = "panelLeft";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelLeft, ((bool)(resources.GetObject("panelLeft.ShowHelp"))));
			// 
			// patternTreeViewUserControl
			// 
			resources.ApplyResources(this.patternTreeViewUserControl, "patternTreeViewUserControl");
			this.patternTreeViewUserControl.SyrofenContainerControlModel = null;
			this.patternTreeViewUserControl.Name = "patternTreeViewUserControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.patternTreeViewUserControl, ((bool)(resources.GetObject("patternTreeViewUserControl.ShowHelp"))));
			this.patternTreeViewUserControl.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(this.patternTreeViewUserControl_TreeNodeSelectionChanged);
			this.patternTreeViewUserControl.ToolbarClicked += new System.EventHandler(this.patternTreeViewUserControl_ToolbarClicked);
			this.patternTreeViewUserControl.ReportStarted += new System.EventHandler(this.patternTreeViewUserControl_ReportStarted);
			this.patternTreeViewUserControl.ReportEnded += new System.EventHandler(this.patternTreeViewUserControl_ReportEnded);
			this.patternTreeViewUserControl.SynchronizationStarted += new System.EventHandler(this.patternTreeViewUserControl_SynchronizationStarted);
			this.patternTreeViewUserControl.SynchronizationCompleted += new System.EventHandler(this.patternTreeViewUserControl_SynchronizationCompleted);
			// 
			// statusBarPanelErrors
			// 
			this.statusBarPanelErrors.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			resources.ApplyResources(this.statusBarPanelErrors, "statusBarPanelErrors");
			// 
			// statusBarErrors
			// 
			resources.ApplyResources(this.statusBarErrors, "statusBarErrors");
			this.statusBarErrors.Name = "statusBarErrors";
			this.statusBarErrors.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
			this.statusBarPanelErrors});
			this.helpProviderSyrofenForm.SetShowHelp(this.statusBarErrors, ((bool)(resources.GetObject("statusBarErrors.ShowHelp"))));
			this.statusBarErrors.ShowPanels = true;
			// 
			// PatternEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelPatternUI);
			this.Controls.Add(this.statusBarErrors);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonClose);
			this.MinimizeBox = false;
			this.Name = "PatternEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.tabPageValveRelativeClosureMonthlyPattern.ResumeLayout(false);
			this.tabPageValveRelativeClosureDailyPattern.ResumeLayout(false);
			this.panelRightBottom.ResumeLayout(false);
			this.panelPatternUI.ResumeLayout(false);
			this.panelRightTop.ResumeLayout(false);
			this.tabControlPattern.ResumeLayout(false);
			this.tabPagePattern.ResumeLayout(false);
			this.tabControlPatterns.ResumeLayout(false);
			this.tabPageHourlyPattern.ResumeLayout(false);
			this.panelPatternStandard.ResumeLayout(false);
			this.panelPatternStandard.PerformLayout();
			this.tabPageDailyPattern.ResumeLayout(false);
			this.tabPageMonthlyPattern.ResumeLayout(false);
			this.tabControlOperationalPatterns.ResumeLayout(false);
			this.tabPageOperationalPattern.ResumeLayout(false);
			this.panelPatternOperationalTurbine.ResumeLayout(false);
			this.panelPatternOperationalTurbine.PerformLayout();
			this.panelPatternOperationalPump.ResumeLayout(false);
			this.panelPatternOperationalPump.PerformLayout();
			this.panelPatternOperationalValve.ResumeLayout(false);
			this.panelPatternOperationalValve.PerformLayout();
			this.tabControlValveRelativeClosurePatterns.ResumeLayout(false);
			this.tabPageValveRelativeClosurePattern.ResumeLayout(false);
			this.panelPatternValveRelativeClosure.ResumeLayout(false);
			this.panelPatternValveRelativeClosure.PerformLayout();
			this.tabPageLibrary.ResumeLayout(false);
			this.tabPageNotes.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelErrors)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region properties

		/// <summary>
		/// Casts the base FormModel on every read. A model of another type throws
		/// InvalidCastException here, and a null model comes back as null.
		/// </summary>
		protected PatternEditorFormModel PatternEditorFormModel
		{
			get { return (PatternEditorFormModel)base.FormModel; }
		}

		/// <summary>
		/// Guard flag for redraws; see its backing field for how handlers raise and clear it.
		/// </summary>
		protected bool AllowRefreshGraph
		{
			get { return m_boolAllowRefreshGraph; }
			set { m_boolAllowRefreshGraph = value; }
		}

		protected bool IsLoading
		{
			get { return m_boolIsLoading; }
			set { m_boolIsLoading = value; }
		}


		/// <summary>
		/// Read only by RefreshBoundControls; written only by the synchronization handlers.
		/// </summary>
		protected bool ShouldRefresh
		{
			get { return m_boolShouldRefresh; }
			set { m_boolShouldRefresh = value; }
		}

		/// <summary>
		/// Read only by ValidateInput.
		/// </summary>
		protected bool ShouldValidate
		{
			get { return m_boolShouldValidate; }
			set { m_boolShouldValidate = value; }
		}

		/// <summary>
		/// Set on the first DisposeEvents call, so later calls skip unsubscribing.
		/// </summary>
		protected bool EventsDisposed { get; set; }
		#endregion
		
		#region event handlers

		/// <summary>
		/// After the notes control validates, this commits the pattern editor model alone; no
		/// collection control receives HandleLeave first.
		/// </summary>
		private void notesFieldDefinitionControlNotes_Validated(object sender, EventArgs e)
		{
			PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Commit();
		}

		/// <summary>
		/// Leaving any one of the five collection controls commits all five through CommitAll, not
		/// only the control that lost focus.
		/// </summary>
		private void collectionFieldDefinitionControlPatterns_Leave(object sender, EventArgs e)
		{
			CommitAll();
		}

		private void collectionFieldDefinitionControlOperationalValve_Leave(object sender, EventArgs e)
		{
			CommitAll();
		}

		private void collectionFieldDefinitionControlOperationalPump_Leave(object sender, EventArgs e)
		{
			CommitAll();
		}

		private void collectionFieldDefinitionControlOperationalTurbine_Leave(object sender, EventArgs e)
		{
			CommitAll();
		}

		private void collectionFieldDefinitionControlValveRelativeClosure_Leave(object sender, EventArgs e)
		{
			CommitAll();
		}

		/// <summary>
		/// Runs when the editor model moves to another pattern. Bound controls are refreshed first,
		/// so the status bar message is computed after the controls already show the new position;
		/// the toolbars are updated last.
		/// </summary>
		private void PatternEditorModel_PositionChanged(object aobject, Framework.Adapting.PositionEventArgs apea)
		{
			RefreshBoundControls(this, EventArgs.Empty);
			ValidateInput();
			UpdateToolbarStatus();
		}

		/// <summary>
		/// A format change refreshes the bound controls but does not redraw the chart; the chart is
		/// redrawn from the pattern type combo's ComboSelectionCommitted handler.
		/// </summary>
		private void PatternEditorModel_FormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Added items refresh the bound controls, and removed items only redraw the chart. Any
		/// other change type is ignored.
		/// </summary>
		private void PatternEditorModel_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
		{
			if(e.ItemChangeType == ItemChangeType.ItemsAdded)
			{
				RefreshBoundControls(this, EventArgs.Empty);
			}
			if(e.ItemChangeType == ItemChangeType.ItemsRemoved)
			{
				RefreshGraph();
			}
		}

		/// <summary>
		/// Only closes the form; committing pending edits is handled in SyrofenForm_Closing.
		/// </summary>
		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Saved window and panel geometry is restored before the base load logic runs and before
		/// the first chart is drawn. LoadSettings also checks DesignMode itself.
		/// </summary>
		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			if(!DesignMode)
			{
				LoadSettings();
			}
			// RefreshGraph runs after the base load, so the first chart is built from the form's
			// state at that point.
			base.SyrofenForm_Load(sender, e);
			RefreshGraph();
		}

		/// <summary>
		/// Tree selection handler. It moves the editor model to the chosen element and then uses
		/// z-order to choose which of the overlapping tab controls, starting-value fields and point
		/// panels on the pattern page is visible.
		/// </summary>
		private void patternTreeViewUserControl_TreeNodeSelectionChanged(object aobject, Framework.Adapting.TreeNodeSelectionChangedEventArgs e)
		{
			// The selection's Identifier is cast to int and used as the element id. Later
			// ElementId and Position reads in this form depend on this call.
			PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.SetPositionById((int)e.Selection.Identifier);

			// Each case brings forward a tab control, then a starting-value field, then a panel.
			// For example, OperationalTurbine shows the operational tab, the gate-opening starting
			// field and the turbine panel.
			switch((PatternCategoryEnum)e.Selection.Type)
			{
				case PatternCategoryEnum.OperationalPump:
					tabControlOperationalPatterns.BringToFront();
					fieldDefinitionControlStartingMultiplier.BringToFront();
					panelPatternOperationalPump.BringToFront();
					break;
				case PatternCategoryEnum.OperationalTurbine:
					tabControlOperationalPatterns.BringToFront();
					fieldDefinitionControlPatternStartingMultiplierGateOpening.BringToFront();
					panelPatternOperationalTurbine.BringToFront();
					break;
				case PatternCategoryEnum.OperationalValve:
					tabControlOperationalPatterns.BringToFront();
					fieldDefinitionControlPatternStartingMultiplerValveClosure.BringToFront();
					panelPatternOperationalValve.BringToFront();
					break;
				// Valve relative closure shares the valve-closure starting field with
				// OperationalValve but uses its own tab control and panel.
				case PatternCategoryEnum.ValveRelativeClosure:
					tabControlValveRelativeClosurePatterns.BringToFront();
					fieldDefinitionControlPatternStartingMultiplerValveClosure.BringToFront();
					panelPatternValveRelativeClosure.BringToFront();
					break;

				// Other categories send both special tab controls to the back, which leaves
				// tabControlPatterns above them. The outer tab control, the standard starting
				// multiplier and the standard panel are brought forward.
				default:
					tabControlOperationalPatterns.SendToBack();
					tabControlValveRelativeClosurePatterns.SendToBack();
					tabControlPattern.BringToFront();
					fieldDefinitionControlStartingMultiplier.BringToFront();
					panelPatternStandard.BringToFront();
					break;

			}

			// Redraws only when no outer operation holds the flag. During tree synchronization the
			// flag is already true, so selections raised then do not redraw each time.
			if(!AllowRefreshGraph)
			{
				AllowRefreshGraph = true;
				RefreshGraph();
				AllowRefreshGraph = false;
			}

			// Runs whether or not the chart was redrawn, so New and Delete reflect the new
			// position and grid row.
			UpdateToolbarStatus();
		}

		/// <summary>
		/// Shares its logic with the other four collection controls through
		/// HandleCollectionFieldDefinitionControlPositionChanged.
		/// </summary>
		private void collectionFieldDefinitionControlPatterns_PositionChanged(object aobject, PositionEventArgs apea)
		{
			HandleCollectionFieldDefinitionControlPositionChanged();
		}

		private void collectionFieldDefinitionControlPatterns_ItemsChanged(object sender, Framework.Adapting.ItemsChangedEventArgs e)
		{
			HandleCollectionFieldDefinitionControlItemsChanged(e);
		}

		/// <summary>
		/// A sort or filter of the point grid redraws the chart directly, without checking
		/// AllowRefreshGraph.
		/// </summary>
		private void collectionFieldDefinitionControlPatterns_AfterSortFilter(object sender, EventArgs e)
		{
			RefreshGraph();
		}

		/// <summary>
		/// RefreshGraph reads this field's value to decide the stepwise style of the hourly chart,
		/// so a committed combo choice triggers a guarded redraw.
		/// </summary>
		private void fieldDefinitionControlPatternType_ComboSelectionCommitted(object sender, Framework.Adapting.ComboSelectionCommittedEventArgs e)
		{
			if(!AllowRefreshGraph)
			{
				AllowRefreshGraph = true;
				RefreshGraph();
				AllowRefreshGraph = false;
			}
		}

		/// <summary>
		/// Clicking the input box refreshes controls and validation only; it commits nothing.
		/// </summary>
		private void FdcStartingMultiplier_Click(object sender, EventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
			ValidateInput();
		}

		private void FdcStartTime_Click(object sender, EventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
			ValidateInput();
		}

		/// <summary>
		/// Entering the tree refreshes controls and revalidates, so the status bar matches the
		/// current pattern before another node is chosen.
		/// </summary>
		private void TreeViewControl_Enter(object sender, EventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
			ValidateInput();
		}

		/// <summary>
		/// One handler serves the inner grids of all five collection controls; see
		/// InitializeEvents.
		/// </summary>
		private void FlexGridControl_Enter(object sender, EventArgs e)
		{
			RefreshBoundControls(this, EventArgs.Empty);
			ValidateInput();
		}
		
		/// <summary>
		/// Each toolbar handler passes its own collection control to HandleButtonClick, which does
		/// all of the work.
		/// </summary>
		private void toolBarHourlyPattern_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			HandleButtonClick(collectionFieldDefinitionControlPatterns, e);
		}

		private void toolBarOperationalValve_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			HandleButtonClick(collectionFieldDefinitionControlOperationalValve, e);
		}

		private void toolBarValveRelativeClosure_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			HandleButtonClick(collectionFieldDefinitionControlValveRelativeClosure, e);
		}

		private void toolBarOperationalPump_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			HandleButtonClick(collectionFieldDefinitionControlOperationalPump, e);
		}

		private void toolBarOperationalTurbine_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			HandleButtonClick(collectionFieldDefinitionControlOperationalTurbine, e);
		}

		/// <summary>
		/// Shared by the standard, valve-closure and gate-opening starting fields. It commits
		/// before validating and redrawing, so both steps run after the commit.
		/// </summary>
		private void StartingMultiplier_ValueSet(object sender, EventArgs e)
		{
			CommitAll();
			ValidateInput();
			RefreshGraph();
		}

		/// <summary>
		/// Raised by the start time field definition; it commits, validates and redraws in the same
		/// order as the starting multiplier handler.
		/// </summary>
		private void StartTime_ValueSet(object sender, EventArgs e)
		{
			CommitAll();
			ValidateInput();
			RefreshGraph();
		}

		/// <summary>
		/// Type, starting multiplier and start time are editable only on the hourly tab. For
		/// example, index 1 (daily) makes all three read-only and index 0 makes them editable
		/// again. Both casts assume these field definitions derive from FieldDefinitionBase.
		/// </summary>
		private void tabControlPatterns_SelectedIndexChanged(object sender, EventArgs e)
		{
			((FieldDefinitionBase)fieldDefinitionControlPatternType.FieldDefinition).ReadOnly = tabControlPatterns.SelectedIndex != 0;
			((FieldDefinitionBase)fieldDefinitionControlStartingMultiplier.FieldDefinition).ReadOnly = tabControlPatterns.SelectedIndex != 0;
			((FieldDefinitionBase)fieldDefinitionControlStartTime.FieldDefinition).ReadOnly = tabControlPatterns.SelectedIndex != 0;
			// Refreshing after the read-only change lets the controls show the new editability;
			// the chart is then redrawn for the newly selected index.
			RefreshBoundControls(this, EventArgs.Empty);
			ValidateInput();
			RefreshGraph();
		}

		/// <summary>
		/// Grid moves redraw without the AllowRefreshGraph guard or the batching check that the
		/// collection controls use.
		/// </summary>
		private void flexGridControlDaily_PositionChanged(object aobject, PositionEventArgs apea)
		{
			HandleFlexGridControlPositionChanged();
		}

		private void flexGridControlMonthly_PositionChanged(object aobject, PositionEventArgs apea)
		{
			HandleFlexGridControlPositionChanged();
		}

		/// <summary>
		/// Only additions redraw the chart; all other change types from the daily and monthly grids
		/// are ignored.
		/// </summary>
		private void flexGridControlDaily_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
		{
			HandleFlexGridControlItemsChanged(e);
		}

		private void flexGridControlMonthly_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
		{
			HandleFlexGridControlItemsChanged(e);
		}
		
		/// <summary>
		/// The valve relative closure grids reuse the same two helpers as the daily and monthly
		/// grids.
		/// </summary>
		private void flexGridControlValveRelativeClosureDaily_PositionChanged(object aobject, PositionEventArgs apea)
		{
			HandleFlexGridControlPositionChanged();
		}

		private void flexGridControlValveRelativeClosureMonthly_PositionChanged(object aobject, PositionEventArgs apea)
		{
			HandleFlexGridControlPositionChanged();
		}

		private void flexGridControlValveRelativeClosureDaily_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
		{
			HandleFlexGridControlItemsChanged(e);
		}

		private void flexGridControlValveRelativeClosureMonthly_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
		{
			HandleFlexGridControlItemsChanged(e);
		}


		#endregion event handlers		

		#region event handling methods

		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			//- Pressing the Escape key in a grid causes exceptions to occur
			//- when the commit function is called.  So, by calling SelectNextControl( .., true, true, false, true )
			//- the grid will exit the edit mode and any pending edits (user added a new
			//- point by pressing a down key to create a new entry) will not occur
			//- since the grid was deselected.
			this.SelectNextControl(this, true, true, false, true);
			// Runs after focus has left the grid and before the base closing logic, so pending
			// grid values reach the model first.
			CommitAll();
			base.SyrofenForm_Closing(sender, e);
		}

		private void patternTreeViewUserControl_ToolbarClicked(object sender, System.EventArgs e)
		{
			//- Exit fdc and grid edit mode, which will cause pending edits to commit.
			//- NOTE: Must force HandleLeave to commit a valid value before model commit, since leave event is fired
			//- after model commit.
			this.SelectNextControl(this, true, true, false, true);
			collectionFieldDefinitionControlPatterns.HandleLeave();
			// Only the standard point control gets HandleLeave here, followed by a single commit
			// of the pattern editor model.
			PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Commit();
		}

		private void patternTreeViewUserControl_ReportStarted(object sender, System.EventArgs e)
		{
			//- Exit fdc and grid edit mode, which will cause pending edits to commit.
			this.SelectNextControl(this, true, true, false, true);
			// Holds the flag true until ReportEnded, so guarded handlers fired while the report
			// runs skip their redraws.
			AllowRefreshGraph = true;
		}

		/// <summary>
		/// Releases the hold taken in ReportStarted.
		/// </summary>
		private void patternTreeViewUserControl_ReportEnded(object sender, System.EventArgs e)
		{
			AllowRefreshGraph = false;
		}

		/// <summary>
		/// Suppresses guarded redraws and all RefreshBoundControls work for the span of a tree
		/// synchronization.
		/// </summary>
		private void patternTreeViewUserControl_SynchronizationStarted(object sender, System.EventArgs e)
		{
			AllowRefreshGraph = true;
			ShouldRefresh = false;
		}

		/// <summary>
		/// Restores both flags in the reverse order they were set and updates the toolbars once.
		/// The chart is not redrawn here.
		/// </summary>
		private void patternTreeViewUserControl_SynchronizationCompleted(object sender, System.EventArgs e)
		{
			ShouldRefresh = true;
			AllowRefreshGraph = false;
			UpdateToolbarStatus();
		}

		/// <summary>
		/// Valve, pump, turbine and relative closure controls route position, item and leave events
		/// to the same helpers as the standard point control.
		/// </summary>
		private void collectionFieldDefinitionControlOperationalValve_PositionChanged(object aobject, Framework.Adapting.PositionEventArgs apea)
		{
			HandleCollectionFieldDefinitionControlPositionChanged();
		}

		private void collectionFieldDefinitionControlOperationalValve_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
		{
			HandleCollectionFieldDefinitionControlItemsChanged(e);
		}

		/// <summary>
		/// As with the standard grid, a sort or filter redraws without the guard.
		/// </summary>
		private void collectionFieldDefinitionControlOperationalValve_AfterSortFilter(object sender, EventArgs e)
		{
			RefreshGraph();
		}

		private void collectionFieldDefinitionControlValveRelativeClosure_PositionChanged(object aobject, Framework.Adapting.PositionEventArgs apea)
		{
			HandleCollectionFieldDefinitionControlPositionChanged();
		}

		private void collectionFieldDefinitionControlValveRelativeClosure_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
		{
			HandleCollectionFieldDefinitionControlItemsChanged(e);
		}

		private void collectionFieldDefinitionControlValveRelativeClosure_AfterSortFilter(object sender, EventArgs e)
		{
			RefreshGraph();
		}

		private void collectionFieldDefinitionControlOperationalPump_PositionChanged(object aobject, Framework.Adapting.PositionEventArgs apea)
		{
			HandleCollectionFieldDefinitionControlPositionChanged();
		}

		private void collectionFieldDefinitionControlOperationalPump_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
		{
			HandleCollectionFieldDefinitionControlItemsChanged(e);
		}

		private void collectionFieldDefinitionControlOperationalPump_AfterSortFilter(object sender, EventArgs e)
		{
			RefreshGraph();
		}

		private void collectionFieldDefinitionControlOperationalTurbine_PositionChanged(object aobject, Framework.Adapting.PositionEventArgs apea)
		{
			HandleCollectionFieldDefinitionControlPositionChanged();
		}

		private void collectionFieldDefinitionControlOperationalTurbine_ItemsChanged(object aobject, Framework.Adapting.ItemsChangedEventArgs e)
		{
			HandleCollectionFieldDefinitionControlItemsChanged(e);
		}

		private void collectionFieldDefinitionControlOperationalTurbine_AfterSortFilter(object sender, EventArgs e)
		{
			RefreshGraph();
		}

		#endregion event handling methods

		#region event handling helper methods

		/// <summary>
		/// Shared response to a row move in any of the five point grids. It redraws at most once
		/// per move and always updates the toolbars.
		/// </summary>
		private void HandleCollectionFieldDefinitionControlPositionChanged()
		{
			var model = GetPatternCurveTableEditorModel();
			// A null model counts as not batching. While the table model batches events, the
			// redraw is skipped for every row move in the batch.
			bool batching = model != null && model.IsBatchingEvents;

			// Redraws only when not batching and no outer operation holds AllowRefreshGraph. The
			// flag is then raised, so handlers reached during the redraw skip their own redraws.
			if (!batching && !AllowRefreshGraph)
			{
				AllowRefreshGraph = true;

				//- We also do not want to show a dialog from the validation
				ShouldValidate = false;

				try
				{
					RefreshGraph();
				}
				finally
				{
					// The finally block restores validation even if RefreshGraph throws.
					ShouldValidate = true;
				}

				AllowRefreshGraph = false;
			}

			// Runs even when the redraw was skipped, so the Delete button follows the grid's
			// current row.
			UpdateToolbarStatus();

		}

        /// <summary>
        /// Redraws on every move in the daily, monthly or relative closure grids, then refreshes
        /// the toolbar state.
        /// </summary>
        private void HandleFlexGridControlPositionChanged()
        {
            RefreshGraph();
            UpdateToolbarStatus();
        }

        /// <summary>
        /// An addition to a point grid is validated first and then drawn. Removals and other change
        /// types do nothing here.
        /// </summary>
        private void HandleCollectionFieldDefinitionControlItemsChanged(Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == ItemChangeType.ItemsAdded)
            {
                ValidateInput();
                RefreshGraph();
            }
        }

        /// <summary>
        /// Unlike the collection helper, additions to these grids are redrawn without being
        /// validated.
        /// </summary>
        private void HandleFlexGridControlItemsChanged(Syrofen.Framework.Adapting.ItemsChangedEventArgs e)
        {
            if (e.ItemChangeType == ItemChangeType.ItemsAdded)
            {
                RefreshGraph();
            }
        }

        /// <summary>
        /// Carries out a New or Delete press on the given point grid. The table model is cast to
        /// CollectionElementTableEditorModelBase, which throws InvalidCastException if it is of
        /// another type.
        /// </summary>
        private void HandleButtonClick(Syrofen.Framework.Windows.Forms.Grid.Components.CollectionFieldDefinitionControl collectionFieldDefinitionControl, ToolBarButtonClickEventArgs e)
        {
            // The local is named as a table editor model, but it is the collection control's
            // CollectionTableModel.
            var collectionTableEditorModel = (CollectionElementTableEditorModelBase)collectionFieldDefinitionControl.CollectionTableModel;

            switch ((string)e.Button.Tag)
            {
                case "New":
                    // With no current row (position -1, as in an empty grid), the position is set
                    // to 0 before InsertNew is called.
                    if (collectionTableEditorModel.Position == -1)
                    {
                        collectionTableEditorModel.Position = 0;
                    }
                    collectionTableEditorModel.InsertNew();
                    break;
                case "Delete":
                    // Any exception from ending the cell edit is discarded, so the HandleLeave and
                    // delete steps below still run.
                    try
                    {
                        collectionFieldDefinitionControl.FlexGridControl.GridEndEdit();
                    }
                    catch { }
                    // HandleLeave runs after the cell edit ends and before the selected rows are
                    // deleted.
                    collectionFieldDefinitionControl.HandleLeave();
                    collectionFieldDefinitionControl.FlexGridControl.DeleteSelectedItems();
                    break;
                // The toolbars built here carry only "New" and "Delete", so this branch receives
                // no press from them.
                case "Refresh":
                default:
                    break;
            }
        }

        #endregion event handling helper methods

		#region helper methods

		/// <summary>
		/// Exposed to the tree control model as GraphImageDelegate in InitializeEvents; the object
		/// it returns depends on the pattern tab.
		/// </summary>
		private object GetGraphImage()
		{
			int selectedIndex = tabControlPatterns.SelectedIndex;

			switch(selectedIndex)
			{
				case 1:
				case 2:
					// Daily and monthly return a fresh chart control filled by
					// RefreshGraph(LineChartControl) and sized to 640 by 480. Filling it also
					// hides chartControlPattern on this form.
					DailyMonthlyPatternChartControl tempPatternChartControl = new DailyMonthlyPatternChartControl();
					RefreshGraph(tempPatternChartControl);
					tempPatternChartControl.Size = new Size(640, 480);
					return tempPatternChartControl;
				// The hourly tab returns the live chart itself, so the caller receives whatever
				// that chart shows at the moment.
				case 0:
					return chartControlPattern;
				// Any other index, such as -1 when no page is selected, yields null.
				default:
					return null;

			}
		}

		/// <summary>
		/// Exposed to the tree control model through GraphModelDelegate. Index 0 builds a new curve
		/// graph model on every call, while indexes 1 and 2 return the form model's stored daily
		/// and monthly models.
		/// </summary>
		private object GetGraphModel()
		{
			switch(tabControlPatterns.SelectedIndex)
			{
				case 0:
					// The model is built from the point list of whichever category the tree
					// currently has selected.
					return PatternEditorFormModel.GetNewPatternCurveGraphModel(GetCurrentPatternPoints());
				case 1:
					return PatternEditorFormModel.DailyGraphModel;
				case 2:
					return PatternEditorFormModel.MonthlyMultiplierGraphModel;
				default:
					return null;
			}
		}

		/// <summary>
		/// Maps the selected tree node's category to its collection control and returns that
		/// control's field list manager. This is the same mapping ValidateInput uses.
		/// </summary>
		private ICollectionFieldListManager GetCurrentPatternPoints()
		{
			var selectedTreeNodeModel = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SelectedNodeModel;
			ICollectionFieldListManager patternPtsList = null;
			switch((PatternCategoryEnum)selectedTreeNodeModel.Type)
			{
				case PatternCategoryEnum.OperationalPump:
					patternPtsList = (collectionFieldDefinitionControlOperationalPump.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					break;
				case PatternCategoryEnum.OperationalTurbine:
					patternPtsList = (collectionFieldDefinitionControlOperationalTurbine.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					break;
				case PatternCategoryEnum.OperationalValve:
					patternPtsList = (collectionFieldDefinitionControlOperationalValve.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					break;
				case PatternCategoryEnum.ValveRelativeClosure:
					patternPtsList = (collectionFieldDefinitionControlValveRelativeClosure.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					break;
				// The standard pattern grid serves every category other than the four special
				// ones.
				default:
					patternPtsList = (collectionFieldDefinitionControlPatterns.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					break;
			}
			return patternPtsList;
		}

		/// <summary>
		/// Fills a given chart, used by GetGraphImage for offscreen copies. It styles the chart
		/// with a white background and no shadow or bevel, then binds the daily or monthly model
		/// with stepwise lines and no legend. The header text is set after Refresh, and for tab
		/// index 0 or -1 only the styling is applied.
		/// </summary>
		private void RefreshGraph(LineChartControl chartControl)
		{
			chartControl.OverrideUserSettings = true;
			chartControl.IsComponentGraph = true;
			chartControl.Chart.BackColor = Color.White;
			chartControl.Chart.Panel.Color = Color.White;
			chartControl.Chart.Panel.Shadow.Visible = false;
			chartControl.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
			chartControl.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;

			// Indexes 1 and 2 differ only in the graph model they bind.
			switch(tabControlPatterns.SelectedIndex)
			{
				case 1:
					chartControl.Visible = true;
                    chartControlPattern.Visible = false;
					chartControl.ClearSeriesOnInitialization = true;
					chartControl.GraphModel = PatternEditorFormModel.DailyGraphModel;
					chartControl.IsStepWiseFormat = true;
					chartControl.Chart.Legend.Visible = false;
					chartControl.Chart.Panel.Color = Color.White;
					chartControl.Refresh();
					chartControl.Chart.Header.Text = PatternEditorFormModel.GetChartTitle(tabControlPatterns.SelectedIndex);
					break;
				case 2:
					chartControl.Visible = true;
                    chartControlPattern.Visible = false;
					chartControl.ClearSeriesOnInitialization = true;
					chartControl.GraphModel = PatternEditorFormModel.MonthlyMultiplierGraphModel;
					chartControl.IsStepWiseFormat = true;
					chartControl.Chart.Legend.Visible = false;
					chartControl.Chart.Panel.Color = Color.White;
					chartControl.Refresh();
					chartControl.Chart.Header.Text = PatternEditorFormModel.GetChartTitle(tabControlPatterns.SelectedIndex);
					break;
			}
		}

		/// <summary>
		/// Main chart update. It resets the form model's graph, then draws the hourly, daily or
		/// monthly chart for the selected tab, or empties the hourly chart when no stored pattern
		/// is selected. It does nothing in the designer.
		/// </summary>
		private void RefreshGraph()
		{
			if(DesignMode)
			{
				return;
			}

			// Runs before every redraw, including the path that ends with an empty chart.
			PatternEditorFormModel.ResetGraph();

			// An ElementId of zero or below means no stored pattern is current, and control falls
			// through to the clearing code below.
			if(PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.ElementId > 0)
			{
				switch(tabControlPatterns.SelectedIndex)
				{
					case 0:
						chartControlPattern.IsComponentGraph = true;
						chartControlPattern.OverrideUserSettings = true;
						chartControlPattern.Visible = true;
						chartControlPattern.ClearSeriesOnInitialization = true;
						dailyMonthlyPatternChartControl.Visible = false;
						chartControlPattern.GraphModel = PatternEditorFormModel.GetNewPatternCurveGraphModel(GetCurrentPatternPoints());
						// Stepwise drawing follows the pattern type field; any other format value
						// draws plain lines.
						chartControlPattern.IsStepWiseFormat = (PatternFormatEnum)fieldDefinitionControlPatternType.FieldDefinition.Value == PatternFormatEnum.Stepwise;
						chartControlPattern.Chart.Legend.Visible = false;
						chartControlPattern.Chart.Panel.Color = Color.White;
						chartControlPattern.Refresh();
						// The count is looked up by the current ElementId. Exactly one point turns
						// off the left axis's automatic maximum and sets its minimum to 0.
						if((int)PatternEditorFormModel.PatternCurveCount.GetValue(PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.ElementId) == 1)
						{
							//- When there is only one point allow the scale to start at 0
							chartControlPattern.Chart.Axes.Left.AutomaticMaximum = false;
							chartControlPattern.Chart.Axes.Left.Minimum = 0D;
						}
						else
						{
							// With zero or more than one point, a left axis whose maximum is at
							// most 1 gets a tick step of one tenth of CalcXYIncrement(4). For
							// example, if that call returns 0.2, the ticks fall every 0.02.
							double max = chartControlPattern.Chart.Axes.Left.Maximum;
							if(max <= 1D)
							{
								double inc = chartControlPattern.Chart.Axes.Left.CalcXYIncrement(4);
								chartControlPattern.Chart.Axes.Left.Increment = inc / 10;
							}

							// The same rule is applied to the bottom axis, based on its own
							// maximum.
							max = chartControlPattern.Chart.Axes.Bottom.Maximum;
							if(max <= 1D)
							{
								double inc = chartControlPattern.Chart.Axes.Bottom.CalcXYIncrement(4);
								chartControlPattern.Chart.Axes.Bottom.Increment = inc / 10;
							}

						}
						// The title is set after the axis changes, and a second Refresh repaints
						// with both in place.
						chartControlPattern.Chart.Header.Text = PatternEditorFormModel.GetChartTitle(tabControlPatterns.SelectedIndex);
						chartControlPattern.Refresh();
						break;
					case 1:
						dailyMonthlyPatternChartControl.IsComponentGraph = true;
						dailyMonthlyPatternChartControl.OverrideUserSettings = true;
						dailyMonthlyPatternChartControl.BackColor = Color.White;
						dailyMonthlyPatternChartControl.Chart.Panel.Color = Color.White;
						dailyMonthlyPatternChartControl.Chart.Panel.Shadow.Visible = false;
						dailyMonthlyPatternChartControl.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
						dailyMonthlyPatternChartControl.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
						// Turns the bottom axis labels to 90 degrees, which is the same setting
						// for daily and monthly.
						dailyMonthlyPatternChartControl.Chart.Axes.Bottom.Labels.Angle = 90;
						dailyMonthlyPatternChartControl.Visible = true;
						chartControlPattern.Visible = false;
						dailyMonthlyPatternChartControl.ClearSeriesOnInitialization = true;
						dailyMonthlyPatternChartControl.GraphModel = PatternEditorFormModel.DailyGraphModel;
						dailyMonthlyPatternChartControl.IsStepWiseFormat = true;
						dailyMonthlyPatternChartControl.Chart.Legend.Visible = false;
						dailyMonthlyPatternChartControl.Chart.Panel.Color = Color.White;
						dailyMonthlyPatternChartControl.Refresh();
						dailyMonthlyPatternChartControl.Chart.Header.Text = PatternEditorFormModel.GetChartTitle(tabControlPatterns.SelectedIndex);
						break;
					case 2:
						dailyMonthlyPatternChartControl.IsComponentGraph = true;
						dailyMonthlyPatternChartControl.OverrideUserSettings = true;
						dailyMonthlyPatternChartControl.BackColor = Color.White;
						dailyMonthlyPatternChartControl.Chart.Panel.Color = Color.White;
						dailyMonthlyPatternChartControl.Chart.Panel.Shadow.Visible = false;
						dailyMonthlyPatternChartControl.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
						dailyMonthlyPatternChartControl.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
						dailyMonthlyPatternChartControl.Chart.Axes.Bottom.Labels.Angle = 90;
						dailyMonthlyPatternChartControl.Visible = true;
						chartControlPattern.Visible = false;
						dailyMonthlyPatternChartControl.ClearSeriesOnInitialization = true;
						dailyMonthlyPatternChartControl.GraphModel = PatternEditorFormModel.MonthlyMultiplierGraphModel;
						dailyMonthlyPatternChartControl.IsStepWiseFormat = true;
						dailyMonthlyPatternChartControl.Chart.Legend.Visible = false;
						dailyMonthlyPatternChartControl.Chart.Panel.Color = Color.White;
						dailyMonthlyPatternChartControl.Refresh();
						dailyMonthlyPatternChartControl.Chart.Header.Text = PatternEditorFormModel.GetChartTitle(tabControlPatterns.SelectedIndex);
						break;

				}
				// Returning here skips the clearing code, which runs only when no stored pattern
				// is current.
				return;
			}
			
			if(statusBarPanelErrors.Text != "")
			{
				// Detaches the graph model, repaints and removes every series, which leaves the
				// hourly chart empty.
				chartControlPattern.GraphModel = null;
				chartControlPattern.Refresh();
				chartControlPattern.Chart.Series.Clear();
			}
			else
			{
				chartControlPattern.GraphModel = null;
				chartControlPattern.Refresh();
				chartControlPattern.Chart.Series.Clear();
			}
		}

		/// <summary>
		/// Checks the current pattern's points and writes the result to the status bar. It returns
		/// early while ShouldValidate is false, and it clears the status bar when no pattern is
		/// current.
		/// </summary>
		private void ValidateInput()
		{
			if(!ShouldValidate)
			{
				return;
			}

			// A negative editor position means no pattern is current; the status bar is emptied
			// and the points are not checked.
			if (PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position < 0)
			{
				statusBarPanelErrors.Icon = null;
				statusBarPanelErrors.Text = string.Empty;
				statusBarPanelErrors.ToolTipText = string.Empty;
				return;
			}

			var node = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SelectedNodeModel;

			ICollectionFieldListManager curvePtList = null;
			string countFieldDefName = null;
			string timeFieldDefName = null;
			// Only the standard pattern case keeps this true. The operational pump, turbine and
			// valve cases and the relative closure case set it to false.
			bool timeMustBeNonNegative = true;
			switch((PatternCategoryEnum)node.Type)
			{
				case PatternCategoryEnum.OperationalPump:
					curvePtList = (collectionFieldDefinitionControlOperationalPump.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					countFieldDefName = "TransientPumpCurveCount";
					timeFieldDefName = "TransientPumpCurve_TimeFromStart";
					timeMustBeNonNegative = false;
					break;
				case PatternCategoryEnum.OperationalTurbine:
					curvePtList = (collectionFieldDefinitionControlOperationalTurbine.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					countFieldDefName = "TransientTurbineCurveCount";
					timeFieldDefName = "TransientTurbineCurve_TimeFromStart";
					timeMustBeNonNegative = false;
					break;
				case PatternCategoryEnum.OperationalValve:
					curvePtList = (collectionFieldDefinitionControlOperationalValve.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					countFieldDefName = "TransientValveCurveCount";
					timeFieldDefName = "TransientValveCurve_TimeFromStart";
					timeMustBeNonNegative = false;
					break;
				case PatternCategoryEnum.ValveRelativeClosure:
					curvePtList = (collectionFieldDefinitionControlValveRelativeClosure.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					countFieldDefName = "ValveRelativeClosureCurveCount";
					timeFieldDefName = "ValveRelativeClosureCurve_TimeFromStart";
					timeMustBeNonNegative = false;
					break;
				default:
					curvePtList = (collectionFieldDefinitionControlPatterns.CollectionTableModel as CollectionElementTableEditorModelBase).CollectionFieldListManager;
					countFieldDefName = "PatternCurveCount";
					timeFieldDefName = "PatternCurve_TimeFromStart";
					timeMustBeNonNegative = true;
					break;
			}

			string valMessage;
			// Relative closure patterns use their own validator, which takes no sign flag. Every
			// other category goes through ValidatePattern with the flag set above.
			if(node.Type == (int)PatternCategoryEnum.ValveRelativeClosure)
			{
				valMessage = PatternEditorFormModel.ValidateValveRelativeClosurePattern(curvePtList, countFieldDefName, timeFieldDefName);;
			} 
			else 
			{
				valMessage = PatternEditorFormModel.ValidatePattern(curvePtList, timeMustBeNonNegative, countFieldDefName, timeFieldDefName);
			}

			// Any message other than the empty string sets the error icon, the text and the
			// tooltip; the empty string clears all three.
			if(valMessage != string.Empty)
			{
				statusBarPanelErrors.Icon = (Icon)GraphicResourceManager.Current["error"];
				statusBarPanelErrors.Text = valMessage;
				statusBarPanelErrors.ToolTipText = valMessage;
			}
			else
			{
				statusBarPanelErrors.Icon = null;
				statusBarPanelErrors.Text = string.Empty;
				statusBarPanelErrors.ToolTipText = string.Empty;
			}

		}
		
		/// <summary>
		/// Returns the table model of the point grid for the selected category, or null when that
		/// model is not a PatternCurveTableEditorModel.
		/// HandleCollectionFieldDefinitionControlPositionChanged uses the result to read
		/// IsBatchingEvents.
		/// </summary>
		private PatternCurveTableEditorModel GetPatternCurveTableEditorModel()
		{
			// When the standard point control is absent, the method returns null without
			// consulting the tree.
			if(collectionFieldDefinitionControlPatterns != null)
			{
				CollectionDomainFieldDefinitionBase colDFD = null;
				// A selected node picks the grid by category, using the same mapping as
				// GetCurrentPatternPoints.
				if(PatternEditorFormModel.PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SelectedNodeModel != null)
				{
					switch((PatternCategoryEnum)PatternEditorFormModel.PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SelectedNodeModel.Type)
					{
						case PatternCategoryEnum.OperationalValve:
							return collectionFieldDefinitionControlOperationalValve.FlexGridControl.TableModel as PatternCurveTableEditorModel;
						case PatternCategoryEnum.OperationalPump:
							return collectionFieldDefinitionControlOperationalPump.FlexGridControl.TableModel as PatternCurveTableEditorModel;
						case PatternCategoryEnum.OperationalTurbine:
							return collectionFieldDefinitionControlOperationalTurbine.FlexGridControl.TableModel as PatternCurveTableEditorModel;
						case PatternCategoryEnum.ValveRelativeClosure:
							return collectionFieldDefinitionControlValveRelativeClosure.FlexGridControl.TableModel as PatternCurveTableEditorModel;
						default:
							return collectionFieldDefinitionControlPatterns.FlexGridControl.TableModel as PatternCurveTableEditorModel;
					}
				}
				else
				{
					// With no node selected, the fallback is the value of the standard control's
					// collection field definition, if that value is a
					// PatternCurveTableEditorModel.
					colDFD = collectionFieldDefinitionControlPatterns.CollectionDomainFieldDefinition;
					if(colDFD != null)
					{
						return (colDFD.Value as PatternCurveTableEditorModel);
					}
				}
			}

			return null;
		}

		#endregion helper methods

        #region initialization

        /// <summary>
        /// Binds every control to the model. Field controls receive named binding definitions, the
        /// point controls receive named collection definitions, and the grids receive the daily and
        /// monthly table models. The method then enables the toolbars, hooks the starting-value
        /// events, loads the tree, validates once and sets up help.
        /// </summary>
        protected override void InitializeBindings()
        {
            fieldDefinitionControlStartTime.FieldDefinition = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.BindingFieldDefinitionNamed("IdahoPattern_PatternStartTime");
            fieldDefinitionControlStartingMultiplier.FieldDefinition = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.BindingFieldDefinitionNamed("IdahoPattern_PatternStartingMultiplier");
            fieldDefinitionControlPatternStartingMultiplerValveClosure.FieldDefinition
                = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.BindingFieldDefinitionNamed("IdahoPattern_PatternStartingRelativeClosure");
            fieldDefinitionControlPatternStartingMultiplierGateOpening.FieldDefinition
                = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.BindingFieldDefinitionNamed("IdahoPattern_PatternStartingGateOpening");
            fieldDefinitionControlPatternType.FieldDefinition = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.BindingFieldDefinitionNamed("PatternFormat");
            notesFieldDefinitionControlNotes.FieldDefinition = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.BindingFieldDefinitionNamed("Notes");

            // The list view must have its model assigned before BindToListViewModel is called.
            listViewControlLibrary.ListViewModel = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SynchronizationDetails;
            listViewControlLibrary.BindToListViewModel();

            collectionFieldDefinitionControlPatterns.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.FieldDefinitionNamed("PatternCurve");

            collectionFieldDefinitionControlOperationalValve.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.FieldDefinitionNamed("TransientValveCurve");

            collectionFieldDefinitionControlOperationalPump.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.FieldDefinitionNamed("TransientPumpCurve");

            collectionFieldDefinitionControlOperationalTurbine.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.FieldDefinitionNamed("TransientTurbineCurve");

            collectionFieldDefinitionControlValveRelativeClosure.CollectionDomainFieldDefinition =
                (CollectionDomainFieldDefinition)PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.FieldDefinitionNamed("ValveRelativeClosureCurve");

            // The standard and relative closure pairs of grids receive the same two table model
            // objects.
            flexGridControlDaily.TableModel = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.DailyMultiplierTableEditorModel;
            flexGridControlMonthly.TableModel = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.MonthlyMultiplierTableEditorModel;

            flexGridControlValveRelativeClosureDaily.TableModel = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.DailyMultiplierTableEditorModel;
            flexGridControlValveRelativeClosureMonthly.TableModel = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.MonthlyMultiplierTableEditorModel;

            chartControlPattern.GraphModel = null;
            chartControlPattern.ClearSeriesOnInitialization = true;
            // Toolbars are enabled only while a pattern is current. For example, editor position
            // -1 disables all five toolbars and, through the lines below, all ten buttons.
            toolBarHourlyPattern.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarOperationalPump.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarOperationalValve.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarOperationalTurbine.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarValveRelativeClosure.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonNew.Enabled = toolBarHourlyPattern.Enabled;
            toolBarButtonDelete.Enabled = toolBarHourlyPattern.Enabled;
            toolBarButtonNewPump.Enabled = toolBarOperationalPump.Enabled;
            toolBarButtonDeletePump.Enabled = toolBarOperationalPump.Enabled;
            toolBarButtonNewValve.Enabled = toolBarOperationalValve.Enabled;
            toolBarButtonDeleteValve.Enabled = toolBarOperationalValve.Enabled;
            toolBarButtonNewTurbine.Enabled = toolBarOperationalTurbine.Enabled;
            toolBarButtonDeleteTurbine.Enabled = toolBarOperationalTurbine.Enabled;
            toolBarButtonNewValveRelativeClosure.Enabled = toolBarValveRelativeClosure.Enabled;
            toolBarButtonDeleteValveRelativeClosure.Enabled = toolBarValveRelativeClosure.Enabled;


            // All three starting-value fields share one handler. DisposeEvents removes each of
            // these subscriptions when its field definition is not null.
            fieldDefinitionControlStartingMultiplier.FieldDefinition.ValueSet += StartingMultiplier_ValueSet;
            fieldDefinitionControlPatternStartingMultiplerValveClosure.FieldDefinition.ValueSet += StartingMultiplier_ValueSet;
            fieldDefinitionControlPatternStartingMultiplierGateOpening.FieldDefinition.ValueSet += StartingMultiplier_ValueSet;
            // The tree is loaded only after all controls have models, so any events it raises
            // while loading find them bound.
            patternTreeViewUserControl.LoadUserControl(PatternEditorFormModel.PatternTreeViewUserControlModel);

            ValidateInput();

			InitializeHelpEx(buttonHelp, FormModel.HelpId);

            // The operational page is removed when the loaded tree control reports that it does
            // not support transient patterns.
            if (!patternTreeViewUserControl.SupportsTransientPatterns)
            {
                tabControlOperationalPatterns.TabPages.Remove(tabPageOperationalPattern);
            }
        }

        /// <summary>
        /// Hooks model and control events to the handlers above. DisposeEvents undoes these
        /// subscriptions along with the three ValueSet subscriptions made in InitializeBindings.
        /// </summary>
        protected override void InitializeEvents()
        {
            PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.PositionChanged += PatternEditorModel_PositionChanged;
            // PositionChanged is hooked before the initially highlighted pattern is selected, and
            // the other events only afterwards. A position change raised by that selection
            // therefore reaches this form, while events from the other sources during it do not.
            PatternEditorFormModel.PatternTreeViewUserControlModel.PatternTreeViewEditorModel.SelectPatternNodeModelById(PatternEditorFormModel.PatternTreeViewUserControlModel.InitiallyHighlightedPatternId);

            PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.FormatChanged += PatternEditorModel_FormatChanged;
            PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.ItemsChanged += PatternEditorModel_ItemsChanged;
            collectionFieldDefinitionControlPatterns.PositionChanged += collectionFieldDefinitionControlPatterns_PositionChanged;
            collectionFieldDefinitionControlPatterns.ItemsChanged += collectionFieldDefinitionControlPatterns_ItemsChanged;
            collectionFieldDefinitionControlPatterns.AfterSortFilter += collectionFieldDefinitionControlPatterns_AfterSortFilter;
            collectionFieldDefinitionControlPatterns.Leave += collectionFieldDefinitionControlPatterns_Leave;

            collectionFieldDefinitionControlOperationalValve.PositionChanged += collectionFieldDefinitionControlOperationalValve_PositionChanged;
            collectionFieldDefinitionControlOperationalValve.ItemsChanged += collectionFieldDefinitionControlOperationalValve_ItemsChanged;
            collectionFieldDefinitionControlOperationalValve.AfterSortFilter += collectionFieldDefinitionControlOperationalValve_AfterSortFilter;
            collectionFieldDefinitionControlOperationalValve.Leave += collectionFieldDefinitionControlOperationalValve_Leave;

            collectionFieldDefinitionControlOperationalPump.PositionChanged += collectionFieldDefinitionControlOperationalPump_PositionChanged;
            collectionFieldDefinitionControlOperationalPump.ItemsChanged += collectionFieldDefinitionControlOperationalPump_ItemsChanged;
            collectionFieldDefinitionControlOperationalPump.AfterSortFilter += collectionFieldDefinitionControlOperationalPump_AfterSortFilter;
            collectionFieldDefinitionControlOperationalPump.Leave += collectionFieldDefinitionControlOperationalPump_Leave;

            collectionFieldDefinitionControlOperationalTurbine.PositionChanged += collectionFieldDefinitionControlOperationalTurbine_PositionChanged;
            collectionFieldDefinitionControlOperationalTurbine.ItemsChanged += collectionFieldDefinitionControlOperationalTurbine_ItemsChanged;
            collectionFieldDefinitionControlOperationalTurbine.AfterSortFilter += collectionFieldDefinitionControlOperationalTurbine_AfterSortFilter;
            collectionFieldDefinitionControlOperationalTurbine.Leave += collectionFieldDefinitionControlOperationalTurbine_Leave;

            collectionFieldDefinitionControlValveRelativeClosure.PositionChanged += collectionFieldDefinitionControlValveRelativeClosure_PositionChanged;
            collectionFieldDefinitionControlValveRelativeClosure.ItemsChanged += collectionFieldDefinitionControlValveRelativeClosure_ItemsChanged;
            collectionFieldDefinitionControlValveRelativeClosure.AfterSortFilter += collectionFieldDefinitionControlValveRelativeClosure_AfterSortFilter;
            collectionFieldDefinitionControlValveRelativeClosure.Leave += collectionFieldDefinitionControlValveRelativeClosure_Leave;

            fieldDefinitionControlPatternType.ComboSelectionCommitted += fieldDefinitionControlPatternType_ComboSelectionCommitted;

            // Hooks the controls' ActiveInputControl at this moment; DisposeEvents unhooks it only
            // if it is still not null.
            fieldDefinitionControlStartingMultiplier.ActiveInputControl.Click += FdcStartingMultiplier_Click;
            fieldDefinitionControlStartTime.ActiveInputControl.Click += FdcStartTime_Click;
            fieldDefinitionControlStartTime.FieldDefinition.ValueSet += StartTime_ValueSet;

            patternTreeViewUserControl.TreeView.Enter += TreeViewControl_Enter;

            collectionFieldDefinitionControlPatterns.FlexGridControl.Enter += FlexGridControl_Enter;
            collectionFieldDefinitionControlOperationalValve.FlexGridControl.Enter += FlexGridControl_Enter;
            collectionFieldDefinitionControlOperationalPump.FlexGridControl.Enter += FlexGridControl_Enter;
            collectionFieldDefinitionControlOperationalTurbine.FlexGridControl.Enter += FlexGridControl_Enter;
            collectionFieldDefinitionControlValveRelativeClosure.FlexGridControl.Enter += FlexGridControl_Enter;

            flexGridControlDaily.PositionChanged += flexGridControlDaily_PositionChanged;
            flexGridControlDaily.ItemsChanged += flexGridControlDaily_ItemsChanged;
            flexGridControlMonthly.PositionChanged += flexGridControlMonthly_PositionChanged;
            flexGridControlMonthly.ItemsChanged += flexGridControlMonthly_ItemsChanged;

            flexGridControlValveRelativeClosureDaily.PositionChanged += flexGridControlValveRelativeClosureDaily_PositionChanged;
            flexGridControlValveRelativeClosureDaily.ItemsChanged += flexGridControlValveRelativeClosureDaily_ItemsChanged;
            flexGridControlValveRelativeClosureMonthly.PositionChanged += flexGridControlValveRelativeClosureMonthly_PositionChanged;
            flexGridControlValveRelativeClosureMonthly.ItemsChanged += flexGridControlValveRelativeClosureMonthly_ItemsChanged;

            // Lets the tree control model request the current chart object or graph model from
            // this form; both delegates use GraphImageDelegate.
            PatternEditorFormModel.PatternTreeViewUserControlModel.GraphImageDelegate = new GraphImageDelegate(GetGraphImage);
            PatternEditorFormModel.PatternTreeViewUserControlModel.GraphModelDelegate = new GraphImageDelegate(GetGraphModel);

            // The notes control commits on Validated rather than on Leave, unlike the point grids.
            notesFieldDefinitionControlNotes.Validated += notesFieldDefinitionControlNotes_Validated;
        }

        /// <summary>
        /// Base texts are applied first, and then this form's own strings override them. Each
        /// lookup key is a control name or a fixed key.
        /// </summary>
        protected override void InitializeText()
        {
            base.InitializeText();
            this.Text = TextManager.Current[this.Name];

            buttonClose.Text = TextManager.Current[this.buttonClose.Name];
            buttonHelp.Text = TextManager.Current[this.buttonHelp.Name];
            toolBarButtonNew.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolBarButtonDelete.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            toolBarButtonNewValve.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolBarButtonDeleteValve.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            toolBarButtonNewPump.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolBarButtonDeletePump.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            toolBarButtonNewTurbine.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolBarButtonDeleteTurbine.ToolTipText = TextManager.Current["toolBarButtonDelete"];
            toolBarButtonNewValveRelativeClosure.ToolTipText = TextManager.Current["toolBarButtonNew"];
            toolBarButtonDeleteValveRelativeClosure.ToolTipText = TextManager.Current["toolBarButtonDelete"];

            //- tabPage strings
            this.tabPageDailyPattern.Text = TextManager.Current["tabPageDailyPattern.Text"];
            this.tabPageDailyPattern.ToolTipText = TextManager.Current["tabPageDailyPattern.Text"];
            this.tabPageMonthlyPattern.Text = TextManager.Current["tabPageMonthlyPattern.Text"];
            this.tabPageMonthlyPattern.ToolTipText = TextManager.Current["tabPageMonthlyPattern.Text"];
            this.tabPageHourlyPattern.Text = TextManager.Current["tabPageHourlyPattern.Text"];
            this.tabPageHourlyPattern.ToolTipText = TextManager.Current["tabPageHourlyPattern.Text"];
            // The relative closure pages reuse the daily and monthly keys, and each tab's tooltip
            // uses the same key as its text.
            this.tabPageValveRelativeClosureDailyPattern.Text = TextManager.Current["tabPageDailyPattern.Text"];
            this.tabPageValveRelativeClosureDailyPattern.ToolTipText = TextManager.Current["tabPageDailyPattern.Text"];
            this.tabPageValveRelativeClosureMonthlyPattern.Text = TextManager.Current["tabPageMonthlyPattern.Text"];
            this.tabPageValveRelativeClosureMonthlyPattern.ToolTipText = TextManager.Current["tabPageMonthlyPattern.Text"];
        }

        /// <summary>
        /// One image list is shared by all five toolbars. Image indexes follow the order of Add
        /// calls, so inserting an image before "delete" would shift every button's picture.
        /// </summary>
        protected override void InitializeVisually()
        {
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["refresh"]);

            toolBarHourlyPattern.ImageList = imageList;
            // Index 0 is the "new" icon and 1 is "delete"; every toolbar below uses the same pair.
            toolBarButtonNew.ImageIndex = 0;
            toolBarButtonDelete.ImageIndex = 1;

            toolBarOperationalValve.ImageList = imageList;
            toolBarButtonNewValve.ImageIndex = 0;
            toolBarButtonDeleteValve.ImageIndex = 1;

            toolBarOperationalPump.ImageList = imageList;
            toolBarButtonNewPump.ImageIndex = 0;
            toolBarButtonDeletePump.ImageIndex = 1;

            toolBarOperationalTurbine.ImageList = imageList;
            toolBarButtonNewTurbine.ImageIndex = 0;
            toolBarButtonDeleteTurbine.ImageIndex = 1;

            toolBarValveRelativeClosure.ImageList = imageList;
            toolBarButtonNewValveRelativeClosure.ImageIndex = 0;
            toolBarButtonDeleteValveRelativeClosure.ImageIndex = 1;

            // Sets the form's own icon from the same graphic resource store.
            Icon = (Icon)GraphicResourceManager.Current["pattern"];
        }

        /// <summary>
        /// Detaches what InitializeEvents and InitializeBindings attached. Any new subscription
        /// added there needs a matching removal here.
        /// </summary>
        protected override void DisposeEvents()
        {
            // The flag is set before unhooking, so a repeated call returns at once.
            if (!EventsDisposed)
            {
                EventsDisposed = true;

                // Model events are removed only when the whole model chain is still present.
                if (PatternEditorFormModel != null && PatternEditorFormModel.PatternTreeViewUserControlModel != null && PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel != null)
                {
                    PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.PositionChanged -= PatternEditorModel_PositionChanged;
                    PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.FormatChanged -= PatternEditorModel_FormatChanged;
                    PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.ItemsChanged -= PatternEditorModel_ItemsChanged;
                }

                collectionFieldDefinitionControlPatterns.PositionChanged -= collectionFieldDefinitionControlPatterns_PositionChanged;
                collectionFieldDefinitionControlPatterns.ItemsChanged -= collectionFieldDefinitionControlPatterns_ItemsChanged;
                collectionFieldDefinitionControlPatterns.AfterSortFilter -= collectionFieldDefinitionControlPatterns_AfterSortFilter;
                collectionFieldDefinitionControlPatterns.Leave -= collectionFieldDefinitionControlPatterns_Leave;

                collectionFieldDefinitionControlOperationalValve.PositionChanged -= collectionFieldDefinitionControlOperationalValve_PositionChanged;
                collectionFieldDefinitionControlOperationalValve.ItemsChanged -= collectionFieldDefinitionControlOperationalValve_ItemsChanged;
                collectionFieldDefinitionControlOperationalValve.AfterSortFilter -= collectionFieldDefinitionControlOperationalValve_AfterSortFilter;
                collectionFieldDefinitionControlOperationalValve.Leave -= collectionFieldDefinitionControlOperationalValve_Leave;

                collectionFieldDefinitionControlOperationalPump.PositionChanged -= collectionFieldDefinitionControlOperationalPump_PositionChanged;
                collectionFieldDefinitionControlOperationalPump.ItemsChanged -= collectionFieldDefinitionControlOperationalPump_ItemsChanged;
                collectionFieldDefinitionControlOperationalPump.AfterSortFilter -= collectionFieldDefinitionControlOperationalPump_AfterSortFilter;
                collectionFieldDefinitionControlOperationalPump.Leave -= collectionFieldDefinitionControlOperationalPump_Leave;

                collectionFieldDefinitionControlOperationalTurbine.PositionChanged -= collectionFieldDefinitionControlOperationalTurbine_PositionChanged;
                collectionFieldDefinitionControlOperationalTurbine.ItemsChanged -= collectionFieldDefinitionControlOperationalTurbine_ItemsChanged;
                collectionFieldDefinitionControlOperationalTurbine.AfterSortFilter -= collectionFieldDefinitionControlOperationalTurbine_AfterSortFilter;
                collectionFieldDefinitionControlOperationalTurbine.Leave -= collectionFieldDefinitionControlOperationalTurbine_Leave;

                collectionFieldDefinitionControlValveRelativeClosure.PositionChanged -= collectionFieldDefinitionControlValveRelativeClosure_PositionChanged;
                collectionFieldDefinitionControlValveRelativeClosure.ItemsChanged -= collectionFieldDefinitionControlValveRelativeClosure_ItemsChanged;
                collectionFieldDefinitionControlValveRelativeClosure.AfterSortFilter -= collectionFieldDefinitionControlValveRelativeClosure_AfterSortFilter;
                collectionFieldDefinitionControlValveRelativeClosure.Leave -= collectionFieldDefinitionControlValveRelativeClosure_Leave;

                fieldDefinitionControlPatternType.ComboSelectionCommitted -= fieldDefinitionControlPatternType_ComboSelectionCommitted;

                // These removals go through field definitions and input controls that may already
                // be gone, so each one is checked for null first.
                if (fieldDefinitionControlStartingMultiplier.ActiveInputControl != null)
                {
                    fieldDefinitionControlStartingMultiplier.ActiveInputControl.Click -= FdcStartingMultiplier_Click;
                }
                if (fieldDefinitionControlStartingMultiplier.FieldDefinition != null)
                {
                    fieldDefinitionControlStartingMultiplier.FieldDefinition.ValueSet -= StartingMultiplier_ValueSet;
                }
                if (fieldDefinitionControlPatternStartingMultiplerValveClosure.FieldDefinition != null)
                {
                    fieldDefinitionControlPatternStartingMultiplerValveClosure.FieldDefinition.ValueSet -= StartingMultiplier_ValueSet;
                }
                if (fieldDefinitionControlPatternStartingMultiplierGateOpening.FieldDefinition != null)
                {
                    fieldDefinitionControlPatternStartingMultiplierGateOpening.FieldDefinition.ValueSet -= StartingMultiplier_ValueSet;
                }
                if (fieldDefinitionControlStartTime.ActiveInputControl != null)
                {
                    fieldDefinitionControlStartTime.ActiveInputControl.Click -= FdcStartTime_Click;
                }
                if (fieldDefinitionControlStartTime.FieldDefinition != null)
                {
                    fieldDefinitionControlStartTime.FieldDefinition.ValueSet -= StartTime_ValueSet;
                }

                patternTreeViewUserControl.TreeView.Enter -= TreeViewControl_Enter;

                collectionFieldDefinitionControlPatterns.FlexGridControl.Enter -= FlexGridControl_Enter;
                collectionFieldDefinitionControlOperationalValve.FlexGridControl.Enter -= FlexGridControl_Enter;
                collectionFieldDefinitionControlOperationalPump.FlexGridControl.Enter -= FlexGridControl_Enter;
                collectionFieldDefinitionControlOperationalTurbine.FlexGridControl.Enter -= FlexGridControl_Enter;
                collectionFieldDefinitionControlValveRelativeClosure.FlexGridControl.Enter -= FlexGridControl_Enter;

                flexGridControlDaily.PositionChanged -= flexGridControlDaily_PositionChanged;
                flexGridControlDaily.ItemsChanged -= flexGridControlDaily_ItemsChanged;
                flexGridControlMonthly.PositionChanged -= flexGridControlMonthly_PositionChanged;
                flexGridControlMonthly.ItemsChanged -= flexGridControlMonthly_ItemsChanged;

                flexGridControlValveRelativeClosureDaily.PositionChanged -= flexGridControlValveRelativeClosureDaily_PositionChanged;
                flexGridControlValveRelativeClosureDaily.ItemsChanged -= flexGridControlValveRelativeClosureDaily_ItemsChanged;
                flexGridControlValveRelativeClosureMonthly.PositionChanged -= flexGridControlValveRelativeClosureMonthly_PositionChanged;
                flexGridControlValveRelativeClosureMonthly.ItemsChanged -= flexGridControlValveRelativeClosureMonthly_ItemsChanged;

                notesFieldDefinitionControlNotes.Validated -= notesFieldDefinitionControlNotes_Validated;
            }
        }

        /// <summary>
        /// Repaints all field, collection and grid controls from the model and resets the enabled
        /// state of every toolbar and grid. It does nothing while ShouldRefresh is false during
        /// tree synchronization.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            // The early return also skips UpdateToolbarStatus, so the toolbars are updated again
            // in SynchronizationCompleted.
            if(!ShouldRefresh)
            {
                return;
            }

            fieldDefinitionControlPatternType.RefreshControls();
            fieldDefinitionControlStartingMultiplier.RefreshControls();
            fieldDefinitionControlPatternStartingMultiplerValveClosure.RefreshControls();
            fieldDefinitionControlPatternStartingMultiplierGateOpening.RefreshControls();
            fieldDefinitionControlStartTime.RefreshControls();
            notesFieldDefinitionControlNotes.RefreshControls();

            collectionFieldDefinitionControlPatterns.RefeshControls();
            collectionFieldDefinitionControlOperationalValve.RefeshControls();
            collectionFieldDefinitionControlOperationalPump.RefeshControls();
            collectionFieldDefinitionControlOperationalTurbine.RefeshControls();
            collectionFieldDefinitionControlValveRelativeClosure.RefeshControls();
            // These settings enable Delete whenever New is enabled; UpdateToolbarStatus at the end
            // then narrows Delete further.
            toolBarHourlyPattern.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarOperationalPump.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarOperationalValve.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarOperationalTurbine.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarValveRelativeClosure.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonNew.Enabled = toolBarHourlyPattern.Enabled;
            toolBarButtonDelete.Enabled = toolBarHourlyPattern.Enabled;
            toolBarButtonNewPump.Enabled = toolBarOperationalPump.Enabled;
            toolBarButtonDeletePump.Enabled = toolBarOperationalPump.Enabled;
            toolBarButtonNewValve.Enabled = toolBarOperationalValve.Enabled;
            toolBarButtonDeleteValve.Enabled = toolBarOperationalValve.Enabled;
            toolBarButtonNewTurbine.Enabled = toolBarOperationalTurbine.Enabled;
            toolBarButtonDeleteTurbine.Enabled = toolBarOperationalTurbine.Enabled;
            toolBarButtonNewValveRelativeClosure.Enabled = toolBarValveRelativeClosure.Enabled;
            toolBarButtonDeleteValveRelativeClosure.Enabled = toolBarValveRelativeClosure.Enabled;

            // The grids are usable only while a pattern is current, following the same position
            // rule as the toolbars.
            flexGridControlDaily.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            flexGridControlMonthly.Enabled = flexGridControlDaily.Enabled;
            flexGridControlValveRelativeClosureDaily.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            flexGridControlValveRelativeClosureMonthly.Enabled = flexGridControlValveRelativeClosureDaily.Enabled;

            // A full grid refresh happens only for enabled grids, so nothing is reloaded while no
            // pattern is current.
            if(flexGridControlDaily.Enabled)
            {
                flexGridControlDaily.FullRefresh();
                flexGridControlMonthly.FullRefresh();
            }

            if (flexGridControlValveRelativeClosureDaily.Enabled)
            {
                flexGridControlValveRelativeClosureDaily.FullRefresh();
                flexGridControlValveRelativeClosureMonthly.FullRefresh();
            }

            // Runs last, so its stricter Delete rule is the one that remains in effect.
            UpdateToolbarStatus();

        }

        /// <summary>
        /// New needs a current pattern. Delete also needs a current row in its own grid; for
        /// example, a selected pattern with an empty point grid (row -1) enables New and disables
        /// Delete.
        /// </summary>
        protected void UpdateToolbarStatus()
        {
            toolBarHourlyPattern.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonNew.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            // Every Delete button checks the row position of its own collection control, not that
            // of the visible grid.
            toolBarButtonDelete.Enabled = (PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1 && collectionFieldDefinitionControlPatterns.CollectionTableModel.Position > -1);
            toolBarOperationalPump.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonNewPump.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonDeletePump.Enabled = (PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1 && collectionFieldDefinitionControlOperationalPump.CollectionTableModel.Position > -1);
            toolBarOperationalValve.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonNewValve.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonDeleteValve.Enabled = (PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1 && collectionFieldDefinitionControlOperationalValve.CollectionTableModel.Position > -1);
            toolBarOperationalTurbine.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonNewTurbine.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonDeleteTurbine.Enabled = (PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1 && collectionFieldDefinitionControlOperationalTurbine.CollectionTableModel.Position > -1);
            toolBarValveRelativeClosure.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonNewValveRelativeClosure.Enabled = PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1;
            toolBarButtonDeleteValveRelativeClosure.Enabled = (PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Position > -1 && collectionFieldDefinitionControlValveRelativeClosure.CollectionTableModel.Position > -1);
        }

        #endregion

        #region save and load UI

        /// <summary>
        /// Saves the three panel rectangles under their control names and then the window bounds.
        /// LoadSettings finds the panels again by these names.
        /// </summary>
        protected override void SaveSettings()
        {
            // The capacity of 3 matches the three panels stored below.
            IList controlSettings = new ArrayList(3);
            controlSettings.Add(new ControlSettingsElement(panelLeft.Name, panelLeft.Left, panelLeft.Top, panelLeft.Width, panelLeft.Height));
            controlSettings.Add(new ControlSettingsElement(panelRightTop.Name, panelRightTop.Left, panelRightTop.Top, panelRightTop.Width, panelRightTop.Height));
            controlSettings.Add(new ControlSettingsElement(panelRightBottom.Name, panelRightBottom.Left, panelRightBottom.Top, panelRightBottom.Width, panelRightBottom.Height));
            FormModel.FormSettings.AddControls(controlSettings);
            // The last argument records whether the window is maximized.
            FormModel.SaveFormSettings(Left, Top, Width, Height, (WindowState == FormWindowState.Maximized));
        }

        /// <summary>
        /// Restores the window position and size and the three panels from stored settings, then
        /// resizes the tab and point controls whatever the outcome.
        /// </summary>
        protected override void LoadSettings()
        {
            if (!DesignMode)
            {
                IsLoading = true;
                try
                {
                    FormSettingsStorageElement settings = FormModel.LoadFormSettings();

                    if (settings != null)
                    {
                        // A stored height of zero or less counts as no saved window bounds, and
                        // the window keeps its designed position and size.
                        if (settings.Height > 0)
                        {
                            Location = new Point(settings.Left, settings.Top);
                            // Won't be able to find the dialog if it is off the visible screen. Set this back to default
                            if (!IsOnScreen(Location))
                            {
                                // A location that IsOnScreen rejects is replaced by the top-left
                                // corner of the primary screen's working area.
                                Location = new System.Drawing.Point(Screen.PrimaryScreen.WorkingArea.Left,
                                Screen.PrimaryScreen.WorkingArea.Top);
                            }
                            Size = new Size(settings.Width, settings.Height);
                        }

                        ControlSettingsElement leftPanelSettings = settings.GetControl(panelLeft.Name);
                        ControlSettingsElement rTopPanelSettings = settings.GetControl(panelRightTop.Name);
                        ControlSettingsElement rBottomPanelSettings = settings.GetControl(panelRightBottom.Name);

                        // Panels are restored only when all three stored entries are found, so a
                        // partial set leaves the designed layout in place.
                        if (leftPanelSettings != null && rTopPanelSettings != null && rBottomPanelSettings != null)
                        {
                            panelLeft.Left = leftPanelSettings.Left;
                            panelLeft.Top = leftPanelSettings.Top;
                            panelLeft.Width = leftPanelSettings.Width;
                            panelLeft.Height = leftPanelSettings.Height;

                            panelRightTop.Left = rTopPanelSettings.Left;
                            panelRightTop.Top = rTopPanelSettings.Top;
                            panelRightTop.Width = rTopPanelSettings.Width;
                            panelRightTop.Height = rTopPanelSettings.Height;

                            panelRightBottom.Left = rBottomPanelSettings.Left;
                            panelRightBottom.Top = rBottomPanelSettings.Top;
                            panelRightBottom.Width = rBottomPanelSettings.Width;
                            panelRightBottom.Height = rBottomPanelSettings.Height;
                        }
                    }
                }
                finally
                {
                    // These widths are set in the finally block, so they apply even when reading
                    // the settings fails. The point controls take their widths from the daily tab
                    // pages.
                    IsLoading = false;

                    tabControlPatterns.Width = tabPagePattern.Width;
                    collectionFieldDefinitionControlPatterns.Width = tabPageDailyPattern.Width;
                    collectionFieldDefinitionControlOperationalValve.Width = tabPageDailyPattern.Width;
                    collectionFieldDefinitionControlOperationalPump.Width = tabPageDailyPattern.Width;
                    collectionFieldDefinitionControlOperationalTurbine.Width = tabPageDailyPattern.Width;
                    collectionFieldDefinitionControlValveRelativeClosure.Width = tabPageValveRelativeClosureDailyPattern.Width;
                }
            }
        }

        #endregion

        #region common methods

        #region Commit

        /// <summary>
        /// Pushes pending values out of all five point controls and then commits the pattern editor
        /// model once. The order matters, because HandleLeave must run before the model commit.
        /// </summary>
        private void CommitAll()
        {
            // If we do not force the fdc HandleLeave to be called,
            // we could lose a validation message.
            collectionFieldDefinitionControlPatterns.HandleLeave();
            collectionFieldDefinitionControlOperationalValve.HandleLeave();
            collectionFieldDefinitionControlOperationalPump.HandleLeave();
            collectionFieldDefinitionControlOperationalTurbine.HandleLeave();
            collectionFieldDefinitionControlValveRelativeClosure.HandleLeave();

            // A single commit covers everything the five HandleLeave calls pushed into the model.
            PatternEditorFormModel.PatternTreeViewUserControlModel.PatternEditorModel.Commit();

        }
        #endregion

        #endregion common methods

    }
}
