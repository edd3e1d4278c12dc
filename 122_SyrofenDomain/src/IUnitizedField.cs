/*
 * Declares a field whose working unit can be set while its storage unit is read-only, with a
 * double read by ID.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain
{
    public interface IUnitizedField : IField
    {
        UnitConversionManager.UnitIndex WorkingUnitIndex { get; set; }
        UnitConversionManager.UnitIndex StorageUnitIndex { get; }
        double GetDoubleValue( int id );
    }
}
