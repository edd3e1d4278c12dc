using System;
using System.Collections.Generic;
using System.IO;
using Moq;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Adapting;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Domain;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The pump station table and property grid editor models on a water project's pump station
    /// manager (DomainElementType.IdahoPumpStation), built as WaterEditorModelFactory builds them.
    /// </summary>
    public class PumpStationEditorModelTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-pumpstations-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WizardWaterApplicationModel m_model;

        public PumpStationEditorModelTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new WizardWaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Pump stations network.wtg"));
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
        public void TheTableListsThePumpStationsAndTheGridShowsTheOneItIsPointedAt()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IProject settings = (IProject)project;
            IDomainElementManager stations = project.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoPumpStation);
            int first = stations.Add();
            int second = stations.Add();
            ((IEditField)stations.ModelingElementField("Label")).SetValue(first, "PS-1");
            ((IEditField)stations.ModelingElementField("Label")).SetValue(second, "PS-2");
            IGraphicalParentFormUIModel parent = new Mock<IGraphicalParentFormUIModel>().Object;

            IdahoPumpStationTableEditorModel table = new IdahoPumpStationTableEditorModel(stations, settings.NumericPresentationManager,
                m_model.DomainElementEventChannel, settings.UndoManager, project, parent);
            List<int> listed = new List<int>();
            for (int i = 0; i < table.Count; i++)
            {
                listed.Add(table.ElementIdAt(i));
            }
            Assert.Contains(first, listed);
            Assert.Contains(second, listed);
            Assert.NotEmpty(table.ColumnDefinitions);

            IxtavanPumpStationPropertyGridEditorModel grid = new IxtavanPumpStationPropertyGridEditorModel(second, stations,
                settings.NumericPresentationManager, m_model.DomainElementEventChannel, settings.UndoManager, project, parent);
            Assert.Equal("PS-2", grid.ElementLabel);
            grid.UpdateElementID(first);
            Assert.Equal(first, grid.ElementId);
            Assert.Equal("PS-1", grid.ElementLabel);
        }
    }
}
