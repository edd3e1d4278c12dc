/*
 * Imports a historical series of pressure valve settings as overrides. A reading is either a
 * direct pressure or, when isRENDATIASetting is set, a RENDATIA turned into pressure using the
 * node elevation and the liquid specific gravity from the scenario's EpaNetEngine calculation
 * options. Both paths yield psi, which then passes through the inherited TargetTransform. The
 * constructor picks the override attribute from the target element type.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Calculations.Support;

namespace Syrofen.SCADA.Domain.Application.Import
{
    public class OverridesPressureValveSettingImportAction : OverridesUnitizedImportActionBase
    {   
        private const double SPECIFIC_WEIGHT = 0.43367571111111114;

        public OverridesPressureValveSettingImportAction(IDomainDataSet domainDataSet, HistoricalOverrideElementInfo targetElementInfo,
			                         ScadaAdapter scadaAdapter, ISCADAImportTarget scadaImportTarget,
			                         bool ignoreInactiveElements, ImportStatistics importStatistics, bool useQuestionableValues,
                                     double minimumRelativeChange, bool isRENDATIASetting)
            : base(domainDataSet, targetElementInfo, scadaAdapter, scadaImportTarget, ignoreInactiveElements, importStatistics,
                   minimumRelativeChange)
        {
            this.UseQuestionableSignalValues = useQuestionableValues;
            this.ConvertFromRendatiaToPressure = isRENDATIASetting;
            InitializeControlOverrideAttribute();
        }

        #region ImportActionBase Members

        protected override bool IsActionValidForContext()
        {
            return true;
        }

        protected override bool TransformRawValue(double rawValue, int signalID, out double value)
        {
            double dstValue = 0.0;
            // A hydraulic grade reading becomes pressure as (RENDATIA - elevation) * specific gravity *
            // SPECIFIC_WEIGHT, with RENDATIA and elevation in feet and the result in psi. Example: RENDATIA
            // 150 ft, elevation 100 ft, gravity 1.0 gives 50 * 0.4337 ≈ 21.7 psi.
            if (ConvertFromRendatiaToPressure)
            {
                // The elevation comes from the physical alternative this scenario uses, looked up
                // for the target element's type and read for its ID.
                int nodeAlternativeID = Scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
                IUnitizedField elevationField = DomainDataSet.AlternativeManager((int)AlternativeType.PhysicalAlternative).AlternativeField(
                    "Physical_NodeElevation", TargetElementInfo.TargetElementTypeID, nodeAlternativeID) as IUnitizedField;
                // Elevation is read in feet so it matches the RENDATIA converted to feet.
                elevationField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
                double baseElevation = (double)elevationField.GetValue(TargetElementInfo.TargetElementID);
                UnitConversionManager.UnitIndex scadaUnitsForResultant = UnitConversionManager.UnitIndex.Feet;
                // The raw RENDATIA is converted from the unit in its
                // ScadaUnit_HydraulicGradeSetting field into feet, so it can be subtracted from
                // the elevation directly.
                double scadaRENDATIA = UnitConverter.ConvertFromScadaUnitToTargetUnit(DomainDataSet, signalID, ScadaUnitFieldName, rawValue, scadaUnitsForResultant);
                double currentSpecificGravity = GetCurrentSpecificGravity();
                double multiplier = currentSpecificGravity * SPECIFIC_WEIGHT;
                dstValue = (scadaRENDATIA - baseElevation) * multiplier;
            }
            else
            {
                // A direct pressure reading is converted to psi, the same unit the RENDATIA path
                // produces.
                UnitConversionManager.UnitIndex scadaUnitsForResultant = UnitConversionManager.UnitIndex.PSI;
                // The same unit field name serves here, so a direct pressure signal also takes its
                // source unit from ScadaUnit_HydraulicGradeSetting.
                dstValue = UnitConverter.ConvertFromScadaUnitToTargetUnit(DomainDataSet, signalID, ScadaUnitFieldName, rawValue, scadaUnitsForResultant);
            }
            // The transform is applied to the psi value in both branches; the target field's unit
            // is not consulted.
            value = TargetTransform.TransformValue(dstValue);

            return true;
        }

        #endregion

        #region Protected Properties

        protected override string ScadaUnitFieldName { get { return "ScadaUnit_HydraulicGradeSetting"; } }
        #endregion

        #region Private Methods

        private double GetCurrentSpecificGravity()
        {
            // Reads the liquid specific gravity as a double from the EpaNetEngine calculation
            // options alternative of this scenario; this happens again for every RENDATIA reading.
            int calcOptionsAlternativeID = Scenario.CalculationOptionsID("EpaNetEngine");
            return ((IUnitizedField)DomainDataSet.ScenarioManager.CalculationOptionsManager("EpaNetEngine").CalculationOptionsField(
                "EpaNetEngine_LiquidSpecificGravity")).GetDoubleValue(calcOptionsAlternativeID);
        }
        #endregion

        /// <summary>
        /// Type ID 64 writes PressureReductionSetting and 65 PressureSustainSetting. Any other type
        /// adds a warning notification and leaves ControlOverridesAttribute at its default value.
        /// </summary>
        private void InitializeControlOverrideAttribute()
        {
            switch (this.TargetElementInfo.TargetElementTypeID)
            {
                case 64:
                    this.ControlOverridesAttribute = ControlOverridesAttribute.PressureReductionSetting;
                    break;
                case 65:
                    this.ControlOverridesAttribute = ControlOverridesAttribute.PressureSustainSetting;
                    break;
                default:
                    AddUserNotification("Invalid Target Attribute", Syrofen.Support.User.NotificationLevel.Warning);
                    break;
            }
        }

        /// <summary>
        /// True when readings are RENDATIA values to convert; false when they are already
        /// pressures.
        /// </summary>
        private bool ConvertFromRendatiaToPressure { get; set; }
    }
}
