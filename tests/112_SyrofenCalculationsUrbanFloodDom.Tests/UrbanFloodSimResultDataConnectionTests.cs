using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Calculations.SWMM5.Flood.Support;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Xunit;

namespace Syrofen.Calculations.UrbanFlood.Domain.Tests
{
    /// <summary>
    /// The urban flood result connection finds the simulator's output, SW2 and map files from the
    /// stormwater file that the NOMFICH control file names, and reads them.
    /// </summary>
    public class UrbanFloodSimResultDataConnectionTests : IDisposable
    {
        private const int Magic = 516114522;
        private readonly string folder = Path.Combine(Path.GetTempPath(), "112-" + Guid.NewGuid().ToString("N"));
        private StormSewerDataSource source;

        public void Dispose()
        {
            if (source != null && source.IsOpen())
                source.Close();
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        // SWMM 5.1 output: two nodes, one link, two periods of 300 s; node values 100 * t + 10 * e + v.
        private static void WriteSwm(string path)
        {
            using (var w = new BinaryWriter(File.Create(path)))
            {
                foreach (int i in new[] { Magic, 51000, 0, 0, 2, 1, 0 }) w.Write(i);
                int idPos = (int)w.BaseStream.Position;
                foreach (string id in new[] { "N1", "N2", "L1" }) { w.Write(id.Length); w.Write(Encoding.ASCII.GetBytes(id)); }
                int propPos = (int)w.BaseStream.Position;
                w.Write(1); w.Write(1);
                foreach (int i in new[] { 3, 0, 2, 3, 0 }) w.Write(i);
                w.Write(100f); w.Write(5f); w.Write(1); w.Write(98f); w.Write(4f);
                foreach (int i in new[] { 5, 0, 4, 4, 3, 5, 0 }) w.Write(i);
                w.Write(0.5f); w.Write(0.25f); w.Write(2f); w.Write(120f);
                foreach (int count in new[] { 8, 6, 5, 15 }) { w.Write(count); for (int i = 0; i < count; i++) w.Write(i); }
                w.Write(40000.0); w.Write(300);
                int resultsPos = (int)w.BaseStream.Position;
                for (int t = 0; t < 2; t++)
                {
                    w.Write(40000.0 + (t + 1) * 300 / 86400.0);
                    for (int e = 0; e < 2; e++) for (int v = 0; v < 6; v++) w.Write(100f * t + 10 * e + v);
                    for (int v = 0; v < 5 + 15; v++) w.Write(0f);
                }
                foreach (int i in new[] { idPos, propPos, resultsPos, 2, 0, Magic }) w.Write(i);
            }
        }

        private static void Floats(BinaryWriter w, int count, float first)
        {
            for (int i = 0; i < count; i++) w.Write(first + i);
        }

        // SW2 file in 111's layout: two nodes (the second a storage unit), one conduit, one
        // catchment, one pollutant, two time steps; each block counts up from its own base.
        private static void WriteSw2(string path)
        {
            using (var w = new BinaryWriter(File.Create(path)))
            {
                foreach (int i in new[] { Magic, 111, 2, 1, 1 }) w.Write(i);
                foreach (int i in new[] { 1, 0, 0, 0, 1, 1, 0, 1, 1, 2, 3, 8, 4 }) w.Write(i);
                for (int i = 0; i < 10; i++) w.Write(i * 0.5);
                foreach (int i in new[] { 0, 1, 0, 0, 0, 1, 0, 1, 0 }) w.Write(i);
                int dynamic = (int)w.BaseStream.Position;
                Floats(w, 2 * (2 * 11 + 15), 1000);
                int nodeStats = (int)w.BaseStream.Position;
                Floats(w, 2 * 23, 2000);
                int storageStats = (int)w.BaseStream.Position;
                Floats(w, 7, 3000);
                int linkStats = (int)w.BaseStream.Position;
                Floats(w, 26, 4000);
                int catchStats = (int)w.BaseStream.Position;
                Floats(w, 7, 5000);
                int summary = (int)w.BaseStream.Position;
                Floats(w, 6 + 12 + 13, 6000);
                w.Write(1); w.Write(1); w.Write(7.5f);
                w.Write(0);
                Floats(w, 21, 7000);
                foreach (int i in new[] { dynamic, nodeStats, linkStats, linkStats + 26 * 4, catchStats, storageStats, summary, 2, Magic }) w.Write(i);
            }
        }

        [Fact]
        public void ResultsAreFoundThroughTheNomfichFilesStormwaterEntry()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model112.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;
            int node = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int conduit = dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            int scenario = dataSet.ScenarioManager.ActiveScenarioID;

            string dat = Path.Combine(folder, "w", "Name", "dat", "storm.dat");
            Directory.CreateDirectory(Path.GetDirectoryName(dat));
            File.WriteAllLines(dat, new[] { "STORMWATER_HDF : out.hdf5" });
            string nomfich = Path.Combine(folder, "NOMFICH.inp");
            File.WriteAllLines(nomfich, new[] { "ROOT: basin", "STORMWATER_DAT: " + dat });

            var connection = new UrbanFloodSimResultDataConnection(dataSet, null);
            connection.NomfichFileData = new ActionSoftFile(nomfich);
            string[] names = connection.ResultPathAndFileNamesFor(string.Empty);
            Assert.EndsWith("storm.swm", names[2]);
            Assert.EndsWith("model112.stsw.map", names[1]);
            Assert.False(connection.HasResults(scenario));

            Directory.CreateDirectory(Path.GetDirectoryName(names[2]));
            Directory.CreateDirectory(Path.GetDirectoryName(names[1]));
            WriteSwm(names[2]);
            WriteSw2(names[3]);
            new SwmmNetworkMapReaderWriter().WriteMapFile(names[1], new Hashtable { { node, 1 } }, new Hashtable { { conduit, 0 } },
                                                          new Hashtable(), new Hashtable());
            connection.Open(scenario);

            Assert.True(connection.HasResults(scenario));
            Assert.Equal(node, connection.NodeIDForIndex(1, scenario));
            Assert.Equal(conduit, connection.LinkIDForIndex(0, scenario));
            Assert.Equal(new[] { 14f, 114f }, connection.OutputReader(scenario).DynamicResults.NodeResult.GetInflowOverTime(1));
            connection.Close(scenario);
        }
        /// <summary>
        /// The simulator writes the map file, named after the model, in the stormwater folder that
        /// holds its "dat" and "res" folders.
        /// </summary>
        [Fact]
        public void TheMapFileIsInTheStormwaterFolder()
        {
            Directory.CreateDirectory(folder);
            source = new StormSewerDataSource();
            source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "model112.sqlite"));
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            source.EndSchemaEdit();
            IDomainDataSet dataSet = source.StormSewerDomainDataSet;

