/*
 * Supplies the small product the framework's project manager needs in tests. The application model
 * returns a description, null or empty factories, and a TestProject for each new project. Each
 * project is a settings file plus a database file that copies a prototype and finds its single
 * data set on first use after opening. The global options file goes into the description's folder,
 * the test's temporary folder. WritePrototype must have run before any project is created, since
 * new database files are copied from the file it writes.
 */
using System;
using System.Collections;
using System.IO;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
namespace Syrofen.Framework.Tests
{
    /// <summary>
    /// The product's application model: its description, its project class and the few
    /// factories the framework asks for.
    /// </summary>
    internal class TestApplicationModel : DomainApplicationModel
    {
        /// <summary>
        /// Built in the constructor from the given folder; both the Description property and the
        /// options file override read it.
        /// </summary>
        private readonly TestApplicationDescription m_description;

        public TestApplicationModel(string directory)
            : base(new object[0])
        {
            m_description = new TestApplicationDescription(directory);
        }

        public override IApplicationDescription Description
        {
            get { return m_description; }
        }

        /// <summary>
        /// The user interface that the program's Start hands the model (the tests begin behind
        /// Start).
        /// </summary>
        public void SetWindow(IUserInterface userInterface)
        {
            SetUserInterface(userInterface);
        }

        public override bool SupportsVariousDrawingStyles
        {
            get { return false; }
        }

        public override bool SupportsMultipleViewIndependence
        {
            get { return false; }
        }

        /// <summary>
        /// Each project the manager instantiates is a file-mode TestProject tied to this model's
        /// project manager.
        /// </summary>
        public override IProject InstantiateProject()
        {
            return new TestProject(ProjectMode.File, ProjectManagerBase);
        }

        public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt()
        {
            return null;
        }

        /// <summary>
        /// Returns null, as does the report form model factory below.
        /// </summary>
        public override IEditorModelFactory EditorModelFactory
        {
            get { return null; }
        }

        public override IReportFormModelFactory ReportFormModelFactory
        {
            get { return null; }
        }

        /// <summary>
        /// An empty map, so no numeric formatters are registered.
        /// </summary>
        protected override Hashtable NewNumericFormatterMap()
        {
            return new Hashtable();
        }

        protected override ReportSectionFactoryBase NewReportSectionFactory()
        {
            return null;
        }

