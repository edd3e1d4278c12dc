using System;
using System.IO;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.LicensingFacade;
using Syrofen.ModelBuilder;
using Syrofen.ModelBuilder.Support;
using Syrofen.Shapefile;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Xunit;

namespace Syrofen.Drawing.Domain.Tests
{
    /// <summary>
    /// A storm project (204's, a graphical domain project) with a model builder connection saved
    /// by an older release, opened after its data source's schema update renamed fields: the
    /// project's open (GraphicalDomainProjectBase.PostOpen) rewrites the saved connection
    /// (ModelBuilder.xml in the application's local user settings directory) for them.
    /// </summary>
    public class ModelBuilderSchemaUpdateTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "142-modelbuilder-" + Guid.NewGuid().ToString("N"));
        private readonly string m_dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public ModelBuilderSchemaUpdateTests()
        {
            Directory.CreateDirectory(m_folder);
            // The application's local user settings directory, where ModelBuilder.xml is kept.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(m_folder, "userdata"));
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_dataHome);
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void ASavedConnectionFollowsAFieldTheSchemaUpdateRenames()
        {
            Version version = typeof(StormSewerProductApplicationModel).Assembly.GetName().Version;
            IApplicationDescription description = ProductizationLibrary.NewStormCADApplicationDescription(
                version, LicensePlatformType.StandaloneWithBentleyAccountSupport, version.ToString());
            IProjectManager manager = new UpdatedStormApplicationModel(description).ProjectManager;
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            string path = Path.Combine(m_folder, "old." + description.LeadFileExtension);
            manager.CreateProject(path);
            IDomainProject project = (IDomainProject)manager.CurrentProject;

            // The connection as the older release saved it: a shapefile of conduits whose DIAM
            // column is mapped to the conduit's diameter under its name of then.
            ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
            writer.CreateDataFile(Path.Combine(m_folder, "conduits.shp"), new[] { new DBFFieldInfo("DIAM", DBFFieldType.Float) }, true, Syrofen.Shapefile.ShapeType.Polyline);
            writer.Close();
            HmExternalDBConnectionManager connections = HmExternalDBConnectionManager.OpenFromFile(project, false, null, new SnapshotDiffPreviewOptionsElement());
            HmExternalDatabaseLink link = new HmExternalDatabaseLink(project.DomainDataSet, description.LocalUserSettingsDirectory, false, null);
            link.ExternalDatabaseType = HmExternalDatabaseType.AvailableExternalDatabaseTypes(null).Cast<IExternalDatabaseType>()
                .Single(t => t.ID == HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles);
            link.ExternalDataSource = m_folder;
            link.ArcGisDatasetName = "conduits.shp";
            link.Label = "Conduits";
            IExternalTableLink table = (IExternalTableLink)link.ExternalTableLinks[0];
            table.ElementType = (int)DomainElementType.ConduitElementManager;
            table.TableDataType = TableDataType.DomainElement;
            table.IsSelected = true;
            table.ExternalFieldLinks.Cast<HmExternalFieldLink>().Single(f => f.Field == "DIAM").FieldNameProperties =
                new DomainElementFieldNameProperties("CircularConduitType_CircularDiameter", "Diameter", "Physical", FieldDataType.Real);
            connections.AddNewConnection(link);
            connections.SaveToFile();
            manager.CurrentProject.Save(ProjectProperties.Default);
            manager.CloseCurrentProject(ProjectProperties.Default);

            manager.OpenProject(ProjectProperties.DefaultNominalProjectPath(path));
            try
            {
                HmExternalDBConnectionManager saved = HmExternalDBConnectionManager.OpenFromFile((IDomainProject)manager.CurrentProject, false, null, new SnapshotDiffPreviewOptionsElement());
                HmExternalFieldLink diameter = ((IExternalTableLink)((HmExternalDatabaseLink)saved.GetConnection("Conduits")).ExternalTableLinks[0])
                    .ExternalFieldLinks.Cast<HmExternalFieldLink>().Single(f => f.Field == "DIAM");
                DomainElementFieldNameProperties field = Assert.IsType<DomainElementFieldNameProperties>(diameter.FieldNameProperties);
                Assert.Equal("ConduitDiameter", field.Name);
                Assert.Equal("Physical", field.AlternativeTypeName);
            }
            finally
            {
                manager.CloseCurrentProject(ProjectProperties.Default);
            }
        }

        /// <summary>
        /// The storm product's data source as its schema update leaves it after a store of release
        /// 8.11.3.235 or before (DynamicDataSource.UpdateDataSetTypeSchemaImpl: CreateSchemaStringMap,
        /// then HasFieldChanges), its own rename map answering for the renamed fields. The update
        /// itself does not run here: the build has no store of such a release, nor the SQLite schema
        /// file (Syrofen.Domain.SchemaVersion.Sqlite.bin) the update compares a store with.
        /// </summary>
        private sealed class UpdatedStormDataSource : IxsalioDataSource, IDataSourceSchemaUpdateResults
        {
            public UpdatedStormDataSource(IPresentationUnitsManager units) : base(units)
            {
                CreateSchemaStringMap();
            }

            public new bool HasFieldChanges { get { return true; } }
        }

        /// <summary>
        /// The storm product, whose projects' stores open through the updated data source.
        /// </summary>
        private sealed class UpdatedStormApplicationModel : StormSewerProductApplicationModel
        {
            public UpdatedStormApplicationModel(IApplicationDescription description) : base(new string[0], description)
            {
            }

            public override IProject InstantiateProject()
            {
                return new Project(DefaultUnitSystem, ProjectManagerBase);
            }

            private sealed class Project : StormSewerProductProject
            {
                public Project(UnitSystem units, ProjectManagerBase manager) : base(units, manager)
                {
                }

                protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
                {
                    apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
                    return new DatabaseFile(apfp, this, ((HmiProductBeta)ProjectManager.ApplicationModel.Description.HmiProduct).ToString());
                }
            }

            private sealed class DatabaseFile : StormSewerProductDatabaseFile
            {
                private readonly IDomainProject m_project;
                private UpdatedStormDataSource m_source;

                public DatabaseFile(ProjectFileProperties apfp, IDomainProject project, string product)
                    : base(apfp, ProjectProperties.DefaultAppFilesDir, product, null)
                {
                    m_project = project;
                }

                public override IDomainDataSet DomainDataSet { get { return m_source == null ? null : m_source.DynamicDomainDataSet; } }
                protected override DataSourceBase DataSource { get { return m_source; } }

                protected override void AboutToOpenDataSource()
                {
                    m_source = new UpdatedStormDataSource(new PresentationUnitsManager(m_project.NumericPresentationManager));
                    m_source.ActiveProduct = ActiveProduct;
                }

                protected override void ClosedDataSource()
                {
                    if (m_source != null) { m_source.Dispose(); }
                    m_source = null;
                }
            }
        }
    }
}
