/*
 * Draws head and efficiency curves, each with its operating point, on a TeeChart chart from an
 * ICurvePlotGraphModel. InitializeChartAxes hides every standard axis and then binds the bottom
 * axis to the horizontal field, the left axis to the head curve and the right axis to the
 * efficiency curve. InitializeChartSeries then draws either the current-time series or one set of
 * series for each selected time. In current-time mode the series carry fixed tags ("head",
 * "efficiency" and their points), so a time step change clears and refills them instead of adding
 * new ones. Refresh later widens the bottom axis from the first and last horizontal points.
 */
using System;
using System.Collections;
using System.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions;
using Syrofen.Water.Forms.Support.Components.Curves;
using Steema.TeeChart;
using Steema.TeeChart.Styles;

namespace Syrofen.Water.Forms.UserControls.Components.Curves
{
    /// <summary>
    /// Chart control for curve plots whose series and axes are derived from the graph model on
    /// every initialization and time step change.
    /// </summary>
    public class CurvePlotChartControl : TimeInstancedChartControlBase
    {
        public CurvePlotChartControl()
        {

        }

        /// <summary>
        /// The explicit cast gives null when GraphModel is null, which Refresh checks, and throws
        /// if GraphModel is another model type.
        /// </summary>
        protected ICurvePlotGraphModel CurvePlotGraphModel => (ICurvePlotGraphModel) GraphModel;

        /// <summary>
        /// Refresh adjusts the bottom axis only while this is true; a subclass can return false to
        /// keep the range set in InitializeChartAxes.
        /// </summary>
        protected virtual bool AdjustAxesMinMax
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the Axis that corresponds to the AxisType specified.
        /// </summary>
        /// <param name="axisType"></param>
        /// <returns></returns>
        public override Axis AxisFor(AxisType axisType)
        {
            Axis axis = null;
            // All five vertical variants resolve to the one base vertical axis, so primary,
            // secondary and tertiary requests share an axis.
            switch (axisType)
            {
                case AxisType.VerticalPrimary:
                case AxisType.VerticalSecondary:
                case AxisType.VerticalTertiary:
                case AxisType.Vertical1:
                case AxisType.Vertical2:
                    axis = base.AxisFor(AxisType.Vertical);
                    break;
                case AxisType.Horizontal2:
                    axis = base.AxisFor(AxisType.Horizontal2);
                    break;
                default:
                    // Any other axis type, including Vertical and Horizontal, is resolved by the
                    // two-argument overload against the underlying chart.
                    axis = AxisFor(axisType, Chart.Chart);
                    break;
            }
            return axis;
        }

        /// <summary>
        /// Handles the TimeStepChanged event for this chart.  This will redrawn the chart for the specified timestep.
        /// </summary>
        /// <param name="timeStepIndex">The index of the time step in the <see cref="GraphModel"/>'s timeline.</param>
        /// <param name="timeInSeconds">The time in seconds that corresponds to the time step given.</param>
        public override void HandleTimeStepChanged(int timeStepIndex, double timeInSeconds)
        {
            // With no series the chart has not been initialized yet; in selected-times mode each
            // series belongs to a fixed time, so a new time step changes nothing.
            if (Chart.Series.Count == 0 || CurvePlotGraphModel.TimeMode == PlotTimeMode.SelectedTimes)
            {
                return;
            }

            // Refills the tagged head and efficiency series in place with the values for the new
            // step.
            UpdateChartSeries_CurrentTime();
            Chart.Refresh();
        }

