/*
 * Builds the logical-control editor models directly, with no form opened, on a new SQLite project
 * made from a copy of the SCADA water model's database, and checks what they write and read back.
 * Each fact either fills rows through the list-view editor models' AddNew and SetField, or writes
 * straight through the support element managers, then reads the result from a manager or from a
 * computed summary field. The constructor's order matters: the connection type is set, the water
 * model's file is closed and copied in under the prototype name, and only then are the application
 * model and project created. Dispose stops the project before deleting the directory that holds
 * it.
 */
using System;
using System.IO;
using Moq;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.SCADA.Domain.Application.Tests;
using Syrofen.SCADA.Forms.Tests;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
using Xunit;

namespace Syrofen.Water.Forms.Tests
{
    /// <summary>
    /// The logical controls editor's models on a water project (138's water model, with 189's
    /// tank): a condition on the tank's grade and an action on a pump, made and filled in as the
    /// editor's condition and action tabs do (AddNew, then SetField per edited field), joined in a
    /// control on the controls tab, whose summary then reads back as IF condition THEN action.
    /// </summary>
    public class LogicalControlsEditorModelTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance gives each test its own directory for the prototype copy
        /// and the project file; Dispose deletes it recursively.
        /// </summary>
        private readonly string m_directory = Path.Combine(Path.GetTempPath(), "217-logical-controls-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Passed to the application model as its window; nothing in this file shows it.
        /// </summary>
        private readonly SyrofenForm m_window = new SyrofenForm { Text = "Water" };
        private readonly ScadaWaterModel m_water;
        private readonly WizardWaterApplicationModel m_model;

        public LogicalControlsEditorModelTests()
        {
            // Paired with RevertAssert as the last step of Dispose.
            TestUnitPermission.Assert();
            Directory.CreateDirectory(m_directory);
            // Set first, before anything below opens a data source.
            DomainApplicationModel.SetDataSourceConnectionType(ConnectionType.Sqlite);
            m_water = new ScadaWaterModel();
            // The file name is read while the source is still open; the source is then closed
            // before File.Copy duplicates that file into the test directory.
            string modelFile = (string)m_water.Source.GetConnectionProperty(ConnectionProperty.FileName);
            m_water.Source.Close();
            File.Copy(modelFile, Path.Combine(m_directory, WaterDatabaseFile.PrototypeName));
            // Constructed only after the prototype copy exists in the directory it is given.
            m_model = new WizardWaterApplicationModel(m_directory, m_window);
            // The project file sits in the test directory too, so Dispose's recursive delete
            // removes it along with the prototype copy.
            m_model.ProjectManager.CreateProject(Path.Combine(m_directory, "Controls network.wtg"));
        }

        public void Dispose()
        {
            ((ProjectManagerBase)m_model.ProjectManager).HandleApplicationStopped(ProjectProperties.Default);
            // The project is stopped before the window is closed and the water model disposed, and
            // the directory is deleted only after all three.
            m_window.Close();
            m_water.Dispose();
            Directory.Delete(m_directory, true);
            TestUnitPermission.RevertAssert();
        }

        [Fact]
        public void AControlWithAConditionAndAnActionReadsBackAsIfConditionThenAction()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IProject projectSettings = project;
            IDomainDataSet dataSet = project.DomainDataSet;
            // A bare pump element; only its id is used, as the action's element.
            int pump = dataSet.DomainElementManager(StandardDomainElementTypeID.WaterPump).Add();

            // As WaterEditorModelFactory builds them for the editor's three tabs.
            ControlConditionListViewEditorModel conditions = new ControlConditionListViewEditorModel(
                dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Condition), projectSettings.NumericPresentationManager,
                m_model.SupportElementEventChannel, m_model.DomainElementEventChannel, projectSettings.UndoManager, project,
                m_model.FeatureManager, m_model, m_model.ProjectManager);
            // Unlike the condition and control models, the action model also takes a name string
            // first. All three get managers from the same data set, so the ids one model makes can
            // be stored in another's fields.
            ControlActionListViewEditorModel actions = new ControlActionListViewEditorModel("ControlActionListViewControlModel",
                dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Action), projectSettings.NumericPresentationManager,
                m_model.SupportElementEventChannel, m_model.DomainElementEventChannel, projectSettings.UndoManager, project,
                m_model.FeatureManager, m_model, m_model.ProjectManager);
            ControlListViewEditorModel controls = new ControlListViewEditorModel(
                dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Control), projectSettings.NumericPresentationManager,
                m_model.SupportElementEventChannel, m_model.DomainElementEventChannel, projectSettings.UndoManager, project,
                m_model.FeatureManager, m_model, m_model.ProjectManager);

            // AddNew returns the new row's position; making it current is what lets ElementId and
            // the SetField calls below act on that row.
            conditions.Position = conditions.AddNew();
            int condition = conditions.ElementId;
            // The condition type is set before the ElementType_ fields that follow.
            conditions.SetField("SimpleConditionType", (int)SimpleConditionTypeEnum.ElementType);
            conditions.SetField("ElementType_Element", m_water.Tank);
            // The element list read again, as the element combo does, records the element's kind.
            ((IChoiceFieldDefinition)conditions.FieldDefinitionNamed("ElementType_Element")).GetChoicesAt(conditions.Position);
            conditions.SetField("TankAttribute", (int)TankAttributeEnum.TankHydraulicGradeType);
            // With this operator and 110.0, the condition is the tank's hydraulic grade greater
            // than or equal to 110.0.
            conditions.SetField("CompareOperator", (int)CompareOperatorEnum.GreaterThanEqualType);
            conditions.SetField("ElementType_HydraulicGrade", 110.0);

            actions.Position = actions.AddNew();
            int action = actions.ElementId;
            actions.SetField("SimpleActionType_Element", pump);
            actions.SetField("PumpAttribute", (int)PumpAttributeEnum.ActionPumpStatusType);
            // The status is written as the int 0.
            actions.SetField("ActionPumpStatus", 0);

            controls.Position = controls.AddNew();
            int control = controls.ElementId;
            // The control holds the condition and action by their element ids, not by rows or
            // positions in the other models.
            controls.SetField("IdahoControl_ControlCondition", condition);
            controls.SetField("IdahoControl_ControlAction", action);

            ISupportElementManager controlManager = dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Control);
            // Read back through the control manager rather than the editor model, so this checks
            // that SetField reached the data set.
            Assert.Equal(condition, (int)controlManager.SupportElementField("IdahoControl_ControlCondition").GetValue(control));
            Assert.Equal(action, (int)controlManager.SupportElementField("IdahoControl_ControlAction").GetValue(control));

            // The summary is a computed field read by the control's id, not by the model's
            // position.
            string text = Convert.ToString(((IDomainFieldDefinition)controls.FieldDefinitionNamed("LogicalControlSummaryField")).GetValue(control));
            // The condition names the tank by its label; the string table gives the IF/THEN form.
            Assert.StartsWith("IF T-1 ", text);
            // Only the IF prefix with the tank's label and the THEN separator are checked, so the
            // wording of the attribute, operator and action is not pinned here.
            Assert.Contains(" THEN ", text);
        }

        [Fact]
        public void APartialCopyOfAControlKeepsTheLabelsOfTheConditionAndActionItShares()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IProject projectSettings = project;
            IDomainDataSet dataSet = project.DomainDataSet;
            ISupportElementManager conditionManager = dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Condition);
            ISupportElementManager actionManager = dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Action);
            // The condition and action are added straight through their managers, with no editor
            // models; only their labels are set.
            int condition = conditionManager.Add(), action = actionManager.Add();
            ((IEditField)conditionManager.ModelingElementField("Label")).SetValue(condition, "Tank high");
            ((IEditField)actionManager.ModelingElementField("Label")).SetValue(action, "Pump off");

            // Only the controls model is built in this test.
            ControlListViewEditorModel controls = new ControlListViewEditorModel(
                dataSet.SupportElementManager(StandardDomainSupportElementTypeID.Control), projectSettings.NumericPresentationManager,
                m_model.SupportElementEventChannel, m_model.DomainElementEventChannel, projectSettings.UndoManager, project,
                m_model.FeatureManager, m_model, m_model.ProjectManager);
            controls.Position = controls.AddNew();
            int control = controls.ElementId;
            controls.SetField("IdahoControl_ControlCondition", condition);
            controls.SetField("IdahoControl_ControlAction", action);

            // The copy is made from the control's id. The assertions look only at the labels of
            // the condition and action that the original control points to, not at the copy.
            controls.CopyPartial(control);

            Assert.Equal("Tank high", (string)conditionManager.ModelingElementField("Label").GetValue(condition));
            Assert.Equal("Pump off", (string)actionManager.ModelingElementField("Label").GetValue(action));
        }

        [Fact]
        public void ACompositeActionListsAChildActionWithNoElementAsNone()
        {
            IDomainProject project = (IDomainProject)m_model.ProjectManager.CurrentProject;
            IProject projectSettings = project;
            ISupportElementManager actionManager = project.DomainDataSet.SupportElementManager(StandardDomainSupportElementTypeID.Action);
            // A simple action with no element yet, whose description is the editor's default template.
            int child = actionManager.Add();
            ((IEditField)actionManager.SupportElementField("IdahoControlAction_Description")).SetValue(child, "{\"%e\" %a %o %v %u}");
            // A composite action listing it.
            int composite = actionManager.Add();
            ((IEditField)actionManager.SupportElementField("ControlActionType")).SetValue(composite, (int)ControlActionTypeEnum.CompositeActionType);
            // The collection field's value is a list manager of rows. A row is added and its child
            // action field set, then the manager is written back to the composite so that it holds
            // the row.
            IEditField collection = (IEditField)actionManager.SupportElementField("ActionCollection");
            ICollectionFieldListManager rows = (ICollectionFieldListManager)collection.GetValue(composite);
            int row = rows.Add();
            ((IEditField)rows.Field("ActionCollection_ControlAction")).SetValue(row, child);
            collection.SetValue(composite, rows);

            // Built after all the data exists, over the same action manager the rows were written
            // through.
            ControlActionListViewEditorModel actions = new ControlActionListViewEditorModel("ControlActionListViewControlModel",
                actionManager, projectSettings.NumericPresentationManager,
                m_model.SupportElementEventChannel, m_model.DomainElementEventChannel, projectSettings.UndoManager, project,
                m_model.FeatureManager, m_model, m_model.ProjectManager);

            Assert.Equal("<none>", Convert.ToString(((IDomainFieldDefinition)actions.FieldDefinitionNamed("ControlActionSummaryField")).GetValue(composite)));
        }
    }
}
