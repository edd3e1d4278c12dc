using System;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects
{
    /// <summary>
    /// This should not be used directly and should only be used for a collection where the items are
    /// stored in a related table.  CollectionStringArrayField is the exception to this rule, since that field
    /// stores all the items into one row.
    /// </summary>
    public abstract class CollectionUnitizedFieldBase : CollectionFieldBase, IUnitizedField
    {
        private UnitConversionManager.UnitIndex workingUnit;

        /// <summary>
        /// The working unit starts as the storage unit and can be changed by the caller; values are
        /// converted between the two on every get and set.
        /// </summary>
        public UnitConversionManager.UnitIndex WorkingUnitIndex { get { return workingUnit; } set { workingUnit = value; } }
        public UnitConversionManager.UnitIndex StorageUnitIndex { get { return FieldType.StorageUnit(); } }

        public override object GetValue(int elementID)
        {
            // The stored value is read in storage units and converted to the working unit before
            // it is returned.
            return UnitLibrary.GetValueInWorkingUnit(base.GetValue(elementID), this);
        }

        public override void SetValue(int elementID, object value)
        {
            // The incoming value is taken to be in working units and is converted to storage units
            // before it is written.
            base.SetValue(elementID, UnitLibrary.GetValueInStorageUnit(value, this));
        }

        public double GetDoubleValue(int id) { return (double)GetValue(id); }

        public CollectionUnitizedFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, DataColumn dataColumn, DataView mainDataView, ICollectionFieldListManager collectionFieldListManager) : base(domainDataSet, fieldType, dataColumn, mainDataView, collectionFieldListManager)
        {
            this.workingUnit = fieldType.StorageUnit();            
        }
                               

        protected override void SetValueImpl(int index, SetValuesOperation operation, object value)
        {
            // The operand is converted from working to storage units before the arithmetic runs,
            // so it must be a double. The working unit is held at the storage unit while the
            // operation runs, so the current value and the result stay in storage units as well.
            double operand = UnitConversionManager.Current.UnitAt(StorageUnitIndex).ConvertFrom((double)value, UnitConversionManager.Current.UnitAt(WorkingUnitIndex));
            UnitConversionManager.UnitIndex savedWorkingUnit = workingUnit;
            workingUnit = StorageUnitIndex;
            try
            {
                base.SetValueImpl(index, operation, operand);
            }
            finally
            {
                workingUnit = savedWorkingUnit;
            }
        }     
    
        public override Array GetUniqueValues()
        {
            Array retVal = base.GetUniqueValues();
            // Only double arrays are converted; other value types are returned as stored.
            if (retVal is double[])
            {
                double[] array = (double[]) retVal;
                retVal = UnitLibrary.GetValuesInWorkingUnit(array, this);
            }
            return retVal;
        }
    }
}
