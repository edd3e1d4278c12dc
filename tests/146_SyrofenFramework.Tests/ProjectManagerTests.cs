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
using Xunit;

namespace Syrofen.Framework.Tests
{
    /// <summary>
    /// A project created, saved, closed and opened again through the project manager, as the
    /// program's application model joins them. The test begins behind ApplicationModelBase.Start:
    /// the licence check there refuses (the licence stand-in always does), so the model is built
    /// and its project manager is driven directly. The classes below play the product's part: the
    /// application model, a settings-plus-database project and its database file, whose
    /// prototype is a small model built the way the data layer builds one.
    /// </summary>
    public class ProjectManagerTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "146-projects-" + Guid.NewGuid().ToString("N"));
        private readonly TestApplicationModel m_model;
        private readonly ProjectManagerBase m_manager;

        public ProjectManagerTests()
        {
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            TestDatabaseFile.WritePrototype(Path.Combine(m_directory, TestDatabaseFile.PrototypeName));
            m_model = new TestApplicationModel(m_directory);
            m_manager = (ProjectManagerBase)m_model.ProjectManager;
        }

        public void Dispose()
        {
            m_manager.HandleApplicationStopped(ProjectProperties.Default);
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void CreateSaveCloseAndReopenKeepsTheModel()
        {
            string path = Path.Combine(m_directory, "East side.stsw");

            m_manager.CreateProject(path);
            TestProject project = (TestProject)m_manager.CurrentProject;
            Assert.True(project.IsOpen);
            IDomainElementManager pipes = project.DomainDataSet.DomainElementManager(TestDatabaseFile.PipeTypeID);
            int pipeID = pipes.Add();
            ((IEditField)pipes.ModelingElementField("Label")).SetValue(pipeID, "P-1");
            project.Options.Title = "Storm drains, east side";
            project.MakeDirty();

            project.Save(ProjectProperties.Default);
            Assert.False(project.IsDirty);
            m_manager.CloseCurrentProject(ProjectProperties.Default);
            Assert.Null(m_manager.CurrentProject);
            Assert.Equal(0, m_manager.Count);

            m_manager.OpenProject(ProjectProperties.DefaultNominalProjectPath(path));

            TestProject reopened = (TestProject)m_manager.CurrentProject;
            Assert.NotSame(project, reopened);
            Assert.True(reopened.IsOpen);
            Assert.Equal("Storm drains, east side", reopened.Options.Title);
            IDomainElementManager reopenedPipes = reopened.DomainDataSet.DomainElementManager(TestDatabaseFile.PipeTypeID);
            Assert.Equal(new[] { pipeID }, reopenedPipes.ElementIDs().ToArray());
            Assert.Equal("P-1", reopenedPipes.ModelingElementField("Label").GetValue(pipeID));
        }

        [Fact]
        public void ClosingWithoutSavingKeepsWhatWasSaved()
        {
            string path = Path.Combine(m_directory, "Model.stsw");
            m_manager.CreateProject(path);
            m_manager.CurrentProject.Options.Title = "saved";
            m_manager.CurrentProject.Save(ProjectProperties.Default);
            m_manager.CurrentProject.Options.Title = "not saved";
            m_manager.CloseCurrentProject(ProjectProperties.Default);

            m_manager.OpenProject(ProjectProperties.DefaultNominalProjectPath(path));

            Assert.Equal("saved", m_manager.CurrentProject.Options.Title);
        }

        [Fact]
        public void OpeningTheSameFileTwiceKeepsOneProject()
        {
            string path = Path.Combine(m_directory, "Model.stsw");
            m_manager.CreateProject(path);
            m_manager.CurrentProject.Save(ProjectProperties.Default);
            IProject project = m_manager.CurrentProject;

            m_manager.OpenProject(ProjectProperties.DefaultNominalProjectPath(path));

            Assert.Equal(1, m_manager.Count);
            Assert.Same(project, m_manager.CurrentProject);
        }

        [Fact]
        public void AProjectThatFailsToOpenLeavesThePreviousOneCurrent()
        {
            string path = Path.Combine(m_directory, "Model.stsw");
            m_manager.CreateProject(path);
            m_manager.CurrentProject.Save(ProjectProperties.Default);
            IProject project = m_manager.CurrentProject;

            Assert.Throws<ProjectException>(() => m_manager.OpenProject(ProjectProperties.DefaultNominalProjectPath(Path.Combine(m_directory, "none.stsw"))));

            Assert.Equal(1, m_manager.Count);
            Assert.Same(project, m_manager.CurrentProject);
        }

        [Fact]
        public void APathWithAnotherExtensionIsRefused()
        {
            Assert.Throws<ProjectException>(() => m_manager.CreateProject(Path.Combine(m_directory, "Model.txt")));
            Assert.Null(m_manager.CurrentProject);
        }
    }

    /// <summary>
    /// The product's application model: its description, its project class and the few
    /// factories the framework asks for.
    /// </summary>
    internal sealed class TestApplicationModel : DomainApplicationModel
    {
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

        public override bool SupportsVariousDrawingStyles
        {
            get { return false; }
        }

        public override bool SupportsMultipleViewIndependence
        {
            get { return false; }
        }

        public override IProject InstantiateProject()
        {
            return new TestProject(ProjectMode.File, ProjectManagerBase);
        }

        public override IProjectCloseQuestionHandler CreateProjectWiseClosePrompt()
        {
            return null;
        }

        public override IEditorModelFactory EditorModelFactory
        {
            get { return null; }
        }

        public override IReportFormModelFactory ReportFormModelFactory
        {
            get { return null; }
        }

        protected override Hashtable NewNumericFormatterMap()
        {
            return new Hashtable();
        }

        protected override ReportSectionFactoryBase NewReportSectionFactory()
        {
            return null;
        }

        protected override void GlobalUserOptions_AllowEditChanged(object sender, EventArgs e)
        {
        }

        protected override void ProjectManager_ProjectAllowEditChanged(object aobject, ProjectEventArgs apea)
        {
        }

        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            return base.NewGlobalUserOptionsSettingsFile(m_description.AppFilesDirectory);
        }
    }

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
        public TestProject(ProjectMode mode, ProjectManagerBase manager)
            : base(mode, UnitSystem.Si, manager)
        {
        }

        public override IDomainDataSet DomainDataSet
        {
            get { return DatabaseProjectFile.DomainDataSet; }
        }

        protected override string SettingsFileExtension
        {
            get { return "." + ProjectManager.ApplicationModel.Description.LeadFileExtension; }
        }

        protected override IList DefaultFormatters
        {
            get { return new ArrayList(); }
        }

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
        public const string PrototypeName = "Prototype.sqlite";
        public const string DataSetTypeName = "Storm";
        public static readonly int PipeTypeID = StringLibrary.GetHashCode("Pipe");

        private readonly GenericDataSource m_dataSource = new GenericDataSource();
        private IDomainDataSet m_dataSet;

        public TestDatabaseFile(ProjectFileProperties apfp, string directory)
            : base(apfp, directory)
        {
        }

        public override IDomainDataSet DomainDataSet
        {
            get
            {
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
            source.ActiveDataSetTypeID = dataSetType.Id;
            IDomainDataSet dataSet = source.DomainDataSetManager.AddDomainDataSet(dataSetType.Id, "Model");
            dataSet.ScenarioManager.ActiveScenarioID = dataSet.ScenarioManager.Add();
            source.Close();
        }

    }
}
