/*
 * Runs the headless batch import end to end against a throwaway SQLite storm-sewer model kept in a
 * temp folder of its own. The constructor creates that folder and attaches an in-memory log4net
 * appender to the repository of ModelImporter's assembly, so Log can read back the import's
 * messages as text. WriteConnectionFile writes a two-manhole shapefile, creates the model, maps
 * the shapefile to manholes through an external database link and saves that link to a .mbc file.
 * ModelBuilderFacade then runs the .mbc file into the same model file. Dispose removes the folder.
 */
using System;
using System.IO;
using System.Linq;
using log4net.Appender;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.Shapefile;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.ModelBuilder.BatchImport.Tests
{
    /// <summary>
    /// The headless batch import (178): a connection saved to a .mbc file as the model builder's
    /// export saves it, run by ModelBuilderFacade and ModelImporter on a storm-sewer model (139).
    /// </summary>
    public class BatchImportTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives the GUID as 32 hex digits with no hyphens; xUnit builds one
        /// instance per test, so every test gets a folder of its own.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "178-batchimport-" + Guid.NewGuid().ToString("N"));
        private readonly string m_modelPath;
        private readonly MemoryAppender m_log = new MemoryAppender();

        public BatchImportTests()
        {
            Directory.CreateDirectory(m_directory);
            // Only the path is chosen here; the file itself is made by OpenModel with create set
            // to true.
            m_modelPath = Path.Combine(m_directory, Path.GetRandomFileName() + ".sqlite");
            // The appender goes on the repository that ModelImporter's assembly logs to, so
            // messages from the import land in m_log, where Log reads them.
            log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(ModelImporter).Assembly), m_log);
        }

        public void Dispose()
        {
            try
            {
                // A recursive delete; an IOException is swallowed so that cleanup can't fail a
                // test, while other exception types still propagate.
                Directory.Delete(m_directory, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// With create set to true, the method makes the file, opens it and registers the
        /// storm-sewer data set type inside a schema edit. With create set to false, it only opens
        /// the file, so the file must already exist. The caller owns the returned source and must
        /// Close it.
        /// </summary>
        private static StormSewerDataSource OpenModel(string path, bool create)
        {
            StormSewerDataSource model = new StormSewerDataSource();
            model.SetConnectionProperty(ConnectionProperty.FileName, path);
            if (create)
            {
                // Create has to come before Open, because Open works on an existing file.
                model.Create();
            }
            model.Open();
            if (create)
            {
                // The data set type can only be added between BeginSchemaEdit and EndSchemaEdit,
                // once the file is open.
                model.BeginSchemaEdit();
                model.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
                model.EndSchemaEdit();
            }
            return model;
        }

        /// <summary>
        /// Writes a point shapefile of two manholes and saves a connection to it, mapped to manholes
        /// (key LABEL, INVERT to the invert in metres), to a .mbc file.
        /// </summary>
        private string WriteConnectionFile()
        {
            ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
            writer.CreateDataFile(Path.Combine(m_directory, "manholes.shp"), new[] { new DBFFieldInfo("LABEL", DBFFieldType.Text) { FieldLength = 20 }, new DBFFieldInfo("INVERT", DBFFieldType.Float) }, true, ShapeType.Point);
            // The two rows sit 100 apart on y = 0, with inverts of 10.5 and 9.25.
            foreach (var row in new[] { new { Label = "MH-1", X = 0.0, Invert = 10.5 }, new { Label = "MH-2", X = 100.0, Invert = 9.25 } })
            {
                // Every record is bracketed by AddRecordBegin and AddRecordEnd, with its fields
                // and geometry written in between.
                writer.AddRecordBegin();
                writer.WriteFieldData(row.Label, "LABEL");
                writer.WriteFieldData(row.Invert, "INVERT");
                writer.WritePointGeometry(new GeometryPoint(row.X, 0));
                writer.AddRecordEnd();
            }
            // The writer is closed before the link below lists the folder's tables.
            writer.Close();

            string mbc = Path.Combine(m_directory, Path.GetRandomFileName() + ".mbc");
            // The same model file is later opened by ExistingModelManager for the import, and
            // again by the first test when it checks the result.
            StormSewerDataSource model = OpenModel(m_modelPath, true);
            try
            {
                IDomainDataSet dataSet = model.StormSewerDomainDataSet;
                HmExternalDatabaseLink link = new HmExternalDatabaseLink(dataSet, m_directory, true, null);
                // Single throws unless exactly one of the available types has the shapefile ID.
                link.ExternalDatabaseType = HmExternalDatabaseType.AvailableExternalDatabaseTypes(null).Cast<IExternalDatabaseType>()
                    .Single(t => t.ID == HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles);
                link.ExternalDataSource = m_directory;
                link.ArcGisDatasetName = "manholes.shp";
                // The shapefile manholes.shp is listed as a table labelled "manholes", without its
                // extension.
                IExternalTableLink tableLink = link.ExternalTableLinks.Cast<IExternalTableLink>().Single(t => t.Label == "manholes");
                tableLink.ElementType = (int)DomainElementType.ManholeElementManager;
                tableLink.TableDataType = TableDataType.DomainElement;
                tableLink.KeyField = "LABEL";
                tableLink.IsSelected = true;
                // INVERT is linked to the manholes' Physical_InvertElevation field in metres, so a
                // value of 10.5 is read as 10.5 m.
                HmExternalFieldLink fieldLink = tableLink.ExternalFieldLinks.Cast<HmExternalFieldLink>().Single(f => f.Field == "INVERT");
                IField field = dataSet.DomainElementManager((int)DomainElementType.ManholeElementManager).DomainElementField("Physical_InvertElevation", "Physical");
                fieldLink.FieldNameProperties = HmModelBuilderDomainLibrary.NewFieldPropertiesObject(field);
                fieldLink.Attribute = field;
                fieldLink.Unit = Unit.Meters;

                // As the model builder's export of a connection writes it.
                ExternalDatabaseStorageManager storageManager = new ExternalDatabaseStorageManager(new ExternalDatabaseStorageFile("ProjectSettings", mbc));
                HmExternalDBConnectionManager connectionManager = new HmExternalDBConnectionManager(null, null, null, true, null, new SnapshotDiffPreviewOptionsElement());
                connectionManager.AddNewConnection(link);
                // The connection manager is registered before Write, so that the .mbc file holds
                // the connection added just above.
                storageManager.Register(connectionManager);
                storageManager.Write(StorageWriteContext.Empty);
            }
            finally
            {
                // The model is closed in a finally block, so the import can open the file even
                // when the setup above throws.
                model.Close();
            }
            return mbc;
        }

        /// <summary>
        /// Each logged event contributes its rendered message, and the messages are joined with
        /// "\n"; this makes every assertion a substring search over the whole log.
        /// </summary>
        private string Log()
        {
            return string.Join("\n", m_log.GetEvents().Select(e => e.RenderedMessage));
        }

        [Fact]
        public void TheBatchImportRunsAConnectionFileIntoTheModelAndWritesItsSummary()
        {
            string mbc = WriteConnectionFile();

            // The facade is given a single connection file and the model file that already exists.
            new ModelBuilderFacade(new[] { mbc }, new ExistingModelManager(m_modelPath)).ImportDataFromExternalSources();

            string log = Log();
            // The expected heading is the localized text for "mbbiImportingFrom", formatted with
            // the .mbc path.
            Assert.Contains(TextManager.Current["mbbiImportingFrom", mbc], log);
            Assert.Contains(TextManager.Current["mbbiDivider"], log);
            Assert.Contains(TextManager.Current["mbbiMessages"], log);
            // The summary's messages and statistics print their texts, not the texts' keys (178's and 150's string tables).
            Assert.DoesNotContain("hfwff.MessageManagerNoMessages", log);
            Assert.DoesNotContain("hfwff.StatusManagerFormRichTextBox", log);
            // The model is reopened with create set to false, so this reads what the import saved.
            StormSewerDataSource model = OpenModel(m_modelPath, false);
            try
            {
                IDomainElementManager manholes = model.StormSewerDomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager);
                // The labels are sorted before the comparison, so the order of import doesn't
                // matter, and exactly the two shapefile rows must be present.
                Assert.Equal(new[] { "MH-1", "MH-2" }, manholes.Elements().Cast<IModelingElement>().Select(e => ((ILabeled)e).Label).OrderBy(l => l));
            }
            finally
            {
                model.Close();
            }
        }

        /// <summary>
        /// A connection file that is not there stops the run with the file's not-found error, and the
        /// model is not saved (its working copy is cleaned up).
        /// </summary>
        [Fact]
        public void AMissingConnectionFileStopsTheRunWithItsNotFoundError()
        {
            // The model file is created and closed first, so that a file exists whose write time
            // can be compared afterwards.
            StormSewerDataSource model = OpenModel(m_modelPath, true);
            Assert.NotNull(model.StormSewerDomainDataSet);
            model.Close();
            DateTime written = File.GetLastWriteTimeUtc(m_modelPath);
            // A random name that is never written, so the path doesn't exist.
            string mbc = Path.Combine(m_directory, Path.GetRandomFileName() + ".mbc");

            FileNotFoundException error = Assert.Throws<FileNotFoundException>(() =>
                new ModelBuilderFacade(new[] { mbc }, new ExistingModelManager(m_modelPath)).ImportDataFromExternalSources());

            Assert.Contains(Path.GetFileName(mbc), error.Message);
            // An unchanged write time shows the model file was not saved.
            Assert.Equal(written, File.GetLastWriteTimeUtc(m_modelPath));
            // The pattern also matches names that continue after ".sqlite", so any working copy
            // left behind would make the count exceed one.
            Assert.Single(Directory.GetFiles(m_directory, "*.sqlite*"));
        }
    }
}
