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
    /// A compute of a made sewer model (a storm-sewer model of 139 with two manholes, two conduits and an
    /// outfall) through the sewer engine the data set makes for the GVF pressure engine
    /// (ZendadexNumericEngine): with no licence set, the run's licence check refuses it with an error
    /// notice for the scenario (it ended in a NullReferenceException in 104's LicenseLibrary, which read
    /// the missing licence's size for the notice).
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

        private static int Add(IDomainDataSet dataSet, DomainElementType type)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)type);
            int id = manager.Add();
            ((IEditField)manager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(id, true);
            return id;
        }

        private static void Connect(IDomainDataSet dataSet, int link, int start, int stop)
        {
            IDomainElementManager manager = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            ((IEditField)manager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")).SetValue(link, start);
            ((IEditField)manager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology")).SetValue(link, stop);
        }

        [Fact]
        public void AComputeWithNoLicenceIsRefused()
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
            int upper = Add(dataSet, DomainElementType.ManholeElementManager);
            int lower = Add(dataSet, DomainElementType.ManholeElementManager);
            int outfall = Add(dataSet, DomainElementType.OutfallElementManager);
            Connect(dataSet, Add(dataSet, DomainElementType.ConduitElementManager), upper, lower);
            Connect(dataSet, Add(dataSet, DomainElementType.ConduitElementManager), lower, outfall);
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;
            dataSet.SetActiveEngineForScenario(scenario, "GVFPressureEngine");

            INumericalEngine engine = dataSet.NumericalEngine("GVFPressureEngine");
            Assert.IsType<ZendadexNumericEngine>(engine);
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(dataSet.ScenarioManager.Element(scenario));

            EngineFatalErrorException refusal = Assert.Throws<EngineFatalErrorException>(() => engine.Run(scenarios));
            IUserNotification notice = Assert.Single(refusal.UserNotifications);
            Assert.Equal(NotificationLevel.Error, notice.Level);
            Assert.Equal(scenario, notice.ElementId);
        }
    }
}
