/*
 * Passes support element field values through unit conversion: reads from the base field are
 * converted from the storage unit to the working unit, and writes are converted to the storage
 * unit before they reach the base. UnitLibrary receives this object as the field whose units
 * govern each conversion. The working unit starts out equal to the field type's storage unit, and
 * callers can change it through WorkingUnitIndex.
 */
namespace Syrofen.Domain.ModelingObjects
{
    using System.Collections;
    using Syrofen.Domain.DataObjects;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    public class SupportElementUnitizedFieldBase : SupportElementFieldBase, IUnitizedField
    {
        UnitConversionManager.UnitIndex workingUnitIndex;
        public override object GetValue(int elementID)
        {
            return UnitLibrary.GetValueInWorkingUnit(base.GetValue(elementID), this);
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, UnitLibrary.GetValueInStorageUnit(value, this));
        }

        public override IDictionary GetValues()
        {
            return UnitLibrary.GetValuesInWorkingUnit((IHmIDToDoubleDictionary)base.GetValues(), this);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            base.SetValues(operation, UnitLibrary.GetValueInStorageUnit(value, this));
        }

        public override System.Array GetUniqueValues()
        {
            System.Array uniqueValues = base.GetUniqueValues();

            // Only a double array is converted; any other array type from the base is returned as
            // is.
            if (uniqueValues is double[])
            {
                double[] v = (double[])uniqueValues;
                uniqueValues = UnitLibrary.GetValuesInWorkingUnit(v, this);
            }

            return uniqueValues;
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        { get { return FieldType.StorageUnit(); } }
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return workingUnitIndex; }
            set { workingUnitIndex = value; }
        }

        /// <summary>
        /// Reads straight from the data broker by element ID and this field's Id instead of going
        /// through base.GetValue, then converts the double to the working unit.
        /// </summary>
        public double GetDoubleValue(int elementID)
        {
            return UnitLibrary.GetValueInWorkingUnit(
                SupportElementManagerDataBroker.GetDoubleValue(elementID, Id), this
                );
        }

        public SupportElementUnitizedFieldBase(IDomainDataSet domainDataSet,
                                              IFieldType attributeType,
                                              ISupportElementManagerDataBroker supportElementManagerDataBroker) :
            base(domainDataSet, attributeType, supportElementManagerDataBroker) {
            // Both unit indexes match until a caller sets WorkingUnitIndex.
            workingUnitIndex = StorageUnitIndex;
        }
    }
}
