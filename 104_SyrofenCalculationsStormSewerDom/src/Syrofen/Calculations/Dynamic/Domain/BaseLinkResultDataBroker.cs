/*
 * Supplies a link's length as a single result value, choosing between a user-defined length and a
 * scaled geometry length. GetValue looks up the scenario's geometry and physical alternative IDs.
 * It then lets InitializeFields refresh the cached field handles when the element type or either
 * ID changes. Finally it reads the user-defined flag to decide which length field to read. The
 * scaled length field is given the user-defined field's working unit, so both branches return
 * values in the same units.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.Dynamic.Domain
{
    public class BaseLinkResultDataBroker : ResultRecordDataBrokerBase
    {
        protected const int GetValuesPerformanceThreshold = 500;

        /// <summary>
        /// These alternative type IDs go both to scenario.AlternativeID and to
        /// FieldManager.AlternativeField. The geometry type selects the scaled length field, and
        /// the physical type selects the two user-defined fields.
        /// </summary>
        private const int GeometryAlternativeTypeID = 1;
        private const int PhysicalAlternativeTypeID = 4;

        private IAlternativeField isUserDefinedLengthField;
        private IAlternativeField scaledLengthField;
        private IAlternativeField userDefinedField;

        /// <summary>
        /// These start at -1 so the first call to InitializeFields loads the fields, unless all
        /// three of its inputs are -1.
        /// </summary>
        private int m_intCurrentDomType = -1;
        private int m_intCurrentGeomID = -1;
        private int m_intCurrentPhysID = -1;

        public BaseLinkResultDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "BaseLinkResults")
        {
        }

        public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // No series is produced for this record; callers get null instead of an array.
            return null;
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            var scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
            var geometryAlternativeID = scenario.AlternativeID(GeometryAlternativeTypeID);
            var physicalAlternativeID = scenario.AlternativeID(PhysicalAlternativeTypeID);
            // The field cache is rebuilt when the element type or the scenario's
            // alternative IDs change.
            InitializeFields(ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID), geometryAlternativeID, physicalAlternativeID);

            double length;

            // The flag's value is unboxed as a bool. When it is true the user-defined length is
            // used; otherwise the scaled geometry length is used.
            if ((bool)isUserDefinedLengthField.GetValue(elementID))
            {
                length = ((IUnitizedField)userDefinedField).GetDoubleValue(elementID);
            }
            else
            {
                length = ((IUnitizedField)scaledLengthField).GetDoubleValue(elementID);
            }

            return length;
        }

        /// <summary>
        /// Initializes the fields used to compute a link's length.
        /// </summary>
        /// <param name="domType"></param>
        /// <param name="geomID"></param>
        /// <param name="physID"></param>
        private void InitializeFields(int domType, int geomID, int physID)
        {
            // Field lookups are cached per domain element type and alternatives; consecutive calls for the same
            // type and alternatives reuse them.
            if (domType != m_intCurrentDomType || geomID != m_intCurrentGeomID || physID != m_intCurrentPhysID)
            {
                m_intCurrentDomType = domType;
                m_intCurrentGeomID = geomID;
                m_intCurrentPhysID = physID;

                isUserDefinedLengthField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_IsUserDefinedLength", PhysicalAlternativeTypeID, domType, physID);
                userDefinedField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_UserDefinedLength", PhysicalAlternativeTypeID, domType, physID);
                scaledLengthField = (IAlternativeField)ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("HMIGeometryScaledLength", GeometryAlternativeTypeID, domType, geomID);

                ((IUnitizedField)scaledLengthField).WorkingUnitIndex = ((IUnitizedField)userDefinedField).WorkingUnitIndex;
            }
        }
    }
}
