/*
 * Column wrapper for unitized fields. Reads by row index are mapped to ElementIDs as in the base
 * class. Unit indexes, unique values and FieldType are passed through to the wrapped field, which
 * must implement both IUnitizedField and IDomainField.
 */
namespace Syrofen.StormSewer.Support.Domain {
  using System;
  using System.Data;
  using Syrofen.Domain;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;

  public class ElementResultsUnitizedCollectionField : ElementResultsCollectionFieldBase, IUnitizedField, IDomainField {

    public ElementResultsUnitizedCollectionField(DataTable parentTable, IField field, int columnWidth) : base(parentTable, field, columnWidth) {
    }

    #region IUnitizedField Members
    /// <summary>
    /// The row index is mapped through ElementIdAt before the wrapped field is asked for the value,
    /// so the value comes back in that field's own units.
    /// </summary>
    public virtual double GetDoubleValue(int id) {
      return ((IUnitizedField)Field).GetDoubleValue(ElementIdAt(id));
    }

    public UnitConversionManager.UnitIndex WorkingUnitIndex {
      get {
        return ((IUnitizedField)Field).WorkingUnitIndex;
      }
      set {
        ((IUnitizedField)Field).WorkingUnitIndex = value;
      }
    }

    public UnitConversionManager.UnitIndex StorageUnitIndex {
      get {
        return ((IUnitizedField)Field).StorageUnitIndex;
      }
     }
    #endregion

    #region IDomainField Members
    public Array GetUniqueValues() {
      return ((IDomainField)Field).GetUniqueValues();
    }

    public IFieldType FieldType
    {
      get
      {
        return ((IDomainField)Field).FieldType;
      }
    }
    #endregion
  }
}
