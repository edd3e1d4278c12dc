/*
 * Checks that the converter program, run silently, turns a Jet storm and sewer model into a SQLite
 * file that the product's data source can open, with the conduit's ID and field value kept. Each
 * test instance makes its own temporary folder and deletes it when disposed. WriteJetModel builds
 * a one-conduit model in that folder and closes it. The test then runs ConverterProgram.Run on it,
 * reads the log and reopens the target on the SQLite connection to compare.
 */
using System;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.StormSewer;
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
        /// <summary>
        /// The "N" format writes the Guid as 32 hex digits without dashes, so each instance gets
        /// its own folder and tests running in parallel never share files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "203_SyrofenStormSewerSQLiteConverter.Tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty folder.
        /// </summary>
        public StormSewerConverterTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete removes the model, target and log, and runs after each test,
            // including failing ones.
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
            // The file is created, then opened, and its data set type is added inside a schema
            // edit. Elements are added only after EndSchemaEdit.
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            source.AddDomainDataSetType(source.ExpectedDomainDataSetTypeName);
            source.EndSchemaEdit();
            IDomainElementManager conduits = source.DynamicDomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            // Add returns the new element's ID, which is passed back through the out parameter so
            // the test can look for the same ID in the converted file.
            conduit = conduits.Add();
            ((IEditField)conduits.DomainElementField("ConduitRise", "Physical")).SetValue(conduit, 0.9);
            // Closing releases the Jet file before the converter opens it.
            source.Close();
            return file;
        }

        [Fact]
        public void SilentRunConvertsAStormSewerModelThatOpensOnSqlite()
        {
            int conduit;
            string source = WriteJetModel("Storm.mdb", out conduit);
            string target = Path.Combine(folder, "Storm.sqlite");
            // The target and log paths reach the program through the /t: and /l: arguments below,
            // and the run must return 0.
            string log = Path.Combine(folder, "convert.log");

            // In the program's folder, as the framework starts it: the storm converter copies its
            // prototype store from there.
            Assert.Equal(0, ConverterProgram.Run(ConverterProgram.Folder, null, "/p:Melrevik", "/s:true", "/t:" + target, "/l:" + log, source));

            // Assert.Single fails unless the log holds exactly one line, so any further entry such
            // as a warning fails the test even when the exit code is 0.
            string line = Assert.Single(File.ReadAllLines(log));
            Assert.Contains(",Information,hsc_info_TimeElapsed,", line);
            IxsalioDataSource converted = new IxsalioDataSource();
            converted.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            converted.SetConnectionProperty(ConnectionProperty.FileName, target);
            converted.Open();
            try
            {
                IDomainElementManager conduits = converted.DynamicDomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                // Assert.Single returns the only ID, so this checks both that there is one conduit
                // and that it kept its Jet ID.
                Assert.Equal(conduit, Assert.Single(conduits.ElementIDs()));
                // A precision of 6 compares both values rounded to six decimal places, so 0.9
                // matches even if the stored double differs slightly.
                Assert.Equal(0.9, (double)conduits.DomainElementField("ConduitRise", "Physical").GetValue(conduit), 6);
            }
            finally
            {
                // Closing in finally runs even when an assertion throws, so the SQLite file is not
                // held open when Dispose deletes the folder.
                converted.Close();
            }
        }

        [Fact(Skip = "The Jet update into the storm product stops in 131's DaoDomainElementTypeDataBroker.RefactorFieldTypesUp, moving Physical_HasStartControlStructure from Conduit up to 137's PhysicalLink (DAOException: Item not found in this collection: it reads RecordID and IsLocal from Conduit_Physical_Data, where the Jet layout keeps them in the _Record table)")]
        public void SilentRunUpdatesAnOlderStormSewerJetModelIntoTheStormProduct()
        {
            // A storm-sewer model of the sister product (139's data source) in a Jet file, its types
            // standard ones (as a schema file is loaded), marked as written by the release whose
            // schema file the converter reads for Jet (8.11.3.235): it is updated into the storm
            // product's data set before it is copied.
            string source = Path.Combine(folder, "StormSewer.mdb");
            StormSewerDataSource old = new StormSewerDataSource();
            old.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Jet4pt0);
            old.SetConnectionProperty(ConnectionProperty.FileName, source);
            old.Create();
            old.Open();
            old.BeginSchemaEdit();
            // The assert is reverted in finally, so it does not outlive this call even if
            // AddDomainDataSetType throws.
            StandardElementTypePermission.Assert();
            try
            {
                old.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            }
            finally
            {
                StandardElementTypePermission.RevertAssert();
            }
            old.EndSchemaEdit();
            IDomainElementManager oldConduits = old.StormSewerDomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            int conduit = oldConduits.Add();
            ((IEditField)oldConduits.DomainElementField("ConduitDiameter", "Physical")).SetValue(conduit, 0.45);
            old.Close();
            // The data source is closed at this point, so the stored schema record is patched
            // directly through DAO.
            using (DaoDatabase database = new DaoDatabase())
            {
                database.OpenDatabase(source, false, false);
                using (DaoRecordset schema = database.OpenTable("HMIDomainDataSetTypeSchema"))
                {
                    // Only the first record of the schema table is read and rewritten.
                    schema.MoveFirst();
                    byte[] bytes = (byte[])schema.GetFieldValue("SchemaInfo");
                    int[] version = { 8, 11, 3, 235 };
                    for (int i = 0; i < 4; i++)
                        BitConverter.GetBytes(version[i]).CopyTo(bytes, 4 * i);
                    // DAO needs Edit before the field is set and Update after it. Without Update
                    // the new bytes are not saved.
                    schema.Edit();
                    schema.SetFieldValue("SchemaInfo", bytes);
                    schema.Update();
                }
            }
            string target = Path.Combine(folder, "StormSewer.sqlite");
            string log = Path.Combine(folder, "convert.log");

            Assert.Equal(0, ConverterProgram.Run(ConverterProgram.Folder, null, "/p:Melrevik", "/s:true", "/t:" + target, "/l:" + log, source));
            // The log text is the failure message, so a missing target shows why the conversion
            // stopped.
            Assert.True(File.Exists(target), File.ReadAllText(log));

            IxsalioDataSource converted = new IxsalioDataSource();
            converted.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            converted.SetConnectionProperty(ConnectionProperty.FileName, target);
            converted.Open();
            try
            {
                // The converted file must report the storm product's data set type, not the sister
                // product's.
                Assert.Equal("IxsalioDataSet", converted.DynamicDomainDataSet.DomainDataSetType().Name);
                IDomainElementManager conduits = converted.DynamicDomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                Assert.Equal(conduit, Assert.Single(conduits.ElementIDs()));
                Assert.Equal(0.45, (double)conduits.DomainElementField("ConduitDiameter", "Physical").GetValue(conduit), 6);
            }
            finally
            {
                converted.Close();
            }
        }
    }
}
