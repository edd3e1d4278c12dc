/*
 * Presents a pump definition's maximum operating discharge as an editable, unitized field layered
 * over a stored flow field. Each single read checks the definition type for that id. For the
 * constant power type, the value is derived from the design flow field; otherwise the stored value
 * is returned. Bulk reads, writes and metadata all go to the stored field, and that field's
 * working unit also fixes the unit of the derived value.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    public class MaxOperatingDischargeField : IUnitizedField, IEditField
    {
        private IUnitizedField m_fieldMaxOperatingFlowField;
        private IField m_fieldPumpDefinitionTypeField;
        /// <summary>
        /// Read only on the constant power branch, and only after its working unit has been matched
        /// to the stored field's.
        /// </summary>
        private IUnitizedField m_fieldDesignFlowField;

        public MaxOperatingDischargeField(IUnitizedField maxOperatingFlowField, IField pumpDefinitionTypeField, IUnitizedField designFlowField)
        {
            m_fieldMaxOperatingFlowField = maxOperatingFlowField;
            m_fieldPumpDefinitionTypeField = pumpDefinitionTypeField;
            m_fieldDesignFlowField = designFlowField;
        }

        public double GetDoubleValue(int id)
        {
            if (ComputeValue(id))
            {
                // Twice the design flow, so a design flow of 50 reads as 100. The design flow is
                // read in this field's working unit, so the result carries that unit.
                Syrofen.Support.Units.UnitConversionManager.UnitIndex designUnit = DesignFlow.WorkingUnitIndex;
                // The design flow field's own working unit is swapped for the duration of the
                // read. The finally block puts it back even if the read throws, so other users of
                // that field keep the unit they set.
                DesignFlow.WorkingUnitIndex = MaxOperatingFlow.WorkingUnitIndex;
                try
                {
                    return DesignFlow.GetDoubleValue(id) * 2;
                }
                finally
                {
                    DesignFlow.WorkingUnitIndex = designUnit;
                }
            }
            else
            {
                return MaxOperatingFlow.GetDoubleValue(id);
            }
        }

        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        /// <summary>
        /// Returns stored values unchanged; the doubling for the constant power type is not applied
        /// to bulk reads.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return MaxOperatingFlow.GetValues(ids);
        }

        public IDictionary GetValues()
        {
            return MaxOperatingFlow.GetValues();
        }

        /// <summary>
        /// Edits always reach the stored field, which must implement IEditField for the cast to
        /// succeed. On the constant power branch they do not change what GetDoubleValue returns.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
            ((IEditField)MaxOperatingFlow).SetValues(operation, value);
        }

        public void SetValue(int id, object value)
        {
            ((IEditField)MaxOperatingFlow).SetValue(id, value);
        }

        public int Id
        {
            get { return MaxOperatingFlow.Id; }
        }

        public string Notes
        {
            get { return MaxOperatingFlow.Notes; }
            set { MaxOperatingFlow.Notes = value; }
        }

        public string Category
        {
            get { return MaxOperatingFlow.Category; }
            set { MaxOperatingFlow.Category = value; }
        }

        /// <summary>
        /// Also the unit of the derived value, since GetDoubleValue copies it onto the design flow
        /// field before reading.
        /// </summary>
        public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return MaxOperatingFlow.WorkingUnitIndex; }
            set { MaxOperatingFlow.WorkingUnitIndex = value; }
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return MaxOperatingFlow.StorageUnitIndex; }
        }

        public string Name
        {
            get { return MaxOperatingFlow.Name; }
        }

        public FieldDataType FieldDataType
        {
            get { return MaxOperatingFlow.FieldDataType; }
        }

        public string Label
        {
            get { return MaxOperatingFlow.Label; }
            set { MaxOperatingFlow.Label = value; }
        }

        public object DefaultValue
        {
            get { return ((IEditField)MaxOperatingFlow).DefaultValue; }
        }

        /// <summary>
        /// True only for ConstantPowerType; the type field's value for the id must cast to
        /// PumpDefinitionTypeEnum.
        /// </summary>
        private bool ComputeValue(int id)
        {
            return (PumpDefinitionTypeEnum)PumpDefinitionType.GetValue(id) == PumpDefinitionTypeEnum.ConstantPowerType;
        }

        private IUnitizedField MaxOperatingFlow
        {
            get { return m_fieldMaxOperatingFlowField; }
        }

        private IUnitizedField DesignFlow
        {
            get { return m_fieldDesignFlowField; }
        }

        private IField PumpDefinitionType
        {
            get { return m_fieldPumpDefinitionTypeField; }
        }
    }
}
