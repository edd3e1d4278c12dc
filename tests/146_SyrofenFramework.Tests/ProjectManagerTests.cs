/*
 * Drives projects through the project manager of a test product, whose projects keep a settings
 * file and a SQLite model database made from a prototype. The constructor sets the connection
 * type, writes the prototype into a fresh temporary folder and only then builds the application
 * model, so the prototype exists before any project is created. Dispose tells the manager the
 * application stopped, then deletes the folder. The tests cover a round trip of an element and a
 * title, unsaved edits dropped on close, reopening a file that is already open, a failed open and
 * a refused extension.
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
        /// <summary>
        /// A fresh folder for each test instance holds the prototype, the global options file and
        /// the projects.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "146-projects-" + Guid.NewGuid().ToString("N"));
        private readonly TestApplicationModel m_model;
        private readonly ProjectManagerBase m_manager;

        public ProjectManagerTests()
        {
            Directory.CreateDirectory(m_directory);
            // This is a static setting on DomainApplicationModel, and TestProject reads the
            // database file extension from DomainApplicationModel when it makes a database file.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The prototype gets the name TestDatabaseFile reports as its prototype, in the folder
            // that database files are given as their directory.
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

            // The manager makes the new project current.
            m_manager.CreateProject(path);
            TestProject project = (TestProject)m_manager.CurrentProject;
            Assert.True(project.IsOpen);
            IDomainElementManager pipes = project.DomainDataSet.DomainElementManager(TestDatabaseFile.PipeTypeID);
            // Add returns the new element's ID, which is kept to compare against the reopened
            // model.
            int pipeID = pipes.Add();
            ((IEditField)pipes.ModelingElementField("Label")).SetValue(pipeID, "P-1");
            project.Options.Title = "Storm drains, east side";
            // The project is marked dirty by hand; the assertion after Save checks that saving
            // clears the flag.
            project.MakeDirty();

            project.Save(ProjectProperties.Default);
            Assert.False(project.IsDirty);
            m_manager.CloseCurrentProject(ProjectProperties.Default);
            Assert.Null(m_manager.CurrentProject);
            Assert.Equal(0, m_manager.Count);

            // Opens by the nominal path built from the lead file path. This gives a new project
            // object that reads both files back.
            m_manager.OpenProject(ProjectProperties.DefaultNominalProjectPath(path));

            TestProject reopened = (TestProject)m_manager.CurrentProject;
            Assert.NotSame(project, reopened);
            Assert.True(reopened.IsOpen);
            Assert.Equal("Storm drains, east side", reopened.Options.Title);
            IDomainElementManager reopenedPipes = reopened.DomainDataSet.DomainElementManager(TestDatabaseFile.PipeTypeID);
            // The reopened model holds exactly the one pipe, under the same ID and with its label.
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
            // This title is changed after the save and never saved, so closing discards it.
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

            // Opening a file that is already open leaves the open project current instead of
            // loading a second copy.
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

            // The file does not exist, so OpenProject throws ProjectException. The count and the
            // current project show that the failed open left the manager as it was.
            Assert.Throws<ProjectException>(() => m_manager.OpenProject(ProjectProperties.DefaultNominalProjectPath(Path.Combine(m_directory, "none.stsw"))));

            Assert.Equal(1, m_manager.Count);
            Assert.Same(project, m_manager.CurrentProject);
        }

        [Fact]
        public void APathWithAnotherExtensionIsRefused()
        {
            // The lead extension is stsw, so a .txt path is refused with ProjectException and no
            // project becomes current.
            Assert.Throws<ProjectException>(() => m_manager.CreateProject(Path.Combine(m_directory, "Model.txt")));
            Assert.Null(m_manager.CurrentProject);
        }
    }
}
