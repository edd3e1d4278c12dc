using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Zendadex.Domain.Tests
{
    /// <summary>
    /// The first job: a compute of a made sewer network (139's storm-sewer model) of gravity
    /// manholes and conduits draining to a wet well, whose pump feeds a pressure main into a
    /// gravity manhole that drains to an outfall, through the sewer engine the data set makes
    /// (ZendadexNumericEngine).
    /// </summary>
    public class PumpedSewerComputeTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "098p-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>The labels of the tasks a run begins, in their order.</summary>
        private sealed class TaskRecorder : IProgressIndicator
        {
            public ArrayList Tasks { get; set; } = new ArrayList();
            public ProgressIndicatorTask Task { get { return null; } }
            public ProgressIndicatorTask AddTask(string alabel) { Tasks.Add(alabel); return null; }
            public void IncrementTask() { }
            public void BeginTask(int anumsteps) { }
            public void IncrementStep() { }
            public void EndTask() { }
            public void Done() { }
            public bool IsAborted { get; set; }
            public TimeSpan ElapsedTime { get { return TimeSpan.Zero; } }
            public string CancelText { set { } }
            public bool CanCancel { set { } }
            public void Refresh() { }
        }

        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        private static int Add(IDomainDataSet dataSet, DomainElementType type, string label)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            return id;
        }

        private static int AddLink(IDomainDataSet dataSet, DomainElementType type, string label, int start, int stop, double upstreamInvert, double downstreamInvert)
        {
            int id = Add(dataSet, type, label);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(dataSet, type, "Physical", "Physical_UpstreamInvert", id, upstreamInvert);
            Set(dataSet, type, "Physical", "Physical_DownstreamInvert", id, downstreamInvert);
            Set(dataSet, type, "Physical", "Physical_IsUserDefinedLength", id, true);
            Set(dataSet, type, "Physical", "Physical_UserDefinedLength", id, 100.0);
            return id;
        }

        private static int AddManhole(IDomainDataSet dataSet, string label, double invert, double ground, double knownFlow)
        {
            int id = Add(dataSet, DomainElementType.ManholeElementManager, label);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_GroundElevation", id, ground);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", id, invert);
            Set(dataSet, DomainElementType.ManholeElementManager, "Physical", "CircularStructureType_Diameter", id, 4.0);
            Set(dataSet, DomainElementType.ManholeElementManager, "SystemFlows", "SystemFlows_KnownFlow", id, knownFlow);
            return id;
        }

        private static int AddConduit(IDomainDataSet dataSet, string label, int start, int stop, double upstreamInvert, double downstreamInvert)
        {
            int id = AddLink(dataSet, DomainElementType.ConduitElementManager, label, start, stop, upstreamInvert, downstreamInvert);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", id, 1.0);
            Set(dataSet, DomainElementType.ConduitElementManager, "Physical", "Physical_ManningsN", id, 0.013);
            return id;
        }

        /// <summary>
        /// MH-1 (invert 100, 0.5 cfs known flow) drains through CO-1 into the wet well WW-1 (base 90,
        /// maximum 99, 6 ft across); the pump PMP-1 lifts it through the pressure main PP-1 and PP-2 (8 in)
        /// into MH-2 (invert 104), which drains through CO-2 to the outfall O-1 (invert 102).
        /// </summary>
        private IDomainDataSet MakeModel(out int scenario, out int suction)
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model098p.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            source.BeginSchemaEdit();
            DomainDataSetTypeSchema.AddTypes(dataSet.DomainDataSetType(), typeof(PumpedSewerComputeTests).Assembly, "ConnectionSchema.txt", null);
            source.EndSchemaEdit();

            int upperManhole = AddManhole(dataSet, "MH-1", 100.0, 108.0, 0.5);
            int wetWell = Add(dataSet, DomainElementType.WetWellElementManager, "WW-1");
            Set(dataSet, DomainElementType.WetWellElementManager, "Physical", "Physical_TankBaseElevation", wetWell, 90.0);
            Set(dataSet, DomainElementType.WetWellElementManager, "Physical", "Physical_TankMinimumElevation", wetWell, 91.0);
            Set(dataSet, DomainElementType.WetWellElementManager, "Physical", "Physical_TankMaximumElevation", wetWell, 99.0);
            Set(dataSet, DomainElementType.WetWellElementManager, "Physical", "CircularTankSectionType_TankDiameter", wetWell, 6.0);
            int pump = Add(dataSet, DomainElementType.PumpElementManager, "PMP-1");
            Set(dataSet, DomainElementType.PumpElementManager, "Physical", "Physical_InvertElevation", pump, 90.0);
            int lowerManhole = AddManhole(dataSet, "MH-2", 104.0, 112.0, 0.0);
            int outfall = Add(dataSet, DomainElementType.OutfallElementManager, "O-1");
            Set(dataSet, DomainElementType.OutfallElementManager, "Physical", "Physical_GroundElevation", outfall, 110.0);
            Set(dataSet, DomainElementType.OutfallElementManager, "Physical", "Physical_InvertElevation", outfall, 102.0);

            AddConduit(dataSet, "CO-1", upperManhole, wetWell, 100.0, 98.0);
            suction = AddLink(dataSet, DomainElementType.PressurePipeElementManager, "PP-1", wetWell, pump, 90.0, 90.0);
            int main = AddLink(dataSet, DomainElementType.PressurePipeElementManager, "PP-2", pump, lowerManhole, 90.0, 104.0);
            foreach (int pipe in new[] { suction, main })
                Set(dataSet, DomainElementType.PressurePipeElementManager, "Physical", "Physical_PipeDiameter", pipe, 8.0);
            AddConduit(dataSet, "CO-2", lowerManhole, outfall, 104.0, 102.0);

            scenario = dataSet.ScenarioManager.ActiveScenarioID;
            dataSet.SetActiveEngineForScenario(scenario, "GVFPressureEngine");
            return dataSet;
        }

        /// <summary>
        /// The run goes under the program's test permission, which the sewer engine's own licence
        /// check lets by (no licence is granted here); the pressure engine's licence check stays in
        /// force, so the pressure sub-network's load ends the run with an error: the scenario is
        /// recorded as run with errors. The run ends with the pressure engine's licence refusal
        /// (PressureEngineNotValidLicenseInPlace).
        /// </summary>
        [Fact]
        public void TheGravityPartIsSolvedAndThePressurePartEndsTheRun()
        {
            int scenario, suction;
            IDomainDataSet dataSet = MakeModel(out scenario, out suction);
            ZendadexNumericEngine engine = Assert.IsType<ZendadexNumericEngine>(dataSet.NumericalEngine("GVFPressureEngine"));
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(scenario));
            TaskRecorder tasks = new TaskRecorder();
            engine.MultiNetworkProgressIndicator = tasks;

            TestUnitPermission.Assert();
            try
            {
                engine.Run(scenarios);
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }

            IResultRecordDataBroker record = engine.ResultDataConnection.ResultRecordDataBroker("HmiScenarioResultRecord");
            Assert.Equal(EngineSummaryStatus.SummaryErrorsGenerated, record.GetValue(scenario, scenario, "EngineSummaryStatus", 0));
            // The sub-networks are solved in the order they drain: the gravity part draining to WW-1 is
            // routed by 084's solver, then the pressure part discharging to MH-2 ends the run, before
            // the gravity part below it. The gravity results (the sewer profile's result file) are
            // written only once every sub-network is solved, so none are written.
            Assert.Equal(new object[] { "Gravity subnetwork draining to WW-1", "Pressure subnetwork discharging to MH-2" }, tasks.Tasks.ToArray());
            Assert.False(File.Exists(GravityResultDataConnectionBase.ResultFileName(dataSet, scenario)));
        }

        /// <summary>
        /// The sewer engine's validation of the pumped model whose suction pipe leaves the wet well
        /// a foot below its base: the engine's pressure pipe invert check warns of the pipe, and the
        /// validation ends with the notices it gathered. On the way the pressure sub-network is loaded
        /// into the pressure engine (no licence is asked in a validation).
        /// </summary>
        [Fact]
        public void AValidationWarnsOfAPressurePipeBelowItsWetWellsBase()
        {
            int scenario, suction;
            IDomainDataSet dataSet = MakeModel(out scenario, out suction);
            Set(dataSet, DomainElementType.PressurePipeElementManager, "Physical", "Physical_UpstreamInvert", suction, 89.0);
            ZendadexNumericEngine engine = Assert.IsType<ZendadexNumericEngine>(dataSet.NumericalEngine("GVFPressureEngine"));
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(scenario));

            EngineFatalErrorException notices = Assert.Throws<EngineFatalErrorException>(() => engine.Validate(scenarios));

            IUserNotification warning = Assert.Single(notices.UserNotifications, n => n.MessageKey == MessageKeys.StandAlonePipeInvertIsBelowNodeInvert.ToString());
            Assert.Equal(suction, warning.ElementId);
            Assert.Equal(NotificationLevel.Warning, warning.Level);
        }

        /// <summary>
        /// The texts a validation of the pumped model shows: the steps of its load (the engine's
        /// and 097's readers') and its notices (the engine's pressure pipe check and 103's benching
        /// check) read their texts from the string tables (098's and 103's), not the bare keys; the
        /// loads' steps name their elements by their types' plural names.
        /// </summary>
        [Fact]
        public void AValidationsStepsAndNoticesCarryTheirTexts()
        {
            int scenario, suction;
            IDomainDataSet dataSet = MakeModel(out scenario, out suction);
            Set(dataSet, DomainElementType.PressurePipeElementManager, "Physical", "Physical_UpstreamInvert", suction, 89.0);
            ZendadexNumericEngine engine = Assert.IsType<ZendadexNumericEngine>(dataSet.NumericalEngine("GVFPressureEngine"));
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(scenario));
            ArrayList steps = new ArrayList();
            engine.EngineLoadStepStarted += (sender, e) => steps.Add(e.Description);

            EngineFatalErrorException notices = Assert.Throws<EngineFatalErrorException>(() => engine.Validate(scenarios));

            Assert.Contains("Loading manholes...", steps.ToArray());
            Assert.Contains("Loading Sanitary Loads of Wet Wells...", steps.ToArray());
            ArrayList texts = new ArrayList(steps);
            foreach (IUserNotification notice in notices.UserNotifications)
            {
                string text = TextManager.Current[notice.MessageKey, notice.Parameters];
                Assert.NotEqual(notice.MessageKey, text);
                texts.Add(text);
            }
            // A key is one word; a key left in a text (a type's "_Plural" name) has an underscore.
            foreach (string text in texts)
            {
                Assert.Contains(" ", text);
                Assert.DoesNotContain("_", text);
            }
        }
    }
}
