/*
 * Draws a cross-section chart of the form model's selected element with TeeChart and keeps it
 * current. The form model's plotter supplies the station and elevation arrays, invert elevation,
 * water depth and maximum water depth. InitializeCrossSectionPlot empties the chart and rebuilds
 * every series and axis from those values. It runs when the form is first shown, on most scenario
 * changes and whenever the selected element is modified. Handlers attached in InitializeEvents are
 * detached in DisposeEvents. A right-click on the chart offers a Chart Settings item that opens a
 * TeeChart editor, which is created once and reused.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.StormSewer.Application;
using Syrofen.Drawing.Control.Application;

namespace Syrofen.StormSewer.Forms
{
	public class CrossSectionViewerForm : SyrofenModelessForm
    {
        /// <summary>
        /// Filled on first read of Project and kept for the life of the form, so later changes to
        /// the parent's current project are not picked up.
        /// </summary>
        private IDomainProject m_project = null;
        /// <summary>
        /// Set to the active scenario at the start of every plot rebuild.
        /// </summary>
        private IScenario m_currentScenario = null;
        private System.ComponentModel.IContainer components = null;
        private TChart crossSectionChart;
        private ContextMenu contextMenuSettings;
        private MenuItem menuItemDisplayLabels;
        private MenuItem menuItemAnnotationTable;
        private MenuItem menuItem3;
        private MenuItem menuItemRENDATIA;
        private MenuItem menuItemEGL;
        private MenuItem menuItemLegend;
        private MenuItem menuItem2;
        private MenuItem menuItemAxisOptions;
        private MenuItem menuItemChartOptions;
        private MenuItem menuItem1;
        private MenuItem menuItemExportToDXF;
        private MenuItem menuItemExportToDrawing;
        /// <summary>
        /// Created on first use by TeeChartEditor and reused after that.
        /// </summary>
        private Editor m_teeChartEditor = null;
        private ScenarioAnimationToolbarControl scenarioAnimationToolbarControl;
		
		/// <summary>
		/// Only builds the controls here; the plot itself is drawn later, by InitializeVisually.
		/// </summary>
		public CrossSectionViewerForm(SyrofenFormModel formmodel)
            : base(formmodel)
		{
			// Required for Windows Form Designer support
			InitializeComponent();            
		}

        /// <summary>
        /// Fills the chart with three series built from fixed coordinates: a blue band at height 4
        /// spanning stations 0 to 15, a brown outline, and a black line along the same zigzag.
        /// </summary>
        public void CreateFakeSeries()
        {
            Area area = new Area(crossSectionChart.Chart);
            area.Add(0, 4);
            area.Add(15, 4);
            area.Color = Color.Blue;
            area.AreaLines.Color = area.Color;


            Area structure = new Area(crossSectionChart.Chart);
            structure.Add(0, 0);
            structure.Add(0.0001, 6);
            structure.Add(5, 1);
            structure.Add(7.5, 6);
            structure.Add(10, 1);
            structure.Add(14.999, 6);
            structure.Add(15, 0);
            structure.Color = Color.Brown;
            structure.AreaLines.Color = structure.Color;
            

            Line line = new Line(crossSectionChart.Chart);
            line.Add(0, 6);
            line.Add(5, 1);
            line.Add(7.5, 6);
            line.Add(10, 1);
            line.Add(15, 6);
            line.Color = Color.Black; 
        }

        /// <summary>
        /// Adds a blue HighLow series and a transparent ground area, both from fixed coordinates,
        /// to the chart.
        /// </summary>
        public void CreateFakeIrregularSeries()
        {
            HighLow chartPipeTop = new HighLow(crossSectionChart.Chart);
            chartPipeTop.Add(0.5, 0.5, 0.5);
            chartPipeTop.Add(1, 0.5, 0);
            chartPipeTop.Add(1.5, 0.5, 0.5);
            chartPipeTop.Add(2.5, 0.5, 0.5);
            chartPipeTop.Add(3, 0.5, 0);
            chartPipeTop.Add(3.5, 0.5, 0.5);
            chartPipeTop.Color = Color.Blue;
            chartPipeTop.Visible = true;
            chartPipeTop.HighPen.Visible = false;
            chartPipeTop.LowPen.Visible = false;
            chartPipeTop.HighBrush.Color = Color.Blue;
            chartPipeTop.LowBrush.Color = Color.Blue;
            chartPipeTop.HighBrush.Visible = true;
            chartPipeTop.LowBrush.Visible = true;
            chartPipeTop.VertAxis = VerticalAxis.Both;
            

            Area groundArea = new Area(crossSectionChart.Chart);
            groundArea.Add(0, 1);
            groundArea.Add(1, 0);
            groundArea.Add(2, 1);
            groundArea.Add(3, 0);
            groundArea.Add(4, 1);
            groundArea.Color = Color.Transparent;
            groundArea.AreaLines.Color = groundArea.Color;
        }

        /// <summary>
        /// Removes series from the last index down to the first, so each removal leaves the lower
        /// indexes still valid. Each series is cleared before removal. The plot is then rebuilt
        /// from the plotter's current values.
        /// </summary>
        private void InitializeCrossSectionPlot()
        {
            m_currentScenario = DomainDataSet.ScenarioManager.Element(Project.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;

            int seriesCount = crossSectionChart.Chart.Series.Count;
            for (int i = seriesCount - 1; i >= 0; i--)
            {
                crossSectionChart.Series[i].Clear();
                crossSectionChart.Chart.Series.Remove(crossSectionChart.Chart.Series[i]);
            }

            ConstructCrossSectionPlot();            
        }

        /// <summary>
        /// Series are added in this order and later ones are drawn over earlier ones, so the ground
        /// area added after the water masks the water lying below the ground profile.
        /// DrawStructureArea must run first because it produces the ground elevation that
        /// DrawGroundLine needs.
        /// </summary>
        private void ColorInPlot(double[] stationValues, double[] elevationValues, double waterLevel, double invertElevation)
        {
            double groundElevationValue;
            DrawStructureArea(stationValues, invertElevation, out groundElevationValue);
            DrawWaterArea(stationValues, elevationValues, waterLevel);
            DrawRENDATIA(stationValues, waterLevel);
            DrawGroundLine(stationValues, invertElevation, groundElevationValue);
            DrawGroundArea(stationValues, elevationValues);
            DrawMaxRENDATIA(waterLevel, stationValues, elevationValues);
        }

        /// <summary>
        /// Reads the selected element's ground elevation and draws a translucent white band at
        /// ground elevation minus invert, from the first station to the last. For example, ground
        /// 105 and invert 100 give a band at height 5. The array is indexed directly, so it must
        /// hold at least one station.
        /// </summary>
        private void DrawStructureArea(double[] stationValues, double invertElevation, out double groundElevationValue)
        {
            string physical_GroundElevation = "Physical_GroundElevation";
            IUnitizedField groundElevation = DomainDataSet.FieldManager.DomainElementField(physical_GroundElevation, 4, 9) as IUnitizedField;
            groundElevationValue = (double)groundElevation.GetValue(CrossSectionFormModel.SelectedElementId);

            Area structure = new Area(crossSectionChart.Chart);
            structure.Color = Color.White;
            structure.Transparency = 40;
            structure.AreaLines.Visible = false;
            structure.LinePen.Visible = false;
            structure.Title = TextManager.Current["hfwfstp.TeeChartSeriesPipeTop"];
            structure.Add(stationValues[0], groundElevationValue - invertElevation);
            structure.Add(stationValues[stationValues.Length - 1], groundElevationValue - invertElevation);
        }

        /// <summary>
        /// Draws the profile point by point, pairing each station with the elevation at the same
        /// index, so both arrays must be at least as long as stationValues.
        /// </summary>
        private void DrawGroundArea(double[] stationValues, double[] elevationValues)
        {
            Area groundArea = new Area(crossSectionChart.Chart);
            groundArea.Color = Color.LightGray;
            groundArea.AreaLines.Color = groundArea.Color;
            groundArea.AreaLines.Transparency = 40;
            groundArea.LinePen.Color = Color.Gray;
            groundArea.LinePen.Visible = true;
            groundArea.LinePen.Width = 2;
            groundArea.ShowInLegend = false;
            groundArea.Title = TextManager.Current["hfwfstp.TeeChartSeriesGround"];

            for (int i = 0; i < stationValues.Length; i++)
            {
                groundArea.Add(stationValues[i], elevationValues[i]);
            }
        }

        /// <summary>
        /// Draws a semi-transparent blue water band at waterLevel, running from the first station
        /// to the last.
        /// </summary>
        private void DrawWaterArea(double[] stationValues, double[] elevationValues, double waterLevel)
        {
            HighLow rendatia = new HighLow(crossSectionChart.Chart);
            rendatia.Color = Color.Blue;
            rendatia.Visible = true;
            rendatia.HighBrush.Color = Color.Blue;
            rendatia.LowBrush.Color = Color.Blue;
            rendatia.HighBrush.Visible = true;
            rendatia.LowBrush.Visible = true;
            rendatia.HighBrush.Transparency = 40;
            rendatia.LowBrush.Transparency = 40;
            rendatia.HighPen.Visible = false;
            rendatia.LowPen.Visible = false;
            rendatia.Pen.Transparency = 80;
            rendatia.Title = TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"];
            rendatia.Add(stationValues[0], waterLevel);
            rendatia.Add(stationValues[stationValues.Length - 1], waterLevel);
        }

        /// <summary>
        /// Draws a dashed horizontal line at ground minus invert. It ends at the largest station,
        /// which is the last one when stations ascend.
        /// </summary>
        private void DrawGroundLine(double[] stationValues, double invertElevation, double groundElevationValue)
        {
            Line groundLine = new Line(crossSectionChart.Chart);
            groundLine.Color = Color.Green;
            groundLine.LinePen.Width = 2;
            groundLine.LinePen.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            groundLine.Add(stationValues[0], groundElevationValue - invertElevation);
            groundLine.Add(stationValues.Max(), groundElevationValue - invertElevation);
            groundLine.Title = TextManager.Current["hfwfstp.GroundDashedLine"];
        }

        /// <summary>
        /// Draws a solid two-point line at waterLevel across the full station span.
        /// </summary>
        private void DrawRENDATIA(double[] stationValues, double waterLevel)
        {
            Line rendatia = new Line(crossSectionChart.Chart);
            rendatia.LinePen.Width = 2;
            rendatia.ColorEachLine = false;
            rendatia.Title = TextManager.Current["hfwfstp.TeeChartSeriesRENDATIALine"];
            rendatia.Add(stationValues[0], waterLevel);
            rendatia.Add(stationValues[stationValues.Length - 1], waterLevel);
        }
        
        /// <summary>
        /// The line itself is fully transparent, so only its two red pointers show. They sit at the
        /// maximum water depth, at the left and right points where that depth meets the section
        /// profile.
        /// </summary>
        private void DrawMaxRENDATIA(double waterLevel, double [] stationValues, double [] elevationValues)
        {
            double maxWaterDepth = CrossSectionFormModel.CrossSectionPlotter.GetMaxWaterDepth();

            double heightofRectangle = maxWaterDepth;
            Line maxRENDATIA = new Line(crossSectionChart.Chart);
            maxRENDATIA.Transparency = 100;
            maxRENDATIA.Brush.Visible = false;
            maxRENDATIA.Pointer.Color = Color.Transparent;
            maxRENDATIA.Pointer.Brush.Color = Color.Red;
            maxRENDATIA.Pointer.VertSize = 1;
            maxRENDATIA.Pointer.Dark3D = false;
            maxRENDATIA.Pointer.Draw3D = false;
            maxRENDATIA.Pointer.Pen.Visible = false;
            maxRENDATIA.Pointer.Visible = true;
            maxRENDATIA.Title = TextManager.Current["hfwfstp.TeeChartSeriesMaxRENDATIA"];

            // Any crossing that is not found leaves its x at -1, and the pointer is then placed
            // there.
            double maxRENDATIAMinX = -1;
            double maxRENDATIAMaxX = -1;
            CalculateIntersectionOfWaterWithPipe(stationValues, elevationValues, maxWaterDepth, ref maxRENDATIAMinX, ref maxRENDATIAMaxX);

            maxRENDATIA.Add(maxRENDATIAMinX, heightofRectangle);
            maxRENDATIA.Add(maxRENDATIAMaxX, heightofRectangle);
            
        }

        /// <summary>
        /// Finds where a horizontal level meets the profile. The forward pass takes the first point
        /// equal to the level, or the first falling segment that crosses it. The backward pass
        /// takes the last point equal to the level, or the last rising segment that crosses it. The
        /// forward pass tests indexes 0 to Length-2. The backward pass tests indexes Length-1 down
        /// to 2. Neither output is written when no match exists.
        /// </summary>
        private void CalculateIntersectionOfWaterWithPipe(double[] stationValues, double[] elevationValues, double maxWaterDepth, ref double maxRENDATIAMinX, ref double maxRENDATIAMaxX)
        {
            for (int i = 0; i < stationValues.Length - 1; i++)
            {
                if (elevationValues[i] == maxWaterDepth)
                {
                    maxRENDATIAMinX = stationValues[i];
                    break;
                }
                if (elevationValues[i] > maxWaterDepth && elevationValues[i + 1] < maxWaterDepth)
                {
                    // Linear interpolation. For stations 0 and 10 with elevations 6 and 2 and a
                    // level of 4: percent = (4-2)/(6-2) = 0.5, newDistance = 10*0.5 = 5, so minX =
                    // 10-5 = 5.
                    double percent = (maxWaterDepth - elevationValues[i + 1]) / (elevationValues[i] - elevationValues[i + 1]);
                    double newDistance = (stationValues[i + 1] - stationValues[i]) * percent;
                    maxRENDATIAMinX = stationValues[i + 1] - newDistance;
                    break;
                }
            }

            for (int i = stationValues.Length - 1; i > 1; i--)
            {
                if (elevationValues[i] == maxWaterDepth)
                {
                    maxRENDATIAMaxX = stationValues[i];
                    return;
                }
                if (elevationValues[i] > maxWaterDepth && elevationValues[i - 1] < maxWaterDepth)
                {
                    // Same interpolation on a rising bank. For stations 20 and 30 with elevations
                    // 2 and 6 and a level of 4: percent = 0.5, newDistance = 5, so maxX = 20+5 =
                    // 25.
                    double percent = (maxWaterDepth - elevationValues[i - 1]) / (elevationValues[i] - elevationValues[i - 1]);
                    double newDistance = (stationValues[i] - stationValues[i - 1]) * percent;
                    maxRENDATIAMaxX = stationValues[i - 1] + newDistance;
                    return;
                }
            }
        }

        /// <summary>
        /// Sets every axis by hand and pads each range by a tenth of the data span. The vertical
        /// span runs from the lowest elevation up to the higher of the highest elevation and the
        /// water value. For stations 0..50 the bottom axis spans -5..55. The first and last
        /// stations are taken as the minimum and maximum, so stations are expected to ascend.
        /// </summary>
        private void ApplyGraphFormattingPreferences(string elevationUnit, string stationUnit, double[] stationValues, double[] elevationValues, double waterVal, double elevationInvertValue)
        {
            double minX = stationValues[0];
            double minY = elevationValues.Min();
            double maxX = stationValues[stationValues.Length - 1];
            double maxYGround = elevationValues.Max();
            double maxY = Math.Max(maxYGround, waterVal);

            crossSectionChart.Chart.Axes.DrawBehind = false;
            crossSectionChart.Chart.Axes.Right.Grid.Visible = false;
            crossSectionChart.Chart.Header.Text = "Cross Section for Node ID: " + CrossSectionFormModel.SelectedElementId;
            crossSectionChart.Chart.Legend.Visible = false;
            AxisTitle title = new AxisTitle(crossSectionChart.Chart);
            title.Text = "Depth (" + elevationUnit + ")";
            title.Angle = 90;
            crossSectionChart.Chart.Axes.Left.Title = title;

            AxisTitle title2 = new AxisTitle(crossSectionChart.Chart);
            title2.Text = "Elevation (" + elevationUnit + ")";
            title2.Angle = 270;
            crossSectionChart.Chart.Axes.Right.Title = title2;
            crossSectionChart.Chart.Axes.Right.Visible = true;

            AxisTitle title3 = new AxisTitle(crossSectionChart.Chart);
            title3.Text = "Station (" + stationUnit + ")";
            crossSectionChart.Chart.Axes.Bottom.Title = title3;
            crossSectionChart.Chart.Axes.Bottom.Automatic = false;
            crossSectionChart.Chart.Axes.Bottom.Minimum = minX - (maxX - minX) / 10;
            crossSectionChart.Chart.Axes.Bottom.Maximum = maxX + (maxX - minX) / 10;

            crossSectionChart.Chart.Axes.Left.Automatic = false;
            // For elevations 0..8 with water at 5, maxY = 8 and the padding is 0.8, so the left
            // axis spans -0.8..8.8.
            crossSectionChart.Chart.Axes.Left.Minimum = minY - (maxY - minY ) / 10;
            crossSectionChart.Chart.Axes.Left.Maximum = maxY + (maxY - minY) / 10;

            crossSectionChart.Chart.Axes.Right.Automatic = false;
            // With minY at 0, this is the left axis shifted up by the invert elevation. An invert
            // of 100 gives 99.2..108.8 in the example above, so depths on the left read as
            // elevations on the right.
            crossSectionChart.Chart.Axes.Right.Minimum = elevationInvertValue - (maxY - minY) / 10;
            crossSectionChart.Chart.Axes.Right.Maximum = elevationInvertValue + maxY + (maxY - minY) / 10;
        }

        /// <summary>
        /// Fetches the height first because it is an input to the station and elevation query. The
        /// water depth is passed on as the water level for the water band and for the vertical
        /// range.
        /// </summary>
        private void ConstructCrossSectionPlot()
        {
            double[] stationValues;
            double[] elevationValues;
            string elevationUnit;
            string stationUnit;
            double invertElevation;
            double waterDepth;
            double heightValue;
            string heightUnit;

            CrossSectionFormModel.CrossSectionPlotter.GetHeightValueAndUnits(out heightValue, out heightUnit);            
            CrossSectionFormModel.CrossSectionPlotter.GetStationAndElevationValuesAndUnits(out stationValues, out elevationValues, heightValue, out elevationUnit, out stationUnit);
            invertElevation = CrossSectionFormModel.CrossSectionPlotter.GetElevationInvertValue();
            waterDepth = CrossSectionFormModel.CrossSectionPlotter.GetWaterDepth();

            ColorInPlot(stationValues, elevationValues, waterDepth, invertElevation);
            ApplyGraphFormattingPreferences(elevationUnit, stationUnit, stationValues, elevationValues, waterDepth, invertElevation);

            // Runs after all series exist, so every series is tied to both vertical axes.
            for (int i = 0; i < crossSectionChart.Chart.Series.Count; i++)
            {
                crossSectionChart.Chart.Series[i].VertAxis = VerticalAxis.Both;
            }
        }

        CrossSectionFormModel CrossSectionFormModel
        {
            get
            {
                // Evaluates to null when the form model is not a CrossSectionFormModel.
                return FormModel as CrossSectionFormModel;
            }
        }

        private Editor TeeChartEditor
        {
            get
            {
                if (m_teeChartEditor == null)
                {
                    m_teeChartEditor = new Editor(crossSectionChart);
                    m_teeChartEditor.Title = TextManager.Current["chartoptions"];
                }
                return m_teeChartEditor;
            }
            set
            {
                m_teeChartEditor = value;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return Project.DomainDataSet;
            }
        }


        private IDomainProject Project
        {
            get
            {
                if (m_project == null)
                {
                    m_project = CrossSectionFormModel.ParentFormModel.CurrentGraphicalProject;
                }
                return m_project;
            }
        }

        private GraphicalApplicationModel ApplicationModel
        {
            get
            {
                // A direct cast, so it throws if the parent's application model is not a
                // GraphicalApplicationModel.
                return (GraphicalApplicationModel)CrossSectionFormModel.ParentFormModel.ApplicationModel;
            }
        }

        /// <summary>
        /// Enables or disables only the chart, following the flag.
        /// </summary>
        protected override void LockDownForm(bool aenabled)
        {
            crossSectionChart.Enabled = aenabled;
        }

        protected override void InitializeBindings()
        {
            // Calls the base first, then loads the toolbar with the form model's animation
            // options, project event channel and current project.
            base.InitializeBindings();
            scenarioAnimationToolbarControl.LoadScenarioAnimationControl(CrossSectionFormModel.ScenarioAnimationOptionsControlModel,
                                                                         CrossSectionFormModel.ProjectEventChannel,
                                                                         CrossSectionFormModel.CurrentProject);
        }

        protected override void InitializeEvents()
        {
            // These subscriptions are removed in DisposeEvents. Without that, the channels would
            // keep calling into a disposed form.
            CrossSectionFormModel.ScenarioEventChannel.ScenarioChanged += ScenarioEventChannel_ScenarioChanged;
            ApplicationModel.DomainElementEventChannel.ElementsChanged += DomainElementEventChannel_ElementsChanged;
        }
        /// <summary>
        /// Shows the toolbar and draws the first plot.
        /// </summary>
        protected override void InitializeVisually()
        {
            scenarioAnimationToolbarControl.Visible = true;
            InitializeCrossSectionPlot();
        }

        protected override void DisposeEvents()
        {
            base.DisposeEvents();
            CrossSectionFormModel.ScenarioEventChannel.ScenarioChanged -= ScenarioEventChannel_ScenarioChanged;
            ApplicationModel.DomainElementEventChannel.ElementsChanged -= DomainElementEventChannel_ElementsChanged;
        }

        /// <summary>
        /// Wired to MouseDown. Each right-button press builds a new context menu holding a clone of
        /// the Chart Settings item and assigns it to the clicked control.
        /// </summary>
        private void crossSectionChart_Click(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    ContextMenu ctxMenu = new ContextMenu();
                    ctxMenu.MenuItems.AddRange(new MenuItem[] { menuItemChartOptions.CloneMenu() });
                    (sender as Control).ContextMenu = ctxMenu;
                break;
            }
        }

        #region Events
        /// <summary>
        /// Ignores changes from other projects and any change type except modification. The plot is
        /// rebuilt once for each modified id that equals the selected element.
        /// </summary>
        void DomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if (e.Project != Project) 
            {
                return;
            }

            switch (e.ElementChangeType)
            {
                case ElementChangeType.ElementsModified:
                    bool foundNode = false;
                    for (int i =0; i < e.ElementIds.Count && !foundNode; i++)
                    {
                        int elementId = (int)e.ElementIds[i];
                        if (elementId == CrossSectionFormModel.SelectedElementId)
                        {
                            InitializeCrossSectionPlot();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the plot for deactivation, current-scenario, alternative, computation and
        /// time-step changes. The two graph-pane changes and any unlisted type leave the plot
        /// unchanged.
        /// </summary>
        void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            switch (e.ScenarioChangeType)
            {
                case ScenarioChangeType.Deactivation:
                    InitializeCrossSectionPlot();
                    break;

                case ScenarioChangeType.SetCurrent:
                    
                    InitializeCrossSectionPlot();
                    break;

                case ScenarioChangeType.AlternativeUpdated:
                    
                    InitializeCrossSectionPlot();
                    break;

                case ScenarioChangeType.Computed:
                    InitializeCrossSectionPlot();
                    break;

                case ScenarioChangeType.AlternativesChanged:
                    InitializeCrossSectionPlot();
                    break;

                case ScenarioChangeType.CurrentScenarioForLeftGraphPane:
                    break;
                case ScenarioChangeType.CurrentScenarioForRightGraphPane:
                    break;
                case ScenarioChangeType.TimeStepChanged:                
                    InitializeCrossSectionPlot();
                    break;
            }
        }

        private void menuItemChartOptions_Click(object sender, EventArgs e)
        {
            // Opens the shared editor modally, over this form.
            TeeChartEditor.ShowModal(this);
        }
        #endregion

        /// <summary>
        /// Disposes the designer container when disposing explicitly, then calls the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The chart fills the area below the toolbar, which is docked at the top with a height of
        /// 28. The chart's MouseDown goes to crossSectionChart_Click. Among the settings menu
        /// items, only Chart Settings has a Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            crossSectionChart = new TChart();
            contextMenuSettings = new ContextMenu();
            menuItemDisplayLabels = new MenuItem();
            menuItemAnnotationTable = new MenuItem();
            menuItem3 = new MenuItem();
            menuItemRENDATIA = new MenuItem();
            menuItemEGL = new MenuItem();
            menuItemLegend = new MenuItem();
            menuItem2 = new MenuItem();
            menuItemAxisOptions = new MenuItem();
            menuItemChartOptions = new MenuItem();
            menuItem1 = new MenuItem();
            menuItemExportToDXF = new MenuItem();
            menuItemExportToDrawing = new MenuItem();
            scenarioAnimationToolbarControl = new ScenarioAnimationToolbarControl();
            panelTopLevelClientArea.SuspendLayout();
            SuspendLayout();
            //
            // panelTopLevelClientArea
            //
            panelTopLevelClientArea.Controls.Add(crossSectionChart);
            panelTopLevelClientArea.Controls.Add(scenarioAnimationToolbarControl);
            panelTopLevelClientArea.Margin = new Padding(3, 2, 3, 2);
            helpProviderSyrofenForm.SetShowHelp(panelTopLevelClientArea, false);
            panelTopLevelClientArea.Size = new Size(645, 444);
            //
            // crossSectionChart
            //
            crossSectionChart.Aspect.View3D = false;
            crossSectionChart.Aspect.ZOffset = 0;
            crossSectionChart.Axes.Bottom.Labels.OnAxis = false;
            crossSectionChart.Axes.Bottom.Labels.Style = AxisLabelStyle.Value;
            crossSectionChart.BackColor = SystemColors.Window;
            crossSectionChart.Cursor = Cursors.Default;
            crossSectionChart.Dock = DockStyle.Fill;
            crossSectionChart.Location = new Point(0, 28);
            crossSectionChart.Margin = new Padding(3, 2, 3, 2);
            crossSectionChart.Name = "crossSectionChart";
            crossSectionChart.Panel.Bevel.Outer = Steema.TeeChart.Drawing.BevelStyles.None;
            crossSectionChart.Panel.Brush.Color = SystemColors.Window;
            crossSectionChart.Size = new Size(645, 416);
            crossSectionChart.TabIndex = 3;
            crossSectionChart.MouseDown += new MouseEventHandler(crossSectionChart_Click);
            //
            // contextMenuSettings
            //
            contextMenuSettings.MenuItems.AddRange(new MenuItem[] {
                menuItemDisplayLabels,
                menuItemAnnotationTable,
                menuItem3,
                menuItemRENDATIA,
                menuItemEGL,
                menuItemLegend,
                menuItem2,
                menuItemAxisOptions,
                menuItemChartOptions,
                menuItem1,
                menuItemExportToDXF,
                menuItemExportToDrawing});
            //
            // menuItemDisplayLabels
            //
            menuItemDisplayLabels.Index = 0;
            menuItemDisplayLabels.Text = "Display Annotation Labels";
            //
            // menuItemAnnotationTable
            //
            menuItemAnnotationTable.Index = 1;
            menuItemAnnotationTable.Text = "Display Annotation Table";
            //
            // menuItem3
            //
            menuItem3.Index = 2;
            menuItem3.Text = "-";
            //
            // menuItemRENDATIA
            //
            menuItemRENDATIA.Index = 3;
            menuItemRENDATIA.Text = "RENDATIA";
            //
            // menuItemEGL
            //
            menuItemEGL.Index = 4;
            menuItemEGL.Text = "EGL";
            //
            // menuItemLegend
            //
            menuItemLegend.Index = 5;
            menuItemLegend.Text = "Legend";
            //
            // menuItem2
            //
            menuItem2.Index = 6;
            menuItem2.Text = "-";
            //
            // menuItemAxisOptions
            //
            menuItemAxisOptions.Index = 7;
            menuItemAxisOptions.Text = "Axis Options...";
            //
            // menuItemChartOptions
            //
            menuItemChartOptions.Index = 8;
            menuItemChartOptions.Text = "Chart Settings";
            menuItemChartOptions.Click += new EventHandler(menuItemChartOptions_Click);
            //
            // menuItem1
            //
            menuItem1.Index = 9;
            menuItem1.Text = "-";
            //
            // menuItemExportToDXF
            //
            menuItemExportToDXF.Index = 10;
            menuItemExportToDXF.Text = "Export to DXF...";
            //
            // menuItemExportToDrawing
            //
            menuItemExportToDrawing.Index = 11;
            menuItemExportToDrawing.Text = "Export to Drawing";
            menuItemExportToDrawing.Visible = false;
            //
            // scenarioAnimationToolbarControl
            //
            scenarioAnimationToolbarControl.Dock = DockStyle.Top;
            scenarioAnimationToolbarControl.SyrofenContainerControlModel = null;
            scenarioAnimationToolbarControl.Location = new Point(0, 0);
            scenarioAnimationToolbarControl.Margin = new Padding(3, 2, 3, 2);
            scenarioAnimationToolbarControl.Name = "scenarioAnimationToolbarControl";
            scenarioAnimationToolbarControl.Size = new Size(645, 28);
            scenarioAnimationToolbarControl.TabIndex = 4;
            //
            // CrossSectionViewerForm
            //
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(645, 444);
            Margin = new Padding(3, 2, 3, 2);
            Name = "CrossSectionViewerForm";
            helpProviderSyrofenForm.SetShowHelp(this, false);
            Text = "Cross Section Plot";
            panelTopLevelClientArea.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
