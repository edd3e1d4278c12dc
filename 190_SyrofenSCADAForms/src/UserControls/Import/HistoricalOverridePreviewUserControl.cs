/*
 * Shows a preview of historical override values as a grid next to a line chart, both fed from the
 * control's model. A refresh first clears the grid and chart and can show a loading label. It then
 * loads the grid's table model and builds the chart's graph model from that same table model, so
 * the chart follows what the grid holds. The grid is brought back in front of the loading label
 * and the cursor is restored even when loading throws.
 */
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Components;

using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Application.Import;

namespace Syrofen.SCADA.Forms.UserControls.Import
{
   public class HistoricalOverridePreviewUserControl : SyrofenUserControl
   {
      #region Constructors

      public HistoricalOverridePreviewUserControl()
      {
         InitializeComponent();
      }
      
      #endregion

      #region Methods
      
      public override void RefreshUserControl()
      {
         RefreshDataView(true);
      }

      /// <summary>
      /// When overrideRefresh is true, the loading label is raised and Refresh forces a synchronous
      /// repaint, so the label is visible while the table model is fetched; when false, no loading
      /// label is shown.
      /// </summary>
      public void RefreshDataView(bool overrideRefresh)
      {
         this.Cursor = Cursors.WaitCursor;

         try
         {
            flexGridControlHistoricalValues.TableModel = null;
            ResetGraph();
            
            if(overrideRefresh)
            {
               labelLoading.BringToFront();
               Refresh();
            }

            // The grid must be filled first because the graph model is derived from the grid's
            // table model; swapping these two lines would build the chart from the null set above.
            flexGridControlHistoricalValues.TableModel = HistoricalOverrideUserControlModel.GetHistoricalValuesTableModel(overrideRefresh);
            RefreshGraph(HistoricalOverrideUserControlModel.GetHistoricalOverridesGraphModel(flexGridControlHistoricalValues.TableModel));
         }
         finally
         {
            // Runs even if loading fails, so the grid covers the loading label again and the wait
            // cursor is never left on.
            flexGridControlHistoricalValues.BringToFront();
            this.Cursor = Cursors.Default;
         }
      }
      
      public void ResetUI()
      {
         // Uses the model's empty table model instead of null, unlike the start of
         // RefreshDataView.
         flexGridControlHistoricalValues.TableModel = HistoricalOverrideUserControlModel.NullHistoricalValuesTableModel();
         ResetGraph();
      }

      #endregion

      #region Method overrides/implements from SyrofenUserControl

      protected override void InitializeText()
      {
         base.InitializeText();

         this.labelLoading.Text = Syrofen.Support.Support.TextManager.Current["LoadingSignalValues"];
      }

      protected override void InitializeBindings()
      {
         base.InitializeBindings();
         
         this.lineChartControlHistorical.ClearSeriesOnInitialization = true;
         this.lineChartControlHistorical.Chart.Legend.LegendStyle = Steema.TeeChart.LegendStyles.Series;
         this.lineChartControlHistorical.GraphModel = null;
      }
      
      protected override void RefreshBoundControls()
      {
         base.RefreshBoundControls();
      }

      #endregion

      #region Helper Methods

      /// <summary>
      /// Series are cleared both before and after the chart refreshes with no graph model, so the
      /// chart ends empty whatever that refresh drew.
      /// </summary>
      private void ResetGraph()
      {
         lineChartControlHistorical.Chart.Series.Clear();
         lineChartControlHistorical.ClearSeriesOnInitialization = true;
         lineChartControlHistorical.GraphModel = null;
         lineChartControlHistorical.Refresh();
         lineChartControlHistorical.Chart.Series.Clear();
      }

      private void RefreshGraph(IGraphModel graphModel)
      {
         ResetGraph();
         lineChartControlHistorical.GraphModel = graphModel;
         lineChartControlHistorical.Refresh();
      }
      
      #endregion

      #region Properties
      
      /// <summary>
      /// Null when UserControlModel is absent or of another type, because the cast uses as.
      /// </summary>
      private HistoricalOverridePreviewUserControlModel HistoricalOverrideUserControlModel
      {
         get { return UserControlModel as HistoricalOverridePreviewUserControlModel; }
      }

      #endregion

      #region Windows Form Designer generated code

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if(disposing)
         {
            if(components != null)
            {
               components.Dispose();
            }
         }

         base.Dispose(disposing);
      }

