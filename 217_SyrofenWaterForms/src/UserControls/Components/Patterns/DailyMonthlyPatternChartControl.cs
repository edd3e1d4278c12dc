/*
 * Builds the line series for a pattern graph model and arranges its vertical axes.
 * InitializeChartSeries drives everything: it walks the model's series and reuses chart series by
 * position, creating and colouring new ones only when the chart has too few. For each series it
 * fills in the points (BindSeries), attaches the series to an axis (AssignAxisForSeries) and sets
 * stair-step drawing, then removes leftover chart series. After all series are bound it rescales
 * the axes (InitializeAxisScales); these later settings replace the left-axis minimum that
 * BindSeries sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.EditorModel.Components.Patterns;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Steema.Components;

using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Syrofen.Water.Forms.UserControls.Components.Patterns
{
    public class DailyMonthlyPatternChartControl : LineChartControl
    {
        #region DailyMonthlyPatternChartControl members
        public DailyMonthlyPatternChartControl()
        {
            InitializeComponent();
        }
        
        #endregion DailyMonthlyPatternChartControl members

        #region ChartControlBase override members

        /// <summary>
        /// Clean up any resources being used.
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
        /// Designer container; Dispose releases it only when disposing is true.
        /// </summary>
        private System.ComponentModel.Container components;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Rebuilds the chart from GraphModel each time it runs, so calling it again after the
        /// model changes keeps the chart series count equal to the model's series count.
        /// </summary>
        protected override void InitializeChartSeries()
        {
            // delta is the step through DefaultColors between series, so the first and last series
            // land on the first and last colour. Example: 5 colours and 3 series give delta 2, and
            // the series use colours 0, 2 and 4. With a single series delta stays 0 and colour 0
            // is used.
            double delta = 0;
            if (GraphModel.GraphSeriesModels.Count > 1)
            {
                delta = (DefaultColors.Count - 1) / (double)(GraphModel.GraphSeriesModels.Count - 1);
            }
            int seriesIndex = 0;
            foreach (IGraphSeriesModel graphSeries in GraphModel.GraphSeriesModels)
            {
                Series series = null;
                // An existing chart series is reused as it is, so its colour, pen and pointer
                // settings are kept and only its data, title and axis are reset below.
                if (seriesIndex < Chart.Series.Count)
                {
                    series = Chart.Series[seriesIndex];
                }
                else
                {
                    Line line = new Line();
                    line.Pointer.Visible = false;
                    series = Chart.Series.Add(line);

                    // Blends two neighbouring DefaultColors in proportion to the fractional index.
                    // Example: 5 colours and 4 series give delta 4/3; series 1 gives raw 1.333,
                    // lowIndex 1, d 0.333, so it is colour 1 moved a third of the way toward
                    // colour 2.
                    double lowIndexRaw = seriesIndex * delta;
                    int lowIndex = (int)lowIndexRaw;
                    Color lowColor = (Color)DefaultColors[lowIndex];
                    double d = lowIndexRaw - lowIndex;
                    int dr = 0;
                    int dg = 0;
                    int db = 0;
                    // At the last colour there is no next colour to blend toward, so the offsets
                    // stay 0 and the colour is used as it is.
                    if (lowIndex < DefaultColors.Count - 1)
                    {
                        dr = (int)((((Color)DefaultColors[lowIndex + 1]).R - lowColor.R) * d);
                        dg = (int)((((Color)DefaultColors[lowIndex + 1]).G - lowColor.G) * d);
                        db = (int)((((Color)DefaultColors[lowIndex + 1]).B - lowColor.B) * d);
                    }
                    series.Color = Color.FromArgb(lowColor.R + dr, lowColor.G + dg, lowColor.B + db);

                    //The round end cap works well; it's straight stair steps
                    ((Line)series).LinePen.EndCap = (System.Drawing.Drawing2D.LineCap.Round);
                    ((Line)series).LinePen.Width = 2;
                }

                // Without this clear, BindSeries would append the new points after the old ones on
                // a reused series.
                if (ClearSeriesOnInitialization && series.Count > 0)
                {
                    series.Clear();
                }

                series.Title = graphSeries.Label;

                //Set the default order to ascending, where applicable
                if (GraphModel is GraphModelBase)
                {
                    series.XValues.Order = ValueListOrder.Ascending;
                }
                else
                {
                    series.XValues.Order = ValueListOrder.Ascending;
                }

                // Registration and point binding come before axis assignment; AssignAxisForSeries
                // throws on an unrecognised axis type only after BindSeries has already logged and
                // ignored it.
                RegisterSeries(graphSeries, series);
                BindSeries(series, graphSeries);
                AssignAxisForSeries(graphSeries, series);

                //Check for a Stair case
                if (series is Line || series is Area)
                {
                    ((Custom)(Line)series).Stairs = IsStepWiseFormat;
                }

                seriesIndex++;
            }

            // Drops chart series left over from an earlier model that had more series than the
            // current one.
            while (seriesIndex < Chart.Series.Count)
            {
                Chart.Series.RemoveAt(seriesIndex);
            }

            // Runs after every series is bound, because the scaling reads each axis's MinYValue
            // and MaxYValue from the data just added.
            InitializeAxisScales();

            //Centers all of the curves
            if (MergeChart)
            {
                // When charts are merged, the left and right axes both span the full height and
                // overlay each other, replacing the stacked positions InitializeAxisScales just
                // set. The right grid is hidden so only one grid shows.
                this.Chart.Axes.Left.StartPosition = 0;
                this.Chart.Axes.Left.EndPosition = 100;
                this.Chart.Axes.Right.StartPosition = 0;
                this.Chart.Axes.Right.EndPosition = 100;
                this.Chart.Axes.Right.Grid.Visible = false;
            }
        }

        /// <summary>
        /// Stacks one vertical axis per field definition except one, splitting the height evenly,
        /// and pads each axis range using its field definition's minimum value.
        /// </summary>
        private void InitializeAxisScales()
        {
            Steema.TeeChart.Axis axis;
            AxisType axisType;
            // Example: 3 field definitions give 2 axes of 50 percent each, covering 0–50 and
            // 50–100.
            int axisCount = GraphModel.FieldDefinitions.Length - 1;
            double axisLength = 100d / axisCount;
            double axisPosition = 0d;
            for (int i = 0; i < axisCount; i++)
            {
                // Axis i is the AxisType value i steps after LeftAxis in the enum order, so the
                // custom left axes are picked by position.
                axisType = (AxisType)(((int)AxisType.LeftAxis) + i);
                axis = this.AxisFor(axisType);
                axis.StartPosition = axisPosition;
                axisPosition += axisLength;
                axis.EndPosition = axisPosition;
                axis.Title.Angle = 90;
                foreach (UnitizedGraphFieldDefinitionBase fd in GraphModel.FieldDefinitions)
                {
                    if (fd.AxisType == axisType)
                    {
                        // The top is raised by half the field's minimum value, and the bottom is
                        // lowered by 1.5 percent of the padded range. Example: minimum value 0.4
                        // and data 0..2 give margin 0.2, range 2.2, and axis limits -0.033 to 2.2.
                        double margin = fd.GetMinYValue() / 2d;
                        // For LeftAxis the limits are applied to the chart's built-in left axis;
                        // for other types they go to the axis returned by AxisFor.
                        Steema.TeeChart.Axis scaledAxis = axisType == AxisType.LeftAxis ? this.Chart.Axes.Left : axis;
                        double range = axis.MaxYValue + margin - axis.MinYValue;
                        scaledAxis.SetMinMax(axis.MinYValue - 0.015 * range, axis.MaxYValue + margin);
                        break;
                    }
                }
            }

            // A left axis whose minimum and maximum are equal within 1e-9 would have no height, so
            // its minimum is fixed at 0.
            if (MathLibrary.EqualsWithinAbsoluteTolerance(this.Chart.Axes.Left.Minimum, this.Chart.Axes.Left.Maximum, 1e-09))
            {
                this.Chart.Axes.Left.AutomaticMinimum = false;
                this.Chart.Axes.Left.Minimum = 0;
            }
        }
        
        /// <summary>
        /// Sets the series' horizontal or vertical axis from each of its field definitions. Legend,
        /// Z-value and point-colour fields do not affect the axis.
        /// </summary>
        private void AssignAxisForSeries(IGraphSeriesModel aigsm, Series series)
        {
            foreach (IGraphFieldDefinition fd in aigsm.FieldDefinitions)
            {
                AxisType at = fd.AxisType;
                switch (at)
                {
                    case AxisType.PointsLegend:
                    case AxisType.ZValues:
                    case AxisType.PointColor:
                        break;

                    case AxisType.BottomAxis:
                        series.HorizAxis = HorizontalAxis.Bottom;
                        break;

                    case AxisType.LeftAxis:
                        series.VertAxis = VerticalAxis.Left;
                        break;

                    case AxisType.CustomLeftAxis1:
                    case AxisType.CustomLeftAxis2:
                    case AxisType.CustomLeftAxis3:
                    case AxisType.CustomLeftAxis4:
                    case AxisType.CustomLeftAxis5:
                        series.VertAxis = VerticalAxis.Custom;
                        series.CustomVertAxis = this.CustomAxis(at);
                        break;

                    case AxisType.RightAxis:
                        series.VertAxis = VerticalAxis.Right;
                        break;

                    // Any axis type not listed, including custom left axes beyond the fifth,
                    // raises IndexOutOfRangeException.
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
        }
        
        /// <summary>
        /// Sorts the field definitions into x, y, label and colour roles, then adds one point per x
        /// value. Each series model needs a BottomAxis field and one left, right or custom-left
        /// field, because both are read without a null check. If a role appears twice, the last
        /// field definition wins.
        /// </summary>
        private void BindSeries(Series ais, IGraphSeriesModel aigsm)
        {
            IGraphFieldDefinition xFD = null;
            IGraphFieldDefinition dataFD = null;
            IGraphFieldDefinition labelFD = null;
            IGraphFieldDefinition colorFD = null;
            foreach (IGraphFieldDefinition fd in aigsm.FieldDefinitions)
            {
                switch (fd.AxisType)
                { 
                    case AxisType.BottomAxis:
                        xFD = fd;
                        break;

                    case AxisType.RightAxis:
                        dataFD = fd;
                        break;

                    case AxisType.LeftAxis:
                    case AxisType.CustomLeftAxis1:
                    case AxisType.CustomLeftAxis2:
                    case AxisType.CustomLeftAxis3:
                    case AxisType.CustomLeftAxis4:
                    case AxisType.CustomLeftAxis5:
                        dataFD = fd;
                        break;

                    case AxisType.ZValues:
                        labelFD = fd;
                        break;

                    case AxisType.PointColor:
                        colorFD = fd;
                        break;

                    // Unlike AssignAxisForSeries, this method only logs an unknown axis type and
                    // carries on.
                    default:
                        TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "BindSeries", "AxisType not supported. FieldDefinition ignored.");
                        break;
                }
            }

            // The y, label and colour arrays are indexed by the x position, so each must be at
            // least as long as xData.
            double[] xData = (double[])xFD.GetValues(aigsm);
            double[] ydata = (double[])dataFD.GetValues(aigsm);
            string[] labels = labelFD != null ? (string[])labelFD.GetValues(aigsm) : null;
            Color[] colors = colorFD != null ? (Color[])colorFD.GetValues(aigsm) : null;

            for (int index = 0; index < xData.Length; index++)
            {
                double x = xData[index];
                double y = ydata[index];
                // Points that SkipPoint rejects are still plotted, at y = 0, so the x sequence
                // keeps every entry.
                y = SkipPoint(y) ? 0 : y;
                string label = labelFD != null ? labels[index] : String.Empty;
                
                ais.Add(x, y, label, colorFD != null ? GetColorFor(colors[index]) : Color.Empty);
            }

            // For the daily/monthly multiplier field, the numeric bottom labels are replaced with
            // text labels, one at each x value. This requires no more labels than x values.
            DailyMonthlyMultiplierGraphFieldDefinition dmFd = xFD as DailyMonthlyMultiplierGraphFieldDefinition;
            if (dmFd != null)
            {
                string[] labels2 = dmFd.GetLabels();
                this.Chart.Axes.Bottom.Labels.Items.Clear();
                ais.Labels.Clear();
                for (int index = 0; index < labels2.Length; index++)
                {
                    ais.Labels.Add(labels2[index]);
                    this.Chart.Axes.Bottom.Labels.Items.Add(xData[index], labels2[index]);
                }

                this.Chart.Axes.Bottom.Labels.Style = Steema.TeeChart.AxisLabelStyle.Text;
                this.Chart.Axes.Bottom.AutomaticMinimum = false;
                // The bottom axis starts at 1 rather than 0, so the first labelled x position is
                // where the axis begins.
                this.Chart.Axes.Bottom.Minimum = 1;
            }

            this.Chart.Axes.Bottom.Visible = true;
            // This left minimum is overwritten later, when InitializeChartSeries calls
            // InitializeAxisScales and SetMinMax sets the left range.
            this.Chart.Axes.Left.AutomaticMinimum = false;
            this.Chart.Axes.Left.Minimum = 0;
        }

        #endregion ChartControlBase override members
    }
}
