/*
 * Exercises the FlexTable window over a table of pipes with a faked application. One test presses
 * the report menu item and reads the print preview it opens; the other exports the rows as
 * comma-separated text. The faked application answers only the members named in NewApplication,
 * with one current project whose data set has no engine types. In the report test, a timer started
 * before the click looks for the visible preview among the open forms. It records the preview's
 * page count and export visibility, writes its text to a file and closes it.
 */
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.Forms;
using Syrofen.Mapping.Tests;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Tests
{
    /// <summary>
    /// Both tests build the window from a SyrofenFormModel over a freshly faked application and a
    /// PipeTable, so only the table and the action differ.
    /// </summary>
    public class FlexTableWindowTests
    {
        /// <summary>
        /// The FlexTable window, whose report button runs the current time step report.
        /// </summary>
        private sealed class ReportingFlexTableForm : XtraReportFlexTableForm
        {
            public ReportingFlexTableForm(SyrofenFormModel formModel, ITableEditorModel table)
                : base(formModel, table, null)
            {
            }

            /// <summary>
            /// Exposes the grid's row count to the test, which expects one row for each pipe.
            /// </summary>
            public int GridRowCount
            {
                get { return FlexGridControl.RowCount; }
            }

            public void ClickReport()
            {
                // Clicking the menu item runs the same path a user would, rather than calling the
                // report code directly.
                menuItemReportCurrentTimeStep.PerformClick();
            }
        }

        /// <summary>
        /// The host's application: one open project whose data set has no
        /// calculation engines, so the table has no results by time step.
        /// </summary>
        private static IDomainApplicationModel NewApplication()
        {
            Fake<IScenario> scenario = new Fake<IScenario>();
            Fake<IScenarioManager> scenarios = new Fake<IScenarioManager>();
            // Each Returns names a member, property getters with their get_ prefix, and the value
            // the fake gives for it; the calls chain on the same fake.
            scenarios.Returns("get_ActiveScenarioID", 0).Returns("Element", scenario.Object);
            Fake<IDomainDataSetType> dataSetType = new Fake<IDomainDataSetType>();
            dataSetType.Returns("NumericalEngineTypes", new NumericalEngineTypeCollection());
            Fake<IDomainDataSet> dataSet = new Fake<IDomainDataSet>();
            dataSet.Returns("get_ScenarioManager", scenarios.Object).Returns("DomainDataSetType", dataSetType.Object);
            ReportOptions reportOptions = new ReportOptions(null);
            reportOptions.HeaderFontSize = 8;
            reportOptions.FooterFontSize = 8;
            reportOptions.LeftMargin = reportOptions.RightMargin = reportOptions.TopMargin = reportOptions.BottomMargin = 0.75;
            Fake<IProjectManager> projects = new Fake<IProjectManager>();
            Fake<IDomainProject> project = new Fake<IDomainProject>();
            project.Returns("get_DomainDataSet", dataSet.Object).Returns("get_Label", "Storm Model")
                .Returns("get_ProjectReportOptions", reportOptions).Returns("get_ProjectManager", projects.Object)
                .Returns("get_Options", new Fake<IProjectOptions>().Object);
            projects.Returns("get_CurrentProject", project.Object);
            Fake<IApplicationDescription> description = new Fake<IApplicationDescription>();
            description.Returns("get_HelpFile", string.Empty).Returns("get_Label", "Storm");
            Fake<IDomainApplicationModel> application = new Fake<IDomainApplicationModel>();
            application.Returns("get_ProjectManager", projects.Object)
                .Returns("get_Description", description.Object)
                .Returns("get_LicensedFeatureSet", new Fake<ILicensedFeatureSet>().Object)
                .Returns("get_UserInterface", new Fake<IUserInterface>().Object)
                .Returns("get_ApplicationEventChannel", new ApplicationEventChannel())
                .Returns("get_ScenarioEventChannel", new ScenarioEventChannel());
            // The project manager's link back to the application can only be set once the
            // application fake exists.
            projects.Returns("get_ApplicationModel", application.Object);
            return application.Object;
        }

        [Fact]
        public void FlexTableWindowShowsTheTableAndPreviewsItsReport()
        {
            PipeTable table = new PipeTable(new[] { "Label", "Diameter", "Length" },
                new object[] { "P-1", 0.3, 12.5 },
                new object[] { "P-2", 0.45, 80.0 },
                new object[] { "P-3", 0.6, 7.25 });
            string text = Path.Combine(Path.GetTempPath(), "155-flextable-report.txt");
            // The fixed file name is deleted first so text from an earlier run cannot satisfy the
            // checks below.
            File.Delete(text);

            IDomainApplicationModel application = NewApplication();
            // The application is stored in a static setting before the window is built.
            PreInitializedSyrofenFormModel.SessionApplicationModel = application;
            // These start at values the assertions reject, so the test fails if the timer never
            // finds a preview.
            int pageCount = -1;
            bool exportShown = true;
            // Reverted in finally so a failure inside does not leave the assertion in place.
            TestUnitPermission.Assert();
            try
            {
                using (ReportingFlexTableForm form = new ReportingFlexTableForm(new SyrofenFormModel("FlexTable", application), table))
                using (Timer timer = new Timer())
                {
                    form.Show();
                    // Pumping events lets the shown window load its title and grid before they are
                    // read.
                    System.Windows.Forms.Application.DoEvents();
                    Assert.Equal("Pipes", form.Text);
                    Assert.Equal(3, form.GridRowCount);

                    timer.Interval = 200;
                    timer.Tick += delegate
                    {
                        // Ticks pass over every open form that is not a visible print preview, so
                        // the timer keeps polling every 200 ms until the preview is up.
                        foreach (Form open in System.Windows.Forms.Application.OpenForms)
                        {
                            PrintPreviewFormEx preview = open as PrintPreviewFormEx;
                            if (preview == null || !preview.Visible)
                                continue;
                            timer.Stop();
                            pageCount = preview.PrintControl.PageCount;
                            exportShown = preview.PrintingSystem.GetCommandVisibility(PrintingSystemCommand.ExportPdf) != CommandVisibility.None;
                            // The preview's text is written to the file while the preview is open;
                            // the file is read only after the window is gone.
                            preview.PrintingSystem.ExportToText(text);
                            preview.Close();
                            return;
                        }
                    };
                    // The timer is started before the click, so its ticks can reach the preview
                    // while the click is still running.
                    timer.Start();
                    form.ClickReport();
                    // The window must be enabled once the report click returns.
                    Assert.True(form.Enabled);
                }
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }

            // The three rows are expected to fit on one page.
            Assert.Equal(1, pageCount);
            // The host's licence allows no printing: the preview offers no print or export.
            Assert.False(exportShown);
            string printed = File.ReadAllText(text);
            Assert.Contains("Diameter", printed);
            Assert.Contains("P-3", printed);
            Assert.Contains("7.25", printed);
        }

        [Fact]
        public void FlexTableWindowExportsItsRowsAsCommaSeparatedText()
        {
            PipeTable table = new PipeTable(new[] { "Label", "Diameter" },
                new object[] { "P-1", 0.3 },
                new object[] { "P-2, \"old\"", 0.45 });
            string csv = Path.Combine(Path.GetTempPath(), "155-flextable-export.csv");
            // Deleted first, as for the report file, so only this export's lines are read back.
            File.Delete(csv);

            IDomainApplicationModel application = NewApplication();
            using (ReportingFlexTableForm form = new ReportingFlexTableForm(new SyrofenFormModel("FlexTable", application), table))
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                // The path goes by reference; the test requires true and then reads the file at
                // that path.
                Assert.True(form.ExportDataImpl(ref csv, null, null));
            }

            // A value holding the delimiter is quoted, its own quotes doubled.
            Assert.Equal(new[] { "Label,Diameter", "P-1,0.3", "\"P-2, \"\"old\"\"\",0.45" }, File.ReadAllLines(csv));
        }
    }
}
