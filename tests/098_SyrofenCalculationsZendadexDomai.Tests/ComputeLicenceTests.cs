using System;
using System.IO;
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
    /// A compute and a validation of a made sewer model (a storm-sewer model of 139 with two manholes,
    /// two conduits and an outfall) through the sewer engine the data set makes for the GVF pressure
    /// engine (ZendadexNumericEngine): with no licence set, the run's licence check refuses a compute
    /// with an error notice for the scenario (it ended in a NullReferenceException in 104's
    /// LicenseLibrary, which read the missing licence's size for the notice).
    /// </summary>
    public class ComputeLicenceTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "098l-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private static void Set(IDomainDataSet dataSet, DomainElementType type, string alternative, string field, int id, object value)
        {
            ((IEditField)dataSet.DomainElementManager((int)type).DomainElementField(field, alternative)).SetValue(id, value);
        }

        private static int AddNode(IDomainDataSet dataSet, DomainElementType type, string label, double invert, double ground)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "Physical", "Physical_GroundElevation", id, ground);
            Set(dataSet, type, "Physical", "Physical_InvertElevation", id, invert);
            if (type == DomainElementType.ManholeElementManager)
                Set(dataSet, type, "Physical", "CircularStructureType_Diameter", id, 4.0);
            return id;
        }

        private static int AddConduit(IDomainDataSet dataSet, string label, int start, int stop, double upstreamInvert, double downstreamInvert, double diameter)
        {
            DomainElementType type = DomainElementType.ConduitElementManager;
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.ModelingElementField("Label")).SetValue(id, label);
            Set(dataSet, type, "HMIActiveTopology", "HMIActiveTopologyIsActive", id, true);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStartNodeID", id, start);
            Set(dataSet, type, "HMIDataSetTopology", "HMITopologyStopNodeID", id, stop);
            Set(dataSet, type, "Physical", "ConduitDiameter", id, diameter);
            Set(dataSet, type, "Physical", "Physical_UpstreamInvert", id, upstreamInvert);
            Set(dataSet, type, "Physical", "Physical_DownstreamInvert", id, downstreamInvert);
            Set(dataSet, type, "Physical", "Physical_ManningsN", id, 0.013);
            return id;
        }

        /// <summary>
        /// The made sewer model: MH-1 and MH-2 (4 ft circular, inverts 100 and 99, ground 108 and 107), the
        /// outfall (invert 98), a 1 ft conduit (n 0.013) from MH-1 to MH-2 and a 1.25 ft one from MH-2 to the outfall,
        /// all active, in a storm-sewer model whose scenario's sub-engine is the GVF pressure engine.
        /// </summary>
        private IDomainDataSet MakeModel(out int scenario)
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model098l.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            source.BeginSchemaEdit();
            DomainDataSetTypeSchema.AddTypes(dataSet.DomainDataSetType(), typeof(ComputeLicenceTests).Assembly, "ConnectionSchema.txt", null);
            source.EndSchemaEdit();
            int upper = AddNode(dataSet, DomainElementType.ManholeElementManager, "MH-1", 100.0, 108.0);
            int lower = AddNode(dataSet, DomainElementType.ManholeElementManager, "MH-2", 99.0, 107.0);
            int outfall = AddNode(dataSet, DomainElementType.OutfallElementManager, "O-1", 98.0, 105.0);
            AddConduit(dataSet, "CO-1", upper, lower, 100.0, 99.2, 1.0);
            AddConduit(dataSet, "CO-2", lower, outfall, 99.0, 98.0, 1.25);
            scenario = dataSet.ScenarioManager.ActiveScenarioID;
            dataSet.SetActiveEngineForScenario(scenario, "GVFPressureEngine");
            return dataSet;
        }

        [Fact]
        public void AComputeWithNoLicenceIsRefused()
        {
            int scenario;
            IDomainDataSet dataSet = MakeModel(out scenario);

            INumericalEngine engine = dataSet.NumericalEngine("GVFPressureEngine");
            Assert.IsType<ZendadexNumericEngine>(engine);
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(scenario));

            EngineFatalErrorException refusal = Assert.Throws<EngineFatalErrorException>(() => engine.Run(scenarios));
            IUserNotification notice = Assert.Single(refusal.UserNotifications);
            Assert.Equal(NotificationLevel.Error, notice.Level);
            Assert.Equal(scenario, notice.ElementId);
        }

        /// <summary>
        /// A validation of the made sewer model through the engine (which needs no licence) loads it
        /// through 097's sewer loader and runs its network checks; it raises what it gathers, here
        /// only warnings: the manholes' HEC-22 benching (a depressed floor unless a HEC-22 headloss
        /// sets it) does not agree with the invert of the conduit leaving them.
        /// </summary>
        [Fact]
        public void AValidationLoadsTheMadeSewerModel()
        {
            int scenario;
            IDomainDataSet dataSet = MakeModel(out scenario);
            IValidatingNumericalEngine engine = (IValidatingNumericalEngine)dataSet.NumericalEngine("GVFPressureEngine");
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(scenario));

            EngineFatalErrorException notices = Assert.Throws<EngineFatalErrorException>(() => engine.Validate(scenarios));

            Assert.Equal(2, notices.UserNotifications.Length);
            foreach (IUserNotification notice in notices.UserNotifications)
            {
                Assert.Equal(NotificationLevel.Warning, notice.Level);
                Assert.Equal("STMStructurePipeInvertNotAgreeBenchingType", notice.MessageKey);
            }
        }
    }
}
