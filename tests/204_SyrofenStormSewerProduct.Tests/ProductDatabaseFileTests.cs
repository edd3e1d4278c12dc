using System.IO;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The product's database file, as the product's project makes it for a new model: it takes the
    // storm-sewer prototype database from the program's files directory, the plain one for Access (Jet4pt0,
    // the default connection type) and one named after any other connection type. The connection type is
    // process-wide; the test leaves it at Sqlite, which the rest of this run reads (the run's settings give it).
    [Collection("Application descriptions")]
    public class ProductDatabaseFileTests
    {
        // Shows the prototype path the database file handed to its file mover.
        private class ProbedDatabaseFile : StormSewerProductDatabaseFile
        {
            public ProbedDatabaseFile(ProjectFileProperties properties, string appFilesDirectory)
                : base(properties, appFilesDirectory, "StormCAD", null)
            {
            }

            public string PrototypePath
            {
                get { return FileMover.PrototypePath; }
            }
        }

        [Fact]
        public void ANewModelsDatabaseComesFromTheStormSewerPrototypeOfTheConnectionType()
        {
            string appFiles = Path.Combine(Path.GetTempPath(), "p204db_" + Path.GetRandomFileName());
            Directory.CreateDirectory(appFiles);
            try
            {
                string plain = Path.Combine(appFiles, "StormSewerPrototype.db");
                string sqlite = Path.Combine(appFiles, "StormSewerPrototype.Sqlite.db");
                File.WriteAllText(plain, "");
                File.WriteAllText(sqlite, "");

                DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Jet4pt0);
                ProbedDatabaseFile accessFile = new ProbedDatabaseFile(
                    new ProjectFileProperties(ProjectMode.File, null, new TempFileMover(), ".mdb"), appFiles);
                Assert.Equal(Path.GetFullPath(plain), accessFile.PrototypePath);

                DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
                ProbedDatabaseFile sqliteFile = new ProbedDatabaseFile(
                    new ProjectFileProperties(ProjectMode.File, null, new TempFileMover(), ".sqlite"), appFiles);
                Assert.Equal(Path.GetFullPath(sqlite), sqliteFile.PrototypePath);
            }
            finally
            {
                Directory.Delete(appFiles, true);
            }
        }

        // A new model's store in database mode (the storm project's mode, where the store is the model's own file): the
        // database file copies the storm-sewer prototype that the build puts beside the program to the model's path and
        // opens the storm product's data set there. The storm product's description is made first, as the program's start
        // makes it (the descriptions set shared state that the others of this collection change).
        [Fact]
        public void ANewModelsStoreIsThePrototypeBesideTheProgramOpenedAtTheModelsPath()
        {
            ProductizationLibrary.NewStormCADApplicationDescription(new System.Version(10, 0), LicensePlatformType.Standalone, "");
            string folder = Path.Combine(Path.GetTempPath(), "p204db_" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            StormSewerProductDatabaseFile file = new StormSewerProductDatabaseFile(
                new ProjectFileProperties(ProjectMode.Database, null, new TempFileMover(), ".sqlite"),
                Path.GetDirectoryName(typeof(StormSewerProductDatabaseFile).Assembly.Location), "StormCAD",
                () => new NumericPresentationManager());
            string model = Path.Combine(folder, "model.sqlite");
            try
            {
                file.Create(ProjectProperties.DefaultNominalProjectPath(model));

                Assert.True(File.Exists(model));
                Assert.Equal("IxsalioDataSet", file.DomainDataSet.DomainDataSetType().Name);
            }
            finally
            {
                // The file's own Close also closes the engines' result files (077's dynamic engine's among them).
                file.Close();
                Directory.Delete(folder, true);
            }
        }
    }
}
