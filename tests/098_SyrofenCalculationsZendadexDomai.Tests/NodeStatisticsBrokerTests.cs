/*
 * Builds a storm-sewer model of one conduit, one manhole and one outfall, writes a binary
 * steady-state result file for its active scenario by hand, then reads the outfall's maximum
 * hydraulic grade back through a node statistics broker. The element ids go from the model into
 * the file's header, the file is read through the nested connection's output reader, and the value
 * comes out through the broker. The data source and temporary folder are fields so Dispose can
 * close and delete them after each test. The connection must be opened for the scenario before the
 * broker reads and closed afterwards.
 */
using System;
using System.IO;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Xunit;

namespace Syrofen.Calculations.Zendadex.Domain.Tests
{
    /// <summary>
    /// The sewer node statistics broker reads an outfall's maximum hydraulic grade through a
    /// gravity result connection: for a steady-state sewer result file (no statistics of its own)
    /// it asks the connection's outfall broker for the grade of the one step.
    /// </summary>
    public class NodeStatisticsBrokerTests : IDisposable
    {
        /// <summary>
        /// Written first and last in the made file, framing its header and its footer.
        /// </summary>
        private const int Magic = 0x5346;
        /// <summary>
        /// A new folder per test class instance, named with a GUID without hyphens, so runs never
        /// share model or result files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "098-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            // The source is closed before the folder goes, so the data source no longer holds the
            // model file open when the recursive delete runs.
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>A gravity connection over the sewer engine's result files.</summary>
        private sealed class SewerGravityResultDataConnection : GravityResultDataConnectionBase
        {
            public SewerGravityResultDataConnection(IDomainDataSet dataSet) : base(dataSet, null) { }

            /// <summary>
            /// The output reader factory is the part this test depends on: it wraps the sewer
            /// engine's reader for the requested scenario over the connection's data set.
            /// </summary>
            protected override IGravityOutputReader NewOutputReader(int scenarioID)
            {
                return new ZendadexOutputReaderWrapper(scenarioID, DomainDataSet);
            }

            public override ICatchmentOutputReader DMWHydrographOutputReader(int scenarioID) { return null; }
            public override IEqtOutputReader DMWEQTOutputReader(int scenarioID) { return null; }
            public override IEqtOutputReader CulvertEQTOutputReader(int scenarioID) { return null; }
        }

        /// <summary>
        /// Writes count floats, all zero except the one at index slot; a slot of -1 matches no
        /// index, so that block is all zeros. For example, count 30 and slot 1 writes 0, the value,
        /// then 28 zeros.
        /// </summary>
        private static void Block(BinaryWriter writer, int count, int slot, float value)
        {
            for (int i = 0; i < count; i++)
                writer.Write(i == slot ? value : 0f);
        }

        [Fact]
        public void AnOutfallsMaximumGradeIsItsSteadyGrade()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model098.sqlite"));
            // The database is created, opened and given the storm-sewer data set type in a schema
            // edit before StormSewerDomainDataSet is used.
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            // The ids returned here are written into the result file's header, and they are how
            // the reader matches its records to these elements.
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            int manhole = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int outfall = dataSet.DomainElementManager((int)DomainElementType.OutfallElementManager).Add();
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;

            // A steady-state sewer result file (version 1004) as 099's reader reads it: one
            // conduit, one node and one outfall, one step.
            string path = GravityResultDataConnectionBase.ResultFileName(dataSet, scenario);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                foreach (int value in new[] { Magic, 1004, 0, 1, 1, 1, 0, 0, conduit, manhole, outfall })
                    w.Write(value);
                // The start of the step data, kept for the footer.
                long dynamic = w.BaseStream.Position;
                w.Write(0f);
                Block(w, 64, -1, 0f);      // node
                Block(w, 30, 1, 101.75f);  // outfall: hydraulic grade
                Block(w, 73, -1, 0f);      // conduit
                // The footer begins right after the step data, so the statistics offset points at
                // the footer itself and the file has no statistics section.
                long statisticsOffset = w.BaseStream.Position;
                w.Write(5);                // footer: iterations, convergence, offsets
                w.Write(0);
                w.Write(dynamic);
                w.Write(statisticsOffset);
                w.Write(0L);
                w.Write(Magic);
            }

            SewerGravityResultDataConnection connection = new SewerGravityResultDataConnection(dataSet);
            connection.Open(scenario);
            SewerNodeStatsResultsDataBroker statistics = new SewerNodeStatsResultsDataBroker(connection);

            // 101.75 is exact in a float, so the widened double matches to six places.
            Assert.Equal(101.75, (double)statistics.GetValue(outfall, scenario, "NodeStatisticsResults_MaximumRendatia", 0), 6);
            // An attribute name the broker does not know gives NaN, not an exception.
            Assert.True(double.IsNaN((double)statistics.GetValue(outfall, scenario, "NodeStatisticsResults_Unknown", 0)));
            connection.Close(scenario);
        }
    }
}
