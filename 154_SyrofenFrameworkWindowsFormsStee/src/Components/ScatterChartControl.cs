/*
 * Plots one point for each pair of series models on a single Points series. Models at even
 * positions supply x values over time, and the model after each one supplies y values. Each point
 * shows its scenario's active time step and carries the x model's label. InitializeChartSeries
 * caches every model's full value array per axis in m_fieldToValuesMap and records each pair's
 * scenario in ScenarioIdsInOrderOfPoints. It then sets both axis ranges from all the stored
 * values. HandleTimeStepChanged reads the same caches to move only the active scenario's points,
 * and custom left axes all resolve to the one left axis.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

using Steema.TeeChart;
using Steema.TeeChart.Styles;

namespace Syrofen.Framework.Windows.Forms.Steema.Components
{
    public class ScatterChartControl : TimeInstancedChartControlBase
    {
        /// <summary>
        /// Keys BottomAxis and LeftAxis to lists of value arrays; entry i of each list belongs to
        /// point i.
        /// </summary>
        private IDictionary m_fieldToValuesMap;
        /// <summary>
        /// Label of each point, taken from the x model of its pair and indexed like the points.
        /// </summary>
        private IList m_elementLabels;
        /// <summary>
        /// Field names of the first y and x models. CalculateMinMaxFor uses them to pick an axis,
        /// and points are added only when both are set.
        /// </summary>
        private string m_verticalAxisFieldName;
        private string m_horizontalAxisFieldName;

        public ScatterChartControl()
        {
        }

        public ScatterChartControl(ChartControlModel chartControlModel)
            : base(chartControlModel)
        {
        }

        /// <summary>
        /// Point index equals pair index, and only pairs whose scenario is active are updated. A
        /// time step past an array's end, or a value SkipPoint flags, gives 0. If the series holds
        /// fewer points than pairs, the point is appended rather than overwritten.
        /// </summary>
        public override void HandleTimeStepChanged(int timeStepIndex, double timeInSeconds)
        {
            Series series = Chart.Series[0];

            IList xValuesCollection = (IList)m_fieldToValuesMap[AxisType.BottomAxis];
            IList yValuesCollection = (IList)m_fieldToValuesMap[AxisType.LeftAxis];
            for (int scenarioIndex = 0; scenarioIndex < xValuesCollection.Count && scenarioIndex < yValuesCollection.Count; scenarioIndex++)
            {
                Array xValues = (Array)xValuesCollection[scenarioIndex];
                Array yValues = (Array)yValuesCollection[scenarioIndex];
                if (ScenarioIdsInOrderOfPoints[scenarioIndex] == ChartControlModel.ScenarioManager.ActiveScenarioID)
                {
                    double xValue = timeStepIndex < xValues.Length ? (double)xValues.GetValue(timeStepIndex) : 0;
                    double yValue = timeStepIndex < yValues.Length ? (double)yValues.GetValue(timeStepIndex) : 0;

                    xValue = SkipPoint(xValue) ? 0 : xValue;
                    yValue = SkipPoint(yValue) ? 0 : yValue;

                    if (scenarioIndex < series.Count)
                    {
                        series[scenarioIndex].X = xValue;
                        series[scenarioIndex].Y = yValue;
                    }
                    else
                    {
                        series.Add(xValue, yValue);
                    }
                }
            }

            Chart.Refresh();
        }

        /// <summary>
        /// Sends all five custom left axes to the left axis, so bindings and ranges aimed at them
        /// land on one axis; other types go through ChartControl.AxisFor.
        /// </summary>
        public override Axis AxisFor(AxisType axisType)
        {
            Axis axis = null;
            switch (axisType)
            {
                case AxisType.CustomLeftAxis1:
                case AxisType.CustomLeftAxis2:
                case AxisType.CustomLeftAxis5:
                case AxisType.CustomLeftAxis3:
                case AxisType.CustomLeftAxis4:
                    axis = AxisFor(AxisType.LeftAxis);
                    break;
                default:
                    axis = ChartControl.AxisFor(axisType, Chart.Chart);
                    break;
            }

            return axis;
        }

        protected override void InitializeChartSeries()
        {
            // One slot per pair, plus one so an odd model count still has room for the last
            // unpaired x model: 5 models fill slots 0, 1 and 2 of 3.
            ScenarioIdsInOrderOfPoints = new int[GraphModel.GraphSeriesModels.Count / 2 + 1];
            m_fieldToValuesMap = new Hashtable();
            m_fieldToValuesMap[AxisType.BottomAxis] = new ArrayList();
            m_fieldToValuesMap[AxisType.LeftAxis] = new ArrayList();
            m_elementLabels = new ArrayList();
            m_horizontalAxisFieldName = null;
            m_verticalAxisFieldName = null;

            // Get rid of any series that may be hanging around.
            Chart.Series.Clear();

            if (GraphModel.GraphSeriesModels.Count > 0)
            {
                int index = 0;
                foreach (IGraphSeriesModel graphSeriesModel in GraphModel.GraphSeriesModels)
                {
                    // Models alternate x then y: positions 0, 2, 4 feed the bottom axis and 1, 3
                    // the left axis.
                    AxisType axisType = (index % 2 == 0) ? AxisType.BottomAxis : AxisType.LeftAxis;
                    InitializeSeriesValues(graphSeriesModel, axisType);

                    if (axisType == AxisType.BottomAxis)
                    {
                        m_elementLabels.Add(graphSeriesModel.NonUnitizedLabel);
                    }

                    if (index % 2 == 0)
                    {
                        // Only cache every other element - every other element is an axis.
                        ScenarioIdsInOrderOfPoints[index / 2] = ((IScenarioGraphSeriesModel)graphSeriesModel).ScenarioID;
                    }

                    index++;
                }

                // All pairs share this one series, titled after the first model.
                Series series = Chart.Series.Add(new Points());
                series.Title = GraphModel.GraphSeriesModels[0].Label;

                string formatString = string.Empty;
                Axis yAxis = AxisFor(AxisType.LeftAxis);
                // Value format comes from the second field definition of the second model, which
                // is the first y model.
                if (yAxis != null && GraphModel.GraphSeriesModels.Count > 1)
                {
                    UnitizedAxisDesignerBinder designer = new UnitizedAxisDesignerBinder(this, yAxis,
                      (IUnitizedFieldDefinition)GraphModel.GraphSeriesModels[1].FieldDefinitions[1]);
                    formatString = designer.GetValueFormatForAxis();
                    series.ValueFormat = formatString;
                }

                series.Marks.Visible = true;
                series.Marks.Style = MarksStyles.Label;

                // Points are built only when at least one x model and one y model were read; the
                // loop stops at the shorter list, so an unpaired x model adds no point.
                if (m_horizontalAxisFieldName != null && m_verticalAxisFieldName != null)
                {
                    IList xValuesCollection = (IList)m_fieldToValuesMap[AxisType.BottomAxis];
                    IList yValuesCollection = (IList)m_fieldToValuesMap[AxisType.LeftAxis];
                    for (int i = 0; i < xValuesCollection.Count && i < yValuesCollection.Count; i++)
                    {
                        Array xValues = (Array)xValuesCollection[i];
                        Array yValues = (Array)yValuesCollection[i];

                        // Uses the pair's scenario's active time step, falling back to step 0 when
                        // there is no scenario manager or that scenario no longer exists.
                        int currentTimeStep = 0;
                        if (this.ChartControlModel != null && this.ChartControlModel.ScenarioManager != null
                            && this.ScenarioIdsInOrderOfPoints.Length > i)
                        {
                            int scenarioId = this.ScenarioIdsInOrderOfPoints[i];
                            if (this.ChartControlModel.ScenarioManager.Exists(scenarioId))
                            {
                                currentTimeStep = ((IScenario)
                                    this.ChartControlModel.ScenarioManager.Element(scenarioId)).ActiveTimeStep;
                            }
                        }

                        // A step past the end of an array shows 0 rather than clamping to the last
                        // value.
                        double xValue = currentTimeStep < xValues.Length ? (double)xValues.GetValue(currentTimeStep) : 0;
                        double yValue = currentTimeStep < yValues.Length ? (double)yValues.GetValue(currentTimeStep) : 0;

                        xValue = SkipPoint(xValue) ? 0 : xValue;
                        yValue = SkipPoint(yValue) ? 0 : yValue;

                        series.Add(xValue, yValue, (string)m_elementLabels[i]);
                    }
                }
            }

            // Axis ranges are set after the values are cached because CalculateMinMaxFor reads
            // m_fieldToValuesMap.
            InitializeAxisScales();
            ApplyMinimumFactoryScatterSeriesSettings();
        }

        /// <summary>
        /// Clears the custom axes and hides every axis. When at least one pair exists, it shows and
        /// binds only the bottom and left axes, from the first x model and the first y model.
        /// </summary>
        protected override void InitializeChartAxes()
        {
            Chart.Axes.Custom.Clear();
            Axes axes = Chart.Axes;
            for (int i = 0; i < axes.Count; i++)
            {
                axes[i].Visible = false;
            }

            if (GraphModel.GraphSeriesModels.Count >= 2)
            {
                InitializeChartAxis(AxisType.BottomAxis,
                  (UnitizedGraphFieldDefinitionBase)GraphModel.GraphSeriesModels[0].FieldDefinitions[1]);
                InitializeChartAxis(AxisType.LeftAxis,
                  (UnitizedGraphFieldDefinitionBase)GraphModel.GraphSeriesModels[1].FieldDefinitions[1]);
            }
        }

        /// <summary>
        /// Scans every cached array on the field's axis at every time step, so the range covers all
        /// steps and not just the one on show. A name equal to the vertical field picks the left
        /// axis, and any other name picks the bottom axis. NaN means no value yet, and values
        /// SkipPoint flags count as 0, so {2, 7, -1} gives {-1, 7}.
        /// </summary>
        protected override double[] CalculateMinMaxFor(string fieldName)
        {
            double min = double.NaN;
            double max = double.NaN;

            AxisType axisType = fieldName == m_verticalAxisFieldName ?
                AxisType.LeftAxis : AxisType.BottomAxis;
            IList valuesCollection = (IList)m_fieldToValuesMap[axisType];
            for (int i = 0; i < valuesCollection.Count; i++)
            {
                Array values = (Array)valuesCollection[i];
                for (int j = 0; j < values.Length; j++)
                {
                    double value = (double)values.GetValue(j);
                    value = SkipPoint(value) ? 0 : value;

                    if (double.IsNaN(min))
                    {
                        min = value;
                    }
                    else
                    {
                        min = value < min ? value : min;
                    }
                    if (double.IsNaN(max))
                    {
                        max = value;
                    }
                    else
                    {
                        max = value > max ? value : max;
                    }
                }
            }

            // With no cached values both ends stay NaN here and become 0 only if SkipPoint flags
            // them.
            if (SkipPoint(min))
            {
                min = 0;
            }

            if (SkipPoint(max))
            {
                max = 0;
            }

            return new Double[] { min, max };
        }

        /// <summary>
        /// Gives both main axes the full chart length, fixed offsets, value labels, ticks and grid.
        /// Turning off automatic minimum and maximum makes them keep the limits that
        /// InitializeAxisScales set, so the data does not rescale them.
        /// </summary>
        private void ApplyMinimumFactoryScatterSeriesSettings()
        {
            Chart.Axes.Bottom.MinimumOffset = 5;
            Chart.Axes.Bottom.MaximumOffset = 5;
            Chart.Axes.Bottom.Labels.Style = AxisLabelStyle.Value;
            Chart.Axes.Bottom.AutomaticMinimum = false;
            Chart.Axes.Bottom.AutomaticMaximum = false;
            Chart.Axes.Bottom.Labels.Separation = 10;
            Chart.Axes.Bottom.Ticks.Visible = true;
            Chart.Axes.Bottom.Grid.Visible = true;
            Chart.Axes.Bottom.Labels.Visible = true;
            Chart.Axes.Bottom.MinorTicks.Visible = true;
            Chart.Axes.Bottom.StartPosition = 0;
            Chart.Axes.Bottom.EndPosition = 100;

            Chart.Axes.Left.MinimumOffset = 5;
            Chart.Axes.Left.MaximumOffset = 5;
            Chart.Axes.Left.Labels.Style = AxisLabelStyle.Value;
            Chart.Axes.Left.AutomaticMinimum = false;
            Chart.Axes.Left.AutomaticMaximum = false;
            Chart.Axes.Left.Labels.Separation = 10;
            Chart.Axes.Left.Ticks.Visible = true;
            Chart.Axes.Left.Grid.Visible = true;
            Chart.Axes.Left.Labels.Visible = true;
            Chart.Axes.Left.MinorTicks.Visible = true;
            Chart.Axes.Left.StartPosition = 0;
            Chart.Axes.Left.EndPosition = 100;

            Chart.Axes.Right.StartPosition = 0;
            Chart.Axes.Right.EndPosition = 100;

            if (!IsLegendVisible)
            {
                if (!LegendAlwaysOff)
                {
                    Chart.Legend.Visible = !IsLegendVisible;
                }
                else
                {
                    Chart.Legend.Visible = false;
                }
            }

            // Zoom and panning are turned off only when the control disallows them; otherwise the
            // existing settings stay.
            if (!AllowZoomAndScrollAndDrags)
            {
                Chart.Zoom.Allow = false;
                Chart.Panning.Allow = ScrollModes.None;
            }

            Chart.Legend.Alignment = LegendAlignments.Bottom;
        }

        /// <summary>
        /// The y range comes from the data unless SpecifyYAxisLimits asks for the fixed
        /// YAxisMinimum and YAxisMaximum; the x range always comes from the data.
        /// </summary>
        private void InitializeAxisScales()
        {
            Axis yAxis = Chart.Axes.Left;
            double[] yMinMax = CalculateMinMaxFor(m_verticalAxisFieldName);
            double yMin = yMinMax[0];
            double yMax = yMinMax[1];
            if (!SpecifyYAxisLimits)
            {
                CalculateAndSetRangeAndIncrementForAxis(yAxis, yMin, yMax, -1);
            }
            else
            {
                yAxis.Automatic = false;
                yAxis.AutomaticMinimum = false;
                yAxis.AutomaticMaximum = false;
                yAxis.Minimum = YAxisMinimum;
                yAxis.Maximum = YAxisMaximum;
            }

            Axis xAxis = Chart.Axes.Bottom;
            double[] xMinMax = CalculateMinMaxFor(m_horizontalAxisFieldName);
            double xMin = xMinMax[0];
            double xMax = xMinMax[1];
            CalculateAndSetRangeAndIncrementForAxis(xAxis, xMin, xMax, -1);
        }

        /// <summary>
        /// Only the second field definition supplies the values and the field name, and only the
        /// first x and first y field names seen are kept. Values are appended in model order, so
        /// list position matches pair index.
        /// </summary>
        private void InitializeSeriesValues(IGraphSeriesModel graphSeriesModel, AxisType axisType)
        {
            IGraphFieldDefinition graphFieldDefinition = graphSeriesModel.FieldDefinitions[0];
            IGraphFieldDefinition fieldDefinition = graphSeriesModel.FieldDefinitions[1];
            string fieldName = fieldDefinition.Name;

            if (axisType == AxisType.BottomAxis && m_horizontalAxisFieldName == null)
            {
                m_horizontalAxisFieldName = fieldName;
            }
            else if (axisType == AxisType.LeftAxis && m_verticalAxisFieldName == null)
            {
                m_verticalAxisFieldName = fieldName;
            }

            IList valuesCollection = (IList)m_fieldToValuesMap[axisType];
            Array values = fieldDefinition.GetValues(graphSeriesModel);
            valuesCollection.Add(values);
        }

        /// <summary>
        /// Binds a designer to the axis and shows it, passing true to ApplyBorderOffset, unlike the
        /// profile attribute control.
        /// </summary>
        private void InitializeChartAxis(AxisType axisType, UnitizedGraphFieldDefinitionBase graphFieldDefinition)
        {
            Axis axis = AxisFor(axisType);
            ApplyBorderOffset(axis, true);
            if (axis != null)
            {
                UnitizedAxisDesignerBinder designer = new UnitizedAxisDesignerBinder(this, axis, graphFieldDefinition);
                designer.Design();
                designer.Bind();
                AxisBinders.Add(designer);
                axis.Visible = true;
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ScatterChartControl
            // 
            this.Name = "ScatterChartControl";
            this.ResumeLayout(false);
        }
    }
}
