/*
 * Builds a one-pipe storm-sewer model in a fresh SQLite file, runs the gradually-varied-flow
 * solver in design mode on a matching in-memory network, and checks that the chosen size is
 * written back to the model's conduit. The model supplies element IDs for the manhole, conduit and
 * catalog entry, and the network objects reuse them so the writer can match results to elements.
 * The order matters: create and open the source, add the data set type, build the network, set
 * constraints and catalog sizes, run, then write.
 */
using System;
using System.Collections;
using System.IO;

using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.HHSolver.Domain.Rainfall.IDF;
using Syrofen.Calculations.StormSewer.Design;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Calculations.StormSewer.Tests
{
    /// <summary>
    /// A storm-sewer model (139's schema, on SQLite) designed by the gradually-varied-flow solver
    /// and the design written back into the model: one catchment drained at MH-1, its conduit too
    /// small for the flow, a free outfall, and a catalog of circular sizes.
    /// </summary>
    public class DesignResultTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder under the temp path, named by a new GUID, so no two
        /// runs share a model file.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "103-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            // Closing comes first so the model file inside the folder is released before the
            // folder is deleted recursively.
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        [Fact]
        public void DesignOfAConduitTooSmallIsWrittenToTheModelAsItsCatalogSize()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model103.sqlite"));
            source.Create();
            source.Open();
            // The data set type is added between BeginSchemaEdit and EndSchemaEdit, and the data
            // set is read only after the edit ends.
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            IDomainElementManager conduits = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            int conduit = conduits.Add();
            // The catalog entry's ID goes on every catalog size below, and the shape set on the
            // next line marks the entry as a circular pipe.
            int catalog = dataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager).Add();
            ((IEditField)dataSet.FieldManager.SupportElementField("CatalogConduitShape", (int)SupportElementType.CatalogConduitElementManager)).SetValue(catalog, (int)CatalogConduitShapeEnum.CircularPipe);

            // The network as the loaders give it (feet): 2 ac at C 0.6 under 4 in/h, 4.84 cfs on a
            // 0.0047 slope in a 12 in pipe; 15 in carries 4.4 cfs full by Manning, 18 in enough.
            GVFConduit pipe = new GVFConduit { HmiID = conduit, Label = "P-1", StartNodeID = manhole, StopNodeID = 4, Length = 300, NumOfBarres = 1 };
            // The starting diameter is 1.0 ft (12 in), the smallest catalog size.
            pipe.ConduitSection = new CircularSection(1.0);
            pipe.ConduitShape = ConduitShapeEnum.CircularConduitType;
            pipe.ConduitSection.Roughness = 0.013;
            pipe.ConduitSection.FrictionMethod = Mannings.Instance;
            pipe.ConduitSection.KinematicViscosity = 1.217e-5;
            pipe.StartInvertElevation = 100.0;
            pipe.StopInvertElevation = 98.6;
            // The slope comes from the two inverts: (100 - 98.6) / 300 ≈ 0.00467.
            pipe.ConduitSection.ChannelSlope = 1.4 / 300;
            // DesignConduit is the flag that lets the designer resize this conduit.
            pipe.LocalConstraint = new ConduitLocalConstraint { DesignConduit = true };
            GVFManhole node = new GVFManhole { HmiID = manhole, Label = "MH-1", InvertElevation = 100.0, RimElevation = 108, GroundElevation = 108 };
            node.HeadLossType = (int)StructureHeadlossMethod.StandardCoefficient;
            node.HeadLossCoe = 0.5;
            node.NodeConstraint = new NodeLocalConstraint();
            GVFCatchment catchment = new GVFCatchment { HmiID = 11, Label = "CM-1", DischargingNodeID = manhole, Area = 2.0, RationalC = 0.6, Tc = 10 };
            // The inlet reuses the manhole's ID, which places it at MH-1.
            GVFInlet inlet = new GVFInlet { HmiID = manhole, Label = "I-1", InterceptGutter = new GVFGutter(), aInletMethod = InletMethod.Percentage, PercentCapacity = 100, InletLoc = InletLoc.InSag, LocalConstraint = new InletLocalConstraint() };
            inlet.InletArea = 2.0;
            inlet.InletRationaC = 0.6;
            inlet.InletTc = 10;
            // Both CA values are area times runoff coefficient, 2.0 × 0.6 = 1.2.
            inlet.TotalInletCA = 1.2;
            inlet.SystemCA = 1.2;
            // The outfall's ID 4 is the pipe's StopNodeID, and its invert of 97.5 lies below the
            // pipe's stop invert of 98.6.
            GVFBoundary outfall = new GVFBoundary { HmiID = 4, Label = "O-1", Invert = 97.5, GroundElevation = 105, OutfallElevation = 105, aBoundaryType = BoundaryConditionTypeEnum.FreeOutfallType, X = 300 };
            outfall.NodeConstraint = new NodeLocalConstraint();
            outfall.SystemUnitBaseFlow = new double[1];
            outfall.SystemUnitCount = new double[1];
            // The intensity is a flat 4 in/h from 5 to 60 min, so the 10 min time of concentration
            // reads 4 in/h.
            IDFRainfallTimeSeries rain = new IDFRainfallTimeSeries(UnitConversionManager.UnitIndex.Minutes, UnitConversionManager.UnitIndex.InchesPerHour);
            rain.Add(5, 4.0);
            rain.Add(60, 4.0);
            GVFCalOptions options = new GVFCalOptions(1);
            options.RunMode = RunMode.Design;
            GVFNetwork network = new GVFNetwork();
            network.Designer.GlobalConstraint = new GlobalConstraint();
            network.Designer.GlobalConstraint.InletGlobalConstraint.MaxSpreadInSag = 8;
            network.SetNetwork(new ArrayList { pipe }, new ArrayList { node }, new ArrayList { inlet }, new ArrayList { catchment }, new ArrayList { outfall },
                new ArrayList(), new ArrayList(), rain, options, Path.Combine(folder, "design.out"));
            // The conduit constraints are set after SetNetwork but before StormRun, so the run
            // sees these values.
            ConduitGlobalConstraint constraint = network.Designer.GlobalConstraint.ConduitGlobalConstraint;
            constraint.MinCover = 1.0;
            constraint.MaxCover = 20.0;
            constraint.MinSlope = 0.001;
            constraint.MaxSlope = 0.1;
            constraint.MinVelocity = 0.1;
            constraint.MaxVelocity = 20;
            constraint.PercentageFull = 100;
            IList sizes = new ArrayList();
            // Each label is the diameter in inches: 1.0 → "12 in", 1.25 → "15 in", 1.5 → "18 in",
            // 2.0 → "24 in".
            foreach (double diameter in new double[] { 1.0, 1.25, 1.5, 2.0 })
                sizes.Add(new CircularSectionData(diameter) { CatalogConduitId = catalog, Size = (diameter * 12) + " in" });
            // The array is indexed by shape. Only the circular slot is filled, and every other
            // slot stays null.
            IList[,] catalogSizes = new IList[1, 32];
            catalogSizes[0, (int)ConduitShapeEnum.CircularConduitType] = sizes;
            network.Designer.CrosssectionListArray = catalogSizes;

            network.StormRun();
            // The writer reads the designed values from the network, so it has to run after
            // StormRun.
            new DesignResultWriter(dataSet, network).WriteDesignResults();

            Assert.Equal(1, (int)conduits.DomainElementField("ConduitType", "Physical").GetValue(conduit));
            Assert.Equal(catalog, (int)conduits.DomainElementField("CatalogPipeType_CatalogPipeID", "Physical").GetValue(conduit));
            // "18 in" comes from the 1.5 ft entry, the first catalog size the design settles on
            // here.
            Assert.Equal("18 in", conduits.DomainElementField("CatalogPipeType_CatalogPipeSize", "Physical").GetValue(conduit));
            // The upstream invert written to the model has to match the solver's designed start
            // elevation to six decimal places.
            Assert.Equal(pipe.DesignedStartElevation, (double)conduits.DomainElementField("Physical_UpstreamInvert", "Physical").GetValue(conduit), 6);
            Assert.False((bool)conduits.DomainElementField("Physical_SetInvertToUpstream", "Physical").GetValue(conduit));
        }
    }
}
