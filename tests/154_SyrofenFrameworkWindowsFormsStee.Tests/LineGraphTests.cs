using System.Linq;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Steema.Components;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Steema.Tests
{
    /// <summary>
    /// A graph of results over time: a made time series (a table of times and flows) given to
    /// the line chart as a collection table gives its graph model to a graph window, the times on
    /// the bottom axis and the flows on the left one, each axis titled with its unit.
    /// </summary>
    public class LineGraphTests
    {
        [Fact]
        public void ATimeSeriesIsDrawnAsALineOnAxesTitledWithTheirUnits()
        {
            double[] hours = { 0, 1, 2, 3, 4, 5, 6 };
            double[] flows = { 0.0, 0.35, 1.2, 0.9, 0.5, 0.2, 0.05 };

            // The made series: one row a time step, stored in hours and cubic metres a second.
            ObservedDataTableElementManager rows = new ObservedDataTableElementManager(hours.Length);
            for (int i = 0; i < hours.Length; i++)
            {
                ObservedDataTableElement row = (ObservedDataTableElement)rows.ElementAt(rows.Add());
                row.Time = hours[i];
                row.Y = flows[i];
            }
            UnitizedObjectListAttributeModel time = new UnitizedObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Time", typeof(double), "time", Unit.Hours, ChoiceValidaterFactory.Current.None(), "Time"), rows, "Time");
            UnitizedObjectListAttributeModel flow = new UnitizedObjectListAttributeModel(
                new DisconnectedAttributeDefinition("Flow", typeof(double), "flow", Unit.CubicMetersPerSecond, ChoiceValidaterFactory.Current.None(), "Flow"), rows, "Y");

            // Shown in minutes and litres a second.
            NumericPresentationManager formatters = new NumericPresentationManager();
            formatters.AddFormatter(new NumericFormatter(1, "time", Unit.Minutes, "f", 0));
            formatters.AddFormatter(new NumericFormatter(2, "flow", Unit.LitersPerSecond, "f", 1));

            GenericCollectionGraphModel graph = new GenericCollectionGraphModel(formatters, false);
            graph.GraphFieldDefinitions = new IGraphFieldDefinition[]
            {
                new UnitizedGraphFieldDefinition(AxisType.BottomAxis, graph, time, formatters["time"]),
                new UnitizedGraphFieldDefinition(AxisType.LeftAxis, graph, flow, formatters["flow"]),
            };
            graph.GraphSeriesModels.Add(new GraphSeriesModel(0, "Outfall flow", ChartType.Line, graph.GraphFieldDefinitions));

            LineChartControl chart = new LineChartControl { ClearSeriesOnInitialization = true, GraphModel = graph };
            global::Steema.TeeChart.Styles.Series line = null;
            string bottomTitle = null, leftTitle = null;
            Screen.Show(chart, "line-graph", () =>
            {
                line = chart.Chart.Series.Cast<global::Steema.TeeChart.Styles.Series>().Single();
                bottomTitle = chart.Chart.Axes.Bottom.Title.Caption;
                leftTitle = chart.Chart.Axes.Left.Title.Caption;
            });

            Assert.IsType<global::Steema.TeeChart.Styles.Line>(line);
            Assert.Equal("Outfall flow", line.Title);
            Assert.Equal(new double[] { 0, 60, 120, 180, 240, 300, 360 }, line.XValues.Value.Select(v => System.Math.Round(v, 6)));
            Assert.Equal(new double[] { 0, 350, 1200, 900, 500, 200, 50 }, line.YValues.Value.Select(v => System.Math.Round(v, 6)));
            Assert.Equal("Time (" + Unit.Minutes.ShortLabel + ")", bottomTitle);
            Assert.Equal("Flow (" + Unit.LitersPerSecond.ShortLabel + ")", leftTitle);
        }
    }
}
