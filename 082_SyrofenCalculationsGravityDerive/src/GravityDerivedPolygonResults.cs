/*
 * Supplies a catchment's unified area for a scenario. The geometry-scaled area is taken from the
 * topology alternative, converted to acres, and the user-entered area from the hydrologic
 * alternative. The hydrologic alternative's use-scaled-area flag chooses between them. The three
 * fields are obtained once at construction and re-pointed at the scenario's alternatives on every
 * request.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.GravityDerived
{
    public class GravityDerivedPolygonResults : GravityDerivedResultRecordDataBrokerBase
    {
        private IField m_ScaledAreaField;
        private IField m_UseScaledAreaField;
        private IField m_UserDefinedAreaField;

        public GravityDerivedPolygonResults(GravityDerivedResultDataConnection resultDataConnection)
            : base(resultDataConnection , "GravityDerivedPolygonResults")
        {
            // Fields are resolved in the constructor, so GetValue can use them without a separate
            // initialization call.
            InitializeFields();
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // This is the only supported field type name, and any other name throws.
            if (fieldTypeName == "GravityDerivedPolygonResults_UnifiedArea")
            {
                return GetUnifiedArea(scenarioID, elementID);
            }

            throw new System.IndexOutOfRangeException();
        }

        /// <summary>
        /// For example, with the flag set and a scaled area of 4.2 acres the result is 4.2. With
        /// the flag clear, the user area is returned in the field's current working unit.
        /// </summary>
        private double GetUnifiedArea(int scenarioID, int elementID)
        {
            int topoAlternativeID = GetAlternativeID(scenarioID, AlternativeType.HMIDataSetTopologyAlternative);
            int hydrologicAlternativeID = GetAlternativeID(scenarioID, AlternativeType.HydrologicAlternative);

            ((IAlternativeField)m_UseScaledAreaField).ActiveAlternativeID = hydrologicAlternativeID;
            ((IAlternativeField)m_UserDefinedAreaField).ActiveAlternativeID = hydrologicAlternativeID;
            ((IAlternativeField)m_ScaledAreaField).ActiveAlternativeID = topoAlternativeID;

            var useScaledArea = (bool)m_UseScaledAreaField.GetValue(elementID);
            if (useScaledArea)
            {
                ((IUnitizedField)m_ScaledAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Acres;
                return (double)m_ScaledAreaField.GetValue(elementID);
            }
            else
            {
                return (double)m_UserDefinedAreaField.GetValue(elementID);
            }
        }

        private void InitializeFields()
        {
            m_ScaledAreaField =
                ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "HMIGeometryScaledArea",
                1,
                22,
                0);

            m_UseScaledAreaField =
                ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Hydrologic_UseScaledArea",
                7,
                6,
                0);

            m_UserDefinedAreaField =
                ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(
                "Hydrologic_Area",
                7,
                6,
                0);
        }
    }
}
