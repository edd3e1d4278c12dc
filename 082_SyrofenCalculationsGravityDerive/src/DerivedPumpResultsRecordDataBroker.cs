/*
 * Looks up the pump definition type for pump and variable-speed pump battery elements. The element
 * type decides which physical field holds the reference to a pump definition support element. That
 * reference is read through the scenario's physical alternative, and the PumpDefinitionType field
 * of the support element is returned. Any other field name, element type, missing reference or
 * unknown definition gives NaN.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.GravityDerived
{
    public class DerivedPumpResultsRecordDataBroker : GravityDerivedResultRecordDataBrokerBase
    {
        public DerivedPumpResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "DerivedPumpResults")
        {

        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            if (fieldTypeName == "PumpDefinitionType")
            {
                return GetPumpDefinitionType(elementID, scenarioID);
            }

            return double.NaN;
        }

        #region Private Methods

        private object GetPumpDefinitionType(int elementID, int scenarioID)
        {
            int elementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            string fieldname = string.Empty;

            // Element types without a case leave fieldname empty, which skips straight to the NaN
            // result.
            switch ((DomainElementType)elementTypeID)
            {
                case DomainElementType.PumpElementManager:
                    fieldname = "Physical_PumpDefinitionID";
                    break;
                case DomainElementType.VariableSpeedPumpBatteryElementManager:
                    fieldname = "Physical_VspbDefinition";
                    break;
            }

            if (fieldname != string.Empty)
            {
                // The physical alternative is looked up by the name "Physical" here, not by
                // AlternativeType as in the field lookup below.
                IScenario scenario = ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
                int physAltID = scenario.AlternativeID("Physical");

                IField field = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(fieldname, (int)AlternativeType.PhysicalAlternative, elementTypeID, physAltID);
                // Reads the reference through a ReferenceField wrapper and casts the result to an
                // int ID of the pump definition.
                ReferenceField referenceField = new ReferenceField(field as IEditField);

                int pumpDefinitionID = (int)referenceField.GetValue(elementID);

                // Zero or negative IDs, and IDs no longer in the data set, give NaN instead of a
                // support element lookup.
                if (pumpDefinitionID > 0 && ResultDataConnection.DomainDataSet.Exists(pumpDefinitionID))
                {
                    ISupportElementManager supportElementManager =
                        ResultDataConnection.DomainDataSet.SupportElementManager((int)SupportElementType.IdahoPumpDefinitionElementManager);

                    IField defField = supportElementManager.SupportElementField("PumpDefinitionType");
                    return defField.GetValue(pumpDefinitionID);
                }
            }

            return double.NaN;
        }

        #endregion

    }
}
