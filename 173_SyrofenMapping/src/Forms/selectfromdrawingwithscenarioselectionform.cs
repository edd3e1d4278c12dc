/*
 * A pick-from-drawing dialog that also lets the user switch the active scenario while it is open.
 * Each combo box selection makes that scenario current through an undoable action. Closing the
 * form makes the scenario that was active at construction current again.
 */
using System;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using ComboBoxLibrary = Syrofen.Framework.Windows.Forms.Library.ComboBoxLibrary;

namespace Syrofen.Mapping.Forms
{
    public partial class SelectFromDrawingWithScenarioSelectionForm : SelectFromDrawingAssistanceForm
    {
        private ScenarioEventChannel m_scenarioEventChannel;
        private IDomainProject m_project;
        private int m_initialScenarioId;   // This allows us to restore the initial "active scenario" early when we are closing the form.

        public SelectFromDrawingWithScenarioSelectionForm(ISinglePick singlePick, IFeatureManager featureManager, string title, string text, ScenarioEventChannel scenarioEventChannel, IDomainProject project)
            : base(singlePick, featureManager, title, text)
        {
            m_scenarioEventChannel = scenarioEventChannel;
            m_project = project;
            // Captured before InitializeComponent and InitializeVisually run, so the combo box can
            // preselect it and FormClosed can restore it.
            m_initialScenarioId = project.DomainDataSet.ScenarioManager.ActiveScenarioID;

            InitializeComponent();
            InitializeVisually();
        }

        private void InitializeVisually()
        {
            IScenarioManager scenarioManager = m_project.DomainDataSet.ScenarioManager;

            HmIDCollection scenarioIds = scenarioManager.ElementIDs();
            IField labelField = scenarioManager.ModelingElementField("Label");
            ComboboxItem<int> selectedItem = null;
            for (int i = 0; i < scenarioIds.Count; i++)
            {
                int currScenarioId = scenarioIds[i];
                // Each item shows the scenario's Label field and carries its ID. The designer sets
                // the combo box to Sorted, so items appear in label order, not ID order.
                ComboboxItem<int> currItem = new ComboboxItem<int>((string)labelField.GetValue(currScenarioId), currScenarioId);
                comboBoxScenarios.Items.Add(currItem);

                if (currScenarioId == m_initialScenarioId)
                {
                    selectedItem = currItem;
                }
            }

            // Setting the selection raises SelectedIndexChanged, but SetActiveScenario finds the
            // ID already active and does nothing. If the initial ID is not among the element IDs,
            // nothing is preselected.
            if (selectedItem != null)
            {
                comboBoxScenarios.SelectedItem = selectedItem;
            }

            ComboBoxLibrary.UpdateDropDownWidth(comboBoxScenarios);
        }

        private void SetActiveScenario(int newScenarioId)
        {
            // Nothing happens without an event channel or when the scenario is already active.
            // Re-selecting the current item, or closing without a change, is therefore a no-op.
            if (m_scenarioEventChannel != null && newScenarioId != Project.DomainDataSet.ScenarioManager.ActiveScenarioID)
            {
                UndoableScenarioMakeCurrentAction action =
                    new UndoableScenarioMakeCurrentAction(m_project, m_scenarioEventChannel, m_project.DomainDataSet.ScenarioManager, newScenarioId, FeatureManager);

                // The action runs against a new undo manager that is not kept, so this form holds
                // no undo history for the switch.
                action.DoAction(new UndoManager(1));
            }
        }

        private IDomainProject Project
        {
            get { return m_project; }
        }

        private void comboBoxScenarios_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboboxItem<int> selectedItem = (ComboboxItem<int>)comboBoxScenarios.SelectedItem;
            if (selectedItem != null)
            {
                int newScenarioId = selectedItem.Value;
                SetActiveScenario(newScenarioId);
            }
        }

        private void SelectFromDrawingWithScenarioSelectionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Restore the initial active scenario
            SetActiveScenario(m_initialScenarioId);
        }
    }
}
