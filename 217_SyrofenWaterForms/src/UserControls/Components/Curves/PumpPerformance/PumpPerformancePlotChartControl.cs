namespace Syrofen.Water.Forms.UserControls.Components.Curves.PumpPerformance
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using Steema.TeeChart;
	using Steema.TeeChart.Styles;

	using Syrofen.Support.Library;
	using Syrofen.Water.Forms.Support.Components.Curves;
	using Syrofen.Water.Forms.UserControls.Components.Curves;

	public class PumpPerformancePlotChartControl : CurvePlotChartControl
	{
		private IContainer components;

		public PumpPerformancePlotChartControl()
		{
			InitializeComponent();
		}
		public override void Refresh()
		{
			base.Refresh();
			
			if (CurvePlotGraphModel == null)
			{
				return;
			}

			// Start each bound at its opposite extreme so the first series always replaces it;
			// with no series on an axis the bounds stay inverted (MaxValue, MinValue) when passed
			// on.
			double leftAxisMin = double.MaxValue;
			double leftAxisMax = double.MinValue;
			double leftAxisIncrement;

			double rightAxisMin = double.MaxValue;
			double rightAxisMax = double.MinValue;
			// Only takes effect when the right axis is hidden; otherwise the range calculation
			// overwrites it.
			double rightAxisIncrement = .1;

			foreach (Series series in base.Chart.Series)
			{
				// A series is counted for each axis its VertAxis matches, so one bound to both
				// axes widens both ranges.
				if (series.VertAxis == VerticalAxis.Left)
				{
					leftAxisMin = Math.Min(series.MinYValue(), leftAxisMin);
					leftAxisMax = Math.Max(series.MaxYValue(), leftAxisMax);
				}
				if (series.VertAxis == VerticalAxis.Right)
				{
					rightAxisMin = Math.Min(series.MinYValue(), rightAxisMin);
					rightAxisMax = Math.Max(series.MaxYValue(), rightAxisMax);
				}
			}

			// To be aesthetically appealing, the axis minimum should be 0 if zero is within 8 decimal places of the var min.
			if (MathLibrary.EqualsWithinPrecision(Math.Abs(leftAxisMin), 0.0, 8))
			{
				leftAxisMin = 0.0;
			}
			// Runs even when the left axis is hidden, because leftAxisIncrement has no initial
			// value and is needed below.
			ChartLibrary.CalculateRangeAndIncrementForAxis(leftAxisMin, leftAxisMax, out leftAxisMin, out leftAxisMax, out leftAxisIncrement);

			// Only the visible right axis is rescaled, so a hidden one keeps the limits it already
			// had.
			if (Chart.Axes.Right.Visible)
			{
				// To be aesthetically appealing, the axis minimum should be 0 if zero is within 8 decimal places of the var min.
				if (MathLibrary.EqualsWithinPrecision(Math.Abs(rightAxisMin), 0.0, 8))
				{
					rightAxisMin = 0.0;
				}
				ChartLibrary.CalculateRangeAndIncrementForAxis(rightAxisMin, rightAxisMax, out rightAxisMin, out rightAxisMax, out rightAxisIncrement);
			}
			base.Chart.Axes.Left.SetMinMax(leftAxisMin, leftAxisMax);
			base.Chart.Axes.Left.Increment = leftAxisIncrement;

			if (Chart.Axes.Right.Visible)
			{
				base.Chart.Axes.Right.SetMinMax(rightAxisMin, rightAxisMax);
				base.Chart.Axes.Right.Increment = rightAxisIncrement;
			}

			// Autoscroll the horizontal axis.  This way we don't have to have a button that switches from a min variable to a max variable.
			Chart.Axes.Bottom.Automatic = true;

			Chart.Legend.TextSymbolGap = 8;
			Chart.Legend.Visible = false;
		}

		protected override void InitializeChartSeries()
		{
			base.Chart.Series.Clear();

			base.Chart.BackColor = Color.White;
			base.Chart.Legend.Alignment = LegendAlignments.Bottom;

			UpdateChartSeries_CurrentTime();
		}
		protected override void InitializeChartAxes()
		{
			// Clear the chart so we can refresh the screen when nothing is loaded, e.g. when changing the simulation model.
			base.Chart.Axes.Custom.Clear();

			// Nuke all the axes and then add the axes we care about.
			Axes chartAxes = base.Chart.Axes;
			// Hide every axis first; only axes that SetupChartAxis turns on afterwards stay
			// visible.
			for (int axisIndex = 0; axisIndex < chartAxes.Count; axisIndex++)
			{
				chartAxes[axisIndex].Visible = false;
			}

			bool isManualScale = false;

			if (CurvePlotGraphModel.HasCurvePlotGraphSeriesModel)
			{
				ICurvePlotUnitizedGraphFieldDefinition horizontalAxisGraphFieldDefinition = CurvePlotGraphModel.CurvePlotGraphSeriesModel.HorizontalAxisGraphFieldDefinition;
				// Both series models set up the bottom axis, so when both exist the efficiency
				// definition is applied last.
				this.SetupChartAxis(Chart.Axes.Bottom, horizontalAxisGraphFieldDefinition, false);

				ICurvePlotUnitizedGraphFieldDefinition verticalAxisGraphFieldDefinition = CurvePlotGraphModel.CurvePlotGraphSeriesModel.VerticalAxisGraphFieldDefinition;
				this.SetupChartAxis(Chart.Axes.Left, verticalAxisGraphFieldDefinition, isManualScale);
			}
			if (CurvePlotGraphModel.HasEfficiencyCurvePlotGraphSeriesModel)
			{
				ICurvePlotUnitizedGraphFieldDefinition horizontalAxisGraphFieldDefinition = CurvePlotGraphModel.EfficiencyCurvePlotGraphSeriesModel.HorizontalAxisGraphFieldDefinition;
				this.SetupChartAxis(Chart.Axes.Bottom, horizontalAxisGraphFieldDefinition, false);

				// When both vertical axes are shown, only the left one draws grid lines so the two
				// grids do not clash.
				if (Chart.Axes.Left.Visible)
				{
					Chart.Axes.Right.Grid.Visible = false;
				}

				ICurvePlotUnitizedGraphFieldDefinition verticalAxisGraphFieldDefinition = CurvePlotGraphModel.EfficiencyCurvePlotGraphSeriesModel.VerticalAxisGraphFieldDefinition;
				this.SetupChartAxis(Chart.Axes.Right, verticalAxisGraphFieldDefinition, isManualScale);
			}

			// Autoscroll the horizontal axis.  This way we don't have to have a button that switches from a min variable to a max variable.
			Chart.Axes.Bottom.Automatic = true;
		}

		/// <summary>
		/// Returning false leaves the axis limits to the explicit SetMinMax calls made in Refresh.
		/// </summary>
		protected override bool AdjustAxesMinMax
		{
			get
			{
				return false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "PumpPerformancePlotChartControl";
			this.ResumeLayout(false);
		}
	}
}
