/*
 * Exposes CompareValue as a Real column named "CompareValue" and implements IUnitizedField, so the
 * value can be treated as a quantity with working and storage units. The storage unit is not
 * fixed: the manager sets it through DynamicStorageUnitIndex when reading from storage and reads
 * it back when writing. The manager finds this field by its index in the supported-field list.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.Mapping.Support
{
	public class ColorMappingCompareValueField 
        : ElementListManagerEditFieldBase, IUnitizedField
	{
        private UnitConversionManager.UnitIndex  m_WorkingUnitIndex;
        /// <summary>
        /// Starts as None until the manager sets it. StorageUnitIndex and DynamicStorageUnitIndex
        /// both read this one field.
        /// </summary>
        private UnitConversionManager.UnitIndex  m_StorageUnitIndex = UnitConversionManager.UnitIndex.None;

        public ColorMappingCompareValueField(IElementListManager manager)
            : base(manager)
        {
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return FieldDataType.Real;
            }
        }

        public override string Name
        {
            get
            {
                return "CompareValue";
            }
        }

        public override object DefaultValue
        {
            get
            {
                return true;
            }
        }

        public override object GetValue(int position)
        {
            object element = this.Manager.ElementAt(position);

            return ((ColorMapping)element).CompareValue;
        }

        /// <summary>
        /// As in the exact-value field, strings are ignored and only non-string values replace the
        /// stored CompareValue.
        /// </summary>
        public override void SetValue(int position, object value)
        {
            if (value is string) return;

            object element = this.Manager.ElementAt(position);

            ((ColorMapping)element).CompareValue = value;
        }

        #region IUnitizedField Members

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return m_WorkingUnitIndex;
            }
            set
            {
                m_WorkingUnitIndex = value;
            }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return m_StorageUnitIndex; }
        }

        /// <summary>
        /// Unboxes directly, so CompareValue must hold a boxed double. An int, bool or string
        /// throws InvalidCastException.
        /// </summary>
        public double GetDoubleValue(int position)
        {
            return (double)this.GetValue(position);
        }
        #endregion

        /// <summary>
        /// The only writable path to the storage unit; the IUnitizedField StorageUnitIndex property
        /// is read-only.
        /// </summary>
        public UnitConversionManager.UnitIndex DynamicStorageUnitIndex
        {
            get
            {
                return m_StorageUnitIndex;
            }
            set
            {
                m_StorageUnitIndex = value;
            }
        }
    }
}
