/*
 * Shows a graph of domain results in a two-tab control: a TeeChart chart on the graph tab and a
 * grid of the same series on the data tab. LoadUserControl must run first. It stores the control
 * model, sets GraphModel (which builds the chart control for the element's chart type and seeds
 * stored defaults), subscribes to the scenario, support and selection events, and sets what the
 * toolbars show. Scenario, time-step and observed-data events then flow through GraphModel.Update,
 * the grid's table model and UpdateSeries to redraw both views. A draggable ColorLine on the
 * bottom axis marks the active time step, and dragging it maps back to a time step index.
 */
namespace Syrofen.Drawing.Windows.Forms.Components {
	using System;
	using System.IO;
	using System.Drawing;
	using System.Collections;
	using System.Drawing.Printing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using DevExpress.XtraReports.UI;

	using Steema.TeeChart;
	using Steema.TeeChart.Drawing;
	using Steema.TeeChart.Tools;
	using Steema.TeeChart.Styles;
	using Steema.TeeChart.Export;

	using Syrofen.Support.Library;
	using Syrofen.Support.Support;
	using Syrofen.Support.Units;
	
	using Syrofen.Domain;
	using Syrofen.Domain.LibraryObjects;
	using Syrofen.Domain.ModelingObjects;

	using Syrofen.Framework.Manager;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Support;
	using Syrofen.Framework.Application;
	using Syrofen.Framework.EditorModel;
	//WAITUSING using Syrofen.Framework.ChangeLog.Application;
	using Syrofen.Framework.Windows.Forms.Forms;
	using Syrofen.Framework.Windows.Forms.Library;
	using Syrofen.Framework.Windows.Forms.Support;
	using Syrofen.Framework.Windows.Forms.Reporting;
	using Syrofen.Framework.Windows.Forms.Components;
	using Syrofen.Framework.Windows.Forms.Grid.Components;
	using Syrofen.Framework.Windows.Forms.Reporting.EditorModel;
	using Syrofen.Framework.Windows.Forms.XtraReports.Support;
	using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
	//WAITUSING using Syrofen.Framework.ChangeLog;
	//WAITUSING using Syrofen.Framework.ChangeLog.EditorModel;
	//WAITUSING using Syrofen.Framework.ChangeLog.Forms;
	//WAITUSING using Syrofen.Framework.ChangeLog.Support;

	using Syrofen.Drawing.Control.Application;
	using Syrofen.Drawing.Resources;
	using Syrofen.Drawing.Control.Forms;
	using Syrofen.Mapping.Support;


	/// <summary>
	/// SaveGraph raises this through OnAddElementRequested with the current graph element, then
	/// checks the saved flag that ReconnectElement sets to true.
	/// </summary>
	public delegate void AddElementRequestedEventHandler(object sender, AddElementRequestedEventArgs e);
	/// <summary>
	/// Raised by the AddToGraph toolbar button, and only while this control's project is the active
	/// one.
	/// </summary>
	public delegate void AddToElementRequestedEventHandler(object sender, AddElementRequestedEventArgs e);

	public partial class GraphViewerControl : SyrofenUserControl {
		#region Private Data Members

		/// <summary>
		/// Holds components created here, such as the shared toolbar image list. InitializeVisually
		/// creates it if it is still null, and Dispose disposes it.
		/// </summary>
		private IContainer components = null;

		// Used for supporting the animation indicator
		private IScenarioEventChannel m_ScenarioEventChannel = null;
		/// <summary>
		/// Draggable vertical line on the bottom axis that marks the active time step. It is null
		/// when no indicator exists, and it is rebuilt when the chart's tool list is found empty.
		/// </summary>
		private ColorLine m_AnimationProgressLine = null;

		/// <summary>
		/// The same object as the container model given to LoadUserControl, kept with its concrete
		/// type for project events, licence checks and engine lookups.
		/// </summary>
		private GraphViewerControlModelBase m_usercontrolmodel = null;
		/// <summary>
		/// Becomes false when a project change names another project; scenario events and the
		/// AddToGraph button are then ignored.
		/// </summary>
		private bool m_IsProjectActive = true;
		/// <summary>
		/// SaveGraph sets this to false before raising AddElementRequested, and ReconnectElement
		/// sets it to true.
		/// </summary>
		private bool m_graphSuccessfullySaved;
		private IDomainProject m_project = null;
		private ScenarioAnimationOptionsControlModel m_ScenarioAnimationOptionsControlModel = null;
		/// <summary>
		/// Time of each step of the active scenario's results, in seconds. It is loaded lazily
		/// through the TimeStepTimes property.
		/// </summary>
		private double[] m_TimeStepTimes = null;
		private SupportElementEventChannel m_SupportEventChannel;
		/// <summary>
		/// Both flags are handed to a line chart control when it is created. They must therefore be
		/// set before GraphModel is assigned.
		/// </summary>
		private bool m_boolIsStepWise = false;
		private bool m_boolOverrideUserSettings = false;

		#endregion
		
		#region Public Events

		public event AddElementRequestedEventHandler AddElementRequested;
		public event AddToElementRequestedEventHandler AddToElementRequested;

		#endregion

		#region Protected Data Members

		protected System.Windows.Forms.ContextMenu contextMenuSettings;
		private ContextMenu contextMenuChartControl;
		private ContextMenu contextMenuGraph;
		private ContextMenu contextMenuSeriesOptions;
		protected System.Windows.Forms.TabControl tabControl;
		protected TabPage tabPageGraph;
		protected TabPage tabPageData;
		/// <summary>
		/// Created at run time by LazyInitializeChartControl to match the chart type, not by the
		/// designer. It stays null until GraphModel is first set.
		/// </summary>
		protected Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl chartControl;
		protected System.Windows.Forms.MenuItem menuItemSettingsLegend;
		protected System.Windows.Forms.MenuItem menuItemSettingsDetailedLabels;
		protected System.Windows.Forms.MenuItem menuItemSettingsDetailedLabels_G;
		protected System.Windows.Forms.MenuItem menuItemChartControlLegend;
		protected System.Windows.Forms.MenuItem menuItemChartControlDetailedLabels;
		/// <summary>
		/// Both toolbars share one image list and one click handler, toolBarChart_ButtonClick,
		/// which dispatches on each button's Tag string.
		/// </summary>
		protected ToolBar toolBarChart;
		protected ToolBar toolBarData;
		protected ToolBarButton toolBarButtonChartAdd;
		protected ToolBarButton toolBarButtonDataAdd;
		protected ToolBarButton toolBarButtonZoom;
		protected ToolBarButton toolBarButtonZoomExtents;
		protected ToolBarButton toolBarButtonSettings;
		protected ToolBarButton toolBarButtonPrint;
		protected ToolBarButton toolBarButtonDataPrint;
		protected ToolBarButton toolBarButtonPrintPreview;
		protected ScenarioAnimationToolbarControl scenarioAnimationToolbarControl;
		protected ToolBarButton toolBarButtonSep2;
		protected ToolBarButton toolBarButtonSep;
		protected MenuItem menuItemSettingsChartOptions;
		protected MenuItem menuItemSettingsSaveDefault;
		protected MenuItem menuItemSettingsApplyDefault;
		protected MenuItem menuItemSettingsRestoreDefault;
		protected MenuItem menuItemChartControlChartOptions;
		protected ToolBarButton toolBarButtonGraphSeries;
		protected MenuItem menuItemChartControlGraphSeriesOptions;
		protected MenuItem menuItemChartControlZoom;
		protected MenuItem menuItemChartControlZoomExtents;
		protected MenuItem menuItemChartControlSeperator1;
		protected MenuItem menuItemChartControlSeperator2;
		protected MenuItem menuItemSettingsSeperator;
		protected MenuItem menuItemGraphSeriesOptions;
		protected MenuItem menuItemAxisOptions;
		protected System.Windows.Forms.MenuItem menuItemChartControlTitle;
		protected System.Windows.Forms.MenuItem menuItemSettingsTitle;
		protected System.Windows.Forms.ToolBarButton toolBarButtonDataPrintPreview;
		private ToolBarButton toolBarButtonAddToGraph;
		protected ToolBarButton toolBarButtonDataCopy;
		protected ToolBarButton toolBarButtonCopy;
		protected ToolBarButton toolBarButtonDataGraphSeries;
		protected MenuItem menuItemSettingsSeriesLabels;
		protected MenuItem menuItemChartControlSeriesLabels;
		private System.Windows.Forms.MenuItem menuItemSettingsChartOptions_G;
		private System.Windows.Forms.MenuItem menuItemGraphSeriesOptions_G;
		private System.Windows.Forms.MenuItem menuItemObservedData_G;
		protected System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItemSettingsTitle_G;
		protected System.Windows.Forms.MenuItem menuItemSettingsSeriesLabels_G;
		private System.Windows.Forms.MenuItem menuItemSettingsLegend_G;
		private System.Windows.Forms.MenuItem menuItemSettingsSeperator_G;
		private System.Windows.Forms.MenuItem menuItemSettingsSaveDefault_G;
		private System.Windows.Forms.MenuItem menuItemSettingsApplyDefault_G;
		private System.Windows.Forms.MenuItem menuItemSettingsRestoreDefault_G;
		protected ToolBarButton toolBarButtonGraphOptions;
		protected ToolBarButton toolBarDropDownButtonPrint;
		private ContextMenu contextMenuPrint;
		protected MenuItem menuItemDropDownPrint;
		protected MenuItem menuItemDropDownPrintPreview;
		private ToolBarButton toolBarButton1;
		private ToolBarButton toolBarButtonSelectInDrawing;
		private ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButtonDataPrintDropDown;
		private System.Windows.Forms.ContextMenu contextMenuDataPrint;
		protected System.Windows.Forms.MenuItem menuItemDataPrint;
		protected System.Windows.Forms.MenuItem menuItemDataPrintPreview;
		
		protected MenuItem menuItemObservedData;
		/// <summary>
		/// Grid on the data tab. InitializeControl creates its table model from the graph model,
		/// and every full refresh casts that model to GraphTableEditorModelBase.
		/// </summary>
		protected Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControl;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds only the designer controls. The chart control and the models arrive later through
		/// LoadUserControl.
		/// </summary>
		public GraphViewerControl(){
			InitializeComponent();
		}

		#endregion
		/// <summary>
		/// Guards against calls made before the chart control has been built.
		/// </summary>
		public void RefreshChart() { 
			if (chartControl != null) chartControl.Refresh(); 
		}

		/// <summary>
		/// Undoes the chart's zoom, which returns the axes to their full ranges.
		/// </summary>
		public void ResetZoom() {
			chartControl.Chart.Zoom.Undo();
		}

		#region Public/Internal Operations

