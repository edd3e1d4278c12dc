/*
 * Drives the whole program in a domain of its own through StarterTests.RunProgram. An idle handler
 * waits for the visible main window and then queues one call on it; that call creates a project,
 * adds a circular pipe worksheet, opens the circular pipes tabular report and closes the project,
 * noting the report's title, rows, columns and the windows left. Menu and toolbar items are
 * reached by name through Click, so their positions do not matter, and the check compares what the
 * domain noted.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using Syrofen.FlowMaster.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Xunit;

namespace Syrofen.FlowMaster.Tests
{
    /// <summary>
    /// The program as it starts (as in StarterTests): a circular pipe worksheet made by its button
    /// beside the explorer is listed by Analysis > Tabular Reports > Circular Pipes, through the
    /// factory attribute tables shipped beside the program; File > Close closes the project's
    /// windows with it.
    /// </summary>
    [Collection("The program")]
    public class TabularReportTests
    {
        [Fact]
        public void TabularReportListsTheWorksheetsOfItsTypeAndClosesWithTheProject()
        {
            // Each value the check reads was stored with SetData in the program's domain; a step
            // that never ran leaves its key null, so its assertion fails.
            StarterTests.RunProgram(new CrossAppDomainDelegate(OpenReportWhenShown), (program, exitCode) =>
            {
                Assert.Equal(0, exitCode);
                Assert.Equal("Tabular Report - Circular Pipes (Untitled1.fm8)", program.GetData("report"));
                // Traced through OpenReportAndClose: Count 1 gives "1 row: ", the first row label
                // "Worksheet - 1", then "; columns"; the first kept column adds " Label" and the
                // next ", Diameter".
                Assert.Equal("1 row: Worksheet - 1; columns Label, Diameter", program.GetData("rows"));
                Assert.Equal(0, program.GetData("windowsAfterClose"));
            });
        }

        private static void OpenReportWhenShown()
        {
            Syrofen.Support.Support.TestUnitPermission.Assert();
            AppDomain domain = AppDomain.CurrentDomain;
            // Idle fires on every pass of the program's message loop, so the handler runs many
            // times; only the "started" key keeps the report steps to one run.
            System.Windows.Forms.Application.Idle += (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    // Asked whether to save the project on closing, the user answers No.
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                    {
                        foreach (Control button in form.Controls)
                            if (button is Button && button.Text == "No")
                                form.BeginInvoke(new MethodInvoker(((Button)button).PerformClick));
                        return;
                    }
                    FlowMasterParentForm main = form as FlowMasterParentForm;
                    if (main != null && main.Visible && domain.GetData("started") == null)
                    {
                        domain.SetData("started", true);
                        // A failing step ends the program too (an error in an invoked call reaches
                        // no handler under Mono), so that the test reports it.
                        main.BeginInvoke(new MethodInvoker(() =>
                        {
                            try { OpenReportAndClose(main, domain); }
                            finally { main.Close(); }
                        }));
                        // Returning ends this idle pass; the queued call runs on the main window's
                        // thread after the handler is done.
                        return;
                    }
                }
            };
        }

        private static void OpenReportAndClose(FlowMasterParentForm main, AppDomain domain)
        {
            Click(main, "newProjectToolStripMenuItem");
            Click(main, "worksheetsPipesCircularToolStripMenuItem");
            Click(main, "analysisTabularReportsPipesCircularToolStripMenuItem");
            // The report opened by the last click is the active child window; the cast throws if
            // any other kind of window is active.
            TableEditorForm report = (TableEditorForm)main.ActiveMdiChild;
            domain.SetData("report", report.Text);
            // The table model sits in the form's non-public field m_tablemodel, read by
            // reflection; if that field is absent, GetField returns null and this line throws.
            FlexTableEditorModel table = (FlexTableEditorModel)typeof(TableEditorForm).GetField("m_tablemodel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report);
            string rows = table.Count + " row: " + table.GetRowLabelAt(0) + "; columns";
            // Only the Label column and columns whose label starts with "Diameter" are kept, each
            // cut to its first word. The first kept column follows "columns" after a space, and
            // later ones after a comma.
            foreach (ColumnDefinition column in table.ColumnDefinitions)
                if (column.Label == "Label" || column.Label.StartsWith("Diameter"))
                    rows += (rows.EndsWith("columns") ? " " : ", ") + column.Label.Split(' ')[0];
            domain.SetData("rows", rows);
            Click(main, "fileCloseToolStripMenuItem");
            domain.SetData("windowsAfterClose", main.MdiChildren.Length);
        }

        /// <summary>
        /// Searches the main menu first and then the worksheets toolbar, submenus included, and
        /// clicks the first item with that name. A name found in neither is skipped without error.
        /// UnlicensedWorksheetTests also uses this method.
        /// </summary>
        internal static void Click(FlowMasterParentForm main, string name)
        {
            foreach (ToolStrip strip in new ToolStrip[] { main.MainMenuStrip, (ToolStrip)main.Controls.Find("toolStripWorksheets", true)[0] })
            {
                ToolStripItem item = Find(strip.Items, name);
                if (item != null)
                {
                    item.PerformClick();
                    return;
                }
            }
        }

        /// <summary>
        /// Depth-first search: each item's own name is checked before its drop-down items are
        /// searched. Returns null when no item matches.
        /// </summary>
        private static ToolStripItem Find(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripItem found = item.Name == name ? item : item is ToolStripDropDownItem ? Find(((ToolStripDropDownItem)item).DropDownItems, name) : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
