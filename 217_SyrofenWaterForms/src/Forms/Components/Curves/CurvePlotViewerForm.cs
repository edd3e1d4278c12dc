/*
 * Shows a curve chart for the form model's current graph inside a modeless form, with a scenario
 * animation toolbar and a chart toolbar. InitializeBindings binds the chart once when the form
 * starts. After that, the model's scenario events and the project channel's opened, changed and
 * closed events either rebuild the chart through UpdateGraph or empty it. For pump curve graph
 * models, UpdateGraphTitle builds multi-line chart headers from the relative speed factor and pump
 * status at a time step. The chart toolbar sends each click by its button Tag to the chart editor,
 * printing, print preview or clipboard copy. Application lock and unlock events turn that toolbar
 * off and back on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.Forms.Components.Curves
{
	/// <summary>
	/// Every model access goes through CurvePlotViewerFormModel, which casts FormModel to
	/// CurvePlotViewerFormModelBase, so the form must be built with a model of that type.
	/// </summary>
	public class CurvePlotViewerForm : SyrofenModelessForm
	{		
      #region UI Controls
      private Syrofen.Water.Forms.UserControls.Components.Curves.CurvePlotChartControl curvePlotChartControl;
		private Syrofen.Framework.Windows.Forms.Components.ScenarioAnimationToolbarControl scenarioAnimationToolbarControl;
      #endregion
      protected System.Windows.Forms.ToolBar toolBarChart;
      protected System.Windows.Forms.ToolBarButton toolBarButtonSettings;
      protected System.Windows.Forms.ToolBarButton toolBarButtonSep;
      protected System.Windows.Forms.ToolBarButton toolBarButtonPrint;
      protected System.Windows.Forms.ToolBarButton toolBarButtonPrintPreview;
      protected System.Windows.Forms.ToolBarButton toolBarButtonCopy;
      private System.ComponentModel.Container components;

      public CurvePlotViewerForm(Syrofen.Framework.Application.SyrofenFormModel formModel): base(formModel)
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         // DisposeEvents runs only on explicit disposal; it unhooks the model and project handlers
         // and unloads the animation toolbar control.
         if( disposing )
         {
            DisposeEvents();

            if(components != null)
            {
               components.Dispose();
            }
         }

         // Always call base.Dispose regardless of disposing.
         base.Dispose( disposing );
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CurvePlotViewerForm));
            this.scenarioAnimationToolbarControl = new Syrofen.Framework.Windows.Forms.Components.ScenarioAnimationToolbarControl();
            this.toolBarChart = new System.Windows.Forms.ToolBar();
            this.toolBarButtonSettings = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonSep = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonPrint = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonPrintPreview = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonCopy = new System.Windows.Forms.ToolBarButton();
            this.curvePlotChartControl = new Syrofen.Water.Forms.UserControls.Components.Curves.CurvePlotChartControl();
            this.panelTopLevelClientArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopLevelClientArea
            // 
            resources.ApplyResources(this.panelTopLevelClientArea, "panelTopLevelClientArea");
            this.panelTopLevelClientArea.Controls.Add(this.curvePlotChartControl);
            this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, ((bool)(resources.GetObject("panelTopLevelClientArea.ShowHelp"))));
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
            this.toolBarButtonSettings,
            this.toolBarButtonSep,
            this.toolBarButtonPrint,
            this.toolBarButtonPrintPreview,
            this.toolBarButtonCopy,
            this.toolBarButtonSep});
            this.toolBarChart.Divider = false;
            this.toolBarChart.Name = "toolBarChart";
            this.helpProviderSyrofenForm.SetShowHelp(this.toolBarChart, ((bool)(resources.GetObject("toolBarChart.ShowHelp"))));
            this.toolBarChart.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarChart_ButtonClick);
            // 
            // toolBarButtonSettings
            // 
            resources.ApplyResources(this.toolBarButtonSettings, "toolBarButtonSettings");
            this.toolBarButtonSettings.Name = "toolBarButtonSettings";
            this.toolBarButtonSettings.Tag = "Settings";
            // 
            // toolBarButtonSep
            // 
            this.toolBarButtonSep.Name = "toolBarButtonSep";
            this.toolBarButtonSep.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonPrint
            // 
            resources.ApplyResources(this.toolBarButtonPrint, "toolBarButtonPrint");
            this.toolBarButtonPrint.Name = "toolBarButtonPrint";
            this.toolBarButtonPrint.Tag = "Print";
            // 
            // toolBarButtonPrintPreview
            // 
            resources.ApplyResources(this.toolBarButtonPrintPreview, "toolBarButtonPrintPreview");
            this.toolBarButtonPrintPreview.Name = "toolBarButtonPrintPreview";
            this.toolBarButtonPrintPreview.Tag = "PrintPreview";
            // 
            // toolBarButtonCopy
            // 
            resources.ApplyResources(this.toolBarButtonCopy, "toolBarButtonCopy");
            this.toolBarButtonCopy.Name = "toolBarButtonCopy";
            this.toolBarButtonCopy.Tag = "Copy";
            // 
            // curvePlotChartControl
            // 
            this.curvePlotChartControl.AllowZoomAndScrollAndDrags = true;
            this.curvePlotChartControl.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.curvePlotChartControl, "curvePlotChartControl");
            this.curvePlotChartControl.FactorySettingsStream = null;
            this.curvePlotChartControl.GraphModel = null;
            this.curvePlotChartControl.IsDetailedLabels = false;
            this.curvePlotChartControl.IsLegendVisible = true;
            this.curvePlotChartControl.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
            this.curvePlotChartControl.MergeChart = false;
            this.curvePlotChartControl.Name = "curvePlotChartControl";
            this.curvePlotChartControl.SettingsStream = null;
            this.helpProviderSyrofenForm.SetShowHelp(this.curvePlotChartControl, ((bool)(resources.GetObject("curvePlotChartControl.ShowHelp"))));
            // 
            // CurvePlotViewerForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.scenarioAnimationToolbarControl);
            this.Controls.Add(this.toolBarChart);
            this.Name = "CurvePlotViewerForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Controls.SetChildIndex(this.toolBarChart, 0);
            this.Controls.SetChildIndex(this.scenarioAnimationToolbarControl, 0);
            this.Controls.SetChildIndex(this.panelTopLevelClientArea, 0);
            this.panelTopLevelClientArea.ResumeLayout(false);
            this.ResumeLayout(false);

      }
      #endregion

		#region SyrofenForm Member Functions		
		/// <summary>
		/// The animation control is loaded before SetEnabled and Visible are applied to it. The
		/// graph model is bound and the chart refreshed before FixXAxisIncrement reads the bottom
		/// axis.
		/// </summary>
		protected override void InitializeBindings() {
			//Scenario display
         scenarioAnimationToolbarControl.LoadScenarioAnimationControl(CurvePlotViewerFormModel.ScenarioAnimationOptionsControlModel,
         CurvePlotViewerFormModel.ProjectEventChannel, CurvePlotViewerFormModel.CurrentProject);
				   
			scenarioAnimationToolbarControl.SetEnabled(this.IsAnimationAvailable);		
         scenarioAnimationToolbarControl.Visible = this.IsAnimationAvailable;
         curvePlotChartControl.GraphModel = CurvePlotViewerFormModel.CurvePlotGraphModel;
         curvePlotChartControl.SetHandleChartAfterDraw(new GenericOneParameterEventHandler<Steema.TeeChart.Drawing.Graphics3D>(this.RemoveUneccessaryDashLines));
         curvePlotChartControl.Refresh();
         this.FixXAxisIncrement(curvePlotChartControl.Chart.Axes.Bottom);

         // Moves the chart to the active time step of the current animation settings, so a newly
         // opened form matches the scenario time already selected elsewhere.
         curvePlotChartControl.HandleTimeStepChanged(CurvePlotViewerFormModel.ScenarioAnimationOptionsControlModel.GetCurrentScenarioAnimationSettings().ActiveTimeStep, double.NaN);
         curvePlotChartControl.Chart.Header.Text = CurvePlotViewerFormModel.GraphTitle;

         // IsPumpCurve looks at the graph model just bound above. A pump curve with no results
         // passes -1 and clear=true, so the header lines are replaced by an empty array, and the
         // -1 and status text are not shown.
         if (IsPumpCurve) {
            if (PumpCurveGraphModel.HasResults()) {
               UpdateGraphTitle(PumpCurveGraphModel.GetRelativeSpeedFactorAt(CurvePlotViewerFormModel.ScenarioAnimationOptionsControlModel.GetCurrentScenarioAnimationSettings().ActiveTimeStep), PumpCurveGraphModel.GetPumpStatusAt(CurvePlotViewerFormModel.ScenarioAnimationOptionsControlModel.GetCurrentScenarioAnimationSettings().ActiveTimeStep), false);
            } else {
               UpdateGraphTitle(-1, TextManager.Current["PumpStatusNoResults"], true);
            }
         }
		}

		protected override void InitializeText() {			
         // The window title is formatted from the model's form title and the current project's
         // label.
         this.Text = TextManager.Current["CurvePlotViewerTitle", CurvePlotViewerFormModel.FormTitle, CurvePlotViewerFormModel.CurrentProject.Label];
        
         // Tool tips.  
         this.toolBarButtonSettings.ToolTipText  = TextManager.Current["chartoptions"];
         this.toolBarButtonPrint.ToolTipText = TextManager.Current["Print"];
         this.toolBarButtonPrintPreview.ToolTipText = TextManager.Current["PrintPreview"];
         this.toolBarButtonCopy.ToolTipText = TextManager.Current["tooltipCopy"];
		}

      protected override void InitializeVisually() {
         // The icon is looked up by the name the form model supplies, so different curve models
         // can give the window different icons.
         this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current[CurvePlotViewerFormModel.IconName];

			// InitializeComponent never assigns components, so it is created here; the ImageList
			// is added to it and is disposed with it in Dispose.
			if (components == null) {
				components = new System.ComponentModel.Container();
			}
			System.Windows.Forms.ImageList imageList1 = new System.Windows.Forms.ImageList(this.components);

			// The order of these adds fixes each image's index in the list: options 0, print 1,
			// print preview 2, copy 3.
			imageList1.Images.Add((Icon)GraphicResourceManager.Current["options"]);
			imageList1.Images.Add((Icon)GraphicResourceManager.Current["print"]);
			imageList1.Images.Add((Icon)GraphicResourceManager.Current["printpreview"]);
			imageList1.Images.Add((Icon)GraphicResourceManager.Current["copy"]);

			this.toolBarChart.ImageList = imageList1;
      }

      protected override void RefreshBoundControls(object aoSender, EventArgs aea) {
     
      }

      protected override void InitializeEvents() {
			// Each handler added here is removed in DisposeEvents; removing with a new delegate
			// works because delegates with the same target and method compare equal.
			CurvePlotViewerFormModel.ScenarioChanged += new ScenarioManagerChangeHandler(this.ScenarioEventChannel_ScenarioChanged);
			CurvePlotViewerFormModel.ProjectEventChannel.ProjectOpened += new ProjectEventHandler(this.ProjectEventChannel_ProjectOpened);
			CurvePlotViewerFormModel.ProjectEventChannel.ProjectChanged += new ProjectEventHandler(this.ProjectEventChannel_ProjectChanged);
			CurvePlotViewerFormModel.ProjectEventChannel.ProjectClosed += new ProjectEventHandler(this.ProjectEventChannel_ProjectClosed);
      }

      protected override void DisposeEvents() {
 			CurvePlotViewerFormModel.ScenarioChanged -= new ScenarioManagerChangeHandler(this.ScenarioEventChannel_ScenarioChanged);
			CurvePlotViewerFormModel.ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(this.ProjectEventChannel_ProjectOpened);
			CurvePlotViewerFormModel.ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(this.ProjectEventChannel_ProjectChanged);
   		CurvePlotViewerFormModel.ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(this.ProjectEventChannel_ProjectClosed);

			// Besides the event handlers, the animation toolbar's manager and user control are
			// unloaded here, so disposal also releases them.
			scenarioAnimationToolbarControl.UnloadScenarioAnimationManager();
         scenarioAnimationToolbarControl.UnloadUserControl();
      }
		#endregion

      /// <summary>
      /// Sets a tick step only when the axis has none, using one tenth of the axis range. For
      /// example, minimum 0 and maximum 500 give an increment of 50. When minimum equals maximum,
      /// the result is 0 again.
      /// </summary>
      private void FixXAxisIncrement(Steema.TeeChart.Axis axis) {
         if (axis.Increment == 0) {
            double low = axis.Minimum;
            double high = axis.Maximum;
            axis.Increment = ((high - low) / 10);
         }
      }

      #region Plot Range Observers
      /// <summary>
      /// Rebuilds the chart for a scenario. The model is first reset with a progress indicator. If
      /// CanGraph fails, or the refreshed chart has no series, the chart toolbar is disabled and
      /// ClearGraph empties everything. Otherwise the graph model is rebound and the window title
      /// set to the model's form title.
      /// </summary>
      private void UpdateGraph(int ScenarioId) 
      {         
         CurvePlotViewerFormModel.Reset(new ProgressIndicatorForm(true, this));

			if(CurvePlotViewerFormModel.CanGraph(ScenarioId))
			{
            toolBarChart.Enabled = true;
            CurvePlotViewerFormModel.Reset(new ProgressIndicatorForm(true, this));

            this.curvePlotChartControl.GraphModel = CurvePlotViewerFormModel.CurvePlotGraphModel;
            this.curvePlotChartControl.Chart.Header.Text = CurvePlotViewerFormModel.GraphTitle;

            // Animation availability depends on the graph model's TimeMode, so it is re-evaluated
            // each time the graph is rebuilt.
            scenarioAnimationToolbarControl.SetEnabled(this.IsAnimationAvailable);
            scenarioAnimationToolbarControl.Visible = IsAnimationAvailable;

				this.curvePlotChartControl.Refresh();

            if (curvePlotChartControl.Chart.Series.Count > 0) {
               this.FixXAxisIncrement(curvePlotChartControl.Chart.Axes.Bottom);
               this.Text = CurvePlotViewerFormModel.FormTitle;

               if (IsPumpCurve) {
                  // The pump header is built from the values at time step index 0 here, not from
                  // the active time step used in InitializeBindings.
                  UpdateGraphTitle(PumpCurveGraphModel.GetRelativeSpeedFactorAt(0), PumpCurveGraphModel.GetPumpStatusAt(0), false);
               } else {
                  this.curvePlotChartControl.Chart.Header.Text = CurvePlotViewerFormModel.GraphTitle;
               }
            } else {
               this.toolBarChart.Enabled = false;
               ClearGraph();
            }
			}
			else
			{
            this.toolBarChart.Enabled = false;
				ClearGraph();
			}
		}

      /// <summary>
      /// The graph model is unbound before Refresh so the chart stops drawing it, and then the
      /// series are removed. With clear=true, UpdateGraphTitle only empties the header lines, so
      /// the 1 and "Off" arguments are not displayed.
      /// </summary>
      private void ClearGraph() 
      {
         CurvePlotViewerFormModel.Reset(null);
         this.curvePlotChartControl.GraphModel = null;
         this.curvePlotChartControl.Refresh();
         this.scenarioAnimationToolbarControl.SetEnabled(false);
         this.curvePlotChartControl.Chart.Series.Clear();
         this.UpdateGraphTitle(1, "Off", true);
      }

      /// <summary>
      /// When clear is false, this requires the form model to be a
      /// PumpCurvePlotViewerFormModelBase, as every branch casts to it. Each caller passes
      /// clear=false only after IsPumpCurve is true. The number of header lines depends on TimeMode
      /// and on whether a speed factor is known.
      /// </summary>
      private void UpdateGraphTitle(double relativeSpeedFactor, string pumpStatus, bool clear)
      {
			if(clear)
			{
				this.curvePlotChartControl.Chart.Header.Lines = new string[0];
			}
			else
			{
				switch(CurvePlotViewerFormModel.CurvePlotGraphModel.TimeMode)
				{
            case PlotTimeMode.CurrentTime:
               // A factor of -1 or below, such as the -1 passed when there are no results, selects
               // the three-line form. That form combines a no-results speed text with the status
               // on one line.
               if (relativeSpeedFactor > -1) {
                  this.curvePlotChartControl.Chart.Header.Lines = new string[4]; 
                  this.curvePlotChartControl.Chart.Header.Lines[0] = TextManager.Current["SubtitlePumpCurvePumpAtTime", ((PumpCurvePlotViewerFormModelBase)CurvePlotViewerFormModel).GetElementLabel(), CurvePlotViewerFormModel.GetCurrentScenarioTime()];
                  this.curvePlotChartControl.Chart.Header.Lines[1] = TextManager.Current["SubtitleRelativeSpeedFactor", CurvePlotViewerFormModel.FormatRelativeSpeedFactor(relativeSpeedFactor)];
                  this.curvePlotChartControl.Chart.Header.Lines[2] = TextManager.Current["SubtitlePumpStatus", pumpStatus];
                  this.curvePlotChartControl.Chart.Header.Lines[3] = TextManager.Current["SubtitlePumpHeadCurveScenario", CurvePlotViewerFormModel.ScenarioLabel];
               } else {
                  this.curvePlotChartControl.Chart.Header.Lines = new string[3]; 
                  this.curvePlotChartControl.Chart.Header.Lines[0] = TextManager.Current["SubtitlePumpCurvePumpAtTime", ((PumpCurvePlotViewerFormModelBase)CurvePlotViewerFormModel).GetElementLabel(), CurvePlotViewerFormModel.GetCurrentScenarioTime()];
                  this.curvePlotChartControl.Chart.Header.Lines[1] = TextManager.Current["RelativeSpeedFactorAndPumpStatus", TextManager.Current["RelativeSpeedFactorNoResults"], pumpStatus];
                  this.curvePlotChartControl.Chart.Header.Lines[2] = TextManager.Current["SubtitlePumpHeadCurveScenario", CurvePlotViewerFormModel.ScenarioLabel];
               }
               break;
            // AnyTime mode, and any other mode, shows only the pump label and scenario, with no
            // time, speed factor or status.
            case PlotTimeMode.AnyTime:
            default:
               this.curvePlotChartControl.Chart.Header.Lines = new string[2]; 
               this.curvePlotChartControl.Chart.Header.Lines[0] = TextManager.Current["SubtitlePumpCurvePump", ((PumpCurvePlotViewerFormModelBase)CurvePlotViewerFormModel).GetElementLabel()];
               this.curvePlotChartControl.Chart.Header.Lines[1] = TextManager.Current["SubtitlePumpHeadCurveScenario", CurvePlotViewerFormModel.ScenarioLabel];
               break;
				}
         }
      }
      #endregion

      private void PrintChart(bool previewOnly) 
      {        
			// Nothing is printed or previewed unless the licensed feature set allows printing; the
			// message handler passed in lets that check report to the user.
			if (!this.FormModel.LicensedFeatureSet.IsPrintingEnabled(new Syrofen.Framework.Windows.Forms.Library.WinFormMessageHandler())) {     
				return;				
			}

         // The PrintDocument is used only to test whether the default printer settings are valid;
         // the chart's own Printer does the printing.
         PrintDocument pd = new PrintDocument();

         if(pd.PrinterSettings.IsValid)
         {
            if(previewOnly)
            {
               curvePlotChartControl.Chart.Printer.Preview();
            }
            else
            {
               try
               {
                  curvePlotChartControl.Chart.Printer.Print(true);
               }
               catch(System.ComponentModel.Win32Exception ex)
               {
                  // A Win32Exception from printing is written to the trace at Release level
                  // instead of being shown or rethrown.
                  TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, ex.Message);
               }
            }
         }
         else
         {
            try
            {
               // The exception is thrown and caught at once so its Message, built from the printer
               // settings, can be shown as a warning.
               throw new InvalidPrinterException(pd.PrinterSettings);
            }
            catch(InvalidPrinterException ex)
            {
               Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(ex.Message, this.FormModel.ApplicationDescription.Label);
            }
         }
      }

      /// <summary>
      /// Runs after each chart draw. It keeps series "line4" visible exactly when the efficiency
      /// operating point series is, and "line2" exactly when the head operating point series is. It
      /// refreshes only when a pair differs, so the redraw that follows finds them equal and does
      /// not refresh again.
      /// </summary>
      private void RemoveUneccessaryDashLines(Steema.TeeChart.Drawing.Graphics3D g) {
         if (curvePlotChartControl.Chart.Series.WithTitle(TextManager.Current["efficiencyOperatingPoint"]) != null
            && curvePlotChartControl.Chart.Series.WithTitle("line4") != null
            && curvePlotChartControl.Chart.Series.WithTitle("line4").Visible != curvePlotChartControl.Chart.Series.WithTitle(TextManager.Current["efficiencyOperatingPoint"]).Visible) {
            curvePlotChartControl.Chart.Series.WithTitle("line4").Visible = curvePlotChartControl.Chart.Series.WithTitle(TextManager.Current["efficiencyOperatingPoint"]).Visible;
            curvePlotChartControl.Chart.Refresh();
         }
         if (curvePlotChartControl.Chart.Series.WithTitle(TextManager.Current["headOperatingPoint"]) != null
            && curvePlotChartControl.Chart.Series.WithTitle("line2") != null
            && curvePlotChartControl.Chart.Series.WithTitle("line2").Visible != curvePlotChartControl.Chart.Series.WithTitle(TextManager.Current["headOperatingPoint"]).Visible) {
            curvePlotChartControl.Chart.Series.WithTitle("line2").Visible = curvePlotChartControl.Chart.Series.WithTitle(TextManager.Current["headOperatingPoint"]).Visible;
            curvePlotChartControl.Chart.Refresh();
         }
      }

      #region Properties 
      private CurvePlotViewerFormModelBase CurvePlotViewerFormModel {
         get { return (CurvePlotViewerFormModelBase)this.FormModel; }
      }
      /// <summary>
      /// This is false whenever the chart has no graph model, such as after ClearGraph or a project
      /// close. PumpCurveGraphModel below is read only after this check.
      /// </summary>
      private bool IsPumpCurve {
         get { return curvePlotChartControl.GraphModel is PumpCurveGraphModel; }
      }

      private PumpCurveGraphModel PumpCurveGraphModel {
         get { return (PumpCurveGraphModel)(curvePlotChartControl.GraphModel); }
      }
      /// <summary>
      /// Animation needs both an enabled animation editor model and a graph plotted in CurrentTime
      /// mode; AnyTime graphs have no single time step to step through.
      /// </summary>
      private bool IsAnimationAvailable
      {
         get { return CurvePlotViewerFormModel.ScenarioAnimationOptionsControlModel.EditorModel.Enabled && 
            CurvePlotViewerFormModel.CurvePlotGraphModel.TimeMode == PlotTimeMode.CurrentTime; }
      }
      #endregion

      #region Event Handlers
      /// <summary>
      /// On a time step change, nothing happens unless the chart already has series and CanGraph
      /// passes. A chart cleared by ClearGraph has no series, so it stays empty until a scenario or
      /// project event rebuilds it.
      /// </summary>
      private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e) {
         switch(e.ScenarioChangeType)
			{
				case ScenarioChangeType.TimeStepChanged:

               if (curvePlotChartControl.Chart.Series.Count > 0 && 
                  CurvePlotViewerFormModel.CanGraph(e.ScenarioId)) {
                  // If the graph model was unbound while series remain, the graph is rebuilt
                  // before the time step is applied to it.
                  if (curvePlotChartControl.GraphModel == null) {
                     UpdateGraph(e.ScenarioId);
                  }
                  curvePlotChartControl.HandleTimeStepChanged(e.TimeStepIdentifier.Index, double.NaN);
                  if (IsPumpCurve) {
                     this.UpdateGraphTitle(PumpCurveGraphModel.GetRelativeSpeedFactorAt(e.TimeStepIdentifier.Index), PumpCurveGraphModel.GetPumpStatusAt(e.TimeStepIdentifier.Index), false);
                  }
               }
					break;
				case ScenarioChangeType.SetCurrent:
				case ScenarioChangeType.Update:
            case ScenarioChangeType.ScenarioCreate:
					this.UpdateGraph(e.ScenarioId);
					break;
				// A newly added scenario causes a rebuild only in CurrentTime mode.
				case ScenarioChangeType.Added:
					if(CurvePlotViewerFormModel.CurvePlotGraphModel.TimeMode == PlotTimeMode.CurrentTime)
					{
						this.UpdateGraph(e.ScenarioId);
					}
					break;
				default:
					break;
			}
      }
		protected override void SyrofenForm_Load(object sender, EventArgs e)
		{
			// Saved settings are loaded before the base load handler runs, and they are saved
			// before the base closed handler runs.
			LoadFormSettings();
			base.SyrofenForm_Load(sender, e);			
		}

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			SaveFormSettings();
			base.SyrofenForm_Closed(sender, e);
		}

		private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
		{	
			// The opened project is cast to IDomainProject to read its active scenario ID, and the
			// graph is rebuilt for that scenario.
			this.UpdateGraph(((IDomainProject)apea.Project).DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

		private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
		{
			// Change notifications for a null or closed project are ignored, so no rebuild is
			// attempted against a project without open data.
			if(apea.Project != null && apea.Project.IsOpen)
			{
				this.UpdateGraph(((IDomainProject)apea.Project).DomainDataSet.ScenarioManager.ActiveScenarioID);
			}
		}

		private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
		{
         // When the closed project is the pump curve's project, the form closes itself. Otherwise
         // the chart is emptied, much as ClearGraph does, but the header text is blanked directly
         // instead of through UpdateGraphTitle.
         if (CurvePlotViewerFormModel.IsPumpCurveProject(apea.Project)) {
            this.Close();
         } else {
            this.curvePlotChartControl.GraphModel = null;
            CurvePlotViewerFormModel.Reset(null);
            curvePlotChartControl.Chart.Series.Clear();
            this.curvePlotChartControl.Chart.Header.Text = string.Empty;

            scenarioAnimationToolbarControl.SetEnabled(false);
            this.curvePlotChartControl.Refresh();
         }
		}

      #region ToolBarButton Event Handlers
      private void toolBarChart_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {

         // Buttons are told apart by the Tag strings set in InitializeComponent. The separator has
         // no Tag, so its null falls through to default.
         switch ((string)e.Button.Tag) {
            case "Settings":
               // Opens the chart editor as a modal dialog owned by this form; changes made there
               // apply straight to the live chart.
               Steema.TeeChart.Editor editor = new Steema.TeeChart.Editor(curvePlotChartControl.Chart);
               editor.Title = TextManager.Current["chartoptions"];
               editor.ShowModal(this);
               break;
            case "Print":
               this.PrintChart(false);
               break;
            case "PrintPreview":
               this.PrintChart(true);
               break;
            case "Copy":
               // Puts a bitmap of the chart as currently drawn on the clipboard.
               this.curvePlotChartControl.Chart.Export.Image.Bitmap.CopyToClipboard();
               break;
            default:
               break;
         }
      }
      #endregion
      #endregion

      /// <summary>
      /// Only the first lock is recorded, with its original sender; any later lock that arrives
      /// while one is held is ignored.
      /// </summary>
      protected override void HandleApplicationLock(object sender, ApplicationLockEventArgs e) {
         if (ApplicationLockContext != null) {
            return;
         }

         ApplicationLockContext = e.OriginalSender;
         this.toolBarChart.Enabled = false;
      }

      protected override void HandleApplicationUnlock(object sender, ApplicationLockEventArgs e) {
         //if the original sender matches, we will unlock the application
         if (ApplicationLockContext != e.OriginalSender) {
            return;
         }

         ApplicationLockContext = null;
         this.toolBarChart.Enabled = this.curvePlotChartControl.GraphModel != null;
      }

      protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
         // If the form closes while the application is locked, animation playback is paused before
         // the base closing logic runs.
         if (ApplicationLockContext != null) {
            this.scenarioAnimationToolbarControl.SetPlayState(PlayState.Pause);
         }
         base.SyrofenForm_Closing(sender, e);
      }
	}
}