        public override void Refresh()
        {
            base.Refresh();

            // Without a curve model there are no values to size the axis from, so the chart is
            // only redrawn.
            if (CurvePlotGraphModel == null)
            {
                Chart.Refresh();
                return;
            }

            if (AdjustAxesMinMax)
            {
                double minimum;
                double maximum;
                double increment;

                ICurvePlotGraphSeriesModel curvePlotGraphSeriesModel;
                // Head and Both take the horizontal range from the head curve, and Efficiency from
                // the efficiency curve; any other curve type leaves the axis as it is.
                switch ((PumpCurve) CurvePlotGraphModel.CurveType)
                {
                    case PumpCurve.Both:
                    case PumpCurve.Head:
                        curvePlotGraphSeriesModel = CurvePlotGraphModel.CurvePlotGraphSeriesModel;
                        break;
                    case PumpCurve.Efficiency:
                        curvePlotGraphSeriesModel = CurvePlotGraphModel.EfficiencyCurvePlotGraphSeriesModel;
                        break;
                    default:
                        return;
                }

                ICurvePlotUnitizedGraphFieldDefinition horizontalAxisDefinition =
                    curvePlotGraphSeriesModel.HorizontalAxisGraphFieldDefinition;

                double[] horizontalPoints =
                    (double[]) horizontalAxisDefinition.GetValues(curvePlotGraphSeriesModel);

                // Both checks return early, leaving the bottom axis as InitializeChartAxes set it.
                if (horizontalPoints == null)
                {
                    // No points for this series/space
                    return;
                }
                if (horizontalPoints.Length == 0)
                {
                    // This series contains no points, so can't be graphed
                    return;
                }
                // Only the first and last points are read, and Min/Max lets the values run either
                // way: points [120, 60, 0] give 0 and 120, the same as [0, 60, 120].
                double lowerBound = Math.Min(horizontalPoints[0], horizontalPoints[horizontalPoints.Length - 1]);
                double upperBound = Math.Max(horizontalPoints[0], horizontalPoints[horizontalPoints.Length - 1]);
                ChartLibrary.CalculateRangeAndIncrementForAxis(
                    lowerBound,
                    upperBound,
                    out minimum, out maximum, out increment);

                // A tick step below 0.1 is doubled, e.g. 0.05 becomes 0.1, which halves the number
                // of labels.
                if (increment < .1)
                {
                    increment *= 2d;
                }

                // The minimum and the increment are always overwritten.
                Chart.Axes.Bottom.Minimum = minimum;
                Chart.Axes.Bottom.Increment = increment;
                // The maximum is only ever raised, so a wider range set earlier from all time
                // steps is kept.
                if (maximum > Chart.Axes.Bottom.Maximum)
                {
                    Chart.Axes.Bottom.Maximum = maximum;
                }
            }
        }

        protected override void InitializeChartSeries()
        {
            // Clearing first means GetSeries finds no old tags and every series below is created
            // fresh.
            Chart.Series.Clear();
            Chart.BackColor = Color.White;
            Chart.Legend.Visible = true;
            Chart.Legend.Alignment = LegendAlignments.Bottom;
            Chart.Legend.Symbol.Squared = true;

            // A time mode other than these two leaves the chart with no series.
            switch (CurvePlotGraphModel.TimeMode)
            {
                case PlotTimeMode.CurrentTime:
                    UpdateChartSeries_CurrentTime();
                    break;

                case PlotTimeMode.SelectedTimes:
                    UpdateChartSeries_SelectedTimes();
                    break;
            }
        }

