/*
 * Builds one control with the editor models, prints it through the logical controls report, and
 * checks the modeless preview on screen. The set-up matches the editor model tests, except that it
 * uses the factory application model, whose EditorFormModelFactory is cast to
 * WaterEditorFormModelFactory to reach the report form model. The test builds and commits the
 * rows, makes the report form model inside a using block, runs the report, opens the preview,
 * pumps messages, then checks it and closes it. Dispose closes every form still open except the
 * main window before stopping the project, so a preview left open by a failed assertion does not
 * outlive the test.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Reporting.Application;
using Syrofen.Framework.Windows.Forms.XtraReports.EditorModel;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Syrofen.Water.Forms.UserControls.Components.LogicalControls;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The logical controls report as the editor's controls tab prints it (WaterEditorFormModelFactory's
    /// LogicalControlReportFormModel over the controls list of the editor, then RunReport and the
    /// print preview), under Xvfb on a water project (138's model, with 189's tank) holding one
    /// control IF the tank's grade THEN a pump's status: the preview holds a page whose control
    /// row reads the control's description.
    /// </summary>
    public class LogicalControlsReportTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own GUID-named directory, deleted recursively in Dispose.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-controls-report-" + Guid.NewGuid().ToString("N"));
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        /// <summary>
        /// Needed for its EditorFormModelFactory, which the test casts to
        /// WaterEditorFormModelFactory.
        /// </summary>
        private readonly FactoryWaterApplicationModel m_model;

        public LogicalControlsReportTests()
        {
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            // Set before the water model or the application model is constructed.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            // The source is closed before its database file is copied in as the prototype the
            // application model reads from this directory.
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            m_model = new FactoryWaterApplicationModel(m_directory, m_window);
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Controls report.wtg"));
        }

        public void Dispose()
        {
            // ToArray takes a snapshot of OpenForms before any form is closed, and the main window
            // is left out so it can be closed after the project is stopped.
            foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f != m_window).ToArray())
                form.Close();
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void TheControlsReportPreviewsTheControlsDescription()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IProject projectSettings = project;
            IDomainDataSet dataSet = project.DomainDataSet;
            // A bare pump; only its id is used, as the action's element.
            int pump = dataSet.DomainElementManager(StandardDomainElementTypeID.WaterPump).Add();

            // A condition on the tank's grade and an action on the pump, joined in a control, as the
            // editor's three tabs make them (see LogicalControlsEditorModelTests).
            ControlConditionListViewEditorModel conditions = new ControlConditionListViewEditorModel(
                dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Condition), projectSettings.NumericPresentationManager,
                m_model.SupportElementEventChannel, m_model.DomainElementEventChannel, projectSettings.UndoManager, project,
                m_model.FeatureManager, m_model, m_model.ProjectManager);
            ControlActionListViewEditorModel actions = new ControlActionListViewEditorModel("ControlActionListViewControlModel",
                dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Action), projectSettings.NumericPresentationManager,
                m_model.SupportElementEventChannel, m_model.DomainElementEventChannel, projectSettings.UndoManager, project,
                m_model.FeatureManager, m_model, m_model.ProjectManager);
            ControlListViewEditorModel controls = new ControlListViewEditorModel(
                dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Control), projectSettings.NumericPresentationManager,
                m_model.SupportElementEventChannel, m_model.DomainElementEventChannel, projectSettings.UndoManager, project,
                m_model.FeatureManager, m_model, m_model.ProjectManager);

            // The same condition, action and control as in the editor model tests: tank grade at
            // or above 110.0, and pump status set to 0.
            conditions.Position = conditions.AddNew();
            int condition = conditions.ElementId;
            conditions.SetField("SimpleConditionType", (int)SimpleConditionTypeEnum.ElementType);
            conditions.SetField("ElementType_Element", m_water.Tank);
            ((IChoiceFieldDefinition)conditions.FieldDefinitionNamed("ElementType_Element")).GetChoicesAt(conditions.Position);
            conditions.SetField("TankAttribute", (int)TankAttributeEnum.TankHydraulicGradeType);
            conditions.SetField("CompareOperator", (int)CompareOperatorEnum.GreaterThanEqualType);
            conditions.SetField("ElementType_HydraulicGrade", 110.0);
            actions.Position = actions.AddNew();
            int action = actions.ElementId;
            actions.SetField("SimpleActionType_Element", pump);
            actions.SetField("PumpAttribute", (int)PumpAttributeEnum.ActionPumpStatusType);
            actions.SetField("ActionPumpStatus", 0);
            controls.Position = controls.AddNew();
            int control = controls.ElementId;
            // The control holds the condition and action by id.
            controls.SetField("IdahoControl_ControlCondition", condition);
            controls.SetField("IdahoControl_ControlAction", action);
            // The description typed on the controls tab.
            controls.SetField("IdahoControl_ExpandedDescription", "Pump on at a high tank");
            // The controls model is committed after the description is set and before the report
            // form model is made from it.
            controls.Commit();

            // The using block disposes the report form model even when an assertion inside it
            // fails.
            using (ReportFormModelBase reportForm = ((WaterEditorFormModelFactory)m_model.EditorFormModelFactory).NewLogicalControlReportFormModel(controls, project))
            {
                // Cast to reach RunReport, OpenReport and the underlying XtraReport.
                XtraReportModelBase report = (XtraReportModelBase)reportForm.GenericReport;
                Assert.True(report.RunReport());
                // The print preview, shown modeless as the program leaves it open beside the editor.
                report.OpenReport(true);
                // Pumps the message queue so the preview window has been shown before Visible is
                // checked.
                System.Windows.Forms.Application.DoEvents();

                Assert.True(report.XtraReport.PrintingSystem.PreviewFormEx.Visible);
                // At least one page shows that the document was generated, not just the form
                // opened.
                Assert.True(report.XtraReport.PrintingSystem.Document.Pages.Count > 0);
                // Compared exactly with the typed description, through the report's control
                // description label.
                Assert.Equal("Pump on at a high tank", ((LogicalControlsXtraReport)report.XtraReport).ControlDescriptionLabel.Text);
                // Closed inside the using block, so the preview is gone before the report form
                // model is disposed.
                report.XtraReport.PrintingSystem.PreviewFormEx.Close();
            }
        }
    }
}
