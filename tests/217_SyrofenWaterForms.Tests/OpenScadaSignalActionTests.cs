/*
 * Builds a water project whose model database holds a SCADA data source, then runs
 * OpenScadaSignalAction and closes the signals dialog it opens from an Application.Idle handler.
 * The constructor first edits the schema of the ScadaWaterModel source so the "EpaNetEngine"
 * engine type names PlayedWaterEngine as its calculation class. It then closes the source, copies
 * its file into a private temporary folder under the prototype name, and creates a project there
 * through WaterApplicationModel. Execute returns only after the dialog has been closed, so the
 * test's checks run inside a one-shot Timer tick on the dialog's message loop. That tick records
 * the dialog and its tree's root count, optionally takes a screenshot, and closes the dialog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Forms;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Actions.Components;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The water product's SCADA signals action (the one the element editors and the performance
    /// study call) on a water project whose model holds a SCADA database source (189's
    /// ScadaWaterModel). Under X (Xvfb); when SYROFEN_SCREENSHOTS names a folder, the dialog is
    /// captured there.
    /// </summary>
    public class OpenScadaSignalActionTests : IDisposable
    {
        /// <summary>
        /// A fresh folder for each test instance, so runs never share project files; Dispose
        /// deletes it with everything in it.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public OpenScadaSignalActionTests()
        {
            // Paired with RevertAssert, which is the last step of Dispose.
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            // Engine edits are made between BeginSchemaEdit and EndSchemaEdit. The calculation
            // assembly and class name are taken from PlayedWaterEngine's own type, so they are
            // written into the model file that is copied below.
            m_water.Source.BeginSchemaEdit();
            INumericalEngineType engine = m_water.DataSet.DomainDataSetType().NumericalEngineType("EpaNetEngine");
            engine.CalculationAssemblyName = typeof(PlayedWaterEngine).Assembly.GetName().Name;
            engine.CalculationClassName = typeof(PlayedWaterEngine).FullName;
            m_water.Source.EndSchemaEdit();
            // The file name is read while the source is still open; the source is closed before
            // its file is copied.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            // The copy goes into the same folder that is handed to WaterApplicationModel next,
            // under WaterDatabaseFile.PrototypeName.
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Scada network.wtg"));
        }

        /// <summary>
        /// The project is stopped first, while the application model and window still exist. Then
        /// the window and the SCADA model go, and last the folder and the permission assert.
        /// </summary>
        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void ActionShowsTheSignalsDialogOverTheModelsSourceAndReturnsItsId()
        {
            // Only QueryApplicationModel<IApplicationModel> is set up, and it hands out this
            // test's application model; other members keep Moq's defaults.
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);

            ScadaForm shown = null;
            // Starts at -1, so if the timer never read the tree, the final check fails showing -1
            // rather than a plausible count.
            int sources = -1;
            EventHandler closeDialog = null;
            // Execute blocks until the dialog closes, so the test can only act from this handler,
            // which runs each time the UI thread goes idle. The variable is declared null first so
            // the lambda can unsubscribe itself.
            closeDialog = (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    shown = shown ?? form as ScadaForm;
                // Until the dialog exists and is visible, the handler just waits for the next
                // idle.
                if (shown == null || !shown.Visible)
                    return;
                // Unsubscribed before the timer starts, so only one timer is ever created.
                System.Windows.Forms.Application.Idle -= closeDialog;
                // Closed a moment later, once the dialog has painted.
                Timer later = new Timer { Interval = 1000 };
                later.Tick += (s, a) =>
                {
                    // Stopped first, so the tick body runs once even if the screenshot takes
                    // longer than the one-second interval.
                    later.Stop();
                    Capture("217-scada-signals");
                    // Read before Close, while the form model is still live. The test expects
                    // exactly one root here.
                    sources = ((Syrofen.SCADA.Forms.Application.ScadaFormModel)shown.FormModel).ScadaTreeViewControlModel.ScadaTreeModel.GetRootTreeNodeModels().Length;
                    // Closing the dialog is what lets Execute return.
                    shown.Close();
                };
                later.Start();
            };
            System.Windows.Forms.Application.Idle += closeDialog;

            // The action is given 7 and is expected to return that same id once the dialog is
            // closed.
            int id = new OpenScadaSignalAction(state.Object, 7).Execute();

            Assert.Equal(7, id);
            Assert.NotNull(shown);
            Assert.Equal(1, sources);
        }

        private static void Capture(string name)
        {
            // With SYROFEN_SCREENSHOTS unset or empty, no screenshot is taken.
            string folder = Environment.GetEnvironmentVariable("SYROFEN_SCREENSHOTS");
            if (string.IsNullOrEmpty(folder))
                return;
            // Runs the import command with "-window root" to capture the whole X display into
            // folder/name.png, and waits for it to exit before the dialog is read and closed.
            using (Process process = Process.Start(new ProcessStartInfo("import", "-window root \"" + Path.Combine(folder, name + ".png") + "\"") { UseShellExecute = false }))
                process.WaitForExit();
        }
    }
}
