using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.SQLiteConverter.Core.Tests;
using Xunit;

namespace Syrofen.StormSewer.SQLiteConverter.Tests
{
    /// <summary>
    /// The converter program (195) with a storm product, which loads this part's converter from
    /// beside itself, on a legacy storm and sewer model.
    /// </summary>
    public class StormSewerConverterTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "203_SyrofenStormSewerSQLiteConverter.Tests-" + Guid.NewGuid().ToString("N"));

        public StormSewerConverterTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A storm and sewer model of an older release: a Jet file made by the product's own data
        /// source on the Jet connection (131), with a conduit.
        /// </summary>
        private string WriteJetModel(string name, out int conduit)
        {
            string file = Path.Combine(folder, name);
            IxsalioDataSource source = new IxsalioDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
            source.SetConnectionProperty(ConnectionProperty.FileName, file);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
            source.EndSchemaEdit();
            IDomainElementManager conduits = source.DynamicDomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            conduit = conduits.Add();
            ((IEditField)conduits.DomainElementField("ConduitRise", "Physical")).SetValue(conduit, 0.9);
            source.Close();
            return file;
        }

        [Fact]
        public void SilentRunConvertsAStormSewerModelThatOpensOnSqlite()
        {
            int conduit;
            string source = WriteJetModel("Storm.mdb", out conduit);
            string target = Path.Combine(folder, "Storm.sqlite");
            string log = Path.Combine(folder, "convert.log");

            // In the program's folder, as the framework starts it: the storm converter copies its
            // prototype store from there.
            Assert.Equal(0, ConverterProgram.Run(ConverterProgram.Folder, null, "/p:Melrevik", "/s:true", "/t:" + target, "/l:" + log, source));

            string line = Assert.Single(File.ReadAllLines(log));
            Assert.Contains(",Information,hsc_info_TimeElapsed,", line);
            IxsalioDataSource converted = new IxsalioDataSource();
            converted.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            converted.SetConnectionProperty(ConnectionProperty.FileName, target);
            converted.Open();
            try
            {
                IDomainElementManager conduits = converted.DynamicDomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                Assert.Equal(conduit, Assert.Single(conduits.ElementIDs()));
                Assert.Equal(0.9, (double)conduits.DomainElementField("ConduitRise", "Physical").GetValue(conduit), 6);
            }
            finally
            {
                converted.Close();
            }
        }
    }
}
