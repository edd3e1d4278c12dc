/*
 * Lets a variable speed pump battery take part in contouring by swapping in pump result fields
 * when one of three shared result fields is requested, and passing every other field to the
 * pressure node base behaviour unchanged. GetTinPoints gathers points for the scenario it is
 * given, while GetMinAndMax works on the active scenario. The two methods test the same three
 * names, so a mapping added to one must be added to the other for points and range to agree.
 * Substitute fields come from the "IdahoPumpResults" group for the scenario's numerical engine
 * type.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.Contours
{
    public class StormSewerVariableSpeedPumpBatteryContourElementType : StormSewerPressureNodeContourElementType
    {
        public StormSewerVariableSpeedPumpBatteryContourElementType(int elementTypeId, IDomainDataSet domainDataSet) : base(elementTypeId, domainDataSet)
        {
        }

        /// <summary>
        /// Appends points for domainField to tinPoints; fieldValues are used only when the name
        /// matches none of the three mapped fields.
        /// </summary>
        public override void GetTinPoints(IDomainField domainField, int scenarioId, IHmIDToDoubleDictionary fieldValues, IHmIDToObjectDictionary selectionSetElementIds, ref IList tinPoints)
        {
            // Exact, case-sensitive comparison; any other spelling falls through to the base call.
            if (domainField.Name == "GVFOutfallResults_Flow")
            {
                IDomainField dischargeField = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_ResultDischarge", GetActiveNumericalEngineTypeName(scenarioId), "IdahoPumpResults");
                // Discharge values are fetched for scenarioId, so the points carry results of the
                // scenario being contoured; the caller's fieldValues belong to the requested field
                // and are set aside.
                IHmIDToDoubleDictionary values = GetResultFieldValuesForScenario(dischargeField, scenarioId);
                base.GetTinPoints(dischargeField, scenarioId, values, selectionSetElementIds, ref tinPoints);
                return;
            }
            
            if (domainField.Name == "GVFOutfallResults_HydraulicGradeLine")
            {
                IDomainField intakeGradeField = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_IntakeGrade", GetActiveNumericalEngineTypeName(scenarioId), "IdahoPumpResults");
                IDomainField dischargeGradeField = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_DischargeGrade", GetActiveNumericalEngineTypeName(scenarioId), "IdahoPumpResults");
                // The two-field overload receives intake and discharge grade fields together and
                // needs no values dictionary.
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
            
            // Unmapped fields are contoured as for a pressure node using the caller's values.
            base.GetTinPoints(domainField, scenarioId, fieldValues, selectionSetElementIds, ref tinPoints);
        }

        /// <summary>
        /// Has no scenario parameter, so substitute fields are resolved for the active scenario's
        /// engine type, which may differ from a scenario passed to GetTinPoints.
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
                // Resolves to the overload taking intake and discharge fields, so min and max span
                // both ends of the pump.
                return GetMinAndMax(intakeGradeField, dischargeGradeField, out min, out max, estimate);
            }
            
            if (domainField.Name == "PressureJunctionResults_Pressure")
            {
                IDomainField intakePressure = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_IntakePressure", GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID), "IdahoPumpResults");
                IDomainField dischargePressure = (IDomainField)DomainDataSet.FieldManager.ResultField("IdahoPumpResults_DischargePressure", GetActiveNumericalEngineTypeName(DomainDataSet.ScenarioManager.ActiveScenarioID), "IdahoPumpResults");
                return GetMinAndMax(intakePressure, dischargePressure, out min, out max, estimate);
            }
            
            // Unmapped fields keep the base pressure node range.
            return base.GetMinAndMax(domainField, out min, out max, estimate);
        }
    }
}
