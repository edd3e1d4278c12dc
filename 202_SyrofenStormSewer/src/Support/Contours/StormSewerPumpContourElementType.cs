/*
 * Lets a pump element take part in contouring by swapping in pump result fields when one of three
 * shared result fields is requested, and passing every other field to the pressure node base
 * behaviour unchanged. GetTinPoints gathers points for a given scenario, while GetMinAndMax gives
 * the value range for the active scenario. Both methods test the same three field names, so a
 * mapping added to one must be added to the other or the points and the colour range will
 * disagree. Every substitute field is resolved from the "IdahoPumpResults" group for the numerical
 * engine type of the scenario in use.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Contours
{
    public class StormSewerPumpContourElementType : StormSewerPressureNodeContourElementType
    {
        public StormSewerPumpContourElementType(int elementTypeId, IDomainDataSet domainDataSet) : base(elementTypeId, domainDataSet)
        {
        }

        /// <summary>
        /// Appends this element type's points for domainField to tinPoints; the caller's
        /// fieldValues are used only when the name matches none of the three mapped fields.
        /// </summary>
        public override void GetTinPoints(IDomainField domainField, int scenarioId, IHmIDToDoubleDictionary fieldValues, IHmIDToObjectDictionary selectionSetElementIds, ref IList tinPoints)
        {
            // Names are compared with exact, case-sensitive string equality, so any other spelling
            // reaches the base call at the end.
            if (domainField.Name == "GVFOutfallResults_Flow")
            {
                IDomainField dischargeField = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_ResultDischarge", GetActiveNumericalEngineTypeName(scenarioId), "IdahoPumpResults");
                // Flow values come from the discharge field's own GetValues rather than from
                // fieldValues, which hold values for the requested field, not the pump one.
                base.GetTinPoints(dischargeField, scenarioId, (IHmIDToDoubleDictionary)dischargeField.GetValues(), selectionSetElementIds, ref tinPoints);
                return;
            }
            
            if (domainField.Name == "GVFOutfallResults_HydraulicGradeLine")
            {
                IDomainField intakeGradeField = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_IntakeGrade", GetActiveNumericalEngineTypeName(scenarioId), "IdahoPumpResults");
                IDomainField dischargeGradeField = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_DischargeGrade", GetActiveNumericalEngineTypeName(scenarioId), "IdahoPumpResults");
                // Grade goes through the two-field overload, which takes the intake and discharge
                // fields together instead of a values dictionary.
                base.GetTinPoints(intakeGradeField, dischargeGradeField, scenarioId, selectionSetElementIds, ref tinPoints);
                return;
            }
            
            if (domainField.Name == "PressureJunctionResults_Pressure")
            {
                IDomainField intakePressure = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_IntakePressure", GetActiveNumericalEngineTypeName(scenarioId), "IdahoPumpResults");
                IDomainField dischargePressure = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_DischargePressure", GetActiveNumericalEngineTypeName(scenarioId), "IdahoPumpResults");
                base.GetTinPoints(intakePressure, dischargePressure, scenarioId, selectionSetElementIds, ref tinPoints);
                return;
            }
            
            // Any other field is contoured as for a pressure node, with the caller's values.
            base.GetTinPoints(domainField, scenarioId, fieldValues, selectionSetElementIds, ref tinPoints);
        }

        /// <summary>
        /// Has no scenario parameter, so each substitute field is resolved for the engine type of
        /// the active scenario; the returned bool is whatever the called overload reports.
        /// </summary>
        public override bool GetMinAndMax(IDomainField domainField, out double min, out double max, bool estimate)
        {
            if (domainField.Name == "GVFOutfallResults_Flow")
            {
                IDomainField dischargeField = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_ResultDischarge", GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID), "IdahoPumpResults");
                return base.GetMinAndMax(dischargeField, out min, out max, estimate);
            }
            
            if (domainField.Name == "GVFOutfallResults_HydraulicGradeLine")
            {
                IDomainField intakeGradeField = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_IntakeGrade", GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID), "IdahoPumpResults");
                IDomainField dischargeGradeField = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_DischargeGrade", GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID), "IdahoPumpResults");
                // This unqualified call resolves to the overload that takes an intake and a
                // discharge field, so the range covers both sets of results.
                return GetMinAndMax(intakeGradeField, dischargeGradeField, out min, out max, estimate);
            }
            
            if (domainField.Name == "PressureJunctionResults_Pressure")
            {
                IDomainField intakePressure = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_IntakePressure", GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID), "IdahoPumpResults");
                IDomainField dischargePressure = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_DischargePressure", GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID), "IdahoPumpResults");
                return GetMinAndMax(intakePressure, dischargePressure, out min, out max, estimate);
            }
            
            return base.GetMinAndMax(domainField, out min, out max, estimate);
        }
    }
}
