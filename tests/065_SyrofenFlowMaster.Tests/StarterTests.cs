using System;
using System.Windows.Forms;

using Syrofen.FlowMaster.Forms;
using Xunit;

namespace Syrofen.FlowMaster.Tests
{
    /// <summary>
    /// The program as it starts: Syrofen.FlowMaster.exe (FlowMasterStarter.Main) runs in a domain
    /// of its own, as the launched program; it shows the splash and the main window and runs until
    /// the main window closes, then gives the application's exit code. File > New > Worksheet...
    /// opens CreateWorksheetForm, whose choice becomes the new worksheet's window.
    /// </summary>
    [Collection("The program")]
    public class StarterTests
    {
        [Fact]
        public void ProgramShowsTheMainWindowAndEndsWhenItCloses()
        {
            RunProgram(new CrossAppDomainDelegate(CloseMainWindowWhenShown), (program, exitCode) =>
            {
                Assert.Equal("fmProduct", program.GetData("shownTitleKey"));
                Assert.Equal(true, program.GetData("shownWithoutProject"));
                Assert.Equal("CreateWorksheetForm", program.GetData("dialog"));
                Assert.Equal("TriangularWorksheetForm", program.GetData("worksheetWindow"));
                Assert.Equal(0, exitCode);
            });
        }

        /// <summary>
        /// Runs Syrofen.FlowMaster.exe in a domain of its own, the driver set up in it first, and
        /// hands the domain (with what the driver noted) and the exit code to the check.
        /// </summary>
        internal static void RunProgram(CrossAppDomainDelegate driver, Action<AppDomain, int> check)
        {
            string directory = System.IO.Path.GetDirectoryName(new Uri(typeof(StarterTests).Assembly.CodeBase).LocalPath);
            string exe = System.IO.Path.Combine(directory, "Syrofen.FlowMaster.exe");
            // The program's user options and window settings are this test's own, not those other
            // runs on the machine wrote under the local application data folder.
            string userData = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fm065-userdata-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", userData);
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = directory;
            setup.ConfigurationFile = exe + ".config";
            AppDomain program = AppDomain.CreateDomain("Syrofen.FlowMaster", null, setup);
            try
            {
                program.DoCallBack(driver);
                check(program, program.ExecuteAssembly(exe, new string[0]));
            }
            finally
            {
                AppDomain.Unload(program);
                if (System.IO.Directory.Exists(userData))
                    System.IO.Directory.Delete(userData, true);
            }
        }

        /// <summary>
        /// In the program's domain: once the main window is up (and nothing else holds it), note
        /// what it shows, choose File > New > Worksheet... and, in the dialog it opens, the second
        /// open channel (Triangular Channel) and OK; then close the program, as the user does.
        /// </summary>
        private static void CloseMainWindowWhenShown()
        {
            Syrofen.Support.Support.TestUnitPermission.Assert();
            AppDomain domain = AppDomain.CurrentDomain;
            System.Windows.Forms.Application.Idle += (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    CreateWorksheetForm dialog = form as CreateWorksheetForm;
                    if (dialog != null && dialog.Visible && domain.GetData("dialog") == null)
                    {
                        domain.SetData("dialog", dialog.GetType().Name);
                        ((ListView)dialog.Controls.Find("listViewWorksheets", true)[0]).Items[1].Selected = true;
                        dialog.BeginInvoke(new MethodInvoker(((Button)dialog.AcceptButton).PerformClick));
                        return;
                    }
                    // Asked whether to save the new project on closing, the user answers No.
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible)
                    {
                        foreach (Control button in form.Controls)
                            if (button is Button && button.Text == "No")
                                form.BeginInvoke(new MethodInvoker(((Button)button).PerformClick));
                        return;
                    }
                    FlowMasterParentForm main = form as FlowMasterParentForm;
                    if (main != null && main.Visible && domain.GetData("shownTitleKey") == null)
                    {
                        domain.SetData("shownTitleKey", main.Text == Syrofen.Support.Support.TextManager.Current["fmProduct"] ? "fmProduct" : main.Text);
                        domain.SetData("shownWithoutProject", main.FlowMasterParentFormModel.CurrentProject == null);
                        ToolStripMenuItem fileNew = (ToolStripMenuItem)((ToolStripMenuItem)main.MainMenuStrip.Items[0]).DropDownItems[0];
                        ToolStripItem newWorksheet = fileNew.DropDownItems["newWorksheetToolStripMenuItem"];
                        main.BeginInvoke(new MethodInvoker(() =>
                        {
                            newWorksheet.PerformClick();
                            domain.SetData("worksheetWindow", main.ActiveMdiChild == null ? null : main.ActiveMdiChild.GetType().Name);
                            main.Close();
                        }));
                        return;
                    }
                }
            };
        }
    }
}
