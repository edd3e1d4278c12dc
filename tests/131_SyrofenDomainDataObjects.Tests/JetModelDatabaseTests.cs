using System;
using System.IO;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.DataObjects.Dao;
using Xunit;

namespace Syrofen.Domain.DataObjects.Tests
{
    /// <summary>
    /// A Jet (.mdb) model database, as older releases kept models: made by the Jet connection from
    /// its core tables, written, and opened again as a legacy model is.
    /// </summary>
    [Collection("ModelDatabase")]
    public class JetModelDatabaseTests : IDisposable
    {
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "model131-" + Guid.NewGuid().ToString("N") + ".mdb");

        public void Dispose()
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        [Fact]
        public void JetProfilesGetTheProfileSelectionSetBroker()
        {
            DaoGenericDataConnection connection = new DaoGenericDataConnection();
            connection.NewDataSource(fileName);
            Assert.Equal(SelectionSetType.Profile, ((ISelectionSetManagerDataBroker)connection.ModelingElementManagerDataBroker(ModelingElementType.Profile, 0)).SelectionSetType);
            connection.Close();
        }

        [Fact]
        public void JetDatabaseKeepsElementsAndScenarioAcrossReopen()
        {
            DaoGenericDataConnection connection = new DaoGenericDataConnection();
            connection.NewDataSource(fileName);

            connection.BeginSchemaEdit();
            int typeID = connection.DomainDataSetTypeDataBroker.Add("Storm", 0);
            connection.ActiveDataSetTypeID = typeID;
            int pipeTypeID = connection.DomainElementTypeDataBroker.Add("Pipe", DomainElementShapeType.Polyline);
            connection.EndSchemaEdit();

            int dataSetID = connection.DomainDataSetDataBroker.Add(typeID, "Model");
            int scenarioID = connection.ScenarioManagerDataBroker.Add("Base", dataSetID, 0);
            int pipeID = connection.DomainElementManagerDataBroker(pipeTypeID).Add("P-1", dataSetID, pipeTypeID);
            connection.Close();

            DaoGenericDataConnection reopened = new DaoGenericDataConnection();
            reopened.FileName = fileName;
            Assert.True(reopened.IsDataSource());
            Assert.False(reopened.IsPreviousSchemaVersion());
            reopened.Open();
            reopened.ActiveDataSetTypeID = typeID;
            Assert.Equal("Storm", reopened.DomainDataSetTypeDataBroker.GetName(typeID));
            Assert.Equal(pipeTypeID, reopened.DomainElementTypeDataBroker.GetId("Pipe"));
            Assert.Equal("Base", reopened.ModelingElementDataBroker.Label(scenarioID));
            Assert.Equal("P-1", reopened.ModelingElementDataBroker.Label(pipeID));
            reopened.Close();
        }

        [Fact]
        public void OlderJetSchemaVersionIsUpgradedOnOpen()
        {
            DaoGenericDataConnection connection = new DaoGenericDataConnection();
            connection.NewDataSource(fileName);
            string current = connection.CoreSchemaVersion.ToString();
            connection.Close();

            // An older file: an earlier core version, without a table that version lacked.
            using (DaoDatabase file = new DaoDatabase())
            {
                file.OpenDatabase(fileName, false, false);
                file.SetPropertyValue("HMICoreSchemaVersion", "1.0.30.0");
                file.Execute("DROP TABLE HMIDeletedTables");
            }

            DaoGenericDataConnection upgraded = new DaoGenericDataConnection();
            upgraded.FileName = fileName;
            Assert.True(upgraded.IsPreviousSchemaVersion());
            upgraded.Open();
            Assert.True(DaoDataBrokerBase.TableExists(upgraded.Database, "HMIDeletedTables"));
            Assert.Equal(current, upgraded.CoreSchemaVersion.ToString());
            upgraded.Close();
        }
    }
}
