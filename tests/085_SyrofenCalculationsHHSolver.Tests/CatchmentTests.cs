using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.Infiltration;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.TimeArea;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Calculations.HHSolver.Tests
{
    public class CatchmentTests
    {
        /// <summary>
        /// A 100 acre catchment (CN 80, Tc 0.5 h) with an SCS unit hydrograph under a made 24-hour
        /// storm of 4 inches (a triangular intensity peaking at 12 h): the runoff volume is the
        /// SCS curve number depth over the area, and the peak comes just after the burst.
        /// </summary>
        [Fact]
        public void ScsUnitHydrographCatchmentUnderA24HourStorm()
        {
            using (var domain = new DomainModel())
            {
                double depth = 0, volume = 0, peak = 0, peakTime = 0, unitPeak = 0, step = 0;
                RunCatchment(domain, (model, id) => new ScsUnitHydrographCatchment(id, id)
                {
                    Label = "Catchment",
                    UnitHydrographMethod = UnitHydrographMethodTypeEnum.Scs,
                    TcInputType = TCInputTypeEnum.UserDefined,
                    PerviousArea = 100.0,
                    InfiltrationMethod = new ScsCnInfiltrationMethod { CNp = 80 },
                }, (id, catchments) =>
                {
                    depth = catchments.GetVp(id); volume = catchments.GetVrp(id);
                    peak = catchments.GetComputedPeakRunoff(id); peakTime = catchments.GetComputedPeakTime(id);
                    unitPeak = catchments.GetUnitPeak(id); step = catchments.GetComputationalTimeIncrement(id);
                });

                // Runoff depth Q = (P - 0.2S)^2 / (P + 0.8S) with S = 1000/CN - 10, over 100 acres.
                double S = 1000.0 / 80 - 10;
                double expectedDepth = Math.Pow(4.0 - 0.2 * S, 2) / (4.0 + 0.8 * S);
                Assert.Equal(expectedDepth, depth, 4);
                Assert.Equal(expectedDepth / 12 * 100 * 43560, volume, 0);
                // The unit hydrograph peaks at 484 A / Tp (A in square miles, Tp = D/2 + 0.6 Tc).
                Assert.InRange(unitPeak / (484 * (100.0 / 640) / (step / 2 + 0.6 * 0.5)), 0.99, 1.01);
                Assert.InRange(peak, 15.0, 25.0);
                Assert.InRange(peakTime, 12.0, 14.0);
            }
        }

        /// <summary>
        /// A catchment of 10 acres that is all directly connected impervious area, with no
        /// pervious area, under the 4 inch storm: its whole area runs off, so its unit hydrograph
        /// is that of the 10 acres and its runoff reaches the outlet.
        /// </summary>
        [Fact]
        public void FullyImperviousCatchmentRunsOff()
        {
            using (var domain = new DomainModel())
            {
                double peak = 0, unitPeak = 0, step = 0;
                RunCatchment(domain, (model, id) =>
                {
                    var catchment = new ScsUnitHydrographCatchment(id, id)
                    {
                        Label = "Catchment",
                        UnitHydrographMethod = UnitHydrographMethodTypeEnum.Scs,
                        TcInputType = TCInputTypeEnum.UserDefined,
                        PerviousArea = 0.0,
                        InfiltrationMethod = new ScsCnInfiltrationMethod { CNp = 80 },
                    };
                    var impervious = (CatchmentImperviousRunoff)catchment.AdvancedOptions.ImperviousArea;
                    impervious.UseImperviousArea = true;
                    impervious.ImperviousArea = 10.0;
                    impervious.ImperviousInfiltrationMethod = new ScsCnInfiltrationMethod(true) { CNi = 98 };
                    return catchment;
                }, (id, catchments) =>
                {
                    peak = catchments.GetComputedPeakRunoff(id);
                    unitPeak = catchments.GetUnitPeak(id); step = catchments.GetComputationalTimeIncrement(id);
                });

                Assert.InRange(unitPeak / (484 * (10.0 / 640) / (step / 2 + 0.6 * 0.5)), 0.99, 1.01);
                Assert.InRange(peak, 2.0, 6.0);
            }
        }

        /// <summary>
        /// The 100 acre catchment of the first test with a user dimensionless unit hydrograph of
        /// 121 points, the SCS triangle (rising to 1 at t/Tp = 1, falling to 0 at 2.67): its unit
        /// hydrograph peaks as the SCS triangle's does.
        /// </summary>
        [Fact]
        public void UserDimensionlessUnitHydrographOfManyPoints()
        {
            using (var domain = new DomainModel())
            {
                double peak = 0, unitPeak = 0, step = 0;
                RunCatchment(domain, (model, id) =>
                {
                    int uhID = domain.NewElement();
                    var uh = new DimensionlessUnitHydrograph(uhID, uhID);
                    for (int i = 0; i <= 120; i++)
                    {
                        double t = i * 2.67 / 120;
                        uh.DimensionlessUnitHydrographTable.Add(new Point(t, t <= 1 ? t : (2.67 - t) / 1.67));
                    }
                    model.Provide(DataType.FRMHYDUH, uhID, uhID, uh);
                    var catchment = new ScsUnitHydrographCatchment(id, id)
                    {
                        Label = "Catchment",
                        UnitHydrographMethod = UnitHydrographMethodTypeEnum.Scs,
                        TcInputType = TCInputTypeEnum.UserDefined,
                        PerviousArea = 100.0,
                        InfiltrationMethod = new ScsCnInfiltrationMethod { CNp = 80 },
                    };
                    var options = (ScsUnitHydrographCatchmentAdvancedOptions)catchment.AdvancedOptions;
                    options.ScsUnitHydrographMethod = ScsUnitHydrographMethodTypeEnum.UserDefined;
                    options.DimensionlessUnitHydrograph = new DataHeader(DataType.FRMHYDUH, uhID, uhID, "Unit hydrograph", string.Empty);
                    return catchment;
                }, (id, catchments) =>
                {
                    peak = catchments.GetComputedPeakRunoff(id);
                    unitPeak = catchments.GetUnitPeak(id); step = catchments.GetComputationalTimeIncrement(id);
                });

                Assert.InRange(unitPeak / (484 * (100.0 / 640) / (step / 2 + 0.6 * 0.5)), 0.98, 1.02);
                Assert.InRange(peak, 15.0, 25.0);
            }
        }

        /// <summary>
        /// A 10 acre time-area catchment (linear curve, C 1, Tc 0.5 h) in maximum-flow mode with
        /// neither a pervious nor an impervious subarea, under the 4 inch storm: its whole area
        /// runs off as one area, so the outfall's peak is C i A at the storm's peak intensity.
        /// </summary>
        [Fact]
        public void TimeAreaCatchmentInMaximumFlowModeWithoutSubareas()
        {
            using (var domain = new DomainModel())
            {
                var model = new SolverModel(domain);
                PondRoutingTests.AddNetwork(model, Storm(domain, 4.0));
                int id = domain.NewElement();
                var catchment = new TimeAreaCatchment(id)
                {
                    Label = "Catchment", TcInputType = TCInputTypeEnum.UserDefined, TimeAreaMethod = TimeAreaMethodEnum.Linear,
                    TimeMode = TimeModeType.MaximumFlow, RunoffCoefficient = 1.0, PerviousArea = 10.0,
                    InfiltrationMethod = new RunoffCoefficientInfiltrationMethod { RunoffCoefficient = 1.0 },
                };
                var tc = new TimeOfConcentrationCollection();
                ((UserDefinedTcMethod)tc.AddTcMethod(TcMethodTypeEnum.UserDefined)).Tc = 0.5;
                catchment.TimeOfConcentration = tc;
                model.Add(new DataHeader(DataType.FRMHYDTIMEAREA, id, id, "Catchment", string.Empty), catchment, CalculationType.Hydrograph);
                IDataHeader node = model.Add(new DataHeader(DataType.FRMNODEHYD, id, id, "Catchment", string.Empty), new HydrographNode(id), CalculationType.Unassigned);
                int outfallID = domain.NewElement();
                IDataHeader outfall = PondRoutingTests.Node(model, n => new OutfallNode(n, n, NodeType.JCT), DataType.FRMNODEOUT, "Outfall", outfallID);
                PondRoutingTests.Link(model, n => new AddLink(n, n), DataType.FRMLINKCOMBINE, "To outfall", node, outfall);

                model.Run(true, 1);

                var reader = new HHResultsFileReader(model.ResultsFile, domain.DataSet);
                Assert.True(reader.Open());
                var inflows = ((INodesFileSectionReader)reader.GetSectionOfType(OutputSectionType.Nodes)).ReadNodeFlowSummary(outfallID);
                reader.Close();

                // The storm's peak intensity is 1/3 in/h (at 12 h), over 10 acres about 3.4 cfs.
                Assert.InRange(inflows[0].PeakFlow, 3.0, 3.4);
            }
        }

        /// <summary>
        /// Runs the catchment that <paramref name="makeCatchment"/> gives (Tc 0.5 h; it may add what
        /// the catchment refers to) under the made 4 inch storm, draining to an outfall, and hands
        /// its results to <paramref name="read"/>.
        /// </summary>
        private static void RunCatchment(DomainModel domain, Func<SolverModel, int, UnitHydrographCatchmentBase> makeCatchment,
            Action<int, IUnitHydrographCatchmentFileSectionReader> read)
        {
            var model = new SolverModel(domain);
            PondRoutingTests.AddNetwork(model, Storm(domain, 4.0));

            int id = domain.NewElement();
            UnitHydrographCatchmentBase catchment = makeCatchment(model, id);
            var tc = new TimeOfConcentrationCollection();
            ((UserDefinedTcMethod)tc.AddTcMethod(TcMethodTypeEnum.UserDefined)).Tc = 0.5;
            catchment.TimeOfConcentration = tc;
            model.Add(new DataHeader(catchment.FormType, id, id, "Catchment", string.Empty), catchment, CalculationType.Hydrograph);
            IDataHeader node = model.Add(new DataHeader(DataType.FRMNODEHYD, id, id, "Catchment", string.Empty), new HydrographNode(id), CalculationType.Unassigned);
            IDataHeader outfall = PondRoutingTests.Node(model, n => new OutfallNode(n, n, NodeType.JCT), DataType.FRMNODEOUT, "Outfall");
            PondRoutingTests.Link(model, n => new AddLink(n, n), DataType.FRMLINKCOMBINE, "To outfall", node, outfall);

            model.Run(true, 1);

            var reader = new HHResultsFileReader(model.ResultsFile, domain.DataSet);
            Assert.True(reader.Open());
            read(id, (IUnitHydrographCatchmentFileSectionReader)reader.GetSectionOfType(OutputSectionType.Catchments));
            reader.Close();
        }

        /// <summary>
        /// A made 24-hour storm of the given depth: cumulative inches every half hour, with the
        /// intensity rising linearly to 12 h and falling back to zero at 24 h.
        /// </summary>
        internal static StormEvent Storm(DomainModel domain, double depth)
        {
            int id = domain.NewElement();
            var curve = new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.Hours, UnitConversionManager.UnitIndex.Inches, id, "24-hour storm",
                Guid.Empty, StormEventGroupTypeEnum.Rainfall, StormEventDepthTypeEnum.Cumulative, 10, 0, 0.5, 24);
            for (int i = 0; i <= 48; i++)
            {
                double t = i / 2.0;
                curve.Add(t, depth * (t <= 12 ? t * t / 288 : 1 - (24 - t) * (24 - t) / 288));
            }
            return new StormEvent(DataType.FRMRNFSTORM, id, id)
            {
                Label = "24-hour storm", Freq = "10", UserTag = "10yr", Frequency = 10, TotalDepth = depth, Depth = depth,
                Rainfall = curve, RainfallHeader = new DataHeader(DataType.FRMRNFTBL, id, id, "24-hour storm", string.Empty),
            };
        }
    }
}
