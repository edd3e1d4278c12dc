/*
 * Each test points XDG_DATA_HOME at a fresh temporary folder, so the engineering-library service
 * puts both registry files under it. It then writes a Jet registry with JetTestFile and makes an
 * empty SQLite registry through the service. The conversion runs in one of two ways: in a child
 * process of the converter program, with the same variable passed in, or in this process through
 * EngineeringLibraryConverterFactory. The SQLite side is then read with raw queries or with
 * GetRegisteredProducts. The service is static, so Dispose closes it before it restores the
 * variable and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop.Tests;
using Syrofen.Domain.LibraryObjects;
using Syrofen.SQLite;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.SQLiteConverter.Core.Tests
{
    /// <summary>
    /// The engineering-library registry moves from its Jet file to the SQLite one when the converter
    /// program runs for the product "EngineeringLibraries" (no source file); the rules it follows are
    /// tried through the converter factory that the program takes. Both registries sit in the local
    /// application data folder, pointed here at a folder of the test's own.
    /// </summary>
    [Collection("LocalApplicationData")]
    public class EngineeringLibraryRegistryConverterTests : IDisposable
    {
        private readonly string dataHome = Path.Combine(Path.GetTempPath(), "reg196-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// This field is read when the object is built, before the constructor changes the
        /// variable, so it holds the caller's value for Dispose to restore. If the caller had no
        /// value it is null, and setting null removes the variable again.
        /// </summary>
        private readonly string previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly string jetFile;
        private readonly string sqliteFile;

        public EngineeringLibraryRegistryConverterTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            // Both names are worked out after the variable is set, so they point inside dataHome.
            // They use the same empty product name that CreateSqliteRegistry gives the service, so
            // the service opens the same sqliteFile that Scalar reads.
            jetFile = EngineeringLibraryService.GetRegistryFileName(EngineeringLibraryService.ConfigFileNameWithoutExtension, string.Empty, ConnectionType.Jet4pt0);
            sqliteFile = EngineeringLibraryService.GetRegistryFileName(EngineeringLibraryService.ConfigFileNameWithoutExtension, string.Empty, ConnectionType.Sqlite);
        }

        public void Dispose()
        {
            // The service keeps static state across tests in the "LocalApplicationData"
            // collection, which xUnit runs one after another. Closing it before the folder is
            // deleted keeps the next test from starting with a connection into a folder that no
            // longer exists.
            EngineeringLibraryService.Close();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
            Directory.Delete(dataHome, true);
        }

        /// <summary>
        /// A registry of an older release: two products, one pump library of one type.
        /// </summary>
        private void WriteJetRegistry(params object[][] products)
        {
            // Each params array is one HMIProduct row of (ProductID, Name). With no arguments the
            // product table is written empty, and the second test relies on this.
            JetTestFile.Table product = new JetTestFile.Table("HMIProduct").Column("ProductID", JetTestFile.Long).Column("Name", JetTestFile.Text);
            foreach (object[] row in products)
                product.Row(row);
            // The library, type and link tables are written the same way on every call: one
            // library tied through the link table to type ID 3 of the Melrevik product. Only the
            // product rows change.
            JetTestFile.Write(jetFile, product,
                new JetTestFile.Table("HMIEngineeringLibrary").Column("Guid", JetTestFile.Text).Column("Label", JetTestFile.Text)
                    .Column("Notes", JetTestFile.Text).Column("Source", JetTestFile.Text).Column("AdditionalInfo", JetTestFile.Text)
                    .Row("{6f9619ff-8b86-d011-b42d-00c04fc964ff}", "Pumps", null, "/data/Pumps.xml", null),
                new JetTestFile.Table("HMIEngineeringLibraryType").Column("EngineeringLibraryTypeID", JetTestFile.Long).Column("ProductID", JetTestFile.Long)
                    .Column("EngineeringLibraryTypeName", JetTestFile.Text).Column("SchemaVersion", JetTestFile.Text).Column("SchemaInfo", 0x0B)
                    .Row(3, (int)HmiProductBeta.Melrevik, "PumpCurveLibrary", "1.0.0.0", null),
                new JetTestFile.Table("HMIEngineeringLibraryEngineeringLibraryType").Column("Guid", JetTestFile.Text).Column("EngineeringLibraryTypeID", JetTestFile.Long)
                    .Row("{6f9619ff-8b86-d011-b42d-00c04fc964ff}", 3));
        }

        /// <summary>
        /// The new, empty SQLite registry, as the library service makes it at its first start.
        /// </summary>
        private void CreateSqliteRegistry()
        {
            // Sets the static service to SQLite with an empty product name, then opens and closes
            // it. The file is left with its schema but no products, which is the state the
            // conversion is allowed to fill.
            EngineeringLibraryService.ConnectionType = ConnectionType.Sqlite;
            EngineeringLibraryService.ProductName = string.Empty;
            EngineeringLibraryService.Open();
            EngineeringLibraryService.Close();
        }

        private static IEnumerable<IFileConversionUserNotification> Convert()
        {
            // Builds the converter through the same factory the program takes for
            // "EngineeringLibraries". It returns the converter's notifications, so an empty result
            // means the conversion raised none. The resource DLL list is not used.
            FileConversionSettings settings = new FileConversionSettings("DummyFileName.mdb", null, new NullProgressIndicator(), null);
            IFileConverter converter = new EngineeringLibraryConverterFactory().NewFileConverter(settings);
            IEnumerable<string> resourceDlls;
            return converter.ConvertFile(settings, out resourceDlls);
        }

        private object Scalar(string sql)
        {
            // Opens a new connection for each query and disposes it after reading the first column
            // of the first row.
            using (SQLiteConnection connection = new SQLiteConnection(sqliteFile))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                    return command.ExecuteScalar();
            }
        }

        [Fact]
        public void ConverterProgramCopiesTheJetRegistryIntoTheEmptySqliteRegistry()
        {
            WriteJetRegistry(new object[] { (int)HmiProductBeta.Melrevik, "Melrevik" }, new object[] { (int)HmiProductBeta.Vegas, "Vegas" });
            CreateSqliteRegistry();

            // The program runs as its own process, started in dataHome, with XDG_DATA_HOME passed
            // on so it finds the same two registries. It is given no source file.
            Assert.Equal(0, ConverterProgram.Run(dataHome, new Dictionary<string, string> { { "XDG_DATA_HOME", dataHome } },
                "/p:EngineeringLibraries", "/s:true"));

            // The expected products are compared as a sequence, so the order GetRegisteredProducts
            // returns them in matters.
            Assert.Equal(new[] { HmiProductBeta.Vegas, HmiProductBeta.Melrevik }, EngineeringLibraryService.GetRegisteredProducts());
            Assert.Equal("Pumps", Scalar("SELECT Label FROM HMIEngineeringLibrary WHERE Source = '/data/Pumps.xml';"));
            Assert.Equal("PumpCurveLibrary", Scalar("SELECT EngineeringLibraryTypeName FROM HMIEngineeringLibraryType WHERE EngineeringLibraryTypeID = 3;"));
            Assert.Equal(1, Scalar("SELECT COUNT(*) FROM HMIEngineeringLibraryEngineeringLibraryType WHERE EngineeringLibraryTypeID = 3;"));
        }

        [Fact]
        public void RegistriesAreLeftAsTheyAreUnlessJetHasProductsAndSqliteHasNone()
        {
            // A Jet registry without products: nothing to move.
            WriteJetRegistry();
            CreateSqliteRegistry();
            // The Jet registry still holds a library row, but it has no products. An empty library
            // table afterwards shows that nothing was copied and no notification was raised.
            Assert.Empty(Convert());
            Assert.Equal(0, Scalar("SELECT COUNT(*) FROM HMIEngineeringLibrary;"));

            // A SQLite registry that already has products is never overwritten.
            WriteJetRegistry(new object[] { (int)HmiProductBeta.Melrevik, "Melrevik" });
            using (SQLiteConnection connection = new SQLiteConnection(sqliteFile))
            {
                connection.Open();
                // After this insert the SQLite registry already has a product, while the rewritten
                // Jet registry now has one too. Only the rule about a non-empty SQLite side can
                // stop the copy, and the product list afterwards holds only the inserted product,
                // ID 2.
                new SQLiteCommand("INSERT INTO HMIProduct (ProductID, Name) VALUES (2, 'Garvivik');", connection).ExecuteNonQuery();
            }
            Assert.Empty(Convert());
            Assert.Equal(new[] { HmiProductBeta.Garvivik }, EngineeringLibraryService.GetRegisteredProducts());
        }

        [Fact]
        public void UnreadableJetRegistryRaisesTheRegistryError()
        {
            // A text file where the Jet registry is expected makes the conversion throw
            // EngineeringLibraryMDBException instead of returning a notification.
            File.WriteAllText(jetFile, "not a database");
            CreateSqliteRegistry();
            Assert.Throws<EngineeringLibraryMDBException>(() => Convert());
        }
    }
}
