/*
 * A Windows Forms window that charts calculation summary results for a set of scenarios in one
 * pressure subnetwork, with a scenario animation toolbar and a draggable time-step line.
 * InitializeBindings, and later FullRefresh, take the graph model from the form model and hand it
 * to the chart control. They then reload the animation toolbar, subscribe to graph-selection and
 * scenario events, and rebuild the selection from the graph element's selected scenario IDs.
 * Scenario events move the progress line and pass the chart a time-step time from a lazily loaded
 * array. Project events retitle the form or close it, and toolbar buttons and menu items share
 * handlers keyed by button Tag strings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.Scenarios;
using Syrofen.Water.Forms.EditorModel.Scenarios;
using Syrofen.Drawing.Resources;
using Steema.TeeChart;
using Steema.TeeChart.Tools;

namespace Syrofen.Water.Forms.Forms.Scenarios {

	public class PressureCalculationResultsSummaryGraphViewerForm : SyrofenForm {
		
		#region Class Data

		/// <summary>
		/// Starts true and is reset by both project handlers to whether the event's project is the
		/// one captured in m_ProjectThatsOwnsThisGraph.
		/// </summary>
		private bool                   m_IsProjectActive = true;
		
		//The Time it takes to get these results, len
		private double[]               m_TimeStepTimes;
		/// <summary>
		/// Snapshot of the form model's CurrentProject, taken on each bind and each FullRefresh;
		/// the project handlers compare against it by reference.
		/// </summary>
		private IDomainProject         m_ProjectThatsOwnsThisGraph;

		private System.Windows.Forms.ToolBar                          toolBarChart;
		private System.Windows.Forms.ToolBarButton                    toolBarButtonGraphSeries;
		private System.Windows.Forms.ToolBarButton                    toolBarButtonSettings;
		private System.Windows.Forms.ToolBarButton                    toolBarButtonSep;
		private System.Windows.Forms.ToolBarButton                    toolBarButtonPrint;
		private System.Windows.Forms.ToolBarButton                    toolBarButtonPrintPreview;
		private System.Windows.Forms.ToolBarButton                    toolBarButtonCopy;
		private System.Windows.Forms.ToolBarButton                    toolBarButtonZoomExtents;
		private System.Windows.Forms.ToolBarButton                    toolBarButtonZoom;
		private System.Windows.Forms.ToolBarButton                    toolBarButtonSep2;
		/// <summary>
		/// Unloaded and reloaded on each bind; its TimeStepValue and TimeStepMaximumValue drive the
		/// position of the progress line.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Components.ScenarioAnimationToolbarControl scenarioAnimationToolbarControl;
		/// <summary>
		/// Its GraphModel is read back through the GraphModel property as a
		/// PressureCalculationResultsSummaryGraphModel, so anything assigned to it must be that
		/// type.
		/// </summary>
		private Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControl;
		/// <summary>
		/// Drop-down menu of the Settings toolbar button; its items use the same click handlers as
		/// the matching right-click menu items.
		/// </summary>
		private System.Windows.Forms.ContextMenu      contextMenuSettings;
		protected System.Windows.Forms.MenuItem       menuItemSettingsChartOptions;
		protected System.Windows.Forms.MenuItem       menuItemSettingsTitle;
		protected System.Windows.Forms.MenuItem       menuItemSettingsLegend;
		protected System.Windows.Forms.MenuItem       menuItemSettingsDetailedLabels;
		/// <summary>
		/// Shown by GraphViewerControl_MouseUp on a right click inside the chart.
		/// </summary>
		private System.Windows.Forms.ContextMenu      contextMenuChartControl;
		protected System.Windows.Forms.MenuItem       menuItemChartControlGraphSeriesOptions;
		protected System.Windows.Forms.MenuItem       menuItemChartControlSeperator1;
		protected System.Windows.Forms.MenuItem       menuItemChartControlChartOptions;
		protected System.Windows.Forms.MenuItem       menuItemChartControlTitle;
		protected System.Windows.Forms.MenuItem       menuItemChartControlLegend;
		protected System.Windows.Forms.MenuItem       menuItemChartControlSeperator2;
		protected System.Windows.Forms.MenuItem       menuItemChartControlZoomExtents;
		protected System.Windows.Forms.MenuItem       menuItemChartControlZoom;
		///<summary>
		///Required designer variable.
		///</summary>
		private System.ComponentModel.Container       components;
		/// <summary>
		/// A TeeChart ColorLine tool on the bottom axis, created once by
		/// InitializeAnimationIndicator when the graph's scenarios report time steps; until then it
		/// is null, which is why several methods test it first.
		/// </summary>
		private Steema.TeeChart.Tools.ColorLine       m_AnimationProgressLine;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Builds the controls without passing a form model to the base, so every property that
		/// casts FormModel depends on one being supplied some other way.
		/// </summary>
		public PressureCalculationResultsSummaryGraphViewerForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The form model must be a PressureCalculationResultsSummaryGraphViewFormModel, because
		/// the IdahoCalculationResultsSummaryGraphViewFormModel property casts FormModel to that
		/// type.
		/// </summary>
		public PressureCalculationResultsSummaryGraphViewerForm(SyrofenFormModel formModel):
			base(formModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Events

		/// <summary>
		/// Raised with EventArgs.Empty from the form's Closing handler, before the form is
		/// disposed.
		/// </summary>
		public event EventHandler GraphFormClosing;

		#endregion 

		#region Properties

		private bool IsProjectActive {
			get { return m_IsProjectActive; }
			set { m_IsProjectActive = value; }
		}
		/// <summary>
		/// Lazy getter: when the array is null it asks UpdateWithNewTimeSteps to load times for the
		/// active scenario, which leaves it null if that scenario has no results.
		/// </summary>
		private double[] TimeStepTimes {
			get {
				if ( m_TimeStepTimes == null ) {
					UpdateWithNewTimeSteps( ScenarioManager.ActiveScenarioID );
				}
				return m_TimeStepTimes;
			}
			set { m_TimeStepTimes = value; }
		}

		/// <summary>
		/// Read live from the form model each time, unlike ProjectThatsOwnsThisGraph, which is
		/// fixed when the graph is bound.
		/// </summary>
		private Syrofen.Framework.Application.IDomainProject CurrentProject {
			get { return IdahoCalculationResultsSummaryGraphViewFormModel.CurrentProject; }
		}
		private Syrofen.Framework.Application.IDomainProject ProjectThatsOwnsThisGraph {
			get { return m_ProjectThatsOwnsThisGraph; }
		}
		/// <summary>
		/// The getter casts the chart control's model, so it throws if another model type is
		/// assigned, and callers must check lineChartControl.GraphModel for null themselves.
		/// </summary>
		private PressureCalculationResultsSummaryGraphModel GraphModel {
			get { return (PressureCalculationResultsSummaryGraphModel)lineChartControl.GraphModel; }
			set { lineChartControl.GraphModel = value; }
		}
		private PressureCalculationResultsSummaryGraphViewFormModel IdahoCalculationResultsSummaryGraphViewFormModel {
			get { return (PressureCalculationResultsSummaryGraphViewFormModel)FormModel; }
		}
		private IScenarioEventChannel ScenarioEventChannel {
			get { return IdahoCalculationResultsSummaryGraphViewFormModel.ScenarioEventChannel; }
		}
		private Syrofen.Domain.IScenarioManager ScenarioManager {
			get { return IdahoCalculationResultsSummaryGraphViewFormModel.ScenarioManager; }
		}
		/// <summary>
		/// Values above -1 select a subnetwork; any other value makes UpdateWithNewTimeSteps store
		/// an empty time array.
		/// </summary>
		private int PressureSubnetworkID {
			get { return IdahoCalculationResultsSummaryGraphViewFormModel.SubnetworkID; }
		}
		#endregion 

		#region Class Data Return Methods

		#endregion

		#region Class Data Set Methods

		#endregion

		#region Public Methods
		/// <summary>
		/// Enables or disables the chart and every non-separator toolbar button together; the
		/// animation toolbar and the menus keep their state.
		/// </summary>
		public void LockDownControl(bool aenabled) 
		{
			lineChartControl.Enabled = aenabled;
			ChangeDisplayStateOfToolbarButtons(aenabled);
		}
		/// <summary>
		/// Seeds the scenario picker and summary-field picker editor models from the current graph
		/// element and scenario IDs, then shows the options dialog modally. The dialog is disposed
		/// whatever its result, and only OK rebuilds the chart, with the subnetwork ID unchanged.
		/// </summary>
		public void OpenOptionsForm() 
		{
			GraphOptionsScenarioPickerTreeEditorModel scenarioPickerEditorModel =
				IdahoCalculationResultsSummaryGraphViewFormModel.GraphOptionsScenarioPickerTreeEditorModel;
			scenarioPickerEditorModel.InitializeSelectedScenarioIDs( GraphModel.ScenarioIDs );
			scenarioPickerEditorModel.InitializeGraphElement( GraphModel.GraphElement );

			GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel fieldsEditorModel =
				IdahoCalculationResultsSummaryGraphViewFormModel.GraphOptionsScenarioSummaryFieldsPickerTreeEditorModel;
			fieldsEditorModel.InitializeGraphElement( GraphModel.GraphElement );

			CalculationSummaryGraphViewerOptionsFormModel gskew = IdahoCalculationResultsSummaryGraphViewFormModel.CalculationSummaryGraphViewerOptionsFormModel;
			
			CalculationSummaryGraphViewerOptionsForm formOptions = new CalculationSummaryGraphViewerOptionsForm(gskew, scenarioPickerEditorModel, fieldsEditorModel);
			if (DialogResult.OK == FormLibrary.ShowDialog(formOptions, this, true))
			{
				FullRefresh(PressureSubnetworkID);
			}
			formOptions.Dispose();
		}
		/// <summary>
		/// Rebuilds the chart from a freshly reset form model for the given subnetwork. Handlers on
		/// the old graph element and scenario channel come off first, and the chart is cleared and
		/// repainted empty before the new model is attached.
		/// </summary>
		public void FullRefresh(int pressureSubnetworkID) 
		{
			// On the first call no model may be attached yet, and the GraphModel property would
			// then dereference null when reaching GraphElement.
			if (lineChartControl.GraphModel != null)
			{
				GraphModel.GraphElement.SelectedElementsChanged -= new EventHandler(GraphElement_SelectedElementsChanged);
			}
			ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
			lineChartControl.GraphModel = null;
			lineChartControl.Refresh();
			// The subnetwork ID is stored on the form model before Reset runs and before its
			// GraphModel is read back.
			IdahoCalculationResultsSummaryGraphViewFormModel.SetPressureSubnetworkID( pressureSubnetworkID );
			IdahoCalculationResultsSummaryGraphViewFormModel.Reset();
			lineChartControl.GraphModel = IdahoCalculationResultsSummaryGraphViewFormModel.GraphModel;
			// This first update uses the form model's own element-to-type map; the loop below
			// replaces it with one built from the selected scenarios.
			GraphModel.Update( IdahoCalculationResultsSummaryGraphViewFormModel.SelectedElementIDsElementTypeIDs );
			LazyInitializeChartControl();

			m_ProjectThatsOwnsThisGraph = IdahoCalculationResultsSummaryGraphViewFormModel.CurrentProject;

			scenarioAnimationToolbarControl.UnloadScenarioAnimationManager();
			scenarioAnimationToolbarControl.LoadScenarioAnimationControl(IdahoCalculationResultsSummaryGraphViewFormModel.ScenarioAnimationOptionsControlModel, IdahoCalculationResultsSummaryGraphViewFormModel.ProjectEventChannel, CurrentProject);
			// The handlers removed at the start of the refresh are subscribed again here, on the
			// new graph element and the scenario channel.
			InitializeDynamicEvents();
			lineChartControl.Refresh();
			Update();
			IdahoCalculationResultsSummaryGraphViewFormModel.MakeDirty();

			// Maps each selected scenario ID to -1, for example scenarios 3 and 7 give {3:-1,
			// 7:-1}; Hashtable.Add throws if the same ID appears twice.
			IDictionary selectedElementIDsElementTypeIDs = new Hashtable();

			for ( int ii=0;ii<GraphModel.GraphElement.SelectedScenarioIDs.Count;ii++ ) {
				selectedElementIDsElementTypeIDs.Add( GraphModel.GraphElement.SelectedScenarioIDs[ii], -1 );
			}
			GraphModel.GraphElement.SetSelectedElementIdsTypeIds( selectedElementIDsElementTypeIDs );
			GraphModel.Update( selectedElementIDsElementTypeIDs );

			// The animation toolbar is enabled by whether the animation options model reports time
			// steps for the graph's scenario IDs.
			scenarioAnimationToolbarControl.SetEnabled( IdahoCalculationResultsSummaryGraphViewFormModel.ScenarioAnimationOptionsControlModel.HasTimeSteps( GraphModel.ScenarioIDs ) );
			scenarioAnimationToolbarControl.Refresh();

		}
		#endregion

		#region Handled Events
		/// <summary>
		/// Playback is paused before the dynamic handlers are removed and the animation manager is
		/// unloaded, and the progress line is taken off the chart's tool list. The project-channel
		/// handlers are removed separately, in DisposeEvents.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				//unsubscribe from the play method!!!
				scenarioAnimationToolbarControl.SetPlayState(PlayState.Pause);
				DisposeDynamicEvents();
				scenarioAnimationToolbarControl.UnloadScenarioAnimationManager();

				if (m_AnimationProgressLine != null)
				{
					lineChartControl.Chart.Tools.Remove(m_AnimationProgressLine);
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		#endregion

		#region Methods

		/// <summary>
		/// Designer layout. Each toolbar button's Tag string is the key toolBarChart_ButtonClick
		/// switches on. The Settings drop-down items and the right-click menu items share click
		/// handlers, so both menus act the same.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (PressureCalculationResultsSummaryGraphViewerForm));

			this.toolBarChart = new System.Windows.Forms.ToolBar();
			this.toolBarButtonGraphSeries = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSettings = new System.Windows.Forms.ToolBarButton();
			this.contextMenuSettings = new System.Windows.Forms.ContextMenu();
			this.menuItemSettingsChartOptions = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsTitle = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsLegend = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsDetailedLabels = new System.Windows.Forms.MenuItem();
			this.toolBarButtonSep = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPrint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPrintPreview = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonZoomExtents = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonZoom = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
			this.scenarioAnimationToolbarControl = new Syrofen.Framework.Windows.Forms.Components.ScenarioAnimationToolbarControl();
			this.lineChartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
			this.contextMenuChartControl = new System.Windows.Forms.ContextMenu();
			this.menuItemChartControlGraphSeriesOptions = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlSeperator1 = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlChartOptions = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlTitle = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlLegend = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlSeperator2 = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlZoomExtents = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlZoom = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// toolBarChart
			// 
			resources.ApplyResources(this.toolBarChart, "toolBarChart");
			this.toolBarChart.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButtonGraphSeries,
																						this.toolBarButtonSettings,
																						this.toolBarButtonSep,
																						this.toolBarButtonPrint,
																						this.toolBarButtonPrintPreview,
																						this.toolBarButtonCopy,
																						this.toolBarButtonSep,
																						this.toolBarButtonZoomExtents,
																						this.toolBarButtonZoom,
																						this.toolBarButtonSep2});
			this.toolBarChart.Divider = false;
			this.toolBarChart.Name = "toolBarChart";
			this.toolBarChart.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarChart_ButtonClick);
			// 
			// toolBarButtonGraphSeries
			// 
			this.toolBarButtonGraphSeries.Name = "toolBarButtonGraphSeries";
			this.toolBarButtonGraphSeries.Tag = "GraphSeries";
			// 
			// toolBarButtonSettings
			// 
			this.toolBarButtonSettings.DropDownMenu = this.contextMenuSettings;
			this.toolBarButtonSettings.Name = "toolBarButtonSettings";
			this.toolBarButtonSettings.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonSettings.Tag = "Settings";
			// 
			// contextMenuSettings
			// 
			this.contextMenuSettings.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																								 this.menuItemSettingsChartOptions,
																								 this.menuItemSettingsTitle,
																								 this.menuItemSettingsLegend});
			// 
			// menuItemSettingsChartOptions
			// 
			this.menuItemSettingsChartOptions.Index = 0;
			resources.ApplyResources(this.menuItemSettingsChartOptions, "menuItemSettingsChartOptions");
			this.menuItemSettingsChartOptions.Click += new System.EventHandler(this.menuItemChartOptions_Click);
			// 
			// menuItemSettingsTitle
			// 
			this.menuItemSettingsTitle.Index = 1;
			resources.ApplyResources(this.menuItemSettingsTitle, "menuItemSettingsTitle");
			this.menuItemSettingsTitle.Click += new System.EventHandler(this.menuItemChartControlTitle_Click);
			// 
			// menuItemSettingsLegend
			// 
			this.menuItemSettingsLegend.Index = 2;
			resources.ApplyResources(this.menuItemSettingsLegend, "menuItemSettingsLegend");
			this.menuItemSettingsLegend.Click += new System.EventHandler(this.menuItemLegend_Click);
			// 
			// toolBarButtonSep
			// 
			this.toolBarButtonSep.Name = "toolBarButtonSep";
			this.toolBarButtonSep.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonPrint
			// 
			this.toolBarButtonPrint.Name = "toolBarButtonPrint";
			this.toolBarButtonPrint.Tag = "Print";
			// 
			// toolBarButtonPrintPreview
			// 
			this.toolBarButtonPrintPreview.Name = "toolBarButtonPrintPreview";
			this.toolBarButtonPrintPreview.Tag = "PrintPreview";
			// 
			// toolBarButtonCopy
			// 
			this.toolBarButtonCopy.Name = "toolBarButtonCopy";
			this.toolBarButtonCopy.Tag = "Copy";
			// 
			// toolBarButtonZoomExtents
			// 
			this.toolBarButtonZoomExtents.Name = "toolBarButtonZoomExtents";
			this.toolBarButtonZoomExtents.Tag = "ZoomExtents";
			// 
			// toolBarButtonZoom
			// 
			this.toolBarButtonZoom.Name = "toolBarButtonZoom";
			this.toolBarButtonZoom.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toolBarButtonZoom.Tag = "Zoom";
			// 
			// toolBarButtonSep2
			// 
			this.toolBarButtonSep2.Name = "toolBarButtonSep2";
			this.toolBarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// scenarioAnimationToolbarControl
			// 
			this.scenarioAnimationToolbarControl.SyrofenContainerControlModel = null;
			resources.ApplyResources(this.scenarioAnimationToolbarControl, "scenarioAnimationToolbarControl");
			this.scenarioAnimationToolbarControl.Name = "scenarioAnimationToolbarControl";
			// 
			// lineChartControl
			// 
			this.lineChartControl.AllowOptions = true;
			this.lineChartControl.AllowZoomAndScrollAndDrags = true;
			this.lineChartControl.ClearSeriesOnInitialization = false;
			resources.ApplyResources(this.lineChartControl, "lineChartControl");
			this.lineChartControl.FactorySettingsStream = null;
			this.lineChartControl.GraphModel = null;
			this.lineChartControl.IsAddExtraSpaceToAxis = true;
			this.lineChartControl.IsComponentGraph = true;
			this.lineChartControl.IsDetailedLabels = false;
			this.lineChartControl.IsLegendVisible = true;
			this.lineChartControl.IsStepWiseFormat = false;
			this.lineChartControl.IsVerticalAxisAlwaysAboveZero = false;
			this.lineChartControl.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
			this.lineChartControl.LegendAlwaysOff = false;
			this.lineChartControl.LoadingDefaultChartOptions = false;
			this.lineChartControl.MergeChart = false;
			this.lineChartControl.Name = "lineChartControl";
			this.lineChartControl.OverrideUserSettings = false;
			this.lineChartControl.SettingsStream = null;
			this.lineChartControl.SpecifyYAxisLimits = false;
			this.lineChartControl.YAxisMaximum = 0;
			this.lineChartControl.YAxisMinimum = 0;
			this.lineChartControl.BeforeChartPainted += new System.EventHandler(this.lineChartControl_BeforeChartPainted);
			// 
			// contextMenuChartControl
			// 
			this.contextMenuChartControl.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									 this.menuItemChartControlGraphSeriesOptions,
																									 this.menuItemChartControlSeperator1,
																									 this.menuItemChartControlChartOptions,
																									 this.menuItemChartControlTitle,
																									 this.menuItemChartControlLegend,
																									 this.menuItemChartControlSeperator2,
																									 this.menuItemChartControlZoomExtents,
																									 this.menuItemChartControlZoom});
			// 
			// menuItemChartControlGraphSeriesOptions
			// 
			this.menuItemChartControlGraphSeriesOptions.Index = 0;
			resources.ApplyResources(this.menuItemChartControlGraphSeriesOptions, "menuItemChartControlGraphSeriesOptions");
			this.menuItemChartControlGraphSeriesOptions.Click += new System.EventHandler(this.menuItemSeriesOptions_Click);
			// 
			// menuItemChartControlSeperator1
			// 
			this.menuItemChartControlSeperator1.Index = 1;
			resources.ApplyResources(this.menuItemChartControlSeperator1, "menuItemChartControlSeperator1");
			// 
			// menuItemChartControlChartOptions
			// 
			this.menuItemChartControlChartOptions.Index = 2;
			resources.ApplyResources(this.menuItemChartControlChartOptions, "menuItemChartControlChartOptions");
			this.menuItemChartControlChartOptions.Click += new System.EventHandler(this.menuItemChartOptions_Click);
			// 
			// menuItemChartControlTitle
			// 
			this.menuItemChartControlTitle.Index = 3;
			resources.ApplyResources(this.menuItemChartControlTitle, "menuItemChartControlTitle");
			this.menuItemChartControlTitle.Click += new System.EventHandler(this.menuItemChartControlTitle_Click);
			// 
			// menuItemChartControlLegend
			// 
			this.menuItemChartControlLegend.Index = 4;
			resources.ApplyResources(this.menuItemChartControlLegend, "menuItemChartControlLegend");
			this.menuItemChartControlLegend.Click += new System.EventHandler(this.menuItemLegend_Click);
			// 
			// menuItemChartControlSeperator2
			// 
			this.menuItemChartControlSeperator2.Index = 5;
			resources.ApplyResources(this.menuItemChartControlSeperator2, "menuItemChartControlSeperator2");
			// 
			// menuItemChartControlZoomExtents
			// 
			this.menuItemChartControlZoomExtents.Index = 6;
			resources.ApplyResources(this.menuItemChartControlZoomExtents, "menuItemChartControlZoomExtents");
			this.menuItemChartControlZoomExtents.Click += new System.EventHandler(this.menuItemChartControlZoomExtents_Click);
			// 
			// menuItemChartControlZoom
			// 
			this.menuItemChartControlZoom.Index = 7;
			resources.ApplyResources(this.menuItemChartControlZoom, "menuItemChartControlZoom");
			this.menuItemChartControlZoom.Click += new System.EventHandler(this.menuItemChartControlZoom_Click);
			// 
			// PressureCalculationResultsSummaryGraphViewerForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lineChartControl);
			this.Controls.Add(this.scenarioAnimationToolbarControl);
			this.Controls.Add(this.toolBarChart);
			this.Name = "PressureCalculationResultsSummaryGraphViewerForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Closing += new System.ComponentModel.CancelEventHandler(this.IdahoCalculationResultsSummaryGraphViewerForm_Closing);
			this.Load += new System.EventHandler(this.GraphViewerControl_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// The image list is owned by components, so it is disposed with them in Dispose;
		/// components is created here if the designer did not create it.
		/// </summary>
		protected override void InitializeVisually()
		{
			if (components == null)
			{
				components = new System.ComponentModel.Container();
			}
			System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList(components);
			toolBarChart.ImageList = imageList;
			imageList.Images.Add( (Icon) Syrofen.Support.Support.GraphicResourceManager.Current[@"graphzoomrealtime"] );
			imageList.Images.Add( (Icon) Syrofen.Support.Support.GraphicResourceManager.Current[@"zoomextents"] );
			imageList.Images.Add( (Icon) Syrofen.Support.Support.GraphicResourceManager.Current[@"options"] );
			imageList.Images.Add( (Icon) Syrofen.Support.Support.GraphicResourceManager.Current[@"print"] );
			imageList.Images.Add( (Icon) Syrofen.Support.Support.GraphicResourceManager.Current[@"printpreview"] );
			imageList.Images.Add( (Icon) Syrofen.Support.Support.GraphicResourceManager.Current[@"copy"] );
			imageList.Images.Add( (Icon) Syrofen.Support.Support.GraphicResourceManager.Current[@"graph"] );
			// Each ImageIndex must match the order of the Add calls above: 0 zoom, 1 zoom extents,
			// 2 options, 3 print, 4 print preview, 5 copy, 6 graph.
			toolBarButtonZoom.ImageIndex = 0;
			toolBarButtonZoomExtents.ImageIndex = 1;
			toolBarButtonSettings.ImageIndex = 2;
			toolBarButtonPrint.ImageIndex = 3;
			toolBarButtonPrintPreview.ImageIndex = 4;
			toolBarButtonCopy.ImageIndex = 5;
			toolBarButtonGraphSeries.ImageIndex = 6;
			toolBarButtonSep2.Visible = false;
			Icon = (Icon) Syrofen.Support.Support.GraphicResourceManager.Current[@"graph"];
		}

		// Languization of resource strings on form not occurring for some reason. These strings explicitly handled as
		// band-aid in the meantime...
		protected override void InitializeText()
		{
			// The caption is built from a text key with the active scenario's ID in invariant
			// culture and that scenario's label; the same expression is repeated in the project
			// and scenario handlers.
			Text = TextManager.Current[@"CalculationSummaryGraph",ScenarioManager.ActiveScenarioID.ToString(System.Globalization.CultureInfo.InvariantCulture),ScenarioManager.Element(ScenarioManager.ActiveScenarioID).Label];
			toolBarButtonZoom.ToolTipText = TextManager.Current[@"zoom"];
			toolBarButtonZoomExtents.ToolTipText = TextManager.Current[@"ViewZoomExtents"];
			toolBarButtonSettings.ToolTipText = TextManager.Current[@"tooltipchartsettings"];
			toolBarButtonPrint.ToolTipText = TextManager.Current[@"Print"];
			toolBarButtonPrintPreview.ToolTipText = TextManager.Current[@"PrintPreview"];
			toolBarButtonCopy.ToolTipText = TextManager.Current[@"tooltipCopy"];
			toolBarButtonGraphSeries.ToolTipText = TextManager.Current[@"tooltipgraphseries"];
			menuItemChartControlGraphSeriesOptions.Text = TextManager.Current[@"menugraphseries"];
			menuItemSettingsChartOptions.Text = TextManager.Current[@"menuchartoptions"];
			menuItemChartControlChartOptions.Text = TextManager.Current[@"menuchartoptions"];
			menuItemSettingsLegend.Text = TextManager.Current[@"menulegend"];
			menuItemSettingsTitle.Text = TextManager.Current[@"menutitle"];
			menuItemChartControlLegend.Text = TextManager.Current[@"menulegend"];
			menuItemChartControlTitle.Text = TextManager.Current[@"menutitle"];
			menuItemChartControlZoomExtents.Text = TextManager.Current[@"ViewZoomExtents"];
			menuItemChartControlZoom.Text = TextManager.Current[@"zoom"];
		}

		/// <summary>
		/// Runs the binding sequence FullRefresh also follows, without its unsubscribe, subnetwork
		/// change or Reset. Because InitializeDynamicEvents subscribes here, any later rebind must
		/// remove those handlers before the graph model changes.
		/// </summary>
		protected override void InitializeBindings()
		{
			lineChartControl.GraphModel = IdahoCalculationResultsSummaryGraphViewFormModel.GraphModel;
			GraphModel.Update( IdahoCalculationResultsSummaryGraphViewFormModel.SelectedElementIDsElementTypeIDs );

			LazyInitializeChartControl();
			m_ProjectThatsOwnsThisGraph = IdahoCalculationResultsSummaryGraphViewFormModel.CurrentProject;
			scenarioAnimationToolbarControl.UnloadScenarioAnimationManager();
			scenarioAnimationToolbarControl.LoadScenarioAnimationControl(IdahoCalculationResultsSummaryGraphViewFormModel.ScenarioAnimationOptionsControlModel, IdahoCalculationResultsSummaryGraphViewFormModel.ProjectEventChannel, CurrentProject);
			InitializeDynamicEvents();
			Update();
			IdahoCalculationResultsSummaryGraphViewFormModel.MakeDirty();

			IDictionary selectedElementIDsElementTypeIDs = new System.Collections.Hashtable();

			for ( int ii=0;ii<GraphModel.GraphElement.SelectedScenarioIDs.Count;ii++ ) {
				selectedElementIDsElementTypeIDs.Add( GraphModel.GraphElement.SelectedScenarioIDs[ii], -1 );
			}
			GraphModel.GraphElement.SetSelectedElementIdsTypeIds( selectedElementIDsElementTypeIDs );
			GraphModel.Update( selectedElementIDsElementTypeIDs );

			scenarioAnimationToolbarControl.SetEnabled( IdahoCalculationResultsSummaryGraphViewFormModel.ScenarioAnimationOptionsControlModel.HasTimeSteps( GraphModel.ScenarioIDs ) );
			scenarioAnimationToolbarControl.Refresh();
			lineChartControl.Refresh();
		}


		/// <summary>
		/// Project-channel handlers last for the form's lifetime and are removed in DisposeEvents,
		/// unlike the dynamic handlers, which follow the current graph model.
		/// </summary>
		protected override void InitializeEvents()
		{
			IdahoCalculationResultsSummaryGraphViewFormModel.ProjectEventChannel.ProjectChanged += new Syrofen.Framework.Application.ProjectEventHandler(HandleProjectEventChannel_ProjectChanged);
			IdahoCalculationResultsSummaryGraphViewFormModel.ProjectEventChannel.ProjectClosed += new Syrofen.Framework.Application.ProjectEventHandler(HandleProjectEventChannel_ProjectClosed);
		}

		protected override void DisposeEvents()
		{
			IdahoCalculationResultsSummaryGraphViewFormModel.ProjectEventChannel.ProjectChanged -= new Syrofen.Framework.Application.ProjectEventHandler(HandleProjectEventChannel_ProjectChanged);
			IdahoCalculationResultsSummaryGraphViewFormModel.ProjectEventChannel.ProjectClosed -= new Syrofen.Framework.Application.ProjectEventHandler(HandleProjectEventChannel_ProjectClosed);
		}

		/// <summary>
		/// Applies chart appearance and interaction defaults after a model is attached. Zoom and
		/// panning start off, so the Zoom toggle is the only way to turn them on. The parameter
		/// hides the field of the same name, so every change here applies to the control passed in.
		/// </summary>
		private void LazyInitializeChartControl(Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControl)
		{
			// Overrides the designer's false setting for this property.
			lineChartControl.ClearSeriesOnInitialization = true;

			lineChartControl.SettingsStream = null;
			// This handler is also wired in InitializeComponent, so it is removed before it is
			// added, leaving a single subscription.
			lineChartControl.BeforeChartPainted -= new EventHandler(this.lineChartControl_BeforeChartPainted);
			lineChartControl.BeforeChartPainted += new EventHandler(this.lineChartControl_BeforeChartPainted);
			lineChartControl.Chart.BackColor = Color.White;
			lineChartControl.Chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
			// The mouse-up handler is paired the same way, because this method runs on each bind
			// and on each FullRefresh.
			lineChartControl.Chart.MouseUp -= new System.Windows.Forms.MouseEventHandler(GraphViewerControl_MouseUp);
			lineChartControl.Chart.MouseUp += new System.Windows.Forms.MouseEventHandler(GraphViewerControl_MouseUp);
			lineChartControl.Chart.Zoom.Allow = false;
			lineChartControl.Chart.Panning.Allow = Steema.TeeChart.ScrollModes.None;
		}
		
		private void LazyInitializeChartControl()
		{
			LazyInitializeChartControl(this.lineChartControl);
		}
		
		/// <summary>
		/// Subscribes to the current graph element and the scenario channel; calling it twice
		/// without DisposeDynamicEvents or FullRefresh's unsubscribe in between would run each
		/// handler twice per event.
		/// </summary>
		private void InitializeDynamicEvents()
		{
			GraphModel.GraphElement.SelectedElementsChanged += new EventHandler(GraphElement_SelectedElementsChanged);
			ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
		}
		/// <summary>
		/// Also detaches the drag handler from the progress line when that line exists.
		/// </summary>
		private void DisposeDynamicEvents()
		{
			GraphModel.GraphElement.SelectedElementsChanged -= new EventHandler(GraphElement_SelectedElementsChanged);
			ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
			if(m_AnimationProgressLine != null)
			{
				m_AnimationProgressLine.EndDragLine -= new ColorLineToolOnDragEventHandler(AnimationProgressLine_EndDragLine);
			}
		}

		/// <summary>
		/// Chart x units per time step: the bottom axis maximum divided by the largest time-step
		/// index. For example, an axis maximum of 24 with a largest index of 48 gives 0.5. A
		/// largest index of 0 returns 0 rather than dividing by zero.
		/// </summary>
		private double CalculateProgressLineIncrement()
		{
			if (scenarioAnimationToolbarControl.TimeStepMaximumValue != 0)
			{
				return (lineChartControl.Chart.Axes.Bottom.MaxXValue / scenarioAnimationToolbarControl.TimeStepMaximumValue);
			}
			return 0;
		}

		/// <summary>
		/// Turns the dropped line position into a time-step index and asks the toolbar to move
		/// there. The increment must be positive and finite, or the drop is ignored. If the toolbar
		/// refuses the move, the line is reset from the active scenario's ActiveTimeStep.
		/// </summary>
		private void AnimationProgressLine_EndDragLine(object sender)
		{
			double progressIncrement = CalculateProgressLineIncrement();
			if(progressIncrement > 0 && !double.IsInfinity(progressIncrement) && !double.IsNaN(progressIncrement))
			{
				// With the line at 6 and an increment of 0.5 this gives index 12; the fractional
				// result is kept and only capped at the toolbar's maximum.
				double timeStepIndex = m_AnimationProgressLine.Value / progressIncrement;
				timeStepIndex = (timeStepIndex > scenarioAnimationToolbarControl.TimeStepMaximumValue)?scenarioAnimationToolbarControl.TimeStepMaximumValue:timeStepIndex;
				bool changeSuccessful = scenarioAnimationToolbarControl.SetAnimationTimeStepFromAnimationLine(timeStepIndex, false);
				if (!changeSuccessful)
				{
					Syrofen.Domain.IScenario activeScenario = (Syrofen.Domain.IScenario)CurrentProject.ScenarioManager.Element(CurrentProject.ScenarioManager.ActiveScenarioID);
					UpdateAnimationProgressLineValue(activeScenario.ActiveTimeStep);
				}
			}
		}

		/// <summary>
		/// While the chart holds any tool, the line takes the toolbar's current TimeStepValue and
		/// is shown; otherwise an existing line is zeroed and hidden.
		/// </summary>
		private void UpdateAnimationProgressLineValue(int timeStepIndex)
		{
			if (lineChartControl.Chart.Tools.Count > 0)
			{
				m_AnimationProgressLine.Value = scenarioAnimationToolbarControl.TimeStepValue;
				m_AnimationProgressLine.Active=true;
			}
			else if(m_AnimationProgressLine != null)
			{
				m_AnimationProgressLine.Value=0;
				m_AnimationProgressLine.Active=false;
			}
		}

		/// <summary>
		/// Runs on Load and after scenario changes. The line is created once, 2 pixels wide and
		/// draggable on the bottom axis, starting at the toolbar's current step. When the scenarios
		/// report no time steps, an existing line is kept but can no longer be dragged.
		/// </summary>
		private void InitializeAnimationIndicator()
		{
			if (IdahoCalculationResultsSummaryGraphViewFormModel.ScenarioAnimationOptionsControlModel.HasTimeSteps(GraphModel.ScenarioIDs))
			{
				//Check for existing time step indicator
				if (m_AnimationProgressLine == null)
				{
					m_AnimationProgressLine = new ColorLine();
					m_AnimationProgressLine.AllowDrag = true;
					m_AnimationProgressLine.Pen.Width=2;
					m_AnimationProgressLine.Axis=lineChartControl.Chart.Axes.Bottom;
					lineChartControl.Chart.Tools.Add(m_AnimationProgressLine);
					m_AnimationProgressLine.Value = scenarioAnimationToolbarControl.TimeStepValue;
					m_AnimationProgressLine.EndDragLine += new ColorLineToolOnDragEventHandler(this.AnimationProgressLine_EndDragLine);
					lineChartControl.Refresh();
				}
			}
			else if (m_AnimationProgressLine != null)
			{
				m_AnimationProgressLine.Value = scenarioAnimationToolbarControl.TimeStepValue;
				m_AnimationProgressLine.AllowDrag = false;
				lineChartControl.Refresh();
			}
		}

		
		/// <summary>
		/// The cast requires ChangedProjectEventArgs, and a change with no previous project is
		/// ignored. When the new project is open, the form model is reset and the caption rebuilt
		/// for its active scenario.
		/// </summary>
		private void HandleProjectEventChannel_ProjectChanged(object sender, Syrofen.Framework.Application.ProjectEventArgs e)
		{
			if (((Syrofen.Framework.Application.ChangedProjectEventArgs)e).OldProject == null)
			{
				return;
			}

			IsProjectActive = (ProjectThatsOwnsThisGraph == e.Project);
			if( e.Project != null && e.Project.IsOpen )
			{
				IdahoCalculationResultsSummaryGraphViewFormModel.Reset();
				Text = TextManager.Current[@"CalculationSummaryGraph",ScenarioManager.ActiveScenarioID.ToString(System.Globalization.CultureInfo.InvariantCulture),ScenarioManager.Element(ScenarioManager.ActiveScenarioID).Label];
			}
		}

		/// <summary>
		/// Closes this window only when the closed project is the one captured when the graph was
		/// bound.
		/// </summary>
		private void HandleProjectEventChannel_ProjectClosed(object aobject, Syrofen.Framework.Application.ProjectEventArgs e)
		{
			IsProjectActive = (ProjectThatsOwnsThisGraph == e.Project);
			if ( IsProjectActive ) {
				Close();
			}
		}

		
		/// <summary>
		/// The graph data is recomputed before the chart repaints so the new selection is drawn.
		/// </summary>
		private void GraphElement_SelectedElementsChanged(object aobject, EventArgs e)
		{
			GraphModel.Update();
			lineChartControl.Refresh();
		}

		
		
		/// <summary>
		/// Legend and title are reapplied before every paint, so the menu check marks and the title
		/// text follow the chart's current state and the graph element's label.
		/// </summary>
		private void lineChartControl_BeforeChartPainted(object sender, EventArgs e)
		{
			InitializeLegend();
			InitializeTitle();
		}

		/// <summary>
		/// The progress line is created at load time, after the chart and animation toolbar are
		/// bound.
		/// </summary>
		private void GraphViewerControl_Load(object sender, EventArgs e)
		{
			InitializeAnimationIndicator();
		}


		/// <summary>
		/// Mouse coordinates are relative to the chart, so the chart's location is added to place
		/// the menu in form coordinates; a click at (10,20) on a chart at (0,28) shows it at
		/// (10,48).
		/// </summary>
		private void GraphViewerControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				Point newPoint = new Point(e.X + lineChartControl.Chart.Location.X, e.Y + lineChartControl.Chart.Location.Y);
				contextMenuChartControl.Show(this, newPoint);
			}
		}
		
		private void menuItemSeriesOptions_Click(object sender, System.EventArgs e)
		{
			OpenOptionsForm();
		}

		/// <summary>
		/// For XYPoint charts the legend is forced on when there is more than one series, otherwise
		/// it follows the Settings menu, and it is placed at the bottom. Line and XYLine charts
		/// hide the legend and give every series label-and-value marks. Other chart types are left
		/// unchanged.
		/// </summary>
		private void InitializeLegend() 
		{
			if (GraphModel.GraphElement.ChartType == Syrofen.Framework.Adapting.ChartType.XYPoint) 
			{
			    if (lineChartControl.Chart.Series.Count > 1) 
			    {
			        menuItemSettingsLegend.Checked = true;
			        menuItemChartControlLegend.Checked = true;
			    }
			    lineChartControl.Chart.Legend.Visible = menuItemSettingsLegend.Checked;
				lineChartControl.Chart.Legend.Alignment = LegendAlignments.Bottom;
			}
			else if (GraphModel.GraphElement.ChartType == Syrofen.Framework.Adapting.ChartType.Line || GraphModel.GraphElement.ChartType == Syrofen.Framework.Adapting.ChartType.XYLine) 
			{
				lineChartControl.Chart.Legend.Visible = false;
				menuItemSettingsDetailedLabels.Checked = true;
				for (int ii = 0;ii < lineChartControl.Chart.Series.Count; ii++) 
				{
				    lineChartControl.Chart.Series[ii].Marks.Style = (menuItemSettingsDetailedLabels.Checked)?Steema.TeeChart.Styles.MarksStyles.LabelValue:Steema.TeeChart.Styles.MarksStyles.Value;
				}
			}
		}

		/// <summary>
		/// Leaves zoom mode the same way the Zoom button does, then shows the TeeChart editor
		/// modally; an IOException from the editor is shown as a warning instead of propagating.
		/// </summary>
		private void OpenChartOptionsForm()
		{
			if (toolBarButtonZoom.Pushed == true)
			{
				lineChartControl.Chart.Zoom.Allow = false;
				lineChartControl.Chart.Panning.Allow = Steema.TeeChart.ScrollModes.None;
				lineChartControl.Chart.Cursor = Cursors.Default;
				toolBarButtonZoom.Pushed = false;
			}
			Steema.TeeChart.Editor chartEditor = new Editor(lineChartControl.Chart);
			chartEditor.Title = TextManager.Current[@"chartoptions"];
			try 
			{
				chartEditor.ShowModal(this);
			}
			catch (System.IO.IOException msg) 
			{
			    MessageBoxLibrary.ShowWarning(msg.Message, IdahoCalculationResultsSummaryGraphViewFormModel.ApplicationDescription.Label);
			}
		}

		/// <summary>
		/// Both Title check marks are synced from the header's visibility, and a visible header
		/// gets the graph element's label as its text.
		/// </summary>
		private void InitializeTitle() 
		{
			menuItemSettingsTitle.Checked = menuItemChartControlTitle.Checked = lineChartControl.Chart.Header.Visible;
			if (menuItemSettingsTitle.Checked) 
			{
				lineChartControl.Chart.Text = GraphModel.GraphElement.Label;
			}
		}

		/// <summary>
		/// The last left-axis field definition found becomes the animatable field, since the loop
		/// keeps overwriting it. When a scenario with time steps has a series, the progress line
		/// takes that field's value at the toolbar's current step. GetValueAt must return a string
		/// that Double.Parse accepts.
		/// </summary>
		private void HandleTimeStepChanged(int timeStepIndex)
		{
			Syrofen.Framework.Adapting.IGraphFieldDefinition animatableField = null;
			for (int ii = 0; ii < (GraphModel.FieldDefinitions.Length); ii++) 
			{
				if (GraphModel.FieldDefinitions[ii].AxisType == Syrofen.Framework.Adapting.AxisType.LeftAxis)
				{
					animatableField = GraphModel.FieldDefinitions[ii];
				}
			}

			if (animatableField != null && GraphModel.GraphSeriesModels.Count > 0)
			{
				int scenarioID = IdahoCalculationResultsSummaryGraphViewFormModel.ScenarioAnimationOptionsControlModel.ScenarioWithTimeSteps(GraphModel.ScenarioIDs);
				if (scenarioID > -1)
				{
					Syrofen.Framework.Adapting.IGraphSeriesModel graphSeriesModel = GraphModel.GetGraphSeriesModelForScenarioID(scenarioID);
					if (graphSeriesModel != null)
					{
						m_AnimationProgressLine.Value = Double.Parse((string)animatableField.GetValueAt((int)scenarioAnimationToolbarControl.TimeStepValue, graphSeriesModel));
					}
				}
			}

			// Reading TimeStepTimes may load the array first; the index must lie within it.
			double timeStepTime = TimeStepTimes[timeStepIndex];
			lineChartControl.HandleTimeStepChanged( timeStepIndex, timeStepTime);
		}

		/// <summary>
		/// Handles only time-step, calculation-option, set-current and results-created changes;
		/// every other change type is ignored.
		/// </summary>
		private void ScenarioEventChannel_ScenarioChanged( object sender, ScenarioChangedEventArgs e ) {
			switch (e.ScenarioChangeType) {
				case ScenarioChangeType.TimeStepChanged:
					HandleTimeStepChanged(e.TimeStepIdentifier.Index);
					break;
				// New calculation options recompute the graph data and revisit the progress line.
				case ScenarioChangeType.CalculationOptionsChanged:
				{
					((Syrofen.Framework.Adapting.DomainGraphModel)lineChartControl.GraphModel).Update();
					InitializeAnimationIndicator();
					break;
				}
				case ScenarioChangeType.SetCurrent:
				case ScenarioChangeType.ResultsCreated:
				{
		            // Runs only while the active scenario still exists. It reloads time-step
		            // times, recomputes and retitles, then enables the animation toolbar and line
		            // dragging when time steps exist.
		            if ( ScenarioManager.Exists( ScenarioManager.ActiveScenarioID ) ) {
		            	UpdateWithNewTimeSteps( ScenarioManager.ActiveScenarioID );
						((Syrofen.Framework.Adapting.DomainGraphModel)lineChartControl.GraphModel).Update();
		            	InitializeAnimationIndicator();
		            	Text = TextManager.Current[@"CalculationSummaryGraph",ScenarioManager.ActiveScenarioID.ToString(System.Globalization.CultureInfo.InvariantCulture),ScenarioManager.Element(ScenarioManager.ActiveScenarioID).Label];
		            	GraphModel.Update();

						bool hasTimeSteps = IdahoCalculationResultsSummaryGraphViewFormModel.ScenarioAnimationOptionsControlModel.HasTimeSteps(GraphModel.ScenarioIDs);
						scenarioAnimationToolbarControl.SetEnabled( hasTimeSteps);
						if (m_AnimationProgressLine != null)
						{
							m_AnimationProgressLine.AllowDrag = hasTimeSteps;
						}
						scenarioAnimationToolbarControl.Refresh();
				    	lineChartControl.Refresh();
					}

					break;
				}
				default:
					break;
			}
		}

		/// <summary>
		/// Separator buttons and the animation toolbar are not touched.
		/// </summary>
		private void ChangeDisplayStateOfToolbarButtons(bool aenabled) 
		{
			//Make toolbar read-only also
			toolBarButtonZoom.Enabled = aenabled;
			toolBarButtonZoomExtents.Enabled = aenabled;
			toolBarButtonSettings.Enabled = aenabled;
			toolBarButtonCopy.Enabled = aenabled;
			toolBarButtonPrint.Enabled = aenabled;
			toolBarButtonPrintPreview.Enabled = aenabled;
			toolBarButtonGraphSeries.Enabled = aenabled;
		}

		/// <summary>
		/// Fetches the scenario's result manager for its active engine type name and opens it if
		/// needed. It then loads the time of each step for the current subnetwork. A scenario
		/// without results leaves the stored array as it was.
		/// </summary>
		private void UpdateWithNewTimeSteps(int newScenarioID) 
		{
			Syrofen.Domain.IScenario scenario = (Syrofen.Domain.IScenario)ScenarioManager.Element(newScenarioID);
			Syrofen.Domain.IResultManager resultManager = scenario.ResultManager(
				scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"));
			if ( resultManager.HasResults ) {
				if ( !resultManager.IsActive ) {
					resultManager.Open();
				}
				// With no subnetwork selected, an empty array is stored so the lazy getter does
				// not try to load again.
				if (PressureSubnetworkID > -1){
					TimeStepTimes = ((Syrofen.Domain.ITranslatingTimeStepsResultDataConnection)scenario.Manager.DomainDataSet.NumericalEngine(scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord")).ResultDataConnection).GetTimeStepsForSubnetworkID( newScenarioID, PressureSubnetworkID);
				}
				else{
					TimeStepTimes = new double[0];
				}
			}
		}
		#endregion

		#region Toolbar Handled Event

		/// <summary>
		/// Dispatches on the button's Tag string; the Zoom menu item also calls this with a
		/// synthetic event for the Zoom button.
		/// </summary>
		private void toolBarChart_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			string tag = (string)e.Button.Tag;
			switch (tag) 
			{
			    case "GraphSeries":
			        OpenOptionsForm();
			        break;
			    case "Zoom":
			    {
					// For a toggle button the ToolBar has already flipped Pushed when this runs,
					// so the value is the new zoom state; the menu check follows it.
					bool aenabled = e.Button.Pushed;
			        lineChartControl.Chart.Zoom.Allow = aenabled;
			        menuItemChartControlZoom.Checked = aenabled;
			        if (aenabled == true)
			        {
						lineChartControl.Chart.Panning.Allow = Steema.TeeChart.ScrollModes.Both;
						CursorFactory cursorFactory = new CursorFactory();
						lineChartControl.Chart.Cursor = cursorFactory.ZoomRealtime;
					}
					else
					{
						lineChartControl.Chart.Panning.Allow = Steema.TeeChart.ScrollModes.None;
						lineChartControl.Chart.Cursor = System.Windows.Forms.Cursors.Default;
					}
			        break;
				}
			    case "ZoomExtents":
					// Undoing the zoom returns the axes to their full range.
					lineChartControl.Chart.Zoom.Undo();
			        break;
			    case "Settings":
			        OpenChartOptionsForm();
			        break;
			    // Printing requires the licensed feature check and a valid default printer. An
			    // empty chart text is swapped for the graph element's label while printing and
			    // restored afterwards, and a Win32Exception from the printer is only traced.
			    case "Print":
				{
					if (IdahoCalculationResultsSummaryGraphViewFormModel.LicensedFeatureSet.IsPrintingEnabled(new Syrofen.Framework.Windows.Forms.Library.WinFormMessageHandler()))
					{
						PrintDocument printDocSummary = new PrintDocument();
						if (printDocSummary.PrinterSettings.IsValid)
						{
							try
							{
								//Retain the original text label for chart
								string chartTextLabel = lineChartControl.Chart.Text;
								if(chartTextLabel == String.Empty)
								{
									lineChartControl.Chart.Text = GraphModel.GraphElement.Label;
								}
								lineChartControl.Chart.Printer.Print(true);
								lineChartControl.Chart.Text = chartTextLabel;
							}
							catch (System.ComponentModel.Win32Exception ex)
							{
								TraceLibrary.WriteLine(HmTraceLevel.Release, ex.Message);
							}
						}
						else
						{
							MessageBoxLibrary.ShowInfo(this,
								TextManager.Current[@"noPrinterFound"],
								IdahoCalculationResultsSummaryGraphViewFormModel.ApplicationDescription.Label);
						}
					}
			    	break;
				}
			    // Same licence, printer and label handling as Print, but shows a preview;
			    // exceptions here are not caught.
			    case "PrintPreview":
				{
					if (IdahoCalculationResultsSummaryGraphViewFormModel.LicensedFeatureSet.IsPrintingEnabled(new Syrofen.Framework.Windows.Forms.Library.WinFormMessageHandler()))
					{
						PrintDocument printDocSummary = new PrintDocument();
						if (printDocSummary.PrinterSettings.IsValid)
						{
							string chartTextLabel = lineChartControl.Chart.Text;
							if(chartTextLabel == String.Empty)
							{
								lineChartControl.Chart.Text = GraphModel.GraphElement.Label;
							}
							lineChartControl.Chart.Printer.Preview();
							lineChartControl.Chart.Text = chartTextLabel;
						}
						else
						{
							MessageBoxLibrary.ShowInfo(this,
								TextManager.Current[@"noPrinterFound"],
								IdahoCalculationResultsSummaryGraphViewFormModel.ApplicationDescription.Label);
						}
					}
			    	break;
				}
				case "Refresh":
					((Syrofen.Framework.Adapting.DomainGraphModel)lineChartControl.GraphModel).Update();
					lineChartControl.Refresh();
					break;
			    case "Copy":
			        // Copies the chart as a bitmap image to the clipboard.
			        lineChartControl.Chart.Export.Image.Bitmap.CopyToClipboard();
			        break;
			    default:
			        //do nothing...
			        break;
			}

		}

		#endregion

		#region Handled Menu Items

		/// <summary>
		/// Each check mark is flipped on its own, and the legend follows the Settings menu item.
		/// </summary>
		private void menuItemLegend_Click(object sender, System.EventArgs e)
		{
			menuItemSettingsLegend.Checked = !menuItemSettingsLegend.Checked;
			menuItemChartControlLegend.Checked = !menuItemChartControlLegend.Checked;
			lineChartControl.Chart.Legend.Visible = menuItemSettingsLegend.Checked;
		}

		/// <summary>
		/// Each check mark is flipped on its own, the label is reapplied when the title is turned
		/// on, and the header's visibility follows the Settings menu item.
		/// </summary>
		private void menuItemChartControlTitle_Click(object sender, System.EventArgs e)
		{

			menuItemSettingsTitle.Checked = !menuItemSettingsTitle.Checked; 
			menuItemChartControlTitle.Checked = !menuItemChartControlTitle.Checked;
			if (menuItemSettingsTitle.Checked) 
			{
				lineChartControl.Chart.Text = GraphModel.GraphElement.Label;
			}
			lineChartControl.Chart.Header.Visible = menuItemSettingsTitle.Checked;
		}

		private void menuItemChartOptions_Click(object sender, System.EventArgs e)
		{
			OpenChartOptionsForm();
		}

		private void menuItemChartControlZoomExtents_Click(object sender, System.EventArgs e)
		{
			lineChartControl.Chart.Zoom.Undo();
		}
		/// <summary>
		/// Flips the Zoom button, then routes through the toolbar handler so the button, the menu
		/// check and the chart's zoom state stay in step.
		/// </summary>
		private void menuItemChartControlZoom_Click(object sender, System.EventArgs e)
		{

			toolBarButtonZoom.Pushed = !toolBarButtonZoom.Pushed;
			System.Windows.Forms.ToolBarButtonClickEventArgs test = new System.Windows.Forms.ToolBarButtonClickEventArgs(toolBarButtonZoom);
			toolBarChart_ButtonClick(sender, test);
		}

		#endregion

		/// <summary>
		/// Raised only when something has subscribed to GraphFormClosing.
		/// </summary>
		private void IdahoCalculationResultsSummaryGraphViewerForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if ( GraphFormClosing != null ) {
				GraphFormClosing( this,EventArgs.Empty );
			}
		}

	}
}
