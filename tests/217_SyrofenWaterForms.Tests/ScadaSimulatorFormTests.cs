using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application.SCADA;
using Syrofen.Water.Forms.Forms.SCADA;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The project-scoped SCADA simulator (the one OpenSCADASimulatorAction opens for the products
    /// other than the water ones) over a water project with a SCADA database source: its ribbon's
    /// commands run the form model's. Under X (Xvfb); when SYROFEN_SCREENSHOTS names a folder, the
    /// window is captured there. Left out of the build until the water action factory comes in
    /// (SCADASimulatorFormModel opens results publishing through it).
    /// </summary>
    public class ScadaSimulatorFormTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public ScadaSimulatorFormTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Scada network.wtg"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void RibbonButtonsRunTheSimulatorsCommands()
        {
            Mock<IParentFormUIModel> parent = new Mock<IParentFormUIModel>();
            DockingManagerEventArgs shown = null;
            m_model.ShowDockingManagerRequestedEventChannel.ShowDockingManagerRequested += (sender, e) => shown = e;

            SCADASimulatorForm form = new SCADASimulatorForm(new SCADASimulatorFormModel(m_model, parent.Object));
            form.Show(m_window);
            System.Windows.Forms.Application.DoEvents();
            Capture("217-scada-simulator");

            // The time browser of the home tab asks for the time step results panel of the project.
            ((Button)form.Controls.Find("buttonTimeBrowser", true)[0]).PerformClick();
            // The signals button of the configure tab runs the parent window's SCADA signals command.
            ((TabControl)form.Controls.Find("tabControlRibbon", true)[0]).SelectedIndex = 1;
            System.Windows.Forms.Application.DoEvents();
            ((Button)form.Controls.Find("buttonSCADASignals", true)[0]).PerformClick();
            bool connectShown = form.Controls.Find("ribbonGroupConfigureUnamed", true)[0].Visible;
            form.Close();

            Assert.NotNull(shown);
            Assert.Equal(DockingManagerType.TimeStepResouslts, shown.DockingManagerType);
            Assert.Same(m_model.ProjectManager.CurrentProject, shown.Project);
            parent.Verify(p => p.ExecuteCommand(CommandType.ScadaSignal), Times.Once());
            // The water test application supports no classic SCADA Connect, so its group is hidden.
            Assert.False(connectShown);
        }

        private static void Capture(string name)
        {
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
                return;
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
                process.WaitForExit();
        }
    }
}