        protected override void InitializeChartAxes()
        {
            // Custom axes are removed here, so only the standard left, right and bottom axes are
            // configured below.
            Chart.Axes.Custom.Clear();

            // Make all chart axes invisible, so that they
            // don't show when we set the visibility to false
            // with GraphFieldDefinitions (see below).
            Axes axes = Chart.Axes;
            // Every axis starts hidden; SetupChartAxis makes visible only the axes that a curve
            // model binds.
            for (int c = 0; c < axes.Count; c++)
            {
                axes[c].Visible = false;
            }

            // In selected-times mode the vertical axes scale automatically and the fixed scales
            // from InitializeAxisScales are not applied.
            var sequenceTimeMode = CurvePlotGraphModel.TimeMode == PlotTimeMode.SelectedTimes;

            if (CurvePlotGraphModel.HasCurvePlotGraphSeriesModel)
            {
                ICurvePlotUnitizedGraphFieldDefinition graphFieldDefinition =
                    CurvePlotGraphModel.CurvePlotGraphSeriesModel.VerticalAxisGraphFieldDefinition;

                ICurvePlotUnitizedGraphFieldDefinition horizontalFieldDefinition =
                    CurvePlotGraphModel.CurvePlotGraphSeriesModel.HorizontalAxisGraphFieldDefinition;

                SetupChartAxis(Chart.Axes.Bottom, horizontalFieldDefinition, false);

                // Bottom range covers the horizontal values of the head curve at every time step,
                // not only the current one.
                double[] xMinMax = CalculateMinMaxFor(horizontalFieldDefinition);
                Chart.Axes.Bottom.SetMinMax(xMinMax[0], xMinMax[1]);

                SetupChartAxis(Chart.Axes.Left, graphFieldDefinition, sequenceTimeMode);

                // In current-time mode the left axis gets a fixed range that covers both the head
                // curve and the operating point values over time.
                if (!sequenceTimeMode && CurvePlotGraphModel.HasOperatingPointGraphSeriesModel)
                {
                    InitializeAxisScales(Chart.Axes.Left,
                        graphFieldDefinition,
                        CurvePlotGraphModel.OperatingPointGraphSeriesModel.VerticalAxisGraphFieldDefinition);
                }
            }

            if (CurvePlotGraphModel.HasEfficiencyCurvePlotGraphSeriesModel)
            {
                ICurvePlotUnitizedGraphFieldDefinition graphFieldDefinition =
                    CurvePlotGraphModel.EfficiencyCurvePlotGraphSeriesModel.VerticalAxisGraphFieldDefinition;

                ICurvePlotUnitizedGraphFieldDefinition horizontalFieldDefinition =
                    CurvePlotGraphModel.EfficiencyCurvePlotGraphSeriesModel.HorizontalAxisGraphFieldDefinition;

                SetupChartAxis(Chart.Axes.Bottom, horizontalFieldDefinition, false);

                double[] xMinMax = CalculateMinMaxFor(horizontalFieldDefinition);

                // Left is visible only if the head block above bound it. In that case the right
                // axis starts at the same minimum and the bottom range is merged with the head
                // range: head [0, 100] and efficiency [10, 120] give [0, 120].
                if (Chart.Axes.Left.Visible)
                {
                    Chart.Axes.Right.Grid.Visible = false;
                    Chart.Axes.Right.Minimum = Chart.Axes.Left.Minimum;
                    xMinMax[0] = Math.Min(xMinMax[0], Chart.Axes.Bottom.Minimum);
                    xMinMax[1] = Math.Max(xMinMax[1], Chart.Axes.Bottom.Maximum);
                }
                
                // Without a head curve, the bottom range comes from the efficiency values alone.
                Chart.Axes.Bottom.SetMinMax(xMinMax[0], xMinMax[1]);

                // The efficiency curve uses the right axis, matching the VertAxis given to its
                // series in both update methods.
                SetupChartAxis(Chart.Axes.Right, graphFieldDefinition, sequenceTimeMode);

                // As on the left axis, a fixed scale is applied only in current-time mode and only
                // when an efficiency operating point exists.
                if (!sequenceTimeMode && CurvePlotGraphModel.EfficiencyOperatingPointGraphSeriesModel != null)
                {
                    InitializeAxisScales(Chart.Axes.Right,
                        graphFieldDefinition,
                        CurvePlotGraphModel.EfficiencyOperatingPointGraphSeriesModel.VerticalAxisGraphFieldDefinition);
                }
            }
        }

