namespace Syrofen.SCADA.Forms.UserControls.Signals
{
    partial class HistoricalSignalPreviewUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoricalSignalPreviewUserControl));
            this.fieldDefinitionControlStartDate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlEndDate = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlStartTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.fieldDefinitionControlEndTime = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.lineChartControlHistorical = new Syrofen.SCADA.Forms.UserControls.Signals.HistoricalSignalLineChartControl();
            this.panelHistorical = new System.Windows.Forms.Panel();
            this.labelLoading = new System.Windows.Forms.Label();
            this.flexGridControlHistoricalValues = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.splitContainerDataAndGraph = new System.Windows.Forms.SplitContainer();
            this.splitContainerQuestionableAndGraph = new System.Windows.Forms.SplitContainer();
            this.checkBoxIncludeQuestionableValues = new System.Windows.Forms.CheckBox();
            this.groupBoxPreview.SuspendLayout();
            this.panelHistorical.SuspendLayout();
            this.splitContainerDataAndGraph.Panel1.SuspendLayout();
            this.splitContainerDataAndGraph.Panel2.SuspendLayout();
            this.splitContainerDataAndGraph.SuspendLayout();
            this.splitContainerQuestionableAndGraph.Panel1.SuspendLayout();
            this.splitContainerQuestionableAndGraph.Panel2.SuspendLayout();
            this.splitContainerQuestionableAndGraph.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxPreview
            // 
            this.groupBoxPreview.Controls.Add(this.splitContainerDataAndGraph);
            this.groupBoxPreview.Controls.Add(this.fieldDefinitionControlStartTime);
            this.groupBoxPreview.Controls.Add(this.fieldDefinitionControlEndTime);
            this.groupBoxPreview.Controls.Add(this.fieldDefinitionControlEndDate);
            this.groupBoxPreview.Controls.Add(this.fieldDefinitionControlStartDate);
            resources.ApplyResources(this.groupBoxPreview, "groupBoxPreview");
            this.groupBoxPreview.Controls.SetChildIndex(this.checkBoxAutoRefresh, 0);
            this.groupBoxPreview.Controls.SetChildIndex(this.fieldDefinitionControlStartDate, 0);
            this.groupBoxPreview.Controls.SetChildIndex(this.fieldDefinitionControlEndDate, 0);
            this.groupBoxPreview.Controls.SetChildIndex(this.fieldDefinitionControlEndTime, 0);
            this.groupBoxPreview.Controls.SetChildIndex(this.fieldDefinitionControlStartTime, 0);
            this.groupBoxPreview.Controls.SetChildIndex(this.buttonPreview, 0);
            this.groupBoxPreview.Controls.SetChildIndex(this.splitContainerDataAndGraph, 0);
            // 
            // buttonPreview
            // 
            resources.ApplyResources(this.buttonPreview, "buttonPreview");
            // 
            // checkBoxAutoRefresh
            // 
            resources.ApplyResources(this.checkBoxAutoRefresh, "checkBoxAutoRefresh");
            // 
            // fieldDefinitionControlStartDate
            // 
            this.fieldDefinitionControlStartDate.ControlWidthPercent = 70;
            this.fieldDefinitionControlStartDate.FieldDefinition = null;
            this.fieldDefinitionControlStartDate.FieldDefinitionName = null;
            this.fieldDefinitionControlStartDate.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlStartDate.LabelWidthPercent = 30;
            resources.ApplyResources(this.fieldDefinitionControlStartDate, "fieldDefinitionControlStartDate");
            this.fieldDefinitionControlStartDate.ManualSizing = true;
            this.fieldDefinitionControlStartDate.Name = "fieldDefinitionControlStartDate";
            this.fieldDefinitionControlStartDate.ReadOnlyDelegate = null;
            this.fieldDefinitionControlStartDate.SupportsTooltips = false;
            this.fieldDefinitionControlStartDate.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlStartDate.UnitWidth = 0;
            // 
            // fieldDefinitionControlEndDate
            // 
            this.fieldDefinitionControlEndDate.ControlWidthPercent = 70;
            this.fieldDefinitionControlEndDate.FieldDefinition = null;
            this.fieldDefinitionControlEndDate.FieldDefinitionName = null;
            this.fieldDefinitionControlEndDate.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlEndDate.LabelWidthPercent = 30;
            resources.ApplyResources(this.fieldDefinitionControlEndDate, "fieldDefinitionControlEndDate");
            this.fieldDefinitionControlEndDate.ManualSizing = true;
            this.fieldDefinitionControlEndDate.Name = "fieldDefinitionControlEndDate";
            this.fieldDefinitionControlEndDate.ReadOnlyDelegate = null;
            this.fieldDefinitionControlEndDate.SupportsTooltips = false;
            this.fieldDefinitionControlEndDate.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlEndDate.UnitWidth = 0;
            // 
            // fieldDefinitionControlStartTime
            // 
            this.fieldDefinitionControlStartTime.ControlWidthPercent = 100;
            this.fieldDefinitionControlStartTime.FieldDefinition = null;
            this.fieldDefinitionControlStartTime.FieldDefinitionName = null;
            this.fieldDefinitionControlStartTime.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlStartTime.LabelWidthPercent = 0;
            resources.ApplyResources(this.fieldDefinitionControlStartTime, "fieldDefinitionControlStartTime");
            this.fieldDefinitionControlStartTime.ManualSizing = true;
            this.fieldDefinitionControlStartTime.Name = "fieldDefinitionControlStartTime";
            this.fieldDefinitionControlStartTime.ReadOnlyDelegate = null;
            this.fieldDefinitionControlStartTime.SupportsTooltips = false;
            this.fieldDefinitionControlStartTime.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlStartTime.UnitWidth = 0;
            // 
            // fieldDefinitionControlEndTime
            // 
            this.fieldDefinitionControlEndTime.ControlWidthPercent = 100;
            this.fieldDefinitionControlEndTime.FieldDefinition = null;
            this.fieldDefinitionControlEndTime.FieldDefinitionName = null;
            this.fieldDefinitionControlEndTime.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlEndTime.LabelWidthPercent = 0;
            resources.ApplyResources(this.fieldDefinitionControlEndTime, "fieldDefinitionControlEndTime");
            this.fieldDefinitionControlEndTime.ManualSizing = true;
            this.fieldDefinitionControlEndTime.Name = "fieldDefinitionControlEndTime";
            this.fieldDefinitionControlEndTime.ReadOnlyDelegate = null;
            this.fieldDefinitionControlEndTime.SupportsTooltips = false;
            this.fieldDefinitionControlEndTime.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlEndTime.UnitWidth = 0;
            // 
            // lineChartControlHistorical
            // 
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
            this.lineChartControlHistorical.MergeChart = false;
            this.lineChartControlHistorical.Name = "lineChartControlHistorical";
            this.lineChartControlHistorical.OverrideUserSettings = false;
            this.lineChartControlHistorical.SettingsStream = null;
            // 
            // panelHistorical
            // 
            this.panelHistorical.Controls.Add(this.labelLoading);
            this.panelHistorical.Controls.Add(this.flexGridControlHistoricalValues);
            resources.ApplyResources(this.panelHistorical, "panelHistorical");
            this.panelHistorical.Name = "panelHistorical";
            // 
            // labelLoading
            // 
            resources.ApplyResources(this.labelLoading, "labelLoading");
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.UseMnemonic = false;
            // 
            // flexGridControlHistoricalValues
            // 
            this.flexGridControlHistoricalValues.AllowGlobalEdit = true;
            this.flexGridControlHistoricalValues.AllowQueryBasedFiltering = false;
            this.flexGridControlHistoricalValues.ApplicationModel = null;
            resources.ApplyResources(this.flexGridControlHistoricalValues, "flexGridControlHistoricalValues");
            this.flexGridControlHistoricalValues.IsDockingWindow = false;
            this.flexGridControlHistoricalValues.Name = "flexGridControlHistoricalValues";
            this.flexGridControlHistoricalValues.RefreshAfterGlobalEdit = false;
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
            // 
            // splitContainerDataAndGraph.Panel2
            // 
            this.splitContainerDataAndGraph.Panel2.Controls.Add(this.splitContainerQuestionableAndGraph);
            // 
            // splitContainerQuestionableAndGraph
            // 
            resources.ApplyResources(this.splitContainerQuestionableAndGraph, "splitContainerQuestionableAndGraph");
            this.splitContainerQuestionableAndGraph.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerQuestionableAndGraph.Name = "splitContainerQuestionableAndGraph";
            // 
            // splitContainerQuestionableAndGraph.Panel1
            // 
            this.splitContainerQuestionableAndGraph.Panel1.Controls.Add(this.checkBoxIncludeQuestionableValues);
            // 
            // splitContainerQuestionableAndGraph.Panel2
            // 
            this.splitContainerQuestionableAndGraph.Panel2.Controls.Add(this.lineChartControlHistorical);
            // 
            // checkBoxIncludeQuestionableValues
            // 
            resources.ApplyResources(this.checkBoxIncludeQuestionableValues, "checkBoxIncludeQuestionableValues");
            this.checkBoxIncludeQuestionableValues.Name = "checkBoxIncludeQuestionableValues";
            this.checkBoxIncludeQuestionableValues.UseVisualStyleBackColor = true;
            this.checkBoxIncludeQuestionableValues.CheckedChanged += new System.EventHandler(this.checkBoxIncludeQuestionableValues_CheckedChanged);
            // 
            // HistoricalSignalPreviewUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HistoricalSignalPreviewUserControl";
            this.groupBoxPreview.ResumeLayout(false);
            this.groupBoxPreview.PerformLayout();
            this.panelHistorical.ResumeLayout(false);
            this.splitContainerDataAndGraph.Panel1.ResumeLayout(false);
            this.splitContainerDataAndGraph.Panel2.ResumeLayout(false);
            this.splitContainerDataAndGraph.ResumeLayout(false);
            this.splitContainerQuestionableAndGraph.Panel1.ResumeLayout(false);
            this.splitContainerQuestionableAndGraph.Panel1.PerformLayout();
            this.splitContainerQuestionableAndGraph.Panel2.ResumeLayout(false);
            this.splitContainerQuestionableAndGraph.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEndDate;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStartDate;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlEndTime;
        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStartTime;
        private HistoricalSignalLineChartControl lineChartControlHistorical;
        private System.Windows.Forms.Panel panelHistorical;
        private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlHistoricalValues;
        private System.Windows.Forms.Label labelLoading;
        private System.Windows.Forms.SplitContainer splitContainerDataAndGraph;
        private System.Windows.Forms.CheckBox checkBoxIncludeQuestionableValues;
        private System.Windows.Forms.SplitContainer splitContainerQuestionableAndGraph;
    }
}
