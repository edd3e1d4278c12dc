using System;
using System.Collections;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.ModelBuilder.Domain;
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

        private void WriteShapefiles()
        {
            ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
            writer.CreateDataFile(Path.Combine(m_directory, "manholes.shp"), new[] { Text("LABEL"), new DBFFieldInfo("INVERT", DBFFieldType.Float) }, true, ShapeType.Point);
            foreach (var row in new[] { new { Label = "MH-1", X = 0.0, Invert = 10.5 }, new { Label = "MH-2", X = 100.0, Invert = 9.25 } })
            {
                writer.AddRecordBegin();
                writer.WriteFieldData(row.Label, "LABEL");
                writer.WriteFieldData(row.Invert, "INVERT");
                writer.WritePointGeometry(new GeometryPoint(row.X, 0));
                writer.AddRecordEnd();
            }
            writer.Close();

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

        [Fact]
        public void ShapefilesAreSyncedIntoTheModelAsConnectedNodesAndLinksWithTheirFields()
        {
            WriteShapefiles();
            HmExternalDatabaseLink link = new HmExternalDatabaseLink(Model, m_directory, true, null);
            link.ExternalDatabaseType = HmExternalDatabaseType.AvailableExternalDatabaseTypes(null).Cast<IExternalDatabaseType>()
                .Single(t => t.ID == HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles);
            link.ExternalDataSource = m_directory;
            link.ArcGisDatasetName = "manholes.shp,conduits.shp";
            link.SpatialOptions.ShouldEstablishConnectivitySpatially = true;
            link.SpatialOptions.SpatialConnectivityTolerance = 1;
            Map(link, "manholes", DomainElementType.ManholeElementManager, "INVERT", "Physical_InvertElevation");
            Map(link, "conduits", DomainElementType.ConduitElementManager, "DIAM", "ConduitDiameter");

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