      /// <summary>
      /// Lays out the grid and loading label in one panel in the split container's first pane, and
      /// the chart in the second pane, which keeps its size when the container is resized.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoricalOverridePreviewUserControl));
         this.panelHistorical = new System.Windows.Forms.Panel();
         this.labelLoading = new System.Windows.Forms.Label();
         this.flexGridControlHistoricalValues = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
         this.splitContainerDataAndGraph = new System.Windows.Forms.SplitContainer();
         this.lineChartControlHistorical = new HistoricalOverridesLineChartControl();
         this.panelHistorical.SuspendLayout();
         this.splitContainerDataAndGraph.Panel1.SuspendLayout();
         this.splitContainerDataAndGraph.Panel2.SuspendLayout();
         this.splitContainerDataAndGraph.SuspendLayout();
         this.SuspendLayout();
         // 
         // panelHistorical
         // 
         this.panelHistorical.Controls.Add(this.labelLoading);
         this.panelHistorical.Controls.Add(this.flexGridControlHistoricalValues);
         resources.ApplyResources(this.panelHistorical, "panelHistorical");
         this.panelHistorical.Name = "panelHistorical";
         this.helpProviderSyrofenForm.SetShowHelp(this.panelHistorical, ((bool)(resources.GetObject("panelHistorical.ShowHelp"))));
         // 
         // labelLoading
         // 
         resources.ApplyResources(this.labelLoading, "labelLoading");
         this.labelLoading.Name = "labelLoading";
         this.helpProviderSyrofenForm.SetShowHelp(this.labelLoading, ((bool)(resources.GetObject("labelLoading.ShowHelp"))));
         this.labelLoading.UseMnemonic = false;
         // 
         // flexGridControlHistoricalValues
         // 
         this.flexGridControlHistoricalValues.AllowGlobalEdit = true;
         this.flexGridControlHistoricalValues.AllowQueryBasedFiltering = false;
         this.flexGridControlHistoricalValues.ApplicationModel = null;
         this.flexGridControlHistoricalValues.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.flexGridControlHistoricalValues.CausesValidation = false;
         resources.ApplyResources(this.flexGridControlHistoricalValues, "flexGridControlHistoricalValues");
         this.flexGridControlHistoricalValues.IsDockingWindow = false;
         this.flexGridControlHistoricalValues.ListViewMode = false;
         this.flexGridControlHistoricalValues.Name = "flexGridControlHistoricalValues";
         this.flexGridControlHistoricalValues.QueryModelingElementType = Syrofen.Domain.ModelingElementType.DomainElement;
         this.flexGridControlHistoricalValues.RefreshAfterGlobalEdit = false;
         this.helpProviderSyrofenForm.SetShowHelp(this.flexGridControlHistoricalValues, ((bool)(resources.GetObject("flexGridControlHistoricalValues.ShowHelp"))));
         this.flexGridControlHistoricalValues.SupportsColumnTooltips = false;
         this.flexGridControlHistoricalValues.TableModel = null;
         // 
         // splitContainerDataAndGraph
         // 
         resources.ApplyResources(this.splitContainerDataAndGraph, "splitContainerDataAndGraph");
         this.splitContainerDataAndGraph.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
         this.splitContainerDataAndGraph.Name = "splitContainerDataAndGraph";
         // 
         // splitContainerDataAndGraph.Panel1
         // 
         this.splitContainerDataAndGraph.Panel1.Controls.Add(this.panelHistorical);
         this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerDataAndGraph.Panel1, ((bool)(resources.GetObject("splitContainerDataAndGraph.Panel1.ShowHelp"))));
         // 
         // splitContainerDataAndGraph.Panel2
         // 
         this.splitContainerDataAndGraph.Panel2.Controls.Add(this.lineChartControlHistorical);
         this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerDataAndGraph.Panel2, ((bool)(resources.GetObject("splitContainerDataAndGraph.Panel2.ShowHelp"))));
         this.helpProviderSyrofenForm.SetShowHelp(this.splitContainerDataAndGraph, ((bool)(resources.GetObject("splitContainerDataAndGraph.ShowHelp"))));
         // 
         // lineChartControlHistorical
         // 
         this.lineChartControlHistorical.AllowOptions = true;
         this.lineChartControlHistorical.AllowZoomAndScrollAndDrags = true;
         this.lineChartControlHistorical.ClearSeriesOnInitialization = true;
         resources.ApplyResources(this.lineChartControlHistorical, "lineChartControlHistorical");
         this.lineChartControlHistorical.FactorySettingsStream = null;
         this.lineChartControlHistorical.GraphModel = null;
         this.lineChartControlHistorical.IsAddExtraSpaceToAxis = true;
         this.lineChartControlHistorical.IsComponentGraph = true;
         this.lineChartControlHistorical.IsDetailedLabels = false;
         this.lineChartControlHistorical.IsLegendVisible = true;
         this.lineChartControlHistorical.IsStepWiseFormat = false;
         this.lineChartControlHistorical.IsVerticalAxisAlwaysAboveZero = false;
         this.lineChartControlHistorical.LegendAlignment = Steema.TeeChart.LegendAlignments.Right;
         this.lineChartControlHistorical.LegendAlwaysOff = false;
         this.lineChartControlHistorical.LoadingDefaultChartOptions = false;
         this.lineChartControlHistorical.MergeChart = false;
         this.lineChartControlHistorical.Name = "lineChartControlHistorical";
         this.lineChartControlHistorical.OverrideUserSettings = false;
         this.lineChartControlHistorical.SettingsStream = null;
         this.helpProviderSyrofenForm.SetShowHelp(this.lineChartControlHistorical, ((bool)(resources.GetObject("lineChartControlHistorical.ShowHelp"))));
         this.lineChartControlHistorical.SpecifyYAxisLimits = false;
         this.lineChartControlHistorical.YAxisMaximum = 0D;
         this.lineChartControlHistorical.YAxisMinimum = 0D;
         // 
         // HistoricalOverridePreviewUserControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.splitContainerDataAndGraph);
         this.Name = "HistoricalOverridePreviewUserControl";
         this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
         this.panelHistorical.ResumeLayout(false);
         this.splitContainerDataAndGraph.Panel1.ResumeLayout(false);
         this.splitContainerDataAndGraph.Panel2.ResumeLayout(false);
         this.splitContainerDataAndGraph.ResumeLayout(false);
         this.ResumeLayout(false);
      }

      private IContainer components;

      private System.Windows.Forms.Panel panelHistorical;
      private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlHistoricalValues;
      private System.Windows.Forms.Label labelLoading;
      private System.Windows.Forms.SplitContainer splitContainerDataAndGraph;
      private HistoricalOverridesLineChartControl lineChartControlHistorical;
      #endregion
   }
}