        /// <summary>
        /// Returns [min, max] over every time step's value list, using elements 0 and 1 of each
        /// CalculateMinMax result. For example, steps giving [2, 5] and [1, 4] produce [1, 5].
        /// </summary>
        protected double[] CalculateMinMaxFor(ICurvePlotUnitizedGraphFieldDefinition graphFieldDefinition)
        {
            double theMin = Double.NaN;
            double theMax = Double.NaN;
            IList[] yValues = graphFieldDefinition.GetValuesAtEachTimeStep();

            // Figure out the min and max that we need to display all the data in this
            // editor.
            for (int c = 0; c < yValues.Length; c++)
            {
                double[] minMax = CalculateMinMax(yValues[c]);

                // The NaN start lets the first time step set both bounds; with no time steps they
                // stay NaN until the SkipPoint check below.
                if (Double.IsNaN(theMin) || minMax[0] < theMin)
                {
                    theMin = minMax[0];
                }

                if (Double.IsNaN(theMax) || minMax[1] > theMax)
                {
                    theMax = minMax[1];
                }
            }

            // A bound that SkipPoint rejects is replaced by 0, so callers can pass the result
            // straight to SetMinMax.
            theMin = SkipPoint(theMin) ? 0 : theMin;
            theMax = SkipPoint(theMax) ? 0 : theMax;

            return new[] {theMin, theMax};
        }

        /// <summary>
        /// An operating point has one value per time step, so the whole list over time goes to a
        /// single CalculateMinMax call.
        /// </summary>
        protected double[] CalculateMinMaxFor(IOperatingPointUnitizedGraphFieldDefinition graphFieldDefinition)
        {
            return CalculateMinMax(graphFieldDefinition.GetValuesOverTime());
        }

        /// <summary>
        /// Function to draw a line onto the graph.
        /// </summary>
        /// <param name="seriesX">Vector of X values to use as line X values.</param>
        /// <param name="seriesY">Vector of Y values to use as line Y values.</param>
        /// <param name="aTag">Unique name for this line to identify it.  If one already exists
        /// with this tag it will be overwritten.</param>
        /// <returns></returns>
        protected virtual Steema.TeeChart.Styles.Series DrawLineSeries(IList seriesX, IList seriesY,
            string aTag)
        {
            // A non-empty tag reuses the existing series. An empty or unmatched tag returns null,
            // so a new series is added each call.
            Steema.TeeChart.Styles.Series series = GetSeries(aTag);

            if (series == null)
            {
                // A new line gets a 2-wide pen, and BeginUpdate here is paired with the EndUpdate
                // in the finally block.
                series = CreateSeries(typeof (Line), aTag);
                ((Line) series).LinePen.Width = 2;
                series.BeginUpdate();
            }
            else
            {
                // A reused series is cleared inside the update so its old points are replaced, not
                // appended.
                series.BeginUpdate();
                series.Clear();
            }

            try
            {
                // seriesY must hold at least seriesX.Count items.
                for (int i = 0; i < seriesX.Count; i++)
                {
                    // Each element is unboxed as a double, so a list of any other numeric type
                    // throws InvalidCastException, and the finally block still ends the update.
                    double x = (double) seriesX[i];
                    double y = (double) seriesY[i];

                    // A pair is dropped if either coordinate is rejected by SkipPoint, so the line
                    // joins the neighbouring kept points directly.
                    if (!SkipPoint(x) && !SkipPoint(y))
                    {
                        series.Add(x, y);
                    }
                }
            }
            finally
            {
                series.EndUpdate();
            }

            return series;
        }

        /// <summary>
        /// Draws the operating point at one time step (x, y) as a point series on the given vertical
        /// axis, reusing the series of the same tag as DrawLineSeries does; a point rejected by
        /// SkipPoint is left out.
        /// </summary>
        protected virtual Steema.TeeChart.Styles.Series DrawPointSeries(int timeStepIndex, double x, double y,
            VerticalAxis verticalAxis, bool visible, string aTag)
        {
            Steema.TeeChart.Styles.Series series = GetSeries(aTag);
            if (series == null)
            {
                series = CreateSeries(typeof (Points), aTag);
            }
            else
            {
                // A reused point series is cleared so it holds one point at most.
                series.Clear();
            }
            if (!SkipPoint(x) && !SkipPoint(y))
            {
                series.Add(x, y);
            }
            // The axis and visibility are set on every call, so a reused series takes the caller's
            // current values.
            series.VertAxis = verticalAxis;
            series.Visible = visible;
            return series;
        }

