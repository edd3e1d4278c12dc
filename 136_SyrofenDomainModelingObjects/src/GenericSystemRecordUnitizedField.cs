/*
 * Wraps a system record field so callers see values in a chosen working unit while storage keeps
 * the field type's storage unit. Reads convert stored values to the working unit, and writes
 * convert to the storage unit before the base class saves them, so WorkingUnitIndex can change
 * without rewriting stored data.
 */
using System;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
  internal class GenericSystemRecordUnitizedField : SystemRecordFieldBase, IUnitizedField
  {
    #region PrivateMembers

    private UnitConversionManager.UnitIndex workingUnitIndex;

    #endregion

    #region Methods

    public override object GetValue(int alternativeID)
    {
      return UnitLibrary.GetValueInWorkingUnit(base.GetValue(alternativeID), this);
    }

    public override void SetValue(int alternativeID, object value)
    {
      base.SetValue(alternativeID, UnitLibrary.GetValueInStorageUnit(value, this));
    }

    #endregion

    #region IUnitizedField Members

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

    #region IField Members

    public double GetDoubleValue(int elementID)
    {
      // Reads the raw double from the system alternative record broker by element id and this
      // field's id, bypassing base.GetValue, then converts it.
      return UnitLibrary.GetValueInWorkingUnit(SystemAlternativeRecordDataBroker.GetDoubleValue(elementID, Id), this);
    }

    /// <summary>
    /// Only a double array is converted; arrays of any other element type come back exactly as the
    /// base class returned them.
    /// </summary>
    public override Array GetUniqueValues()
    {
      Array result = base.GetUniqueValues();

      if (result is double[])
      {
        double[] temp = (double[])result;

        result = UnitLibrary.GetValuesInWorkingUnit(temp, this);
      }
      
      return result;
    }

    #endregion

    public GenericSystemRecordUnitizedField(IDomainDataSet domainDataSet, IFieldType fieldType, IAlternativeType alternativeType, ISystemAlternativeRecordDataBroker systemAlternativeRecordDataBroker)
      : base(domainDataSet, fieldType, alternativeType, systemAlternativeRecordDataBroker)
    {
      // Until WorkingUnitIndex is set, the working unit equals the storage unit.
      workingUnitIndex = fieldType.StorageUnit();
    }
  }
}
