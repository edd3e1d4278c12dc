using System;
using System.Data;
using System.IO;
using Syrofen.SQLite;
using Syrofen.Domain.StormSewer;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Xunit;
using static Syrofen.Domain.ModelingObjects.Dynamic.Tests.DynamicModel;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Tests
{
    /// <summary>
    /// A storm-sewer model made through 139's data source, opened by the storm and sewer
    /// product's data source, which runs its schema updater into this product's data set.
    /// </summary>
    public class StormSewerModelUpdateTests : IDisposable
    {
        private readonly string fileName = Path.Combine(Path.GetTempPath(), "137_Syrofen.Tests-" + Guid.NewGuid().ToString("N") + ".sqlite");

        public void Dispose()
        {
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        /// <summary>
        /// Writes the version at the head of the data set type's schema (four Int32s).
        /// </summary>
        private void MarkVersion(params int[] version)
        {
            using (SQLiteConnection connection = new SQLiteConnection(fileName))
            {
                connection.Open();
                byte[] schema;
                using (SQLiteCommand select = new SQLiteCommand("SELECT SchemaInfo FROM HMIDomainDataSetTypeSchema", connection))
                    schema = (byte[])select.ExecuteScalar();
                for (int i = 0; i < 4; i++)
                    BitConverter.GetBytes(version[i]).CopyTo(schema, 4 * i);
                using (SQLiteCommand update = new SQLiteCommand("UPDATE HMIDomainDataSetTypeSchema SET SchemaInfo = @SchemaInfo", connection))
                {
                    update.Parameters.Add(new SQLiteParameter("@SchemaInfo", DbType.Binary, schema));
                    update.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void StormSewerModelIsUpdatedIntoTheStormAndSewerProductAndKeepsItsElements()
        {
            StormSewerDataSource old = new StormSewerDataSource();
            old.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            old.Create();
            old.Open();
            old.BeginSchemaEdit();
            old.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            old.EndSchemaEdit();
            IDomainDataSet oldSet = old.StormSewerDomainDataSet;
            int up = oldSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int down = oldSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Add();
            int conduit = oldSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Add();
            Set(oldSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", up, 101.5);
            Set(oldSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit, 0.45);
            old.Close();
            // 139's data source stamps no product release (1.0.0.0: it has no schema file), which the
            // storm product's update refuses as older than its first convertible one (8.9.23.4):
            // the model is marked as written by the release 203's converter names (8.11.3.235).
            MarkVersion(8, 11, 3, 235);

            IxsalioDataSource source = new IxsalioDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Open();
            try
            {
                DynamicDomainDataSet dataSet = source.DynamicDomainDataSet;
                Assert.Equal("IxsalioDataSet", dataSet.DomainDataSetType().Name);
                // The storm product's engine updater renames 139's GVFEngine.
                Assert.Equal("IxsalioProductEngine", dataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
                Assert.Equal(2, dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).Count);
                Assert.Equal(101.5, (double)Get(dataSet, DomainElementType.ManholeElementManager, "Physical", "Physical_InvertElevation", up), 6);
                Assert.Equal(conduit, Assert.Single(dataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs()));
                Assert.Equal(0.45, (double)Get(dataSet, DomainElementType.ConduitElementManager, "Physical", "ConduitDiameter", conduit), 6);
            }
            finally
            {
                source.Close();
            }
        }
    }
}
