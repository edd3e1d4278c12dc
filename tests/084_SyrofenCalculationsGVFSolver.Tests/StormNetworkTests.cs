using System;
using System.Collections;
using System.IO;

using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Calculations.GVFSolver.Tests
{
    /// <summary>
    /// A storm network built the way the storm-sewer data loaders build it: two catchments
    /// (rational runoff) drained by two inlets at MH-1 and MH-2, pipes P-1 and P-2 into MH-3 and
    /// P-3 from MH-3 to the free outfall O-1, under a constant 4 in/h storm.
    /// </summary>
    public class StormNetworkTests
    {
        internal static GVFConduit Pipe(int id, int start, int stop, double diameter, double upInvert, double downInvert)
        {
            GVFConduit pipe = new GVFConduit();
            pipe.HmiID = id;
            pipe.Label = "P-" + (id - 20);
            pipe.StartNodeID = start;
            pipe.StopNodeID = stop;
            pipe.ConduitSection = new CircularSection(diameter);
            pipe.ConduitShape = ConduitShapeEnum.CircularConduitType;
            pipe.ConduitSection.Roughness = 0.013;
            pipe.ConduitSection.FrictionMethod = Mannings.Instance;
            pipe.ConduitSection.KinematicViscosity = 1.217e-5;
            pipe.StartInvertElevation = upInvert;
            pipe.StopInvertElevation = downInvert;
            pipe.Length = 300;
            pipe.ConduitSection.ChannelSlope = (upInvert - downInvert) / pipe.Length;
            pipe.NumOfBarres = 1;
            pipe.LocalConstraint = new Design.ConduitLocalConstraint();
            return pipe;
        }

        internal static GVFManhole Manhole(int id, double invert, double rim, double x, double y)
        {
            GVFManhole manhole = new GVFManhole();
            manhole.HmiID = id;
            manhole.Label = "MH-" + id;
            manhole.InvertElevation = invert;
            manhole.RimElevation = rim;
            manhole.GroundElevation = rim;
            manhole.X = x;
            manhole.Y = y;
            manhole.HeadLossType = (int)StructureHeadlossMethod.StandardCoefficient;
            manhole.HeadLossCoe = 0.5;
            manhole.NodeConstraint = new Design.NodeLocalConstraint();
            return manhole;
        }

        /// <summary>An inlet capturing all its flow, or (id -1) the plain manhole's entry.</summary>
        internal static GVFInlet Inlet(int id, GVFCatchment catchment)
        {
            GVFInlet inlet = new GVFInlet();
            inlet.HmiID = id;
            inlet.InterceptGutter = new GVFGutter();
            inlet.aInletMethod = InletMethod.Percentage;
            inlet.PercentCapacity = 100;
            inlet.InletLoc = InletLoc.InSag;
            if (catchment != null)
            {
                inlet.Label = "I-" + id;
                inlet.InletArea = catchment.Area;
                inlet.InletRationaC = catchment.RationalC;
                inlet.InletTc = catchment.Tc;
                inlet.TotalInletCA = catchment.Area * catchment.RationalC;
                inlet.SystemCA = inlet.TotalInletCA;
            }
            return inlet;
        }

        /// <summary>The outfall O-1 as the outfall loader reads it: its elevation is the ground's.</summary>
        internal static GVFBoundary Outfall(BoundaryConditionTypeEnum boundaryType)
        {
            GVFBoundary outfall = new GVFBoundary();
            outfall.HmiID = 4;
            outfall.Label = "O-1";
            outfall.Invert = 97.5;
            outfall.GroundElevation = 105;
            outfall.OutfallElevation = 105;
            outfall.aBoundaryType = boundaryType;
            outfall.X = 600;
            outfall.Y = 100;
            outfall.NodeConstraint = new Design.NodeLocalConstraint();
            outfall.SystemUnitBaseFlow = new double[1];
            outfall.SystemUnitCount = new double[1];
            return outfall;
        }

        internal static GVFCatchment Catchment(int id, int node, double area, double c)
        {
            GVFCatchment catchment = new GVFCatchment();
            catchment.HmiID = id;
            catchment.Label = "CM-" + id;
            catchment.DischargingNodeID = node;
            catchment.Area = area;
            catchment.RationalC = c;
            catchment.Tc = 10;
            return catchment;
        }

        internal static GVFNetwork StormNetwork(RunMode runMode, double outletDiameter, GVFBoundary outfall, string resultFile)
        {
            GVFCatchment cm1 = Catchment(11, 1, 2.0, 0.6);
            GVFCatchment cm2 = Catchment(12, 2, 1.5, 0.8);
            ArrayList pipes = new ArrayList { Pipe(21, 1, 3, 1.5, 100.0, 98.6), Pipe(22, 2, 3, 1.5, 100.0, 98.6), Pipe(23, 3, 4, outletDiameter, 98.5, 97.6) };
            ArrayList nodes = new ArrayList { Manhole(1, 100.0, 108, 0, 0), Manhole(2, 100.0, 108, 0, 200), Manhole(3, 98.5, 107, 300, 100) };
            ArrayList inlets = new ArrayList { Inlet(1, cm1), Inlet(2, cm2), Inlet(-1, null) };

            IDFRainfallTimeSeries rain = new IDFRainfallTimeSeries(UnitConversionManager.UnitIndex.Minutes, UnitConversionManager.UnitIndex.InchesPerHour);
            rain.Add(5, 4.0);
            rain.Add(60, 4.0);

            GVFCalOptions options = new GVFCalOptions(1);
            options.RunMode = runMode;
            GVFNetwork network = new GVFNetwork();
            network.Designer.GlobalConstraint = new Design.GlobalConstraint();
            network.Designer.GlobalConstraint.InletGlobalConstraint.MaxSpreadInSag = 8;
            network.SetNetwork(pipes, nodes, inlets, new ArrayList { cm1, cm2 }, new ArrayList { outfall }, new ArrayList(), new ArrayList(),
                rain, options, resultFile);
            return network;
        }

        /// <summary>
        /// The storm run loads the rational flows (Q = 1.008 C i A), solves each conduit's profile
        /// from the outfall up and writes the results file, which the program's GVF output reader
        /// reads back: the flow and the grades at both ends of every conduit. P-3 runs on a mild
        /// slope to a free outfall: an M2 profile from normal depth at its upstream end to critical
        /// depth at the outfall.
        /// </summary>
        [Fact]
        public void StormRunGivesRationalFlowsAndGradesAtBothEndsOfEachConduit()
        {
            string resultFile = Path.GetTempFileName();
            try
            {
                GVFNetwork network = StormNetwork(RunMode.Analysis, 2.0, Outfall(BoundaryConditionTypeEnum.FreeOutfallType), resultFile);
                network.StormRun();

                GVFConduit p1 = (GVFConduit)network.PipeList[0];
                GVFConduit p3 = (GVFConduit)network.PipeList[2];
                Assert.Equal(1.008 * 0.6 * 4.0 * 2.0, p1.Discharge, 6);
                Assert.Equal(1.008 * 4.0 * (0.6 * 2.0 + 0.8 * 1.5), p3.Discharge, 6);
                // Manning by hand for P-3 (D 2 ft, n 0.013, S 0.003, Q 9.6768 cfs): yn = 1.3298 ft.
                Assert.Equal(1.3298, p3.NormalDepth, 3);
                Assert.Equal(98.5 + 1.3298, p3.StartInvertElevation + p3.DepthIn, 3);
                Assert.Equal(97.6 + p3.CriticalDepth, p3.StopInvertElevation + p3.DepthOut, 3);
                // Upstream of MH-3 the grade is raised by the structure loss over P-3's inlet.
                Assert.True(p1.StopInvertElevation + p1.DepthOut > p3.StartInvertElevation + p3.DepthIn);

                GVFResultReader.GVFOutputReader reader = new GVFResultReader.GVFOutputReader();
                reader.Open(resultFile);
                try
                {
                    foreach (GVFConduit pipe in network.PipeList)
                    {
                        Assert.Equal(pipe.Discharge, reader.GetDoubleResult(0, StormSewer.OutputReader.ElementResultType.Conduit, pipe.HmiID, "GVFConduitResults_Flow"), 4);
                        Assert.Equal(pipe.StartInvertElevation + pipe.DepthIn, reader.GetDoubleResult(0, StormSewer.OutputReader.ElementResultType.Conduit, pipe.HmiID, "GVFConduitResults_HydraulicGradeIn"), 3);
                        Assert.Equal(pipe.StopInvertElevation + pipe.DepthOut, reader.GetDoubleResult(0, StormSewer.OutputReader.ElementResultType.Conduit, pipe.HmiID, "GVFConduitResults_HydraulicGradeOut"), 3);
                        // The bounding grade names give a conduit its own record's grades, not a node's columns.
                        Assert.Equal(pipe.StopInvertElevation + pipe.DepthOut, reader.GetDoubleResult(0, StormSewer.OutputReader.ElementResultType.Conduit, pipe.HmiID, "BoundingHydraulicGradeResults_HydraulicGradeLineOut"), 3);
                    }
                    Assert.True(((StormSewer.OutputReader.GravityOutputFooterReader)reader.Footer).IsConverged);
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
        /// A user-defined tailwater (the outfall's elevation) above the outlet pipe's crown is
        /// where P-3's profile starts; the free outfall above starts at critical depth instead.
        /// </summary>
        [Fact]
        public void TailwaterOutfallStartsTheProfileAtItsElevation()
        {
            string resultFile = Path.GetTempFileName();
            try
            {
                GVFBoundary outfall = Outfall(BoundaryConditionTypeEnum.UserDefinedTwType);
                outfall.OutfallElevation = 100.5;
                GVFNetwork network = StormNetwork(RunMode.Analysis, 2.0, outfall, resultFile);
                network.StormRun();

                GVFConduit p3 = (GVFConduit)network.PipeList[2];
                Assert.Equal(100.5, p3.StopInvertElevation + p3.DepthOut, 3);
                Assert.Equal(100.5, outfall.HydraulicGradeLine, 3);
            }
            finally
            {
                File.Delete(resultFile);
            }
        }

        /// <summary>
        /// A normal-depth outfall does not hold P-3 full at its crown; a crown outfall starts P-3's
        /// profile at the crown.
        /// </summary>
        [Fact]
        public void NormalDepthOutfallIsNotHeldAtTheOutletPipesCrown()
        {
            string resultFile = Path.GetTempFileName();
            try
            {
                GVFBoundary outfall = Outfall(BoundaryConditionTypeEnum.BoundaryNormalType);
                GVFNetwork network = StormNetwork(RunMode.Analysis, 2.0, outfall, resultFile);
                network.StormRun();

                GVFConduit p3 = (GVFConduit)network.PipeList[2];
                Assert.True(p3.StopInvertElevation + p3.DepthOut < 97.6 + 2.0);

                network = StormNetwork(RunMode.Analysis, 2.0, Outfall(BoundaryConditionTypeEnum.Crown), resultFile);
                network.StormRun();
                p3 = (GVFConduit)network.PipeList[2];
                Assert.Equal(97.6 + 2.0, p3.StopInvertElevation + p3.DepthOut, 3);
            }
            finally
            {
                File.Delete(resultFile);
            }
        }
    }
}
