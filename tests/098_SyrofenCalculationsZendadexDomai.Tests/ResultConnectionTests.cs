using System;
using System.IO;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Xunit;

namespace Syrofen.Calculations.Zendadex.Domain.Tests
{
    /// <summary>
    /// The sewer engine's result connection (ZendadexResultDataConnection) over a made sewer result:
    /// opened for a scenario of a storm-sewer model whose steady-state sewer result file holds one
    /// conduit, one manhole and one outfall, it hands out its own brokers by record type name and
    /// reads the outfall's grade through them. (A compute through ZendadexNumericEngine with no
    /// licence is refused: ComputeLicenceTests.)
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
