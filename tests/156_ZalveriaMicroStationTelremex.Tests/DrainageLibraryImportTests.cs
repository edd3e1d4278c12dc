/*
 * Runs the drainage library importer against a fresh storm-sewer model stored in SQLite. Each test
 * instance gets its own random temp directory. NewModel creates and opens the data source there
 * and adds the storm-sewer data set type inside a schema edit. Dispose closes the source if it was
 * opened, then deletes the directory with everything in it. One test imports an empty library file
 * and expects a failure with a single error notification and no catalog change. The other uses a
 * subclass that calls the importer's conduit step on single library items, to check how pipes are
 * grouped into shape, material and size.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Xunit;
using Zalveria.MicroStation.Telremex.Import;

namespace Zalveria.MicroStation.Telremex.Tests
{
    /// <summary>
    /// The CAD-side drainage library import on a storm-sewer model (139's data source on SQLite).
    /// The native drainage library is outside code: its stand-in opens no library file.
    /// </summary>
    public class DrainageLibraryImportTests : IDisposable
    {
        /// <summary>
        /// A random directory name per instance keeps repeated or parallel runs from sharing files.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "156-" + Path.GetRandomFileName());
        /// <summary>
        /// Stays null in tests that never call NewModel; Dispose checks for that.
        /// </summary>
        private StormSewerDataSource m_source;

        public DrainageLibraryImportTests()
        {
            Directory.CreateDirectory(m_directory);
        }

        public void Dispose()
        {
            // The source is closed first so the model file is released before the directory is
            // deleted.
            if (m_source != null && m_source.IsOpen())
                m_source.Close();
            // Recursive delete removes the model file and any library file written by the test.
            Directory.Delete(m_directory, true);
        }

        private IDomainDataSet NewModel()
        {
            m_source = new StormSewerDataSource();
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            // The order is create the file, open it, then edit the schema; the data set is read
            // only after EndSchemaEdit.
            m_source.Create();
            m_source.Open();
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
            return m_source.StormSewerDomainDataSet;
        }

        [Fact]
        public void LibraryImportReportsThatTheLibraryDidNotOpen()
        {
            IDomainDataSet dataSet = NewModel();
            // An empty file with the library extension and a random name, so the message can be
            // checked for this exact path.
            string library = Path.Combine(m_directory, Path.GetRandomFileName() + ".dlb");
            File.WriteAllText(library, string.Empty);
            ISupportElementManager catalog = dataSet.SupportElementManager((int)SupportElementType.CatalogConduitElementManager);
            // The catalog count is taken before the import, to show the failed import added
            // nothing.
            int catalogCount = catalog.Count;

            DrainageImporterProject project = new DrainageImporterProject(dataSet);
            DrainageLibraryImporter importer = new DrainageLibraryImporter(project);

            // ImportAll returns false when the library does not open.
            Assert.False(importer.ImportAll(library));

            // One project-level error names the file; no catalog entry was made.
            IUserNotification notification = (IUserNotification)Assert.Single(project.Notifications);
            Assert.Equal(NotificationLevel.Error, notification.Level);
            Assert.Equal("TelremexDrainage_LibraryNotOpened", notification.MessageKey);
            // The localized text, formatted with the notification's parameters, must contain the
            // library's full path.
            Assert.Contains(library, TextManager.Current[notification.MessageKey, notification.Parameters]);
            Assert.Equal(catalogCount, catalog.Count);
            Assert.Empty(importer.StormLibraryMap);
        }

        [Fact]
        public void PipeItemsAreGroupedBySizeShapeAndMaterial()
        {
            DrainageImporterProject project = new DrainageImporterProject(NewModel());
            PipeItemReader reader = new PipeItemReader(project);
            // Shape, then material name, then the list of sizes in that group.
            var catalogClassMap = new Dictionary<CatalogConduitShapeEnum, Dictionary<string, List<SizeData>>>();

            // A circular plastic pipe (its span is dropped), a concrete box, a ditch (feature type
            // 5, not a catalog conduit) and a pipe of a material code the library does not name.
            SizeData circular = reader.Add(new PIPE_LIBRARY_ITEM { featureType = 2, material = 3, vertical = 0.45, span = 0.6 }, catalogClassMap);
            SizeData box = reader.Add(new PIPE_LIBRARY_ITEM { featureType = 1, material = 1, vertical = 1.2, span = 2.4 }, catalogClassMap);
            // A feature type that is no catalog conduit returns null and adds no key.
            Assert.Null(reader.Add(new PIPE_LIBRARY_ITEM { featureType = 5, material = 1, vertical = 1.0 }, catalogClassMap));
            // An unnamed material code still adds the pipe, under the "<unknown>" material group.
            reader.Add(new PIPE_LIBRARY_ITEM { featureType = 2, material = 9, vertical = 0.3 }, catalogClassMap);

            // Only two shapes appear, so the ditch added nothing.
            Assert.Equal(new List<CatalogConduitShapeEnum> { CatalogConduitShapeEnum.CircularPipe, CatalogConduitShapeEnum.BoxPipe }, new List<CatalogConduitShapeEnum>(catalogClassMap.Keys));
            Assert.Same(circular, Assert.Single(catalogClassMap[CatalogConduitShapeEnum.CircularPipe]["PVC"]));
            Assert.Single(catalogClassMap[CatalogConduitShapeEnum.CircularPipe]["<unknown>"]);
            Assert.Same(box, Assert.Single(catalogClassMap[CatalogConduitShapeEnum.BoxPipe]["Concrete"]));
            // Rise comes from the item's vertical size; a circular pipe's span is set to 0
            // although the item had 0.6, while the box keeps its span of 2.4.
            Assert.Equal(0.45, circular.rise);
            Assert.Equal(0.0, circular.span);
            Assert.Equal(2.4, box.span);
        }

        /// <summary>The library importer, handing one pipe library item to its conduit step.</summary>
        private sealed class PipeItemReader : DrainageLibraryImporter
        {
            public PipeItemReader(DrainageProjectBase project)
                : base(project)
            {
            }

            /// <summary>
            /// The struct parameter is a local copy, and the pointer to it is only valid during
            /// this call. The name is passed separately from the pointer.
            /// </summary>
            public unsafe SizeData Add(PIPE_LIBRARY_ITEM item, Dictionary<CatalogConduitShapeEnum, Dictionary<string, List<SizeData>>> catalogClassMap)
            {
                return AddConduitItem(&item, item.name, catalogClassMap);
            }
        }
    }
}
