using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Channels;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels;
using Syrofen.Calculations.HHSolver.Domain.Worksheets;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Worksheets;
using Xunit;

namespace Syrofen.Calculations.HHSolver.Tests
{
    public class WorksheetTests
    {
        /// <summary>
        /// A TR-55 tabular hydrograph worksheet (one square mile, CN 80, Tc 0.5 h, no travel time)
        /// under a 5 inch Type II storm, run on its own as the loader runs a worksheet; its
        /// hydrograph, read back from the results file, carries the runoff volume.
        /// </summary>
        [Fact]
        public void Tr55TabularHydrographOfOneSubarea()
        {
            using (var domain = new DomainModel())
            {
                var model = new SolverModel(domain);
                int id = domain.NewElement();
                var worksheet = new Tr55TabularHydrographWorksheet(id) { Label = "TR-55", SCSRainfallType = SCSRainfallType.TypeII, StoreHydrograph = true };
                worksheet.TR55SubareaCollection.Add("Subarea", 640.0, 80, 0.5, 0.0);
                worksheet.TR55Storms.Add(true, 10, 5.0);
                model.Add(new DataHeader(DataType.FRMHYDTR55, id, id, "TR-55", string.Empty), worksheet, CalculationType.Other);

                model.Run(false, 0);

                var reader = new HHResultsFileReader(model.ResultsFile, domain.DataSet);
                Assert.True(reader.Open());
                var worksheets = (WorksheetFileSectionReader)reader.GetSectionOfType(OutputSectionType.Worksheets);
                double[] flows = ((IWorksheetTr55TabularHydrographReader)worksheets.GetWorksheetFileSection(WorksheetType.TR55TabularHydrograph)).GetFlowsFor(0);
                reader.Close();

                // Ordinates every 0.1 h from 11.0 h to 25.9 h (the table's hydrograph times).
                Assert.Equal(150, flows.Length);
                double runoff = System.Math.Pow(5.0 - 0.5, 2) / (5.0 + 2.0);
                double peakTime = 11.0 + 0.1 * System.Array.IndexOf(flows, flows.Max());
                Assert.InRange(peakTime, 12.0, 12.5);
                // The peak is some 500 to 700 csm per inch of runoff for Tc 0.5 h, and the
                // hydrograph from 11 h on carries most of the runoff volume (cubic feet).
                Assert.InRange(flows.Max() / runoff, 500.0, 700.0);
                double volume = flows.Sum() * 360, runoffVolume = runoff / 12 * 640 * 43560;
                Assert.InRange(volume / runoffVolume, 0.9, 1.0);
            }
        }

        /// <summary>
        /// A trapezoidal channel worksheet (4 ft bottom, 2:1 sides, n 0.03, slope 0.005) rated
        /// from its invert up by 0.5 ft, run on its own; its rating table, read back from the
        /// results file, gives at 2 ft depth the flow of Manning's equation.
        /// </summary>
        [Fact]
        public void TrapezoidalChannelRatingTableFollowsManning()
        {
            using (var domain = new DomainModel())
            {
                var model = new SolverModel(domain);
                int id = domain.NewElement();
                var channel = new TrapezoidalChannel(id, id) { BottomWidth = 4.0, LeftSideSlope = 2.0, RightSideSlope = 2.0, Rise = 3.0, Invert = 100.0, Slope = 0.005, ManningsN = 0.03 };
                var range = (ChannelRatingTableRange)channel.RatingTableRange;
                range.RatingtableType = Syrofen.Domain.StormSewer.RatingTableTypeEnum.VaryElevation;
                range.Minimum = 100.0; range.Increment = 0.5; range.Maximum = 103.0;
                model.Add(new DataHeader(DataType.FRMCHNTRAPZ, id, id, "Channel", string.Empty), channel, CalculationType.Channel);

                model.Run(false, 0);

                var reader = new HHResultsFileReader(model.ResultsFile, domain.DataSet);
                Assert.True(reader.Open());
                var table = ((IChannelFileSectionReader)reader.GetSectionOfType(OutputSectionType.Channels)).ReadChannelRatingTableFor(id);
                reader.Close();

                // At 2 ft depth: area 16 sq ft, wetted perimeter 4 + 4 sqrt(5) ft.
                IChannelRatingTableRow row = table.First(r => System.Math.Abs(r.Elevation - 102.0) < 1e-6);
                double area = 16.0, radius = area / (4.0 + 4.0 * System.Math.Sqrt(5.0));
                double manning = 1.486 / 0.03 * area * System.Math.Pow(radius, 2.0 / 3.0) * System.Math.Sqrt(0.005);
                Assert.Equal(2.0, row.Depth, 6);
                Assert.InRange(row.Flow, manning * 0.999, manning * 1.001);
            }
        }
    }
}