        /// <summary>
        /// Gets the <see cref="Steema.TeeChart.Styles.Series"/> specified by the tag.
        /// </summary>
        /// <param name="aTag">
        /// Unique name for this line from which to retrieve the series with same tag.</param>
        /// <returns></returns>
        protected virtual Steema.TeeChart.Styles.Series GetSeries(string aTag)
        {
            // A null or empty tag never matches, which is how the selected-times drawing gets a
            // new series every time.
            if (!string.IsNullOrEmpty(aTag))
            {
                for (int i = 0; i < Chart.Series.Count; i++)
                {
                    // Each Tag is cast to string, so a series with a non-string tag throws; the
                    // first series with an equal tag is returned.
                    var tag = (string) Chart.Series[i].Tag;
                    if (tag == aTag)
                    {
                        return Chart.Series[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a new <see cref="Series"/> and adds it to the <see cref="ChartControlBase.Chart"/>.
        /// </summary>
        /// <param name="type">
        /// The type of series to add to the <see cref="ChartControlBase.Chart"/>.
        /// </param>
        /// <param name="tag">The Tag parameter to set for the series.</param>
        /// <returns>
        /// The series returned.
        /// </returns>
        protected Steema.TeeChart.Styles.Series CreateSeries(Type type, string tag)
        {
            // Chart.Series.Add creates the series of the given type and attaches it to this chart.
            Steema.TeeChart.Styles.Series newSeries = Chart.Series.Add(type);
            
            // Markers are hidden on lines so only the curve shows; Points series keep their
            // markers.
            if (newSeries is Line)
            {
                ((Line) newSeries).Pointer.Visible = false;
            }
            newSeries.Tag = tag;
            return newSeries;
        }

        /// <summary>
        /// Draws the current-time head and efficiency curves under fixed tags so that later calls
        /// refill them in place.
        /// </summary>
        protected virtual void UpdateChartSeries_CurrentTime()
        {
            if (CurvePlotGraphModel.HasCurvePlotGraphSeriesModel)
            {
                ICurvePlotGraphSeriesModel curveModel = CurvePlotGraphModel.CurvePlotGraphSeriesModel;
                IOperatingPointGraphSeriesModel opModel = CurvePlotGraphModel.OperatingPointGraphSeriesModel;
                Array xVals = curveModel.HorizontalAxisGraphFieldDefinition.GetValues(curveModel);
                Array yVals = curveModel.VerticalAxisGraphFieldDefinition.GetValues(curveModel);

                // The "head" tag ties this series to the one refilled on each time step.
                Steema.TeeChart.Styles.Series series = DrawLineSeries(xVals, yVals, "head");
                series.Title = TextManager.Current["head"];
                series.Color = Color.Red;

                if (CurvePlotGraphModel.HasOperatingPointGraphSeriesModel)
                {
                    double xVal = opModel.HorizontalAxisGraphFieldDefinition.GetValue();
                    double yVal = opModel.VerticalAxisGraphFieldDefinition.GetValue();
                    // The head operating point is drawn on the left axis and takes the visibility
                    // of the head line series.
                    series = DrawPointSeries(0, xVal, yVal, VerticalAxis.Left, series.Visible, "headPoint");
                    series.Title = TextManager.Current["headOperatingPoint"];
                }
            }

            if (CurvePlotGraphModel.HasEfficiencyCurvePlotGraphSeriesModel)
            {
                ICurvePlotGraphSeriesModel effModel = CurvePlotGraphModel.EfficiencyCurvePlotGraphSeriesModel;
                IOperatingPointGraphSeriesModel effOpModel = CurvePlotGraphModel.EfficiencyOperatingPointGraphSeriesModel;

                Array effyVals = effModel.VerticalAxisGraphFieldDefinition.GetValues(effModel);
                Array effxVals = effModel.HorizontalAxisGraphFieldDefinition.GetValues(effModel);

                Steema.TeeChart.Styles.Series series = DrawLineSeries(effxVals, effyVals, "efficiency");
                series.Title = TextManager.Current["efficiency"];
                series.Color = Color.DarkBlue;
                // Efficiency values use the right axis, which InitializeChartAxes scales
                // separately from head.
                series.VertAxis = VerticalAxis.Right;

                if (effOpModel != null)
                {
                    double yVal = effOpModel.VerticalAxisGraphFieldDefinition.GetValue();
                    double xVal = effOpModel.HorizontalAxisGraphFieldDefinition.GetValue();
                    // The efficiency point goes on the right axis with the visibility of the
                    // efficiency line.
                    series = DrawPointSeries(0, xVal, yVal, VerticalAxis.Right, series.Visible, "efficiencyPoint");
                    series.Title = TextManager.Current["efficiencyOperatingPoint"];
                }
            }
        }

        /// <summary>
        /// Draws a line and a hidden operating point for each entry in SelectedTimes, labelled with
        /// the entry's value.
        /// </summary>
        private void UpdateChartSeries_SelectedTimes()
        {
            if (CurvePlotGraphModel.HasCurvePlotGraphSeriesModel)
            {
                ICurvePlotGraphSeriesModel curveModel = CurvePlotGraphModel.CurvePlotGraphSeriesModel;
                IOperatingPointGraphSeriesModel opModel = CurvePlotGraphModel.OperatingPointGraphSeriesModel;

                IList[] xVals = curveModel.HorizontalAxisGraphFieldDefinition.GetValuesAtEachTimeStep();
                IList[] yVals = curveModel.VerticalAxisGraphFieldDefinition.GetValuesAtEachTimeStep();

                // Operating point values are one list over time and are read with the same index
                // as the per-step curve lists.
                IList opXVals = opModel.HorizontalAxisGraphFieldDefinition.GetValuesOverTime();
                IList opYVals = opModel.VerticalAxisGraphFieldDefinition.GetValuesOverTime();

                foreach (DictionaryEntry entry in CurvePlotGraphModel.SelectedTimes)
                {
                    // Each key is unboxed as an int time step index, and each value is cast to
                    // string for the series titles.
                    int index = (int)entry.Key;

                    if (CurvePlotGraphModel is PumpCurveGraphModel)
                    {
                        // For a pump curve model the selected index is translated before it is
                        // used on the value arrays.
                        index = ((PumpCurveGraphModel)CurvePlotGraphModel).TranslatedTimeStepIndex(index);
                    }
                    // The empty tag makes DrawLineSeries create a new series for each selected
                    // time; InitializeChartSeries has already cleared the chart.
                    Steema.TeeChart.Styles.Series series = DrawLineSeries(xVals[index], yVals[index], string.Empty);
                    series.Title = TextManager.Current["headAtTime", (string) entry.Value];

                    // Points are added hidden, so only the curves show for the selected times.
                    series = DrawPointSeries(index, (double) opXVals[index], (double) opYVals[index],
                        VerticalAxis.Left, false, string.Empty);
                    series.Title = TextManager.Current["headOperatingPointAtTime", (string) entry.Value];
                }
            }

            if (CurvePlotGraphModel.HasEfficiencyCurvePlotGraphSeriesModel)
            {
                ICurvePlotGraphSeriesModel effModel = CurvePlotGraphModel.EfficiencyCurvePlotGraphSeriesModel;
                IOperatingPointGraphSeriesModel effOpModel = CurvePlotGraphModel.EfficiencyOperatingPointGraphSeriesModel;

                IList[] effyVals = effModel.VerticalAxisGraphFieldDefinition.GetValuesAtEachTimeStep();
                IList[] effxVals = effModel.HorizontalAxisGraphFieldDefinition.GetValuesAtEachTimeStep();

                IList opXVals = effOpModel.HorizontalAxisGraphFieldDefinition.GetValuesOverTime();
                IList opYVals = effOpModel.VerticalAxisGraphFieldDefinition.GetValuesOverTime();

                foreach (DictionaryEntry entry in CurvePlotGraphModel.SelectedTimes)
                {
                    int index = (int)entry.Key;
                    // The efficiency curves translate the index in the same way as the head
                    // curves, so both read the same time step.
                    if (CurvePlotGraphModel is PumpCurveGraphModel)
                    {
                        index = ((PumpCurveGraphModel)CurvePlotGraphModel).TranslatedTimeStepIndex(index);
                    }
                    Steema.TeeChart.Styles.Series series = DrawLineSeries(effxVals[index], effyVals[index], string.Empty);
                    series.Title = TextManager.Current["efficiencyAtTime", (string) entry.Value];
                    // Every efficiency curve for a selected time is moved to the right axis.
                    series.VertAxis = VerticalAxis.Right;

                    series = DrawPointSeries(index, (double) opXVals[index], (double) opYVals[index],
                        VerticalAxis.Right, false, string.Empty);
                    series.Title = TextManager.Current["efficiencyOperatingPointAtTime", (string) entry.Value];
                }
            }
        }

        /// <summary>
        /// Binds an axis to a unitized field definition and makes it visible; autoMinMax chooses
        /// between automatic scaling and the ranges set by SetMinMax.
        /// </summary>
        protected void SetupChartAxis(Axis axis, IUnitizedFieldDefinition fieldDefinition, bool autoMinMax)
        {
            var binder = new UnitizedAxisDesignerBinder(this, axis, fieldDefinition);
            // The border offset is applied before Design, and Bind follows Design; the binder is
            // kept in AxisBinders.
            ApplyBorderOffset(axis);
            binder.Design();
            binder.Bind();
            AxisBinders.Add(binder);

            // With Automatic false the axis keeps the range set by SetMinMax; the offsets add a
            // margin of 5 at each end.
            axis.Automatic = autoMinMax;
            axis.Visible = true;
            axis.MinimumOffset = 5;
            axis.MaximumOffset = 5;
        }

        /// <summary>
        /// Fixes an axis range that covers the curve values at every time step and the operating
        /// point values over time.
        /// </summary>
        protected void InitializeAxisScales(Axis axis,
            ICurvePlotUnitizedGraphFieldDefinition curveFieldDefinition,
            IOperatingPointUnitizedGraphFieldDefinition opPtFieldDefinition)
        {
            double[] crvLims = CalculateMinMaxFor(curveFieldDefinition);
            double[] opPtLims = CalculateMinMaxFor(opPtFieldDefinition);

            crvLims[0] = SkipPoint(crvLims[0]) ? 0 : crvLims[0];
            crvLims[1] = SkipPoint(crvLims[1]) ? 0 : crvLims[1];

            // An operating point bound rejected by SkipPoint leaves the curve bound unchanged;
            // otherwise the wider bound wins.
            crvLims[0] = SkipPoint(opPtLims[0]) ? crvLims[0] : Math.Min(crvLims[0], opPtLims[0]);
            crvLims[1] = SkipPoint(opPtLims[1]) ? crvLims[1] : Math.Max(crvLims[1], opPtLims[1]);

            // Give a little padding--1.5% of the range below and 1/2 ft/m above.
            var range = (crvLims[1] + .5) - crvLims[0];
            // Example: curve [10, 90] and operating point [20, 95] merge to [10, 95]. The range is
            // 95.5 - 10 = 85.5, so the axis runs from 10 - 1.2825 = 8.7175 to 95.5.
            axis.SetMinMax(crvLims[0] - (.015 * range), crvLims[1] + .5);
        }
    }
}
