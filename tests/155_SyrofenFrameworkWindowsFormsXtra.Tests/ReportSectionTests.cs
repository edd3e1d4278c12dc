/*
 * Report-section checks of two kinds. The first builds a chain of fakes: a licence that allows
 * printing, an application model that hands it out, a project manager and a project. This lets the
 * generic report model open a one-generator report with PDF export turned off, and the preview's
 * command visibility is then checked. The second writes a text file with form feeds and checks
 * which lines a text-file section shows in its rich-text subreport.
 */
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Reports;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Mapping.Tests;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Tests
{
    public class ReportSectionTests
    {
        [Fact]
        public void ReportWithoutPdfExportHidesPdfExportInItsPreview()
        {
            // A project whose licence allows printing, as the profile and network print reports have.
            Fake<ILicensedFeatureSet> licence = new Fake<ILicensedFeatureSet>();
            // Fake.Returns sets up a member by name; the "get_" names address property getters.
            licence.Returns("IsPrintingEnabled", true);
            Fake<IApplicationModel> application = new Fake<IApplicationModel>();
            // The user interface is a fake with no setups of its own.
            application.Returns("get_LicensedFeatureSet", licence.Object)
                .Returns("get_UserInterface", new Fake<IUserInterface>().Object);
            Fake<IProjectManager> projects = new Fake<IProjectManager>();
            projects.Returns("get_ApplicationModel", application.Object);
            Fake<IProject> project = new Fake<IProject>();
            project.Returns("get_ProjectManager", projects.Object);

            ReportGeneratorCollection generators = new ReportGeneratorCollection();
            generators.Add(new XtraReportGenerator("Profile", "Profile", 0, 0));
            // The report model gets the fake project and the single generator; the last two
            // arguments are null.
            XtraGenericReportModel model = new XtraGenericReportModel(project.Object, generators, null, null);
            model.SupportsPDFExport = false;
            try
            {
                // The preview form is closed explicitly before the model is disposed in the
                // finally block.
                model.OpenReport(true);
                PrintingSystem printing = model.XtraReport.PrintingSystem;
                // Only the PDF command is hidden; Print stays visible everywhere, so
                // SupportsPDFExport affects PDF export alone.
                Assert.Equal(CommandVisibility.None, printing.GetCommandVisibility(PrintingSystemCommand.ExportPdf));
                Assert.Equal(CommandVisibility.All, printing.GetCommandVisibility(PrintingSystemCommand.Print));
                printing.PreviewFormEx.Close();
            }
            finally
            {
                model.Dispose();
            }
        }

        [Fact]
        public void TextFileSectionKeepsTheTextOfALineWithAFormFeed()
        {
            // Fixed name in the temp folder, so each run overwrites the previous file.
            string file = Path.Combine(Path.GetTempPath(), "155-rtf-section.txt");
            // Trace: lines are "Conduit summary", form feed + "Page 2…", a lone form feed, and
            // "End", each with CRLF.
            File.WriteAllText(file, "Conduit summary\r\n\fPage 2: P-3 flow 0.42\r\n\f\r\nEnd\r\n");

            XtraReportRTFSection section = new XtraReportRTFSection("Output", "Output", null, file, true, true);
            // No owner is passed; the section writes into a fresh, empty report.
            section.GenerateSection(null, new XtraReport());

            // The section's generated subreport is cast to read the text its rich-text control
            // holds.
            string shown = ((XtraRTFSubreport)section.Section).xrRichText.Text;
            // A leading form feed is dropped but its line's text stays; a line that is only a form
            // feed disappears; the final CRLF leaves one empty last element after splitting.
            Assert.Equal(new[] { "Conduit summary", "Page 2: P-3 flow 0.42", "End", "" },
                shown.Replace("\r\n", "\n").Split('\n'));
        }
    }
}
