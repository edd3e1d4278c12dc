/*
 * Builds the hover tooltip for one scenario in the water model's scenario list. The base class
 * holds the scenario, a numeric presentation manager and a delegate that reports whether a project
 * is open. The tooltip override reads the scenario's label and its EPANET engine calculation
 * options, and maps the calculation type to a localized caption. For an extended period run it
 * also formats the run duration through the numeric formatter before filling one of two localized
 * templates.
 */
using System;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Water.Forms.Library;

namespace Syrofen.Water.Forms.Support.Drawing
{
        public class WaterAvailableScenario : AvailableScenarioBase
    {

        #region Constructors
        public WaterAvailableScenario(IScenario scenario, Syrofen.Framework.Manager.NumericPresentationManager npm, IsProjectOpenDelegate projectOpenDelegate)
            : base(scenario, npm, projectOpenDelegate)
        {
            // nop
        }

        #endregion

        #region Overrides

        protected override String GenerateScenarioTooltip()
        {
            // No tooltip is built while no project is open, because every lookup below goes
            // through the scenario manager.
            if (!ProjectOpenDelegate())
            {
                return String.Empty;
            }
            // An id below 1 yields empty text instead of being looked up as a modeling element.
            if (this.Id < 1)
            {
                return String.Empty;
            }

            IField labelField = ScenarioManager.ModelingElementField(StandardModelingElementFieldID.Label);
            string elementLabel = (string)labelField.GetValue(this.Id);
            
            //   Get the scenario from the database
            IScenario tempScenario = (IScenario)ScenarioManager.Element(this.Id);
            //   Get the key to the current Engine Option from the scenario
            int calcOptionsKey = tempScenario.CalculationOptionsID(StandardCalculationOptionFieldName.EpaNetEngine);
            // Both fields are read with calcOptionsKey, the options record this scenario points
            // at, so the results are this scenario's own settings rather than defaults.
            IField timeAnalysisTypeField = ScenarioManager.CalculationOptionsManager(StandardCalculationOptionFieldName.EpaNetEngine).CalculationOptionsField(StandardCalculationOptionFieldName.TimeAnalysisType);
            IField calculationTypeField = ScenarioManager.CalculationOptionsManager(StandardCalculationOptionFieldName.EpaNetEngine).CalculationOptionsField(StandardCalculationOptionFieldName.CalculationType);
            EpaNetEngine_TimeAnalysisTypeEnum timeAnalysisType = (EpaNetEngine_TimeAnalysisTypeEnum)timeAnalysisTypeField.GetValue(calcOptionsKey);
            EpaNetEngine_CalculationTypeEnum calculationType = (EpaNetEngine_CalculationTypeEnum)calculationTypeField.GetValue(calcOptionsKey);

            // Any calculation type not listed in the switch leaves this caption empty, and the
            // template is still filled with the empty caption.
            String sTypeCaption = String.Empty;
            string sTypeValue = String.Empty;
            //  Retrieve the calculationType from the scenario
            switch (calculationType)
            {
                case EpaNetEngine_CalculationTypeEnum.AgeAnalysisType :
                    sTypeCaption = TextManager.Current["calculationtype_ageanalysistype"];
                    break;
                case EpaNetEngine_CalculationTypeEnum.ConstituentAnalysisType: 
                    sTypeCaption = TextManager.Current["calculationtype_constituentanalysistype"]; 
                    break;
                case EpaNetEngine_CalculationTypeEnum.FireFlowType: 
                    sTypeCaption = TextManager.Current["calculationtype_fireflowtype"];
                    break;
                case EpaNetEngine_CalculationTypeEnum.HydraulicsOnlyType: 
                    sTypeCaption = TextManager.Current["calculationtype_hydraulicsonlytype"];
                    break;
                case EpaNetEngine_CalculationTypeEnum.TraceAnalysisType: 
                    sTypeCaption = TextManager.Current["calculationtype_traceanalysistype"];
                    break;
                case  EpaNetEngine_CalculationTypeEnum.FlushingType: 
                    sTypeCaption = TextManager.Current["calculationtype_flushingtype"];
                    break;
                case EpaNetEngine_CalculationTypeEnum.SCADAAnalaysisType :
                    sTypeCaption = TextManager.Current["calculationtype_scadaanalysistype"];
                    break;
                case EpaNetEngine_CalculationTypeEnum.MSXAnalysisType :
                    sTypeCaption = TextManager.Current["calculationtype_msxanalysistype"];
                    break;
            }

            String toolTipComplete = String.Empty;
            string toolTipTimeValue = String.Empty;
            // Retrieve the timeAnalysisType from the scenario
            if (timeAnalysisType == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
            {
                // Get the scenario duration
                IField epsDurationField = Scenario.Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager(StandardCalculationOptionFieldName.EpaNetEngine).CalculationOptionsField("EpsType_Duration");
                // The formatter is picked by the name stored on the duration field's type, so the
                // duration is shown with the same precision and units as elsewhere in the project.
                String numericFormatterName = ((IDomainField)epsDurationField).FieldType.NumericFormatterName;
                Syrofen.Support.Units.NumericFormatter formatter = NumericPresentationManager[numericFormatterName];
                
                // The raw value is tagged with the field's working unit, so the formatter can
                // convert it to its display unit before producing text.
                toolTipTimeValue = formatter.StringFromDoubleUnit(((IUnitizedField)epsDurationField).GetDoubleValue(calcOptionsKey), Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(((IUnitizedField)epsDurationField).WorkingUnitIndex));
                // The display unit label is appended after a space, so a formatted "24" with label
                // "hr" becomes "24 hr".
                toolTipTimeValue = toolTipTimeValue + " " + formatter.DisplayUnit.Label;

                // The extended period template takes three arguments in this order: label,
                // calculation caption, then duration text.
                toolTipComplete = TextManager.Current["ScenarioToolTipEPS", new string[] { elementLabel, sTypeCaption, toolTipTimeValue }];
            }
            else
            {
                // Any time analysis type other than EpsType uses the steady state template, which
                // takes only the label and caption.
                toolTipComplete = TextManager.Current["ScenarioToolTipSS", new string[] { elementLabel, sTypeCaption }];
            }

            return toolTipComplete;
        }

        #endregion
    }
}
