/*
 * Drives the export dialog from a timer inside its own modal loop. About 300 ms after the dialog
 * is shown, the tick reads the formats offered in the export-type combo box, picks the second one
 * and validates so the choice reaches the form model. It then captures the screen if asked and
 * presses Export. ShowDialog returns only once that click has closed the dialog, so the assertions
 * read what the tick stored.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms.Reporting.Forms;
using Xunit;

namespace Syrofen.Framework.Windows.Forms.Reporting.Tests
{
    using Application = System.Windows.Forms.Application;
    using Timer = System.Windows.Forms.Timer;

    /// <summary>
    /// The report export dialog, run under X (Xvfb): the dialog over its form model, a format
    /// picked in its Export Type box and Export pressed, as a report's export command shows it.
    /// When SYROFEN_SCREENSHOTS names a folder, the dialog is captured there.
    /// </summary>
    public class ReportExportDialogTests
    {
        [Fact]
        public void TheDialogOffersTheFormatsAndKeepsThePickedOne()
        {
            ReportExportFormModel formModel = new ReportExportFormModel();
            string[] offered = null;
            DialogResult result;

            using (ReportExportForm dialog = new ReportExportForm(formModel))
            {
                // ShowDialog blocks this thread, so the checks must run from a timer tick inside
                // the dialog's message loop.
                Timer timer = new Timer { Interval = 300 };
                timer.Tick += (s, a) =>
                {
                    timer.Stop();
                    Application.DoEvents();
                    // Find searches all nested controls; Single fails the test unless exactly one
                    // field, and exactly one combo box inside it, match.
                    ComboBox formats = dialog.Controls.Find("fieldDefinitionControlExportType", true).Single()
                        .Controls.OfType<ComboBox>().Single();
                    offered = formats.Items.Cast<object>().Select(formats.GetItemText).ToArray();
                    formats.Focus();
                    // Index 1 is the second offered format, "HTML", and the model is then expected
                    // to hold 1 as its export type.
                    formats.SelectedIndex = 1;
                    // Validation pushes the combo box's value into the form model before Export is
                    // pressed.
                    dialog.ValidateChildren();
                    Screenshot("report-export-dialog");
                    ((Button)dialog.Controls.Find("buttonExport", true).Single()).PerformClick();
                };
                timer.Start();
                result = dialog.ShowDialog();
            }

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { "PDF", "HTML", "RTF" }, offered);
            Assert.Equal(1, formModel.ExportElement.ExportType);
        }

        private static void Screenshot(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            // Without the variable no capture is taken and the test runs the same way.
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }
            Application.DoEvents();
            System.Threading.Thread.Sleep(300);
            Application.DoEvents();
            Directory.CreateDirectory(folder);
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
            {
                process.WaitForExit(20000);
            }
        }
    }
}
