/*
 * Shows one bar per graph series model at a single time step, using TeeChart.
 * InitializeChartSeries builds three tables keyed by vertical AxisType: the bar data, the one Bar
 * series that holds every bar of that axis, and each bar's scenario id. All three are kept in the
 * order the bars were added, so a bar's list index equals its point index in the series.
 * BindSeries adds each bar with its value at the scenario's active time step, and
 * HandleTimeStepChanged later rewrites those points in place from the stored data. Values come
 * from a step lookup over sorted time and value arrays, while InitializeChartAxes and
 * InitializeAxisScales lay out and bind the vertical axes.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;

using TChart = Steema.TeeChart.TChart;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Steema.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

#endregion

namespace Syrofen.Framework.Windows.Forms.Steema.Components
{
    /// <summary>
    /// User control for charting BarChart Data
    /// </summary>
    public class BarChartControl : TimeInstancedChartControlBase
    {
        #region Class Level Variables
        /// <summary>
        /// Maps each vertical AxisType to an ArrayList of BarChartControlData, one entry per bar in
        /// the order BindSeries added them; HandleTimeStepChanged uses the list index as the point
        /// index in that axis's series.
        /// </summary>
        private IDictionary m_axisToValuesMap;
        /// <summary>
        /// Maps each vertical AxisType to the single Bar series created for it, so every model
        /// sharing an axis becomes another point of the same series rather than a new series.
        /// </summary>
        private IDictionary m_axisToSeriesMap;
        /// <summary>
        /// Maps each vertical AxisType to an ArrayList of scenario ids parallel to the list in
        /// m_axisToValuesMap; 0 marks a model that is not an IScenarioGraphSeriesModel.
        /// </summary>
        private IDictionary m_axisToScenarioIdsMap;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor. 
        /// </summary>
        public BarChartControl()
        {
        }
      
        /// <summary>
        /// Passes the model to the base class; BindSeries and HandleTimeStepChanged read its
        /// ScenarioManager to pick the active scenario.
        /// </summary>
        public BarChartControl( ChartControlModel chartControlModel )
            : base( chartControlModel )
        {
        }
       
        /// <summary>
        /// Handles the time step changes.
        /// </summary>
        /// <param name="timeStepIndex">The time step index.</param>
        /// <param name="timeInSeconds">The time seconds.</param>
        public override void HandleTimeStepChanged(int timeStepIndex, double timeInSeconds)
        {
            // Relies on the maps built by InitializeChartSeries; existing points are overwritten,
            // and none are added or removed.
            IDictionaryEnumerator enumerator = m_axisToValuesMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                AxisType axisType = (AxisType)enumerator.Key;
                global::Steema.TeeChart.Styles.Series series = (global::Steema.TeeChart.Styles.Series)m_axisToSeriesMap[axisType];
                IList axisDataList = (ArrayList)enumerator.Value;
                for (int seriesIndex = 0; seriesIndex < axisDataList.Count; seriesIndex++)
                {
                    // The scenario ids are kept per axis in the same order as the bar data.
                    int scenarioId = (int)((IList)m_axisToScenarioIdsMap[axisType])[seriesIndex];
                    // Bars of other scenarios keep their current value; only bars of the active
                    // scenario and bars with id 0 (no scenario) follow the new step.
                    if (scenarioId == ChartControlModel.ScenarioManager.ActiveScenarioID || scenarioId == 0)
                    {
                        BarChartControlData barData = (BarChartControlData)axisDataList[seriesIndex];
                        Array yValues = barData.YValues;
                        // The stored time values are in the bar's own time unit, so the incoming
                        // seconds are converted into that unit before the lookup.
                        double convertedTimeInSeconds = barData.TimeUnit.ConvertFrom(timeInSeconds, Unit.Seconds);
                        double value = GetValueAtTimestep(barData.TimeValues, yValues, timeStepIndex, convertedTimeInSeconds);
                        // A value for which SkipPoint returns true is drawn as a zero-height bar
                        // rather than dropped, which keeps point indexes aligned with the per-axis
                        // lists.
                        if (SkipPoint(value))
                        {
                            value = 0;
                        }
                        // The point index equals seriesIndex because BindSeries adds exactly one
                        // point per list entry, in the same order.
                        series.YValues[seriesIndex] = value;
                    }
                }
            }
            // A single refresh after all axes are updated, rather than one per point.
            this.Chart.Refresh();
        }

        /// <summary>
        /// Removes every series from the chart and from the base class's series collections, then
        /// restores a plain white panel without shadow or bevel; InitializeChartSeries calls it
        /// before rebuilding.
        /// </summary>
        private void ClearGraph()
        {
            Chart.Series.Clear();
            ChartSeries.Clear();
            ChartSeriesMap.Clear();
            this.Chart.BackColor = System.Drawing.Color.White;
            this.Chart.Panel.Color = System.Drawing.Color.White;
            this.Chart.Panel.Shadow.Visible = false;
            this.Chart.Panel.Bevel.Inner = global::Steema.TeeChart.Drawing.BevelStyles.None;
            this.Chart.Panel.Bevel.Outer = global::Steema.TeeChart.Drawing.BevelStyles.None;

         }

        #region Overridden Methods
        /// <summary>
        /// Rebuilds the chart from GraphModel: fresh maps, an empty chart, one bar per graph series
        /// model, then axis scales, then per-series formatting. Calling it again discards earlier
        /// bars because the maps are replaced and ClearGraph empties the chart.
        /// </summary>
        protected override void InitializeChartSeries()
        {
            // Holds one entry per graph series model, filled in the same order as the bars are
            // added.
            ScenarioIdsInOrderOfPoints = new int[this.GraphModel.GraphSeriesModels.Count];
            
            m_axisToValuesMap = new Hashtable();
            m_axisToSeriesMap = new Hashtable();
            m_axisToScenarioIdsMap = new Hashtable();
            ClearGraph();
            int scenarioIndex = 0;
            foreach (IGraphSeriesModel graphSeriesModel in this.GraphModel.GraphSeriesModels)
            {

                // Records the bar's scenario id at its position, 0 when the model carries none,
                // matching the id BindSeries stores per axis.
                ScenarioIdsInOrderOfPoints[scenarioIndex++] = graphSeriesModel is IScenarioGraphSeriesModel ? ((IScenarioGraphSeriesModel)graphSeriesModel).ScenarioID : 0;
                BindSeries(graphSeriesModel);
                ApplyMinimumFactoryBarSeriesSettings();
            }

            // Runs before the MergeChart block, so when charts are merged the full 0-100 range set
            // there replaces the bands InitializeAxisScales gave the left and right axes.
            InitializeAxisScales();

            if (MergeChart)
            {
                Chart.Axes.Left.StartPosition = 0;
                Chart.Axes.Left.EndPosition = 100;
                Chart.Axes.Right.StartPosition = 0;
                Chart.Axes.Right.EndPosition = 100;
                this.Chart.Axes.Right.Grid.Visible = false;
            }
            // Every series takes its value format from the left axis and the second field
            // definition of the first graph series model. This needs at least one model with two
            // field definitions; with no left axis, series keep their default format.
            global::Steema.TeeChart.Axis xAxis = AxisFor(AxisType.LeftAxis);
            foreach (global::Steema.TeeChart.Styles.Series series in this.Chart.Series)
            {
                string valueFormatString = "";
                if (xAxis != null)
                {
                    UnitizedAxisDesignerBinder labelFormatter = new UnitizedAxisDesignerBinder(this, xAxis, (IUnitizedFieldDefinition)GraphModel.GraphSeriesModels[0].FieldDefinitions[1]);
                    valueFormatString = labelFormatter.GetValueFormatForAxis();
                    series.ValueFormat = valueFormatString;
                }
                // With detailed labels, each bar's mark shows its point label, which is the
                // model's label, together with the value.
                series.Marks.Style = (this.IsDetailedLabels) ? global::Steema.TeeChart.Styles.MarksStyles.LabelValue : global::Steema.TeeChart.Styles.MarksStyles.Value;
            }
            
        }

        /// <summary>
        /// Hides every axis, then shows and binds the vertical axes that field definitions use, and
        /// finally shows a bottom axis with no labels, grid or ticks.
        /// </summary>
        protected override void InitializeChartAxes()
        {
            Chart.Axes.Custom.Clear();
            CustomAxisIndex.Clear( );

            // First hide all axes.
            global::Steema.TeeChart.Axes axes = Chart.Axes;
            for ( int i = 0; i < axes.Count; i++ )
            {
                axes[i].Visible = false;
            }
            bool yaxisDefined = false;
            // Hide all vertical axes not defined by the model and show and bind all 
            // defined vertical axes.
            foreach ( IGraphSeriesModel graphSeriesModel in GraphModel.GraphSeriesModels )
            {
                foreach ( IGraphFieldDefinition graphFieldDefinition in graphSeriesModel.FieldDefinitions )
                {
                    // We want to specialize the specification of the x axis.
                    AxisType axisType = graphFieldDefinition.AxisType;
                    // Only the five custom left axes count as a defined vertical axis here; a
                    // model that uses just LeftAxis leaves yaxisDefined false.
                    if ( axisType == AxisType.CustomLeftAxis1 || axisType == AxisType.CustomLeftAxis2 || 
                        axisType == AxisType.CustomLeftAxis3 || axisType == AxisType.CustomLeftAxis4 ||
                        axisType == AxisType.CustomLeftAxis5)
                    {
                        yaxisDefined = true;
                    }
                    // Every non-bottom axis gets a border offset and, for unitized field
                    // definitions, a binder that is designed, bound and kept in AxisBinders; a
                    // definition met again on the same axis adds another binder.
                    if (axisType != AxisType.BottomAxis)
                    {
                        global::Steema.TeeChart.Axis axis = AxisFor( axisType );
                        ApplyBorderOffset( axis, true );
                        if ( axis != null )
                        {
                            if ( graphFieldDefinition is IUnitizedFieldDefinition )
                            {
                                UnitizedAxisDesignerBinder verticalAxisBinder = new UnitizedAxisDesignerBinder( this, axis, (IUnitizedFieldDefinition)graphFieldDefinition );
                                verticalAxisBinder.Design();
                                verticalAxisBinder.Bind();
                                AxisBinders.Add( verticalAxisBinder);
                            }
                        }
                    }
                }
            }

            // here if we have no vertical axis we need to clear the custom axes because this causes an issue 
            // with the legend, which would not be shown in the BarChartControl - when a covtum axis is being used
            if (!yaxisDefined)
            {
                Chart.Axes.Custom.Clear();
                CustomAxisIndex.Clear();
            }

            // Now handle the bottom axis and force it to be visible.
            global::Steema.TeeChart.Axis bottomAxis = Chart.Axes.Bottom;
            bottomAxis.Visible = true;
            bottomAxis.Labels.Style = global::Steema.TeeChart.AxisLabelStyle.Text;
            bottomAxis.Labels.Separation = 0;
            // The labels are set to text style with zero separation but kept hidden, so the axis
            // line is drawn without a caption under each bar.
            bottomAxis.Labels.Visible = false;
            bottomAxis.Grid.Visible = false;
            bottomAxis.Ticks.Visible = false;
            bottomAxis.TicksInner.Visible = false;
            bottomAxis.MinorTicks.Visible = false;
        }
        #endregion
        
       
        /// <summary>
        /// Removes extra space at both ends of the bottom axis and applies the same bare
        /// bottom-axis styling as InitializeChartAxes.
        /// </summary>
        private void ApplyMinimumFactoryBarSeriesSettings()
        {
            // Forces the Bottom axis to be visible.
            Chart.Axes.Bottom.MinimumOffset = 0;
            Chart.Axes.Bottom.MaximumOffset = 0;
            Chart.Axes.Bottom.Visible = true;
            Chart.Axes.Bottom.Labels.Style = global::Steema.TeeChart.AxisLabelStyle.Text;
            Chart.Axes.Bottom.Labels.Separation = 0;
            Chart.Axes.Bottom.Labels.Visible = false;
            Chart.Axes.Bottom.Grid.Visible = false;
            Chart.Axes.Bottom.Ticks.Visible = false;
            Chart.Axes.Bottom.TicksInner.Visible = false;
            Chart.Axes.Bottom.MinorTicks.Visible = false;

            if ( !IsLegendVisible )
            {
            	if( !LegendAlwaysOff )
            		this.Chart.Legend.Visible = !IsLegendVisible;
            	else
            		this.Chart.Legend.Visible = false;
            }

            // Zoom and panning are turned off only when AllowZoomAndScrollAndDrags is false;
            // otherwise the chart's existing settings are left alone.
            if ( !AllowZoomAndScrollAndDrags )
            {
                Chart.Zoom.Allow = false;
                Chart.Panning.Allow = global::Steema.TeeChart.ScrollModes.None;
            }
            Chart.Legend.Alignment = global::Steema.TeeChart.LegendAlignments.Bottom;
            Chart.Axes.Bottom.Title.Text = string.Empty;
        }

        /// <summary>
        /// Adds one bar for the given model. It picks the x (bottom) and y (vertical) field
        /// definitions, creates the axis's Bar series on first use, stores the bar data and
        /// scenario id, then adds one point valued at the scenario's active time step.
        /// </summary>
        private void BindSeries(IGraphSeriesModel graphSeriesModel)
        {
            
            IGraphFieldDefinition yFieldDefinition = null;
            IGraphFieldDefinition xFieldDefinition = null;
            // If several definitions share a role, the last one wins; a model without a vertical
            // field definition leaves yFieldDefinition null, and the lookups below then fail.
            foreach (IGraphFieldDefinition graphFieldDefinition in graphSeriesModel.FieldDefinitions)
            {
                AxisType axisType = graphFieldDefinition.AxisType;
                switch (axisType)
                {
                    case AxisType.BottomAxis:
                        xFieldDefinition = graphFieldDefinition;
                        break;
                    case AxisType.LeftAxis:
                    case AxisType.CustomLeftAxis1:
                    case AxisType.CustomLeftAxis2:
                    case AxisType.CustomLeftAxis3:
                    case AxisType.CustomLeftAxis4:
                    case AxisType.CustomLeftAxis5:
                        yFieldDefinition = graphFieldDefinition;
                        break;
                }
            }

            if (!m_axisToValuesMap.Contains(yFieldDefinition.AxisType))
            {
                m_axisToValuesMap[yFieldDefinition.AxisType] = new ArrayList();
                m_axisToScenarioIdsMap[yFieldDefinition.AxisType] = new ArrayList();
            }

            // Only the first model on an axis creates the series, so the series title is that
            // model's label; later models on the same axis only add points.
            if (!m_axisToSeriesMap.Contains(yFieldDefinition.AxisType)) 
            {
                global::Steema.TeeChart.Styles.Bar chartSeries = (global::Steema.TeeChart.Styles.Bar)Chart.Series.Add(new global::Steema.TeeChart.Styles.Bar());
                chartSeries.ColorEach = false;
                chartSeries.Title = graphSeriesModel.Label;
                chartSeries.MultiBar = global::Steema.TeeChart.Styles.MultiBars.None;            		
            	chartSeries.UseOrigin = false;

                m_axisToSeriesMap[yFieldDefinition.AxisType] = chartSeries;
                AssignAxisForSeries(yFieldDefinition.AxisType, (global::Steema.TeeChart.Styles.Series)m_axisToSeriesMap[yFieldDefinition.AxisType] );
            }

            global::Steema.TeeChart.Styles.Series series = (global::Steema.TeeChart.Styles.Series)m_axisToSeriesMap[yFieldDefinition.AxisType];
            IList axisDataList = (IList)m_axisToValuesMap[yFieldDefinition.AxisType];

            double[] doubleChartValues = null;
            double[] doubleDataValues = null;
            // Extended models supply both arrays in one call; otherwise each field definition
            // reads its own values, and both must be double arrays for the casts to succeed.
            if(graphSeriesModel is IGraphSeriesModelEx)
            {
                IGraphSeriesModelEx graphSeriesModelEx = graphSeriesModel as IGraphSeriesModelEx;
                graphSeriesModelEx.GetGraphSeriesValues(xFieldDefinition, yFieldDefinition, out  doubleChartValues, out doubleDataValues );
            }
            else
            {
                doubleChartValues = (double[])xFieldDefinition.GetValues(graphSeriesModel);
                doubleDataValues = (double[])yFieldDefinition.GetValues(graphSeriesModel);
            }


            // tackle the special case for summary results
            if (doubleChartValues.Length == 0 && doubleDataValues.Length == 1) // when we have one data set and one chart set with 1 values we assume this is the special summary case
                doubleChartValues = new double[1];               // assume it is just empty

            // make sure the doubleDataValues are set
            if (doubleDataValues.Length == 0)
            {
                // Filling one NaN per x value keeps both arrays the same length, so
                // GetValueAtTimestep does not return 0 for a length mismatch; the result then goes
                // through SkipPoint.
                double[] nanValue = new double[doubleChartValues.Length];
                for (int i = 0; i < doubleChartValues.Length; i++ )
                    nanValue[i] = Double.NaN;
                doubleDataValues = nanValue;
            }


            IUnitizedFieldDefinition unitizedFieldDefinition = (IUnitizedFieldDefinition)xFieldDefinition;
            // The bar's time unit is the x field's display unit, so the x field definition must be
            // an IUnitizedFieldDefinition.
            BarChartControlData barData = new BarChartControlData(doubleChartValues, doubleDataValues, unitizedFieldDefinition.DisplayUnit);


            // Added to both per-axis lists at the same index, which is also the index of the point
            // added at the end of this method.
            axisDataList.Add(barData);
            ((IList)m_axisToScenarioIdsMap[yFieldDefinition.AxisType]).Add(graphSeriesModel is IScenarioGraphSeriesModel ? ((IScenarioGraphSeriesModel)graphSeriesModel).ScenarioID : 0);

            // These defaults are used when there is no scenario manager, no scenario, no results
            // or no matching step: step 0 at time 0.
            int timeStepIndex = 0;
            double time = 0.0;

            if (ChartControlModel != null && ChartControlModel.ScenarioManager != null)
            {
                // Mantis 949 - wrong time step used for bar charts
                int scenarioID = 0;
                // A scenario-bound model uses its own scenario's active step; any other model uses
                // the active scenario.
                IScenarioGraphSeriesModel scenarioGraphSeriesModel = graphSeriesModel as IScenarioGraphSeriesModel;
                if (scenarioGraphSeriesModel != null)
                {
                    scenarioID = scenarioGraphSeriesModel.ScenarioID;
                }
                else
                {
                    scenarioID = ChartControlModel.ScenarioManager.ActiveScenarioID;
                }  
   
                IScenario scenario = ChartControlModel.ScenarioManager.Element(scenarioID) as IScenario;
                if (scenario != null)
                {
                    IResultManager resultManager = scenario.ResultManager(scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"));
                    if (resultManager != null
                        && resultManager.HasResults)
                    {
                        // The results are opened on demand before their time steps are read.
                        if (!resultManager.IsActive)
                        {
                            resultManager.Open();
                        }

                        // Step times are read in hours and converted into the data's display unit
                        // for the lookup, as HandleTimeStepChanged does.
                        double[] timeSteps = resultManager.TimeSteps(TimeUnit.Hours);
                        if (timeSteps != null)
                        {
                            int activeTimeStep = scenario.ActiveTimeStep;
                            // An active step at or beyond the number of stored steps leaves the
                            // defaults in place.
                            if (timeSteps.Length > activeTimeStep)
                            {
                                timeStepIndex = activeTimeStep;
                                // Hours are turned into seconds before conversion; for example, a
                                // step at 1.5 h becomes 5400 s, which is then expressed in the
                                // bar's time unit.
                                time = barData.TimeUnit.ConvertFrom(timeSteps[activeTimeStep] * 3600.0, Unit.Seconds);
                            }
                        }
                    }
                }
            }

            double value = GetValueAtTimestep(doubleChartValues, doubleDataValues, timeStepIndex, time);
            if (SkipPoint(value))
            {
                value = 0;
            }
            // The model's label becomes the point label that detailed marks display.
            series.Add(value, graphSeriesModel.Label);
        }

        /// <summary>
        /// Returns the y value in force at the given time, treating the data as a step function:
        /// the value at the last time at or before the requested one. It returns 0 for empty
        /// arrays, mismatched lengths or a time outside the data's range.
        /// </summary>
        private double GetValueAtTimestep(Array timeValues, Array yValues, int timeStepIndex, double time)
        {
            if (timeValues.Length <= 0)
            {
                return 0.0;
            }
            if (timeValues.Length != yValues.Length)
            {
                return 0.0;
            }
            // Sorts both arrays together by time in place, so the caller's arrays, including those
            // kept in BarChartControlData, are reordered; timeStepIndex then refers to positions
            // after the sort.
            Array.Sort(timeValues, yValues);
            if (time < (double)timeValues.GetValue(0) || time > (double)timeValues.GetValue(timeValues.Length - 1))
            {
                return 0.0;
            }
            // Shortcut when the step index already points at the requested time; it needs an exact
            // floating-point match.
            if (timeStepIndex < timeValues.Length && (double)timeValues.GetValue(timeStepIndex) == time)
            {
                return (double)yValues.GetValue(timeStepIndex);
            }
            // Walks forward while the time is at or past each later entry. For example, times {0,
            // 1, 2}, values {10, 20, 30} and time 1.5 stop at i = 2 with valuesIndex 1, giving 20;
            // the range check above keeps the index valid.
            int valuesIndex = 0;
            for (int i = 1; i < timeValues.Length; i++)
            {
                if (!(time >= (double)timeValues.GetValue(i)))
                {
                    break;
                }
                valuesIndex++;
            }

            return (double)yValues.GetValue(valuesIndex);
        }

        /// <summary>
        /// Puts the series on the bottom axis and on the left axis or the matching custom vertical
        /// axis; any other axis type throws IndexOutOfRangeException.
        /// </summary>
        private void AssignAxisForSeries( AxisType axisType, global::Steema.TeeChart.Styles.Series series )
        {
            series.HorizAxis = global::Steema.TeeChart.Styles.HorizontalAxis.Bottom;
            switch ( axisType )
            {
                case AxisType.LeftAxis:
                    series.VertAxis = global::Steema.TeeChart.Styles.VerticalAxis.Left;
                    return;
                case AxisType.CustomLeftAxis1:
                case AxisType.CustomLeftAxis2:
                case AxisType.CustomLeftAxis3:
                case AxisType.CustomLeftAxis4:
                case AxisType.CustomLeftAxis5:
                    series.VertAxis = global::Steema.TeeChart.Styles.VerticalAxis.Custom;
                    series.CustomVertAxis = CustomAxis( axisType );
                    return;
            }
            throw new IndexOutOfRangeException();
        }

        /// <summary>
        /// Initializes the chart scales on the X and Y axes.
        /// </summary>
        private void InitializeAxisScales()
        {
            // Treats one field definition as non-vertical and gives each remaining one an equal
            // band of the 0-100 vertical space. For example, 3 definitions give 2 axes of width
            // 50, spanning 0-48.5 and 50-98.5, with the 1.5 leaving a gap between bands.
            int yAxisCount = GraphModel.FieldDefinitions.Length - 1;
            double yAxisWidth = (100/(double)yAxisCount);
            double position = 0;
            for ( int i = 0; i < yAxisCount; i++ )
            {
                // Relies on the vertical axis types being consecutive enum values starting at
                // LeftAxis.
                AxisType axisType = (AxisType.LeftAxis + i);
                global::Steema.TeeChart.Axis axis = AxisFor(axisType);


                axis.StartPosition = position;
                position += yAxisWidth;
                axis.EndPosition = position - 1.5;
                axis.Title.Angle = 90;

                if ( !SpecifyYAxisLimits )
                {
                    for ( int j = 0; j < GraphModel.FieldDefinitions.Length; j++ )
                    {
                        UnitizedGraphFieldDefinitionBase graphFieldDefinition = (UnitizedGraphFieldDefinitionBase)GraphModel.FieldDefinitions[j];
                        if ( graphFieldDefinition.AxisType == axisType )
                        {
                            // Only the first field definition found on this axis sets its range.
                            double[] minMaxArray = CalculateMinMaxFor(graphFieldDefinition.Name, graphFieldDefinition.AxisType);
                            double minimum = minMaxArray[0];
                            double maximum = minMaxArray[1];
                            CalculateAndSetRangeAndIncrementForAxis(axis, minimum, maximum, -1 );
                            break;
                        }
                    }
                }
                else
                {
                    // Fixed limits replace automatic scaling, and every vertical axis shares
                    // YAxisMinimum and YAxisMaximum.
                    axis.Automatic = false;
                    axis.AutomaticMinimum = false;
                    axis.AutomaticMaximum = false;
                     
                    axis.Minimum = YAxisMinimum;
                    axis.Maximum = YAxisMaximum;
                }
            }
        }

        /// <summary>
        /// Turns UseOrigin off on each bar series drawn against the given vertical axis, matching
        /// the left axis through VertAxis and custom axes by reference; each series is cast to Bar,
        /// as BindSeries adds only Bar series.
        /// </summary>
        private void UseOriginForAxis( global::Steema.TeeChart.Axis verticalAxis)
        {
            for(int seriesIndex = 0; seriesIndex < Chart.Series.Count; seriesIndex++ )
            {
                global::Steema.TeeChart.Styles.Bar series = (global::Steema.TeeChart.Styles.Bar)Chart.Series[seriesIndex];
                if ((verticalAxis == Chart.Axes.Left && series.VertAxis == global::Steema.TeeChart.Styles.VerticalAxis.Left)
                     || series.CustomVertAxis == verticalAxis)
            	series.UseOrigin = false;
            }
        }
        #endregion

        /// <summary>
        /// Designer-style setup that only names the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BarChartControl
            // 
            this.Name = "BarChartControl";
            this.ResumeLayout(false);
        }
    }
}
