using System.Collections;
using System.IO;

using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Xunit;

namespace Syrofen.Calculations.GVFSolver.Tests
{
    public class SewerRoutingTests
    {
        private static GVFSewerNode SewerNode(int id, double baseFlow, double knownFlow)
        {
            GVFSewerNode node = new GVFSewerNode();
            node.HmiID = id;
            node.Label = "MH-" + id;
            node.KnownFlow = knownFlow;
            node.UnitCount = new double[] { baseFlow * 1000 };
            node.UnitBaseFlow = new double[] { baseFlow };
            node.SystemUnitCount = new double[1];
            node.SystemUnitBaseFlow = new double[1];
            node.SystemUnitFlow = new double[1];
            node.UnitPeakingFactor = new double[1];
            return node;
        }

        /// <summary>
        /// A SewerCAD network of the given elements set up for a steady run that writes its results to
        /// <paramref name="resultFile"/>: one population-based unit load, peaked by a constant factor of 2.0.
        /// </summary>
        private static GVFNetwork SteadyNetwork(ArrayList pipes, ArrayList nodes, GVFBoundary outfall, ArrayList diversions, ArrayList sewerNodes, string resultFile)
        {
            GVFExtremFlowSetting load = new GVFExtremFlowSetting();
            load.SewerUniteLoadType = SewerUniteLoadType.PopulationBased;
            load.SewerExtremFlowMethodType = SewerExtremFlowMethodType.Constant;
            load.Constant = 2.0;
            GVFCalOptions options = new GVFCalOptions(1);
            options.SewerRunMode = SewerRunMode.Steady;
            options.NumUnitLoad = 1;
            options.UnitLoad = new ArrayList { load };

            GVFNetwork network = new GVFNetwork();
            network.IsSewerCAD = true;
            network.Designer.GlobalConstraint = new Design.GlobalConstraint();
            network.SetNetwork(pipes, nodes, null, null, new ArrayList { outfall }, diversions, sewerNodes, null, options, resultFile);
            return network;
        }

