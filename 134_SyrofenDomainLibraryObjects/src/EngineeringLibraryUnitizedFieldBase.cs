/*
 * Adds unit conversion to library fields: values are stored in the field type's storage unit and
 * exposed in a working unit chosen per instance. Reads pass base values through UnitLibrary into
 * the working unit; writes convert to the storage unit before the base class sees them.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.LibraryObjects
{
    public abstract class EngineeringLibraryUnitizedFieldBase : EngineeringLibraryFieldBase, IUnitizedField
    {
        #region IUnitizedField members

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return workingUnitIndex; }
            set { workingUnitIndex = value; }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return FieldType.StorageUnit(); }
        }

        #endregion

        #region UnitizedFieldBase Members

        /// <summary>
        /// Casts the converted object, so anything other than a boxed double throws
        /// InvalidCastException.
        /// </summary>
        public double GetDoubleValue(int elementID)
        {
            return (double) GetValue(elementID);
        }

        public override object GetValue(int elementID)
        {
            return UnitLibrary.GetValueInWorkingUnit(base.GetValue(elementID), this);
        }

        public override void SetValue(int elementID, object value)
        {
            base.SetValue(elementID, UnitLibrary.GetValueInStorageUnit(value, this));
        }

        public override System.Collections.IDictionary GetValues()
        {
            // The base GetValues result must be an IHmIDToDoubleDictionary, otherwise the cast
            // throws.
            return UnitLibrary.GetValuesInWorkingUnit((IHmIDToDoubleDictionary)base.GetValues(), this);
        }

        public override void SetValues(SetValuesOperation operation, object value)
        {
            base.SetValues(operation, UnitLibrary.GetValueInStorageUnit(value, this));
        }

        #endregion

        public EngineeringLibraryUnitizedFieldBase(IEngineeringLibraryDataBroker dataBroker, IFieldType fieldType)
            : base(dataBroker, fieldType)
        {
            // Working unit starts equal to the storage unit, so reads and writes use the stored
            // unit until WorkingUnitIndex is set.
            workingUnitIndex = StorageUnitIndex;
        }

        #region Private Variables

        private UnitConversionManager.UnitIndex workingUnitIndex;

        #endregion
    }
}
