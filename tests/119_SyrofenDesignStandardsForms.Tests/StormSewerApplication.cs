using System;
using System.Collections;
using Moq;
using Syrofen.DesignStandards.Forms;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.DesignStandards.Forms.Tests
{
    /// <summary>
    /// The storm-sewer product's part (204's own project cannot be closed yet: its engines' result
    /// files stop in 077's CSDResultDataConnection, as 204's start test says): an application model whose projects
    /// keep their model in a storm-sewer database (139's StormSewerDataSource on SQLite) beside
    /// 202's StormSewerSettingsFile, which keeps the project's design standard definitions and messages.
    /// </summary>
    internal sealed class StormSewerApplicationModel : LicensedApplicationModel
    {
        private readonly StormSewerApplicationDescription m_description;

        public StormSewerApplicationModel(string directory, SyrofenForm window)
            : base(new object[0])
        {
            m_description = new StormSewerApplicationDescription(directory);
            SetUserInterface(window);
            // The session's application model, which the product's own model (204) sets.
            PreInitializedSyrofenFormModel.SessionApplicationModel = this;
        }

        public override IApplicationDescription Description { get { return m_description; } }
        public override bool SupportsDomainElementChangeLogging { get { return false; } }
        public override bool SupportsVariousDrawingStyles { get { return false; } }
        public override bool SupportsMultipleViewIndependence { get { return false; } }
        public override IProject InstantiateProject() { return new StormSewerProject(ProjectManagerBase); }
        public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt() { return null; }
        public override IEditorModelFactory EditorModelFactory { get { return null; } }
        public override IReportFormModelFactory ReportFormModelFactory { get { return null; } }
        protected override Hashtable NewNumericFormatterMap() { return new Hashtable(); }
        protected override ReportSectionFactoryBase NewReportSectionFactory() { return null; }
        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e) { }
        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea) { }

        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            return base.NewGlobalUserOptionsSettingsFile(m_description.AppFilesDirectory);
        }
    }

    internal sealed class StormSewerApplicationDescription : ApplicationDescriptionBase
    {
        private readonly string m_directory;

        public StormSewerApplicationDescription(string directory)
            : base(HmiProductBeta.Test, "StormSewer", new Version(1, 0, 0, 0), "1.0", "2024")
        {
            m_directory = directory;
        }

        public override string AppFilesDirectory { get { return m_directory; } }
        public override string LeadFileExtension { get { return "stsw"; } }
    }

    internal sealed class StormSewerProject : Syrofen.Drawing.Domain.GraphicalDomainProjectBase
    {
        public StormSewerProject(ProjectManagerBase manager)
            : base(ProjectMode.File, UnitSystem.Si, manager)
        {
        }

        public override IDomainDataSet DomainDataSet { get { return DatabaseProjectFile.DomainDataSet; } }
        protected override string SettingsFileExtension { get { return ".stsw"; } }
        /// <summary>
        /// The product's formatters of conduit sizes (in metres, as stored) and velocities (in metres per second).
        /// </summary>
        protected override IList DefaultFormatters
        {
            get { return new ArrayList { new NumericFormatter(1, "diameter", Unit.Meters, "f", 2), new NumericFormatter(2, "velocity", Unit.VelocityMetersPerSecond, "f", 2) }; }
        }

        // The drawing's label generators and symbology roots: this project draws nothing.
        protected override IList DefaultElementLabelGenerators { get { return new ArrayList(); } }
        protected override IList DefaultElementSymbologyRootElements { get { return new ArrayList(); } }

        protected override IProjectFile NewSettingsProjectFile(ProjectFileProperties apfp)
        {
            apfp.Extension = SettingsFileExtension;
            apfp.StorageWriteContext = ProjectManager.ApplicationModel.StorageWriteContext;
            // 202's settings file, which keeps the project's design standard definitions and messages.
            // The mapping model that the settings file reads its annotation fields' product through; this model has no drawing.
            Mock<IMappingApplicationModel> mapping = new Mock<IMappingApplicationModel>();
            mapping.Setup(m => m.Description).Returns(ProjectManager.ApplicationModel.Description);
            return new Syrofen.StormSewer.Application.StormSewerSettingsFile(apfp, DefaultFormatters, DefaultElementLabelGenerators, new ElementSymbologyManagerCollection(mapping.Object, this), DefaultElementSymbologyRootElements,
                GraphElementManager, FlexTableStorageElement, ProjectReportOptions, GetDomainDataSet, new ContourDefinitionManager(() => DomainDataSet), DrawingStyleEnum.GIS, UserNotificationManager, mapping.Object, this);
        }

        protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
        {
            apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
            return new StormSewerDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory, () => NumericPresentationManager);
        }
    }

    /// <summary>
    /// The model database of a project, copied from a prototype storm-sewer model on create; its
    /// values are presented in the units of the project's formatters (as 204's database file does).
    /// </summary>
    internal sealed class StormSewerDatabaseFile : DomainDatabaseFileWithResults
    {
        public const string PrototypeName = "Prototype.sqlite";

        private readonly Func<NumericPresentationManager> m_formatters;
        private StormSewerDataSource m_dataSource = new StormSewerDataSource();

        public StormSewerDatabaseFile(ProjectFileProperties apfp, string directory, Func<NumericPresentationManager> formatters)
            : base(apfp, directory)
        {
            m_formatters = formatters;
        }

        public override IDomainDataSet DomainDataSet { get { return IsOpen ? m_dataSource.StormSewerDomainDataSet : null; } }
        protected override DataSourceBase DataSource { get { return m_dataSource; } }
        protected override string PrototypeDatabaseFileName { get { return PrototypeName; } }
        protected override void AboutToOpenDataSource()
        {
            m_dataSource = new StormSewerDataSource(new PresentationUnitsManager(m_formatters()));
        }
        protected override void ClosedDataSource() { }

        /// <summary>
        /// An empty storm-sewer model with its base scenario, as 139 makes one; its conduit diameter
        /// and maximum velocity are shown through the product's "diameter" and "velocity" formatters.
        /// </summary>
        public static void WritePrototype(string fileName)
        {
            // The product's own types are made as standard types, as in the product's prototype model
            // (their labels are then looked up in the string tables).
            StandardElementTypePermission.Assert();
            try
            {
                StormSewerDataSource source = new StormSewerDataSource();
                source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
                source.Create();
                source.Open();
                source.BeginSchemaEdit();
                IDomainDataSetType dataSetType = source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
                dataSetType.AddFieldType("HmiHasCONNECTProject", FieldDataType.Boolean);
                dataSetType.AddFieldType("HmiCONNECTProjectGUID", FieldDataType.Text);
                dataSetType.AddFieldType("HmiCONNECTProjectName", FieldDataType.Text);
                source.EndSchemaEdit();
                _ = source.StormSewerDomainDataSet;
                source.BeginSchemaEdit();
                dataSetType.AddNumericFormatter("diameter");
                dataSetType.AlternativeType("Physical").FieldType("ConduitDiameter").NumericFormatterName = "diameter";
                dataSetType.AddNumericFormatter("velocity");
                dataSetType.AlternativeType("Design").FieldType("Design_LocalMaxVelocity").NumericFormatterName = "velocity";
                source.EndSchemaEdit();
                source.Close();
            }
            finally
            {
                StandardElementTypePermission.RevertAssert();
            }
        }
    }
}
