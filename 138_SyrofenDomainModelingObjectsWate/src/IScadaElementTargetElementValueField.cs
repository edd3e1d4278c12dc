/*
 * Per-element lookup of the numeric formatter name and the storage unit index for a SCADA target
 * element value field.
 */
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public interface IScadaElementTargetElementValueField
    {
        string GetNumericFormatterName(int elementID);
        UnitConversionManager.UnitIndex GetStorageUnitIndex(int elementID);
    }
}
