/*
 * Builds a table report the way the program's table windows do and drives it through the preview.
 * A generator with one collection section over an in-memory pipe table is handed to the generic
 * report model. Text measuring uses a caller-owned Graphics. The preview blocks while it is open,
 * so a Windows Forms timer polls for it, exports the shown document through the preview's own
 * command, reads the page count and closes it. One test checks that a small table fits one page
 * and exports to PDF and text. The other checks that a table too wide for the page continues in
 * further tables that repeat every row.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.Framework.Windows.Forms.XtraReports.Support;
using Syrofen.Support.Support;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.XtraReports.Tests
{
    public class TableReportTests
    {
        /// <summary>
        /// Joins a table to a report the way the program's table windows do: one generator with one
        /// collection section, run and opened by the generic report model.
        /// </summary>
        private static XtraGenericReportModel NewTableReport(PipeTable table, Graphics graphics)
        {
            // The generator and section are both named after the table's Label, "Pipes", which is
            // what the text export later shows as the caption.
            IReportGenerator generator = new XtraReportGenerator(table.Label, table.Label, 0, 0);
            ITableReportSection section = new XtraReportCollectionSection(table.Label, table.Label, generator, table);
            // Section layout flags as the table windows set them; WrapTable is what the wide-table
            // test looks for, as the table continuing in another table.
            section.AddPageBreak = false;
            section.DisplayGroupHeader = true;
            section.UseGroupHeader = true;
            section.UseBorders = true;
            section.UseColumnWidthInCharacters = true;
            section.WrapTable = true;
            generator.ReportSections.Add(section);

            ReportGeneratorCollection generators = new ReportGeneratorCollection();
            generators.Add(generator);
            XtraGenericReportModel model = new XtraGenericReportModel(generators);
            // The model measures text with the given Graphics, so that Graphics must stay alive
            // until the report has run; both tests keep it open around the whole run.
            model.MeasureStringDelegate = graphics.MeasureString;
            return model;
        }

        /// <summary>
        /// Runs the report and, while its preview is open, exports the shown document through the
        /// preview's own commands, then closes it. Returns the page count the preview showed.
        /// </summary>
        private static int RunPreviewAndExport(XtraGenericReportModel model, PrintingSystemCommand command, string path)
        {
            // Stays -1 if no tick ever saw the preview visible.
            int pageCount = -1;
            using (Timer timer = new Timer())
            {
                timer.Interval = 200;
                // A timer tick only runs while RunAndOpenReport is pumping messages, so this
                // handler acts while the preview is up, not after the run returns.
                timer.Tick += delegate
                {
                    PrintPreviewFormEx preview = model.XtraReport.PrintingSystem.PreviewFormEx;
                    // Ticks before the preview shows return without stopping the timer, so polling
                    // continues every 200 ms.
                    if (!preview.Visible)
                        return;
                    // Stopped before exporting so a later tick cannot repeat the export and close.
                    timer.Stop();
                    pageCount = preview.PrintControl.PageCount;
                    // The export command takes the target path as its single argument.
                    preview.PrintControl.ExecCommand(command, new object[] { path });
                    // Closing the preview ends RunAndOpenReport.
                    preview.Close();
                };
                timer.Start();

                // The program's test unit mode: no printer is installed here, so the page setup
                // would otherwise ask the user about it.
                TestUnitPermission.Assert();
                try
                {
                    model.RunAndOpenReport();
                }
                finally
                {
                    TestUnitPermission.RevertAssert();
                }
            }
            return pageCount;
        }

        [Fact]
        public void TableOfMadeRowsIsPreviewedAndExportedToPdf()
        {
            // Three rows of label, diameter and length.
            PipeTable table = new PipeTable(new[] { "Label", "Diameter", "Length" },
                new object[] { "P-1", 0.3, 12.5 },
                new object[] { "P-2", 0.45, 80.0 },
                new object[] { "P-3", 0.6, 7.25 });
            string pdf = Path.Combine(Path.GetTempPath(), "155-table-report.pdf");
            string text = Path.ChangeExtension(pdf, ".txt");
            // File.Delete does not throw for a missing file; clearing old output keeps a previous
            // run's files from passing the checks.
            File.Delete(pdf);
            File.Delete(text);

            // The 1×1 bitmap exists only to give a Graphics for measuring.
            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                XtraGenericReportModel model = NewTableReport(table, graphics);
                try
                {
                    // Three short rows must fit on exactly one page.
                    Assert.Equal(1, RunPreviewAndExport(model, PrintingSystemCommand.ExportPdf, pdf));
                    // After the preview has closed, the same printing system still holds the
                    // document and can export it again as text.
                    model.XtraReport.PrintingSystem.ExportToText(text);
                }
                finally
                {
                    model.Dispose();
                }
            }

            byte[] bytes = File.ReadAllBytes(pdf);
            // Every PDF file starts with the ASCII bytes "%PDF".
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
            string printed = File.ReadAllText(text);
            // Caption, a column heading, a label and a value from the last row must all reach the
            // printed text.
            Assert.Contains("Pipes", printed);
            Assert.Contains("Diameter", printed);
            Assert.Contains("P-3", printed);
            Assert.Contains("7.25", printed);
        }

        [Fact]
        public void TableWiderThanThePageGoesOnInAnotherTableWithEveryRow()
        {
            // Eleven columns: "Label" plus Column1 to Column10.
            string[] names = new string[11];
            names[0] = "Label";
            for (int i = 1; i < names.Length; i++)
                names[i] = "Column" + i;
            object[] row1 = new object[names.Length];
            object[] row2 = new object[names.Length];
            row1[0] = "P-1";
            row2[0] = "P-2";
            for (int i = 1; i < names.Length; i++)
            {
                // Row 1 holds i and row 2 holds i + 0.5 in column i, so the last column holds 10
                // and 10.5.
                row1[i] = (double)i;
                row2[i] = i + 0.5;
            }
            string text = Path.Combine(Path.GetTempPath(), "155-wide-report.txt");
            File.Delete(text);

            using (Bitmap bitmap = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                XtraGenericReportModel model = NewTableReport(new PipeTable(names, row1, row2), graphics);
                try
                {
                    RunPreviewAndExport(model, PrintingSystemCommand.ExportTxt, text);
                }
                finally
                {
                    model.Dispose();
                }
            }

            // The caption, then for each table its headings and both rows; the last column ends
            // the last table.
            string[] lines = File.ReadAllLines(text);
            // One heading line is expected per table the wide table was split into.
            string[] headings = Array.FindAll(lines, line => line.StartsWith("Label") || line.StartsWith("Column"));
            Assert.True(headings.Length > 1, string.Join("\n", lines));
            // One caption line plus three lines per table (heading and two rows); two tables would
            // give 7 lines.
            Assert.Equal(1 + 3 * headings.Length, lines.Length);
            Assert.EndsWith("Column10", headings[headings.Length - 1]);
            // The last line is P-2's row in the last table, ending with column 10's value 10.5.
            Assert.EndsWith("10.5", lines[lines.Length - 1]);
        }
    }
}
