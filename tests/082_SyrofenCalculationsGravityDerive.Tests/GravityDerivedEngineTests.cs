using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Calculations.GravityDerived.Support.TapNodes;
using Syrofen.Calculations.GravityDerived.Support.TerrainModel;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Domain.StormSewer.Library.TapNode;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.GravityDerived.Tests
{
    /// <summary>
    /// The gravity-derived engine of a storm-sewer model on SQLite, made through its data source as
    /// the program does: the storm-sewer schema names the engine. Lengths in metres.
    /// </summary>
    public class GravityDerivedEngineTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "082-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private IDomainDataSet NewModel()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model082.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            return source.StormSewerDomainDataSet;
        }

        /// <summary>The ground along the conduit, as a terrain model gives it: distance, elevation.</summary>
        private sealed class MadeGround : IDTMSurfaceReader
        {
            public int Conduit;
            public IList<Point> ReadLinkSurfaceElevations(int linkId)
            {
                return linkId == Conduit ? new List<Point> { new Point(0, 103.0), new Point(25, 101.9), new Point(50, 101.8) } : null;
            }

            public bool HasValidDTMData { get; set; } = true;
            public IList<int> LinkIDs { get { return new List<int> { Conduit }; } }
            public string TerrainModelLabel { get { return "Made ground"; } }
        }

        [Fact]
        public void ConduitCoverAgainstMadeGroundIsKeptInTheScenarioFileAndReadBack()
        {
            IDomainDataSet dataSet = NewModel();
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            GravityDerivedNumericalEngine engine = Assert.IsType<GravityDerivedNumericalEngine>(dataSet.NumericalEngine("GravityDerivedEngine"));
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;
            Assert.False(engine.HasPersistedTapDataForScenario(scenario));

            // A 50 m conduit from invert 100 to 99, 0.6 m rise and 0.05 m walls: cover to the crown
            // is 2.4 at the start, 1.8 at 25 m and 2.2 at the end.
            ConduitCoverCalculator calculator = new ConduitCoverCalculator(new MadeGround { Conduit = conduit });
            IConduitCoverData cover = calculator.GetConduitCoverData(conduit, 100.0, 99.0, 0.6, 0.05, MeasureCoverType.PipeSoffit);
            new ConduitCoverResultFileWriter(scenario, dataSet).Write(new List<IConduitCoverData> { cover });
            engine.GravityDerivedResultDataConnection.OpenConduitCoverFile(scenario);

            Assert.True(engine.HasPersistedTapDataForScenario(scenario));
            ConduitCoverResultFileReader covers = engine.GravityDerivedResultDataConnection.ConduitCoverResultReader(scenario);
            Assert.Equal(1.8, covers.GetResult(conduit, CoverResultTypeEnum.MinimumCover), 6);
            Assert.Equal(25.0, covers.GetResult(conduit, CoverResultTypeEnum.MinimumCoverDistanceFromStart), 6);
            Assert.Equal(2.05, covers.GetResult(conduit, CoverResultTypeEnum.AverageCover), 6);
        }

        private static void SetConduit(IDomainDataSet dataSet, string alternative, string field, int conduit, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField(field, alternative)).SetValue(conduit, value);
        }

        /// <summary>
        /// The engine's cover pass as the program runs it after a terrain model is set on the engine:
        /// 139's conduit loader reads the conduit's inverts, diameter, wall and cover type from the
        /// model and the cover against the ground is written to the scenario's cover file.
        /// </summary>
        [Fact]
        public void CoverPassOfTheEngineReadsTheConduitFromTheModel()
        {
            IDomainDataSet dataSet = NewModel();
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            SetConduit(dataSet, "Physical", "Physical_UpstreamInvert", conduit, 100.0);
            SetConduit(dataSet, "Physical", "Physical_DownstreamInvert", conduit, 99.0);
            SetConduit(dataSet, "Physical", "ConduitDiameter", conduit, 0.6);
            SetConduit(dataSet, "Physical", "ConduitThickness", conduit, 0.05);
            GravityDerivedNumericalEngine engine = Assert.IsType<GravityDerivedNumericalEngine>(dataSet.NumericalEngine("GravityDerivedEngine"));
            ((INumericalEngineDTM)engine).DTMSurfaceReader = new MadeGround { Conduit = conduit };
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;

            engine.RunConduitCoverCalculation(new List<int> { scenario });

            // Cover to the crown (the model's cover type): 2.4 at the start, 1.8 at 25 m, 2.2 at the end.
            ConduitCoverResultFileReader covers = engine.GravityDerivedResultDataConnection.ConduitCoverResultReader(scenario);
            Assert.Equal(1.8, covers.GetResult(conduit, CoverResultTypeEnum.MinimumCover), 6);
            Assert.Equal(2.05, covers.GetResult(conduit, CoverResultTypeEnum.AverageCover), 6);
        }

        /// <summary>
        /// A tap elevation updated before Open is kept when the scenario's tap file is already on
        /// disk; the file's other taps are read beside it.
        /// </summary>
        [Fact]
        public void TapElevationUpdatedBeforeOpenIsKeptOverTheScenarioFile()
        {
            IDomainDataSet dataSet = NewModel();
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;
            TapNodeElevationKeeperTracker earlier = new TapNodeElevationKeeperTracker();
            earlier.UpdateElevation(scenario, 1, 101.5);
            earlier.Close(scenario, dataSet);

            TapNodeElevationKeeperTracker tracker = new TapNodeElevationKeeperTracker();
            tracker.UpdateElevation(scenario, 2, 99.25);
            tracker.Open(scenario, dataSet);

            Assert.Equal(99.25, tracker.GetTapElevation(scenario, 2));
            Assert.Equal(101.5, tracker.GetTapElevation(scenario, 1));
        }

        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        /// <summary>
        /// The engine's run computes a tap's connection elevation from the model: a tap 20 m along a 50 m conduit
        /// (inverts 100 to 99, 0.6 m diameter) connects at the crown 0.05 m up, at 99.6 + 0.6 + 0.05.
        /// </summary>
        [Fact]
        public void RunGivesTheTapElevationOnItsConduit()
        {
            IDomainDataSet dataSet = NewModel();
            GeometryPoint start = new GeometryPoint(0.0, 0.0);
            GeometryPoint stop = new GeometryPoint(50.0, 0.0);
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            Set(dataSet, DomainElementType.ConduitElementManager, "HmiDataSetGeometry", "HMIGeometry", conduit, new GeometryPoint[] { start, stop });
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", conduit, 100.0);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", conduit, 99.0);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 0.6);
            int tap = dataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager).Add();
            Set(dataSet, DomainElementType.TapNodeElementManager, "HMIDataSetTopology", "HMITopologyReferenceNodeLinkID", tap, conduit);
            Set(dataSet, DomainElementType.TapNodeElementManager, "HmiDataSetGeometry", "HMIGeometry", tap, new GeometryPoint(20.0, 0.0));
            Set(dataSet, DomainElementType.TapNodeElementManager, "Physical", "TapConnectsAt", tap, (int)TapConnectionTypeEnum.Crown);
            Set(dataSet, DomainElementType.TapNodeElementManager, "Physical", "TapElevationOffset", tap, 0.05);
            GravityDerivedNumericalEngine engine = Assert.IsType<GravityDerivedNumericalEngine>(dataSet.NumericalEngine("GravityDerivedEngine"));
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(scenario));

            engine.Run(scenarios);

            Assert.Equal(100.25, (double)engine.ResultDataConnection.ResultRecordDataBroker("TapNodeDerivedResults").GetValue(tap, scenario, "TapNodeDerivedResults_Elevation", 0), 6);
        }
    }
}