        /// <summary>
        /// A sewer network routed steady, as the sewer engine runs it: loads are routed to the
        /// outfall of the subnetwork, then the profile is solved and the results file written.
        /// </summary>
        [Fact]
        public void SteadyRoutingCarriesPeakedSanitaryLoadsDownTheNetwork()
        {
            string resultFile = Path.GetTempFileName();
            try
            {
                ArrayList pipes = new ArrayList { StormNetworkTests.Pipe(21, 1, 3, 1.0, 100.0, 98.6), StormNetworkTests.Pipe(22, 2, 3, 1.0, 100.0, 98.6), StormNetworkTests.Pipe(23, 3, 4, 1.0, 98.5, 97.6) };
                ArrayList nodes = new ArrayList { StormNetworkTests.Manhole(1, 100.0, 108, 0, 0), StormNetworkTests.Manhole(2, 100.0, 108, 0, 200), StormNetworkTests.Manhole(3, 98.5, 107, 300, 100) };
                ArrayList sewerNodes = new ArrayList { SewerNode(1, 0.1, 0), SewerNode(2, 0.2, 0.05), SewerNode(3, 0, 0) };
                GVFBoundary outfall = StormNetworkTests.Outfall(BoundaryConditionTypeEnum.FreeOutfallType);

                GVFNetwork network = SteadyNetwork(pipes, nodes, outfall, new ArrayList(), sewerNodes, resultFile);
                network.SewerFlowRouting(outfall.HmiID);
                network.SewerProfile();

                // Base flows times the peaking factor, plus the known flow: 0.1 x 2, 0.2 x 2 + 0.05,
                // and (0.1 + 0.2) x 2 + 0.05 below MH-3, as the program's sewer reader reads them.
                SewerGravityOutputReader reader = new SewerGravityOutputReader();
                reader.Open(resultFile);
                try
                {
                    double[] expected = { 0.2, 0.45, 0.65 };
                    for (int i = 0; i < 3; i++)
                    {
                        GVFConduit pipe = (GVFConduit)network.PipeList[i];
                        Assert.Equal(expected[i], pipe.Discharge, 6);
                        Assert.Equal(expected[i], reader.GetDoubleResult(0, ElementResultType.Conduit, pipe.HmiID, "FlowOutResults_TotalFlowOut"), 5);
                        Assert.Equal(expected[i], reader.GetDoubleResult(0, ElementResultType.Conduit, pipe.HmiID, "SystemFlowResults_SystemInflow"), 5);
                    }
                    Assert.Equal(0.65, reader.GetDoubleResult(0, ElementResultType.Boundary, outfall.HmiID, "FlowOutResults_TotalFlowOut"), 5);
                    Assert.Equal(0.65, reader.GetDoubleResult(0, ElementResultType.Boundary, outfall.HmiID, "SystemFlowResults_SystemInflow"), 5);
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                File.Delete(resultFile);
            }
        }

        /// <summary>
        /// The same steady network with an overflow from MH-3 to the outfall that starts only above
        /// 1.0 (so it diverts nothing of the 0.65): a network with a diversion is routed in several
        /// passes, and the outfall still takes 0.65 once.
        /// </summary>
        [Fact]
        public void SteadyRoutingWithADiversionCountsTheOutfallFlowOnce()
        {
            ArrayList pipes = new ArrayList { StormNetworkTests.Pipe(21, 1, 3, 1.0, 100.0, 98.6), StormNetworkTests.Pipe(22, 2, 3, 1.0, 100.0, 98.6), StormNetworkTests.Pipe(23, 3, 4, 1.0, 98.5, 97.6) };
            ArrayList nodes = new ArrayList { StormNetworkTests.Manhole(1, 100.0, 108, 0, 0), StormNetworkTests.Manhole(2, 100.0, 108, 0, 200), StormNetworkTests.Manhole(3, 98.5, 107, 300, 100) };
            ArrayList sewerNodes = new ArrayList { SewerNode(1, 0.1, 0), SewerNode(2, 0.2, 0.05), SewerNode(3, 0, 0) };
            GVFBoundary outfall = StormNetworkTests.Outfall(BoundaryConditionTypeEnum.FreeOutfallType);

            GVFDiversion overflow = new GVFDiversion();
            overflow.HmiID = 31;
            overflow.UpstreamNodeID = 3;
            overflow.DnstreamNodeID = outfall.HmiID;
            overflow.NetOutID = outfall.HmiID;
            overflow.UnitBaseFlow = new double[1];
            overflow.UnitCount = new double[1];
            overflow.EPSFlow = new double[1];
            overflow.EPSFixedFlow = new double[1];
            overflow.RatingCurve = new ArrayList { new Syrofen.Support.NumericalMethods.Point(0, 0), new Syrofen.Support.NumericalMethods.Point(1.0, 0), new Syrofen.Support.NumericalMethods.Point(2.0, 0.5) };
            ((GVFSewerNode)sewerNodes[2]).HasDiversionOut = true;
            ((GVFSewerNode)sewerNodes[2]).DiversionOutIndex.Add(0);

            string resultFile = Path.GetTempFileName();
            GVFNetwork network = SteadyNetwork(pipes, nodes, outfall, new ArrayList { overflow }, sewerNodes, resultFile);
            network.SewerFlowRouting(outfall.HmiID);
            File.Delete(resultFile);

            Assert.Equal(0.65, ((GVFConduit)network.PipeList[2]).Discharge, 6);
            Assert.Equal(0.65, outfall.Discharge, 6);
        }

        /// <summary>
        /// The same network routed over a two-hour extended period (hourly hydrology and hydraulic steps), as a
        /// sewer or storm EPS run routes each subnetwork: the free outfall's hydrograph record holds the known
        /// flows reaching it at each step and its level (it has no grade series of a wet well).
        /// </summary>
        [Fact]
        public void ExtendedPeriodRoutingWritesTheFreeOutfallsHydrograph()
        {
            string resultFile = Path.Combine(Path.GetTempPath(), "084eps-" + System.Guid.NewGuid().ToString("N") + ".out");
            ArrayList pipes = new ArrayList { StormNetworkTests.Pipe(21, 1, 3, 1.0, 100.0, 98.6), StormNetworkTests.Pipe(22, 2, 3, 1.0, 100.0, 98.6), StormNetworkTests.Pipe(23, 3, 4, 1.0, 98.5, 97.6) };
            ArrayList nodes = new ArrayList { StormNetworkTests.Manhole(1, 100.0, 108, 0, 0), StormNetworkTests.Manhole(2, 100.0, 108, 0, 200), StormNetworkTests.Manhole(3, 98.5, 107, 300, 100) };
            ArrayList sewerNodes = new ArrayList { SewerNode(1, 0, 0.1), SewerNode(2, 0, 0.05), SewerNode(3, 0, 0) };
            GVFBoundary outfall = StormNetworkTests.Outfall(BoundaryConditionTypeEnum.FreeOutfallType);
            outfall.HydraulicGradeLine = 97.5;
            GVFCalOptions options = new GVFCalOptions(1);
            options.SewerRunMode = SewerRunMode.EPS;
            options.CalDurationTime = 2.0;
            options.HydrologyTimeStep = 1.0;
            options.HydraulicTimeStep = 1.0;
            options.UnitLoad = new ArrayList();

            GVFNetwork network = new GVFNetwork();
            network.IsSewerCAD = true;
            network.SetNetwork(pipes, nodes, null, null, new ArrayList { outfall }, new ArrayList(), sewerNodes, null, options, resultFile);
            network.SewerFlowRouting(outfall.HmiID);
            try
            {
                for (int t = 0; t < 3; t++)
                {
                    Assert.Equal(0.15, network.HydrographResultsManager.GetFloatResult(t, OutputReader.HydrographElementResultType.Boundary, outfall.HmiID, "FlowOutResults_TotalFlowOut"), 5);
                    Assert.Equal(97.5, network.HydrographResultsManager.GetFloatResult(t, OutputReader.HydrographElementResultType.Boundary, outfall.HmiID, "EPSRendatia"), 5);
                }
            }
            finally
            {
                network.HydrographResultsManager.Close();
                foreach (string file in Directory.GetFiles(Path.GetTempPath(), Path.GetFileNameWithoutExtension(resultFile) + "*"))
                    File.Delete(file);
            }
        }
    }
}
