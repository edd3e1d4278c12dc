using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Xunit;

namespace Syrofen.ModelBuilder.Tests
{
    /// <summary>
    /// The model builder's sync into a storm-sewer model (139), as its wizard and batch import run it:
    /// a connection (HmExternalDatabaseLink) to a source, its tables mapped to element types and
    /// fields, then the connection's synchronizer.
    /// </summary>
    public class ModelBuilderTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "177-modelbuilder-" + Guid.NewGuid().ToString("N"));
        private readonly StormSewerDataSource m_model = new StormSewerDataSource();

        public ModelBuilderTests()
        {
            Directory.CreateDirectory(m_directory);
            m_model.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_model.Create();
            m_model.Open();
            m_model.BeginSchemaEdit();
            m_model.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_model.EndSchemaEdit();
        }

        public void Dispose()
        {
            m_model.Close();
            Directory.Delete(m_directory, true);
        }

        private IDomainDataSet Model { get { return m_model.StormSewerDomainDataSet; } }

        private void WriteShapefiles(double mh2Invert = 9.25)
        {
            ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
            writer.CreateDataFile(Path.Combine(m_directory, "manholes.shp"), new[] { Text("LABEL"), new DBFFieldInfo("INVERT", DBFFieldType.Float) }, true, ShapeType.Point);
            foreach (var row in new[] { new { Label = "MH-1", X = 0.0, Invert = 10.5 }, new { Label = "MH-2", X = 100.0, Invert = mh2Invert } })
            {
                writer.AddRecordBegin();
                writer.WriteFieldData(row.Label, "LABEL");
                writer.WriteFieldData(row.Invert, "INVERT");
                writer.WritePointGeometry(new GeometryPoint(row.X, 0));
                writer.AddRecordEnd();
            }
            writer.Close();

            if (File.Exists(Path.Combine(m_directory, "conduits.shp")))
            {
                return;
            }
            writer = new ShapefileDataSourceWriter();
            writer.CreateDataFile(Path.Combine(m_directory, "conduits.shp"), new[] { Text("LABEL"), new DBFFieldInfo("DIAM", DBFFieldType.Float) }, true, ShapeType.Polyline);
            writer.AddRecordBegin();
            writer.WriteFieldData("CO-1", "LABEL");
            writer.WriteFieldData(0.6, "DIAM");
            writer.WritePolylineGeometry(new[] { new GeometryPoint(0, 0), new GeometryPoint(100, 0) });
            writer.AddRecordEnd();
            writer.Close();
        }

        private static DBFFieldInfo Text(string name)
        {
            return new DBFFieldInfo(name, DBFFieldType.Text) { FieldLength = 20 };
        }

        /// <summary>
        /// Maps a table of the connection to an element type, as the wizard's field mapping page does:
        /// the key column, and each column to a field of the Physical alternative, its values in meters.
        /// </summary>
        private void Map(HmExternalDatabaseLink link, string table, DomainElementType type, params string[] columnAndField)
        {
            IExternalTableLink tableLink = link.ExternalTableLinks.Cast<IExternalTableLink>().Single(t => t.Label == table);
            tableLink.ElementType = (int)type;
            tableLink.TableDataType = TableDataType.DomainElement;
            tableLink.KeyField = "LABEL";
            tableLink.IsSelected = true;
            IDomainElementManager manager = Model.DomainElementManager((int)type);
            for (int i = 0; i < columnAndField.Length; i += 2)
            {
                HmExternalFieldLink fieldLink = tableLink.ExternalFieldLinks.Cast<HmExternalFieldLink>().Single(f => f.Field == columnAndField[i]);
                IField field = manager.DomainElementField(columnAndField[i + 1], "Physical");
                fieldLink.FieldNameProperties = HmModelBuilderDomainLibrary.NewFieldPropertiesObject(field);
                fieldLink.Attribute = field;
                fieldLink.Unit = Unit.Meters;
            }
        }

        private bool Sync(HmExternalDatabaseLink link, out StatusManager status)
        {
            status = new StatusManager("Model builder", "Sync", new ProgressIndicatorForm(true));
            bool controlsModified;
            HmDataSynchronizer synchronizer = (HmDataSynchronizer)link.GetSynchronizer(SyncDirection.SyncIn);
            return synchronizer.SynchronizeModel(Model, m_directory, m_model.GetConnectionProperty(ConnectionProperty.FileName).ToString(), null,
                status, null, null, null, out controlsModified);
        }

        private HmExternalDatabaseLink ShapefileLink()
        {
            HmExternalDatabaseLink link = new HmExternalDatabaseLink(Model, m_directory, true, null);
            link.ExternalDatabaseType = HmExternalDatabaseType.AvailableExternalDatabaseTypes(null).Cast<IExternalDatabaseType>()
                .Single(t => t.ID == HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles);
            link.ExternalDataSource = m_directory;
            link.ArcGisDatasetName = "manholes.shp,conduits.shp";
            link.SpatialOptions.ShouldEstablishConnectivitySpatially = true;
            link.SpatialOptions.SpatialConnectivityTolerance = 1;
            Map(link, "manholes", DomainElementType.ManholeElementManager, "INVERT", "Physical_InvertElevation");
            Map(link, "conduits", DomainElementType.ConduitElementManager, "DIAM", "ConduitDiameter");
            return link;
        }

        [Fact]
        public void ShapefilesAreSyncedIntoTheModelAsConnectedNodesAndLinksWithTheirFields()
        {
            WriteShapefiles();
            HmExternalDatabaseLink link = ShapefileLink();

            StatusManager status;
            Assert.True(Sync(link, out status), string.Join("; ", status.MessageManager.Messages.Cast<StatusMessageItem>().Select(m => m.Message)));

            IDomainElementManager manholes = Model.DomainElementManager((int)DomainElementType.ManholeElementManager);
            IDomainElementManager conduits = Model.DomainElementManager((int)DomainElementType.ConduitElementManager);
            Assert.Equal(2, manholes.Count);
            Assert.Equal(1, conduits.Count);
            int mh1 = Find(manholes, "MH-1"), mh2 = Find(manholes, "MH-2"), co1 = Find(conduits, "CO-1");
            // The sources are in metres (the field links say so); the model keeps lengths in feet.
            Assert.Equal(9.25, Unit.Meters.ConvertFrom((double)Physical(manholes, "Physical_InvertElevation").GetValue(mh2), Unit.Feet), 6);
            Assert.Equal(0.6, Unit.Meters.ConvertFrom((double)Physical(conduits, "ConduitDiameter").GetValue(co1), Unit.Feet), 6);
            Assert.Equal(mh1, conduits.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(co1));
            Assert.Equal(mh2, conduits.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(co1));
        }

        /// <summary>
        /// With snapshots used to detect changes, the first sync brings the shapefiles in and keeps a
        /// snapshot; a value changed in the shapefile comes in on the next sync, through the diff of
        /// the new snapshot against the last one, and the snapshot preview lists the changed row.
        /// </summary>
        [Fact]
        public void AChangedValueComesInOnTheNextSyncAndTheSnapshotPreviewListsIt()
        {
            WriteShapefiles();
            HmExternalDatabaseLink link = ShapefileLink();
            link.SyncOptions.SnapshotsEnabled = true;
            link.SyncOptions.UseSnapshotToDetectChanges = true;
            link.SyncOptions.UseLatestSnapshot = true;
            link.SyncOptions.UseCustomSnapshotBasePath = true;
            link.SyncOptions.UserDefinedSnapshotBasePath = Path.Combine(m_directory, "snapshots");
            StatusManager status;
            Assert.True(Sync(link, out status), string.Join("; ", status.MessageManager.Messages.Cast<StatusMessageItem>().Select(m => m.Message)));
            string before = link.SyncOptions.SnapshotForDetectingChanges(link.Label);
            Assert.NotNull(before);

            WriteShapefiles(8.0);
            Assert.True(Sync(link, out status), string.Join("; ", status.MessageManager.Messages.Cast<StatusMessageItem>().Select(m => m.Message)));
            IDomainElementManager manholes = Model.DomainElementManager((int)DomainElementType.ManholeElementManager);
            Assert.Equal(2, manholes.Count);
            Assert.Equal(8.0, Unit.Meters.ConvertFrom((double)Physical(manholes, "Physical_InvertElevation").GetValue(Find(manholes, "MH-2")), Unit.Feet), 6);

            string after = link.SyncOptions.SnapshotForDetectingChanges(link.Label);
            Assert.NotEqual(before, after);
            IList<SnapshotDiffPreviewElement> diffs;
            string diffFolder = HmSnapshotCompareManager.CreateSnapshotDiff(HmSnapshotCompareManager.GetTableLinkKeyFields(link), before, after, out diffs);
            Assert.NotNull(diffFolder);
            // As the preview form model loads each table's diff.
            Assert.Equal(SnapshotLibrary.SnapshotDiffState.Modified, diffs.Single(d => d.TableName == "manholes").DiffState);
            Assert.Equal(SnapshotLibrary.SnapshotDiffState.Unmodified, diffs.Single(d => d.TableName == "conduits").DiffState);
            DataTable manholeDiff = HmSnapshotCompareManager.SnapshotDiffDataFromFile(diffs.Single(d => d.TableName == "manholes").Filename);
            Directory.Delete(diffFolder, true);
            DataRow changed = manholeDiff.Rows.Cast<DataRow>().Single(r => r["<STATE>"].ToString() != "UNMODIFIED");
            Assert.Equal("MH-2", changed["LABEL"].ToString().Trim());
            Assert.Equal("MODIFIED", changed["<STATE>"].ToString());
            Assert.Equal(8.0, Convert.ToDouble(changed["INVERT"]), 6);
        }

        /// <summary>
        /// Sync out: a value changed in the model is written back to the shapefile's record of the
        /// element, in the field's unit (metres).
        /// </summary>
        [Fact]
        public void SyncOutWritesTheModelsValueToTheShapefile()
        {
            WriteShapefiles();
            HmExternalDatabaseLink link = ShapefileLink();
            StatusManager status;
            Assert.True(Sync(link, out status), string.Join("; ", status.MessageManager.Messages.Cast<StatusMessageItem>().Select(m => m.Message)));
            IDomainElementManager manholes = Model.DomainElementManager((int)DomainElementType.ManholeElementManager);
            ((IEditField)Physical(manholes, "Physical_InvertElevation")).SetValue(Find(manholes, "MH-2"), Unit.Feet.ConvertFrom(7.5, Unit.Meters));

            status = new StatusManager("Model builder", "Sync out", new ProgressIndicatorForm(true));
            bool controlsModified;
            HmDataSynchronizerOut synchronizer = (HmDataSynchronizerOut)link.GetSynchronizer(SyncDirection.SyncOut);
            synchronizer.SynchronizeModel(Model, m_directory, m_model.GetConnectionProperty(ConnectionProperty.FileName).ToString(), null,
                status, null, null, null, out controlsModified);

            ShapefileDataSourceReader reader = new ShapefileDataSourceReader();
            try
            {
                Assert.True(reader.OpenDataFile(Path.Combine(m_directory, "manholes.shp")));
                DataTable table = reader.GetDataTable("manholes");
                DataRow mh2 = table.Rows.Cast<DataRow>().Single(r => r["LABEL"].ToString().Trim() == "MH-2");
                Assert.Equal(7.5, Convert.ToDouble(mh2["INVERT"]), 6);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// A table read with no sort yet (as for sync out) is ordered by the field a table link
        /// orders its records by.
        /// </summary>
        [Fact]
        public void RecordsAreOrderedByASortFieldAddedToATableWithNoSort()
        {
            WriteShapefiles();
            HmExternalDatabaseLink link = ShapefileLink();
            IExternalDatabaseType type = link.ExternalDatabaseType;
            type.InitializeTableRecords(link.ExternalTableLinks.Cast<IExternalTableLink>().Single(t => t.Label == "manholes"), link, SyncDirection.SyncOut);
            type.AddSortOrder("INVERT", true);
            Assert.True(type.MoveNext());
            Assert.Equal("MH-2", type.GetFieldValue("LABEL").ToString().Trim());
        }

        /// <summary>
        /// Two records of the same geometry as one existing pipe: only one of them is matched to it.
        /// </summary>
        [Fact]
        public void TwoRecordsOfOneGeometryMatchTheExistingPipeOnce()
        {
            GeometryPoint[] line = { new GeometryPoint(0, 0), new GeometryPoint(100, 0) };
            HmClosestMatchingGeometrySearcher searcher = new HmClosestMatchingGeometrySearcher(
                new Dictionary<int, GeometryPoint[]> { { 1, line }, { 2, new[] { new GeometryPoint(100, 0), new GeometryPoint(200, 0) } } },
                new Dictionary<int, GeometryPoint[]> { { 10, line }, { 11, line } }, ShapeTypeBasic.Polyline);
            searcher.SearchForExactMatches();
            Assert.Single(searcher.GetMatchingIDMap());
        }

        /// <summary>
        /// A DXF drawing (read by 185's AutoCADFile) offers its block references by block name as point
        /// tables and its layers of lines as polyline tables; a DWG drawing offers none, as the stand-in
        /// for the outside DWG library opens no DWG file.
        /// </summary>
        [Fact]
        public void ADxfSourceOffersItsBlocksAndLayersAsTablesAndADwgNone()
        {
            string dxf = Path.Combine(m_directory, "network.dxf");
            File.WriteAllText(dxf,
                "0\nSECTION\n2\nENTITIES\n" +
                "0\nINSERT\n5\n1A\n8\nMH\n2\nManhole\n10\n0.0\n20\n0.0\n30\n0.0\n" +
                "0\nINSERT\n5\n1B\n8\nMH\n2\nManhole\n10\n100.0\n20\n0.0\n30\n0.0\n" +
                "0\nLINE\n5\n2A\n8\nPIPES\n10\n0.0\n20\n0.0\n30\n0.0\n11\n100.0\n21\n0.0\n31\n0.0\n" +
                "0\nENDSEC\n0\nEOF\n");
            HmExternalDatabaseLink link = new HmExternalDatabaseLink(Model, m_directory, true, null);
            link.ExternalDatabaseType = HmExternalDatabaseType.AvailableExternalDatabaseTypes(null).Cast<IExternalDatabaseType>()
                .Single(t => t.ID == HmEnumExternalDatabaseTypes.AutoCAD);
            link.ExternalDataSource = dxf;
            Assert.Equal(new[] { "Manhole (Point):Point", "PIPES (Polyline):Polyline" },
                link.ExternalTableLinks.Cast<IExternalTableLink>().Select(t => t.Label + ":" + t.TableLinkType).OrderBy(t => t).ToArray());

            string dwg = Path.Combine(m_directory, "network.dwg");
            File.WriteAllBytes(dwg, new byte[] { (byte)'A', (byte)'C', (byte)'1', (byte)'0', (byte)'1', (byte)'5', 0, 0, 0, 1, 2, 3 });
            link = new HmExternalDatabaseLink(Model, m_directory, true, null);
            link.ExternalDatabaseType = HmExternalDatabaseType.AvailableExternalDatabaseTypes(null).Cast<IExternalDatabaseType>()
                .Single(t => t.ID == HmEnumExternalDatabaseTypes.AutoCAD);
            link.ExternalDataSource = dwg;
            Assert.Empty(link.ExternalTableLinks);
        }

        /// <summary>
        /// A connection to a shapefile that is no longer there, opened again: the sync reports the table
        /// removed from the connection, and the pipes of the other table find no nodes.
        /// </summary>
        [Fact]
        public void ASyncFromAMissingShapefileStopsWithItsMessage()
        {
            WriteShapefiles();
            HmExternalDatabaseLink link = ShapefileLink();
            File.Delete(Path.Combine(m_directory, "manholes.shp"));
            File.Delete(Path.Combine(m_directory, "manholes.dbf"));
            File.Delete(Path.Combine(m_directory, "manholes.shx"));
            // The connection as it is opened again (its saved copy), not the one that has read the files.
            link = (HmExternalDatabaseLink)HmExternalDBConnectionManager.CloneOf(Model, m_directory, m_model.GetConnectionProperty(ConnectionProperty.FileName).ToString(), link, null, new SnapshotDiffPreviewOptionsElement());

            StatusManager status;
            bool synced = Sync(link, out status);
            Assert.False(synced);
            Assert.Contains(status.MessageManager.Messages.Cast<StatusMessageItem>(), m => m.Message.EndsWith("These tables are no longer in the data source and were removed from the connection: manholes"));
        }

        /// <summary>
        /// A connection to a CAD database (a DgnDb file) offers no tables: the stand-in for the native
        /// DgnDb library opens no file, and its last status says so.
        /// </summary>
        [Fact]
        public void ADgnDbSourceOffersNoTablesAsItsLibraryOpensNoFile()
        {
            string dgndb = Path.Combine(m_directory, Path.GetRandomFileName() + ".idgndb");
            File.WriteAllBytes(dgndb, new byte[] { 1, 2, 3 });
            HmExternalDatabaseLink link = new HmExternalDatabaseLink(Model, m_directory, true, null);
            link.ExternalDatabaseType = HmExternalDatabaseType.AvailableExternalDatabaseTypes(null).Cast<IExternalDatabaseType>()
                .Single(t => t.ID == HmEnumExternalDatabaseTypes.DgnDb);
            link.ExternalDataSource = dgndb;

            Assert.IsType<DgnDbExternalDatabaseType>(link.ExternalDatabaseType);
            Assert.Empty(link.ExternalTableLinks);
            Assert.Equal("ERROR_NotOpen", Syrofen.DgnPlatform.DgnDbLibrary.LastErrorText);
        }

        /// <summary>
        /// The EC sources in the list of source types: Oracle is offered where the application supports
        /// it, the map EC source only where the CAD host has a map project open (none here). An Oracle
        /// connection is tested by logging on, which fails: no Oracle client (tnsping) is installed here, and
        /// the test says so.
        /// </summary>
        [Fact]
        public void TheOracleSourceIsListedAndItsLogonIsRefusedWithoutAServer()
        {
            bool supportsOracle = HmExternalDatabaseType.ApplicationSupportsOracle;
            HmExternalDatabaseType.ApplicationSupportsOracle = true;
            try
            {
                IExternalDatabaseType[] types = HmExternalDatabaseType.AvailableExternalDatabaseTypes(null).Cast<IExternalDatabaseType>().ToArray();
                Assert.DoesNotContain(types, t => t is HmBentleyMapECExternalDatabaseType);
                HmOracleExternalDatabaseType oracle = Assert.IsType<HmOracleExternalDatabaseType>(types.Single(t => t.ID == HmEnumExternalDatabaseTypes.Oracle));

                HmExternalDatabaseLink link = new HmExternalDatabaseLink(Model, m_directory, true, null);
                link.ExternalDatabaseType = oracle;
                link.UserName = "SCOTT";
                link.Password = "TIGER";
                Assert.False(oracle.TestConnection(link));

                string error;
                Assert.False(HmOracleExternalDatabaseType.TestConnection("SCOTT", "TIGER", "localhost:1521/" + Path.GetRandomFileName(), out error));
                Assert.Equal("The Oracle client (" + (Environment.Is64BitProcess ? "64" : "32") + "-bit) is not installed, so no Oracle database can be reached.", error);
            }
            finally
            {
                HmExternalDatabaseType.ApplicationSupportsOracle = supportsOracle;
            }
        }

        /// <summary>
        /// The field on the active scenario's Physical alternative.
        /// </summary>
        private IField Physical(IDomainElementManager manager, string name)
        {
            int alternativeID = ((IScenario)Model.ScenarioManager.Element(Model.ScenarioManager.ActiveScenarioID)).AlternativeID("Physical");
            return Model.FieldManager.AlternativeField(name, "Physical", manager.DomainElementType().Name, alternativeID);
        }

        private static int Find(IDomainElementManager manager, string label)
        {
            return manager.Elements().Cast<IModelingElement>().Single(e => ((ILabeled)e).Label == label).Id;
        }
    }
}
