using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.Volumes;
using Syrofen.Calculations.HHSolver.Domain.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Network;
using Syrofen.Calculations.HHSolver.Domain.Network.Links;
using Syrofen.Calculations.HHSolver.Domain.Network.Nodes;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain.StormSewer;
using Xunit;

namespace Syrofen.Calculations.HHSolver.Tests
{
    public class PondRoutingTests
    {
        /// <summary>
        /// A made inflow hydrograph (a triangle, 20 cfs at 2 h over 6 h) goes into a pond whose
        /// composite outlet is a standpipe riser spilling into a culvert; the routed pond's peak
        /// outflow and peak stage are read back from the results file with the 089 reader.
        /// </summary>
        [Fact]
        public void PondWithRiserAndCulvertAttenuatesTheInflow()
        {
            using (var domain = new DomainModel())
            {
                var model = new SolverModel(domain);
                AddNetwork(model);
                IDataHeader inflowNode = AddInflow(model, 20.0);
                int pondID;
                IDataHeader pond = AddPond(model, out pondID);
                IDataHeader outfall = Node(model, id => new OutfallNode(id, id, NodeType.JCT), DataType.FRMNODEOUT, "Outfall");
                Link(model, id => new AddLink(id, id), DataType.FRMLINKCOMBINE, "To pond", inflowNode, pond);

                int outletID = domain.NewElement();
                var outlet = new CompositeOutletStructure(outletID, outletID) { Label = "Outlet" };
                outlet.Add(new StandPipeRiserStructure(outletID, outletID, 1) { OutletID = "R1", DownstreamOutletID = "C1", Direction = OutletDirectionType.Forward, InvertElevation = 104.0, Diameter = 2.0, WeirCoefficient = 3.0, OrificeCoefficient = 0.6 });
                outlet.Add(new CircularCulvertStructure(outletID, outletID, 2) { OutletID = "C1", DownstreamOutletID = "TW", Direction = OutletDirectionType.Forward, Diameter = 1.5, NumberOfBarrels = 1, UpstreamInvert = 100.0, DownstreamInvert = 99.5, Length = 50.0, ManningsN = 0.013, Ke = 0.5, Kr = 0.5, EquationForm = 1, K = 0.0098, M = 2.0, C = 0.0398, Y = 0.67, T1 = 1.0, T2 = 1.2, SlopeCorrection = -0.5, ConvergenceTolerance = 0.001 });
                var headwater = (Headwater)outlet.Headwater;
                headwater.Minimum = 100.0; headwater.Increment = 0.5; headwater.Maximum = 110.0;
                ((Tailwater)outlet.Tailwater).TailwaterType = TailwaterTypeEnum.NoTailwater;
                ((TailwaterTolerances)outlet.Tailwater.Tolerances).SetTolerances(30, 0.01, 0.5, 0.01, 0.5, 0.001, 10.0);
                IDataHeader outletHeader = model.Add(new DataHeader(DataType.FRMOUTLETS, outletID, outletID, "Outlet", string.Empty), outlet, CalculationType.Outlet);
                Link(model, id => new OutletLink(id, id) { OutletStructure = outletHeader }, DataType.FRMLINKOTL, "Pond outlet", pond, outfall);

                double peakOut, peakStage, volumeIn = 0, volumeOut = 0;
                IList<IOutletStructureRatingTableRow> rating = null, culvertRating = null;
                RunAndReadPeaks(model, pondID, out peakOut, out peakStage, out _, (reader, ponds) =>
                {
                    volumeIn = ponds.GetHYGVolumeIn(pondID); volumeOut = ponds.GetHydrographVolumeOut(pondID);
                    var outlets = (IOutletStructureFileSectionReader)reader.GetSectionOfType(OutputSectionType.OutletStructures);
                    rating = outlets.ReadCompositeRatingTable(outletID)[0].RatingCurve;
                    culvertRating = outlets.ReadStructureRatingTable(outletID, 1)[0].RatingCurve;
                });

                // The pond fills above the riser crest and the outflow is attenuated below the
                // 20 cfs inflow peak; at the peak stage it is what the composite rating gives.
                Assert.InRange(peakStage, 104.0, 110.0);
                Assert.InRange(peakOut, 1.0, 19.0);
                int k = 0;
                while (rating[k + 1].PondWaterSurfaceElevation < peakStage) k++;
                double rated = rating[k].Flow + (peakStage - rating[k].PondWaterSurfaceElevation) / 0.5 * (rating[k + 1].Flow - rating[k].Flow);
                Assert.Equal(rated, peakOut, 1);
                // The riser spills into the culvert, so the culvert carries the whole outflow.
                Assert.Equal(rating[rating.Count - 1].Flow, culvertRating[culvertRating.Count - 1].Flow, 3);
                // All but the 44,000 cubic feet below the crest leaves the pond.
                Assert.Equal(216000.0, volumeIn, 0);
                Assert.InRange(volumeOut, volumeIn - 44000 - 500, volumeIn - 44000 + 500);
            }
        }

