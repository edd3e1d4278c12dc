/*
 * Presents a pump definition's maximum operating head as an editable, unitized field layered over
 * a stored head field. A single read returns zero when the id's definition type is the constant
 * power type and the stored value otherwise. Bulk reads, writes and all metadata pass straight to
 * the stored field.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpDefinitions
{
    public class MaxOperatingHeadField : IUnitizedField, IEditField
    {
        IUnitizedField m_fieldMaxOperatingHeadField;
        IField m_fieldPumpDefinitionTypeField;

        public MaxOperatingHeadField(IUnitizedField maxOperatingHead, IField pumpDefinitionTypeField)
        {
            m_fieldMaxOperatingHeadField = maxOperatingHead;
            m_fieldPumpDefinitionTypeField = pumpDefinitionTypeField;
        }

        /// <summary>
        /// For a constant power definition the result is 0.0 whatever is stored; the float literal
        /// widens to exactly zero.
        /// </summary>
        public double GetDoubleValue(int id)
        {
            if(ComputeValue(id))
            {
                return 0.0f;
            }
            else
            {
                return MaxOperatingHead.GetDoubleValue(id);
            }

        }

        public object GetValue(int id)
        {
            return GetDoubleValue(id);
        }

        /// <summary>
        /// Returns the stored values unchanged, so for a constant power definition they can differ
        /// from the zero that GetDoubleValue gives.
        /// </summary>
        public IDictionary GetValues(HmIDCollection ids)
        {
            return MaxOperatingHead.GetValues(ids);
        }

        public IDictionary GetValues()
        {
            return MaxOperatingHead.GetValues();
        }

        /// <summary>
        /// Writes always reach the stored field, which must implement IEditField. Their values show
        /// in single reads once the definition type is no longer constant power.
        /// </summary>
        public void SetValues(SetValuesOperation operation, object value)
        {
            ((IEditField)MaxOperatingHead).SetValues(operation, value);
        }

        public void SetValue(int id, object value)
        {
            ((IEditField)MaxOperatingHead).SetValue(id, value);
        }

        public int Id
        {
            get { return MaxOperatingHead.Id; }
        }

        public string Notes
        {
            get { return MaxOperatingHead.Notes; }
            set { MaxOperatingHead.Notes = value; }
        }

        public string Category
        {
            get { return MaxOperatingHead.Category; }
            set { MaxOperatingHead.Category = value; }
        }

        /// <summary>
        /// Changing the working unit changes it on the shared stored field itself.
        /// </summary>
        public Syrofen.Support.Units.UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return MaxOperatingHead.WorkingUnitIndex; }
            set { MaxOperatingHead.WorkingUnitIndex = value; }
        }

        public Syrofen.Support.Units.UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return MaxOperatingHead.StorageUnitIndex; }
        }

        public string Name
        {
            get { return MaxOperatingHead.Name; }
        }

        public FieldDataType FieldDataType
        {
            get { return MaxOperatingHead.FieldDataType; }
        }

        public string Label
        {
            get { return MaxOperatingHead.Label; }
            set { MaxOperatingHead.Label = value; }
        }

        public object DefaultValue
        {
            get { return ((IEditField)MaxOperatingHead).DefaultValue; }
        }

        /// <summary>
        /// Same test as in MaxOperatingDischargeField: true only for ConstantPowerType, and the
        /// type field's value must cast to PumpDefinitionTypeEnum.
        /// </summary>
        private bool ComputeValue(int id)
        {
            return (PumpDefinitionTypeEnum)PumpDefinitionType.GetValue(id) == PumpDefinitionTypeEnum.ConstantPowerType;
        }

        private IUnitizedField MaxOperatingHead
        {
            get { return m_fieldMaxOperatingHeadField; }
        }

        private IField PumpDefinitionType
        {
            get { return m_fieldPumpDefinitionTypeField; }
        }
    }
}