        /// <summary>
        /// Left empty, as is the project handler below, so changes in whether options or a project
        /// may be edited are not acted on.
        /// </summary>
        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e)
        {
        }

        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea)
        {
        }

        /// <summary>
        /// Ignores the folder passed in and uses the description's folder instead.
        /// </summary>
        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            return base.NewGlobalUserOptionsSettingsFile(m_description.AppFilesDirectory);
        }
    }

    /// <summary>
    /// Fixes the product's identity, name and version; only the files folder and the lead extension
    /// are overridden.
    /// </summary>
    internal sealed class TestApplicationDescription : ApplicationDescriptionBase
    {
        private readonly string m_directory;

        public TestApplicationDescription(string directory)
            : base(HmiProductBeta.Test, "Test", new Version(1, 0, 0, 0), "1.0", "2024")
        {
            m_directory = directory;
        }

        public override string AppFilesDirectory
        {
            get { return m_directory; }
        }

        /// <summary>
        /// Given without the dot; TestProject adds it to form the settings file extension ".stsw".
        /// </summary>
        public override string LeadFileExtension
        {
            get { return "stsw"; }
        }
    }

    /// <summary>
    /// A project kept in two files, as the products keep theirs: a settings file (the lead file)
    /// and a model database beside it.
    /// </summary>
    internal sealed class TestProject : MultiFileDomainProjectBase
    {
        /// <summary>
        /// Projects use SI units.
        /// </summary>
        public TestProject(ProjectMode mode, ProjectManagerBase manager)
            : base(mode, UnitSystem.Si, manager)
        {
        }

        /// <summary>
        /// The data set lives in the database file and is null while that file is not open.
        /// </summary>
        public override IDomainDataSet DomainDataSet
        {
            get { return DatabaseProjectFile.DomainDataSet; }
        }

        protected override string SettingsFileExtension
        {
            get { return "." + ProjectManager.ApplicationModel.Description.LeadFileExtension; }
        }

        /// <summary>
        /// A new empty list on each read.
        /// </summary>
        protected override IList DefaultFormatters
        {
            get { return new ArrayList(); }
        }

        /// <summary>
        /// Sets the database file extension from DomainApplicationModel's current one, then builds
        /// the file in the application's files folder, the same folder the tests give
        /// WritePrototype.
        /// </summary>
        protected override IDomainDatabaseProjectFile NewDatabaseProjectFile(ProjectFileProperties apfp)
        {
            apfp.Extension = "." + DomainApplicationModel.GetCurrentDatabaseFileExtension();
            return new TestDatabaseFile(apfp, ProjectManager.ApplicationModel.Description.AppFilesDirectory);
        }
    }

    /// <summary>
    /// The model database of a project, copied from a prototype on create.
    /// </summary>
    internal sealed class TestDatabaseFile : DomainDatabaseFileWithResults
    {
        /// <summary>
        /// Also returned through PrototypeDatabaseFileName.
        /// </summary>
        public const string PrototypeName = "Prototype.sqlite";
        public const string DataSetTypeName = "Storm";
        /// <summary>
        /// The library's hash of "Pipe", used both when writing the schema and when the tests look
        /// up the pipes' manager.
        /// </summary>
        public static readonly int PipeTypeID = StringLibrary.GetHashCode("Pipe");

        /// <summary>
        /// One data source for each database file, created with the object and kept across opens.
        /// </summary>
        private readonly GenericDataSource m_dataSource = new GenericDataSource();
        /// <summary>
        /// Cached data set; ClosedDataSource clears it, so a later open looks it up again.
        /// </summary>
        private IDomainDataSet m_dataSet;

        public TestDatabaseFile(ProjectFileProperties apfp, string directory)
            : base(apfp, directory)
        {
        }

        public override IDomainDataSet DomainDataSet
        {
            get
            {
                // Filled on the first read after the file opens. The Storm type is made active and
                // its first data set, the one WritePrototype adds, is taken.
                if (m_dataSet == null && IsOpen)
                {
                    int typeID = m_dataSource.GetDomainDataSetTypeID(DataSetTypeName);
                    m_dataSource.ActiveDataSetTypeID = typeID;
                    m_dataSet = m_dataSource.DomainDataSetManager.DomainDataSets(typeID)[0];
                }
                return m_dataSet;
            }
        }

        protected override DataSourceBase DataSource
        {
            get { return m_dataSource; }
        }

        protected override string PrototypeDatabaseFileName
        {
            get { return PrototypeName; }
        }

        /// <summary>
        /// Nothing needs doing before the data source opens.
        /// </summary>
        protected override void AboutToOpenDataSource()
        {
        }

        protected override void ClosedDataSource()
        {
            m_dataSet = null;
        }

        /// <summary>
        /// Writes the prototype model: one data set type with a pipe element type, holding one
        /// empty data set with a base scenario.
        /// </summary>
        public static void WritePrototype(string fileName)
        {
            // Creates and opens the file, edits the schema between BeginSchemaEdit and
            // EndSchemaEdit, then adds the data set and its scenario, and closes the file last.
            GenericDataSource source = new GenericDataSource();
            source.SetConnectionProperty(ConnectionProperty.ConnectionType, ConnectionType.Sqlite);
            source.SetConnectionProperty(ConnectionProperty.FileName, fileName);
            source.Create();
            source.Open();
            source.BeginSchemaEdit();
            IDomainDataSetType dataSetType = source.AddDomainDataSetType(DataSetTypeName);
            SchemaVersion schema = new SchemaVersion(1, 0, 0, 0);
            MetaDataCache.DomainElementTypeRow pipe = schema.MetaDataCache.DomainElementType.NewDomainElementTypeRow();
            pipe.DomainElementTypeID = PipeTypeID;
            pipe.Name = "Pipe";
            pipe.Label = "Pipe";
            pipe.DomainElementShapeType = "Polyline";
            schema.MetaDataCache.DomainElementType.AddDomainElementTypeRow(pipe);
            DomainDataSetTypeLoaderLibrary.LoadDomainDataSetType(dataSetType, schema);
            // The link to a CONNECT project, which every product schema keeps on the data set.
            dataSetType.AddFieldType("HmiHasCONNECTProject", FieldDataType.Boolean);
            dataSetType.AddFieldType("HmiCONNECTProjectGUID", FieldDataType.Text);
            dataSetType.AddFieldType("HmiCONNECTProjectName", FieldDataType.Text);
            source.EndSchemaEdit();
            // The type is made active before a data set of it is added.
            source.ActiveDataSetTypeID = dataSetType.Id;
            IDomainDataSet dataSet = source.DomainDataSetManager.AddDomainDataSet(dataSetType.Id, "Model");
            // The ID returned by Add becomes the active scenario, the base scenario the summary
            // names.
            dataSet.ScenarioManager.ActiveScenarioID = dataSet.ScenarioManager.Add();
            source.Close();
        }
    }
}