        /// <summary>
        /// A pond that no link leaves: the engine routes it as a retention pond and says so.
        /// </summary>
        [Fact]
        public void PondWithNoOutletIsAReportedRetentionPond()
        {
            using (var domain = new DomainModel())
            {
                var model = new SolverModel(domain);
                AddNetwork(model);
                IDataHeader inflowNode = AddInflow(model, 20.0);
                int pondID;
                IDataHeader pond = AddPond(model, out pondID);
                Link(model, id => new AddLink(id, id), DataType.FRMLINKCOMBINE, "To pond", inflowNode, pond);

                double peakOut, peakStage;
                IList<Syrofen.Support.User.ICalculationUserNotification> warnings = null;
                RunAndReadPeaks(model, pondID, out peakOut, out peakStage, out _, (reader, ponds) =>
                    warnings = ((ICalculationMessagesFileSectionReader)reader.GetSectionOfType(OutputSectionType.CalculationMessages)).ReadWarningMessages());

                // The 216,000 cubic feet of inflow fill the 170,000 cubic feet pond to its top with
                // nothing let out, and the engine warns that the basin's volume is insufficient.
                Assert.Equal(0.0, peakOut);
                Assert.Equal(110.0, peakStage, 3);
                Assert.Contains(warnings, w => w.MessageKey == WarningMessageKeys.DETENTION_BASIN_INSUFF_VOLUME.ToString() && w.Level == Syrofen.Support.User.NotificationLevel.Warning);
            }
        }

        /// <summary>
        /// A trapezoidal basin 0.8 ft deep tabulated at a 1 ft increment: its stage-storage table
        /// runs from the bottom to the top, so the 5,400 cubic feet of inflow stand in the basin
        /// below its top.
        /// </summary>
        [Fact]
        public void ShallowTrapezoidalPondStoresItsInflowBelowTheTop()
        {
            using (var domain = new DomainModel())
            {
                var model = new SolverModel(domain);
                AddNetwork(model);
                IDataHeader inflowNode = AddInflow(model, 0.5);
                int pondID;
                IDataHeader pond = AddPond(model, out pondID, id => new TrapezoidalVolume(id, id)
                {
                    BottomElevation = 100.0, TopElevation = 100.8, VerticalIncrement = 1.0,
                    BottomLength = 90.0, BottomWidth = 90.0, TopLength = 100.0, TopWidth = 100.0, WidthOffset = 5.0, LengthOffset = 5.0, VoidSpace = 100
                });
                Link(model, id => new AddLink(id, id), DataType.FRMLINKCOMBINE, "To pond", inflowNode, pond);

                double peakStage, peakStorage;
                RunAndReadPeaks(model, pondID, out _, out peakStage, out peakStorage);

                // The basin holds 0.8/3 (8,100 + 10,000 + 9,000) = 7,227 cubic feet in all.
                Assert.InRange(peakStorage, 5400.0 - 500, 5400.0);
                Assert.InRange(peakStage, 100.5, 100.7);
            }
        }

        /// <summary>
        /// A planimeter table whose top row, above the last measured contour, has no reading: the
        /// row takes the area of the contour below it, so the 16,200 cubic feet of inflow rise
        /// above that contour to a finite stage.
        /// </summary>
        [Fact]
        public void PlanimeterRowAboveTheLastContourStoresTheInflow()
        {
            using (var domain = new DomainModel())
            {
                var model = new SolverModel(domain);
                AddNetwork(model);
                IDataHeader inflowNode = AddInflow(model, 1.5);
                int pondID;
                IDataHeader pond = AddPond(model, out pondID, id =>
                {
                    var planimeter = new PlanimeterVolume(id, id) { Scale = 10.0, VoidSpace = 100 };
                    planimeter.Planimeter.Add(100.0, 81.0);
                    planimeter.Planimeter.Add(101.0, 100.0);
                    planimeter.Planimeter.Add(102.0, 0.0);
                    return planimeter;
                });
                Link(model, id => new AddLink(id, id), DataType.FRMLINKCOMBINE, "To pond", inflowNode, pond);

                double peakStage, peakStorage;
                RunAndReadPeaks(model, pondID, out _, out peakStage, out peakStorage);

                // 9,033 cubic feet fill the basin to 101 ft; above it the area stays 10,000 sq ft.
                Assert.InRange(peakStorage, 16200.0 - 1000, 16200.0);
                Assert.InRange(peakStage, 101.0 + (peakStorage - 9033) / 10000 - 0.05, 101.0 + (peakStorage - 9033) / 10000 + 0.05);
            }
        }

