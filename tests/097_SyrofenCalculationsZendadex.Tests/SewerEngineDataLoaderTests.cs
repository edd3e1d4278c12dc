using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Calculations.Zendadex.Tests
{
    /// <summary>
    /// The sewer loader (SewerEngineDataLoader) on a made sewer network of a storm-sewer model (139's
    /// data set, on SQLite): two gravity manholes, two conduits and an outfall, loaded into the GVF
    /// solver's input as the sewer engine (098) loads it, with the engine's loading progress played
    /// by a recorder. Lengths are set in the schema's storage unit, feet.
    /// </summary>
    public class SewerEngineDataLoaderTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "097-" + Guid.NewGuid().ToString("N"));
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();
        private readonly IDomainDataSet m_dataSet;

        public SewerEngineDataLoaderTests()
        {
            Directory.CreateDirectory(m_folder);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_folder, "network097.sqlite"));
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            m_dataSet = m_source.StormSewerDomainDataSet;
        }

        public void Dispose()
        {
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_folder, true);
        }

        private int AddNode(DomainElementType type, string label, double invert, double ground)
        {
            IDomainElementManager manager = m_dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(type, "Physical", "Physical_GroundElevation", id, ground);
            Set(type, "Physical", "Physical_InvertElevation", id, invert);
            return id;
        }

        private int AddConduit(string label, int start, int stop, double upstreamInvert, double downstreamInvert, double diameter)
        {
            IDomainElementManager manager = m_dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(DomainElementType.ConduitElementManager, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(DomainElementType.ConduitElementManager, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(DomainElementType.ConduitElementManager, "Physical", "ConduitShape", id, (int)ConduitShapeEnum.CircularConduitType);
            Set(DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", id, diameter);
            Set(DomainElementType.ConduitElementManager, "Physical", "Physical_UpstreamInvert", id, upstreamInvert);
            Set(DomainElementType.ConduitElementManager, "Physical", "Physical_DownstreamInvert", id, downstreamInvert);
            return id;
        }

        private void Set(DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)m_dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        [Fact]
        public void AMadeSewerNetworkIsLoadedIntoTheSolversInput()
        {
            int upper = AddNode(DomainElementType.ManholeElementManager, "MH-1", 100.0, 108.0);
            int lower = AddNode(DomainElementType.ManholeElementManager, "MH-2", 99.0, 107.0);
            int outfall = AddNode(DomainElementType.OutfallElementManager, "O-1", 98.0, 105.0);
            int first = AddConduit("CO-1", upper, lower, 100.0, 99.2, 1.0);
            AddConduit("CO-2", lower, outfall, 99.0, 98.0, 1.25);

            INumericalEngineInput input = new GenericNumericalEngineInput(m_dataSet);
            input.SetActiveScenario(m_dataSet.ScenarioManager.ActiveScenarioID, new int[0]);
            ProgressRecorder progress = new ProgressRecorder();
            SewerEngineDataLoader loader = new SewerEngineDataLoader(input, progress, null);

            IDictionary network = loader.Load(true, progress);

            ArrayList nodes = (ArrayList)network[(int)GVFNetworkDataTypes.GeneralNodes];
            ArrayList conduits = (ArrayList)network[(int)GVFNetworkDataTypes.Conduits];
            ArrayList boundaries = (ArrayList)network[(int)GVFNetworkDataTypes.InitialCondition];
            Assert.Equal(2, nodes.Count);
            Assert.Equal(2, conduits.Count);
            Assert.Single(boundaries);
            GVFConduit conduit = null;
            foreach (GVFConduit candidate in conduits)
                if (candidate.HmiID == first)
                    conduit = candidate;
            Assert.NotNull(conduit);
            Assert.Equal(100.0, conduit.StartInvertElevation, 6);
            Assert.Equal(1.0, conduit.ConduitSection.Rise, 6);
            Assert.IsType<GVFCalOptions>(network["IxsalioProductEngine"]);
            Assert.True(progress.Steps > 0);
        }

        /// <summary>
        /// A run's load (not a validation) of MH-1 draining to a wet well and MH-2 draining to the
        /// outfall: the solver reads the gravity sewer nodes index for index with the general nodes,
        /// so they hold the manholes' only (the readers keep them under key 100, which the loader
        /// reads), the wet well's goes with the pressure sewer nodes, where the sub-network coordinator looks it up,
        /// and the global constraint is given for an analysis too (the engine reads its variant cover
        /// on every run).
        /// </summary>
        [Fact]
        public void AWetWellsSewerNodeGoesWithThePressureNodesAndTheManholesStandByTheirNodes()
        {
            int upper = AddNode(DomainElementType.ManholeElementManager, "MH-1", 100.0, 108.0);
            int wetWell = m_dataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).Add();
            Set(DomainElementType.WetWellElementManager, "HMIActiveTopology", "HMIActiveTopologyIsActive", wetWell, true);
            Set(DomainElementType.WetWellElementManager, "Physical", "Physical_TankBaseElevation", wetWell, 90.0);
            Set(DomainElementType.WetWellElementManager, "Physical", "Physical_TankMinimumElevation", wetWell, 91.0);
            Set(DomainElementType.WetWellElementManager, "Physical", "Physical_TankMaximumElevation", wetWell, 99.0);
            Set(DomainElementType.WetWellElementManager, "Physical", "CircularTankSectionType_TankDiameter", wetWell, 6.0);
            int lower = AddNode(DomainElementType.ManholeElementManager, "MH-2", 99.0, 107.0);
            int outfall = AddNode(DomainElementType.OutfallElementManager, "O-1", 98.0, 105.0);
            foreach (int manhole in new[] { upper, lower })
                Set(DomainElementType.ManholeElementManager, "Physical", "CircularStructureType_Diameter", manhole, 4.0);
            foreach (int conduitID in new[] { AddConduit("CO-1", upper, wetWell, 100.0, 98.0, 1.0), AddConduit("CO-2", lower, outfall, 99.0, 98.0, 1.25) })
                Set(DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", conduitID, 0.013);

            INumericalEngineInput input = new GenericNumericalEngineInput(m_dataSet);
            input.SetActiveScenario(m_dataSet.ScenarioManager.ActiveScenarioID, new int[0]);
            ProgressRecorder progress = new ProgressRecorder();
            IDictionary network = new SewerEngineDataLoader(input, progress, null).Load(false, progress);

            ArrayList nodes = (ArrayList)network[(int)GVFNetworkDataTypes.GeneralNodes];
            ArrayList sewerNodes = (ArrayList)network[(int)GVFNetworkDataTypes.OutfallWaterSurfaceElevations];
            Assert.Equal(nodes.Count, sewerNodes.Count);
            for (int i = 0; i < nodes.Count; i++)
                Assert.Equal(((GVFManhole)nodes[i]).HmiID, ((GVFSewerNode)sewerNodes[i]).HmiID);
            GVFSewerNode wetWellNode = Assert.IsType<GVFSewerNode>(Assert.Single((ArrayList)network[(int)GVFNetworkDataTypes.PressurePipeNodes]));
            Assert.Equal(wetWell, wetWellNode.HmiID);
            Assert.NotNull(network["Design"]);
        }

        /// <summary>
        /// A scenario whose physical alternative is a child of the base one: the manhole edited in
        /// the child is loaded with the child's ground elevation, the other with the base's, which
        /// the child inherits (the gravity junctions' data load query takes each value from the
        /// nearest alternative of the chain that holds the element's record).
        /// </summary>
        [Fact]
        public void AChildAlternativesValueIsLoadedAndTheRestInheritedFromItsParent()
        {
            int upper = AddNode(DomainElementType.ManholeElementManager, "MH-1", 100.0, 108.0);
            int lower = AddNode(DomainElementType.ManholeElementManager, "MH-2", 99.0, 107.0);
            int outfall = AddNode(DomainElementType.OutfallElementManager, "O-1", 98.0, 105.0);
            AddConduit("CO-1", upper, lower, 100.0, 99.2, 1.0);
            AddConduit("CO-2", lower, outfall, 99.0, 98.0, 1.25);
            IScenario scenario = (IScenario)m_dataSet.ScenarioManager.Element(m_dataSet.ScenarioManager.ActiveScenarioID);
            int child = m_dataSet.AlternativeManager("Physical").Add(scenario.AlternativeID("Physical"));
            scenario.AlternativeID("Physical", child);
            Set(DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", upper, 110.0);

            INumericalEngineInput input = new GenericNumericalEngineInput(m_dataSet);
            input.SetActiveScenario(scenario.Id, new int[0]);
            ProgressRecorder progress = new ProgressRecorder();
            IDictionary network = new SewerEngineDataLoader(input, progress, null).Load(true, progress);

            double upperGround = double.NaN, lowerGround = double.NaN;
            foreach (GVFManhole manhole in (ArrayList)network[(int)GVFNetworkDataTypes.GeneralNodes])
            {
                if (manhole.HmiID == upper)
                    upperGround = manhole.GroundElevation;
                if (manhole.HmiID == lower)
                    lowerGround = manhole.GroundElevation;
            }
            Assert.Equal(110.0, upperGround, 6);
            Assert.Equal(107.0, lowerGround, 6);
        }

        /// <summary>
        /// Plays the sewer engine's part as the loader's progress: counts the steps, never cancels.
        /// </summary>
        private sealed class ProgressRecorder : IGVFPressureEngineLoadingProgress
        {
            public int Steps;
            public bool NextStepIsCanceled() { return false; }
            public void LoadingStarted() { }
            public void LoadingFinished() { }
            public void UpdateLoadStatus(EngineLoadStepStartedEventArgs e) { Steps++; }
            public void IncrementLoadStatus(EngineLoadProgressEventArgs e) { }
        }
    }
}
