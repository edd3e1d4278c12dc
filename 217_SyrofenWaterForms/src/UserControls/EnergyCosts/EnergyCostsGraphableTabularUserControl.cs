/*
 * Shows energy-cost results as a grid on a Results tab and, for the time-variant tables, also as a
 * line chart on a Graph tab whose Y-axis field is picked from a combo box. Each Show… method
 * resets the editor models on the user control model and binds one table model to the grid. It
 * then either removes the Graph tab, or re-adds it, fills the combo box with that table's
 * graphable field names and builds a chart. The chart is rebuilt by RefreshGraphWithNewGraphModel
 * from m_currentGraphableTableEditorModel and the selected field, but only while the Graph tab is
 * selected, so tab changes and field changes both lead there. The toolbars copy the grid or chart,
 * open the chart editor, or hand the grid model and current graph model to the user control model
 * for a report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Grid.Components;
using Syrofen.Framework.Windows.Forms.Steema;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts;
using Syrofen.Water.Forms.Analysis.EnergyCosts;
using Syrofen.Water.Forms.Application.Analysis.EnergyCosts;
using Syrofen.Framework.Adapting;
using Steema.TeeChart;

namespace Syrofen.Water.Forms.UserControls.EnergyCosts
{
    public class EnergyCostsGraphableTabularUserControl : SyrofenUserControl
    {
        /// <summary>
        /// Table model the chart is drawn from, set by the time-detail, turbine-detail and
        /// per-element views. The storage and peak-demand views leave it as it was, but they also
        /// remove the Graph tab, so SelectedIndex cannot be 1 and the old value is never graphed.
        /// </summary>
        private EnergyCostsTimeVariantTableEditorModelBase m_currentGraphableTableEditorModel;
        private TabPage tabPageGraph;
        private FlexGridControl flexGridControlResults;
        private TabControl tabControl;
        private TabPage tabPageResults;
        private ToolBar toolBarResultsTabToolbar;
        private ToolBarButton toolBarButtonCopy;
        private ToolBarButton toolBarButtonReport;
        private ComboBox comboBoxYAxisSelection;
        private ToolBar toolBarGraph;
        private ToolBarButton toolBarButtonCopyGraph;
        private ToolBarButton toolBarButtonOptions;
        private LineChartControl lineChartControlEnergyCurve;
        private System.ComponentModel.Container components;


        public EnergyCostsGraphableTabularUserControl()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Skips the refresh while a Show… method has the grid hidden, or before any table model
        /// has been bound.
        /// </summary>
        public override void RefreshUserControl()
        {
            if (flexGridControlResults.Visible && flexGridControlResults.TableModel != null)
            {
                flexGridControlResults.FullRefresh();
            }
        }

        public void ShowStorageResults()
        {
            // The grid is hidden while its table model is swapped and redrawn; the finally block
            // shows it again even if the reset or refresh throws.
            flexGridControlResults.Visible = false;
            try
            {
                ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).ResetEditorModels();
                flexGridControlResults.TableModel = ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).EnergyCostsStorageTableEditorModel;
                flexGridControlResults.FullRefresh();
                // Storage results have no graph, so the Graph tab is taken out; with a single page
                // left the tab index cannot reach 1, and both graph refresh paths do nothing.
                tabControl.TabPages.Remove(tabPageGraph);
            }
            finally
            {
                flexGridControlResults.Visible = true;
            }
        }

        public void ShowPeakDemandsResults()
        {
            flexGridControlResults.Visible = false;
            try
            {
                ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).ResetEditorModels();
                // Same flow as ShowStorageResults, bound to the peak-demands table.
                flexGridControlResults.TableModel = ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).EnergyCostsPeakDemandsTableEditorModel;
                flexGridControlResults.FullRefresh();
                tabControl.TabPages.Remove(tabPageGraph);
            }
            finally
            {
                flexGridControlResults.Visible = true;
            }
        }

        public void ShowTimeDetailsResults()
        {
            flexGridControlResults.Visible = false;
            try
            {
                ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).ResetEditorModels();
                flexGridControlResults.TableModel = EnergyCostsTimeDetailsTableEditorModel;
                // Stored before the combo box is filled, so the SelectedIndexChanged handler
                // raised by the selection below already sees the new model.
                m_currentGraphableTableEditorModel = EnergyCostsTimeDetailsTableEditorModel;
                flexGridControlResults.FullRefresh();
                // A count of one means an earlier storage or peak-demand view removed the Graph
                // tab; adding it at the end puts it back at index 1, the index every graph check
                // tests.
                if (tabControl.TabPages.Count == 1)
                {
                    tabControl.TabPages.Add(tabPageGraph);
                }
                comboBoxYAxisSelection.Items.Clear();
                comboBoxYAxisSelection.Items.AddRange(EnergyCostsTimeDetailsTableEditorModel.GraphableFieldNames());
                // Picks a default Y-axis field by its position in the GraphableFieldNames list.
                // The default differs per table (6 for turbine details, 8 or 10 for the
                // per-element views), and the list must have more entries than the index, since
                // setting SelectedIndex past the end throws.
                comboBoxYAxisSelection.SelectedIndex = 5;

                // Setting SelectedIndex above may already have raised SelectedIndexChanged; this
                // explicit call does not rely on that. While the Results tab is showing both are
                // skipped, and the chart is built later when the Graph tab is opened.
                RefreshGraphWithNewGraphModel();
            }
            finally
            {
                flexGridControlResults.Visible = true;
            }
        }

        public void ShowTurbinesDetailsResults()
        {
            flexGridControlResults.Visible = false;
            try
            {
                ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).ResetEditorModels();
                flexGridControlResults.TableModel = EnergyCostsTurbineDetailsTableEditorModel;
                m_currentGraphableTableEditorModel = EnergyCostsTurbineDetailsTableEditorModel;
                flexGridControlResults.FullRefresh();
                if (tabControl.TabPages.Count == 1)
                {
                    tabControl.TabPages.Add(tabPageGraph);
                }
                comboBoxYAxisSelection.Items.Clear();
                comboBoxYAxisSelection.Items.AddRange(EnergyCostsTurbineDetailsTableEditorModel.GraphableFieldNames());
                comboBoxYAxisSelection.SelectedIndex = 6;

                RefreshGraphWithNewGraphModel();
            }
            finally
            {
                flexGridControlResults.Visible = true;
            }
        }

        public void ShowPumpTimeDetailsResults(int domainElementId)
        {
            ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).ResetEditorModels();
            // Unlike the shared time-detail tables, the per-element views ask the user control
            // model for a new table model for the given element id. They do so before the grid is
            // hidden, so a failure here leaves the grid visible with its old model.
            EnergyCostsPumpTimeDetailTableEditorModel energyCostsPumpTimeDetailTableEditorModel = ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).NewEnergyCostsPumpTimeDetailsTableEditorModel(domainElementId);
            flexGridControlResults.Visible = false;
            try
            {
                flexGridControlResults.TableModel = energyCostsPumpTimeDetailTableEditorModel;
                m_currentGraphableTableEditorModel = energyCostsPumpTimeDetailTableEditorModel;
                flexGridControlResults.FullRefresh();
                if (tabControl.TabPages.Count == 1)
                {
                    tabControl.TabPages.Add(tabPageGraph);
                }
                comboBoxYAxisSelection.Items.Clear();
                comboBoxYAxisSelection.Items.AddRange(energyCostsPumpTimeDetailTableEditorModel.GraphableFieldNames());
                comboBoxYAxisSelection.SelectedIndex = 10;

                RefreshGraphWithNewGraphModel();
            }
            finally
            {
                flexGridControlResults.Visible = true;
            }
        }

        public void ShowTurbineTimeDetailsResults(int domainElementId)
        {
            ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).ResetEditorModels();
            // Builds the turbine time-detail model for domainElementId; the rest follows
            // ShowPumpTimeDetailsResults, with default Y-axis position 8.
            EnergyCostsTurbineTimeDetailTableEditorModel energyCostsPumpTimeDetailTableEditorModel = ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).NewEnergyCostsTurbineTimeDetailsTableEditorModel(domainElementId);
            flexGridControlResults.Visible = false;
            try
            {
                flexGridControlResults.TableModel = energyCostsPumpTimeDetailTableEditorModel;
                m_currentGraphableTableEditorModel = energyCostsPumpTimeDetailTableEditorModel;
                flexGridControlResults.FullRefresh();
                if (tabControl.TabPages.Count == 1)
                {
                    tabControl.TabPages.Add(tabPageGraph);
                }
                comboBoxYAxisSelection.Items.Clear();
                comboBoxYAxisSelection.Items.AddRange(energyCostsPumpTimeDetailTableEditorModel.GraphableFieldNames());
                comboBoxYAxisSelection.SelectedIndex = 8;

                RefreshGraphWithNewGraphModel();
            }
            finally
            {
                flexGridControlResults.Visible = true;
            }
        }

        public void ShowVspbTimeDetailsResults(int domainElementId)
        {
            ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).ResetEditorModels();
            // Same flow for a Vspb element, with default Y-axis position 10.
            EnergyCostsVspbTimeDetailTableEditorModel energyCostsVspbTimeDetailTableEditorModel = ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).NewEnergyCostsVspbTimeDetailTableEditorModel(domainElementId);
            flexGridControlResults.Visible = false;
            try
            {
                flexGridControlResults.TableModel = energyCostsVspbTimeDetailTableEditorModel;
                m_currentGraphableTableEditorModel = energyCostsVspbTimeDetailTableEditorModel;
                flexGridControlResults.FullRefresh();
                if (tabControl.TabPages.Count == 1)
                {
                    tabControl.TabPages.Add(tabPageGraph);
                }
                comboBoxYAxisSelection.Items.Clear();
                comboBoxYAxisSelection.Items.AddRange(energyCostsVspbTimeDetailTableEditorModel.GraphableFieldNames());
                comboBoxYAxisSelection.SelectedIndex = 10;

                RefreshGraphWithNewGraphModel();
            }
            finally
            {
                flexGridControlResults.Visible = true;
            }
        }

        public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
        {
            base.LoadUserControl(amodelUserControl);
        }

        public void ShowPumpStationTimeDetailsResults(int domainElementId)
        {
            ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).ResetEditorModels();
            // Same flow for a pump-station element, with default Y-axis position 8.
            EnergyCostsPumpStationTimeDetailTableEditorModel energyCostsVspbTimeDetailTableEditorModel = ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).NewEnergyCostsPumpStationTimeDetailsTableEditorModel(domainElementId);
            flexGridControlResults.Visible = false;
            try
            {
                flexGridControlResults.TableModel = energyCostsVspbTimeDetailTableEditorModel;
                m_currentGraphableTableEditorModel = energyCostsVspbTimeDetailTableEditorModel;
                flexGridControlResults.FullRefresh();
                if (tabControl.TabPages.Count == 1)
                {
                    tabControl.TabPages.Add(tabPageGraph);
                }
                comboBoxYAxisSelection.Items.Clear();
                comboBoxYAxisSelection.Items.AddRange(energyCostsVspbTimeDetailTableEditorModel.GraphableFieldNames());
                comboBoxYAxisSelection.SelectedIndex = 8;

                RefreshGraphWithNewGraphModel();
            }
            finally
            {
                flexGridControlResults.Visible = true;
            }
        }
        /// <summary>
        /// Forwards to the user control model on each access; the cast throws InvalidCastException
        /// if UserControlModel is another model type.
        /// </summary>
        public EnergyCostsTimeDetailsTableEditorModel EnergyCostsTimeDetailsTableEditorModel
        {
            get
            {
                return ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).EnergyCostsTimeDetailsTableEditorModel;
            }
        }

        public EnergyCostsTurbineDetailsTableEditorModel EnergyCostsTurbineDetailsTableEditorModel
        {
            get
            {
                return ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).EnergyCostsTurbineDetailsTableEditorModel;
            }
        }

        /// <summary>
        /// This reads and writes the scenario through SyrofenContainerControlModel. The report
        /// handler copies it onto UserControlModel before building the report.
        /// </summary>
        public int ScenarioId
        {
            // Unlike the editor-model properties, this goes through SyrofenContainerControlModel,
            // which must also be an EnergyCostsGraphableTabularUserControlModel or the cast
            // throws.
            get
            {
                return ((EnergyCostsGraphableTabularUserControlModel)SyrofenContainerControlModel).ScenarioId;
            }
            set
            {
                ((EnergyCostsGraphableTabularUserControlModel)SyrofenContainerControlModel).ScenarioId = value;
            }
        }

        protected override void InitializeText()
        {
            // Tooltips and tab captions are looked up by key in TextManager.Current, so the
            // visible text follows the loaded text resources.
            toolBarButtonCopy.ToolTipText = TextManager.Current["buttonCopy"];
            toolBarButtonReport.ToolTipText = TextManager.Current["buttonReport"];
            tabPageGraph.Text = TextManager.Current["Graph"];
            tabPageResults.Text = TextManager.Current["Results"];
            toolBarButtonCopyGraph.ToolTipText = TextManager.Current["buttonCopyToClipboard"];
            toolBarButtonOptions.ToolTipText = TextManager.Current["buttonGraphOptions"];
        }

        protected override void InitializeVisually()
        {
            // One ImageList serves both toolbars, so the image positions are shared: 0 copy, 1
            // report, 2 options; the two copy buttons point to the same icon.
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)GraphicResourceManager.Current["copy"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["report"]);
            imageList.Images.Add((Icon)GraphicResourceManager.Current["options"]);
            toolBarResultsTabToolbar.ImageList = imageList;
            toolBarButtonCopy.ImageIndex = 0;
            toolBarButtonReport.ImageIndex = 1;

            toolBarGraph.ImageList = imageList;
            toolBarButtonCopyGraph.ImageIndex = 0;
            toolBarButtonOptions.ImageIndex = 2;

            InitializeChart();

            base.InitializeVisually();
        }

        protected override void InitializeEvents()
        {
            comboBoxYAxisSelection.SelectedIndexChanged += new EventHandler(comboBoxYAxisSelection_SelectedIndexChanged);
            tabControl.SelectedIndexChanged += new EventHandler(tabControl_SelectedIndexChanged);
        }

        protected override void DisposeEvents()
        {
            // Removing with a fresh delegate works because delegates compare equal when they have
            // the same target and method. The toolbar ButtonClick handlers, attached in
            // InitializeComponent, are not removed here.
            comboBoxYAxisSelection.SelectedIndexChanged -= new EventHandler(comboBoxYAxisSelection_SelectedIndexChanged);
            tabControl.SelectedIndexChanged -= new EventHandler(tabControl_SelectedIndexChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void toolBarResultsTabToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Dispatches on the Tag strings set in InitializeComponent; a button with any other
            // tag does nothing, and a null Tag would throw on ToString.
            switch (e.Button.Tag.ToString())
            {
                case "Copy":
                    flexGridControlResults.CopyToClipboard(
                        FlexGridControl.FlexGridControlCopyBehaviors.CopyToClipboard);
                    return;
                case "Report":
                    // The Graphics object exists only for this report: its MeasureString is passed
                    // as a delegate, and it is disposed in finally as soon as ShowTabularReport
                    // returns, whether or not that throws.
                    Graphics graphics = this.CreateGraphics();
                    try
                    {
                        ITableEditorModel tableEditorModel = null;
                        ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).ScenarioId = this.ScenarioId;
                        // The grid's current model is reported. The chart's graph model goes along
                        // only when the Graph tab is present (more than one page), otherwise null,
                        // while the combo box text is passed either way. ParentForm must be an
                        // EnergyCostsForm for the cast in the call to succeed.
                        tableEditorModel = flexGridControlResults.TableModel;

                        ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).ShowTabularReport(
                            ParentForm,
                            ((EnergyCostsForm)ParentForm).CurrentTreeNodeModel.EnergyCostsTreeNodeType,
                            graphics.MeasureString,
                            tableEditorModel,
                            (tabControl.TabPages.Count > 1) ? lineChartControlEnergyCurve.GraphModel : null,
                            comboBoxYAxisSelection.Text);
                    }
                    finally
                    {
                        graphics.Dispose();
                    }

                    return;
            }
        }

        private void comboBoxYAxisSelection_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Checks the same conditions as RefreshGraphWithNewGraphModel, so changing the field
            // while the Results tab is shown does nothing until the Graph tab is opened.
            if ((m_currentGraphableTableEditorModel != null) && (tabControl.SelectedIndex == 1))
            {
                RefreshGraphWithNewGraphModel();
            }
        }

        private void toolBarGraph_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            switch ((string)e.Button.Tag)
            {
                case "Copy":
                    // Copies the chart to the clipboard as a bitmap through the TeeChart export
                    // API.
                    lineChartControlEnergyCurve.Chart.Export.Image.Bitmap.CopyToClipboard();
                    return;
                case "Options":
                    // Opens TeeChart's built-in chart editor, where the user changes the chart's
                    // settings directly.
                    lineChartControlEnergyCurve.Chart.ShowEditor();
                    return;
            }
        }

        private void tabControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Fires on every tab switch, but the guard inside means only switching to the Graph
            // tab rebuilds the chart, so a field chosen earlier takes effect then.
            RefreshGraphWithNewGraphModel();
        }

        private void InitializeChart()
        {
            lineChartControlEnergyCurve.Chart.Legend.Visible = false;
            lineChartControlEnergyCurve.Chart.Panel.Color = Color.White;
            // Overrides the false set in InitializeComponent.
            lineChartControlEnergyCurve.ClearSeriesOnInitialization = true;
        }

        private void RefreshGraphWithNewGraphModel()
        {
            // Runs only with the Graph tab selected and a graphable model bound; in any other
            // state the chart is left as it was.
            if ((tabControl.SelectedIndex == 1) && (m_currentGraphableTableEditorModel != null))
            {
                // Ensures a selection so that SelectedItem below is not null. Setting the index
                // raises SelectedIndexChanged, which re-enters this method under the same
                // conditions before the outer call continues.
                if (comboBoxYAxisSelection.SelectedIndex < 0)
                {
                    comboBoxYAxisSelection.SelectedIndex = 0;
                }
                ComboBoxLibrary.UpdateDropDownWidth(comboBoxYAxisSelection);
                // A new graph model is built from the selected field name and the current table
                // model and replaces the old one. The Refresh that follows lets the axes take
                // their ranges from the new series before those ranges are read below.
                lineChartControlEnergyCurve.GraphModel = ((EnergyCostsGraphableTabularUserControlModel)UserControlModel).NewEnergyCostsGraphModel(comboBoxYAxisSelection.SelectedItem.ToString(), m_currentGraphableTableEditorModel);
                lineChartControlEnergyCurve.Refresh();
                // When the axis maximum is at most 1, the label step is cut to a tenth of what
                // CalcXYIncrement(5) gives: if that gave 0.5, labels step by 0.05. The bottom axis
                // is treated the same way below.
                if (lineChartControlEnergyCurve.Chart.Axes.Left.Maximum <= 1)
                {
                    lineChartControlEnergyCurve.Chart.Axes.Left.Increment = lineChartControlEnergyCurve.Chart.Axes.Left.CalcXYIncrement(5) / 10;
                }

                if (lineChartControlEnergyCurve.Chart.Axes.Bottom.Maximum <= 1)
                {
                    lineChartControlEnergyCurve.Chart.Axes.Bottom.Increment = lineChartControlEnergyCurve.Chart.Axes.Bottom.CalcXYIncrement(5) / 10;
                }
            }
        }

        /// <summary>
        /// Designer-style setup. The Graph tab is added here as the second page, so it is present
        /// until a storage or peak-demand view removes it. The toolbars' ButtonClick handlers are
        /// attached here rather than in InitializeEvents.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EnergyCostsGraphableTabularUserControl));
            tabControl = new TabControl();
            tabPageResults = new TabPage();
            flexGridControlResults = new FlexGridControl();
            toolBarResultsTabToolbar = new ToolBar();
            toolBarButtonCopy = new ToolBarButton();
            toolBarButtonReport = new ToolBarButton();
            tabPageGraph = new TabPage();
            lineChartControlEnergyCurve = new LineChartControl();
            toolBarGraph = new ToolBar();
            toolBarButtonCopyGraph = new ToolBarButton();
            toolBarButtonOptions = new ToolBarButton();
            comboBoxYAxisSelection = new ComboBox();
            tabControl.SuspendLayout();
            tabPageResults.SuspendLayout();
            tabPageGraph.SuspendLayout();
            SuspendLayout();
            //
            // tabControl
            //
            resources.ApplyResources(tabControl, "tabControl");
            tabControl.Controls.Add(tabPageResults);
            tabControl.Controls.Add(tabPageGraph);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            helpProviderSyrofenForm.SetShowHelp(tabControl, (bool)resources.GetObject("tabControl.ShowHelp"));
            //
            // tabPageResults
            //
            tabPageResults.Controls.Add(flexGridControlResults);
            tabPageResults.Controls.Add(toolBarResultsTabToolbar);
            resources.ApplyResources(tabPageResults, "tabPageResults");
            tabPageResults.Name = "tabPageResults";
            helpProviderSyrofenForm.SetShowHelp(tabPageResults, (bool)resources.GetObject("tabPageResults.ShowHelp"));
            //
            // flexGridControlResults
            //
            flexGridControlResults.AllowGlobalEdit = true;
            flexGridControlResults.AllowQueryBasedFiltering = false;
            flexGridControlResults.ApplicationModel = null;
            flexGridControlResults.BorderStyle = BorderStyle.Fixed3D;
            flexGridControlResults.CausesValidation = false;
            resources.ApplyResources(flexGridControlResults, "flexGridControlResults");
            flexGridControlResults.IsDockingWindow = false;
            flexGridControlResults.Name = "flexGridControlResults";
            flexGridControlResults.QueryModelingElementType = (ModelingElementType)3;
            flexGridControlResults.RefreshAfterGlobalEdit = false;
            helpProviderSyrofenForm.SetShowHelp(flexGridControlResults, (bool)resources.GetObject("flexGridControlResults.ShowHelp"));
            flexGridControlResults.SupportsColumnTooltips = false;
            flexGridControlResults.TableModel = null;
            //
            // toolBarResultsTabToolbar
            //
            resources.ApplyResources(toolBarResultsTabToolbar, "toolBarResultsTabToolbar");
            toolBarResultsTabToolbar.Buttons.AddRange(new ToolBarButton[] { toolBarButtonCopy, toolBarButtonReport });
            toolBarResultsTabToolbar.Name = "toolBarResultsTabToolbar";
            helpProviderSyrofenForm.SetShowHelp(toolBarResultsTabToolbar, (bool)resources.GetObject("toolBarResultsTabToolbar.ShowHelp"));
            toolBarResultsTabToolbar.ButtonClick += new ToolBarButtonClickEventHandler(toolBarResultsTabToolbar_ButtonClick);
            //
            // toolBarButtonCopy
            //
            toolBarButtonCopy.Name = "toolBarButtonCopy";
            toolBarButtonCopy.Tag = "Copy";
            //
            // toolBarButtonReport
            //
            toolBarButtonReport.Name = "toolBarButtonReport";
            toolBarButtonReport.Tag = "Report";
            //
            // tabPageGraph
            //
            resources.ApplyResources(tabPageGraph, "tabPageGraph");
            tabPageGraph.Controls.Add(lineChartControlEnergyCurve);
            tabPageGraph.Controls.Add(toolBarGraph);
            tabPageGraph.Controls.Add(comboBoxYAxisSelection);
            tabPageGraph.Name = "tabPageGraph";
            helpProviderSyrofenForm.SetShowHelp(tabPageGraph, (bool)resources.GetObject("tabPageGraph.ShowHelp"));
            //
            // lineChartControlEnergyCurve
            //
            lineChartControlEnergyCurve.AllowZoomAndScrollAndDrags = true;
            resources.ApplyResources(lineChartControlEnergyCurve, "lineChartControlEnergyCurve");
            lineChartControlEnergyCurve.ClearSeriesOnInitialization = false;
            lineChartControlEnergyCurve.FactorySettingsStream = null;
            lineChartControlEnergyCurve.GraphModel = null;
            lineChartControlEnergyCurve.IsAddExtraSpaceToAxis = true;
            lineChartControlEnergyCurve.IsComponentGraph = true;
            lineChartControlEnergyCurve.IsDetailedLabels = false;
            lineChartControlEnergyCurve.IsLegendVisible = true;
            lineChartControlEnergyCurve.IsStepWiseFormat = false;
            lineChartControlEnergyCurve.IsVerticalAxisAlwaysAboveZero = false;
            lineChartControlEnergyCurve.LegendAlignment = LegendAlignments.Right;
            lineChartControlEnergyCurve.MergeChart = false;
            lineChartControlEnergyCurve.Name = "lineChartControlEnergyCurve";
            lineChartControlEnergyCurve.OverrideUserSettings = false;
            lineChartControlEnergyCurve.SettingsStream = null;
            helpProviderSyrofenForm.SetShowHelp(lineChartControlEnergyCurve, (bool)resources.GetObject("lineChartControlEnergyCurve.ShowHelp"));
            //
            // toolBarGraph
            //
            resources.ApplyResources(toolBarGraph, "toolBarGraph");
            toolBarGraph.Buttons.AddRange(new ToolBarButton[] { toolBarButtonCopyGraph, toolBarButtonOptions });
            toolBarGraph.Divider = false;
            toolBarGraph.Name = "toolBarGraph";
            helpProviderSyrofenForm.SetShowHelp(toolBarGraph, (bool)resources.GetObject("toolBarGraph.ShowHelp"));
            toolBarGraph.ButtonClick += new ToolBarButtonClickEventHandler(toolBarGraph_ButtonClick);
            //
            // toolBarButtonCopyGraph
            //
            toolBarButtonCopyGraph.Name = "toolBarButtonCopyGraph";
            toolBarButtonCopyGraph.Tag = "Copy";
            //
            // toolBarButtonOptions
            //
            toolBarButtonOptions.Name = "toolBarButtonOptions";
            toolBarButtonOptions.Tag = "Options";
            //
            // comboBoxYAxisSelection
            //
            comboBoxYAxisSelection.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(comboBoxYAxisSelection, "comboBoxYAxisSelection");
            comboBoxYAxisSelection.Name = "comboBoxYAxisSelection";
            helpProviderSyrofenForm.SetShowHelp(comboBoxYAxisSelection, (bool)resources.GetObject("comboBoxYAxisSelection.ShowHelp"));
            //
            // EnergyCostsGraphableTabularUserControl
            //
            Controls.Add(tabControl);
            Name = "EnergyCostsGraphableTabularUserControl";
            helpProviderSyrofenForm.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            resources.ApplyResources(this, "$this");
            tabControl.ResumeLayout(false);
            tabPageResults.ResumeLayout(false);
            tabPageResults.PerformLayout();
            tabPageGraph.ResumeLayout(false);
            tabPageGraph.PerformLayout();
            ResumeLayout(false);
        }
    }
}