        /// <summary>
        /// Runs the model and reads the pond's peak outflow, stage and storage back from the results
        /// file with the 089 reader; <paramref name="readMore"/>, where a test gives it, reads what else
        /// the test checks from the open reader and its pond section.
        /// </summary>
        internal static void RunAndReadPeaks(SolverModel model, int pondID, out double peakOut, out double peakStage, out double peakStorage,
            Action<HHResultsFileReader, IPondFileSectionReader> readMore = null)
        {
            model.Run(true, 1);

            var reader = new HHResultsFileReader(model.ResultsFile, model.Domain.DataSet);
            Assert.True(reader.Open());
            var ponds = (IPondFileSectionReader)reader.GetSectionOfType(OutputSectionType.Ponds);
            peakOut = ponds.GetPeakOutflow(pondID);
            peakStage = ponds.GetPeakElevation(pondID);
            peakStorage = ponds.GetPeakStorage(pondID);
            if (readMore != null)
                readMore(reader, ponds);
            reader.Close();
        }

        /// <summary>The network of the run (the scenario) and a storm event without rainfall.</summary>
        internal static void AddNetwork(SolverModel model, StormEvent storm = null)
        {
            int id = model.Domain.ScenarioID;
            var network = new HHNetworkConfiguration(id) { tHYGstep = 360, ICPRtimeStep = 360, ICPRtimeEnd = 30 * 3600, StoreHydrographs = true, StoreNetworkSummary = true, MinimumTc = 300 };
            model.Add(new DataHeader(DataType.FRMCOMPUTE, id, id, "Network", string.Empty), network, CalculationType.Network);
            model.Provide(DataType.OUTERR, 0, 0, storm ?? new StormEvent(DataType.FRMRNFSTORM, 0, 0));
        }

        /// <summary>A triangular inflow hydrograph (every 10 min over 6 h) with its hydrograph node.</summary>
        internal static IDataHeader AddInflow(SolverModel model, double peak)
        {
            int id = model.Domain.NewElement();
            int hydrographID = model.Domain.NewElement();
            var hydrograph = new Hydrograph(hydrographID, hydrographID, 0, 600, 21600, "Inflow");
            for (int i = 0; i <= 36; i++)
            {
                double hours = i / 6.0;
                hydrograph.Series.Add(i * 600.0, hours <= 2 ? peak * hours / 2 : Math.Max(0, peak * (6 - hours) / 4));
            }
            model.Provide(DataType.FRMHYDTBL, hydrographID, hydrographID, hydrograph);
            var queue = new HydrographQueue(id, "Inflow") { Hydrograph = new DataHeader(DataType.FRMHYDTBL, hydrographID, hydrographID, "Inflow", string.Empty) };
            model.Add(new DataHeader(DataType.FRMHYDQUE, id, id, "Inflow", string.Empty), queue, CalculationType.Hydrograph);
            return model.Add(new DataHeader(DataType.FRMNODEHYD, id, id, "Inflow", string.Empty), new HydrographNode(id) { FormHYGque = queue.Hydrograph }, CalculationType.Unassigned);
        }

        /// <summary>
        /// A pond node over an elevation-volume table (100 ft to 110 ft, cubic feet), or over the
        /// volume that <paramref name="makeVolume"/> gives.
        /// </summary>
        internal static IDataHeader AddPond(SolverModel model, out int id, Func<int, VolumeBase> makeVolume = null)
        {
            int volumeID = model.Domain.NewElement();
            VolumeBase volume;
            if (makeVolume != null)
                volume = makeVolume(volumeID);
            else
            {
                var table = new ElevationVolumeVolume(volumeID, volumeID) { VoidSpace = 100 };
                double[] cumulative = { 0, 8000, 18000, 30000, 44000, 60000, 78000, 98000, 120000, 144000, 170000 };
                for (int i = 0; i < cumulative.Length; i++)
                    table.ElevationVolume.Add(100.0 + i, cumulative[i]);
                volume = table;
            }
            IDataHeader volumeHeader = model.Add(new DataHeader(volume.FormType, volumeID, volumeID, "Pond volume", string.Empty), volume, CalculationType.Volume);
            int pondID = model.Domain.NewElement();
            id = pondID;
            return Node(model, n => new PondNode(n, n) { VolumeHeader = volumeHeader, StartingWSElevation = 100.0 }, DataType.FRMNODEPOND, "Pond", pondID);
        }

        internal static IDataHeader Node(SolverModel model, Func<int, IHHElement> node, DataType form, string label, int id = 0)
        {
            if (id == 0) id = model.Domain.NewElement();
            return model.Add(new DataHeader(form, id, id, label, string.Empty), node(id), CalculationType.Unassigned);
        }

        internal static void Link(SolverModel model, Func<int, NetworkLinkBase> make, DataType form, string label, IDataHeader upstream, IDataHeader downstream)
        {
            int id = model.Domain.NewElement();
            NetworkLinkBase link = make(id);
            link.UpstreamNode = upstream;
            link.DownstreamNode = downstream;
            model.Add(new DataHeader(form, id, id, label, string.Empty), link, CalculationType.Unassigned);
        }
    }
}