		/// <summary>
		/// Pushes a new element selection into the graph model, then builds a fresh grid table
		/// model from it. Any failure is shown in a message box instead of being thrown to the
		/// caller.
		/// </summary>
		public void Update(System.Collections.IDictionary selectedElementIDsElementTypeIDs, ArrayList previouslyCheckedElements, Syrofen.Support.Support.HmIDCollection previouslySelectedElementIDs){
			try {
				GraphModel.Update (selectedElementIDsElementTypeIDs, previouslyCheckedElements, previouslySelectedElementIDs);
				InitializeControl();
			} catch (Exception e){
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// With forceRefresh set, marks the project dirty and redraws every view from the model, in
		/// the same order used after the options form closes.
		/// </summary>
		public void Update(System.Collections.IDictionary selectedElementIDsElementTypeIDs, ArrayList previouslyCheckedElements, Syrofen.Support.Support.HmIDCollection previouslySelectedElementIDs, bool forceRefresh){
			Update(selectedElementIDsElementTypeIDs,previouslyCheckedElements, previouslySelectedElementIDs);

			if (forceRefresh){

				((ProjectBase)GraphViewerControlModel.AppModel.ProjectManager.CurrentProject).MakeDirty();

				// The model is recomputed first, then the animation toolbar, grid model, grid and
				// chart, so each view reads data the model has just rebuilt.
				GraphModel.Update();
				// The animation toolbar is enabled only when a scenario shown in the graph has
				// time steps.
				scenarioAnimationToolbarControl.SetEnabled(ScenarioAnimationOptionsControlModel.HasTimeSteps(GraphModel.ScenarioIDs));
				scenarioAnimationToolbarControl.Refresh();
				((GraphTableEditorModelBase)flexGridControl.TableModel).Update();
				((GraphTableEditorModelBase)flexGridControl.TableModel).FullRefresh();
				flexGridControl.FullRefresh();
				chartControl.Refresh();
				UpdateSeries();
				// If the model could not fit some axes, one general warning is shown.
				if(GraphModel.ExcludedAxes.Count > 0)
				{
					string excludedAxesLabels = string.Empty;
					for(int axisIndex = 0; axisIndex < GraphModel.ExcludedAxes.Count; axisIndex++)
					{
						excludedAxesLabels += (string)GraphModel.ExcludedAxes[axisIndex]+"\n";
					}
                    MessageBoxLibrary.ShowWarning(TextManager.Current["GraphTooLarge"], m_usercontrolmodel.AppModel.Description.Label);
				}
			}
			
		}

		/// <summary>
		/// Convenience overload that uses neither the step-wise format nor the user-setting
		/// override.
		/// </summary>
		public void LoadUserControl(SyrofenContainerControlModel usercontrolmodel, GraphElement element, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportEventChannel){
			LoadUserControl(usercontrolmodel,element,scenarioAnimationOptionsControlModel,scenarioEventChannel,supportEventChannel,false,false);
		}

		/// <summary>
		/// Must be called before the control is used. The flags are stored first because setting
		/// GraphModel builds the chart control, and line charts read the flags at that point.
		/// </summary>
		public virtual void LoadUserControl(SyrofenContainerControlModel usercontrolmodel, GraphElement element, ScenarioAnimationOptionsControlModel scenarioAnimationOptionsControlModel, IScenarioEventChannel scenarioEventChannel, SupportElementEventChannel supportEventChannel, bool isStepWise, bool overrideUserSettings) {
			m_boolIsStepWise = isStepWise;
			m_boolOverrideUserSettings = overrideUserSettings;
			m_usercontrolmodel = (GraphViewerControlModelBase)usercontrolmodel;

			// The base load stores the container model, which GraphViewerControlModel reads back
			// when the graph model is created on the next line.
			LoadUserControl(usercontrolmodel);
			// Setting GraphModel creates the chart control, so every chart setting below must come
			// after this line.
			GraphModel = (DomainGraphModel)GraphViewerControlModel.NewGraphModel(element);

			// The chart is given the element's stream after the GraphModel setter has written any
			// stored defaults into it.
			chartControl.SettingsStream = element.SettingsStream;
			chartControl.IsDetailedLabels = element.IsDetailedLabels;
			// After every chart paint, RefreshColorLineMarkers draws the time-step dots on the
			// line series.
			chartControl.SetHandleChartAfterDraw(new GenericOneParameterEventHandler<Graphics3D> (RefreshColorLineMarkers));

			// When the chart control is a profile chart, the element is cast to
			// ProfileAttributeElement to copy its series-label visibility.
			if(chartControl is Syrofen.Framework.Windows.Forms.Steema.Components.ProfileAttributeChartControl)
				((Syrofen.Framework.Windows.Forms.Steema.Components.ProfileAttributeChartControl)chartControl).IsProfileSeriesLabelsVisible = ((ProfileAttributeElement)element).IsProfileSeriesLabelsVisible;

			ScenarioAnimationOptionsControlModel = scenarioAnimationOptionsControlModel;
			// The project is captured from the animation model at load time. Later comparisons
			// with the current project decide whether this graph is active.
			Project = (IDomainProject) scenarioAnimationOptionsControlModel.AppModel.ProjectManager.CurrentProject;
			scenarioAnimationToolbarControl.LoadScenarioAnimationControl(scenarioAnimationOptionsControlModel, ((GraphViewerControlModelBase)usercontrolmodel).ProjectEventChannel, Project);
			
			// The channels are stored before InitializeDynamicEvents subscribes to them.
			m_ScenarioEventChannel = scenarioEventChannel;
			m_SupportEventChannel = supportEventChannel;

			InitializeDynamicEvents();

			// Profile attribute graphs hide the drawing-related buttons and the separators on
			// either side of them.
			toolBarButtonAddToGraph.Visible = ((GraphViewerControlModel.CanAdd) && !(GraphModel.GraphElement is ProfileAttributeElement));
			toolBarButton1.Visible = !(GraphModel.GraphElement is ProfileAttributeElement);
			toolBarButton2.Visible = !(GraphModel.GraphElement is ProfileAttributeElement);
			toolBarButtonSelectInDrawing.Visible = !(GraphModel.GraphElement is ProfileAttributeElement);

			// The animation toolbar shows only when the control model supports it.
			scenarioAnimationToolbarControl.Visible = GraphViewerControlModel.SupportsAnimationToolbar;

			// The graph drop-down's series and observed-data items show when either editing or
			// observed data is supported. The settings menu enables each item from one flag.
			menuItemGraphSeriesOptions_G.Visible = GraphViewerControlModel.AllowEdit || GraphViewerControlModel.SupportsObservedData;
			menuItemObservedData_G.Visible = GraphViewerControlModel.AllowEdit || GraphViewerControlModel.SupportsObservedData;

			menuItemSettingsChartOptions.Enabled = GraphViewerControlModel.AllowEdit;
			menuItemObservedData.Enabled = GraphViewerControlModel.SupportsObservedData;			

			toolBarButtonChartAdd.Visible = GraphViewerControlModel.CanAdd;
			toolBarButtonAddToGraph.Visible = GraphViewerControlModel.CanAdd;
			toolBarButtonDataAdd.Visible = GraphViewerControlModel.CanAdd;
			toolBarButtonDataGraphSeries.Visible = GraphViewerControlModel.AllowEdit;

		}

		/// <summary>
		/// Enables or disables the chart, the grid and the buttons set in
		/// ChangeDisplayStateOfToolbarButtons, all together.
		/// </summary>
		public void LockDownControl(bool aenabled){
			chartControl.Enabled = aenabled;
			flexGridControl.Enabled = aenabled;
			ChangeDisplayStateOfToolbarButtons(aenabled);
		}

		/// <summary>
		/// Swaps in a new graph element. The selection handler moves from the old element to the
		/// new one, and the new element takes over the old one's settings stream so the chart keeps
		/// its look.
		/// </summary>
		public void ReconnectElement (GraphElement graphElement){
			// Unsubscribe before GraphModel.GraphElement changes; otherwise the old element would
			// keep calling back into this control.
			GraphModel.GraphElement.SelectedElementsChanged -= new EventHandler (GraphElement_SelectedElementsChanged);
			graphElement.SettingsStream = GraphModel.GraphElement.SettingsStream;
			GraphModel.GraphElement = graphElement;
			// Tells SaveGraph, which checks this flag once its AddElementRequested event returns,
			// that the save succeeded.
			m_graphSuccessfullySaved = true;
			InitializeTitle();
			chartControl.Refresh();
			GraphModel.GraphElement.SelectedElementsChanged += new EventHandler (GraphElement_SelectedElementsChanged);
		}

		/// <summary>
		/// Re-enables both add buttons and resets their tooltips through the CanAdd setter.
		/// </summary>
		public void DisconnectElement(){
			CanAdd = true;
		}

		/// <summary>
		/// Builds scenario, element and field picker models around the current graph element and
		/// shows the matching options form modally.
		/// </summary>
		public void OpenOptionsForm (){
			IDomainApplicationModel appModel = m_usercontrolmodel.AppModel;

			GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel = new GraphOptionsScenarioPickerTreeEditorModel (((IDomainProject) appModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager, GraphViewerControlModel, appModel.ScenarioEventChannel, appModel.ProjectManager, appModel.ModelingElementEventChannel, appModel, ((IMappingApplicationModel)appModel).FeatureManager);
			scenarioTreeModel.InitializeSelectedScenarioIDs (GraphModel.ScenarioIDs);
			scenarioTreeModel.InitializeGraphElement (GraphModel.GraphElement);
			GraphOptionsTreeEditorModelBase elementTreeModel = NewGraphOptionsElementsPickerTreeEditorModel();
			elementTreeModel.InitializeGraphElement(GraphModel.GraphElement);
			GraphOptionsFieldsPickerTreeEditorModel fieldTreeModel = NewGraphOptionsFieldsPickerTreeEditorModel();
			fieldTreeModel.InitializeGraphElement (GraphModel.GraphElement);
			GraphOptionsFormModel aformmodel = GraphViewerControlModel.NewGraphOptionsFormModel(GraphModel.GraphElement);
			System.Windows.Forms.Form form;
			// Scatter graphs get their own options form; other chart types go through the
			// overridable factory method.
			if ((GraphModel.GraphElement.ChartType == ChartType.Scatter))
			{
				form = new ScatterGraphViewerOptionsForm(aformmodel, scenarioTreeModel, elementTreeModel, fieldTreeModel);
			}
			else
			{
				form = NewGraphViewerOptionsForm(aformmodel, scenarioTreeModel, elementTreeModel, fieldTreeModel);
			}
			// All of the refresh work below runs only when the dialog returns Cancel.
			if(FormLibrary.ShowDialog(form, this, true) == DialogResult.Cancel){
				((ProjectBase)GraphViewerControlModel.AppModel.ProjectManager.CurrentProject).MakeDirty();
				
				GraphModel.Update();
				scenarioAnimationToolbarControl.SetEnabled(ScenarioAnimationOptionsControlModel.HasTimeSteps(GraphModel.ScenarioIDs));
				scenarioAnimationToolbarControl.Refresh();
				((GraphTableEditorModelBase)flexGridControl.TableModel).Update();
				((GraphTableEditorModelBase)flexGridControl.TableModel).FullRefresh();
				flexGridControl.FullRefresh();
				chartControl.Refresh();
				UpdateSeries();
				if(GraphModel.ExcludedAxes.Count > 0){
					string excludedAxesLabels = string.Empty;
					for(int axisIndex = 0; axisIndex < GraphModel.ExcludedAxes.Count; axisIndex++){
						excludedAxesLabels += (string)GraphModel.ExcludedAxes[axisIndex]+"\n";
					}
					MessageBoxLibrary.ShowWarning(TextManager.Current["GraphTooLarge"], m_usercontrolmodel.AppModel.Description.Label);
				}
				// After the refresh, the progress line moves to the active scenario's current
				// step. It shows only if a time field and a matching series still exist.
				if (m_AnimationProgressLine != null) {
					int activeScenarioID = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
					IScenario scenario = (IScenario) Project.DomainDataSet.ScenarioManager.Element (activeScenarioID);
					int activeTimeStepIndex = scenario.ActiveTimeStep;
					HandleTimeStepChanged(activeTimeStepIndex);
					m_AnimationProgressLine.Active = ShouldDisplayAnimationIndicator();
				}
			}
			// The form is disposed and the grid's sort and filter are reapplied, whatever the
			// dialog returned.
			if (form != null) form.Dispose();
			if (flexGridControl.TableModel is ISelectableTableEditorModel) ((ISelectableTableEditorModel) flexGridControl.TableModel).ApplySortFilter ();
		}

		/// <summary>
		/// Asks a host to store the graph through AddElementRequested. The manager's default
		/// settings are cleared while the handlers run and restored afterwards, even if a handler
		/// throws.
		/// </summary>
		public void SaveGraph() {
			byte[] defaultSettings = GraphModel.GraphElement.GraphElementManager.DefaultSettings;
			try {
				// Cleared only while the handlers run; the finally block puts the saved array
				// back.
				GraphModel.GraphElement.GraphElementManager.DefaultSettings = null;
				m_graphSuccessfullySaved = false;
				OnAddElementRequested();
				// The flag is true only if a handler reached ReconnectElement. Both add buttons
				// are then disabled and their tooltips marked as saved.
				if (m_graphSuccessfullySaved){
					toolBarButtonChartAdd.Enabled = false;
					toolBarButtonDataAdd.Enabled = false;
					toolBarButtonChartAdd.ToolTipText = TextManager.Current["Saved"];
					toolBarButtonDataAdd.ToolTipText = TextManager.Current["Saved"];
				}
				this.Refresh();
			}
			finally {
				GraphModel.GraphElement.GraphElementManager.DefaultSettings = defaultSettings;
			}
		}

		public TabControl GraphTabControl {
			get { return tabControl; }
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Read this only after a model has been assigned, because the getter goes through
		/// chartControl, which the first assignment creates.
		/// </summary>
		public DomainGraphModel GraphModel {
			get { return (DomainGraphModel) chartControl.GraphModel;}
			// A null value is ignored. Otherwise a chart control is built for the element's chart
			// type, stored defaults are read, and the apply and restore items are enabled only
			// when defaults exist.
			set { 
				if (value != null) {
					LazyInitializeChartControl (value.GraphElement.ChartType);
					value.GraphElement.GraphElementManager.ReadDefaultSettings (base.UserControlModel.ApplicationDescription);
					if (value.GraphElement.GraphElementManager.DefaultSettings != null && value.GraphElement.SettingsStream.Length == 0) {
						// Stored defaults are written into an empty settings stream before the
						// model reaches the chart control, so the chart loads them; an element's
						// own saved settings are kept as they are.
						value.GraphElement.SettingsStream.Write(value.GraphElement.GraphElementManager.DefaultSettings , 0, value.GraphElement.GraphElementManager.DefaultSettings.Length);
					}
					// The model reaches the chart control only after any defaults are in the
					// element's stream; the series are rebuilt straight after.
					chartControl.GraphModel = value;
					UpdateSeries();
					menuItemSettingsApplyDefault.Enabled = value.GraphElement.GraphElementManager.DefaultSettings != null;
					menuItemSettingsApplyDefault_G.Enabled = menuItemSettingsApplyDefault.Enabled;
					menuItemSettingsRestoreDefault.Enabled = value.GraphElement.GraphElementManager.DefaultSettings != null;
					menuItemSettingsRestoreDefault_G.Enabled = menuItemSettingsRestoreDefault.Enabled;
				}
			} }

		public GraphViewerControlModelBase GraphViewerControlModel { get{ return (GraphViewerControlModelBase) base.SyrofenContainerControlModel; } }
		/// <summary>
		/// True only while the chart add button is enabled and the control model allows adding.
		/// Setting it updates both add buttons and their tooltips together.
		/// </summary>
		public bool CanAdd { 
			get { return toolBarButtonChartAdd.Enabled && GraphViewerControlModel.CanAdd; } 
			set {
				toolBarButtonChartAdd.Enabled = value; 
				toolBarButtonDataAdd.Enabled = value;
				toolBarButtonChartAdd.ToolTipText = toolBarButtonChartAdd.Enabled ? TextManager.Current["addtographmanager"] : TextManager.Current["Saved"];
				toolBarButtonDataAdd.ToolTipText = toolBarButtonDataAdd.Enabled ? TextManager.Current["addtographmanager"] : TextManager.Current["Saved"];
			} 
		}

		#endregion

		#region Protected Operations

		/// <summary>
		/// Hooked by the base class's event setup. The element and channel handlers are added
		/// separately by InitializeDynamicEvents.
		/// </summary>
		protected override void InitializeEvents () {
			m_usercontrolmodel.ProjectEventChannel.ProjectChanged += new ProjectEventHandler (ProjectEventChannel_ProjectChanged);
		}
		protected override void DisposeEvents() {
			m_usercontrolmodel.ProjectEventChannel.ProjectChanged -= new ProjectEventHandler (ProjectEventChannel_ProjectChanged);
		}

		/// <summary>
		/// The apply and restore default items start disabled until the GraphModel setter finds
		/// stored defaults. The series-label items stay hidden.
		/// </summary>
		protected override void InitializeVisually(){
			menuItemSettingsRestoreDefault.Enabled = false;
			menuItemSettingsRestoreDefault.Visible = true;
			menuItemSettingsRestoreDefault_G.Enabled= menuItemSettingsRestoreDefault.Enabled;
			menuItemSettingsRestoreDefault_G.Visible = menuItemSettingsRestoreDefault.Visible;
			menuItemSettingsApplyDefault.Enabled = false;
			menuItemSettingsApplyDefault_G.Enabled = menuItemSettingsApplyDefault.Enabled;
			menuItemSettingsSeriesLabels.Visible = false;
			menuItemSettingsSeriesLabels_G.Visible = menuItemSettingsSeriesLabels.Visible;
			menuItemChartControlSeriesLabels.Visible = false;

			if(components == null) {
				components = new System.ComponentModel.Container();
			}

			// Images are added in a fixed order and the buttons below refer to them by position,
			// so inserting one shifts every later index. For example, the print buttons use index
			// 4, which is the fifth image added.
			ImageList imageList = new ImageList(components);
			
			toolBarChart.ImageList = imageList;
			toolBarData.ImageList = imageList;

			imageList.Images.Add((Icon)GraphicResourceManager.Current["savetographmanager"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["graphzoomrealtime"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["zoomextents"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["options"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["print"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["printpreview"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["copy"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["graph"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["selectionadd"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["selectindrawing"]);

			toolBarButtonChartAdd.ImageIndex = 0;
			toolBarButtonDataAdd.ImageIndex = 0;
			toolBarButtonZoom.ImageIndex = 1;
			toolBarButtonZoomExtents.ImageIndex = 2;
			toolBarButtonSettings.ImageIndex = 3;
			toolBarButtonGraphOptions.ImageIndex = 3;
			toolBarButtonPrint.ImageIndex = 4;
			toolBarButtonDataPrint.ImageIndex = 4;
			toolBarDropDownButtonPrint.ImageIndex = 4;
			toolBarButtonPrintPreview.ImageIndex = 5;
			toolBarButtonDataPrintPreview.ImageIndex = 5;
			toolBarButtonCopy.ImageIndex=6;
			toolBarButtonDataCopy.ImageIndex=6;
			toolBarButtonGraphSeries.ImageIndex = 7;
			// The data tab's series button uses the options image, not the graph image.
			toolBarButtonDataGraphSeries.ImageIndex = 3;
			toolBarButtonAddToGraph.ImageIndex = 8;
			toolBarButtonSelectInDrawing.ImageIndex=9;
			toolBarButtonDataPrintDropDown.ImageIndex = 4;
			toolBarButtonSep2.Visible = false;
		}

		/// <summary>
		/// Each add-button tooltip follows that button's enabled state. The other texts come from
		/// the text manager, and each _G item copies the text of its twin.
		/// </summary>
		protected override void InitializeText(){
			toolBarButtonChartAdd.ToolTipText = toolBarButtonChartAdd.Enabled ? TextManager.Current["tooltipaddtographmanager"] : TextManager.Current["Saved"];
			toolBarButtonDataAdd.ToolTipText = toolBarButtonDataAdd.Enabled ? TextManager.Current["tooltipaddtographmanager"] : TextManager.Current["Saved"];
			toolBarButtonZoom.ToolTipText = TextManager.Current["zoom"];
			toolBarButtonZoomExtents.ToolTipText = TextManager.Current["ViewZoomExtents"];
			toolBarButtonSettings.ToolTipText = TextManager.Current["tooltipchartsettings"];
			toolBarButtonGraphOptions.ToolTipText = TextManager.Current["menugraphseries"];
			toolBarButtonPrint.ToolTipText = TextManager.Current["Print"];
			toolBarButtonDataPrint.ToolTipText = TextManager.Current["Print"];
			menuItemDataPrint.Text = toolBarButtonDataPrint.ToolTipText;
			toolBarButtonPrintPreview.ToolTipText = TextManager.Current["PrintPreview"];
			menuItemDataPrintPreview.Text = toolBarButtonPrintPreview.ToolTipText;
			toolBarButtonDataPrintPreview.ToolTipText = TextManager.Current["PrintPreview"];
			toolBarButtonCopy.ToolTipText=TextManager.Current["tooltipCopy"];
			toolBarButtonDataCopy.ToolTipText = TextManager.Current["tooltipCopy"];
			toolBarButtonGraphSeries.ToolTipText = TextManager.Current["tooltipgraphseries"];
			toolBarButtonDataGraphSeries.ToolTipText = TextManager.Current["tooltipgraphseries"];
			toolBarButtonAddToGraph.ToolTipText = TextManager.Current["tooltipaddtograph"];
			toolBarDropDownButtonPrint.ToolTipText = TextManager.Current["Print"];
			toolBarButtonDataPrintDropDown.ToolTipText = toolBarDropDownButtonPrint.ToolTipText;
			toolBarButtonSelectInDrawing.ToolTipText = TextManager.Current["toolBarButtonSelectInDrawing"];
			tabPageGraph.Text = TextManager.Current ["tabpagegraph"];
			tabPageData.Text = TextManager.Current ["tabpagedata"];
			menuItemChartControlGraphSeriesOptions.Text = TextManager.Current ["menugraphseries"];
			menuItemSettingsChartOptions.Text = TextManager.Current ["menuchartoptions"];
			menuItemSettingsChartOptions_G.Text = menuItemSettingsChartOptions.Text;
			menuItemSettingsSaveDefault.Text = TextManager.Current ["menusavedefault"];
			menuItemSettingsApplyDefault.Text = TextManager.Current ["menuapplydefault"];
			menuItemSettingsRestoreDefault.Text = TextManager.Current ["menurestoredefault"];
			menuItemSettingsSaveDefault_G.Text = TextManager.Current ["menusavedefault"];
			menuItemSettingsApplyDefault_G.Text = TextManager.Current ["menuapplydefault"];
			menuItemSettingsRestoreDefault_G.Text = TextManager.Current ["menurestoredefault"];
			menuItemChartControlChartOptions.Text = TextManager.Current ["menuchartoptions"];
			menuItemSettingsLegend.Text = TextManager.Current ["menulegend"];
			menuItemSettingsLegend_G.Text = menuItemSettingsLegend.Text;
			menuItemSettingsTitle.Text = TextManager.Current ["menutitle"];
			menuItemSettingsTitle_G.Text = menuItemSettingsTitle.Text;
			menuItemSettingsDetailedLabels.Text = TextManager.Current ["menudetailedlabels"];
			menuItemSettingsDetailedLabels_G.Text = menuItemSettingsDetailedLabels.Text;
			menuItemSettingsSeriesLabels.Text = TextManager.Current ["menuSeriesLabels"];
			menuItemSettingsSeriesLabels_G.Text = menuItemSettingsSeriesLabels.Text;
			menuItemChartControlSeriesLabels.Text = TextManager.Current ["menuSeriesLabels"];
			menuItemChartControlLegend.Text = TextManager.Current ["menulegend"];
			menuItemChartControlTitle.Text = TextManager.Current ["menutitle"];
			menuItemChartControlDetailedLabels.Text = TextManager.Current ["menudetailedlabels"];
			menuItemChartControlZoomExtents.Text = TextManager.Current ["ViewZoomExtents"];
			menuItemChartControlZoom.Text = TextManager.Current ["zoom"];
			menuItemAxisOptions.Text = TextManager.Current ["menuaxisoptions"];
			menuItemGraphSeriesOptions.Text = TextManager.Current ["menugraphseries"];
			menuItemGraphSeriesOptions_G.Text = menuItemGraphSeriesOptions.Text;
			menuItemObservedData.Text = TextManager.Current ["menuobserveddata"];
			menuItemObservedData_G.Text = menuItemObservedData.Text;
			menuItemDropDownPrint.Text = TextManager.Current ["menuItemDropDownPrint"];
			menuItemDropDownPrintPreview.Text = TextManager.Current ["menuItemDropDownPrintPreview"];
		}

		/// <summary>
		/// Overridable factories let derived viewers supply their own picker models and options
		/// form.
		/// </summary>
		protected virtual GraphOptionsFieldsPickerTreeEditorModel NewGraphOptionsFieldsPickerTreeEditorModel() {
			return GraphViewerControlModel.NewGraphOptionsFieldsPickerTreeEditorModel(GraphViewerControlModel);
		}

		protected virtual GraphOptionsTreeEditorModelBase NewGraphOptionsElementsPickerTreeEditorModel() {
			return new GraphOptionsElementsPickerTreeEditorModel(GraphViewerControlModel, ((DomainApplicationModel)GraphViewerControlModel.AppModel).CommonGraphFieldsManager);
		}

		protected virtual GraphViewerOptionsForm NewGraphViewerOptionsForm(GraphOptionsFormModel aformmodel, GraphOptionsScenarioPickerTreeEditorModel scenarioTreeModel, GraphOptionsTreeEditorModelBase elementTreeModel, GraphOptionsFieldsPickerTreeEditorModel fieldTreeModel) {
			return new GraphViewerOptionsForm(aformmodel, scenarioTreeModel, elementTreeModel, fieldTreeModel);
		}

		/// <summary>
		/// Syncs the legend and detailed-label menu checks with the chart. The label check reads
		/// the first series' mark style, so it changes only when at least one series exists.
		/// </summary>
		protected virtual void InitializeLegend (){
			menuItemSettingsLegend.Checked = chartControl.Chart.Legend.Visible;
			menuItemSettingsLegend_G.Checked = menuItemSettingsLegend.Checked;
			menuItemChartControlLegend.Checked = chartControl.Chart.Legend.Visible;
			if (chartControl.Chart.Series.Count > 0){
				menuItemSettingsDetailedLabels.Checked = chartControl.Chart.Series[0].Marks.Style == MarksStyles.Value;
				menuItemSettingsDetailedLabels_G.Checked = menuItemSettingsDetailedLabels.Checked;
				menuItemChartControlDetailedLabels.Checked = chartControl.Chart.Series[0].Marks.Style == MarksStyles.Value;
			}


			// XY line graphs whose add button is still enabled take their legend visibility from
			// the menu and keep the legend at the bottom.
			if (GraphModel.GraphElement.ChartType == ChartType.XYLine){
				if (toolBarButtonChartAdd.Enabled) {
					chartControl.Chart.Legend.Visible = menuItemSettingsLegend.Checked;
					chartControl.Chart.Legend.Alignment = LegendAlignments.Bottom;
				}
			}
			UpdateSeriesLabels();
			// Compact legend spacing is applied on every paint while the legend is visible.
			if (chartControl.Chart.Legend.Visible){
				chartControl.Chart.Legend.VertSpacing = 2;
				chartControl.Chart.Legend.TextSymbolGap = 10;
				chartControl.Chart.Legend.Symbol.Width = 10;
				chartControl.Chart.Legend.HorizMargin = 0;
				chartControl.Chart.Legend.VertMargin = 0;
			}
		}

		/// <summary>
		/// The header check items follow the chart header's visibility. The header text always
		/// becomes the element label, replacing any multi-line header.
		/// </summary>
		protected virtual void InitializeTitle(){
			menuItemSettingsTitle.Checked = menuItemChartControlTitle.Checked = chartControl.Chart.Header.Visible;
			menuItemSettingsTitle_G.Checked = menuItemSettingsTitle.Checked;
			chartControl.Chart.Text = GraphModel.GraphElement.Label ;
			chartControl.Chart.Header.Lines = new string[1];
			chartControl.Chart.Header.Lines[0] = GraphModel.GraphElement.Label;
		}

		/// <summary>
		/// Hook for derived viewers; the base does nothing here. It is called before each chart
		/// paint.
		/// </summary>
		protected virtual void InitializeSeriesLabels() {

		}

		/// <summary>
		/// Pauses the animation and removes the dynamic handlers before base disposal, while the
		/// graph model and the channels still exist.
		/// </summary>
		protected override void Dispose(bool disposing){
			if(disposing){
				//==This usercontrol is going away - make sure the cycle thread is gone
				scenarioAnimationToolbarControl.SetPlayState(PlayState.Pause);
				DisposeDynamicEvents(); // Doiing this in the general DisposeEvents mechanism is too late.
				scenarioAnimationToolbarControl.UnloadScenarioAnimationManager();
				chartControl.Chart.Tools.Remove(m_AnimationProgressLine);

				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphViewerControl));
			this.contextMenuSettings = new System.Windows.Forms.ContextMenu();
			this.menuItemSettingsChartOptions = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsTitle = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsSeriesLabels = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsLegend = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsSeperator = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsSaveDefault = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsApplyDefault = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsRestoreDefault = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsDetailedLabels = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsDetailedLabels_G = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlChartOptions = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlLegend = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlDetailedLabels = new System.Windows.Forms.MenuItem();
			this.contextMenuChartControl = new System.Windows.Forms.ContextMenu();
			this.menuItemChartControlGraphSeriesOptions = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlSeperator1 = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlTitle = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlSeriesLabels = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlSeperator2 = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlZoomExtents = new System.Windows.Forms.MenuItem();
			this.menuItemChartControlZoom = new System.Windows.Forms.MenuItem();
			this.contextMenuGraph = new System.Windows.Forms.ContextMenu();
			this.menuItemGraphSeriesOptions_G = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsChartOptions_G = new System.Windows.Forms.MenuItem();
			this.menuItemObservedData_G = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsTitle_G = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsSeriesLabels_G = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsLegend_G = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsSeperator_G = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsSaveDefault_G = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsApplyDefault_G = new System.Windows.Forms.MenuItem();
			this.menuItemSettingsRestoreDefault_G = new System.Windows.Forms.MenuItem();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageGraph = new System.Windows.Forms.TabPage();
			this.scenarioAnimationToolbarControl = new Syrofen.Framework.Windows.Forms.Components.ScenarioAnimationToolbarControl();
			this.toolBarChart = new System.Windows.Forms.ToolBar();
			this.toolBarButtonChartAdd = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonAddToGraph = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSelectInDrawing = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonGraphOptions = new System.Windows.Forms.ToolBarButton();
            this.toolBarDropDownButtonPrint = new System.Windows.Forms.ToolBarButton();
            this.contextMenuPrint = new System.Windows.Forms.ContextMenu();
            this.menuItemDropDownPrint = new System.Windows.Forms.MenuItem();
            this.menuItemDropDownPrintPreview = new System.Windows.Forms.MenuItem();
            this.toolBarButtonGraphSeries = new System.Windows.Forms.ToolBarButton();
            this.contextMenuSeriesOptions = new System.Windows.Forms.ContextMenu();
            this.menuItemGraphSeriesOptions = new System.Windows.Forms.MenuItem();
            this.menuItemAxisOptions = new System.Windows.Forms.MenuItem();
            this.menuItemObservedData = new System.Windows.Forms.MenuItem();
			this.toolBarButtonSettings = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPrint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonPrintPreview = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonZoomExtents = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonZoom = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
			this.tabPageData = new System.Windows.Forms.TabPage();
			this.flexGridControl = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.toolBarData = new System.Windows.Forms.ToolBar();
			this.toolBarButtonDataAdd = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDataGraphSeries = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDataPrint = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDataPrintPreview = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDataCopy = new System.Windows.Forms.ToolBarButton();
			this.contextMenuDataPrint = new System.Windows.Forms.ContextMenu();
			this.menuItemDataPrint = new System.Windows.Forms.MenuItem();
			this.menuItemDataPrintPreview = new System.Windows.Forms.MenuItem();
			this.toolBarButtonDataPrintDropDown = new System.Windows.Forms.ToolBarButton();
			this.tabControl.SuspendLayout();
			this.tabPageGraph.SuspendLayout();
			this.tabPageData.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenuSettings
			// 
            this.contextMenuSettings.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSettingsChartOptions,
            this.menuItemSettingsTitle,
            this.menuItemSettingsSeriesLabels,
            this.menuItemSettingsLegend,
            this.menuItemSettingsSeperator,
            this.menuItemSettingsSaveDefault,
            this.menuItemSettingsApplyDefault,
            this.menuItemSettingsRestoreDefault});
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
			// menuItemSettingsSeriesLabels
			// 
			this.menuItemSettingsSeriesLabels.Index = 2;
			resources.ApplyResources(this.menuItemSettingsSeriesLabels, "menuItemSettingsSeriesLabels");
			// 
			// menuItemSettingsLegend
			// 
			this.menuItemSettingsLegend.Index = 3;
			resources.ApplyResources(this.menuItemSettingsLegend, "menuItemSettingsLegend");
			this.menuItemSettingsLegend.Click += new System.EventHandler(this.menuItemLegend_Click);
			// 
			// menuItemSettingsSeperator
			// 
			this.menuItemSettingsSeperator.Index = 4;
			resources.ApplyResources(this.menuItemSettingsSeperator, "menuItemSettingsSeperator");
			// 
			// menuItemSettingsSaveDefault
			// 
			this.menuItemSettingsSaveDefault.Index = 5;
			resources.ApplyResources(this.menuItemSettingsSaveDefault, "menuItemSettingsSaveDefault");
			this.menuItemSettingsSaveDefault.Click += new System.EventHandler(this.menuItemSettingsSaveDefault_Click);
			// 
			// menuItemSettingsApplyDefault
			// 
			this.menuItemSettingsApplyDefault.Index = 6;
			resources.ApplyResources(this.menuItemSettingsApplyDefault, "menuItemSettingsApplyDefault");
			this.menuItemSettingsApplyDefault.Click += new System.EventHandler(this.menuItemSettingsApplyDefault_Click);
			// 
			// menuItemSettingsRestoreDefault
			// 
			this.menuItemSettingsRestoreDefault.Index = 7;
			resources.ApplyResources(this.menuItemSettingsRestoreDefault, "menuItemSettingsRestoreDefault");
			this.menuItemSettingsRestoreDefault.Click += new System.EventHandler(this.menuItemSettingsRestoreDefault_Click);
			// 
			// menuItemSettingsDetailedLabels
			// 
			this.menuItemSettingsDetailedLabels.Index = -1;
			resources.ApplyResources(this.menuItemSettingsDetailedLabels, "menuItemSettingsDetailedLabels");
			this.menuItemSettingsDetailedLabels.Click += new System.EventHandler(this.menuItemDetailedLabels_Click);
			// 
			// menuItemSettingsDetailedLabels_G
			// 
			this.menuItemSettingsDetailedLabels_G.Index = -1;
			resources.ApplyResources(this.menuItemSettingsDetailedLabels_G, "menuItemSettingsDetailedLabels_G");
			this.menuItemSettingsDetailedLabels_G.Click += new System.EventHandler(this.menuItemDetailedLabels_Click);
			// 
			// menuItemChartControlChartOptions
			// 
			this.menuItemChartControlChartOptions.Index = 2;
			resources.ApplyResources(this.menuItemChartControlChartOptions, "menuItemChartControlChartOptions");
			this.menuItemChartControlChartOptions.Click += new System.EventHandler(this.menuItemChartOptions_Click);
			// 
			// menuItemChartControlLegend
			// 
			this.menuItemChartControlLegend.Index = 5;
			resources.ApplyResources(this.menuItemChartControlLegend, "menuItemChartControlLegend");
			this.menuItemChartControlLegend.Click += new System.EventHandler(this.menuItemLegend_Click);
			// 
			// menuItemChartControlDetailedLabels
			// 
			this.menuItemChartControlDetailedLabels.Index = -1;
			resources.ApplyResources(this.menuItemChartControlDetailedLabels, "menuItemChartControlDetailedLabels");
			this.menuItemChartControlDetailedLabels.Click += new System.EventHandler(this.menuItemDetailedLabels_Click);
			// 
			// contextMenuChartControl
			// 
            this.contextMenuChartControl.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemChartControlGraphSeriesOptions,
            this.menuItemChartControlSeperator1,
            this.menuItemChartControlChartOptions,
            this.menuItemChartControlTitle,
            this.menuItemChartControlSeriesLabels,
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
			// menuItemChartControlTitle
			// 
			this.menuItemChartControlTitle.Index = 3;
			resources.ApplyResources(this.menuItemChartControlTitle, "menuItemChartControlTitle");
			this.menuItemChartControlTitle.Click += new System.EventHandler(this.menuItemChartControlTitle_Click);
			// 
			// menuItemChartControlSeriesLabels
			// 
			this.menuItemChartControlSeriesLabels.Index = 4;
			resources.ApplyResources(this.menuItemChartControlSeriesLabels, "menuItemChartControlSeriesLabels");
			// 
			// menuItemChartControlSeperator2
			// 
			this.menuItemChartControlSeperator2.Index = 6;
			resources.ApplyResources(this.menuItemChartControlSeperator2, "menuItemChartControlSeperator2");
			// 
			// menuItemChartControlZoomExtents
			// 
			this.menuItemChartControlZoomExtents.Index = 7;
			resources.ApplyResources(this.menuItemChartControlZoomExtents, "menuItemChartControlZoomExtents");
			this.menuItemChartControlZoomExtents.Click += new System.EventHandler(this.menuItemChartControlZoomExtents_Click);
			// 
			// menuItemChartControlZoom
			// 
			this.menuItemChartControlZoom.Index = 8;
			resources.ApplyResources(this.menuItemChartControlZoom, "menuItemChartControlZoom");
			this.menuItemChartControlZoom.Click += new System.EventHandler(this.menuItemChartControlZoom_Click);
			// 
			// contextMenuGraph
			// 
            this.contextMenuGraph.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemGraphSeriesOptions_G,
            this.menuItemSettingsChartOptions_G,
            this.menuItemObservedData_G,
            this.menuItem3,
            this.menuItemSettingsTitle_G,
            this.menuItemSettingsSeriesLabels_G,
            this.menuItemSettingsLegend_G,
            this.menuItemSettingsSeperator_G,
            this.menuItemSettingsSaveDefault_G,
            this.menuItemSettingsApplyDefault_G,
            this.menuItemSettingsRestoreDefault_G});
			// 
			// menuItemGraphSeriesOptions_G
			// 
			this.menuItemGraphSeriesOptions_G.Index = 0;
			resources.ApplyResources(this.menuItemGraphSeriesOptions_G, "menuItemGraphSeriesOptions_G");
			this.menuItemGraphSeriesOptions_G.Click += new System.EventHandler(this.menuItemGraphSeriesOptions_Click);
			// 
			// menuItemSettingsChartOptions_G
			// 
			this.menuItemSettingsChartOptions_G.Index = 1;
			resources.ApplyResources(this.menuItemSettingsChartOptions_G, "menuItemSettingsChartOptions_G");
			this.menuItemSettingsChartOptions_G.Click += new System.EventHandler(this.menuItemChartOptions_Click);
			// 
			// menuItemObservedData_G
			// 
			this.menuItemObservedData_G.Index = 2;
			resources.ApplyResources(this.menuItemObservedData_G, "menuItemObservedData_G");
			this.menuItemObservedData_G.Click += new System.EventHandler(this.menuItemObservedData_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 3;
			resources.ApplyResources(this.menuItem3, "menuItem3");
			// 
			// menuItemSettingsTitle_G
			// 
			this.menuItemSettingsTitle_G.Index = 4;
			resources.ApplyResources(this.menuItemSettingsTitle_G, "menuItemSettingsTitle_G");
			this.menuItemSettingsTitle_G.Click += new System.EventHandler(this.menuItemChartControlTitle_Click);
			// 
			// menuItemSettingsSeriesLabels_G
			// 
			this.menuItemSettingsSeriesLabels_G.Index = 5;
			resources.ApplyResources(this.menuItemSettingsSeriesLabels_G, "menuItemSettingsSeriesLabels_G");
			this.menuItemSettingsSeriesLabels_G.Click += new System.EventHandler(this.menuItemDetailedLabels_Click);
			// 
			// menuItemSettingsLegend_G
			// 
			this.menuItemSettingsLegend_G.Index = 6;
			resources.ApplyResources(this.menuItemSettingsLegend_G, "menuItemSettingsLegend_G");
			this.menuItemSettingsLegend_G.Click += new System.EventHandler(this.menuItemLegend_Click);
			// 
			// menuItemSettingsSeperator_G
			// 
			this.menuItemSettingsSeperator_G.Index = 7;
			resources.ApplyResources(this.menuItemSettingsSeperator_G, "menuItemSettingsSeperator_G");
			// 
			// menuItemSettingsSaveDefault_G
			// 
			this.menuItemSettingsSaveDefault_G.Index = 8;
			resources.ApplyResources(this.menuItemSettingsSaveDefault_G, "menuItemSettingsSaveDefault_G");
			this.menuItemSettingsSaveDefault_G.Click += new System.EventHandler(this.menuItemSettingsSaveDefault_Click);
			// 
			// menuItemSettingsApplyDefault_G
			// 
			this.menuItemSettingsApplyDefault_G.Index = 9;
			resources.ApplyResources(this.menuItemSettingsApplyDefault_G, "menuItemSettingsApplyDefault_G");
			this.menuItemSettingsApplyDefault_G.Click += new System.EventHandler(this.menuItemSettingsApplyDefault_Click);
			// 
			// menuItemSettingsRestoreDefault_G
			// 
			this.menuItemSettingsRestoreDefault_G.Index = 10;
			resources.ApplyResources(this.menuItemSettingsRestoreDefault_G, "menuItemSettingsRestoreDefault_G");
			this.menuItemSettingsRestoreDefault_G.Click += new System.EventHandler(this.menuItemSettingsRestoreDefault_Click);
			// 
			// tabControl
			// 
			resources.ApplyResources(this.tabControl, "tabControl");
			this.tabControl.Controls.Add(this.tabPageGraph);
			this.tabControl.Controls.Add(this.tabPageData);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControl, ((bool)(resources.GetObject("tabControl.ShowHelp"))));
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tabPageGraph
			// 
			this.tabPageGraph.Controls.Add(this.scenarioAnimationToolbarControl);
			this.tabPageGraph.Controls.Add(this.toolBarChart);
			resources.ApplyResources(this.tabPageGraph, "tabPageGraph");
			this.tabPageGraph.Name = "tabPageGraph";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGraph, ((bool)(resources.GetObject("tabPageGraph.ShowHelp"))));
			// 
			// scenarioAnimationToolbarControl
			// 
			resources.ApplyResources(this.scenarioAnimationToolbarControl, "scenarioAnimationToolbarControl");
			this.scenarioAnimationToolbarControl.SyrofenContainerControlModel = null;
			this.scenarioAnimationToolbarControl.Name = "scenarioAnimationToolbarControl";
			this.helpProviderSyrofenForm.SetShowHelp(this.scenarioAnimationToolbarControl, ((bool)(resources.GetObject("scenarioAnimationToolbarControl.ShowHelp"))));
			// 
			// toolBarChart
			// 
			resources.ApplyResources(this.toolBarChart, "toolBarChart");
            this.toolBarChart.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonChartAdd,
            this.toolBarButtonAddToGraph,
            this.toolBarButton1,
            this.toolBarButtonSelectInDrawing,
            this.toolBarButton2,
            this.toolBarButtonGraphOptions,
            this.toolBarDropDownButtonPrint,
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
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarChart, ((bool)(resources.GetObject("toolBarChart.ShowHelp"))));
			this.toolBarChart.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarChart_ButtonClick);
			// 
			// toolBarButtonChartAdd
			// 
			this.toolBarButtonChartAdd.Name = "toolBarButtonChartAdd";
            this.toolBarButtonChartAdd.Tag = "Add";
			// 
			// toolBarButtonAddToGraph
			// 
			this.toolBarButtonAddToGraph.Name = "toolBarButtonAddToGraph";
            this.toolBarButtonAddToGraph.Tag = "AddToGraph";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Name = "toolBarButton1";
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonSelectInDrawing
			// 
			this.toolBarButtonSelectInDrawing.Name = "toolBarButtonSelectInDrawing";                      
            this.toolBarButtonSelectInDrawing.Tag = "SelectInDrawing";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Name = "toolBarButton2";
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonGraphOptions
			// 
			this.toolBarButtonGraphOptions.DropDownMenu = this.contextMenuGraph;
			this.toolBarButtonGraphOptions.Name = "toolBarButtonGraphOptions";
			this.toolBarButtonGraphOptions.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonGraphOptions.Tag = "Settings_G";
			// 
			// toolBarDropDownButtonPrint
			// 
			this.toolBarDropDownButtonPrint.DropDownMenu = this.contextMenuPrint;
			this.toolBarDropDownButtonPrint.Name = "toolBarDropDownButtonPrint";
			this.toolBarDropDownButtonPrint.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarDropDownButtonPrint.Tag = "Print";
			// 
			// contextMenuPrint
			// 
            this.contextMenuPrint.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDropDownPrint,
            this.menuItemDropDownPrintPreview});
			// 
			// menuItemDropDownPrint
			// 
			this.menuItemDropDownPrint.Index = 0;
			resources.ApplyResources(this.menuItemDropDownPrint, "menuItemDropDownPrint");
			this.menuItemDropDownPrint.Click += new System.EventHandler(this.menuItemDropDownPrint_Click);
			// 
			// menuItemDropDownPrintPreview
			// 
			this.menuItemDropDownPrintPreview.Index = 1;
			resources.ApplyResources(this.menuItemDropDownPrintPreview, "menuItemDropDownPrintPreview");
			this.menuItemDropDownPrintPreview.Click += new System.EventHandler(this.menuItemDropDownPrintPreview_Click);
			// 
			// toolBarButtonGraphSeries
			// 
			this.toolBarButtonGraphSeries.DropDownMenu = this.contextMenuSeriesOptions;
			this.toolBarButtonGraphSeries.Name = "toolBarButtonGraphSeries";
			this.toolBarButtonGraphSeries.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonGraphSeries.Tag = "GraphSeries";
			resources.ApplyResources(this.toolBarButtonGraphSeries, "toolBarButtonGraphSeries");
			// 
			// contextMenuSeriesOptions
			// 
            this.contextMenuSeriesOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemGraphSeriesOptions,
            this.menuItemAxisOptions,
            this.menuItemObservedData});
			// 
			// menuItemGraphSeriesOptions
			// 
			this.menuItemGraphSeriesOptions.Index = 0;
			resources.ApplyResources(this.menuItemGraphSeriesOptions, "menuItemGraphSeriesOptions");
			this.menuItemGraphSeriesOptions.Click += new System.EventHandler(this.menuItemGraphSeriesOptions_Click);
			// 
			// menuItemAxisOptions
			// 
			this.menuItemAxisOptions.Index = 1;
			resources.ApplyResources(this.menuItemAxisOptions, "menuItemAxisOptions");
			this.menuItemAxisOptions.Click += new System.EventHandler(this.menuItemAxisOptions_Click);
			// 
			// menuItemObservedData
			// 
			this.menuItemObservedData.Index = 2;
			resources.ApplyResources(this.menuItemObservedData, "menuItemObservedData");
			this.menuItemObservedData.Click += new System.EventHandler(this.menuItemObservedData_Click);
			// 
			// toolBarButtonSettings
			// 
			this.toolBarButtonSettings.DropDownMenu = this.contextMenuSettings;
			this.toolBarButtonSettings.Name = "toolBarButtonSettings";
			this.toolBarButtonSettings.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonSettings.Tag = "Settings";
			resources.ApplyResources(this.toolBarButtonSettings, "toolBarButtonSettings");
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
			resources.ApplyResources(this.toolBarButtonPrint, "toolBarButtonPrint");
			// 
			// toolBarButtonPrintPreview
			// 
			this.toolBarButtonPrintPreview.Name = "toolBarButtonPrintPreview";
            this.toolBarButtonPrintPreview.Tag = "PrintPreview";
			resources.ApplyResources(this.toolBarButtonPrintPreview, "toolBarButtonPrintPreview");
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
			// tabPageData
			// 
			this.tabPageData.Controls.Add(this.flexGridControl);
			this.tabPageData.Controls.Add(this.toolBarData);
			resources.ApplyResources(this.tabPageData, "tabPageData");
			this.tabPageData.Name = "tabPageData";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageData, ((bool)(resources.GetObject("tabPageData.ShowHelp"))));
			// 
			// flexGridControl
			// 
			this.flexGridControl.AllowGlobalEdit = true;
			this.flexGridControl.AllowQueryBasedFiltering = false;
			this.flexGridControl.ApplicationModel = null;
			this.flexGridControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControl.CausesValidation = false;
			resources.ApplyResources(this.flexGridControl, "flexGridControl");
			this.flexGridControl.IsDockingWindow = false;
			this.flexGridControl.Name = "flexGridControl";
			this.flexGridControl.QueryModelingElementType = ModelingElementType.IScenario;
			this.flexGridControl.RefreshAfterGlobalEdit = false;
			this.flexGridControl.SupportsColumnTooltips = false;
			this.flexGridControl.TableModel = null;
			// 
			// toolBarData
			// 
			resources.ApplyResources(this.toolBarData, "toolBarData");
            this.toolBarData.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonDataAdd,
            this.toolBarButtonDataGraphSeries,
            this.toolBarButtonSep,
            this.toolBarButtonDataPrintDropDown,
            this.toolBarButtonDataPrint,
            this.toolBarButtonDataPrintPreview,
            this.toolBarButtonDataCopy,
            this.toolBarButtonSep2});
			this.toolBarData.Divider = false;
			this.toolBarData.Name = "toolBarData";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarData, ((bool)(resources.GetObject("toolBarData.ShowHelp"))));
			this.toolBarData.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarChart_ButtonClick);
			// 
			// toolBarButtonDataAdd
			// 
			this.toolBarButtonDataAdd.Name = "toolBarButtonDataAdd";
			this.toolBarButtonDataAdd.Tag = "Add";
			// 
			// toolBarButtonDataGraphSeries
			// 
			this.toolBarButtonDataGraphSeries.DropDownMenu = this.contextMenuSeriesOptions;
			this.toolBarButtonDataGraphSeries.Name = "toolBarButtonDataGraphSeries";
			this.toolBarButtonDataGraphSeries.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonDataGraphSeries.Tag = "GraphSeries";
			// 
			// toolBarButtonDataPrint
			// 
			this.toolBarButtonDataPrint.Name = "toolBarButtonDataPrint";
			this.toolBarButtonDataPrint.Tag = "DataPrint";
			resources.ApplyResources(this.toolBarButtonDataPrint, "toolBarButtonDataPrint");
			// 
			// toolBarButtonDataPrintPreview
			// 
			this.toolBarButtonDataPrintPreview.Name = "toolBarButtonDataPrintPreview";
            this.toolBarButtonDataPrintPreview.Tag = "DataPrintPreview";
			resources.ApplyResources(this.toolBarButtonDataPrintPreview, "toolBarButtonDataPrintPreview");
			// 
			// toolBarButtonDataCopy
			// 
			this.toolBarButtonDataCopy.Name = "toolBarButtonDataCopy";
			this.toolBarButtonDataCopy.Tag = "Copy";
			// 
			// contextMenuDataPrint
			// 
            this.contextMenuDataPrint.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDataPrint,
            this.menuItemDataPrintPreview});
			// 
			// menuItemDataPrint
			// 
			this.menuItemDataPrint.Index = 0;
			resources.ApplyResources(this.menuItemDataPrint, "menuItemDataPrint");
			this.menuItemDataPrint.Click += new System.EventHandler(this.menuItemDataPrint_Click);
			// 
			// menuItemDataPrintPreview
			// 
			this.menuItemDataPrintPreview.Index = 1;
			resources.ApplyResources(this.menuItemDataPrintPreview, "menuItemDataPrintPreview");
			this.menuItemDataPrintPreview.Click += new System.EventHandler(this.menuItemDataPrintPreview_Click);
			// 
			// toolBarButtonDataPrintDropDown
			// 
			this.toolBarButtonDataPrintDropDown.DropDownMenu = this.contextMenuDataPrint;
			this.toolBarButtonDataPrintDropDown.Name = "toolBarButtonDataPrintDropDown";
			this.toolBarButtonDataPrintDropDown.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonDataPrintDropDown.Tag = "DataPrintDropDown";
			// 
			// GraphViewerControl
			// 
			this.Controls.Add(this.tabControl);
			this.Name = "GraphViewerControl";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.GraphViewerControl_Load);
			this.tabControl.ResumeLayout(false);
			this.tabPageGraph.ResumeLayout(false);
			this.tabPageGraph.PerformLayout();
			this.tabPageData.ResumeLayout(false);
			this.tabPageData.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code

		#region Private Operations

		/// <summary>
		/// Creates the chart control for a chart type and rearranges menus to suit it. Bar-like and
		/// scatter types swap the title items for detailed-label items, and bar-like types also
		/// drop zoom. A type outside these cases leaves chartControl as it was before the shared
		/// setup below.
		/// </summary>
		private void LazyInitializeChartControl(ChartType chartType) {
			// The bar and scatter controls use this model; the profile control gets its own model
			// from the control model.
			ChartControlModel chartcontrolmodel = new ChartControlModel(GraphViewerControlModel.AppModel);
			switch(chartType){
				// The graph element's own line chart (its default) and the bar chart a single time step gives are these two.
				case ChartType.Line:
				// Line types keep every menu item and zoom button, clear their series on
				// initialization, and start with the legend at the bottom.
				case ChartType.XYLine:
					chartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();

					((Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl)(chartControl)).ClearSeriesOnInitialization = true;
					((Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl)(chartControl)).IsStepWiseFormat = m_boolIsStepWise;
					((Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl)(chartControl)).OverrideUserSettings = m_boolOverrideUserSettings;
					((Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl)(chartControl)).IsComponentGraph = false;
					chartControl.Chart.Legend.Alignment = LegendAlignments.Bottom;
					break;
				// Bar and hyetograph charts replace the title items with detailed-label items and
				// remove the zoom items and buttons.
				case ChartType.Bar:
				case ChartType.Hyetograph:
					chartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.BarChartControl(chartcontrolmodel);
					// In the designer's settings-menu order, index 1 holds the title item, so the
					// detailed-labels item takes its place.
					contextMenuSettings.MenuItems.RemoveAt(1);
					contextMenuSettings.MenuItems.Add(1, menuItemSettingsDetailedLabels);

					// Found by reference rather than by a fixed index.
					int titleIndex = contextMenuGraph.MenuItems.IndexOf(menuItemSettingsTitle_G);
					contextMenuGraph.MenuItems.RemoveAt(titleIndex);
					contextMenuGraph.MenuItems.Add(titleIndex, menuItemSettingsDetailedLabels_G);

					// In the chart context menu's designer order, index 3 is the title item.
					contextMenuChartControl.MenuItems.RemoveAt(3);
					contextMenuChartControl.MenuItems.Add(3, menuItemChartControlDetailedLabels);

					if (contextMenuChartControl.MenuItems.Contains(menuItemChartControlZoom)) contextMenuChartControl.MenuItems.Remove(menuItemChartControlZoom);
					if (contextMenuChartControl.MenuItems.Contains(menuItemChartControlZoomExtents)) contextMenuChartControl.MenuItems.Remove(menuItemChartControlZoomExtents);

					if (contextMenuChartControl.MenuItems.Contains(menuItemChartControlSeperator2)) contextMenuChartControl.MenuItems.Remove(menuItemChartControlSeperator2);

					// Total width of the removed buttons, so the animation toolbar can slide left
					// by the same amount. For example, two 23-pixel buttons and an 8-pixel
					// separator move it 54 pixels left.
					int buttonWidthRemoved = 0;
					if (toolBarChart.Buttons.Contains(toolBarButtonZoom)) {
						buttonWidthRemoved += toolBarButtonZoom.Rectangle.Width;
						toolBarChart.Buttons.Remove(toolBarButtonZoom);
					}
					if (toolBarChart.Buttons.Contains(toolBarButtonZoomExtents)) {
						buttonWidthRemoved += toolBarButtonZoomExtents.Rectangle.Width;
						toolBarChart.Buttons.Remove(toolBarButtonZoomExtents);
					}
					if (toolBarChart.Buttons.Contains(toolBarButtonSep2)) {
						buttonWidthRemoved += toolBarButtonSep2.Rectangle.Width;
						toolBarChart.Buttons.Remove(toolBarButtonSep2);
					}

					Point aPoint = scenarioAnimationToolbarControl.Location;
					aPoint.X -= buttonWidthRemoved;
					scenarioAnimationToolbarControl.Location = aPoint;
					chartControl.Chart.Legend.Visible=false;
					break;
				// Scatter charts make the same title-to-labels swap, keep zoom, and remove the
				// observed-data item.
				case ChartType.Scatter: //Scatter
					chartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.ScatterChartControl(chartcontrolmodel);
					contextMenuSettings.MenuItems.RemoveAt(1);
					contextMenuSettings.MenuItems.Add(1, menuItemSettingsDetailedLabels);

					int graphTitleIndex = contextMenuGraph.MenuItems.IndexOf(menuItemSettingsTitle_G);
					contextMenuGraph.MenuItems.RemoveAt(graphTitleIndex);
					contextMenuGraph.MenuItems.Add(graphTitleIndex, menuItemSettingsDetailedLabels_G);

					contextMenuChartControl.MenuItems.RemoveAt(3);
					contextMenuChartControl.MenuItems.Add(3, menuItemChartControlDetailedLabels);

					if (contextMenuSeriesOptions.MenuItems.Contains(menuItemObservedData)) contextMenuSeriesOptions.MenuItems.Remove(menuItemObservedData);

					chartControl.Chart.Legend.Visible=false;
					break;
				case ChartType.ProfileAttribute:
					// Refills the settings menu in designer order, which undoes any earlier swap
					// of the title item.
					contextMenuSettings.MenuItems.Clear();
                    contextMenuSettings.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                    this.menuItemSettingsChartOptions,
                    this.menuItemSettingsTitle,
                    this.menuItemSettingsSeriesLabels,
                    this.menuItemSettingsLegend,
                    this.menuItemSettingsSeperator,
                    this.menuItemSettingsSaveDefault,
                    this.menuItemSettingsApplyDefault,
                    this.menuItemSettingsRestoreDefault});
					chartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.ProfileAttributeChartControl(GraphViewerControlModel.NewChartControlModel());
					break;
			}

			// Without edit rights, the first two chart context items (series options and its
			// separator) are removed. The bar and scatter swaps do not move those two.
			if (!GraphViewerControlModel.AllowEdit) {
				contextMenuChartControl.MenuItems.RemoveAt(0);
				contextMenuChartControl.MenuItems.RemoveAt(0);
			}

			// The axis options item is removed from the series menu for every chart type.
			if (contextMenuSeriesOptions.MenuItems.Contains(menuItemAxisOptions)) contextMenuSeriesOptions.MenuItems.Remove(menuItemAxisOptions);

			// 
			// chartControl
			// 
			this.chartControl.Dock = System.Windows.Forms.DockStyle.Fill;
			chartControl.DockPadding.Top = 26;
			this.chartControl.Location = new System.Drawing.Point(0, 0);
			this.chartControl.Name = "chartControl";
			// Cleared here; LoadUserControl assigns the element's stream after the model has been
			// set.
			chartControl.SettingsStream = null;
			this.chartControl.Size = new System.Drawing.Size(536, 390);
			this.chartControl.TabIndex = 0;
			this.chartControl.BeforeChartPainted += new System.EventHandler(this.chartControl_BeforeChartPainted);
			// 
			// chartControl.Chart
			// 
			this.chartControl.Chart.BackColor = Color.White;
			this.chartControl.Chart.Legend.LegendStyle = LegendStyles.Series;
			this.chartControl.Chart.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GraphViewerControl_MouseUp);
			// Captures the newly built chart's settings as the factory template that Restore
			// Default loads again.
			chartControl.SaveTemplateToFactorySettingsStream();
			tabPageGraph.Controls.Add(this.chartControl);
		}

		private void ChangeDisplayStateOfToolbarButtons(bool aenabled){
			toolBarButtonChartAdd.Enabled = aenabled;
			toolBarButtonDataAdd.Enabled = aenabled;
			toolBarButtonZoom.Enabled = aenabled;
			toolBarButtonZoomExtents.Enabled = aenabled;
			toolBarButtonSettings.Enabled = aenabled;
			toolBarButtonCopy.Enabled = aenabled;
			toolBarButtonDataCopy.Enabled = aenabled;
			toolBarButtonPrint.Enabled = aenabled;
			toolBarButtonDataPrint.Enabled = aenabled;
			toolBarButtonDataPrintPreview.Enabled = aenabled;
			toolBarButtonPrintPreview.Enabled = aenabled;
			toolBarButtonGraphSeries.Enabled = aenabled;
			toolBarButtonDataGraphSeries.Enabled = aenabled;
		}

		/// <summary>
		/// Must be paired with DisposeDynamicEvents. The removal there works because delegates
		/// compare equal by target and method.
		/// </summary>
		private void InitializeDynamicEvents (){
			GraphModel.GraphElement.SelectedElementsChanged += new EventHandler (GraphElement_SelectedElementsChanged);
			m_ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
			m_SupportEventChannel.ElementsChanged += new DomainElementsChangeHandler(SupportEventChannel_ElementChanged);
            
		}
		/// <summary>
		/// Runs during Dispose, so GraphModel must still be set for the first removal.
		/// </summary>
		private void DisposeDynamicEvents (){
			GraphModel.GraphElement.SelectedElementsChanged -= new EventHandler (GraphElement_SelectedElementsChanged);
			m_ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
			m_SupportEventChannel.ElementsChanged -= new DomainElementsChangeHandler(SupportEventChannel_ElementChanged);
			if (flexGridControl.TableModel != null) flexGridControl.TableModel.FormatChanged -= new FormatChangeHandler(TableModel_FormatChanged);
		}

		/// <summary>
		/// Zoom and panning start switched off; the toolbar zoom toggle turns them on. Each call
		/// creates a new table model and hooks its format event.
		/// </summary>
		private void InitializeControl(){
			chartControl.Chart.Zoom.Allow = false;
			chartControl.Chart.Panning.Allow = ScrollModes.None;
			flexGridControl.TableModel = GraphViewerControlModel.NewGraphTableEditorModel(GraphModel);
			flexGridControl.TableModel.FormatChanged += new FormatChangeHandler(TableModel_FormatChanged);
		}

		/// <summary>
		/// Chart x-units per time step: the bottom axis x-range divided by the toolbar's highest
		/// step index. For example, an axis from 0 to 24 with 48 steps gives 0.5. A maximum of zero
		/// gives 0 instead of dividing by zero.
		/// </summary>
		private double CalculateProgressLineIncrement(){
			
			return scenarioAnimationToolbarControl.TimeStepMaximumValue == 0 ? 0 : (chartControl.Chart.Axes.Bottom.MaxXValue - chartControl.Chart.Axes.Bottom.MinXValue) / scenarioAnimationToolbarControl.TimeStepMaximumValue;
		}

		private void OpenAxisOptions (){
			MessageBoxLibrary.ShowInfo(this, "TODO: <jsmith> - OpenAxisOptions()", "GraphViewerControl");
		}

		/// <summary>
		/// Records the feature use and shows the observed-data dialog. It then redraws the grid and
		/// chart and marks the project dirty, however the dialog closed.
		/// </summary>
		private void OpenObservedData(){
			GraphViewerControlModel.AppModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ObservedData);
			ObservedDataFormModel observedDataFormModel = new ObservedDataFormModel("ObservedDataFormModel", GraphViewerControlModel.AppModel, GraphModel.GraphElement);
			ObservedDataForm observedDataForm = new ObservedDataForm(observedDataFormModel);
			FormLibrary.ShowDialog(observedDataForm, this, false);
			GraphModel.Update();
			((GraphTableEditorModelBase)flexGridControl.TableModel).Update();
			((GraphTableEditorModelBase)flexGridControl.TableModel).FullRefresh();
			flexGridControl.FullRefresh();
			chartControl.UpdateObservedDataSeriesType();
			UpdateSeries();
			chartControl.Refresh();
			observedDataForm.Dispose();
			((ProjectBase)GraphViewerControlModel.AppModel.ProjectManager.CurrentProject).MakeDirty();
		}

		/// <summary>
		/// Switches an active zoom mode off first, then opens the TeeChart editor on the live
		/// chart. An IOException from the editor becomes a warning.
		/// </summary>
		private void OpenChartOptionsForm (){
			if (toolBarButtonZoom.Pushed){
				chartControl.Chart.Zoom.Allow = false;
				chartControl.Chart.Panning.Allow = ScrollModes.None;
				chartControl.Chart.Cursor = Cursors.Default;
				toolBarButtonZoom.Pushed = false;
			}
			Editor editorChart = new Editor(chartControl.Chart); 
			editorChart.Title = TextManager.Current["chartoptions"];
			try{
				editorChart.ShowModal(this);
			} catch(System.IO.IOException ioe){
				MessageBoxLibrary.ShowWarning(ioe.Message, base.UserControlModel.ApplicationDescription.Label);
			}
		}

		/// <summary>
		/// Creates, updates or removes the progress line. The line exists only outside design mode,
		/// when chart and control model both support it, this project is current and a shown
		/// scenario has time steps. Otherwise any existing line is removed and the toolbar's
		/// animation step is reset.
		/// </summary>
		private void InitializeAnimationIndicator() {
			if (!this.DesignMode) {
				if (chartControl != null) {
					if (chartControl.SupportsAnimationIndicator && GraphViewerControlModel.SupportsAnimationToolbar) {
						if (ScenarioAnimationOptionsControlModel.AppModel.ProjectManager.CurrentProject == Project && ScenarioAnimationOptionsControlModel.HasTimeSteps(GraphModel.ScenarioIDs)) {
							// On a repeat call the existing line is reused, and the drag handler
							// is not added a second time.
							bool boolCreate = (m_AnimationProgressLine == null);
							if (boolCreate) {
								m_AnimationProgressLine = new ColorLine();
								m_AnimationProgressLine.AllowDrag = true;
								m_AnimationProgressLine.Pen.Width = 2;
								m_AnimationProgressLine.Axis = chartControl.Chart.Axes.Bottom;
								// The line is created even when no time field or series fits, but
								// it stays inactive then.
								m_AnimationProgressLine.Active = ShouldDisplayAnimationIndicator();
								m_AnimationProgressLine.NoLimitDrag = false;
								chartControl.Chart.Tools.Add(m_AnimationProgressLine);

							}
							int activeScenarioID = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
							IScenario scenario = (IScenario) Project.DomainDataSet.ScenarioManager.Element (activeScenarioID);
							int activeTimeStepIndex = scenario.ActiveTimeStep;
							HandleTimeStepChanged(activeTimeStepIndex);
							if (boolCreate) m_AnimationProgressLine.EndDragLine += new ColorLineToolOnDragEventHandler(m_AnimationProgressLine_EndDragLine);
							UpdateSeries();
						} else {
							if (m_AnimationProgressLine != null) chartControl.Chart.Tools.Remove(m_AnimationProgressLine);
							int activeScenarioID = Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
							IScenario scenario = (IScenario) Project.DomainDataSet.ScenarioManager.Element (activeScenarioID);
							// Resets the active scenario's animation settings and the toolbar's
							// step before the line reference is dropped.
							ScenarioAnimationOptionsControlModel.SetCurrentScenarioAnimationSettings(activeScenarioID, 0, 0);
							scenarioAnimationToolbarControl.SetAnimationTimeStepFromAnimationLine(-1, true);
							scenarioAnimationToolbarControl.RefreshUserControl();
							m_AnimationProgressLine = null;
						}

					}
				}
			}
		}

		/// <summary>
		/// Overload for callers that need only the yes-or-no answer.
		/// </summary>
		private bool ShouldDisplayAnimationIndicator() {
			IGraphSeriesModel seriesModel; 
			IGraphFieldDefinition timeFieldDefinition; 
			return (ShouldDisplayAnimationIndicator(out seriesModel, out timeFieldDefinition)); 
		}

		/// <summary>
		/// Returns the first field definition on a time axis, or null when the graph has none.
		/// </summary>
		private IGraphFieldDefinition GetTimeFieldDefinition() {
			for (int field=0; field<GraphModel.FieldDefinitions.Length; field++) {
				if (GraphModel.FieldDefinitions[field].AxisType == AxisType.Time)  return GraphModel.FieldDefinitions[field];
			}
			return null;
		}

		/// <summary>
		/// True only when the chart supports the indicator, the graph has a time field, at least
		/// one series exists, and a series belongs to the scenario the animation model picks. The
		/// out values carry what was found.
		/// </summary>
		private bool ShouldDisplayAnimationIndicator(out IGraphSeriesModel outSeriesModel, out IGraphFieldDefinition timeFieldDefinition) {
			timeFieldDefinition = null;
			if (chartControl.SupportsAnimationIndicator) {
				timeFieldDefinition = GetTimeFieldDefinition();
				if (timeFieldDefinition != null && GraphModel.GraphSeriesModels.Count > 0) {
					outSeriesModel = GetCurrentSeriesModel();
					if (outSeriesModel != null) return true;
				}
			}
			outSeriesModel = null;
			return false;
		}

		/// <summary>
		/// Returns the series of the scenario the animation model reports as having time steps. It
		/// returns null when there is no such scenario or the graph has no series for it.
		/// </summary>
		private IGraphSeriesModel GetCurrentSeriesModel() {
			int scenarioID = ScenarioAnimationOptionsControlModel.ScenarioWithTimeSteps(GraphModel.ScenarioIDs);
			if (scenarioID > -1) {
				IGraphSeriesModel seriesModel = GraphModel.GetGraphSeriesModelForScenarioID(scenarioID);
				if (seriesModel != null) return seriesModel;
			}
            return null;
		}

		/// <summary>
		/// Converts a time step index to a bottom-axis x value. Date fields in absolute format
		/// convert seconds into the formatter's unit. Relative ones add the seconds to the series'
		/// simulation start and return an OLE Automation date. For example, a midnight start plus
		/// 3600 seconds gives 01:00 that day.
		/// </summary>
		private double ReverseLookupTimeValue(IGraphFieldDefinition timeFieldDefinition, IGraphSeriesModel seriesModel, int timeStepIndex) {
			double timeValue = double.NaN;
			if (timeFieldDefinition is TimeResultUnitizedGraphFieldDefinition) {
				TimeResultUnitizedGraphFieldDefinition definition = (TimeResultUnitizedGraphFieldDefinition) timeFieldDefinition;
				NumericFormatter formatter = definition.NumericFormatterTime;
				if (formatter is DateTimeFormatter) {
					DateTimeFormatter dateTimeFormatter = (DateTimeFormatter) formatter;
					if (dateTimeFormatter.FormatCode == "d") {
						timeValue = definition.GetTimeValueAt(timeStepIndex, seriesModel);
						if (dateTimeFormatter.DateTimeFormat == DateTimeFormats.Absolute) {
							timeValue = dateTimeFormatter.DoubleFromDoubleUnit(timeValue, Unit.Seconds);
						} else {
							DateTime simulationStartDateTime = GraphModel.GetSimulationStartDateTime((int) seriesModel.Identifier.Value);
							simulationStartDateTime = simulationStartDateTime.AddSeconds(timeValue);
							timeValue = simulationStartDateTime.ToOADate();
						}
					}
				}
			} 
			// Every other case parses the field's displayed string; if parsing fails, TryParse
			// leaves 0.
			if (double.IsNaN(timeValue)) double.TryParse((string) timeFieldDefinition.GetValueAt(timeStepIndex, seriesModel), out timeValue);
			return timeValue;
		}

		/// <summary>
		/// An empty tool list means the line is no longer on the chart, so the reference is dropped
		/// and the indicator rebuilt before it is positioned.
		/// </summary>
		private void UpdateAnimationProgressLineValue(int timeStepIndex) {
			if (chartControl.Chart.Tools.Count == 0) {
				m_AnimationProgressLine = null;
				InitializeAnimationIndicator();
			}
			IGraphSeriesModel seriesModel; 
			IGraphFieldDefinition timeFieldDefinition; 
			// With a time field and a series, the line moves to the step's x value and shows.
			// Otherwise it is parked at NaN and hidden.
			if (chartControl.Chart.Tools.Count > 0 && ShouldDisplayAnimationIndicator(out seriesModel, out timeFieldDefinition)) {
				m_AnimationProgressLine.Value = ReverseLookupTimeValue(timeFieldDefinition, seriesModel, timeStepIndex);
				m_AnimationProgressLine.Active = true;
			} else if (m_AnimationProgressLine != null) {
				m_AnimationProgressLine.Value = double.NaN;
				m_AnimationProgressLine.Active = false;
			}
		}

		/// <summary>
		/// Ignored unless this control's project is current. The chart also receives the step's
		/// time in seconds when the index falls inside the loaded TimeStepTimes.
		/// </summary>
		private void HandleTimeStepChanged (int timeStepIndex){
			if (Project != m_ScenarioAnimationOptionsControlModel.AppModel.ProjectManager.CurrentProject) return;
			UpdateAnimationProgressLineValue(timeStepIndex);
			if (TimeStepTimes != null && TimeStepTimes.Length != 0){
				// With 10 step times, for example, index 9 passes this check and index 10 is
				// skipped.
				if (TimeStepTimes.Length > timeStepIndex){
					double timeStepTime = TimeStepTimes[timeStepIndex];
					chartControl.HandleTimeStepChanged(timeStepIndex, timeStepTime);
				}
			}
		}

		private void OnAddElementRequested  (){
			if(AddElementRequested != null) {
				AddElementRequested(this, new AddElementRequestedEventArgs(GraphModel.GraphElement));
			}
		}
		
		private void OnAddToElementRequested(){
			if (AddToElementRequested != null) AddToElementRequested(this, new AddElementRequestedEventArgs(GraphModel.GraphElement));
		}

		/// <summary>
		/// Ignored while another project is active. A time step change moves the indicator.
		/// Creating or clearing results reloads the time steps and rebuilds the grid, indicator and
		/// chart. Switching scenarios does the same and then runs a second full refresh.
		/// </summary>
		private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e){
			if (!IsProjectActive) return;
			switch(e.ScenarioChangeType){
				case ScenarioChangeType.TimeStepChanged:
					// Charts that draw values per time step must be fully redrawn; the others only
					// move the indicator.
					if (chartControl.NeedsValuesPerTimestep) chartControl.Refresh();
					HandleTimeStepChanged(e.TimeStepIdentifier.Index);
					UpdateAnimationProgressLineValue(e.TimeStepIdentifier.Index);
					break;
				case ScenarioChangeType.ClearResults:
				case ScenarioChangeType.ResultsCreated:
					// Step times are reloaded only if the active scenario still exists.
					if (ScenarioManager.Exists (ScenarioManager.ActiveScenarioID)) UpdateWithNewTimeSteps(ScenarioManager.ActiveScenarioID);
					((GraphTableEditorModelBase)flexGridControl.TableModel).Update();
					((GraphTableEditorModelBase)flexGridControl.TableModel).FullRefresh();
					InitializeAnimationIndicator();
					flexGridControl.FullRefresh();
					GraphModel.Update();
					chartControl.Refresh();
					UpdateSeries();
					UpdateSeriesLabels();
					break;
				// Comparison changes need no redraw here.
				case ScenarioChangeType.ActiveTimeStepsComparisonChanged:
				case ScenarioChangeType.ActiveComparisonChanged:
                    break;
				case ScenarioChangeType.ComparedScenarioChanged:
				case ScenarioChangeType.SetCurrent:
					if (ScenarioManager.Exists (ScenarioManager.ActiveScenarioID)) {
						UpdateWithNewTimeSteps (ScenarioManager.ActiveScenarioID);
						((DomainGraphModel) chartControl.GraphModel).Update();
						((GraphTableEditorModelBase)flexGridControl.TableModel).Update();
						((GraphTableEditorModelBase)flexGridControl.TableModel).FullRefresh();
						InitializeAnimationIndicator();
						flexGridControl.FullRefresh();
						chartControl.Refresh();
						UpdateSeries();
					}
					if (ScenarioManager.Exists (ScenarioManager.ActiveScenarioID)) {  //we awant to check again because computations callback can run before we even get here without the check
						GraphModel.Update();
						scenarioAnimationToolbarControl.SetEnabled(ScenarioAnimationOptionsControlModel.HasTimeSteps(GraphModel.ScenarioIDs));
						scenarioAnimationToolbarControl.Refresh();
						((GraphTableEditorModelBase)flexGridControl.TableModel).Update();
						((GraphTableEditorModelBase)flexGridControl.TableModel).FullRefresh();
						flexGridControl.FullRefresh();
						chartControl.Refresh();
						UpdateSeries();
					}
					break;
			}
		}

		/// <summary>
		/// Only observed-data additions and edits in this control's own project redraw the chart.
		/// Deletions and other element types are ignored.
		/// </summary>
		private void SupportEventChannel_ElementChanged(object sender, DomainElementsChangedEventArgs e) {
			if (e.Project != Project) return;
			if (e.ElementTypeID != (int) Syrofen.Domain.SupportElementType.ObservedData) return;
			switch (e.ElementChangeType) {
				case ElementChangeType.ElementsAdded:
				case ElementChangeType.ElementsModified:
					GraphModel.Update();
					chartControl.Refresh();
					UpdateSeries();
					break;
			}
		}

		#endregion Private Operations

		#region Protected Properties
		protected IDomainProject Project {
			get { return m_project; }
			set { m_project = value; }
		}

		#endregion Protected Properties

		#region Private Properties

		/// <summary>
		/// Index 0 is the graph tab. Copy uses this to choose between a chart image and the grid
		/// data.
		/// </summary>
		private bool ChartTabFocused{
			get{ 
				return (tabControl.SelectedIndex == 0) ;
			}
		}

		private bool IsProjectActive {
			get { return m_IsProjectActive; }
			set { m_IsProjectActive = value; }
		}

		private ScenarioAnimationOptionsControlModel ScenarioAnimationOptionsControlModel {
			get { return m_ScenarioAnimationOptionsControlModel; }
			set { m_ScenarioAnimationOptionsControlModel = value; }
		}

		private IScenarioManager ScenarioManager {
			get { return Project.DomainDataSet.ScenarioManager; }
		}

		/// <summary>
		/// Loads the step times from the active scenario on first read. It stays null when that
		/// scenario has no results.
		/// </summary>
		private double[] TimeStepTimes {
			get {
				if (m_TimeStepTimes == null) UpdateWithNewTimeSteps(ScenarioManager.ActiveScenarioID);
				return m_TimeStepTimes; 
			}
			set { m_TimeStepTimes = value; }
		}

		#endregion

		#region Event Receivers

		/// <summary>
		/// Runs before each paint so the menu checks, the title and the labels match the chart
		/// about to be drawn.
		/// </summary>
		private void chartControl_BeforeChartPainted(object sender, System.EventArgs e) {
			InitializeLegend();
            InitializeTitle();
			InitializeSeriesLabels();
		}

		/// <summary>
		/// The indicator needs the chart and the models, so it is first built at load time, after
		/// LoadUserControl.
		/// </summary>
		private void GraphViewerControl_Load(object sender, System.EventArgs e) {
            InitializeAnimationIndicator();
		}

		/// <summary>
		/// A right-click on the chart opens its context menu, shifted by the chart, tab control and
		/// tab page offsets. For example, a click at (10,20) on a chart at (0,26), in a tab page at
		/// (4,22), inside a tab control at (0,0), shows the menu at (14,68).
		/// </summary>
		private void GraphViewerControl_MouseUp(object sender, MouseEventArgs e) {
			if (e.Button == MouseButtons.Right){
				Point newLoc = new Point (e.X + chartControl.Chart.Location.X + tabControl.Location.X+tabPageGraph.Location.X, e.Y + chartControl.Chart.Location.Y+tabControl.Location.Y+tabPageGraph.Location.Y);
				contextMenuChartControl.Show(this,newLoc);
			}
		}

		/// <summary>
		/// A graphics object is created for measuring report text and is disposed once printing
		/// ends.
		/// </summary>
		private void menuItemDataPrint_Click(object sender, System.EventArgs e) {
			using(Graphics graphics = this.CreateGraphics()){
				PrintData(graphics);
			}
		}

		private void menuItemDataPrintPreview_Click(object sender, System.EventArgs e) {
			using(Graphics graphics = this.CreateGraphics()){
				PrintPreviewData(graphics);
			}
		}

		private void menuItemSeriesOptions_Click(object sender, System.EventArgs e) {
			OpenOptionsForm();
		}

		/// <summary>
		/// Skipped when there was no previous project. Otherwise the control becomes active only if
		/// the new project is its own, and it then refreshes its indicator.
		/// </summary>
		private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea) {
			if (((ChangedProjectEventArgs) apea).OldProject == null) return;
			IsProjectActive = Project == (IDomainProject) apea.Project;
			if (IsProjectActive) InitializeAnimationIndicator();
		}

		/// <summary>
		/// A change in which elements are graphed recomputes the model and redraws the chart.
		/// </summary>
		private void GraphElement_SelectedElementsChanged(object aobject, EventArgs e) {
			GraphModel.Update();
			chartControl.Refresh();
			UpdateSeries();
		}

		/// <summary>
		/// Leaves TimeStepTimes unchanged when the scenario has no results. It opens the result
		/// manager if needed before reading the step times in seconds.
		/// </summary>
		private void UpdateWithNewTimeSteps(int newScenarioID) {
			IResultManager newResultManager = GetResultManager(newScenarioID);
			if (newResultManager.HasResults) {
				if (!newResultManager.IsActive) newResultManager.Open();
				TimeStepTimes = newResultManager.TimeSteps(TimeUnit.Seconds);
			}
		}

		/// <summary>
		/// The result manager depends on the numerical engine that the control model names for this
		/// project and scenario.
		/// </summary>
		protected virtual IResultManager GetResultManager(int scenarioID) {
			IScenario scenario = (IScenario) ScenarioManager.Element (scenarioID);
			string numericalEngineTypeName = m_usercontrolmodel.GetNumericalEngineTypeName (Project, scenarioID);
			return scenario.ResultManager(numericalEngineTypeName);
		}

		/// <summary>
		/// Uses the same engine lookup as GetResultManager, but returns the engine's result data
		/// connection.
		/// </summary>
		protected virtual IResultDataConnection GetResultDataConnection(int scenarioID) {
			IDomainProject project = Project;
			IScenario scen = (IScenario) project.ScenarioManager.Element (scenarioID);
			string engineName = m_usercontrolmodel.GetNumericalEngineTypeName (Project, scenarioID);
			INumericalEngine numEngine = project.DomainDataSet.NumericalEngine(engineName);
			return numEngine.ResultDataConnection;
		}

		/// <summary>
		/// Dispatches every button of both toolbars by its Tag. The graphics object used for
		/// measuring report text is disposed in the finally block.
		/// </summary>
		private void toolBarChart_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
			Graphics graphics = base.CreateGraphics();
			MeasureStringDelegate measureStringDelegate = new MeasureStringDelegate(graphics.MeasureString);

			try {
				// A button with no Tag or an unknown Tag matches no case, and nothing happens.
				switch ((string) e.Button.Tag){
					case "Add":
						this.SaveGraph();
						break;
					case "AddToGraph":
						// AddToGraph works only while this control's project is current; otherwise
						// an info message names this graph's project.
						if (IsProjectActive) OnAddToElementRequested(); else
						MessageBoxLibrary.ShowInfo(this, TextManager.Current["hdca.CannotAddElementToGraphNotCurrentProject", new string[] {Project.Label}], m_usercontrolmodel.ApplicationDescription.Label);
						break;
					case "SelectInDrawing":
						GraphViewerControlModel.SelectInDrawing(GraphModel.GraphElement);
						break;
					case "GraphSeries":
						this.OpenOptionsForm();
						break;
					case "Zoom":
						// Pushed already holds the new toggle state here;
						// menuItemChartControlZoom_Click flips it before calling in.
						bool boolZoomAllowed = e.Button.Pushed;
						chartControl.Chart.Zoom.Allow = boolZoomAllowed;
						menuItemChartControlZoom.Checked = boolZoomAllowed;
						if (boolZoomAllowed){
							chartControl.Chart.Panning.Allow = ScrollModes.Horizontal | ScrollModes.Vertical;
							CursorFactory cursorFactory = new CursorFactory ();
							chartControl.Cursor = cursorFactory.ZoomRealtime;
							chartControl.Chart.Cursor = cursorFactory.ZoomRealtime;
							// The progress line's cursor is updated so that dragging it restores
							// the cursor of the current mode.
							if (m_AnimationProgressLine != null) m_AnimationProgressLine.OriginalCursor = cursorFactory.ZoomRealtime;
						}else{
							chartControl.Chart.Panning.Allow = ScrollModes.None;
							chartControl.Chart.Cursor = Cursors.Default;
							chartControl.Cursor = Cursors.Default;
							if (m_AnimationProgressLine != null) m_AnimationProgressLine.OriginalCursor = Cursors.Default;
						}
						break;
					case "ZoomExtents":
						chartControl.Chart.Zoom.Undo();
						break;
					case "Settings":
					case "Settings_G":
						OpenOptionsForm();
						break;
					case "Print":
						// Each print path checks the licence first and then the printer. An
						// invalid printer is reported through the message of an
						// InvalidPrinterException.
						if (m_usercontrolmodel.LicensedFeatureSet.IsPrintingEnabled(new WinFormMessageHandler())){
							// The PrintDocument is created only to test the default printer's
							// settings.
							PrintDocument pd = new PrintDocument();
							if (pd.PrinterSettings.IsValid){
								try {
									// An empty chart title is filled with the element label just
									// for printing and put back afterwards.
									string graphTitle = chartControl.Chart.Text;
									if(graphTitle == string.Empty) {
										chartControl.Chart.Text = GraphModel.GraphElement.Label;
									}
									chartControl.Chart.Printer.Print(true);
									chartControl.Chart.Text = graphTitle;
								} catch (System.ComponentModel.Win32Exception swepp){
									// Print errors from the system are written to the trace and
									// not shown to the user.
									TraceLibrary.WriteLine (Syrofen.Support.Library.HmTraceLevel.Release, swepp.Message);
								}
							} else {
								try {
									throw new InvalidPrinterException(pd.PrinterSettings);
								} catch (InvalidPrinterException ipex) {
									MessageBoxLibrary.ShowWarning(ipex.Message, m_usercontrolmodel.ApplicationDescription.Label);
								}
							}
						}
						break;
					case "DataPrint":
					case "DataPrintDropDown":
						PrintData(graphics);
						break;
					case "PrintPreview":
						if (m_usercontrolmodel.LicensedFeatureSet.IsPrintingEnabled(new WinFormMessageHandler())){
							PrintDocument pd = new PrintDocument();
							if (pd.PrinterSettings.IsValid){
								string graphTitle = chartControl.Chart.Text;
								if(graphTitle == string.Empty) {
									chartControl.Chart.Text = GraphModel.GraphElement.Label;
								}
								chartControl.Chart.Printer.Preview();
								chartControl.Chart.Text = graphTitle;
							} else {
								try {
									throw new InvalidPrinterException(pd.PrinterSettings);
								} catch (InvalidPrinterException ipex) {
									MessageBoxLibrary.ShowWarning(ipex.Message, m_usercontrolmodel.ApplicationDescription.Label);
								}
							}
						}
						break;
					case "DataPrintPreview":
						PrintPreviewData(graphics);
						break;
					case "Refresh":
						((DomainGraphModel)chartControl.GraphModel).Update();
						((GraphTableEditorModelBase)flexGridControl.TableModel).Update();
						((GraphTableEditorModelBase)flexGridControl.TableModel).FullRefresh();
						flexGridControl.FullRefresh();
						chartControl.Refresh();
						UpdateSeries();
						break;
					case "Copy":
						// On the graph tab, Copy places a bitmap of the chart on the clipboard; on
						// the data tab it copies the whole grid.
						if (this.ChartTabFocused) {
							chartControl.Chart.Export.Image.Bitmap.CopyToClipboard();
						} else {
							flexGridControl.CopyToClipboard(FlexGridControl.FlexGridControlCopyBehaviors.IncludeAll);
						}
                        break;
				}
			} 
			finally {
				if(graphics != null) graphics.Dispose();
			}
		}

		/// <summary>
		/// Builds a one-generator report with the grid's table followed by the chart, runs it and
		/// opens the preview. It warns instead when there are no series. It differs from PrintData
		/// only in opening the report rather than printing it, and in the warning text.
		/// </summary>
		private void PrintPreviewData(Graphics graphics){
			if (m_usercontrolmodel.LicensedFeatureSet.IsPrintingEnabled(new WinFormMessageHandler())){
				if (GraphModel != null && GraphModel.GraphSeriesModels.Count > 0){ 
					IReportGenerator generator = new XtraReportGenerator("DataPrintPreview", flexGridControl.TableModel.Label, 0, 0);
					ITableReportSection dataTable = new XtraReportCollectionSection("DataPrintPreviewTable", flexGridControl.TableModel.Label, generator, flexGridControl.TableModel);
					dataTable.AddPageBreak = false;
					dataTable.DisplayGroupHeader = false;
					dataTable.UseBorders = true;
					dataTable.UseColumnWidthInCharacters = true;
					dataTable.UseGroupHeader = false;
					dataTable.WrapTable = true;
					generator.ReportSections.Add(dataTable);
					IGraphReportSection graphSection = NewGraphSection(generator);
					generator.ReportSections.Add(graphSection);
					ReportGeneratorCollection generators = new ReportGeneratorCollection();
					generators.Add(generator);
					// The report model is disposed when the using block ends.
					using (XtraGenericReportModel reportModel = new XtraGenericReportModel(Project, generators)){
						reportModel.MeasureStringDelegate = new MeasureStringDelegate(graphics.MeasureString);
						EyeCandyProgressForm eyeForm = new EyeCandyProgressForm(reportModel);
						try {
							if (reportModel.RunReport()) reportModel.OpenReport();
						} finally{
							// Removes the handler that NewGraphSection added and closes all
							// managed forms, even if the report fails.
							graphSection.GraphRefreshed -= new GraphRefreshedEventHandler(Graph_GraphRefreshed);
							FormManager.Current.CloseAll();
						}
					}
				} else {
					MessageBoxLibrary.ShowWarning(TextManager.Current["hdwfc.GVC.NoGraphToPP"], GraphViewerControlModel.ApplicationDescription.Label);
				}
			}
		}

		/// <summary>
		/// Builds the same report as PrintPreviewData but sends it to the printer.
		/// </summary>
		private void PrintData(Graphics graphics){
			if (m_usercontrolmodel.LicensedFeatureSet.IsPrintingEnabled(new WinFormMessageHandler())){
				if (GraphModel != null && GraphModel.GraphSeriesModels.Count > 0){ 
					IReportGenerator generator = new XtraReportGenerator("DataPrintPreview", flexGridControl.TableModel.Label, 0, 0);
					ITableReportSection dataTable = new XtraReportCollectionSection("DataPrintPreviewTable", flexGridControl.TableModel.Label, generator, flexGridControl.TableModel);
					dataTable.AddPageBreak = false;
					dataTable.DisplayGroupHeader = false;
					dataTable.UseBorders = true;
					dataTable.UseColumnWidthInCharacters = true;
					dataTable.UseGroupHeader = false;
					dataTable.WrapTable = true;
					generator.ReportSections.Add(dataTable);
					IGraphReportSection graphSection = NewGraphSection(generator);
					generator.ReportSections.Add(graphSection);
					ReportGeneratorCollection generators = new ReportGeneratorCollection();
					generators.Add(generator);
					using (XtraGenericReportModel reportModel = new XtraGenericReportModel(Project, generators)){
						reportModel.MeasureStringDelegate = new MeasureStringDelegate(graphics.MeasureString);
						EyeCandyProgressForm eyeForm = new EyeCandyProgressForm(reportModel);
						try{
							if (reportModel.RunReport()) reportModel.PrintReport();
						} finally {
							graphSection.GraphRefreshed -= new GraphRefreshedEventHandler(Graph_GraphRefreshed);
							FormManager.Current.CloseAll();
						}
					}
				} else {
					MessageBoxLibrary.ShowWarning(TextManager.Current["hdwfc.GVC.NoGraphToP"], GraphViewerControlModel.ApplicationDescription.Label);
				}
			}
		}

		/// <summary>
		/// The report graph uses the first series' chart type and scales to a width of 640. When it
		/// renders, Graph_GraphRefreshed copies this chart's look onto it.
		/// </summary>
		private IGraphReportSection NewGraphSection(IReportGenerator generator) {
			IGraphReportSection graphSection = new XtraReportGraphSection("Graph", TextManager.Current["Graph"], generator, GraphModel.GraphSeriesModels[0].ChartType, GraphModel, false);
			graphSection.AddPageBreak = false;
			graphSection.CustomSize = false;
			graphSection.Scale = true;
			graphSection.GraphWidth = 640;
			graphSection.GraphRefreshed += new GraphRefreshedEventHandler(Graph_GraphRefreshed);
			return graphSection;
		}

		/// <summary>
		/// The three legend items toggle. The settings item and the graph-menu item share one
		/// state, while the chart context item flips on its own.
		/// </summary>
		private void menuItemLegend_Click(object sender, System.EventArgs e) {
			menuItemSettingsLegend.Checked = !menuItemSettingsLegend.Checked;
			menuItemSettingsLegend_G.Checked = menuItemSettingsLegend.Checked;
			menuItemChartControlLegend.Checked = !menuItemChartControlLegend.Checked;
			chartControl.Chart.Legend.Visible = menuItemSettingsLegend.Checked;
		}

		private void menuItemChartControlTitle_Click(object sender, System.EventArgs e) {
			menuItemSettingsTitle.Checked = !menuItemSettingsTitle.Checked;
			menuItemSettingsTitle_G.Checked = menuItemSettingsTitle.Checked;
			menuItemChartControlTitle.Checked = !menuItemChartControlTitle.Checked;
			chartControl.Chart.Header.Visible = menuItemSettingsTitle.Checked;
		}

		private void menuItemDetailedLabels_Click(object sender, System.EventArgs e) {
			menuItemSettingsDetailedLabels.Checked = !menuItemSettingsDetailedLabels.Checked;
			menuItemSettingsDetailedLabels_G.Checked = !menuItemChartControlDetailedLabels.Checked;
			GraphModel.GraphElement.IsDetailedLabels = menuItemSettingsDetailedLabels.Checked;
			chartControl.IsDetailedLabels = GraphModel.GraphElement.IsDetailedLabels;
			UpdateSeriesLabels();
		}

		/// <summary>
		/// Builds the chart's series again from the graph model and labels them.
		/// </summary>
		private void UpdateSeries() {
			// Does nothing until both the chart control and the model exist.
			if (chartControl == null || GraphModel == null) return;
			chartControl.Refresh();
			UpdateSeriesLabels();
		}

		/// <summary>
		/// With detailed labels, each series' marks show label and value; otherwise they show the
		/// value only. Nothing happens while the chart has no series.
		/// </summary>
		private void UpdateSeriesLabels() {
			if (chartControl.Chart.Series.Count>0){
				menuItemSettingsDetailedLabels.Checked = GraphModel.GraphElement.IsDetailedLabels;
				menuItemSettingsDetailedLabels_G.Checked = menuItemSettingsDetailedLabels.Checked;
				menuItemChartControlDetailedLabels.Checked = GraphModel.GraphElement.IsDetailedLabels;
				chartControl.IsDetailedLabels = GraphModel.GraphElement.IsDetailedLabels;
				for(int seriesCounter=0;seriesCounter<chartControl.Chart.Series.Count;seriesCounter++) {
					chartControl.Chart.Series[seriesCounter].Marks.Style = GraphModel.GraphElement.IsDetailedLabels ? MarksStyles.LabelValue : MarksStyles.Value;
				}
			}
		}

		private void menuItemChartOptions_Click(object sender, System.EventArgs e) {
			OpenChartOptionsForm();
		}

		/// <summary>
		/// Lets the chart tidy itself before a save. Only elements that are already stored get the
		/// chart's stream back.
		/// </summary>
		public void CleanUpGraphToSave() {
			chartControl.CleanUpGraphToSave();
			if (!GraphModel.GraphElement.IsNewElement) {
				GraphModel.GraphElement.SettingsStream = chartControl.SettingsStream;
			}
		}

		/// <summary>
		/// The chart writes its template first; only elements that are already stored then receive
		/// the resulting stream.
		/// </summary>
		public void SaveTemplateToSettingsStream(bool saveAsDefault, bool restoreLabels) {
			chartControl.SaveTemplateToSettingsStream(saveAsDefault, restoreLabels);
			if (!GraphModel.GraphElement.IsNewElement) {
				GraphModel.GraphElement.SettingsStream = chartControl.SettingsStream;
			}
		}

		/// <summary>
		/// Saves the current chart as the stored default. The chart writes its template, the whole
		/// stream is copied into a byte array, and the manager persists it. The apply and restore
		/// items are then enabled.
		/// </summary>
		private void menuItemSettingsSaveDefault_Click(object sender, System.EventArgs e) {
			SaveTemplateToSettingsStream(true,true);
			int length= (int)chartControl.SettingsStream.Length;
			byte[] byteArray=new byte[length];
			// Rewinds the stream, since writing left its position at the end.
			chartControl.SettingsStream.Position=0;
			chartControl.SettingsStream.Read(byteArray,0,length);
			GraphModel.GraphElement.GraphElementManager.DefaultSettings = byteArray;
			GraphModel.GraphElement.GraphElementManager.StoreDefaultSettings (base.UserControlModel.ApplicationDescription);
			menuItemSettingsApplyDefault.Enabled = true;
			menuItemSettingsApplyDefault_G.Enabled = menuItemSettingsApplyDefault.Enabled;
			menuItemSettingsRestoreDefault.Enabled = true;
			menuItemSettingsRestoreDefault_G.Enabled = menuItemSettingsRestoreDefault.Enabled;
		}

		/// <summary>
		/// Re-reads the stored defaults and reloads the chart from them through a new stream; a
		/// null array writes nothing. Line charts are forced to clear their series during the load,
		/// and their own setting is restored afterwards.
		/// </summary>
		private void menuItemSettingsApplyDefault_Click(object sender, System.EventArgs e) {
			GraphModel.GraphElement.GraphElementManager.ReadDefaultSettings (base.UserControlModel.ApplicationDescription);
			byte[] byteArray=GraphModel.GraphElement.GraphElementManager.DefaultSettings;
			chartControl.SettingsStream = new System.IO.MemoryStream();
			chartControl.SettingsStream.Write(byteArray,0, byteArray==null ? 0 : byteArray.Length);
			bool m_ClearSeriesOnInitialization = true;
			if (chartControl is Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl) m_ClearSeriesOnInitialization= ((Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl)(chartControl)).ClearSeriesOnInitialization;
			try {
				if (chartControl is Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl) ((Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl)(chartControl)).ClearSeriesOnInitialization = true;
				chartControl.Clear(true);
				// Raised only while the template loads, and reset in the finally block.
				chartControl.LoadingDefaultChartOptions = true;
				try {
					chartControl.LoadTemplateFromSettingsStream();
					UpdateSeries();
					chartControl.Refresh();
				} finally {
					chartControl.LoadingDefaultChartOptions = false;
				}
				IScenario activeScenario = (IScenario) Project.ScenarioManager.Element (Project.ScenarioManager.ActiveScenarioID);
				// The progress line is then placed again at the active scenario's step.
				UpdateAnimationProgressLineValue(activeScenario.ActiveTimeStep);
			} finally {
				if (chartControl is Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl) ((Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl)(chartControl)).ClearSeriesOnInitialization = m_ClearSeriesOnInitialization;
			}
		}

		/// <summary>
		/// Resets the stored defaults and reloads the factory template captured when the chart was
		/// built. That template then becomes both the element's settings and the manager's
		/// defaults.
		/// </summary>
		private void menuItemSettingsRestoreDefault_Click(object sender, System.EventArgs e) {
			chartControl.Clear(true);
			GraphModel.GraphElement.GraphElementManager.ResetDefaultSettings (base.UserControlModel.ApplicationDescription);
			chartControl.LoadTemplateFromFactorySettingsStream();
			chartControl.SettingsStream = chartControl.FactorySettingsStream;
			int length=(int)chartControl.SettingsStream.Length;
			byte[] byteArray=new byte[length];
			chartControl.SettingsStream.Position=0;
			chartControl.SettingsStream.Read(byteArray,0,length);
			GraphModel.GraphElement.GraphElementManager.DefaultSettings = byteArray;
			GraphModel.GraphElement.SettingsStream = chartControl.SettingsStream;
			chartControl.Refresh();
			UpdateSeries();
			IScenario activeScenario = (IScenario) Project.ScenarioManager.Element (Project.ScenarioManager.ActiveScenarioID);
			UpdateAnimationProgressLineValue(activeScenario.ActiveTimeStep);
		}

		/// <summary>
		/// After a drag, the time step nearest the line becomes the toolbar's step. If the toolbar
		/// rejects it, the line snaps back to the active step.
		/// </summary>
		private void m_AnimationProgressLine_EndDragLine(object sender) {
			if (Project != m_ScenarioAnimationOptionsControlModel.AppModel.ProjectManager.CurrentProject) return;
			double newTimeStepIndex = FindTimeStepIndexGivenProgressLinePosition();
			bool success = scenarioAnimationToolbarControl.SetAnimationTimeStepFromAnimationLine(newTimeStepIndex, false);
			if (!success) {
				IScenario activeScenario = (IScenario) Project.ScenarioManager.Element (Project.ScenarioManager.ActiveScenarioID);
				UpdateAnimationProgressLineValue(activeScenario.ActiveTimeStep);
			}
		}

		/// <summary>
		/// Starts from a linear guess. When the active time increment is negative, the guess is
		/// checked against the real step times and moved one step toward the line, or to the nearer
		/// of two neighbours. For example, with steps at 0, 60 and 120 s, guess 1 and the line at
		/// 100 s: 60 &lt;= 100 &lt; 120, and 20 &lt; 40, so it returns 2.
		/// </summary>
		private int FindTimeStepIndexGivenProgressLinePosition() {
			int timeIndexGuess = GetTimeIndexGuessAtAnimationLine();
			if (Project != null && Project.IsOpen && timeIndexGuess >= 0) {
				IDomainProject project = Project;
				int activeScenarioID = project.ScenarioManager.ActiveScenarioID;
				IScenario scenario = (IScenario) project.ScenarioManager.Element (activeScenarioID);
				if (scenario.ActiveTimeIncrement < 0) {
					double secondsIntoSimulation = DetermineSecondsIntoSimulationAtAnimationLine();
					IResultDataConnection resultDataConnection = GetResultDataConnection(activeScenarioID);
					double[] timeStepsInSeconds = new double[0];
					// Step times come from the result connection, which is opened on demand.
					// Without results the array stays empty, and the guess is returned unchanged.
					if (resultDataConnection.HasResults(activeScenarioID)) {
						if (!resultDataConnection.IsActive( activeScenarioID)) resultDataConnection.Open( activeScenarioID);
						timeStepsInSeconds = resultDataConnection.TimeStepsInSeconds(activeScenarioID);
					}
					if (timeStepsInSeconds.Length > 1) {
						// A guess at or past the last step returns the last index.
						if (timeStepsInSeconds.Length <= timeIndexGuess + 1) {
							return timeStepsInSeconds.Length - 1;
						} else if (timeStepsInSeconds[timeIndexGuess] <= secondsIntoSimulation) {
							if (timeStepsInSeconds[timeIndexGuess+1] > secondsIntoSimulation) {
								double below = secondsIntoSimulation - timeStepsInSeconds[timeIndexGuess];
								double above = timeStepsInSeconds[timeIndexGuess+1] - secondsIntoSimulation;
								if (above < below) timeIndexGuess++;
								return timeIndexGuess;
							}
							// Only one step of correction is made; the adjusted guess is returned
							// without another check.
							timeIndexGuess++;
						} else {
							// A guess already at zero stays there.
							if (timeIndexGuess == 0) return timeIndexGuess;
							timeIndexGuess--;
						}
					}
				}
			}
			return timeIndexGuess;
		}

		/// <summary>
		/// Converts the line's x value back to seconds into the simulation. Relative date axes
		/// subtract the simulation start from the OA date. Absolute ones convert from the
		/// formatter's unit, and other time fields from the display unit. Duration axes multiply by
		/// 3600, so a line at 1.5 becomes 5400 s.
		/// </summary>
		private double DetermineSecondsIntoSimulationAtAnimationLine () {
			IGraphFieldDefinition field = GetTimeFieldDefinition();
			// With no time field the result is 0 seconds.
			if (field == null) return 0;
			double secondsIntoSimulation = double.NaN;
			if (field is TimeResultUnitizedGraphFieldDefinition) {
				TimeResultUnitizedGraphFieldDefinition target = (TimeResultUnitizedGraphFieldDefinition) field;
				NumericFormatter formatter = target.NumericFormatterTime;
				if (formatter is DateTimeFormatter) {
					if (formatter.FormatCode == "d") {
						if (((DateTimeFormatter) formatter).DateTimeFormat != DateTimeFormats.Absolute) {
							DateTime date = DateTime.FromOADate(m_AnimationProgressLine.Value);
							IGraphSeriesModel seriesModel = GetCurrentSeriesModel();
							if (seriesModel != null) {
								DateTime simulationStartDateTime = GraphModel.GetSimulationStartDateTime((int) seriesModel.Identifier.Value);
								secondsIntoSimulation = date.Subtract(simulationStartDateTime).TotalSeconds;
							}
						} else secondsIntoSimulation = formatter.DoubleUnitFromDouble(Unit.Seconds, m_AnimationProgressLine.Value);
					}
				}
				if (double.IsNaN(secondsIntoSimulation)) secondsIntoSimulation = Unit.Seconds.ConvertFrom(m_AnimationProgressLine.Value, formatter.DisplayUnit);
			} else {
				//== Duration functions are calculated in hours
				secondsIntoSimulation = m_AnimationProgressLine.Value * 60 * 60;
			}
			return secondsIntoSimulation;
		}

		/// <summary>
		/// Divides the x offset from the axis minimum by the increment and truncates. For example,
		/// a value of 7.3 on an axis starting at 0, with an increment of 0.5, gives 14.
		/// </summary>
		private int GetTimeIndexGuessAtAnimationLine() {
			double increment = CalculateProgressLineIncrement();
			double diff = m_AnimationProgressLine.Value - chartControl.Chart.Axes.Bottom.MinXValue;
			return (int) (diff / increment);
		}

		private void buttonOptions_Click(object sender, System.EventArgs e) {
			OpenOptionsForm();
		}

		private void menuItemChartControlZoomExtents_Click(object sender, System.EventArgs e) {
			chartControl.Chart.Zoom.Undo();
		}

		/// <summary>
		/// Flips the toolbar toggle and then reuses the toolbar handler, so the menu item and the
		/// button share one code path.
		/// </summary>
		private void menuItemChartControlZoom_Click(object sender, System.EventArgs e) {
			toolBarButtonZoom.Pushed = !toolBarButtonZoom.Pushed;
			ToolBarButtonClickEventArgs args = new ToolBarButtonClickEventArgs(toolBarButtonZoom);
			toolBarChart_ButtonClick(sender, args);
		}

		private void menuItemGraphSeriesOptions_Click(object sender, System.EventArgs e) {
			OpenOptionsForm();
		}

		private void menuItemObservedData_Click(object aobject, System.EventArgs e) {
			OpenObservedData();		
		}

		private void menuItemAxisOptions_Click(object aobject, System.EventArgs e) {
			OpenAxisOptions();
		}

		/// <summary>
		/// Returning to the graph tab recomputes the model and redraws the chart.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e) {
			if(tabControl.SelectedIndex == 0){
				GraphModel.Update();
				chartControl.Refresh();
				UpdateSeries();
				UpdateSeriesLabels();
			}
		}
		/// <summary>
		/// After each paint, draws an 8-pixel dot in the series colour where each line series
		/// crosses the progress line. It is skipped for other projects, for unusable increments,
		/// for charts with no series and when there is no line.
		/// </summary>
		private void RefreshColorLineMarkers(Steema.TeeChart.Drawing.Graphics3D g) {
			if (Project != m_ScenarioAnimationOptionsControlModel.AppModel.ProjectManager.CurrentProject) return;
			double increment = CalculateProgressLineIncrement();
			if (increment <= 0 || double.IsInfinity(increment) || double.IsNaN(increment)) return;
			if (chartControl.Chart.Series.Count < 1) return;
			if (m_AnimationProgressLine== null) return;
			// Screen x of the line on the bottom axis, used for every dot.
			int pos = chartControl.Chart.Axes.Bottom.CalcXPosValue(m_AnimationProgressLine.Value);
			g.Brush.Visible = true;
			g.Brush.Solid = true;

			int ypos;
			for (int series=0;series<chartControl.Chart.Series.Count;series++){
				if (chartControl.Chart.Series[series] is Line){
					double yvalue = InterpolateLineSeries(chartControl.Chart.Series[series] as Line, m_AnimationProgressLine.Value);
					if (!double.IsNaN(yvalue)){
						// Each dot's y comes from its own series' vertical axis.
						ypos = chartControl.Chart.Series[series].GetVertAxis.CalcYPosValue(yvalue);
						g.Brush.Color = chartControl.Chart.Series[series].Color;
						g.Ellipse(new Rectangle(pos - 4, ypos - 4, 8, 8));
					}
				}
			}
		}

		/// <summary>
		/// Linear interpolation between the points on either side of xvalue. The scan finds the
		/// first point with x greater than xvalue, clamps it to 1..Count-1 and interpolates from
		/// its left neighbour. Values past either end extrapolate along the end segment. For
		/// example, (0,0),(10,20) at 4 gives 8. A single point gives NaN, and equal x values give
		/// 0.
		/// </summary>
		public static double InterpolateLineSeries(Line series, int firstindex, int lastindex, double xvalue) {
			int rightIndex = firstindex;
			while (rightIndex <= lastindex){
				// A firstindex of -1 stops the scan at once.
				if (rightIndex==-1 || series.XValues.Value[rightIndex] > xvalue){
					break;
				}
				rightIndex++;
			}
			if (rightIndex<1)
				rightIndex = 1;
			else if (rightIndex >= series.Count) rightIndex = series.Count-1;

			if (series.XValues.Count <= rightIndex  || series.XValues.Count <= rightIndex-1) return double.NaN;
			double xdiff, ydiff;
			if (rightIndex-1<0) return double.NaN;
			xdiff = series.XValues[rightIndex]-series.XValues[rightIndex-1];
			ydiff= series.YValues[rightIndex]-series.YValues[rightIndex-1];

			//this is a hack to try to make sure that we don't try to interpolate when the value falls on an existing data point
			//the problem that can occur is the new point barely shifts resulting in 0, and have a divide by 0 error
			if (xdiff!=0)
				return ydiff*(xvalue-series.XValues[rightIndex-1])/xdiff + series.YValues[rightIndex-1];
			else
				return 0;
		}
		// This interpolator searches the visible points of the series from first to last
		public static double InterpolateLineSeries(Line series, double xvalue) {
			// A series with no visible points gives NaN.
			if (series.FirstVisibleIndex < 0 || series.LastVisibleIndex < 0) return double.NaN;
			return InterpolateLineSeries(series, series.FirstVisibleIndex, series.LastVisibleIndex, xvalue);
		}

		/// <summary>
		/// Runs when a report's chart renders. It copies this chart's template through a temporary
		/// file that is always deleted, then matches background, legend, title and axis positions,
		/// and finally clears all of the report chart's tools.
		/// </summary>
		private void Graph_GraphRefreshed(object chart) {
			string fileName = System.IO.Path.GetTempFileName();
			try {
				chartControl.Chart.Export.Template.Save(fileName);
				((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.Import.Template.Load(fileName);
			} finally {
				if (System.IO.File.Exists(fileName)) System.IO.File.Delete(fileName);
			}
			((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).MergeChart = false;
			((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.BackColor = chartControl.Chart.BackColor;
			GraphModel.Update();
			((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Refresh();
			if (GraphModel.GraphElement.ChartType == ChartType.XYLine){
				((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.Legend.Visible = menuItemSettingsLegend.Checked;
			}else if ((GraphModel.GraphElement.ChartType == ChartType.Hyetograph) ||
				(GraphModel.GraphElement.ChartType == ChartType.Scatter)){
				((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.Legend.Visible = menuItemSettingsLegend.Checked;
				UpdateSeriesLabels();
			}
			((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.Header.Visible = menuItemChartControlTitle.Checked;
			if (menuItemSettingsTitle.Checked) ((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.Text=GraphModel.GraphElement.Label;
			// Axis start and end positions are copied index by index, and only when both charts
			// have the same number of axes.
			if (((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.Axes.Count == chartControl.Chart.Axes.Count) {
				for (int counter = 0; counter < ((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.Axes.Count; counter++) {
					((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.Axes[counter].StartPosition = chartControl.Chart.Axes[counter].StartPosition;
					((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.Axes[counter].EndPosition = chartControl.Chart.Axes[counter].EndPosition;
				}
			}
			((Syrofen.Framework.Windows.Forms.Steema.Components.ChartControl)chart).Chart.Tools.Clear();
		}

		/// <summary>
		/// A date-time format change in the grid redraws the grid and moves the progress line,
		/// because its x value depends on that format. Other format changes are ignored.
		/// </summary>
		private void TableModel_FormatChanged(object aobject, FormatChangeEventArgs afea) {
			for (int counter = 0; counter < afea.NumericFormatters.Count; counter++) {
				if (afea.NumericFormatters[counter] is DateTimeFormatter) {
					((GraphTableEditorModelBase)flexGridControl.TableModel).Update();
					((GraphTableEditorModelBase)flexGridControl.TableModel).FullRefresh();
					flexGridControl.FullRefresh();
					IScenario activeScenario = (IScenario) Project.ScenarioManager.Element (Project.ScenarioManager.ActiveScenarioID);
					UpdateAnimationProgressLineValue(activeScenario.ActiveTimeStep);
					break;
				}
			}
		}

		/// <summary>
		/// Follows the same print path as the toolbar's Print case, started from the print
		/// drop-down.
		/// </summary>
		private void menuItemDropDownPrint_Click(object sender, System.EventArgs e) {
			if (m_usercontrolmodel.LicensedFeatureSet.IsPrintingEnabled(new WinFormMessageHandler())){
				PrintDocument pd = new PrintDocument();
				if (pd.PrinterSettings.IsValid){
					try {
						string graphTitle = chartControl.Chart.Text;
						if(graphTitle == string.Empty) {
							chartControl.Chart.Text = GraphModel.GraphElement.Label;
						}
						chartControl.Chart.Printer.Print(true);
						chartControl.Chart.Text = graphTitle;
					} catch (System.ComponentModel.Win32Exception swepp){
						TraceLibrary.WriteLine (Syrofen.Support.Library.HmTraceLevel.Release, swepp.Message);
					}
				} else {
					try {
						throw new InvalidPrinterException(pd.PrinterSettings);
					} catch (InvalidPrinterException ipex) {
						MessageBoxLibrary.ShowWarning(ipex.Message, m_usercontrolmodel.ApplicationDescription.Label);
					}
				}
			}
		}
		/// <summary>
		/// Follows the same preview path as the toolbar's PrintPreview case, started from the print
		/// drop-down.
		/// </summary>
		private void menuItemDropDownPrintPreview_Click(object sender, System.EventArgs e) {
			if (m_usercontrolmodel.LicensedFeatureSet.IsPrintingEnabled(new WinFormMessageHandler())){
				PrintDocument pd = new PrintDocument();
				if (pd.PrinterSettings.IsValid){
					string graphTitle = chartControl.Chart.Text;
					if(graphTitle == string.Empty) {
						chartControl.Chart.Text = GraphModel.GraphElement.Label;
					}
					chartControl.Chart.Printer.Preview();
					chartControl.Chart.Text = graphTitle;
				} else {
					try {
						throw new InvalidPrinterException(pd.PrinterSettings);
					} catch (InvalidPrinterException ipex) {
						MessageBoxLibrary.ShowWarning(ipex.Message, m_usercontrolmodel.ApplicationDescription.Label);
					}
				}
			}
		}
		#endregion

	}

}
