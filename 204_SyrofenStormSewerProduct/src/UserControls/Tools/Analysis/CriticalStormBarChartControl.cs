using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.StormSewerProduct.UserControls.Tools.Analysis;
using System.Windows.Forms;
using System.Drawing;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Axis = Steema.TeeChart.Axis;
using MultiBars = Steema.TeeChart.Styles.MultiBars;
using Series = Steema.TeeChart.Styles.Series;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis
{
	#region Class CriticalStormBarChartControl

	/// <summary>
	/// Chart to display the critical storms.
	/// </summary>
	public class CriticalStormBarChartControl : ChartControl
	{
		public CriticalStormBarChartControl()
		{
			InitializeComponent();
		}

		#region ChartControl

		protected override void InitializeChart()
		{
			// Clear out the existing binder first in case this object is being re-used
			Clear( true );

			base.InitializeChart();

			Chart.Legend.Alignment = Steema.TeeChart.LegendAlignments.Top;
			Chart.Legend.Symbol.Width = 100;
			Chart.Legend.TextSymbolGap = 75;
		}

		protected override void InitializeChartAxes()
		{
			// Clear out the existing binders first in case this object is being re-used
			// because it's not always easy to tell when binders are tossed out
			foreach ( UnitizedAxisDesignerBinder binder in base.AxisBinders )
				binder.Dispose();
			// The old binders are disposed and removed before new ones are built. Otherwise the
			// stale binders would stay in AxisBinders and be refreshed later.
			base.AxisBinders.Clear();

			foreach ( IGraphSeriesModel series in GraphModel.GraphSeriesModels )
			{
				foreach ( IGraphFieldDefinition fieldDefinition in series.FieldDefinitions )
				{
					// Only secondary-axis fields of bar series get a binder, and all of them bind
					// to the left axis.
					if ( fieldDefinition.AxisType == AxisType.RightAxis && series.ChartType == ChartType.Bar )
					{
						Axis axis = Chart.Axes.Left;
						UnitizedAxisDesignerBinder binder = new UnitizedAxisDesignerBinder(
							this, axis, (IUnitizedFieldDefinition) fieldDefinition );
						binder.AllowOptions = false;
						binder.Design();
						binder.Bind();
						// Save the bind so that we can refresh it later
						this.AxisBinders.Add( binder );
					}
				}
			}

			// X axis
			Chart.Axes.Bottom.Title.Text = ( (ICriticalStormGraphModel)GraphModel ).Label;
		}

		protected override void InitializeChartSeries()
		{
			// Bars, Line series and Line2 series each keep their own x cursor, so each kind
			// advances independently along the axis.
			double barStartXvalue = 0;
			double lineStartXvalue = 0;
			double lineSeries2StartXvalue = 0;
			double xIncrement = 1.0;
			bool isFirstLineSeriesPlotted = false;
			bool isFirstLine2SeriesPlotted = false;

			// Clear the existing series
			Chart.Series.Clear();

			// Clear out the old labels
			Chart.Axes.Bottom.Labels.Items.Clear();

			// The axis maximum below is taken from bar series only. Line values do not raise it.
			double maximumPeakValue = double.MinValue;
			int barSeriesCount = 0;

			foreach ( IGraphSeriesModel seriesModel in base.GraphModel.GraphSeriesModels )
			{
				if ( seriesModel.ChartType == ChartType.Bar )
					barSeriesCount++;
			}

			for ( int index = 0; index < GraphModel.GraphSeriesModels.Count; index++ )
			{
				IGraphSeriesModel currentSeriesModel = GraphModel.GraphSeriesModels[index];

				if ( currentSeriesModel.ChartType == ChartType.Bar )
				{
					Series currentSeries = Chart.Series.Add( new Bar() );
					( (Bar)currentSeries ).BarWidthPercent = 100;
					currentSeries.Marks.Visible = false;
					currentSeries.Color = Color.Blue;
					// ColorEach is required for the per-point colors passed to Add to take effect.
					// Without it, every bar is drawn in the series color.
					currentSeries.ColorEach = true;
					( (CustomBar)(Bar)currentSeries ).MultiBar = MultiBars.SideAll;
					( (CustomBar)(Bar)currentSeries ).SideMargins = false;
					// The number is the 1-based position among all series models, not among bar
					// series only.
					currentSeries.Title = TextManager.Current["PeakPatternLabel", string.Format( "{0}", index + 1 )];
					currentSeries.ShowInLegend = false;

					// Precondition: every bar series model must implement
					// ICriticalStormGraphSeriesModel. Otherwise this is null and the loop below
					// throws.
					ICriticalStormGraphSeriesModel criticalStormSeriesModel =
						currentSeriesModel as ICriticalStormGraphSeriesModel;

					// Plot the peak flow for the given duration.
					IGraphFieldDefinition thisField = currentSeriesModel.FieldDefinitions[0];
					double[] yvaluesForThisField = (double[])thisField.GetValues( currentSeriesModel );

					// Plot the values for this series
					for ( int valueIndex = 0; valueIndex < yvaluesForThisField.Length; valueIndex++ )
					{
						// Red marks the peak that is the scenario maximum. Pink marks a series'
						// own peak that is not the scenario maximum. All other bars are blue.
						if ( criticalStormSeriesModel.MaximumPeakFlowIndex == valueIndex )
						{
							//Set maximum peak flow for scenario's maximum peak flow color.
							if ( criticalStormSeriesModel.IsScenarioMaximumPeakFlow )
								currentSeries.Add( barStartXvalue, yvaluesForThisField[valueIndex], Color.Red );
							else
								currentSeries.Add( barStartXvalue, yvaluesForThisField[valueIndex], Color.Pink );
						}
						else
							currentSeries.Add( barStartXvalue, yvaluesForThisField[valueIndex], Color.Blue );

						// Increment the x value location
						barStartXvalue += xIncrement;
					}

					// Set up the x label
					double firstSeriesXValue = currentSeries[0].X;
					// Throws if the field returned no values. For a group plotted at x = 4..6, the
					// label is centred at 4 + (6 - 4) / 2 = 5.
					double lastSeriesXValue = currentSeries[currentSeries.Count - 1].X;
					double halfwayBetweenStartAndEndOfSeries = ( lastSeriesXValue - firstSeriesXValue ) / 2.0;
					double centerPointXvalue = firstSeriesXValue + halfwayBetweenStartAndEndOfSeries;
					Chart.Axes.Bottom.Labels.Items.Add( centerPointXvalue, currentSeriesModel.Label );

					// process if we have more than 1 series
					if ( barSeriesCount > 1 && index < GraphModel.GraphSeriesModels.Count - 1 )
					{
						// INSERT ZERO POINT
						currentSeries.Add( barStartXvalue, 0 );
						// A zero-height bar leaves a one-slot gap between groups. For example,
						// with 3 values per group, the first group uses x = 0..2, the gap is at 3,
						// and the next group starts at 4.
						barStartXvalue += xIncrement;
					}

					// Keep track of the maximum y value
					maximumPeakValue = System.Math.Max( currentSeries.MaxYValue(), maximumPeakValue );
				}
				else if ( currentSeriesModel.ChartType == ChartType.Line )
				{
					Series currentSeries = Chart.Series.Add( new Line() );
					currentSeries.Marks.Visible = false;
					currentSeries.Color = Color.Red;
					currentSeries.Title = currentSeriesModel.Label;

					// Only the first Line series is listed in the legend, so repeated lines appear
					// once.
					if ( !isFirstLineSeriesPlotted )
						currentSeries.ShowInLegend = true;
					else
						currentSeries.ShowInLegend = false;

					isFirstLineSeriesPlotted = true;

					// Plot 100% for this series
					IGraphFieldDefinition thisField = currentSeriesModel.FieldDefinitions[0];
					double[] yvaluesForThisField = (double[])thisField.GetValues( currentSeriesModel );

					// Plot the values for this series
					for ( int valueIndex = 0; valueIndex < yvaluesForThisField.Length; valueIndex++ )
					{
						currentSeries.Add( lineStartXvalue, yvaluesForThisField[valueIndex] );

						// Increment the x value location
						lineStartXvalue += xIncrement;
					}
					// The extra step leaves a one-slot gap after each line series, as the zero
					// point does for bars.
					lineStartXvalue += xIncrement;
				}
				else if ( currentSeriesModel.ChartType == ChartType.SecondaryLine )
				{
					Series currentSeries = Chart.Series.Add( new Line() );
					currentSeries.Marks.Visible = false;
					currentSeries.Color = Color.Green;
					currentSeries.Title = currentSeriesModel.Label;

					if ( !isFirstLine2SeriesPlotted )
						currentSeries.ShowInLegend = true;
					else
						currentSeries.ShowInLegend = false;

					isFirstLine2SeriesPlotted = true;

					// Plot 100% for this series
					IGraphFieldDefinition thisField = currentSeriesModel.FieldDefinitions[0];
					double[] yvaluesForThisField = (double[])thisField.GetValues( currentSeriesModel );

					// Plot the values for this series
					for ( int valueIndex = 0; valueIndex < yvaluesForThisField.Length; valueIndex++ )
					{
						currentSeries.Add( lineSeries2StartXvalue, yvaluesForThisField[valueIndex] );

						// Increment the x value location
						lineSeries2StartXvalue += xIncrement;
					}
					lineSeries2StartXvalue += xIncrement;
				}
			}

			Chart.Axes.Left.AutomaticMaximum = false;
			// The fixed maximum gives 25% headroom above the highest bar. For example, a peak of
			// 8.0 gives an axis maximum of 10.0.
			Chart.Axes.Left.Maximum = maximumPeakValue * 1.25;
		}
		#endregion // ChartControl

		#region Windows Form Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CriticalStormBarChartControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "CriticalStormBarChartControl";
			this.Size = new System.Drawing.Size( 362, 312 );
			this.ResumeLayout( false );

		}
		#endregion

		#region Class Code
		private System.ComponentModel.IContainer components;
		#endregion // Class Code
		#endregion // WinForms code
	}
	#endregion // Class CriticalStormBarChartControl
}
