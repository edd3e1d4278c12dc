/*
 * Dialog that charts combination pump curves for one pump station element. Field controls, a
 * time-range list and a pump-combinations grid are bound to the model in the overridden Initialize
 * hooks. UpdateGraph asks the model for a graph model built from the checked time-range indices
 * and hands it to the chart; the Compute toolbar button triggers it. Picking a station from the
 * drawing hides the dialog and unlocks the application. SinglePick_SelectionEnded then commits the
 * new id, rebuilds the grid, recomputes, relocks and shows the dialog again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using PointF = System.Drawing.PointF;
using Point = System.Drawing.Point;
using Syrofen.Water.Forms.Application.Components.Curves;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Drawing;

namespace Syrofen.Water.Forms.Forms.Components.Curves
{
	public class CombinationPumpCurveForm : SyrofenForm
	{
		private LineChartControl chartControl;
		private IContainer components;
		private ListViewControl listViewControlTimes;
		/// <summary>
		/// Each fdc field is a field definition control that InitializeBindings binds by name to a
		/// field definition of the single-element editor model.
		/// </summary>
		private FieldDefinitionControl fdcHeadCurve;
		private FieldDefinitionControl fdcEfficiencyCurve;
		private FieldDefinitionControl fdcWtWEffCurve;
		private FieldDefinitionControl fdcSystemHeadCurve;
		private FieldDefinitionControl fdcNoOfIntervals;
		private FieldDefinitionControl fdcMaxFlow;
		private ToolBar toolbar1;
		private ToolBarButton toolBarButtonCompute;
		private ToolBarButton toolBarSeparator;
		private ToolBarButton toolBarButtonChartOptions;
		/// <summary>
		/// Grid of pump combinations; a completed station pick replaces its table model with a
		/// fresh one from the model.
		/// </summary>
		protected FlexGridControl flexGridControlPumps;
		private FieldDefinitionControl fdcRepresentativePump;
		private FieldDefinitionControl fdcPumpStation;
		private Button buttonHelp;
		private Button buttonClose;
		private Button buttonBeSearch;
		private Panel panel1;

		/// <summary>
		/// Casts the base FormModel to this form's model type; every model access in the form goes
		/// through it.
		/// </summary>
		private CombinationPumpCurveFormModel CombinationPumpCurveFormModel
		{
			get  
            { 
                return ( CombinationPumpCurveFormModel )FormModel; 
            }
		}

		#region Constructor

		public CombinationPumpCurveForm(CombinationPumpCurveFormModel amodel) : base(amodel)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Rebuilds the chart from the checked time ranges and returns true only when the new graph
		/// model was assigned. When initializing is false, a non-null label from the model shows a
		/// warning and leaves the chart empty; when it is true, that warning is skipped. If the
		/// model reports a constant power curve the user must confirm, and answering No also leaves
		/// the chart empty.
		/// </summary>
		public bool UpdateGraph(bool initializing)
		{			
			// Series are cleared first, so each early return leaves an empty chart rather than
			// stale curves.
			chartControl.Chart.Series.Clear();
			try
			{
				EyeCandyProgressForm progressForm = new EyeCandyProgressForm(CombinationPumpCurveFormModel.NumericalEngineProgress, CombinationPumpCurveFormModel.OwnerWindow);
				
				string nonconstantsolutionslable;
				IGraphModel graphModel = CombinationPumpCurveFormModel.NewCombinationPumpCurveGraphModel(GetSelectedTimesArray(), out nonconstantsolutionslable);
				if (!initializing && nonconstantsolutionslable != null)
				{
					MessageBoxLibrary.ShowWarning(
						this, 
						TextManager.Current["combinationpumpcurvenotcomputed", nonconstantsolutionslable], 
						this.FormModel.ApplicationDescription.Label);
					
					return false;
				}

				if (CombinationPumpCurveFormModel.HasConstantPowerCurve
					&& MessageBoxLibrary.ConfirmYesNo(
					this, 
					TextManager.Current["PromptOnConstantPowerPump"], 
					this.FormModel.ApplicationDescription.Label) == DialogResult.No)
				{
					return false;
				}

				chartControl.GraphModel = graphModel;
				chartControl.Refresh();
				return true;
			}
			finally
			{
				// FormManager.Current.CloseAll runs on every exit path, including both early
				// returns and exceptions.
				FormManager.Current.CloseAll();
			}
		}
		#endregion

		#region Initialization

		protected override void InitializeBindings()
		{				
			fdcHeadCurve.FieldDefinition = CombinationPumpCurveFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("ShowHeadCurve");
			fdcEfficiencyCurve.FieldDefinition = CombinationPumpCurveFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("ShowEfficiencyCurve");
			fdcWtWEffCurve.FieldDefinition = CombinationPumpCurveFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("ShowWtWEfficiencyCurve");
			fdcSystemHeadCurve.FieldDefinition = CombinationPumpCurveFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("ShowSystemHeadCurve");
			fdcMaxFlow.FieldDefinition = CombinationPumpCurveFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("MaximumFlow");
			fdcNoOfIntervals.FieldDefinition = CombinationPumpCurveFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("NumberOfIntervals");
			fdcRepresentativePump.FieldDefinition = CombinationPumpCurveFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("RepresentativePumpID");
			fdcPumpStation.FieldDefinition = CombinationPumpCurveFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("ElementId");
            listViewControlTimes.ListViewModel = CombinationPumpCurveFormModel.TimeRangeListViewModel;
			listViewControlTimes.BindToListViewModel();
			// With exactly one time range it is checked up front, so Compute has a selection; with
			// more, nothing is checked and GetSelectedTimesArray returns an empty array until the
			// user checks some.
			if (listViewControlTimes.ListViewModel.Count == 1) listViewControlTimes.ListView.Items[0].Checked = true;
			flexGridControlPumps.TableModel = CombinationPumpCurveFormModel.PumpCombinationsTableEditorModel;
			// Runs after the bindings because it reads ShowSystemHeadCurve from the model element
			// and sizes the list view just bound.
			CustomInitializeControls();
			RefreshBoundControls(null, EventArgs.Empty);
			InitializeHelpEx(buttonHelp, "55001");
		}

		/// <summary>
		/// DisposeEvents removes both model handlers added here. The cast to FieldDefinitionBase
		/// relies on InitializeBindings having assigned the definition.
		/// </summary>
		protected override void InitializeEvents()
		{			
			((FieldDefinitionBase)fdcSystemHeadCurve.FieldDefinition).ValueSet += HandleValueSet;
			// Registers InitializeChartAxes as the chart's after-draw handler.
			chartControl.SetHandleChartAfterDraw(InitializeChartAxes);
			CombinationPumpCurveFormModel.SingleElementEditorModel.FormatChanged += HandleFormatChanged;
		}


		protected override void DisposeEvents()
		{
			((FieldDefinitionBase)fdcSystemHeadCurve.FieldDefinition).ValueSet -= HandleValueSet;
			CombinationPumpCurveFormModel.SingleElementEditorModel.FormatChanged -= HandleFormatChanged;
		}

		protected override void InitializeVisually()
		{
			this.Icon = (Icon) GraphicResourceManager.Current["combinationpumpcurves"];				
			// A container is created when none exists so the image list has an owner.
			if (components == null) 
                this.components = new Container();
			// The order of the adds gives the images indices 0, 1 and 2 in the toolbar's image
			// list.
			ImageList imageList = new ImageList(components);
			imageList.Images.Add(((Icon)GraphicResourceManager.Current["compute"]));
			imageList.Images.Add(((Icon)GraphicResourceManager.Current["options"]));
			imageList.Images.Add(((Icon)GraphicResourceManager.Current["savetographmanager"]));
			toolbar1.ImageList = imageList;

            Icon icon = (Icon)GraphicResourceManager.Current["bentley16"];
            Image img = icon.ToBitmap();
            
            buttonBeSearch.Image = img;

		}


		protected override void InitializeText()
		{
			// Both the window title and the chart header take the element's label.
			this.Text = TextManager.Current["combinationPumpCurveForm", CombinationPumpCurveFormModel.CombinationPumpCurveElement.Label];
			chartControl.Chart.Header.Lines[0] = CombinationPumpCurveFormModel.CombinationPumpCurveElement.Label;

			toolBarButtonCompute.ToolTipText = TextManager.Current["Compute.ToolTipText"];
			toolBarButtonChartOptions.ToolTipText = TextManager.Current["ChartOptions.ToolTipText"];
            
			buttonHelp.Text = TextManager.Current["buttonHelp"];
			buttonClose.Text = TextManager.Current["buttonClose"];
            buttonBeSearch.Text = TextManager.Current["toolBarButtonBeHelp"];
		}

		#endregion

		#region Eventhandlers & Refresh

		/// <summary>
		/// Pushes current field definition values into each bound control and fully redraws the
		/// pump grid. Called after binding, after the system head curve value is set, after a
		/// format change and after a station pick.
		/// </summary>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fdcPumpStation.RefreshControls();
			fdcHeadCurve.RefreshControls();
			fdcEfficiencyCurve.RefreshControls();
			fdcWtWEffCurve.RefreshControls();
			fdcSystemHeadCurve.RefreshControls();
			fdcMaxFlow.RefreshControls();
			fdcNoOfIntervals.RefreshControls();
			fdcRepresentativePump.RefreshControls();

			flexGridControlPumps.FullRefresh();
		}

		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			base.SyrofenForm_Load(sender, e);
			LoadFormSettings();
			// The application is locked while the dialog is open and unlocked in
			// SyrofenForm_Closed; the pick-from-drawing flow also unlocks and relocks it around
			// the selection.
			CombinationPumpCurveFormModel.LockAppOnOpen();
		}

		/// <summary>
		/// Mirrors Load: the base handler runs first, then the application is unlocked and the form
		/// settings are saved.
		/// </summary>
		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			base.SyrofenForm_Closed(sender, e);
			CombinationPumpCurveFormModel.UnlockAppOnClose();
			SaveFormSettings();
		}

		private void toolbar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by the Tag strings set in InitializeComponent; an unmatched
			// tag does nothing.
			switch((string)e.Button.Tag)
			{
				case "Compute":
					// Moving focus off the field being edited lets a pending edit leave that
					// control before the graph is computed.
					SelectNextControl(this, true, false, false, false);
					UpdateGraph(false);
					break;

				case "Options":
					// Opens the TeeChart editor modally on the live chart, so its changes act on
					// the displayed chart.
					Steema.TeeChart.Editor editor = new Steema.TeeChart.Editor(chartControl.Chart); 
					editor.Title = TextManager.Current["chartoptions"];
					editor.ShowModal(this);
					break;

				case "Save":
					break;

			}
		}

		/// <summary>
		/// The time list is enabled exactly when the element's ShowSystemHeadCurve is true, as
		/// CustomInitializeControls also sets it at startup.
		/// </summary>
		private void HandleValueSet(object sender, EventArgs e)
		{
			RefreshBoundControls(sender, e);
			listViewControlTimes.ListView.Enabled = CombinationPumpCurveFormModel.CombinationPumpCurveElement.ShowSystemHeadCurve;
		}		
		
		/// <summary>
		/// A format change re-renders the values in the bound controls and redraws the chart.
		/// </summary>
		void HandleFormatChanged(object aobject, FormatChangeEventArgs afea)
		{
			RefreshBoundControls(this, EventArgs.Empty);
			chartControl.Refresh();
		}
		#endregion		

		#region Helper Methods
		/// <summary>
		/// Creates an array of selected time ranges w.r.t to listview indices against which Combination Pump
		/// Curve needs to be plotted.
		/// </summary>
		private int[] GetSelectedTimesArray()
		{
			// Copies each checked index into a plain array; for example, checking items 0 and 2
			// gives {0, 2}. With nothing checked the array is empty.
			int[] arrSelectedTimes = new int[listViewControlTimes.ListView.CheckedIndices.Count];
			for (int i = 0; i < listViewControlTimes.ListView.CheckedIndices.Count; i++)
				arrSelectedTimes[i] = listViewControlTimes.ListView.CheckedIndices[i];
			return arrSelectedTimes;
		}

		private void CustomInitializeControls()
		{
			// The single column fills the list width minus 25 pixels, so a 200-pixel list gets a
			// 175-pixel column.
			listViewControlTimes.ListView.Columns[0].Width = listViewControlTimes.ListView.Width-25;
			listViewControlTimes.ListView.Enabled = CombinationPumpCurveFormModel.CombinationPumpCurveElement.ShowSystemHeadCurve; 

            flexGridControlPumps.ResizeHeaderRow();
            
			// Turns on MergeChart, which the designer sets false, and shows one legend entry per
			// series with square symbols.
			chartControl.MergeChart = true;
			chartControl.Chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
			chartControl.Chart.Legend.Symbol.Squared = true;
		}
		#endregion
		
		/// <summary>
		/// Hides the dialog while the user picks a station in the drawing;
		/// SinglePick_SelectionEnded shows it again. The owner window is enabled and the
		/// application unlocked for the pick, and the SelectionEnded handler is attached before
		/// DoSinglePick starts it.
		/// </summary>
		private void SelectPumpStation_Click(object sender, EventArgs e)
		{
			Hide();

			ISinglePick singlePick = CombinationPumpCurveFormModel.NewSinglePick();
			SelectFromDrawingAssistanceForm sfdaf = new Syrofen.Mapping.Forms.SelectFromDrawingAssistanceForm(
				singlePick, 
				CombinationPumpCurveFormModel.FeatureManager, 
				CombinationPumpCurveFormModel.SelectInDrawingTitle, 
				CombinationPumpCurveFormModel.SelectInDrawingLabel);
			FormLibrary.Show(sfdaf, this);

			singlePick.SelectionEnded += SinglePick_SelectionEnded;
			FormLibrary.EnableOwnerWindow(CombinationPumpCurveFormModel.OwnerWindow);
			CombinationPumpCurveFormModel.UnlockAppOnClose();
			CombinationPumpCurveFormModel.DoSinglePick(singlePick);
		}

		/// <summary>
		/// On a completed pick the new element id is written and committed, and the grid gets a new
		/// table model for that station. The graph is then recomputed with initializing true, so
		/// the non-constant warning is not shown.
		/// </summary>
		private void SinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
		{
            
			try
			{
				if (!e.Cancelled)
				{
					fdcPumpStation.FieldDefinition.Value = e.Id;
					CombinationPumpCurveFormModel.SingleElementEditorModel.Commit();
					flexGridControlPumps.TableModel = CombinationPumpCurveFormModel.NewPumpCombinationsTableEditorModel();
					UpdateGraph(true);
					RefreshBoundControls(this, EventArgs.Empty);
				}
			}
			finally
			{
				// This cleanup runs on cancel and on error too, undoing the pick setup: the owner
				// window is disabled again, the model is told the selection ended, the application
				// relocks and the dialog reappears.
				FormLibrary.DisableOwnerWindow(CombinationPumpCurveFormModel.OwnerWindow);
				CombinationPumpCurveFormModel.SelectionEnded();
				CombinationPumpCurveFormModel.LockAppOnOpen();
				this.Show();
			}
		}

		/// <summary>
		/// After each draw, the right axis grid is visible only when the left axis is hidden. The
		/// bottom axis gets a 10-pixel offset at each end.
		/// </summary>
		private void InitializeChartAxes(Graphics3D g)
		{
			chartControl.Chart.Axes.Right.Grid.Visible = !chartControl.Chart.Axes.Left.Visible;
			chartControl.Chart.Axes.Bottom.MinimumOffset = 10;
			chartControl.Chart.Axes.Bottom.MaximumOffset = 10;
		}

		#region Events

		private void buttonClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		/// <summary>
		/// Opens the search through the model; the form keeps no state for it.
		/// </summary>
		private void buttonBeSearch_Click(object sender, EventArgs e)
		{
			CombinationPumpCurveFormModel.OpenBeSearch();
		}
		#endregion
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CombinationPumpCurveForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.chartControl = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
            this.toolbar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButtonCompute = new System.Windows.Forms.ToolBarButton();
            this.toolBarSeparator = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonChartOptions = new System.Windows.Forms.ToolBarButton();
            this.listViewControlTimes = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
            this.fdcHeadCurve = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcEfficiencyCurve = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcWtWEffCurve = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcSystemHeadCurve = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcNoOfIntervals = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcMaxFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.flexGridControlPumps = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.fdcRepresentativePump = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fdcPumpStation = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonBeSearch = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.chartControl);
            this.panel1.Controls.Add(this.toolbar1);
            this.panel1.Name = "panel1";
            // 
            // chartControl
            // 
            this.chartControl.AllowOptions = true;
            this.chartControl.AllowZoomAndScrollAndDrags = true;
            this.chartControl.ClearSeriesOnInitialization = false;
            resources.ApplyResources(this.chartControl, "chartControl");
            this.chartControl.FactorySettingsStream = null;
            this.chartControl.GraphModel = null;
            this.chartControl.IsAddExtraSpaceToAxis = true;
            this.chartControl.IsComponentGraph = true;
            this.chartControl.IsDetailedLabels = false;
            this.chartControl.IsLegendVisible = true;
            this.chartControl.IsStepWiseFormat = false;
            this.chartControl.IsVerticalAxisAlwaysAboveZero = false;
            this.chartControl.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.chartControl.LegendAlwaysOff = false;
            this.chartControl.LoadingDefaultChartOptions = false;
            this.chartControl.MergeChart = false;
            this.chartControl.Name = "chartControl";
            this.chartControl.OverrideUserSettings = false;
            this.chartControl.SettingsStream = null;
            // 
            // toolbar1
            // 
            this.toolbar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonCompute,
            this.toolBarSeparator,
            this.toolBarButtonChartOptions});
            resources.ApplyResources(this.toolbar1, "toolbar1");
            this.toolbar1.Name = "toolbar1";
            this.toolbar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolbar1_ButtonClick);
            // 
            // toolBarButtonCompute
            // 
            resources.ApplyResources(this.toolBarButtonCompute, "toolBarButtonCompute");
            this.toolBarButtonCompute.Name = "toolBarButtonCompute";
            this.toolBarButtonCompute.Tag = "Compute";
            // 
            // toolBarSeparator
            // 
            this.toolBarSeparator.Name = "toolBarSeparator";
            this.toolBarSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonChartOptions
            // 
            resources.ApplyResources(this.toolBarButtonChartOptions, "toolBarButtonChartOptions");
            this.toolBarButtonChartOptions.Name = "toolBarButtonChartOptions";
            this.toolBarButtonChartOptions.Tag = "Options";
            // 
            // listViewControlTimes
            // 
            resources.ApplyResources(this.listViewControlTimes, "listViewControlTimes");
            this.listViewControlTimes.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlTimes.CanEditDelegate = null;
            this.listViewControlTimes.IncludeEditContextMenuItem = true;
            this.listViewControlTimes.ListViewLargeImageList = null;
            this.listViewControlTimes.ListViewModel = null;
            this.listViewControlTimes.ListViewSmallImageList = null;
            this.listViewControlTimes.Name = "listViewControlTimes";
            this.listViewControlTimes.OverrideDoubleClick = false;
            this.listViewControlTimes.Position = -1;
            // 
            // fdcHeadCurve
            // 
            resources.ApplyResources(this.fdcHeadCurve, "fdcHeadCurve");
            this.fdcHeadCurve.BackColor = System.Drawing.SystemColors.Control;
            this.fdcHeadCurve.FieldDefinition = null;
            this.fdcHeadCurve.FieldDefinitionName = null;
            this.fdcHeadCurve.InputBackColor = System.Drawing.Color.Empty;
            this.fdcHeadCurve.Name = "fdcHeadCurve";
            this.fdcHeadCurve.ReadOnlyDelegate = null;
            this.fdcHeadCurve.SupportsTooltips = false;
            this.fdcHeadCurve.TooltipAutoPopDelay = 0;
            this.fdcHeadCurve.UseDropdownButton = false;
            this.fdcHeadCurve.UseExtraEditButton2 = false;
            // 
            // fdcEfficiencyCurve
            // 
            resources.ApplyResources(this.fdcEfficiencyCurve, "fdcEfficiencyCurve");
            this.fdcEfficiencyCurve.BackColor = System.Drawing.SystemColors.Control;
            this.fdcEfficiencyCurve.FieldDefinition = null;
            this.fdcEfficiencyCurve.FieldDefinitionName = null;
            this.fdcEfficiencyCurve.InputBackColor = System.Drawing.Color.Empty;
            this.fdcEfficiencyCurve.Name = "fdcEfficiencyCurve";
            this.fdcEfficiencyCurve.ReadOnlyDelegate = null;
            this.fdcEfficiencyCurve.SupportsTooltips = false;
            this.fdcEfficiencyCurve.TooltipAutoPopDelay = 0;
            this.fdcEfficiencyCurve.UseDropdownButton = false;
            this.fdcEfficiencyCurve.UseExtraEditButton2 = false;
            // 
            // fdcWtWEffCurve
            // 
            resources.ApplyResources(this.fdcWtWEffCurve, "fdcWtWEffCurve");
            this.fdcWtWEffCurve.BackColor = System.Drawing.SystemColors.Control;
            this.fdcWtWEffCurve.FieldDefinition = null;
            this.fdcWtWEffCurve.FieldDefinitionName = null;
            this.fdcWtWEffCurve.InputBackColor = System.Drawing.Color.Empty;
            this.fdcWtWEffCurve.Name = "fdcWtWEffCurve";
            this.fdcWtWEffCurve.ReadOnlyDelegate = null;
            this.fdcWtWEffCurve.SupportsTooltips = false;
            this.fdcWtWEffCurve.TooltipAutoPopDelay = 0;
            this.fdcWtWEffCurve.UseDropdownButton = false;
            this.fdcWtWEffCurve.UseExtraEditButton2 = false;
            // 
            // fdcSystemHeadCurve
            // 
            resources.ApplyResources(this.fdcSystemHeadCurve, "fdcSystemHeadCurve");
            this.fdcSystemHeadCurve.BackColor = System.Drawing.SystemColors.Control;
            this.fdcSystemHeadCurve.FieldDefinition = null;
            this.fdcSystemHeadCurve.FieldDefinitionName = null;
            this.fdcSystemHeadCurve.InputBackColor = System.Drawing.Color.Empty;
            this.fdcSystemHeadCurve.Name = "fdcSystemHeadCurve";
            this.fdcSystemHeadCurve.ReadOnlyDelegate = null;
            this.fdcSystemHeadCurve.SupportsTooltips = false;
            this.fdcSystemHeadCurve.TooltipAutoPopDelay = 0;
            this.fdcSystemHeadCurve.UseDropdownButton = false;
            this.fdcSystemHeadCurve.UseExtraEditButton2 = false;
            // 
            // fdcNoOfIntervals
            // 
            resources.ApplyResources(this.fdcNoOfIntervals, "fdcNoOfIntervals");
            this.fdcNoOfIntervals.BackColor = System.Drawing.SystemColors.Control;
            this.fdcNoOfIntervals.FieldDefinition = null;
            this.fdcNoOfIntervals.FieldDefinitionName = null;
            this.fdcNoOfIntervals.InputBackColor = System.Drawing.Color.Empty;
            this.fdcNoOfIntervals.Name = "fdcNoOfIntervals";
            this.fdcNoOfIntervals.ReadOnlyDelegate = null;
            this.fdcNoOfIntervals.SupportsTooltips = false;
            this.fdcNoOfIntervals.TooltipAutoPopDelay = 0;
            this.fdcNoOfIntervals.UseDropdownButton = false;
            this.fdcNoOfIntervals.UseExtraEditButton2 = false;
            // 
            // fdcMaxFlow
            // 
            resources.ApplyResources(this.fdcMaxFlow, "fdcMaxFlow");
            this.fdcMaxFlow.BackColor = System.Drawing.SystemColors.Control;
            this.fdcMaxFlow.FieldDefinition = null;
            this.fdcMaxFlow.FieldDefinitionName = null;
            this.fdcMaxFlow.InputBackColor = System.Drawing.Color.Empty;
            this.fdcMaxFlow.Name = "fdcMaxFlow";
            this.fdcMaxFlow.ReadOnlyDelegate = null;
            this.fdcMaxFlow.SupportsTooltips = false;
            this.fdcMaxFlow.TooltipAutoPopDelay = 0;
            this.fdcMaxFlow.UseDropdownButton = false;
            this.fdcMaxFlow.UseExtraEditButton2 = false;
            // 
            // flexGridControlPumps
            // 
            this.flexGridControlPumps.AllowGlobalEdit = true;
            this.flexGridControlPumps.AllowQueryBasedFiltering = false;
            resources.ApplyResources(this.flexGridControlPumps, "flexGridControlPumps");
            this.flexGridControlPumps.ApplicationModel = null;
            this.flexGridControlPumps.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlPumps.CausesValidation = false;
            this.flexGridControlPumps.IsDockingWindow = false;
            this.flexGridControlPumps.Name = "flexGridControlPumps";
            this.flexGridControlPumps.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Pump;
            this.flexGridControlPumps.RefreshAfterGlobalEdit = false;
            this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlPumps, ((bool)(resources.GetObject("flexGridControlPumps.ShowHelp"))));
            this.flexGridControlPumps.SupportsColumnTooltips = false;
            this.flexGridControlPumps.TableModel = null;
            // 
            // fdcRepresentativePump
            // 
            resources.ApplyResources(this.fdcRepresentativePump, "fdcRepresentativePump");
            this.fdcRepresentativePump.BackColor = System.Drawing.SystemColors.Control;
            this.fdcRepresentativePump.ExpandInputControlOverUnitLabel = true;
            this.fdcRepresentativePump.FieldDefinition = null;
            this.fdcRepresentativePump.FieldDefinitionName = null;
            this.fdcRepresentativePump.InputBackColor = System.Drawing.Color.Empty;
            this.fdcRepresentativePump.Name = "fdcRepresentativePump";
            this.fdcRepresentativePump.ReadOnlyDelegate = null;
            this.fdcRepresentativePump.SupportsTooltips = false;
            this.fdcRepresentativePump.TooltipAutoPopDelay = 0;
            this.fdcRepresentativePump.UseDropdownButton = false;
            this.fdcRepresentativePump.UseExtraEditButton2 = false;
            // 
            // fdcPumpStation
            // 
            this.fdcPumpStation.BackColor = System.Drawing.SystemColors.Control;
            this.fdcPumpStation.ControlWidthPercent = 55;
            this.fdcPumpStation.FieldDefinition = null;
            this.fdcPumpStation.FieldDefinitionName = null;
            this.fdcPumpStation.InputBackColor = System.Drawing.Color.Empty;
            this.fdcPumpStation.LabelWidthPercent = 45;
            resources.ApplyResources(this.fdcPumpStation, "fdcPumpStation");
            this.fdcPumpStation.ManualSizing = true;
            this.fdcPumpStation.Name = "fdcPumpStation";
            this.fdcPumpStation.ReadOnlyDelegate = null;
            this.fdcPumpStation.SupportsTooltips = false;
            this.fdcPumpStation.TooltipAutoPopDelay = 0;
            this.fdcPumpStation.UnitWidth = 0;
            this.fdcPumpStation.UseDropdownButton = false;
            this.fdcPumpStation.UseExtraEditButton2 = false;
            this.fdcPumpStation.ExtraEditCommandExecuted += new System.EventHandler(this.SelectPumpStation_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // buttonBeSearch
            // 
            resources.ApplyResources(this.buttonBeSearch, "buttonBeSearch");
            this.buttonBeSearch.Name = "buttonBeSearch";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonBeSearch, ((bool)(resources.GetObject("buttonBeSearch.ShowHelp"))));
            this.buttonBeSearch.UseVisualStyleBackColor = true;
            this.buttonBeSearch.Click += new System.EventHandler(this.buttonBeSearch_Click);
            // 
            // CombinationPumpCurveForm
            // 
            this.AcceptButton = this.buttonClose;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonBeSearch);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.fdcPumpStation);
            this.Controls.Add(this.fdcRepresentativePump);
            this.Controls.Add(this.flexGridControlPumps);
            this.Controls.Add(this.listViewControlTimes);
            this.Controls.Add(this.fdcNoOfIntervals);
            this.Controls.Add(this.fdcMaxFlow);
            this.Controls.Add(this.fdcSystemHeadCurve);
            this.Controls.Add(this.fdcWtWEffCurve);
            this.Controls.Add(this.fdcEfficiencyCurve);
            this.Controls.Add(this.fdcHeadCurve);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CombinationPumpCurveForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.CombinationPumpCurveForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

		#endregion

		private void CombinationPumpCurveForm_Load(object sender, EventArgs e)
		{

		}
}
}