            string result = Path.Combine(folder, "w", "Name", "Stormwater_1", "res", "storm");
            Assert.Equal(Path.Combine(folder, "w", "Name", "Stormwater_1", "model112.stsw.map"),
                         UrbanFloodSimOutputFileLibrary.MapResultFileName(result, dataSet, dataSet.ScenarioManager.ActiveScenarioID));
        }

        /// <summary>
        /// The engine's run for the active scenario starts the simulator program from OpenMI_Dlls
        /// beside the engine (its stand-in here, which makes no run and exits with 1): the run
        /// ends with the engine's failure notification.
        /// </summary>
        [Fact]
        public void TheRunStartsTheSimulatorAndReportsItsFailure()
        {
            Directory.CreateDirectory(folder);
            // A dynamic model of the storm and sewer product (the engine reads its run's duration
            // from the product engine's calculation options), made as 107's and 108's tests make it.
            var dynamicSource = new Syrofen.Ixsalio.ModelingObjects.Dynamic.IxsalioDataSource();
            dynamicSource.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            dynamicSource.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(folder, "run112.sqlite"));
            dynamicSource.Create();
            dynamicSource.Open();
            dynamicSource.BeginSchemaEdit();
            dynamicSource.AddDomainDataSetType(dynamicSource.ExpectedDomainDataSetTypeName);
            dynamicSource.EndSchemaEdit();
            IDomainDataSet dataSet = dynamicSource.DynamicDomainDataSet;
            string dat = Path.Combine(folder, "w", "dat", "storm.dat");
            Directory.CreateDirectory(Path.GetDirectoryName(dat));
            File.WriteAllLines(dat, new[] { "STORMWATER_HDF : out.hdf5" });
            string nomfich = Path.Combine(folder, "NOMFICH.inp");
            File.WriteAllLines(nomfich, new[] { "ROOT: basin", "STORMWATER_DAT: " + dat });

            var engine = new UrbanFloodNumericalEngine(dataSet, "UrbanFloodNumericalEngine");
            engine.NomfichFileData = new ActionSoftFile(nomfich);
            engine.UserNotificationManager = new Syrofen.Framework.Manager.UserNotificationManager(null, null) { EventsEnabled = false };
            string directory = Environment.CurrentDirectory;
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Syrofen.Support.Support.TestUnitPermission.Assert();
            try
            {
                var error = Assert.Throws<Syrofen.Calculations.Support.EngineFatalErrorException>(() => engine.Run(dataSet.ScenarioManager.Elements()));
                Assert.Contains(error.UserNotifications.Cast<Syrofen.Support.User.IUserNotification>(), n => n.MessageKey == "UrbanFloodNumericalEngineCancelled");
            }
            finally
            {
                Syrofen.Support.Support.TestUnitPermission.RevertAssert();
                Console.SetOut(console);
                Environment.CurrentDirectory = directory;
                dynamicSource.Close();
            }
            // The simulator was started (the engine tells a start that failed under tests only).
            Assert.DoesNotContain("Failed with", output.ToString());
        }
    }
}
