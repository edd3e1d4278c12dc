/*
 * Checks that a legacy settings file is imported into the open project, and that the import wizard
 * finds that file beside a database. Each test gets its own temporary folder holding a new SQLite
 * storm sewer data source, and Dispose closes the source and deletes the folder. The first test
 * writes a settings file, builds a mocked application whose current project exposes the data set,
 * options and a named view manager, calls ReadXML, and then checks the options and the one view.
 * The second test shows the wizard for a database path, writes the settings file next to it and
 * clicks refresh.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.WcdXmlReader.Application;
using Syrofen.WcdXmlReader.Forms;
using Xunit;

namespace Syrofen.WcdXmlReader.Tests
{
    /// <summary>
    /// A legacy presentation settings file read into the open project, as the product's import of
    /// a legacy database reads the settings file beside it (204's settings form model over
    /// WcdXmlStorageElementFormModel): the project properties and named views are taken, and a
    /// section whose layout is not known is passed over.
    /// </summary>
    public class WcdXmlImportTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix gives each test instance its own folder, so tests cannot share or
        /// overwrite each other's files.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "218-wcdxml-" + Guid.NewGuid().ToString("N"));
        private readonly StormSewerDataSource m_source = new StormSewerDataSource();

        public WcdXmlImportTests()
        {
            Directory.CreateDirectory(m_directory);
            m_source.SetConnectionProperty(ConnectionProperty.FileName, Path.Combine(m_directory, "model.sqlite"));
            m_source.Create();
            m_source.Open();
            // The data set type is added inside a schema edit; the first test hands the resulting
            // StormSewerDomainDataSet to the mocked project.
            m_source.BeginSchemaEdit();
            m_source.AddDomainDataSetType(StormSewerDataSource.DataSetTypeName);
            m_source.EndSchemaEdit();
        }

        public void Dispose()
        {
            // The source is closed first, and then the recursive delete removes the folder
            // together with the database file.
            if (m_source.IsOpen())
                m_source.Close();
            Directory.Delete(m_directory, true);
        }

        [Fact]
        public void ProjectPropertiesAndNamedViewsAreReadIntoTheProject()
        {
            string file = Path.Combine(m_directory, "network.wcd.xml");
            // The header's Label matches the label passed to the form model. Each section follows
            // a StorageElementHeader that names it; the ColorCodingSection with Id 9 is the one
            // the reader is expected to skip.
            File.WriteAllText(file,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<StorageFile>\n" +
                "<StorageFileHeader Version=\"1\" Id=\"" + Guid.NewGuid() + "\" Label=\"WcdExportFile\" ProductCreated=\"0\" ProductLastModified=\"0\" " +
                "ProductVersionCreated=\"1.0\" ProductVersionLastModified=\"1.0\" RegistrationNumberLastModified=\"\" />\n" +
                "<StorageElementHeader Id=\"1\" Version=\"1\" ElementName=\"ProjectPropertiesSection\" />\n" +
                "<ProjectPropertiesSection Title=\"Main Street\" Engineer=\"A. Engineer\" Date=\"2004-05-06T00:00:00\" Notes=\"Old model\" />\n" +
                "<StorageElementHeader Id=\"9\" Version=\"1\" ElementName=\"ColorCodingSection\" />\n" +
                "<ColorCodingSection Count=\"1\"><ColorCoding Field=\"Diameter\"><Range Value=\"8\" /></ColorCoding></ColorCodingSection>\n" +
                "<StorageElementHeader Id=\"4\" Version=\"1\" ElementName=\"NamedViewsSection\" />\n" +
                "<NamedViewsSection Count=\"1\"><NamedView Label=\"Downtown\" X1=\"10\" Y1=\"20\" X2=\"110\" Y2=\"70\" Notes=\"\" /></NamedViewsSection>\n" +
                "</StorageFile>\n");

            Mock<IProjectOptions> options = new Mock<IProjectOptions>();
            // SetupAllProperties makes the options mock keep the values the reader assigns, so the
            // assertions below can read them back.
            options.SetupAllProperties();
            NamedViewsElementManager views = new NamedViewsElementManager();
            Mock<IDomainProject> project = new Mock<IDomainProject>();
            project.Setup(p => p.DomainDataSet).Returns(m_source.StormSewerDomainDataSet);
            project.Setup(p => p.Options).Returns(options.Object);
            project.Setup(p => p.ProjectNamedViewManager).Returns(views);
            // This adds IGraphicalProject to the mocked project, so a cast of the current project
            // to that interface succeeds.
            project.As<IGraphicalProject>();
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            Mock<IProjectApplicationModel> application = new Mock<IProjectApplicationModel>();
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());

            // The settings file path and its label go in here, and ReadXML imports every section
            // before returning.
            new WcdXmlStorageElementFormModel(application.Object, true, file, "WcdExportFile").ReadXML();

            Assert.Equal("Main Street", options.Object.Title);
            Assert.Equal("A. Engineer", options.Object.Engineer);
            Assert.Equal(new DateTime(2004, 5, 6), options.Object.Date);
            Assert.Equal("Old model", options.Object.Notes);
            NamedViewElement view = Assert.IsType<NamedViewElement>(Assert.Single(views.Elements()));
            Assert.Equal("Downtown", view.Label);
            // X1/Y1 map to the lower-left corner and X2/Y2 to the upper-right, so the view spans
            // (10,20) to (110,70).
            Assert.Equal(new[] { 10.0, 20.0, 110.0, 70.0 }, new[] { view.LowerLeftX, view.LowerLeftY, view.UpperRightX, view.UpperRightY });
        }

        [Fact]
        public void WizardShowsTheSettingsFileBesideTheDatabaseOnceItIsThere()
        {
            string database = Path.Combine(m_directory, "network.mdb");
            Mock<IApplicationModel> application = new Mock<IApplicationModel>();
            application.Setup(a => a.ApplicationEventChannel).Returns(new ApplicationEventChannel());
            application.Setup(a => a.Description).Returns(new Mock<IApplicationDescription>().Object);
            using (Bitmap splash = new Bitmap(480, 60))
            using (WcdXmlImportWizardForm wizard = new WcdXmlImportWizardForm(new WcdXmlImportWizardFormModel("WcdXmlImportWizard", application.Object, database, splash)))
            {
                wizard.Show();
                // DoEvents lets the newly shown form handle its pending messages before its
                // controls are inspected.
                System.Windows.Forms.Application.DoEvents();
                Control[] controls = wizard.Controls.Cast<Control>().ToArray();
                // Only the form's direct children are searched, and Single throws if a name is
                // missing or appears twice.
                Func<string, Control> control = name => controls.Single(c => c.Name == name);
                Assert.Equal(database, control("textBoxMdbFilename").Text);
                // No settings file exists yet, so the wizard keeps the refresh button visible.
                Assert.True(control("buttonRefresh").Visible);

                // The file name follows the database name, with network.mdb giving
                // network.wcd.xml. An empty root element is enough here, because the test only
                // checks the file name and the button.
                File.WriteAllText(Path.Combine(m_directory, "network.wcd.xml"), "<StorageFile />");
                ((Button)control("buttonRefresh")).PerformClick();

                Assert.Equal(Path.Combine(m_directory, "network.wcd.xml"), control("textBoxPresentationSettingsFilename").Text);
                Assert.False(control("buttonRefresh").Visible);
            }
        }
    }
}
