using System;
using System.Collections;
using System.IO;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Zendadex.Domain.Tests
{
    /// <summary>
    /// The sewer engine's result connection (ZendadexResultDataConnection) over a made sewer result:
    /// opened for a scenario of a storm-sewer model whose steady-state sewer result file holds one
    /// conduit, one manhole and one outfall, it hands out its own brokers by record type name and
    /// reads the outfall's grade through them; the same model's extended-period result file of one
    /// step is read through them too. (A compute through ZendadexNumericEngine with no licence is
    /// refused: ComputeLicenceTests.)
    /// </summary>
    public class ResultConnectionTests : IDisposable
    {
        private const int Magic = 0x5346;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "098c-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        private static void Block(BinaryWriter writer, int count, int slot, float value)
        {
            for (int i = 0; i < count; i++)
                writer.Write(i == slot ? value : 0f);
        }

        /// <summary>Overwrites one 4-byte value of a made result file: the node record starts at
        /// byte 48 and the conduit record at 424.</summary>
        private static void Put(IDomainDataSet dataSet, int scenario, long offset, int value)
        {
            using (BinaryWriter w = new BinaryWriter(File.OpenWrite(GravityResultDataConnectionBase.ResultFileName(dataSet, scenario))))
            {
                w.Seek((int)offset, SeekOrigin.Begin);
                w.Write(value);
            }
        }

        private static void Put(IDomainDataSet dataSet, int scenario, long offset, float value)
        {
            Put(dataSet, scenario, offset, BitConverter.ToInt32(BitConverter.GetBytes(value), 0));
        }

        /// <summary>
        /// A made model of one conduit, one manhole and one outfall, and its steady-state sewer result
        /// file: the outfall's hydraulic grade 98.5, the conduit's grade 100.5 in and 99.25 out.
        /// </summary>
        private IDomainDataSet MakeResult(out int scenario, out int conduit, out int outfall)
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model098c.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            // 139's storm-sewer schema has no sewer engine type: it is added, and made the scenario's active sub-engine.
            source.BeginSchemaEdit();
            DomainDataSetTypeSchema.AddTypes(dataSet.DomainDataSetType(), typeof(ResultConnectionTests).Assembly, "ConnectionSchema.txt", null);
            source.EndSchemaEdit();
            conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            outfall = dataSet.DomainElementManager((int)DomainElementType.OutfallElementManager).Add();
            scenario = dataSet.ScenarioManager.ActiveScenarioID;

            string path = GravityResultDataConnectionBase.ResultFileName(dataSet, scenario);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                foreach (int value in new[] { Magic, 1004, 0, 1, 1, 1, 0, 0, conduit, manhole, outfall })
                    w.Write(value);
                long dynamic = w.BaseStream.Position;
                w.Write(0f);
                Block(w, 64, -1, 0f);      // node
                Block(w, 30, 1, 98.5f);    // outfall: hydraulic grade
                Block(w, 3, -1, 0f);       // conduit: hydraulic grade in and out at 3 and 4
                w.Write(100.5f);
                w.Write(99.25f);
                Block(w, 68, -1, 0f);
                long statisticsOffset = w.BaseStream.Position;
                w.Write(5);
                w.Write(0);
                w.Write(dynamic);
                w.Write(statisticsOffset);
                w.Write(0L);
                w.Write(Magic);
            }

            dataSet.SetActiveEngineForScenario(scenario, "GVFPressureEngine");
            return dataSet;
        }

        /// <summary>
        /// Rewrites the made result as an extended-period one (version 2016) of one step at hour 0,
        /// the conduit draining the manhole into the outfall: the step's hydrologic record (manhole 7,
        /// conduit 2 and outfall 3 values) and hydraulic record (manhole 22, conduit 61, the
        /// conduit's profile point count and outfall 3 values).
        /// </summary>
        private static void MakeEpsResult(IDomainDataSet dataSet, int scenario, int conduit, int manhole, int outfall, float[] hydrologic, float[] hydraulic)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(GravityResultDataConnectionBase.ResultFileName(dataSet, scenario))))
            {
                // Counts, then the header blocks of the conduit (9), manhole (10) and outfall (6),
                // the headloss details flag (none) and the hydrologic and hydraulic step counts.
                foreach (int value in new[] { Magic, 2016, 1, 1, 1, 1, 0, 0, 0,
                    conduit, 0, 0, 0, 0, 0, manhole, outfall, 0,
                    manhole, conduit, 0, 0, 0, 0, 0, 0, 0, 0,
                    outfall, 0, 0, 0, 0, 0,
                    1, 1, 1 })
                    w.Write(value);
                long hydrologicOffset = w.BaseStream.Position;
                w.Write(0f);
                Array.ForEach(hydrologic, w.Write);
                long hydraulicOffset = w.BaseStream.Position;
                w.Write(0f);
                Array.ForEach(hydraulic, w.Write);
                // No statistics; the footer (the two section offsets and the hydraulic step's),
                // then the dynamic, statistics and footer offsets.
                long statisticsOffset = w.BaseStream.Position;
                long footerOffset = statisticsOffset;
                foreach (long offset in new[] { hydrologicOffset, hydraulicOffset, hydraulicOffset, hydrologicOffset, statisticsOffset, footerOffset })
                    w.Write(offset);
                w.Write(Magic);
            }
            IDomainElementManager conduits = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            ((IEditField)conduits.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")).SetValue(conduit, manhole);
            ((IEditField)conduits.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology")).SetValue(conduit, outfall);
            ((IEditField)conduits.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")).SetValue(conduit, true);
        }

        [Fact]
        public void TheConnectionReadsAnOutfallsGradeThroughItsOwnBroker()
        {
            int scenario, conduit, outfall;
            IDomainDataSet dataSet = MakeResult(out scenario, out conduit, out outfall);
            IResultDataConnection connection = dataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection;
            Assert.IsType<ZendadexResultDataConnection>(connection);
            connection.Open(scenario);

            IResultRecordDataBroker broker = connection.ResultRecordDataBroker("NodeStatisticsResults");
            Assert.IsType<SewerNodeStatsResultsDataBroker>(broker);
            Assert.Equal(98.5, (double)broker.GetValue(outfall, scenario, "NodeStatisticsResults_MaximumRendatia", 0), 6);
            connection.Close(scenario);
        }

        /// <summary>
        /// The sewer conduit broker's headloss in the default structure loss mode (grade based) is
        /// the fall of the hydraulic grade along the conduit.
        /// </summary>
        [Fact]
        public void AConduitsHeadlossIsItsFallOfGrade()
        {
            int scenario, conduit, outfall;
            IDomainDataSet dataSet = MakeResult(out scenario, out conduit, out outfall);
            IResultDataConnection connection = dataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection;
            connection.Open(scenario);

            IResultRecordDataBroker broker = connection.ResultRecordDataBroker("GVFConduitResults");
            Assert.IsType<SewerGravityConduitRecordDataBroker>(broker);
            Assert.Equal(1.25, (double)broker.GetValue(conduit, scenario, "GVFConduitResults_Headloss", 0), 6);
            connection.Close(scenario);
        }

        /// <summary>
        /// A steady run whose manhole overflows gives one flooding warning on that manhole.
        /// </summary>
        [Fact]
        public void AnOverflowingManholeGivesAFloodingWarning()
        {
            int scenario, conduit, outfall;
            IDomainDataSet dataSet = MakeResult(out scenario, out conduit, out outfall);
            int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs()[0];
            Put(dataSet, scenario, 48 + 4 * 44, 1);     // manhole: is overflowing
            ZendadexResultDataConnection connection = (ZendadexResultDataConnection)dataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection;
            connection.Open(scenario);

            ArrayList notifications = new ArrayList();
            connection.GetRunManholeOverflowUserNotificationSummary(scenario, notifications);
            IUserNotification warning = Assert.IsAssignableFrom<IUserNotification>(Assert.Single(notifications));
            Assert.Equal(MessageKeys.MANHOLE_FLOODED_BE_CAREFUL_MESSAGE.ToString(), warning.MessageKey);
            Assert.Equal(manhole, warning.ElementId);
            connection.Close(scenario);
        }

        /// <summary>
        /// A conduit's HEC-22 structure results are those of its downstream structure, the manhole.
        /// </summary>
        [Fact]
        public void AConduitsHec22StructureResultsAreItsDownstreamManholes()
        {
            int scenario, conduit, outfall;
            IDomainDataSet dataSet = MakeResult(out scenario, out conduit, out outfall);
            int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs()[0];
            Put(dataSet, scenario, 424 + 4 * 49, manhole);  // conduit: downstream structure
            Put(dataSet, scenario, 424 + 4 * 50, 1f);       // and its equivalent diameter
            Put(dataSet, scenario, 48 + 4 * 49, 2);         // manhole: entrance loss control type
            Put(dataSet, scenario, 48 + 4 * 53, 1);         // has angled inflow
            Put(dataSet, scenario, 48 + 4 * 58, 0.75f);     // total structure energy losses
            IResultDataConnection connection = dataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection;
            connection.Open(scenario);

            IResultRecordDataBroker broker = connection.ResultRecordDataBroker("Hec22ThirdEditionNodeResults");
            Assert.Equal(0.75, (double)broker.GetValue(conduit, scenario, "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses", 0), 6);
            Assert.Equal(2, broker.GetValue(conduit, scenario, "EntranceLossControlType", 0));
            Assert.Equal(new[] { true }, broker.GetValuesOverTime(conduit, scenario, "Hec22ThirdEditionNodeResults_HasAngledInflow"));
            connection.Close(scenario);
        }

        /// <summary>
        /// In an extended-period run with structure losses (not the simple mode) a manhole's
        /// outgoing energy grade over time is its outgoing grade plus velocity head, as at one step.
        /// </summary>
        [Fact]
        public void AManholesOutgoingEnergyGradeOverTimeAddsItsVelocityHead()
        {
            int scenario, conduit, outfall;
            IDomainDataSet dataSet = MakeResult(out scenario, out conduit, out outfall);
            int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs()[0];
            float[] hydraulic = new float[87];
            hydraulic[1] = 1f;      // manhole: depth out
            hydraulic[3] = 100f;    // hydraulic grade out
            hydraulic[5] = 8f;      // velocity out
            MakeEpsResult(dataSet, scenario, conduit, manhole, outfall, new float[12], hydraulic);
            IScenario active = (IScenario)dataSet.ScenarioManager.Element(scenario);
            ((IEditField)dataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("StructureLossMode"))
                .SetValue(active.CalculationOptionsID("IxsalioProductEngine"), 1);
            IResultDataConnection connection = dataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection;
            connection.Open(scenario);

            IResultRecordDataBroker broker = connection.ResultRecordDataBroker("BoundingEnergyGradeLineResults");
            double[] series = (double[])broker.GetValuesOverTime(manhole, scenario, "BoundingEnergyGradeLineResults_EnergyGradeLineOut");
            Assert.Equal(100 + 64 / (2 * 32.174), Assert.Single(series), 6);
            connection.Close(scenario);
        }

        /// <summary>
        /// In an extended-period run the volumes of an outfall (over time) and of a conduit (at a
        /// step) are their hydrologic volumes, not the first of their hydraulic values (the
        /// outfall's depth, the conduit's velocity).
        /// </summary>
        [Fact]
        public void VolumesOfAnExtendedPeriodRunAreHydrologic()
        {
            int scenario, conduit, outfall;
            IDomainDataSet dataSet = MakeResult(out scenario, out conduit, out outfall);
            int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs()[0];
            float[] hydrologic = new float[12], hydraulic = new float[87];
            hydrologic[7] = 300f;   // conduit: volume
            hydrologic[9] = 500f;   // outfall: volume
            hydraulic[22] = 3f;     // conduit: velocity
            hydraulic[84] = 2f;     // outfall: depth
            MakeEpsResult(dataSet, scenario, conduit, manhole, outfall, hydrologic, hydraulic);
            IResultDataConnection connection = dataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection;
            connection.Open(scenario);

            IResultRecordDataBroker broker = connection.ResultRecordDataBroker("BasicVolumeResults");
            Assert.Equal(new[] { 500.0 }, broker.GetValuesOverTime(outfall, scenario, "BasicVolumeResults_Volume"));
            Assert.Equal(300.0, broker.GetValue(conduit, scenario, "BasicVolumeResults_Volume", 0));
            connection.Close(scenario);
        }

        /// <summary>
        /// In an extended-period run the hydrograph volume over time of an outfall boundary that
        /// hands its flow to another element is the volume its inflowing conduit brings, not its
        /// own stored volume.
        /// </summary>
        [Fact]
        public void AnOutfallBoundarysHydrographVolumeIsItsInflow()
        {
            int scenario, conduit, outfall;
            IDomainDataSet dataSet = MakeResult(out scenario, out conduit, out outfall);
            int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).ElementIDs()[0];
            float[] hydrologic = new float[12];
            hydrologic[8] = 2f;     // conduit: flow
            hydrologic[9] = 500f;   // outfall: volume
            MakeEpsResult(dataSet, scenario, conduit, manhole, outfall, hydrologic, new float[87]);
            IDomainElementManager outfalls = dataSet.DomainElementManager((int)DomainElementType.OutfallElementManager);
            ((IEditField)outfalls.DomainElementField("BoundaryConditionType", "BoundaryCondition")).SetValue(outfall, (int)BoundaryConditionTypeEnum.Outfall);
            ((IEditField)outfalls.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition")).SetValue(outfall, manhole);
            IResultDataConnection connection = dataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection;
            connection.Open(scenario);

            // The flow of 2 over the default hydrologic step of 0.1 hour.
            IResultRecordDataBroker broker = connection.ResultRecordDataBroker("FlowSummaryResults");
            Assert.Equal(new[] { 720.0 }, broker.GetValuesOverTime(outfall, scenario, "FlowSummaryResults_TotalHydrographVolume"));
            connection.Close(scenario);
        }

        /// <summary>
        /// In a steady run a wet well with no pressure results has no alarm: its alarm series is one
        /// false, not an invalid cast of the NaN its single value gives.
        /// </summary>
        [Fact]
        public void AWetWellWithNoPressureResultHasNoAlarmInASteadyRun()
        {
            int scenario, conduit, outfall;
            IDomainDataSet dataSet = MakeResult(out scenario, out conduit, out outfall);
            int wetWell = dataSet.DomainElementManager((int)DomainElementType.WetWellElementManager).Add();
            IResultDataConnection connection = dataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection;
            connection.Open(scenario);

            IResultRecordDataBroker broker = connection.ResultRecordDataBroker("WetWellResults");
            Assert.Equal(new[] { false }, broker.GetValuesOverTime(wetWell, scenario, "WetWellResults_IsAlarmTriggered"));
            connection.Close(scenario);
        }

        /// <summary>
        /// In a steady run a pressure pipe with no pressure results has no control status: its
        /// series is one -1, as in an EPS run, not an invalid cast of the NaN its single value gives.
        /// </summary>
        [Fact]
        public void APressurePipeWithNoPressureResultHasNoControlStatusInASteadyRun()
        {
            int scenario, conduit, outfall;
            IDomainDataSet dataSet = MakeResult(out scenario, out conduit, out outfall);
            int pipe = dataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager).Add();
            IResultDataConnection connection = dataSet.NumericalEngine("GVFPressureEngine").ResultDataConnection;
            connection.Open(scenario);

            IResultRecordDataBroker broker = connection.ResultRecordDataBroker("IdahoPipeResults");
            Assert.Equal(new[] { -1 }, broker.GetValuesOverTime(pipe, scenario, "PipeResultControlStatus"));
            connection.Close(scenario);
        }
    }
}
