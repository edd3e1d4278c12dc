using System;
using Syrofen.Mapping.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Application.Components.Curves;
using Syrofen.Water.Forms.EditorModel.Components.Curves;
using Syrofen.Water.Forms.Support.Components.Curves;

namespace Syrofen.Water.Forms.Forms.Components.Curves
{
	public class GeneralCurveSingleElementEditorForm
	:
		Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Syrofen.Water.Forms.Forms.Components.Curves.GeneralCurveSingleElementEditorForm));
			this.listViewControlTimes = new Syrofen.Framework.Windows.Forms.Components.ListViewControl();
			this.fieldDefinitionControlNumberOfIntervals = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlFlow = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlElementId = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.tabControlGeneralCurve = new System.Windows.Forms.TabControl();
			this.tabPageGCGraph = new System.Windows.Forms.TabPage();
			this.lineChartControlGeneralCurve = new Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl();
			this.tabPageGCDataTable = new System.Windows.Forms.TabPage();
			this.labelNoResults = new System.Windows.Forms.Label();
			this.flexGridControlCurveData = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
			this.buttonClose = new System.Windows.Forms.Button();
			this.panelOuter = new System.Windows.Forms.Panel();
			this.panelBottom = new System.Windows.Forms.Panel();
			this.toolBarGeneralCurve = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
			this.toolStripButtonCompute = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSplitButtonOptions = new System.Windows.Forms.ToolStripSplitButton();
			this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.showHideLegendToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.splitterHorizontal = new System.Windows.Forms.Splitter();
			this.panelTop = new System.Windows.Forms.Panel();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonReport = new System.Windows.Forms.Button();
			this.tabControlGeneralCurve.SuspendLayout();
			this.tabPageGCGraph.SuspendLayout();
			this.tabPageGCDataTable.SuspendLayout();
			this.panelOuter.SuspendLayout();
			this.panelBottom.SuspendLayout();
			this.toolBarGeneralCurve.SuspendLayout();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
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
			this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlTimes, ((bool)(resources.GetObject("listViewControlTimes.ShowHelp"))));
			// 
			// fieldDefinitionControlNumberOfIntervals
			// 
			this.fieldDefinitionControlNumberOfIntervals.FieldDefinition = null;
			this.fieldDefinitionControlNumberOfIntervals.FieldDefinitionName = null;
			this.fieldDefinitionControlNumberOfIntervals.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlNumberOfIntervals, "fieldDefinitionControlNumberOfIntervals");
			this.fieldDefinitionControlNumberOfIntervals.Name = "fieldDefinitionControlNumberOfIntervals";
			this.fieldDefinitionControlNumberOfIntervals.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlNumberOfIntervals, ((bool)(resources.GetObject("fieldDefinitionControlNumberOfIntervals.ShowHelp"))));
			this.fieldDefinitionControlNumberOfIntervals.StandardCheckBox = false;
			this.fieldDefinitionControlNumberOfIntervals.SupportsTooltips = false;
			this.fieldDefinitionControlNumberOfIntervals.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlNumberOfIntervals.UseDropdownButton = false;
			this.fieldDefinitionControlNumberOfIntervals.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlFlow
			// 
			this.fieldDefinitionControlFlow.FieldDefinition = null;
			this.fieldDefinitionControlFlow.FieldDefinitionName = null;
			this.fieldDefinitionControlFlow.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlFlow, "fieldDefinitionControlFlow");
			this.fieldDefinitionControlFlow.Name = "fieldDefinitionControlFlow";
			this.fieldDefinitionControlFlow.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlFlow, ((bool)(resources.GetObject("fieldDefinitionControlFlow.ShowHelp"))));
			this.fieldDefinitionControlFlow.StandardCheckBox = false;
			this.fieldDefinitionControlFlow.SupportsTooltips = false;
			this.fieldDefinitionControlFlow.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlFlow.UseDropdownButton = false;
			this.fieldDefinitionControlFlow.UseExtraEditButton2 = false;
			// 
			// fieldDefinitionControlElementId
			// 
			this.fieldDefinitionControlElementId.FieldDefinition = null;
			this.fieldDefinitionControlElementId.FieldDefinitionName = null;
			this.fieldDefinitionControlElementId.InputBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.fieldDefinitionControlElementId, "fieldDefinitionControlElementId");
			this.fieldDefinitionControlElementId.Name = "fieldDefinitionControlElementId";
			this.fieldDefinitionControlElementId.ReadOnlyDelegate = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlElementId, ((bool)(resources.GetObject("fieldDefinitionControlElementId.ShowHelp"))));
			this.fieldDefinitionControlElementId.StandardCheckBox = false;
			this.fieldDefinitionControlElementId.SupportsTooltips = false;
			this.fieldDefinitionControlElementId.TooltipAutoPopDelay = 0;
			this.fieldDefinitionControlElementId.UseDropdownButton = false;
			this.fieldDefinitionControlElementId.UseExtraEditButton2 = false;
			// 
			// tabControlGeneralCurve
			// 
			this.tabControlGeneralCurve.Controls.Add(this.tabPageGCGraph);
			this.tabControlGeneralCurve.Controls.Add(this.tabPageGCDataTable);
			resources.ApplyResources(this.tabControlGeneralCurve, "tabControlGeneralCurve");
			this.tabControlGeneralCurve.Name = "tabControlGeneralCurve";
			this.tabControlGeneralCurve.SelectedIndex = 0;
			this.helpProviderSyrofenForm.SetShowHelp(this.tabControlGeneralCurve, ((bool)(resources.GetObject("tabControlGeneralCurve.ShowHelp"))));
			// 
			// tabPageGCGraph
			// 
			this.tabPageGCGraph.Controls.Add(this.lineChartControlGeneralCurve);
			resources.ApplyResources(this.tabPageGCGraph, "tabPageGCGraph");
			this.tabPageGCGraph.Name = "tabPageGCGraph";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGCGraph, ((bool)(resources.GetObject("tabPageGCGraph.ShowHelp"))));
			// 
			// lineChartControlGeneralCurve
			// 
			this.lineChartControlGeneralCurve.AllowOptions = true;
			this.lineChartControlGeneralCurve.AllowZoomAndScrollAndDrags = true;
			this.lineChartControlGeneralCurve.ClearSeriesOnInitialization = true;
			resources.ApplyResources(this.lineChartControlGeneralCurve, "lineChartControlGeneralCurve");
			this.lineChartControlGeneralCurve.FactorySettingsStream = null;
			this.lineChartControlGeneralCurve.GraphModel = null;
			this.lineChartControlGeneralCurve.IsAddExtraSpaceToAxis = true;
			this.lineChartControlGeneralCurve.IsComponentGraph = true;
			this.lineChartControlGeneralCurve.IsDetailedLabels = false;
			this.lineChartControlGeneralCurve.IsLegendVisible = true;
			this.lineChartControlGeneralCurve.IsStepWiseFormat = false;
			this.lineChartControlGeneralCurve.IsVerticalAxisAlwaysAboveZero = false;
			this.lineChartControlGeneralCurve.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
			this.lineChartControlGeneralCurve.LegendAlwaysOff = false;
			this.lineChartControlGeneralCurve.LoadingDefaultChartOptions = false;
			this.lineChartControlGeneralCurve.MergeChart = true;
			this.lineChartControlGeneralCurve.Name = "lineChartControlGeneralCurve";
			this.lineChartControlGeneralCurve.OverrideUserSettings = false;
			this.lineChartControlGeneralCurve.SettingsStream = null;
			this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlGeneralCurve, ((bool)(resources.GetObject("lineChartControlGeneralCurve.ShowHelp"))));
			this.lineChartControlGeneralCurve.SpecifyYAxisLimits = false;
			this.lineChartControlGeneralCurve.YAxisMaximum = 0;
			this.lineChartControlGeneralCurve.YAxisMinimum = 0;
			// 
			// tabPageGCDataTable
			// 
			this.tabPageGCDataTable.Controls.Add(this.labelNoResults);
			this.tabPageGCDataTable.Controls.Add(this.flexGridControlCurveData);
			resources.ApplyResources(this.tabPageGCDataTable, "tabPageGCDataTable");
			this.tabPageGCDataTable.Name = "tabPageGCDataTable";
			this.helpProviderSyrofenForm.SetShowHelp(this.tabPageGCDataTable, ((bool)(resources.GetObject("tabPageGCDataTable.ShowHelp"))));
			// 
			// labelNoResults
			// 
			resources.ApplyResources(this.labelNoResults, "labelNoResults");
			this.labelNoResults.Name = "labelNoResults";
			this.helpProviderSyrofenForm.SetShowHelp(this.labelNoResults, ((bool)(resources.GetObject("labelNoResults.ShowHelp"))));
			// 
			// flexGridControlCurveData
			// 
			this.flexGridControlCurveData.AllowGlobalEdit = true;
			this.flexGridControlCurveData.AllowQueryBasedFiltering = false;
			this.flexGridControlCurveData.ApplicationModel = null;
			this.flexGridControlCurveData.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.flexGridControlCurveData.CausesValidation = false;
			resources.ApplyResources(this.flexGridControlCurveData, "flexGridControlCurveData");
			this.flexGridControlCurveData.IsDockingWindow = false;
			this.flexGridControlCurveData.ListViewMode = false;
			this.flexGridControlCurveData.Name = "flexGridControlCurveData";
			this.flexGridControlCurveData.QueryModelingElementType = Syrofen.Domain.ModelingElementType.Total;
			this.flexGridControlCurveData.RefreshAfterGlobalEdit = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlCurveData, ((bool)(resources.GetObject("flexGridControlCurveData.ShowHelp"))));
			this.flexGridControlCurveData.SupportsColumnTooltips = false;
			this.flexGridControlCurveData.TableModel = null;
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonClose, ((bool)(resources.GetObject("buttonClose.ShowHelp"))));
			this.buttonClose.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// panelOuter
			// 
			resources.ApplyResources(this.panelOuter, "panelOuter");
			this.panelOuter.Controls.Add(this.panelBottom);
			this.panelOuter.Controls.Add(this.splitterHorizontal);
			this.panelOuter.Controls.Add(this.panelTop);
			this.panelOuter.Name = "panelOuter";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelOuter, ((bool)(resources.GetObject("panelOuter.ShowHelp"))));
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.tabControlGeneralCurve);
			this.panelBottom.Controls.Add(this.toolBarGeneralCurve);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelBottom, ((bool)(resources.GetObject("panelBottom.ShowHelp"))));
			// 
			// toolBarGeneralCurve
			// 
			this.toolBarGeneralCurve.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolBarGeneralCurve.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonCompute,
			this.toolStripSeparator1,
			this.toolStripSplitButtonOptions});
			resources.ApplyResources(this.toolBarGeneralCurve, "toolBarGeneralCurve");
			this.toolBarGeneralCurve.Name = "toolBarGeneralCurve";
			// 
			// toolStripButtonCompute
			// 
			this.toolStripButtonCompute.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripButtonCompute, "toolStripButtonCompute");
			this.toolStripButtonCompute.Name = "toolStripButtonCompute";
			this.toolStripButtonCompute.Click += new System.EventHandler(this.toolStripButtonCompute_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolStripSplitButtonOptions
			// 
			this.toolStripSplitButtonOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripSplitButtonOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.optionsToolStripMenuItem,
			this.toolStripMenuItem1,
			this.showHideLegendToolStripMenuItem});
			resources.ApplyResources(this.toolStripSplitButtonOptions, "toolStripSplitButtonOptions");
			this.toolStripSplitButtonOptions.Name = "toolStripSplitButtonOptions";
			// 
			// optionsToolStripMenuItem
			// 
			this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
			resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
			this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
			// 
			// showHideLegendToolStripMenuItem
			// 
			this.showHideLegendToolStripMenuItem.CheckOnClick = true;
			this.showHideLegendToolStripMenuItem.Name = "showHideLegendToolStripMenuItem";
			resources.ApplyResources(this.showHideLegendToolStripMenuItem, "showHideLegendToolStripMenuItem");
			this.showHideLegendToolStripMenuItem.Click += new System.EventHandler(this.showHideLegendToolStripMenuItem_Click);
			// 
			// splitterHorizontal
			// 
			resources.ApplyResources(this.splitterHorizontal, "splitterHorizontal");
			this.splitterHorizontal.Name = "splitterHorizontal";
			this.helpProviderSyrofenForm.SetShowHelp(this.splitterHorizontal, ((bool)(resources.GetObject("splitterHorizontal.ShowHelp"))));
			this.splitterHorizontal.TabStop = false;
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.fieldDefinitionControlElementId);
			this.panelTop.Controls.Add(this.fieldDefinitionControlNumberOfIntervals);
			this.panelTop.Controls.Add(this.fieldDefinitionControlFlow);
			this.panelTop.Controls.Add(this.listViewControlTimes);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			this.helpProviderSyrofenForm.SetShowHelp(this.panelTop, ((bool)(resources.GetObject("panelTop.ShowHelp"))));
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			// 
			// buttonReport
			// 
			resources.ApplyResources(this.buttonReport, "buttonReport");
			this.buttonReport.Name = "buttonReport";
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonReport, ((bool)(resources.GetObject("buttonReport.ShowHelp"))));
			this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
			// 
			// GeneralCurveSingleElementEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonReport);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.panelOuter);
			this.Controls.Add(this.buttonClose);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GeneralCurveSingleElementEditorForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.tabControlGeneralCurve.ResumeLayout(false);
			this.tabPageGCGraph.ResumeLayout(false);
			this.tabPageGCDataTable.ResumeLayout(false);
			this.panelOuter.ResumeLayout(false);
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.toolBarGeneralCurve.ResumeLayout(false);
			this.toolBarGeneralCurve.PerformLayout();
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		protected Syrofen.Framework.Windows.Forms.Components.ListViewControl listViewControlTimes;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlNumberOfIntervals;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlElementId;
		protected System.Windows.Forms.TabControl tabControlGeneralCurve;
		protected System.Windows.Forms.TabPage tabPageGCGraph;
		protected System.Windows.Forms.TabPage tabPageGCDataTable;
		protected Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlFlow;
		protected Syrofen.Framework.Windows.Forms.Steema.Components.LineChartControl lineChartControlGeneralCurve;
		protected Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlCurveData;
		protected System.Windows.Forms.Panel panelOuter;
		protected System.Windows.Forms.Splitter splitterHorizontal;
		protected System.Windows.Forms.Panel panelTop;
		protected System.Windows.Forms.Panel panelBottom;
		protected System.Windows.Forms.Button buttonHelp;
		protected System.Windows.Forms.Button buttonClose;
		protected System.Windows.Forms.Button buttonReport;
		private System.Windows.Forms.Label labelNoResults;

		#region Construction
		public GeneralCurveSingleElementEditorForm()
		{
			InitializeComponent();
		}

		public GeneralCurveSingleElementEditorForm(
			Syrofen.Framework.Application.SyrofenFormModel
			formModel
		)
		:
			base(formModel)
		{
			InitializeComponent();

			if(!DesignMode && FormModel != null)
			{
				FormModel.Begin();
			}
		}
		#endregion
 
		#region System generated method overrides
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Event management

		protected override void InitializeEvents()
		{
			if(DesignMode)
			{
				return;
			}

			GeneralCurveSingleElementEditorFormModel.SingleElementEditorModel.FormatChanged
				+= SingleElementEditorModel_FormatChanged;

			fieldDefinitionControlElementId.ExtraEditButton.Click
				+= ElementIdExtraEditButton_Click;
		}

		protected override void DisposeEvents()
		{
			if(DesignMode)
			{
				return;
			}

			GeneralCurveSingleElementEditorFormModel.SingleElementEditorModel.FormatChanged
				-= SingleElementEditorModel_FormatChanged;

			fieldDefinitionControlElementId.ExtraEditButton.Click
				-= ElementIdExtraEditButton_Click;

			if(m_graphics != null)
			{
				m_graphics.Dispose();
			}
			m_graphics = null;
		}

		protected override void RefreshBoundControls(object aoSender, System.EventArgs aea)
		{
			if (DesignMode)
			{
				return;
			}

			fieldDefinitionControlElementId.RefreshControls();
			fieldDefinitionControlFlow.RefreshControls();
			fieldDefinitionControlNumberOfIntervals.RefreshControls();
			flexGridControlCurveData.FullRefresh();
		}

		#endregion

		#region Initialization

		protected override void InitializeVisually()
		{
			if(!DesignMode)
			{
				//
				// toolbar
				System.Windows.Forms.ImageList imageList = new System.Windows.Forms.ImageList();
				imageList.Images.Add(
					(System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["compute"]
				);
				imageList.Images.Add(
					(System.Drawing.Icon)Syrofen.Support.Support.GraphicResourceManager.Current["options"]
				);

				toolBarGeneralCurve.ImageList = imageList;
				toolStripButtonCompute.ImageIndex = 0;
				toolStripSplitButtonOptions.ImageIndex = 1;
				toolStripSplitButtonOptions.DefaultItem = optionsToolStripMenuItem;
			}
		}

		protected override void InitializeText()
		{
			if(!DesignMode)
			{
				buttonClose.Text = Syrofen.Support.Support.TextManager.Current["buttonClose"];
				buttonHelp.Text = Syrofen.Support.Support.TextManager.Current["buttonHelp"];
				buttonReport.Text = Syrofen.Support.Support.TextManager.Current["buttonReport"];

				tabPageGCDataTable.Text = Syrofen.Support.Support.TextManager.Current["GeneralCurveTable"];
				tabPageGCGraph.Text = Syrofen.Support.Support.TextManager.Current["GeneralCurveGraph"];
				labelNoResults.Text = Syrofen.Support.Support.TextManager.Current["NoResultsAvailable"];

				//
				// toolbar
				toolStripButtonCompute.ToolTipText = Syrofen.Support.Support.TextManager.Current["Compute.ToolTipText"];
				toolStripSplitButtonOptions.ToolTipText = Syrofen.Support.Support.TextManager.Current["ChartOptions.ToolTipText"];
				optionsToolStripMenuItem.Text = Syrofen.Support.Support.TextManager.Current["ChartOptions.ToolTipText"];
				showHideLegendToolStripMenuItem.Text = Syrofen.Support.Support.TextManager.Current["ChartOptionsLegend.ToolTipText"];
			}
		}

		#endregion

		#region Methods

		protected virtual void Compute()
		{
			lineChartControlGeneralCurve.ClearSeriesOnInitialization = true;
			lineChartControlGeneralCurve.Chart.Series.Clear();
				
			InitializeCalculationProgressDisplay(
				GeneralCurveSingleElementEditorFormModel.NumericalEngine
			);

			try
			{
				lineChartControlGeneralCurve.GraphModel =
					GeneralCurveSingleElementEditorFormModel.Compute(ToIntArray());
			}
			catch(System.Exception ae)
			{
				Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(
					this,
					ae.Message,
					FormModel.ApplicationDescription.Label
				);
				return;
			}
			finally
			{
				Syrofen.Framework.Windows.Forms.Forms.FormManager.Current.CloseAll();
			}
			
			if(lineChartControlGeneralCurve.GraphModel == null)
			{
				Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(
					this, 
					GeneralCurveFailureMsg, 
					FormModel.ApplicationDescription.Label);
				return;
			}

			if(((GeneralCurveGraphModelBase)lineChartControlGeneralCurve.GraphModel).HasUnbalancedCurvePoints
				||
				((GeneralCurveGraphModelBase)lineChartControlGeneralCurve.GraphModel).HasNonSolvableCurvePoints)
			{
				if(((GeneralCurveGraphModelBase)lineChartControlGeneralCurve.GraphModel).HasPDDWithThresholdPressure)
				{
					Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(
						this, 
						CurveWithUnbalancedCurvePointsAndPDDThresholdPressure, 
						FormModel.ApplicationDescription.Label);
				}
				else
				{
					Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowWarning(
						this, 
						CurveWithUnbalancedOrNonSolvableCurvePoints, 
						FormModel.ApplicationDescription.Label);
				}
			}

			lineChartControlGeneralCurve.Refresh();
			
			flexGridControlCurveData.TableModel = null;
			flexGridControlCurveData.TableModel =
				GeneralCurveSingleElementEditorFormModel.GeneralCurveTableModel;
			flexGridControlCurveData.FullRefresh();
		
			InitializeGraph();
			
			lineChartControlGeneralCurve.Chart.Header.Text =
				GeneralCurveSingleElementEditorFormModel.CurrentElement.Label;

			lineChartControlGeneralCurve.Chart.Legend.Visible = showHideLegendToolStripMenuItem.Checked;

			labelNoResults.SendToBack();
		}
		
		protected virtual void InitializeGraphImpl()
		{
			// Override as desired
		}

		protected virtual string CurveWithUnbalancedOrNonSolvableCurvePoints
		{
			get
			{
				return System.String.Empty;
			}
		}

		protected virtual string CurveWithUnbalancedCurvePointsAndPDDThresholdPressure
		{
			get
			{
				return System.String.Empty;
			}
		}

		protected virtual string GeneralCurveFailureMsg
		{
			get
			{
				// Override as desired
				return System.String.Empty;
			}
		}
		
		private void InitializeGraph()
		{
			if(!DesignMode)
			{
				lineChartControlGeneralCurve.Chart.Header.Text =
					GeneralCurveSingleElementEditorFormModel.CurrentElement.Label;

				lineChartControlGeneralCurve.Chart.Panel.Color = System.Drawing.Color.White;
				lineChartControlGeneralCurve.Chart.Panel.Shadow.Visible = false;
				lineChartControlGeneralCurve.Chart.Panel.Bevel.Inner = Steema.TeeChart.Drawing.BevelStyles.None;
				lineChartControlGeneralCurve.Chart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;

				lineChartControlGeneralCurve.Chart.Legend.Visible = false;

				Steema.TeeChart.Axis elementAxis =
					lineChartControlGeneralCurve.AxisFor(Syrofen.Framework.Adapting.AxisType.LeftAxis);

				if(lineChartControlGeneralCurve.GraphModel is ILeftAxisSettings)
				{
					ILeftAxisSettings axisSettings =
						lineChartControlGeneralCurve.GraphModel as ILeftAxisSettings;

					elementAxis.Automatic = true;
					
					if(!axisSettings.UseAutomaticForYAxis
						&& axisSettings.MinimumYValue < axisSettings.MaximumYValue)
					{
						Syrofen.Support.Units.NumericFormatter formatter = 
							GeneralCurveSingleElementEditorFormModel.NumericFormatterFor(
								Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(
									Syrofen.Framework.Support.StandardNumericFormatters.Elevation
								)
							);
					
						double min = formatter.DoubleFromDoubleUnit(
							axisSettings.MinimumYValue,
							Unit.Feet
						);

						double max = formatter.DoubleFromDoubleUnit(
							axisSettings.MaximumYValue,
							Unit.Feet
						);

						elementAxis.Automatic = false;
						elementAxis.Maximum = .99 * max;
						elementAxis.Minimum = .99 * min;

						double oldIncrement, oldMax, newIncrement;

						Syrofen.Support.Library.ChartLibrary.CalculateRangeAndIncrementForAxis(
							elementAxis.Minimum,
							elementAxis.Maximum,
							out oldIncrement,
							out oldMax,
							out newIncrement
						);
					
						if(oldIncrement + newIncrement <= elementAxis.Minimum)
						{
							elementAxis.Minimum = oldIncrement + newIncrement;
						}
						else
						{
							elementAxis.Minimum = oldIncrement;
						}

						if(oldMax - newIncrement >= elementAxis.Maximum)
						{
							elementAxis.Maximum = oldMax - newIncrement;
						}
						else
						{
							elementAxis.Maximum = oldMax;
						}

						elementAxis.Increment = newIncrement;
					}
				}

				InitializeGraphImpl();
			
				this.Refresh();
			}
		}

		private void DoSelection()
		{
			ISinglePick singlePick = null;
			singlePick = GeneralCurveSingleElementEditorFormModel.NewSinglePick();
			SinglePick = singlePick;

			Syrofen.Mapping.Forms.SelectFromDrawingAssistanceForm selectFromDrawingAssistanceForm =
				new Syrofen.Mapping.Forms.SelectFromDrawingAssistanceForm(
					SinglePick,
					GeneralCurveSingleElementEditorFormModel.FeatureManager,
					GeneralCurveSingleElementEditorFormModel.SelectInDrawingTitle,
					GeneralCurveSingleElementEditorFormModel.SelectInDrawingLabel
				);				
			
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.Show(
				selectFromDrawingAssistanceForm,
				this
			);

			SinglePick.SelectionEnded +=
				new Syrofen.Mapping.Support.SelectionEndedEventHandler(
					SinglePick_SelectionEnded
				);
							
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(
				GeneralCurveSingleElementEditorFormModel.OwnerWindow
			);

			GeneralCurveSingleElementEditorFormModel.DoSinglePick(SinglePick);
		}

		private void InitializeCalculationProgressDisplay(
			Syrofen.Domain.INumericalEngine numericalEngine
		)
		{
			Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm progressForm =
				new Syrofen.Framework.Windows.Forms.Forms.EyeCandyProgressForm(
					GeneralCurveSingleElementEditorFormModel.NumericalEngineProgress,
					GeneralCurveSingleElementEditorFormModel.OwnerWindow
				);
		}

		private int[] ToIntArray()
		{
			int[] myarray = new int[listViewControlTimes.ListView.CheckedIndices.Count];
			for (int x = 0; x < listViewControlTimes.ListView.CheckedIndices.Count; x++)
			{
				myarray[x] = listViewControlTimes.ListView.CheckedIndices[x];
			}
			return myarray;
		}
		#endregion
		
		#region Properties

		private GeneralCurveSingleElementEditorFormModelBase
			GeneralCurveSingleElementEditorFormModel
		{
			get
			{
				return (GeneralCurveSingleElementEditorFormModelBase) FormModel;
			}
		}

		private System.Drawing.Graphics Graphics
		{
			get
			{
				if(m_graphics == null)
				{
					m_graphics = CreateGraphics();
					m_graphics.PageUnit = System.Drawing.GraphicsUnit.Inch;
				}
				return m_graphics;
			}
		}

		private Syrofen.Mapping.Support.ISinglePick SinglePick
		{
			get { return m_singlePick; }
			set { m_singlePick = value;	}
		}
		#endregion

		#region EventHandlers

		protected override void SyrofenForm_Closed(object sender, EventArgs e)
		{
			SaveFormSettings();
			base.SyrofenForm_Closed (sender, e);
			
			FormModel.End();
			Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(
				GeneralCurveSingleElementEditorFormModel.OwnerWindow
			);
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			FormModel.Ok();
			Close();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			FormModel.Cancel();
			Close();
		}

		private void ElementIdExtraEditButton_Click(object sender, System.EventArgs e)
		{
			Hide();

			Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(
				GeneralCurveSingleElementEditorFormModel.OwnerWindow
			);

			DoSelection();
		}

		private void SinglePick_SelectionEnded(
			object sender,
			Syrofen.Mapping.Support.SelectionEndedEventArgs e
		)
		{
			try
			{
				SinglePick.SelectionEnded -=
					new Syrofen.Mapping.Support.SelectionEndedEventHandler(
						SinglePick_SelectionEnded
					);
			
				if(!e.Cancelled)
				{
					fieldDefinitionControlElementId.FieldDefinition.Value = e.Id;
					
					if(GeneralCurveSingleElementEditorFormModel.SingleElementEditorModel.ShouldComputeNominalFlow)
					{
						double nominalFlow =
							GeneralCurveSingleElementEditorFormModel.SingleElementEditorModel.ComputeNominalFlow(e.Id);

						fieldDefinitionControlFlow.FieldDefinition.Value = nominalFlow;
					}
					
					GeneralCurveSingleElementEditorFormModel.SingleElementEditorModel.Commit();
					RefreshBoundControls(this, System.EventArgs.Empty);

					FormModel.Ok();
				}
			}
			finally
			{
				Syrofen.Framework.Windows.Forms.Library.FormLibrary.DisableOwnerWindow(
					GeneralCurveSingleElementEditorFormModel.OwnerWindow
				);

				GeneralCurveSingleElementEditorFormModel.SelectionEnded();
				
				Show();
			}
		}

		private void buttonCompute_Click(object sender, EventArgs e)
		{
			Compute();
		}

		protected override void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			LoadFormSettings();
			base.SyrofenForm_Load(sender, e);
			InitializeGraph();
		}

		private void EnableForm()
		{
			Enabled = true;
			toolBarGeneralCurve.Enabled = true;
		}

		private void DisableForm()
		{
			toolBarGeneralCurve.Enabled = false;
			Enabled = false;
		}

		private void SingleElementEditorModel_FormatChanged(
			object aobject,
			Syrofen.Framework.Support.FormatChangeEventArgs afea
		)
		{
			RefreshBoundControls(this, System.EventArgs.Empty);
			lineChartControlGeneralCurve.Refresh();
		}

		private void buttonReport_Click(object sender, System.EventArgs e)
		{
			if(GeneralCurveSingleElementEditorFormModel.CanReport())
			{
				try
				{
					lineChartControlGeneralCurve.Chart.AutoRepaint = false;
					((Syrofen.Framework.Adapting.ColumnDefinition)GeneralCurveSingleElementEditorFormModel.TimeRangeListViewModel.ColumnDefinitions[0]).Width =
						listViewControlTimes.ListView.Columns[0].Width;

					GeneralCurveSingleElementReportFormModel generalCurveSingleElementReportFormModel =
						GeneralCurveSingleElementEditorFormModel.NewGeneralCurveReportFormModel(
							new Syrofen.Framework.Windows.Forms.Support.MeasureStringDelegate(
								MeasureString
							),
							lineChartControlGeneralCurve.Chart,
							lineChartControlGeneralCurve.GraphModel,
							flexGridControlCurveData.TableModel
						);
				
					generalCurveSingleElementReportFormModel.OpenReport();
				}
				finally
				{
					lineChartControlGeneralCurve.Chart.AutoRepaint = true;
				}
			}
			else
			{
				Syrofen.Framework.Windows.Forms.Library.MessageBoxLibrary.ShowInfo(
					this, 
					Syrofen.Support.Support.TextManager.Current["GC_NoAvailableResults"],
					FormModel.ApplicationDescription.Label);
			}
		}

		private System.Drawing.SizeF MeasureString(
			string astring, 
			System.Drawing.Font font)
		{
			return Graphics.MeasureString(astring, font);
		}

		private void toolStripButtonCompute_Click(object sender, EventArgs e)
		{
			try
			{
				DisableForm();

				GeneralCurveSingleElementEditorFormModel.StartCompute();
				
				Compute();
			}
			finally
			{
				GeneralCurveSingleElementEditorFormModel.EndCompute();
				
				EnableForm();
			}
		}

		private void showHideLegendToolStripMenuItem_Click(object sender, EventArgs e)
		{
			lineChartControlGeneralCurve.Chart.Legend.Visible =
				showHideLegendToolStripMenuItem.Checked;
		}

		private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			lineChartControlGeneralCurve.Chart.ShowEditor();
		}

		#endregion

		#region Delegates

		private delegate void DisposeDelegate();
		private delegate void DoProfileSelectionDelegate();

		#endregion Delegates

		#region Member Variables

		private System.Drawing.Graphics m_graphics;
		private Syrofen.Mapping.Support.ISinglePick m_singlePick;

		private System.ComponentModel.Container components;

		protected Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolBarGeneralCurve;
		protected System.Windows.Forms.ToolStripButton toolStripButtonCompute;
		protected System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		protected System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonOptions;
		protected System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
		protected System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		protected System.Windows.Forms.ToolStripMenuItem showHideLegendToolStripMenuItem;

		#endregion
	}
}
