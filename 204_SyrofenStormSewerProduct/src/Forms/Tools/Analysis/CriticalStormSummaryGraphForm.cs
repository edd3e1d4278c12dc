/*
 * Shows a bar chart of one critical-storm graph model at a time, picked from a toolbar combo box,
 * inside a modeless form. InitializeBindings fills the combo box from the form model's graph list,
 * and each selection change hands the chosen model to the chart control and repaints it. Toolbar
 * buttons open the chart's editor, print or preview the chart, or copy it to the clipboard as a
 * bitmap. The form loads saved settings when it opens and saves them when it closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.StormSewerProduct.Application.EditorModel.Tools.Analysis;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.UserControls.Tools.Analysis;
using Steema.TeeChart;
using Steema.TeeChart.Export;

namespace Syrofen.StormSewerProduct.Forms.Tools.Analysis
{
    public class CriticalStormSummaryGraphForm : SyrofenModelessForm
    {
        private IContainer components;
        private CriticalStormBarChartControl criticalstormBarChart;
        private ToolStrip toolStripGraph;
        private ToolStripButton toolStripButtonChartOptions;
        private ToolStripDropDownButton toolStripDropDownButtonPrint;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripMenuItem printPreviewToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonCopyToClipboard;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripComboBox toolStripComboBoxGraphs;

        public CriticalStormSummaryGraphForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each graph model is wrapped in a DictionaryEntryEx keyed by its Label, so the combo box
        /// displays the label while the entry keeps the model itself. Display and value members are
        /// set before DataSource, so the list is bound already knowing which property to show. An
        /// empty graph list leaves the combo box with no items.
        /// </summary>
        protected override void InitializeBindings()
        {
            List<ICriticalStormGraphModel> graphs = CriticalStormSummaryGraphFormModel.GraphModels;
            IList graphsList = new ArrayList();

            foreach (ICriticalStormGraphModel graph in graphs)
            {
                graphsList.Add(new DictionaryEntryEx(graph.Label, graph));
            }

            toolStripComboBoxGraphs.ComboBox.DisplayMember = "Key";
            toolStripComboBoxGraphs.ComboBox.ValueMember = "Value";
            toolStripComboBoxGraphs.ComboBox.DataSource = graphsList;
        }

        /// <summary>
        /// Image indices follow the order of the Images.Add calls: 0 is options, 1 is print, 2 is
        /// copy.
        /// </summary>
        protected override void InitializeVisually()
        {
            Icon = (Icon) GraphicResourceManager.Current["criticalstormanalysis16"];

            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)GraphicResourceManager.Current["options"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["print"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["copy"]);

            toolStripGraph.ImageList = imageList;
            toolStripButtonChartOptions.ImageIndex = 0;
            toolStripDropDownButtonPrint.ImageIndex = 1;
            toolStripButtonCopyToClipboard.ImageIndex = 2;
        }

        /// <summary>
        /// Each tooltip is looked up by the control's Name, so renaming a button changes which text
        /// it receives.
        /// </summary>
        protected override void InitializeText()
        {
            Text = FormModel.Label;
            toolStripButtonChartOptions.ToolTipText = TextManager.Current[toolStripButtonChartOptions.Name];
            toolStripDropDownButtonPrint.ToolTipText = TextManager.Current[toolStripDropDownButtonPrint.Name];
            toolStripButtonCopyToClipboard.ToolTipText = TextManager.Current[toolStripButtonCopyToClipboard.Name];
        }

        /// <summary>
        /// The as-cast yields null when FormModel is of some other type.
        /// </summary>
        private CriticalStormSummaryGraphFormModel CriticalStormSummaryGraphFormModel
        {
            get { return FormModel as CriticalStormSummaryGraphFormModel; }
        }

        #region Form Events

        /// <summary>
        /// Saved settings are applied before the base load logic runs.
        /// </summary>
        protected override void SyrofenForm_Load(object sender, EventArgs e)
        {
            LoadFormSettings();

            base.SyrofenForm_Load(sender, e);
        }
        /// <summary>
        /// Settings are saved before the base closing logic runs.
        /// </summary>
        protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
        {
            SaveFormSettings();

            base.SyrofenForm_Closing(sender, e);
        }

        #endregion

        #region Control Events

        #region ToolStrip Events

        /// <summary>
        /// Refresh repaints the chart after the editor call returns, so changes made in the editor
        /// show up.
        /// </summary>
        private void toolStripButtonChartOptions_Click(object sender, EventArgs e)
        {
            criticalstormBarChart.Chart.ShowEditor();
            criticalstormBarChart.Refresh();
        }

        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            criticalstormBarChart.Chart.Printer.Print(true);
        }

        private void printPreviewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            criticalstormBarChart.Chart.Printer.Preview();
        }

        private void toolStripButtonCopyToClipboard_Click(object sender, EventArgs e)
        {
            criticalstormBarChart.Chart.Export.Image.Bitmap.CopyToClipboard();
        }

        /// <summary>
        /// SelectedIndex is used to index DataSource directly, because the combo box items are
        /// bound to that list in the same order. For example, index 2 gives the third
        /// DictionaryEntryEx, whose Value is the third graph model. An index of -1 means nothing is
        /// selected, so the chart is given no model. Refresh runs in both cases.
        /// </summary>
        private void toolStripComboBoxGraphs_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (toolStripComboBoxGraphs.SelectedIndex > -1)
            {
                IList graphsList = (IList) toolStripComboBoxGraphs.ComboBox.DataSource;
                DictionaryEntryEx dicEntry = (DictionaryEntryEx)graphsList[toolStripComboBoxGraphs.SelectedIndex];

                ICriticalStormGraphModel graphModel = (ICriticalStormGraphModel) dicEntry.Value;
                criticalstormBarChart.GraphModel = graphModel;
            }
            else
            {
                criticalstormBarChart.GraphModel = null;
            }

            criticalstormBarChart.Refresh();
        }

        #endregion     

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes only the designer's components container here and passes the rest to the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The 25-pixel-high toolstrip sits at the top, and the chart fills the space beneath it,
        /// starting at y = 25 with a height of 376 out of 401.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CriticalStormSummaryGraphForm));
			this.criticalstormBarChart = new Syrofen.StormSewerProduct.UserControls.Tools.Analysis.CriticalStormBarChartControl();
			this.toolStripGraph = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonChartOptions = new System.Windows.Forms.ToolStripButton();
			this.toolStripDropDownButtonPrint = new System.Windows.Forms.ToolStripDropDownButton();
			this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonCopyToClipboard = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripComboBoxGraphs = new System.Windows.Forms.ToolStripComboBox();
			this.panelTopLevelClientArea.SuspendLayout();
			this.toolStripGraph.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTopLevelClientArea
			// 
			this.panelTopLevelClientArea.Controls.Add(this.criticalstormBarChart);
			this.panelTopLevelClientArea.Controls.Add(this.toolStripGraph);
			this.helpProviderSyrofenForm.SetShowHelp(this.panelTopLevelClientArea, false);
			this.panelTopLevelClientArea.Size = new System.Drawing.Size(592, 401);
			// 
			// criticalstormBarChart
			// 
			this.criticalstormBarChart.AllowZoomAndScrollAndDrags = true;
			this.criticalstormBarChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.criticalstormBarChart.FactorySettingsStream = null;
			this.criticalstormBarChart.GraphModel = null;
			this.criticalstormBarChart.IsAddExtraSpaceToAxis = true;
			this.criticalstormBarChart.IsDetailedLabels = false;
			this.criticalstormBarChart.IsLegendVisible = true;
			this.criticalstormBarChart.LegendAlignment = Steema.TeeChart.LegendAlignments.Top;
			this.criticalstormBarChart.LegendAlwaysOff = false;
			this.criticalstormBarChart.LoadingDefaultChartOptions = false;
			this.criticalstormBarChart.Location = new System.Drawing.Point(0, 25);
			this.criticalstormBarChart.MergeChart = false;
			this.criticalstormBarChart.Name = "criticalstormBarChart";
			this.criticalstormBarChart.SettingsStream = null;
			this.criticalstormBarChart.Size = new System.Drawing.Size(592, 376);
			this.criticalstormBarChart.SpecifyYAxisLimits = false;
			this.criticalstormBarChart.TabIndex = 0;
			this.criticalstormBarChart.YAxisMaximum = 0;
			this.criticalstormBarChart.YAxisMinimum = 0;
			// 
			// toolStripGraph
			// 
			this.toolStripGraph.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripGraph.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonChartOptions,
            this.toolStripDropDownButtonPrint,
            this.toolStripSeparator1,
            this.toolStripButtonCopyToClipboard,
            this.toolStripSeparator2,
            this.toolStripComboBoxGraphs});
			this.toolStripGraph.Location = new System.Drawing.Point(0, 0);
			this.toolStripGraph.Name = "toolStripGraph";
			this.toolStripGraph.Size = new System.Drawing.Size(592, 25);
			this.toolStripGraph.TabIndex = 1;
			this.toolStripGraph.Text = "toolStrip1";
			// 
			// toolStripButtonChartOptions
			// 
			this.toolStripButtonChartOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonChartOptions.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonChartOptions.Image")));
			this.toolStripButtonChartOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonChartOptions.Name = "toolStripButtonChartOptions";
			this.toolStripButtonChartOptions.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonChartOptions.Text = "toolStripButton1";
			this.toolStripButtonChartOptions.Click += new System.EventHandler(this.toolStripButtonChartOptions_Click);
			// 
			// toolStripDropDownButtonPrint
			// 
			this.toolStripDropDownButtonPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripDropDownButtonPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printToolStripMenuItem,
            this.printPreviewToolStripMenuItem});
			this.toolStripDropDownButtonPrint.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonPrint.Image")));
			this.toolStripDropDownButtonPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripDropDownButtonPrint.Name = "toolStripDropDownButtonPrint";
			this.toolStripDropDownButtonPrint.Size = new System.Drawing.Size(29, 22);
			this.toolStripDropDownButtonPrint.Text = "toolStripButton2";
			// 
			// printToolStripMenuItem
			// 
			this.printToolStripMenuItem.Name = "printToolStripMenuItem";
			this.printToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
			this.printToolStripMenuItem.Text = "Print";
			this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
			// 
			// printPreviewToolStripMenuItem
			// 
			this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
			this.printPreviewToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
			this.printPreviewToolStripMenuItem.Text = "Print Preview";
			this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.printPreviewToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripButtonCopyToClipboard
			// 
			this.toolStripButtonCopyToClipboard.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonCopyToClipboard.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCopyToClipboard.Image")));
			this.toolStripButtonCopyToClipboard.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonCopyToClipboard.Name = "toolStripButtonCopyToClipboard";
			this.toolStripButtonCopyToClipboard.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonCopyToClipboard.Text = "toolStripButton3";
			this.toolStripButtonCopyToClipboard.Click += new System.EventHandler(this.toolStripButtonCopyToClipboard_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolStripComboBoxGraphs
			// 
			this.toolStripComboBoxGraphs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toolStripComboBoxGraphs.Name = "toolStripComboBoxGraphs";
			this.toolStripComboBoxGraphs.Size = new System.Drawing.Size(175, 25);
			this.toolStripComboBoxGraphs.SelectedIndexChanged += new System.EventHandler(this.toolStripComboBoxGraphs_SelectedIndexChanged);
			// 
			// CriticalStormSummaryGraphForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(592, 401);
			this.Name = "CriticalStormSummaryGraphForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, false);
			this.Text = "CriticalStormSummaryGraphForm";
			this.panelTopLevelClientArea.ResumeLayout(false);
			this.panelTopLevelClientArea.PerformLayout();
			this.toolStripGraph.ResumeLayout(false);
			this.toolStripGraph.PerformLayout();
			this.ResumeLayout(false);

        }

        #endregion

    }
}
