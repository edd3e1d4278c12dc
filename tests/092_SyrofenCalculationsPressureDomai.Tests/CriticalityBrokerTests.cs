/*
 * Writes criticality results for a model's active scenario and reads them back through the result
 * data connection's broker. WriteResults stores two balanced outages, with supplied flows 90 and
 * 60, in the file the connection derives from the data set and scenario ID, so the connection's
 * Open finds them. One test reads the outage ID collection and the last outage's flow. The other
 * checks that Deactivate leaves the scenario inactive and with no results.
 */
using System;
using System.IO;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.Calculations.Pressure.Domain.Tests
{
    public class CriticalityBrokerTests : IDisposable
    {
        /// <summary>
        /// A GUID folder per instance keeps each test's SQLite model apart, since xUnit builds the
        /// class anew for every test.
        /// </summary>
        private readonly string m_modelPath = Path.Combine(Path.GetTempPath(), "092-" + Guid.NewGuid().ToString("N"), "water.sqlite");
        private readonly IdahoDataSource m_source = new IdahoDataSource();

        public CriticalityBrokerTests()
        {
            // The folder must exist before Create places the SQLite file in it.
            Directory.CreateDirectory(Path.GetDirectoryName(m_modelPath));
            m_source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, m_modelPath);
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(m_source.ExpectedDomainDataSetTypeName);
            m_source.EndSchemaEdit();
        }

        /// <summary>
        /// Builds a balanced outage with the given supplied flow and an empty collection of
        /// unsatisfied node IDs.
        /// </summary>
        private static CriticalityStatisticsResult Outage(double supplied)
        {
            CriticalityStatisticsResult outage = new CriticalityStatisticsResult();
            outage.set_IsBalanced(true);
            outage.set_SystemSupplied(supplied);
            outage.set_UnstatisfiedPressureNodeIds(new HmIDCollection());
            return outage;
        }

        private static void WriteResults(IDomainDataSet dataSet, int scenarioID)
        {
            CriticalityResults results = new CriticalityResults();
            results.Add_StatisticsResult(Outage(90.0));
            results.Add_StatisticsResult(Outage(60.0));
            CriticalityReaderWriter writer = new CriticalityReaderWriter(results);
            // The file name comes from the same OutputFileName call the connection uses for this
            // data set and scenario.
            writer.Open(CriticalityResultDataConnection.OutputFileName(dataSet, scenarioID));
            IStorageManager manager = writer.get_StorageManater();
            // The writer is registered with its storage manager before Write, and the manager is
            // closed before the writer.
            manager.Register(writer);
            manager.Write(new StorageWriteContext(0, new Version("1.0.0.0"), string.Empty));
            manager.Close();
            writer.Close();
        }

        // The broker serves each outage's fields by the id the segment collection gives it (1..N), so
        // the last id reads the last outage written.
        [Fact]
        public void TheLastOutageReadsByItsSegmentCollectionID()
        {
            IDomainDataSet dataSet = m_source.IdahoDomainDataSet;
            int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
            WriteResults(dataSet, scenarioID);

            // Null is passed as the second constructor argument.
            CriticalityResultDataConnection connection = new CriticalityResultDataConnection(dataSet, null);
            connection.Open(scenarioID);
            IResultRecordDataBroker broker = connection.ResultRecordDataBroker("HmiScenarioResultRecord");
            // Item ID 0 is passed to read the scenario's collection, and the broker answers with
            // the outage IDs 1 and 2 in the order they were written.
            int[] ids = ((HmIDCollection)broker.GetValue(0, scenarioID, "CritSegmentCollection", 0)).ToArray();

            Assert.Equal(new[] { 1, 2 }, ids);
            // ids[1] is 2, the second outage written, so its supplied flow is 60 rather than the
            // first outage's 90.
            Assert.Equal(60.0, (double)broker.GetValue(ids[1], scenarioID, "HmiScenarioResultRecord_CritSysSuppliedFlow", 0));
            connection.Close(scenarioID);
        }

        // Deactivating a scenario closes its open results before their file is removed.
        [Fact]
        public void DeactivatingAnOpenScenarioClosesItsResults()
        {
            IDomainDataSet dataSet = m_source.IdahoDomainDataSet;
            int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;
            WriteResults(dataSet, scenarioID);
            CriticalityResultDataConnection connection = new CriticalityResultDataConnection(dataSet, null);
            connection.Open(scenarioID);

            // No Close follows here: after Deactivate the scenario is no longer active, and
            // HasResults reports none.
            connection.Deactivate(scenarioID);

            Assert.False(connection.IsActive(scenarioID));
            Assert.False(connection.HasResults(scenarioID));
        }

        public void Dispose()
        {
            m_source.Close();
            // The data source is closed first so the SQLite file is released before the folder is
            // deleted.
            Directory.Delete(Path.GetDirectoryName(m_modelPath), true);
        }
    }
}
