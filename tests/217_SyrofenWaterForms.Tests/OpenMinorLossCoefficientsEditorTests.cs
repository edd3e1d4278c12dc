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
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Forms.Components;
using Syrofen.Water.Forms.Support.Actions.Components;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The minor loss coefficients editor action (the one WaterActionFactory hands out) on a water
    /// project: it opens the editor dialog for the given element, and a dialog closed without Yes
    /// gives no selection. Under X (Xvfb).
    /// </summary>
    public class OpenMinorLossCoefficientsEditorTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WaterApplicationModel m_model;

        public OpenMinorLossCoefficientsEditorTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            m_water.Source.BeginSchemaEdit();
            INumericalEngineType engine = m_water.DataSet.DomainDataSetType().NumericalEngineType("EpaNetEngine");
            engine.CalculationAssemblyName = typeof(PlayedWaterEngine).Assembly.GetName().Name;
            engine.CalculationClassName = typeof(PlayedWaterEngine).FullName;
            m_water.Source.EndSchemaEdit();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WaterApplicationModel(m_directory, m_window);
            m_window.Show();
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Minor loss network.wtg"));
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
        public void ActionShowsTheEditorAndAnswersNoSelectionWhenClosedWithoutYes()
        {
            Mock<IQueryGraphicalApplicationState> state = new Mock<IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);

            MinorLossCoefficientEditorForm shown = null;
            EventHandler closeDialog = null;
            closeDialog = (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                    shown = shown ?? form as MinorLossCoefficientEditorForm;
                if (shown == null || !shown.Visible)
                    return;
                System.Windows.Forms.Application.Idle -= closeDialog;
                Timer later = new Timer { Interval = 500 };
                later.Tick += (s, a) =>
                {
                    later.Stop();
                    shown.Close();
                };
                later.Start();
            };
            System.Windows.Forms.Application.Idle += closeDialog;

            int id = new OpenMinorLossCoefficientsEditor(state.Object, 5).Execute();

            Assert.NotNull(shown);
            Assert.Equal(-1, id);
        }
    }
}
