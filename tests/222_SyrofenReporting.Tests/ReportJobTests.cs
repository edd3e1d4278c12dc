/*
 * Runs report definitions for a two-conduit project from start to finish. The first test builds a
 * definition in the editor's element model and writes it with ReportDefinitionWriter. It then
 * reads the definition back with ReportDefinitionReader and has XRReportBuilder build and preview
 * it. A timer catches the preview, exports it to PDF and the test checks the PDF's text with
 * PdfPig. The other two tests give ReportProvider a file that is not XML and one whose root is not
 * a report, and each expects no sections and one logged error.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Preview;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Tests;
using Syrofen.Reporting.Presentation.Forms.Manager;
using Syrofen.Reporting.Presentation.Forms.Support;
using Syrofen.Reporting.Presentation.XtraReports;
using Syrofen.Support.Support;
using UglyToad.PdfPig;
using Xunit;

namespace Syrofen.Reporting.Tests
{
    /// <summary>
    /// Custom reports of a model with two conduits: the definition is written by the report
    /// editor's writer, read back, and built, previewed and exported by the report builder as the
    /// program's custom report action runs it.
    /// </summary>
    public class ReportJobTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for every test, so each test works in its own
        /// ConduitProject, which Dispose releases afterwards.
        /// </summary>
        private readonly ConduitProject m_conduits = new ConduitProject();

        public void Dispose()
        {
            m_conduits.Dispose();
        }

        [Fact]
        public void DefinitionWrittenByTheEditorIsReadBackAndItsReportPreviewedAndExported()
        {
            Syrofen.Framework.Tests.TestProject project = m_conduits.Project;

            // The editor's model of the definition: a title, then the scenario's FlexTable and summary.
            ReportDefinitionElement definition = new ReportDefinitionElement(project) { Title = "Conduit Report" };
            definition.Sections.Add(new SectionTitleSectionElement(definition, project) { Title = "Conduits" });
            // The scenario section ties the FlexTable and the summary to the active scenario and
            // the project's selection set; the selection set ID is checked again after the read.
            ScenarioSectionElement scenario = new ScenarioSectionElement(definition, project)
            {
                ScenarioID = project.DomainDataSet.ScenarioManager.ActiveScenarioID,
                SelectionSetID = m_conduits.SelectionSetID
            };
            scenario.Sections.Add(new FlexTableSectionElement(scenario, project) { Label = ConduitProject.TableLabel, TableType = (int)FlexTableType.Project });
            scenario.Sections.Add(new ScenarioSummarySectionElement(scenario, project));
            definition.Sections.Add(scenario);
            string file = Path.Combine(m_conduits.Folder, "Conduits.rptx");
            Assert.True(new ReportDefinitionWriter().Write(file, definition));

            // The reader returns an object, so it is cast. Sections come back in the order
            // written: the title at index 0 and the scenario at 1, and inside the scenario the
            // FlexTable and then the summary.
            IReportDefinitionElement read = (IReportDefinitionElement)new ReportDefinitionReader(project).Read(file);
            Assert.Equal("Conduit Report", read.Title);
            Assert.Equal("Conduits", ((SectionTitleSectionElement)read.Sections[0]).Title);
            ScenarioSectionElement readScenario = (ScenarioSectionElement)read.Sections[1];
            Assert.Equal(m_conduits.SelectionSetID, readScenario.SelectionSetID);
            Assert.Equal(ConduitProject.TableLabel, ((FlexTableSectionElement)readScenario.Sections[0]).Label);
            Assert.IsType<ScenarioSummarySectionElement>(readScenario.Sections[1]);

            string pdf = Path.Combine(m_conduits.Folder, "Conduits.pdf");
            // Stays -1 unless the timer found a preview, so the page-count assertion fails if no
            // preview ever showed.
            int pageCount = -1;
            // The 1x1 bitmap's Graphics exists only to lend MeasureString to the builder for
            // sizing text. All four disposables are released before the PDF is read.
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (XRReportBuilder builder = new XRReportBuilder(project, null, graphics.MeasureString, new DrawingSectionFactory(m_conduits.Model)))
            using (Timer timer = new Timer())
            {
                timer.Interval = 200;
                // A Windows Forms timer ticks through the UI message loop, so this handler runs
                // while BuildAndOpenReport keeps that loop going with the preview up. Every 200 ms
                // it looks for a visible preview; on finding one it stops itself, notes the page
                // count, exports to PDF and closes the preview.
                timer.Tick += delegate
                {
                    PrintPreviewFormEx preview = System.Windows.Forms.Application.OpenForms.OfType<PrintPreviewFormEx>().FirstOrDefault(form => form.Visible);
                    if (preview == null)
                        return;
                    timer.Stop();
                    pageCount = preview.PrintControl.PageCount;
                    preview.PrintingSystem.ExportToPdf(pdf);
                    preview.Close();
                };
                timer.Start();
                // The program's test unit mode: the page setup asks nothing about printers.
                TestUnitPermission.Assert();
                // The finally reverts the permission even when the build throws, so test unit mode
                // does not outlast this call.
                try
                {
                    builder.BuildAndOpenReport(file, new ModelSectionFactory(project, new Fake<IQueryReportApplicationState>().Object));
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }
            }

            // The title, the FlexTable rows CO-1 and CO-2 and the scenario summary must all fit on
            // one page. The text of all pages is joined with spaces so it can be searched as one
            // string.
            Assert.Equal(1, pageCount);
            string printed;
            using (PdfDocument document = PdfDocument.Open(pdf))
                printed = string.Join(" ", document.GetPages().Select(page => page.Text));
            Assert.Contains("Conduit Report", printed);
            Assert.Contains("CO-1", printed);
            Assert.Contains("CO-2", printed);
            Assert.Contains("Scenario Summary", printed);
        }

        [Fact]
        public void DefinitionFileThatIsNoXmlGivesNoSectionsAndItsParseErrorIsLogged()
        {
            string file = Path.Combine(m_conduits.Folder, "Broken.rptx");
            File.WriteAllText(file, "title: Conduit Report");

            // The file holds plain text, so reading its sections gives an empty list instead of
            // throwing.
            Assert.Empty(SectionsRead(file));
            // The provider's error is the XML reader's own.
            System.Xml.XmlException parseError = Assert.Throws<System.Xml.XmlException>(() => new System.Xml.XmlDocument().Load(file));
            // Assert.Single needs exactly one logged error, and its message must equal the
            // XmlException message from loading the same file.
            Assert.Equal(parseError.Message, Assert.Single(ErrorLogger.Instance.Errors).Message);
        }

        [Fact]
        public void DefinitionWhoseRootIsNoReportGivesNoSectionsAndItsErrorIsLogged()
        {
            string file = Path.Combine(m_conduits.Folder, "Table.rptx");
            // Well-formed XML, but its root is a flextable element rather than a report
            // definition.
            File.WriteAllText(file, "<flextable label=\"" + ConduitProject.TableLabel + "\" />");

            Assert.Empty(SectionsRead(file));
            Assert.Single(ErrorLogger.Instance.Errors);
        }

        /// <summary>
        /// The sections of the definition in the file, as the report provider reads them.
        /// </summary>
        private System.Collections.Generic.IList<IReportDefinitionSection> SectionsRead(string file)
        {
            // GetReport is called outside the permission; only the read of ReportSections is
            // wrapped, and the finally reverts it once the return value is taken.
            IReportDefinition definition = new ReportProvider(m_conduits.Project, null).GetReport(file);

            // The program's test unit mode: the log is not opened in Notepad.
            TestUnitPermission.Assert();
            try
            {
                return definition.ReportSections;
            }
            finally
            {
                TestUnitPermission.RevertAssert();
            }
        }
    }
}
