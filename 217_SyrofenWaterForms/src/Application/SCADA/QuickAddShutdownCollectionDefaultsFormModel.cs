/*
 * Model for a defaults form used when quick-adding shutdown rows. The constructor writes named
 * default values into the fields of the edited element, and the form can later write an isolation
 * start date and time into it. It checks the active scenario's SCADA simulation mode to configure
 * the start date/time control models it creates. End re-enables the owner window before ending
 * through the base class.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Application.SCADA
{
    public class QuickAddShutdownCollectionDefaultsFormModel : SyrofenFormModel
    {
        public QuickAddShutdownCollectionDefaultsFormModel(IApplicationModel applicationModel,
            IDomainElementEditorModel quickAddEditorModel, IDictionary<string, object> defaults)
            : base("QuickAddShutdownCollectionDefaultsFormModel", applicationModel)
        {
            // Assigned before SetDefaults, because that method reads both properties.
            QuickAddEditorModel = quickAddEditorModel;
            Defaults = defaults;
            SetDefaults();
        }

        public QuickAddStartDateTimeUserControlModel NewQuickAddStartDateTimeUserControlModel()
        {
            bool isLive = GetIsLive();
            // Passes the live flag and its negation, so exactly one of the last two arguments is
            // true.
            return new QuickAddStartDateTimeUserControlModel(DomainApplicationModel, isLive, !isLive);
        }

        public QuickAddStartDateTimeUserControlModel NewIsolateQuickAddStartDateTimeUserControlModel()
        {
            bool isLive = GetIsLive();
            // Unlike the plain variant, the third argument here is always true whatever the
            // simulation mode; only the second follows the live flag.
            return new QuickAddStartDateTimeUserControlModel(DomainApplicationModel, isLive, true);
        }

        /// <summary>
        /// Writes date and time as separate DateTime values into the isolation start fields of the
        /// edited element.
        /// </summary>
        public void SetIsolateStartDateTime(System.DateTime startDate, System.DateTime startTime)
        {
            IDomainFieldDefinition dateFieldDefinition = QuickAddEditorModel.FieldDefinitionNamed(
                "ShutdownCollection_IsolationStartDate") as IDomainFieldDefinition;
            IDomainFieldDefinition timeFieldDefinition = QuickAddEditorModel.FieldDefinitionNamed(
                "ShutdownCollection_IsolationStartTime") as IDomainFieldDefinition;

            dateFieldDefinition.SetValue(QuickAddEditorModel.ElementId, startDate);
            timeFieldDefinition.SetValue(QuickAddEditorModel.ElementId, startTime);

        }

        public override void End()
        {
            // The owner window is enabled only when a user interface exists and the window is
            // disabled, and this happens before base.End runs.
            if (ApplicationModel.UserInterface != null &&
                !FormLibrary.IsWindowEnabled(ApplicationModel.UserInterface.OwnerWindow))
            {
                FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
            }

            base.End();
        }

        public IDomainElementEditorModel QuickAddEditorModel { get; private set; }

        /// <summary>
        /// Applies each default whose key names a domain field definition; other keys are skipped.
        /// Defaults must be non-null, because it is enumerated directly.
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
        /// Reads the SCADASimulationMode option of the active scenario's EpaNetEngine calculation
        /// options. Live and LiveAuto give true, and every other mode gives false.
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
