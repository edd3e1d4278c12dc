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
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.Application.Components.LogicalControls;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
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
    /// list is bound to the tab's control set filter. The project's formatters are those of
    /// ControlWizardTests' water project.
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

        [Fact]
        public void TheEditorOpensWithItsControlSetList()
        {
            FieldDefinitionControl controlSets;
            LogicalControlsEditorForm form = OpenEditor(out controlSets);

            Assert.NotNull(form);
            Assert.NotNull(controlSets);
            Assert.NotNull(controlSets.FieldDefinition);
            Assert.True(controlSets.Visible);
            LogicalControlTabPageUserControl controlsTab = Assert.Single(form.Controls.Find("logicalControlTabPageUserControl", true).OfType<LogicalControlTabPageUserControl>());
            Assert.Single(controlsTab.Controls.Find("listViewControlControls", true));
        }

        /// <summary>
        /// The controls toolbar's wizard button opens the control wizard over the editor; its one
        /// row (a pump and the tank, with on and off grades) makes on Create the pair of controls,
        /// which the editor, shown again, lists; the controls report over that list (as the
        /// toolbar's report button makes it) runs and is print-previewed, its rows reading the
        /// controls' summaries in words with the grades entered.
        /// </summary>
        [Fact]
        public void ARuleAddedThroughTheWizardIsListedAndPrintPreviewed()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            int pump = project.DomainDataSet.DomainElementManager(StandardDomainElementTypeID.WaterPump).Add();
            FieldDefinitionControl controlSets;
            LogicalControlsEditorForm form = OpenEditor(out controlSets);
            LogicalControlTabPageUserControl controlsTab = Assert.Single(form.Controls.Find("logicalControlTabPageUserControl", true).OfType<LogicalControlTabPageUserControl>());
            ToolStrip toolbar = (ToolStrip)controlsTab.Controls.Find("toolStripControls", true)[0];

            // A click on the button raises the toolbar's ItemClicked (Mono's PerformClick raises only
            // the button's Click).
            ToolStripItem wizardButton = toolbar.Items.Cast<ToolStripItem>().Single(item => "ControlWizard".Equals(item.Tag));
            typeof(ToolStrip).GetMethod("OnItemClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(toolbar, new object[] { new ToolStripItemClickedEventArgs(wizardButton) });

            ControlWizardForm wizard = Assert.Single(System.Windows.Forms.Application.OpenForms.OfType<ControlWizardForm>());
            Assert.False(form.Visible);
            ControlWizardFormModel wizardModel = (ControlWizardFormModel)wizard.FormModel;
            wizardModel.SetValue("PumpID", pump);
            wizardModel.SetValue("StorageID", m_water.Tank);
            ElementEditorModelBase table = wizardModel.ControlWizardTableModel;
            ((IPositioningFieldDefinition)table.FieldDefinitionNamed("OnRENDATIA")).SetValueAt(0, 110.0);
            ((IPositioningFieldDefinition)table.FieldDefinitionNamed("OffRENDATIA")).SetValueAt(0, 95.0);
            ((ICommitModel)table).Commit();
            ((Button)wizard.Controls.Find("buttonCreate", true)[0]).PerformClick();
            System.Windows.Forms.Application.DoEvents();

            Assert.True(form.Visible);
            ControlListViewEditorModel controls = ((LogicalControlTabPageUserControlModel)controlsTab.UserControlModel).LogicalControlListViewControlModel.ControlListViewEditorModel;
            Assert.Equal(2, controls.Count);
            using (ReportFormModelBase reportForm = ((WaterEditorFormModelFactory)m_model.EditorFormModelFactory).NewLogicalControlReportFormModel(controls, project))
            {
                XtraReportModelBase report = (XtraReportModelBase)reportForm.GenericReport;
                Assert.True(report.RunReport());
                report.OpenReport(true);
                System.Windows.Forms.Application.DoEvents();

                Assert.True(report.XtraReport.PrintingSystem.PreviewFormEx.Visible);
                Assert.True(report.XtraReport.PrintingSystem.Document.Pages.Count > 0);
                // The last row printed, the off control: its summary in words, with the tank's grade.
                Assert.StartsWith("IF T-1 Hydraulic Grade <= 95.00 ft THEN ", ((LogicalControlsXtraReport)report.XtraReport).ControlDescriptionLabel.Text);
                report.XtraReport.PrintingSystem.PreviewFormEx.Close();
            }
        }

        /// <summary>
        /// Opens the editor from WaterActionFactory and waits until, shown, its controls tab has
        /// bound the control set list.
        /// </summary>
        private LogicalControlsEditorForm OpenEditor(out FieldDefinitionControl controlSets)
        {
            Exception failure = null;
            System.Threading.ThreadExceptionEventHandler error = (s, e) => failure = failure ?? e.Exception;
            System.Windows.Forms.Application.ThreadException += error;
            Mock<Syrofen.Drawing.Control.Support.IQueryGraphicalApplicationState> state = new Mock<Syrofen.Drawing.Control.Support.IQueryGraphicalApplicationState>();
            state.Setup(s => s.QueryApplicationModel<IApplicationModel>()).Returns(m_model);
            state.Setup(s => s.QueryCurrentProject<IDomainProject>()).Returns((IDomainProject)m_model.ProjectManager.CurrentProject);
            LogicalControlsEditorForm form = null;
            controlSets = null;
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
            return form;
        }
    }
}
