using System;
using System.Windows.Forms;

using Syrofen.FlowMaster.Forms;
using Xunit;

namespace Syrofen.FlowMaster.Tests
{
    /// <summary>
    /// The program as it starts: Syrofen.FlowMaster.exe (FlowMasterStarter.Main) runs in a domain
    /// of its own, as the launched program; it shows the splash and the main window and runs until
    /// the main window closes, then gives the application's exit code.
    /// </summary>
    public class StarterTests
    {
        [Fact]
        public void ProgramShowsTheMainWindowAndEndsWhenItCloses()
        {
            string directory = System.IO.Path.GetDirectoryName(new Uri(typeof(StarterTests).Assembly.CodeBase).LocalPath);
            string exe = System.IO.Path.Combine(directory, "Syrofen.FlowMaster.exe");
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = directory;
            setup.ConfigurationFile = exe + ".config";
            AppDomain program = AppDomain.CreateDomain("Syrofen.FlowMaster", null, setup);
            try
            {
                program.DoCallBack(new CrossAppDomainDelegate(CloseMainWindowWhenShown));

                int exitCode = program.ExecuteAssembly(exe, new string[0]);

                Assert.Equal("fmProduct", program.GetData("shownTitleKey"));
                Assert.Equal(true, program.GetData("shownWithoutProject"));
                Assert.Equal(0, exitCode);
            }
            finally
            {
                AppDomain.Unload(program);
            }
        }

        /// <summary>
        /// In the program's domain: once the main window is up (and nothing else holds it), note
        /// what it shows and close it, as the user closing the program.
        /// </summary>
        private static void CloseMainWindowWhenShown()
        {
            Syrofen.Support.Support.TestUnitPermission.Assert();
            System.Windows.Forms.Application.Idle += (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    FlowMasterParentForm main = form as FlowMasterParentForm;
                    if (main != null && main.Visible && AppDomain.CurrentDomain.GetData("shownTitleKey") == null)
                    {
                        AppDomain.CurrentDomain.SetData("shownTitleKey", main.Text == Syrofen.Support.Support.TextManager.Current["fmProduct"] ? "fmProduct" : main.Text);
                        AppDomain.CurrentDomain.SetData("shownWithoutProject", main.FlowMasterParentFormModel.CurrentProject == null);
                        main.BeginInvoke(new MethodInvoker(main.Close));
                    }
                }
            };
        }
    }
}
