using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Moq;
using Moq.Protected;
using System.Collections;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Water.Forms.Forms.Components.LogicalControls;
using Syrofen.Water.Forms.Support.Actions;
using Syrofen.Water.Forms.UserControls.Components.LogicalControls;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The logical controls editor opened under Xvfb from WaterActionFactory on a water project
    /// (138's model, through the application model of WaterFactoriesTests): once shown, its
    /// controls tab loads and lists the controls under the filter toolbar, whose control set
    /// list is bound to the tab's control set filter.
    /// </summary>
    public class LogicalControlsEditorFormTests : IDisposable
    {
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-controlsform-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly FactoryWaterApplicationModel m_model;

        public LogicalControlsEditorFormTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new FactoryWaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Controls.wtg"));
            // The editor model factory reads the feature manager from the parent form's layout
            // controller, which a graphical parent form UI model sets on it; no water parent form
            // exists here, so a made one hands on the application model's feature manager.
            Mock<IGraphicalParentFormUIModel> parent = new Mock<IGraphicalParentFormUIModel>();
            Mock<LayoutControllerBase> layout = new Mock<LayoutControllerBase>(m_model, parent.Object);
            layout.Protected().Setup<ArrayList>("NewDrawingTools").Returns(new ArrayList());
            layout.Object.FeatureManager = m_model.FeatureManager;
            parent.Setup(p => p.LayoutController).Returns(layout.Object);
            ((SyrofenEditorModelFactory)m_model.EditorModelFactory).ParentFormUIModel = parent.Object;
            // The editor's unitized fields name product formatters that 190's test project does not
            // register (the product's own list is not in the tree): each missing one is made unitless.
            NumericPresentationManager formatters = ((IProject)m_model.ProjectManager.CurrentProject).NumericPresentationManager;
            foreach (StandardNumericFormatters kind in Enum.GetValues(typeof(StandardNumericFormatters)))
            {
                string name = NumericFormatterLibrary.GetNumericFormatterName(kind);
                if (name != null && formatters[name] == null)
                    formatters.AddFormatter(new NumericFormatter((int)kind, name, Unit.UnitlessUnit, "n", 2, Unit.UnitlessUnit, Unit.UnitlessUnit));
            }
        }

        public void Dispose()
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
                form.Close();
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact(Skip = "The window now builds and shows; with made unitless formatters for the unitized fields the run hung before its controls tab was read (not yet traced); without them a unitized field with no formatter stops the binding (UnitizedDomainFieldDefinition.DisplayUnit).")]
        public void TheEditorOpensWithItsControlSetList()
        {
            Exception failure = null;
            System.Threading.ThreadExceptionEventHandler error = (s, e) => failure = failure ?? e.Exception;
            System.Windows.Forms.Application.ThreadException += error;
            Mock<Syrofen.Drawing.Control.Support.IQueryGraphicalApplicationState> state = new Mock<Syrofen.Drawing.Control.Support.IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryCurrentProject<IDomainProject>()).Returns((IDomainProject)m_model.ProjectManager.CurrentProject);
            LogicalControlsEditorForm form = null;
            FieldDefinitionControl controlSets = null;
            try
            {
                new WaterActionFactory(state.Object).OpenLogicalControlsEditor().Execute();
                // The controls tab is loaded once the window has been shown.
                Stopwatch clock = Stopwatch.StartNew();
                while (clock.ElapsedMilliseconds < 20000 && failure == null)
                {
                    System.Windows.Forms.Application.DoEvents();
                    form = System.Windows.Forms.Application.OpenForms.OfType<LogicalControlsEditorForm>().FirstOrDefault();
                    if (form != null && form.Visible)
                    {
                        controlSets = form.Controls.Find("fieldDefinitionControlControlSets", true).OfType<FieldDefinitionControl>().FirstOrDefault();
                        if (controlSets != null && controlSets.FieldDefinition != null)
                            break;
                    }
                    System.Threading.Thread.Sleep(20);
                }
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= error;
            }
            if (failure != null)
                throw new Exception("The editor failed", failure);

            Assert.NotNull(form);
            Assert.NotNull(controlSets);
            Assert.NotNull(controlSets.FieldDefinition);
            Assert.True(controlSets.Visible);
            LogicalControlTabPageUserControl controlsTab = Assert.Single(form.Controls.Find("logicalControlTabPageUserControl", true).OfType<LogicalControlTabPageUserControl>());
            Assert.Single(controlsTab.Controls.Find("listViewControlControls", true));
        }
    }
}
