/*
 * Fills the CONTROLS section of the SWMM input file from the active scenario's calculation
 * options. InitalizeMapsAndFields must run before BuildSwmmInputSections, because it sets the
 * calculation options ID and the two option fields that the build step reads. When the apply flag
 * is on and a control set is chosen, that set's text is parsed with unit conversion into the
 * model's length unit, and any AdditionalControls lines are then appended. Validate is separate
 * and only raises a user notification when the operational alternative has control rules.
 */
#region Using Directives
using System;
using System.Collections;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.SWMM5.InputBuilder;
using Syrofen.SwmmInputBuilder;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain.StormSewer.Library.SWMMControls;
#endregion

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class ControlSetInputAdapter : GarvivikSupportElementInputAdapter
    {
        private int m_CalcOptionsID;
        private IField m_ApplyControlsField;
        private IField m_ControlSetIDField;
        private IField m_ControlTextField;
        private IField m_ControlUnitField;

        private ArrayList m_AdditionalControls;

        public ControlSetInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, builder)
        {
        }

        public override void BuildSwmmInputSections()
        {
            SwmmControlInputSection section = (SwmmControlInputSection)InputFile.GetSection("CONTROLS");
            string controlText = string.Empty;
            // When this flag is false the set's text is skipped, so only AdditionalControls, if
            // any, reach the section.
            bool applyControls = (bool)m_ApplyControlsField.GetValue(m_CalcOptionsID);
            if (applyControls)
            {
                object controlSetObj = m_ControlSetIDField.GetValue(m_CalcOptionsID);
                if (controlSetObj != null)
                {
                    int controlSetID = (int)controlSetObj;
                    m_ControlTextField = DynamicDomainDataSet.FieldManager.SupportElementField("ControlSet_ControlsText", 6);
                    m_ControlUnitField = DynamicDomainDataSet.FieldManager.SupportElementField("ControlSet_UnitSystem", 6);
                    UnitConversionManager.UnitIndex setUnits = (UnitConversionManager.UnitIndex)m_ControlUnitField.GetValue(controlSetID);
                    // The model's length unit follows the equation coefficient unit system: US
                    // customary gives Feet and any other system gives Meters. The parser converts
                    // the set's stored unit to this one.
                    UnitConversionManager.UnitIndex modelUnits = (InputFile.EquationCoefficientUnitSystem == UnitConversionManager.UnitSystemIndex.UsCustomary) ? UnitConversionManager.UnitIndex.Feet : UnitConversionManager.UnitIndex.Meters;

                    ControlsParser parser = new ControlsParser(setUnits, modelUnits);
                    controlText = (string)m_ControlTextField.GetValue(controlSetID);
                    parser.ParseTextBlock(controlText);
                    // The parsed lines replace the raw text, so the section gets the converted
                    // form rather than what the user typed.
                    controlText = String.Join("\n", parser.ControlLines.ToArray());
                }
            }

            if (AdditionalControls != null)
            {
                string[] additionalControlTextLines = AdditionalControls.ToArray(typeof(string)) as string[];
                string additionalControlText = String.Join("\n", additionalControlTextLines);
                // The two parts are joined even when controlText is empty. For example, an empty
                // control text plus lines "A" and "B" gives "\nA\nB".
                controlText = String.Join("\n", new string[] { controlText, additionalControlText});
            }

            section.ControlsText = controlText;
        }

        /// <summary>
        /// Optional extra control lines supplied by the caller. Null skips appending, and every
        /// element must be a string for the ToArray(typeof(string)) conversion.
        /// </summary>
        public ArrayList AdditionalControls
        {
            get { return m_AdditionalControls; }
            set { m_AdditionalControls = value; }
        }

        protected override int ElementType
        {
            // The same element type value is passed when the ControlSet fields are looked up in
            // BuildSwmmInputSections.
            get { return 6; }
        }

        protected override void InitalizeMapsAndFields()
        {
            int activeScenarioID = DynamicDomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)DynamicDomainDataSet.ScenarioManager.Element(activeScenarioID);
            // The calculation options record and both option fields are resolved by the engine
            // name from DynamicDomainHelper, so they belong to the same engine's options.
            m_CalcOptionsID = scenario.CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(DynamicDomainDataSet));

            m_ApplyControlsField = DynamicDomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DynamicDomainDataSet)).CalculationOptionsField("SwmmCalcOptionsType_ApplySWMMControlSet");
            m_ControlSetIDField = DynamicDomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DynamicDomainDataSet)).CalculationOptionsField("SwmmCalcOptionsType_SwmmControlSetID");
        }

        public void Validate()
        {
            if (HasPressureControls())
            {
                // The message is applied directly with empty arguments, so no element or field is
                // attached to it.
                SwmmValidatorLibrary.Instance[MessageKeys.SwmmInputBuilder_GarvivikMultiPartControlRulesNotFERC].ApplyUserNotificationWithoutValidating(new ValidatorArgs(String.Empty, -1, -1, null, new string[] {}));
            }
        }

        /// <summary>
        /// Reads the control set ID from the active scenario's operational alternative, taking the
        /// scenario from SwmmDataHelper. If an ID is set and exists, the result is true when its
        /// rule count is above zero. If the ID is set but missing, the result is false. If no ID is
        /// set, the result is true when the control element manager holds any element.
        /// </summary>
        private bool HasPressureControls()
        {
            int activeDesignStormID = SwmmDataHelper.Instance.ActiveScenarioID;
            IScenario scenario = DynamicDomainDataSet.ScenarioManager.Element(activeDesignStormID) as IScenario;
            int operationalAlternativeID = scenario.AlternativeID("Operational");
            IField controlIDField = DynamicDomainDataSet.FieldManager.SystemRecordField("Operational_IdahoControlSetID", "Operational");
            int? controlSetID = (int?)controlIDField.GetValue(operationalAlternativeID);
            IField ruleCountField;
            if (controlSetID != null)
            {
                if (DynamicDomainDataSet.Exists(controlSetID.Value))
                {
                    ruleCountField = DynamicDomainDataSet.FieldManager.SupportElementField("LogicalControlCollectionCount", 59);
                    return ((int)ruleCountField.GetValue(controlSetID.Value) > 0);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                ISupportElementManager manager = DynamicDomainDataSet.SupportElementManager((int)SupportElementType.IdahoControlElementManager);
                return (manager.Count > 0);
            }
        }
    }
}
