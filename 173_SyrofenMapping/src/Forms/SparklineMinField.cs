/*
 * Exposes the Min value of each SparklineMinMax element as a real-typed, unit-aware field named
 * "Min". Values are read and written by casting the manager's element at a position. The storage
 * unit starts as None and changes only through DynamicStorageUnitIndex, which
 * SparklinePropertiesEditorModel sets to match its source field.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Mapping.Forms
{
    public class SparklineMinField : ElementListManagerEditFieldBase, IUnitizedField
    {
        UnitConversionManager.UnitIndex m_WorkingUnitIndex;
        /// <summary>
        /// This single backing field serves both StorageUnitIndex and DynamicStorageUnitIndex, so
        /// setting the dynamic one also changes what StorageUnitIndex reports.
        /// </summary>
        UnitConversionManager.UnitIndex m_StorageUnitIndex = UnitConversionManager.UnitIndex.None;

        public SparklineMinField(IElementListManager manager)
            : base(manager) { }


        #region IField Member

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public override string Name
        {
            get { return "Min"; }
        }

        public override object DefaultValue
        {
            get { return 0.0; }
        }

        public override object GetValue(int position)
        {
            object element = Manager.ElementAt(position);
            return ((SparklineMinMax)element).Min;
        }

        /// <summary>
        /// The value must be a boxed double. A boxed int fails the unboxing cast with
        /// InvalidCastException, and so does a non-SparklineMinMax element.
        /// </summary>
        public override void SetValue(int position, object value)
        {
            object element = Manager.ElementAt(position);
            ((SparklineMinMax)element).Min = (double)value;
        }

        #endregion

        #region IUnitizedField Members

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_WorkingUnitIndex; }
            set { m_WorkingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return m_StorageUnitIndex; }
        }

        public UnitConversionManager.UnitIndex DynamicStorageUnitIndex
        {
            get { return m_StorageUnitIndex; }
            set { m_StorageUnitIndex = value; }
        }

        /// <summary>
        /// This returns the element's Min directly. No unit conversion is applied here.
        /// </summary>
        public double GetDoubleValue(int position)
        {
            return (Double)GetValue(position);
        }

        #endregion
    }
}
