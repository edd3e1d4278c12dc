/*
 * Runs the GVF-pressure calculation summary action against a newly created SQLite model and checks
 * the modeless summary editor it opens. The test builds the database file first, then a real
 * product application model and parent-form UI model, and mocks the application state,
 * application, project and project manager so the action factory reaches the data set, formatters,
 * undo manager, drawing and UI model. Exceptions raised on the UI thread are gathered through
 * Application.ThreadException and asserted empty after the form's opening messages and again after
 * it closes. Dispose closes the data source and removes the temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LicensingFacade;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Forms.Results.Scenarios;
using Syrofen.StormSewerProduct.Library;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.StormSewerProduct.Tests
{
    // The GVF-pressure calculation summary as the GVF-pressure compute opens it after a run (GVFPressureComputeAction:
    // the factory's GetGVFPressureCalculationSummaryAction(scenario).Execute()): the modeless detailed summary editor
    // (ConvexDetailedCalculationSummaryEditorForm, laid out by its .resx) over a new model's store as the product's database
    // file makes it (the storm prototype beside the program, made by 137's IxsalioDataSource), with the storm product's parent-form UI model made as the start makes it, as the GVF summary test does.
    [Collection("Application descriptions")]
    public class GVFPressureCalculationSummaryTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder; the "N" format gives 32 hex digits with no
        /// hyphens, so repeated or parallel runs never share a path.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "204-gvfpsum-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Kept in a field so Dispose can close the data source even when an assertion fails;
        /// Dispose skips the close while it is still null.
        /// </summary>
        private StormSewerProductDatabaseFile m_file;

        public GVFPressureCalculationSummaryTests()
        {
            // Created up front because the model file is written under it and the mocked
            // description points its user settings directory at it.
            Directory.CreateDirectory(m_folder);
        }

        public void Dispose()
        {
            if (m_file != null)
                ((IDataSourceConnection)m_file.DomainDataSet.DomainDataSetManager.DataSource).Close();
            // A file still held open raises IOException here; it is swallowed so teardown never
            // fails the test, leaving the folder in the temp directory.
            try { Directory.Delete(m_folder, true); } catch (IOException) { }
        }

        [Fact]
        public void TheGVFPressureSummaryOpensOnTheActiveScenarioWithItsPressureSummaryPage()
        {
            ProductizationLibrary.NewStormCADApplicationDescription(new Version(10, 0), LicensePlatformType.Standalone, "");
            // Set before the database file is constructed, matching the ".sqlite" extension passed
            // to it.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            // The prototype directory is the folder holding the product assembly.
            m_file = new StormSewerProductDatabaseFile(
                new ProjectFileProperties(ProjectMode.Database, null, new TempFileMover(), ".sqlite"),
                Path.GetDirectoryName(typeof(StormSewerProductDatabaseFile).Assembly.Location), "StormCAD",
                () => new NumericPresentationManager());
            m_file.Create(ProjectProperties.DefaultNominalProjectPath(Path.Combine(m_folder, "model.sqlite")));
            IDomainDataSet dataSet = m_file.DomainDataSet;
            // The new model's active scenario is both the action's argument and the source of the
            // expected label.
            int scenarioID = dataSet.ScenarioManager.ActiveScenarioID;

            // The product assembly's version is passed both as a Version and as its string form.
            Version version = typeof(StormSewerProductApplicationModel).Assembly.GetName().Version;
            IApplicationDescription productDescription = ProductizationLibrary.NewStormCADApplicationDescription(
                version, LicensePlatformType.StandaloneWithBentleyAccountSupport, version.ToString());
            IApplicationModel productModel = new StormSewerProductApplicationModel(new string[0], productDescription);
            // InitializeOnStartUp must run before the state mock hands this UI model to the
            // action.
            StormSewerProductParentFormUIModel uiModel = new StormSewerProductParentFormUIModel(new StormSewerProductParentFormModel(productModel), false);
            uiModel.InitializeOnStartUp();

            // DefaultValue.Mock makes members without a setup return further mocks instead of
            // null, so the form can read members this test never configures.
            Mock<IDomainProject> project = new Mock<IDomainProject> { DefaultValue = DefaultValue.Mock };
            project.Setup(p => p.DomainDataSet).Returns(dataSet);
            project.Setup(p => p.IsOpen).Returns(true);
            // The storm-sewer formatters and the relative flow change formatter the product registers, which 137 names for the summary's flow change.
            System.Collections.ArrayList formatters = new System.Collections.ArrayList(StandardFormatters.StormSewerFormatters());
            formatters.Add(StandardFormatters.RelativeFlowChangeFormatter());
            project.Setup(p => p.NumericPresentationManager).Returns(NumericPresentationManager.Initialized(formatters));
            project.Setup(p => p.UndoManager).Returns(new UndoManager(10));
            // The project's manager hands the product's application model (the graphical one whose feature manager the form's
            // ClearHighlight reads on closing), as the program's project manager does.
            Mock<IProjectManager> projectManager = new Mock<IProjectManager> { DefaultValue = DefaultValue.Mock };
            // The cast throws InvalidCastException if the product model is not also an
            // IProjectApplicationModel.
            projectManager.Setup(p => p.ApplicationModel).Returns((IProjectApplicationModel)productModel);
            project.Setup(p => p.ProjectManager).Returns(projectManager.Object);
            // As adds the graphical project interface to the same mock, so code that casts the
            // project to it gets a real drawing.
            project.As<Syrofen.Drawing.Domain.IGraphicalProject>().Setup(p => p.Drawing).Returns(new Syrofen.Drawing.Drawing());
            // Only CurrentProject is set up on this manager.
            Mock<IProjectManager> projects = new Mock<IProjectManager>();
            projects.Setup(p => p.CurrentProject).Returns(project.Object);
            Mock<IDomainApplicationModel> application = new Mock<IDomainApplicationModel> { DefaultValue = DefaultValue.Mock };
            application.Setup(a => a.ProjectManager).Returns(projects.Object);
            // Real event channels, so subscriptions made by the form behave as they do at run
            // time.
            application.Setup(a => a.ModelingElementEventChannel).Returns(new ModelingElementEventChannel());
            application.Setup(a => a.DomainElementEventChannel).Returns(new DomainElementEventChannel());
            application.Setup(a => a.ScenarioEventChannel).Returns(new ScenarioEventChannel());
            Mock<IApplicationDescription> description = new Mock<IApplicationDescription> { DefaultValue = DefaultValue.Mock };
            // Any user settings written while the form is open land in the temporary folder and
            // are deleted with it.
            description.Setup(d => d.LocalUserSettingsDirectory).Returns(m_folder);
            application.Setup(a => a.Description).Returns(description.Object);
            application.Setup(a => a.StorageWriteContext).Returns(new Syrofen.Support.Storage.StorageWriteContext(0, new Version(1, 0, 0, 0), string.Empty));
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState> { DefaultValue = DefaultValue.Mock };
            // The domain application mock answers the model query, while the UI adapter query
            // returns the real parent-form UI model built above.
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(application.Object);
            state.Setup(s => s.QueryUIAdapter<StormSewerProductParentFormUIModel>()).Returns(uiModel);

            List<Exception> thrown = new List<Exception>();
            // Exceptions thrown in form event handlers during DoEvents go to this event instead of
            // the test's stack, so they are collected here.
            System.Threading.ThreadExceptionEventHandler onThrown = (sender, e) => thrown.Add(e.Exception);
            System.Windows.Forms.Application.ThreadException += onThrown;
            try
            {
                // The form is modeless, so Execute returns while it stays open.
                Assert.True(new StormSewerProductActionFactory(state.Object).GetGVFPressureCalculationSummaryAction(scenarioID).Execute());
                // Single fails both when no summary form opened and when a second one is already
                // open.
                ConvexDetailedCalculationSummaryEditorForm form = System.Windows.Forms.Application.OpenForms.OfType<ConvexDetailedCalculationSummaryEditorForm>().Single();
                try
                {
                    // Pumps the pending load and layout messages, whose exceptions then reach the
                    // handler before the check that follows.
                    System.Windows.Forms.Application.DoEvents();
                    Assert.Empty(thrown);
                    // Searched recursively because the tab control sits below the form's top
                    // level.
                    TabControl tabs = Controls(form).OfType<TabControl>().Single(c => c.Name == "tabControlDetailedCalculationSummary");
                    // Order matters: the pressure summary page is index 2, which the selection
                    // below relies on.
                    Assert.Equal(new[] { "tabPageExecutiveSummary", "tabPageCalculationOptions", "tabPagePressureSummary", "tabPagePipeReport", "tabPageNodeReport", "tabPagePondReport" },
                        tabs.TabPages.Cast<TabPage>().Select(p => p.Name).ToArray());
                    // The executive page shows the active scenario's label.
                    FieldDefinitionControl label = Controls(form).OfType<FieldDefinitionControl>().Single(c => c.Name == "fieldDefinitionControlActiveScenarioLabel");
                    Assert.Equal(dataSet.ScenarioManager.Element(scenarioID).Label, label.FieldDefinition.Value);
                    // The pressure summary page loads 217's summary control.
                    tabs.SelectedIndex = 2;
                    // Lets the selected page create its controls; any failure lands in the list
                    // checked at the end.
                    System.Windows.Forms.Application.DoEvents();
                }
                finally
                {
                    // Closed in finally so a failed assertion does not leave the form in OpenForms
                    // for later tests.
                    form.Close();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
            finally
            {
                // ThreadException is static, so the handler is removed to keep it from outliving
                // this test.
                System.Windows.Forms.Application.ThreadException -= onThrown;
            }
            // Covers exceptions raised after the first check, from selecting the pressure tab and
            // from closing.
            Assert.Empty(thrown);
        }

        /// <summary>
        /// Depth-first, parent before children, produced lazily; for a form holding a tab control
        /// with one page holding a label, it yields the tab control, the page, then the label.
        /// </summary>
        private static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in Controls(child))
                    yield return grandChild;
            }
        }
    }
}
