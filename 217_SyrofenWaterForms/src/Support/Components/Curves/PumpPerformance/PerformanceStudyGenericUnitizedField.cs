using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Support.Components.Curves.PumpPerformance
{
    /// <summary>
    /// Used as a place holder for fields that do not exist in the typical UI structure.
    /// </summary>
    public class PerformanceStudyGenericUnitizedField : PerformanceStudyGenericField, IUnitizedField
    {
        #region Constructor
        /// <param name="storageUnitIndex">Unit in which FieldDataType values are stored (can conflict with the actual Dimension of the Field). </param>
        public PerformanceStudyGenericUnitizedField(int id, string name,  object defaultValue, UnitConversionManager.UnitIndex storageUnitIndex) :
            base(id, name, FieldDataType.Real, defaultValue)
            
        {
            // The storage unit may differ from the field's actual dimension.
            StorageUnitIndex = storageUnitIndex;
            // Working unit starts equal to the storage unit.
            WorkingUnitIndex = StorageUnitIndex;
        }
        #endregion
        #region IUnitizedField Members

        public double GetDoubleValue(int id)
        {
            // No unit conversion is done whatever the working unit is, and the stored value must
            // be a boxed double or the cast throws.
            return (double)Value;
        }

        public UnitConversionManager.UnitIndex WorkingUnitIndex {get; set;}

        /// <summary>
        /// Internally stored units (can conflict with the actual Dimension of the Field). 
        /// </summary>
        public UnitConversionManager.UnitIndex StorageUnitIndex { get; private set; }
        #endregion
    }
}
