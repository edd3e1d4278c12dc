using System;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Steema.Tests
{
    using TChart = global::Steema.TeeChart.TChart;

    /// <summary>
    /// How the charts find the axis of a field's axis type: the bottom and left axes, custom
    /// vertical axes made on demand in their numbered order, and no axis for the top ones.
    /// </summary>
    public class ChartAxisTests
    {
        [Fact]
        public void ACustomAxisIsMadeWithTheOnesBeforeIt()
        {
            TChart chart = new TChart();

            global::Steema.TeeChart.Axis third = ChartControl.AxisFor(AxisType.CustomLeftAxis3, chart.Chart);
            global::Steema.TeeChart.Axis first = ChartControl.AxisFor(AxisType.CustomLeftAxis1, chart.Chart);

            Assert.Equal(3, chart.Axes.Custom.Count);
            Assert.Same(chart.Axes.Custom[2], third);
            Assert.Same(chart.Axes.Custom[0], first);
            Assert.False(third.Horizontal);
            Assert.Same(chart.Axes.Bottom, ChartControl.AxisFor(AxisType.BottomAxis, chart.Chart));
            Assert.Same(chart.Axes.Left, ChartControl.AxisFor(AxisType.LeftAxis, chart.Chart));
        }

        [Fact]
        public void TheTopAxesHaveNoAxisAndAPointTypeIsNoAxis()
        {
            TChart chart = new TChart();

            Assert.Null(ChartControl.AxisFor(AxisType.TopHorizontalAxis, chart.Chart));
            Assert.Null(ChartControl.AxisFor(AxisType.HorizontalCenterAxis, chart.Chart));
            Assert.Throws<IndexOutOfRangeException>(() => ChartControl.AxisFor(AxisType.PointColor, chart.Chart));
        }
    }
}
