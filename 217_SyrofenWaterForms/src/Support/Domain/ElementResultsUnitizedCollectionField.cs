/*
 * Column wrapper for unitized fields. GetDoubleValue translates a row index to an element id the
 * same way GetValue does. Unit indexes, unique values and field type come straight from the
 * wrapped field. That field must implement IUnitizedField, and also IDomainField for
 * GetUniqueValues and FieldType, or the casts throw.
 */
using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Water.Forms.Support.Domain
{
    public class ElementResultsUnitizedCollectionField : ElementResultsCollectionFieldBase, IUnitizedField
    {
        #region constructors
        public ElementResultsUnitizedCollectionField(DataTable parentTable, IField field, int columnWidth)
            : base(parentTable, field, columnWidth)
        { }
        #endregion

        #region methods overridden from IUnitizedField

        public virtual double GetDoubleValue(int id)
        {
            // Example: if row 1 holds ElementID 42, GetDoubleValue(1) returns the wrapped field's
            // double value for element 42.
            return ((IUnitizedField) Field).GetDoubleValue(ElementIdAt(id));
        }

        #endregion

        #region methods overridden from IDomainField
        public Array GetUniqueValues()
        {
            // The values cover all of the wrapped field's elements, not just the rows in
            // ParentTable.
            return ((IDomainField)Field).GetUniqueValues();
        }
        #endregion

        #region properties overridden from IUnitizedField
        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get
            {
                return ((IUnitizedField)Field).WorkingUnitIndex;
            }
            set
            {
                ((IUnitizedField)Field).WorkingUnitIndex = value;
            }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get
            {
                return ((IUnitizedField)Field).StorageUnitIndex;
            }
        }
        #endregion

        #region properties overridden from IDomainField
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
