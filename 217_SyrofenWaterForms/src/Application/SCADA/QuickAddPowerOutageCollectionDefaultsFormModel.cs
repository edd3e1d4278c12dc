/*
 * Model for a defaults form used when quick-adding power outage rows. On construction it writes a
 * set of named default values into the fields of the element being edited, and later it can write
 * a chosen start date and time into the same element. It also checks whether the active scenario
 * runs in a live SCADA mode, and that result configures the start date/time control model it
 * creates. End re-enables the owner window before the base class ends the form.
 */
using System.Collections.Generic;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Application.SCADA
{
    public class QuickAddPowerOutageCollectionDefaultsFormModel : SyrofenFormModel
    {
        public QuickAddPowerOutageCollectionDefaultsFormModel(IApplicationModel applicationModel,
            IDomainElementEditorModel quickAddEditorModel, IDictionary<string, object> defaults)
            : base("QuickAddPowerOutageCollectionDefaultsFormModel", applicationModel)
        {
            // Both properties must be set before SetDefaults runs, because it reads them.
            QuickAddEditorModel = quickAddEditorModel;
            Defaults = defaults;
            SetDefaults();
        }

        public QuickAddStartDateTimeUserControlModel NewQuickAddStartDateTimeUserControlModel()
        {
            bool isLive = GetIsLive();
            // The live flag and its negation go in as the second and third arguments, so exactly
            // one of them is true. In Live mode, for example, the call is (model, true, false).
            return new QuickAddStartDateTimeUserControlModel(DomainApplicationModel, isLive, !isLive);
        }

        public void SetStartDateTime(System.DateTime startDate, System.DateTime startTime)
        {
            IDomainFieldDefinition dateFieldDefinition = QuickAddEditorModel.FieldDefinitionNamed(
                "PowerOutageCollection_StartDate") as IDomainFieldDefinition;
            IDomainFieldDefinition timeFieldDefinition = QuickAddEditorModel.FieldDefinitionNamed(
                "PowerOutageCollection_StartTime") as IDomainFieldDefinition;

            // Both fields must resolve; if either name is missing, neither value is written. Date
            // and time are stored as separate DateTime values on the element.
            if (dateFieldDefinition != null && timeFieldDefinition != null)
            {
                dateFieldDefinition.SetValue(QuickAddEditorModel.ElementId, startDate);
                timeFieldDefinition.SetValue(QuickAddEditorModel.ElementId, startTime);
            }
        }

        public override void End()
        {
            // The owner window is enabled only when a user interface exists and the window is
            // currently disabled, and this happens before base.End.
            if (ApplicationModel.UserInterface != null &&
                !FormLibrary.IsWindowEnabled(ApplicationModel.UserInterface.OwnerWindow))
            {
                FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
            }

            base.End();
        }

        public IDomainElementEditorModel QuickAddEditorModel { get; private set; }

        /// <summary>
        /// Each key is a field name. Keys with no matching IDomainFieldDefinition are skipped
        /// silently. Defaults must not be null, since it is enumerated directly.
        /// </summary>
        private void SetDefaults()
        {
            foreach (var kvp in Defaults)
            {
                var fieldDefiniton =
                    QuickAddEditorModel.FieldDefinitionNamed(kvp.Key) as IDomainFieldDefinition;

                if (fieldDefiniton != null)
                {
                    fieldDefiniton.SetValue(QuickAddEditorModel.ElementId, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Walks from the current project to the active scenario, takes that scenario's
        /// EpaNetEngine calculation options id, and reads the SCADASimulationMode field for that
        /// id. Only Live and LiveAuto count as live; any other mode returns false.
        /// </summary>
        private bool GetIsLive()
        {
            IDomainProject domainProject = base.DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            IScenario currentScenario =
                domainProject.DomainDataSet.ScenarioManager.Element(
                    domainProject.DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            int engineID = currentScenario.CalculationOptionsID("EpaNetEngine");
            ICalculationOptionsManager calcOptionManager =
                domainProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(
                    "EpaNetEngine");
            IField simulationModeField = calcOptionManager.CalculationOptionsField(
                "SCADASimulationMode");
            int simMode = (int) simulationModeField.GetValue(engineID);

            return (simMode == (int) SCADASimulationModeType.Live) ||
                   (simMode == (int) SCADASimulationModeType.LiveAuto);
        }

        private IDictionary<string, object> Defaults { get; set; }
    }
}
