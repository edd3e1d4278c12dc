/*
 * Writes small GVF result files by hand at the path the connection names for the scenario, then
 * reads them back through connection and broker classes. One file holds a single step with a
 * conduit flow, read through a connection that creates the GVF output reader. Another holds no
 * step, read through a connection whose step translation finds nothing for any element. Each run
 * creates and opens a fresh SQLite model, adds its elements, writes the file, opens the connection
 * for the scenario, reads, and closes.
 */
using System;
using System.IO;
using Syrofen.Calculations.Melrevik.OutputReader;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Xunit;

namespace Syrofen.Calculations.StormSewer.Domain.Tests
{
    /// <summary>
    /// The gravity result connection of a storm-sewer model on SQLite reads the GVF engine's result
    /// file that it names for the scenario, through the reader the GVF connection creates.
    /// </summary>
    public class GravityResultDataConnectionTests : IDisposable
    {
        /// <summary>
        /// This value is written both as the file's first int and as its last.
        /// </summary>
        private const int Magic = 0x5346;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "104-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>The GVF engine's connection: its reader is the GVF (Melrevik) output reader.</summary>
        private sealed class GvfResultDataConnection : GravityResultDataConnectionBase
        {
            /// <summary>
            /// The engine is handed to the base unchanged, and both tests pass null.
            /// </summary>
            public GvfResultDataConnection(IDomainDataSet dataSet, INumericalEngine engine) : base(dataSet, engine) { }

            /// <summary>
            /// A new GVF output reader is created for the requested scenario over the same data
            /// set.
            /// </summary>
            protected override IGravityOutputReader NewOutputReader(int scenarioID)
            {
                return new MelrevikOutputReaderWrapper(scenarioID, DomainDataSet);
            }

            /// <summary>
            /// These three reader accessors return null.
            /// </summary>
            public override ICatchmentOutputReader DMWHydrographOutputReader(int scenarioID) { return null; }
            public override IEqtOutputReader DMWEQTOutputReader(int scenarioID) { return null; }
            public override IEqtOutputReader CulvertEQTOutputReader(int scenarioID) { return null; }
        }

        /// <summary>
        /// A connection that translates the steps for each element, as the sewer engine's does, in a
        /// run in which no step holds output for any element.
        /// </summary>
        private sealed class NoStoredStepResultDataConnection : GravityResultDataConnectionBase, IDynamicTimeStepsResultDataConnection
        {
            public NoStoredStepResultDataConnection(IDomainDataSet dataSet) : base(dataSet, null) { }

            protected override IGravityOutputReader NewOutputReader(int scenarioID)
            {
                return new MelrevikOutputReaderWrapper(scenarioID, DomainDataSet);
            }

            /// <summary>
            /// Every element and step translates to -1, so no step holds output for any element.
            /// </summary>
            public override int GetTranslatedTimeStepIndex(int scenarioID, int elementID, int timeStepIndex) { return -1; }
            public int GetReverseTranslatedTimeStepIndex(int scenarioID, int elementID, int localTimeStepIndex) { return localTimeStepIndex; }
            public override ICatchmentOutputReader DMWHydrographOutputReader(int scenarioID) { return null; }
            public override IEqtOutputReader DMWEQTOutputReader(int scenarioID) { return null; }
            public override IEqtOutputReader CulvertEQTOutputReader(int scenarioID) { return null; }
        }

        /// <summary>
        /// Writes count floats, with value at index slot and zero everywhere else. A slot of -1
        /// matches no index, so the whole block is zero.
        /// </summary>
        private static void Block(BinaryWriter writer, int count, int slot, float value)
        {
            for (int i = 0; i < count; i++)
                writer.Write(i == slot ? value : 0f);
        }

        [Fact]
        public void ConduitFlowIsReadFromTheScenariosResultFile()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model104.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            int node = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;

            // The GVF file (version 103) as 105's reader reads it: one conduit and one node, one step.
            string path = GravityResultDataConnectionBase.ResultFileName(dataSet, scenario);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                foreach (int value in new[] { Magic, 103, 1, 1, 0, conduit, node })
                    w.Write(value);
                // After seven 4-byte ints this is 28, and it is written in the footer as the
                // dynamic data's offset.
                long dynamic = w.BaseStream.Position;
                Block(w, 97, 7, 104.5f);   // node: hydraulic grade in
                w.Write(0);
                Block(w, 58, 0, 4.25f);    // conduit: flow
                // That is 28 + 97 × 4 + 4 + 58 × 4 = 652, the start of the statistics blocks.
                long statistics = w.BaseStream.Position;
                Block(w, 4, -1, 0f);
                Block(w, 4, 2, 6.5f);
                w.Write(5);                // footer: iterations, convergence, offsets
                w.Write(0);
                // Both offsets are longs from Stream.Position, so each one takes 8 bytes in the
                // footer.
                w.Write(dynamic);
                w.Write(statistics);
                w.Write(0L);
                w.Write(Magic);
            }

            GvfResultDataConnection connection = new GvfResultDataConnection(dataSet, null);
            // The connection has to be opened for the scenario before the broker reads, and it is
            // closed after.
            connection.Open(scenario);
            GravityConduitRecordDataBroker conduits = new GravityConduitRecordDataBroker(connection);

            // 4.25 is exact as a float, so reading it back as a double compares equal with no
            // tolerance.
            Assert.Equal(4.25, (double)conduits.GetValue(conduit, scenario, "GVFConduitResults_Flow", 0));
            connection.Close(scenario);
        }

        [Fact]
        public void TractiveStressOfAConduitWithNoStoredStepIsNeverExceeded()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model104.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;

            // A GVF file (version 103) that names the conduit and holds no step.
            using (BinaryWriter w = new BinaryWriter(File.Create(GravityResultDataConnectionBase.ResultFileName(dataSet, scenario))))
            {
                // Eight ints (32 bytes), three long offsets all zero (24 bytes) and the closing
                // int make a 60-byte file.
                foreach (int value in new[] { Magic, 103, 1, 0, 0, conduit, 5, 0 })
                    w.Write(value);
                foreach (long offset in new[] { 0L, 0L, 0L })
                    w.Write(offset);
                w.Write(Magic);
            }

            NoStoredStepResultDataConnection connection = new NoStoredStepResultDataConnection(dataSet);
            connection.Open(scenario);
            GravityConduitTractiveStressResultsDataBroker stress = new GravityConduitTractiveStressResultsDataBroker(connection);

            // With every step translated to -1 there is no stored step to read, and the expected
            // result is false, never exceeded.
            Assert.False((bool)stress.GetValue(conduit, scenario, StandardResultFieldName.GVFTractiveStressResults_TractiveStressEverExceeded, 0));
            connection.Close(scenario);
        }
    }
}
