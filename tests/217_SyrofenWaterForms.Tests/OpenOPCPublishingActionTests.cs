/*
 * Runs the OPC publishing action on a project created from a copy of the SCADA water model, with
 * the main window shown, and checks that the result form blocks that window: it is disabled while
 * the form is open and enabled again once the form closes. A mocked application state hands the
 * action the application model and the current project.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Forms.OPCPublishing;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Support.Actions.Tools;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The water product's results publishing action (WaterActionFactory's
    /// GetOpenSCADAResultsPublishingAction) on a water project whose model holds a SCADA source
    /// (189's ScadaWaterModel). Under X (Xvfb).
    /// </summary>
    public class OpenOPCPublishingActionTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-opc-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public OpenOPCPublishingActionTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            // The main window is shown here, unlike in the other tests, so its Enabled state
            // reflects the publishing form.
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
        public void ActionShowsThePublishingWindowWithTheMainWindowDisabledUntilItCloses()
        {
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            // The action gets the application model and the project only through these two
            // queries.
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryCurrentProject<IProject>()).Returns(m_model.ProjectManager.CurrentProject);

            // Execute must report success. DoEvents then lets the result form be created and
            // shown.
            Assert.True(new OpenOPCPublishingAction(state.Object, null).Execute());
            System.Windows.Forms.Application.DoEvents();

            OPCPublishingResultForm shown = null;
            // The ?? keeps the first OPCPublishingResultForm found and ignores any others.
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
                shown = shown ?? form as OPCPublishingResultForm;
            Assert.NotNull(shown);
            Assert.True(shown.Visible);
            // The main window is disabled while the result form is open.
            Assert.False(m_window.Enabled);

            shown.Close();
            // Checked straight after Close, with no message pumping in between.
            Assert.True(m_window.Enabled);
        }
    }
}
