using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.ChangeLog.Forms.Tests
{
    /// <summary>
    /// The storm-sewer product's part, which its main window (141) plays in the program: an
    /// application model that logs element changes, whose user interface is a shown window, and
    /// whose projects keep their model in a storm-sewer database (139's StormSewerDataSource on
    /// SQLite) beside a settings file.
    /// </summary>
    internal sealed class StormSewerApplicationModel : LicensedApplicationModel
    {
        private readonly StormSewerApplicationDescription m_description;

        public StormSewerApplicationModel(string directory, SyrofenForm window)
            : base(new object[0])
        {
            m_description = new StormSewerApplicationDescription(directory);
            SetUserInterface(window);
        }

        public override IApplicationDescription Description { get { return m_description; } }
        public override bool SupportsDomainElementChangeLogging { get { return true; } }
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

    internal sealed class StormSewerProject : MultiFileDomainProjectBase
    {
        public StormSewerProject(ProjectManagerBase manager)
            : base(ProjectMode.File, UnitSystem.Si, manager)
        {
        }

        public override IDomainDataSet DomainDataSet { get { return DatabaseProjectFile.DomainDataSet; } }
        protected override string SettingsFileExtension { get { return ".stsw"; } }
        protected override IList DefaultFormatters { get { return new ArrayList(); } }

        protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
        {
            apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
            return new StormSewerDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory);
        }
    }

    /// <summary>
    /// The model database of a project, copied from a prototype storm-sewer model on create.
    /// </summary>
    internal sealed class StormSewerDatabaseFile : DomainDatabaseFileWithResults
    {
        public const string PrototypeName = "Prototype.sqlite";

        private readonly StormSewerDataSource m_dataSource = new StormSewerDataSource();

        public StormSewerDatabaseFile(ProjectFileProperties apfp, string directory)
            : base(apfp, directory)
        {
        }

        public override IDomainDataSet DomainDataSet { get { return IsOpen ? m_dataSource.StormSewerDomainDataSet : null; } }
        protected override DataSourceBase DataSource { get { return m_dataSource; } }
        protected override string PrototypeDatabaseFileName { get { return PrototypeName; } }
        protected override void AboutToOpenDataSource() { }
        protected override void ClosedDataSource() { }

        /// <summary>
        /// An empty storm-sewer model with its base scenario, as 139 makes one, and the product's
        /// data set fields.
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
                // The link to a CONNECT project, which every product schema keeps on the data set.
                dataSetType.AddFieldType("HmiHasCONNECTProject", FieldDataType.Boolean);
                dataSetType.AddFieldType("HmiCONNECTProjectGUID", FieldDataType.Text);
                dataSetType.AddFieldType("HmiCONNECTProjectName", FieldDataType.Text);
                source.EndSchemaEdit();
                // Reading the model makes its data set and base scenario.
                _ = source.StormSewerDomainDataSet;
                source.Close();
            }
            finally
            {
                StandardElementTypePermission.RevertAssert();
            }
        }
    }
}
